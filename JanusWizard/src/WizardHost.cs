/*
 * Hosts the wizard's navigation frame and ties it to a set of wizard buttons. Start subscribes to
 * the buttons and shows the first page, and each completed navigation recomputes which buttons are
 * enabled. Cancel or Save end the run through CloseRequested and then Terminated. WizardControls
 * must be assigned before Start, and pages registered before it, since Start goes straight to the
 * first page.
 */
using System;
using System.Windows;
using System.Windows.Navigation;

namespace JanusWizard
{
	public partial class WizardHost : System.Windows.Controls.UserControl
	{
		private WizardPageController pageController;

		private WizardHostModel viewModel;

		public WizardHost(UriMapperBase uriMapper)
		{
            InitializeComponent();
            Initialize(uriMapper);
        }

        public WizardHost()
        {
            InitializeComponent();
            Initialize(null);
        }

        private void Initialize(UriMapperBase uriMapper)
        {
            viewModel = new WizardHostModel();
            DataContext = viewModel;

            pageController = new WizardPageController(HostFrame, uriMapper);
            pageController.PageNavigated += pageController_PageNavigated;
        }

        public bool Authenticated
        {
            get { return viewModel.Authenticated; }
            set { viewModel.Authenticated = value; }
        }

		public IWizardControls WizardControls { get; set; }

		public void RegisterPage(string pageTitle, Uri uri)
		{
			pageController.RegisterPage(pageTitle, uri);
		}

		public void Start()
		{
			WizardControls.PreviousClicked += PrevButton_Click;
			WizardControls.NextClicked += NextButton_Click;
			WizardControls.CancelClicked += CancelButton_Click;
			WizardControls.SaveClicked += SaveButton_Click;

			pageController.GotoFirst();
		}

		public void Terminate()
		{
			// Terminated is raised before the button handlers are detached, so its subscribers run
			// while the buttons are still wired to this host.
			OnTerminated();

			WizardControls.PreviousClicked -= PrevButton_Click;
			WizardControls.NextClicked -= NextButton_Click;
			WizardControls.CancelClicked -= CancelButton_Click;
			WizardControls.SaveClicked -= SaveButton_Click;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			OnCloseRequested();
			Terminate();
		}

		private void NextButton_Click(object sender, RoutedEventArgs e)
		{
			pageController.GotoNext();
		}

		private void pageController_PageNavigated(object sender, PageNavigatedEventArgs ea)
		{
			// A single page is both first and last, so Previous and Next are disabled and Save is
			// enabled together.
			if (pageController.PageCount == 1)
			{
				viewModel.IsLastPage = true;
				viewModel.IsFirstPage = true;
			}
			else
			{
				// The bound only reflects the direction travelled. With three pages, moving Next
				// onto page 3 gives LastPage, which disables Next and enables Save. Moving back to
				// page 2 gives Intermediate, which enables both Previous and Next.
				viewModel.IsLastPage = ea.PageBound == PageBound.LastPage;
				viewModel.IsFirstPage = ea.PageBound == PageBound.FirstPage;
			}

			WizardControls.PreviousButtonEnabled = !viewModel.IsFirstPage;
			WizardControls.NextButtonEnabled = !viewModel.IsLastPage;
			WizardControls.CancelButtonEnabled = true;
			WizardControls.SaveButtonEnabled = viewModel.IsLastPage;

			WizardControls.CurrentPageTitle = pageController.CurrentPage.PageTitle;

			OnPageNavigated(sender, ea.NavigationArgs);
		}

		private void PrevButton_Click(object sender, RoutedEventArgs e)
		{
			pageController.GotoPrevious();
		}

		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			// Pages are saved before the close request goes out, so a closing handler already sees
			// the saved data.
			pageController.SaveAll();
			OnCloseRequested();
			Terminate();
		}

		public event EventHandler CloseRequested;

		protected void OnCloseRequested()
		{
			if (CloseRequested != null)
				CloseRequested(this, EventArgs.Empty);
		}

        public event NavigatedEventHandler PageNavigated;

        protected void OnPageNavigated(object sender, NavigationEventArgs ea)
        {
            if (PageNavigated != null)
                PageNavigated(sender, ea);
        }

		public event EventHandler Terminated;

		protected void OnTerminated()
		{
			if (Terminated != null)
				Terminated(this, EventArgs.Empty);
		}
	}
}
