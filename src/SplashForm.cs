using System.Drawing;
using System.Windows.Forms;

namespace FenroNo
{
    /// <summary>
    /// Заставка при запуске: полоса продвижения по загрузке таблиц.
    /// </summary>
    public class SplashForm : Form
    {
        private readonly ProgressBar progressBar = new ProgressBar();

        public SplashForm(int steps)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(UIScaler.Scale(360), UIScaler.Scale(90));
            var label = new Label { Text = "FenroNo" + System.Environment.NewLine + "Загрузка данных...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            progressBar.Dock = DockStyle.Bottom;
            progressBar.Maximum = steps;
            Controls.Add(label);
            Controls.Add(progressBar);
        }

        /// <summary>
        /// Следующий шаг загрузки.
        /// </summary>
        public void Next()
        {
            if (progressBar.Value < progressBar.Maximum)
                progressBar.Value++;
            Refresh();
            Application.DoEvents();
        }
    }
}
