/*
 * Starts the WPF application. It hooks startup and unhandled-exception handlers, then configures
 * and starts Caliburn and shows a MainPage inside a new main window. The shared AppModel container
 * then injects the page's dependencies. Unhandled dispatcher exceptions are shown in an
 * ErrorWindow only when no debugger is attached.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using CALLABEX.IS.Janus.WebConfigConsole.App_Code;
using CALLABEX.IS.Janus.WebConfigConsole.Views;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using Caliburn.Core;
using Caliburn.PresentationFramework;
using Unity;



namespace CALLABEX.IS.Janus.WebConfigConsole
{
    public partial class App : Application
    {
        public App()
        {
            Startup += Application_Startup;
            DispatcherUnhandledException += Application_UnhandledException;

            InitializeComponent();
        }


        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var caliburnModule = CaliburnFramework.ConfigureCore()
                .WithPresentationFramework();

            caliburnModule.Start();

            var view = new MainPage();
            MainWindow = new Window { Content = view };
            MainWindow.Show();

            // BuildUp injects into the page after it has been built and shown, so the page's
            // constructor cannot see the injected values.
            AppModel.Instance.Unity.BuildUp(view.GetType(), view);
        }


        private static void Application_UnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // a ChildWindow control.
            if (!Debugger.IsAttached)
            {
                // Marking the exception handled keeps the application running instead of letting
                // it shut down.
                e.Handled = true;

                var errorWindow = new ErrorWindow(e.Exception);
                errorWindow.Show();
            }
        }
    }
}
