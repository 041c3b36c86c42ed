// Stand-in for DirectShow.NET's broadcast driver architecture (BDA) types and the MPEG-2 sections and tables filter's
// interfaces: the types the TV library names. No tuner or sections filter exists here.
namespace DirectShowLib.BDA
{
    public interface ITuneRequest
    {
    }

    public interface ITuner
    {
        int put_TuneRequest(ITuneRequest tuneRequest);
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
