using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;

namespace FenroNo
{
	/// <summary>
	/// Base of every editor of one record. The record is the current row of BindingSource; the
	/// bar across the top saves or cancels the edits. Editing starts with the user's first change
	/// in a control given to AddModifyEventSender (or with AddNew): the row is locked in a
	/// transaction that the save commits and the cancel rolls back.
	/// </summary>
	public class ItemView : UserControl
	{
		public event ItemViewBeginEditEventHandler ItemBeginEdit;
		public event ItemViewBeforeAcceptChangesEventHandler BeforeAcceptChanges;
		public event ItemViewAcceptChangesEventHandler AcceptChanges;
		public event ItemViewCancelChangesEventHandler CancelChanges;
		public event ItemViewIsNewChangedEventHandler IsNewChanged;

		private BindingSource bindingSource;
		private BindingSource detailBindingSource;
		private FbTransaction transaction;
		private bool modified;
		private bool isNew;

		private Panel buttonPanel;
		private Button saveButton;
		private Button cancelButton;

		public ItemView()
		{
			// The bar takes the top 30 pixels; the editors place their fields below it.
			buttonPanel = new Panel();
			buttonPanel.Dock = DockStyle.Top;
			buttonPanel.Height = 30;
			buttonPanel.Name = "buttonPanel";

			saveButton = new Button();
			saveButton.Name = "saveButton";
			saveButton.Text = "Сохранить";
			saveButton.Image = Icons.Get("ok", Icons.Add);
			saveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			saveButton.AutoSize = true;
			saveButton.ForeColor = SystemColors.ControlText;
			saveButton.Location = new Point(3, 3);
			saveButton.Click += new EventHandler(saveButton_Click);

			cancelButton = new Button();
			cancelButton.Name = "cancelButton";
			cancelButton.Text = "Отменить";
			cancelButton.Image = Icons.Get("cancel", Icons.Delete);
			cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			cancelButton.AutoSize = true;
			cancelButton.ForeColor = SystemColors.ControlText;
			cancelButton.Location = new Point(110, 3);
			cancelButton.Click += new EventHandler(cancelButton_Click);

			buttonPanel.Controls.Add(saveButton);
			buttonPanel.Controls.Add(cancelButton);
			Controls.Add(buttonPanel);
			setButtonsEnabled();
		}

		/// <summary>
		/// Source of the edited record; its current row is the record.
		/// </summary>
		public BindingSource BindingSource
		{
			get
			{
				return bindingSource;
			}
		}

		/// <summary>
		/// Child rows of the record (a grid in the editor); saved and discarded with it.
		/// </summary>
		public BindingSource DetailBindingSource
		{
			get
			{
				return detailBindingSource;
			}
			protected set
			{
				detailBindingSource = value;
			}
		}

		/// <summary>
		/// True from the start of editing until the save or cancel.
		/// </summary>
		public bool Modified
		{
			get
			{
				return modified;
			}
		}

		/// <summary>
		/// True while the record made by AddNew has not been saved or cancelled.
		/// </summary>
		public bool IsNew
		{
			get
			{
				return isNew;
			}
		}

		private void setIsNew(bool value)
		{
			if (isNew != value)
			{
				isNew = value;
				if (IsNewChanged != null)
					IsNewChanged(this, EventArgs.Empty);
			}
		}

		private void setButtonsEnabled()
		{
			saveButton.Enabled = modified;
			cancelButton.Enabled = modified;
		}

		public virtual void DataBind(BindingSource bindingSource)
		{
			this.bindingSource = bindingSource;
		}

		private DataRow currentRow
		{
			get
			{
				DataRowView rowView = bindingSource == null ? null : bindingSource.Current as DataRowView;
				return rowView == null ? null : rowView.Row;
			}
		}

		private static DataTable getTable(BindingSource source)
		{
			DataView view = source.List as DataView;
			if (view != null)
				return view.Table;
			return DataCache.MainDataSet.Tables[source.DataMember.ToUpper()];
		}

		/// <summary>
		/// Starts editing the current record: locks its row in a new transaction (when lockRow;
		/// a new record is not in the database yet), sets Modified and raises ItemBeginEdit.
		/// Returns false when the row is being edited by someone else and the user gives up.
		/// </summary>
		protected bool BeginEdit(bool lockRow)
		{
			if (modified)
				return true;
			DataRow row = currentRow;
			if (row == null)
				return false;
			FbTransaction tran = DataCache.BeginTransaction();
			if (lockRow && !DataCache.LockRow(tran, row.Table.TableName, (int)row["ID"]))
			{
				DataCache.RollbackTransaction(tran);
				return false;
			}
			transaction = tran;
			modified = true;
			setButtonsEnabled();
			if (ItemBeginEdit != null)
				ItemBeginEdit(this, EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// A user's change in the control begins editing. Values the data binding puts into the
		/// control (moving to another row, cancel) equal the row's values and are not edits.
		/// </summary>
		protected void AddModifyEventSender(Control control)
		{
			DataGridView grid = control as DataGridView;
			if (grid != null)
			{
				grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(grid_CellBeginEdit);
			}
			else if (control is CheckBox)
			{
				(control as CheckBox).CheckedChanged += new EventHandler(control_Changed);
			}
			else if (control is ComboBox)
			{
				(control as ComboBox).SelectedIndexChanged += new EventHandler(control_Changed);
				control.TextChanged += new EventHandler(control_Changed);
			}
			else if (control is NumericUpDown)
			{
				(control as NumericUpDown).ValueChanged += new EventHandler(control_Changed);
			}
			else if (control is DateTimePicker)
			{
				(control as DateTimePicker).ValueChanged += new EventHandler(control_Changed);
			}
			else
			{
				control.TextChanged += new EventHandler(control_Changed);
			}
		}

		private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			e.Cancel = !BeginEdit(true);
		}

		private void control_Changed(object sender, EventArgs e)
		{
			Control control = sender as Control;
			if (modified || currentRow == null || !isUserChange(control))
				return;
			if (!BeginEdit(true))
			{
				// Refused: the control shows the row's value again.
				foreach (Binding binding in control.DataBindings)
					binding.ReadValue();
			}
		}

		/// <summary>
		/// True when a bound property of the control differs from the row's value, that is the
		/// change did not come from the data binding. A control without bindings (also while its
		/// binding is being added and pushes the first value) is changed by the user when focused.
		/// </summary>
		private static bool isUserChange(Control control)
		{
			if (control.DataBindings.Count == 0)
				return control.Focused;
			foreach (Binding binding in control.DataBindings)
			{
				DataRowView rowView = binding.BindingManagerBase == null ? null : binding.BindingManagerBase.Current as DataRowView;
				if (rowView == null)
					continue;
				object rowValue = rowView[binding.BindingMemberInfo.BindingField];
				object controlValue = TypeDescriptor.GetProperties(control)[binding.PropertyName].GetValue(control);
				if (controlValue is bool)
				{
					bool rowFlag = rowValue != DBNull.Value && Convert.ToBoolean(rowValue);
					if ((bool)controlValue != rowFlag)
						return true;
				}
				else if (Convert.ToString(controlValue) != Convert.ToString(rowValue == DBNull.Value ? null : rowValue))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Values still in the controls (not yet validated) are written to the row.
		/// </summary>
		private void writeControlValues(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				foreach (Binding binding in control.DataBindings)
				{
					if (binding.DataSourceUpdateMode != DataSourceUpdateMode.Never)
						binding.WriteValue();
				}
				writeControlValues(control);
			}
		}

		/// <summary>
		/// The controls show the row's values again (a change made to the row itself does not
		/// always reach them).
		/// </summary>
		private void readControlValues(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				foreach (Binding binding in control.DataBindings)
					binding.ReadValue();
				readControlValues(control);
			}
		}

		/// <summary>
		/// Adds a record with a new Id and UID, makes it current and starts editing it.
		/// </summary>
		public virtual bool AddNew()
		{
			if (!CanClose())
				return false;
			DataTable table = getTable(bindingSource);
			int id = DataCache.GenerateId(table.TableName);
			DataRow row = table.NewRow();
			row["ID"] = id;
			DataCache.EnsureUid(row);
			if (table.Columns.Contains("Cdate"))
				row["Cdate"] = DateTime.Now;
			if (table.Columns.Contains("Udate"))
				row["Udate"] = DateTime.Now;
			table.Rows.Add(row);
			bindingSource.Position = bindingSource.Find("ID", id);
			setIsNew(true);
			if (!BeginEdit(false))
			{
				row.Delete();
				setIsNew(false);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows the current record's values again.
		/// </summary>
		public virtual void RefreshContent()
		{
			if (bindingSource != null && bindingSource.Current != null)
				readControlValues(this);
		}

		/// <summary>
		/// Saves the record, its child rows and everything else pending in their tables in the
		/// editing transaction.
		/// </summary>
		private bool save()
		{
			if (!modified)
				return true;
			writeControlValues(this);
			bindingSource.EndEdit();
			if (detailBindingSource != null)
				detailBindingSource.EndEdit();
			CancelEventArgs cancelArgs = new CancelEventArgs();
			if (BeforeAcceptChanges != null)
				BeforeAcceptChanges(this, cancelArgs);
			if (cancelArgs.Cancel)
				return false;
			DataRow row = currentRow;
			if (row != null && row.Table.Columns.Contains("Udate"))
				row["Udate"] = DateTime.Now;
			bool saved = DataCache.UpdateTable(getTable(bindingSource).TableName, transaction);
			if (saved && detailBindingSource != null)
				saved = DataCache.UpdateTable(getTable(detailBindingSource).TableName, transaction);
			if (!saved)
				return false;
			DataCache.CommitTransaction(transaction);
			transaction = null;
			modified = false;
			setButtonsEnabled();
			if (AcceptChanges != null)
				AcceptChanges(this, EventArgs.Empty);
			setIsNew(false);
			return true;
		}

		/// <summary>
		/// Rolls the transaction back and discards the edits; a new record is removed.
		/// </summary>
		private void cancel()
		{
			if (!modified)
				return;
			bindingSource.CancelEdit();
			if (detailBindingSource != null)
				detailBindingSource.CancelEdit();
			if (transaction != null)
				DataCache.RollbackTransaction(transaction);
			transaction = null;
			if (detailBindingSource != null)
				getTable(detailBindingSource).RejectChanges();
			getTable(bindingSource).RejectChanges();
			if (bindingSource.Current != null)
				readControlValues(this);
			modified = false;
			setButtonsEnabled();
			if (CancelChanges != null)
				CancelChanges(this, EventArgs.Empty);
			setIsNew(false);
		}

		/// <summary>
		/// True when nothing is pending; otherwise asks whether to save, and saves, discards or
		/// stays.
		/// </summary>
		public bool CanClose()
		{
			if (!modified)
				return true;
			switch (MessageBox.Show(DialogOwner.For(this), "Сохранить изменения?", "Изменения не сохранены",
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
			{
				case DialogResult.Yes:
					return save();
				case DialogResult.No:
					cancel();
					return true;
				default:
					return false;
			}
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			save();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			cancel();
		}
	}
}
