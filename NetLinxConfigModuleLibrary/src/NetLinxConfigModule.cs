/*
 * Exposes the NetLinx connection settings as typed properties, each backed by one value under a
 * single key in the local-machine registry hive. Every getter calls the matching Read method of
 * the injected registry decorator with a per-setting default, and every setter calls the matching
 * Write method. Nothing is cached, so each property access goes straight to the registry. Unity
 * must inject Registry before any property is used; otherwise the first access throws a
 * NullReferenceException.
 */
using System.Linq;
using Unity;
using ConfigModuleUtilsLibrary.Registry;
using Microsoft.Win32;

namespace NetLinxConfigModuleLibrary
{
	public class NetLinxConfigModule
	{
		// keep the paths paths away from the rest of the clutter
		static class Paths
		{
			/// <summary>
			/// The base key ends in a backslash, so each constant below forms the key plus the
			/// value name by plain concatenation, e.g. NetLinx + "Port".
			/// </summary>
			const string NetLinx = @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\";
			internal const string DeviceNumber = NetLinx + "DeviceNumber";
			internal const string Enabled = NetLinx + "Enabled";
			internal const string IP = NetLinx + "IP";
			internal const string Mode = NetLinx + "Mode";
			internal const string Password = NetLinx + "Password";
			internal const string Port = NetLinx + "Port";
			internal const string SystemNum = NetLinx + "SystemNum";
			internal const string UserName = NetLinx + "UserName";
		}
		
		// this is the way we need to get the registry
		[Dependency]
		public RegistryParseDecorator Registry { get; set; }

		public uint DeviceNumber
		{
			get
			{
				// Passes 9000u as the default argument, so a device number of 9000 is reported
				// when the read falls back to it.
				return Registry.ReadIntegerValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\DeviceNumber", 9000u);
			}
			set
			{
				Registry.WriteIntegerValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\DeviceNumber", value);
			}
		}

		public bool Enabled
		{
			get
			{
				// Goes through the Boolean helpers and passes false as the default argument.
				return Registry.ReadBooleanValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Enabled", false);
			}
			set
			{
				Registry.WriteBooleanValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Enabled", value);
			}
		}

		public string IP
		{
			get
			{
				return Registry.ReadStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\IP", "0.0.0.0");
			}
			set
			{
				Registry.WriteStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\IP", value);
			}
		}

		public string Mode
		{
			get
			{
				// "Auto" is passed as the default argument.
				return Registry.ReadStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Mode", "Auto");
			}
			set
			{
				Registry.WriteStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Mode", value.ToString());
			}
		}

		public string Password
		{
			get
			{
				return Registry.ReadStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Password", "");
			}
			set
			{
				Registry.WriteStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Password", value);
			}
		}

		/// <summary>
		/// The Port getter's default argument and DefaultPort share this constant, so both always
		/// report the same number.
		/// </summary>
		const uint DEFAULT_PORT = 1319;
		public uint Port
		{
			get
			{
				return Registry.ReadIntegerValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Port", DEFAULT_PORT);
			}
			set
			{
				Registry.WriteIntegerValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\Port", value);
			}
		}

		public uint SystemNum
		{
			get
			{
				// Passes 0u as the default argument.
				return Registry.ReadIntegerValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\SystemNum", 0u);
			}
			set
			{
				Registry.WriteIntegerValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\SystemNum", value);
			}
		}

		public string UserName
		{
			get
			{
				return Registry.ReadStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\UserName", "");
			}
			set
			{
				Registry.WriteStringValue(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\NetLinx\UserName", value);
			}
		}

		/// <summary>
		/// Returns the constant directly without touching the registry, so it can be read even
		/// before Registry is injected.
		/// </summary>
		public uint DefaultPort { get { return DEFAULT_PORT; } }
	}
}
