/*
 * Exposes player screen settings and as-run logging flags stored as HKEY_LOCAL_MACHINE registry
 * values, plus read-only details of the attached display taken from its EDID. Each settings getter
 * or setter reads or writes one value through the injected Registry decorator on every access, and
 * getters supply a default, so nothing is cached on that side. Display details come from a lazily
 * filled EDID record that the HasEDID check and the other display getters share. Registry must be
 * set by Unity dependency injection before any settings property is used.
 */
using System;
using System.Runtime.CompilerServices;
using Unity;
using Microsoft.Win32;
using ConfigModuleUtilsLibrary.Registry;
using CALLABEX.EDID.ServiceReg;

namespace ScreenConfigModuleLibrary
{

	public class ScreenConfigModule
	{

		[Unity.Dependency]
		public RegistryParseDecorator Registry { get; set; }
		/// <summary>
		/// Every setting lives in the local machine hive; each accessor passes one string made of
		/// the key path with the value name appended, e.g. ScreenPath + "Width".
		/// </summary>
		private const RegistryHive Hive = RegistryHive.LocalMachine;
		private const string ScreenPath = "\\SOFTWARE\\DorlaVia\\NordaVo\\Player\\Default\\Screen\\";
		private const string WidthValueName = "Width";
		private const string HeightValueName = "Height";

		private const string ResolutionAutoValueName = "ResolutionAuto";

		private const string RotateValueName = "Rotate";

		private const string AspectXValueName = "AspectX";
		private const string AspectYValueName = "AspectY";
		private const string AspectAutoValueName = "AspectAuto";


		private const string FPSValueName = "FPS";

		private const string MaxMultiSampleLevelValueName = "MaxMultiSampleLevel";



		private const string OptionsPath = "\\SOFTWARE\\DorlaVia\\NordaVo\\Player\\Default\\Options\\";

		private const string ForceAsRunLogsName = "ForceAsRunLogs";

		private const string LightAsRunLogsName = "LightAsRunLogs";


/// <summary>
/// Both logging flags default to false when the value is absent, and they live under the Options
/// key rather than the Screen key.
/// </summary>
public bool ForceAsRunLogs
{
get
{
return Registry.ReadBooleanValue(Hive, OptionsPath + ForceAsRunLogsName, false);
}
set
{
Registry.WriteBooleanValue(Hive, OptionsPath + ForceAsRunLogsName, value);
}
}
public bool LightAsRunLogs
{
	get
	{
		return Registry.ReadBooleanValue(Hive, OptionsPath + LightAsRunLogsName, false);
	}
	set
	{
		Registry.WriteBooleanValue(Hive, OptionsPath + LightAsRunLogsName, value);
	}
}

/// <summary>
/// A missing width or height falls back to 1024x768, and auto resolution defaults to on.
/// </summary>
public uint ResolutionX
	{
		get
		{
			return Registry.ReadIntegerValue(Hive, ScreenPath + WidthValueName, 1024);
		}
		set
		{
			Registry.WriteIntegerValue(Hive, ScreenPath + WidthValueName, value);
		}
	}

	public uint ResolutionY
	{
		get
		{
			return Registry.ReadIntegerValue(Hive, ScreenPath + HeightValueName, 768);
		}
		set
		{
			Registry.WriteIntegerValue(Hive, ScreenPath + HeightValueName, value);
		}
	}

	public bool ResolutionAuto
	{
		get
		{
			return Registry.ReadBooleanValue(Hive, ScreenPath + ResolutionAutoValueName, true);
		}
		set
		{
			Registry.WriteBooleanValue(Hive, ScreenPath + ResolutionAutoValueName, value);
		}
	}


	public uint Rotate
	{
		get
		{
			return Registry.ReadIntegerValue(Hive, ScreenPath + RotateValueName, 0);
		}
		set
		{
			Registry.WriteIntegerValue(Hive, ScreenPath + RotateValueName, value);
		}
	}



	/// <summary>
	/// Missing aspect values give 16:9, and auto aspect defaults to on.
	/// </summary>
	public uint AspectX
	{
		get
		{
			return Registry.ReadIntegerValue(Hive, ScreenPath + AspectXValueName, 16);
		}
		set
		{
			Registry.WriteIntegerValue(Hive, ScreenPath + AspectXValueName, value);
		}
	}

	public uint AspectY
	{
		get
		{
			return Registry.ReadIntegerValue(Hive, ScreenPath + AspectYValueName, 9);
		}
		set
		{
			Registry.WriteIntegerValue(Hive, ScreenPath + AspectYValueName, value);
		}
	}

	public bool AspectAuto
	{
		get
		{
			return Registry.ReadBooleanValue(Hive, ScreenPath + AspectAutoValueName, true);
		}
		set
		{
			Registry.WriteBooleanValue(Hive, ScreenPath + AspectAutoValueName, value);
		}
	}

	public uint FPS
	{
		get
		{
			return Registry.ReadIntegerValue(Hive, ScreenPath + FPSValueName, 60);
		}
		set
		{
		}
	}


	public uint MaxMultiSampleLevel
	{
		get
		{
			return Registry.ReadIntegerValue(Hive, ScreenPath + MaxMultiSampleLevelValueName, 16);
		}
		set
		{
		}
	}



		/// <summary>
		/// Cached record for the first enumerated display. EDIDDirty starts true and is cleared
		/// only after a display is found, so until then each access enumerates devices again and
		/// returns null; once loaded, the record is never refreshed.
		/// </summary>
		private EDIDData m_EDID;
		private Boolean EDIDDirty = true;
		private EDIDData EDID
		{
			get
			{
				if (EDIDDirty)
				{
					var displays = EDIDReader.EnumDevices();
					if(displays != null && displays.Length>0)
					{
						m_EDID = new EDIDData(displays[0]);
						EDIDDirty = false;
					}
				}
				return m_EDID;
			}
		}

	/// <summary>
	/// Reads EDID only to trigger the lazy load, then returns the flag that load leaves behind.
	/// </summary>
	public bool HasEDID
	{
		get
		{
			var temp = EDID;
			return !EDIDDirty;
		}
	}

	/// <summary>
	/// These getters dereference EDID directly, so they expect HasEDID to be true; with no display
	/// found, EDID is null.
	/// </summary>
	public int AutoWidth
	{
		get
		{
			return this.EDID.PixelWidth;
		}
	}

	public int AutoHeight
	{
		get
		{
			return this.EDID.PixelHeight;
		}
	}

	public int PhysicalWidth
	{
		get
		{
			return this.EDID.PhysicalWidth;
		}
	}

	public int PhysicalHeight
	{
		get
		{
			return this.EDID.PhysicalHeight;
		}
	}

	public int PhysicalDiagonal
	{
		get
		{
			return this.EDID.PhysicalDiagonalInches;
		}
	}

	public string Name
	{
		get
		{
			return this.EDID.Name;
		}
	}

	public string MonitorName
	{
		get
		{
			return this.EDID.MonitorName;
		}
	}

	public string MonitorSerialNumber
	{
		get
		{
			return this.EDID.MonitorSerialNumber;
		}
	}
	}
}
