/*
 * Builds a fixed-size activation dialog and lays its controls out in base units scaled by
 * UIScaler.Scale. Two radio buttons pick the mode, and UpdateMode enables only the inputs of that
 * mode. The activate button checks and stores a license by one of two paths. In license mode, the
 * pasted or loaded text goes to LicenseValidator.ImportLicense. In online mode, the key and the
 * shown hardware identifier go to LicenseActivator.Activate, and the stored license is then
 * checked again with LicenseValidator.Validate. Only a success sets DialogResult to OK. Every
 * failure shows a message and leaves the dialog open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNo.Models;
using FenroNo.Services;

namespace FenroNo
{
    /// <summary>
    /// Окно активации: сообщает, что программа не активирована, показывает идентификатор
    /// оборудования и активирует программу лицензией (файл или текст) либо через интернет по ключу.
    /// </summary>
    public class NagForm : Form
    {
        private readonly TextBox hardwareIdTextBox = new TextBox();
        private readonly RadioButton activateRadioButton = new RadioButton();
        private readonly RadioButton webActivateRadioButton = new RadioButton();
        private readonly TextBox licenseTextBox = new TextBox();
        private readonly Button openFileButton = new Button();
        private readonly TextBox keyTextBox = new TextBox();
        private readonly Button activateButton = new Button();
        private readonly Button closeButton = new Button();

        public NagForm()
        {
            Text = "Активация программы";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(UIScaler.Scale(540), UIScaler.Scale(456));

            var infoLabel = new Label
            {
                Text = "Программа не активирована и работает как ознакомительная версия: обмен данными недоступен." +
                    Environment.NewLine + "Для активации нужна лицензия, выданная для этого компьютера, или лицензионный ключ.",
                Location = At(12, 12), Size = Extent(516, 64)
            };
            var hardwareIdLabel = new Label { Text = "Идентификатор оборудования:", Location = At(12, 86), Size = Extent(200, 20) };
            hardwareIdTextBox.Name = "hardwareIdTextBox";
            hardwareIdTextBox.ReadOnly = true;
            hardwareIdTextBox.Location = At(215, 83);
            hardwareIdTextBox.Size = Extent(313, 24);
            // This same text is later sent with the key in ActivateOnline, so the identifier shown
            // is exactly the one the server receives.
            hardwareIdTextBox.Text = HardwareIdProvider.GetHardwareId();

            activateRadioButton.Name = "activateRadioButton";
            activateRadioButton.Text = "Лицензия из файла .lic или из текста (вставьте полный текст лицензии)";
            activateRadioButton.Location = At(12, 120);
            activateRadioButton.Size = Extent(516, 22);
            // Both radio buttons raise CheckedChanged when the choice moves, so UpdateMode may run
            // twice per switch. Each run reads the final Mode, so the result is the same.
            activateRadioButton.CheckedChanged += (s, e) => UpdateMode();
            licenseTextBox.Name = "licenseTextBox";
            licenseTextBox.Multiline = true;
            licenseTextBox.ScrollBars = ScrollBars.Vertical;
            licenseTextBox.Location = At(30, 146);
            licenseTextBox.Size = Extent(498, 140);
            openFileButton.Name = "openFileButton";
            openFileButton.Text = "Открыть файл .lic...";
            openFileButton.Location = At(30, 292);
            openFileButton.Size = Extent(180, 28);
            openFileButton.Click += openFileButton_Click;

            webActivateRadioButton.Name = "webActivateRadioButton";
            webActivateRadioButton.Text = "Активация через интернет по лицензионному ключу";
            webActivateRadioButton.Location = At(12, 334);
            webActivateRadioButton.Size = Extent(516, 22);
            webActivateRadioButton.CheckedChanged += (s, e) => UpdateMode();
            var keyLabel = new Label { Text = "Лицензионный ключ:", Location = At(30, 365), Size = Extent(150, 20) };
            keyTextBox.Name = "keyTextBox";
            keyTextBox.Location = At(185, 362);
            keyTextBox.Size = Extent(343, 24);

            activateButton.Name = "activateButton";
            activateButton.Text = "Активировать";
            activateButton.Location = At(288, 414);
            activateButton.Size = Extent(120, 30);
            activateButton.Click += activateButton_Click;
            closeButton.Name = "closeButton";
            closeButton.Text = "Закрыть";
            // As a button with a DialogResult on a modal form, it closes the dialog with Cancel
            // without needing a handler.
            closeButton.DialogResult = DialogResult.Cancel;
            closeButton.Location = At(414, 414);
            closeButton.Size = Extent(114, 30);

            Controls.AddRange(new Control[] { infoLabel, hardwareIdLabel, hardwareIdTextBox, activateRadioButton, licenseTextBox,
                openFileButton, webActivateRadioButton, keyLabel, keyTextBox, activateButton, closeButton });
            // Enter runs activateButton_Click and Esc acts as the close button.
            AcceptButton = activateButton;
            CancelButton = closeButton;
            // Setting Mode here, rather than only ticking a radio button, also runs UpdateMode, so
            // the key box starts disabled.
            Mode = NagFormMode.Activate;
            ActiveControl = licenseTextBox;
        }

        /// <summary>
        /// At and Extent take coordinates in base units. For example, At(12, 86) becomes a point
        /// scaled by the same UIScaler factor as every other control.
        /// </summary>
        private static Point At(int x, int y)
        {
            return new Point(UIScaler.Scale(x), UIScaler.Scale(y));
        }

        private static Size Extent(int width, int height)
        {
            return new Size(UIScaler.Scale(width), UIScaler.Scale(height));
        }

        /// <summary>
        /// Способ активации: лицензией (Activate) или через интернет (WebActivate).
        /// </summary>
        public NagFormMode Mode
        {
            // Any state other than the web button being checked counts as Activate, including
            // neither button checked.
            get { return webActivateRadioButton.Checked ? NagFormMode.WebActivate : NagFormMode.Activate; }
            set
            {
                // Both buttons are set explicitly, so the setter doesn't depend on the radio group
                // unchecking the other one itself.
                activateRadioButton.Checked = value == NagFormMode.Activate;
                webActivateRadioButton.Checked = value == NagFormMode.WebActivate;
                UpdateMode();
            }
        }

        private void UpdateMode()
        {
            bool manual = Mode == NagFormMode.Activate;
            licenseTextBox.Enabled = manual;
            openFileButton.Enabled = manual;
            keyTextBox.Enabled = !manual;
        }

        private void openFileButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Файл лицензии (*.lic)|*.lic|Все файлы (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // The file is read as UTF-8 and replaces the whole field. The user still has
                    // to press Activate, and nothing is imported here.
                    licenseTextBox.Text = File.ReadAllText(dialog.FileName, System.Text.Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    // On a read error the field keeps its previous text.
                    ShowMessage("Не удалось прочитать файл: " + ex.Message, MessageBoxIcon.Error);
                }
            }
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            // The mode at the moment of the click picks the path. On true, setting DialogResult
            // closes the modal dialog and returns OK to the caller.
            if (Mode == NagFormMode.Activate ? ActivateByLicense() : ActivateOnline())
            {
                ShowMessage("Программа активирована. Спасибо!", MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Проверяет и сохраняет лицензию из поля (вставленный текст или прочитанный файл).
        /// </summary>
        private bool ActivateByLicense()
        {
            // Trim makes text of only spaces or line breaks count as empty.
            string text = licenseTextBox.Text.Trim();
            if (text.Length == 0)
            {
                ShowMessage("Вставьте текст лицензии или выберите файл .lic.", MessageBoxIcon.Warning);
                return false;
            }
            string error;
            // On failure, ImportLicense supplies the message to show. That message is shown as it
            // is, with a warning icon.
            if (!LicenseValidator.ImportLicense(text, out error))
            {
                ShowMessage(error, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Запрашивает лицензию у сервера лицензирования по ключу и проверяет полученную лицензию.
        /// </summary>
        private bool ActivateOnline()
        {
            string key = keyTextBox.Text.Trim();
            if (key.Length == 0)
            {
                ShowMessage("Введите лицензионный ключ.", MessageBoxIcon.Warning);
                return false;
            }
            ActivationResult result;
            // The wait cursor covers the blocking server call. The finally block restores the
            // cursor even if Activate throws, and the exception then still leaves this method.
            Cursor = Cursors.WaitCursor;
            try
            {
                result = LicenseActivator.Activate(key, hardwareIdTextBox.Text);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            if (!result.Success)
            {
                // A failed result without its own error text gets a generic refusal message.
                ShowMessage(result.Error ?? "Сервер лицензирования отказал в активации.", MessageBoxIcon.Warning);
                return false;
            }
            License license;
            // A successful server answer isn't enough on its own. The license is validated again,
            // and only Valid counts as activation.
            LicenseStatus status = LicenseValidator.Validate(out license);
            if (status == LicenseStatus.Valid)
                return true;
            // NotFound together with a pending id means the request was accepted but no license
            // exists yet. It is reported as information and still returns false.
            if (status == LicenseStatus.NotFound && !string.IsNullOrEmpty(result.PendingId))
                ShowMessage("Запрос активации принят и ожидает обработки. Номер запроса: " + result.PendingId, MessageBoxIcon.Information);
            else
                ShowMessage("Полученная лицензия не прошла проверку: " + DescribeStatus(status), MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// The default branch covers NotFound without a pending id and any other status not listed.
        /// </summary>
        private static string DescribeStatus(LicenseStatus status)
        {
            switch (status)
            {
                case LicenseStatus.Expired: return "срок действия истёк.";
                case LicenseStatus.InvalidHardware: return "лицензия выдана для другого оборудования.";
                case LicenseStatus.InvalidSignature: return "подпись лицензии недействительна.";
                default: return "лицензия не получена.";
            }
        }

        private void ShowMessage(string text, MessageBoxIcon icon)
        {
            MessageBox.Show(this, text, "Активация программы", MessageBoxButtons.OK, icon);
        }
    }
}
