/*
 * Keeps each view model's own copy of the signed-in flag, which follows the injected
 * IAuthenticationNotifier. Whenever the flag flips, it raises change notices for the flag and both
 * visibility properties. Pages subscribe to the navigation and message events and act on them;
 * when nothing is subscribed, a request is dropped. Setting IntercommDictionary or UnityContainer
 * calls the matching After hook, which derived view models override to start their own work.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Services;
using Unity;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    /// <summary>
    /// Base of the client's view models: change notification, the signed-in state that the shared authentication notifier
    /// drives, and the services the container hands in. The container is injected last, so AfterSetUnityContainer finds
    /// the other dependencies set.
    /// </summary>
    public abstract class AuthenticatableObject : INotifyPropertyChanged
    {
        private bool authenticated;
        private IAuthenticationNotifier authenticationNotifier;
        private IntercommDictionary intercommDictionary;
        private IUnityContainer unityContainer;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<NavigationRequestArgs> NavigationRequested;
        public event EventHandler<NavigationRequestArgs> ContentFrameNavigationRequested;
        public event EventHandler<MessageBoxArgs> MessageBoxRequested;

        /// <summary>
        /// Read-only; only ManualSetAuthenticated changes the underlying field.
        /// </summary>
        public bool Authenticated
        {
            get { return authenticated; }
        }

        /// <summary>
        /// Visible while signed in; setting it sets the signed-in state.
        /// </summary>
        public Visibility AuthenticatedVisibility
        {
            get { return Authenticated ? Visibility.Visible : Visibility.Collapsed; }
            // Visible signs in; Collapsed or Hidden signs out.
            protected set { ManualSetAuthenticated(value == Visibility.Visible); }
        }

        public Visibility UnAuthenticatedVisibility
        {
            get { return Authenticated ? Visibility.Collapsed : Visibility.Visible; }
        }

        [Dependency]
        public IAuthenticationNotifier AuthenticationNotifier
        {
            get
            {
                return authenticationNotifier;
            }
            set
            {
                // Unsubscribes from a notifier being replaced, so its later changes no longer
                // reach this object.
                if (authenticationNotifier != null)
                {
                    authenticationNotifier.AuthenticatedChange -= AuthenticationNotifierAuthenticatedChange;
                }
                authenticationNotifier = value;
                if (value != null)
                {
                    value.AuthenticatedChange += AuthenticationNotifierAuthenticatedChange;
                    // Takes over the notifier's current state at once instead of waiting for its
                    // next change; setting null unsubscribes and leaves the flag as it was.
                    ManualSetAuthenticated(value.Authenticated);
                }
            }
        }

        public string CurrentUserName { get; set; }

        [Dependency]
        public IntercommDictionary IntercommDictionary
        {
            get
            {
                return intercommDictionary;
            }
            set
            {
                intercommDictionary = value;
                AfterSetDictionary();
            }
        }

        [Dependency]
        public IUnityContainer UnityContainer
        {
            get
            {
                return unityContainer;
            }
            set
            {
                unityContainer = value;
                AfterSetUnityContainer();
            }
        }

        /// <summary>
        /// Sets the signed-in state without the notifier; AuthenticationChanged runs only when it changes.
        /// </summary>
        public void ManualSetAuthenticated(bool value)
        {
            // An equal value does nothing, so a repeated notifier event with the same state raises
            // no second round of notices.
            if (authenticated != value)
            {
                authenticated = value;
                AuthenticationChanged(value);
            }
        }

        public virtual void LeavingPage()
        {
        }

        protected virtual void AfterAuthenticatedChange()
        {
        }

        protected virtual void AfterSetDictionary()
        {
        }

        protected virtual void AfterSetUnityContainer()
        {
        }

        /// <summary>
        /// Overrides that skip the base lose both the property notices and the
        /// AfterAuthenticatedChange call.
        /// </summary>
        protected virtual void AuthenticationChanged(bool authenticated)
        {
            NotifyPropertyChanged("Authenticated");
            NotifyPropertyChanged("AuthenticatedVisibility");
            NotifyPropertyChanged("UnAuthenticatedVisibility");
            AfterAuthenticatedChange();
        }

        protected IWebConfigServiceConsumer NewWebServiceConsumer()
        {
            // Throws a NullReferenceException while UnityContainer is unset; whether each call
            // gets a new consumer depends on the container's registration.
            return UnityContainer.Resolve<IWebConfigServiceConsumer>();
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void RequestContentFrameNavigation(Uri uri)
        {
            if (ContentFrameNavigationRequested != null)
            {
                ContentFrameNavigationRequested(this, new NavigationRequestArgs(uri));
            }
        }

        protected void RequestNavigation(Uri uri)
        {
            if (NavigationRequested != null)
            {
                NavigationRequested(this, new NavigationRequestArgs(uri));
            }
        }

        protected void ShowMessageBox(MessageBoxArgs args)
        {
            if (MessageBoxRequested != null)
            {
                MessageBoxRequested(this, args);
            }
        }

        private void AuthenticationNotifierAuthenticatedChange(object sender, AuthenticationChangeEventArgs e)
        {
            // Goes through the same equality guard as a manual change.
            ManualSetAuthenticated(e.Authenticated);
        }
    }
}
