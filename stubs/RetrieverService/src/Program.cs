// Stand-in for the Babel feed retrieval service, which fetches the data feeds the player shows. It serves the facade
// that BabelConfig and the feed reels call (WCF, basicHttpBinding) and keeps its retrievers' state: started or
// stopped, polling frequency, playlist message count and last run. It fetches no feed.
// Usage: mono RetrieverService.exe [address], default http://127.0.0.1:8734/RetrieverFacade
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Xml.Serialization;
using BabelConfigModuleLibrary.RetrieverFacade;
using SharedTypes;

namespace RetrieverService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class Retrievers : IRetrieverFacade
    {
        readonly RetrieverList retrievers = new RetrieverList
        {
            Retriever("FlexData Syndication", true),
            Retriever("Xport Handler", false)
        };

        static RetrieverItem Retriever(string name, bool active)
        {
            return new RetrieverItem
            {
                Name = name, ActiveStatus = active.ToString(), CurrentStatus = active ? "Running" : "Stopped", CursorName = name,
                PlayListName = name + " playlist", PollingFrequency = 300, TemplateDefinition = string.Empty, LastExecuteTime = DateTime.Now
            };
        }

        RetrieverItem Find(string name)
        {
            RetrieverItem retriever = retrievers.FirstOrDefault(r => r.Name == name);
            if (retriever == null)
            {
                throw new FaultException("No retriever named " + name);
            }
            return retriever;
        }

        public string GetRetrievers()
        {
            var text = new StringWriter();
            new XmlSerializer(typeof(RetrieverList)).Serialize(text, retrievers);
            return text.ToString();
        }

        public void StartRetriever(string name)
        {
            Find(name).ActiveStatus = true.ToString();
            Find(name).CurrentStatus = "Running";
        }

        public void StopRetriever(string name)
        {
            Find(name).ActiveStatus = false.ToString();
            Find(name).CurrentStatus = "Stopped";
        }

        public void EmptyRetriever(string name)
        {
            Find(name).PlayListMessageCount = 0;
        }

        /// <summary>
        /// A test run: one more message, run now.
        /// </summary>
        public void TestRetriever(string name)
        {
            Find(name).PlayListMessageCount++;
            Find(name).LastExecuteTime = DateTime.Now;
        }

        public void SetPollingFrequency(string name, int seconds)
        {
            Find(name).PollingFrequency = seconds;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new ServiceHost(new Retrievers());
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().IncludeExceptionDetailInFaults = true;
            host.AddServiceEndpoint(typeof(IRetrieverFacade), new BasicHttpBinding(), args.Length > 0 ? args[0] : "http://127.0.0.1:8734/RetrieverFacade");
            host.Open();
            Console.WriteLine("Retriever service stand-in listening");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
