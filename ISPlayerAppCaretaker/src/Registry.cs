/*
 * Loads settings from Windows registry keys into small value structs and keeps them current. Each
 * Registry<T> subclass supplies OnRefresh, which reads its values with defaults through Read and
 * swaps a new struct into Settings under a lock. The base constructor refreshes once, then starts
 * a background thread that re-reads every second and raises RegistryChangedEvent whenever the new
 * struct differs from the previous one by value. CaretakerRegistry also turns a daily restart time
 * string into the next matching DateTime.
 */
using System;
using System.Linq;
using System.Threading;
using System.Security;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace ISPlayerAppCaretaker
{
	public struct PlayerRegistrySettings: IRegistrySettings 
	{
		#region IRegistrySettings Members

		public int AspectX { get; set; }
		public int AspectY { get; set; }
		public bool Fullscreen { get; set; }

		public object Clone()
		{
			PlayerRegistrySettings settings = new PlayerRegistrySettings();
			settings.AspectX = AspectX;
			settings.AspectY = AspectY;
			settings.Fullscreen = Fullscreen;
			return settings;
		}

		#endregion
	}

	public struct CaretakerRegistrySettings : IRegistrySettings
	{
		#region IRegistrySettings Members

		public bool ShowBackImage { get; set; }
		public bool DoRestart { get; set; }
		public DateTime RestartTime { get; set; }

		public object Clone()
		{
			CaretakerRegistrySettings settings = new CaretakerRegistrySettings();
			settings.ShowBackImage = ShowBackImage;
			settings.DoRestart = DoRestart;
			settings.RestartTime = RestartTime;
			return settings;
		}

		#endregion
	}

	public struct LicenseRegistrySettings: IRegistrySettings 
	{
		#region IRegistrySettings Members

		public string ADE { get; set; }

		public object Clone()
		{
			LicenseRegistrySettings settings = new LicenseRegistrySettings();
			settings.ADE = this.ADE;
			return settings;
		}

		#endregion
	}

	public abstract class Registry<T>: IRegistry<T> where T : IRegistrySettings 
	{
		public Registry(string key)
		{
			Key = key;

			// Drops the hive, the first path component. For example,
			// "HKEY_LOCAL_MACHINE\SOFTWARE\A" yields "SOFTWARE\A", and a one-component key leaves
			// an empty string.
			String[] components = Key.Split('\\');
			String sub_key_name = "";
			if (0 < components.Length - 1) {
				sub_key_name = String.Join("\\", components, 1, components.Length - 1);
			}

			// Fills Settings synchronously, so callers see loaded values as soon as the subclass
			// constructor returns, before the poll thread has run.
			Refresh();

			Thread wait_for_changes = new Thread(() => {
				using (RegistryKey new_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sub_key_name, false)) {
					while (true) {
						// pause to let things settle
						System.Threading.Thread.Sleep(1000);
						// Struct Equals compares field by field, so the event fires only when at
						// least one read value actually changed since the last poll.
						T previous = Settings;
						Refresh();
						if (!previous.Equals(Settings)) {
							OnRegistryChanged();
						}
					}
				}
			});
			wait_for_changes.IsBackground = true;
			wait_for_changes.Start();
		}

		#region IRegistry Members

		public string Key { get; set; }

		public event EventHandler RegistryChangedEvent;

		protected abstract void OnRefresh();
		protected void OnRegistryChanged()
		{
			if (null != RegistryChangedEvent) {
				RegistryChangedEvent(this, EventArgs.Empty);
			}
		}

		public void Refresh()
		{
			OnRefresh();
		}

		#endregion

		#region IRegistry<T> Members

		/// <summary>
		/// The poll thread and callers read and write this concurrently; the lock keeps each
		/// multi-field struct from being read half-replaced.
		/// </summary>
		public T Settings
		{
			get { lock (settings_lock) { return settings; } }
			set { lock (settings_lock) { settings = value; } }
		}


		#endregion

		#region Private

		protected T settings = default(T);
		Object settings_lock = new Object();

		/// <summary>
		/// Parses "H:M:S" and rejects any other shape, a non-number, or hour above 23 or minute or
		/// second above 59, leaving time at MinValue when it returns false.
		/// </summary>
		protected bool DecodeTime(string s, out DateTime time)
		{
			time = DateTime.MinValue;

			if ("" == s) return false;

			string[] time_components = s.Split(':');
			if (3 != time_components.Length) return false;

			int hour;
			if (!Int32.TryParse(time_components[0], out hour)) return false;
			int minute;
			if (!Int32.TryParse(time_components[1], out minute)) return false;
			int second;
			if (!Int32.TryParse(time_components[2], out second)) return false;

			if (23 < hour) return false;
			if (59 < minute) return false;
			if (59 < second) return false;

			time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, minute, second);

			// make sure the time is today or tomorrow
			if (time < DateTime.Now) {
				// For example, at 14:00 the value "03:30:00" becomes 03:30 tomorrow, while
				// "18:00:00" stays at 18:00 today.
				time = time.AddDays(1);
			}

			return true;
		}

		public int ReadDWORD(string path, string value, int def)
		{
			return (int)Read(path, value, def);
		}

		public int ReadDWORD(string value, int def)
		{
			return (int)Read("", value, def);
		}

		public string ReadSZ(string value, string def)
		{
			return ReadSZ("", value, def);
		}

		public string ReadSZ(string path, string value, string def)
		{
			return (string)Read(path, value, def);
		}

		private object Read(string path, string value, object def)
		{
			string keyname = Key;
			if ("" != path) keyname += "\\" + path;

			// Registry.GetValue yields null when the value or key is absent, so the caller's
			// default is used; path, when given, is appended as a subkey of Key.
			object v = Microsoft.Win32.Registry.GetValue(keyname, value, null);
			if (null == v) return def;
			return v;
		}

		#endregion
	}

	public class PlayerRegistry : Registry<PlayerRegistrySettings>
	{
		public PlayerRegistry():
				base("HKEY_LOCAL_MACHINE\\SOFTWARE\\Contoso Media\\Vivid Screens\\Player\\Default")
		{
		}

		protected override void OnRefresh()
		{
			PlayerRegistrySettings settings = new PlayerRegistrySettings();

			settings.AspectX = ReadDWORD("Screen","AspectX",16);
			settings.AspectY = ReadDWORD("Screen","AspectY", 9);
			// Fullscreen is true only when the DWORD is exactly 1, and a missing value defaults to
			// 1.
			settings.Fullscreen = 1 == ReadDWORD("Options", "FullScreen", 1);

			Settings = settings;
		}
	}

	public class LicenseRegistry : Registry<LicenseRegistrySettings>
	{
		public LicenseRegistry():
				base("HKEY_CURRENT_CONFIG\\SOFTWARE\\Contoso Media\\Vivid Screens\\Player\\Default")
		{
		}

		protected override void OnRefresh()
		{
			LicenseRegistrySettings settings = new LicenseRegistrySettings();

			settings.ADE = ReadSZ("ADE","");

			Settings = settings;
		}
	}

	public class CaretakerRegistry : Registry<CaretakerRegistrySettings>
	{
		public CaretakerRegistry():
				base("HKEY_LOCAL_MACHINE\\SOFTWARE\\Contoso Media\\Vivid Screens\\Player\\Default\\CareTaker")
		{
		}

		protected override void OnRefresh()
		{
			CaretakerRegistrySettings settings = new CaretakerRegistrySettings();
			settings.ShowBackImage = "True" == ReadSZ("ShowBackImage", "False");
			// Only the exact string "True" enables the restart; any other text, or a missing
			// value, disables it.
			settings.DoRestart = "True" == ReadSZ("RestartProcess", "DoDailyRestart", "False");
			DateTime time = DateTime.MaxValue;
			// An absent or malformed time forces DoRestart off, so the caretaker never compares
			// against an invalid time.
			if (!DecodeTime(ReadSZ("RestartProcess", "RestartTime", ""), out time)) {
				settings.DoRestart = false;
			}

			// After the daily restart fires, the caretaker calls Refresh; the stored time is then
			// already past, so DecodeTime moves it to the following day.
			settings.RestartTime = time;

			Settings = settings;
		}
	}
}
