using System.Configuration;
using System.ServiceModel;

namespace BabelConfigModuleLibrary.RetrieverFacade
{
    /// <summary>
    /// The Babel retriever service's facade: its retrievers (a SharedTypes RetrieverList as XML) and their control.
    /// </summary>
    [ServiceContract]
    public interface IRetrieverFacade
    {
        [OperationContract]
        string GetRetrievers();

        [OperationContract]
        void StartRetriever(string name);

        [OperationContract]
        void StopRetriever(string name);

        [OperationContract]
        void EmptyRetriever(string name);

        [OperationContract]
        void TestRetriever(string name);

        [OperationContract]
        void SetPollingFrequency(string name, int seconds);
    }

    /// <summary>
    /// Client of the retriever service, at the host's appSetting RetrieverFacadeUrl.
    /// </summary>
    public class IRetrieverFacadeservice : ClientBase<IRetrieverFacade>, IRetrieverFacade
    {
        public IRetrieverFacadeservice()
            : base(new BasicHttpBinding(), new EndpointAddress(ConfigurationManager.AppSettings["RetrieverFacadeUrl"] ?? "http://127.0.0.1:8734/RetrieverFacade"))
        {
        }

        public string GetRetrievers()
        {
            return Channel.GetRetrievers();
        }

        public void StartRetriever(string name)
        {
            Channel.StartRetriever(name);
        }

        public void StopRetriever(string name)
        {
            Channel.StopRetriever(name);
        }

        public void EmptyRetriever(string name)
        {
            Channel.EmptyRetriever(name);
        }

        public void TestRetriever(string name)
        {
            Channel.TestRetriever(name);
        }

        public void SetPollingFrequency(string name, int seconds)
        {
            Channel.SetPollingFrequency(name, seconds);
        }
    }

    /// <summary>
    /// One feed reel: a feed configuration file's name and content, and how its installation went.
    /// </summary>
    public class FeedReel
    {
        public string Name { get; set; }
        public string Content { get; set; }
        public string ExceptionMessage { get; set; }
        public bool InstalledSuccessfully { get; set; }
    }
}
