/*
 * Keeps one shared log window in a static field. The Window property creates and shows it on first
 * use, or again after it has been closed, so SetCaption and WriteLine need no prior open call.
 * WriteLine appends a line and lets it appear while the caller keeps the UI thread busy.
 * CloseWindow closes the window and clears the field, so the next write opens a new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNo
{
    /// <summary>
    /// Окно журнала длительных операций (создание и обновление базы).
    /// Появляется при первой записи и закрывается по окончании работы.
    /// </summary>
    public class LogForm : Form
    {
        private static LogForm window;
        private readonly TextBox textBox = new TextBox();

        private LogForm()
        {
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(UIScaler.Scale(560), UIScaler.Scale(300));
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.Dock = DockStyle.Fill;
            Controls.Add(textBox);
        }

        private static LogForm Window
        {
            get
            {
                // A modeless form closed with its close box is disposed, so IsDisposed catches
                // that and a fresh window is made.
                if (window is null || window.IsDisposed)
                {
                    window = new LogForm();
                    window.Show();
                }
                return window;
            }
        }

        public static void SetCaption(string caption)
        {
            Window.Text = caption;
        }

        public static void WriteLine(string line)
        {
            var w = Window;
            w.textBox.AppendText(line + Environment.NewLine);
            // Refresh paints now and DoEvents handles pending messages, so each line shows up
            // during a long loop on the UI thread.
            w.Refresh();
            Application.DoEvents();
        }

        public static void CloseWindow()
        {
            if (window != null && !window.IsDisposed)
                window.Close();
            window = null;
        }
    }
}
