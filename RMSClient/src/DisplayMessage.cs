/*
 * Command handler whose Execute override takes no action on messages routed here.
 */
namespace RMSClient
{
    using RMSClient.XMLStructs;
    using Unity;

    internal class DisplayMessage : MsgCommandBase
    {
        public override void Execute(ClientMessage message, IUnityContainer container)
        {
        }
    }
}
