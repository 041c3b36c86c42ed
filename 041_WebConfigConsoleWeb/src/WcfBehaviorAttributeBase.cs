namespace WebConfigConsole.Web
{
    using System;
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;

    /// <summary>
    /// A service behaviour attribute that adds an instance of the given type to every channel of the service: as an
    /// error handler when it is an IErrorHandler, as a message inspector when it is an IDispatchMessageInspector.
    /// </summary>
    public abstract class WcfBehaviorAttributeBase : Attribute, IServiceBehavior
    {
        private readonly Type behaviorType;

        protected WcfBehaviorAttributeBase(Type typeBehavior)
        {
            this.behaviorType = typeBehavior;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            object behavior = Activator.CreateInstance(this.behaviorType);
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                IErrorHandler errorHandler = behavior as IErrorHandler;
                if (errorHandler != null)
                {
                    dispatcher.ErrorHandlers.Add(errorHandler);
                }
                IDispatchMessageInspector inspector = behavior as IDispatchMessageInspector;
                if (inspector != null)
                {
                    foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                    {
                        endpoint.DispatchRuntime.MessageInspectors.Add(inspector);
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }
}
