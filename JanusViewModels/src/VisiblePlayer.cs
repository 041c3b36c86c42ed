/*
 * Network player record with a derived status label and a numeric IPv4 address value.
 */
using System;

namespace JanusViewModels
{
    public class VisiblePlayer
    {
        public string IpAddress { get; set; }
        public string Id { get; set; }
        public string Status
        {
            get
            {
                // IsAlone takes precedence, so an alone player reads Alone even when IsSlave is
                // set.
                if (IsAlone) return "Alone";
                if (!IsSlave) return "Master";
                return "Slave";
            }
        }

        public uint IpAddressValue
        {
            get
            {
                return IpAddressToNumber(IpAddress);
            }
        }

        private static uint IpAddressToNumber(string ip)
        {
            string[] fragments = ip.Split('.');
            uint res = Convert.ToUInt32(fragments[3]);
            res += Convert.ToUInt32(fragments[2]) << 8;
            res += Convert.ToUInt32(fragments[1]) << 16;
            res += Convert.ToUInt32(fragments[0]) << 24;
            return res;
        }

        public string Location { get; set; }
        public bool IsSlave { get; set; }
        public bool IsAlone { get; set; }
        public string ThisPlayer { get; set; }
    }
}
