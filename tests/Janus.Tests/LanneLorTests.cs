/*
 * Builds MPEG-2 transport stream data by hand: a PMT section with its CRC, split into 188-byte
 * packets. It pushes the data through the library's sample grabbers the way a DirectShow buffer
 * callback would deliver it. The tests then check what the grabber reports, or what a UDP socket
 * receives from the network sender. The graph tests register the multicast receiver filter under
 * CLSID in the registry, build the receivers' graphs, and follow filters and pins to check how
 * they are connected and how the graph state changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using DirectShowLib;
using LanneLor.TV;
using LanneLor.TV.DirectShow;
using Microsoft.Win32;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// The TV library on the DirectShow stand-in: a PMT rebuilt from transport packets, the stream sent on as UDP datagrams,
    /// and a multicast receiver graph run, paused and stopped.
    /// </summary>
    public class LanneLorTests
    {
        /// <summary>
        /// PID of the packets Packets builds and of the PMT the grabber is told to look for.
        /// </summary>
        const int PmtPid = 0x50;

        /// <summary>
        /// A PMT section of program 1 (version 3) with the given number of video streams, and its CRC.
        /// </summary>
        static byte[] Pmt(int streams)
        {
            // Program number 1; 0xC7 holds the reserved bits, version 3 and current_next 1; then
            // section numbers 0 and 0, PCR PID 0x100 (0xE1 0x00 with reserved bits), and program
            // info length 0.
            var body = new List<byte> { 0x00, 0x01, 0xC0 | (3 << 1) | 1, 0x00, 0x00, 0xE1, 0x00, 0xF0, 0x00 };
            for (int i = 0; i < streams; i++)
            {
                // Each entry is stream type 2 (MPEG-2 video), PID 0x100 + i and no descriptors,
                // five bytes each.
                body.AddRange(new byte[] { 0x02, (byte)(0xE1), (byte)(0x00 + i), 0xF0, 0x00 });
            }
            // section_length counts the body plus the 4 CRC bytes; with 60 streams the body is 309
            // bytes, so the length is 313 (0x139) and the bytes are 0xB1, 0x39.
            int length = body.Count + 4;
            var section = new List<byte> { 0x02, (byte)(0xB0 | (length >> 8)), (byte)length };
            section.AddRange(body);
            // Four placeholder bytes; GetDataCRC32 leaves the last four out, and the CRC is then
            // stored big-endian in them.
            section.AddRange(new byte[4]);
            byte[] data = section.ToArray();
            uint crc = DVBHelper.GetDataCRC32(data);
            data[data.Length - 4] = (byte)(crc >> 24);
            data[data.Length - 3] = (byte)(crc >> 16);
            data[data.Length - 2] = (byte)(crc >> 8);
            data[data.Length - 1] = (byte)crc;
            return data;
        }

        /// <summary>
        /// The section in transport packets of the PMT's PID: a pointer field in the first, 0xFF stuffing in the last.
        /// </summary>
        static byte[] Packets(byte[] section)
        {
            // A pointer field of 0 puts the section right after it in the first packet.
            var payload = new List<byte> { 0x00 };
            payload.AddRange(section);
            var stream = new List<byte>();
            for (int offset = 0, counter = 0; offset < payload.Count; offset += 184, counter++)
            {
                // The header is the 0x47 sync byte, the payload-start flag in the first packet
                // only, the PID, and 0x10 (payload only) with a 4-bit continuity counter. For
                // example, a 316-byte section plus the pointer field is 317 bytes: 184 in one
                // packet, and 133 plus 51 stuffing bytes in the next.
                stream.AddRange(new byte[] { 0x47, (byte)((offset == 0 ? 0x40 : 0) | (PmtPid >> 8)), PmtPid & 0xFF, (byte)(0x10 | (counter & 0x0F)) });
                stream.AddRange(payload.Skip(offset).Take(184));
                while (stream.Count % 188 != 0) stream.Add(0xFF);
            }
            return stream.ToArray();
        }

        static void Feed(ISampleGrabberCB grabber, byte[] stream)
        {
            // BufferCB takes a native pointer, so the bytes are copied to unmanaged memory, which
            // is freed even when the grabber throws.
            IntPtr buffer = Marshal.AllocHGlobal(stream.Length);
            try
            {
                Marshal.Copy(stream, 0, buffer, stream.Length);
                grabber.BufferCB(0, buffer, stream.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [Fact]
        public void GrabberRebuildsThePmtOnceAndRefusesABadCrc()
        {
            // The MPEG-2 CRC-32 of "123456789" (the last four bytes hold the CRC and are not part of it).
            Assert.Equal(0x0376E6E7u, DVBHelper.GetDataCRC32(System.Text.Encoding.ASCII.GetBytes("123456789    ")));
            byte[] pmt = Pmt(60);
            var reported = new List<byte[]>();
            // The grabber is given the PMT's PID again before each feed below.
            var grabber = new DVBSampleGrabber { CurrentPMT = PmtPid };
            grabber.OnPMTDataEvent += data => reported.Add(data);

            // Two packets, and the same version again: reported once.
            Feed(grabber, Packets(pmt).Concat(Packets(pmt)).ToArray());
            // The reported data is the whole section, CRC included.
            Assert.Equal(new[] { pmt }, reported);

            grabber.CurrentPMT = PmtPid;
            // Flipping a byte inside the stream entries breaks the CRC; the grabber throws and
            // reports nothing new.
            pmt[20] ^= 0xFF;
            var error = Assert.Throws<PelriVoException>(() => Feed(grabber, Packets(pmt)));
            Assert.Contains("PMT CRC Error", error.Message);
            Assert.Single(reported);

            // A capture that starts in the middle of a section, then the PMT.
            pmt[20] ^= 0xFF;
            grabber.CurrentPMT = PmtPid;
            // The first packet is skipped, so the capture starts with a continuation packet. A
            // full copy of the same version 3 section is still reported after CurrentPMT is set
            // again, which takes the count from 1 to 2.
            Feed(grabber, Packets(pmt).Skip(188).Concat(Packets(pmt)).ToArray());
            Assert.Equal(2, reported.Count);

            // A section whose corrupted length ends it in its first packet: that packet fails, the next one does not, and
            // the PMT after it is reported.
            grabber.CurrentPMT = PmtPid;
            byte[] corrupted = Packets(pmt);
            // Bytes 6 and 7 are the section's length field, after the 4-byte header, the pointer
            // field and the table id; a length of 100 ends the section inside the first packet, so
            // its CRC fails.
            corrupted[6] = 0xB0;
            corrupted[7] = 100;
            Assert.Throws<PelriVoException>(() => Feed(grabber, corrupted.Take(188).ToArray()));
            Feed(grabber, corrupted.Skip(188).Concat(Packets(pmt)).ToArray());
            Assert.Equal(3, reported.Count);
        }

        [Fact]
        public void SenderForwardsTheStreamAsDatagrams()
        {
            // Port 0 lets the system pick a free port; the 5-second timeout turns a missing
            // datagram into a failure instead of a hang.
            using (var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                receiver.Client.ReceiveTimeout = 5000;
                var sender = new DVBSampleNetworkSender();
                sender.IntializeMulticast("127.0.0.1", ((IPEndPoint)receiver.Client.LocalEndPoint).Port);
                // A 120-stream PMT is 616 bytes, 617 with the pointer field, so it fills four
                // packets (752 bytes); with 20000 more bytes the stream is 20752 bytes.
                byte[] stream = Packets(Pmt(120)).Concat(Enumerable.Range(0, 20000).Select(i => (byte)i)).ToArray();
                Feed(sender, stream);

                var from = new IPEndPoint(IPAddress.Any, 0);
                var received = new List<byte[]>();
                // Keeps receiving until the datagrams add up to the stream's length.
                for (int sent = 0; sent < stream.Length; sent += received.Last().Length)
                {
                    received.Add(receiver.Receive(ref from));
                }
                // At most 8192 bytes per datagram, in order: 8192, 8192 and 20752 − 16384 = 4368,
                // which joined again give the input.
                Assert.Equal(new[] { 8192, 8192, stream.Length - 16384 }, received.Select(datagram => datagram.Length));
                Assert.Equal(stream, received.SelectMany(datagram => datagram));
            }
        }

        /// <summary>
        /// The multicast receiver installed as the README says.
        /// </summary>
        static void RegisterMulticastReceiver()
        {
            // A .NET COM class is registered through an InprocServer32 key under its braced
            // upper-case CLSID, with Class naming the type and CodeBase pointing at PelriVo.dll
            // next to the test assembly.
            using (var server = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + PelriVoFilters.CLSID_MulticastReceiver.ToString("B").ToUpperInvariant() + @"\InprocServer32"))
            {
                server.SetValue("Class", "PelriVo.MulticastReceiver");
                server.SetValue("CodeBase", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PelriVo.dll"));
            }
        }

        [Fact]
        public void MulticastReceiverFeedsTheDemultiplexerAndRuns()
        {
            RegisterMulticastReceiver();
            var receiver = new DVBMPEG2Receiver(new[] { 0x100 }, new[] { 0x101 });
            receiver.BuildGraph();
            receiver.BuildMulticastReceiver("239.1.1.1", 1234, "127.0.0.1");

            // The graph holds the filter created from that CLSID, and its one output pin leads to
            // the demultiplexer.
            var network = ((FilterGraph)receiver.FilterGraph).Filters.Single(filter => filter.ClassId == PelriVoFilters.CLSID_MulticastReceiver);
            Assert.Equal("MPEG2 Demultiplexer", network.Pins.Single(pin => pin.Direction == PinDirection.Output).ConnectedTo.Filter.Name);
            var multicast = (PelriVoFilters.IMulticastReceiver)network;
            string group, boundNic;
            int port;
            multicast.GetMulticastGroup(out group, out port);
            multicast.GetNetworkInterface(out boundNic);
            Assert.Equal(("239.1.1.1", 1234, "127.0.0.1"), (group, port, boundNic));

            // The controller drives the same graph the receiver runs, so the receiver's Run shows
            // up in the controller's state.
            var controller = new MediaController(receiver.FilterGraph);
            // A stopped graph is not paused.
            controller.Pause();
            Assert.Equal(FilterState.Stopped, controller.FilterState);
            receiver.Run();
            Assert.Equal(FilterState.Running, controller.FilterState);
            controller.Pause();
            Assert.Equal(FilterState.Paused, controller.FilterState);
            controller.Stop();
            Assert.Equal(FilterState.Stopped, controller.FilterState);
        }

        [Fact]
        public void AnalogReceiverRendersTheMappedStreamsFromTheMulticastReceiver()
        {
            RegisterMulticastReceiver();
            var receiver = new AnalogMPEG2Receiver(new[] { 0x200 }, new[] { 0x201 });
            receiver.BuildGraph();
            receiver.BuildMulticastReceiver("239.9.9.9", 4000, "127.0.0.1");

            var network = ((FilterGraph)receiver.FilterGraph).Filters.Single(filter => filter.ClassId == PelriVoFilters.CLSID_MulticastReceiver);
            var demultiplexer = network.Pins.Single(pin => pin.Direction == PinDirection.Output).ConnectedTo.Filter;
            Assert.Equal("MPEG2 Demultiplexer", demultiplexer.Name);
            // The demultiplexer's output pins are checked in order; ConnectedTo?. yields null for
            // an unconnected pin, so an extra unconnected output would make the lists differ.
            Assert.Equal(new[] { "MPEG-2 Video Renderer", "MPEG-2 Audio Renderer" },
                demultiplexer.Pins.Where(pin => pin.Direction == PinDirection.Output).Select(pin => pin.ConnectedTo?.Filter.Name));
        }
    }
}
