/*
 * Declares the contract for a client of the RMS service: configuration, server and location info,
 * a connect and disconnect lifecycle, registration of assets and their metadata, control methods
 * and parameters from an object, an XML string or a file, parameter value updates, and events
 * raised back to the caller.
 */
namespace RMSClient
{
	using XMLStructs;

    /// <summary>
    /// Parameterless, void callback type declared alongside the interface.
    /// </summary>
    public delegate void StateMethod();

	public interface IRmsClient
	{
		RmsConfiguration Configuration { get; set; }
		RmsServerInfo ServerInfo { get; }	
		string CurrentState();
		RmsLocation Location { get; }
		bool IsRegistered();

		void Initialize(string configFilename);
		void Connect(); 
		void Disconnect();
		void Reinitialize();

		// Registration Commands
		int RegisterAssetViaObj(Asset rmsAsset);
		int RegisterAssetViaXml(string xml);
		int RegisterAssetViaFile(string fileName);
		/// <summary>
		/// Metadata, method and parameter registrations all take an int assetId, the same type the
		/// asset registration methods return.
		/// </summary>
		bool RegisterMetaDataViaObj(MetadataValues metadataValues, int assetId);
		bool RegisterMetaDataViaFile(string fileName, int assetId);
		bool RegisterMetaDataViaXml(string xml, int assetId);
		Methods RegisterControlMethodsViaObj(Methods methods, int assetId);
		Methods RegisterControlMethodsViaFile(string fileName, int assetId);
		Methods RegisterControlMethodsViaXml(string xml, int assetId);
		Parameters RegisterParametersViaObj(Parameters parameters, int assetId);
		Parameters RegisterParametersViaFile(string fileName, int assetId);
		Parameters RegisterParametersViaXml(string xml, int assetId);

        /// <summary>
        /// Batch update that returns one result collection for the whole set of values sent.
        /// </summary>
        ParamUpdateResultValues UpdateParametersViaObj(ParameterValues parameterValues, int assetId);
        ParamUpdateResultValues UpdateParametersViaXml(string parameterValues, int assetId);

        /// <summary>
        /// Single-value form of the update above, returning one result.
        /// </summary>
        ParameterUpdateResult UpdateParameterViaObj(ParameterValue parameterValue, int assetId);
        ParameterUpdateResult UpdateParameterViaXml(string parameterValue, int assetId);

		Asset[] GetAssets();
		int GetLocationId(int assetId);	    

		// Events
		event RmsClient.HeartBeatEventHandler OnHeartBeatPayloadMessages;
		/// <summary>
		/// Handler delegate types are nested in the RmsClient class, not declared here.
		/// </summary>
		event RmsClient.StateChangedEventHandler OnStateChanged;
		event RmsClient.GatewayRegisteredEventHandler OnGatewayRegistered;
		event RmsClient.ParameterResetEventHandler OnParameterReset;
		event RmsClient.ExecuteMethodEventHandler OnExecuteMethod;
	}
}
