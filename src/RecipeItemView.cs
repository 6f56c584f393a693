/*
 * Edits one recipe row held by the base view's BindingSource. Its composition lines from
 * DataCache.MainDataSet.RECIPEDETAIL are shown in a grid through a DataView that is filtered to
 * the current recipe's ID and sorted by ORDERNUMBER. DataBind must run before the view is used: it
 * adds the field bindings, creates DetailBindingSource and subscribes to the recipe source's
 * events. Line changes, recipe item changes and portion edits all lead to RefreshTotals, which
 * builds a Calculator over the lines and, while the recipe is modified, writes the yield into
 * TOTAL and PRODUCTTOTAL. Every composition change first opens the recipe through the base
 * BeginEdit(true). The photo bypasses that edit and is read and written directly through
 * DataCache.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;

namespace FenroNo
{
	/// <summary>
	/// Edits one recipe (RECIPE row) of a semi-finished good or dish: its number, date,
	/// organization, default flag, portions, price and texts, the composition (RECIPEDETAIL rows
	/// through FK_RECIPE_RECIPEDETAIL) with the figures Calculator gives for it, and the photo.
	/// </summary>
	public class RecipeItemView : ItemView
	{
		/// <summary>
		/// Column indices in the order InitializeComponent adds the grid columns. The three flag
		/// columns come last, so any index of ColNettoFlag or above is treated as a flag column.
		/// </summary>
		private const int ColName = 0;
		private const int ColProcess = 1;
		private const int ColBrutto = 2;
		private const int ColNetto = 3;
		private const int ColTotal = 4;
		private const int ColNettoFlag = 5;
		private const int ColTotalFlag = 6;
		private const int ColSemiFlag = 7;

		private Panel rootPanel;
		private Label headerLabel;
		private Panel fieldsPanel;
		private TextBox numberTextBox;
		private DateTimePicker datePicker;
		private TextBox orgTextBox;
		private Button orgButton;
		private CheckBox defaultCheckBox;
		private TextBox partsTextBox;
		private TextBox priceTextBox;
		private TabControl tabControl;
		private ToolStrip gridToolStrip;
		private ToolStripButton addButton;
		private ToolStripButton addHeaderButton;
		private ToolStripButton deleteButton;
		private ToolStripButton upButton;
		private ToolStripButton downButton;
		private ToolStripButton importButton;
		private DataGridView grid;
		private ContextMenuStrip processMenu;
		private Label totalsLabel;
		private TextBox techTextBox;
		private TextBox techSrcTextBox;
		private TextBox viewTextBox;
		private TextBox colorTextBox;
		private TextBox consistTextBox;
		private TextBox tasteTextBox;
		private TextBox menuSpecTextBox;
		private TextBox storeTextBox;
		private SmoothPictureBox photoBox;
		private Button loadPhotoButton;
		private Button deletePhotoButton;
		/// <summary>
		/// Set while RefreshTotals runs, so that any event raised by its own writes to the recipe
		/// row does not start it again.
		/// </summary>
		private bool calculating;
		/// <summary>
		/// Set while FillFlags writes the unbound check box cells, so grid_CellValueChanged does
		/// not copy those values back into the rows and ListChanged does not start FillFlags again.
		/// </summary>
		private bool fillingFlags;
		/// <summary>
		/// Bold copy of the grid font, created on first use by grid_CellFormatting and reused for
		/// every heading line.
		/// </summary>
		private Font headerFont;
		/// <summary>
		/// The current recipe's lines, refiltered by FilterDetails; DetailBindingSource wraps it
		/// and the grid shows it.
		/// </summary>
		private DataView detailView;
		/// <summary>
		/// Controls whose edits begin editing; given to AddModifyEventSender once they are bound,
		/// because Mono pushes a binding's first value before the control lists the binding.
		/// </summary>
		private System.Collections.Generic.List<Control> modifyEventSenders = new System.Collections.Generic.List<Control>();

		/// <summary>
		/// Until DataBind is called, RecipeRow is null and the handlers hooked here find no recipe.
		/// </summary>
		public RecipeItemView()
		{
			InitializeComponent();
			BeforeAcceptChanges += new ItemViewBeforeAcceptChangesEventHandler(RecipeItemView_BeforeAcceptChanges);
			AcceptChanges += new ItemViewAcceptChangesEventHandler(RecipeItemView_AcceptChanges);
			CancelChanges += new ItemViewCancelChangesEventHandler(RecipeItemView_CancelChanges);
			ItemBeginEdit += new ItemViewBeginEditEventHandler(RecipeItemView_ItemBeginEdit);
		}

		/// <summary>
		/// The product's name, shown as the heading of the view.
		/// </summary>
		public string RecipeName
		{
			get { return headerLabel.Text; }
			set { headerLabel.Text = value; }
		}

		/// <summary>
		/// The recipe under the binding source's cursor; null before DataBind or when the source
		/// has no current item.
		/// </summary>
		private DataRow RecipeRow
		{
			get
			{
				DataRowView view = BindingSource != null ? BindingSource.Current as DataRowView : null;
				return view != null ? view.Row : null;
			}
		}

		public override void DataBind(BindingSource bindingSource)
		{
			base.DataBind(bindingSource);

			// Formatting is enabled on each binding, so values are converted between the column
			// types and text in both directions.
			numberTextBox.DataBindings.Add("Text", bindingSource, "NUMBER", true);
			datePicker.DataBindings.Add("Value", bindingSource, "RECIPEDATE", true);
			partsTextBox.DataBindings.Add("Text", bindingSource, "PARTS", true);
			priceTextBox.DataBindings.Add("Text", bindingSource, "PRICE", true);
			techTextBox.DataBindings.Add("Text", bindingSource, "TECH", true);
			techSrcTextBox.DataBindings.Add("Text", bindingSource, "TECHSRC", true);
			viewTextBox.DataBindings.Add("Text", bindingSource, "PRODUCTVIEW", true);
			colorTextBox.DataBindings.Add("Text", bindingSource, "COLOR", true);
			consistTextBox.DataBindings.Add("Text", bindingSource, "CONSIST", true);
			tasteTextBox.DataBindings.Add("Text", bindingSource, "TASTE", true);
			menuSpecTextBox.DataBindings.Add("Text", bindingSource, "MENUSPEC", true);
			storeTextBox.DataBindings.Add("Text", bindingSource, "STORE", true);
			// ISDEFAULT is a short (0/1), the check box shows it as a flag.
			Binding defaultBinding = new Binding("Checked", bindingSource, "ISDEFAULT", true);
			defaultBinding.Format += delegate (object sender, ConvertEventArgs e)
			{
				// Any value other than a short 1, including DBNull, shows the box unchecked.
				e.Value = e.Value is short && (short)e.Value == 1;
			};
			defaultBinding.Parse += delegate (object sender, ConvertEventArgs e)
			{
				// The checked state is written back as a short, matching the column's 0/1 values.
				e.Value = (bool)e.Value ? (short)1 : (short)0;
			};
			defaultCheckBox.DataBindings.Add(defaultBinding);
			// The organization box shows the name of ORGANIZATIONID and never writes back; the
			// organization is changed only through SelectOrgForm.
			Binding orgBinding = new Binding("Text", bindingSource, "ORGANIZATIONID", true, DataSourceUpdateMode.Never);
			orgBinding.Format += delegate (object sender, ConvertEventArgs e)
			{
				// A DBNull or unknown organization id shows an empty box.
				DataRow orgRow = e.Value is int ? DataCache.GetRowById("ORGANIZATION", (int)e.Value) : null;
				e.Value = orgRow != null ? orgRow["NAME"].ToString() : string.Empty;
			};
			orgTextBox.DataBindings.Add(orgBinding);

			// The composition is the current recipe's lines in line order; the filter follows the
			// current recipe (Mono's BindingSource takes neither a relation as data member nor
			// a sort).
			detailView = new DataView(DataCache.MainDataSet.RECIPEDETAIL, "RECIPEID=-1", "ORDERNUMBER", DataViewRowState.CurrentRows);
			// The view is created with the placeholder filter RECIPEID=-1, and FilterDetails
			// switches it to the current recipe before the grid is given the source.
			DetailBindingSource = new BindingSource(detailView, null);
			FilterDetails();
			grid.DataSource = DetailBindingSource;

			// These controls were collected while they were built; see modifyEventSenders for why
			// they are registered only now.
			foreach (Control control in modifyEventSenders)
			{
				AddModifyEventSender(control);
			}

			// CurrentChanged follows a move to another recipe, and CurrentItemChanged follows
			// changes within the same recipe.
			bindingSource.CurrentChanged += new EventHandler(bindingSource_CurrentChanged);
			bindingSource.CurrentItemChanged += new EventHandler(bindingSource_CurrentItemChanged);
			// PARTS changes every per-portion figure; the typed portions reach the row when the box is
			// validated, which CurrentItemChanged does not follow while the recipe is edited.
			partsTextBox.Validated += delegate { RefreshTotals(); };
			DetailBindingSource.ListChanged += new ListChangedEventHandler(DetailBindingSource_ListChanged);
			// With no current recipe the view is disabled, so the user cannot start edits that
			// read RecipeRow fields.
			Enabled = (BindingSource.Current != null);
		}

		/// <summary>
		/// A new recipe gets the default organization and the next number; NomenControl sets its
		/// date, product and default flag.
		/// </summary>
		public override bool AddNew()
		{
			if (!base.AddNew())
			{
				return false;
			}
			DataRow recipeRow = RecipeRow;
			// Without a default organization, ORGANIZATIONID keeps whatever value base.AddNew
			// left.
			DataRow orgRow = DataCache.GetDefaultOrganization();
			if (orgRow != null)
			{
				recipeRow["ORGANIZATIONID"] = (int)orgRow["ID"];
			}
			recipeRow["NUMBER"] = DataCache.GetNextRecipeNumber();
			// Calculator divides every line by the portions, so a new recipe starts with one.
			if (recipeRow["PARTS"] == DBNull.Value)
			{
				recipeRow["PARTS"] = 1.0;
			}
			// PRICE and TOTAL start at 0, so the new row holds numbers rather than DBNull.
			if (recipeRow["PRICE"] == DBNull.Value)
			{
				recipeRow["PRICE"] = 0.0;
			}
			if (recipeRow["TOTAL"] == DBNull.Value)
			{
				recipeRow["TOTAL"] = 0.0;
			}
			return true;
		}

		/// <summary>
		/// After the base refresh, this repeats what a change of current recipe does: enable the
		/// view, filter the lines, load the photo, then recompute the totals.
		/// </summary>
		public override void RefreshContent()
		{
			base.RefreshContent();
			Enabled = (BindingSource.Current != null);
			FilterDetails();
			UpdatePhoto();
			RefreshTotals();
		}

		private void FilterDetails()
		{
			DataRow recipeRow = RecipeRow;
			// For recipe ID 42 the filter becomes RECIPEID=42; with no recipe it falls back to -1
			// and the grid shows no lines.
			detailView.RowFilter = "RECIPEID=" + (recipeRow != null ? recipeRow["ID"] : -1);
		}

		/// <summary>
		/// A newly current recipe needs its own lines, photo and figures, and the view is disabled
		/// when nothing is current.
		/// </summary>
		private void bindingSource_CurrentChanged(object sender, EventArgs e)
		{
			Enabled = (BindingSource.Current != null);
			FilterDetails();
			UpdatePhoto();
			RefreshTotals();
		}

		private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
			RefreshTotals();
		}

		/// <summary>
		/// Every added, removed, reordered or edited line recomputes the totals. The check box
		/// cells are unbound, so they are refilled from the rows unless FillFlags is already
		/// running.
		/// </summary>
		private void DetailBindingSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			RefreshTotals();
			if (!fillingFlags)
			{
				FillFlags();
			}
		}

		/// <summary>
		/// The photo buttons depend on the edit state, so they are rechecked when an edit starts,
		/// is cancelled or is accepted.
		/// </summary>
		private void RecipeItemView_ItemBeginEdit(object sender, EventArgs e)
		{
			UpdatePhotoButtons();
		}

		private void RecipeItemView_CancelChanges(object sender, EventArgs e)
		{
			// After a cancel, the totals are recomputed from whatever values the rows hold.
			UpdatePhotoButtons();
			RefreshTotals();
		}

		private void RecipeItemView_BeforeAcceptChanges(object sender, CancelEventArgs e)
		{
			// Pending edits are pushed down in order: the grid cell into its line, the line into
			// the table, then the recipe fields. RefreshTotals can then write TOTAL and
			// PRODUCTTOTAL from the committed lines before the save.
			grid.EndEdit();
			DetailBindingSource.EndEdit();
			BindingSource.EndEdit();
			RefreshTotals();
		}

		/// <summary>
		/// After the default recipe of a semi-finished good is saved, the good takes its cost and
		/// nutrition from this recipe.
		/// </summary>
		private void RecipeItemView_AcceptChanges(object sender, EventArgs e)
		{
			UpdatePhotoButtons();
			DataRow recipeRow = RecipeRow;
			// The cast requires ISDEFAULT to hold a short. A recipe that is not the default leaves
			// the product untouched.
			if (recipeRow == null || (short)recipeRow["ISDEFAULT"] != 1)
			{
				return;
			}
			DataRow productRow = DataCache.GetRowById("PRODUCT", (int)recipeRow["PRODUCTID"]);
			// Only a product with PRODUCTTYPE 1 receives the figures, and UpdateTable then writes
			// the Product table.
			if (productRow != null && (int)productRow["PRODUCTTYPE"] == 1)
			{
				DataCache.SetSemiproductData(productRow, CreateCalculator(recipeRow));
				DataCache.UpdateTable("Product", null);
			}
		}

		/// <summary>
		/// Builds a separate view over the given recipe's current lines in ORDERNUMBER order
		/// instead of using detailView, so it works for any recipe row. PARTS is cast to double,
		/// which throws if it is DBNull; RefreshTotals checks for that before calling.
		/// </summary>
		private static Calculator CreateCalculator(DataRow recipeRow)
		{
			DataView details = new DataView(DataCache.MainDataSet.RECIPEDETAIL, "RECIPEID=" + recipeRow["ID"], "ORDERNUMBER", DataViewRowState.CurrentRows);
			return new Calculator(details, 0, (double)recipeRow["PARTS"]);
		}

		/// <summary>
		/// Shows the figures of the current composition. While the recipe is edited the yield
		/// (TOTAL) and the complex yield text (PRODUCTTOTAL) are written to the recipe.
		/// </summary>
		internal string TotalsText
		{
			// The label text, which is empty when RefreshTotals found no usable portion count.
			get { return totalsLabel.Text; }
		}

		private void RefreshTotals()
		{
			DataRow recipeRow = RecipeRow;
			// Missing PARTS, or zero or negative portions, leave the figures blank instead of
			// dividing by them. The calculating flag also stops a nested call caused by the writes
			// below.
			if (calculating || recipeRow == null || recipeRow["PARTS"] == DBNull.Value || (double)recipeRow["PARTS"] <= 0)
			{
				totalsLabel.Text = string.Empty;
				return;
			}
			calculating = true;
			try
			{
				Calculator calc = CreateCalculator(recipeRow);
				// Outside an edit, the recipe row is only read.
				if (Modified)
				{
					// Each value is written only when it differs, so an unchanged total raises no
					// extra row change.
					if (recipeRow["TOTAL"] == DBNull.Value || (double)recipeRow["TOTAL"] != calc.ProductTotal)
					{
						recipeRow["TOTAL"] = calc.ProductTotal;
					}
					if (recipeRow["PRODUCTTOTAL"].ToString() != calc.ComplexTotal)
					{
						recipeRow["PRODUCTTOTAL"] = calc.ComplexTotal;
					}
				}
				// With the "0.##" format a yield of 152.5 shows as 152.5 and 150.0 as 150.
				// Kilojoules are rounded to whole numbers.
				totalsLabel.Text =
					"Выход порции: " + calc.ProductTotal.ToString("0.##") + " г (" + calc.ComplexTotal + ")" +
					"     Себестоимость порции: " + calc.Cost.ToString("0.00") + Environment.NewLine +
					"На порцию:  белки " + calc.White.ToString("0.##") + " г, жиры " + calc.Grease.ToString("0.##") +
					" г, углеводы " + calc.Ch.ToString("0.##") + " г, энергетическая ценность " + calc.Cal.ToString("0.##") +
					" ккал (" + calc.CalJ.ToString("0") + " кДж)" + Environment.NewLine +
					"На 100 г:  белки " + calc.White100.ToString("0.##") + " г, жиры " + calc.Grease100.ToString("0.##") +
					" г, углеводы " + calc.Ch100.ToString("0.##") + " г, энергетическая ценность " + calc.Cal100.ToString("0.##") +
					" ккал (" + calc.Cal100J.ToString("0") + " кДж)";
			}
			finally
			{
				calculating = false;
			}
		}

		#region Composition

		private DataRow CurrentDetailRow
		{
			get
			{
				DataRowView view = DetailBindingSource.Current as DataRowView;
				return view != null ? view.Row : null;
			}
		}

		/// <summary>
		/// Orders the product's processes by ISDEFAULT descending, then ID, so a default process
		/// comes first; for example ID 9 with ISDEFAULT 1 wins over ID 7 with 0. Returns 0 when the
		/// product has no process, and callers refuse such a product.
		/// </summary>
		private static int DefaultProcessId(int productId)
		{
			DataRow[] processes = DataCache.MainDataSet.PROCESS.Select("PRODUCTID=" + productId, "ISDEFAULT desc, ID");
			return processes.Length > 0 ? (int)processes[0]["ID"] : 0;
		}

		/// <summary>
		/// Adds a line after the last one: a product line with the product's default process, or a
		/// heading (productId 0) with its text.
		/// </summary>
		private DataRow AddDetailRow(int productId, int processId, string text)
		{
			DataRow recipeRow = RecipeRow;
			// The new line goes after the largest ORDERNUMBER among the recipe's current lines:
			// with 1, 2 and 5 it gets 6, and with no lines it gets 1.
			int orderNumber = 0;
			foreach (DataRow detail in DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + recipeRow["ID"]))
			{
				orderNumber = Math.Max(orderNumber, (int)detail["ORDERNUMBER"]);
			}
			DataRow row = DataCache.MainDataSet.RECIPEDETAIL.NewRow();
			row["ID"] = DataCache.GenerateId("RecipeDetail");
			row["RECIPEID"] = recipeRow["ID"];
			row["ORDERNUMBER"] = orderNumber + 1;
			row["PRODUCTID"] = productId;
			row["PROCESSID"] = processId;
			row["BRUTTO"] = 0.0;
			row["NETTO"] = 0.0;
			row["TOTAL"] = 0.0;
			// NETTOFLAG and TOTALFLAG start set for a product line and clear for a heading.
			row["NETTOFLAG"] = (short)(productId != 0 ? 1 : 0);
			row["TOTALFLAG"] = (short)(productId != 0 ? 1 : 0);
			row["SEMIFLAG"] = (short)0;
			if (text != null)
			{
				row["TEXT"] = text;
			}
			// Adding the row to the table puts it into detailView, whose ListChanged refreshes the
			// totals and flags.
			DataCache.MainDataSet.RECIPEDETAIL.Rows.Add(row);
			return row;
		}

		/// <summary>
		/// Asks for an ingredient or semi-finished good in the catalogue tree; returns its id or 0.
		/// </summary>
		private int SelectProduct()
		{
			using (SelectItemForm dialog = new SelectItemForm())
			{
				dialog.Text = "Выберите ингредиент или полуфабрикат";
				dialog.TreeView.ShowRecipes = false;
				dialog.TreeView.ShowProducts = false;
				dialog.TreeView.ShowFoldersOnly = false;
				dialog.TreeView.Init();
				dialog.SelectFolder = false;
				dialog.SelectProduct = true;
				// A node without a Tag is not a product and counts as no choice.
				if (dialog.ShowDialog(DialogOwner.For(this)) == DialogResult.OK && dialog.TreeView.SelectedNode != null && dialog.TreeView.SelectedNode.Tag != null)
				{
					int productId = (int)dialog.TreeView.SelectedNode.Tag;
					// A product without processes is refused with a message and gives 0, the same
					// as a cancel.
					if (DefaultProcessId(productId) == 0)
					{
						MessageBox.Show(DialogOwner.For(this), "У продукта «" + DataCache.GetRowById("PRODUCT", productId)["NAME"] + "» не задано ни одного процесса обработки.");
						return 0;
					}
					return productId;
				}
			}
			return 0;
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			int productId = SelectProduct();
			if (productId != 0)
			{
				AddProductLine(productId);
			}
		}

		/// <summary>
		/// Adds a line of the product with its default process.
		/// </summary>
		internal DataRow AddProductLine(int productId)
		{
			// If the recipe cannot be opened for editing, nothing is added and null is returned.
			if (!BeginEdit(true))
			{
				return null;
			}
			DataRow row = AddDetailRow(productId, DefaultProcessId(productId), null);
			// The new line has the largest order number, so it is last in the sorted view and
			// SelectLastRow lands on it.
			SelectLastRow();
			return row;
		}

		private void addHeaderButton_Click(object sender, EventArgs e)
		{
			if (AddHeaderLine("Новый раздел") != null)
			{
				// The heading is now the last grid row; typing starts in its name cell with the
				// text selected.
				grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[ColName];
				grid.BeginEdit(true);
			}
		}

		internal DataRow AddHeaderLine(string text)
		{
			if (!BeginEdit(true))
			{
				return null;
			}
			DataRow row = AddDetailRow(0, 0, text);
			SelectLastRow();
			return row;
		}

		private void SelectLastRow()
		{
			if (DetailBindingSource.Count > 0)
			{
				DetailBindingSource.Position = DetailBindingSource.Count - 1;
			}
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			if (DetailBindingSource.Current != null && BeginEdit(true))
			{
				// RemoveCurrent deletes the row through the view. The other lines keep their order
				// numbers, and the gap this leaves does not affect the sort.
				DetailBindingSource.RemoveCurrent();
			}
		}

		private void MoveLine(int step)
		{
			// Swaps ORDERNUMBER with the neighbouring line in view order; at position 2 with step
			// -1, the lines at 1 and 2 exchange numbers. Nothing happens at either end or when no
			// line is current.
			int position = DetailBindingSource.Position;
			int target = position + step;
			if (position < 0 || target < 0 || target >= DetailBindingSource.Count || !BeginEdit(true))
			{
				return;
			}
			DataRow row = ((DataRowView)DetailBindingSource[position]).Row;
			DataRow other = ((DataRowView)DetailBindingSource[target]).Row;
			object orderNumber = row["ORDERNUMBER"];
			row["ORDERNUMBER"] = other["ORDERNUMBER"];
			other["ORDERNUMBER"] = orderNumber;
			// The view re-sorts after the swap, so the moved line is found again by its ID rather
			// than by position.
			DetailBindingSource.Position = DetailBindingSource.Find("ID", row["ID"]);
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			MoveLine(-1);
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			MoveLine(1);
		}

		private static bool IsHeaderRow(DataRow row)
		{
			// A heading is any line with PRODUCTID 0, as AddDetailRow creates it.
			return (int)row["PRODUCTID"] == 0;
		}

		private DataRow GridRow(int rowIndex)
		{
			// Out-of-range indexes, such as -1 for the grid's column header row, give null.
			DataRowView view = rowIndex >= 0 && rowIndex < grid.Rows.Count ? grid.Rows[rowIndex].DataBoundItem as DataRowView : null;
			return view != null ? view.Row : null;
		}

		private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			DataRow row = GridRow(e.RowIndex);
			// Deleted or detached rows are skipped, because reading their current fields throws.
			if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
			{
				return;
			}
			if (IsHeaderRow(row))
			{
				// A heading shows only its text, in bold.
				if (e.ColumnIndex != ColName)
				{
					// Flag columns need a bool even when blank, and text columns need an empty
					// string.
					e.Value = e.ColumnIndex >= ColNettoFlag ? (object)false : string.Empty;
					e.FormattingApplied = true;
				}
				if (headerFont == null)
				{
					headerFont = new Font(grid.Font, FontStyle.Bold);
				}
				e.CellStyle.Font = headerFont;
				e.CellStyle.BackColor = SystemColors.ControlLight;
				return;
			}
			if (e.ColumnIndex == ColName)
			{
				// The name column is bound to TEXT, but a product line shows the product's name
				// instead.
				DataRow productRow = DataCache.GetRowById("PRODUCT", (int)row["PRODUCTID"]);
				e.Value = productRow != null ? productRow["NAME"].ToString() : string.Empty;
				e.FormattingApplied = true;
			}
			else if (e.ColumnIndex == ColProcess)
			{
				// The process column is bound to PROCESSID, and the id is shown as the process
				// name.
				DataRow processRow = DataCache.GetRowById("PROCESS", (int)row["PROCESSID"]);
				e.Value = processRow != null ? processRow["NAME"].ToString() : string.Empty;
				e.FormattingApplied = true;
			}
		}

		private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			DataRow row = GridRow(e.RowIndex);
			// Only a heading's text and a product line's amounts and flags are typed in; product
			// and process are picked.
			bool header = row != null && IsHeaderRow(row);
			// For example, editing NETTO on a heading, or the name cell of a product line, is
			// cancelled. A failed BeginEdit also cancels the cell edit.
			if (row == null || e.ColumnIndex == ColProcess || (header ? e.ColumnIndex != ColName : e.ColumnIndex == ColName) || !BeginEdit(true))
			{
				e.Cancel = true;
			}
		}

		private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			DataRow row = GridRow(e.RowIndex);
			// A negative column index is the row header cell, which does nothing.
			if (row == null || e.ColumnIndex < 0)
			{
				return;
			}
			if (IsHeaderRow(row) || e.ColumnIndex != ColName)
			{
				// A double click opens the cell for typing, as F2 does.
				grid.BeginEdit(true);
				return;
			}
			// On a product line's name cell, the product is replaced, its process is reset to the
			// new product's default, and net and gross are recomputed from the existing output.
			int productId = SelectProduct();
			if (productId != 0 && BeginEdit(true))
			{
				row["PRODUCTID"] = productId;
				row["PROCESSID"] = DefaultProcessId(productId);
				CalcFromOutput(row);
			}
		}

		/// <summary>
		/// A click on the process of a product line offers that product's processes.
		/// </summary>
		private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			DataRow row = GridRow(e.RowIndex);
			if (row == null || IsHeaderRow(row) || e.ColumnIndex != ColProcess)
			{
				return;
			}
			// The menu is rebuilt on every click from the product's processes in name order, with
			// the line's current process checked.
			processMenu.Items.Clear();
			foreach (DataRow processRow in DataCache.MainDataSet.PROCESS.Select("PRODUCTID=" + row["PRODUCTID"], "NAME"))
			{
				ToolStripMenuItem item = new ToolStripMenuItem(processRow["NAME"].ToString());
				item.Tag = processRow["ID"];
				item.Checked = processRow["ID"].Equals(row["PROCESSID"]);
				item.Click += new EventHandler(processItem_Click);
				processMenu.Items.Add(item);
			}
			// The line is kept in the menu's Tag, so processItem_Click knows which row to change.
			processMenu.Tag = row;
			Rectangle cell = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			processMenu.Show(grid, new Point(cell.Left, cell.Bottom));
		}

		private void processItem_Click(object sender, EventArgs e)
		{
			DataRow row = (DataRow)processMenu.Tag;
			if (BeginEdit(true))
			{
				// The item's Tag holds the ID value taken from the process row.
				row["PROCESSID"] = ((ToolStripItem)sender).Tag;
				CalcFromOutput(row);
			}
		}

		/// <summary>
		/// An output with a process gives the net and gross through the process losses.
		/// </summary>
		private static void CalcFromOutput(DataRow row)
		{
			DataRow processRow = DataCache.GetRowById("PROCESS", (int)row["PROCESSID"]);
			// When no process is found, or the output is 0 or less, net and gross are left as they
			// are.
			if (processRow != null && (double)row["TOTAL"] > 0)
			{
				DataCache.CalcBruttoNetto(row, processRow, (double)row["TOTAL"]);
			}
		}

		private void FillFlags()
		{
			fillingFlags = true;
			try
			{
				// In every grid row, a flag cell shows true only when the row's column of the same
				// name holds 1. Headings and unbound rows show false.
				for (int i = 0; i < grid.Rows.Count; i++)
				{
					DataRow row = GridRow(i);
					for (int column = ColNettoFlag; column <= ColSemiFlag; column++)
					{
						grid.Rows[i].Cells[column].Value = row != null && !IsHeaderRow(row) && (short)row[grid.Columns[column].Name] == 1;
					}
				}
			}
			finally
			{
				fillingFlags = false;
			}
		}

		private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			DataRow row = GridRow(e.RowIndex);
			if (row == null || IsHeaderRow(row))
			{
				return;
			}
			// Flag columns write 1 or 0 back to the column named like the grid column, except
			// while FillFlags is setting them.
			if (e.ColumnIndex >= ColNettoFlag)
			{
				if (!fillingFlags)
				{
					row[grid.Columns[e.ColumnIndex].Name] = (short)(Equals(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, true) ? 1 : 0);
				}
				return;
			}
			// Only the output column drives a recalculation; BRUTTO and NETTO keep the values
			// typed into them.
			if (e.ColumnIndex != ColTotal)
			{
				return;
			}
			// The cell's value reaches the row first, so the net and gross are computed from it.
			DetailBindingSource.EndEdit();
			CalcFromOutput(row);
		}

		private void grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// A check box is committed at the click, so the totals follow at once.
			if (grid.IsCurrentCellDirty && grid.CurrentCell.ColumnIndex >= ColNettoFlag)
			{
				// Committing the edit raises CellValueChanged at once, which writes the flag into
				// the row.
				grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		private void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			MessageBox.Show(DialogOwner.For(this), "Вы ввели недопустимое значение в столбце '" + grid.Columns[e.ColumnIndex].HeaderText + "'.");
			// The message replaces the grid's own exception, which is therefore not thrown.
			e.ThrowException = false;
		}

		#endregion Composition

		#region Import

		/// <summary>
		/// Reads a composition from a text file, lets the user check it in RecipeImportForm and
		/// puts the chosen lines (and the technology) into the recipe.
		/// </summary>
		private void importButton_Click(object sender, EventArgs e)
		{
			string fileName;
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Загрузка состава рецептуры";
				dialog.Filter = "Текстовые файлы (*.txt)|*.txt|Все файлы (*.*)|*.*";
				if (dialog.ShowDialog(DialogOwner.For(this)) != DialogResult.OK)
				{
					return;
				}
				fileName = dialog.FileName;
			}
			ImportFile(fileName);
		}

		internal void ImportFile(string fileName)
		{
			ImportedRecipe data;
			try
			{
				// A RecipeImportException is shown by its message and ends the import; any other
				// exception is not caught here.
				data = RecipeTextImport.ReadFile(fileName);
			}
			catch (RecipeImportException ex)
			{
				MessageBox.Show(DialogOwner.For(this), ex.Message, "Загрузка рецептуры");
				return;
			}
			// The second argument is true when the recipe already has lines.
			using (RecipeImportForm form = new RecipeImportForm(data, DetailBindingSource.Count > 0, Path.GetFileName(fileName)))
			{
				// The recipe is opened for editing only after the user confirms, so closing the
				// form leaves the recipe unchanged.
				if (form.ShowDialog(DialogOwner.For(this)) == DialogResult.OK && BeginEdit(true))
				{
					ApplyImport(form.ReplaceComposition, form.Items, form.LoadTechnology ? form.Technology : null);
				}
			}
		}

		/// <summary>
		/// Replaces or extends the composition with the imported lines; a line with an output and
		/// no net or gross gets them from its process.
		/// </summary>
		internal void ApplyImport(bool replaceComposition, System.Collections.Generic.List<RecipeImportItem> items, string technology)
		{
			DataRow recipeRow = RecipeRow;
			if (replaceComposition)
			{
				// Replacing deletes every current line first. Because AddDetailRow skips deleted
				// rows, the imported lines are then numbered from 1.
				foreach (DataRow detail in DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + recipeRow["ID"]))
				{
					detail.Delete();
				}
			}
			string skipped = string.Empty;
			foreach (RecipeImportItem item in items)
			{
				if (item.IsHeader)
				{
					AddDetailRow(0, 0, item.Text);
					continue;
				}
				// Products without a process are skipped, and their names are collected for one
				// message at the end.
				int processId = DefaultProcessId(item.ProductId);
				if (processId == 0)
				{
					skipped += Environment.NewLine + DataCache.GetRowById("PRODUCT", item.ProductId)["NAME"];
					continue;
				}
				DataRow row = AddDetailRow(item.ProductId, processId, null);
				// A missing output becomes 0. With neither net nor gross given, both come from the
				// output through the process. With only one given, it stands in for the other:
				// gross 120 and no net gives net 120.
				row["TOTAL"] = item.Output ?? 0.0;
				if (item.Brutto == null && item.Netto == null)
				{
					CalcFromOutput(row);
				}
				else
				{
					row["BRUTTO"] = item.Brutto ?? item.Netto.Value;
					row["NETTO"] = item.Netto ?? item.Brutto.Value;
				}
			}
			if (technology != null)
			{
				recipeRow["TECH"] = technology;
				// The box does not follow a change made to the row, and the save writes the box back.
				techTextBox.DataBindings[0].ReadValue();
			}
			// The totals are refreshed once more after all lines and the technology are in place.
			RefreshTotals();
			if (skipped != string.Empty)
			{
				MessageBox.Show(DialogOwner.For(this), "Не загружены продукты без процессов обработки:" + skipped);
			}
		}

		#endregion Import

		#region Photo

		private void UpdatePhotoButtons()
		{
			// The photo is written in its own transaction, which a locked (edited) or unsaved recipe
			// does not allow.
			DataRow recipeRow = RecipeRow;
			bool saved = recipeRow != null && !IsNew && !Modified;
			loadPhotoButton.Enabled = saved;
			deletePhotoButton.Enabled = saved && photoBox.Image != null;
		}

		private void UpdatePhoto()
		{
			DataRow recipeRow = RecipeRow;
			// The previous image is taken out of the box before it is disposed, so the box is
			// never left holding a disposed image.
			Image old = photoBox.Image;
			photoBox.Image = null;
			if (old != null)
			{
				old.Dispose();
			}
			// Rows still Added or Detached are skipped; a database read is made only for a recipe
			// that HasImage reports.
			if (recipeRow != null && recipeRow.RowState != DataRowState.Added && recipeRow.RowState != DataRowState.Detached && DataCache.HasImage((int)recipeRow["ID"]))
			{
				// IMAGE is read in a transaction from DataCache, and its connection is closed
				// right after the read.
				FbTransaction tran = DataCache.BeginTransaction();
				FbCommand cmd = tran.Connection.CreateCommand();
				cmd.Transaction = tran;
				cmd.CommandText = "select IMAGE from RECIPE where ID=@ID";
				cmd.Parameters.AddWithValue("@ID", (int)recipeRow["ID"]);
				byte[] bytes = cmd.ExecuteScalar() as byte[];
				tran.Connection.Close();
				if (bytes != null)
				{
					// The decoded image needs its stream to stay open, so a Bitmap copy is kept
					// and the stream and the decoded image are disposed.
					using (MemoryStream ms = new MemoryStream(bytes))
					using (Image image = Image.FromStream(ms))
					{
						photoBox.Image = new Bitmap(image);
					}
				}
			}
			UpdatePhotoButtons();
		}

		/// <summary>
		/// NomenControl shows the photo of the selected recipe in its lower left pane.
		/// </summary>
		private void ShowPhotoInNomen()
		{
			// Walks up the parent chain to the nearest NomenControl; outside one, nothing happens.
			Control parent = Parent;
			while (parent != null && !(parent is NomenControl))
			{
				parent = parent.Parent;
			}
			if (parent != null)
			{
				((NomenControl)parent).ShowImage();
			}
		}

		private void loadPhotoButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Фото блюда";
				dialog.Filter = "Изображения (*.jpg; *.png; *.bmp; *.gif)|*.jpg;*.jpeg;*.png;*.bmp;*.gif|Все файлы (*.*)|*.*";
				if (dialog.ShowDialog(DialogOwner.For(this)) == DialogResult.OK)
				{
					LoadPhoto(dialog.FileName);
				}
			}
		}

		internal void LoadPhoto(string fileName)
		{
			Image image;
			// Any load failure is reported as "not an image", and nothing is saved.
			try
			{
				image = Image.FromFile(fileName);
			}
			catch (Exception)
			{
				MessageBox.Show(DialogOwner.For(this), "Файл «" + Path.GetFileName(fileName) + "» не является изображением.");
				return;
			}
			// Disposing the loaded image after SaveImage releases the file lock that
			// Image.FromFile holds.
			using (image)
			{
				DataCache.SaveImage(image, (int)RecipeRow["ID"]);
			}
			// The box is then refilled from the database, not from the file.
			UpdatePhoto();
			ShowPhotoInNomen();
		}

		/// <summary>
		/// The image owned by photoBox; the next UpdatePhoto disposes it.
		/// </summary>
		internal Image Photo
		{
			get { return photoBox.Image; }
		}

		private void deletePhotoButton_Click(object sender, EventArgs e)
		{
			DeletePhoto();
		}

		internal void DeletePhoto()
		{
			// On No, nothing changes.
			if (MessageBox.Show(DialogOwner.For(this), "Удалить фото рецептуры?", "Фото блюда", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				DataCache.DeleteImage((int)RecipeRow["ID"]);
				UpdatePhoto();
				ShowPhotoInNomen();
			}
		}

		#endregion Photo

		private void orgButton_Click(object sender, EventArgs e)
		{
			SelectOrganization();
		}

		internal void SelectOrganization()
		{
			using (SelectOrgForm form = new SelectOrgForm())
			{
				// The current ORGANIZATIONID is preselected; the cast needs it to hold an int.
				form.SelectedId = (int)RecipeRow["ORGANIZATIONID"];
				if (form.ShowDialog(DialogOwner.For(this)) == DialogResult.OK && form.SelectedRow != null && BeginEdit(true))
				{
					RecipeRow["ORGANIZATIONID"] = (int)form.SelectedRow["ID"];
					// ReadValue reruns the Format handler, so the box shows the new organization's
					// name.
					orgTextBox.DataBindings[0].ReadValue();
				}
			}
		}

		#region Layout

		private static Label AddLabel(Control parent, string text, int x, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			// Labels sit 3 pixels below the given y, so their text lines up with a box placed at
			// that y.
			label.Location = new Point(x, y + 3);
			label.Text = text;
			parent.Controls.Add(label);
			return label;
		}

		private TextBox AddTextBox(Control parent, int x, int y, int width)
		{
			TextBox textBox = new TextBox();
			textBox.Location = new Point(x, y);
			textBox.Size = new Size(width, 20);
			parent.Controls.Add(textBox);
			// Every box made here is collected for registration in DataBind.
			modifyEventSenders.Add(textBox);
			return textBox;
		}

		/// <summary>
		/// A tab page with labelled multi-line boxes stacked top to bottom, sharing its height.
		/// </summary>
		private TabPage AddTextPage(string title, string[] labels, TextBox[] boxes)
		{
			TabPage page = new TabPage(title);
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 1;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			// Each label gets an auto-size row and each box a percentage row; with four boxes,
			// each gets 25% of the height that remains.
			table.RowCount = labels.Length * 2;
			for (int i = 0; i < labels.Length; i++)
			{
				table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / labels.Length));
				Label label = new Label();
				label.AutoSize = true;
				label.Text = labels[i];
				table.Controls.Add(label, 0, i * 2);
				boxes[i].Multiline = true;
				boxes[i].AcceptsReturn = true;
				boxes[i].ScrollBars = ScrollBars.Vertical;
				boxes[i].Dock = DockStyle.Fill;
				table.Controls.Add(boxes[i], 0, i * 2 + 1);
				modifyEventSenders.Add(boxes[i]);
			}
			page.Controls.Add(table);
			tabControl.TabPages.Add(page);
			return page;
		}

		private static DataGridViewTextBoxColumn NumberColumn(string header, string column)
		{
			DataGridViewTextBoxColumn result = new DataGridViewTextBoxColumn();
			result.HeaderText = header;
			result.DataPropertyName = column;
			result.Width = 70;
			result.SortMode = DataGridViewColumnSortMode.NotSortable;
			result.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			// Shows up to three decimals: 12.3456 as 12.346 and 40 as 40.
			result.DefaultCellStyle.Format = "0.###";
			return result;
		}

		/// <summary>
		/// The flags are shorts (0/1), which Mono's check box cell does not show; the column is
		/// unbound, FillFlags shows the rows' values and grid_CellValueChanged writes them back.
		/// </summary>
		private static DataGridViewCheckBoxColumn FlagColumn(string header, string column, string toolTip)
		{
			DataGridViewCheckBoxColumn result = new DataGridViewCheckBoxColumn();
			result.HeaderText = header;
			result.ToolTipText = toolTip;
			// Name, not DataPropertyName, holds the row column, and FillFlags and
			// grid_CellValueChanged use it to find the field.
			result.Name = column;
			result.ValueType = typeof(bool);
			result.Width = 60;
			result.SortMode = DataGridViewColumnSortMode.NotSortable;
			return result;
		}

		private static ToolStripButton ToolButton(string text, Image image, EventHandler click)
		{
			ToolStripButton button = new ToolStripButton(text, image, click);
			button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			return button;
		}

		/// <summary>
		/// Builds the whole layout in code: heading, field strip, and tabs for the composition,
		/// texts and photo. Editable controls and the grid are collected in modifyEventSenders
		/// here, and DataBind registers them. The grid's DataBindingComplete refills the unbound
		/// flag cells.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			Name = "RecipeItemView";
			Size = new Size(760, 560);

			// The base view keeps the top 30 pixels for its Save / Cancel bar.
			rootPanel = new Panel();
			rootPanel.Bounds = new Rectangle(0, 30, 760, 530);
			rootPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			headerLabel = new Label();
			headerLabel.Dock = DockStyle.Top;
			headerLabel.Height = 26;
			headerLabel.Padding = new Padding(6, 4, 6, 0);
			headerLabel.Font = new Font(Font.FontFamily, 11f, FontStyle.Bold);

			fieldsPanel = new Panel();
			// Sized before its children are placed, so their anchors keep the right margins.
			fieldsPanel.Size = new Size(760, 58);
			fieldsPanel.Dock = DockStyle.Top;
			AddLabel(fieldsPanel, "№", 8, 4);
			numberTextBox = AddTextBox(fieldsPanel, 28, 4, 60);
			AddLabel(fieldsPanel, "от", 96, 4);
			datePicker = new DateTimePicker();
			datePicker.Format = DateTimePickerFormat.Short;
			datePicker.Bounds = new Rectangle(118, 4, 100, 20);
			fieldsPanel.Controls.Add(datePicker);
			modifyEventSenders.Add(datePicker);
			AddLabel(fieldsPanel, "Организация", 230, 4);
			orgTextBox = new TextBox();
			orgTextBox.ReadOnly = true;
			orgTextBox.Bounds = new Rectangle(310, 4, 300, 20);
			orgTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			fieldsPanel.Controls.Add(orgTextBox);
			orgButton = new Button();
			orgButton.Text = "...";
			orgButton.Bounds = new Rectangle(614, 3, 30, 22);
			orgButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			orgButton.Click += new EventHandler(orgButton_Click);
			fieldsPanel.Controls.Add(orgButton);
			AddLabel(fieldsPanel, "Порций", 8, 32);
			partsTextBox = AddTextBox(fieldsPanel, 60, 32, 50);
			AddLabel(fieldsPanel, "Цена", 122, 32);
			priceTextBox = AddTextBox(fieldsPanel, 160, 32, 70);
			defaultCheckBox = new CheckBox();
			defaultCheckBox.Text = "Основная рецептура (по умолчанию)";
			defaultCheckBox.AutoSize = true;
			defaultCheckBox.Location = new Point(250, 33);
			fieldsPanel.Controls.Add(defaultCheckBox);
			modifyEventSenders.Add(defaultCheckBox);

			tabControl = new TabControl();
			tabControl.Dock = DockStyle.Fill;

			// Composition page: toolbar, lines, figures.
			TabPage compositionPage = new TabPage("Состав");
			gridToolStrip = new ToolStrip();
			gridToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			addButton = ToolButton("Продукт", Icons.GetToolbar("add", Icons.Add), addButton_Click);
			addButton.ToolTipText = "Добавить ингредиент или полуфабрикат";
			addHeaderButton = ToolButton("Заголовок", Icons.GetToolbar("add", Icons.Neutral), addHeaderButton_Click);
			addHeaderButton.ToolTipText = "Добавить заголовок раздела";
			deleteButton = ToolButton("Удалить", Icons.GetToolbar("delete", Icons.Delete), deleteButton_Click);
			deleteButton.ToolTipText = "Удалить строку состава";
			upButton = ToolButton("Выше", Icons.GetToolbar("arrow_up", Icons.Neutral), upButton_Click);
			downButton = ToolButton("Ниже", Icons.GetToolbar("arrow_down", Icons.Neutral), downButton_Click);
			importButton = ToolButton("Загрузить из файла", Icons.GetToolbar("document_edit", Icons.Ingredient), importButton_Click);
			importButton.ToolTipText = "Загрузить состав и технологию из текстового файла";
			gridToolStrip.Items.AddRange(new ToolStripItem[] { addButton, addHeaderButton, deleteButton, new ToolStripSeparator(), upButton, downButton, new ToolStripSeparator(), importButton });
			UIScaler.ApplyIconSize(gridToolStrip);

			grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.AutoGenerateColumns = false;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.AllowUserToResizeRows = false;
			grid.RowHeadersWidth = 20;
			grid.MultiSelect = false;
			grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
			grid.BackgroundColor = SystemColors.Window;
			grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			DataGridViewTextBoxColumn nameColumn = new DataGridViewTextBoxColumn();
			nameColumn.HeaderText = "Продукт / заголовок";
			nameColumn.ToolTipText = "Двойной щелчок — выбрать продукт";
			nameColumn.DataPropertyName = "TEXT";
			nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			DataGridViewTextBoxColumn processColumn = new DataGridViewTextBoxColumn();
			processColumn.HeaderText = "Процесс";
			processColumn.ToolTipText = "Щелчок — выбрать процесс обработки";
			processColumn.DataPropertyName = "PROCESSID";
			processColumn.Width = 140;
			processColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			grid.Columns.AddRange(new DataGridViewColumn[] {
				nameColumn, processColumn,
				NumberColumn("Брутто, г", "BRUTTO"), NumberColumn("Нетто, г", "NETTO"), NumberColumn("Выход, г", "TOTAL"),
				FlagColumn("В нетто", "NETTOFLAG", "Нетто входит в сумму нетто полуфабриката"),
				FlagColumn("В выход", "TOTALFLAG", "Выход строки входит в выход и пищевую ценность"),
				FlagColumn("Раскрыть", "SEMIFLAG", "Раскрывать состав полуфабриката в отчётах") });
			grid.CellFormatting += new DataGridViewCellFormattingEventHandler(grid_CellFormatting);
			grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(grid_CellBeginEdit);
			grid.CellDoubleClick += new DataGridViewCellEventHandler(grid_CellDoubleClick);
			grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
			grid.CellValueChanged += new DataGridViewCellEventHandler(grid_CellValueChanged);
			grid.CurrentCellDirtyStateChanged += new EventHandler(grid_CurrentCellDirtyStateChanged);
			grid.DataError += new DataGridViewDataErrorEventHandler(grid_DataError);
			grid.DataBindingComplete += delegate { FillFlags(); };
			processMenu = new ContextMenuStrip();

			totalsLabel = new Label();
			totalsLabel.Dock = DockStyle.Bottom;
			totalsLabel.Height = 54;
			totalsLabel.Padding = new Padding(4, 4, 4, 0);
			totalsLabel.BackColor = SystemColors.Info;

			compositionPage.Controls.Add(grid);
			compositionPage.Controls.Add(totalsLabel);
			compositionPage.Controls.Add(gridToolStrip);
			tabControl.TabPages.Add(compositionPage);

			techTextBox = new TextBox();
			techSrcTextBox = new TextBox();
			viewTextBox = new TextBox();
			colorTextBox = new TextBox();
			consistTextBox = new TextBox();
			tasteTextBox = new TextBox();
			menuSpecTextBox = new TextBox();
			storeTextBox = new TextBox();
			AddTextPage("Технология", new[] { "Технология приготовления", "Источник технологии" }, new[] { techTextBox, techSrcTextBox });
			AddTextPage("Органолептика", new[] { "Внешний вид", "Цвет", "Консистенция", "Вкус и запах" }, new[] { viewTextBox, colorTextBox, consistTextBox, tasteTextBox });
			AddTextPage("Меню и хранение", new[] { "Описание для меню", "Условия хранения" }, new[] { menuSpecTextBox, storeTextBox });

			TabPage photoPage = new TabPage("Фото");
			photoBox = new SmoothPictureBox();
			photoBox.Dock = DockStyle.Fill;
			photoBox.SizeMode = PictureBoxSizeMode.Zoom;
			FlowLayoutPanel photoButtons = new FlowLayoutPanel();
			photoButtons.Dock = DockStyle.Top;
			photoButtons.Height = 32;
			loadPhotoButton = new Button();
			loadPhotoButton.Text = "Загрузить фото...";
			loadPhotoButton.AutoSize = true;
			loadPhotoButton.Click += new EventHandler(loadPhotoButton_Click);
			deletePhotoButton = new Button();
			deletePhotoButton.Text = "Удалить фото";
			deletePhotoButton.AutoSize = true;
			deletePhotoButton.Click += new EventHandler(deletePhotoButton_Click);
			photoButtons.Controls.Add(loadPhotoButton);
			photoButtons.Controls.Add(deletePhotoButton);
			photoPage.Controls.Add(photoBox);
			photoPage.Controls.Add(photoButtons);
			tabControl.TabPages.Add(photoPage);

			modifyEventSenders.Add(grid);

			// Docking runs from the last control to the first: heading, fields, then the tabs fill
			// the rest.
			rootPanel.Controls.Add(tabControl);
			rootPanel.Controls.Add(fieldsPanel);
			rootPanel.Controls.Add(headerLabel);
			Controls.Add(rootPanel);
			ResumeLayout(false);
		}

		#endregion Layout
	}
}
