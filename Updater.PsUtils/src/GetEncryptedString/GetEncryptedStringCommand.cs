/*
 * Cmdlet that writes the result of Utils.Encrypt for its Text string, taken from a parameter or a
 * pipeline property.
 */
using System.Management.Automation;
using System.Security.Cryptography;
using Updater.Utilities;

namespace Updater.PsUtils.GetEncryptedString
{
    [Cmdlet(VerbsCommon.Get, "EncryptedString", DefaultParameterSetName = "Text", SupportsTransactions = true)]  
    public class GetEncryptedStringCommand:PSCmdlet
    {
        private string text;

        [Parameter(Position = 0, ParameterSetName = "Text", Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        protected override void ProcessRecord()
        {
            // Runs once per pipeline record, so each input object yields one output.
            this.WriteObject(Utils.Encrypt(this.text));
        }
    }
}
