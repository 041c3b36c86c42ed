/*
 * Routes incoming client messages to command handlers by command name. The constructor builds a
 * fixed list of seven handlers, each tagged with its command name; Execute picks the first whose
 * Name matches the message's Command through RmsUtils.SameString and runs it with the container
 * passed in. Exceptions thrown inside a handler are caught and logged so they do not reach the
 * caller, and a command with no match is logged as unsupported.
 */
namespace RMSClient
{
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using Unity;
    using RMSClient.XMLStructs;
    using System;

    public class RmsMessageProcessor
    {
        private readonly List<MsgCommandBase> Commands = new List<MsgCommandBase>(0);

        /// <summary>
        /// List order is match order: if two entries shared a name, only the earlier one would run.
        /// </summary>
        public RmsMessageProcessor()
        {
            Commands.Add(new AssetLocationChangeCmd() { Name = RmsMessageCommandNames.asset_location_change });
            Commands.Add(new LocationChange() { Name = RmsMessageCommandNames.location_change });
            Commands.Add(new ParameterReset() { Name = RmsMessageCommandNames.send_parameter_reset});
            Commands.Add(new ServerChange() { Name = RmsMessageCommandNames.server_change });
            Commands.Add(new ExecuteMethod() { Name = RmsMessageCommandNames.execute_method });
            Commands.Add(new ExecuteMacro() { Name = RmsMessageCommandNames.execute_macro });
            Commands.Add(new DisplayMessage() { Name = RmsMessageCommandNames.display_message });
        }

        public void Execute(IUnityContainer container, ClientMessage message)
        {
            // The logger is resolved from the given container on every call; RmsClient registers
            // its RmsLogger there as a singleton.
            RmsLogger Logger = container.Resolve<RmsLogger>();

            Logger.Log.Info("Processing Message: " + message.Command);

            MsgCommandBase CurrentCommand = GetMessageCommand(message);

            if (CurrentCommand != null)
            {
                // Catching every exception keeps one failing message, such as data the XML loader
                // rejects, from escaping to the caller; concatenating ex logs its full ToString
                // text, stack trace included.
                try
                {
                    CurrentCommand.Execute(message, container);
                }
                catch (Exception ex)
                {
                    Logger.Log.Error("Message Processing Error: " + ex);
                }
            }
            else
            {
                Logger.Log.Error("Unsupported Message: " + message.Command);
            }
        }

        private MsgCommandBase GetMessageCommand(ClientMessage message)
        {
            return Commands.FirstOrDefault(msgCommand => RmsUtils.SameString(msgCommand.Name, message.Command));
        }
    }
}
