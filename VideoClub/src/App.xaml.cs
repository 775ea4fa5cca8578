namespace VideoClub
{
    using System;
    using System.Windows;

    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;



            this.InitializeComponent();
        }
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The browser plug-in shows whatever is assigned here: the page's movieId opens that
            // movie (0 a new one), else the movie list is the first screen.
            string movieId;
            if (System.Windows.Browser.HtmlPage.Document.QueryString.TryGetValue("movieId", out movieId))
            {
                this.RootVisual = new MovieCrud(int.Parse(movieId));
            }
            else
            {
                this.RootVisual = new MovieBrowser();
            }
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {

            // With a debugger attached the exception is left unhandled, so the debugger stops on
            // it.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // The report is queued to run after this handler returns rather than inside it.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // Any failure while reporting is dropped, so the report cannot raise a further
            // exception.
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first, or the ones added by the line-break step would be
                // doubled too. Double quotes become single quotes so the message cannot close the
                // script string early, and CRLF becomes \n because a script string cannot span
                // lines.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n");

                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
