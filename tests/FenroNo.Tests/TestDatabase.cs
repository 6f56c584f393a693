using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenroNo.Tests
{
    /// <summary>
    /// The database every DB test uses: the blank (fenrono.fbk, made by the build) restored by
    /// DataCache.Initialize into a fresh temporary folder, then loaded by DataCache.LoadData,
    /// once per test run. A test class joins it with [Collection(TestDatabase.Collection)].
    /// </summary>
    public sealed class TestDatabase
    {
        public const string Collection = "Database";

        private static readonly object gate = new object();

        /// <summary>The temporary folder that holds the database file.</summary>
        public static string Folder { get; private set; }

        public TestDatabase()
        {
            Load();
        }

        /// <summary>Makes and loads the database the first time it is called.</summary>
        public static void Load()
        {
            lock (gate)
            {
                if (Folder != null)
                    return;
                // Mono's file dialogs open in the folder they last used (~/.mono/mwf_config). A test folder
                // deleted since then sends them to a missing Desktop that refuses every name with a message
                // box, so the tests' dialogs start in the temp folder.
                typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")?.GetMethod("SetValue")
                    ?.Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetTempPath() });
                // DataCache reads MainForm.Form (AppDataPath, dialog owner); the window is never shown.
                if (MainForm.Form == null)
                    new MainForm();
                string folder = Path.Combine(Path.GetTempPath(), "fenrono-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(folder, true);
                Properties.Settings.Default.DBType = false;
                Properties.Settings.Default.DBName = Path.Combine(folder, "fenrono.fdb");
                // Initialize restores the blank from Application.StartupPath, which under dotnet test is
                // the SDK's test host folder: the build's fenrono.fbk is put there for the restore only.
                // It is copied under a new name and renamed, so a test run at the same time never reads a
                // half-written file.
                string blank = Path.Combine(Application.StartupPath, "fenrono.fbk");
                string copy = blank + "." + Guid.NewGuid().ToString("N");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fenrono.fbk"), copy);
                File.Delete(blank);
                File.Move(copy, blank);
                try
                {
                    DataCache.Initialize();
                }
                finally
                {
                    File.Delete(blank);
                }
                using (var splash = new SplashForm(11))
                    DataCache.LoadData(splash);
                LogForm.CloseWindow();
                Folder = folder;
            }
        }
    }

    [CollectionDefinition(TestDatabase.Collection)]
    public class DatabaseCollection : ICollectionFixture<TestDatabase>
    {
    }
}
