/*
 * Reads MPEG-2 sections for a given PID and table ID from a DirectShow IMpeg2Data source. GetTable
 * fetches a whole table in one blocking call with a 500 ms timeout, then walks each returned
 * section, copies its bytes into managed memory and parses its header through DVBHelper.
 * SectionStream instead opens a stream of sections with a raw-bit filter and, when a stream comes
 * back, hands it one 4096-byte buffer and waits on an abort event before copying what was read.
 * Both methods first reject a null source.
 */
using System.Runtime.InteropServices;
using System;
using DirectShowLib;
namespace LanneLor.TV.Scanning
{
	public sealed class DVBStreamAnalyser
	{
        IBaseFilter _tablesAndSections = null;
        /// <summary>
        /// Builds a version-1 filter that uses raw filtering bits, with 16 zero filter bytes and
        /// all 16 mask bytes set to 0xff.
        /// </summary>
        private MPEG2Filter getMPEG2Filter()
        {
            MPEG2Filter mpegFilter = new MPEG2Filter();
            mpegFilter.bVersionNumber = 1;
            mpegFilter.wFilterSize = (ushort)DBA.Mpeg2Constants.MPEG2_FILTER_VERSION_1_SIZE;
            mpegFilter.fUseRawFilteringBits = true;
            mpegFilter.Filter = new Byte[16];
            mpegFilter.Mask = new Byte[16];
            for (int i = 0; i < 16; i++)
                mpegFilter.Mask[i] = 0xff;
            return mpegFilter;
        }

        /// <summary>
        /// Throws PelriVoException for a null source, so both public methods fail before any COM
        /// call is made.
        /// </summary>
        private void IsTablesAndSectionsValid(IMpeg2Data mpeg2Data)
        {
            if (null == mpeg2Data)
                throw new PelriVoException("MPEG2Data Not Initialized!");
        }
        public void GetTable(IMpeg2Data mpeg2Data, Int16 pid, byte tid)
        {
            IsTablesAndSectionsValid(mpeg2Data);
          
            MPEG2Filter Mpeg2Filter = null;
            ISectionList ret;
            // A null filter adds no matching beyond PID and table ID, and the call waits at most
            // 500 ms for the table.
            int hr = mpeg2Data.GetTable(pid, tid, Mpeg2Filter, 500, out ret);
            DsError.ThrowExceptionForHR(hr);
            Int16 sectCount = 0;
            hr = ret.GetNumberOfSections(out sectCount);
            DsError.ThrowExceptionForHR(hr);
            // The section index is Int16 because GetNumberOfSections reports its count as a short.
            for (Int16 i = 0; i < sectCount; i++)
            {
                int bDataLen = 0;
                IntPtr sectData = IntPtr.Zero;
                hr = ret.GetSectionData(i, out bDataLen, out sectData);
                DsError.ThrowExceptionForHR(hr);

                 DVBHelper.GetPacketHeader(sectData);

                byte[] tableData = new byte[bDataLen];

                // Copying into a managed array lets the header be parsed from offset 0 of
                // tableData instead of through the unmanaged pointer.
                Marshal.Copy(sectData, tableData, 0, bDataLen);
                DVBHelper.GetSectionHeader(sectData);
                DVBHelper.SectionHeader header = DVBHelper.GetSectionHeader(tableData, 0);
                if (header.TableID == 0x02)
                {
                    int t = header.SectionLength;
                }

            }
        }

        public void SectionStream(IMpeg2Data mpeg2Data, Int16 pid, byte tid)
        {
            IsTablesAndSectionsValid(mpeg2Data);

            MPEG2Filter Mpeg2Filter = getMPEG2Filter();

            System.Threading.AutoResetEvent abortEvent = new System.Threading.AutoResetEvent(false);
            IMpeg2Stream mpeg2Stream;
            // The abort event's native handle is passed so the section stream can signal it.
            int hr = mpeg2Data.GetStreamOfSections(pid, tid, Mpeg2Filter, abortEvent.SafeWaitHandle.DangerousGetHandle(), out mpeg2Stream);
            if (null != mpeg2Stream)
            {
                MPEGStreamBuffer streamBuffer = new MPEGStreamBuffer();
                streamBuffer.dwDataBufferSize = 4096;
                // The buffer comes from CoTaskMem, so it does not move while the stream writes
                // into it; dwDataBufferSize must match the 4096 bytes allocated.
                streamBuffer.pDataBuffer = Marshal.AllocCoTaskMem(4096);
                hr = mpeg2Stream.SupplyDataBuffer(streamBuffer);

                DsError.ThrowExceptionForHR(hr);

                try
                {
                    // WaitOne with no timeout blocks until the event is signalled.
                    while (!abortEvent.WaitOne())
                    {
                        ;
                    }
                }
                catch (Exception ex)
                {
                    // The exception policy named defaultep decides whether the error is rethrown
                    // or absorbed.
                    if (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "defaultep"))
                        throw;
                }
                // dwSizeOfDataRead tells how many of the 4096 bytes were filled, so only that many
                // are copied.
                byte[] tableData = new byte[streamBuffer.dwSizeOfDataRead];
                Marshal.Copy(streamBuffer.pDataBuffer, tableData, 0, streamBuffer.dwSizeOfDataRead);

            }

        }

    }

}
