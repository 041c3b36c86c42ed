using System.Management.Automation;
using Microsoft.Win32;

namespace Updater.PsUtils.GetCallabexApplication
{
    public enum CallabexApplicationType
    {
        Executable,
        Service
    }
    
    /// <summary>
    /// Each item of CallabexApplicationList is written separately; the second WriteObject argument
    /// enumerates any item that is itself a collection.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "CallabexApplication")]
    public class GetCallabexApplicationCommand:Cmdlet
    {
        protected override void ProcessRecord()
        {
            foreach (var callabexApplication in new CallabexApplicationList())
            {
                this.WriteObject(callabexApplication, true);
            }
        }
    }
}
