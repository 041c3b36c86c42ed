/*
 * Exercises the console client in two ways: ServiceConsumerTests drive WebConfigServiceConsumer
 * against the running web console service, and PropertyMapTests check PropertyMap on a page class
 * in memory. The consumer's calls report through completed events, so each consumer call in the
 * test goes through Reply, which subscribes a handler, starts the call and blocks for the first
 * result. The consumer test logs in, writes a NetLinxConfig value, reads it back, runs a module
 * function and an upload, tests the connection and reads the menu; the read relies on the earlier
 * write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// The console client's service consumer and its proxy, talking to the running web console service.
    /// </summary>
    [Collection("player")]
    public class ServiceConsumerTests
    {
        /// <summary>
        /// The hash of "administrator" serves as the password and, in the login expected to
        /// succeed, as the third argument too.
        /// </summary>
        static readonly string Admin = CALLABEX.IS.Janus.WebConfigServiceConsumer.Extensions.SHA1Hash("administrator");

        public ServiceConsumerTests()
        {
            // The address the client was loaded from, as its host sets it.
            SilverlightHost.Current.Source = new Uri("http://127.0.0.1:8080/WebConsole.xap");
            // With no current context, completed events are not posted to a context that the
            // blocked test thread would have to run.
            SynchronizationContext.SetSynchronizationContext(null);
        }

        /// <summary>
        /// Makes the call and waits for the completed event it raises.
        /// </summary>
        static T Reply<T>(Action<EventHandler<T>> subscribe, Action call)
        {
            // Handlers added by Reply stay subscribed: the second Login's event also reaches the
            // first Login's handler, whose source is already set, and TrySetResult ignores it
            // where SetResult would throw.
            var reply = new TaskCompletionSource<T>();
            // Subscribing before the call keeps a reply raised before call returns from being
            // missed.
            subscribe((sender, e) => reply.TrySetResult(e));
            call();
            // Waits at most 60000 ms, so a missing reply fails the test with "no reply" instead of
            // hanging it.
            Assert.True(reply.Task.Wait(60000), "no reply");
            return reply.Task.Result;
        }

        [Fact]
        public void ConsumerLogsInReadsWritesAndExecutesThroughTheWebService()
        {
            var consumer = new WebConfigServiceConsumer();
            // Only the third argument differs between the two logins: "x" gives false, the hash
            // gives true.
            Assert.False(Reply<LoginCompletedEventArgs>(h => consumer.LoginCompleted += h, () => consumer.Login("administrator", Admin, "x")).Result);
            Assert.True(Reply<LoginCompletedEventArgs>(h => consumer.LoginCompleted += h, () => consumer.Login("administrator", Admin, Admin)).Result);

            var set = new ObservableCollection<ConfigModuleParameters>
            {
                new ConfigModuleParameters { ModuleName = "NetLinxConfig", ParamValues = new Dictionary<string, string> { { "UserName", "foyer-2" } } }
            };
            var written = Reply<SetConfigCompletedEventArgs>(h => consumer.SetConfigCompleted += h, () => consumer.SetConfigAsync("administrator", set));
            // The reply carries a result text for each written parameter; "True" is expected for
            // the single one set.
            Assert.Equal("True", written.Result.Single().ParamValues.Single().Value);

            var get = new ObservableCollection<ConfigModuleRequestParameters>
            {
                new ConfigModuleRequestParameters { ModuleName = "NetLinxConfig", Params = new ArrayOfString { "UserName", "Port" } }
            };
            // Port is requested too, but only the UserName written above is checked.
            var read = Reply<GetConfigCompletedClientSideEventArgs>(h => consumer.GetConfigCompleted += h, () => consumer.GetConfigAsync("administrator", get));
            Assert.Equal("foyer-2", read.Result.Single().ParamValues["UserName"]);
            Assert.Equal("NetLinxConfig", read.Result.Single().ModuleName);

            var executed = Reply<ExecuteCompletedEventArgs>(h => consumer.ExecuteCompleted += h,
                () => consumer.ExecuteAsync("administrator", "TimesyncConfig", "GetStatus", "x", "status"));
            Assert.Contains("<timesyncstatus", executed.Result.Result);
            Assert.Equal("GetStatus", executed.Result.MethodName);

            var uploaded = Reply<ExecuteUploadCompletedEventArgs>(h => consumer.ExecuteUploadCompleted += h,
                () => consumer.ExecuteUploadAsync("administrator", "LogRetriever", "Upload", new byte[] { 1, 2 }, "t"));
            // Only checks that the upload reports no error.
            Assert.Null(uploaded.Error);

            Assert.True(Reply<TestWebConnectionCompletedEventArgs>(h => consumer.TestWinConnectionCompleted += h, consumer.TestWinConnection).Result);
            // Passes if any menu entry has the friendly address "/Network".
            Assert.Contains(Reply<GetMenuCompletedEventArgs>(h => consumer.GetMenuCompleted += h, () => consumer.GetMenu("administrator")).Result,
                entry => entry.FriendlyUri == "/Network");
        }
    }

    /// <summary>
    /// Carries no Collection attribute, so xUnit gives the class a collection of its own; it calls
    /// no service.
    /// </summary>
    public class PropertyMapTests
    {
        /// <summary>
        /// A page's properties mapped to server module properties.
        /// </summary>
        private class MappedPage : AuthenticatableObject
        {
            /// <summary>
            /// A backing field lets the setter raise NotifyPropertyChanged; the other mapped
            /// properties raise nothing, so their changes have to be reported to the map by hand.
            /// </summary>
            string port;

            /// <summary>
            /// The third argument orders server names: IP (1) before Port (2), and UserName, which
            /// has none, after both.
            /// </summary>
            [ServerModulePropertyMap("NetLinxConfig", "Port", 2)]
            public string Port
            {
                get { return port; }
                set { port = value; NotifyPropertyChanged("Port"); }
            }

            [ServerModulePropertyMap("NetLinxConfig", "IP", 1)]
            public string Address { get; set; }

            [ServerModulePropertyMap("NetLinxConfig", "UserName")]
            public string UserName { get; set; }

            [ServerModulePropertyMap("WizardConfig", "UseRebootLogging")]
            public bool UseRebootLogging { get; set; }

            /// <summary>
            /// Has no map attribute, so reporting a change to it adds no dirty value.
            /// </summary>
            public string Unmapped { get; set; }
        }

        [Fact]
        public void MapOrdersServerNamesAndSendsOnlyChangedValues()
        {
            var page = new MappedPage();
            var map = new PropertyMap(page);
            // Sorted before comparing, since the order GetModuleNames gives is not asserted.
            Assert.Equal(new[] { "NetLinxConfig", "WizardConfig" }, map.GetModuleNames().OrderBy(n => n));
            // Indexed names first, in index order; unindexed ones after them.
            Assert.Equal(new[] { "IP", "Port", "UserName" }, map.GetServerPropertyNames("NetLinxConfig"));
            // Client names follow the same order as their server names, Address standing for IP.
            Assert.Equal(new[] { "Address", "Port", "UserName" }, map.GetClientPropertyNames("NetLinxConfig"));

            page.PropertyChanged += (sender, e) => map.ValueChanged(e.PropertyName);
            page.Port = "1319";
            // Address raises no event, so its change is reported by hand on the next line.
            page.Address = null;
            map.ValueChanged("Address");
            map.ValueChanged("Unmapped");

            // Dirty values are keyed by server name: the change to Address appears under "IP".
            var dirty = map.GetDirtyParams();
            // Every module gets an entry; a value set to null is sent as empty text.
            Assert.Equal(new Dictionary<string, string> { { "Port", "1319" }, { "IP", "" } }, dirty.Single(m => m.ModuleName == "NetLinxConfig").ParamValues);
            // UseRebootLogging was never reported, so WizardConfig's entry holds no values.
            Assert.Empty(dirty.Single(m => m.ModuleName == "WizardConfig").ParamValues);

            // After clearing, each module's entry holds no dirty values.
            map.ClearValues();
            Assert.All(map.GetDirtyParams(), m => Assert.Empty(m.ParamValues));
        }
    }
}
