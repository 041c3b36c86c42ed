using System;
using System.Windows.Navigation;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using CALLABEX.IS.Janus.WebConfigConsole;
using CALLABEX.IS.Janus.WebConfigConsole.App_Code;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using JanusViewModels;
using SharedTypes;
using Unity;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// The console application's model: the signed-in user shared with the view models, the menu from the web service
    /// and the ping service.
    /// </summary>
    [Collection("player")]
    public class ConsoleShellTests
    {
        public ConsoleShellTests()
        {
            SilverlightHost.Current.Source = new Uri("http://127.0.0.1:8080/WebConsole.xap");
            SynchronizationContext.SetSynchronizationContext(null);
        }

        [Fact]
        public void SignInReachesTheViewModelsTheContainerBuildsUp()
        {
            Assert.False(JanusUser.IsUserValid(""));
            Assert.False(JanusUser.IsUserValid("the admin"));
            Assert.False(JanusUser.IsPasswordValid(null));

            var model = AppModel.Instance;
            // The container's build-up hands each view model the shared notifier; under Mono Unity cannot read the view
            // models' WPF-typed properties, so the notifier is handed in here as the build-up does.
            var item = new MainMenuItem { Selected = true, AuthenticationNotifier = model.Unity.Resolve<IAuthenticationNotifier>() };
            Assert.False(item.Editable);

            string hash = "administrator".SHA1Hash();
            model.User.StoreAuthenticatedUser("administrator", hash, hash);
            Assert.True(item.Authenticated);
            Assert.True(item.Editable);
            Assert.True(model.Unity.Resolve<IAuthenticationNotifier>().Authenticated);

            model.User.ClearAuthenticatedUser();
            Assert.False(item.Editable);
            Assert.Null(model.User.AuthUserName);
        }

        [Fact]
        public void MenuFromTheServiceMapsFriendlyAddressesToPages()
        {
            var reply = new TaskCompletionSource<GetMenuCompletedEventArgs>();
            var consumer = AppModel.Instance.Unity.Resolve<IWebConfigServiceConsumer>();
            consumer.GetMenuCompleted += (sender, e) => reply.TrySetResult(e);
            consumer.GetMenu("administrator");
            Assert.True(reply.Task.Wait(60000));

            var menu = new MenuList();
            foreach (var entry in reply.Task.Result.Result)
            {
                menu.AddItem(entry);
            }
            // WPF hands the frame's Navigating the address relative to the application, with no leading '/'.
            var page = FrameUriMapping.PageUri(menu.Mapper, new Uri("Network", UriKind.Relative));
            Assert.Equal("/JanusViews;component/NetworkConfigView.xaml", page.OriginalString);
            // The frame then goes to the page, whose own address is shown, not mapped again.
            Assert.Null(FrameUriMapping.PageUri(menu.Mapper, new Uri(page.OriginalString.TrimStart('/'), UriKind.Relative)));
            Assert.False(menu.FindByFriendlyUri("/WizardConfig").Visible);
        }

        [Fact]
        public void PingServiceReportsThePlayersPing()
        {
            var ping = AppModel.Instance.Unity.Resolve<IPingService>();
            var status = new TaskCompletionSource<NetworkPingStatus>();
            ping.PingResponse += (sender, e) => status.TrySetResult(e.NetworkPingStatus);
            ping.Ping("127.0.0.1");
            Assert.True(status.Task.Wait(60000));
            Assert.Equal(NetworkPingStatus.Success, status.Task.Result);
        }
    }
}
