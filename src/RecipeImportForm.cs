/*
 * Shows the rows of an imported recipe in a grid, matches each ingredient row to a database
 * product, and lets the user fix matches, quantities and per-row load flags before returning the
 * chosen items. The constructor builds the layout, scales it, sizes the columns, then FillGrid
 * matches each row by UID and then by name, storing a RowInfo in every grid row's Tag. The event
 * handlers change that RowInfo and redraw the row through ShowProduct. On OK, CollectItems turns
 * checked rows into Items, and the caller then reads Items, ReplaceComposition, LoadTechnology and
 * Technology. A static field carries the last replace/append choice over to later instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNo
{
/// <summary>
/// Окно проверки рецептуры, загруженной из внешнего источника. Показывается таблица с ингредиентами,
/// найденными в базе, с возможностью изменить выбор, включить/выключить загрузку строки и, при желании,
/// загрузить технологию приготовления.
/// </summary>
public class RecipeImportForm : Form
{
	/// <summary>
	/// Imported recipe: its Rows fill the grid, and its Name, Output, Format and Warnings feed the
	/// info text.
	/// </summary>
	private readonly ImportedRecipe data;
	private readonly DataGridView grid;
	private readonly Label infoLabel;
	private readonly TextBox techBox;
	private readonly CheckBox techCheck;
	private readonly RadioButton replaceRadio;
	private readonly RadioButton appendRadio;
	/// <summary>
	/// Kept so that OK stores the replace/append choice only when the radios were enabled.
	/// </summary>
	private readonly bool hasComposition;
	/// <summary>
	/// Static, so it is shared by every instance of the form; null until the first OK with an
	/// existing composition, then the default for later dialogs.
	/// </summary>
	private static bool? lastReplaceComposition;
	private readonly Button okButton;
	/// <summary>
	/// Indexes must match the order of Columns.Add in the constructor; SizeColumns and FillGrid
	/// loop from ColBrutto to ColOutput, so the number columns must stay contiguous and last.
	/// </summary>
	private const int ColLoad = 0;
	private const int ColSource = 1;
	private const int ColProduct = 2;
	private const int ColScore = 3;
	private const int ColBrutto = 4;
	private const int ColNetto = 5;
	private const int ColOutput = 6;

	/// <summary>Состав рецептуры к загрузке: строки в выбранном порядке (заголовки разделов - с признаком IsHeader).</summary>
	public List<RecipeImportItem> Items { get; private set; }
	/// <summary>True, если выбрано «Заменить текущий состав», False — «Добавить к текущему».</summary>
	public bool ReplaceComposition
	{
		get { return replaceRadio.Checked; }
	}
	/// <summary>True, если нужно загрузить технологию приготовления.</summary>
	public bool LoadTechnology
	{
		// A checked box with blank or whitespace-only text still yields false.
		get { return techCheck.Checked && techBox.Text.Trim() != string.Empty; }
	}
	/// <summary>Текст технологии приготовления.</summary>
	public string Technology
	{
		get { return techBox.Text.Trim(); }
	}

	/// <param name="data">Загруженная рецептура.</param>
	/// <param name="hasComposition">В текущей рецептуре уже есть ингредиенты — тогда нужен выбор «заменить/добавить».</param>
	/// <param name="source">Источник (для отображения пользователю).</param>
	public RecipeImportForm(ImportedRecipe data, bool hasComposition, string source)
	{
		// Assigned first because FillGrid and BuildInfo read it later in the constructor.
		this.data = data;

		SuspendLayout();
		Text = "Загрузка рецептуры";
		StartPosition = FormStartPosition.CenterParent;
		MinimizeBox = false;
		ShowInTaskbar = false;
		ShowIcon = false;

		infoLabel = new Label();
		infoLabel.Dock = DockStyle.Top;
		infoLabel.AutoSize = true;
		infoLabel.Padding = new Padding(10, 8, 10, 4);
		Controls.Add(infoLabel);


		grid = new DataGridView();
		grid.Dock = DockStyle.Fill;
		grid.AllowUserToAddRows = false;
		grid.AllowUserToDeleteRows = false;
		grid.AllowUserToResizeRows = false;
		grid.RowHeadersVisible = false;
		grid.MultiSelect = false;
		grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
		grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
		grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells; // высота строки по содержимому - длинные названия переносятся
		grid.BackgroundColor = SystemColors.Window;
		grid.BorderStyle = BorderStyle.None;
		// Editing starts on a keystroke or F2; grid_KeyDown relies on this to tell Delete in a
		// cell editor from Delete on a selected cell.
		grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
		// The order of these Add calls defines the Col* constants.
		grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = string.Empty, ToolTipText = "Загружать строку" });
		grid.Columns.Add(TextColumn("Из файла", readOnly: true));
		grid.Columns.Add(TextColumn("Ингредиент в базе", readOnly: true));
		var scoreColumn = TextColumn("Совп., %", readOnly: true);
		scoreColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		grid.Columns.Add(scoreColumn);
		grid.Columns.Add(NumberColumn("Брутто"));
		grid.Columns.Add(NumberColumn("Нетто"));
		grid.Columns.Add(NumberColumn("Выход"));
		// место под «Из файла» и ингредиент — поровну, чтобы оставались видны обе ячейки
		grid.Columns[ColSource].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		grid.Columns[ColSource].FillWeight = 50;
		grid.Columns[ColProduct].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		grid.Columns[ColProduct].FillWeight = 50;
		grid.CellDoubleClick += grid_CellDoubleClick;
		grid.ShowCellToolTips = true;
		// A checkbox cell raises CellValueChanged only after its edit is committed; the
		// dirty-state handler commits at once, so a toggle reaches grid_CellValueChanged
		// immediately.
		grid.CellValueChanged += grid_CellValueChanged;
		grid.CurrentCellDirtyStateChanged += grid_CurrentCellDirtyStateChanged;
		// Raised when typed text can't be converted to the double value type of the number
		// columns.
		grid.DataError += grid_DataError;
		grid.KeyDown += grid_KeyDown;

		// нижняя панель: технология, режим, подсказка, кнопки - по строке таблицы на каждый элемент
		var bottomPanelNoGrid = new TableLayoutPanel();
		bottomPanelNoGrid.Dock = DockStyle.Bottom;
		bottomPanelNoGrid.AutoSize = true;
		bottomPanelNoGrid.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		bottomPanelNoGrid.ColumnCount = 1;
		bottomPanelNoGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
		bottomPanelNoGrid.Padding = new Padding(7, 4, 7, 7);

		techCheck = new CheckBox();
		techCheck.Text = "Загрузить технологию приготовления";
		techCheck.AutoSize = true;
		AddRow(bottomPanelNoGrid, techCheck);

		techBox = new TextBox();
		techBox.Multiline = true;
		techBox.ScrollBars = ScrollBars.Vertical;
		techBox.AcceptsReturn = true;
		techBox.Height = 90;
		techBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		techBox.Text = data.Technology ?? string.Empty;
		// The checkbox starts ticked only for non-blank imported text; the TextChanged handler
		// below only ever ticks it, so the user can untick it and typing again re-ticks it.
		techCheck.Checked = techBox.Text.Trim() != string.Empty;
		techBox.TextChanged += delegate
		{
			if (techBox.Text.Trim() != string.Empty)
			{
				techCheck.Checked = true;
			}
		};
		AddRow(bottomPanelNoGrid, techBox);

		var modePanel = new FlowLayoutPanel();
		modePanel.AutoSize = true;
		modePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		modePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		modePanel.Margin = new Padding(0, 4, 0, 0);
		replaceRadio = new RadioButton();
		replaceRadio.Text = "Заменить текущий состав";
		replaceRadio.AutoSize = true;
		replaceRadio.Margin = new Padding(3, 3, 20, 3);
		modePanel.Controls.Add(replaceRadio);
		appendRadio = new RadioButton();
		appendRadio.Text = "Добавить к текущему составу";
		appendRadio.AutoSize = true;
		modePanel.Controls.Add(appendRadio);
		AddRow(bottomPanelNoGrid, modePanel);
		// Without a current composition, replace is forced and both radios are disabled; with one,
		// the last confirmed choice is used, and append when there is none yet (null → false).
		bool replace = !hasComposition || (lastReplaceComposition ?? false);
		replaceRadio.Checked = replace;
		appendRadio.Checked = !replace;
		replaceRadio.Enabled = hasComposition;
		appendRadio.Enabled = hasComposition;
		this.hasComposition = hasComposition;

		var hintLabel = new Label();
		hintLabel.AutoSize = true;
		hintLabel.ForeColor = SystemColors.GrayText;
		hintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		hintLabel.Margin = new Padding(3, 4, 3, 4);
		hintLabel.Text = "Двойной щелчок по строке — выбрать ингредиент в базе, Delete — очистить выбор. " +
			"Снимите флажок, чтобы пропустить строку.";
		AddRow(bottomPanelNoGrid, hintLabel);

		var buttonPanel = new TableLayoutPanel();
		buttonPanel.AutoSize = true;
		buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		buttonPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		buttonPanel.Margin = new Padding(0);
		buttonPanel.ColumnCount = 4;
		buttonPanel.RowCount = 1;
		buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); // 0 - пусто
		buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100)); // 1 - растяжка
		buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); // 2 - Загрузить
		buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); // 3 - Отмена
		buttonPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		okButton = DialogButton("Загрузить");
		okButton.Click += okButton_Click;
		buttonPanel.Controls.Add(okButton, 2, 0);
		var cancelButton = DialogButton("Отмена");
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Margin = new Padding(8, 3, 0, 3);
		buttonPanel.Controls.Add(cancelButton, 3, 0);
		CancelButton = cancelButton;
		AcceptButton = null; // Enter в таблице и технологии — обычный перевод строки
		AddRow(bottomPanelNoGrid, buttonPanel);

		Controls.Add(bottomPanelNoGrid);
		Controls.Add(grid); // Dock=Fill - после нижней панели
		// Docked controls are laid out from the back of the z-order; bringing the Fill grid to the
		// front makes it take only the space left by the top label and the bottom panel.
		grid.BringToFront();

		AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(820, 560);
		MinimumSize = new System.Drawing.Size(640, 480);
		ResumeLayout(false);
		// Scaling runs before SizeColumns so column widths are measured with the scaled fonts.
		UIScaler.ApplyScale(this);
		SizeColumns();
		FillGrid();
		// Height 0 leaves the height unbounded while capping the width, so the auto-sized label
		// wraps instead of growing wider than the form.
		infoLabel.MaximumSize = new Size(ClientSize.Width, 0);
		Resize += delegate { infoLabel.MaximumSize = new Size(ClientSize.Width, 0); };
		// Built after FillGrid because it counts the grid rows and their matches.
		infoLabel.Text = BuildInfo(source);
	}

	/// <summary>Добавляет строку в TableLayoutPanel (одна строка AutoSize на добавленный контрол).</summary>
	private static void AddRow(TableLayoutPanel panel, Control control)
	{
		// RowCount follows the number of styles and the control goes into the last row: on the
		// third call there are 3 styles, so the control lands in row 2.
		panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		panel.RowCount = panel.RowStyles.Count;
		panel.Controls.Add(control, 0, panel.RowCount - 1);
	}

	/// <summary>Кнопка диалога, подстраивающая размер под текст.</summary>
	private static Button DialogButton(string text)
	{
		return new Button
		{
			Text = text,
			AutoSize = true,
			AutoSizeMode = AutoSizeMode.GrowAndShrink,
			MinimumSize = new Size(85, 23),
			Padding = new Padding(6, 0, 6, 0),
			Anchor = AnchorStyles.None
		};
	}

	/// <summary>
	/// Назначает колонкам грида ширины по шрифту грида (чекбокс, совпадение, числа),
	/// чтобы после ApplyScale они не отрезались (AutoSizeColumnsMode=None оставляет ширины из Columns.Add).
	/// </summary>
	private void SizeColumns()
	{
		var gridFont = grid.Font;
		var headerFont = grid.ColumnHeadersDefaultCellStyle.Font ?? gridFont;
		// The font height is added to measured text widths as room for cell padding.
		int pad = gridFont.Height;
		// чекбокс «Загружать строку» — по высоте шрифта
		grid.Columns[ColLoad].Width = (int)Math.Round(gridFont.Height * 2.3);
		// Wide enough for "100", the largest score, or for the header text, whichever is wider.
		grid.Columns[ColScore].Width = Math.Max(TextRenderer.MeasureText("100", gridFont).Width,
			TextRenderer.MeasureText(grid.Columns[ColScore].HeaderText, headerFont).Width) + pad;
		int numberWidth = TextRenderer.MeasureText("00000000.00", gridFont).Width + pad;
		for (int i = ColBrutto; i <= ColOutput; i++)
		{
			// Each number column gets the sample number width or its header width plus padding,
			// whichever is larger.
			grid.Columns[i].Width = Math.Max(numberWidth, TextRenderer.MeasureText(grid.Columns[i].HeaderText, headerFont).Width + pad);
		}
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// если форма не помещается в рабочую область экрана - урезаем её и центрируем на родительском окне
		var bounds = Screen.FromControl(this).WorkingArea;
		// Each dimension is clamped separately: a 1120-pixel-high form on a 1040-pixel working
		// area becomes 1040 high and keeps its width.
		var maxSize = new Size(Math.Min(Width, bounds.Width), Math.Min(Height, bounds.Height));
		if (maxSize != Size)
		{
			Size = maxSize;
			CenterToParent();
		}
	}

	private static DataGridViewTextBoxColumn TextColumn(string header, bool readOnly)
	{
		return new DataGridViewTextBoxColumn
		{
			HeaderText = header,
			ReadOnly = readOnly,
			SortMode = DataGridViewColumnSortMode.NotSortable
		};
	}

	private static DataGridViewTextBoxColumn NumberColumn(string header)
	{
		var column = TextColumn(header, readOnly: false);
		// With a double value type the grid converts typed text itself and raises DataError when
		// it can't.
		column.ValueType = typeof(double);
		column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		// Shows at most three decimals without trailing zeros: 12.5 shows as "12.5", 0.12345 as
		// "0.123".
		column.DefaultCellStyle.Format = "0.###";
		return column;
	}

	private void FillGrid()
	{
		// Created once and reused for every name lookup in the loop.
		var matcher = RecipeTextImport.CreateProductMatcher();
		foreach (var row in data.Rows)
		{
			// Every row, headers included, gets a RowInfo, so the handlers cast Tag without null
			// checks.
			var info = new RowInfo{ Row = row };
			int index = grid.Rows.Add();
			var gridRow = grid.Rows[index];
			gridRow.Tag = info;
			gridRow.Cells[ColSource].Value = row.Name;
			if (row.IsHeader)
			{
				// Section headers start checked, are never looked up, and keep their number cells
				// read-only.
				gridRow.Cells[ColLoad].Value = true;
				gridRow.Cells[ColProduct].Value = "— заголовок раздела —";
				gridRow.DefaultCellStyle.BackColor = SystemColors.ControlLight;
				gridRow.DefaultCellStyle.Font = new System.Drawing.Font(grid.Font, System.Drawing.FontStyle.Bold);
				for (int c = ColBrutto; c <= ColOutput; c++)
				{
					gridRow.Cells[c].ReadOnly = true;
				}
			}
			else
			{
				foreach (int textCell in new[] { ColSource, ColProduct, ColScore })
				{
					gridRow.Cells[textCell].ToolTipText = "Для выбора ингредиента сделайте двойной щелчок мышью.";
				}
				// сначала — по UID, затем — поиск по названию
				DataRow product = null;
				// When the row has a UID and it resolves, the match counts as exact (100); an
				// unknown UID falls back to the name search, which sets score through its out
				// parameter.
				int score = 0;
				if (row.ProductUid.HasValue)
				{
					product = DataCache.GetRowByUid("PRODUCT", row.ProductUid.Value);
					if (product != null) score = 100;
				}
				if (product == null)
				{
					product = RecipeTextImport.FindProduct(row.Name, matcher, out score);
				}
				// A row with no name takes the matched product's name, so the grid and the
				// selection dialog title show something.
				if (string.IsNullOrEmpty(row.Name) && product != null)
				{
					row.Name = product["Name"].ToString();
					gridRow.Cells[ColSource].Value = row.Name;
				}
				// 0 marks "no product" throughout the form.
				info.ProductId = product != null ? (int)product["ID"] : 0;
				info.Score = score;
				gridRow.Cells[ColBrutto].Value = ToCell(row.Brutto);
				gridRow.Cells[ColNetto].Value = ToCell(row.Netto);
				gridRow.Cells[ColOutput].Value = ToCell(row.Output);
				ShowProduct(gridRow);
			}
		}
	}

	private static object ToCell(double? value)
	{
		// A missing value leaves the cell empty; FromCell maps an empty cell back to null.
		return value.HasValue ? (object)value.Value : null;
	}

	/// <summary>Выводит в строку грида найденный ингредиент и цветом отмечает сомнительные.</summary>
	private void ShowProduct(DataGridViewRow gridRow)
	{
		var info = (RowInfo)gridRow.Tag;
		// Setting the load cell here raises CellValueChanged, but that handler prompts only for a
		// checked row with product 0, a state this method never produces.
		if (info.ProductId != 0)
		{
			var product = DataCache.GetRowById("Product", info.ProductId);
			gridRow.Cells[ColProduct].Value = product != null ? product["Name"].ToString() : string.Empty;
			gridRow.Cells[ColScore].Value = info.Score > 0 ? info.Score.ToString() : string.Empty;
			gridRow.Cells[ColLoad].Value = true;
			// Rows with an inexact score are tinted; Color.Empty restores the grid default for
			// exact matches.
			gridRow.DefaultCellStyle.BackColor = info.Score < 100 ? System.Drawing.Color.FromArgb(0xFF, 0xF8, 0xE1) : System.Drawing.Color.Empty;
			gridRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Empty;
		}
		else
		{
			gridRow.Cells[ColProduct].Value = "не найден";
			gridRow.Cells[ColScore].Value = string.Empty;
			gridRow.Cells[ColLoad].Value = false;
			// An unmatched row is unchecked and given its own colors so it stands out from
			// doubtful matches.
			gridRow.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(0xFF, 0xE4, 0xE1);
			gridRow.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(0x80, 0x30, 0x30);
		}
	}

	private string BuildInfo(string source)
	{
		int items = 0;
		int unresolved = 0;
		int headers = 0;
		// Headers and ingredient rows are counted separately; only ingredient rows can be
		// unresolved.
		foreach (DataGridViewRow gridRow in grid.Rows)
		{
			var info = (RowInfo)gridRow.Tag;
			if (info.Row.IsHeader)
			{
				headers++;
			}
			else
			{
				items++;
				if (info.ProductId == 0) unresolved++;
			}
		}
		string text = "Рецептура загружена. Источник: " + source + ", формат: " + data.Format + "." +
			Environment.NewLine + "Проверьте соответствие ингредиентов в источнике и в базе, при необходимости замените их двойным щелчком на ячейке и добавьте недостающие.";
		// Example: Name "X" and Output 2.5 append " Рецептура: «X», выход: 2.5."; without a name
		// it reads " Выход: 2.5."; with neither, nothing is added.
		if (!string.IsNullOrEmpty(data.Name))
		{
			text += " Рецептура: «" + data.Name + "»";
		}
		if (data.Output.HasValue)
		{
			text += (string.IsNullOrEmpty(data.Name) ? " Выход" : ", выход") + ": " + data.Output.Value.ToString("0.###");
		}
		if (!string.IsNullOrEmpty(data.Name) || data.Output.HasValue)
		{
			text += ".";
		}
		// The header and unresolved counts appear only when they are nonzero.
		text += Environment.NewLine + "Строк состава: " + items +
			(headers > 0 ? ", заголовков: " + headers : string.Empty) +
			(unresolved > 0 ? ", не найдено в базе: " + unresolved + " (укажите ингредиент вручную или строка будет пропущена)" : string.Empty) + ".";
		if (data.Warnings.Count > 0)
		{
			text += " Замечаний при разборе: " + data.Warnings.Count + ".";
		}
		return text;
	}

	private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
	{
		// RowIndex -1 is the column header row.
		if (e.RowIndex < 0)
		{
			return;
		}
		// двойной щелчок по любой текстовой ячейке строки — выбор ингредиента
		if (e.ColumnIndex == ColSource || e.ColumnIndex == ColProduct || e.ColumnIndex == ColScore)
		{
			ChooseProduct(e.RowIndex);
		}
	}

	private void grid_KeyDown(object sender, KeyEventArgs e)
	{
		// Ignored while a cell editor is open, so Delete there still edits the text.
		if (e.KeyCode == Keys.Delete && grid.CurrentCell != null && !grid.IsCurrentCellInEditMode)
		{
			var gridRow = grid.Rows[grid.CurrentCell.RowIndex];
			var info = (RowInfo)gridRow.Tag;
			// In number columns Delete clears the value, except on header rows, whose number cells
			// are read-only.
			if (grid.CurrentCell.ColumnIndex >= ColBrutto)
			{
				if (!info.Row.IsHeader)
				{
					grid.CurrentCell.Value = null;
				}
			}
			else if (!info.Row.IsHeader)
			{
				// On the text or checkbox columns Delete drops the match; ShowProduct then marks
				// the row unmatched and unchecks it.
				info.ProductId = 0;
				info.Score = 0;
				ShowProduct(gridRow);
			}
			// Marked handled so the grid does no further processing of the key.
			e.Handled = true;
		}
	}

	/// <summary>Открывает выбор ингредиента в базе для строки состава.</summary>
	private void ChooseProduct(int rowIndex)
	{
		// Guards callers that pass an arbitrary index.
		if (rowIndex < 0 || rowIndex >= grid.Rows.Count)
		{
			return;
		}
		var gridRow = grid.Rows[rowIndex];
		var info = (RowInfo)gridRow.Tag;
		if (info.Row.IsHeader)
		{
			return;
		}
		using (var dialog = new SelectItemForm())
		{
			dialog.Text = "Выберите ингредиент: " + info.Row.Name;
			dialog.TreeView.ShowRecipes = false;
			dialog.TreeView.ShowProducts = false;
			dialog.TreeView.ShowFoldersOnly = false;
			// The display flags are set before Init is called.
			dialog.TreeView.Init();
			dialog.SelectFolder = false;
			dialog.SelectProduct = true;
			// A choice is taken only on OK with a selected node whose Tag holds the product id.
			if (dialog.ShowDialog(this) == DialogResult.OK && dialog.TreeView.SelectedNode != null && dialog.TreeView.SelectedNode.Tag != null)
			{
				info.ProductId = (int)dialog.TreeView.SelectedNode.Tag;
				// A manual choice counts as exact, so the row loses its doubtful tint.
				info.Score = 100;
				ShowProduct(gridRow);
			}
		}
	}

	private void grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
	{
		// Only the checkbox column is committed on every change; number cells commit on leaving,
		// so text isn't converted while it is being typed.
		if (grid.IsCurrentCellDirty && grid.CurrentCell.ColumnIndex == ColLoad)
		{
			grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}
	}

	/// <summary>Если пользователь включил загрузку строки, для которой не найден ингредиент, - сразу предлагаем выбрать его.</summary>
	private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
	{
		if (e.RowIndex < 0 || e.ColumnIndex != ColLoad)
		{
			return;
		}
		var gridRow = grid.Rows[e.RowIndex];
		var info = (RowInfo)gridRow.Tag;
		// Equals is used because Value is a boxed object that may be null; the prompt appears only
		// when the user checks a header-less row that has no product.
		if (!info.Row.IsHeader && info.ProductId == 0 && Equals(gridRow.Cells[ColLoad].Value, true))
		{
			ChooseProduct(e.RowIndex);
			// Resetting to false raises this handler again, but the condition then fails, so it
			// doesn't loop.
			if (info.ProductId == 0) // не выбрали — снять галочку
			{
				gridRow.Cells[ColLoad].Value = false;
			}
		}
	}

	private void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
	{
		// Suppressing the exception keeps the dialog open after the message names the column.
		MessageBox.Show(this, "Введите число в столбце '" + grid.Columns[e.ColumnIndex].HeaderText + "'.");
		e.ThrowException = false;
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		// Commits a pending cell edit so CollectItems and the skip count see the typed value.
		grid.EndEdit();
		var result = CollectItems();
		int skipped = 0;
		foreach (DataGridViewRow gridRow in grid.Rows)
		{
			var info = (RowInfo)gridRow.Tag;
			// Counts unchecked ingredient rows so the user can confirm they will be left out.
			if (!info.Row.IsHeader && !Equals(gridRow.Cells[ColLoad].Value, true))
			{
				skipped++;
			}
		}
		// Loading only the technology is allowed even when no composition row is chosen.
		if (result.Count == 0 && !LoadTechnology)
		{
			MessageBox.Show(this, "Не выбрано ни одной строки для загрузки.");
			return;
		}
		if (skipped > 0 && MessageBox.Show(this, "Строк состава, которые не будут загружены: " + skipped + "." +
			Environment.NewLine + "Продолжить?", "Загрузка рецептуры", MessageBoxButtons.YesNo) != DialogResult.Yes)
		{
			return;
		}
		Items = result;
		if (hasComposition)
		{
			// Remembered only when the choice was offered, so a forced replace never overwrites
			// the stored preference.
			lastReplaceComposition = replaceRadio.Checked;
		}
		DialogResult = DialogResult.OK;
		Close();
	}

	/// <summary>Собирает включённые в загрузку строки состава, вставляя перед ними их заголовки разделов.</summary>
	private List<RecipeImportItem> CollectItems()
	{
		var result = new List<RecipeImportItem>();
		// A checked header waits here and is emitted only before the first loaded item under it.
		// Example: H1 checked, A loaded, B loaded, H2 checked, C unchecked gives [H1, A, B]; H2
		// has no loaded item and is dropped.
		ImportedRecipeRow pendingHeader = null;
		foreach (DataGridViewRow gridRow in grid.Rows)
		{
			var info = (RowInfo)gridRow.Tag;
			if (info.Row.IsHeader)
			{
				// An unchecked header clears any pending one, so its items follow without a
				// header.
				pendingHeader = Equals(gridRow.Cells[ColLoad].Value, true) ? info.Row : null;
				continue;
			}
			// Checked rows without a product are left out.
			if (!Equals(gridRow.Cells[ColLoad].Value, true) || info.ProductId == 0)
			{
				continue;
			}
			if (pendingHeader != null)
			{
				result.Add(new RecipeImportItem { IsHeader = true, Text = pendingHeader.Name });
				pendingHeader = null;
			}
			result.Add(new RecipeImportItem
			{
				ProductId = info.ProductId,
				Brutto = FromCell(gridRow.Cells[ColBrutto].Value),
				Netto = FromCell(gridRow.Cells[ColNetto].Value),
				Output = FromCell(gridRow.Cells[ColOutput].Value)
			});
		}
		return result;
	}

	private static double? FromCell(object value)
	{
		// Empty cells and DBNull give null, a stored double is returned as is, and any other value
		// is parsed with the current culture, giving null when parsing fails.
		if (value == null || value == DBNull.Value)
		{
			return null;
		}
		if (value is double)
		{
			return (double)value;
		}
		double result;
		return double.TryParse(value.ToString(), out result) ? (double?)result : null;
	}

	/// <summary>Состояние строки состава: найденный ингредиент.</summary>
	private class RowInfo
	{
		/// <summary>
		/// The source row the grid row was built from.
		/// </summary>
		public ImportedRecipeRow Row;
		/// <summary>
		/// Matched product id, 0 when none.
		/// </summary>
		public int ProductId;
		/// <summary>
		/// Match score; 100 for a UID match or a manual choice, and below 100 counts as doubtful.
		/// </summary>
		public int Score;
	}
}
}
