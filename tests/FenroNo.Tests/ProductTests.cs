/*
 * Drives the ingredient, semi-finished and dish editor from the outside. Each test seeds folders,
 * products, processes and recipes into DataCache and the database, then selects tree nodes by path
 * and presses toolbar and view buttons. It checks the view's bound rows and also values read
 * straight from the database with DbValue. Private fields of NomenControl and ProductItemView are
 * reached by reflection by their names, so renaming those fields breaks these tests. Each UI step
 * is followed by Application.DoEvents so that queued messages run before the next check.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace FenroNo.Tests
{
	/// <summary>
	/// Ingredients, semi-finished goods and dishes: NomenControl with its ProductItemView, shown
	/// in a window as the main window shows it, on the shared test database.
	/// </summary>
	[Collection(TestDatabase.Collection)]
	public class ProductTests : IDisposable
	{
		private readonly Form form;
		private readonly NomenControl nomen;

		/// <summary>
		/// The TestDatabase parameter ties the class to the xUnit collection fixture, so the shared
		/// database and cache exist before any control is built; each test gets a fresh form.
		/// </summary>
		public ProductTests(TestDatabase database)
		{
			form = new Form { Width = 1000, Height = 700 };
			nomen = new NomenControl { Dock = DockStyle.Fill };
			form.Controls.Add(nomen);
			// Showing the form creates the window handles, and DoEvents runs what that queues,
			// before a test looks up any control.
			form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			// Disposing the form also disposes the NomenControl it holds.
			form.Dispose();
		}

		/// <summary>
		/// Reads a private instance field by name. GetField returns null for an unknown name, which
		/// ends in a NullReferenceException here. A field declared only on a base class is not
		/// found through the runtime type this way.
		/// </summary>
		private T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Read anew on each use, so it gives whatever the control holds at that moment.
		/// </summary>
		private ProductItemView View
		{
			get { return Field<ProductItemView>(nomen, "productItemView"); }
		}

		/// <summary>
		/// Toolbar buttons are private ToolStripButton fields of NomenControl, named as the tests
		/// pass them.
		/// </summary>
		private void Click(string buttonName)
		{
			Field<ToolStripButton>(nomen, buttonName).PerformClick();
			Application.DoEvents();
		}

		private void ClickView(string buttonName)
		{
			// Names ending in "ProcessButton" are ToolStripButton fields of the view. Any other
			// name is searched as a Button through all nested controls, and the first match is
			// taken. An empty Find result throws IndexOutOfRangeException.
			if (buttonName.EndsWith("ProcessButton"))
				Field<ToolStripButton>(View, buttonName).PerformClick();
			else
				((Button)View.Controls.Find(buttonName, true)[0]).PerformClick();
			Application.DoEvents();
		}

		private Control Find(string name)
		{
			// Searches nested controls too; the first control with that name is taken.
			return View.Controls.Find(name, true)[0];
		}

		private DataRow Current
		{
			// The row behind the view's current position; the cast assumes the source is bound to
			// a DataView.
			get { return ((DataRowView)View.BindingSource.Current).Row; }
		}

		/// <summary>
		/// Paths in these tests have the form "type f&lt;folder id&gt; p&lt;product id&gt;", for
		/// example "0 f12 p34", or "0 p34" for a product with no folder. Setting SelectedNode
		/// raises the tree's selection handling that loads the view.
		/// </summary>
		private TreeNode Select(string path)
		{
			TreeNode node = nomen.TreeView.GetNodeByPath(path);
			nomen.TreeView.SelectedNode = node;
			Application.DoEvents();
			return node;
		}

		/// <summary>
		/// Values come in name/value pairs: an even index holds a column name and the next index
		/// holds its value. AddRow("FOLDER", "NAME", "X", "PARENTID", 0) sets two columns, and an
		/// odd count throws IndexOutOfRangeException at values[i + 1].
		/// </summary>
		private static DataRow AddRow(string table, params object[] values)
		{
			DataRow row = DataCache.MainDataSet.Tables[table].NewRow();
			// The ID is taken from DataCache before the row joins the table, so the returned row
			// already carries the key the tests select by.
			row["ID"] = DataCache.GenerateId(table);
			DataCache.EnsureUid(row);
			for (int i = 0; i < values.Length; i += 2)
				row[(string)values[i]] = values[i + 1];
			DataCache.MainDataSet.Tables[table].Rows.Add(row);
			// Writes the table at once; a false result fails the calling test here rather than
			// later.
			Assert.True(DataCache.UpdateTable(table, null));
			return row;
		}

		private static int AddFolder(string name, int productType)
		{
			// PARENTID 0 puts the folder at the top level. Tests then select it under the same
			// type digit they pass as productType.
			return (int)AddRow("FOLDER", "NAME", name, "PARENTID", 0, "PRODUCTTYPE", productType, "SALTMAX", 0.0)["ID"];
		}

		/// <summary>A product with all its figures, as ProductItemView.AddNew starts one.</summary>
		private static DataRow AddProduct(string name, int folderId, int productType, double white = 0, int state = 1)
		{
			// Every seeded product has 1000 g, a buy price of 100 and zero for all figures except
			// protein. State defaults to 1; state 2 marks a product no longer produced.
			return AddRow("PRODUCT", "NAME", name, "FOLDERID", folderId, "PRODUCTTYPE", productType, "STATE", state,
				"UNIT", "кг", "GRAMM", 1000.0, "BUYPRICE", 100.0, "WHITE", white, "GREASE", 0.0, "CH", 0.0, "DRY", 0.0,
				"SUGER", 0.0, "FAT", 0.0, "SALT", 0.0, "ALKO", 0.0, "PARTS", 0);
		}

		private static DataRow AddProcess(DataRow product, string name)
		{
			// No cold, hot or final loss, and marked as the product's default process.
			return AddRow("PROCESS", "PRODUCTID", product["ID"], "NAME", name, "COLDPROC", 0.0, "HOTPROC", 0.0,
				"FINALPROC", 0.0, "WHITE", 0.0, "GREASE", 0.0, "CH", 0.0, "ISDEFAULT", (short)1);
		}

		/// <summary>A default recipe of product with one line: 200 g of ingredient.</summary>
		private static DataRow AddRecipe(DataRow product, DataRow ingredient, DataRow process)
		{
			// Organization 1, number 1, today's date and one portion with a total of 200.
			DataRow recipe = AddRow("RECIPE", "PRODUCTID", product["ID"], "ORGANIZATIONID", 1, "NUMBER", 1,
				"RECIPEDATE", DateTime.Today, "ISDEFAULT", (short)1, "PARTS", 1.0, "TOTAL", 200.0);
			// Gross, net and output are all 200, so the line loses nothing.
			AddRow("RECIPEDETAIL", "RECIPEID", recipe["ID"], "PRODUCTID", ingredient["ID"], "PROCESSID", process["ID"],
				"BRUTTO", 200.0, "NETTO", 200.0, "TOTAL", 200.0, "NETTOFLAG", (short)1, "TOTALFLAG", (short)1, "SEMIFLAG", (short)0);
			return recipe;
		}

		/// <summary>A value read from the database itself, not from the cache.</summary>
		private static object DbValue(string sql, int id)
		{
			// A transaction of its own, committed after the read. ExecuteScalar gives null when no
			// row matches, which the delete test relies on. Counts come back as a provider numeric
			// type, hence the Convert.ToInt32 calls.
			FbTransaction tran = DataCache.BeginTransaction();
			FbCommand cmd = tran.Connection.CreateCommand();
			cmd.Transaction = tran;
			cmd.CommandText = sql;
			cmd.Parameters.AddWithValue("@ID", id);
			object value = cmd.ExecuteScalar();
			DataCache.CommitTransaction(tran);
			return value;
		}

		/// <summary>
		/// The new ingredient lands in the selected group and keeps its text fields, parts bit and
		/// both processes through a save and a fresh reselect.
		/// </summary>
		[Fact]
		public void Ingredient_CreateInAGroupWithTwoProcessesSaveAndReopen()
		{
			int groupId = AddFolder("Овощи", 0);
			// The group is selected first so that the new product takes its FOLDERID.
			Select("0 f" + groupId);
			Click("addIngrButton");
			Assert.True(View.IsNew);
			Find("nameTextBox").Text = "Картофель";
			Find("whiteTextBox").Text = "2";
			// Formatting with the current culture gives the decimal separator the text box
			// expects.
			Find("chTextBox").Text = 16.3.ToString();
			((CheckedListBox)Find("partsListBox")).SetItemChecked(0, true); // ГМО, bit 0
			ClickView("addProcessButton");
			ClickView("addProcessButton");
			((DataRowView)View.DetailBindingSource[1])["Name"] = "Варка";
			((DataRowView)View.DetailBindingSource[1])["HotProc"] = 20.0;
			ClickView("saveButton");

			int id = (int)Current["ID"];
			Assert.False(View.Modified);
			Assert.Equal("Картофель", nomen.TreeView.SelectedNode.Text);
			Assert.Equal(groupId, DbValue("select FOLDERID from PRODUCT where ID=@ID", id));
			Assert.Equal(16.3, DbValue("select CH from PRODUCT where ID=@ID", id));
			// Bit 0 alone gives the PARTS value 1.
			Assert.Equal(1, DbValue("select PARTS from PRODUCT where ID=@ID", id));
			Assert.Equal(2, Convert.ToInt32(DbValue("select count(*) from PROCESS where PRODUCTID=@ID", id)));
			Assert.Equal(20.0, DbValue("select HOTPROC from PROCESS where PRODUCTID=@ID and NAME='Варка'", id));

			// Going to the group and back to the product makes the view load it again from stored
			// data instead of keeping the edited state.
			Select("0 f" + groupId);
			Select("0 f" + groupId + " p" + id);
			Assert.Equal("2", Find("whiteTextBox").Text);
			Assert.True(((CheckedListBox)Find("partsListBox")).GetItemChecked(0));
			Assert.Equal(2, View.DetailBindingSource.Count);
		}

		/// <summary>
		/// Type 1 is a semi-finished good and type 2 is a dish. After the first save of either, the
		/// recipe view starts a new recipe for it.
		/// </summary>
		[Theory]
		[InlineData(1, "addSemiButton")]
		[InlineData(2, "addProductButton")]
		public void SemiAndDish_SavedThenTheirFirstRecipeStarts(int productType, string button)
		{
			int groupId = AddFolder("Группа " + productType, productType);
			Select(productType + " f" + groupId);
			Click(button);
			// A dish has only its name, state and remark.
			Assert.Equal(productType != 2, Find("detailPanel").Visible);
			Find("nameTextBox").Text = "Новый продукт " + productType;
			ClickView("saveButton");

			int id = (int)Current["ID"];
			Assert.Equal(productType, DbValue("select PRODUCTTYPE from PRODUCT where ID=@ID", id));
			ItemView recipeView = Field<ItemView>(nomen, "recipeItemView");
			Assert.True(recipeView.IsNew);
			// The new recipe's PRODUCTID is the product just saved.
			Assert.Equal(id, (int)((DataRowView)recipeView.BindingSource.Current)["PRODUCTID"]);
			((Button)recipeView.Controls.Find("cancelButton", true)[0]).PerformClick();
		}

		/// <summary>
		/// Cancel drops both an edited field and an unsaved added process. The cached row and the
		/// database keep the saved values.
		/// </summary>
		[Fact]
		public void Edit_CancelKeepsTheSavedValuesAndProcesses()
		{
			int groupId = AddFolder("Отмена", 0);
			DataRow product = AddProduct("Морковь", groupId, 0, 1.3);
			AddProcess(product, "Очистка");
			Select("0 f" + groupId + " p" + product["ID"]);
			Find("whiteTextBox").Text = "9";
			Assert.True(View.Modified);
			ClickView("addProcessButton");
			ClickView("cancelButton");

			Assert.False(View.Modified);
			Assert.Equal(1.3.ToString(), Find("whiteTextBox").Text);
			// The cached row still holds the seeded 1.3, so the edit never reached the row.
			Assert.Equal(1.3, (double)product["WHITE"]);
			Assert.Equal(1, View.DetailBindingSource.Count);
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from PROCESS where PRODUCTID=@ID", (int)product["ID"])));
		}

		[Fact]
		public void Delete_RemovesTheProductWithItsProcesses()
		{
			int groupId = AddFolder("Удаление", 0);
			DataRow product = AddProduct("Свёкла", groupId, 0);
			int id = (int)product["ID"];
			AddProcess(product, "Варка");
			Select("0 f" + groupId + " p" + id);
			// DialogAnswerer answers Yes to the confirmation and keeps the text of each dialog it
			// answers in Seen.
			using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
			{
				Click("deleteNodeButton");
				Assert.Contains(answerer.Seen, s => s.Contains("Удалить продукт?"));
			}
			Assert.Empty(nomen.TreeView.Nodes.Find("p" + id, true));
			Assert.Null(DbValue("select ID from PRODUCT where ID=@ID", id));
			// The product's processes are deleted together with it.
			Assert.Equal(0, Convert.ToInt32(DbValue("select count(*) from PROCESS where PRODUCTID=@ID", id)));
		}

		/// <summary>
		/// An ingredient used in a semi-finished good's recipe is not deleted. Its process must
		/// also still be in the cache, so that the next save, which writes the whole PROCESS table,
		/// does not remove it.
		/// </summary>
		[Fact]
		public void Delete_RefusedForAnIngredientInARecipeKeepsItsProcesses()
		{
			DataRow ingredient = AddProduct("Горчица", 0, 0);
			DataRow process = AddProcess(ingredient, "Без обработки");
			// Only the recipe line refers to the ingredient; the semi-finished good itself sits in
			// its own folder.
			AddRecipe(AddProduct("Заправка", AddFolder("Отказ в удалении", 1), 1), ingredient, process);
			// With FOLDERID 0 the ingredient hangs directly under the type root, so its path has
			// no folder part.
			Select("0 p" + ingredient["ID"]);
			using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
			{
				Click("deleteNodeButton");
				Assert.Contains(answerer.Seen, s => s.Contains("Не возможно удалить"));
				// The next save writes the whole PROCESS table.
				Find("whiteTextBox").Text = "3";
				ClickView("saveButton");
			}
			// One process row in the database shows it survived both the refusal and the later
			// save.
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from PROCESS where PRODUCTID=@ID", (int)ingredient["ID"])));
		}

		/// <summary>
		/// The view is left on the carrot's second process, then switches to a potato that has only
		/// one process. It must show the potato's own figures and its single process.
		/// </summary>
		[Fact]
		public void Switch_FromASecondProcessShowsTheNextProductWithItsProcess()
		{
			int groupId = AddFolder("Переход", 0);
			DataRow carrot = AddProduct("Морковь", groupId, 0, 1.3);
			AddProcess(carrot, "Очистка");
			AddProcess(carrot, "Варка");
			DataRow potato = AddProduct("Картофель", groupId, 0, 2.0);
			AddProcess(potato, "Мойка");
			Select("0 f" + groupId + " p" + carrot["ID"]);
			// Position 1 exists only for the carrot; the potato's detail list has just index 0.
			View.DetailBindingSource.Position = 1;
			Select("0 f" + groupId + " p" + potato["ID"]);

			// The seeded 2.0 appears in the text box as "2".
			Assert.Equal("2", Find("whiteTextBox").Text);
			Assert.Equal("Мойка", ((DataRowView)View.DetailBindingSource.Current)["Name"]);
		}

		[Fact]
		public void Move_PutsTheProductIntoAnotherGroup()
		{
			int groupId = AddFolder("Откуда", 0);
			int targetId = AddFolder("Куда", 0);
			int id = (int)AddProduct("Лук", groupId, 0)["ID"];
			Select("0 f" + groupId + " p" + id);
			// The answerer receives each dialog. For the folder picker it selects the target group
			// before answering OK.
			using (new DialogAnswerer(dialog =>
			{
				SelectItemForm select = dialog as SelectItemForm;
				if (select != null)
					select.TreeView.SelectedNode = select.TreeView.GetNodeByPath("0 f" + targetId);
				return DialogResult.OK;
			}))
			{
				Click("moveButton");
			}
			Assert.Equal(targetId, DbValue("select FOLDERID from PRODUCT where ID=@ID", id));
		}

		/// <summary>
		/// The copy of a semi-finished good gets its own ID and keeps the name. It brings its
		/// process and a default recipe with the one ingredient line.
		/// </summary>
		[Fact]
		public void Copy_BringsProcessesAndTheDefaultRecipe()
		{
			int groupId = AddFolder("Копирование", 1);
			DataRow ingredient = AddProduct("Мука", 0, 0);
			DataRow flourProcess = AddProcess(ingredient, "Просеивание");
			DataRow semi = AddProduct("Тесто", groupId, 1);
			AddProcess(semi, "Раскатка");
			AddRecipe(semi, ingredient, flourProcess);
			Select("1 f" + groupId + " p" + semi["ID"]);
			Click("copyToolStripButton");

			// After copying, the tree selects the copy, whose Tag holds the new product ID.
			int copyId = (int)nomen.TreeView.SelectedNode.Tag;
			Assert.NotEqual((int)semi["ID"], copyId);
			Assert.Equal("Тесто", DbValue("select NAME from PRODUCT where ID=@ID", copyId));
			Assert.Equal("Раскатка", DbValue("select NAME from PROCESS where PRODUCTID=@ID", copyId));
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from RECIPE where PRODUCTID=@ID and ISDEFAULT=1", copyId)));
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from RECIPEDETAIL d join RECIPE r on r.ID=d.RECIPEID where r.PRODUCTID=@ID", copyId)));
		}

		/// <summary>
		/// Saving an ingredient recomputes the semi-finished goods whose default recipes use it,
		/// except those no longer produced (state 2). 200 g of an ingredient with 30 g protein per
		/// 100 g and no losses give the semi-finished good 30 g per 100 g.
		/// </summary>
		[Theory]
		[InlineData(1, 30.0)]
		[InlineData(2, 5.0)]
		public void IngredientSave_RecomputesTheSemiproductsMadeOfIt(int semiState, double expectedWhite)
		{
			// Worked case: the recipe uses 200 g of an ingredient now at 30 g protein per 100 g,
			// and nothing is lost. That is 60 g of protein in 200 g of output, so a state-1 good
			// gets 30. A state-2 good keeps its seeded 5.
			int groupId = AddFolder("Пересчёт", 1);
			DataRow ingredient = AddProduct("Творог " + semiState, 0, 0, 5.0);
			DataRow process = AddProcess(ingredient, "Без обработки");
			DataRow semi = AddProduct("Начинка " + semiState, groupId, 1, 5.0, semiState);
			AddRecipe(semi, ingredient, process);
			Select("0 p" + ingredient["ID"]);
			Find("whiteTextBox").Text = "30";
			ClickView("saveButton");

			// The semi-finished good's figure is read from the database, so the test sees what the
			// save wrote.
			Assert.Equal(expectedWhite, DbValue("select WHITE from PRODUCT where ID=@ID", (int)semi["ID"]));
			Assert.Equal(30.0, DbValue("select WHITE from PRODUCT where ID=@ID", (int)ingredient["ID"]));
		}

		/// <summary>Every semi-finished good made of the ingredient is recomputed, however many there are.</summary>
		[Fact]
		public void IngredientSave_RecomputesEachOfManySemiproducts()
		{
			// Eleven goods share the ingredient, each with its own default recipe; each one must
			// end at 30 after a single save of the ingredient.
			int groupId = AddFolder("Пересчёт всех", 1);
			DataRow ingredient = AddProduct("Сметана", 0, 0, 5.0);
			DataRow process = AddProcess(ingredient, "Без обработки");
			DataRow[] semis = Enumerable.Range(1, 11).Select(i => AddProduct("Соус " + i, groupId, 1, 5.0)).ToArray();
			foreach (DataRow semi in semis)
				AddRecipe(semi, ingredient, process);
			Select("0 p" + ingredient["ID"]);
			Find("whiteTextBox").Text = "30";
			ClickView("saveButton");

			Assert.All(semis, semi => Assert.Equal(30.0, DbValue("select WHITE from PRODUCT where ID=@ID", (int)semi["ID"])));
		}
	}
}
