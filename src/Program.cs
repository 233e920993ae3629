/*
 * Starts the Windows Forms application. It routes unhandled exceptions from the UI thread and the
 * AppDomain to one handler, applies the culture named in the settings to the main thread, and runs
 * FormMain.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Diagnostics;

namespace BriviNex
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // This call and SetCompatibleTextRenderingDefault have to come before the first window
            // is created, or they throw InvalidOperationException.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.SetCompatibleTextRenderingDefault(false);
            // An unknown culture name throws here, before any form exists.
            CultureInfo culture = new CultureInfo(Properties.Settings.Default.Culture);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            Application.Run(new FormMain());
        }

        /// <summary>
        /// Builds one message from the exception, its first inner exception only and the stack
        /// trace. It traces the message and closes the trace listeners before showing it and
        /// exiting.
        /// </summary>
        static private void HandleThreadException(Exception ex)
        {
            string message = ex.Message;
            if (ex.InnerException != null)
            {
                message += Environment.NewLine;
                message += ex.InnerException.Message;
            }
            message += Environment.NewLine;
            message += ex.StackTrace;
            Trace.TraceError(message);
            Trace.Close();
            MessageBox.Show(message);
            // Anwendung beenden
            Application.Exit();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleThreadException((Exception)e.ExceptionObject);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleThreadException(e.Exception);
        }

    }
}
