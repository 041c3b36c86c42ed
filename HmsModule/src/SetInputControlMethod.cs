/*
 * Offers display input selection as a single-argument enumeration. Its choices are read from the
 * device driver when the object is constructed, and the chosen input is sent back to the driver.
 */
using System.Collections.Generic;
using System.Linq;
using log4net;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public class SetInputControlMethod : ControlMethodSetup
    {
        /// <summary>
        /// Prefix stripped from each input name the driver reports.
        /// </summary>
        private string SourceSelectTag = @"SourceSelect.setInput-";
        public SetInputControlMethod(ILog logger)
            : base(logger)
        {
            CurrentEnumList = GetEnumList();
        }

        public override string Description
        {
            get { return @"Select the Display Input Source"; }
        }

        public override string Name
        {
            get { return @"Select Input Source"; }
        }

        public override string ArgumentName
        {
            get { return @"Input Source"; }
        }

        public override string ArgumentDescription
        {
            get { return @"Select Input Source"; }
        }

        public override string Key
        {
            get { return @"input.source"; }
        }

        public override bool SingleArgumentMethod
        {
            get { return true; }
        }

        public sealed override List<string> GetEnumList()
        {

            // Runs during construction, so building this setup makes a network call to the device
            // driver.
            var reply = WebRequestHelper.GetUrl(
                HealthMonitoringService.Properties.Settings.Default.DeviceDriverHttp + @"command?inputs",
                "Failed to Contact Device Driver Server", Logger);

            // Splitting on ';', dropping empty entries, removing the tag and trimming turns
            // "SourceSelect.setInput-HDMI1;SourceSelect.setInput-VGA;" into ["HDMI1", "VGA"]. The
            // tag is removed wherever it appears in an entry.
            var list = reply.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();

            var result = new List<string>(0);
            
            result.AddRange(list.Select(shortened => shortened.Replace(SourceSelectTag, string.Empty).Trim()));

            return result;
        }

        public override ParameterDataType ParameterDatatype()
        {
            return ParameterDataType.Enumeration;
        }

        public override void Set(MethodExecuteResult methodExecuteResult)
        {
            if (methodExecuteResult == null) 
                return;

            var arg = methodExecuteResult.Arguments[0];
            if (arg == null)
                return;

            var value = arg.Value;

            // Only the first argument is used, so a chosen HDMI1 is sent as
            // command?setinput=HDMI1; the reply is ignored.
            WebRequestHelper.GetUrl(
                HealthMonitoringService.Properties.Settings.Default.DeviceDriverHttp + @"command?setinput=" + value,
                "Failed to Contact Device Driver Server", Logger);
        }
    }
}
