using System;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.IO.Pipes;

namespace ISPlayerAppCaretaker
{
	public class Caretaker
	{
		#region License status

		public bool IsLicensed
		{
			get
			{
				return "" != licenseRegistry.Settings.ADE;
			}
		}
		public string LicenseCode;
		#endregion

		#region NIC and IP Address

		public string IPAddress;
		#endregion

		#region UI status

		public bool Enabled { get; set; }
		public bool Minimised { get; set; }

		public string PlayerStatusText { get; set; }
		public string WatchdogStatusText { get; set; }
		public string CaretakerStatusText { get; set; }

		public bool PlayerStartButtonEnabled { get; set; }
		public bool PlayerStopButtonEnabled { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// The timer is created disarmed so no tick runs before the registries exist; start() arms
		/// it.
		/// </summary>
		public Caretaker()
		{
			// open the caretaker timer thread
			timer = new System.Threading.Timer(tick, null, Timeout.Infinite, Timeout.Infinite);

			// set the initial UI status
			UpdateCaretakerUI();

			// setup the registries
		    caretakerRegistry = new CaretakerRegistry();
			licenseRegistry = new LicenseRegistry();
			playerRegistry = new PlayerRegistry();
		}
		#endregion

		#region Public
		/// <summary>
		/// Order: the watchdog first, since it serves the pipe; then up to 100 connection attempts
		/// about 1 s apart; then stop and start the player so any leftover instance is replaced;
		/// only then arm the timer.
		/// </summary>
		public void start()
		{
			// start watchdog if we didn't find it in the OS already
			if (!testMutex(_watchdogMutexName))
			{
				StartWatchdog();

				// give the watchdog some time (1s) to get started -- it will start the pipe server
				Thread.Sleep(1000);
			}

			// start the named pipe to watchdog
			int connectAttempts = 0;
			while (!SetupPipe())
			{
				if (100 == ++connectAttempts) break;
				Thread.Sleep(1000);
			}

			// start processes that we own (arbitrarily async to new pipe links)
			StopPlayer("Caretaker startup");
			StartPlayer("Caretaker startup");

			Enabled = true;
			StartCaretaker();
		}

		public void RebootDevice()
		{
			Process.Start("shutdown", "/r /t 10");
		}
		#endregion

		#region Caretaker Management
		/// <summary>
		/// The timer is stopped on entry and rearmed in finally, so ticks never overlap even though
		/// one tick can sleep for several seconds. Early returns still rearm it.
		/// </summary>
		public void tick(Object state)
		{
			// turn off timer
			StopCaretaker();
			try
			{
				// test whether watchdog and player are running
				watchdogIsRunning = testMutex(_watchdogMutexName);
				playerIsRunning = testMutex(_playerMutexName);

				if (Enabled && !Minimised)
				{
					// See if restart is due
					CaretakerRegistrySettings settings = caretakerRegistry.Settings;
					if (settings.DoRestart)
					{
						if (caretakerRegistry.Settings.RestartTime < DateTime.Now)
						{
							// Re-reading recomputes RestartTime from the same clock time, which is
							// now past, so it moves to tomorrow: at 03:00:01 a 03:00:00 setting
							// becomes 03:00:00 tomorrow. Without this the restart would repeat
							// every tick.
							caretakerRegistry.Refresh();

							StopPlayer("Caretaker daily restart");
							Thread.Sleep(1000);
							StartPlayer("Caretaker daily restart");
							return;
						}
					}
					if (!watchdogIsRunning)
					{
						StartWatchdog();

						// give the watchdog time to get started
						Thread.Sleep(1000);
						StopPlayer("Caretaker restarted Watchdog");

						// give the player time to stop
						Thread.Sleep(1000);
						StartPlayer("Caretaker restarted Watchdog");

						// give the player time to start
						Thread.Sleep(5000);
					}

					// see if player should be running, fix it if it isn't
					if (playerShouldBeRunning & !playerIsRunning)
					{
						// Counts consecutive ticks, about 1 s apart, without the player mutex. The
						// counter is reset on restart, so the player is restarted again after
						// each further 20 silent ticks.
						playerSilence++;
						if (20 == playerSilence)
						{
							playerSilence = 0;
							StopPlayer("Caretaker could not find a player for 20 seconds");

							// give the player time to stop
							Thread.Sleep(1000);
							StartPlayer("Caretaker could not find a player for 20 seconds");
						}
					}
					else
					{
						playerSilence = 0;
					}
				}
			}
			finally
			{
				// whatever happens, update the UI
				UpdateCaretakerUI();
				// and turn the timer on again
				StartCaretaker();
			}
		}

		void UpdateCaretakerUI()
		{
			PlayerStatusText = playerIsRunning ? "Running" : "Stopped";
			WatchdogStatusText = watchdogIsRunning ? "Running" : "Stopped";
			CaretakerStatusText = (Enabled & !Minimised) ? "Enabled" : "Disabled";

			PlayerStartButtonEnabled = !playerIsRunning;
			PlayerStopButtonEnabled = playerIsRunning && watchdogIsRunning;
		}

		bool testMutex(string name)
		{
			bool newmutex;
			Mutex mutex = new Mutex(false, name, out newmutex);
			if (null == mutex) throw new ApplicationException("Could not create mutex");

			mutex.Close();

			// createdNew false means another process already holds a mutex of this name. If none
			// existed, closing our only handle removes it again.
			return (!newmutex);
		}

		void SendToPipe(string command)
		{
			// ASCII encoding turns non-ASCII characters, such as in a reason, into '?'.
			byte[] buffer = System.Text.Encoding.ASCII.GetBytes(command);

			// Only one reconnect and retry; a second failure is dropped.
			try
			{
				pipe.Write(buffer, 0, buffer.Length);
			}
			catch (Exception)
			{
				// pipe probably lost -- try to reconnect
				if (!SetupPipe()) return;

				// retry write
				try
				{
					pipe.Write(buffer, 0, buffer.Length);
				}
				catch (Exception)
				{
				}
			}
		}

		public void StartCaretaker()
		{
			// Due in 1 s with a period of -1 ms, so it fires once; tick rearms it.
			timer.Change(new TimeSpan(0, 0, 1), new TimeSpan(0, 0, 0, 0, -1));
		}

		public void StopCaretaker()
		{
			timer.Change(-1, -1);
		}

		public void StartWatchdog()
		{
			// Checks the mutex again so repeated calls don't launch a second watchdog. If the
			// launch fails, the timer is stopped.
			if (!testMutex(_watchdogMutexName))
			{
				Process process = new Process();

				process.StartInfo.FileName = _watchdogFilename;
				process.StartInfo.UseShellExecute = false;

				try
				{
					process.Start();
					Thread.Sleep(1000);
				}
				catch (Exception)
				{
					// couldn't run the process -- disable caretaker
					StopCaretaker();
				}

			}
		}

		public void StartPlayer(string reason)
		{
			// watchdogIsRunning is the sample from the last tick, not a fresh check.
			if (!watchdogIsRunning) StartWatchdog();

			// Fields are separated by ';'; an empty reason leaves the trailing field off.
			string command = "0;START;" + _playerFilename + ";" + _playerCWD + ";" + _playerMutexName;
			if ("" != reason) command += ";" + reason;
			SendToPipe(command);
			playerShouldBeRunning = true;
		}

		public void StopPlayer(string reason)
		{
			string command = "0;STOP;" + _playerName;
			if ("" != reason) command += ";" + reason;
			SendToPipe(command);
			playerShouldBeRunning = false;
		}

		/// <summary>
		/// Connects write-only to the local pipe "caretaker" and sends HELO first to identify the
		/// sender. IPAddress is null unless set, which yields "CARETAKER()".
		/// </summary>
		bool SetupPipe()
		{
			pipe = new NamedPipeClientStream(".", "caretaker", PipeDirection.Out, PipeOptions.None, System.Security.Principal.TokenImpersonationLevel.Impersonation);

			// if new client failed to connect, we're off too
			if (null == pipe) return false;

			// attempt connection
			try
			{
				pipe.Connect(0);
			}
			catch (Exception)
			{
				return false;
			}

			// say hello
			string command = "0;HELO;" + "CARETAKER(" + IPAddress + ");CARETAKER;CARETAKER";
			byte[] buffer = System.Text.Encoding.ASCII.GetBytes(command);
			pipe.Write(buffer, 0, buffer.Length);

			// if we get here, we're happy
			return true;
		}
		#endregion
		#region Constants

		#region Watchdog Server
		const string _watchdogFilename = @"c:\program files\contoso media\vivid screens\Player\Default\ISPlayerWatchdog.exe";
		#endregion
		#region Player Client
		const string _playerFilename = @"c:\program files\contoso media\vivid screens\Player\Default\isplayerapp.exe";
		const string _playerName = "isplayerapp.exe";
		const string _playerCWD = @"c:\program files\contoso media\vivid screens\Player\Default";
		const string _playerMutexName = @"CALLABEX_IS_PLAYER_APP"; // claimed by the player client
		const string _watchdogMutexName = @"CALLABEX_WATCHDOG";
		#endregion
		#endregion
		#region Private Part Casts

		// pipe messaging
		NamedPipeClientStream pipe;

		// keep track of intended player status
		bool playerShouldBeRunning;

		// keep track of running status
		bool playerIsRunning;
		bool watchdogIsRunning;

		// count silent cycles
		int playerSilence;

		// caretaker cycle timer
		System.Threading.Timer timer;

		public CaretakerRegistry caretakerRegistry;
		public LicenseRegistry licenseRegistry;
		public PlayerRegistry playerRegistry;
		#endregion

	}
}
