/*
 * Public facade that creates the state machine, comms, heartbeat and asset managers, registers
 * them with this client, its configuration and its logger as singletons in a private Unity
 * container, and lets each manager initialize from that container. Initialize must succeed before
 * Connect; the constructor only stores the logger. Asset, metadata, method and parameter
 * registration calls pass through to the asset manager. Inbound activity returns as calls to
 * StateChanged, HeartBeatPayloadMessage, ParameterReset, ExecuteAssetMethod and GatewayRegistered,
 * each raising its event synchronously only when a handler is attached. Online, offline and
 * registered status all derive from the state machine's current state string.
 */
namespace RMSClient
{
    using log4net;
    using System;
    using RMSClient.XMLStructs;
    using Unity;
    using Unity.Lifetime;
    using System.Collections.Generic;

    public class RmsClient : IRmsClient
    {
        public delegate void ExecuteMethodEventHandler(MethodExecuteResult methodExecuteResult);
        public delegate void GatewayRegisteredEventHandler(ClientGateway gateway);
        public delegate void HeartBeatEventHandler(ClientMessage[] messages);
        public delegate void ParameterResetEventHandler(ParameterResetData parameterResetData);
        public delegate void StateChangedEventHandler(string newState);

        /// <summary>
        /// These managers stay null until Initialize reaches CreateSingletons, so methods that use
        /// StateMachine, HeartbeatManager or AssetManager need a successful Initialize first.
        /// </summary>
        private RmsStateMachine StateMachine = null;
        private RmsCommsManager CommsManager = null;
        private RmsHeartbeat HeartbeatManager = null;
        private RmsAssetManager AssetManager = null;
        private RmsLogger Logger = null;
        /// <summary>
        /// Starts at 0 and changes only through AddConnectionAttempt and ResetConnectionAttempt.
        /// </summary>
        private int connectAttemptCount;

        /// <summary>
        /// Created in LoadConfiguration with the configured client name, and null until then.
        /// </summary>
        public ClientGateway RmsClientGateway { get; set; }

        public event GatewayRegisteredEventHandler OnGatewayRegistered;
        public event StateChangedEventHandler OnStateChanged;
        public event HeartBeatEventHandler OnHeartBeatPayloadMessages;
        public event ParameterResetEventHandler OnParameterReset;
        public event ExecuteMethodEventHandler OnExecuteMethod;

        /// <summary>
        /// Each client owns its container; because this client is registered in it, code handed the
        /// container, such as the message commands, resolves this same instance.
        /// </summary>
        private readonly IUnityContainer UnityContainer = new UnityContainer();

        /// <summary>
        /// Only the logger is set here; configuration and managers come from Initialize.
        /// </summary>
        public RmsClient(ILog logger)
        {
            Logger = new RmsLogger { Log = logger };
        }


        // Used by an interface so our interface cannot have constructors
        public void Initialize(string configFilename)
        {
            Logger.Log.Info("RMS Client Initializing");

            // A failed load throws before Enabled is read; a disabled configuration still leaves
            // Configuration and RmsClientGateway set but creates no managers, so a later Connect
            // throws.
            if (!LoadConfiguration(configFilename))
            {
                throw new Exception("Invalid Configuration");
            }
            if (!Configuration.Enabled)
            {
                throw new Exception("RMS Client Not Enabled in Configuration");
            }

            // The order matters: instances must exist before they are registered, and all are
            // registered before any Init runs, so each manager can resolve the others from the
            // container.
            CreateSingletons();
            RegisterSingletons();
            DependencyInject();
        }

        #region Init Methods
        private bool LoadConfiguration(string configFilename)
        {
            // A null result, for a missing or unreadable file, makes Initialize throw "Invalid
            // Configuration".
            RmsConfiguration config = RmsConfigLoader.Load(Logger, configFilename);
            if (config == null)
            {
                Logger.Log.Error("Configuration file missing or not loaded correctly.");
                return false;
            }
            else
            {
                Configuration = config;
                RmsClientGateway = new ClientGateway();
                RmsClientGateway.SetClientName(Configuration.ClientName);
                return true;
            }
        }

        private void CreateSingletons()
        {
            StateMachine = new RmsStateMachine();
            CommsManager = new RmsCommsManager();
            HeartbeatManager = new RmsHeartbeat();
            AssetManager = new RmsAssetManager();
        }
        private void RegisterSingletons()
        {
            // ContainerControlledLifetimeManager makes each Resolve of these types return the
            // exact object created here.
            UnityContainer.RegisterInstance(this, new ContainerControlledLifetimeManager());
            UnityContainer.RegisterInstance(Configuration, new ContainerControlledLifetimeManager());
            UnityContainer.RegisterInstance(StateMachine, new ContainerControlledLifetimeManager());
            UnityContainer.RegisterInstance(CommsManager, new ContainerControlledLifetimeManager());
            UnityContainer.RegisterInstance(HeartbeatManager, new ContainerControlledLifetimeManager());
            UnityContainer.RegisterInstance(AssetManager, new ContainerControlledLifetimeManager());
            // RmsMessageProcessor resolves this RmsLogger to write its log lines.
            UnityContainer.RegisterInstance(Logger, new ContainerControlledLifetimeManager());
        }
        private void DependencyInject()
        {
            // The injection method is called directly: Unity 5 hands back a registered instance from
            // BuildUp without running its injection methods.
            CommsManager.Init(UnityContainer);
            StateMachine.Init(UnityContainer);
            HeartbeatManager.Init(UnityContainer);
            AssetManager.Init(UnityContainer);
        }

        #endregion

        #region Status Methods

        /// <summary>
        /// Status function for the current state machine state
        /// Is a test friendly version of isOnline() isOffline()
        /// </summary>
        /// <returns></returns>
        public string CurrentState()
        {
            // Reads the state machine, so this and IsOnline, IsOffline and IsRegistered need
            // Initialize to have run.
            return StateMachine.CurrentState;
        }

        /// <summary>
        /// Location of the client
        /// </summary>
        public RmsLocation Location { get; set; }

        #endregion

        #region RMS Client Interface Attributes

        /// <summary>
        /// Start the RMS client
        /// </summary>
        public void Connect()
        {
            Logger.Log.Info("RMS Client Starting");

            // CommsManager is assigned only in CreateSingletons, so null means Initialize stopped
            // early or was never called; the message is logged before the exception is thrown.
            if (CommsManager == null)
            {
                string message = "RMS Client could not connect because it failed to Initialize";
                Logger.Log.Error(message);
                throw new Exception(message);
            }

            CommsManager.Start();
            Logger.Log.Info("RMS Client Started");
        }

        /// <summary>
        /// Gets the RMS configuration
        /// </summary>
        public RmsConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets the server information for the RMS client
        /// </summary>
        public RmsServerInfo ServerInfo { get; private set; }

        /// <summary>
        /// Stops the RMS client.
        /// </summary>
        public void Disconnect()
        {
            Logger.Log.Info("RMS Client Stopping");

            // The null check lets Disconnect run on an uninitialized client, logging both lines
            // without stopping anything.
            if (CommsManager != null)
            {
                CommsManager.Stop();
            }

            Logger.Log.Info("RMS Client Stopped");
        }

        /// <summary>
        /// Gets the Assets List
        /// </summary>
        /// <returns></returns>
        public Asset[] GetAssets()
        {
            return AssetManager.GetAssets();
        }

        /// <summary>
        /// Gets the location id of an asset
        /// </summary>
        /// <param name="assetId"></param>
        /// <returns></returns>
        public int GetLocationId(int assetId)
        {
            return AssetManager.GetLocationId(assetId);
        }

        /// <summary>
        /// Raises the heartbeat payload messages event
        /// </summary>
        /// <param name="messages"></param>
        public void HeartBeatPayloadMessage(List<ClientMessage> messages)
        {
            if (OnHeartBeatPayloadMessages != null)
            {
                // Handlers receive an array built from the list, not the list itself.
                OnHeartBeatPayloadMessages(messages.ToArray());
            }
        }

        /// <summary>
        /// Event fired when the state machine transitions to a new state
        /// </summary>
        /// <param name="newState"></param>
        public void StateChanged(string newState)
        {
            Logger.Log.Info("State Changed To: " + newState);
            if (OnStateChanged != null)
            {
                OnStateChanged(newState);
            }
        }

        public void GatewayRegistered()
        {
            // The event fires only in the ONLINE state; in ONLINE_UNREGISTERED or any offline
            // state the call logs nothing and raises nothing.
            if (IsRegistered())
            {
                Logger.Log.Info("Gateway Registered " + RmsClientGateway.ToString());
                if (OnGatewayRegistered != null)
                {
                    OnGatewayRegistered(RmsClientGateway);
                }
            }
        }

        public void ParameterReset(ParameterResetData resetData)
        {
            if (OnParameterReset != null)
            {
                OnParameterReset(resetData);
            }
        }

        public void ExecuteAssetMethod(MethodExecuteResult methodExecuteResult)
        {
            // The method is logged even when no handler is attached to receive it.
            Logger.Log.Info("Executing Method:" + methodExecuteResult);

            if (OnExecuteMethod != null)
            {
                OnExecuteMethod(methodExecuteResult);
            }
        }
        
        /// <summary>
        /// Registers an asset with RMS
        /// </summary>
        /// <param name="rmsAsset"></param>
        public int RegisterAssetViaObj(Asset rmsAsset)
        {
            // A null asset returns -1 without reaching the asset manager; otherwise the manager's
            // result is returned as is.
            if (rmsAsset == null)
            {
                return -1;
            }
            return AssetManager.RegisterAssetViaObj(rmsAsset);
        }


        public int RegisterAssetViaXml(string xml)
        {
            return AssetManager.RegisterAssetViaXml(xml);
        }

        public int RegisterAssetViaFile(string fileName)
        {
            return AssetManager.RegisterAssetViaFile(fileName);
        }

        public bool RegisterMetaDataViaObj(MetadataValues metadataValues, int assetId)
        {
            // Null metadata returns false; the file and XML variants pass their input on without a
            // check.
            if (metadataValues == null)
            {
                return false;
            }
            return AssetManager.RegisterMetaDataViaObj(metadataValues, assetId); ;
        }

        public bool RegisterMetaDataViaFile(string fileName, int assetId)
        {
            return AssetManager.RegisterMetaDataViaFile(fileName, assetId);
        }

        public bool RegisterMetaDataViaXml(string xml, int assetId)
        {
            return AssetManager.RegisterMetaDataViaXml(xml, assetId);
        }

        public Methods RegisterControlMethodsViaObj(Methods methods, int assetId)
        {
            // A null argument returns null here, as it does in RegisterParametersViaObj and
            // UpdateParametersViaObj.
            if (methods == null)
            {
                return null;
            }
            return AssetManager.RegisterControlMethodsViaObj(methods, assetId);
        }

        public Methods RegisterControlMethodsViaFile(string fileName, int assetId)
        {
            return AssetManager.RegisterControlMethodsViaFile(fileName, assetId);
        }

        public Methods RegisterControlMethodsViaXml(string xml, int assetId)
        {
            return AssetManager.RegisterControlMethodsViaXml(xml, assetId);
        }

        public Parameters RegisterParametersViaObj(Parameters parameters, int assetId)
        {
            if (parameters == null)
            {
                return null;
            }
            return AssetManager.RegisterParametersViaObj(parameters, assetId);
        }

        public Parameters RegisterParametersViaFile(string fileName, int assetId)
        {
            return AssetManager.RegisterParametersViaFile(fileName, assetId);
        }

        public Parameters RegisterParametersViaXml(string xml, int assetId)
        {
            return AssetManager.RegisterParametersViaXml(xml, assetId);
        }

        public ParamUpdateResultValues UpdateParametersViaObj(ParameterValues parameterValues, int assetId)
        {
            if (parameterValues == null)
            {
                return null;
            }
            return AssetManager.UpdateParametersViaObj(parameterValues, assetId);
        }
        public ParamUpdateResultValues UpdateParametersViaXml(string parameterValues, int assetId)
        {
            return AssetManager.UpdateParametersViaXml(parameterValues, assetId);
        }
        public ParameterUpdateResult UpdateParameterViaObj(ParameterValue parameterValue, int assetId)
        {
            // The single-value overload passes its argument to the asset manager as given, null
            // included.
            return AssetManager.UpdateParameterViaObj(parameterValue, assetId);
        }
        public ParameterUpdateResult UpdateParameterViaXml(string parameterValue, int assetId)
        {
            return AssetManager.UpdateParameterViaXml(parameterValue, assetId);
        }

        /// <summary>
        /// Updates the server information
        /// </summary>
        /// <param name="serverinfo"></param>
        public void UpdateServerInfo(RmsServerInfo serverinfo)
        {
            // ServerInfo has a private setter, so this is the only way code outside the class
            // changes it.
            ServerInfo = serverinfo;
        }

        /// <summary>
        /// Gets the number of connection attempts
        /// </summary>
        /// <returns></returns>
        public int ConnectAttemptCount()
        {
            return this.connectAttemptCount;
        }

        /// <summary>
        /// *Increment* the connection attempt count
        /// </summary>
        public void AddConnectionAttempt()
        {
            // Connect and Disconnect leave this count alone; only ResetConnectionAttempt sets it
            // back to 0.
            this.connectAttemptCount++;
        }

        /// <summary>
        /// Resets the connection attempt count to zero
        /// </summary>
        public void ResetConnectionAttempt()
        {
            this.connectAttemptCount = 0;
        }


        public void SynchronizeDateTime()
        {
            HeartbeatManager.SynchronizeDateTime();
        }

        public void ResetLocationHotListCount()
        {
        }


        public bool IsOffline()
        {
            string state = CurrentState();

            // The exact complement of IsOnline: any state other than the two online ones counts as
            // offline.
            return state != RmsConnectionState.ONLINE && state != RmsConnectionState.ONLINE_UNREGISTERED;
        }

        public bool IsOnline()
        {
            string state = CurrentState();

            // Both online states count here, while IsRegistered accepts only ONLINE, so
            // ONLINE_UNREGISTERED gives IsOnline true and IsRegistered false.
            return state == RmsConnectionState.ONLINE || state == RmsConnectionState.ONLINE_UNREGISTERED;
        }

        public bool IsRegistered()
        {
            return CurrentState() == RmsConnectionState.ONLINE ;
        }

        #endregion

        #region Internal RMS Client Interface Attributes

        public void Reinitialize()
        {
            // Fires REINITIALIZE into the state machine; the resulting transition is decided
            // there, not here.
            StateMachine.TriggerEvent(RmsConnectionEvent.REINITIALIZE);
        }

        #endregion
    }
}
