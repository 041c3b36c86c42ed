/*
 * Handles display alerts pushed from RMS. Execute checks the player location, parses the XML
 * payload into a DisplayMessage, writes the title and body to a code page 1252 file in the alert
 * folder, and asks the player to show that file. When a monitor is present it sends startalert to
 * the device driver first, then sends endalert on a pool thread after the alert's timeout.
 * AlertWait carries that timeout from SendMessageOut to RevertSequence under TimeoutObj.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using log4net;
using Unity;
using RMSClient.XMLStructs;

namespace HmsModule
{
    /// <summary>
    /// Raw string fields as read from the XML; Timeout and Modal are parsed only in GetTimeout.
    /// </summary>
    public class DisplayMessage
    {
        public string MessageType;
        public string Title;
        public string MessageBody;
        public string Timeout;
        public string Modal;
    }

    static class DeviceDriver
    {
        public static string PowerOn = @"PowerON";
        public static string PowerOff = @"PowerOFF";

    }

    public class Alerting
    {
        private readonly object TimeoutObj = new object();
        /// <summary>
        /// Seconds to hold the alert before reverting. RevertSequence reads it when it runs, so it
        /// uses the most recently stored value.
        /// </summary>
        private int AlertWait = 0;
        public void Execute(ClientMessage message, IUnityContainer container, int LocationId, bool hasMonitor)
        {
            // A location of -1 drops the alert silently, before any parsing.
            if (LocationId == -1)
                return;

            var logger = container.Resolve<ILog>();
            var doc = new System.Xml.XmlDocument();
            // Rewrites message.Data in place on the caller's object before LoadXml, so a bare & no
            // longer makes the XML invalid.
            ParseMessage(message);

            try
            {
                try
                {
                    doc.LoadXml(message.Data);
                }
                catch (Exception ex)
                {
                    logger.Error("Alert Error: Invalid XML sent from RMS. Known Issue - do not send < > / \\ characters." + ex);
                    return;
                }
                var displaymsg = new DisplayMessage();

                var node = doc.SelectSingleNode("displayMessage/message");
                if (node != null)
                    displaymsg.MessageBody = UnParse(node.InnerText);

                node = doc.SelectSingleNode("displayMessage/title");
                if (node != null)
                    displaymsg.Title = UnParse(node.InnerText);

                node = doc.SelectSingleNode("displayMessage/type");
                if (node != null)
                    displaymsg.MessageType = node.InnerText;

                node = doc.SelectSingleNode("displayMessage/timeout");
                if (node != null)
                    displaymsg.Timeout = node.InnerText;

                node = doc.SelectSingleNode("displayMessage/modal");
                if (node != null)
                    displaymsg.Modal = node.InnerText;

                node = doc.SelectSingleNode("displayMessage/locationId");
                // A message without a locationId element is shown at any location, while one with
                // a different id is ignored. The id is compared as invariant-culture text.
                if (node != null && node.InnerText != LocationId.ToString(CultureInfo.InvariantCulture))
                {
                    logger.Warn("Display Message was not ment for Player Location");
                    return;
                }
                SendMessageOut(displaymsg, hasMonitor, logger);
            }
            catch (Exception ex)
            {
                logger.Error("Alert Error: " + ex);
            }
        }

        private static void ParseMessage(ClientMessage message)
        {
            message.Data = message.Data.Replace("¬", "");
            message.Data = message.Data.Replace("¦", "");
            message.Data = message.Data.Replace("|", "");
            message.Data = message.Data.Replace("&", "¬");
            message.Data = message.Data.Replace("=", "¦");
            message.Data = message.Data.Replace("+", "|");
        }

        /// <summary>
        /// Reverses ParseMessage on a single node's text, so a|b¦c¬d comes back as a+b=c&amp;d.
        /// </summary>
        private static string UnParse(string innerText)
        {
            var retval = innerText;
            retval = retval.Replace("¬", "&");
            retval = retval.Replace("¦", "=");
            retval = retval.Replace("|", "+");
            return retval;
        }

        private void SendMessageOut(DisplayMessage displaymsg, bool hasMonitor, ILog logger)
        {
            // Startalert is sent before the file is written, with a 300-second request timeout.
            if (hasMonitor)
                PowerUpSequence(logger);

            var timeout = GetTimeout(displaymsg);
            var filepath = EncodeMessageToFile(displaymsg, logger);
            if (filepath == string.Empty)
                return;

            // The query is type, file path and timeout in seconds, appended to the configured
            // player alert URL.
            var url = @"type=" + displaymsg.MessageType + "&";
            url += @"file=" + filepath + "&";
            url += @"timeout=" + timeout;
            var Result = WebRequestHelper.GetUrl(HealthMonitoringService.Properties.Settings.Default.PlayerUrl + HealthMonitoringService.Properties.Settings.Default.AlertURL + url,
                                       "Player Alert Error", logger);

            lock (TimeoutObj)
            {
                AlertWait = timeout;
            }

            // Reverting runs on a pool thread, so Execute returns while the alert is on screen.
            if (hasMonitor)
                ThreadPool.QueueUserWorkItem((o) => RevertSequence(logger));

            if (!string.IsNullOrEmpty(Result))
                logger.Info("Alert Result: " + Result);
        }

        private static int GetTimeout(DisplayMessage displaymsg)
        {
            var Timeout = 0;
            int.TryParse(displaymsg.Timeout, out Timeout);
            bool modal;
            bool.TryParse(displaymsg.Modal, out modal);
            if (modal)
                Timeout = 0;

            if (Timeout <= 0)
            {
                Timeout = HealthMonitoringService.Properties.Settings.Default.AlertTimeoutSecs;
                if (Timeout <= 0)
                    Timeout = 900;
            }

            return Timeout;
        }

        private void RevertSequence(ILog logger)
        {
            // Sleeps for the stored timeout in seconds, so 900 gives 15 minutes, then sends
            // endalert with a 60-second request timeout.
            Thread.Sleep( AlertWait * 1000);

            SendSerialCmd(DriverCommands.DeviceDriverCmd + @"endalert", logger, 60);
        }

        private static void SendSerialCmd(string cmd, ILog logger, int timeout = 0)
        {
            var reply = WebRequestHelper.GetUrl(HealthMonitoringService.Properties.Settings.Default.DeviceDriverHttp + cmd,
                "Device Driver Server Error", logger, timeout);

            bool result;
            // The driver replies with a boolean. True is success, false logs a refused command,
            // and any other reply, including none, logs a missing reply.
            if (bool.TryParse(reply, out result))
            {
                if (!result)
                    logger.Error("Device Driver Server did not execute the following command: " + cmd);
            }
            else
                logger.Error("No reply from the Device Driver Server:" + cmd);
        }

        private static void DisplayOn(ILog logger)
        {
            SendSerialCmd(DriverCommands.DeviceDriverCmd + DeviceDriver.PowerOn, logger);
        }

        private static void DisplayOff(ILog logger)
        {
            SendSerialCmd(DriverCommands.DeviceDriverCmd + DeviceDriver.PowerOff, logger);
        }

        private static void PowerUpSequence(ILog logger)
        {
            SendSerialCmd(DriverCommands.DeviceDriverCmd + @"startalert", logger, 300);
        }

        private static string EncodeMessageToFile(DisplayMessage displaymsg, ILog logger)
        {
            // Deletes every .msg file in the alert folder first, so only the newest alert file
            // stays on disk.
            CleanUpOldfiles(".msg", logger);

            var OutFilename = HealthMonitoringService.Properties.Settings.Default.AlertFolder + @"ALERT_" + Path.GetRandomFileName() + ".msg";

            StreamWriter sw = null;
            var encoding = System.Text.Encoding.GetEncoding(1252);
            try
            {
                sw = new StreamWriter(OutFilename, false, encoding);
            }
            catch (Exception ex)
            {
                logger.Error("Alert File Error: " + ex.Message);
                return string.Empty;
            }

            try
            {
                // An empty part becomes a newline, which also changes the caller's DisplayMessage.
                if (string.IsNullOrEmpty(displaymsg.Title))
                    displaymsg.Title = Environment.NewLine;

                if (string.IsNullOrEmpty(displaymsg.MessageBody))
                    displaymsg.MessageBody = Environment.NewLine;

                // Text is converted from UTF-8 to code page 1252 before writing; characters
                // outside that code page are replaced by the encoding's fallback character.
                var bytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, encoding, System.Text.Encoding.UTF8.GetBytes(displaymsg.Title));
                sw.WriteLine(encoding.GetString(bytes));
                bytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, encoding, System.Text.Encoding.UTF8.GetBytes(displaymsg.MessageBody));
                sw.WriteLine(encoding.GetString(bytes));
            }
            finally
            {
                sw.Close();
            }

            return OutFilename;
        }

        private static void CleanUpOldfiles(string msgExt, ILog logger)
        {
            // Only the top folder is searched. A missing folder throws into Execute's outer catch,
            // and a file that cannot be deleted is logged and skipped.
            var filenames = Directory.GetFiles(HealthMonitoringService.Properties.Settings.Default.AlertFolder, @"*" + msgExt, SearchOption.TopDirectoryOnly);
            foreach (var filename in filenames)
            {
                try
                {
                    File.Delete(filename);
                }
                catch (Exception ex)
                {
                    logger.Error("Alert Msg Delete: " + ex);
                }
            }
        }
    }
}
