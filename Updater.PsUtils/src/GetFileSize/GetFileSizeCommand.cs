/*
 * Cmdlet that writes the byte length of every file named in FileName, one number per path, in
 * input order.
 */
using System.Management.Automation;
using System.IO;

namespace Updater.PsUtils.GetFileSize
{
    [Cmdlet(VerbsCommon.Get, "FileSize", DefaultParameterSetName = "FileName", SupportsTransactions = true)]  
    public class GetFileSizeCommand:PSCmdlet
    {
        private string[] fileNames;

        [Parameter(Position = 0, ParameterSetName = "FileName", Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string[] FileName
        {
            get { return fileNames; }
            set { fileNames = value; }
        }

        protected override void ProcessRecord()
        {

            foreach (var name in fileNames)
            {
                var fileInfo = new FileInfo(name);
                // FileInfo.Length throws FileNotFoundException for a missing path, which ends this
                // record's loop.
                this.WriteObject(fileInfo.Length, true);
            }           
        }
    }
}
