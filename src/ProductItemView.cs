/*
 * Edits one product row that DataBind receives through a BindingSource. A second BindingSource
 * over the FK_PRODUCT_PROCESS relation feeds the process grid. Text fields and the grid are
 * registered with the base view as modify senders. The PARTS check boxes and the process buttons
 * call BeginEdit(true) themselves before changing rows. The PARTS integer is mirrored into the
 * check boxes by showProductFields, which both RefreshContent and cancelling call, and
 * loadingParts keeps those fills from being written back. Saving an ingredient first recomputes,
 * through DataCache, the semi-finished goods that use it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNo
{
	/// <summary>
	/// Edits one PRODUCT row: an ingredient (type 0), a semi-finished good (1) or a dish (2).
	/// A dish has only its name, state and remark; ingredients and semi-finished goods also have
	/// units, price, nutrition per 100 g, the PARTS bit set and their processes (PROCESS rows
	/// through FK_PRODUCT_PROCESS), which are saved with the product.
	/// </summary>
	public class ProductItemView : ItemView
	{
		#region Declarations

		private System.ComponentModel.IContainer components;

		private Label nameLabel;
		private TextBox nameTextBox;
		private Label stateLabel;
		private ComboBox stateComboBox;
		private Label remarkLabel;
		private TextBox remarkTextBox;
		private Panel detailPanel;
		private Label unitLabel;
		private TextBox unitTextBox;
		private Label grammLabel;
		private TextBox grammTextBox;
		private Label buyPriceLabel;
		private TextBox buyPriceTextBox;
		private Label per100Label;
		private Label whiteLabel;
		private TextBox whiteTextBox;
		private Label greaseLabel;
		private TextBox greaseTextBox;
		private Label chLabel;
		private TextBox chTextBox;
		private Label dryLabel;
		private TextBox dryTextBox;
		private Label sugerLabel;
		private TextBox sugerTextBox;
		private Label fatLabel;
		private TextBox fatTextBox;
		private Label saltLabel;
		private TextBox saltTextBox;
		private Label alkoLabel;
		private TextBox alkoTextBox;
		private Label partsLabel;
		private CheckedListBox partsListBox;
		private ToolStrip processToolStrip;
		private ToolStripButton addProcessButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton deleteProcessButton;
		private DataGridView processGrid;
		private DataGridViewTextBoxColumn processNameColumn;
		private DataGridViewTextBoxColumn coldProcColumn;
		private DataGridViewTextBoxColumn hotProcColumn;
		private DataGridViewTextBoxColumn finalProcColumn;
		private DataGridViewTextBoxColumn processWhiteColumn;
		private DataGridViewTextBoxColumn processGreaseColumn;
		private DataGridViewTextBoxColumn processChColumn;
		private DataGridViewTextBoxColumn isDefaultColumn;

		#endregion

		/// <summary>
		/// PARTS bit numbers in the order of partsListBox items.
		/// </summary>
		private List<int> partsBits;

		/// <summary>
		/// Set while the check boxes are filled from the row, so those checks are not edits.
		/// </summary>
		private bool loadingParts;

		public ProductItemView()
		{
			InitializeComponent();
			applyIcons();

			GridLayout.Attach(processGrid, "ProductItemView");

			// Состояние технологической карты: 0 в разработке, 1 в производстве, 2 не производится.
			DataTable stateTable = new DataTable();
			// ValueMember is Id, so the SelectedValue binding in DataBind writes 0, 1 or 2 into
			// State.
			stateTable.Columns.Add("Id", typeof(int));
			stateTable.Columns.Add("Name", typeof(string));
			stateTable.Rows.Add(new object[] { 0, "В разработке" });
			stateTable.Rows.Add(new object[] { 1, "В производстве" });
			stateTable.Rows.Add(new object[] { 2, "Не производится" });
			stateComboBox.DataSource = stateTable;

			// Bits are sorted so that list item i stands for partsBits[i]. Both showProductFields
			// and partsListBox_ItemCheck index by that order, so items must not be added or
			// reordered elsewhere.
			partsBits = new List<int>(DataCache.PartsShortNames.Keys);
			partsBits.Sort();
			foreach (int bit in partsBits)
				partsListBox.Items.Add(DataCache.PartsShortNames[bit]);
			// Columns come only from InitializeComponent. Automatic generation would add every
			// PROCESS column to the grid.
			processGrid.AutoGenerateColumns = false;

			AddModifyEventSender(nameTextBox);
			AddModifyEventSender(stateComboBox);
			AddModifyEventSender(remarkTextBox);
			AddModifyEventSender(unitTextBox);
			AddModifyEventSender(grammTextBox);
			AddModifyEventSender(buyPriceTextBox);
			AddModifyEventSender(whiteTextBox);
			AddModifyEventSender(greaseTextBox);
			AddModifyEventSender(chTextBox);
			AddModifyEventSender(dryTextBox);
			AddModifyEventSender(sugerTextBox);
			AddModifyEventSender(fatTextBox);
			AddModifyEventSender(saltTextBox);
			AddModifyEventSender(alkoTextBox);
			AddModifyEventSender(processGrid);

			BeforeAcceptChanges += new ItemViewBeforeAcceptChangesEventHandler(ProductItemView_BeforeAcceptChanges);
			CancelChanges += new ItemViewCancelChangesEventHandler(ProductItemView_CancelChanges);
		}

		private void applyIcons()
		{
			UIScaler.ApplyIconSize(processToolStrip);
			addProcessButton.Image = Icons.GetToolbar("add", Icons.Add);
			deleteProcessButton.Image = Icons.GetToolbar("delete", Icons.Delete);
		}

		public override void DataBind(BindingSource bindingSource)
		{
			base.DataBind(bindingSource);

			nameTextBox.DataBindings.Add("Text", bindingSource, "Name");
			stateComboBox.DataBindings.Add("SelectedValue", bindingSource, "State");
			remarkTextBox.DataBindings.Add("Text", bindingSource, "Remark");
			unitTextBox.DataBindings.Add("Text", bindingSource, "Unit");
			// The fourth argument turns on formatting, so the numeric columns are parsed from and
			// shown as text. The four text fields above bind without it.
			grammTextBox.DataBindings.Add("Text", bindingSource, "Gramm", true);
			buyPriceTextBox.DataBindings.Add("Text", bindingSource, "BuyPrice", true);
			whiteTextBox.DataBindings.Add("Text", bindingSource, "White", true);
			greaseTextBox.DataBindings.Add("Text", bindingSource, "Grease", true);
			chTextBox.DataBindings.Add("Text", bindingSource, "Ch", true);
			dryTextBox.DataBindings.Add("Text", bindingSource, "Dry", true);
			sugerTextBox.DataBindings.Add("Text", bindingSource, "Suger", true);
			fatTextBox.DataBindings.Add("Text", bindingSource, "Fat", true);
			saltTextBox.DataBindings.Add("Text", bindingSource, "Salt", true);
			alkoTextBox.DataBindings.Add("Text", bindingSource, "Alko", true);

			// The process grid follows the current product through the relation.
			DetailBindingSource = new BindingSource(bindingSource, "FK_PRODUCT_PROCESS");
			processGrid.DataSource = DetailBindingSource;
			bindingSource.CurrentChanged += new EventHandler(bindingSource_CurrentChanged);
		}

		private void bindingSource_CurrentChanged(object sender, EventArgs e)
		{
			// Under Mono a BindingSource over a relation keeps the child rows of the product it
			// was first given; setting its DataMember again takes the current product's rows.
			// The list keeps its position through that: it starts again at the first process.
			DetailBindingSource.Position = 0;
			DetailBindingSource.DataMember = string.Empty;
			DetailBindingSource.DataMember = "FK_PRODUCT_PROCESS";
		}

		/// <summary>
		/// A new product starts in production, 1000 g to its unit "кг" and its figures and PARTS
		/// 0: the reports, the export and the calculator read them as numbers.
		/// </summary>
		public override bool AddNew()
		{
			if (!base.AddNew())
				return false;
			// The new row is taken from Current, which must be the added row once base.AddNew has
			// returned true.
			DataRow productRow = (BindingSource.Current as DataRowView).Row;
			productRow["Name"] = string.Empty;
			productRow["State"] = 1;
			productRow["Unit"] = "кг";
			productRow["Gramm"] = 1000.0;
			foreach (string column in new string[] { "BuyPrice", "White", "Grease", "Ch", "Dry", "Suger", "Fat", "Salt", "Alko" })
				productRow[column] = 0.0;
			// PARTS 0 leaves every check box unticked.
			productRow["Parts"] = 0;
			return true;
		}

		/// <summary>
		/// Shows the fields of the current product's type and its PARTS check boxes.
		/// </summary>
		public override void RefreshContent()
		{
			base.RefreshContent();
			showProductFields();
		}

		private void showProductFields()
		{
			DataRowView productRow = BindingSource.Current as DataRowView;
			if (productRow == null)
				return;
			// A dish has only its name, state and remark.
			detailPanel.Visible = (int)productRow["ProductType"] != 2;

			loadingParts = true;
			// A PARTS value that isn't an int, such as DBNull, reads as 0. For example, PARTS 5
			// (binary 101) ticks the items for bits 0 and 2 and clears all others.
			int parts = productRow["Parts"] as int? ?? 0;
			for (int i = 0; i < partsBits.Count; i++)
				partsListBox.SetItemChecked(i, (parts & (1 << partsBits[i])) != 0);
			loadingParts = false;
		}

		private void ProductItemView_CancelChanges(object sender, EventArgs e)
		{
			// The discarded edits may have changed PARTS; the check boxes show the row again.
			showProductFields();
		}

		private void partsListBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (loadingParts)
				return;
			DataRowView productRow = BindingSource.Current as DataRowView;
			// With no current row, or when the edit can't start, setting NewValue back to
			// CurrentValue cancels the click visually.
			if (productRow == null || !BeginEdit(true))
			{
				e.NewValue = e.CurrentValue;
				return;
			}
			// Each item is one bit of PARTS: bit 0 GMO, 1 dietary supplements, 2 dyes,
			// 3 ethanol, 8-22 allergens.
			int bit = 1 << partsBits[e.Index];
			int parts = productRow["Parts"] as int? ?? 0;
			// ItemCheck fires before the box changes, so e.NewValue is the state being applied,
			// not the old one.
			productRow["Parts"] = e.NewValue == CheckState.Checked ? parts | bit : parts & ~bit;
		}

		/// <summary>
		/// Before an ingredient is saved, the semi-finished goods whose default recipes use it
		/// are recomputed; they are in the PRODUCT table, which is saved as a whole with it.
		/// </summary>
		private void ProductItemView_BeforeAcceptChanges(object sender, CancelEventArgs e)
		{
			DataRow productRow = (BindingSource.Current as DataRowView).Row;
			// Only type 0 (ingredients) triggers the recomputation. Semi-finished goods and dishes
			// save as they are.
			if ((int)productRow["ProductType"] == 0)
				DataCache.UpdateSemiproducts(productRow);
		}

		private void addProcessButton_Click(object sender, EventArgs e)
		{
			if (BindingSource.Current != null && BeginEdit(true))
			{
				// The row goes straight into PROCESS under the current product: under Mono a
				// second AddNew through the relation's BindingSource never reaches the table.
				DataRow productRow = (BindingSource.Current as DataRowView).Row;
				DataTable processTable = DataCache.MainDataSet.PROCESS;
				DataRow processRow = processTable.NewRow();
				processRow["Id"] = DataCache.GenerateId("Process");
				DataCache.EnsureUid(processRow);
				// Linking through the relation, rather than only copying the key, makes the row
				// appear in DetailBindingSource for the current product.
				processRow.SetParentRow(productRow, processTable.ParentRelations["FK_PRODUCT_PROCESS"]);
				processRow["Name"] = "Новая обработка";
				foreach (string column in new string[] { "ColdProc", "HotProc", "FinalProc", "White", "Grease", "Ch" })
					processRow[column] = 0.0;
				// The first process of a product is its default one.
				processRow["IsDefault"] = (short)(DetailBindingSource.Count == 0 ? 1 : 0);
				processTable.Rows.Add(processRow);
				// Find by the new Id moves the grid selection onto the added process.
				DetailBindingSource.Position = DetailBindingSource.Find("Id", processRow["Id"]);
			}
		}

		private void deleteProcessButton_Click(object sender, EventArgs e)
		{
			// RemoveCurrent runs only when a process is selected and the edit could start.
			if (DetailBindingSource.Current != null && BeginEdit(true))
			{
				try
				{
					DetailBindingSource.RemoveCurrent();
				}
				catch (Exception)
				{
					// A process used in a recipe stays.
					MessageBox.Show(DialogOwner.For(this), "Не возможно удалить данную строку. Так как существует одна или несколько ссылок на нее.");
				}
			}
		}

		private void processGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Only short values are replaced. Any other value, such as DBNull, keeps the grid's
			// default display.
			if (e.ColumnIndex == isDefaultColumn.Index && e.Value is short)
			{
				e.Value = (short)e.Value == 1 ? "Да" : "Нет";
				e.FormattingApplied = true;
			}
		}

		/// <summary>
		/// A double click in the Основная column makes that process the product's default one.
		/// </summary>
		private void processGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// RowIndex -1 is the header row. Clicks outside the Основная column, or when editing
			// can't start, change nothing.
			if (e.RowIndex < 0 || e.ColumnIndex != isDefaultColumn.Index || !BeginEdit(true))
				return;
			DataRowView defaultRow = processGrid.Rows[e.RowIndex].DataBoundItem as DataRowView;
			// The clicked row gets 1 and every other process of the current product gets 0, so a
			// double click always leaves a single default.
			foreach (DataRowView processRow in DetailBindingSource.List)
				processRow["IsDefault"] = (short)(processRow.Row == defaultRow.Row ? 1 : 0);
			// EndEdit commits the pending row edits. Invalidate redraws the column so the new Да /
			// Нет values show.
			DetailBindingSource.EndEdit();
			processGrid.Invalidate();
		}

		private void processGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// The message names the column by its header text. The invalid value is not shown.
			MessageBox.Show(DialogOwner.For(this), "Вы ввели недопустимое значение в столбце '" + processGrid.Columns[e.ColumnIndex].HeaderText + "'.");
		}

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Positions here are in design pixels. AutoScaleMode.Font, set at the end of
		/// InitializeComponent, scales them with the form's font.
		/// </summary>
		private Label addLabel(Control parent, string text, int x, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(x, y);
			label.Text = text;
			parent.Controls.Add(label);
			return label;
		}

		private TextBox addTextBox(Control parent, int x, int y, int width)
		{
			TextBox textBox = new TextBox();
			textBox.Location = new Point(x, y);
			// Height 20 is fixed, and remarkTextBox overrides it after turning on Multiline.
			textBox.Size = new Size(width, 20);
			parent.Controls.Add(textBox);
			return textBox;
		}

		private DataGridViewTextBoxColumn addProcessColumn(string dataPropertyName, string headerText, int width)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.DataPropertyName = dataPropertyName;
			column.HeaderText = headerText;
			// The column name is derived from the data property, for example "ColdProc" gives
			// "ColdProcColumn".
			column.Name = dataPropertyName + "Column";
			column.Width = width;
			processGrid.Columns.Add(column);
			return column;
		}

		/// <summary>
		/// Layout is suspended while the controls are built and resumed once at the end. Common
		/// fields sit on the view itself, and everything shown only for ingredients and
		/// semi-finished goods sits on detailPanel, so showProductFields can hide it with one flag.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// name, state, remark: every product type
			// 
			nameLabel = addLabel(this, "Наименование", 7, 33);
			nameTextBox = addTextBox(this, 10, 49, 480);
			nameTextBox.Name = "nameTextBox";
			nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			nameTextBox.MaxLength = 255;
			stateLabel = addLabel(this, "Состояние", 493, 33);
			stateLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			stateComboBox = new ComboBox();
			stateComboBox.Name = "stateComboBox";
			stateComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			stateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			stateComboBox.DisplayMember = "Name";
			stateComboBox.ValueMember = "Id";
			stateComboBox.Location = new Point(496, 49);
			stateComboBox.Size = new Size(192, 21);
			Controls.Add(stateComboBox);
			remarkLabel = addLabel(this, "Примечание", 7, 75);
			remarkTextBox = addTextBox(this, 10, 91, 678);
			remarkTextBox.Name = "remarkTextBox";
			remarkTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			remarkTextBox.Multiline = true;
			remarkTextBox.ScrollBars = ScrollBars.Vertical;
			remarkTextBox.Height = 46;
			// 
			// detailPanel: ingredients and semi-finished goods only
			// 
			detailPanel = new Panel();
			detailPanel.Name = "detailPanel";
			detailPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			detailPanel.Location = new Point(0, 143);
			detailPanel.Size = new Size(694, 477);
			Controls.Add(detailPanel);

			unitLabel = addLabel(detailPanel, "Единица измерения", 7, 3);
			unitTextBox = addTextBox(detailPanel, 10, 19, 110);
			unitTextBox.Name = "unitTextBox";
			unitTextBox.MaxLength = 15;
			grammLabel = addLabel(detailPanel, "Грамм в единице", 127, 3);
			grammTextBox = addTextBox(detailPanel, 130, 19, 110);
			grammTextBox.Name = "grammTextBox";
			buyPriceLabel = addLabel(detailPanel, "Цена закупки, руб.", 247, 3);
			buyPriceTextBox = addTextBox(detailPanel, 250, 19, 110);
			buyPriceTextBox.Name = "buyPriceTextBox";

			per100Label = addLabel(detailPanel, "Содержание в 100 г продукта, г:", 7, 47);
			whiteLabel = addLabel(detailPanel, "Белки", 7, 63);
			whiteTextBox = addTextBox(detailPanel, 10, 79, 70);
			whiteTextBox.Name = "whiteTextBox";
			greaseLabel = addLabel(detailPanel, "Жиры", 85, 63);
			greaseTextBox = addTextBox(detailPanel, 88, 79, 70);
			greaseTextBox.Name = "greaseTextBox";
			chLabel = addLabel(detailPanel, "Углеводы", 163, 63);
			chTextBox = addTextBox(detailPanel, 166, 79, 70);
			chTextBox.Name = "chTextBox";
			dryLabel = addLabel(detailPanel, "Сухие в-ва", 241, 63);
			dryTextBox = addTextBox(detailPanel, 244, 79, 70);
			dryTextBox.Name = "dryTextBox";
			sugerLabel = addLabel(detailPanel, "Сахара", 319, 63);
			sugerTextBox = addTextBox(detailPanel, 322, 79, 70);
			sugerTextBox.Name = "sugerTextBox";
			fatLabel = addLabel(detailPanel, "Трансжиры", 397, 63);
			fatTextBox = addTextBox(detailPanel, 400, 79, 70);
			fatTextBox.Name = "fatTextBox";
			saltLabel = addLabel(detailPanel, "Соль", 475, 63);
			saltTextBox = addTextBox(detailPanel, 478, 79, 70);
			saltTextBox.Name = "saltTextBox";
			alkoLabel = addLabel(detailPanel, "Алкоголь", 553, 63);
			alkoTextBox = addTextBox(detailPanel, 556, 79, 70);
			alkoTextBox.Name = "alkoTextBox";

			partsLabel = addLabel(detailPanel, "Содержит (ГМО, добавки, аллергены)", 7, 107);
			partsListBox = new CheckedListBox();
			partsListBox.Name = "partsListBox";
			partsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			partsListBox.CheckOnClick = true;
			partsListBox.MultiColumn = true;
			partsListBox.ColumnWidth = 335;
			partsListBox.IntegralHeight = false;
			partsListBox.Location = new Point(10, 123);
			partsListBox.Size = new Size(678, 150);
			partsListBox.ItemCheck += new ItemCheckEventHandler(partsListBox_ItemCheck);
			detailPanel.Controls.Add(partsListBox);
			// 
			// processToolStrip
			// 
			processToolStrip = new ToolStrip();
			addProcessButton = new ToolStripButton();
			toolStripSeparator1 = new ToolStripSeparator();
			deleteProcessButton = new ToolStripButton();
			processToolStrip.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			processToolStrip.AutoSize = false;
			processToolStrip.Dock = DockStyle.None;
			processToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			processToolStrip.Items.AddRange(new ToolStripItem[] { addProcessButton, toolStripSeparator1, deleteProcessButton });
			processToolStrip.Location = new Point(10, 279);
			processToolStrip.Name = "processToolStrip";
			processToolStrip.Size = new Size(678, 25);
			addProcessButton.Name = "addProcessButton";
			addProcessButton.Text = "Добавить обработку";
			addProcessButton.ToolTipText = "Добавить способ обработки";
			addProcessButton.Click += new EventHandler(addProcessButton_Click);
			deleteProcessButton.Name = "deleteProcessButton";
			deleteProcessButton.Text = "Удалить";
			deleteProcessButton.ToolTipText = "Удалить способ обработки";
			deleteProcessButton.Click += new EventHandler(deleteProcessButton_Click);
			detailPanel.Controls.Add(processToolStrip);
			// 
			// processGrid
			// 
			processGrid = new DataGridView();
			((System.ComponentModel.ISupportInitialize)processGrid).BeginInit();
			processGrid.Name = "processGrid";
			processGrid.AllowUserToAddRows = false;
			processGrid.AllowUserToDeleteRows = false;
			processGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			processGrid.BackgroundColor = SystemColors.Window;
			processGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			processGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
			processGrid.EnableHeadersVisualStyles = false;
			processGrid.Location = new Point(10, 307);
			processGrid.MultiSelect = false;
			processGrid.RowHeadersWidth = 30;
			processGrid.Size = new Size(678, 164);
			processGrid.DataError += new DataGridViewDataErrorEventHandler(processGrid_DataError);
			processGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(processGrid_CellFormatting);
			processGrid.CellDoubleClick += new DataGridViewCellEventHandler(processGrid_CellDoubleClick);
			processNameColumn = addProcessColumn("Name", "Обработка", 150);
			processNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			coldProcColumn = addProcessColumn("ColdProc", "Хол. обработка, %", 85);
			coldProcColumn.ToolTipText = "Потери при холодной обработке, %";
			hotProcColumn = addProcessColumn("HotProc", "Тепл. обработка, %", 85);
			hotProcColumn.ToolTipText = "Потери при тепловой обработке, %";
			finalProcColumn = addProcessColumn("FinalProc", "Итог. потери, %", 80);
			finalProcColumn.ToolTipText = "Итоговые потери, %";
			processWhiteColumn = addProcessColumn("White", "Белки, %", 60);
			processWhiteColumn.ToolTipText = "Потери белков, %";
			processGreaseColumn = addProcessColumn("Grease", "Жиры, %", 60);
			processGreaseColumn.ToolTipText = "Потери жиров, %";
			processChColumn = addProcessColumn("Ch", "Углеводы, %", 70);
			processChColumn.ToolTipText = "Потери углеводов, %";
			// ISDEFAULT is a SMALLINT flag (1 = the default process), shown as Да / Нет: Mono
			// draws check box and combo box cells over such values as plain numbers.
			isDefaultColumn = addProcessColumn("IsDefault", "Основная", 70);
			isDefaultColumn.ReadOnly = true;
			isDefaultColumn.ToolTipText = "Обработка по умолчанию (двойной щелчок - сделать основной)";
			((System.ComponentModel.ISupportInitialize)processGrid).EndInit();
			detailPanel.Controls.Add(processGrid);
			// 
			// ProductItemView
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoScroll = true;
			AutoScrollMinSize = new Size(694, 620);
			Name = "ProductItemView";
			Size = new Size(694, 620);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
