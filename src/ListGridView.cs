/*
 * A list control pairs a read-only grid and a toolbar, both bound through one BindingSource, with
 * an optional ItemView that edits the selected row. While that view holds unsaved changes, its
 * events disable the grid and toolbar so the selection cannot move away from the edited row. Copy
 * clones the current row and every row reachable through cascade-delete relations, giving each a
 * new Id, then saves all touched tables in one Firebird transaction. Delete locks the row and
 * saves the removal, child tables first. If either save fails, it rolls back and restores the data
 * set.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNo
{
    public class ListGridView : UserControl
    {
        /// <summary>
        /// Created in the constructor and set as the grid's DataSource; its DataMember is used as
        /// the table name when copying and deleting.
        /// </summary>
        private BindingSource bindingSource;

        public BindingSource BindingSource
        {
            get
            {
                return bindingSource;
            }
        }

        private ItemView itemView;
        public ItemView ItemView
        {
            get
            {
                return itemView;
            }
            set
            {
                // Swapping views moves the three event subscriptions, so only the current view can
                // lock or unlock the list.
                if (itemView != value)
                {
                    // The previous view is let go, so it no longer toggles this list.
                    if (itemView != null)
                    {
                        itemView.ItemBeginEdit -= new ItemViewBeginEditEventHandler(itemView_ItemBeginEdit);
                        itemView.AcceptChanges -= new ItemViewAcceptChangesEventHandler(itemView_AcceptChanges);
                        itemView.CancelChanges -= new ItemViewCancelChangesEventHandler(itemView_CancelChanges);
                    }
                    itemView = value;
                    itemView.ItemBeginEdit += new ItemViewBeginEditEventHandler(itemView_ItemBeginEdit);
                    itemView.AcceptChanges += new ItemViewAcceptChangesEventHandler(itemView_AcceptChanges);
                    itemView.CancelChanges += new ItemViewCancelChangesEventHandler(itemView_CancelChanges);
                }
            }
        }

        private IContainer components;
        private DataGridView grid;
        private ToolStrip toolStrip;
        private ToolStripButton addButton;
        private ToolStripButton deleteButton;
        private ToolStripButton closeButton;
        private ToolStripButton copyStripButton;

        /// <summary>
        /// All three handlers recompute the state from Modified, so the list stays disabled exactly
        /// as long as the item view reports pending edits.
        /// </summary>
        void itemView_ItemBeginEdit(object sender, EventArgs e)
        {
            SetListEnabled(!itemView.Modified);
        }

        void itemView_CancelChanges(object sender, EventArgs e)
        {
            SetListEnabled(!itemView.Modified);
        }

        void itemView_AcceptChanges(object sender, EventArgs e)
        {
            SetListEnabled(!itemView.Modified);
        }

        /// <summary>
        /// Virtual so a subclass can lock further controls together with the grid and toolbar.
        /// </summary>
        protected virtual void SetListEnabled(bool enabled)
        {
            grid.Enabled = enabled;
            toolStrip.Enabled = enabled;
        }

        public ToolStrip ToolStrip
        {
            get
            {
                return toolStrip;
            }
        }

        public ToolStripButton AddButton
        {
            get
            {
                return addButton;
            }
        }

        public ToolStripButton DeleteButton
        {
            get
            {
                return deleteButton;
            }
        }

        public ToolStripButton CloseButton
        {
            get
            {
                return closeButton;
            }
        }

        public ToolStripButton CopyButton
        {
            get
            {
                return copyStripButton;
            }
        }

        public DataGridView Grid
        {
            get
            {
                return grid;
            }
        }


        /// <summary>
        /// Walks five parents up and collapses Panel2 of the SplitContainer found there, so the
        /// control must sit at exactly that depth.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            (this.Parent.Parent.Parent.Parent.Parent as SplitContainer).Panel2Collapsed = true;
        }

        /// <summary>
        /// Hook for subclasses, run just before the item view creates the new row.
        /// </summary>
        protected virtual void BeforeAddNew()
        { }

        private void addButton_Click(object sender, EventArgs e)
        {
            BeforeAddNew();
            itemView.AddNew();
        }

        /// <summary>
        /// Pending edits block copying, because a failure below calls RejectChanges on the whole
        /// data set and would throw those edits away too.
        /// </summary>
        private void copyStripButton_Click(object sender, EventArgs e)
        {
            if (itemView != null && itemView.Modified)
            {
                MessageBox.Show(DialogOwner.For(this),
                    "Сначала сохраните или отмените текущие изменения.");
                return;
            }
            if (bindingSource.Current == null) return;

            DataRow sourceRow = (bindingSource.Current as DataRowView).Row;
            DataTable sourceTable = sourceRow.Table;
            string mainTableName = bindingSource.DataMember;

            // A negative Id means the generator failed, and nothing has been added yet, so
            // returning here leaves no trace.
            int newId = DataCache.GenerateId(mainTableName);
            if (newId < 0)
            {
                MessageBox.Show(DialogOwner.For(this),
                    "Не удалось получить новый идентификатор.");
                return;
            }

            // Filled by CopyRow with each child table that received rows. A table's name is added
            // before its own children are copied, so parents come before descendants in the list.
            List<string> copiedChildTables = new List<string>();
            try
            {
                // Any exception, including a failed child Id, undoes all rows added so far by
                // rejecting the data set's changes.
                CopyRow(sourceRow, sourceTable, newId, null, 0, copiedChildTables);
            }
            catch (Exception exc)
            {
                DataCache.MainDataSet.RejectChanges();
                MessageBox.Show(DialogOwner.For(this),
                    "Не удалось скопировать запись: " + exc.Message);
                return;
            }

            // The main table is saved first, then the child tables in list order, so parent rows
            // reach the database before the rows that reference them; the first failure stops the
            // loop.
            FbTransaction fbTrans = DataCache.BeginTransaction();
            bool ok = DataCache.UpdateTable(mainTableName, fbTrans);
            if (ok)
            {
                foreach (string childTable in copiedChildTables)
                {
                    ok = DataCache.UpdateTable(childTable, fbTrans);
                    if (!ok) break;
                }
            }

            if (ok)
            {
                DataCache.CommitTransaction(fbTrans);
                // After commit the copy is found by its new Id and selected, so the user lands on
                // it.
                int pos = bindingSource.Find("Id", newId);
                if (pos >= 0)
                    bindingSource.Position = pos;
            }
            else
            {
                DataCache.RollbackTransaction(fbTrans);
                DataCache.MainDataSet.RejectChanges();
                MessageBox.Show(DialogOwner.For(this),
                    "Не удалось сохранить копию записи.");
            }
        }

        /// <summary>
        /// Builds a copy of sourceRow in table and returns it. It skips identity and timestamp
        /// columns, read-only and computed columns, and the foreign key to the parent. It sets the
        /// new Id, a Uid, the parent's new Id and fresh dates, then recurses into child rows. For
        /// example, copying row 7 as 12 with two child rows gives each child its own generated Id
        /// and sets its key column to 12.
        /// </summary>
        private DataRow CopyRow(DataRow sourceRow, DataTable table, int newId,
            string fkColumnName, int newParentId, List<string> copiedChildTables)
        {
            DataRow newRow = table.NewRow();
            foreach (DataColumn col in table.Columns)
            {
                string colName = col.ColumnName.ToUpper();
                if (colName == "ID" || colName == "UID" || colName == "CDATE"
                    || colName == "UDATE" || col.ReadOnly
                    || !string.IsNullOrEmpty(col.Expression))
                    continue;
                // On recursive calls the foreign key column is filled from newParentId below, not
                // copied from the source.
                if (fkColumnName != null
                    && string.Equals(col.ColumnName, fkColumnName, StringComparison.OrdinalIgnoreCase))
                    continue;
                newRow[col] = sourceRow[col];
            }
            newRow["Id"] = newId;
            DataCache.EnsureUid(newRow);
            if (fkColumnName != null)
                newRow[fkColumnName] = newParentId;
            if (table.Columns.Contains("Cdate"))
                newRow["Cdate"] = DateTime.Now;
            if (table.Columns.Contains("Udate"))
                newRow["Udate"] = DateTime.Now;
            table.Rows.Add(newRow);

            int sourceId = (int)sourceRow["Id"];
            // Only relations whose child constraint cascades deletes are treated as owned
            // children; rows in other related tables are shared and are not duplicated.
            foreach (DataRelation rel in table.ChildRelations)
            {
                if (rel.ChildKeyConstraint == null
                    || rel.ChildKeyConstraint.DeleteRule != Rule.Cascade)
                    continue;
                DataTable childTable = rel.ChildTable;
                string childCol = rel.ChildColumns[0].ColumnName;
                // Children are matched on the relation's first child column against the source
                // row's Id.
                DataRow[] children = childTable.Select(childCol + " = " + sourceId.ToString());
                if (children.Length == 0) continue;
                if (!copiedChildTables.Contains(childTable.TableName))
                    copiedChildTables.Add(childTable.TableName);
                foreach (DataRow childRow in children)
                {
                    int childId = DataCache.GenerateId(childTable.TableName);
                    // Thrown instead of returned so the caller's catch rejects every row added so
                    // far in this copy.
                    if (childId < 0)
                        throw new Exception("Не удалось получить идентификатор для "
                            + childTable.TableName);
                    CopyRow(childRow, childTable, childId, childCol, newId, copiedChildTables);
                }
            }
            return newRow;
        }

        /// <summary>
        /// Removes the current row only after locking it in a new transaction. The removal is saved
        /// child tables first, and any failure rolls the transaction back.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if ((grid.DataSource as BindingSource).Current == null)
                return;

            if (MessageBox.Show(DialogOwner.For(this), "Удалить запись?",
                "Удаление", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                DataTable table = DataCache.MainDataSet.Tables[(grid.DataSource as BindingSource).DataMember];
                DataRow row = ((grid.DataSource as BindingSource).Current as DataRowView).Row;
                FbTransaction fbTrans = DataCache.BeginTransaction();

                if (DataCache.LockRow(fbTrans, (grid.DataSource as BindingSource).DataMember, (int)row["ID"]))
                {
                    try
                    {
                        (grid.DataSource as BindingSource).RemoveCurrent();
                    }
                    catch (Exception)
                    {
                        DataCache.RollbackTransaction(fbTrans);
                        MessageBox.Show(DialogOwner.For(this),
                            "Не возможно удалить данный элемент. Так как существует одна или несколько ссылок на него.");
                        return;
                    }

                    // For each child relation the grandchild tables come first, then the child
                    // table, and the main table comes last. A table A with child B and grandchild
                    // C gives the order C, B, A, so dependent deletes are sent before their
                    // parents'. Tables can repeat, which is why the reload uses Distinct.
                    List<string> saveOrder = new List<string>();
                    foreach (DataRelation rel in table.ChildRelations)
                    {
                        foreach (DataRelation rel2 in rel.ChildTable.ChildRelations)
                            saveOrder.Add(rel2.ChildTable.TableName);
                        
                        saveOrder.Add(rel.ChildTable.TableName);
                    }                        
                    saveOrder.Add(table.TableName);
                    bool saved = true;
                    foreach (string tableName in saveOrder)
                        saved = saved && DataCache.UpdateTable(tableName, fbTrans);
                    if (saved)
                        DataCache.CommitTransaction(fbTrans);
                    else
                    {
                        DataCache.RollbackTransaction(fbTrans);
                        // The adapters accept each row they have sent, so the rolled-back tables
                        // are read again, in the reverse of the save order (parents first), to
                        // bring the removed rows back.
                        DataCache.ReloadTables(Enumerable.Reverse(saveOrder).Distinct().ToArray());
                    }
                }
                else
                    DataCache.RollbackTransaction(fbTrans);
            }
        }

        /// <summary>
        /// Keys the saved layout by the runtime type name, so each subclass keeps its own column
        /// layout.
        /// </summary>
        protected void ApplyGridLayout()
        {
            GridLayout.Attach(grid, this.GetType().Name);
        }

        public ListGridView()
        {
            // The settings below run after the designer code and override it; for example the row
            // header width 51 becomes 20.
            InitializeComponent();

            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.BorderStyle = BorderStyle.None;
            grid.ReadOnly = true;
            grid.EnableHeadersVisualStyles = false;
            grid.AllowUserToResizeRows = false;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            grid.AllowUserToOrderColumns = false;
            grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.DefaultCellStyle.SelectionBackColor = SystemColors.ControlLight;
            grid.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            grid.RowHeadersWidth = 20;
            grid.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ControlLight;
            grid.RowHeadersDefaultCellStyle.BackColor = SystemColors.ControlLight;
      

            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            // With auto-generation off the grid shows no columns until a subclass adds them.
            grid.AutoGenerateColumns = false;

            // Created here rather than in the designer so the BindingSource property is never null
            // after construction.
            bindingSource = new BindingSource();
            grid.DataSource = bindingSource;

            // Icons are assigned after the toolbar is scaled so the images match the chosen icon
            // size.
            UIScaler.ApplyIconSize(toolStrip);
            addButton.Image = Icons.GetToolbar("add", Icons.Add);
            deleteButton.Image = Icons.GetToolbar("delete", Icons.Delete);
            closeButton.Image = Icons.GetToolbar("close", Icons.Neutral);
            copyStripButton.Image = Icons.GetToolbar("copy", Icons.Ingredient);
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so the check keeps Dispose from
            // failing on null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid fills the control under a 31-pixel toolbar holding add,
        /// delete, copy and a right-aligned, hidden, image-only close button.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.grid = new DataGridView();
            this.toolStrip = new ToolStrip();
            this.addButton = new ToolStripButton();
            this.deleteButton = new ToolStripButton();
            this.closeButton = new ToolStripButton();
            this.copyStripButton = new ToolStripButton();
            ((ISupportInitialize)(this.grid)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.BackgroundColor = SystemColors.Window;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.ControlLight;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Dock = DockStyle.Fill;
            this.grid.Location = new Point(0, 31);
            this.grid.Margin = new Padding(4);
            this.grid.Name = "grid";
            this.grid.RowHeadersWidth = 51;
            this.grid.Size = new Size(429, 331);
            this.grid.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new Size(20, 20);
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.addButton,
            this.deleteButton,
            this.closeButton,
            this.copyStripButton});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(429, 31);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addButton
            // 
            this.addButton.ImageTransparentColor = Color.Magenta;
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(100, 28);
            this.addButton.Text = "Добавить";
            this.addButton.ToolTipText = "Добавить новый";
            this.addButton.Click += new EventHandler(this.addButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.ImageTransparentColor = Color.Magenta;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new Size(89, 28);
            this.deleteButton.Text = "Удалить";
            this.deleteButton.Click += new EventHandler(this.deleteButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Alignment = ToolStripItemAlignment.Right;
            this.closeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.closeButton.ImageTransparentColor = Color.White;
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(29, 28);
            this.closeButton.Text = "Закрыть";
            this.closeButton.Visible = false;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // copyStripButton
            // 
            this.copyStripButton.ImageTransparentColor = Color.Magenta;
            this.copyStripButton.Name = "copyStripButton";
            this.copyStripButton.Size = new Size(117, 28);
            this.copyStripButton.Text = "Копировать";
            this.copyStripButton.Click += new EventHandler(this.copyStripButton_Click);
            // 
            // ListGridView
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.toolStrip);
            this.Margin = new Padding(4);
            this.Name = "ListGridView";
            this.Size = new Size(429, 362);
            ((ISupportInitialize)(this.grid)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
