/*
 * Gives each manager shared references to its sibling services, resolved from a Unity container.
 * The container calls Init, and Init then hands control to the Initialize hook that subclasses
 * override.
 */
using Unity;
using RMSClient.XMLStructs;
namespace RMSClient
{
    public class RmsBase
    {
        public IUnityContainer Container;
        public RmsStateMachine StateMachine;
        public RmsConfiguration Configuration;
        public RmsClient Client;
        public RmsHeartbeat HeartbeatManager;
        public RmsAssetManager AssetManager;
        public RmsCommsManager CommsManager;
        public RmsLogger Logger;
        /// <summary>
        /// Unity calls this after building the object; every field is set before Initialize runs,
        /// so an override can use any of them.
        /// </summary>
        [InjectionMethod]
        public void Init(IUnityContainer container)
        {
            Container = container;
            Logger = Container.Resolve<RmsLogger>();
            StateMachine = Container.Resolve<RmsStateMachine>();
            Client = Container.Resolve<RmsClient>();
            Configuration = Container.Resolve<RmsConfiguration>();
            HeartbeatManager = Container.Resolve<RmsHeartbeat>();
            AssetManager = Container.Resolve<RmsAssetManager>();
            CommsManager = Container.Resolve<RmsCommsManager>();
            Initialize();
        }

        public virtual void Initialize()
        {
        }
    }
}
