/*
 * Base command: Name is matched against message commands; default Execute does nothing.
 */
namespace RMSClient
{
    using RMSClient.XMLStructs;
    using Unity;

    internal class MsgCommandBase
    {
        public string Name { get; set; }

        public virtual void Execute(ClientMessage message, IUnityContainer container)
        {
        }
    }
}
