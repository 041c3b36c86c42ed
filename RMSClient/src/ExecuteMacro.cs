/*
 * Handles a macro message by cleaning the message data, loading it as a MacroExecuteResult, and
 * passing each contained method in list order to InnerExecuteMethod.Execute. A null message is
 * ignored.
 */
namespace RMSClient
{
    using RMSClient.XMLStructs;
    using Unity;

    internal class ExecuteMacro : MsgCommandBase
    {
        public override void Execute(ClientMessage message, IUnityContainer container)
        {
            if (message != null)
            {
                // Parse out bad XML data
                InnerExecuteMethod.ParseOutMessgeData(message);

                MacroExecuteResult macroExecuteResult = (MacroExecuteResult)RmsXmlLoader.Load(message.Data, typeof(MacroExecuteResult));
                // A null entry is logged and skipped inside InnerExecuteMethod.Execute, and the
                // remaining methods still run.
                foreach (var currMacro in macroExecuteResult.Methods)
                {
                    InnerExecuteMethod.Execute(message, container, currMacro);
                }
            }
        }
    }
}
