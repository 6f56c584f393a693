/*
 * A dialog listing the rows of DataCache.MainDataSet.ORGANIZATION in a grid built in code,
 * filtered as the user types and closed with OK by Enter, a double-click or the button. A caller
 * may set SelectedId before showing; OnShown selects that row or, failing that, the first one. The
 * grid's current row drives selectedRow and selectedId through SetSelected, and selectedId
 * outlives a filter that hides its row so that row can be reselected when the filter widens. After
 * an OK close, SelectedId and SelectedRow give the choice, with -1 and null when nothing is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace FenroNo
{
  /// <summary>
  /// Окно выбора организации из списка с поиском.
  /// </summary>
  public partial class SelectOrgForm : Form
  {
    /// <summary>
    /// Id of the last selected row; it is kept when the selection is cleared so the row can be
    /// restored after filtering.
    /// </summary>
    private int selectedId = -1;
    /// <summary>
    /// Id supplied by the caller, applied only in OnShown.
    /// </summary>
    private int requestedId = -1;
    private DataView dataView;
    private Label searchLabel;
    private TextBox searchTextBox;
    private Button clearButton;
    private DataGridView grid;
    private Button okButton;
    private Label countLabel;
    /// <summary>
    /// Names of the shown columns in order; the search filter covers exactly these.
    /// </summary>
    private List<string> searchColumns = new List<string>();
    /// <summary>
    /// Row count taken at bind time and shown as the total in the count label; it is not recounted
    /// later.
    /// </summary>
    private int totalCount;
    private bool hasDefaultColumn;
    private Font defaultOrgFont;
    private DataRow selectedRow;

    public SelectOrgForm()
    {
      // InitializeComponent only sets the form's Name; every control is created below.
      InitializeComponent();

      this.SuspendLayout();
      this.Text = "Выберите организацию";
      this.StartPosition = FormStartPosition.CenterParent;
      this.MinimizeBox = false;
      this.MaximizeBox = false;
      this.ShowIcon = false;
      this.ShowInTaskbar = false;

      searchLabel = new Label();
      searchLabel.AutoSize = true;
      searchLabel.Location = new Point(12, 15);
      searchLabel.Text = "Поиск";
      this.Controls.Add(searchLabel);

      searchTextBox = new TextBox();
      searchTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      searchTextBox.Location = new Point(57, 12);
      searchTextBox.Size = new Size(544, 20);
      searchTextBox.TabIndex = 0;
      searchTextBox.TextChanged += new EventHandler(searchTextBox_TextChanged);
      this.Controls.Add(searchTextBox);

      clearButton = new Button();
      clearButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      clearButton.Location = new Point(605, 11);
      clearButton.Size = new Size(23, 23);
      clearButton.TabIndex = 1;
      clearButton.Image = Icons.Get("eraser", Icons.Neutral);
      clearButton.UseVisualStyleBackColor = true;
      clearButton.Click += new EventHandler(clearButton_Click);
      this.Controls.Add(clearButton);

      grid = new DataGridView();
      grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      grid.Location = new Point(12, 41);
      grid.Size = new Size(616, 338);
      grid.TabIndex = 2;
      grid.AutoGenerateColumns = false;
      grid.AllowUserToAddRows = false;
      grid.AllowUserToDeleteRows = false;
      grid.AllowUserToResizeRows = false;
      grid.AllowUserToOrderColumns = false;
      grid.ReadOnly = true;
      grid.MultiSelect = false;
      grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      grid.EnableHeadersVisualStyles = false;
      grid.DefaultCellStyle.SelectionBackColor = SystemColors.ControlLight;
      grid.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
      grid.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ControlLight;
      grid.ColumnHeadersDefaultCellStyle.SelectionBackColor = SystemColors.ControlLight;
      grid.ColumnHeadersDefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
      grid.RowHeadersDefaultCellStyle.BackColor = SystemColors.ControlLight;
      grid.RowHeadersWidth = 20;
      grid.BackgroundColor = SystemColors.Window;
      grid.BorderStyle = BorderStyle.Fixed3D;
      this.Controls.Add(grid);

      countLabel = new Label();
      countLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      countLabel.AutoSize = true;
      countLabel.Location = new Point(12, 390);
      this.Controls.Add(countLabel);

      okButton = new Button();
      okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      okButton.DialogResult = DialogResult.OK;
      okButton.Enabled = false;
      okButton.Location = new Point(472, 385);
      okButton.Size = new Size(75, 23);
      okButton.TabIndex = 3;
      okButton.Text = "ОК";
      okButton.UseVisualStyleBackColor = true;
      this.Controls.Add(okButton);

      Button cancelButton = new Button();
      cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      cancelButton.DialogResult = DialogResult.Cancel;
      cancelButton.Location = new Point(553, 385);
      cancelButton.Size = new Size(75, 23);
      cancelButton.TabIndex = 4;
      cancelButton.Text = "Отмена";
      cancelButton.UseVisualStyleBackColor = true;
      this.Controls.Add(cancelButton);

      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(640, 420);
      this.MinimumSize = new Size(420, 320);
      this.ResumeLayout(false);

      ToolTip tips = new ToolTip();
      tips.SetToolTip(searchTextBox, "Поиск по названию, предприятию, филиалу и ИНН");
      tips.SetToolTip(clearButton, "Очистить");
      Disposed += (s, e) => tips.Dispose();

      // Binding runs first, so the grid already has its columns when UIScaler and GridLayout
      // receive it.
      BindData();
      UIScaler.ApplyScale(this);
      GridLayout.Attach(grid, this.GetType().Name);
    }

    private void LayoutSearchRow()
    {
      // Places the search box after the label, stretches it to the clear button and centres the
      // label vertically; with a margin of 8, a label ending at 50 and the clear button at 605,
      // the box starts at 58 and is 539 wide, never narrower than a scaled 60.
      int margin = UIScaler.Scale(8);
      searchTextBox.Left = searchLabel.Right + margin;
      searchTextBox.Width = Math.Max(UIScaler.Scale(60), clearButton.Left - margin - searchTextBox.Left);
      searchLabel.Top = searchTextBox.Top + (searchTextBox.Height - searchLabel.Height) / 2;
    }

    /// <summary>
    /// Идентификатор выбранной организации. Используется для предварительного
    /// выбора записи перед показом окна и как результат работы окна.
    /// </summary>
    public int SelectedId
    {
      // Gives -1 whenever no row is selected, even though selectedId may still hold an older id.
      get { return selectedRow == null ? -1 : selectedId; }
      set
      {
        // requestedId drives the preselection in OnShown; selectedId is also set so a filter
        // change made before that tries to keep this id.
        selectedId = value;
        requestedId = value;
      }
    }

    /// <summary>
    /// Строка выбранной организации после закрытия окна.
    /// </summary>
    public DataRow SelectedRow
    {
      get { return selectedRow; }
    }

    private void BindData()
    {
      DataTable table = DataCache.MainDataSet.ORGANIZATION;
      hasDefaultColumn = table.Columns.Contains("IsDefault");
      // Default organizations come first, then the newest by CDATE when that column exists, then
      // the highest Id; with both columns the sort is "IsDefault DESC, CDATE DESC, Id DESC".
      string sort = hasDefaultColumn ? "IsDefault DESC, " : string.Empty;
      if (table.Columns.Contains("CDATE"))
      {
        sort += "CDATE DESC, ";
      }
      dataView = new DataView(table, string.Empty, sort + "Id DESC", DataViewRowState.CurrentRows);
      totalCount = dataView.Count;

      // Name is always shown; the other columns appear only if some non-deleted row has a value in
      // them, and each added column becomes searchable.
      AddColumn("Наименование", "Name", 40);
      if (HasValues(table, "ObjectName")) AddColumn("Предприятие", "ObjectName", 30);
      if (HasValues(table, "Branch")) AddColumn("Филиал", "Branch", 20);
      if (HasValues(table, "Inn")) AddColumn("ИНН", "Inn", 15);

      grid.DataSource = dataView;
      grid.CurrentCellChanged += new EventHandler(grid_CurrentCellChanged);
      grid.CellDoubleClick += new DataGridViewCellEventHandler(grid_CellDoubleClick);
      grid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(grid_DataBindingComplete);
      // Fills the count label and disables OK, since no row is selected yet.
      UpdateState();
    }

    private void AddColumn(string header, string columnName, int fillWeight)
    {
      DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
      column.Name = columnName;
      column.HeaderText = header;
      column.DataPropertyName = columnName;
      column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      column.FillWeight = fillWeight;
      column.MinimumWidth = 40;
      column.SortMode = DataGridViewColumnSortMode.Automatic;
      grid.Columns.Add(column);
      searchColumns.Add(columnName);
    }

    private static bool HasValues(DataTable table, string columnName)
    {
      // A missing column, or one whose rows are all empty or DBNull (Convert.ToString gives an
      // empty string for DBNull), returns false; deleted rows are skipped because their current
      // values cannot be read.
      if (!table.Columns.Contains(columnName)) return false;
      foreach (DataRow row in table.Rows)
      {
        if (row.RowState != DataRowState.Deleted && Convert.ToString(row[columnName]).Trim().Length > 0)
        {
          return true;
        }
      }
      return false;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Done at load, after the constructor has scaled the form, so the positions use the final
      // label and button sizes.
      LayoutSearchRow();
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // An id that is not in the list, or -1, selects the first row if there is one.
      SelectRow(requestedId);
      searchTextBox.Focus();
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      // Not at FormClosed: under Mono a DialogResult set in a grid handler closes the form at once,
      // and the grid still measures its rows with this font.
      if (disposing && defaultOrgFont != null)
      {
        defaultOrgFont.Dispose();
        defaultOrgFont = null;
      }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Enter accepts when a row is selected, except when a button has focus, so that button keeps
      // its own Enter handling.
      if (keyData == Keys.Return && selectedRow != null && !(this.ActiveControl is Button))
      {
        DialogResult = DialogResult.OK;
        return true;
      }
      // Up or Down in the search box only moves focus to the grid; the key is consumed, so that
      // press does not move the current row.
      if ((keyData == Keys.Down || keyData == Keys.Up) && searchTextBox.Focused && grid.Rows.Count > 0)
      {
        grid.Focus();
        return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    private void searchTextBox_TextChanged(object sender, EventArgs e)
    {
      // The id is saved before refiltering, since the grid's current row and with it selectedId
      // may change when RowFilter changes.
      int id = selectedId;
      dataView.RowFilter = BuildFilter(searchTextBox.Text.Trim());
      // Keeps the same organization selected if it still passes the filter, otherwise the first
      // match, or nothing when nothing matches.
      SelectRow(id);
      UpdateState();
    }

    private void clearButton_Click(object sender, EventArgs e)
    {
      searchTextBox.Text = string.Empty;
      searchTextBox.Focus();
    }

    private string BuildFilter(string text)
    {
      // Empty text clears the filter so every row is shown again.
      if (text.Length == 0)
      {
        return string.Empty;
      }
      StringBuilder filter = new StringBuilder();
      foreach (string columnName in searchColumns)
      {
        if (filter.Length > 0)
        {
          filter.Append(" OR ");
        }
        // One FilterText.Contains term per searchable column, joined with OR, so a row matches
        // when any shown column matches.
        filter.Append(FilterText.Contains(columnName, text));
      }
      return filter.ToString();
    }

    private void SelectRow(int id)
    {
      int rowIndex = IndexOf(id);
      if (rowIndex < 0 && dataView.Count > 0)
      {
        rowIndex = 0;
      }
      // Grid rows and view rows share indexes because the grid is bound to dataView.
      if (rowIndex >= 0 && rowIndex < grid.Rows.Count)
      {
        grid.CurrentCell = grid.Rows[rowIndex].Cells[0];
        SetSelected(dataView[rowIndex].Row);
      }
      else
      {
        grid.ClearSelection();
        SetSelected(null);
      }
    }

    private void SetSelected(DataRow row)
    {
      selectedRow = row;
      // On null only selectedRow is cleared and selectedId keeps its value: with id 7 selected, a
      // text that matches nothing clears the row, and clearing the text selects id 7 again.
      if (row != null)
      {
        selectedId = Convert.ToInt32(row["Id"]);
      }
      UpdateState();
    }

    private int IndexOf(int id)
    {
      // A negative id never matches, so -1 means no row was requested; otherwise a linear scan
      // returns the index in the filtered, sorted view.
      if (id < 0)
      {
        return -1;
      }
      for (int i = 0; i < dataView.Count; i++)
      {
        if (Convert.ToInt32(dataView[i].Row["Id"]) == id)
        {
          return i;
        }
      }
      return -1;
    }

    private void grid_CurrentCellChanged(object sender, EventArgs e)
    {
      // CurrentRow is null when the grid is empty, which clears the selection and disables OK.
      DataRowView view = grid.CurrentRow != null ? grid.CurrentRow.DataBoundItem as DataRowView : null;
      SetSelected(view != null ? view.Row : null);
    }

    private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // RowIndex -1 is a double-click on a header, which does not accept.
      if (e.RowIndex < 0 || selectedRow == null)
      {
        return;
      }
      // Setting DialogResult closes the modal dialog with OK.
      DialogResult = DialogResult.OK;
    }

    private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
    {
      // Without an IsDefault column no row is made bold.
      if (!hasDefaultColumn)
      {
        return;
      }
      // One bold font is shared by all default rows. It is disposed with the form.
      if (defaultOrgFont == null)
      {
        defaultOrgFont = new Font(grid.Font, FontStyle.Bold);
      }
      // Runs after each rebinding, including every filter change, so newly created rows also get
      // the bold style.
      foreach (DataGridViewRow row in grid.Rows)
      {
        DataRowView view = row.DataBoundItem as DataRowView;
        if (view != null)
        {
          object value = view.Row["IsDefault"];
          // DBNull counts as not default.
          if (value != DBNull.Value && Convert.ToBoolean(value))
          {
            row.DefaultCellStyle.Font = defaultOrgFont;
          }
        }
      }
    }

    private void UpdateState()
    {
      okButton.Enabled = selectedRow != null;
      // With 120 organizations and a filter matching 5 the label reads "Найдено: 5 из 120"; with
      // no filter it reads "Организаций: 120".
      countLabel.Text = dataView.RowFilter.Length == 0
        ? "Организаций: " + totalCount.ToString()
        : "Найдено: " + dataView.Count.ToString() + " из " + totalCount.ToString();
    }
  }
}
