/*
 * Turns an asset location change message into an AssetLocationChange and hands it to the asset
 * manager resolved from the container; a null message is ignored.
 */
namespace RMSClient
{
    using Unity;
    using RMSClient.XMLStructs;

    internal class AssetLocationChangeCmd : MsgCommandBase
    {
        public override void Execute(ClientMessage message, IUnityContainer container)
        {
            // A null result from the XML load is passed on to UpdateLocations unchecked.
            if (message != null)
            {                
                object location = RmsXmlLoader.Load(message.Data, typeof(AssetLocationChange));
                // The cast throws if the loader returns another type, and the processor catches
                // and logs that.
                AssetLocationChange locationData = (AssetLocationChange)location;
                
                RmsAssetManager Assets = container.Resolve<RmsAssetManager>();
                Assets.UpdateLocations(locationData);   
            }
        }
    }
}
