/*
 * Reads MPEG-2 table sections through a filter that also exposes IMpeg2Data. GetTable requests the
 * sections for one PID and TID, waiting up to 5000 ms. It then copies each section into a managed
 * byte array and passes the section pointer to DVBHelper.GetPacketHeader.
 */
using System;

using DirectShowLib;
using DirectShowLib.Utils;
using System.Runtime.InteropServices;

namespace LanneLor.TV.DBA
{
    public class MPEG2StreamAnalyser
    {

        private IBaseFilter _mpeg2SectionAndTables = null;
        private IMpeg2Data _mpeg2Data = null;

        public MPEG2StreamAnalyser(IBaseFilter mpeg2SectionsAndTables)
        {
            _mpeg2SectionAndTables = mpeg2SectionsAndTables;
            // The COM cast throws InvalidCastException if the filter does not implement
            // IMpeg2Data.
            _mpeg2Data = (IMpeg2Data) _mpeg2SectionAndTables;
        }

        private void GetTable(short pid, byte tid)
        {
            ISectionList SectionList = null;
			int hr = _mpeg2Data.GetTable(pid, tid, null, 5000, out SectionList);
			// A failing HRESULT becomes an exception here, so SectionList is only used after a
			// successful call.
			DsError.ThrowExceptionForHR(hr);
			
			short nSections = 0;
			hr = SectionList.GetNumberOfSections(out nSections);

			if (nSections > 0)
				for (short sectionIndex = 0; sectionIndex < nSections; sectionIndex++)
				{
					int dataLength = 0;
					IntPtr data = new IntPtr();

					hr = SectionList.GetSectionData(sectionIndex, out dataLength, out data);

					byte[] section = new byte[dataLength];

					Marshal.Copy(data, section, 0, dataLength);

					DVBHelper.GetPacketHeader(data);
				}
        }

        private bool ProcessNITSections(IBaseFilter filter, ref DVBNetworkInfo2 nit)
        {
            return false;
        }


    } //end of class MPEG2StreamAnalyser
}
