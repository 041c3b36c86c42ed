/*
 * Tests the BabelConfig module through Get and Execute calls: starting, stopping, testing and
 * emptying the retriever named "Xport Handler", changing its polling frequency, and saving proxy
 * settings. Retriever state is read back after each step by deserializing the module's
 * RetrieversXml property and picking one entry by name. The proxy test opens a one-shot TCP
 * listener on a free loopback port and points the connectivity test at it.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SharedTypes;
using Xunit;

namespace Janus.Tests
{
    [Collection("player")]
    public class BabelConfigTests : ModuleCalls
    {
        /// <summary>
        /// Deserializes the list anew on every call, so each assertion sees the state left by the
        /// Execute before it; Single throws if no retriever, or more than one, has the name.
        /// </summary>
        RetrieverItem Retriever(string name)
        {
            var list = (RetrieverList)new XmlSerializer(typeof(RetrieverList)).Deserialize(new StringReader(Get("BabelConfig", "RetrieversXml")));
            return list.Single(r => r.Name == name);
        }

        [Fact]
        public void RetrieversAreControlledThroughTheRetrieverService()
        {
            Assert.Equal("True", Get("BabelConfig", "BabelServiceIsRunning"));
            Execute("BabelConfig", "StopRetriever", "Xport Handler");
            Assert.Equal("False", Retriever("Xport Handler").ActiveStatus);
            Execute("BabelConfig", "StartRetriever", "Xport Handler");
            Assert.Equal("True", Retriever("Xport Handler").ActiveStatus);

            // The argument carries the retriever name and the new frequency on two lines separated
            // by CRLF.
            Execute("BabelConfig", "UpdatePollingFrequency", "Xport Handler\r\n60");
            Execute("BabelConfig", "TestRetriever", "Xport Handler");
            Assert.Equal(60, Retriever("Xport Handler").PollingFrequency);
            Assert.Equal(1, Retriever("Xport Handler").PlayListMessageCount);
            Execute("BabelConfig", "EmptyRetriever", "Xport Handler");
            Assert.Equal(0, Retriever("Xport Handler").PlayListMessageCount);

            // An unknown retriever name is expected as TargetInvocationException, the type
            // reflection's Invoke wraps a thrown exception in.
            Assert.Throws<System.Reflection.TargetInvocationException>(() => Execute("BabelConfig", "StartRetriever", "Nobody"));
        }

        [Fact]
        public void ProxySettingsAreSavedAndTheConnectivityTestGoesThroughTheProxy()
        {
            Assert.Equal("", Execute("BabelConfig", "Save",
                "<proxyserver useproxy=\"true\" ipaddress=\"10.1.2.3\" port=\"3128\" username=\"u\" password=\"p\" domain=\"\" authorizationtype=\"Basic\" />"));
            Assert.Equal("True", Get("BabelConfig", "ProxyExists"));
            Assert.Equal("3128", Get("BabelConfig", "Port"));
            Assert.Equal("10.1.2.3", Get("BabelConfig", "IP"));
            // A useproxy value that is not a boolean is expected to give a reply starting with
            // "Error", while a valid save above replies with empty text.
            Assert.StartsWith("Error", Execute("BabelConfig", "Save", "<proxyserver useproxy=\"maybe\"/>"));

            // A proxy on this machine that answers every request.
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            // Start binds the socket, so only after it does LocalEndpoint carry the port the OS
            // picked for port 0.
            proxy.Start();
            // Runs in the background so the test thread can go on to PingGoogle; it accepts one
            // connection, reads only the request line and answers with a fixed 200 reply of two
            // body bytes.
            Task.Run(() =>
            {
                using (TcpClient client = proxy.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    new StreamReader(stream).ReadLine();
                    var reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    stream.Write(reply, 0, reply.Length);
                }
            });
            int port = ((IPEndPoint)proxy.LocalEndpoint).Port;
            // The proxy settings passed here point at the local listener, whose canned reply is
            // what must be reported as Success.
            Assert.Equal("Success", Execute("BabelConfig", "PingGoogle",
                "<proxyserver useproxy=\"true\" ipaddress=\"127.0.0.1\" port=\"" + port + "\" username=\"\" password=\"\" domain=\"\" authorizationtype=\"Basic\" />"));
            proxy.Stop();
        }
    }
}
