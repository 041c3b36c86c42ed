/*
 * Connects the health monitoring service to an RMS server and registers its player and display
 * assets. Init resolves the logger, waits for any configured startup delay, creates the RMS
 * client, puts it and the shared asset id container into the Unity container, attaches the
 * client's event handlers and connects. When the gateway registers, the handler builds the asset
 * records, metadata and parameters, registers them and their control methods, and then starts the
 * sensor update processor. The asset ids in the shared container pick the target asset for every
 * sensor update. A player id of zero or below holds updates back and triggers a client
 * reinitialize at most once every two minutes.
 */
using HmsModule;
using log4net;
using Unity;
using Unity.Lifetime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HealthMonitoringService.Properties;
using RMSClient;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public class StateProcessor
    {
        public const bool UsePrometheus = true;

        private IRmsClient rmsClient;

        /// <summary>
        /// Built by GenerateParameters; DisplayParameters stays null when no display type was
        /// found, and RegisterDisplayParams then skips display parameters.
        /// </summary>
        private Parameters SensorParameters;
        private Parameters DisplayParameters;

        private MetadataValues PlayerAssetMetaData;
        /// <summary>
        /// Taken off the screen registration record, so the display asset is registered without
        /// metadata and the metadata is sent in a separate call.
        /// </summary>
        private MetadataValues DisplayAssetMetaData;

        /// <summary>
        /// Shared with the display registration generator and the volume control method; its
        /// HasValue decides whether volume and mute controls are created.
        /// </summary>
        private LevelData leveldata;

        private Asset PlayerAssetRegister;
        private Asset ScreenAssetRegister;

        /// <summary>
        /// Registered as a container singleton, so other components read the same player and screen
        /// ids that registration writes here.
        /// </summary>
        private AssetDataContainer AssetDatacontainer;

        private IUnityContainer Container;

        private ILog Logger;
        private PublicVariableController Publicvariablecontroller;

        private List<Methods> PlayerControl;
        /// <summary>
        /// Set at Init and on each reinitialize, so NeedsReinit can space reinitialize calls more
        /// than two minutes apart.
        /// </summary>
        private DateTime LastReinit;
        /// <summary>
        /// Stays null until CreateControlMethodsForDisplay runs with a screen id other than -1; the
        /// method execute handler checks for null before using it.
        /// </summary>
        private List<ControlMethodSetup> DisplayControlmethods;

        private Alerting AlertManager;
        /// <summary>
        /// Returns false only when creating, registering or initializing the client throws. In that
        /// case no handlers are attached and no connection is made. The startup delay blocks the
        /// calling thread before any contact with RMS.
        /// </summary>
        public bool Init(IUnityContainer container)
        {
            Container = container;
            Logger = Container.Resolve<ILog>();
            AssetDatacontainer = new AssetDataContainer();
            // The initial values are checked elsewhere: a screen id of -1 disables display
            // controls and display updates, and any player id at or below zero makes NeedsReinit
            // hold updates back.
            AssetDatacontainer.PlayerAssetId = -2;
            AssetDatacontainer.ScreenAssetId = -1;

            AlertManager = new Alerting();
            leveldata = new LevelData();

            StartupDelay();
            try
            {
                rmsClient = new RmsClient(Logger);
                // The container-controlled lifetime keeps one shared instance, so later Resolve
                // calls return this client and this id container.
                container.RegisterInstance<IRmsClient>(rmsClient, new ContainerControlledLifetimeManager());
                container.RegisterInstance(AssetDatacontainer, new ContainerControlledLifetimeManager());
                rmsClient.Initialize(Settings.Default.RmsConfigFile);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return false;
            }

            // The handlers are attached before Connect, so events raised during the connection are
            // not missed.
            rmsClient.OnExecuteMethod += RmsClientOnOnExecuteMethod;
            rmsClient.OnGatewayRegistered += RmsClientOnOnGatewayRegistered;
            rmsClient.OnHeartBeatPayloadMessages += RmsClientOnOnHeartBeatPayloadMessages;
            rmsClient.OnParameterReset += RmsClientOnOnParameterReset;
            rmsClient.OnStateChanged += RmsClientOnOnStateChanged;
            LastReinit = DateTime.Now;
            rmsClient.Connect();
            return true;
        }

        private void GenerateAssetRegister()
        {
            // Needs rmsClient.ServerInfo, so it is only reached from the gateway registered
            // handler. The display generator fills DisplayType through ref, and GenerateParameters
            // then reads it.
            PlayerAssetRegister = RegistrationGenerator.GeneratePlayerRegistration(Settings.Default.AssetFile, GetAssetTypeKey(rmsClient.ServerInfo.ApplicationVersion));
             ScreenAssetRegister = RegistrationGenerator.GenerateDisplayRegistration(Logger,leveldata,ref DisplayType);
             if (ScreenAssetRegister != null)
             {
                 DisplayAssetMetaData = ScreenAssetRegister.Metadata;
                 // Cleared after copying, so the asset registration call carries no metadata;
                 // RegisterDisplayAsset sends the copy with its own call.
                 ScreenAssetRegister.Metadata = null;
             }
        }

        private void GenerateAssetMetaData()
        {
            PlayerAssetMetaData = MetadataGenerator.Generate();
        }

        /// <summary>
        /// Creates a new PublicVariableController on each call, so only the keys of the five setups
        /// below are known to the execute handler afterwards. Each setup has its Methods generated
        /// and its key registered.
        /// </summary>
        private void CreateControlMethodsForPlayerAsset()
        {
            Publicvariablecontroller = new PublicVariableController(Container);
            PlayerControl = new List<Methods>(0);
            List<ControlMethodSetup> publicconstants = new List<ControlMethodSetup>()
            {
                new ControlMethodSetup(Logger),
                new SoltadexLayoutVariableSetup(Logger),
                new DisplayLiveMediaVariableSetup(Logger),
                new DisplayOverrideVariableSetup(Logger),
                new SelectChannelVariableSetup(Logger)
             };

            foreach (ControlMethodSetup setup in publicconstants)
            {
                Methods control = ControlMethodGenerator.GenerateControlMethods(Logger, setup);
                PlayerControl.Add(control);
                Publicvariablecontroller.RegisterKey(setup);
            }
        }

        private void RmsClientOnOnStateChanged(string newState)
        {
            Logger.Info("RMS State: " + newState);
        }

        private void RmsClientOnOnParameterReset(ParameterResetData parameterResetData)
        {
            
        }

        /// <summary>
        /// Only display_message commands reach the alert manager. It receives the location of the
        /// player asset and whether a screen asset has a positive id.
        /// </summary>
        private void RmsClientOnOnHeartBeatPayloadMessages(ClientMessage[] messages)
        {
            Logger.Info("RMS Messages: " + messages.Count());

            foreach (ClientMessage cm in messages)
            {
                if (cm.Command == RmsMessageCommandNames.display_message)
                {
                    AlertManager.Execute(cm, Container, rmsClient.GetLocationId(AssetDatacontainer.PlayerAssetId), AssetDatacontainer.ScreenAssetId > 0);
                }
            }
        }

        /// <summary>
        /// Player public-variable keys are checked first and end the call when they match.
        /// Otherwise every display setup whose key matches is set, so more than one can run. A key
        /// that matches nothing is ignored.
        /// </summary>
        private void RmsClientOnOnExecuteMethod(MethodExecuteResult methodExecuteResult)
        {
            Logger.Info("RMS Method Called: " + methodExecuteResult);
            ControlMethodSetup setup = Publicvariablecontroller.GetKeyMethod(methodExecuteResult.MethodKey);
            if (setup != null)
            {
                setup.Set(methodExecuteResult);
                return;
            }
            if (DisplayControlmethods != null)
            {
                foreach (ControlMethodSetup methodSetup in DisplayControlmethods)
                {
                    if (methodSetup.MatchesKey(methodExecuteResult.MethodKey))
                    {
                       methodSetup.Set(methodExecuteResult);
                    }
                }
            }
            
        }

        /// <summary>
        /// The methods are registered on the server under the screen id before the setup is tracked
        /// locally, so a throwing registration leaves the setup out of the dispatch list.
        /// </summary>
        private void AddDisplayControlMethod(Methods methods, ControlMethodSetup setup)
        {
            rmsClient.RegisterControlMethodsViaObj(methods, AssetDatacontainer.ScreenAssetId);
            DisplayControlmethods.Add(setup);
        }

        /// <summary>
        /// Rebuilds the display setup list on each run. With the screen id still -1 it returns
        /// early and leaves the list as it was.
        /// </summary>
        private void CreateControlMethodsForDisplay()
        {
            if (AssetDatacontainer.ScreenAssetId == -1)
            {
                return;
            }

            DisplayControlmethods = new List<ControlMethodSetup>(0);
            DisplayControlMethod displaySetup = new DisplayControlMethod(Logger);
            Methods methodsDisplay = ControlMethodGenerator.GenerateControlMethods(Logger, displaySetup);
            AddDisplayControlMethod(methodsDisplay, displaySetup);

            SetInputControlMethod inputSetup = new SetInputControlMethod(Logger);
            Methods methodsInputDisplay = ControlMethodGenerator.GenerateControlMethods(Logger, inputSetup);
            AddDisplayControlMethod(methodsInputDisplay, inputSetup);

            // Volume level and mute controls exist only when the display reported level data
            // during registration.
            if (leveldata.HasValue)
            {
                VolumeLevelControlMethod volumesetup = new VolumeLevelControlMethod(Logger,leveldata);
                Methods methodsVolumeLevel = ControlMethodGenerator.GenerateControlMethods(Logger, volumesetup);
                AddDisplayControlMethod(methodsVolumeLevel, volumesetup);

                VolumeMuteControlMethod mutesetup = new VolumeMuteControlMethod(Logger);
                Methods methodsMute = ControlMethodGenerator.GenerateControlMethods(Logger, mutesetup);
                AddDisplayControlMethod(methodsMute, mutesetup);
            }
        }

        /// <summary>
        /// Fixed order: assets are generated, then player registration, then display registration,
        /// then the sensor grid is started. Each step catches its own errors, so the grid starts
        /// even when generation or registration failed.
        /// </summary>
        private void RmsClientOnOnGatewayRegistered(ClientGateway gateway)
        {
            string rmsVersion = rmsClient.ServerInfo.ApplicationVersion;

            GenerateAssets();
            RegisterPlayer();
            RegisterDisplay();
            RunGrid();
        }

        private static string GetAssetTypeKey(string appVer)
        {
            string assetTypeKey = "Unknown";
            if (!String.IsNullOrEmpty(appVer))
            {
                // Compared part by part, so "4.2" and "5.0" are past 4.1.7 and "4.1" is not. Text
                // that is not a version of two to four numbers throws out of GenerateAssets' try.
                if (new Version(appVer) >= new Version(4, 1, 7))
                {
                        assetTypeKey = "Digital Signage Player";
                }
            }
            return assetTypeKey;
        }

        /// <summary>
        /// Errors are logged and swallowed. A field whose generator did not run keeps its previous
        /// value (null on the first run), so the register steps that check for null skip that part.
        /// For example, if GenerateAssetRegister throws, parameters are not generated either.
        /// </summary>
        private void GenerateAssets()
        {
            try
            {
                GenerateAssetRegister();
                GenerateAssetMetaData();
                GenerateParameters();
            }
            catch (Exception ex)
            {
                Logger.Error("Asset Generation Error: " + ex);
            }
        }

        /// <summary>
        /// All steps share one try, so a throw while registering the asset skips the parameters and
        /// control methods. Publicvariablecontroller.Init runs only after every key is registered.
        /// </summary>
        private void RegisterPlayer()
        {
            if (PlayerAssetRegister != null)
            {
                try
                {
                    RegisterPlayerAsset();
                    RegisterPlayerParams();
                    CreateControlMethodsForPlayerAsset();
                    Publicvariablecontroller.Init();
                }
                catch (Exception ex)
                {
                    Logger.Error("Register Player Error: " + ex);
                }
            }
        }

        private void RegisterDisplay()
        {
            if (ScreenAssetRegister != null)
            {
                try
                {
                    RegisterDisplayAsset();
                    RegisterDisplayParams();
                    CreateControlMethodsForDisplay();
                }
                catch (Exception ex)
                {
                    Logger.Error("Register Display Error: " + ex);
                }
            }
        }

        /// <summary>
        /// Each parameter is sent in its own Parameters object, so a rejected one, returned as
        /// null, is logged by itself and the rest are still registered.
        /// </summary>
        private void RegisterDisplayParams()
        {
            if (DisplayParameters == null)
            {
                return;
            }
            Parameters f;
            foreach (Parameter pm in DisplayParameters.ParameterList)
            {
                Parameters p = new Parameters();
                p.ParameterList.Add(pm);
                f = rmsClient.RegisterParametersViaObj(p, AssetDatacontainer.ScreenAssetId);
                if (f == null)
                {
                    Logger.Error("RMS Display Parameters were not registered:" + pm);
                }
            }
        }

        private void RegisterPlayerParams()
        {
            Parameters f;
            // Sensor parameters are missing when asset generation failed before them; the power
            // parameter and the control methods are still registered.
            foreach (Parameter pm in (SensorParameters ?? new Parameters()).ParameterList)
            {
                Parameters p = new Parameters();
                p.ParameterList.Add(pm);
                f = rmsClient.RegisterParametersViaObj(p, AssetDatacontainer.PlayerAssetId);
                if (f == null)
                {
                    Logger.Error("RMS Player Parameters were not registered:" + pm);
                }
            }

            // Has its own try, so a failure here is only logged and RegisterPlayer still goes on
            // to create the player control methods.
            try
            {
                rmsClient.RegisterParametersViaObj(ParameterGenerator.GetAssetPowerParam(Container, null, true),
                    AssetDatacontainer.PlayerAssetId);
            }
            catch(Exception ex)
            {
                Logger.Error("Register Power Param Error: " + ex);   
            }
        }

        /// <summary>
        /// A failed registration is only logged. The metadata is still sent with that id, and
        /// NeedsReinit later acts on the id being zero or below.
        /// </summary>
        private void RegisterPlayerAsset()
        {
            AssetDatacontainer.PlayerAssetId  = rmsClient.RegisterAssetViaObj(PlayerAssetRegister);
            if (AssetDatacontainer.PlayerAssetId <= 0)
            {
                Logger.Error("RMS Player Asset was not registered");
            }

            if (rmsClient.RegisterMetaDataViaObj(PlayerAssetMetaData, AssetDatacontainer.PlayerAssetId) == false)
            {
                Logger.Error("RMS Player Metadata was not registered");
            }
        }

        private void RegisterDisplayAsset()
        {
            if (ScreenAssetRegister != null)
            {
                AssetDatacontainer.ScreenAssetId = rmsClient.RegisterAssetViaObj(ScreenAssetRegister);
                if (AssetDatacontainer.ScreenAssetId <= 0)
                {
                    Logger.Error("RMS Display Asset was not registered");
                }

                if (rmsClient.RegisterMetaDataViaObj(DisplayAssetMetaData, AssetDatacontainer.ScreenAssetId) == false)
                {
                    Logger.Error("RMS Display Metadata was not registered");
                }
            }
        }

        /// <summary>
        /// The update processor's timers poll only after Start. Passing the grid's startup delay
        /// defers polling by that span.
        /// </summary>
        private void RunGrid()
        {
            Logger.Info("Starting Sensor Grid");
            UpdateProcessor up = Container.Resolve<UpdateProcessor>();
            SensorGridController sensorgridcontroller = Container.Resolve<SensorGridController>();
            up.Start(sensorgridcontroller.StartupDelay);
        }

        /// <summary>
        /// The setting is in minutes; text that does not parse, or a value of zero or less, means
        /// no wait. For example "3" becomes TimeSpan(0, 0, 3, 0) and blocks the thread for three
        /// minutes.
        /// </summary>
        public void StartupDelay()
        {
            int delay = 0;
            try
            {
                delay = Int32.Parse(Settings.Default.RegistrationDelayMin);
            }
            catch (Exception)
            {
                delay = 0;
            }

            if (delay > 0)
            {
                Logger.Info("Startup Delay of " + delay + " minute(s)");
                var ts = new TimeSpan(0, 0, delay, 0);
                Thread.Sleep(ts);
            }

        }

        /// <summary>
        /// Display parameters are generated only when display registration set a display type.
        /// </summary>
        private void GenerateParameters()
        {
            SensorParameters = ParameterGenerator.GeneratePlayerParameters(Container);
            if (!String.IsNullOrEmpty(DisplayType))
            {
                DisplayParameters = ParameterGenerator.GenerateDisplayParameters(Container, DisplayType);
            }
        }

        /// <summary>
        /// Silently skipped while the client is unregistered or reinitializing. The sensor's
        /// PlayerAsset picks the target id. A screen id of -1 returns without logging, while a
        /// thrown error or a null result logs the failed sensor name.
        /// </summary>
        public void UpdateParameter(IRmsSensorParam sensor)
        {
            if (!rmsClient.IsRegistered())
            {
                return;
            }

            if(NeedsReinit())
            {
                return;
            }

            ParameterUpdateResult result = null;
            try
            {
                int assetId = sensor.PlayerAsset() ? AssetDatacontainer.PlayerAssetId : AssetDatacontainer.ScreenAssetId;
                if(assetId == -1)
                {
                    return;
                }
                result = rmsClient.UpdateParameterViaObj(GenerateRmsUpdateParam(sensor), assetId);
            }
            catch(Exception ex)
            {
                Logger.Error("Update Param Error: " + ex);
            }
            if (result == null)
            {
                Logger.Error("RMS Update Parameter Failed for: " + sensor.RmsName);
            }
        }

        /// <summary>
        /// Example: LastReinit is 10:00. An update at 10:01 only logs and is dropped. An update at
        /// 10:03 calls Reinitialize, resets LastReinit, and is dropped too.
        /// </summary>
        private bool NeedsReinit()
        {
            // A player id of zero or below means registration never succeeded; updates are held
            // back until a reinitialize.
            if (AssetDatacontainer.PlayerAssetId <= 0)
            {
                if ((DateTime.Now - LastReinit).TotalMinutes > 2)
                {
                    LastReinit = DateTime.Now;
                    rmsClient.Reinitialize();
                    Logger.Error("Client is Reinitializing");
                    return true;
                }
                Logger.Error("Client not registered. Reinitializing soon.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// The sensor's current value is sent as its ToString text under the sensor's RMS key.
        /// </summary>
        private ParameterValue GenerateRmsUpdateParam(IRmsSensorParam sensor)
        {
            RMSClient.XMLStructs.ParameterValue p = new ParameterValue
            {
                Key = sensor.RmsKey,
                Value = sensor.CurrentValue().ToString(),
                Operator = 0
            };
            return p;

        }

        /// <summary>
        /// Filled through ref by GenerateDisplayRegistration; while it is empty, no display
        /// parameters are generated.
        /// </summary>
        private string DisplayType = String.Empty;
    }
}
