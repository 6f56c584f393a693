/*
 * Tests for the update check, run against the update_server.py stub. Each test builds its own
 * MainForm and answers the update window through a DialogAnswerer callback. The settings the tests
 * change are saved and restored, along with the shared MainForm.Form. VersionIsLast and
 * UpdateWanted are also called directly with fixed version strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNo.Properties;
using Xunit;

namespace FenroNo.Tests
{
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so these hold the values from before it
        /// blanks the two remind settings.
        /// </summary>
        private readonly string savedServer = Settings.Default.UpdateServerUrl;
        private readonly string savedVer = Settings.Default.DontRemVer;
        private readonly string savedDate = Settings.Default.DontRemDate;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fenrono-update-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Taken before main is created, so Dispose can put back the window that the other tests
        /// use.
        /// </summary>
        private readonly MainForm shared = MainForm.Form;
        private readonly MainForm main = new MainForm();

        public UpdateTests()
        {
            // Cleared so an earlier "remind later" or "don't remind" choice cannot keep the update
            // window from appearing.
            Settings.Default.DontRemVer = "";
            Settings.Default.DontRemDate = "";
            // Reading Handle creates the window handle without ever showing the form.
            var handle = main.Handle;
        }

        public void Dispose()
        {
            Settings.Default.UpdateServerUrl = savedServer;
            Settings.Default.DontRemVer = savedVer;
            Settings.Default.DontRemDate = savedDate;
            Settings.Default.Save();
            main.Dispose();
            // The Form property is set through reflection rather than by direct assignment.
            typeof(MainForm).GetProperty("Form").SetValue(null, shared); // other tests keep the shared main window
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static Control Find(Form form, string name)
        {
            return DialogAnswerer.AllControls(form).First(c => c.Name == name);
        }

        /// <summary>
        /// Runs the start-up check against the update stand-in; act works on the update window once its
        /// lists are loaded and returns its answer (None = keep waiting). Returns the window's texts.
        /// </summary>
        private string CheckAtStart(string serverArguments, Func<Form, DialogResult> act)
        {
            // The stub serves files from this test's own temporary folder, which Dispose deletes.
            using (var server = new StandIn("update_server.py", "--dir \"" + folder + "\" " + serverArguments))
            {
                Settings.Default.UpdateServerUrl = server.Url;
                string seen = null;
                bool done = false;
                var watch = System.Diagnostics.Stopwatch.StartNew();
                using (new DialogAnswerer(form =>
                {
                    // Once 20 s have passed, whatever window is open gets Cancel, so no test
                    // leaves a dialog behind.
                    if (watch.ElapsedMilliseconds > 20000)
                        return DialogResult.Cancel; // never leave a window open
                    // Other windows, and the update window while its changes box still begins with
                    // "Загрузка", get None. They stay open and are offered to the callback again.
                    if (!(form is UpdateForm) || Find(form, "changesTextBox").Text.StartsWith("Загрузка"))
                        return DialogResult.None;
                    // The first line of seen is the window's message text and the rest is the
                    // changes list. StartShowsChangesNewerThanCurrentVersion checks that first
                    // line.
                    seen = DialogAnswerer.MessageText(form) + "\n" + Find(form, "changesTextBox").Text;
                    var answer = act(form);
                    // done becomes true only when act gives a real answer.
                    done = answer != DialogResult.None;
                    return answer;
                }))
                {
                    main.CheckForUpdate();
                    // The wait also ends when main is disposed, as happens after a successful
                    // install.
                    StandIn.Pump(() => done || main.IsDisposed);
                }
                return seen;
            }
        }

        [Fact]
        public void StartShowsChangesNewerThanCurrentVersion()
        {
            // The stub offers 2.3.0.0. The asserts require entries for 2.3 and 2.2 in the changes,
            // and none for 2.1 or 2.0.
            string seen = CheckAtStart("--version 2.3.0.0", form => DialogResult.Cancel);
            Assert.Contains("2.3.0.0", seen.Split('\n')[0]);
            Assert.Contains("Версия 2.3.0.0:", seen);
            Assert.Contains("Версия 2.2.0.0:", seen);
            Assert.DoesNotContain("Версия 2.1.0.0:", seen);
            Assert.DoesNotContain("Версия 2.0.0.0:", seen);
        }

        [Fact]
        public void NoAnswerShowsNothing()
        {
            // A closed port makes the check fail to connect. The test then waits 1.5 s and
            // requires that no window of any kind appeared.
            Settings.Default.UpdateServerUrl = StandIn.ClosedUrl;
            using (var answerer = new DialogAnswerer())
            {
                main.CheckForUpdate();
                StandIn.Pump(() => false, 1500);
                Assert.Empty(answerer.Seen);
            }
        }

        [Fact]
        public void RemindLaterKeepsWindowAwayForTheDay()
        {
            // Clicking remind later must store today's short date. With that date the same version
            // is not wanted, and with yesterday's date it is wanted again.
            CheckAtStart("", form => { ((Button)Find(form, "remindLaterButton")).PerformClick(); return DialogResult.No; });
            Assert.Equal(DateTime.Today.ToShortDateString(), Settings.Default.DontRemDate);
            Assert.False(main.UpdateWanted("2.2.0.0", "2.1.0.0"));
            Settings.Default.DontRemDate = DateTime.Today.AddDays(-1).ToShortDateString();
            Assert.True(main.UpdateWanted("2.2.0.0", "2.1.0.0"));
        }

        [Fact]
        public void DontRemindKeepsWindowAwayForThatVersion()
        {
            CheckAtStart("", form => { ((Button)Find(form, "dontRemindButton")).PerformClick(); return DialogResult.No; });
            Assert.Equal("2.2.0.0", Settings.Default.DontRemVer);
            Assert.False(main.UpdateWanted("2.2.0.0", "2.1.0.0"));
            Assert.True(main.UpdateWanted("2.3.0.0", "2.1.0.0"));
        }

        [Theory]
        [InlineData("", true)]
        [InlineData("--bad-hash", false)]
        public void InstallDownloadsChecksHashAndStartsSetup(string serverArguments, bool installs)
        {
            string setupLog = Path.Combine(Path.GetTempPath(), "fenrono_setup.log");
            // Counts the log lines already present, so only a line added by this test counts as a
            // setup start.
            int before = File.Exists(setupLog) ? File.ReadAllLines(setupLog).Length : 0;
            bool clicked = false;
            CheckAtStart(serverArguments, form =>
            {
                var setup = (Button)Find(form, "setupButton");
                // The callback runs many times while the window is open. The flag makes sure setup
                // is clicked only once, as soon as the button is enabled.
                if (!clicked && setup.Enabled)
                {
                    clicked = true;
                    setup.PerformClick();
                }
                // The checksum error text ends the wait with Cancel. Otherwise the test keeps
                // waiting until the install closes main.
                return Find(form, "log").Text.Contains("Ошибка: контрольная сумма файла не совпадает!") ? DialogResult.Cancel : DialogResult.None;
            });
            // A good download must close main, and a bad hash must leave it open.
            Assert.Equal(installs, main.IsDisposed);
            Func<int> lines = () => File.Exists(setupLog) ? File.ReadAllLines(setupLog).Length : 0;
            // Waits up to 10 s for a new log line after an install. With a bad hash it only waits
            // 0.5 s, to confirm that no line appeared.
            Assert.Equal(installs, StandIn.Pump(() => lines() > before, installs ? 10000 : 500));
            if (installs)
                Assert.EndsWith(" /SILENT", File.ReadAllLines(setupLog).Last());
        }

        [Theory]
        [InlineData("2.2.0.0", "2.1.0.0", true)]
        [InlineData("2.1.0.0", "2.1.0.0", false)]
        [InlineData("2.0.9.9", "2.1.0.0", false)]
        [InlineData("2.10.0.0", "2.9.0.0", true)]
        [InlineData("2.1.0.1", "2.1.0.0", true)]
        [InlineData("1.0", "", true)]
        [InlineData("1.0", null, true)]
        public void VersionIsLastComparesNumbers(string newVersion, string currentVersion, bool expected)
        {
            Assert.Equal(expected, main.VersionIsLast(newVersion, currentVersion));
        }
    }
}
