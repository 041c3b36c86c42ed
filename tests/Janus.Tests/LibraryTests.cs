/*
 * Exercises several shared libraries in isolation. XMLParser is driven by a consumer tree:
 * ListConsumer opens a ModuleConsumer for each module element, the child receives nodes until it
 * marks itself finished, and the objects it completes reach the Destination. Credentials read and
 * write one temporary password file per test instance. EDIDData decodes a hand-built 128-byte EDID
 * block that PlayerModuleTests reuses, and the last class covers SharedTypes' raw date strings and
 * enum helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using CALLABEX.EDID.ServiceReg;
using CALLABEX.IS.Janus.XMLHandling;
using CredentialManager;
using SharedTypes;
using Xunit;

namespace Janus.Tests
{
    public class XMLParserTests
    {
        // Takes <modules>, hands every <module> to a child consumer, finishes on </modules>.
        class ListConsumer : XMLConsumer
        {
            public override bool HandleNode(XmlReader reader)
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "module")
                    SubConsumer = new ModuleConsumer();
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "modules")
                    IsFinished = true;
                return true;
            }
        }

        class ModuleConsumer : XMLConsumer
        {
            public override bool HandleNode(XmlReader reader)
            {
                // The child is handed the module's own start element too, which is how "A" and "B"
                // are collected from the name attributes.
                if (reader.NodeType == XmlNodeType.Element)
                    AddCompletedObject(GetAttributeValue(reader, "name"));
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "module")
                    IsFinished = true;
                return true;
            }
        }

        class Destination : IParsedXMLDestination
        {
            /// <summary>
            /// Records objects in arrival order and whether Finish ran, so a test can check both.
            /// </summary>
            public List<object> Objects = new List<object>();
            public bool Finished;
            public bool Start() { return true; }
            public bool Finish() { Finished = true; return true; }
            public bool AddObject(object o) { Objects.Add(o); return true; }
        }

        static Stream Xml(string text) { return new MemoryStream(Encoding.UTF8.GetBytes(text)); }

        [Fact]
        public void ChildConsumersReceiveTheirNodesAndTheirObjectsReachTheDestination()
        {
            var destination = new Destination();
            using (var parser = new XMLParser(Xml("<modules><module name=\"A\"></module><module name=\"B\"></module></modules>"), new ListConsumer(), destination))
                parser.Parse();

            Assert.Equal(new object[] { "A", "B" }, destination.Objects);
            Assert.True(destination.Finished);
        }

        [Fact]
        public void InputEndingInsideAChildConsumerIsAnError()
        {
            // An empty element has no end node, so the child consumer never finishes.
            var parser = new XMLParser(Xml("<modules><module name=\"A\"/></modules>"), new ListConsumer(), null);
            // At end of input the parser checks whether a child consumer is still open.
            var fault = Assert.Throws<Exception>(() => parser.Parse());
            Assert.Equal("No more XML content and incomplete targets", fault.Message);
            // A null root consumer is rejected as soon as the parser is constructed.
            Assert.Throws<Exception>(() => new XMLParser(Xml("<a/>"), null, null));
        }
    }

    public class CredentialsTests : IDisposable
    {
        /// <summary>
        /// A fresh file name per test instance; xUnit disposes each instance after its test, which
        /// deletes the file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pwd");

        public void Dispose() { File.Delete(file); }

        [Fact]
        public void LoginCreatesTheDefaultAccountAndRejectsAWrongPassword()
        {
            var credentials = new Credentials(file);
            // With no file yet, an administrator account whose password is also administrator is
            // created; names and passwords are both passed as SHA-1 hashes.
            Assert.True(credentials.Login("administrator".SHA1Hash(), "administrator".SHA1Hash()));
            Assert.False(credentials.Login("administrator".SHA1Hash(), "wrong".SHA1Hash()));
        }

        [Fact]
        public void ChangedCredentialsReplaceTheOldOnesOnlyAfterACorrectLogin()
        {
            var credentials = new Credentials(file);
            // The arguments are old user, old password, new user and new password; a wrong old
            // password changes nothing.
            Assert.False(credentials.ChangeCredentials("administrator".SHA1Hash(), "wrong".SHA1Hash(), "u".SHA1Hash(), "p".SHA1Hash()));
            Assert.True(credentials.ChangeCredentials("administrator".SHA1Hash(), "administrator".SHA1Hash(), "u".SHA1Hash(), "p".SHA1Hash()));

            // A second instance on the same file proves the new credentials were written, not only
            // held in memory.
            var reread = new Credentials(file);
            Assert.True(reread.Login("u".SHA1Hash(), "p".SHA1Hash()));
            Assert.False(reread.Login("administrator".SHA1Hash(), "administrator".SHA1Hash()));
        }
    }

    public class EDIDDataTests
    {
        internal static byte[] Block()
        {
            var data = new byte[128];
            new byte[] { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 }.CopyTo(data, 0);
            // The manufacturer word 0x10AC holds three 5-bit letters counted from A as 1: 4, 5 and
            // 12.
            data[8] = 0x10; data[9] = 0xAC;             // "DEL"
            data[10] = 0x34; data[11] = 0x12;           // product 0x1234
            // The year byte counts from 1990, so 30 is 2020.
            data[16] = 12; data[17] = 30;               // week 12 of 2020
            // EDID version 1, revision 3.
            data[18] = 1; data[19] = 3;
            data[20] = 0x80;                            // digital
            // preferred timing: 1920 x 1080, 527 x 296 mm
            data[54] = 0x02; data[55] = 0x3A;
            // Horizontal active pixels take byte 56 as the low bits and the top nibble of byte 58
            // as the high bits: 0x780 is 1920.
            data[56] = 0x80; data[58] = 0x70;
            // Vertical active pixels follow the same pattern: 0x38 with the top nibble 4 of byte
            // 61 gives 0x438, which is 1080.
            data[59] = 0x38; data[61] = 0x40;
            // Byte 68 carries the high nibbles of both sizes: 0x20F is 527 mm wide and 0x128 is
            // 296 mm high.
            data[66] = 0x0F; data[67] = 0x28; data[68] = 0x21;
            // monitor name descriptor
            data[75] = 0xFC;
            // The second 18-byte descriptor starts at byte 72, with its tag at 75 and its text at
            // 77; the newline ends the name, so MonitorName drops it.
            Encoding.ASCII.GetBytes("PANEL\n").CopyTo(data, 77);
            return data;
        }

        [Fact]
        public void DecodesIdentityPreferredTimingAndName()
        {
            var edid = new EDIDData("dev", "mfg", "friendly", Block());

            Assert.Equal("DEL", edid.ManufacturerID);
            Assert.Equal(0x1234, edid.ProductID);
            Assert.Equal(2020, edid.Year);
            Assert.Equal("1.3", edid.Version);
            Assert.True(edid.Digital);
            Assert.Equal(1920, edid.PixelWidth);
            Assert.Equal(1080, edid.PixelHeight);
            Assert.Equal(527, edid.PhysicalWidth);
            Assert.Equal(296, edid.PhysicalHeight);
            // The diagonal is about 604 mm, roughly 23.8 inches, and is reported as 23.
            Assert.Equal(23, edid.PhysicalDiagonalInches);
            Assert.Equal(16, edid.AspectX);
            // 1920 by 1080 reduces to 16:9.
            Assert.Equal(9, edid.AspectY);
            Assert.Equal("PANEL", edid.MonitorName);
        }

        [Fact]
        public void RejectsABadHeaderAndAShortBuffer()
        {
            var data = Block();
            // Changing one byte of the fixed eight-byte header is enough to reject the block.
            data[3] = 0;
            Assert.Throws<ArgumentException>(() => new EDIDData("d", "m", "f", data));
            // 64 bytes is shorter than one 128-byte block.
            Assert.Throws<ArgumentException>(() => new EDIDData("d", "m", "f", new byte[64]));
        }
    }

    public class SharedTypesTests
    {
        [Fact]
        public void DateTimeHelperRoundTripsRawStringsAndIgnoresMalformedOnes()
        {
            var when = new DateTime(2024, 3, 5, 7, 8, 9);
            // Raw strings are year, month, day, hour, minute and second joined by |, with no zero
            // padding.
            Assert.Equal("2024|3|5|7|8|9", DateTimeHelper.DateTimeToRawString(when));
            Assert.Equal(when, DateTimeHelper.RawStringToDateTime("2024|3|5|7|8|9"));
            Assert.Equal(new TimeSpan(1, 2, 3, 4), DateTimeHelper.RawStringToTimeSpan(DateTimeHelper.TimeSpanToRawString(new TimeSpan(1, 2, 3, 4))));
            // A string with three parts instead of six gives default(DateTime) rather than an
            // exception.
            Assert.Equal(default(DateTime), DateTimeHelper.RawStringToDateTime("2024|3|5"));
        }

        [Fact]
        public void EnumHelperMapsHashCodesAndNames()
        {
            Assert.Equal(NetLinxMode.URL, Enum<NetLinxMode>.FromHashCode("1", NetLinxMode.Listen));
            Assert.Equal(NetLinxMode.Listen, Enum<NetLinxMode>.FromHashCode(7, NetLinxMode.Listen));
            // Parse matches member names regardless of case.
            Assert.Equal(NetLinxMode.URL, Enum<NetLinxMode>.Parse("url"));
        }
    }
}
