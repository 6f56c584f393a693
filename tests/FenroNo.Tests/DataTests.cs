/*
 * Checks DataCache against the shared test database: saving and reloading rows, row locks, retries
 * after a lock conflict, cascading deletes, the Calculator's per-portion totals, SetUIDs matching
 * and the relations of the typed MainDataSet. AddSavedRow fills every column with a Sample value
 * and points each unset reference at row 0 or at a parent row it saves first. It then writes the
 * row through UpdateTable and records its key in saved, and Dispose deletes those rows and writes
 * the deletes table by table. Dialogs the code under test opens are answered by a DialogAnswerer,
 * whose handler may roll back a holding transaction before it answers Retry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FenroNo.Models;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace FenroNo.Tests
{
    /// <summary>
    /// All classes in TestDatabase.Collection share one database and xUnit runs them one after
    /// another, so the rows each test leaves must be removed again by Dispose.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class DataTests : IDisposable
    {
        // Columns the adapters' inserts leave to the database defaults.
        private static readonly string[] DatabaseFilled = { "CDATE", "UDATE", "CODE", "VISIBLE", "ORDR" };

        // Rows a test saved (table, ID), removed again after it so tests do not see each other's rows.
        private readonly List<KeyValuePair<string, int>> saved = new List<KeyValuePair<string, int>>();

        /// <summary>
        /// xUnit calls Dispose after each test. Each recorded row is marked deleted in memory, with
        /// ?. skipping a key for which GetRowById gives null. The deletes are then written table by
        /// table, with any dialog answered Cancel. Detail tables come before the tables their rows
        /// point to (PLANDETAIL before PLANMENU, RECIPEDETAIL before RECIPE, PROCESS before PRODUCT
        /// before FOLDER), so a child's delete is sent before its parent's.
        /// </summary>
        public void Dispose()
        {
            foreach (var key in saved)
                DataCache.GetRowById(key.Key, key.Value)?.Delete();
            using (new DialogAnswerer(DialogResult.Cancel))
                foreach (string table in new[] { "RIGHTS", "RESU", "PLANDETAIL", "PLANMENU", "RECIPEDETAIL", "RECIPE",
                    "PROCESS", "PRODUCT", "FOLDER", "ORGANIZATION", "REPORT", "CONCEPT" })
                    DataCache.UpdateTable(table, null);
        }

        /// <summary>
        /// The collection fixture must have created fenrono.fdb, brought it to the required
        /// revision and loaded the blank's root folder with ID 0 and a default organization whose
        /// ISDEFAULT is a short 1.
        /// </summary>
        [Fact]
        public void InitializeCreatesAndLoadsTheBlank()
        {
            Assert.True(File.Exists(Path.Combine(TestDatabase.Folder, "fenrono.fdb")));
            Assert.Equal(DataCache.RequiredRevision, DataCache.CurrentRevision);
            Assert.NotNull(DataCache.GetRowById("FOLDER", 0));
            Assert.Equal((short)1, DataCache.GetDefaultOrganization()["ISDEFAULT"]);
        }

        [Theory]
        [InlineData("FOLDER")]
        [InlineData("PRODUCT")]
        [InlineData("PROCESS")]
        [InlineData("ORGANIZATION")]
        [InlineData("RECIPE")]
        [InlineData("RECIPEDETAIL")]
        [InlineData("PLANMENU")]
        [InlineData("PLANDETAIL")]
        [InlineData("REPORT")]
        [InlineData("CONCEPT")]
        [InlineData("RESU")]
        [InlineData("RIGHTS")]
        public void SavedRowReadsBack(string table)
        {
            DataRow row = AddSavedRow(table);
            // Values are copied out before the reload, so the comparison is with what was written
            // rather than with whatever the row object holds after ReloadTables.
            var expected = new Dictionary<string, object>();
            foreach (DataColumn column in row.Table.Columns)
                expected[column.ColumnName] = row[column];

            DataCache.ReloadTables(table);

            DataRow read = DataCache.GetRowById(table, (int)expected["ID"]);
            Assert.NotNull(read);
            // Columns in DatabaseFilled are skipped because the value read back need not be the
            // Sample written. Static object.Equals compares the boxed values by value, so 7 boxed
            // twice is equal; == on two object operands would compare references and fail for
            // every value type.
            foreach (var pair in expected)
                if (Array.IndexOf(DatabaseFilled, pair.Key) < 0)
                    Assert.True(Equals(pair.Value, read[pair.Key]), pair.Key + ": " + pair.Value + " <> " + read[pair.Key]);
        }

        /// <summary>
        /// With holderLetsGo false the conflict dialog is answered Cancel and LockRow gives false.
        /// With true, the first answer rolls back holder, which frees FOLDER 0, and returns Retry,
        /// so LockRow tries again and gives true. Either way locked must equal holderLetsGo.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LockRowRefusesARowAnotherTransactionHolds(bool holderLetsGo)
        {
            FbTransaction holder = DataCache.BeginTransaction();
            Assert.True(DataCache.LockRow(holder, "FOLDER", 0));
            FbTransaction other = DataCache.BeginTransaction();
            // released makes sure holder is rolled back exactly once: in the handler if it ran,
            // otherwise after the dialog.
            bool released = false;
            bool locked;
            using (var answerer = new DialogAnswerer(form =>
            {
                if (!holderLetsGo)
                    return DialogResult.Cancel;
                if (!released)
                    DataCache.RollbackTransaction(holder);
                released = true;
                return DialogResult.Retry;
            }))
            {
                locked = DataCache.LockRow(other, "FOLDER", 0);
                // Seen[0] is the first dialog LockRow showed, caption then text; it must be the
                // message that the row is being edited by another user.
                Assert.Contains("редактируется другим пользователем", answerer.Seen[0]);
            }
            // Both transactions end here, other always and holder only if the handler has not
            // already rolled it back, so the lock on FOLDER 0 does not outlive the test.
            DataCache.RollbackTransaction(other);
            if (!released)
                DataCache.RollbackTransaction(holder);
            Assert.Equal(holderLetsGo, locked);
        }

        /// <summary>
        /// holder locks the saved folder's row, so the UpdateTable that writes the new NAME meets a
        /// lock conflict. The handler frees the row and answers Retry, and the retried write must
        /// succeed after exactly one dialog.
        /// </summary>
        [Fact]
        public void UpdateTableRetriedAfterALockConflictSavesTheRow()
        {
            DataRow folder = AddSavedRow("FOLDER");
            FbTransaction holder = DataCache.BeginTransaction();
            Assert.True(DataCache.LockRow(holder, "FOLDER", (int)folder["ID"]));
            folder["NAME"] = "Повтор";
            // This local saved hides the field of the same name for the rest of the method.
            bool saved, released = false;
            using (var answerer = new DialogAnswerer(form =>
            {
                if (!released)
                    DataCache.RollbackTransaction(holder);
                released = true;
                return DialogResult.Retry;
            }))
            {
                saved = DataCache.UpdateTable("FOLDER", null);
                Assert.Single(answerer.Seen);
            }
            Assert.True(saved);
            // Count reads through its own connection, so it sees the row as committed in the
            // database rather than as held in the DataSet.
            Assert.Equal(1, Count("FOLDER where NAME='Повтор' and ID=" + folder["ID"]));
        }

        /// <summary>
        /// Only the folder is deleted in memory; the product, process, recipe and recipe line
        /// hanging under it must all be gone from the database after UpdateForDelete.
        /// </summary>
        [Fact]
        public void UpdateForDeleteRemovesAFolderWithItsProductsAndRecipes()
        {
            DataRow folder = AddSavedRow("FOLDER");
            DataRow product = AddSavedRow("PRODUCT", "FOLDERID", folder["ID"]);
            DataRow process = AddSavedRow("PROCESS", "PRODUCTID", product["ID"]);
            DataRow recipe = AddSavedRow("RECIPE", "PRODUCTID", product["ID"]);
            AddSavedRow("RECIPEDETAIL", "RECIPEID", recipe["ID"]);

            // The IDs are read before Delete because ADO.NET throws on reading a column of a row
            // in the Deleted state.
            object folderId = folder["ID"], processId = process["ID"], recipeId = recipe["ID"];

            folder.Delete();
            Assert.True(DataCache.UpdateForDelete());

            Assert.Equal(0, Count("FOLDER where ID=" + folderId));
            Assert.Equal(0, Count("PRODUCT where FOLDERID=" + folderId));
            Assert.Equal(0, Count("PROCESS where ID=" + processId));
            Assert.Equal(0, Count("RECIPE where ID=" + recipeId));
            Assert.Equal(0, Count("RECIPEDETAIL where RECIPEID=" + recipeId));
        }

        /// <summary>
        /// Products and processes get negative IDs and live only in the in-memory tables. The
        /// finally calls Delete on rows still in the Added state, which removes them outright, so
        /// nothing is left for Dispose or the database.
        /// </summary>
        [Fact]
        public void CalculatorGivesPerPortionTotals()
        {
            var flour = AddProduct(-1, "Мука", 1000, 50, 20, 10, 30, 5, 2);
            var water = AddProduct(-2, "Вода", 0, 100, 0, 0, 0, 0, 0);
            var sift = AddProcess(-1, 5, 10);
            var pour = AddProcess(-2, 0, 0);
            try
            {
                // Clone copies RECIPEDETAIL's columns without its rows, so the four lines stay out
                // of MainDataSet.
                DataTable details = DataCache.MainDataSet.RECIPEDETAIL.Clone();
                AddDetail(details, 1, -1, -1, 400, 300, 300, 1, 1);
                AddDetail(details, 2, 0, 0, 0, 0, 0, 0, 0);
                AddDetail(details, 3, -2, -2, 100, 100, 100, 0, 1);
                AddDetail(details, 4, -2, -2, 20, 20, 20, 0, 0);

                var calc = new Calculator(new DataView(details), 0, 2);

                Assert.Equal(10, calc.Cost);
                Assert.Equal(200, calc.ProductTotal);
                Assert.Equal(150, calc.SemiTotal);
                Assert.Equal(25.5, calc.White);
                Assert.Equal(14.25, calc.Grease);
                Assert.Equal(42.75, calc.Ch);
                Assert.Equal(401.25, calc.Cal);
                Assert.Equal(12.75, calc.White100);
                Assert.Equal(3.56, calc.DryMax);
                Assert.Equal("150/50", calc.ComplexTotal);
                // There are three names for four lines: water is named once for each of its two
                // lines, and the line pointing at ID 0 adds no name.
                Assert.Equal("Мука, Вода, Вода", calc.ProductList);
            }
            finally
            {
                foreach (DataRow row in new[] { sift, pour, flour, water })
                    row.Delete();
            }
        }

        /// <summary>
        /// Two in-memory rows with ID -3 get reference entries under other names. The sauce's
        /// reference name has the same words in the other order and must still pass its Guid on.
        /// The folder's reference name is a different word, so the folder must not take its Guid
        /// and the name must be written to unmatched.json instead.
        /// </summary>
        [Fact]
        public void SetUidsKeepsReferenceGuidsOfMatchingNamesOnly()
        {
            DataRow sauce = AddProduct(-3, "соус томатный", 1000, 0, 0, 0, 0, 0, 0);
            DataRow soups = DataCache.MainDataSet.FOLDER.NewRow();
            soups["ID"] = -3;
            soups["NAME"] = "Напитки";
            soups["PARENTID"] = 0;
            DataCache.MainDataSet.FOLDER.Rows.Add(soups);
            string unmatchedFile = Path.Combine(MainForm.Form.AppDataPath, "unmatched.json");
            try
            {
                // The reference holds every current row under its own name, except the two above.
                var table = new KeyMatchingTable();
                // Select() returns current rows only, leaving out any marked deleted; a row with
                // no NAME goes in under an empty name.
                foreach (DataRow row in DataCache.MainDataSet.FOLDER.Select())
                    table.Groups[(int)row["ID"]] = new ItemKeyMatch((int)row["ID"], row["NAME"] as string ?? "");
                foreach (DataRow row in DataCache.MainDataSet.PRODUCT.Select())
                    table.Products[(int)row["ID"]] = new ItemKeyMatch((int)row["ID"], row["NAME"] as string ?? "");
                table.Groups[-3].Name = "Супы";
                table.Products[-3].Name = "томатный соус";
                // The Guids are read before SetUIDs, so the asserts can compare what each row's
                // UID became with what the reference held.
                Guid rootGuid = table.Groups[0].Guid, sauceGuid = table.Products[-3].Guid, soupsGuid = table.Groups[-3].Guid;

                table.SetUIDs();

                Assert.Equal(rootGuid, DataCache.GetRowById("FOLDER", 0)["UID"]);
                Assert.Equal(sauceGuid, sauce["UID"]);
                Assert.NotEqual(soupsGuid, soups["UID"]);
                Assert.Contains("Супы", File.ReadAllText(unmatchedFile));
            }
            finally
            {
                File.Delete(unmatchedFile);
                // RejectChanges undoes every unsaved change in MainDataSet: it removes the two
                // added rows and reverts any UID that SetUIDs wrote to existing rows.
                DataCache.MainDataSet.RejectChanges();
            }
        }

        /// <summary>
        /// For each parent/child pair a fresh typed MainDataSet gets one row in every table.
        /// Deleting the parent must leave DBNull in the child's reference column; the child row
        /// itself must stay readable.
        /// </summary>
        [Theory]
        [InlineData("Organization", "Recipe", "OrganizationId")]
        [InlineData("Organization", "PlanMenu", "OrganizationId")]
        [InlineData("Product", "PlanDetail", "ProductId")]
        [InlineData("Process", "RecipeDetail", "ProcessId")]
        public void LegacyDataSetClearsTheReferencesToADeletedRow(string parent, string child, string column)
        {
            // One row a table, every key 1, so each reference points at a row.
            var set = new MainDataSet();
            // Constraints are off while filling, so rows can go in regardless of table order.
            // Turning them back on checks that each reference of 1 finds its parent, and throws if
            // one does not.
            set.EnforceConstraints = false;
            foreach (DataTable t in set.Tables)
            {
                DataRow row = t.NewRow();
                foreach (DataColumn c in t.Columns)
                    row[c] = c.DataType == typeof(int) ? 1 : Sample(c.DataType);
                t.Rows.Add(row);
            }
            set.EnforceConstraints = true;

            set.Tables[parent].Rows[0].Delete();

            Assert.Equal(DBNull.Value, set.Tables[child].Rows[0][column]);
        }

        /// <summary>
        /// Adds a row with a value in every column and saves it. A reference to another table that
        /// the caller does not set points to the blank's row with ID 0, or to a saved row made the
        /// same way.
        /// </summary>
        private DataRow AddSavedRow(string table, params object[] columnValues)
        {
            DataTable t = DataCache.MainDataSet.Tables[table];
            DataRow row = t.NewRow();
            foreach (DataColumn column in t.Columns)
                row[column] = Sample(column.DataType);
            // GenerateId replaces the 7 that Sample put in ID.
            row["ID"] = DataCache.GenerateId(table);
            var set = new List<string>();
            // columnValues comes in name/value pairs: ("FOLDERID", 12) sets FOLDERID to 12. The
            // names are kept so the reference filling below leaves them alone.
            for (int i = 0; i < columnValues.Length; i += 2)
            {
                row[(string)columnValues[i]] = columnValues[i + 1];
                set.Add((string)columnValues[i]);
            }
            // Only the first child column of each parent relation is filled. Find(0) looks up the
            // parent table's primary key. When ID 0 is missing, a parent row is first built and
            // saved by a recursive call, and its key enters saved before this row's.
            foreach (DataRelation relation in t.ParentRelations)
                if (!set.Contains(relation.ChildColumns[0].ColumnName))
                    row[relation.ChildColumns[0]] = relation.ParentTable.Rows.Find(0) != null
                        ? 0 : AddSavedRow(relation.ParentTable.TableName)["ID"];
            t.Rows.Add(row);
            // Any dialog UpdateTable shows is answered Cancel, and the save must still report
            // success.
            using (new DialogAnswerer(DialogResult.Cancel))
                Assert.True(DataCache.UpdateTable(table, null));
            saved.Add(new KeyValuePair<string, int>(table, (int)row["ID"]));
            return row;
        }

        /// <summary>
        /// Gives one value per column type; any type not listed here, strings included, gets the
        /// text Проба.
        /// </summary>
        private static object Sample(Type type)
        {
            if (type == typeof(int)) return 7;
            if (type == typeof(short)) return (short)1;
            if (type == typeof(double)) return 2.5;
            if (type == typeof(bool)) return true;
            if (type == typeof(DateTime)) return DateTime.Today;
            if (type == typeof(Guid)) return Guid.NewGuid();
            return "Проба";
        }

        /// <summary>
        /// The product is only added to the in-memory PRODUCT table, under FOLDERID 0; FAT and ALKO
        /// are zero for every product made here.
        /// </summary>
        private static DataRow AddProduct(int id, string name, double gramm, double price, double white, double grease, double ch, double dry, double suger)
        {
            DataRow row = DataCache.MainDataSet.PRODUCT.NewRow();
            row["ID"] = id;
            row["NAME"] = name;
            row["FOLDERID"] = 0;
            row["GRAMM"] = gramm;
            row["BUYPRICE"] = price;
            row["WHITE"] = white;
            row["GREASE"] = grease;
            row["CH"] = ch;
            row["DRY"] = dry;
            row["FAT"] = 0.0;
            row["SUGER"] = suger;
            row["ALKO"] = 0.0;
            DataCache.MainDataSet.PRODUCT.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// PROCESS rows made here belong to product 0 and lose nothing in GREASE and CH; finalLoss
        /// and whiteLoss go to FINALPROC and WHITE.
        /// </summary>
        private static DataRow AddProcess(int id, double finalLoss, double whiteLoss)
        {
            DataRow row = DataCache.MainDataSet.PROCESS.NewRow();
            row["ID"] = id;
            row["PRODUCTID"] = 0;
            row["FINALPROC"] = finalLoss;
            row["WHITE"] = whiteLoss;
            row["GREASE"] = 0.0;
            row["CH"] = 0.0;
            DataCache.MainDataSet.PROCESS.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Values go in by column position, so their meaning follows RECIPEDETAIL's column order.
        /// The id appears first and again fifth, 0 is second and the twelfth value is null.
        /// </summary>
        private static void AddDetail(DataTable details, int id, int productId, int processId, double brutto, double netto, double total, short nettoFlag, short totalFlag)
        {
            details.Rows.Add(id, 0, productId, processId, id, brutto, netto, total, nettoFlag, totalFlag, (short)0, null);
        }

        /// <summary>
        /// Opens its own Firebird connection for each call and counts the rows matching fromWhere,
        /// which is the text after "from" in the query, such as "FOLDER where ID=5".
        /// </summary>
        private static int Count(string fromWhere)
        {
            using (var connection = new FbConnection(DataCache.ConnectionString))
            using (var command = new FbCommand("select count(*) from " + fromWhere, connection))
            {
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
