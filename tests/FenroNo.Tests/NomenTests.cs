/*
 * Exercises the Номенклатура screen: the tree of ingredient, dish and semi-finished sections,
 * group editing, search, moving, copying, deleting, and the save prompts shown when an edit would
 * be lost. Each test writes its own rows straight to the shared database through AddFolder and
 * AddProduct, then drives NomenControl by clicking its buttons and calling private fields and
 * handlers through reflection. Results are checked both in the tree and editors and in the
 * database itself through DbValue. Tree paths such as "0 f12 p34" start with the product type and
 * continue with "f"+group id and "p"+product id node keys. DialogAnswerer answers the message
 * boxes and dialogs that appear while it is alive.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace FenroNo.Tests
{
    /// <summary>
    /// The Номенклатура screen: NomenControl with its tree and FolderItemView, shown in a window
    /// as the main window shows it, on the shared test database.
    /// </summary>
    [Collection("Database")]
    public class NomenTests : IDisposable
    {
        private readonly Form form;
        private readonly NomenControl nomen;

        /// <summary>
        /// Requesting the TestDatabase fixture ties every test to the collection's shared database;
        /// the form is shown and DoEvents pumped so the control's pending load and layout messages
        /// have run before any test starts.
        /// </summary>
        public NomenTests(TestDatabase database)
        {
            form = new Form { Width = 1000, Height = 700 };
            nomen = new NomenControl { Dock = DockStyle.Fill };
            form.Controls.Add(nomen);
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private T Field<T>(object owner, string name)
        {
            // A wrong name makes GetField return null and GetValue then throw, and a wrong T fails
            // the cast, so a renamed private member breaks the test loudly.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private void Click(string buttonName)
        {
            Field<ToolStripButton>(nomen, buttonName).PerformClick();
            // DoEvents lets messages posted by the click run before the test checks the result.
            Application.DoEvents();
        }

        private FolderItemView FolderView
        {
            // Looked up on every access, so it always reflects the control's current editor
            // instance.
            get { return Field<FolderItemView>(nomen, "folderItemView"); }
        }

        private static void ClickBar(ItemView view, string buttonName)
        {
            ((Button)view.Controls.Find(buttonName, true)[0]).PerformClick();
        }

        private TextBox NameTextBox
        {
            // Searches the group editor's nested controls for the name box, so tests edit the name
            // as a user would.
            get { return (TextBox)FolderView.Controls.Find("nameTextBox", true)[0]; }
        }

        /// <summary>A group written straight to the database and the cache.</summary>
        private static int AddFolder(string name, int parentId, int productType, int id = 0)
        {
            DataRow row = DataCache.MainDataSet.FOLDER.NewRow();
            // id 0 asks DataCache for a new id; the fixed-id tests pass their own so that node
            // keys can be compared.
            row["ID"] = id != 0 ? id : DataCache.GenerateId("Folder");
            row["NAME"] = name;
            row["PARENTID"] = parentId;
            row["PRODUCTTYPE"] = productType;
            // A uid is given before the row joins the table, and UpdateTable must report success
            // or the test stops here.
            DataCache.EnsureUid(row);
            DataCache.MainDataSet.FOLDER.Rows.Add(row);
            Assert.True(DataCache.UpdateTable("Folder", null));
            return (int)row["ID"];
        }

        private static int AddProduct(string name, int folderId, int productType, int id = 0)
        {
            DataRow row = DataCache.MainDataSet.PRODUCT.NewRow();
            row["ID"] = id != 0 ? id : DataCache.GenerateId("Product");
            row["NAME"] = name;
            row["FOLDERID"] = folderId;
            row["PRODUCTTYPE"] = productType;
            // Every test product is written with STATE 1.
            row["STATE"] = 1;
            DataCache.EnsureUid(row);
            DataCache.MainDataSet.PRODUCT.Rows.Add(row);
            Assert.True(DataCache.UpdateTable("Product", null));
            return (int)row["ID"];
        }

        /// <summary>A value read from the database itself, not from the cache.</summary>
        private static object DbValue(string sql, int id)
        {
            // Opens its own transaction and commits it, so the value comes from committed database
            // data; ExecuteScalar returns null when no row matches, which the delete tests rely
            // on.
            FbTransaction tran = DataCache.BeginTransaction();
            FbCommand cmd = tran.Connection.CreateCommand();
            cmd.Transaction = tran;
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@ID", id);
            object value = cmd.ExecuteScalar();
            DataCache.CommitTransaction(tran);
            return value;
        }

        private TreeNode Select(string path)
        {
            TreeNode node = nomen.TreeView.GetNodeByPath(path);
            // Selecting a node and pumping messages lets the selection handlers open the matching
            // editor before the test continues.
            nomen.TreeView.SelectedNode = node;
            Application.DoEvents();
            return node;
        }

        [Fact]
        public void Browse_SectionsExpandAndAGroupOpensInItsEditor()
        {
            int groupId = AddFolder("Обзор группа", 0, 2);
            int childId = AddFolder("Обзор подгруппа", groupId, 2);
            // Collapsing and re-expanding the Блюда section refills its children, so the groups
            // added after the control loaded are listed.
            nomen.TreeView.Nodes[1].Collapse();
            nomen.TreeView.Nodes[1].Expand();

            // Section order on screen differs from product type order: Блюда is node 1 but its
            // groups carry type 2, and paths such as "2 f…" use the type.
            Assert.Equal(new[] { "Ингредиенты", "Блюда", "Полуфабрикаты" },
                nomen.TreeView.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            TreeNode group = nomen.TreeView.Nodes[1].Nodes["f" + groupId];
            group.Expand();
            Assert.Equal("Обзор подгруппа", group.Nodes["f" + childId].Text);

            nomen.TreeView.SelectedNode = group;
            Assert.True(FolderView.Visible);
            // The editor's binding source must be positioned on the selected group's row, not
            // merely be visible.
            Assert.Equal(groupId, (int)((DataRowView)FolderView.BindingSource.Current)["ID"]);
            Assert.Equal("Обзор группа", NameTextBox.Text);
        }

        [Fact]
        public void Browse_NullGroupIdsCountAsTheRoot()
        {
            int groupId = AddFolder("Группа с пустым родителем", 0, 0);
            int inGroupId = AddProduct("Ингредиент в группе с пустым родителем", groupId, 0);
            int productId = AddProduct("Ингредиент с пустой группой", 0, 0);
            DataRow group = DataCache.GetRowById("FOLDER", groupId);
            DataRow product = DataCache.GetRowById("PRODUCT", productId);
            // The nulls are set only in the cache and never written, and RejectChanges in the
            // finally block restores the rows for the other tests.
            group["PARENTID"] = DBNull.Value;
            product["FOLDERID"] = DBNull.Value;
            try
            {
                // The root lists id 0 only, so neither is found there.
                Assert.Null(nomen.TreeView.EnsureProductNode(inGroupId));
                Assert.Null(nomen.TreeView.EnsureProductNode(productId));
            }
            finally
            {
                group.RejectChanges();
                product.RejectChanges();
            }
        }

        [Fact]
        public void Search_TwoLettersFindProductsAndClearingRestoresTheTree()
        {
            AddProduct("Щавель обыкновенный", 0, 0);
            ToolStripTextBox search = Field<ToolStripTextBox>(nomen, "mainSearchTextBox");
            // The search timer's handler is invoked directly instead of waiting for the timer to
            // fire.
            MethodInfo tick = typeof(NomenControl).GetMethod("searchTimer_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
            // The box fills the strip (at least its 60-pixel minimum), so the user can click and type in it.
            Assert.True(search.TextBox.Width >= 60);

            // A single letter leaves the tree in normal mode; two or more letters switch it to
            // search mode.
            search.Text = "щ";
            tick.Invoke(nomen, new object[] { null, EventArgs.Empty });
            Assert.False(nomen.TreeView.SearchMode);

            // Lower-case input is expected to match the capitalised product name.
            search.Text = "щавель об";
            tick.Invoke(nomen, new object[] { null, EventArgs.Empty });
            Assert.True(nomen.TreeView.SearchMode);
            Assert.Contains(nomen.TreeView.Nodes.Cast<TreeNode>(), n => n.Text.StartsWith("Щавель обыкновенный"));

            // Clearing the box and running the tick again must bring back the section tree headed
            // by Ингредиенты.
            Click("clearButton");
            tick.Invoke(nomen, new object[] { null, EventArgs.Empty });
            Assert.False(nomen.TreeView.SearchMode);
            Assert.Equal("Ингредиенты", nomen.TreeView.Nodes[0].Text);
        }

        [Theory]
        [InlineData("Создать ингредиент", 0)]
        [InlineData("Создать полуфабрикат", 1)]
        [InlineData("Создать блюдо", 2)]
        public void StartScreen_CreateButtonsStartANewItemInTheChosenSection(string buttonText, int productType)
        {
            nomen.TreeView.SelectedNode = nomen.TreeView.Nodes[0];
            // AllControls walks the start panel's nested controls, and Single throws unless
            // exactly one button has the text.
            Button button = DialogAnswerer.AllControls(Field<Panel>(nomen, "startPanel")).OfType<Button>().Single(b => b.Text == buttonText);
            using (new DialogAnswerer(dialog =>
            {
                // The folder dialog: its section root is chosen.
                SelectItemForm select = (SelectItemForm)dialog;
                // The folder dialog's first root is chosen so that the new item goes straight into
                // the section.
                select.TreeView.SelectedNode = select.TreeView.Nodes[0];
                return DialogResult.OK;
            }))
            {
                button.PerformClick();
            }
            ItemView productView = Field<ItemView>(nomen, "productItemView");
            Assert.True(productView.IsNew);
            // The new item's node icon is its product type plus 3, for example 5 for a dish of
            // type 2.
            Assert.Equal(productType + 3, nomen.TreeView.SelectedNode.ImageIndex);
            Assert.Equal(productType, (int)((DataRowView)productView.BindingSource.Current)["PRODUCTTYPE"]);

            // Cancelling must drop the new item, so IsNew is false afterwards.
            ClickBar(productView, "cancelButton");
            Assert.False(productView.IsNew);
        }

        [Fact]
        public void Group_CreateRenameAndSave()
        {
            nomen.TreeView.SelectedNode = nomen.TreeView.Nodes[0];
            // A new group is flagged both new and modified before anything is typed, so it counts
            // as an unsaved edit from the start.
            Click("addFolderButton");
            Assert.True(FolderView.IsNew);
            Assert.True(FolderView.Modified);
            int id = (int)((DataRowView)FolderView.BindingSource.Current)["ID"];

            NameTextBox.Text = "Созданная группа";
            ClickBar(FolderView, "saveButton");
            Assert.False(FolderView.Modified);
            Assert.False(FolderView.IsNew);
            Assert.Equal("Созданная группа", nomen.TreeView.SelectedNode.Text);
            Assert.Equal("Созданная группа", DbValue("select NAME from FOLDER where ID=@ID", id));
            // Created under a section root, the group is stored with PARENTID 0, not null.
            Assert.Equal(0, DbValue("select PARENTID from FOLDER where ID=@ID", id));

            NameTextBox.Text = "Переименованная группа";
            // Typing into an already saved group marks it modified again.
            Assert.True(FolderView.Modified);
            ClickBar(FolderView, "saveButton");
            Assert.Equal("Переименованная группа", nomen.TreeView.SelectedNode.Text);
            Assert.Equal("Переименованная группа", DbValue("select NAME from FOLDER where ID=@ID", id));
        }

        [Fact]
        public void Group_CancelDiscardsTheEditAndANewGroup()
        {
            int id = AddFolder("Отменяемая группа", 0, 0);
            Select("0 f" + id);
            NameTextBox.Text = "Не сохранять";
            Assert.True(FolderView.Modified);
            ClickBar(FolderView, "cancelButton");
            // Cancel restores both the text box and the cached row to the saved name.
            Assert.False(FolderView.Modified);
            Assert.Equal("Отменяемая группа", NameTextBox.Text);
            Assert.Equal("Отменяемая группа", DataCache.GetRowById("FOLDER", id)["NAME"]);

            Click("addFolderButton");
            int newId = (int)((DataRowView)FolderView.BindingSource.Current)["ID"];
            ClickBar(FolderView, "cancelButton");
            // A cancelled new group is removed from the cache and leaves no node anywhere in the
            // tree.
            Assert.Null(DataCache.GetRowById("FOLDER", newId));
            Assert.Empty(nomen.TreeView.Nodes.Find("f" + newId, true));
        }

        [Fact]
        public void Group_DeleteRemovesWhatItHolds()
        {
            int id = AddFolder("Удаляемая группа", 0, 0);
            int childId = AddFolder("Вложенная группа", id, 0);
            int productId = AddProduct("Вложенный ингредиент", childId, 0);
            Select("0 f" + id);
            // Yes confirms the deletion, and the recorded texts show the question was actually
            // asked.
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
            {
                Click("deleteNodeButton");
                Assert.Contains(answerer.Seen, s => s.Contains("Удалить группу?"));
            }
            Assert.Empty(nomen.TreeView.Nodes.Find("f" + id, true));
            // Deleting a group also removes its subgroup and the product inside that subgroup from
            // the database.
            Assert.Null(DbValue("select ID from FOLDER where ID=@ID", id));
            Assert.Null(DbValue("select ID from FOLDER where ID=@ID", childId));
            Assert.Null(DbValue("select ID from PRODUCT where ID=@ID", productId));
        }

        private void MoveSelectedTo(string targetPath)
        {
            // Any dialog other than the target picker is answered OK; in the picker, a
            // one-character path such as "0" selects the first root node instead of looking a path
            // up.
            using (new DialogAnswerer(dialog =>
            {
                if (!(dialog is SelectItemForm))
                    return DialogResult.OK;
                SelectItemForm select = (SelectItemForm)dialog;
                select.TreeView.SelectedNode = targetPath.Length == 1 ? select.TreeView.Nodes[0] : select.TreeView.GetNodeByPath(targetPath);
                return DialogResult.OK;
            }))
            {
                Click("moveButton");
            }
        }

        [Fact]
        public void Group_MoveIntoAnotherAndToTheTopLevel()
        {
            int id = AddFolder("Переносимая группа", 0, 0);
            int targetId = AddFolder("Целевая группа", 0, 0);
            Select("0 f" + id);
            MoveSelectedTo("0 f" + targetId);
            Assert.Equal(targetId, DbValue("select PARENTID from FOLDER where ID=@ID", id));

            // After the move the group's node sits under the target group, so its path now runs
            // through the target.
            Select("0 f" + targetId + " f" + id);
            MoveSelectedTo("0");
            Assert.Equal(0, DbValue("select PARENTID from FOLDER where ID=@ID", id));
        }

        /// <summary>
        /// The first case checks that a target whose key merely starts with the moved group's key
        /// is accepted; the second checks that moving into a child is refused.
        /// </summary>
        [Theory]
        [InlineData(900001, 9000012, false)] // "f900001" is part of "f9000012" but not the same group
        [InlineData(900002, 900003, true)]    // into its own child
        public void Group_MoveRefusedOnlyIntoItselfOrItsChild(int id, int targetId, bool targetIsChild)
        {
            AddFolder("Группа " + id, 0, 0, id);
            // In the child case the target group is created inside the group being moved.
            AddFolder("Группа " + targetId, targetIsChild ? id : 0, 0, targetId);
            Select("0 f" + id);
            MoveSelectedTo(targetIsChild ? "0 f" + id + " f" + targetId : "0 f" + targetId);
            // A refused move leaves PARENTID at 0; an accepted one sets it to the target's id.
            Assert.Equal(targetIsChild ? 0 : targetId, DbValue("select PARENTID from FOLDER where ID=@ID", id));
        }

        [Fact]
        public void Product_MoveIntoAGroupWithTheSameIdIsNotRefused()
        {
            // A group and a product share id 900010; their node keys differ only in the "f" and
            // "p" prefix.
            AddFolder("Группа 900010", 0, 0, 900010);
            AddProduct("Ингредиент 900010", 0, 0, 900010);
            Select("0 p900010");
            MoveSelectedTo("0 f900010");
            Assert.Equal(900010, DbValue("select FOLDERID from PRODUCT where ID=@ID", 900010));
        }

        [Fact]
        public void Group_CopyAddsAGroupWithTheSameNameBesideIt()
        {
            int id = AddFolder("Копируемая группа", 0, 2);
            TreeNode source = Select("2 f" + id);
            Click("copyToolStripButton");
            TreeNode copy = nomen.TreeView.SelectedNode;
            // The copy's node Tag holds the new group's id, and the copy is inserted directly
            // after its source.
            Assert.NotEqual(id, (int)copy.Tag);
            Assert.Equal(source.Index + 1, copy.Index);
            Assert.Equal("Копируемая группа", DbValue("select NAME from FOLDER where ID=@ID", (int)copy.Tag));
            Assert.Equal(2, DbValue("select PRODUCTTYPE from FOLDER where ID=@ID", (int)copy.Tag));
        }

        [Fact]
        public void NewItem_FromTheRecipePlaceholderGoesIntoTheProductsGroup()
        {
            int groupId = AddFolder("Группа полуфабрикатов", 0, 1);
            int semiId = AddProduct("Полуфабрикат без рецептур", groupId, 1);
            TreeNode semi = Select("1 f" + groupId + " p" + semiId);
            semi.Expand();
            // A semi-finished product without recipes expands to a placeholder child, which is
            // selected as the place to add from.
            nomen.TreeView.SelectedNode = semi.Nodes[0];
            Click("addSemiButton");
            ItemView productView = Field<ItemView>(nomen, "productItemView");
            Assert.True(productView.IsNew);
            // The new item must land in the group holding the product, not in the placeholder or
            // the product itself.
            Assert.Equal(groupId, (int)((DataRowView)productView.BindingSource.Current)["FOLDERID"]);
            ClickBar(productView, "cancelButton");
        }

        [Fact]
        public void Calculator_ButtonStartsTheCalculator()
        {
            string stubs = Path.GetDirectoryName(new Uri(typeof(NomenTests).Assembly.CodeBase).LocalPath);
            // Climbs upward from the test assembly's directory until a directory containing
            // "stubs" is found.
            while (!Directory.Exists(Path.Combine(stubs, "stubs")))
                stubs = Path.GetDirectoryName(stubs);
            stubs = Path.Combine(stubs, "stubs");
            string path = Environment.GetEnvironmentVariable("PATH");
            // The stubs directory is put first on PATH, so a program launched by name is looked up
            // there first.
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + path);
            // Mono names a process by its full path.
            Func<Process[]> calculators = () => Process.GetProcesses().Where(p =>
            {
                try { return p.ProcessName.EndsWith("xcalc"); }
                catch (InvalidOperationException) { return false; } // exited meanwhile
            }).ToArray();
            // Calculator processes already running are recorded so that only a new one counts as
            // started.
            int[] before = calculators().Select(p => p.Id).ToArray();
            try
            {
                Click("calcButton");
                Process started = null;
                // Polls up to 50 times at 100 ms, about five seconds, for a new process to appear.
                for (int i = 0; i < 50 && started == null; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    started = calculators().FirstOrDefault(p => !before.Contains(p.Id));
                }
                Assert.NotNull(started);
                // The started process is killed so that it does not outlive the test.
                started.Kill();
            }
            finally
            {
                // PATH is restored even when no calculator appeared and the assertion threw.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void MainWindow_LeavingTheSectionOrClosingAsksAboutAnEdit()
        {
            int id = AddFolder("Группа в главном окне", 0, 0);
            // Building a MainForm can replace MainForm.Form, so the previous value is saved and
            // put back in finally through the property's non-public setter.
            MainForm previous = MainForm.Form;
            MainForm main = new MainForm();
            try
            {
                MethodInfo showSection = typeof(MainForm).GetMethod("ShowSection", BindingFlags.Instance | BindingFlags.NonPublic);
                showSection.Invoke(main, new object[] { 0 });
                // ShowSection(0) builds the Номенклатура section, which is then taken from the
                // private sections array.
                NomenControl section = (NomenControl)Field<Control[]>(main, "sections")[0];
                // The main window is not shown (its OnLoad would load the data again): its section
                // is shown in the test's window.
                form.Controls.Clear();
                form.Controls.Add(section);
                Application.DoEvents();
                section.TreeView.SelectedNode = section.TreeView.GetNodeByPath("0 f" + id);
                FolderItemView view = Field<FolderItemView>(section, "folderItemView");
                ((TextBox)view.Controls.Find("nameTextBox", true)[0]).Text = "Не сохранена";
                Assert.True(view.Modified);

                FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Cancel))
                {
                    // With Cancel as the answer, both switching to section 3 and closing the
                    // window ask about the unsaved edit, so two prompts are expected, the section
                    // stays 0 and closing is cancelled.
                    showSection.Invoke(main, new object[] { 3 });
                    typeof(MainForm).GetMethod("OnFormClosing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { closing });
                    Assert.Equal(2, answerer.Seen.Count(s => s.Contains("Сохранить изменения?")));
                }
                Assert.Equal(0, Field<int>(main, "currentSection"));
                Assert.True(closing.Cancel);
                // Answering No discards the edit, so CanClose agrees and disposing the main window
                // raises no further prompt.
                using (new DialogAnswerer(DialogResult.No))
                    Assert.True(section.CanClose());
            }
            finally
            {
                main.Dispose();
                typeof(MainForm).GetProperty("Form").GetSetMethod(true).Invoke(null, new object[] { previous });
            }
        }

        [Theory]
        [InlineData(DialogResult.Yes, "Ответ да", true)]
        [InlineData(DialogResult.No, "Ответ нет", true)]
        [InlineData(DialogResult.Cancel, "Ответ отмена", false)]
        public void CanClose_AsksAndSavesDiscardsOrStays(DialogResult answer, string name, bool closes)
        {
            int id = AddFolder("Закрываемая группа", 0, 0);
            Select("0 f" + id);
            NameTextBox.Text = name;
            using (new DialogAnswerer(answer))
            {
                // Yes saves and closes, No discards and closes, and Cancel keeps the edit and
                // refuses to close; the database shows the new name only after Yes.
                Assert.Equal(closes, nomen.CanClose());
            }
            Assert.Equal(!closes, FolderView.Modified);
            Assert.Equal(answer == DialogResult.Yes ? name : "Закрываемая группа", DbValue("select NAME from FOLDER where ID=@ID", id));
            if (!closes)
                ClickBar(FolderView, "cancelButton");
        }

        [Fact]
        public void CanClose_AskedBeforeARightClickSelectsAnotherNode()
        {
            int id = AddFolder("Группа под правкой", 0, 0);
            TreeNode other = nomen.TreeView.GetNodeByPath("0 f" + AddFolder("Группа под щелчком", 0, 0));
            TreeNode edited = Select("0 f" + id);
            NameTextBox.Text = "Правка до щелчка";
            // EnsureVisible scrolls the node into view, so its Bounds give a point that is inside
            // it; the click lands 2 pixels in from its corner.
            other.EnsureVisible();
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Right, 1, other.Bounds.X + 2, other.Bounds.Y + 2, 0);
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Cancel))
            {
                typeof(NomenControl).GetMethod("treeView_MouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(nomen, new object[] { nomen.TreeView, click });
                Assert.Contains(answerer.Seen, s => s.Contains("Сохранить изменения?"));
            }
            // Cancelling the prompt keeps the edited node selected and the edit pending.
            Assert.Same(edited, nomen.TreeView.SelectedNode);
            Assert.True(FolderView.Modified);
            ClickBar(FolderView, "cancelButton");
        }

        [Fact]
        public void Edit_RefusedWhileAnotherUserHoldsTheRow()
        {
            int id = AddFolder("Занятая группа", 0, 0);
            Select("0 f" + id);
            // A second transaction plays the other user and holds the group's row lock until it is
            // rolled back in finally.
            FbTransaction other = DataCache.BeginTransaction();
            try
            {
                Assert.True(DataCache.LockRow(other, "FOLDER", id));
                using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Cancel))
                {
                    // The first keystroke tries to lock the row, finds it held, shows the message,
                    // and the edit is reverted.
                    NameTextBox.Text = "Чужая правка";
                    Assert.Contains(answerer.Seen, s => s.Contains("редактируется другим пользователем"));
                }
                Assert.False(FolderView.Modified);
                Assert.Equal("Занятая группа", NameTextBox.Text);
            }
            finally
            {
                DataCache.RollbackTransaction(other);
            }
        }
    }
}
