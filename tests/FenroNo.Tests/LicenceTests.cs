/*
 * Checks that a licence file that is missing, unreadable or unsigned leaves the program
 * unregistered. It also checks that a bad pasted licence or key is refused, both through
 * LicenseValidator and through the NagForm dialog, and that online activation reports the server's
 * refusal or a lost connection. WithLicenceFile swaps the real license.lic for the test's text and
 * puts the original back afterwards, even when an assertion fails. Activate drives a NagForm by
 * control names and returns the dialog texts it raised. The online tests point
 * Settings.Default.LicenseServerUrl elsewhere and restore it in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNo.Models;
using FenroNo.Properties;
using FenroNo.Services;
using Xunit;

namespace FenroNo.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Prefix every NagForm message is expected to carry, so assertions compare Caption plus
        /// the bare text.
        /// </summary>
        private const string Caption = "Активация программы: ";
        /// <summary>
        /// Well-formed JSON with every licence field filled in, so it gets past parsing: Validate
        /// is expected to answer InvalidSignature rather than NotFound, while ImportLicense still
        /// rejects it with the format error.
        /// </summary>
        private const string MadeUpLicence = "{\"LicenseKeyEnc\":\"AAAA\",\"HardwareId\":\"0000-0000-0000-0000\",\"LicenseType\":\"perpetual\","
            + "\"IssuedDate\":\"2024-01-01T00:00:00Z\",\"Signature\":\"c2lnbmF0dXJl\"}";

        /// <summary>Runs action with license.lic holding text (no file for null), then puts back what was there.</summary>
        private static void WithLicenceFile(string text, Action action)
        {
            string path = LicenseValidator.GetLicensePath();
            // saved stays null when no licence exists, so the finally block deletes the test file
            // and recreates nothing.
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                // File.Delete does not throw for a missing file, so this makes the null case start
                // with no licence at all.
                File.Delete(path);
                if (text != null)
                    LicenseValidator.SaveLicense(text);
                action();
            }
            finally
            {
                // Runs even when the action's assertions throw, so a failing test cannot leave its
                // made-up licence in place of the real one.
                File.Delete(path);
                if (saved != null)
                    File.WriteAllText(path, saved);
            }
        }

        /// <summary>Shows a NagForm, fills it, presses Активировать and returns the messages it showed.</summary>
        private static string[] Activate(NagFormMode mode, string text)
        {
            using (var form = new NagForm { Mode = mode })
            using (var answerer = new DialogAnswerer())
            {
                form.Show();
                // Activate mode reads pasted licence text and WebActivate reads a key, so the
                // field is chosen by mode; Find searches nested containers and [0] throws if the
                // name is absent.
                form.Controls.Find(mode == NagFormMode.Activate ? "licenseTextBox" : "keyTextBox", true)[0].Text = text;
                ((Button)form.Controls.Find("activateButton", true)[0]).PerformClick();
                // Copied to an array before the using blocks dispose the answerer and the form.
                return answerer.Seen.ToArray();
            }
        }

        [Theory]
        [InlineData(null, LicenseStatus.NotFound)]
        [InlineData("это не лицензия {", LicenseStatus.NotFound)]
        [InlineData(MadeUpLicence, LicenseStatus.InvalidSignature)]
        public void ValidateRefusesMissingUnreadableAndUnsignedFiles(string text, LicenseStatus expected)
        {
            WithLicenceFile(text, () =>
            {
                Assert.Equal(expected, LicenseValidator.Validate(out _));
                // MainForm.Form can be null when no main window exists, in which case a fresh
                // MainForm is built just to read Registered.
                Assert.False((MainForm.Form ?? new MainForm()).Registered);
            });
        }

        [Theory]
        [InlineData("made-up licence text", "Не удалось прочитать лицензию. Вставьте полный текст лицензии или выберите файл .lic.")]
        [InlineData("{}", "Лицензия повреждена или имеет неверный формат.")]
        [InlineData(MadeUpLicence, "Лицензия повреждена или имеет неверный формат.")]
        public void ImportLicenseRefusesAndSavesNothing(string text, string error)
        {
            WithLicenceFile(null, () =>
            {
                Assert.False(LicenseValidator.ImportLicense(text, out string message));
                Assert.Equal(error, message);
                Assert.False(File.Exists(LicenseValidator.GetLicensePath()));
            });
        }

        [Fact]
        public void NagFormRefusesPastedMadeUpLicenceWithImportMessage()
        {
            WithLicenceFile(null, () =>
            {
                // The expected text is taken from ImportLicense itself, so the test checks that
                // NagForm passes the import error through unchanged.
                LicenseValidator.ImportLicense("made-up licence text", out string error);
                Assert.Equal(new[] { Caption + error }, Activate(NagFormMode.Activate, "made-up licence text"));
                Assert.False((MainForm.Form ?? new MainForm()).Registered);
            });
        }

        [Theory]
        [InlineData(NagFormMode.Activate, "Вставьте текст лицензии или выберите файл .lic.")]
        [InlineData(NagFormMode.WebActivate, "Введите лицензионный ключ.")]
        public void NagFormRefusesEmptyField(NagFormMode mode, string message)
        {
            // Three spaces count as empty, giving the mode's own prompt instead of an import or
            // server error.
            Assert.Equal(new[] { Caption + message }, Activate(mode, "   "));
        }

        [Fact]
        public void OnlineActivationIsRefusedWithServerError()
        {
            string saved = Settings.Default.LicenseServerUrl;
            try
            {
                // Disposing the server ends it before the URL setting is restored in finally.
                using (var server = new StandIn("licence_server.py"))
                {
                    Settings.Default.LicenseServerUrl = server.Url;
                    WithLicenceFile(null, () =>
                    {
                        Assert.Equal(new[] { Caption + "Лицензионный ключ «TEST-KEY» не найден или уже активирован. В активации отказано." },
                            Activate(NagFormMode.WebActivate, "TEST-KEY"));
                        Assert.False(File.Exists(LicenseValidator.GetLicensePath()));
                        Assert.False((MainForm.Form ?? new MainForm()).Registered);
                    });
                }
            }
            finally
            {
                Settings.Default.LicenseServerUrl = saved;
            }
        }

        [Fact]
        public void OnlineActivationWithoutServerReportsNoConnection()
        {
            string saved = Settings.Default.LicenseServerUrl;
            try
            {
                Settings.Default.LicenseServerUrl = StandIn.ClosedUrl;
                // Calls the activator directly with this machine's hardware id, without a form,
                // and expects a result object rather than an exception.
                var result = LicenseActivator.Activate("TEST-KEY", HardwareIdProvider.GetHardwareId());
                Assert.False(result.Success);
                Assert.Equal("Нет подключения к серверу лицензирования. Проверьте интернет-соединение.", result.Error);
            }
            finally
            {
                Settings.Default.LicenseServerUrl = saved;
            }
        }
    }
}
