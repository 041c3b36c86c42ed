/*
 * Holds filter CLSIDs as string constants in hyphenated GUID form without braces, so callers turn
 * them into Guid values with new Guid(string), as ElecardFilters does for CLSID_EM2VD.
 */
namespace LanneLor.DirectShow.Elecard.ElUids
{
    public sealed class Filters
    {
        /// <summary>
        /// Being const, each value is copied into calling assemblies at compile time, so changing
        /// one here needs those callers rebuilt.
        /// </summary>
        public const string CLSID_DemuxerPull = "136dcbf5-3874-4b70-ae3e-15997d6334f7";
        public const string CLSID_DemuxerPush = "668ee184-fd2d-4c72-8e79-439a35b438de";
        public const string CLSID_EInfTee = "08c0de0e-d048-4d36-840e-2b2135f79a21";
        public const string CLSID_ELAACEncoder = "34c7ad29-a6fd-48e1-9aef-e7a7397912b7";
        public const string CLSID_ELAudioDecoder = "f6c4c97d-fbff-433f-b099-b96a12d32391";
        public const string CLSID_ElAudioEncoder = "15bebb32-5bb5-42b6-b45a-ba49f78ba19f";
        public const string CLSID_ELMux = "cfd28198-115c-4606-bd64-27a7e0051d2a";
        public const string CLSID_EM2VD = "bc4eb321-771f-4e9f-af67-37c631eca106";
        public const string CLSID_EM2VE = "00098205-76cc-497e-98a1-6ef10d0bf26c";
        public const string CLSID_ESinkFilter = "cf2521a7-4029-4cc1-8c6e-f82bd82bb343";
        public const string CLSID_ImageScaler = "beb7ffe8-37ba-4849-ae26-7a10ef20a303";
        public const string CLSID_MP4Demux = "2a55ff12-1657-41d7-9d2d-a2cdc6978ff2";
        public const string CLSID_MPEG4VideoDecoder = "fc86ad6c-894a-44e9-a283-4b5a9dd6ca65";
        public const string CLSID_NWSource = "879e0e8b-e5c4-443c-b431-23dd26863dde";

        /// <summary>
        /// With the class sealed and this constructor private, no instance can be made, so the
        /// constants are the only usable members.
        /// </summary>
        private Filters()
        {
            return; // make it hard to called
        }
    }
}
