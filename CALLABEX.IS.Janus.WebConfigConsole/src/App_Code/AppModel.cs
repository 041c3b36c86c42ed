/*
 * Holds application-wide state as a lazily created singleton: the main menu, the current user, and
 * a Unity container filled with the service registrations that views resolve. Authentication
 * changes on the user are forwarded to a notifier registered in the container, so anything
 * resolving IAuthenticationNotifier sees the same state. Navigation requests are relayed to
 * whichever handler subscribed to OnMenuNavigationRequired.
 */
using System;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Services;
using JanusViewModels;
using JanusWizard;
using Unity;

namespace CALLABEX.IS.Janus.WebConfigConsole.App_Code
{
    public class AppModel
    {
        private readonly AuthenticationNotifier authenticationNotifier;
        private static AppModel model;

        private AppModel()
        {
            MainMenu = new MenuList();
            User = new JanusUser();

            User.OnAuthenticationChanged += User_OnAuthenticationChanged;

            Unity = new UnityContainer();

            // Types registered with RegisterType and no lifetime manager give a new instance on
            // each resolve. RegisterInstance entries always hand out the one object registered
            // here.
            Unity.RegisterType(typeof(IWebConfigServiceConsumer), typeof(WebConfigServiceConsumer.WebConfigServiceConsumer));
            var intercommDictionary = new IntercommDictionary();

            Unity.RegisterInstance(intercommDictionary);

            // Register authentication notifier
            authenticationNotifier = new AuthenticationNotifier();

            Unity.RegisterInstance<IAuthenticationNotifier>(authenticationNotifier);
            Unity.RegisterInstance(User);

            Unity.RegisterType(typeof(ITimerService), typeof(TimerService));

            // Register Image Service
            Unity.RegisterType(typeof(IHttpImageService), typeof(HttpImageService));

            // Register wizard
            Unity.RegisterType(typeof(IJanusWizard), typeof(JanusWizard.JanusWizard));

            // Register pingservice
            Unity.RegisterType(typeof(IPingService), typeof(PingService));

        }

        public static AppModel Instance
        {
            get
            {
                // The model is created on first access, and every later call returns the same
                // model and container.
                if (model == null)
                {
                    model = new AppModel();
                }
                return model;
            }
        }

        public MenuList MainMenu { get; set; }

        public IUnityContainer Unity { get; private set; }

        public JanusUser User { get; set; }

        #region Navigation

        public event Action<Uri> OnMenuNavigationRequired;

        public void MenuNavigationRequired(Uri Link)
        {
            // With no subscriber, the navigation request is dropped without any error.
            if (OnMenuNavigationRequired != null)
            {
                OnMenuNavigationRequired(Link);
            }
        }

        #endregion

        private void loader_OnDownloadComplete(DynamicXbapLoader loader)
        {
            //Resgister components
            foreach (object objectType in loader.AvailableTypes)
            {
                // Each object the loader collected is registered as an instance in the shared
                // container.
                Unity.RegisterInstance(objectType);
            }
        }


        private void User_OnAuthenticationChanged(bool IsAuthenticated)
        {
            authenticationNotifier.Authenticated = IsAuthenticated;
        }
    }
}
