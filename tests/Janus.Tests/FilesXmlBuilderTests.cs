/*
 * Builds inputs for the file-manifest builder and checks what it writes, then checks how launcher
 * applications are read from the registry. The first test copies the builder's own binaries into a
 * staged Update folder under a temporary parent and adds sample files beside them. It then runs
 * the builder under Mono, waits for it, and reads the three XML lists it writes to the sibling XML
 * folder. PortableExecutable supplies DLL images that either carry a named export or none, which
 * decides whether a DLL reaches the register lists. The second test writes two launcher entries
 * under the local-machine hive and reads them back through CallabexApplicationList.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using Updater.PsUtils.GetCallabexApplication;
using Xunit;

namespace Janus.Tests
{
    public class FilesXmlBuilderTests
    {
        /// <summary>
        /// A minimal PE image with one section, exporting the given name (or nothing).
        /// </summary>
        static byte[] PortableExecutable(string export)
        {
            // One 0x400-byte buffer holds the headers in its first 0x200 bytes and the single
            // section's raw data in the second 0x200.
            var image = new byte[0x400];
            // BitConverter writes in the machine's byte order, which is little-endian on the x86
            // and x64 hosts the PE layout expects.
            Action<int, uint> u32 = (at, value) => BitConverter.GetBytes(value).CopyTo(image, at);
            Action<int, ushort> u16 = (at, value) => BitConverter.GetBytes(value).CopyTo(image, at);
            image[0] = (byte)'M'; image[1] = (byte)'Z';
            // The PE header offset at 0x3C points to 0x40, so the signature sits there, the file
            // header follows at 0x44 and the optional header at 0x58.
            u32(0x3C, 0x40);
            u32(0x40, 0x4550);                  // "PE\0\0"
            u16(0x44, 0x14C); u16(0x46, 1); u16(0x54, 0xE0); u16(0x56, 0x2102);
            const int optional = 0x58;
            // Sixteen data directories follow the optional header's fixed fields, so the export
            // entry at optional + 96 exists even when it stays zero.
            u16(optional, 0x10B); u32(optional + 92, 16);
            // The section header follows the 0xE0-byte optional header, whose size is set at 0x54.
            const int section = optional + 0xE0;
            Encoding.ASCII.GetBytes(".edata").CopyTo(image, section);
            // The section maps RVA 0x1000 onto file offset 0x200, so any RVA 0x1000 + n lies at
            // byte 0x200 + n.
            u32(section + 8, 0x200); u32(section + 12, 0x1000); u32(section + 16, 0x200); u32(section + 20, 0x200);
            if (export != null)
            {
                // Only when a name is given does data directory 0 point at an export table, placed
                // at RVA 0x1000, the start of the section.
                u32(optional + 96, 0x1000); u32(optional + 100, 0x100);
                // The export directory lists one function and one name; its name pointer table is
                // at RVA 0x1050, which is file offset 0x250.
                u32(0x200 + 20, 1); u32(0x200 + 24, 1); u32(0x200 + 28, 0x1040); u32(0x200 + 32, 0x1050); u32(0x200 + 36, 0x1060);
                // That single name pointer is RVA 0x1070, which maps to file offset 0x270, where
                // the export name is copied.
                u32(0x250, 0x1070);
                Encoding.ASCII.GetBytes(export).CopyTo(image, 0x270);
            }
            return image;
        }

        static void Write(string path, byte[] data)
        {
            // Creates any missing parent folders, so staged files can go into nested paths in one
            // call.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }

        [Fact]
        public void StagedFolderGivesTheFileManifestAndRegisterLists()
        {
            // The builder runs from parent\Update and its lists are read from parent\XML, so both
            // folders share one temporary parent.
            string parent = Programs.TempFolder(), app = Path.Combine(parent, "Update");
            Directory.CreateDirectory(Path.Combine(parent, "XML"));
            string bin = ServicesFixture.Part("UpdaterFilesXmlBuilder", "bin", Path.GetFileName(Programs.BinFolder));
            // The builder's executable and libraries are copied into the staged Update folder, so
            // the program runs from inside the folder it scans.
            foreach (string file in Directory.GetFiles(bin)) Write(Path.Combine(app, Path.GetFileName(file)), File.ReadAllBytes(file));

            Write(Path.Combine(app, "Player", "Default", "a.txt"), Encoding.ASCII.GetBytes("hello"));
            // A DLL in a top-level folder other than Player gets its own install path; this one
            // exports DllRegisterServer, so it is expected in the register lists.
            Write(Path.Combine(app, "Elecard", "codec.dll"), PortableExecutable("DllRegisterServer"));
            // The same image with no export table is copied like any file but left out of both
            // register lists.
            Write(Path.Combine(app, "Player", "plain.dll"), PortableExecutable(null));
            // Files under @FileCopy take their destination from the manifest beside them, matched
            // by their Source path relative to @FileCopy.
            Write(Path.Combine(app, "@FileCopy", "Tools", "tool.dll"), PortableExecutable("DllRegisterServer"));
            Write(Path.Combine(app, "@FileCopy", "tempFileCopyManifest.xml"),
                Encoding.UTF8.GetBytes("<Files><File Source=\"\\Tools\\tool.dll\" Destination=\"C:\\Tools\" /></Files>"));

            // Blocks until the builder exits; no timeout is set, so a hung run stalls the test.
            using (Process run = Process.Start(new ProcessStartInfo("mono", Path.Combine(app, "UpdaterFilesXmlBuilder.exe")) { UseShellExecute = false }))
                run.WaitForExit();

            var patches = XElement.Load(Path.Combine(parent, "XML", "FilePatches.xml")).Elements("Patch").ToList();
            // The text file's five bytes give Size 5, and its CRC checksum is written as eight
            // upper-case hex digits.
            var text = patches.Single(p => ((string)p.Attribute("Source")).EndsWith("a.txt"));
            Assert.Equal(@"C:\Program files\Contoso Media\NordaVo\Player\Default", (string)text.Attribute("Destination"));
            Assert.Equal("3610A686", (string)text.Attribute("CRCChecksum"));
            Assert.Equal("5", (string)text.Attribute("Size"));
            Assert.Equal(@"C:\Program Files\Common Files\Elecard", (string)patches.Single(p => ((string)p.Attribute("Source")).EndsWith("codec.dll")).Attribute("Destination"));
            Assert.Equal(@"C:\Tools", (string)patches.Single(p => ((string)p.Attribute("Source")).EndsWith("tool.dll")).Attribute("Destination"));
            // Four patches: the text file and the three DLLs; the copy manifest is not listed and
            // is removed after the run.
            Assert.Equal(4, patches.Count);
            Assert.False(File.Exists(Path.Combine(app, "@FileCopy", "tempFileCopyManifest.xml")));

            var register = XElement.Load(Path.Combine(parent, "XML", "RegisterDLLPatches.xml")).Elements("Patch").Select(p => (string)p.Attribute("FileName")).ToList();
            // Only the two DLLs exporting DllRegisterServer are listed, each by its destination
            // path, with the @FileCopy one first.
            Assert.Equal(new[] { @"C:\Tools\tool.dll", @"C:\Program Files\Common Files\Elecard\codec.dll" }, register);
            // The unregister list holds the same names in the same order.
            Assert.Equal(register, XElement.Load(Path.Combine(parent, "XML", "UnRegisterDLLPatches.xml")).Elements("Patch").Select(p => (string)p.Attribute("FileName")));
        }

        [Fact]
        public void LauncherApplicationsAreExecutablesByProcessNameOrServices()
        {
            string registry = Programs.Registry;
            // Player names its process with Executable and Driver with ServiceName, so the two
            // entries exercise different ways of naming the process.
            using (RegistryKey executables = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Executables"))
            {
                using (RegistryKey player = executables.CreateSubKey("Player"))
                {
                    player.SetValue("Type", "executable");
                    player.SetValue("Executable", "Player.exe");
                }
                using (RegistryKey driver = executables.CreateSubKey("Driver"))
                {
                    driver.SetValue("Type", "Executable");
                    driver.SetValue("ServiceName", "MachineManagerSvc");
                }
            }
            var applications = new CallabexApplicationList();
            // The process name is the executable's name without its .exe extension.
            Assert.Contains(applications, a => a.ApplicationType == CallabexApplicationType.Executable && a.ProcessName == "Player");
            // Only the lower-case type names an executable.
            Assert.Contains(applications, a => a.ApplicationType == CallabexApplicationType.Service && a.ProcessName == "MachineManagerSvc");
        }
    }
}
