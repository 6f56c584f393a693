/*
 * Checks three areas of recipe work. The first is the text importer, which turns a file into a
 * name, an output, lines with gross, net and output, and technology text. The second is the recipe
 * editor inside NomenControl on a shown form. The third is Calculator and its block formatting,
 * fed hand-built line tables. The database-backed classes share the TestDatabase collection. Tests
 * make uniquely named products so that they don't meet each other's rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using FenroNo;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace FenroNo.Tests
{
    /// <summary>
    /// Pure parsing; these tests touch no database.
    /// </summary>
    public class RecipeTextImportTests
    {
        [Fact]
        public void ParsesNameOutputLinesHeadingsAndTechnology()
        {
            // Traced input: "Овощи" on a line alone becomes a heading. "Огурцы; 60; 50,5; 50"
            // splits on semicolons with comma decimals into 60, 50.5 and 50. The tab-separated
            // "Лук\t10\t\t8" leaves net null. "Соль; много" gets no gross and gives the only
            // warning. The blank line between the two technology paragraphs is kept.
            var recipe = RecipeTextImport.Parse(
                "Название: Салат\r\nВыход: 150,5\r\nСостав:\r\nОвощи\r\nОгурцы; 60; 50,5; 50\r\n" +
                "Лук\t10\t\t8\r\nСоль; много\r\n\r\nТехнология:\r\nНарезать.\r\n\r\nПосолить.\r\n");

            Assert.Equal("Салат", recipe.Name);
            Assert.Equal(150.5, recipe.Output);
            Assert.Equal(new[] { "Овощи", "Огурцы", "Лук", "Соль" }, recipe.Rows.Select(r => r.Name));
            Assert.True(recipe.Rows[0].IsHeader);
            Assert.Equal(new double?[] { 60, 50.5, 50 }, new[] { recipe.Rows[1].Brutto, recipe.Rows[1].Netto, recipe.Rows[1].Output });
            Assert.Equal(new double?[] { 10, null, 8 }, new[] { recipe.Rows[2].Brutto, recipe.Rows[2].Netto, recipe.Rows[2].Output });
            Assert.Null(recipe.Rows[3].Brutto);
            Assert.Single(recipe.Warnings);
            Assert.Equal("Нарезать." + Environment.NewLine + Environment.NewLine + "Посолить.", recipe.Technology);
        }

        /// <summary>
        /// A file with a name and an output but no composition or technology is refused, as are
        /// empty text and text made of binary bytes.
        /// </summary>
        [Theory]
        [InlineData("Название: Салат\nВыход: 100\n")]
        [InlineData("")]
        [InlineData("PK\u0003\u0004\0\0binary")]
        public void RefusesFileWithoutCompositionOrTechnology(string text)
        {
            Assert.Throws<RecipeImportException>(() => RecipeTextImport.Parse(text));
        }

        [Fact]
        public void ReadsWindows1251File()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The bytes are written in code page 1251, so ReadFile must decode them to get the
                // Cyrillic name back.
                File.WriteAllBytes(path, Encoding.GetEncoding(1251).GetBytes("Картофель; 100; 75; 70\r\n"));
                var recipe = RecipeTextImport.ReadFile(path);
                Assert.Equal("Картофель", recipe.Rows[0].Name);
                // The fourth field of the line is the output, 70.
                Assert.Equal(70, recipe.Rows[0].Output);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RefusesMissingFile()
        {
            // A path that does not exist is reported as RecipeImportException.
            Assert.Throws<RecipeImportException>(() => RecipeTextImport.ReadFile(Path.Combine(Path.GetTempPath(), "нет-такого-файла.txt")));
        }
    }

    /// <summary>
    /// Recipes as the program joins them: NomenControl in a window with its RecipeItemView, on the
    /// shared test database. Each test makes its own dish and ingredients.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class RecipeTests : IDisposable
    {
        /// <summary>
        /// A fresh form with its NomenControl is built for each test.
        /// </summary>
        private readonly Form form;
        private NomenControl nomen;
        private readonly int dishId;
        private readonly int potatoId;
        private readonly int carrotId;
        private readonly int semiId;

        public RecipeTests(TestDatabase database)
        {
            // Six hex digits of a new Guid keep product names apart between tests on the shared
            // database.
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            dishId = AddProduct("Рагу " + suffix, 2, 0, 0, 0, 0);
            semiId = AddProduct("Пюре " + suffix, 1, 0, 0, 0, 0);
            // Potato costs 40 per kg with 2 g protein per 100 g. Carrot costs 50 per kg. The dish
            // and the purée have no figures of their own.
            potatoId = AddProduct("Картофель " + suffix, 0, 40, 2, 0.4, 16.3);
            carrotId = AddProduct("Морковь " + suffix, 0, 50, 1.3, 0.1, 6.9);
            // Potato loses 25% cold and 3% hot, and carrot loses 20% cold; the expected gross and
            // net values below follow from these.
            AddProcess(potatoId, "Очистка и варка", 25, 3);
            AddProcess(carrotId, "Очистка", 20, 0);
            form = new Form { Width = 1100, Height = 750 };
            nomen = new NomenControl { Dock = DockStyle.Fill };
            form.Controls.Add(nomen);
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Writes the product to the database at once with 1000 g and the given price, protein, fat
        /// and carbohydrate; every other figure is zero. It returns the new ID.
        /// </summary>
        private static int AddProduct(string name, int productType, double price, double white, double grease, double ch)
        {
            DataRow row = DataCache.MainDataSet.PRODUCT.NewRow();
            row["ID"] = DataCache.GenerateId("Product");
            row["NAME"] = name;
            row["FOLDERID"] = 0;
            row["PRODUCTTYPE"] = productType;
            row["STATE"] = 1;
            row["GRAMM"] = 1000.0;
            row["BUYPRICE"] = price;
            row["WHITE"] = white;
            row["GREASE"] = grease;
            row["CH"] = ch;
            foreach (string column in new[] { "DRY", "FAT", "SUGER", "ALKO", "SALT" })
                row[column] = 0.0;
            DataCache.EnsureUid(row);
            DataCache.MainDataSet.PRODUCT.Rows.Add(row);
            Assert.True(DataCache.UpdateTable("Product", null));
            return (int)row["ID"];
        }

        /// <summary>
        /// A default process with the given cold and hot losses and no final or nutrient losses.
        /// </summary>
        private static void AddProcess(int productId, string name, double cold, double hot)
        {
            DataRow row = DataCache.MainDataSet.PROCESS.NewRow();
            row["ID"] = DataCache.GenerateId("Process");
            row["NAME"] = name;
            row["PRODUCTID"] = productId;
            row["COLDPROC"] = cold;
            row["HOTPROC"] = hot;
            foreach (string column in new[] { "FINALPROC", "WHITE", "GREASE", "CH" })
                row[column] = 0.0;
            row["ISDEFAULT"] = (short)1;
            DataCache.EnsureUid(row);
            DataCache.MainDataSet.PROCESS.Rows.Add(row);
            Assert.True(DataCache.UpdateTable("Process", null));
        }

        /// <summary>
        /// Same as in the product tests: a committed read of one value, or null when no row
        /// matches.
        /// </summary>
        private static object DbValue(string sql, int id)
        {
            FbTransaction tran = DataCache.BeginTransaction();
            FbCommand cmd = tran.Connection.CreateCommand();
            cmd.Transaction = tran;
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@ID", id);
            object value = cmd.ExecuteScalar();
            DataCache.CommitTransaction(tran);
            return value;
        }

        private T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Looked up again on each use, from the recipeItemView field of NomenControl.
        /// </summary>
        private RecipeItemView View
        {
            get { return Field<RecipeItemView>(nomen, "recipeItemView"); }
        }

        private DataRow Recipe
        {
            // The recipe row behind the view's current position.
            get { return ((DataRowView)View.BindingSource.Current).Row; }
        }

        private DataGridView Grid
        {
            // Single throws if the view holds no grid or more than one.
            get { return DialogAnswerer.AllControls(View).OfType<DataGridView>().Single(); }
        }

        /// <summary>Selects the dish (or another product) and presses the toolbar's new-recipe button.</summary>
        private int NewRecipe(int productId = 0)
        {
            // EnsureProductNode gives the tree node of the product; selecting it makes the
            // toolbar's new-recipe button act on that product.
            nomen.TreeView.SelectedNode = nomen.TreeView.EnsureProductNode(productId != 0 ? productId : dishId);
            Field<ToolStripButton>(nomen, "addRecipeButton").PerformClick();
            Application.DoEvents();
            Assert.True(View.IsNew);
            // The recipe ID is there before saving, so later database checks can use it.
            return (int)Recipe["ID"];
        }

        /// <summary>
        /// Any dialog that the save raises is answered Cancel. The Modified check fails the test at
        /// once if the save did not go through.
        /// </summary>
        private void Save()
        {
            using (new DialogAnswerer(DialogResult.Cancel))
                ((Button)View.Controls.Find("saveButton", true)[0]).PerformClick();
            Assert.False(View.Modified);
        }

        /// <summary>
        /// A heading and two lines of typed output give the totals, store three detail rows and
        /// read back the same after the cache is reloaded.
        /// </summary>
        [Fact]
        public void Create_TwoLinesAndAHeading_ShowsTotalsSavesAndReopens()
        {
            int recipeId = NewRecipe();
            Assert.Equal(1, (int)Recipe["ORGANIZATIONID"]);
            View.AddHeaderLine("Овощи");
            View.AddProductLine(potatoId);
            View.AddProductLine(carrotId);
            // An output typed into a line gives its net and gross through the process.
            Grid.Rows[1].Cells[4].Value = 150.0;
            Grid.Rows[2].Cells[4].Value = 50.0;
            // Grid columns 2, 3 and 4 hold gross, net and output. For the potato's 150 g output
            // the expected net is 155 and the gross 206, which fits 150 × 1.03 = 154.5 net and
            // 154.5 / 0.75 = 206.
            Assert.Equal(new[] { 206.0, 155.0 }, new[] { (double)Grid.Rows[1].Cells[2].Value, (double)Grid.Rows[1].Cells[3].Value });
            // Output 150 + 50 = 200. Cost 11.34 = 206 g × 40 per kg (8.24) plus the carrot's 62 g
            // gross × 50 per kg (3.10).
            Assert.StartsWith("Выход порции: 200 г (200)     Себестоимость порции: 11.34", View.TotalsText);
            Save();

            Assert.Equal(200.0, DbValue("select TOTAL from RECIPE where ID=@ID", recipeId));
            // PRODUCTTOTAL is stored as text, so the database gives back the string "200".
            Assert.Equal("200", DbValue("select PRODUCTTOTAL from RECIPE where ID=@ID", recipeId));
            // The count comes back as a long, and the heading line is stored as a detail row too,
            // which makes three.
            Assert.Equal(3L, DbValue("select count(*) from RECIPEDETAIL where RECIPEID=@ID", recipeId));
            Assert.StartsWith("№ " + Recipe["NUMBER"] + " от ", nomen.TreeView.SelectedNode.Text);

            // Rereads both tables from the database. Selecting the root and then the recipe node
            // makes the view load the reloaded rows and not the ones it just saved.
            DataCache.ReloadTables("Recipe", "RecipeDetail");
            nomen.TreeView.SelectedNode = nomen.TreeView.Nodes[0];
            nomen.TreeView.SelectedNode = nomen.TreeView.EnsureProductNode(dishId).Nodes.Cast<TreeNode>().Single(n => (int)n.Tag == recipeId);
            Assert.Equal(3, Grid.Rows.Count);
            Assert.StartsWith("Выход порции: 200 г (200)", View.TotalsText);
        }

        /// <summary>
        /// The first recipe of a product starts as default and the next one does not. Saving the
        /// second as default clears the flag on the first in the database.
        /// </summary>
        [Fact]
        public void Default_SavingAnotherRecipeAsDefaultDemotesTheFirst()
        {
            int firstId = NewRecipe();
            Assert.Equal((short)1, Recipe["ISDEFAULT"]);
            Save();
            int secondId = NewRecipe();
            Assert.Equal((short)0, Recipe["ISDEFAULT"]);
            Save();

            // The only check box in the view is the default flag.
            DialogAnswerer.AllControls(View).OfType<CheckBox>().Single().Checked = true;
            Assert.True(View.Modified);
            Save();
            Assert.Equal((short)0, DbValue("select ISDEFAULT from RECIPE where ID=@ID", firstId));
            Assert.Equal((short)1, DbValue("select ISDEFAULT from RECIPE where ID=@ID", secondId));
        }

        /// <summary>
        /// An organization picked in the list is stored on the recipe and shown at the end of its
        /// tree node text.
        /// </summary>
        [Fact]
        public void Organization_IsPickedInTheOrganizationList()
        {
            DataRow org = DataCache.MainDataSet.ORGANIZATION.NewRow();
            org["ID"] = DataCache.GenerateId("Organization");
            // The name carries the dish ID, so typing it into the picker matches this organization
            // and no other.
            org["NAME"] = "Кафе " + dishId;
            org["ISDEFAULT"] = (short)0;
            org["BANKCARD"] = (short)0;
            DataCache.EnsureUid(org);
            DataCache.MainDataSet.ORGANIZATION.Rows.Add(org);
            Assert.True(DataCache.UpdateTable("Organization", null));
            int recipeId = NewRecipe();
            Save();

            using (new DialogAnswerer(dialog =>
            {
                // The picker's first text box takes the name before OK is returned.
                DialogAnswerer.AllControls(dialog).OfType<TextBox>().First().Text = "Кафе " + dishId;
                return DialogResult.OK;
            }))
            {
                View.SelectOrganization();
            }
            Save();
            Assert.Equal(org["ID"], DbValue("select ORGANIZATIONID from RECIPE where ID=@ID", recipeId));
            Assert.EndsWith("Кафе " + dishId, nomen.TreeView.SelectedNode.Text);
        }

        /// <summary>
        /// A photo loaded from a file is stored for the recipe, and deleting it after a Yes answer
        /// removes it from the cache and the view.
        /// </summary>
        [Fact]
        public void Photo_IsLoadedFromAFileAndRemoved()
        {
            int recipeId = NewRecipe();
            Save();
            // The recipe ID keeps the temporary file name apart between tests.
            string path = Path.Combine(Path.GetTempPath(), "recipe-photo-" + recipeId + ".png");
            using (Bitmap bitmap = new Bitmap(40, 30))
                bitmap.Save(path);
            try
            {
                View.LoadPhoto(path);
                Assert.True(DataCache.HasImage(recipeId));
                Assert.NotNull(View.Photo);
                using (new DialogAnswerer(DialogResult.Yes))
                    View.DeletePhoto();
                Assert.False(DataCache.HasImage(recipeId));
                Assert.Null(View.Photo);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Import_MatchesALineAndTakesTheOtherChosenByHand()
        {
            // The potato's name is read from the cache so the file line matches it exactly, suffix
            // included.
            DataRow potato = DataCache.GetRowById("PRODUCT", potatoId);
            string path = Path.Combine(Path.GetTempPath(), "recipe-import-" + potatoId + ".txt");
            // The file has a title, a heading, the potato with gross, net and output, and a carrot
            // line under another name with only an output. The carrot line is not matched by name
            // and has to be chosen by hand.
            File.WriteAllText(path, "Название: Рагу\nОвощи\n" + potato["NAME"] + "; 200; 150; 150\nМорковка молодая; ; ; 50\nТехнология:\nТушить.\n");
            int recipeId = NewRecipe();
            // Set once the import dialog has been handled, so a second showing of it does not
            // queue the steps again.
            bool chosen = false;
            try
            {
                using (new DialogAnswerer(dialog =>
                {
                    // The product picker opened by the hand choice gets the carrot node and OK.
                    if (dialog is SelectItemForm select)
                    {
                        select.TreeView.SelectedNode = select.TreeView.EnsureProductNode(carrotId);
                        return DialogResult.OK;
                    }
                    if (dialog is RecipeImportForm && !chosen)
                    {
                        // The carrot line (row 2) is chosen by hand, as a double click does, then
                        // the dialog's Загрузить button; queued, so the picker is answered in turn.
                        chosen = true;
                        dialog.BeginInvoke((Action)delegate
                        {
                            dialog.GetType().GetMethod("ChooseProduct", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { 2 });
                            DialogAnswerer.AllControls(dialog).OfType<Button>().Single(b => b.Text == "Загрузить").PerformClick();
                        });
                    }
                    // The import form is answered None and every other dialog Yes.
                    return dialog is RecipeImportForm ? DialogResult.None : DialogResult.Yes;
                }))
                {
                    View.ImportFile(path);
                }
            }
            finally
            {
                File.Delete(path);
            }
            // Row 0 is the heading with PRODUCTID 0, followed by the matched potato and the
            // hand-picked carrot.
            Assert.Equal(new[] { 0, potatoId, carrotId }, Grid.Rows.Cast<DataGridViewRow>().Select(r => (int)((DataRowView)r.DataBoundItem)["PRODUCTID"]));
            // The carrot came with an output only: its net and gross follow from its process.
            Assert.Equal(new[] { 62.0, 50.0 }, new[] { (double)Grid.Rows[2].Cells[2].Value, (double)Grid.Rows[2].Cells[3].Value });
            // The technology section of the file becomes the recipe's TECH.
            Assert.Equal("Тушить.", Recipe["TECH"]);
            Save();
            // Heading, potato and carrot are all saved as detail rows.
            Assert.Equal(3L, DbValue("select count(*) from RECIPEDETAIL where RECIPEID=@ID", recipeId));
        }

        /// <summary>
        /// Two imports in a row, each saved. The technology of the second replaces the first both
        /// in the text box and in the database.
        /// </summary>
        [Fact]
        public void Import_TechnologyOfASecondImportIsShownAndSaved()
        {
            int recipeId = NewRecipe();
            string path = Path.Combine(Path.GetTempPath(), "recipe-tech-" + recipeId + ".txt");
            foreach (string tech in new[] { "Варить.", "Тушить." })
            {
                File.WriteAllText(path, "Технология:\n" + tech + "\n");
                // Reset for each import so that the Загрузить button is queued once per dialog.
                bool clicked = false;
                using (new DialogAnswerer(dialog =>
                {
                    if (!clicked)
                    {
                        clicked = true;
                        dialog.BeginInvoke((Action)delegate { DialogAnswerer.AllControls(dialog).OfType<Button>().Single(b => b.Text == "Загрузить").PerformClick(); });
                    }
                    return DialogResult.None;
                }))
                    View.ImportFile(path);
                Save();
            }
            File.Delete(path);
            Assert.Equal("Тушить.", Field<TextBox>(View, "techTextBox").Text);
            Assert.Equal("Тушить.", DbValue("select TECH from RECIPE where ID=@ID", recipeId));
        }

        /// <summary>
        /// Changing the portion count from 1 to 2 halves the shown output per portion: 100 g of
        /// output gives 50 g at once.
        /// </summary>
        [Fact]
        public void Portions_ChangeTheTotalsAtOnce()
        {
            NewRecipe();
            View.AddProductLine(potatoId);
            Grid.Rows[0].Cells[4].Value = 100.0;
            TextBox parts = Field<TextBox>(View, "partsTextBox");
            parts.Focus();
            parts.Text = "2";
            // Leaving the box validates it, as Tab does.
            Grid.Focus();
            Assert.StartsWith("Выход порции: 50 г (50)", View.TotalsText);
        }

        [Fact]
        public void SemiFinishedGood_TakesCostAndNutritionFromItsDefaultRecipe()
        {
            NewRecipe(semiId);
            View.AddProductLine(potatoId);
            Grid.Rows[0].Cells[4].Value = 100.0;
            // Saving a semi-finished good's default recipe writes cost and nutrition back to the
            // product.
            Save();
            // Net 103 g of potato (2 g protein per 100 g) for 100 g of output; gross 137 g at 40 a kg.
            Assert.Equal(2.06, DbValue("select WHITE from PRODUCT where ID=@ID", semiId));
            Assert.Equal(5.48, DbValue("select BUYPRICE from PRODUCT where ID=@ID", semiId));
        }

        /// <summary>
        /// A recipe with no lines saves with zero output and zero cost; PRODUCTTOTAL is stored as
        /// the text "0".
        /// </summary>
        [Fact]
        public void EmptyComposition_SavesWithZeroTotals()
        {
            int recipeId = NewRecipe();
            Save();
            Assert.StartsWith("Выход порции: 0 г (0)     Себестоимость порции: 0.00", View.TotalsText);
            Assert.Equal(0.0, DbValue("select TOTAL from RECIPE where ID=@ID", recipeId));
            Assert.Equal("0", DbValue("select PRODUCTTOTAL from RECIPE where ID=@ID", recipeId));
        }
    }

    /// <summary>
    /// Calculator's rules over recipe lines; the product and process rows live only in the cache.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class CalculatorTests : IDisposable
    {
        /// <summary>
        /// The product and process rows are added only to the cache tables and are never written to
        /// the database.
        /// </summary>
        private readonly DataRow product;
        private readonly DataRow process;
        /// <summary>
        /// Stands in for the recipe's detail table, with the columns Calculator reads from each
        /// line.
        /// </summary>
        private readonly DataTable lines = new DataTable();

        public CalculatorTests(TestDatabase database)
        {
            product = DataCache.MainDataSet.PRODUCT.NewRow();
            product["ID"] = DataCache.GenerateId("Product");
            product["NAME"] = "Расчётный продукт";
            // 1000 g at a price of 50, with 20 g protein, 10 g fat and 5 g carbohydrate per 100 g.
            foreach (var value in new[] { ("GRAMM", 1000.0), ("BUYPRICE", 50.0), ("WHITE", 20.0), ("GREASE", 10.0), ("CH", 5.0), ("DRY", 0.0), ("FAT", 0.0), ("SUGER", 0.0), ("ALKO", 0.0) })
                product[value.Item1] = value.Item2;
            DataCache.MainDataSet.PRODUCT.Rows.Add(product);
            process = DataCache.MainDataSet.PROCESS.NewRow();
            process["ID"] = DataCache.GenerateId("Process");
            process["PRODUCTID"] = product["ID"];
            // The process takes 10% of the protein, and 5% is lost at the end.
            foreach (var value in new[] { ("WHITE", 10.0), ("GREASE", 0.0), ("CH", 0.0), ("FINALPROC", 5.0) })
                process[value.Item1] = value.Item2;
            DataCache.MainDataSet.PROCESS.Rows.Add(process);
            lines.Columns.Add("ProductId", typeof(int));
            lines.Columns.Add("ProcessId", typeof(int));
            lines.Columns.Add("Brutto", typeof(double));
            lines.Columns.Add("Netto", typeof(double));
            lines.Columns.Add("Total", typeof(double));
            lines.Columns.Add("NettoFlag", typeof(short));
            lines.Columns.Add("TotalFlag", typeof(short));
        }

        public void Dispose()
        {
            // Both rows are still in the Added state, so Delete removes them from the cache tables
            // outright.
            process.Delete();
            product.Delete();
        }

        private void Line(double brutto, double netto, double total, short totalFlag = 1)
        {
            // Each line refers to the seeded product and process with NettoFlag set. totalFlag 0
            // puts the line outside the yield.
            lines.Rows.Add(product["ID"], process["ID"], brutto, netto, total, (short)1, totalFlag);
        }

        private void Heading()
        {
            // A heading has no product or process and both flags clear.
            lines.Rows.Add(0, 0, 0.0, 0.0, 0.0, (short)0, (short)0);
        }

        /// <summary>
        /// Worked figures for one line of 200 g gross and 150 g output. Cost is 200 × 50 / 1000 =
        /// 10. Protein is 150 × 20 / 100 = 30, less 10% and 5%, which gives 25.5. Fat is 15 less
        /// 5%, which gives 14.25. With carbohydrate 7.125, energy is 25.5 × 4 + 14.25 × 9 + 7.125 ×
        /// 4 = 258.75, and that times 4.184 rounds to 1083. Protein per 100 g of output is 25.5 /
        /// 150 × 100 = 17.
        /// </summary>
        [Fact]
        public void NutrientsLoseTheProcessShareAndTheFinalLoss()
        {
            Line(200, 150, 150);
            Calculator calc = new Calculator(new DataView(lines), 0, 1);
            Assert.Equal(10, calc.Cost);
            Assert.Equal(25.5, calc.White);
            Assert.Equal(14.25, calc.Grease);
            Assert.Equal(258.75, calc.Cal);
            Assert.Equal(1083, calc.CalJ);
            Assert.Equal(17, calc.White100);
            Assert.Equal(34, calc.WhitePSN);
            Assert.Equal(150, calc.ProductTotal);
            Assert.Equal(150, calc.SemiTotal);
        }

        [Fact]
        public void PortionsDivideEveryLine()
        {
            Line(200, 150, 150);
            // The last argument is the portion count: with 2, cost, protein and output per portion
            // are all halved.
            Calculator calc = new Calculator(new DataView(lines), 0, 2);
            Assert.Equal(5, calc.Cost);
            Assert.Equal(12.75, calc.White);
            Assert.Equal(75, calc.ProductTotal);
        }

        [Fact]
        public void ALineOutsideTheYieldCostsButAddsNoNutrients()
        {
            // A line outside the yield still counts at its gross cost of 10 but adds no protein
            // and no output, so the joined total is "0".
            Line(200, 150, 150, 0);
            Calculator calc = new Calculator(new DataView(lines), 0, 1);
            Assert.Equal(10, calc.Cost);
            Assert.Equal(0, calc.White);
            Assert.Equal(0, calc.ProductTotal);
            Assert.Equal(0, calc.White100);
            Assert.Equal("0", calc.ComplexTotal);
        }

        [Fact]
        public void HeadingsSplitTheYieldIntoBlocks()
        {
            // Each heading starts a new output block, so the outputs 120 and 80 are joined as
            // "120/80" and add up to 200. Headings give no name to the product list.
            Heading();
            Line(200, 150, 120);
            Heading();
            Line(100, 80, 80);
            Calculator calc = new Calculator(new DataView(lines), 0, 1);
            Assert.Equal("120/80", calc.ComplexTotal);
            Assert.Equal(200, calc.ProductTotal);
            Assert.Equal("Расчётный продукт, Расчётный продукт", calc.ProductList);
        }

        [Fact]
        public void NoLinesGiveZeros()
        {
            // An empty line table gives zero cost, zero energy and the total "0".
            Calculator calc = new Calculator(new DataView(lines), 0, 1);
            Assert.Equal(0, calc.Cost);
            Assert.Equal(0, calc.Cal);
            Assert.Equal("0", calc.ComplexTotal);
        }
    }

    public class CalculatorFormatTests
    {
        [Theory]
        [InlineData(new double[] { 120, 0, 81 }, "120/81")]
        [InlineData(new double[] { 0, 0 }, "0")]
        [InlineData(new double[] { 150 }, "150")]
        public void JoinsNonZeroBlocks(double[] blocks, string expected)
        {
            // Zero blocks are left out of the joined text, and if every block is zero the result
            // is "0".
            Assert.Equal(expected, Calculator.FormatComplexTotal(blocks));
        }
    }
}
