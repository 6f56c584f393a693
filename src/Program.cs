/*
 * Starts the Windows Forms application with visual styles and UIScaler set up, then runs MainForm
 * until it closes. Exceptions on the UI thread are caught, logged through ErrorLog and shown in a
 * message box, while exceptions that reach AppDomain.UnhandledException are only logged.
 */
using System;
using System.Windows.Forms;

namespace FenroNo
{
    internal static class Program
    {
        /// <summary>
        /// Точка входа программы.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UIScaler.Initialize();
            // CatchException sends UI-thread exceptions to the ThreadException handler below
            // instead of ending the process.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => ShowError(e.Exception, "Application.ThreadException");
            AppDomain.CurrentDomain.UnhandledException += (s, e) => ErrorLog.Write(e.ExceptionObject as Exception, "AppDomain.UnhandledException");
            Application.Run(new MainForm());
        }

        private static void ShowError(Exception exception, string context)
        {
            string file = ErrorLog.Write(exception, context);
            // When ErrorLog.Write returns null, no log file name is appended and the box shows
            // only the exception message.
            MessageBox.Show(DialogOwner.Current, exception.Message + (file is null ? string.Empty : Environment.NewLine + "Подробности записаны в " + file),
                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
