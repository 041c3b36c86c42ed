using System;

namespace LiveMediaConfigModuleLibrary
{
    public class NetworkMediaUrl
    {
        private string ip;
        private uint port;
        private string protocolPrefix;
        private string transportSuffix;
        private string url;

        public NetworkMediaUrl(string protocolPrefix, string ip, uint port, string transportSuffix)
        {
            this.protocolPrefix = protocolPrefix;
            this.ip = ip;
            this.port = port;
            this.transportSuffix = transportSuffix;
            BuildUrl();
        }

        public NetworkMediaUrl(string url)
        {
            this.url = url;
            ParseUrl();
        }

        public string IP
        {
            get { return ip; }
        }

        public uint Port
        {
            get { return port; }
        }

        public string ProtocolPrefix
        {
            get { return protocolPrefix; }
        }

        public string TransportSuffix
        {
            get { return transportSuffix; }
        }

        public string Url
        {
            get { return url; }
        }

        private void BuildUrl()
        {
            url = protocolPrefix + "://" + ip + ":" + port + ":" + "t=" + transportSuffix;
        }

        private void ParseUrl()
        {
            string[] urlParts = url.Split(':');

            if (urlParts.Length != 4)
            {
                throw new Exception("ParseUrl: Network Media URL is badly formed");
            }

            protocolPrefix = urlParts[0];
            ip = urlParts[1].Substring(2); // Remove leading slashes
            // A non-numeric or out-of-range port makes Convert.ToUInt32 throw.
            port = Convert.ToUInt32(urlParts[2]);
            transportSuffix = urlParts[3].Substring(2); // remove "t="
        }
    }
}
