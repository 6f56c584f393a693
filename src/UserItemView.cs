/*
 * Builds an editor panel for one user record: name, role and password fields, plus a grid of that
 * user's rights rows, each with an object, a section and five permission ticks. DataBind binds the
 * fields to the given BindingSource and puts the rights behind DetailBindingSource, which follows
 * the relation FK_RESU_RIGHTS. Whenever the current user or position changes, that source is
 * rebuilt, sorted by ENTITY and rebound. The panel is enabled only while a user is current. Rights
 * are added and removed from the toolbar or with the Insert and Delete keys, and both paths need
 * BeginEdit(true) to succeed first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNo
{
	public class UserItemView : ItemView
	{
		#region Declarations

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox pswdTextBox;
		private System.Windows.Forms.ToolStrip gridToolStrip;
		private System.Windows.Forms.ToolStripButton addButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton deleteButton;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox roleComboBox;
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.TextBox pswd2TextBox;
		private System.Windows.Forms.Label label2;
		private DataGridViewComboBoxColumn entityColumn;
		private DataGridViewComboBoxColumn conceptColumn;
		private DataGridViewCheckBoxColumn newColumn;
		private DataGridViewCheckBoxColumn editColumn;
		private DataGridViewCheckBoxColumn deleteColumn;
		private DataGridViewCheckBoxColumn viewColumn;
		private DataGridViewCheckBoxColumn printColumn;

		#endregion

		/// <summary>
		/// InitializeComponent must run first, because every later step reads the controls and
		/// columns that it creates.
		/// </summary>
		public UserItemView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			applyIcons();

			GridLayout.Attach(grid, "UserItemView");

			roleComboBox.DataSource = DataCache.RoleTable;			
			entityColumn.DataSource = DataCache.EntityTable;
			entityColumn.DisplayMember = "Name";
			entityColumn.ValueMember = "Id";
			conceptColumn.DataSource = DataCache.MainDataSet.CONCEPT;
			conceptColumn.DisplayMember = "Name";
			conceptColumn.ValueMember = "Id";
			// With auto-generation off, the grid shows only the seven designer columns, and each
			// finds its field through its DataPropertyName.
			grid.AutoGenerateColumns = false;

			AddModifyEventSender(nameTextBox);
			AddModifyEventSender(roleComboBox);
			AddModifyEventSender(pswdTextBox);
			AddModifyEventSender(grid);

			grid.CellMouseClick += new DataGridViewCellMouseEventHandler(grid_CellMouseClick);
			grid.CurrentCellDirtyStateChanged += new EventHandler(grid_CurrentCellDirtyStateChanged);
			grid.CellFormatting += new DataGridViewCellFormattingEventHandler(grid_CellFormatting);
			grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(grid_EditingControlShowing);
			grid.KeyDown += new KeyEventHandler(grid_KeyDown);
			AcceptChanges += new ItemViewAcceptChangesEventHandler(UserItemView_AcceptChanges);
		}

		/// <summary>
		/// The toolbar is scaled before its images are set.
		/// </summary>
		private void applyIcons()
		{
			UIScaler.ApplyIconSize(gridToolStrip);
			addButton.Image = Icons.GetToolbar("add", Icons.Add);
			deleteButton.Image = Icons.GetToolbar("delete", Icons.Delete);
			setPswdButton.Image = Icons.GetToolbar("lock", Icons.Neutral);
		}

		private PictureBox pictureBox1;
		private ToolStripButton setPswdButton;

		/// <summary>
		/// Once changes are accepted, the two password boxes, their labels and the match picture
		/// are hidden until setPswdButton_Click shows them again.
		/// </summary>
		private void UserItemView_AcceptChanges(object sender, EventArgs e)
		{
			label3.Visible = false;
			pswdTextBox.Visible = false;
			label2.Visible = false;
			pswd2TextBox.Visible = false;
			pictureBox1.Visible = false;
		}

		private void grid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{

		}

		/// <summary>
		/// A ticked check box is written to its RIGHTS flag at once, not only when the cell is left.
		/// </summary>
		private void grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Only check box cells are committed here; combo box cells go through
			// comboBox_SelectionChangeCommitted instead.
			if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
				grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// Mono's combo box cell shows the stored key; the object and section are shown by name.
		/// </summary>
		private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Only combo box columns are translated. Their DataSource is cast to DataTable, and
			// the stored key is looked up by a filter such as "Id=7", which shows the Name of the
			// first matching row. If no row matches, the raw key stays visible.
			DataGridViewComboBoxColumn column = grid.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
			if (column != null && e.Value != null && e.Value != DBNull.Value)
			{
				DataRow[] rows = ((DataTable)column.DataSource).Select("Id=" + e.Value);
				if (rows.Length > 0)
				{
					e.Value = rows[0]["Name"];
					e.FormattingApplied = true;
				}
			}
		}

		private void grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// The grid reuses one editing ComboBox across edits, so the handler is removed before
			// it is added; otherwise each edit would stack another subscription.
			ComboBox comboBox = e.Control as ComboBox;
			if (comboBox != null)
			{
				comboBox.SelectionChangeCommitted -= new EventHandler(comboBox_SelectionChangeCommitted);
				comboBox.SelectionChangeCommitted += new EventHandler(comboBox_SelectionChangeCommitted);
			}
		}

		/// <summary>
		/// Mono's combo box cell cannot turn the chosen name back into its key, so the key goes to
		/// the rights row itself and the cell's own edit is dropped.
		/// </summary>
		private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			object key = ((ComboBox)sender).SelectedValue;
			DataRowView rightsRow = grid.CurrentRow.DataBoundItem as DataRowView;
			// The target field is the current column's DataPropertyName, "Entity" or "Concept".
			string column = grid.Columns[grid.CurrentCell.ColumnIndex].DataPropertyName;
			if (rightsRow != null && key != null)
			{
				// The cell's pending value is cancelled and edit mode ended before the key is
				// written, so the grid cannot later push its own value over the key.
				// rightsRow.EndEdit then commits the row edit. When nothing is selected, key is
				// null and the row is left untouched.
				grid.CancelEdit();
				grid.EndEdit();
				rightsRow[column] = key;
				rightsRow.EndEdit();
				// The rights are sorted by object; the grid shows the rows in their new order.
				DetailBindingSource.ResetBindings(false);
			}
		}

		public override void DataBind(BindingSource bindingSource)
		{
			// The base call comes first; the lines below read BindingSource.Current.
			base.DataBind(bindingSource);

			nameTextBox.DataBindings.Add("Text", bindingSource, "Name");
			pswdTextBox.DataBindings.Add("Text", bindingSource, "Pswd");
			roleComboBox.DataBindings.Add("SelectedValue", bindingSource, "Rol");

			// DetailBindingSource is chained to the user list through the relation, so its list
			// holds only the rights rows of the current user.
			DetailBindingSource = new BindingSource(bindingSource, "FK_RESU_RIGHTS");
			// Under Mono the rights can be sorted only while there is a current user, and the sort
			// names the column as the table spells it. The grid finds its columns' fields only when
			// it is bound, so it is bound once there is a current user (on a new database the list
			// starts empty).
			if (BindingSource.Current != null)
			{
				DetailBindingSource.Sort = "ENTITY";
				grid.DataSource = DetailBindingSource;
			}

			// CurrentChanged and PositionChanged share one handler, so a single switch may rebuild
			// the rights twice; each rebuild gives the same result.
			bindingSource.CurrentChanged += new EventHandler(bindingSource_CurrentChanged);
			// Under Mono the first user added to an empty list changes only the position.
			bindingSource.PositionChanged += new EventHandler(bindingSource_CurrentChanged);
			// The designer starts the panel disabled; it is enabled only once a user is current.
			Enabled = (BindingSource.Current != null);
		}

		private void bindingSource_CurrentChanged(object sender, EventArgs e)
		{
			// Under Mono a BindingSource over a relation keeps the child rows of the user it was
			// first given; setting its DataMember again takes the current user's rights.
			DetailBindingSource.DataMember = string.Empty;
			DetailBindingSource.DataMember = "FK_RESU_RIGHTS";
			// With no current user the grid keeps its old binding and the panel is disabled.
			if (BindingSource.Current != null)
			{
				DetailBindingSource.Sort = "ENTITY";
				grid.DataSource = DetailBindingSource;
			}
			Enabled = (BindingSource.Current != null);
		}

		private void grid_DataError_1(object sender, DataGridViewDataErrorEventArgs e)
		{
			if (grid.Rows[e.RowIndex].Cells[0].Value == DBNull.Value)
			{
				MessageBox.Show(DialogOwner.For(this), "Для новой строки нужно сначала указать блюдо или полуфабрикат.");
				return;
			}

			MessageBox.Show(DialogOwner.For(this), "Вы ввели недопустимое значение в столбце '" + grid.Columns[e.ColumnIndex].HeaderText + "'.");
			return;
		}

		private void grid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F4)
			{
				DataGridViewCell cell = grid.CurrentCell;
			}
			else if (e.KeyCode == Keys.Insert)
			{
				// The click handler ignores its arguments, so nulls are acceptable here.
				addButton_Click(null, null);
			}
			else if (e.KeyCode == Keys.Delete)
			{
				DeleteRow();
			}
		}

		private void DeleteRow()
		{
			// Nothing happens when there is no current right or when BeginEdit refuses.
			if (DetailBindingSource.Current != null && BeginEdit(true))
			{
				try
				{
					// If RemoveCurrent throws, the exception is caught and a message is shown
					// instead of passing it on.
					DetailBindingSource.RemoveCurrent();
				}
				catch (Exception)
				{
					MessageBox.Show(DialogOwner.For(this), "Не возможно удалить данную строку. Так как существует одна или несколько ссылок на нее.");
				}
			}
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			DeleteRow();
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			// A new rights row of the current user, as DeleteRow removes one: BeginEdit must
			// grant editing first.
			if (BindingSource.Current != null && BeginEdit(true))
			{
				// A tick still in edit goes to its own right first: the new row re-sorts the rows by
				// object under the edited cell.
				grid.EndEdit();
				// Under Mono a second AddNew through the relation's BindingSource never reaches
				// the table, so the row goes straight into RIGHTS under the current user.
				DataRow userRow = (BindingSource.Current as DataRowView).Row;
				DataTable rightsTable = DataCache.MainDataSet.RIGHTS;
				// The row gets a fresh Id from GenerateId("Rights"). SetParentRow fills its
				// foreign key from userRow through the relation, so once the row is added to the
				// table it appears in DetailBindingSource. Its tick columns keep whatever defaults
				// RIGHTS defines.
				DataRow rightsRow = rightsTable.NewRow();
				rightsRow["Id"] = DataCache.GenerateId("Rights");
				rightsRow.SetParentRow(userRow, rightsTable.ParentRelations["FK_RESU_RIGHTS"]);
				rightsTable.Rows.Add(rightsRow);
			}
		}

		private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null || grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == DBNull.Value || grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == string.Empty))
			{
				MessageBox.Show(DialogOwner.For(this), "Вы ввели недопустимое значение в столбце '" + grid.Columns[e.ColumnIndex].HeaderText + "'.");
				grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
				DetailBindingSource.EndEdit();
				return;
			}

			if (e.RowIndex >= 0)
			{
				if (e.ColumnIndex == 1 || e.ColumnIndex == 2 || e.ColumnIndex == 3)
				{
					DataRow row = (grid.Rows[e.RowIndex].DataBoundItem as DataRowView).Row;

					if (e.ColumnIndex == 1)
					{
						row["Amount"] = Math.Round((double)grid.Rows[e.RowIndex].Cells[1].Value * (double)grid.Rows[e.RowIndex].Cells[2].Value, 2);
					}

					if (e.ColumnIndex == 2)
					{
						row["Amount"] = Math.Round((double)grid.Rows[e.RowIndex].Cells[1].Value * (double)grid.Rows[e.RowIndex].Cells[2].Value, 2);
					}

					if (e.ColumnIndex == 3)
					{
						if ((double)grid.Rows[e.RowIndex].Cells[1].Value > 0)
						row["Price"] = Math.Round((double)grid.Rows[e.RowIndex].Cells[3].Value / (double)grid.Rows[e.RowIndex].Cells[1].Value, 2);
					}

					grid.InvalidateCell(1, e.RowIndex);
					grid.InvalidateCell(2, e.RowIndex);
					grid.InvalidateCell(3, e.RowIndex);
				}
			}
		}

		private void deleteButton_Click_1(object sender, EventArgs e)
		{
			DeleteRow();
		}

		/// <summary>
		/// These controls are visible as the designer creates them; only AcceptChanges hides them,
		/// and this restores all five.
		/// </summary>
		private void setPswdButton_Click(object sender, EventArgs e)
		{
			label3.Visible = true;
			pswdTextBox.Visible = true;
			label2.Visible = true;
			pswd2TextBox.Visible = true;
			pictureBox1.Visible = true;
		}

		private void pswdTextBox_TextChanged(object sender, EventArgs e)
		{
			// Both password boxes fire this handler, so the picture updates whichever box is typed
			// in. Two empty boxes count as equal and show the ok image.
			pictureBox1.Image = pswdTextBox.Text == pswd2TextBox.Text ? Icons.Get("ok", Icons.Add) : Icons.Get("cancel", Icons.Delete);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose, not during finalization.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out the controls, including the seven grid columns in order: object, section, then
		/// the ticks bound to Rnew, Rupdate, Rdelete, Rview and Rprint. It wires the toolbar clicks
		/// and both password TextChanged events, and leaves the panel disabled.
		/// </summary>
		private void InitializeComponent()
		{
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            label3 = new Label();
            pswdTextBox = new TextBox();
            gridToolStrip = new ToolStrip();
            addButton = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            deleteButton = new ToolStripButton();
            setPswdButton = new ToolStripButton();
            label5 = new Label();
            roleComboBox = new ComboBox();
            grid = new DataGridView();
            entityColumn = new DataGridViewComboBoxColumn();
            conceptColumn = new DataGridViewComboBoxColumn();
            newColumn = new DataGridViewCheckBoxColumn();
            editColumn = new DataGridViewCheckBoxColumn();
            deleteColumn = new DataGridViewCheckBoxColumn();
            viewColumn = new DataGridViewCheckBoxColumn();
            printColumn = new DataGridViewCheckBoxColumn();
            label1 = new Label();
            nameTextBox = new TextBox();
            pswd2TextBox = new TextBox();
            label2 = new Label();
            pictureBox1 = new PictureBox();
            gridToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(361, 32);
            label3.Name = "label3";
            label3.Size = new Size(45, 13);
            label3.TabIndex = 108;
            label3.Text = "Пароль";
            // 
            // pswdTextBox
            // 
            pswdTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pswdTextBox.Location = new Point(364, 48);
            pswdTextBox.MaxLength = 20;
            pswdTextBox.Name = "pswdTextBox";
            pswdTextBox.PasswordChar = '*';
            pswdTextBox.Size = new Size(324, 20);
            pswdTextBox.TabIndex = 103;
            pswdTextBox.TextChanged += pswdTextBox_TextChanged;
            // 
            // gridToolStrip
            // 
            gridToolStrip.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gridToolStrip.AutoSize = false;
            gridToolStrip.Dock = DockStyle.None;
            gridToolStrip.Items.AddRange(new ToolStripItem[] { addButton, toolStripSeparator1, deleteButton, setPswdButton });
            gridToolStrip.Location = new Point(10, 123);
            gridToolStrip.Name = "gridToolStrip";
            gridToolStrip.Size = new Size(678, 25);
            gridToolStrip.TabIndex = 103;
            gridToolStrip.TabStop = true;
            gridToolStrip.Text = "toolStrip1";
            // 
            // addButton
            // 
            addButton.ImageTransparentColor = Color.Magenta;
            addButton.Name = "addButton";
            addButton.Size = new Size(110, 22);
            addButton.Text = "Добавить право";
            addButton.ToolTipText = "Добавить строку (Insert)";
            addButton.Click += addButton_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 25);
            // 
            // deleteButton
            // 
            deleteButton.ImageTransparentColor = Color.Magenta;
            deleteButton.Name = "deleteButton";
            deleteButton.Size = new Size(71, 22);
            deleteButton.Text = "Удалить";
            deleteButton.ToolTipText = "Удалить строку (Delete)";
            deleteButton.Click += deleteButton_Click_1;
            // 
            // setPswdButton
            // 
            setPswdButton.Alignment = ToolStripItemAlignment.Right;
            setPswdButton.ImageTransparentColor = Color.Magenta;
            setPswdButton.Name = "setPswdButton";
            setPswdButton.Size = new Size(103, 22);
            setPswdButton.Text = "Задать пароль";
            setPswdButton.Click += setPswdButton_Click;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(7, 77);
            label5.Name = "label5";
            label5.Size = new Size(32, 13);
            label5.TabIndex = 106;
            label5.Text = "Роль";
            // 
            // roleComboBox
            // 
            roleComboBox.DisplayMember = "Name";
            roleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            roleComboBox.FormattingEnabled = true;
            roleComboBox.Location = new Point(10, 93);
            roleComboBox.Name = "roleComboBox";
            roleComboBox.Size = new Size(348, 21);
            roleComboBox.TabIndex = 102;
            roleComboBox.ValueMember = "Id";
            // 
            // grid
            // 
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            grid.BackgroundColor = SystemColors.Window;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.ControlLight;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.Columns.AddRange(new DataGridViewColumn[] { entityColumn, conceptColumn, newColumn, editColumn, deleteColumn, viewColumn, printColumn });
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.ControlLight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            grid.DefaultCellStyle = dataGridViewCellStyle2;
            grid.EnableHeadersVisualStyles = false;
            grid.Location = new Point(10, 151);
            grid.MultiSelect = false;
            grid.Name = "grid";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.ControlLight;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grid.RowHeadersWidth = 30;
            grid.Size = new Size(678, 124);
            grid.TabIndex = 105;
            // 
            // entityColumn
            // 
            entityColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            entityColumn.DataPropertyName = "Entity";
            entityColumn.HeaderText = "Объект";
            entityColumn.Name = "entityColumn";
            // 
            // conceptColumn
            // 
            conceptColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            conceptColumn.DataPropertyName = "Concept";
            conceptColumn.HeaderText = "Раздел";
            conceptColumn.Name = "conceptColumn";
            // 
            // newColumn
            // 
            newColumn.DataPropertyName = "Rnew";
            newColumn.HeaderText = "Добавление";
            newColumn.Name = "newColumn";
            newColumn.Width = 76;
            // 
            // editColumn
            // 
            editColumn.DataPropertyName = "Rupdate";
            editColumn.HeaderText = "Изменение";
            editColumn.Name = "editColumn";
            editColumn.Width = 71;
            // 
            // deleteColumn
            // 
            deleteColumn.DataPropertyName = "Rdelete";
            deleteColumn.HeaderText = "Удаление";
            deleteColumn.Name = "deleteColumn";
            deleteColumn.Width = 63;
            // 
            // viewColumn
            // 
            viewColumn.DataPropertyName = "Rview";
            viewColumn.HeaderText = "Просмотр";
            viewColumn.Name = "viewColumn";
            viewColumn.Width = 64;
            // 
            // printColumn
            // 
            printColumn.DataPropertyName = "Rprint";
            printColumn.HeaderText = "Печать";
            printColumn.Name = "printColumn";
            printColumn.Width = 49;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(7, 33);
            label1.Name = "label1";
            label1.Size = new Size(103, 13);
            label1.TabIndex = 105;
            label1.Text = "Имя пользователя";
            // 
            // nameTextBox
            // 
            nameTextBox.Location = new Point(10, 49);
            nameTextBox.Name = "nameTextBox";
            nameTextBox.Size = new Size(348, 20);
            nameTextBox.TabIndex = 101;
            // 
            // pswd2TextBox
            // 
            pswd2TextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pswd2TextBox.Location = new Point(364, 93);
            pswd2TextBox.MaxLength = 20;
            pswd2TextBox.Name = "pswd2TextBox";
            pswd2TextBox.PasswordChar = '*';
            pswd2TextBox.Size = new Size(302, 20);
            pswd2TextBox.TabIndex = 104;
            pswd2TextBox.TextChanged += pswdTextBox_TextChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(361, 77);
            label2.Name = "label2";
            label2.Size = new Size(127, 13);
            label2.TabIndex = 110;
            label2.Text = "Подтверждение пароля";
            // 
            // pictureBox1
            // 
            pictureBox1.Location = new Point(672, 93);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(16, 16);
            pictureBox1.TabIndex = 111;
            pictureBox1.TabStop = false;
            // 
            // UserItemView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(pictureBox1);
            Controls.Add(label2);
            Controls.Add(pswd2TextBox);
            Controls.Add(label3);
            Controls.Add(pswdTextBox);
            Controls.Add(gridToolStrip);
            Controls.Add(label5);
            Controls.Add(roleComboBox);
            Controls.Add(grid);
            Controls.Add(label1);
            Controls.Add(nameTextBox);
            Enabled = false;
            Name = "UserItemView";
            Size = new Size(694, 278);
            Controls.SetChildIndex(nameTextBox, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(grid, 0);
            Controls.SetChildIndex(roleComboBox, 0);
            Controls.SetChildIndex(label5, 0);
            Controls.SetChildIndex(gridToolStrip, 0);
            Controls.SetChildIndex(pswdTextBox, 0);
            Controls.SetChildIndex(label3, 0);
            Controls.SetChildIndex(pswd2TextBox, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(pictureBox1, 0);
            gridToolStrip.ResumeLayout(false);
            gridToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();

		}
		#endregion
	}
}
