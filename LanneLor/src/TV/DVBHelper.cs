using System;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace LanneLor.TV
{
    /// <summary>
    /// Reads MPEG-2 transport stream packet and PSI section headers, checks section CRCs, and maps the demultiplexer's
    /// output pins of an MPEG-2 stream.
    /// </summary>
    public static class DVBHelper
    {
        /// <summary>
        /// The 4-byte header of a 188-byte transport stream packet; AdaptionField is the adaptation field's length when
        /// the packet carries one.
        /// </summary>
        public struct MPEG2PacketHeader
        {
            public byte SyncByte;
            public bool TransportError;
            public bool PayloadUnitStart;
            public int PID;
            public int AdaptionFieldControl;
            public int AdaptionField;
        }

        /// <summary>
        /// The start of a long-form PSI section: SectionLength counts the bytes after the first three.
        /// </summary>
        public struct SectionHeader
        {
            public int TableID;
            public int SectionLength;
            public int TableIDExtension;
            public int VersionNumber;
        }

        public static MPEG2PacketHeader GetPacketHeader(IntPtr data)
        {
            var bytes = new byte[4];
            Marshal.Copy(data, bytes, 0, 4);
            var header = new MPEG2PacketHeader
            {
                SyncByte = bytes[0],
                TransportError = (bytes[1] & 0x80) != 0,
                PayloadUnitStart = (bytes[1] & 0x40) != 0,
                PID = ((bytes[1] & 0x1F) << 8) | bytes[2],
                AdaptionFieldControl = (bytes[3] >> 4) & 0x03
            };
            if ((header.AdaptionFieldControl & 0x02) != 0)
            {
                header.AdaptionField = Marshal.ReadByte(data, 4);
            }
            return header;
        }

        public static SectionHeader GetSectionHeader(byte[] data, int offset)
        {
            return new SectionHeader
            {
                TableID = data[offset],
                SectionLength = ((data[offset + 1] & 0x0F) << 8) | data[offset + 2],
                TableIDExtension = (data[offset + 3] << 8) | data[offset + 4],
                VersionNumber = (data[offset + 5] >> 1) & 0x1F
            };
        }

        public static SectionHeader GetSectionHeader(IntPtr data)
        {
            var bytes = new byte[6];
            Marshal.Copy(data, bytes, 0, 6);
            return GetSectionHeader(bytes, 0);
        }

        /// <summary>
        /// The MPEG-2 CRC-32 (polynomial 0x04C11DB7, all ones at the start, no reflection) of a section without its
        /// last four bytes, which hold the CRC the section was sent with.
        /// </summary>
        public static uint GetDataCRC32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < data.Length - 4; i++)
            {
                crc ^= (uint)data[i] << 24;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
                }
            }
            return crc;
        }

        /// <summary>
        /// The CRC stored at the offset, most significant byte first.
        /// </summary>
        public static uint GetSectionCRCValue(byte[] data, int offset)
        {
            return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
        }

        public static IPin MapMpeg2VideoPin(IPin pin, IMpeg2Demultiplexer demux, int[] pids)
        {
            return MapPin(demux, "MPEG-2 Video", MediaType.Video, MediaSubType.Mpeg2Video, pids);
        }

        public static IPin MapMEPG2AudioPin(IPin pin, IMpeg2Demultiplexer demux, int[] pids)
        {
            return MapPin(demux, "MPEG-2 Audio", MediaType.Audio, MediaSubType.Mpeg2Audio, pids);
        }

        /// <summary>
        /// Adds a demultiplexer to the graph, feeds it from the given output pin and renders its video and audio
        /// elementary streams, taken from the given PIDs.
        /// </summary>
        public static void RenderMPEG2Stream(IPin outputPin, IFilterGraph2 graph, int videoPid, int audioPid)
        {
            var demultiplexer = (IBaseFilter)new MPEG2Demultiplexer();
            DsError.ThrowExceptionForHR(graph.AddFilter(demultiplexer, "MPEG2 Demultiplexer"));
            var demux = (IMpeg2Demultiplexer)demultiplexer;
            IPin video = MapMpeg2VideoPin(null, demux, new[] { videoPid });
            IPin audio = MapMEPG2AudioPin(null, demux, new[] { audioPid });
            DsError.ThrowExceptionForHR(graph.Connect(outputPin, DsFindPin.ByDirection(demultiplexer, PinDirection.Input, 0)));
            DsError.ThrowExceptionForHR(graph.Render(video));
            DsError.ThrowExceptionForHR(graph.Render(audio));
        }

        private static IPin MapPin(IMpeg2Demultiplexer demux, string name, Guid majorType, Guid subType, int[] pids)
        {
            IPin pin;
            DsError.ThrowExceptionForHR(demux.CreateOutputPin(new AMMediaType { majorType = majorType, subType = subType }, name, out pin));
            DsError.ThrowExceptionForHR(((IMPEG2PIDMap)pin).MapPID(pids.Length, pids, MediaSampleContent.ElementaryStream));
            return pin;
        }
    }
}
