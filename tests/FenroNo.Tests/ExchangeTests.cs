/*
 * Drives the exchange screen as a user would and checks what reaches DataCache and the log.
 * Private members of DataExchangeControl are reached by reflection: Field reads a field from the
 * type or from any base type, and Call invokes a non-public method on the object's own type. Seed
 * imports exchange-v2.json once for the whole run and keeps its log in the static seedLog. Every
 * test calls Seed first and then finds the imported records by their fixed UIDs through ByUid.
 * Inside DialogAnswerer handlers, OpenFile fills file dialogs and Answer handles conflict forms,
 * and each test builds its control with NewControl, which runs Init first.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace FenroNo.Tests
{
    /// <summary>
    /// Обмен данными: the exchange screen's export and import, tried through DataExchangeControl and
    /// FenroNoDOM. Export and import sit behind the licence check, which stays in force here, so the
    /// gated steps are run through the control's own methods behind that check.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class ExchangeTests
    {
        /// <summary>
        /// Test input files are read from the Data folder beside the test assembly.
        /// </summary>
        private static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        /// <summary>
        /// These are the fixed UIDs of the seeded dish, its recipe, the plan, the organization and
        /// the two ingredients; tests find the imported rows by them.
        /// </summary>
        private static readonly Guid DishUid = new Guid("a1000000-0000-0000-0000-000000000021");
        private static readonly Guid RecipeUid = new Guid("a1000000-0000-0000-0000-000000000211");
        private static readonly Guid PlanUid = new Guid("a1000000-0000-0000-0000-000000000004");
        private static readonly Guid OrgUid = new Guid("a1000000-0000-0000-0000-000000000005");
        private static readonly Guid[] IngredientUids = { new Guid("a1000000-0000-0000-0000-000000000011"), new Guid("a1000000-0000-0000-0000-000000000012") };
        /// <summary>
        /// The field is static so it outlives a single test instance. xUnit builds a new
        /// ExchangeTests for each test, but the import runs only once, and later tests reuse both
        /// its log and its records.
        /// </summary>
        private static string seedLog;

        /// <summary>
        /// xUnit passes the collection's TestDatabase fixture here; it is not kept.
        /// </summary>
        public ExchangeTests(TestDatabase db)
        {
        }

        /// <summary>
        /// The seed log must count two new ingredients and end in success. The recipe must link the
        /// imported dish and organization. Its lines, taken by ORDERNUMBER, must use the
        /// ingredients in IngredientUids order, each through a process of that same ingredient, and
        /// the plan must hold the dish as its only line.
        /// </summary>
        [Fact]
        public void V2JsonImportIntoEmptyDatabaseAddsEveryRecord()
        {
            Seed();
            Assert.Contains("Ингредиенты: новых 2", seedLog);
            Assert.Contains("Данные успешно загружены.", seedLog);
            DataRow recipe = ByUid("RECIPE", RecipeUid);
            Assert.Equal((int)ByUid("PRODUCT", DishUid)["ID"], (int)recipe["PRODUCTID"]);
            Assert.Equal((int)ByUid("ORGANIZATION", OrgUid)["ID"], (int)recipe["ORGANIZATIONID"]);
            DataRow[] lines = DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + recipe["ID"], "ORDERNUMBER");
            Assert.Equal(IngredientUids.Select(u => (int)ByUid("PRODUCT", u)["ID"]), lines.Select(l => (int)l["PRODUCTID"]));
            Assert.All(lines, l => Assert.Equal((int)l["PRODUCTID"], (int)DataCache.GetRowById("PROCESS", (int)l["PROCESSID"])["PRODUCTID"]));
            DataRow plan = ByUid("PLANMENU", PlanUid);
            Assert.Equal((int)ByUid("PRODUCT", DishUid)["ID"], (int)DataCache.MainDataSet.PLANDETAIL.Select("PLANMENUID=" + plan["ID"]).Single()["PRODUCTID"]);
        }

        /// <summary>
        /// Opening the same file a second time must report records that already exist. The handler
        /// loads over the existing recipe and skips the plan. Afterwards each product and the
        /// recipe still occur once, and the recipe keeps as many lines as before, so the update
        /// replaced the lines rather than adding more.
        /// </summary>
        [Fact]
        public void V2ImportAgainAsksForExistingDocumentsAndAddsNoCopies()
        {
            Seed();
            DataExchangeControl control = NewControl();
            Call(control, "OpenV2File", Path.Combine(DataDir, "exchange-v2.json"), true);
            Assert.Contains("уже есть", LogText(control));
            Call(control, "checkAllRightButton_Click", null, EventArgs.Empty);
            int detailsBefore = DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + ByUid("RECIPE", RecipeUid)["ID"]).Length;
            // Answer presses Загрузить on a conflict form whose title starts with Рецептура and
            // Пропустить on one whose title starts with План-меню; any other dialog gets OK.
            using (var answerer = new DialogAnswerer(form => Answer(form, "Рецептура", "Загрузить", "План-меню", "Пропустить")))
                Call(control, "importV2Click");

            string log = LogText(control);
            Assert.Contains("Обновлена рецептура №801", log);
            Assert.Contains("Пропущено план-меню №802 (по выбору пользователя).", log);
            Assert.Contains("Данные успешно загружены.", log);
            foreach (var uid in IngredientUids.Concat(new[] { DishUid }))
                Assert.Single(DataCache.MainDataSet.PRODUCT.Select(), r => r["UID"].Equals(uid));
            Assert.Single(DataCache.MainDataSet.RECIPE.Select(), r => r["UID"].Equals(RecipeUid));
            Assert.Equal(detailsBefore, DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + ByUid("RECIPE", RecipeUid)["ID"]).Length);
        }

        /// <summary>
        /// CollectCheckedDom gathers the ticked DOM records into selected, and SaveToDB is called
        /// directly with mode 2. The two recipe lines it adds are still in the Added state, and
        /// each must go through a process of its own product.
        /// </summary>
        [Fact]
        public void V2AddNewModeGivesTheNewIngredientsTheirOwnProcesses()
        {
            Seed();
            DataExchangeControl control = NewControl();
            Call(control, "OpenV2File", Path.Combine(DataDir, "exchange-v2.json"), true);
            Call(control, "checkAllRightButton_Click", null, EventArgs.Empty);
            var selected = new System.Collections.Generic.HashSet<object>();
            Call(control, "CollectCheckedDom", Field<TreeView>(control, "importTree").Nodes, selected);
            try
            {
                using (new DialogAnswerer(DialogResult.OK))
                    Assert.True(Field<FenroNoDOM>(control, "importDom").SaveToDB(selected, 2));
                DataRow[] lines = DataCache.MainDataSet.RECIPEDETAIL.Select("", "", DataViewRowState.Added);
                Assert.Equal(2, lines.Length);
                Assert.All(lines, l => Assert.Equal((int)l["PRODUCTID"], (int)DataCache.GetRowById("PROCESS", (int)l["PROCESSID"])["PRODUCTID"]));
            }
            finally
            {
                // RejectChanges drops every row SaveToDB added in memory, so these additions do
                // not reach later tests.
                DataCache.MainDataSet.RejectChanges();
            }
        }

        /// <summary>
        /// Include references, pressed with only the seeded recipe ticked, must tick both of its
        /// ingredients and its organization.
        /// </summary>
        [Fact]
        public void IncludeReferencesTicksWhatTheTickedRecipeUses()
        {
            Seed();
            DataExchangeControl control = NewControl();
            MainTreeView tree = Field<MainTreeView>(control, "outputTreeView");
            TickRecipe(control, tree);
            Call(control, "includeRefButton_Click", null, EventArgs.Empty);

            foreach (var uid in IngredientUids)
                Assert.True(tree.EnsureProductNode((int)ByUid("PRODUCT", uid)["ID"]).Checked);
            Assert.True(tree.EnsureOrganizationNode((int)ByUid("ORGANIZATION", OrgUid)["ID"]).Checked);
        }

        /// <summary>
        /// Runs once for JSON and once for XML. The ticked recipe and its references go through
        /// FenroNoDOM to a temp file, which the open button then reads back. The DOM must hold the
        /// one recipe with its UID and organization and both ingredients with one process each. The
        /// log must count the recipe as already present.
        /// </summary>
        [Theory]
        [InlineData("json")]
        [InlineData("xml")]
        public void V2ExportOfTickedRecordsReadsBackThroughTheImport(string format)
        {
            Seed();
            DataExchangeControl control = NewControl();
            MainTreeView tree = Field<MainTreeView>(control, "outputTreeView");
            TickRecipe(control, tree);
            Call(control, "includeRefButton_Click", null, EventArgs.Empty);
            string file = Path.Combine(Path.GetTempPath(), "exchange-v2-export." + format);
            var dom = new FenroNoDOM();
            dom.LoadFromDB(tree);
            if (format == "xml")
                dom.SaveXML(file);
            else
                dom.SaveJSON(file);

            // The open button shows a file dialog, and OpenFile types the path into it and presses
            // its button.
            using (new DialogAnswerer(form => OpenFile(form, file)))
                Call(control, "openFileButton_Click", null, EventArgs.Empty);
            Assert.True(Field<bool>(control, "importV2"));
            var importDom = Field<FenroNoDOM>(control, "importDom");
            // Single throws unless exactly one product across all groups, and exactly one recipe
            // under it, were read.
            var recipe = importDom.Root.Products.SelectMany(g => g.Products).Single().Recipes.Single();
            Assert.Equal(RecipeUid, recipe.Id);
            Assert.Equal(OrgUid, recipe.OrganizationId);
            Assert.Equal(2, importDom.Root.Ingredients.SelectMany(g => g.Ingredients).Count(i => i.Processes.Count == 1));
            Assert.Contains("Рецептуры: уже есть 1", LogText(control));
        }

        /// <summary>
        /// refMode 0 writes references as database IDs and 1 as fid values. The combo box is set to
        /// match, while ExportLegacy takes the choice from its own argument.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void LegacyExportWritesReferencesAndReadsBack(int refMode)
        {
            Seed();
            DataExchangeControl control = NewControl();
            MainTreeView tree = Field<MainTreeView>(control, "outputTreeView");
            TickRecipe(control, tree);
            Call(control, "includeRefButton_Click", null, EventArgs.Empty);
            // Top-level node 3 is the plans root, matching plans as the fourth section in
            // ExportLegacy; plan nodes are keyed m plus the plan ID.
            TreeNode planRoot = tree.Nodes[3];
            planRoot.Expand();
            tree.CheckWithAncestors(planRoot.Nodes.Find("m" + ByUid("PLANMENU", PlanUid)["ID"], false).Single());
            Field<ToolStripComboBox>(control, "refComboBox").SelectedIndex = refMode;
            string file = Path.Combine(Path.GetTempPath(), "exchange-legacy-export" + refMode + ".xml");
            XmlDocument xdoc = ExportLegacy(control, tree, refMode == 1);
            xdoc.Save(file);

            // Read back with "Изменять существующие": the same records are updated, none is added.
            int recipes = DataCache.MainDataSet.RECIPE.Rows.Count, plans = DataCache.MainDataSet.PLANMENU.Rows.Count;
            DataExchangeControl importer = NewControl();
            using (new DialogAnswerer(form => OpenFile(form, file)))
                Call(importer, "openFileButton_Click", null, EventArgs.Empty);
            Field<ToolStripComboBox>(importer, "loadModeComboBox").SelectedIndex = 1;
            using (var answerer = new DialogAnswerer(DialogResult.OK))
            {
                // The failure message lists any dialogs seen; a clean import shows none at all.
                Assert.True(ImportLegacy(importer), string.Join("; ", answerer.Seen));
                Assert.Empty(answerer.Seen);
            }
            Assert.Equal(recipes, DataCache.MainDataSet.RECIPE.Rows.Count);
            Assert.Equal(plans, DataCache.MainDataSet.PLANMENU.Rows.Count);
            DataRow org = ByUid("ORGANIZATION", OrgUid);
            Assert.Equal((int)org["ID"], (int)ByUid("RECIPE", RecipeUid)["ORGANIZATIONID"]);
            // In both modes the organization element carries its fid OB-5. The recipe's org
            // attribute and its first line's prod attribute hold fid values in mode 1 and database
            // IDs in mode 0.
            var recipeNode = (XmlElement)xdoc.SelectSingleNode("//recipe");
            Assert.Equal(refMode == 1 ? "OB-5" : org["ID"].ToString(), recipeNode.GetAttribute("org"));
            Assert.Equal("OB-5", ((XmlElement)xdoc.SelectSingleNode("//org")).GetAttribute("fid"));
            Assert.Equal(refMode == 1 ? "OB-11" : ByUid("PRODUCT", IngredientUids[0])["ID"].ToString(),
                ((XmlElement)recipeNode.SelectSingleNode("rd[@order='1']")).GetAttribute("prod"));
        }

        /// <summary>
        /// A legacy file whose dish sits at the root level must be imported into folder 0 as
        /// PRODUCTTYPE 2, the type ImportLegacy passes for prodTreeNode, with the seeded
        /// organization and two lines. Exporting that recipe again and reopening the file must show
        /// the dish once under the products root, with its one recipe.
        /// </summary>
        [Fact]
        public void LegacyFileWithRootLevelDishIsImportedAndExportedBack()
        {
            Seed();
            DataExchangeControl control = NewControl();
            using (new DialogAnswerer(form => OpenFile(form, Path.Combine(DataDir, "exchange-legacy.xml"))))
                Call(control, "openFileButton_Click", null, EventArgs.Empty);
            // importV2 false means the file was taken as the older format.
            Assert.False(Field<bool>(control, "importV2"));
            Field<ToolStripComboBox>(control, "loadModeComboBox").SelectedIndex = 1;
            using (new DialogAnswerer(DialogResult.OK))
                Assert.True(ImportLegacy(control));

            DataRow dish = DataCache.MainDataSet.PRODUCT.Select("SYNID='OB-31'").Single();
            Assert.Equal(0, (int)dish["FOLDERID"]);
            Assert.Equal(2, (int)dish["PRODUCTTYPE"]);
            DataRow recipe = DataCache.MainDataSet.RECIPE.Select("PRODUCTID=" + dish["ID"]).Single();
            Assert.Equal((int)ByUid("ORGANIZATION", OrgUid)["ID"], (int)recipe["ORGANIZATIONID"]);
            Assert.Equal(2, DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + recipe["ID"]).Length);

            // The root-level dish is written under <products> and is read back from there.
            DataExchangeControl exporter = NewControl();
            MainTreeView tree = Field<MainTreeView>(exporter, "outputTreeView");
            // Recipe nodes are keyed r plus the recipe ID. The recipe is ticked with its ancestors
            // so that ExportLegacy, which follows only ticked top-level nodes, reaches it.
            tree.CheckWithAncestors(tree.EnsureProductNode((int)dish["ID"]).Nodes.Find("r" + recipe["ID"], false).Single());
            string file = Path.Combine(Path.GetTempPath(), "exchange-legacy-root.xml");
            ExportLegacy(exporter, tree, false).Save(file);
            DataExchangeControl reader = NewControl();
            using (new DialogAnswerer(form => OpenFile(form, file)))
                Call(reader, "openFileButton_Click", null, EventArgs.Empty);
            // Single throws unless exactly one dish was read back under the products root.
            TreeNode dishNode = Field<TreeNode>(reader, "prodTreeNode").Nodes.Cast<TreeNode>().Single();
            Assert.Equal(dish["NAME"], dishNode.Text);
            Assert.Single(dishNode.Nodes);
        }

        /// <summary>
        /// With the licence check in force, each button must show its trial-version message and
        /// then the activation form, four dialogs in that order, all answered Cancel. No recipe may
        /// be added, and the log must lack the line that marks the start of a load.
        /// </summary>
        [Fact]
        public void UnregisteredExportAndImportShowMessageAndActivationAndWriteNothing()
        {
            Seed();
            DataExchangeControl control = NewControl();
            MainTreeView tree = Field<MainTreeView>(control, "outputTreeView");
            TickRecipe(control, tree);
            // The file is opened and everything ticked, so the import would have records to load
            // if the check let it through.
            Call(control, "OpenV2File", Path.Combine(DataDir, "exchange-v2.json"), true);
            Call(control, "checkAllRightButton_Click", null, EventArgs.Empty);
            int recipes = DataCache.MainDataSet.RECIPE.Rows.Count;
            using (var answerer = new DialogAnswerer(DialogResult.Cancel))
            {
                Call(control, "exportButton_Click", null, EventArgs.Empty);
                Call(control, "importButton_Click", null, EventArgs.Empty);
                Assert.Equal(4, answerer.Seen.Count);
                Assert.StartsWith("Ознакомительная версия: В ознакомительной версии выгрузка данных недоступна.", answerer.Seen[0]);
                Assert.StartsWith("Активация программы", answerer.Seen[1]);
                Assert.StartsWith("Ознакомительная версия: В ознакомительной версии загрузка данных в базу недоступна.", answerer.Seen[2]);
                Assert.StartsWith("Активация программы", answerer.Seen[3]);
            }
            Assert.Equal(recipes, DataCache.MainDataSet.RECIPE.Rows.Count);
            Assert.DoesNotContain("=== Загрузка начата ===", LogText(control));
        }

        /// <summary>
        /// A hand-built legacy file names the seeded plan by its own ID. Importing it must ask
        /// about the existing PLANMENU row, which is answered Yes, and must leave the number of
        /// plans unchanged.
        /// </summary>
        [Fact]
        public void LegacyImportOfExistingPlanUpdatesIt()
        {
            Seed();
            DataRow plan = ByUid("PLANMENU", PlanUid);
            var xdoc = new XmlDocument();
            xdoc.LoadXml("<fenrono version=\"1.1\" refmode=\"id\"><plans><plan id=\"" + plan["ID"] + "\" number=\"802\" org=\"" +
                plan["ORGANIZATIONID"] + "\" date=\"2026-03-02\" fid=\"OB-4\"/></plans></fenrono>");
            string file = Path.Combine(Path.GetTempPath(), "exchange-legacy-plan.xml");
            xdoc.Save(file);
            DataExchangeControl control = NewControl();
            using (new DialogAnswerer(form => OpenFile(form, file)))
                Call(control, "openFileButton_Click", null, EventArgs.Empty);
            int plans = DataCache.MainDataSet.PLANMENU.Rows.Count;
            using (var answerer = new DialogAnswerer(DialogResult.Yes))
            {
                Assert.True(ImportLegacy(control));
                Assert.Contains(answerer.Seen, s => s.Contains("PLANMENU с ID=" + plan["ID"]));
            }
            Assert.Equal(plans, DataCache.MainDataSet.PLANMENU.Rows.Count);
        }

        /// <summary>
        /// Imports the test file once through the exchange screen: opened, checked and loaded.
        /// </summary>
        private static void Seed()
        {
            // Only the first call in a run imports; a non-null seedLog shows that the import has
            // already run.
            if (seedLog != null)
                return;
            DataExchangeControl control = NewControl();
            // Every similar-record conflict is answered Добавить новую, so this first import adds
            // all of its records.
            using (new DialogAnswerer(form => Answer(form, "Похожая запись", "Добавить новую")))
            {
                Call(control, "OpenV2File", Path.Combine(DataDir, "exchange-v2.json"), true);
                Call(control, "importV2Click");
            }
            seedLog = LogText(control);
        }

        /// <summary>
        /// Init runs before any other use of the control.
        /// </summary>
        private static DataExchangeControl NewControl()
        {
            var control = new DataExchangeControl();
            control.Init();
            return control;
        }

        /// <summary>Ticks the seeded recipe as a user would, with its dish and group.</summary>
        private static void TickRecipe(DataExchangeControl control, MainTreeView tree)
        {
            TreeNode dish = tree.EnsureProductNode((int)ByUid("PRODUCT", DishUid)["ID"]);
            tree.CheckWithAncestors(dish.Nodes.Find("r" + ByUid("RECIPE", RecipeUid)["ID"], false).Single());
        }

        /// <summary>Writes the ticked records as exportButton_Click does for version 1.0.</summary>
        private static XmlDocument ExportLegacy(DataExchangeControl control, MainTreeView tree, bool fid)
        {
            // The root carries version 1.1 and refmode fid or id, with five empty sections. Their
            // order matches the tree's five top-level nodes, so tree.Nodes[i] is written into
            // sections[i].
            var xdoc = new XmlDocument();
            xdoc.LoadXml("<fenrono version=\"1.1\" refmode=\"" + (fid ? "fid" : "id") + "\"><ingredients/><products/><semiproducts/><plans/><organizations/></fenrono>");
            string[] sections = { "ingredients", "products", "semiproducts", "plans", "organizations" };
            // Only ticked top-level nodes are passed to exportNode; an unticked one is skipped
            // along with all its children.
            for (int i = 0; i < sections.Length; i++)
                foreach (TreeNode node in tree.Nodes[i].Nodes)
                    if (node.Checked)
                        Call(control, "exportNode", node, xdoc.DocumentElement.SelectSingleNode(sections[i]));
            return xdoc;
        }

        /// <summary>Loads the ticked legacy records as importButton_Click does behind its check.</summary>
        private static bool ImportLegacy(DataExchangeControl control)
        {
            // importItem works with detailIdDict, which is set to an empty dictionary before each
            // import.
            control.GetType().GetField("detailIdDict", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(control, new System.Collections.Generic.Dictionary<int, string>());
            // Each root field is paired with the product type importItem is given: 2 for products,
            // 1 for semi-products and 0 for the rest.
            var roots = new[] { ("orgTreeNode", 0), ("ingrTreeNode", 0), ("prodTreeNode", 2), ("semiTreeNode", 1), ("planTreeNode", 0) };
            foreach (var (name, prodType) in roots)
            {
                TreeNode root = Field<TreeNode>(control, name);
                // A root that Field cannot find comes back null and is skipped, and so is an
                // unticked root or child.
                if (root != null && root.Checked)
                    foreach (TreeNode node in root.Nodes)
                        if (node.Checked)
                            Call(control, "importItem", node, null, prodType);
            }
            // All eight tables are written in one transaction: organizations and folders before
            // products, products before processes and recipes, and recipes and plans before their
            // lines. The first table that fails rolls everything back and gives false.
            var fbt = DataCache.BeginTransaction();
            foreach (string table in new[] { "ORGANIZATION", "FOLDER", "PRODUCT", "PROCESS", "RECIPE", "RECIPEDETAIL", "PLANMENU", "PLANDETAIL" })
                if (!DataCache.UpdateTable(table, fbt))
                {
                    DataCache.RollbackTransaction(fbt);
                    return false;
                }
            DataCache.CommitTransaction(fbt);
            return true;
        }

        /// <summary>Types the file name into the open/save dialog and presses its button.</summary>
        private static DialogResult OpenFile(Form form, string file)
        {
            // Only a form whose private owner field holds a FileDialog is handled as a file
            // dialog; any other dialog is answered OK untouched.
            var owner = Field<object>(form, "owner") as FileDialog;
            if (owner == null)
                return DialogResult.OK;
            // The path is typed into the dialog's file name box and its open/save button is
            // pressed, as a user would do.
            Field<ComboBox>(owner, "fileNameComboBox").Text = file;
            Field<Button>(owner, "openSaveButton").PerformClick();
            return DialogResult.OK;
        }

        /// <summary>Presses the conflict dialog's button named for the dialog's title.</summary>
        private static DialogResult Answer(Form form, params string[] titleAndButton)
        {
            // titleAndButton holds pairs of title prefix and button text, and only
            // ImportConflictForm dialogs are matched. Single throws if the named button is missing
            // or appears twice.
            for (int i = 0; i < titleAndButton.Length; i += 2)
                if (form is ImportConflictForm && form.Text.StartsWith(titleAndButton[i]))
                {
                    DialogAnswerer.AllControls(form).OfType<Button>().Single(b => b.Text == titleAndButton[i + 1]).PerformClick();
                    return DialogResult.OK;
                }
            // Any dialog that no pair matches is answered OK.
            return DialogResult.OK;
        }

        private static DataRow ByUid(string table, Guid uid)
        {
            // RowState is checked first, so a deleted row's UID is never read, which ADO.NET would
            // reject. Single throws unless exactly one live row carries the UID.
            return DataCache.MainDataSet.Tables[table].Select().Single(r => r.RowState != DataRowState.Deleted && uid.Equals(r["UID"]));
        }

        private static string LogText(DataExchangeControl control)
        {
            return Field<TextBox>(control, "logTextBox").Text;
        }

        private static T Field<T>(object target, string name)
        {
            // GetField with NonPublic does not return private fields declared on a base type, so
            // each type up the chain is asked in turn. When no type has the field, default(T)
            // comes back, which is null for reference types.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            return default(T);
        }

        private static object Call(object target, string name, params object[] args)
        {
            // Unlike Field, this searches only the target's own type and finds the method by name
            // alone. args go through params, so Call(c, "importV2Click") passes no arguments.
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}
