using System;
using System.Windows.Forms;

namespace FenroNo
{
	/// <summary>
	/// The list of users (table RESU) beside a UserItemView: the user's name and role.
	/// </summary>
	public class UserListView : ListGridView
	{
		private DataGridViewTextBoxColumn nameColumn;
		private DataGridViewComboBoxColumn roleColumn;

		public UserListView()
		{
			nameColumn = new DataGridViewTextBoxColumn();
			nameColumn.DataPropertyName = "Name";
			nameColumn.HeaderText = "Имя пользователя";
			nameColumn.Name = "nameColumn";
			nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			roleColumn = new DataGridViewComboBoxColumn();
			roleColumn.DataPropertyName = "Rol";
			roleColumn.HeaderText = "Роль";
			roleColumn.Name = "roleColumn";
			roleColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
			roleColumn.DataSource = DataCache.RoleTable;
			roleColumn.DisplayMember = "Name";
			roleColumn.ValueMember = "Id";
			roleColumn.Width = 120;

			Grid.Columns.AddRange(new DataGridViewColumn[] { nameColumn, roleColumn });
			BindingSource.DataSource = DataCache.MainDataSet;
			BindingSource.DataMember = "RESU";
			ApplyGridLayout();
		}
	}
}
