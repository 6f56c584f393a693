/*
 * Builds a small catalogue in the test database and checks reports against it: an organisation, a
 * folder tree, ingredients, a semi-finished sauce and a dish with default recipes. Tests open
 * reports and drive their tool strips and dialogs through DialogAnswerer callbacks. They then
 * check the rendered text, saved files and values read back from the database. The Catalogue
 * fixture is created once and exposed to static helpers through the static cat field. Tests that
 * alter catalogue rows restore them, in finally blocks or before their asserts, so later tests see
 * the original data.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using PerpetuumSoft.Reporting.Designer;
using Xunit;

namespace FenroNo.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel, so these tests share the database
    /// with the collection's other tests one at a time.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class ReportTests : IClassFixture<ReportTests.Catalogue>
    {
        private const string OrgName = "Столовая печатных форм";
        /// <summary>
        /// Static so that the static helpers, such as the dialog callback Choose(Form), can reach
        /// the fixture; xUnit builds a new test instance per test, and each one stores the same
        /// fixture here.
        /// </summary>
        private static Catalogue cat;

        public ReportTests(Catalogue catalogue)
        {
            cat = catalogue;
        }

        [Theory]
        [InlineData(30, "Руководитель: И.П. Сидоров|№: 7|Наименование блюда: Картофельная запеканка|Цена: 150", "Соус")]
        [InlineData(32, "Ингредиент: Картофель|Ингредиент: Масло сливочное|Ингредиент: Соус бешамель|Блюд с ингредиентом: 1", "Мука")]
        [InlineData(34, "Состав: Картофель, Молоко 3,2%, Масло сливочное, Яйцо куриное, Мука пшеничная|Белки, г: 2.8|Ккал: 123.1|кДж: 515.4|Масса нетто, г: 290|Яйца и продукты их переработки)", "Наименование: Соус")]
        public void ReportShowsTheRowsOfTheChosenGroupStateAndOrganization(int reportId, string expected, string absent)
        {
            // Open generates the report with the parameter kinds stored in its REPORT row and
            // fails if any dialog appears while generating.
            ReportControl control = Open(reportId);
            ReportToolStrip strip = control.Controls.OfType<ReportToolStrip>().Single();
            // While the answerer is active, each dialog opened by a click is passed to Choose,
            // which picks the catalogue's dish group or organisation.
            using (new DialogAnswerer(Choose))
            {
                After(strip, "Группа:").PerformClick();
                After(strip, "Организация:").PerformClick();
            }
            // The state selector exists only for reports with a state parameter; when present, its
            // third entry (index 2) is clicked.
            ToolStripItem state = After(strip, "Состояние:");
            if (state != null)
                ((ToolStripDropDownButton)state).DropDownItems[2].PerformClick();

            // The expected string holds several fragments separated by '|', and each must appear
            // in the rendered text.
            string text = control.ReportViewer.Document.ToText();
            foreach (string line in expected.Split('|'))
                Assert.Contains(line, text);
            Assert.DoesNotContain(absent, text);
            // The group button shows the chosen folder's name, which is the name given to
            // cat.Dishes.
            Assert.Equal("Вторые блюда", After(strip, "Группа:").Text);
        }

        [Theory]
        [InlineData(30, "Наименование блюда: Картофельная запеканка", "Соус")]
        [InlineData(32, "Ингредиент: Картофель", "Мука")]
        [InlineData(34, "Состав: Картофель", "Наименование: Соус")]
        public void ReportTakesTheDishesOfGroupsNestedThreeLevelsBelowTheChosenOne(int reportId, string expected, string absent)
        {
            // Moves the dish into Nested, three levels below Dishes (Dishes, then Запеканки, then
            // Запечённые, then Из картофеля), and saves it, so the report finds the dish only by
            // descending the folder tree.
            cat.Dish["FOLDERID"] = cat.Nested["ID"];
            Assert.True(DataCache.UpdateTable("PRODUCT", null));
            try
            {
                // Reuses the first theory with the same expectations, since the dish should appear
                // exactly as it did when it sat directly in Dishes.
                ReportShowsTheRowsOfTheChosenGroupStateAndOrganization(reportId, expected, absent);
            }
            finally
            {
                // Puts the dish back in Dishes even on failure, so later tests see it in its
                // original group.
                cat.Dish["FOLDERID"] = cat.Dishes["ID"];
                Assert.True(DataCache.UpdateTable("PRODUCT", null));
            }
        }

        [Fact]
        public void SaveAndExportWriteThePreparedReport()
        {
            ReportControl control = Open(32);
            // Only the organisation is chosen here; the saved text is expected to name that
            // organisation.
            Choose(control, "Организация:");
            string folder = Path.Combine(TestDatabase.Folder, "saved");
            Directory.CreateDirectory(folder);
            // Mono's file dialog: the proposed name goes into the chosen folder, then Save.
            using (new DialogAnswerer(form =>
            {
                // The proposed file name starts with the report's title, which picks out the name
                // box among the dialog's combo boxes.
                ComboBox name = DialogAnswerer.AllControls(form).OfType<ComboBox>().First(c => c.Text.StartsWith("Перечень"));
                name.Text = Path.Combine(folder, name.Text);
                DialogAnswerer.AllControls(form).OfType<System.Windows.Forms.Button>().First(b => b.Text == "Save").PerformClick();
                return DialogResult.OK;
            }))
            {
                Button(control.ReportViewer, "Сохранить").PerformClick();
                Button(control.ReportViewer, "Экспорт").PerformClick();
            }
            string text = File.ReadAllText(Path.Combine(folder, "Перечень ингредиентов.txt"));
            string csv = File.ReadAllText(Path.Combine(folder, "Перечень ингредиентов.csv"));
            Assert.Contains("Организация: " + OrgName, text);
            Assert.Contains("Ингредиент: Соус бешамель", text);
            // Semicolon-separated export; in the next check the sauce row carries the catalogue
            // values GRAMM 500 and BUYPRICE 90, and 1 because only the dish recipe uses it.
            Assert.StartsWith("Ингредиент;Ед. изм.;Масса единицы, г;Цена закупки;Блюд с ингредиентом", csv);
            Assert.Contains("Соус бешамель;кг;500;90;1", csv);
        }

        [Fact]
        public void ReportPropertiesChangeTheNameAndParameterKinds()
        {
            // The new report reuses the source of report 32, with a recipe-folder parameter first
            // and an organisation second.
            DataRow report = AddReport("Перечень для кухни");
            ReportListControl list = new ReportListControl();
            Select(list, "Перечень для кухни");
            using (new DialogAnswerer(form =>
            {
                var controls = DialogAnswerer.AllControls(form).ToList();
                controls.OfType<TextBox>().Single().Text = "Перечень для склада";
                // Параметр 2 (организация) becomes Параметр 3, Параметр 2 a state.
                ComboBox[] kinds = controls.OfType<ComboBox>().OrderBy(c => c.Top).ToArray();
                kinds[1].SelectedIndex = (int)ParamType.State;
                kinds[2].SelectedIndex = (int)ParamType.Org;
                // Validation runs before OK so that the edited values are pushed from the
                // controls.
                form.ValidateChildren();
                controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "ОК").PerformClick();
                return DialogResult.OK;
            }))
                Button(list, "Свойства").PerformClick();

            // Read from the database rather than the cache: the name must be the new one, PARAM1
            // must keep its kind, and PARAM2 and PARAM3 must hold the kinds set above, as stored
            // numbers.
            Assert.Equal("Перечень для склада;2;9;8", Stored(report, "NAME || ';' || PARAM1 || ';' || PARAM2 || ';' || PARAM3"));
            Assert.Contains(DialogAnswerer.AllControls(list).OfType<ListView>().Single().Items.Cast<ListViewItem>(), i => i.Text == "Перечень для склада");
            ReportToolStrip strip = DialogAnswerer.AllControls(list).OfType<ReportToolStrip>().Single();
            // After the change the report has a state parameter, so the rebuilt tool strip must
            // offer a state selector.
            Assert.NotNull(After(strip, "Состояние:"));
        }

        [Fact]
        public void CancelInReportPropertiesLeavesTheName()
        {
            DataRow report = AddReport("Перечень для зала");
            ReportListControl list = new ReportListControl();
            Select(list, "Перечень для зала");
            using (new DialogAnswerer(form =>
            {
                DialogAnswerer.AllControls(form).OfType<TextBox>().Single().Text = "Перечень для бара";
                form.ValidateChildren();
                DialogAnswerer.AllControls(form).OfType<System.Windows.Forms.Button>().First(b => b.Text == "Отмена").PerformClick();
                return DialogResult.Cancel;
            }))
                Button(list, "Свойства").PerformClick();

            // Saving the cached table first means that any change the cancelled dialog left in the
            // cached row would reach the database and fail the next check.
            Assert.True(DataCache.UpdateTable("REPORT", null));
            Assert.Equal("Перечень для зала", Stored(report, "NAME"));
        }

        [Fact]
        public void TemplateEditedInTheDesignerIsUsedOnceTicked()
        {
            DataRow report = AddReport("Перечень со своим заголовком");
            ReportListControl list = new ReportListControl();
            Select(list, "Перечень со своим заголовком");
            ReportControl control = DialogAnswerer.AllControls(list).OfType<ReportControl>().Single();

            // Opens the designer for this report's template; the designer is then found among the
            // open forms.
            Button(control, "Шаблон").PerformClick();
            DesignerForm designer = Application.OpenForms.OfType<DesignerForm>().Single();
            TextBox template = DialogAnswerer.AllControls(designer).OfType<TextBox>().Single();
            template.Text = template.Text.Replace("title: Перечень ингредиентов", "title: Ингредиенты кухни");
            Button(designer, "Сохранить шаблон").PerformClick();
            designer.Close();
            // Saving the template writes it to MSOURCE, but the report keeps showing the old title
            // until the modified template is ticked for use.
            Assert.Contains("title: Ингредиенты кухни", Stored(report, "MSOURCE"));
            Assert.StartsWith("Перечень ингредиентов", control.ReportViewer.Document.ToText());

            using (new DialogAnswerer(form =>
            {
                // The properties dialog has a single check box, the one that switches the report
                // to its modified template.
                DialogAnswerer.AllControls(form).OfType<CheckBox>().Single().Checked = true;
                form.ValidateChildren();
                DialogAnswerer.AllControls(form).OfType<System.Windows.Forms.Button>().First(b => b.Text == "ОК").PerformClick();
                return DialogResult.OK;
            }))
                Button(list, "Свойства").PerformClick();

            // Fetched again after the dialog, so the checks read the control that the list shows
            // now.
            control = DialogAnswerer.AllControls(list).OfType<ReportControl>().Single();
            Assert.StartsWith("Ингредиенты кухни", control.ReportViewer.Document.ToText());
            Assert.Equal("1", Stored(report, "USEMODIFIED"));
        }

        [Theory]
        [InlineData(ReportControl.NomenclatureReportId, true)]
        [InlineData(34, false)]
        public void OnlyTheNomenclatureReportLocksSaveAndExportWhileUnregistered(int reportId, bool locked)
        {
            // Only constructed with zero parameters and not generated; the save lock depends on
            // the report ID alone.
            var control = new ReportControl(reportId, 0, 0, 0, 0, 0);
            Assert.Equal(locked, control.SaveLocked);
            Assert.Equal(!locked, Button(control.ReportViewer, "Сохранить").Available);
            Assert.Equal(!locked, Button(control.ReportViewer, "Экспорт").Available);
        }

        [Theory]
        [InlineData(69, true)]
        [InlineData(10, false)]
        public void LabelFallsBackToTheDirectCompositionWhenTheLongOneDoesNotFit(double textHeight, bool expanded)
        {
            // Report 34 is prepared with the dish group, no second parameter and the catalogue
            // organisation, matching the label data the provider reads.
            var slot = new ReportSlot { Id = 34 };
            slot.GetReportParameter += (s, e) =>
            {
                e.Parameters.Add("PARAM1", cat.Dishes["ID"]);
                e.Parameters.Add("PARAM2", null);
                e.Parameters.Add("PARAM3", cat.Org["ID"]);
            };
            slot.LoadReport();
            slot.Prepare();
            FbTransaction transaction = DataCache.BeginTransaction();
            // TextHeight decides whether the full composition fits. With 69 the expanded list is
            // kept; with 10 the row falls back to the direct recipe lines.
            var labels = new LabelDataProvider(slot.Document, transaction) { TextHeight = textHeight };
            labels.Select();
            DataCache.CommitTransaction(transaction);

            // The single row expected here is the single dish in the group.
            DataRow row = labels.DataTable.Rows.Cast<DataRow>().Single();
            Assert.Equal(expanded, row["Expanded"]);
            Assert.Equal(expanded ? "Картофель, Молоко 3,2%, Масло сливочное, Яйцо куриное, Мука пшеничная"
                : "Картофель, Соус бешамель, Масло сливочное", row["Composition"]);
        }

        [Fact]
        public void ProductInfoScalesASemiFinishedCompositionByItsYield()
        {
            // Dish lines are potato 180, sauce 100 and butter 10, so the total is 290. The sauce
            // yields 570 from flour 50, milk 400, butter 40 and egg 80, so its 100 g hold milk
            // 70.2, butter 7.0, egg 14.0 and flour 8.8. Sorted by mass, that gives the expanded
            // order.
            ReportProductInfo info = Info();
            // 100 g of a sauce yielding 570 g holds 14 g of egg (80 g in the recipe), not 200 g.
            Assert.Equal("Картофель, Молоко 3,2%, Масло сливочное, Яйцо куриное, Мука пшеничная", info.ProductList);
            Assert.Equal("Картофель, Соус бешамель, Масло сливочное", info.DirectProductList);
            Assert.Equal(290, info.ProductTotal);
            // The expected values match the sauce's own nutrients rather than its parts. For
            // example, protein comes to (180·2 + 100·4.5 + 10·0.5)/100 = 8.15 g in 290 g, which is
            // 2.81 per 100 g.
            Assert.Equal(new[] { 2.81, 6.54, 13.25, 123.11 }, new[] { info.White100, info.Grease100, info.Ch100, info.Cal100 });
        }

        [Theory]
        [InlineData(1 << 22, "0000", true, "Яйца и продукты их переработки")]
        [InlineData(1 | 4 | 8 | 1 << 9, "1111", true, "Аспартам или Аспартам-ацесульфама соль")]
        [InlineData(1 << 23, "0000", true, null)]
        [InlineData(1 << 31, "0000", false, null)]
        public void ProductInfoReadsTheAllergenAndAdditiveBits(int eggParts, string gmoColorEthanolAspartam, bool allerg, string listed)
        {
            // Only the egg's bits change; the value is saved, Info is read, and the value is
            // restored before any assert, so a failing assert cannot leave altered bits for other
            // tests.
            cat.Egg["PARTS"] = eggParts;
            Assert.True(DataCache.UpdateTable("PRODUCT", null));
            ReportProductInfo info = Info();
            cat.Egg["PARTS"] = 1 << 22;
            Assert.True(DataCache.UpdateTable("PRODUCT", null));

            // The four flags are read as a string in the order GMO, Color, Ethanol, Aspartam.
            Assert.Equal(gmoColorEthanolAspartam, string.Concat(new[] { info.GMO, info.Color, info.Ethanol, info.Aspartam }.Select(b => b ? "1" : "0")));
            Assert.Equal(allerg, info.Allerg);
            // These allergens come from the unchanged flour, milk and butter bits, so they are
            // present in every case.
            Assert.Contains("Злаки, содержащие глютен, и продукты их переработки, Молоко", info.AllergList);
            if (listed != null)
                Assert.Contains(listed, info.AllergList);
            // The count uses only parts that start with a capital letter, because one allergen
            // name contains commas. For example, "Злаки, содержащие глютен, и продукты их
            // переработки" splits into three parts but counts once.
            Assert.Equal(listed == null ? 2 : 3, info.AllergList.Split(new[] { ", " }, StringSplitOptions.None).Count(part => char.IsUpper(part[0])));
        }

        [Fact]
        public void LabelCompositionScalesASemiByItsRecipeYieldNotItsGramm()
        {
            // «Грамм в единице» 200 against a yield of 570 g: 100 g of sauce holds 70 g of milk, not 200 g.
            cat.Sauce["GRAMM"] = 200.0;
            ReportProductInfo info = Info();
            // Restores the catalogue value before the assert.
            cat.Sauce["GRAMM"] = 500.0;
            Assert.Equal("Картофель, Молоко 3,2%, Масло сливочное, Яйцо куриное, Мука пшеничная", info.ProductList);
        }

        [Fact]
        public void ProductInfoSumsANestedSemiListedTwiceInASemisRecipe()
        {
            // Two 30 g rows of broth in the sauce: 100 g of sauce holds 10.5 g of it, more than its 8.8 g of flour.
            DataRow broth = Add("PRODUCT", "NAME", "Бульон куриный", "FOLDERID", cat.Sauce["FOLDERID"], "PRODUCTTYPE", 1, "STATE", 1);
            // Two separate 30 g lines with order numbers after the sauce's four. The sauce's
            // stored yield stays 570, so the broth counts as 60 g per 570 g.
            DataRow[] lines = new[] { 5, 6 }.Select(n => Add("RECIPEDETAIL", "RECIPEID", cat.SauceRecipe["ID"], "PRODUCTID", broth["ID"],
                "TOTAL", 30.0, "TOTALFLAG", (short)1, "ORDERNUMBER", n)).ToArray();
            try
            {
                Assert.Equal("Картофель, Молоко 3,2%, Масло сливочное, Яйцо куриное, Бульон куриный, Мука пшеничная", Info().ProductList);
            }
            finally
            {
                // Recipe lines are deleted before the product they point to, and all deletions are
                // then saved together.
                foreach (DataRow row in lines.Append(broth))
                    row.Delete();
                Assert.True(DataCache.UpdateForDelete());
            }
        }

        /// <summary>
        /// Reads the composition of the dish's default recipe for the catalogue organisation inside
        /// a transaction of its own, committed before the result is returned.
        /// </summary>
        private static ReportProductInfo Info()
        {
            FbTransaction transaction = DataCache.BeginTransaction();
            var info = new ReportProductInfo(transaction);
            info.SelectData((int)cat.DishRecipe["ID"], (int)cat.Org["ID"]);
            DataCache.CommitTransaction(transaction);
            return info;
        }

        /// <summary>
        /// A report of the user's own (ID from 100) printing the ingredient list.
        /// </summary>
        private static DataRow AddReport(string name)
        {
            // Parameter kinds are stored as the enum's numbers; the display order 50 places the
            // report among the list's entries.
            DataRow report = Add("REPORT", "NAME", name, "SOURCE", DataCache.GetRowById("REPORT", 32)["SOURCE"], "MSOURCE", DBNull.Value,
                "PARAM1", (int)ParamType.RecipeFolder2, "PARAM2", (int)ParamType.Org, "ORDR", 50);
            // Recorded so that the fixture deletes it when the tests end.
            cat.Reports.Add(report);
            return report;
        }

        private static void Select(ReportListControl list, string name)
        {
            // Selecting a list item opens its report; no dialog may appear while it does.
            using (var answerer = new DialogAnswerer(DialogResult.OK))
            {
                DialogAnswerer.AllControls(list).OfType<ListView>().Single().Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
                Assert.Empty(answerer.Seen);
            }
        }

        /// <summary>
        /// Reads the value with a fresh connection, bypassing DataCache, so the result is what is
        /// actually stored. The expression and table name go straight into the SQL text.
        /// </summary>
        private static string Stored(DataRow row, string expression)
        {
            using (var connection = new FbConnection(DataCache.ConnectionString))
            using (var command = new FbCommand("select " + expression + " from " + row.Table.TableName + " where ID=" + row["ID"], connection))
            {
                connection.Open();
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        private static ReportControl Open(int reportId)
        {
            DataRow row = DataCache.GetRowById("REPORT", reportId);
            // All five parameter kinds come from the stored REPORT row.
            var control = new ReportControl(reportId, (int)row["PARAM1"], (int)row["PARAM2"], (int)row["PARAM3"], (int)row["PARAM4"], (int)row["PARAM5"]);
            // An error message would fail the test instead of waiting for a user.
            using (var answerer = new DialogAnswerer(DialogResult.OK))
            {
                control.Generate();
                Assert.Empty(answerer.Seen);
            }
            return control;
        }

        /// <summary>
        /// Tool strip buttons follow their caption label, so the button is the item after the
        /// label; null when no item has that label.
        /// </summary>
        private static ToolStripItem After(ToolStrip strip, string label)
        {
            int i = strip.Items.Cast<ToolStripItem>().ToList().FindIndex(item => item.Text == label);
            return i < 0 ? null : strip.Items[i + 1];
        }

        private static void Choose(ReportControl control, string label)
        {
            using (new DialogAnswerer(Choose))
                After(control.Controls.OfType<ReportToolStrip>().Single(), label).PerformClick();
        }

        /// <summary>
        /// Picks the catalogue's dish group in the group picker and its organisation in the
        /// organisation picker.
        /// </summary>
        private static DialogResult Choose(Form form)
        {
            if (form is SelectItemForm items)
            {
                // The node is addressed by a path built from the dishes folder's ID; clearing
                // AllGroupsSelected limits the report to that group.
                items.TreeView.SelectedNode = items.TreeView.GetNodeByPath("2 f" + cat.Dishes["ID"]);
                items.AllGroupsSelected = false;
            }
            else if (form is SelectOrgForm)
            {
                // The organisation picker is answered by typing the catalogue organisation's name
                // into its first text box.
                DialogAnswerer.AllControls(form).OfType<TextBox>().First().Text = OrgName;
            }
            return DialogResult.OK;
        }

        private static ToolStripItem Button(Control control, string text)
        {
            // Searches every tool strip inside the control and returns the first item with the
            // given text.
            return DialogAnswerer.AllControls(control).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == text);
        }

        /// <summary>
        /// An organisation of its own with groups, ingredients, a semi-finished sauce and a dish
        /// with default recipes, saved once for all report tests and removed after them with the
        /// reports the tests add.
        /// </summary>
        public sealed class Catalogue : IDisposable
        {
            /// <summary>
            /// Rows the tests read or change; folders keeps every created folder for deletion.
            /// </summary>
            public readonly DataRow Org, Dishes, Nested, Egg, Sauce, SauceRecipe, Dish, DishRecipe;
            private readonly DataRow[] folders;
            public readonly System.Collections.Generic.List<DataRow> Reports = new System.Collections.Generic.List<DataRow>();

            public Catalogue()
            {
                Org = Add("ORGANIZATION", "NAME", OrgName, "ADDRES1", "г. Тверь, ул. Мира, 1", "ADDRES2", "цех 2",
                    "NAME1", "Иван", "FATHER1", "Петрович", "FAMILY1", "Сидоров");
                DataRow ingredients = Add("FOLDER", "NAME", "Бакалея", "PARENTID", 0, "PRODUCTTYPE", 0);
                DataRow semis = Add("FOLDER", "NAME", "Соусы", "PARENTID", 0, "PRODUCTTYPE", 1);
                Dishes = Add("FOLDER", "NAME", "Вторые блюда", "PARENTID", 0, "PRODUCTTYPE", 2, "STORECOND", "Хранить при +2..+6 °C");
                DataRow casseroles = Add("FOLDER", "NAME", "Запеканки", "PARENTID", Dishes["ID"], "PRODUCTTYPE", 2);
                DataRow baked = Add("FOLDER", "NAME", "Запечённые", "PARENTID", casseroles["ID"], "PRODUCTTYPE", 2);
                Nested = Add("FOLDER", "NAME", "Из картофеля", "PARENTID", baked["ID"], "PRODUCTTYPE", 2);
                // Parents come before children here; Dispose reverses the order to delete children
                // first.
                folders = new[] { ingredients, semis, Dishes, casseroles, baked, Nested };
                // Arguments after the name: GRAMM, then protein, fat and carbohydrate, then the
                // PARTS bit set; the egg's GRAMM is 40.
                DataRow flour = Product(ingredients, 0, "Мука пшеничная", 1000, 10.3, 1.1, 70, 1 << 12);
                DataRow milk = Product(ingredients, 0, "Молоко 3,2%", 1000, 2.9, 3.2, 4.7, 1 << 16);
                DataRow butter = Product(ingredients, 0, "Масло сливочное", 1000, 0.5, 82.5, 0.8, 1 << 16);
                Egg = Product(ingredients, 0, "Яйцо куриное", 40, 12.7, 11.5, 0.7, 1 << 22);
                DataRow potato = Product(ingredients, 0, "Картофель", 1000, 2, 0.4, 16.3, 0);
                Sauce = Product(semis, 1, "Соус бешамель", 500, 4.5, 10, 9, 0);
                Dish = Product(Dishes, 2, "Картофельная запеканка", 1000, 0, 0, 0, 0);
                SauceRecipe = Recipe(Sauce, 6, flour, 50, milk, 400, butter, 40, Egg, 80);
                DishRecipe = Recipe(Dish, 7, potato, 180, Sauce, 100, butter, 10);
            }

            public void Dispose()
            {
                // Deletes the added reports and the folders, then saves the deletions; the
                // organisation is removed last, after the rows that refer to it.
                foreach (DataRow row in Reports.Concat(folders.Reverse()))
                    row.Delete();
                Assert.True(DataCache.UpdateForDelete());
                Assert.True(DataCache.UpdateTable("REPORT", null));
                Org.Delete();
                Assert.True(DataCache.UpdateTable("ORGANIZATION", null));
            }

            private DataRow Product(DataRow folder, int type, string name, double gramm, double white, double grease, double ch, int parts)
            {
                return Add("PRODUCT", "NAME", name, "UNIT", "кг", "FOLDERID", folder["ID"], "PRODUCTTYPE", type, "STATE", 1,
                    "GRAMM", gramm, "BUYPRICE", 90.0, "WHITE", white, "GREASE", grease, "CH", ch, "PARTS", parts);
            }

            /// <summary>
            /// A default recipe of this organisation for one part: pairs of product and mass; the
            /// yield is their sum.
            /// </summary>
            private DataRow Recipe(DataRow product, int number, params object[] lines)
            {
                // Only the int entries are masses, so summing them gives the yield; the DataRow
                // entries are skipped. For the sauce: 50 + 400 + 40 + 80 = 570. For the dish: 180
                // + 100 + 10 = 290.
                DataRow recipe = Add("RECIPE", "PRODUCTID", product["ID"], "ORGANIZATIONID", Org["ID"], "ISDEFAULT", (short)1,
                    "NUMBER", number, "PARTS", 1.0, "PRICE", 150.0, "CONCEPTID", 1, "TOTAL", (double)lines.OfType<int>().Sum());
                for (int i = 0; i < lines.Length; i += 2)
                {
                    // Brutto, netto and total are set to the same mass, so the recipe line has no
                    // losses.
                    double mass = Convert.ToDouble(lines[i + 1]);
                    Add("RECIPEDETAIL", "RECIPEID", recipe["ID"], "PRODUCTID", ((DataRow)lines[i])["ID"], "PROCESSID", 0,
                        "BRUTTO", mass, "NETTO", mass, "TOTAL", mass, "NETTOFLAG", (short)1, "TOTALFLAG", (short)1, "ORDERNUMBER", i / 2 + 1);
                }
                return recipe;
            }
        }

        /// <summary>
        /// Adds and saves a row: zeros and empty texts where the values do not say otherwise.
        /// </summary>
        private static DataRow Add(string table, params object[] values)
        {
            DataTable t = DataCache.MainDataSet.Tables[table];
            DataRow row = t.NewRow();
            // Every column first gets a non-null default: empty text, a new Guid, the current
            // time, or zero converted to the column's type.
            foreach (DataColumn column in t.Columns)
                row[column] = column.DataType == typeof(string) ? "" : column.DataType == typeof(Guid) ? Guid.NewGuid()
                    : column.DataType == typeof(DateTime) ? DateTime.Now : Convert.ChangeType(0, column.DataType);
            // The ID comes from DataCache before the given values are applied, so a value pair can
            // still override it.
            row["ID"] = DataCache.GenerateId(table);
            for (int i = 0; i < values.Length; i += 2)
                row[(string)values[i]] = values[i + 1];
            t.Rows.Add(row);
            // Each row is saved immediately, so later rows can refer to its ID.
            Assert.True(DataCache.UpdateTable(table, null));
            return row;
        }
    }
}
