/*
 * Shows the RESU table of DataCache.MainDataSet in a two-column grid, with the user name filling
 * the spare width and the role at a fixed 120 pixels. While cells are formatted, the stored role
 * number is replaced by the matching name from DataCache.RoleTable.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace FenroNo
{
	/// <summary>
	/// The list of users (table RESU) beside a UserItemView: the user's name and role.
	/// </summary>
	public class UserListView : ListGridView
	{
		private DataGridViewTextBoxColumn nameColumn;
		private DataGridViewTextBoxColumn roleColumn;

		public UserListView()
		{
			nameColumn = new DataGridViewTextBoxColumn();
			nameColumn.DataPropertyName = "Name";
			nameColumn.HeaderText = "Имя пользователя";
			nameColumn.Name = "nameColumn";
			nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			roleColumn = new DataGridViewTextBoxColumn();
			roleColumn.DataPropertyName = "Rol";
			roleColumn.HeaderText = "Роль";
			roleColumn.Name = "roleColumn";
			roleColumn.Width = 120;

			Grid.Columns.AddRange(new DataGridViewColumn[] { nameColumn, roleColumn });
			Grid.CellFormatting += new DataGridViewCellFormattingEventHandler(grid_CellFormatting);
			BindingSource.DataSource = DataCache.MainDataSet;
			BindingSource.DataMember = "RESU";
			ApplyGridLayout();
		}

		/// <summary>
		/// The role is shown by its name from DataCache.RoleTable.
		/// </summary>
		private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Only short values are looked up, so a role held as another type, or null, is shown
			// unchanged.
			if (e.ColumnIndex == roleColumn.Index && e.Value is short)
			{
				DataRow[] roleRows = DataCache.RoleTable.Select("Id=" + e.Value);
				// With no RoleTable row for that Id, FormattingApplied stays false and the grid
				// shows the number itself; a value of 3 with no row Id=3 displays "3".
				if (roleRows.Length > 0)
				{
					e.Value = roleRows[0]["Name"];
					e.FormattingApplied = true;
				}
			}
		}
	}
}
