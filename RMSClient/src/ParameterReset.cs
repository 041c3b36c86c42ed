/*
 * Loads the message data as ParameterResetData and passes it to the container's RmsClient, which
 * raises OnParameterReset for any subscribers.
 */
namespace RMSClient {
    using Unity;

    using RMSClient.XMLStructs;
    
    internal class ParameterReset : MsgCommandBase
    {
        public override void Execute(ClientMessage message, IUnityContainer container)
        {
            RmsClient client = container.Resolve<RmsClient>();

            // Unlike the method commands, the data goes to the XML loader without
            // ParseOutMessgeData.
            object resetDataLoader = RmsXmlLoader.Load(message.Data, typeof(ParameterResetData));
            ParameterResetData resetData = (ParameterResetData)resetDataLoader;

            client.ParameterReset(resetData);
        }
    }
}
