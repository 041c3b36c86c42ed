/*
 * Handles one execute method message: the payload is cleaned, loaded as a MethodExecuteResult and
 * handed to InnerExecuteMethod, which logs a null result or raises the host ExecuteMethod event.
 */
namespace RMSClient {
    using Unity;

    using RMSClient.XMLStructs;
    using log4net;

    internal class ExecuteMethod : MsgCommandBase
    {
        public override void Execute(ClientMessage message, IUnityContainer container)
        {
            if (message != null)
            {
                // Parse out bad XML data
                InnerExecuteMethod.ParseOutMessgeData(message);

                MethodExecuteResult result = (MethodExecuteResult) RmsXmlLoader.Load(message.Data, typeof(MethodExecuteResult));

                InnerExecuteMethod.Execute(message, container, result);
            }
        }
    }
}
