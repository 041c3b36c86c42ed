/*
 * Holds the fixed strings and numbers shared across the client: protocol and SDK version tags,
 * retry delays, and the names of connection states, connection events, message commands and
 * metadata types. States and events are plain strings that the state machine matches by string
 * equality, so a state or event is identified by these values and not by the field holding them.
 */
namespace RMSClient
{
    public class RmsConsts
    {
        public static readonly string CLIENT_PROTOCOL_VERSION = "1";
        public static readonly string CLIENT_PROTOCOL = "1";
        public static readonly string RMS_SDK = "4.0.0";

        /// <summary>
        /// Exclusive upper bound, in seconds, for the random retry jitter, which therefore runs
        /// from 1 to 119.
        /// </summary>
        public static readonly int MAX_RETRY_DELAY = 120;
        /// <summary>
        /// Seconds added to the jitter once connection attempts exceed the configured retry count,
        /// giving 301 to 419 seconds in total.
        /// </summary>
        public static readonly int MAX_SETBACK_DELAY = 300;
        public static readonly int ERROR_ID = -1;
    }

    public static class RmsConnectionState
    {
        /// <summary>
        /// State names are compared as text, so two fields with the same value would act as one
        /// state.
        /// </summary>
        public static readonly string INIT = "INIT";
        public static readonly string DISABLED = "DISABLED";
        public static readonly string OFFLINE = "OFFLINE";
        public static readonly string CONNECT_SERVER = "CONNECT-SERVER";
        public static readonly string CONNECT_CLIENT = "CONNECT-CLIENT";
        public static readonly string CONNECT_LOCATION = "CONNECT-LOCATION";
        public static readonly string CONNECT_FAIL = "CONNECT-FAIL";
        public static readonly string ONLINE = "ONLINE";
        public static readonly string ONLINE_UNREGISTERED = "ONLINE-UNREGISTERED";
        public static readonly string REINITIALIZE = "REINITIALIZE";
    }

    public static class RmsConnectionEvent
    {
        public static readonly string DISABLE = "DISABLE";
        /// <summary>
        /// The ENABLE field holds the text ENABLED. Transitions and InitState both go through the
        /// field, so they agree on that text.
        /// </summary>
        public static readonly string ENABLE = "ENABLED";
        public static readonly string CONNECT = "CONNECT";
        public static readonly string FAIL = "FAIL";
        public static readonly string SUCCESS = "SUCCESS";
        public static readonly string CLIENT_NOT_REGISTERED = "CLIENT-NOT-REGISTERED";
        public static readonly string CLIENT_REGISTERED = "CLIENT-REGISTERED";
        public static readonly string DISCONNECT = "DISCONNECT";
        /// <summary>
        /// Shares its text with the REINITIALIZE state name and with the REINITIALIZE message
        /// command below.
        /// </summary>
        public static readonly string REINITIALIZE = "REINITIALIZE";
    }

    public static class RmsMessageCommandNames
    {
        public static readonly string asset_location_change = "asset_location_change";
        public static readonly string display_message = "display_message";
        public static readonly string execute_macro = "execute_macro";
        public static readonly string execute_method = "execute_method";
        public static readonly string location_change = "location_change";
        public static readonly string send_parameter_reset = "send_parameter_reset";
        /// <summary>
        /// Aliases the event text, so a server message with this command carries the same text as
        /// the event and the state name.
        /// </summary>
        public static readonly string REINITIALIZE = RmsConnectionEvent.REINITIALIZE;
        public static readonly string server_change = "server_change";
        /// <summary>
        /// The heartbeat matches this ordinally to trigger a clock sync.
        /// </summary>
        public static readonly string timesync = "timesync";
    }

    public static class RmsMetaDataTypes
    {
        public static readonly string MetaDataType_String = "STRING";
        public static readonly string MetaDataType_Number = "NUMBER";
        public static readonly string MetaDataType_Decimal = "DECIMAL";
        public static readonly string MetaDataType_HyperLink = "HYPERLINK";
    }
}
