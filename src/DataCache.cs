/*
 * Keeps one in-memory copy of the working Firebird database as a typed DataSet, and provides the
 * connections, transactions, schema upgrades and helpers around it. Initialize runs first: it
 * restores or creates the database file, builds the table adapters, applies SQL upgrades and
 * report-template patches read from uscript.xml, and fills fixed lookup tables. LoadData then
 * either migrates rows from an older .mdb database or fills every table, parents before children.
 * Callers then read and edit rows in MainDataSet and save them through UpdateTable, often inside a
 * transaction from BeginTransaction that CommitTransaction or RollbackTransaction ends by closing
 * its connection. No connection is kept in a field: each operation opens its own from
 * ConnectionString or uses the one behind a transaction it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Windows.Forms;
using System.IO;
using FenroNo.FBDataSetTableAdapters;
using System.Drawing;
using System.Drawing.Imaging;
// ReSharper disable InconsistentNaming
using System.Data.OleDb;
// ReSharper restore InconsistentNaming
using System.Xml;
using FirebirdSql.Data.Services;
using Newtonsoft.Json;
using FenroNo.Models;
using System.Security.Cryptography;

namespace FenroNo
{
    /// <summary>
    /// All state is static, so every form shares the same DataSet, adapters and lookup tables.
    /// Fields such as mainDataSet, tableAdapters and transactionOptions stay null until Initialize
    /// has run, so Initialize must come before any other member that touches them.
    /// </summary>
    public static class DataCache
    {
        /// <summary>
        /// The upgrade loop in Initialize passes over any update node whose target equals this
        /// value. With RequiredRevision also 12, a database at revision 11 gets no script run for
        /// 12 and keeps revision 11 without any error.
        /// </summary>
        private const int SuspendedRevision = 12;

        /// <summary>
        /// Номер версии текущей базы.
        /// </summary>
        public static int CurrentRevision { get; private set; }

        /// <summary>
        /// Требуемая версия базы. Если база старее - будет попытка обновить, если новее - будет предложено обновить программу.
        /// </summary>
        public static int RequiredRevision { get; private set; } = 12;

        /// <summary>
        /// Таблица [Id, Name] ролей пользователя для сравнения в программе.
        /// </summary>
        public static DataTable RoleTable { get { return roleTable; } }

        /// <summary>
        /// A 32-byte key (AES-256) and a 16-byte IV (one AES block). Both are readonly arrays
        /// allocated at these sizes, and only DecryptKeyMatch uses them.
        /// </summary>
        private static readonly byte[] AesKey = new byte[32];
        private static readonly byte[] AesIV = new byte[16];
        /// <summary>
        /// Decrypts the whole buffer in one TransformFinalBlock call and decodes the plaintext as
        /// UTF-8 JSON for KeyMatchingTable. A length that is not a multiple of 16 bytes, or bad
        /// padding, makes the call throw. Neither this method nor LoadData catches that exception.
        /// </summary>
        private static string DecryptKeyMatch(byte[] encryptedData)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = AesKey;
                aes.IV = AesIV;
                // CBC with this IV and PKCS7 padding must match the settings used when
                // KeyMatch.dat was written. Changing either setting makes existing files
                // unreadable.
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                using (var decryptor = aes.CreateDecryptor())
                {
                    // The file is small enough to decrypt as one final block, so no streaming is
                    // needed. The returned array holds only the plaintext, with the padding
                    // removed.
                    byte[] decryptedBytes = decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
                    return System.Text.Encoding.UTF8.GetString(decryptedBytes);
                }
            }
        }

        /// <summary>
        /// Таблица [Id, Name] сущностей.
        /// </summary>
        public static DataTable EntityTable { get { return entityTable; } }

        /// <summary>
        /// Maps a part code to its full display name. The keys are 0–3 and 8–22, 19 entries in all.
        /// The dictionary is null until Initialize fills it, and each call to Initialize rebuilds
        /// it.
        /// </summary>
        private static Dictionary<int, string> partsNames;
        public static Dictionary<int, string> PartsNames { get { return partsNames; } }

        /// <summary>
        /// Same keys as partsNames. Only key 2 differs: it holds the bare word for dyes, without
        /// the list of E-numbers.
        /// </summary>
        private static Dictionary<int, string> partsShortNames;
        public static Dictionary<int, string> PartsShortNames { get { return partsShortNames; } }

        /// <summary>
        /// Stays null unless LoadData found KeyMatch.dat and decoded it, which happens only when
        /// the root folder row has no UID.
        /// </summary>
        public static KeyMatchingTable KeyMatchingTable => _keyMatchingTable;
        /// <summary>
        /// Order matters. It first resolves the database path, then handles a pending restore or a
        /// first-run creation, then builds the DataSet and adapters, upgrades the schema and
        /// patches report templates. LoadData relies on all of this, including oldDataSet, which is
        /// set here only when a legacy import was accepted. Any exception rethrown below stops
        /// startup before the lookup tables are built.
        /// </summary>
        internal static void Initialize()
        {
            // требуемые ревизии печатных форм по ID отчёта.
            reportRevisions = new Dictionary<int, int>(15);
            // Keys are report IDs and values are the REVISION each print form must reach. For
            // example, report 6 stored at REVISION 5 is patched by its update nodes with to=6 and
            // to=7.
            reportRevisions.Add(0, 1);  // группы
            reportRevisions.Add(1, 1);  // ингредиенты
            reportRevisions.Add(2, 1);  // блюда
            reportRevisions.Add(4, 4);  // подробный итог
            reportRevisions.Add(6, 7);  // рецептура
            reportRevisions.Add(8, 4);  // калькультаор
            reportRevisions.Add(10, 3); // план-меню 16х29
            reportRevisions.Add(12, 3); // план-меню 16х29 и 10х14
            reportRevisions.Add(14, 4); // меню-раскладка
            reportRevisions.Add(15, 4); // меню-раскладка с итогом
            reportRevisions.Add(16, 3); // простая таблица
            reportRevisions.Add(18, 4); // итог 21х29.7
            reportRevisions.Add(20, 8); // задание на ингредиенты (план-меню)
            reportRevisions.Add(22, 4); // список продуктов склад
            reportRevisions.Add(24, 6); // печать ТТК
            reportRevisions.Add(26, 2); // лист калорийности
            reportRevisions.Add(28, 5); // техкарта
            reportRevisions.Add(30, 3); // информационный лист
            reportRevisions.Add(32, 1); // перечень ингредиентов
            reportRevisions.Add(34, 1); // ярлыки

            // DBType false means a local file served by the embedded engine. For a server
            // connection the path is left exactly as configured.
            if (!Properties.Settings.Default.DBType)
            {
                // The || stops at an empty DBName, so Path.GetDirectoryName is never called on an
                // empty string. A configured path whose folder no longer exists also falls back to
                // the default.
                if (Properties.Settings.Default.DBName == string.Empty || !Directory.Exists(Path.GetDirectoryName(Properties.Settings.Default.DBName)))
                {
                    // Save persists the default path, so later runs and ConnectionString use the
                    // same file.
                    Properties.Settings.Default.DBName = Path.Combine(MainForm.Form.AppDataPath, "fenrono.fdb");
                    Properties.Settings.Default.Save();
                }
            }

            // restore.txt marks a restore requested earlier. Its first line is the path of the
            // backup file to restore.
            if (File.Exists(MainForm.Form.AppDataPath + @"\restore.txt"))
            {
                LogForm.SetCaption("Восстановление базы данных");
                LogForm.WriteLine("Восстановление базы данных из резервной копии...");
                // Only the first line is read. The marker is deleted before the restore is tried,
                // so a failed restore is not tried again on the next start.
                var sr = new StreamReader(MainForm.Form.AppDataPath + @"\restore.txt");
                string fileName = sr.ReadLine();
                sr.Close();
                File.Delete(MainForm.Form.AppDataPath + @"\restore.txt");
                try
                {
                    // The restore targets the same database that ConnectionString points at.
                    FbBackupFile bkFileName = new FbBackupFile(fileName);
                    FbRestore restore = new FbRestore(null);
                    restore.ConnectionString = ConnectionString;
                    restore.BackupFiles.Add(bkFileName);
                    // Replace overwrites the current database. After this, the rest of Initialize
                    // upgrades whatever revision the backup held.
                    restore.Options = FbRestoreFlags.Replace; // перезаписывает поверх существующей
                    restore.Execute();
                }
                catch (Exception ex)
                {
                    LogForm.WriteLine("Не удалось распаковать базу данных." + Environment.NewLine + "Возможно другие пользователи выполняют изменение данных или прервана связь." + Environment.NewLine + ex.Message);
                    MessageBox.Show(DialogOwner.Current, "Не удалось распаковать базу данных." + Environment.NewLine + "Возможно другие пользователи выполняют изменение данных или прервана связь." + Environment.NewLine + ex.Message);
                    // Rethrowing aborts Initialize, so neither the DataSet nor the adapters get
                    // built.
                    throw ex;
                }
                LogForm.WriteLine("База данных успешно распакована!");
                MessageBox.Show(DialogOwner.Current, "База данных успешно распакована!");
                // On success the flow continues to the common setup below. The first-run branch is
                // skipped because this one was taken.
                LogForm.CloseWindow();
            }
            // если не определен файл базы, или её не существует (т.е. первый запуск) - создать её из бланка
            else if (
                (!Properties.Settings.Default.DBType && !File.Exists(Properties.Settings.Default.DBName))
            )
            {
                // Reached only for a local database whose file is missing. A server database
                // (DBType true) is never created here.
                LogForm.SetCaption("Первый запуск Шеф Эксперт");
                try
                {
                    LogForm.WriteLine("Создание рабочей базы данных...");
                    try
                    {
                        // The folder must exist before the restore can write fenrono.fdb into it.
                        if (!Directory.Exists(MainForm.Form.AppDataPath))
                        {
                            Directory.CreateDirectory(MainForm.Form.AppDataPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogForm.WriteLine("Не удалось создать каталог базы данных. Возможно не достаточно прав. Попытайтесь запустить программу с правами администратора.");
                        MessageBox.Show(DialogOwner.Current, "Не удалось создать каталог базы данных. Возможно не достаточно прав. Попытайтесь запустить программу с правами администратора." + Environment.NewLine + ex.Message);
                        throw ex;
                    }

                    // fenrono.fbk is the normal blank. empty.fbk replaces it when legacy data is
                    // imported, so the imported rows do not collide with rows already in the
                    // blank.
                    var backupFile = Path.Combine(Application.StartupPath, "fenrono.fbk");
                    // A ttk.mdb next to the executable means an older database is present, and the
                    // user is offered its data.
                    if (File.Exists(Application.StartupPath + @"\ttk.mdb"))
                    {
                        if (MessageBox.Show(DialogOwner.Current, "Обнаружена база данных более ранней версии. Желаете загрузить данные из неё?", "Импорт данных", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // Choosing import switches to the empty blank and sets oldDataSet. A
                            // non-null oldDataSet is what later makes LoadData take the migration
                            // path.
                            backupFile = Path.Combine(Application.StartupPath, "empty.fbk");
                            // Загрузить таблицы из старой версии базы
                            oldDataSet = new MainDataSet();
                            // Jet 4.0 is tried first. If Open fails, the string switches to ACE
                            // 12.0 and the connection stays closed; DataAdapter.Fill opens a
                            // closed connection by itself for each fill.
                            OleDbConnection oldConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + @"\ttk.mdb");
                            try
                            {
                                oldConnection.Open();
                            }
                            catch (Exception)
                            {
                                LogForm.WriteLine("Microsoft.Jet.OLEDB.4.0 не найден. Переходим на Microsoft.ACE.OLEDB.12.0");
                                oldConnection.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Application.StartupPath + @"\ttk.mdb";
                            }

                            // Keys match the table names in oldDataSet, because OldFillTable looks
                            // up both the adapter and the table by the same string.
                            oldTableAdapters = new Dictionary<string, OleDbDataAdapter>();
                            oldTableAdapters.Add("Folder", new FolderTableAdapter(oldConnection).Adapter);
                            oldTableAdapters.Add("Product", new ProductTableAdapter(oldConnection).Adapter);
                            oldTableAdapters.Add("Process", new ProcessTableAdapter(oldConnection).Adapter);
                            oldTableAdapters.Add("Organization", new OrgTableAdapter(oldConnection).Adapter);
                            oldTableAdapters.Add("Recipe", new RecipeTableAdapter(oldConnection).Adapter);
                            oldTableAdapters.Add("RecipeDetail", new RecipeDetailTableAdapter(oldConnection).Adapter);
                            oldTableAdapters.Add("PlanMenu", new PlanMenuTableAdapter(oldConnection).Adapter);
                            oldTableAdapters.Add("PlanDetail", new PlanDetailTableAdapter(oldConnection).Adapter);

                            LogForm.WriteLine("Импорт данных из старой базы...");
                            try
                            {
                                // The tables are new and empty, so they are not cleared first.
                                // Parents are filled before children.
                                OldFillTable("Folder", false);
                                OldFillTable("Product", false);
                                OldFillTable("Process", false);
                                OldFillTable("Organization", false);
                                OldFillTable("Recipe", false);
                                OldFillTable("RecipeDetail", false);
                                OldFillTable("PlanMenu", false);
                                OldFillTable("PlanDetail", false);
                            }
                            catch (Exception ex)
                            {
                                LogForm.WriteLine("Не удалось открыть базу. Для импорта данных программа должна быть запущена под управлением 32-разрядной Windows." + Environment.NewLine + ex.Message);
                                MessageBox.Show(DialogOwner.Current, "Не удалось открыть базу. Для импорта данных программа должна быть запущена под управлением 32-разрядной Windows.");
                                // This rethrow lands in the outer catch below, which shows a
                                // second message, about failing to create the database file, and
                                // rethrows again.
                                throw ex;
                            }
                            // Jet's connection was opened above and the fills left it open.
                            oldConnection.Close();
                            LogForm.WriteLine("Таблицы для импорта успешно загружены...");
                        }
                    }
                    // создать пустой файл с помощью restore из бланка
                    var restore = new FbRestore(null);
                    // The blank is restored into DBName through ConnectionString. Which blank is
                    // used depends on the import choice above.
                    var blankFile = new FbBackupFile(backupFile, null);
                    restore.ConnectionString = ConnectionString;
                    restore.BackupFiles.Add(blankFile);
                    // Create builds a new database file. The pending-restore path above uses
                    // Replace instead, to overwrite an existing one.
                    restore.Options = FbRestoreFlags.Create;
                    // Verbose makes Execute return only when the restore has finished.
                    restore.Verbose = true;
                    restore.Execute();
                    // Waits one second after the restore before Initialize goes on to open
                    // connections to the new file.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    LogForm.WriteLine("Не удалось создать файл базы данных. Возможно не достаточно прав. Попытайтесь запустить программу с правами администратора.");
                    MessageBox.Show(DialogOwner.Current, "Не удалось создать файл базы данных. Возможно не достаточно прав. Попытайтесь запустить программу с правами администратора." + Environment.NewLine + ex.Message);
                    // Any failure during first-run creation ends here and stops startup. The
                    // key.txt copy below is then skipped.
                    throw ex;
                }
                LogForm.WriteLine("Файл базы данных успешно создан! Путь к файлу: " + Properties.Settings.Default.DBName);
                // key.txt is copied into AppDataPath only when the database is created, and it
                // overwrites any copy already there.
                if (File.Exists(Application.StartupPath + @"\key.txt"))
                    File.Copy(Application.StartupPath + @"\key.txt", MainForm.Form.AppDataPath + @"\key.txt", true);
            }

            // Both name maps are rebuilt on every Initialize call, so calling it again replaces
            // them instead of adding duplicate keys.
            partsNames = new Dictionary<int, string>(19);
            partsNames.Add(0, "ГМО");
            partsNames.Add(1, "БАДы");
            partsNames.Add(2, "Красители (азорубин Е122, желтый хинолиновый Е104, желтый \"солнечный закат\" FCF Е110, красный очаровательный АС Е129, понсо 4R  Е124 или тартразин Е102)");
            partsNames.Add(3, "Этиловый спирт");
            partsNames.Add(8, "Арахис и продукты его переработки");
            partsNames.Add(9, "Аспартам или Аспартам-ацесульфама соль");
            partsNames.Add(10, "Горчица и продукты ее переработки");
            partsNames.Add(11, "Диоксид серы и сульфиты");
            partsNames.Add(12, "Злаки, содержащие глютен, и продукты их переработки");
            partsNames.Add(13, "Кунжут и продукты его переработки");
            partsNames.Add(14, "Люпин и продукты его переработки");
            partsNames.Add(15, "Моллюски и продукты их переработки");
            partsNames.Add(16, "Молоко и продукты его переработки (в том числе лактоза)");
            partsNames.Add(17, "Орехи и продукты их переработки");
            partsNames.Add(18, "Ракообразные и продукты их переработки");
            partsNames.Add(19, "Рыба и продукты ее переработки");
            partsNames.Add(20, "Сельдерей и продукты его переработки");
            partsNames.Add(21, "Соя и продукты ее переработки");
            partsNames.Add(22, "Яйца и продукты их переработки");
            partsShortNames = new Dictionary<int, string>(19);
            partsShortNames.Add(0, "ГМО");
            partsShortNames.Add(1, "БАДы");
            partsShortNames.Add(2, "Красители");
            partsShortNames.Add(3, "Этиловый спирт");
            partsShortNames.Add(8, "Арахис и продукты его переработки");
            partsShortNames.Add(9, "Аспартам или Аспартам-ацесульфама соль");
            partsShortNames.Add(10, "Горчица и продукты ее переработки");
            partsShortNames.Add(11, "Диоксид серы и сульфиты");
            partsShortNames.Add(12, "Злаки, содержащие глютен, и продукты их переработки");
            partsShortNames.Add(13, "Кунжут и продукты его переработки");
            partsShortNames.Add(14, "Люпин и продукты его переработки");
            partsShortNames.Add(15, "Моллюски и продукты их переработки");
            partsShortNames.Add(16, "Молоко и продукты его переработки (в том числе лактоза)");
            partsShortNames.Add(17, "Орехи и продукты их переработки");
            partsShortNames.Add(18, "Ракообразные и продукты их переработки");
            partsShortNames.Add(19, "Рыба и продукты ее переработки");
            partsShortNames.Add(20, "Сельдерей и продукты его переработки");
            partsShortNames.Add(21, "Соя и продукты ее переработки");
            partsShortNames.Add(22, "Яйца и продукты их переработки");

            // A new DataSet replaces any earlier one. Everything loaded before is dropped and must
            // be filled again by LoadData.
            mainDataSet = new FBDataSet();

            // DateTime.Today is evaluated once here. New recipe and plan-menu rows default to the
            // day Initialize ran, even in a session that runs past midnight.
            mainDataSet.RECIPE.RECIPEDATEColumn.DefaultValue = DateTime.Today;
            mainDataSet.PLANMENU.PLANDATEColumn.DefaultValue = DateTime.Today;

            transactionOptions = new FbTransactionOptions();
            // Concurrency gives each transaction a stable snapshot. NoWait makes a lock conflict
            // fail at once instead of blocking, which is what lets LockRow and UpdateTable show a
            // Retry/Cancel dialog right away.
            transactionOptions.TransactionBehavior = FbTransactionBehavior.Concurrency | FbTransactionBehavior.NoWait;
            // Keys are upper case. FillTable and UpdateTable upper-case their argument, so
            // "Folder" and "FOLDER" reach the same adapter.
            tableAdapters = new Dictionary<string, TableAdapter>();
            tableAdapters.Add("FOLDER", new FOLDERTableAdapter());
            tableAdapters.Add("PRODUCT", new PRODUCTTableAdapter());
            tableAdapters.Add("PROCESS", new PROCESSTableAdapter());
            tableAdapters.Add("RECIPE", new RECIPETableAdapter());
            tableAdapters.Add("RECIPEDETAIL", new RECIPEDETAILTableAdapter());
            tableAdapters.Add("PLANMENU", new PLANMENUTableAdapter());
            tableAdapters.Add("PLANDETAIL", new PLANDETAILTableAdapter());
            tableAdapters.Add("ORGANIZATION", new ORGANIZATIONTableAdapter());
            tableAdapters.Add("REPORT", new REPORTTableAdapter());
            tableAdapters.Add("CONCEPT", new CONCEPTTableAdapter());
            tableAdapters.Add("RESU", new RESUTableAdapter());
            tableAdapters.Add("RIGHTS", new RIGHTSTableAdapter());

            XmlDocument xmlupdate = null;
            // GetDatabaseRevision returns 0 for a database with no REVISION rows, so every update
            // node in the script then applies.
            CurrentRevision = GetDatabaseRevision();
            if (CurrentRevision < RequiredRevision)
            {
                // The script is loaded only when the schema needs upgrading. The same document is
                // reused below for report patches.
                xmlupdate = new XmlDocument();
                xmlupdate.Load(Application.StartupPath + @"\uscript.xml");
                var fbConnection = new FbConnection(ConnectionString);
                var fbCommand = fbConnection.CreateCommand();
                fbConnection.Open();
                // The XPath compares the to attribute numerically and returns nodes in document
                // order, so the script must list updates in ascending order. For example, with
                // CurrentRevision 9 the nodes with to=10, 11 and 12 are visited in that order.
                foreach (XmlNode node in xmlupdate.SelectNodes("*/db/update[@to>" + CurrentRevision + "]"))
                {
                    int to = int.Parse(node.Attributes["to"].Value);
                    // Nodes beyond RequiredRevision are ignored. This lets a newer script ship
                    // alongside an older program.
                    if (to <= RequiredRevision && to != SuspendedRevision)
                    {
                        LogForm.WriteLine("Устанавливается обновление базы данных rev." + to);
                        // Each revision gets its own transaction. Revisions committed before a
                        // failure stay applied, and CurrentRevision stays at the last one
                        // committed.
                        FbTransaction fbTransaction = fbConnection.BeginTransaction();
                        fbCommand.Transaction = fbTransaction;
                        // Statements are split on ';'. A '~' inside a statement stands for a
                        // literal semicolon and is turned back on the next line; for example,
                        // "begin x=1~ end" runs as "begin x=1; end".
                        foreach (string cmd in node.InnerText.Split(';'))
                        {
                            fbCommand.CommandText = cmd.Replace('~', ';');
                            try
                            {
                                fbCommand.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                // The failing statement text is logged together with the revision
                                // number, so the script line can be found.
                                LogForm.WriteLine("Не удалось установить обновление базы данных rev." + to + Environment.NewLine + ex.Message + Environment.NewLine + fbCommand.CommandText);
                                MessageBox.Show(DialogOwner.Current, "Произошла ошибка при установке обновлений базы данных.");
                                throw ex;
                            }
                        }

                        // Revision 6 inserts three report templates read from .rst files. The
                        // relative paths resolve against the current working directory, not
                        // StartupPath.
                        if (to == 6)
                        {
                            var sr = new StreamReader("ttk2015.rst", System.Text.Encoding.UTF8);
                            // One @SOURCE parameter is reused for each insert by changing its
                            // value. It is cleared afterwards so the next revision's commands
                            // start with no parameters.
                            fbCommand.Parameters.AddWithValue("@SOURCE", sr.ReadToEnd());
                            fbCommand.CommandText = "insert into REPORT (ID, NAME, PLACE, SOURCE, ORDR) values (24, 'Печать ТТК', 1, @SOURCE, 4)";
                            fbCommand.ExecuteNonQuery();
                            sr.Close();
                            sr = new StreamReader("list2015.rst", System.Text.Encoding.UTF8);
                            fbCommand.Parameters["@SOURCE"].Value = sr.ReadToEnd();
                            fbCommand.CommandText = "insert into REPORT (ID, NAME, PLACE, SOURCE, ORDR, PARAM1, PARAM2, PARAM3) values (26, 'Лист калорийности', 0, @SOURCE, 16, 2, 9, 8)";
                            fbCommand.ExecuteNonQuery();
                            sr.Close();
                            sr = new StreamReader("tech2015.rst", System.Text.Encoding.UTF8);
                            fbCommand.Parameters["@SOURCE"].Value = sr.ReadToEnd();
                            fbCommand.CommandText = "insert into REPORT (ID, NAME, PLACE, SOURCE, ORDR) values (28, 'Техкарта', 1, @SOURCE, 28)";
                            fbCommand.ExecuteNonQuery();
                            sr.Close();
                            fbCommand.Parameters.Clear();
                        }
                        else if (to == 8)
                        {
                            // Revision 8 adds the information-sheet report in the same way, inside
                            // the revision's transaction.
                            var sr = new StreamReader("infolist.rst", System.Text.Encoding.UTF8);
                            fbCommand.Parameters.AddWithValue("@SOURCE", sr.ReadToEnd());
                            fbCommand.CommandText = "insert into REPORT (ID, NAME, PLACE, SOURCE, ORDR, PARAM1, PARAM2, PARAM3) values (30, 'Информационный лист', 0, @SOURCE, 24, 2, 9, 8)";
                            fbCommand.ExecuteNonQuery();
                            sr.Close();
                            fbCommand.Parameters.Clear();
                        }
                        else if (to == SuspendedRevision)
                        {
                            // Inserts the ingredient-list and label reports, reusing @SOURCE the
                            // same way as the branches above.
                            var sr = new StreamReader("ingrlist.rst", System.Text.Encoding.UTF8);
                            fbCommand.Parameters.AddWithValue("@SOURCE", sr.ReadToEnd());
                            fbCommand.CommandText = "insert into REPORT (ID, NAME, PLACE, SOURCE, ORDR, PARAM1, PARAM2, PARAM3) values (32, 'Перечень ингредиентов', 0, @SOURCE, 32, 2, 8, 0)";
                            fbCommand.ExecuteNonQuery();
                            sr.Close();
                            sr = new StreamReader("labels.rst", System.Text.Encoding.UTF8);
                            fbCommand.Parameters["@SOURCE"].Value = sr.ReadToEnd();
                            fbCommand.CommandText = "insert into REPORT (ID, NAME, PLACE, SOURCE, ORDR, PARAM1, PARAM2, PARAM3) values (34, 'Ярлыки', 0, @SOURCE, 34, 2, 9, 8)";
                            fbCommand.ExecuteNonQuery();
                            sr.Close();
                            fbCommand.Parameters.Clear();
                        }
                        else if (to == 9)
                        {
                            // Revision 9 loads part codes and storage conditions from text files,
                            // inside the same transaction as its script.
                            try
                            {
                                LoadInfolistData(fbTransaction);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }
                        try
                        {
                            // For revision 1 the script is committed before the revision row is
                            // written through a separate connection. CurrentRevision is set only
                            // in the other branch.
                            if (to == 1)
                            {
                                fbTransaction.Commit();
                                SetDatabaseRevision(to, null);
                            }
                            else
                            {
                                // The revision row joins the script's transaction, so the schema
                                // change and its record commit together or not at all.
                                SetDatabaseRevision(to, fbTransaction);
                                fbTransaction.Commit();
                                CurrentRevision = to;
                            }
                        }
                        catch(Exception ex)
                        {
                            LogForm.WriteLine("Не удалось установить обновление базы данных rev." + to + Environment.NewLine + ex.Message);
                            MessageBox.Show(DialogOwner.Current, "Произошла ошибка при установке обновлений базы данных.");
                            throw ex;
                        }
                        LogForm.WriteLine("Установлено!");
                    }
                }
                // The connection is closed only after all revisions applied. An exception thrown
                // above leaves it to be released with the object.
                fbConnection.Close();
            }
            else if (CurrentRevision > RequiredRevision)
                throw new Exception("База более поздней версии (" + CurrentRevision + "), чем версия программы (" + RequiredRevision + "). Обновите программу или выберите другую базу.");

            // тут же обновить печатные формы
            FillTable("Report", true);
            // REPORT was just refilled from the database with clearing. Rows are visited in ID
            // order.
            foreach (DataRowView reportRow in new DataView(MainDataSet.REPORT, "", "ID", DataViewRowState.CurrentRows))
            {
                int reportId = (int)reportRow.Row["ID"];
                // Only reports listed in reportRevisions whose stored REVISION is lower get
                // patched. For example, report 24 at REVISION 4 needs 6, so its nodes with to=5
                // and to=6 apply.
                if (reportRevisions.ContainsKey(reportId) && reportRevisions[reportId] > (int)reportRow.Row["REVISION"])
                {
                    LogForm.WriteLine("Обновление печатной формы [" + reportRow.Row["NAME"].ToString() + "]...");
                    // The schema upgrade may already have loaded the script. Otherwise it is read
                    // here on first need.
                    if (xmlupdate is null)
                    {
                        xmlupdate = new XmlDocument();
                        xmlupdate.Load(Application.StartupPath + @"\uscript.xml");
                    }
                    // Unlike the schema updates, these nodes have no upper bound. Every node for
                    // this report above its stored REVISION is applied.
                    foreach (XmlNode node in xmlupdate.SelectNodes("*/report[@id=" + reportId + "]/update[@to>" + reportRow.Row["REVISION"] + "]"))
                    {
                        int to = int.Parse(node.Attributes["to"].Value);
                        foreach (XmlNode repnode in node.SelectNodes("replace"))
                        {
                            // Each replace node swaps its old text for its new text throughout the
                            // template. If the old text is not found, the template is left
                            // unchanged without any message.
                            reportRow.Row["SOURCE"] = updateReport(repnode, (string)reportRow.Row["SOURCE"]);
                            // MSOURCE may be null, so it is patched only when present. It gets the
                            // same replacement as SOURCE.
                            if ((reportRow.Row["MSOURCE"] is System.DBNull) == false)
                                reportRow.Row["MSOURCE"] = updateReport(repnode, (string)reportRow.Row["MSOURCE"]);
                            LogForm.WriteLine("'" + repnode.Attributes["name"].Value + "' установлено.");
                        }
                        // REVISION moves to each node's value in turn and ends at the last node's
                        // value, in document order.
                        reportRow.Row["REVISION"] = to;
                        LogForm.WriteLine("Пакет обновлений rev." + to + " установлен.");
                    }
                }
            }
            // All patched templates are saved in one call. The result is ignored, so a cancelled
            // save lets startup go on with the patches held only in memory.
            UpdateTable("REPORT", null);

            // Ids are Int16, so comparisons in the program must use short values.
            roleTable = new DataTable();
            roleTable.Columns.Add("Id", typeof(Int16));
            roleTable.Columns.Add("Name", typeof(string));
            roleTable.Rows.Add(new object[] { 1, "Администратор" });
            roleTable.Rows.Add(new object[] { 2, "Пользователь" });

            // A fixed [Id, Name] list of entity kinds, numbered 1 to 8.
            entityTable = new DataTable();
            entityTable.Columns.Add("Id", typeof(Int16));
            entityTable.Columns.Add("Name", typeof(string));
            entityTable.Rows.Add(new object[] { 1, "Группа" });
            entityTable.Rows.Add(new object[] { 2, "Ингредиент" });
            entityTable.Rows.Add(new object[] { 3, "Блюдо" });
            entityTable.Rows.Add(new object[] { 4, "Полуфабрикат" });
            entityTable.Rows.Add(new object[] { 5, "Рецептура" });
            entityTable.Rows.Add(new object[] { 6, "Организация" });
            entityTable.Rows.Add(new object[] { 7, "План-меню" });
            entityTable.Rows.Add(new object[] { 8, "Раздел" });
        }

        /// <summary>
        /// Counts decimal digits for values up to 99999, and returns 6 for anything larger. For
        /// example, 4821 gives 4; any negative number gives 1.
        /// </summary>
        private static int digitNumber(int number)
        {
            if (number < 10)
                return 1;
            if (number < 100)
                return 2;
            if (number < 1000)
                return 3;
            if (number < 10000)
                return 4;
            if (number < 100000)
                return 5;
            return 6;
        }

        /// <summary>
        /// Each replace node must have old and new child elements. The old text must be non-empty,
        /// because String.Replace throws on an empty search string.
        /// </summary>
        private static string updateReport(XmlNode replaceNode, string oldreport)
        {
            return oldreport.Replace(replaceNode.SelectSingleNode("old").InnerText, replaceNode.SelectSingleNode("new").InnerText);
        }

        /// <summary>
        /// Загрузить таблицу данных из новой базы.
        /// </summary>
        internal static void LoadData(SplashForm splash)
        {
            // oldDataSet is set only when Initialize restored the empty blank for an import. This
            // path fills the new tables from the old rows, saves them and returns early, with no
            // splash progress.
            if (oldDataSet != null)
            {
                LogForm.WriteLine("Чтение данных из старой базы данных...");
                // Reads the tables that came with the blank, so parent rows such as the root
                // folder exist before migrated rows are added under them.
                FillTable("Concept", false);
                FillTable("Resu", false);
                FillTable("Rights", false);
                FillTable("Folder", false);
                FillTable("Product", false);
                FillTable("Process", false);

                // A folder is added only once its parent exists. Passes repeat until the new table
                // has as many rows as the old one; for example, a child listed before its parent
                // goes in on the next pass. Id 0 is skipped because the root comes from the blank.
                // A pass that adds no folder ends the loop: the folders left have no parent to go
                // under, or cannot be converted.
                int foldersBefore = -1;
                while (oldDataSet.FolderTable.Rows.Count != mainDataSet.FOLDER.Rows.Count && foldersBefore != mainDataSet.FOLDER.Rows.Count)
                {
                    foldersBefore = mainDataSet.FOLDER.Rows.Count;
                    // Each pass walks every old folder except the root. Folders already copied are
                    // skipped by the first check below.
                    foreach (DataRow folRow in oldDataSet.FolderTable.Select("Id<>0"))
                    {
                        // Two conditions must hold: the folder is not yet in the new table, and
                        // its parent already is. Otherwise it waits for a later pass.
                        if ((mainDataSet.FOLDER.Select("Id=" + folRow["Id"])).Length == 0)
                            if ((mainDataSet.FOLDER.Select("Id=" + folRow["ParentId"])).Length != 0)
                                try
                                {
                                    // Old boolean columns become Int16 0/1. Some nullable text
                                    // becomes an empty string, other text stays DBNull, and NAME
                                    // is cut to 254 characters.
                                    FBDataSet.FOLDERRow tRow = mainDataSet.FOLDER.NewFOLDERRow();
                                    tRow.ID = (int)folRow["Id"];
                                    tRow.CDATE = DateTime.Now;
                                    tRow.UDATE = DateTime.Now;
                                    tRow.NAME = cutString(folRow["Name"].ToString(), 254);
                                    tRow.BGKP = folRow["Bgkp"] is System.DBNull ? string.Empty : (string)folRow["Bgkp"];
                                    // BioSanpin is cast without a null check. A DBNull there
                                    // throws, the folder is logged and never added, and its
                                    // children then never find a parent.
                                    tRow.BIOSANPIN = (string)folRow["BioSanpin"];
                                    tRow.DRY = (bool)folRow["Dry"] ? (Int16)1 : (Int16)0;
                                    tRow.DRYK = (double)folRow["DryK"];
                                    tRow.ECOLI = folRow["Ecoli"] is System.DBNull ? string.Empty : (string)folRow["Ecoli"];
                                    tRow.GERBER = (double)folRow["Gerber"];
                                    tRow.GREASE = (bool)folRow["Grease"] ? (Int16)1 : (Int16)0;
                                    tRow.KMA = folRow["Kma"] is System.DBNull ? string.Empty : (string)folRow["Kma"];
                                    tRow.PARENTID = (int)folRow["ParentId"];
                                    tRow.PATOGEN = folRow["Patogen"] is System.DBNull ? string.Empty : (string)folRow["Patogen"];
                                    tRow.PRODUCTTYPE = (int)folRow["ProductType"];
                                    tRow.PROTEUS = folRow["Proteus"] is System.DBNull ? string.Empty : (string)folRow["Proteus"];
                                    tRow.SALT = (bool)folRow["Salt"] ? (Int16)1 : (Int16)0;
                                    tRow.SALTMAX = (double)folRow["SaltMax"];
                                    tRow.SAUREUS = folRow["Saureus"] is System.DBNull ? string.Empty : (string)folRow["Saureus"];
                                    tRow.SUGER = (bool)folRow["Suger"] ? (Int16)1 : (Int16)0;
                                    if (folRow["Color"] is System.DBNull)
                                        tRow["COLOR"] = System.DBNull.Value;
                                    else
                                        tRow.COLOR = cutString((string)folRow["Color"], int.MaxValue);
                                    if (folRow["Taste"] is System.DBNull)
                                        tRow["TASTE"] = System.DBNull.Value;
                                    else
                                        tRow.TASTE = cutString((string)folRow["Taste"], int.MaxValue);
                                    if (folRow["Consist"] is System.DBNull)
                                        tRow["CONSIST"] = System.DBNull.Value;
                                    else
                                        tRow.CONSIST = cutString((string)folRow["Consist"], int.MaxValue);
                                    if (folRow["ProductView"] is System.DBNull)
                                        tRow["PRODUCTVIEW"] = System.DBNull.Value;
                                    else
                                        tRow.PRODUCTVIEW = cutString((string)folRow["ProductView"], int.MaxValue);
                                    if (folRow["Remark"] is System.DBNull)
                                        tRow["REMARK"] = System.DBNull.Value;
                                    else
                                        tRow.REMARK = cutString((string)folRow["Remark"], int.MaxValue);
                                    // Adding can throw, for example on a constraint. The catch
                                    // below logs the Id and the loop moves on.
                                    mainDataSet.FOLDER.AddFOLDERRow(tRow);
                                }
                                catch (Exception)
                                {
                                    LogForm.WriteLine("Запись FOLDER ID=" + (int)folRow["Id"] + " не удалось перенести.");
                                }
                    }
                }
                // BeginLoadData suspends index upkeep and constraint checks for the bulk insert.
                // EndLoadData re-checks them and throws if a row breaks one, and that exception is
                // not caught here.
                mainDataSet.PRODUCT.BeginLoadData();
                // Id 0 is skipped for products and processes. The organization, recipe and plan
                // tables below copy every row.
                foreach (DataRow prodRow in oldDataSet.ProductTable.Select("Id<>0"))
                {
                    try
                    {
                        FBDataSet.PRODUCTRow tRow = mainDataSet.PRODUCT.NewPRODUCTRow();
                        tRow.ID = (int)prodRow["Id"];
                        tRow.CDATE = DateTime.Now;
                        tRow.UDATE = DateTime.Now;
                        // Each row is converted on its own. A DBNull in a column cast straight to
                        // a value type throws, and only that row is skipped and logged.
                        tRow.NAME = cutString(prodRow["Name"].ToString(), 254);
                        tRow.ALKO = (double)prodRow["Alko"];
                        tRow.BUYPRICE = (double)prodRow["BuyPrice"];
                        tRow.CH = (double)prodRow["Ch"];
                        tRow.DRY = (double)prodRow["Dry"];
                        tRow.FAT = (double)prodRow["Fat"];
                        tRow.FOLDERID = (int)prodRow["FolderId"];
                        tRow.GRAMM = (double)prodRow["Gramm"];
                        tRow.PRODUCTTYPE = (int)prodRow["ProductType"];
                        tRow.GREASE = (double)prodRow["Grease"];
                        tRow.SALT = (double)prodRow["Salt"];
                        tRow.STATE = (int)prodRow["State"];
                        tRow.SUGER = (double)prodRow["Suger"];
                        tRow.UNIT = (string)prodRow["Unit"];
                        tRow.WHITE = (double)prodRow["White"];
                        if (prodRow["Remark"] is System.DBNull)
                            tRow["REMARK"] = System.DBNull.Value;
                        else
                            tRow.REMARK = cutString((string)prodRow["Remark"], int.MaxValue);
                        mainDataSet.PRODUCT.AddPRODUCTRow(tRow);
                    }
                    catch (Exception)
                    {
                        LogForm.WriteLine("Запись PRODUCT ID=" + (int)prodRow["Id"] + " не удалось перенести.");
                    }
                }
                mainDataSet.PRODUCT.EndLoadData();
                mainDataSet.PROCESS.BeginLoadData();
                foreach (DataRow procRow in oldDataSet.ProcessTable.Select("Id<>0"))
                {
                    try
                    {
                        FBDataSet.PROCESSRow tRow = mainDataSet.PROCESS.NewPROCESSRow();
                        tRow.ID = (int)procRow["Id"];
                        // Process names are copied in full, with no truncation, unlike the
                        // 254-character cut used for folders and products.
                        tRow.NAME = procRow["Name"].ToString();
                        tRow.COLDPROC = (double)procRow["ColdProc"];
                        tRow.HOTPROC = (double)procRow["HotProc"];
                        tRow.FINALPROC = (double)procRow["FinalProc"];
                        tRow.CH = (double)procRow["Ch"];
                        tRow.PRODUCTID = (int)procRow["ProductId"];
                        tRow.GREASE = (double)procRow["Grease"];
                        tRow.WHITE = (double)procRow["White"];
                        tRow.ISDEFAULT = (bool)procRow["IsDefault"] ? (Int16)1 : (Int16)0;
                        mainDataSet.PROCESS.AddPROCESSRow(tRow);
                    }
                    catch (Exception)
                    {
                        LogForm.WriteLine("Запись PROCESS ID=" + (int)procRow["Id"] + " не удалось перенести.");
                    }
                }
                mainDataSet.PROCESS.EndLoadData();
                mainDataSet.ORGANIZATION.BeginLoadData();
                // Every organization is copied, including Id 0. Names and text fields are cut to
                // 254 characters, except INN and PHONE.
                foreach (DataRow orgRow in oldDataSet.OrgTable.Select())
                {
                    try
                    {
                        FBDataSet.ORGANIZATIONRow tRow = mainDataSet.ORGANIZATION.NewORGANIZATIONRow();
                        tRow.ID = (int)orgRow["Id"];
                        tRow.CDATE = DateTime.Now;
                        tRow.UDATE = DateTime.Now;
                        tRow.NAME = cutString(orgRow["Name"].ToString(), 254);
                        tRow.ADDRES1 = orgRow["Addres1"] is System.DBNull ? string.Empty : cutString((string)orgRow["Addres1"], 254);
                        tRow.ADDRES2 = orgRow["Addres2"] is System.DBNull ? string.Empty : cutString((string)orgRow["Addres2"], 254);
                        tRow.BRANCH = orgRow["Branch"] is System.DBNull ? string.Empty : cutString((string)orgRow["Branch"], 254);
                        tRow.FAMILY1 = orgRow["Family1"] is System.DBNull ? string.Empty : cutString((string)orgRow["Family1"], 254);
                        tRow.FAMILY2 = orgRow["Family2"] is System.DBNull ? string.Empty : cutString((string)orgRow["Family2"], 254);
                        tRow.FAMILY3 = orgRow["Family3"] is System.DBNull ? string.Empty : cutString((string)orgRow["Family3"], 254);
                        tRow.FAMILY4 = orgRow["Family4"] is System.DBNull ? string.Empty : cutString((string)orgRow["Family4"], 254);
                        tRow.FATHER1 = orgRow["Father1"] is System.DBNull ? string.Empty : cutString((string)orgRow["Father1"], 254);
                        tRow.FATHER2 = orgRow["Father2"] is System.DBNull ? string.Empty : cutString((string)orgRow["Father2"], 254);
                        tRow.FATHER3 = orgRow["Father3"] is System.DBNull ? string.Empty : cutString((string)orgRow["Father3"], 254);
                        tRow.FATHER4 = orgRow["Father4"] is System.DBNull ? string.Empty : cutString((string)orgRow["Father4"], 254);
                        tRow.INN = orgRow["Inn"] is System.DBNull ? string.Empty : (string)orgRow["Inn"];
                        tRow.JOBTITLE1 = orgRow["JobTitle1"] is System.DBNull ? string.Empty : cutString((string)orgRow["JobTitle1"], 254);
                        tRow.JOBTITLE2 = orgRow["JobTitle2"] is System.DBNull ? string.Empty : cutString((string)orgRow["JobTitle2"], 254);
                        tRow.JOBTITLE3 = orgRow["JobTitle3"] is System.DBNull ? string.Empty : cutString((string)orgRow["JobTitle3"], 254);
                        tRow.JOBTITLE4 = orgRow["JobTitle4"] is System.DBNull ? string.Empty : cutString((string)orgRow["JobTitle4"], 254);
                        tRow.NAME1 = orgRow["Name1"] is System.DBNull ? string.Empty : cutString((string)orgRow["Name1"], 254);
                        tRow.NAME2 = orgRow["Name2"] is System.DBNull ? string.Empty : cutString((string)orgRow["Name2"], 254);
                        tRow.NAME3 = orgRow["Name3"] is System.DBNull ? string.Empty : cutString((string)orgRow["Name3"], 254);
                        tRow.NAME4 = orgRow["Name4"] is System.DBNull ? string.Empty : cutString((string)orgRow["Name4"], 254);
                        tRow.OBJECTNAME = orgRow["ObjectName"] is System.DBNull ? string.Empty : cutString((string)orgRow["ObjectName"], 254);
                        tRow.PHONE = orgRow["Phone"] is System.DBNull ? string.Empty : (string)orgRow["Phone"];
                        tRow.ISDEFAULT = (bool)orgRow["IsDefault"] ? (Int16)1 : (Int16)0;
                        mainDataSet.ORGANIZATION.AddORGANIZATIONRow(tRow);
                    }
                    catch (Exception)
                    {
                        LogForm.WriteLine("Запись ORGANIZATION ID=" + (int)orgRow["Id"] + " не удалось перенести.");
                    }
                }
                mainDataSet.ORGANIZATION.EndLoadData();
                mainDataSet.RECIPE.BeginLoadData();
                foreach (DataRow recRow in oldDataSet.RecipeTable.Select())
                {
                    try
                    {
                        // Recipes keep their old IDs, numbers and dates. CDATE and UDATE are set
                        // to the moment of migration.
                        FBDataSet.RECIPERow tRow = mainDataSet.RECIPE.NewRECIPERow();
                        tRow.ID = (int)recRow["Id"];
                        tRow.CDATE = DateTime.Now;
                        tRow.UDATE = DateTime.Now;
                        tRow.NUMBER = (int)recRow["Number"];
                        tRow.ORGANIZATIONID = (int)recRow["OrganizationId"];
                        tRow.PRICE = (double)recRow["Price"];
                        tRow.PRODUCTID = (int)recRow["ProductId"];
                        tRow.PRODUCTTOTAL = (string)recRow["ProductTotal"];
                        tRow.RECIPEDATE = (DateTime)recRow["RecipeDate"];
                        tRow.TOTAL = (double)recRow["Total"];
                        tRow.ISDEFAULT = (bool)recRow["IsDefault"] ? (Int16)1 : (Int16)0;
                        if (recRow["Color"] is System.DBNull)
                            tRow["COLOR"] = System.DBNull.Value;
                        else
                            tRow.COLOR = cutString((string)recRow["Color"], int.MaxValue);
                        if (recRow["Taste"] is System.DBNull)
                            tRow["TASTE"] = System.DBNull.Value;
                        else
                            tRow.TASTE = cutString((string)recRow["Taste"], int.MaxValue);
                        if (recRow["Consist"] is System.DBNull)
                            tRow["CONSIST"] = System.DBNull.Value;
                        else
                            tRow.CONSIST = cutString((string)recRow["Consist"], int.MaxValue);
                        if (recRow["ProductView"] is System.DBNull)
                            tRow["PRODUCTVIEW"] = System.DBNull.Value;
                        else
                            tRow.PRODUCTVIEW = cutString((string)recRow["ProductView"], int.MaxValue);
                        if (recRow["Tech"] is System.DBNull)
                            tRow["TECH"] = System.DBNull.Value;
                        else
                            tRow.TECH = cutString((string)recRow["Tech"], int.MaxValue);
                        mainDataSet.RECIPE.AddRECIPERow(tRow);
                    }
                    catch (Exception)
                    {
                        LogForm.WriteLine("Запись RECIPE ID=" + (int)recRow["Id"] + " не удалось перенести.");
                    }
                }
                mainDataSet.RECIPE.EndLoadData();
                mainDataSet.RECIPEDETAIL.BeginLoadData();
                foreach (DataRow recDtRow in oldDataSet.RecipeDetailTable.Select())
                {
                    try
                    {
                        // Detail rows keep their old IDs, so the product, process and recipe IDs
                        // they hold still match the migrated parents.
                        FBDataSet.RECIPEDETAILRow tRow = mainDataSet.RECIPEDETAIL.NewRECIPEDETAILRow();
                        tRow.ID = (int)recDtRow["Id"];
                        tRow.PRODUCTID = (int)recDtRow["ProductId"];
                        tRow.PROCESSID = (int)recDtRow["ProcessId"];
                        tRow.RECIPEID = (int)recDtRow["RecipeId"];
                        tRow.ORDERNUMBER = (int)recDtRow["OrderNumber"];
                        tRow.BRUTTO = (double)recDtRow["Brutto"];
                        tRow.NETTO = (double)recDtRow["Netto"];
                        tRow.TOTAL = (double)recDtRow["Total"];
                        tRow.NETTOFLAG = (bool)recDtRow["NettoFlag"] ? (Int16)1 : (Int16)0;
                        tRow.TOTALFLAG = (bool)recDtRow["TotalFlag"] ? (Int16)1 : (Int16)0;
                        tRow.SEMIFLAG = (bool)recDtRow["SemiFlag"] ? (Int16)1 : (Int16)0;
                        tRow.TOTAL = (double)recDtRow["Total"];
                        if (recDtRow["Text"] is System.DBNull)
                            tRow["TEXT"] = System.DBNull.Value;
                        else
                            tRow.TEXT = cutString((string)recDtRow["Text"], int.MaxValue);
                        mainDataSet.RECIPEDETAIL.AddRECIPEDETAILRow(tRow);
                    }
                    catch (Exception)
                    {
                        LogForm.WriteLine("Запись RECIPEDETAIL ID=" + (int)recDtRow["Id"] + " не удалось перенести.");
                    }
                }
                mainDataSet.RECIPEDETAIL.EndLoadData();
                mainDataSet.PLANMENU.BeginLoadData();
                foreach (DataRow planMnRow in oldDataSet.PlanMenuTable.Select())
                {
                    try
                    {
                        // Plan menus keep their ID and number. Only the creation and update stamps
                        // are new.
                        FBDataSet.PLANMENURow tRow = mainDataSet.PLANMENU.NewPLANMENURow();
                        tRow.ID = (int)planMnRow["Id"];
                        tRow.CDATE = DateTime.Now;
                        tRow.UDATE = DateTime.Now;
                        tRow.NUMBER = (int)planMnRow["Number"];
                        tRow.ORGANIZATIONID = (int)planMnRow["OrganizationId"];
                        tRow.AMOUNT = (double)planMnRow["Amount"];
                        tRow.PLANDATE = (DateTime)planMnRow["PlanDate"];
                        mainDataSet.PLANMENU.AddPLANMENURow(tRow);
                    }
                    catch (Exception)
                    {
                        LogForm.WriteLine("Запись PLANMENU ID=" + (int)planMnRow["Id"] + " не удалось перенести.");
                    }
                }
                mainDataSet.PLANMENU.EndLoadData();
                mainDataSet.PLANDETAIL.BeginLoadData();
                foreach (DataRow planDtRow in oldDataSet.PlanDetailTable.Select())
                {
                    try
                    {
                        // Plan detail rows point at migrated products and plan menus by the same
                        // IDs.
                        FBDataSet.PLANDETAILRow tRow = mainDataSet.PLANDETAIL.NewPLANDETAILRow();
                        tRow.ID = (int)planDtRow["Id"];
                        tRow.PRODUCTID = (int)planDtRow["ProductId"];
                        tRow.PLANMENUID = (int)planDtRow["PlanMenuId"];
                        tRow.ORDERNUMBER = (int)planDtRow["OrderNumber"];
                        tRow.PRICE = (double)planDtRow["Price"];
                        tRow.NUMBER = (double)planDtRow["Number"];
                        tRow.COST = (double)planDtRow["Cost"];
                        tRow.AMOUNT = (double)planDtRow["Amount"];
                        mainDataSet.PLANDETAIL.AddPLANDETAILRow(tRow);
                    }
                    catch (Exception)
                    {
                        LogForm.WriteLine("Запись PLANDETAIL ID=" + (int)planDtRow["Id"] + " не удалось перенести.");
                    }
                }
                mainDataSet.PLANDETAIL.EndLoadData();

                // Parent tables are written before child tables, so rows referencing a parent find
                // it already saved. Each UpdateTable uses its own transaction, and the results are
                // ignored.
                LogForm.WriteLine("Запись данных в новую базу данных...");
                UpdateTable("Folder", null);
                UpdateTable("Product", null);
                UpdateTable("Process", null);
                UpdateTable("Organization", null);
                UpdateTable("Recipe", null);
                UpdateTable("RecipeDetail", null);
                UpdateTable("PlanMenu", null);
                UpdateTable("PlanDetail", null);
                LogForm.WriteLine("Установка значений счетчиков...");
                // Every generator is set to its table's highest migrated ID, so new IDs continue
                // after them. For example, max ID 250 makes the next GEN_ID(...,1) return 251.
                SetGenerator("FOLDER");
                SetGenerator("PRODUCT");
                SetGenerator("PROCESS");
                SetGenerator("ORGANIZATION");
                SetGenerator("RECIPE");
                SetGenerator("RECIPEDETAIL");
                SetGenerator("PLANMENU");
                SetGenerator("PLANDETAIL");
                // Each .jpg in Images is named by a recipe ID. A file name that is not an integer
                // makes int.Parse throw out of LoadData.
                if (Directory.Exists(Application.StartupPath + @"\Images"))
                {
                    LogForm.WriteLine("Запись фотографий...");
                    // All images are written in one transaction and committed together at the end.
                    FbTransaction fbTransaction = BeginTransaction();
                    FbCommand cmd = fbTransaction.Connection.CreateCommand();
                    cmd.Transaction = fbTransaction;
                    cmd.CommandText = "update RECIPE set IMAGE=@IMAGE where ID=@ID";
                    cmd.Parameters.Add("@IMAGE", FbDbType.Binary);
                    cmd.Parameters.Add("@ID", FbDbType.Integer);
                    foreach (string file in Directory.GetFiles(Application.StartupPath + @"\Images\", "*.jpg"))
                    {
                        // Each file is read whole into memory and sent as one binary parameter.
                        var stream = new FileStream(file, FileMode.Open);
                        var buffer = new byte[stream.Length];
                        stream.Read(buffer, 0, (int)stream.Length);
                        stream.Close();
                        cmd.Parameters["@IMAGE"].Value = buffer;
                        // If no recipe has this ID, the update changes nothing and no error is
                        // raised.
                        cmd.Parameters["@ID"].Value = int.Parse(Path.GetFileNameWithoutExtension(file));
                        cmd.ExecuteNonQuery();
                    }
                    CommitTransaction(fbTransaction);
                }

                LogForm.WriteLine("Данные успешно записаны!");
                // Returning here skips the normal fills and the UID assignment below. The DataSet
                // already holds the migrated rows.
                return;
            } // конец чтения старой базы и записи в новую

            // Tables are filled parents first with clearing, and splash advances once per table,
            // eleven steps in all.
            FillTable("Concept", true);
            splash.Next();
            FillTable("Resu", true);
            splash.Next();
            FillTable("Rights", true);
            splash.Next();
            FillTable("Folder", true);
            splash.Next();
            FillTable("Product", true);
            splash.Next();
            FillTable("Process", true);
            splash.Next();
            FillTable("Organization", true);
            splash.Next();
            FillTable("Recipe", true);
            splash.Next();
            FillTable("RecipeDetail", true);
            splash.Next();
            FillTable("PlanMenu", true);
            splash.Next();
            FillTable("PlanDetail", true);
            splash.Next();

            // A root folder (Id 0) without a UID triggers a one-time UID assignment. Once the
            // root's UID is saved, later starts skip this block.
            var root0 = GetRowById("FOLDER", 0);
            if (root0 != null && root0["UID"] == System.DBNull.Value)
            {
                string filePath = Path.Combine(Application.StartupPath, "KeyMatch.dat");
                if (File.Exists(filePath))
                {
                    byte[] encryptedFileContent = File.ReadAllBytes(filePath);
                    // Decryption errors are not caught and propagate out of LoadData.
                    string jsonContent = DecryptKeyMatch(encryptedFileContent);                    

                    _keyMatchingTable = JsonConvert.DeserializeObject<KeyMatchingTable>(jsonContent);
                    // DeserializeObject returns null for JSON that is just null. In that case
                    // nothing is assigned or saved.
                    if (_keyMatchingTable is object)
                    {
                        _keyMatchingTable.SetUIDs();
                        // Whatever changes are pending in the six tables below are saved in one
                        // transaction.
                        var fbTransaction = BeginTransaction();
                        // The && stops at the first save the user cancels. Everything written so
                        // far in the shared transaction is then rolled back.
                        if (UpdateTable("Folder", fbTransaction)
                            && UpdateTable("Product", fbTransaction)
                            && UpdateTable("Process", fbTransaction)
                            && UpdateTable("Organization", fbTransaction)
                            && UpdateTable("Recipe", fbTransaction)
                            && UpdateTable("PlanMenu", fbTransaction))
                        {
                            CommitTransaction(fbTransaction);
                        }
                        else
                        {
                            RollbackTransaction(fbTransaction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first maxLength characters, or s unchanged when it is shorter. For example,
        /// ("abcd", 2) gives "ab", and int.MaxValue never truncates. A null s throws.
        /// </summary>
        private static string cutString(string s, int maxLength)
        {
            if (s.Length > maxLength)
            {
                return s.Substring(0, maxLength);
            }
            return s;
        }

        /// <summary>
        /// The connection is read before Commit so it can still be closed afterwards. Each
        /// transaction from BeginTransaction owns its connection, so closing it ends that
        /// connection.
        /// </summary>
        public static void CommitTransaction(FbTransaction transaction)
        {
            var conn = transaction.Connection;
            transaction.Commit();
            conn.Close();
        }

        /// <summary>
        /// Mirrors CommitTransaction: the transaction is undone and its private connection closed.
        /// </summary>
        public static void RollbackTransaction(FbTransaction transaction)
        {
            var conn = transaction.Connection;
            transaction.Rollback();
            conn.Close();
        }

        /// <summary>
        /// Aligns GEN_&lt;table&gt;_ID with the table's largest ID. On an empty table max(ID) is
        /// NULL, the cast throws and is ignored, and the generator is set to 0.
        /// </summary>
        private static void SetGenerator(string tableName)
        {
            var fbTransaction = BeginTransaction();
            var cmd = fbTransaction.Connection.CreateCommand();
            cmd.Transaction = fbTransaction;
            cmd.CommandText = "select max(ID) from " + tableName;
            int max_id = 0;
            try { max_id = (int)cmd.ExecuteScalar(); } catch { }
            // The table name is built into the SQL text, so only the fixed names passed from
            // LoadData reach it.
            cmd.CommandText = "set generator GEN_" + tableName + "_ID to " + max_id + ";";
            cmd.ExecuteNonQuery();
            CommitTransaction(fbTransaction);
        }

        /// <summary>
        /// The shared typed DataSet. It is null before Initialize, and Initialize replaces it on
        /// each call.
        /// </summary>
        public static FBDataSet MainDataSet { get { return mainDataSet; } }

        /// <summary>
        /// Non-null only after a legacy import was accepted in Initialize.
        /// </summary>
        internal static MainDataSet OldDataSet { get { return oldDataSet; } }

        /// <summary>
        /// Fills an old table from its adapter, clearing it first if asked. The same name must
        /// exist in oldDataSet and in oldTableAdapters.
        /// </summary>
        internal static void OldFillTable(string tableName, bool clearBeforeFill)
        {
            oldDataSet.Tables[tableName].BeginLoadData();
            if (clearBeforeFill)
                oldDataSet.Tables[tableName].Clear();
            oldTableAdapters[tableName].Fill(oldDataSet.Tables[tableName]);
            oldDataSet.Tables[tableName].EndLoadData();
        }

        /// <summary>
        /// Строка соединения.
        /// </summary>
        internal static string ConnectionString
        {
            // DBType true means a networked server at Host. Custom credentials are used only when
            // SpecSec is also set. Otherwise the fixed local account is used, and server type=1
            // selects the embedded server. Its attachments are not pooled: the pool detaches them
            // from other threads at exit, where the embedded engine may hang and the process never ends.
            get
            {
                // Settings are read on every access, so a changed host, file or login applies to
                // the next connection opened. WIN1251 is the character set the stored text is read
                // and written with.
                return
                    "data source=" +
                    (Properties.Settings.Default.DBType ? Properties.Settings.Default.Host : "localhost") +
                    ";initial catalog=" +
                    Properties.Settings.Default.DBName +
                    ";user id=" +
                    (Properties.Settings.Default.DBType && Properties.Settings.Default.SpecSec ? Properties.Settings.Default.UserName : "SYSDBA") +
                    ";password=" +
                    (Properties.Settings.Default.DBType && Properties.Settings.Default.SpecSec ? Properties.Settings.Default.Pswd : "masterkey") +
                    ";character set=WIN1251;" +
                    (Properties.Settings.Default.DBType ? string.Empty : "server type=1;pooling=false;");
            }
        }

        /// <summary>
        /// With a null transaction it opens and closes its own connection; otherwise it writes
        /// inside the caller's transaction. A failed insert only shows a message, so the caller
        /// still commits and moves CurrentRevision on.
        /// </summary>
        private static void SetDatabaseRevision(int revision, FbTransaction transaction)
        {
            var conn = transaction is null ? new FbConnection(ConnectionString) : transaction.Connection;
            var cmd = conn.CreateCommand();
            cmd.Transaction = transaction;
            if (transaction is null)
                conn.Open();
            cmd.CommandText = "insert into REVISION (ID) values (@ID)";
            cmd.Parameters.AddWithValue("@ID", revision);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(DialogOwner.Current, ex.Message);
            }
            if (transaction is null)
                conn.Close();
        }

        /// <summary>
        /// Restores the shipped blank into a scratch sourcedb.fdb, then copies part codes and
        /// storage conditions into the target by code. Only target rows still at parts=0, or with
        /// storecond null, are changed, all within trans.
        /// </summary>
        private static void LoadInfolistDataFromBlank(FbTransaction trans)
        {
            // создать запросы обновления по коду
            var fbCommand = trans.Connection.CreateCommand();
            // parts=0 in the WHERE clause keeps any value already set in the target from being
            // overwritten.
            fbCommand.CommandText = @"update product set parts=@parts where code=@code and parts=0";
            fbCommand.Transaction = trans;
            fbCommand.Parameters.Add("@parts", FbDbType.Integer);
            fbCommand.Parameters.Add("@code", FbDbType.Integer);

            var fbCommand2 = trans.Connection.CreateCommand();
            fbCommand2.CommandText = @"update folder set storecond=@storecond where code=@code and storecond is null";
            fbCommand2.Transaction = trans;
            fbCommand2.Parameters.Add("@storecond", FbDbType.VarChar);
            fbCommand2.Parameters.Add("@code", FbDbType.Integer);

            LogForm.WriteLine("Начало обновления: " + DateTime.Now.ToString());
            LogForm.WriteLine("Распаковка данных...");
            var backupFile = Application.StartupPath + @"\fenrono.fbk";
            // A separate embedded connection to a scratch file in AppDataPath, apart from the
            // working database.
            var sourceDb = "data source=localhost;initial catalog=" + MainForm.Form.AppDataPath + "\\sourcedb.fdb;user id=SYSDBA;password=masterkey;character set=WIN1251;server type=1;";
            try
            {
                FbBackupFile bkFileName = new FbBackupFile(backupFile);
                FbRestore restore = new FbRestore(null);
                restore.ConnectionString = sourceDb;
                restore.BackupFiles.Add(bkFileName);
                // Replace lets a sourcedb.fdb left from an earlier run be overwritten.
                restore.Options = FbRestoreFlags.Replace; // перезаписывает поверх существующей
                restore.Execute();
            }
            catch (Exception ex)
            {
                LogForm.WriteLine(" Ошибка: " + ex.Message + " метод: " + ex.TargetSite?.ToString());
                throw ex;
            }
            LogForm.WriteLine("Распаковано!");
            // Waits one second after the restore before opening the scratch database.
            System.Threading.Thread.Sleep(1000);
            var sourceConn = new FbConnection(sourceDb);
            try
            {
                sourceConn.Open();
            }
            catch (Exception ex)
            {
                LogForm.WriteLine(" Ошибка: " + ex.Message + " метод: " + ex.TargetSite?.ToString());
                if (sourceConn.State == ConnectionState.Open)
                {
                    sourceConn.Close();
                }
                throw ex;
            }
            LogForm.WriteLine("Успешно!");

            LogForm.WriteLine("Загрузка данных о содержании веществ...");
            try
            {
                var sourceCommand = sourceConn.CreateCommand();
                // Only source products with a positive code and non-zero parts are read.
                sourceCommand.CommandText = @"select id, code, parts, name from product where parts<>0 and code>0";
                FbDataReader reader = sourceCommand.ExecuteReader();
                while (reader.Read())
                {
                    // Parameters are set by position: index 0 is @parts and index 1 is @code, in
                    // the order they were added above.
                    fbCommand.Parameters[0].Value = reader.GetInt32(2);
                    fbCommand.Parameters[1].Value = reader.GetInt32(1);
                    // Zero rows affected means no target product with this code still has parts=0.
                    // It is logged, not treated as an error.
                    if (fbCommand.ExecuteNonQuery() == 0)
                        LogForm.WriteLine("Не загружены данные для " + reader.GetString(3));
                }
                reader.Close();

                LogForm.WriteLine("Загрузка данных об условиях хранения...");
                sourceCommand = sourceConn.CreateCommand();
                // Only source folders with a positive code and some storage condition are read.
                sourceCommand.CommandText = @"select id, code, storecond, name from folder where storecond is not null and code>0";
                reader = sourceCommand.ExecuteReader();
                while (reader.Read())
                {
                    fbCommand2.Parameters[0].Value = reader.GetString(2);
                    fbCommand2.Parameters[1].Value = reader.GetInt32(1);
                    if (fbCommand2.ExecuteNonQuery() == 0)
                        LogForm.WriteLine("Не загружены данные для " + reader.GetString(3));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                LogForm.WriteLine("Ошибка обновления: " + ex.Message);
                throw ex;
            }
            // The scratch connection is closed only on success. The target transaction stays open
            // for the caller to commit.
            sourceConn.Close();
        }
        /// <summary>
        /// Applies part codes and storage conditions from two tab-separated windows-1251 text files
        /// in StartupPath, through the caller's transaction. Only target rows still unset are
        /// changed.
        /// </summary>
        private static void LoadInfolistData(FbTransaction trans)
        {
            // создать запросы обновления по коду
            var fbCommand = trans.Connection.CreateCommand();
            fbCommand.CommandText = @"update product set parts=@parts where code=@code and parts=0";
            fbCommand.Transaction = trans;
            fbCommand.Parameters.Add("@parts", FbDbType.Integer);
            fbCommand.Parameters.Add("@code", FbDbType.Integer);

            var fbCommand2 = trans.Connection.CreateCommand();
            fbCommand2.CommandText = @"update folder set storecond=@storecond where code=@code and storecond is null";
            fbCommand2.Transaction = trans;
            fbCommand2.Parameters.Add("@storecond", FbDbType.VarChar);
            fbCommand2.Parameters.Add("@code", FbDbType.Integer);

            LogForm.WriteLine("Загрузка данных о содержании веществ...");
            try
            {
                var sr = new StreamReader(Application.StartupPath + "\\parts.txt", System.Text.Encoding.GetEncoding("windows-1251"));
                while (!sr.EndOfStream)
                {
                    // Each line is code<TAB>parts. For example, "1234\t5" sets parts to 5 for the
                    // product with code 1234 if its parts is still 0. A line without a tab fails
                    // on s[1] and aborts the whole load.
                    string[] s = sr.ReadLine().Split('\t');
                    fbCommand.Parameters[0].Value = int.Parse(s[1]);
                    fbCommand.Parameters[1].Value = int.Parse(s[0]);
                    if (fbCommand.ExecuteNonQuery() == 0)
                        LogForm.WriteLine("Пропуск по коду " + s[0]);
                }
                sr.Close();
                LogForm.WriteLine("Загрузка данных об условиях хранения...");
                sr = new StreamReader(Application.StartupPath + "\\storecond.txt", System.Text.Encoding.GetEncoding("windows-1251"));
                while (!sr.EndOfStream)
                {
                    string[] s = sr.ReadLine().Split('\t');
                    // Only the text between the first and second tab is stored. Anything after
                    // another tab is dropped.
                    fbCommand2.Parameters[0].Value = s[1];
                    fbCommand2.Parameters[1].Value = int.Parse(s[0]);
                    if (fbCommand2.ExecuteNonQuery() == 0)
                        LogForm.WriteLine("Пропуск по коду " + s[0]);
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                LogForm.WriteLine("Ошибка обновления: " + ex.Message);
                // Rethrowing aborts revision 9 before its transaction is committed.
                throw ex;
            }
        }

        /// <summary>
        /// Each call opens a new connection and starts a Concurrency/NoWait transaction on it. The
        /// caller must end it with CommitTransaction or RollbackTransaction, which also close the
        /// connection.
        /// </summary>
        public static FbTransaction BeginTransaction()
        {
            var iConn = new FbConnection(ConnectionString);
            iConn.Open();
            return iConn.BeginTransaction(transactionOptions);
        }

        /// <summary>
        /// "with lock" takes a row lock held until the transaction ends. Because of NoWait, a row
        /// held by someone else fails at once and the user picks Retry or Cancel. For example, (t,
        /// "RECIPE", 42) runs select * from RECIPE where id=42 with lock. It returns true even when
        /// no row matches.
        /// </summary>
        internal static bool LockRow(FbTransaction transaction, string tableName, int rowId)
        {
            var fbCommand = transaction.Connection.CreateCommand();
            fbCommand.CommandText = "select * from " + tableName + " where id=" + rowId + " with lock";
            fbCommand.Transaction = transaction;
            FbDataReader reader = null;
            while (true)
            {
                try
                {
                    reader = fbCommand.ExecuteReader();
                    reader.Read();
                }
                catch (Exception)
                {
                    // The reader is null when ExecuteReader itself threw. It is set when Read
                    // failed.
                    if (reader != null)
                        reader.Close();
                    if (MessageBox.Show(DialogOwner.Current, "Запись уже редактируется другим пользователем." + Environment.NewLine + "Повторите попытку позже.", "Редактирование запрещено", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        continue;
                    else
                        return false;
                }
                break;
            }
            reader.Close();
            return true;
        }

        /// <summary>
        /// The name is upper-cased to reach both the DataSet table and its adapter. The fill runs
        /// in a short read transaction whose connection is closed without a commit, since nothing
        /// is written.
        /// </summary>
        internal static void FillTable(string tableNameCS, bool clearBeforeFill)
        {
            string tableName = tableNameCS.ToUpper();
            mainDataSet.Tables[tableName].BeginLoadData();
            // Without clearing, fetched rows merge with rows already in the table.
            if (clearBeforeFill)
                mainDataSet.Tables[tableName].Clear();
            var trans = BeginTransaction();
            try
            {
                tableAdapters[tableName].FillTable(mainDataSet.Tables[tableName], trans);
            }
            finally
            {
                trans.Connection.Close();
            }
            mainDataSet.Tables[tableName].EndLoadData();
        }

        /// <summary>
        /// Очищаем таблицы, выгружаем, проверяем целостность, если целостность нарушается -
        /// очищаем и получаем всё заново, до трёх раз
        /// </summary>
        internal static void ReloadTables(params string[] tablesParentFirst)
        {
            // tablesParentFirst must list parents before children. Tables are cleared children
            // first and filled parents first while constraints are off. Enabling constraints then
            // checks all rows; on a ConstraintException the whole reload repeats, and the third
            // failure is rethrown.
            int tries = 1;
            do
            {
                mainDataSet.EnforceConstraints = false;
                try
                {
                    // Children are cleared before parents, so no parent is removed while child
                    // rows still point at it.
                    for (int i = tablesParentFirst.Length - 1; i >= 0; i--)
                    {
                        mainDataSet.Tables[tablesParentFirst[i].ToUpper()].Clear();
                    }
                    foreach (var t in tablesParentFirst)
                    {
                        FillTable(t, false);
                    }
                }
                finally
                {
                    try
                    {
                        // If validation fails, EnforceConstraints stays false; the check below
                        // relies on that to decide whether to loop again.
                        mainDataSet.EnforceConstraints = true;
                    }
                    catch (ConstraintException)
                    {
                        if (tries >= 3)
                            throw;
                    }
                }

                // True only when validation passed, which ends the loop. For example, two failures
                // followed by a success take three passes.
                if (mainDataSet.EnforceConstraints)
                    break;

                ++tries;

            } while (true);
        }

        /// <summary>
        /// Пытается сохранить таблицу. В случае неудачи предлагается повторить попытку.
        /// </summary>
        internal static bool UpdateTable(string tableNameCS, FbTransaction transaction)
        {
            // With a null transaction each attempt runs in its own transaction and commits at
            // once. With a given transaction nothing is committed here; the caller commits or
            // rolls back.
            string tableName = tableNameCS.ToUpper();
            while (true)
            {
                FbTransaction own = null;
                try
                {
                    if (transaction is null)
                    {
                        own = BeginTransaction();
                        tableAdapters[tableName].UpdateTable(mainDataSet.Tables[tableName], own);
                        CommitTransaction(own);
                    }
                    else
                    {
                        tableAdapters[tableName].UpdateTable(mainDataSet.Tables[tableName], transaction);
                    }
                }
                catch (Exception ex)
                {
                    // A retry starts a new transaction of its own; the failed one is undone and its
                    // connection closed.
                    if (own != null)
                        RollbackTransaction(own);
                    // Cancel returns false and leaves the DataSet changes pending. Retry runs the
                    // same save again.
                    if (MessageBox.Show(DialogOwner.Current, "Не удалось сохранить данные." + Environment.NewLine + "Повторите попытку позже. " + ex.Message, "Неудачная попытка сохранения данных", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        continue;
                    return false;
                }
                break;
            }
            return true;
        }
        /// <summary>
        /// Saves children before parents, so deleted child rows leave the database before the
        /// parents they referenced. Everything is in one transaction: all tables commit, or all
        /// roll back when any save is cancelled.
        /// </summary>
        internal static bool UpdateForDelete()
        {
            // удаление части ссылок от детей к родителям
            var trans = BeginTransaction();
            bool saved = UpdateTable("PlanDetail", trans) && UpdateTable("PlanMenu", trans) &&
            UpdateTable("RecipeDetail", trans) && UpdateTable("Recipe", trans) && UpdateTable("Process", trans) && UpdateTable("Product", trans) &&
            UpdateTable("Folder", trans);
            if (saved)
                CommitTransaction(trans);
            else
                RollbackTransaction(trans);
            return saved;
        }

        //FB http://stackoverflow.com/questions/2345960/thread-safe-custom-id-generation-for-firebirdsql
        internal static int GenerateId(string tableName)
        {
            // Calls the generate_id stored procedure with the lower-cased table name, and reads
            // the new ID from its output parameter. Each call opens and closes its own connection.
            var iConn = new FbConnection(ConnectionString);
            var iCmd = iConn.CreateCommand();
            iCmd.CommandText = "generate_id";
            iCmd.CommandType = CommandType.StoredProcedure;
            iCmd.Parameters.AddWithValue("TABLE_NAME", tableName.ToLower());
            var p = iCmd.Parameters.Add("ID", FbDbType.Integer);
            p.Direction = ParameterDirection.Output;
            iConn.Open();
            iCmd.ExecuteNonQuery();
            iConn.Close();
            return (int)p.Value;
        }

        /// <summary>
        /// Выделяет count новых ID из генератора указанной таблицы и возвращает первый из них.
        /// </summary>
        internal static int GenerateIdRange(string tableName, int count)
        {
            // A count of 1 goes through GenerateId. Zero or a negative count returns 0 and
            // reserves nothing.
            if (count <= 1)
                return count == 1 ? GenerateId(tableName) : 0;

            using (var conn = new FbConnection(ConnectionString))
            using (var cmd = conn.CreateCommand())
            {
                // GEN_ID moves the generator GEN_<TABLE>_ID by count in one statement, the same
                // generator SetGenerator sets, so concurrent callers get ranges that do not
                // overlap.
                cmd.CommandText = $"SELECT GEN_ID(GEN_{tableName.ToUpperInvariant()}_ID, {count}) FROM RDB$DATABASE";
                conn.Open();
                long last = Convert.ToInt64(cmd.ExecuteScalar());
                // GEN_ID returns the last value of the block. For example, with the generator at
                // 100 and count 5 it returns 105, this returns 101, and IDs 101–105 are reserved.
                return (int)(last - count + 1);
            }
        }

        /// <summary>
        /// Генерирует новый UID, если поле не инициализировано.
        /// </summary>
        internal static void EnsureUid(DataRow row)
        {
            // Does nothing for a null row or a table without a UID column. A DBNull or empty Guid
            // gets a new Guid, and an existing one is kept. The row must not be in the Deleted
            // state, because reading it would throw.
            if (row is null || !row.Table.Columns.Contains("UID"))
                return;

            object value = row["UID"];
            if (value == DBNull.Value || (value is Guid g && g == Guid.Empty))
            {
                row["UID"] = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Возвращение строки данных с указанным идентификатором.
        /// </summary>
        public static DataRow GetRowById(string tableName, int Id)
        {
            // DataTable.Select returns current rows only, so deleted rows are skipped. The Tables
            // lookup ignores case here, so "Folder" finds FOLDER. Returns the first match, or null
            // if there is none.
            var rows = MainDataSet.Tables[tableName].Select("Id=" + Id);
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>
        /// Возвращение строки данных с указанным UID.
        /// </summary>
        public static DataRow GetRowByUid(string tableName, Guid uid)
        {
            // An empty Guid never matches and returns null at once. A table without a UID column
            // also returns null.
            if (uid == Guid.Empty)
                return null;

            DataTable table = MainDataSet.Tables[tableName];
            if (table is null || !table.Columns.Contains("UID"))
                return null;

            // Linear scan over all rows. Deleted rows are skipped, because reading their values
            // would throw.
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                object value = row["UID"];
                if (value is Guid rowUid && rowUid == uid)
                    return row;
            }

            return null;
        }

        /// <summary>
        /// Возвращение организации по умолчанию.
        /// </summary>
        public static DataRow GetDefaultOrganization()
        {
            // Sorting IsDefault descending puts a row with IsDefault 1 first. If none is marked
            // default, the first row in sort order is returned instead.
            var dataView = new DataView(mainDataSet.ORGANIZATION, string.Empty, "IsDefault desc", DataViewRowState.CurrentRows);
            if (dataView.Count == 0)
            {
                MessageBox.Show(DialogOwner.Current, "Cоздайте хотя бы одну организацию.");
                return null;
            }
            else
            {
                // The loop returns on its first pass, so it picks only the top row of the sorted
                // view.
                foreach (var row in dataView)
                {
                    return (row as DataRowView).Row;
                }
            }
            return null;
        }

        /// <summary>
        /// GEN_ID with step 0 reads the generator's current value without moving it. For example,
        /// after SetGenerator sets it to 250, this returns 250.
        /// </summary>
        internal static long GetGenValue(string tableName)
        {
            var iConn = new FbConnection(ConnectionString);
            var iCmd = iConn.CreateCommand();
            iCmd.CommandText = "SELECT GEN_ID(GEN_" + tableName.ToUpper() + "_ID, 0) FROM RDB$DATABASE";
            iConn.Open();
            long gen = (long)iCmd.ExecuteScalar();
            iConn.Close();
            return gen;
        }

        /// <summary>
        /// Returns the first recipe marked default for this product and organization, or null if
        /// there is none.
        /// </summary>
        public static DataRow GetDefaultRecipe(int prodId, int orgId)
        {
            var dataView = new DataView(mainDataSet.RECIPE, "ProductId=" + prodId + " and OrganizationId=" + orgId + " and IsDefault=1", string.Empty, DataViewRowState.CurrentRows);
            if (dataView.Count > 0)
                return dataView[0].Row;
            return null;
        }

        public static void CalcBruttoNetto(DataRow row, DataRow procRow, double total)
        {
            // Works back from the output weight through the final and hot-processing loss
            // percentages. For example, total 100 with FinalProc 10 and HotProc 20 gives
            // 100/0.9/0.8 ≈ 138.89. A loss of 100 divides by zero and yields Infinity rather than
            // throwing.
            double net = total / (1 - (double)procRow["FinalProc"] / 100) / (1 - (double)procRow["HotProc"] / 100);
            row["Netto"] = RoundRegress.Round(net, -1);
            // Brutto adds the cold-processing loss on top of the unrounded netto. With ColdProc
            // 25, 138.89/0.75 ≈ 185.19. Both values are rounded by RoundRegress.Round.
            double brut = net / (1 - (double)procRow["ColdProc"] / 100);
            row["Brutto"] = RoundRegress.Round(brut, -1);
        }

        /// <summary>
        /// Copies the calculator's results into a semi-finished product row. The product's folder
        /// must be in the DataSet, because its SaltMax is read.
        /// </summary>
        internal static void SetSemiproductData(DataRow semiRow, Calculator calc)
        {
            DataRow folderRow = GetRowById("Folder", (int)semiRow["FolderId"]);
            semiRow["BuyPrice"] = calc.Cost;
            semiRow["White"] = calc.White100;
            semiRow["Grease"] = calc.Grease100;
            semiRow["Ch"] = calc.Ch100;
            semiRow["Alko"] = calc.Alko100;
            // Dry is raised by the folder's SaltMax percent and rounded to 2 places. For example,
            // DryMax 20 with SaltMax 5 gives 21.
            semiRow["Dry"] = Math.Round(calc.DryMax + calc.DryMax * (double)folderRow["SaltMax"] / 100, 2);
            semiRow["Suger"] = calc.Suger;
            semiRow["Fat"] = calc.FatMax;
        }

        internal static void UpdateSemiproducts(DataRow ingrRow, int depth = 0)
        {
            // Walks every recipe detail that uses this ingredient, then reaches each detail's
            // recipe and that recipe's product through the DataSet relations.
            foreach (DataRow detRow in ingrRow.GetChildRows("FK_PRODUCT_RECIPEDETAIL", DataRowVersion.Current))
            {
                DataRow recipeRow = detRow.GetParentRow("FK_RECIPE_RECIPEDETAIL");
                // Only default recipes define a product's values. IsDefault is stored as Int16,
                // hence the cast to short.
                if ((short)recipeRow["IsDefault"] == 1)
                {
                    DataRow prodOfRecipe = recipeRow.GetParentRow("FK_PRODUCT_RECIPE");
                    // Only products with ProductType 1 and State other than 2 are recomputed from
                    // their recipe.
                    if ((int)prodOfRecipe["ProductType"] == 1 && (int)prodOfRecipe["State"] != 2)
                    {
                        Calculator calc = new Calculator(new DataView(mainDataSet.RECIPEDETAIL, "RecipeId=" + recipeRow["Id"], string.Empty, DataViewRowState.CurrentRows), 0, (double)recipeRow["Parts"]);
                        SetSemiproductData(prodOfRecipe, calc);
                        // depth bounds one recomputation: the semi-finished goods made of this one
                        // are recomputed no more than 10 levels down.
                        if (depth < 10) // не более 10-ти уровней
                            UpdateSemiproducts(prodOfRecipe, depth + 1);
                    }
                }
            }
        }

        #region Блок управления фотографиями
        /// <summary>
        /// Re-encodes the image as JPEG and writes it to the recipe in its own transaction. If no
        /// recipe has this ID, nothing changes and the result is still true. A failure rolls back,
        /// shows a message and returns false.
        /// </summary>
        internal static bool SaveImage(Image image, int recipeId)
        {
            MemoryStream ms = new MemoryStream();
            image.Save(ms, ImageFormat.Jpeg);
            FbTransaction fbTransaction = null;
            try
            {
                fbTransaction = BeginTransaction();
                var cmd = fbTransaction.Connection.CreateCommand();
                cmd.Transaction = fbTransaction;
                cmd.CommandText = "update RECIPE set IMAGE=@IMAGE where ID=@ID";
                cmd.Parameters.AddWithValue("@ID", recipeId);
                cmd.Parameters.Add("@IMAGE", ms.ToArray());
                cmd.ExecuteNonQuery();
                CommitTransaction(fbTransaction);
            }
            catch
            {
                // The transaction is null when BeginTransaction itself failed, so there is nothing
                // to roll back.
                if (fbTransaction?.Connection != null)
                    RollbackTransaction(fbTransaction);
                MessageBox.Show(DialogOwner.Current, "Не удалось загрузить фото." + Environment.NewLine + "Рецептура редактируется другим пользователем или отсутствует связь базой данных.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the recipe's image in its own transaction. It returns false after a message when
        /// the update or the connection fails.
        /// </summary>
        internal static bool DeleteImage(int recipeId)
        {
            FbTransaction fbTransaction = null;
            try
            {
                fbTransaction = BeginTransaction();
                var cmd = fbTransaction.Connection.CreateCommand();
                cmd.Transaction = fbTransaction;
                cmd.CommandText = "update RECIPE set IMAGE=NULL where ID=@ID";
                cmd.Parameters.AddWithValue("@ID", recipeId);
                cmd.ExecuteNonQuery();
                CommitTransaction(fbTransaction);
            }
            catch
            {
                if (fbTransaction?.Connection != null)
                    RollbackTransaction(fbTransaction);
                MessageBox.Show(DialogOwner.Current, "Не удалось удалить фото." + Environment.NewLine + "Рецептура редактируется другим пользователем или отсутствует связь базой данных.");
                return false;
            }
            return true;
        }

        // копировать image из одной рецептуры в другую
        internal static bool CopyImage(int sourceRecipeId, int targetRecipeId)
        {
            // A source with no image commits nothing and returns true, and the target keeps
            // whatever image it had. The read and the write share one transaction.
            FbTransaction fbTransaction = null;
            try
            {
                fbTransaction = BeginTransaction();
                var cmd = fbTransaction.Connection.CreateCommand();
                cmd.Transaction = fbTransaction;
                cmd.CommandText = "select IMAGE from RECIPE where ID=@ID";
                cmd.Parameters.AddWithValue("@ID", sourceRecipeId);
                object image = cmd.ExecuteScalar();
                if (image is null || image is System.DBNull)
                {
                    RollbackTransaction(fbTransaction);
                    return true;
                }
                var updt = fbTransaction.Connection.CreateCommand();
                updt.Transaction = fbTransaction;
                updt.CommandText = "update RECIPE set IMAGE=@IMAGE where ID=@ID";
                updt.Parameters.Add("@IMAGE", FbDbType.Binary).Value = (byte[])image;
                updt.Parameters.AddWithValue("@ID", targetRecipeId);
                updt.ExecuteNonQuery();
                CommitTransaction(fbTransaction);
            }
            catch
            {
                if (fbTransaction?.Connection != null)
                    RollbackTransaction(fbTransaction);
                MessageBox.Show(DialogOwner.Current, "Не удалось скопировать фото рецептуры." + Environment.NewLine + "Рецептура редактируется другим пользователем или отсутствует связь базой данных.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns one more than the NUMBER of the recipe with the highest ID, not the highest
        /// NUMBER. For example, IDs 10 (number 7) and 11 (number 3) give 4. An empty table or any
        /// database error falls back to the local DataSet, and an empty DataSet gives 1.
        /// </summary>
        internal static int GetNextRecipeNumber()
        {
            try
            {
                var fb = new FbConnection(ConnectionString);
                var cmd = fb.CreateCommand();
                cmd.CommandText = "select first 1 coalesce(NUMBER, 0) from RECIPE order by ID desc";
                fb.Open();
                var lastNumber = cmd.ExecuteScalar();
                fb.Close();
                if (lastNumber != null && !(lastNumber is System.DBNull))
                    return Convert.ToInt32(lastNumber) + 1;
            }
            catch { }

            // fallback на локальный кэш
            foreach (DataRowView rowView in new DataView(mainDataSet.RECIPE, string.Empty, "Id desc", DataViewRowState.CurrentRows))
            {
                // The loop returns on the first row in Id-descending order, mirroring the database
                // query on local data.
                object v = rowView.Row["Number"];
                return (v is System.DBNull ? 0 : (int)v) + 1;
            }
            return 1;
        }

        /// <summary>
        /// Reads the whole image column just to test whether it is present. The connection is
        /// closed without a commit, since nothing is written.
        /// </summary>
        internal static bool HasImage(int recipeId)
        {
            var fbTransaction = BeginTransaction();
            var cmd = fbTransaction.Connection.CreateCommand();
            cmd.Transaction = fbTransaction;
            cmd.CommandText = "select IMAGE from RECIPE where ID=@ID";
            cmd.Parameters.AddWithValue("@ID", recipeId);
            object image = cmd.ExecuteScalar();
            fbTransaction.Connection.Close();
            return image is object && !(image is System.DBNull);
        }
        #endregion Блок управления фотографиями

        /// <summary>
        /// Returns the highest ID in REVISION. For example, rows 1 to 9 give 9. An empty table
        /// (NULL fails the cast) or a failing query gives 0, but a failure to open the connection
        /// propagates.
        /// </summary>
        private static int GetDatabaseRevision()
        {
            FbConnection fbConnection = new FbConnection(ConnectionString);
            FbCommand fbCommand = fbConnection.CreateCommand();
            fbConnection.Open();
            fbCommand.CommandText = "select max(ID) from REVISION";
            int rev = 0;
            try
            {
                rev = (int)fbCommand.ExecuteScalar();
            }
            catch
            {
            }
            fbConnection.Close();
            return rev;
        }

        #region Локальные поля

        /// <summary>
        /// Report ID mapped to the print-form revision it must reach. Filled in Initialize and used
        /// there only.
        /// </summary>
        private static Dictionary<int, int> reportRevisions;
        /// <summary>
        /// Built in Initialize and exposed through RoleTable.
        /// </summary>
        private static DataTable roleTable;
        // названия полей соответствуют таблице [Id, Name] по одной строке.
        private static DataTable entityTable;
        /// <summary>
        /// Set only by LoadData from KeyMatch.dat.
        /// </summary>
        private static KeyMatchingTable _keyMatchingTable;
        /// <summary>
        /// Shared by every BeginTransaction call, so all transactions get the same
        /// Concurrency/NoWait behaviour.
        /// </summary>
        private static FbTransactionOptions transactionOptions;
        /// <summary>
        /// Adapters keyed by upper-case table name. Built once per Initialize.
        /// </summary>
        private static Dictionary<string, TableAdapter> tableAdapters;
        /// <summary>
        /// The one DataSet all forms read and edit.
        /// </summary>
        private static FBDataSet mainDataSet;
        // ReSharper disable once InconsistentNaming
        private static Dictionary<string, OleDbDataAdapter> oldTableAdapters;
        /// <summary>
        /// The old data being imported. It is non-null only when the user accepted the legacy
        /// import on first run.
        /// </summary>
        private static MainDataSet oldDataSet;

        #endregion Локальные поля
    }
}
