// Stand-in for DirectShow.NET's broadcast driver architecture (BDA) types and the MPEG-2 sections and tables filter's
// interfaces: the types the TV library names, and the network providers. No tuner or sections filter exists here.
namespace DirectShowLib.BDA
{
    using System;

    public interface ITuneRequest
    {
    }

    public interface ITuner
    {
        int put_TuneRequest(ITuneRequest tuneRequest);
    }

    /// <summary>
    /// A network provider (generic, DVB-T, DVB-S, DVB-C): the filter before the tuner, which keeps the tune request it is
    /// given.
    /// </summary>
    public class NetworkProvider : Filter, ITuner
    {
        public static readonly Guid[] ClassIds =
        {
            new Guid("B2F3A67C-29DA-4C78-8831-091ED509A475"),
            new Guid("216C62DF-6D7F-4E9A-8571-05F14EDB766A"),
            new Guid("FA4B375A-45B4-4D45-8440-263957B11623"),
            new Guid("DC0C0FE7-0485-4266-B93F-68FBF80ED834")
        };

        public NetworkProvider(Guid classId)
            : base(classId, PinDirection.Output)
        {
        }

        public ITuneRequest TuneRequest { get; private set; }

        public int put_TuneRequest(ITuneRequest tuneRequest)
        {
            TuneRequest = tuneRequest;
            return 0;
        }
    }
}

namespace DirectShowLib
{
    using System;

    public class MPEG2Filter
    {
        public byte bVersionNumber;
        public ushort wFilterSize;
        public bool fUseRawFilteringBits;
        public byte[] Filter;
        public byte[] Mask;
    }

    public class MPEGStreamBuffer
    {
        public int hr;
        public int dwDataBufferSize;
        public int dwSizeOfDataRead;
        public IntPtr pDataBuffer;
    }

    public interface ISectionList
    {
        int GetNumberOfSections(out short pCount);

        int GetSectionData(short sectionNumber, out int pdwRawPacketLength, out IntPtr ppSection);
    }

    public interface IMpeg2Stream
    {
        int SupplyDataBuffer(MPEGStreamBuffer pStreamBuffer);
    }

    public interface IMpeg2Data
    {
        int GetTable(short pid, byte tid, MPEG2Filter pFilter, int dwTimeoutMSec, out ISectionList ppSectionList);

        int GetStreamOfSections(short pid, byte tid, MPEG2Filter pFilter, IntPtr hDataReadyEvent, out IMpeg2Stream ppMpegStream);
    }
}
