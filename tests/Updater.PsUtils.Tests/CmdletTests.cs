using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Xml.Linq;
using Updater.PsUtils.AddCallabexLog;
using Xunit;

namespace Updater.PsUtils.Tests
{
    /// <summary>
    /// Runs the module's cmdlets in a PowerShell runspace, with the home folder (where the log
    /// and version files go on Linux) in a temporary folder.
    /// </summary>
    public class CmdletTests
    {
        private static readonly string Home = Directory.CreateTempSubdirectory("psutils").FullName;

        static CmdletTests()
        {
            Environment.SetEnvironmentVariable("HOME", Home);
        }

        private static Collection<PSObject> Run(string script)
        {
            var state = InitialSessionState.CreateDefault2();
            state.ImportPSModule(typeof(AddCallabexLogCommand).Assembly.Location);
            using (var shell = PowerShell.Create(state))
            {
                Collection<PSObject> output = shell.AddScript(script).Invoke();
                if (shell.HadErrors)
                {
                    throw shell.Streams.Error[0].Exception;
                }
                return output;
            }
        }

        private static XDocument Log(string updateId)
        {
            return XDocument.Load(Path.Combine(Home, "Data/Updater/Logs", updateId + "-10.1.2.3.xml"));
        }

        [Fact]
        public void AddCallabexLogWritesTaskActionAndAssertion()
        {
            var ids = Run(@"$task = Add-CallabexLog -UpdateId U1 -IpAddress 10.1.2.3 -UpdateTask Install
                $action = Add-CallabexLog -UpdateId U1 -IpAddress 10.1.2.3 -UpdateTaskId $task -Action CopyFiles
                Add-CallabexLog -UpdateId U1 -IpAddress 10.1.2.3 -ActionId $action -Expected 3 -Actual 3
                Add-CallabexLog -UpdateId U1 -IpAddress 10.1.2.3 -UpdateTaskId $task -Message done
                $task; $action").Select(o => o.ToString()).ToList();

            Assert.Equal(2, ids.Count);
            XElement log = Log("U1").Root;
            Assert.Equal("U1", log.Attribute("UpdateID").Value);
            XElement task = log.Element("UpdateTasks").Element("UpdateTask");
            Assert.Equal(ids[0], task.Attribute("ID").Value);
            var events = task.Element("Events").Elements("Event").ToList();
            Assert.Equal(new[] { "Action", "Message" }, events.Select(e => e.Attribute("Type").Value));
            Assert.Equal(ids[1], events[0].Attribute("ID").Value);
            XElement assertion = events[0].Element("Event");
            Assert.Equal("Assertion", assertion.Attribute("Type").Value);
            Assert.Equal("3", assertion.Attribute("Actual").Value);
        }

        [Fact]
        public void AddCallabexLogIgnoresAnUnknownActionAndKeepsTheFirstKindOnly()
        {
            var output = Run(@"$task = Add-CallabexLog -UpdateId U2 -IpAddress 10.1.2.3 -UpdateTask Check
                Add-CallabexLog -UpdateId U2 -IpAddress 10.1.2.3 -ActionId no-such-id -Action Lost
                Add-CallabexLog -UpdateId U2 -IpAddress 10.1.2.3 -UpdateTaskId $task -Exception failed -Message hidden
                Add-CallabexLog -UpdateId U2 -IpAddress 10.1.2.3 -UpdateTaskId $task -AssertIsTrue '$x -gt 1' -Actual False");

            Assert.Empty(output);
            var events = Log("U2").Descendants("Event").ToList();
            Assert.Equal(new[] { "Exception", "Assertion" }, events.Select(e => e.Attribute("Type").Value));
            Assert.Null(events[0].Attribute("Message"));
            Assert.Equal("False", events[1].Attribute("Result").Value);
        }

        [Fact]
        public void GetFileSizeGivesEachLengthAndStopsAtAMissingFile()
        {
            string small = Path.Combine(Home, "small.bin"), large = Path.Combine(Home, "large.bin");
            File.WriteAllBytes(small, new byte[5]);
            File.WriteAllBytes(large, new byte[70000]);

            var sizes = Run($"Get-FileSize '{large}','{small}'").Select(o => (long)o.BaseObject);
            Assert.Equal(new long[] { 70000, 5 }, sizes);
            Assert.ThrowsAny<Exception>(() => Run($"Get-FileSize '{Path.Combine(Home, "none.bin")}','{small}'"));
        }

        [Fact]
        public void GetEncryptedStringIsStableForAKeyAndNeedsOne()
        {
            Environment.SetEnvironmentVariable("UPDATER_ENCRYPTION_KEY", "first phrase");
            string once = Run("Get-EncryptedString 'sa password'").Single().ToString();
            Assert.NotEqual("sa password", once);
            Assert.Equal(once, Run("'sa password' | % { [pscustomobject]@{ Text = $_ } } | Get-EncryptedString").Single().ToString());
            Environment.SetEnvironmentVariable("UPDATER_ENCRYPTION_KEY", "second phrase");
            Assert.NotEqual(once, Run("Get-EncryptedString 'sa password'").Single().ToString());
            Environment.SetEnvironmentVariable("UPDATER_ENCRYPTION_KEY", null);
            Assert.ThrowsAny<Exception>(() => Run("Get-EncryptedString 'sa password'"));
        }

        [Fact]
        public void UpdateCallabexVersionWritesTheFileThatWizardConfigReads()
        {
            File.Delete(Path.Combine(Home, "CALLABEX.VersionInfo.xml"));
            var version = Run(@"Update-CallabexVersion -Release -PackageId P7 -Major 2 -Minor 1 -Revision 3 | Out-Null
                Update-CallabexVersion -UpdateId X1 -PatchType Hotfix -Description first | Out-Null
                Update-CallabexVersion -UpdateId X1 -PatchType Hotfix -Description again | Out-Null
                Update-CallabexVersion -AfterRelease true -PowershellEnabled yes").Single();

            Assert.Equal(1, version.Properties["PatchCount"].Value);
            Assert.Equal("2", version.Properties["ReleaseMajor"].Value);
            XElement versionInfo = XDocument.Load(Path.Combine(Home, "CALLABEX.VersionInfo.xml")).Root;
            XElement release = versionInfo.Element("Base").Element("Release");
            // WizardConfig joins the Release children with dots and adds "+" after a release patch.
            Assert.Equal("P7.2.1.3", string.Join(".", release.Elements().Select(e => e.Value)));
            Assert.Equal("true", versionInfo.Element("Base").Element("Patches").Attribute("AfterRelease").Value);
            Assert.Equal("first", versionInfo.Descendants("Patch").Single().Element("Description").Value);
            Assert.Equal("yes", versionInfo.Element("PowershellEnabled").Value);
        }
    }
}
