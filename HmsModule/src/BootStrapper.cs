/*
 * Wires up the health monitoring service. It creates one instance each of the update, state and
 * sensor-grid processors and the web server, and registers the three processors and the logger in
 * a Unity container. It then injects dependencies into those processors and starts them on a
 * background task. The constructor returns before startup finishes, so Stop may be called while
 * Run is still working.
 */
using log4net;
using Unity;
using Unity.Lifetime;
using System.Threading.Tasks;

namespace HmsModule
{
    public class BootStrapper
    {
        private UpdateProcessor UpdateProcessor;
        private StateProcessor StateProcessor;
        private SensorGridController SensorGridController;

        /// <summary>
        /// Static, so every BootStrapper shares it and the latest constructor call replaces it.
        /// </summary>
        protected static ILog Logger;
        private WebServer Webserver;
        readonly IUnityContainer UnityContainer = new UnityContainer();

        public BootStrapper(ILog logger)
        {
            Logger = logger;
            Logger.Info(@"Health Monitoring Service Initializing");
            CreateSingletons();
            RegisterSingletons();
            // Must follow RegisterSingletons, because BuildUp resolves dependencies from the
            // registrations just made, including the logger.
            DependencyInject();
            Task.Factory.StartNew(Run);
        }

        private void Run()
        {
            SensorGridController.Init(UnityContainer, true);

            // A false return ends startup, and by then the sensor grid has already been
            // initialised.
            if (!StateProcessor.Init(UnityContainer))
            {
                Logger.Info(@"Health Monitoring Service Did Not Start.");
                return;
            }

            Logger.Info(@"Health Monitoring Service Started");
        }

        private void CreateSingletons()
        {
            UpdateProcessor = new UpdateProcessor();
            StateProcessor = new StateProcessor();
            SensorGridController = new SensorGridController();
            Webserver = new WebServer(Logger);
        }

        private void RegisterSingletons()
        {
            UnityContainer.RegisterInstance(UpdateProcessor,
                new ContainerControlledLifetimeManager());

            UnityContainer.RegisterInstance(StateProcessor, 
                new ContainerControlledLifetimeManager());

            UnityContainer.RegisterInstance(SensorGridController, 
                new ContainerControlledLifetimeManager());

            UnityContainer.RegisterInstance(Logger, new ContainerControlledLifetimeManager());
        }

        private void DependencyInject()
        {
            UnityContainer.BuildUp(UpdateProcessor);
            UnityContainer.BuildUp(StateProcessor);
            UnityContainer.BuildUp(SensorGridController);
        }

        public void Stop()
        {
            Webserver.Stop();
            UpdateProcessor.Stop();
            Logger.Info(@"Health Monitoring Service Terminated" + "\n");
        }
    }
}
