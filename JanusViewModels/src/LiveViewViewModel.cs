/*
 * Polls the server for screenshots of the live output and keeps the current one plus a short
 * history for binding. When the page populates and the network is available, a timer service is
 * resolved from the Unity container, GetNextScreenshot is hooked to its callback and the timer
 * starts. Each tick asks the LiveView server module for GetScreenshot; OnScreenshotReceived
 * decodes the base64 reply into a stream and ApplyReceivedScreenshot builds the image on the UI
 * thread. Setting LatestScreenshot moves the image it replaces into Screenshots. Leaving the page
 * stops the timer, and failures in sending or decoding are shown through DownloadError.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Services;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using Unity;

namespace JanusViewModels
{
    public class LiveViewViewModel : BasePageViewModel
    {
        private const int intervalSecs = 5;
        private const string LiveConfigModuleName = "LiveView";
        /// <summary>
        /// Upper bound on the history list; AddScreenshotToList trims entries beyond this count
        /// from the end.
        /// </summary>
        private const int maxScreenshots = 4;

        private string downloadError;
        private LiveViewScreenshot latestScreenshot;
        /// <summary>
        /// Mirrors the image last set as latest, so it moves into the history only once a newer one
        /// replaces it and the current image never also appears in the list.
        /// </summary>
        private LiveViewScreenshot previousScreenshot;
        /// <summary>
        /// Stays null until PopulateFromServer runs with the network available; StartRefreshing and
        /// StopRefreshing do nothing before then.
        /// </summary>
        private ITimerService timerService;

        public LiveViewViewModel()
        {
            Screenshots = new ObservableCollection<LiveViewScreenshot>();
        }

        public string DownloadError
        {
            get
            {
                return this.downloadError;
            }
            set
            {
                this.downloadError = value;
                this.NotifyPropertyChanged("DownloadError");
            }
        }

        public LiveViewScreenshot LatestScreenshot
        {
            get
            {
                return this.latestScreenshot;
            }
            private set
            {
                // Example: after screenshots A to E arrive, LatestScreenshot is E and Screenshots
                // holds D, C, B, A; when F arrives, E is pushed in front and A drops off. On the
                // very first image previousScreenshot is null, so nothing is added.
                this.latestScreenshot = value;

                this.NotifyPropertyChanged("LatestScreenshot");

                if (this.previousScreenshot != null)
                {
                    this.AddScreenshotToList(this.previousScreenshot);
                }

                this.previousScreenshot = this.latestScreenshot;
            }
        }

        public string PageHelpLink
        {
            get
            {
                string start = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                return start + "/help/Content/Liveview.htm";
            }
        }

        public ObservableCollection<LiveViewScreenshot> Screenshots { get; private set; }

        /// <summary>
        /// The flag travels as the text of a bool, "False" here and "True" in
        /// ShowDiagnosticOverlay; no completion handler is passed, so no reply is processed.
        /// </summary>
        public void HideDiagnosticOverlay()
        {
            this.RequestExecuteOnServer("OverlayControl", "ToggleDiagnosticOverlay", false.ToString(), "");
        }

        /// <summary>
        /// Polling stops when the page is left, so no further screenshot requests are sent in the
        /// background.
        /// </summary>
        public override void LeavingPage()
        {
            base.LeavingPage();
            this.StopRefreshing();
        }

        public void ShowDiagnosticOverlay()
        {
            this.RequestExecuteOnServer("OverlayControl", "ToggleDiagnosticOverlay", true.ToString(), "");
        }

        public void StartRefreshing()
        {
            if (this.timerService != null)
            {
                // Calling this again after StopRefreshing restarts the same timer, whose callback
                // was already hooked in PopulateFromServer.
                this.timerService.StartPeriodicTimer(null, 500, 5000);
            }
        }

        public void StopRefreshing()
        {
            if (this.timerService != null)
            {
                this.timerService.Stop();
            }
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            return RestartKind.NotRequired;
        }

        protected override void PopulateFromServer()
        {
            if (this.IsNetworkAvailable)
            {
                this.timerService = this.UnityContainer.Resolve<ITimerService>();
                // The callback is attached before the timer starts, so the first tick already
                // requests a screenshot.
                this.timerService.TimerCallback += this.GetNextScreenshot;
                this.StartRefreshing();
            }
        }

        private void AddScreenshotToList(LiveViewScreenshot screenshot)
        {
            // Newest entries go to index 0 and the loop removes from the end, so the oldest
            // screenshot is the one dropped.
            this.Screenshots.Insert(0, screenshot);

            while (this.Screenshots.Count > maxScreenshots)
            {
                this.Screenshots.RemoveAt(this.Screenshots.Count - 1);
            }

            this.NotifyPropertyChanged("Screenshots");
        }

        private void ApplyReceivedScreenshot(Stream stream)
        {
            BitmapImage screenshotImage = new BitmapImage();
            // With OnLoad caching, the whole stream is read during EndInit, so the finished bitmap
            // no longer depends on the stream.
            screenshotImage.BeginInit(); screenshotImage.CacheOption = BitmapCacheOption.OnLoad; screenshotImage.StreamSource = stream; screenshotImage.EndInit();

            this.LatestScreenshot = new LiveViewScreenshot(screenshotImage);

            // A successful image clears any earlier message, so a bound error display disappears
            // once the feed recovers.
            this.DownloadError = string.Empty;
        }

        private void GetNextScreenshot(object sender, TimerCallbackEventArgs timerArgs)
        {
            try
            {
                // The reply arrives later in OnScreenshotReceived; this catch only covers failures
                // raised while sending the request.
                this.RequestExecuteOnServer(LiveConfigModuleName, "GetScreenshot", "", "", this.OnScreenshotReceived);
            }
            catch (Exception ex)
            {
                this.DownloadError = ex.Message;
            }
        }

        private void OnScreenshotReceived(object sender, ExecuteCompletedEventArgs e)
        {
            try
            {
                // A missing result or text that is not valid base64 throws here, and the message
                // goes to DownloadError instead of an image.
                MemoryStream stream = new MemoryStream(Convert.FromBase64String(e.Result.Result));
                // The completion can run off the UI thread, while the bitmap and the bound
                // collection must be touched on the dispatcher thread, so the apply step is
                // marshalled there when needed.
                if (UIThread.Dispatcher.CheckAccess())
                {
                    this.ApplyReceivedScreenshot(stream);
                }
                else
                {
                    UIThread.Dispatcher.BeginInvoke(() => this.ApplyReceivedScreenshot(stream));
                }
            }
            catch (Exception ex)
            {
                this.DownloadError = ex.Message;
            }
        }
    }
}
