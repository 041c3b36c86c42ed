/*
 * Gathers PMT sections from transport stream data passed to BufferCB in 188-byte packets, for the
 * PID set in CurrentPMT. Payloads of matching packets are appended to one shared buffer until a
 * whole section is held. The section is then checked against its CRC and, if its version differs
 * from the last one raised, handed as a copy to OnPMTDataEvent. Setting CurrentPMT clears the
 * buffer position and version, so a new PID starts from an empty buffer.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DirectShowLib;
using Microsoft.Win32;

namespace LanneLor.TV
{
    public class DVBSampleGrabber : ISampleGrabberCB
    {
        public delegate void OnPMTDataEventHandler(byte[] pmtData);
        public event OnPMTDataEventHandler OnPMTDataEvent;

        #region Variables
        private const int MAX_Buffer_Size = 4096;
        /// <summary>
        /// While this is -1, or any value up to zero, BufferCB drops every packet.
        /// </summary>
        private int _currentPMTPID = -1;
        private int _currentPMTVersion = -1;
        private const int SECTIONS_BUFFER_WIDTH = 1211;

        private byte[] _tableBufferPMT = new byte[MAX_Buffer_Size];

        #endregion

        public int CurrentPMT
        {
            get { return this._currentPMTPID; }
            set
            {
                // Resetting the version to -1 lets the first PMT on the new PID be raised even if
                // its version matches the last PID's.
                this._currentPMTVersion = -1;
                this._bufferPositionSecond = 0;
                this._bufferPositionPMT = 0;
                this._programNumber = 0;
                this._currentPMTPID = value;
            }
        }

        public int SampleCB(double SampleTime, IMediaSample pSample)
        {
            return 0;
        }

        private int _bufferPositionSecond = 0;
        private int _bufferPositionPMT = 0;
        private int _programNumber = 0;
        public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            //read packets
            long ptr = (long)pBuffer;
            // Steps through the buffer one 188-byte transport packet at a time.
            for (long n = ptr + BufferLen; ptr < n; ptr += 188)
            {
                DVBHelper.MPEG2PacketHeader packet = DVBHelper.GetPacketHeader((IntPtr)ptr);
                // Only intact packets (sync byte 0x47, no transport error) on the chosen PMT PID
                // go on, and only when the event has a subscriber.
                if (packet.SyncByte != 0x47 || packet.TransportError || _currentPMTPID <= 0 || packet.PID != _currentPMTPID) continue;
                if (OnPMTDataEvent == null) continue;

                try
                {
                    int pointerField = 0;
                    // Packets whose adaptation field control has bit 0x02 set are skipped
                    // entirely, so their payload never reaches the buffer.
                    if ((packet.AdaptionFieldControl & 0x02) != 0)
                    {
                        continue;
                    }

                    // A packet that starts a section starts the buffer again, so bytes from a
                    // section begun before the capture or left incomplete are dropped.
                    if (packet.PayloadUnitStart) _bufferPositionPMT = 0;
                    if (packet.PayloadUnitStart && _bufferPositionSecond == 0)
                    {
                        //offset 4 (header) + adaptionfield + pointerfield(first table only)
                        pointerField = (packet.AdaptionField + 1);
                    }
                    else if (packet.PayloadUnitStart)
                    {
                        pointerField = 1; //pointer
                    }

                    // Of each 184-byte payload, the first pointerField bytes are skipped; e.g. a
                    // section start with pointerField 1 copies 183 bytes from ptr + 5. The copy is
                    // made only while it fits within MAX_Buffer_Size - 3, that is 4093 bytes.
                    if (_bufferPositionPMT + (184 - pointerField) <= MAX_Buffer_Size - 3)
                    {
                        Marshal.Copy((IntPtr)(ptr + 4 + pointerField), _tableBufferPMT, _bufferPositionPMT, (184 - pointerField));
                        _bufferPositionPMT += (184 - pointerField);
                    }

                    DVBHelper.SectionHeader header = DVBHelper.GetSectionHeader(_tableBufferPMT, 0);
                    // A section is whole once SectionLength + 3 bytes are buffered: with
                    // SectionLength 200, 203 bytes are needed, so 183 bytes from a first packet
                    // are not enough and 183 + 184 after a second are. Until then, or if the table
                    // id is not 0x02, the bytes are kept and the next packet is read.
                    if (_bufferPositionPMT < header.SectionLength + 3 || header.TableID != 0x02 || header.SectionLength <= 0)
                    {
                        continue;
                    }

                    // Only a version unlike the last raised one is passed on; a repeat of the same
                    // version is dropped by the reset below.
                    if (header.VersionNumber != _currentPMTVersion)
                    {
                        int completeLength = header.SectionLength + 3;
                        byte[] completeSection = new byte[completeLength];
                        Array.Copy(_tableBufferPMT, 0, completeSection, 0, completeLength);

                        uint calculatedCRC32 = DVBHelper.GetDataCRC32(completeSection);
                        // The CRC computed over the whole section is compared with the value read
                        // at its last four bytes.
                        uint givenCRC32 = DVBHelper.GetSectionCRCValue(completeSection, completeLength - 4);
                        if (calculatedCRC32 == givenCRC32)
                        {
                            // While _programNumber is zero or below, any program's PMT passes;
                            // otherwise only a section whose table id extension equals it.
                            if (_programNumber <= 0 || _programNumber == header.TableIDExtension)
                            {
                                // Subscribers get their own copy, and the version is recorded only
                                // after the handler returns, so an exception in the handler leaves
                                // the version unrecorded.
                                OnPMTDataEvent((byte[])completeSection.Clone());
                                _currentPMTVersion = header.VersionNumber;
                            }
                        }
                        else
                        {
                            // The bad section is dropped, so the packets after it are read anew.
                            _bufferPositionPMT = 0;
                            throw new PelriVoException("PMT CRC Error");
                        }
                    }

                    _bufferPositionPMT = 0;

                }
                catch (Exception ex)
                {
                    // Every failure, including the CRC error above, leaves the callback as a
                    // PelriVoException whose message starts with "PMT Exception : ".
                    throw new PelriVoException("PMT Exception : " + ex.Message);
                }
            }
            return 0;
        }
    }
}
