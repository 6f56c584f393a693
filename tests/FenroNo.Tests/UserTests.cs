/*
 * Tests of the users section. The main window's private CreateSection(3) builds the section, which
 * is placed in a form of its own. The tests press its buttons, edit the rights grid and then read
 * the committed database rows with direct SQL. All tests share one database, so AddUser inserts
 * each test's own user and rights through DataCache before the test acts on them.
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
	/// The Пользователи section as the main window makes it: the users list beside a
	/// UserItemView, on the shared test database.
	/// </summary>
	[Collection(TestDatabase.Collection)]
	public class UserTests : IDisposable
	{
		private readonly Form form;
		private readonly UserListView list;
		private readonly UserItemView view;

		public UserTests(TestDatabase database)
		{
			form = new Form { Width = 1000, Height = 700 };
			// CreateSection is non-public, so it is called through reflection on the shared
			// MainForm.Form.
			Control section = (Control)typeof(MainForm).GetMethod("CreateSection", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(MainForm.Form, new object[] { 3 });
			section.Dock = DockStyle.Fill;
			form.Controls.Add(section);
			// Single throws unless the section holds exactly one list and exactly one item view.
			list = DialogAnswerer.AllControls(section).OfType<UserListView>().Single();
			view = DialogAnswerer.AllControls(section).OfType<UserItemView>().Single();
			// Showing the form and handling pending messages lets the bindings and the layout
			// complete before a test starts.
			form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private T Field<T>(object owner, string name)
		{
			// Reads a private instance field. The name must match a field declared on the object's
			// runtime type.
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		private void ClickBar(string buttonName)
		{
			((Button)view.Controls.Find(buttonName, true)[0]).PerformClick();
			Application.DoEvents();
		}

		private int CurrentId
		{
			// Returns the ID of the list's current row, so a row must be selected.
			get { return (int)((DataRowView)list.BindingSource.Current)["ID"]; }
		}

		/// <summary>A user with rights written straight to the database and the cache.</summary>
		private int AddUser(string name, int rights)
		{
			// The user gets role 2. Each right gets ENTITY 1 to rights with view access, so
			// AddUser("x", 2) makes rights for entities 1 and 2.
			DataRow user = DataCache.MainDataSet.RESU.NewRow();
			user["ID"] = DataCache.GenerateId("Resu");
			user["NAME"] = name;
			user["ROL"] = (short)2;
			DataCache.MainDataSet.RESU.Rows.Add(user);
			for (int i = 0; i < rights; i++)
			{
				DataRow right = DataCache.MainDataSet.RIGHTS.NewRow();
				right["ID"] = DataCache.GenerateId("Rights");
				right["RESUID"] = user["ID"];
				right["ENTITY"] = (short)(i + 1);
				right["RVIEW"] = true;
				DataCache.MainDataSet.RIGHTS.Rows.Add(right);
			}
			// Both tables must be written to the database successfully before the user is
			// selected.
			Assert.True(DataCache.UpdateTable("Resu", null));
			Assert.True(DataCache.UpdateTable("Rights", null));
			// Moves the list to the new user, so the item view shows that user and its rights.
			list.BindingSource.Position = list.BindingSource.Find("ID", user["ID"]);
			Application.DoEvents();
			return (int)user["ID"];
		}

		/// <summary>A tick in a check box cell of the rights grid, as a click makes it: the cell stays in edit.</summary>
		private static void Tick(DataGridView grid, int row, string column)
		{
			grid.CurrentCell = grid.Rows[row].Cells[column];
			// The edit is begun and the value is set, but EndEdit is not called. The caller
			// decides when the edit ends.
			grid.BeginEdit(false);
			((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = true;
		}

		private static object DbValue(string sql, int id)
		{
			// Each read runs in its own transaction and commits, so it sees only what has been
			// committed.
			FbTransaction tran = DataCache.BeginTransaction();
			FbCommand cmd = tran.Connection.CreateCommand();
			cmd.Transaction = tran;
			cmd.CommandText = sql;
			cmd.Parameters.AddWithValue("@ID", id);
			object value = cmd.ExecuteScalar();
			DataCache.CommitTransaction(tran);
			return value;
		}

		[Fact]
		public void AddUser_WithRoleAndPasswordIsSaved()
		{
			// Adding a user disables the list grid until the new user is saved.
			list.AddButton.PerformClick();
			Assert.True(view.IsNew);
			Assert.False(list.Grid.Enabled);
			view.Controls.Find("nameTextBox", true)[0].Text = "Кладовщик";
			((ComboBox)view.Controls.Find("roleComboBox", true)[0]).SelectedValue = (short)1;
			view.Controls.Find("pswdTextBox", true)[0].Text = "секрет";
			view.Controls.Find("pswd2TextBox", true)[0].Text = "секрет";
			ClickBar("saveButton");

			int id = CurrentId;
			Assert.True(list.Grid.Enabled);
			Assert.Equal("Кладовщик", DbValue("select NAME from RESU where ID=@ID", id));
			Assert.Equal((short)1, DbValue("select ROL from RESU where ID=@ID", id));
			Assert.Equal("секрет", DbValue("select PSWD from RESU where ID=@ID", id));
			// Role 1 must be shown as "Администратор" in the list.
			Assert.Equal("Администратор", list.Grid.Rows[list.BindingSource.Position].Cells["roleColumn"].FormattedValue);
		}

		[Fact]
		public void Rights_AddTwoTickOneAndRemoveOne()
		{
			int id = AddUser("Повар", 0);
			ToolStripButton add = Field<ToolStripButton>(view, "addButton");
			add.PerformClick();
			add.PerformClick();
			Assert.Equal(2, view.DetailBindingSource.Count);

			// The check box column writes the BOOLEAN flag through the grid without DataError.
			DataGridView grid = Field<DataGridView>(view, "grid");
			bool dataError = false;
			grid.DataError += (s, e) => dataError = true;
			grid.CurrentCell = grid.Rows[0].Cells["newColumn"];
			grid.BeginEdit(false);
			((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = true;
			// Marking the cell dirty before EndEdit pushes the tick into the bound row, as a real
			// click would.
			grid.NotifyCurrentCellDirty(true);
			grid.EndEdit();
			Assert.False(dataError);

			// The object is chosen by name in the combo box and stored as its key.
			grid.CurrentCell = grid.Rows[1].Cells["entityColumn"];
			grid.BeginEdit(false);
			ComboBox combo = (ComboBox)grid.EditingControl;
			// Index 3 must store key 4, as the ENTITY=4 query below checks.
			combo.SelectedIndex = 3;
			// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
			// protected raiser is called through reflection.
			typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(combo, new object[] { EventArgs.Empty });
			Assert.Equal("Полуфабрикат", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["entityColumn"].FormattedValue).Last());
			ClickBar("saveButton");
			Assert.Equal(2, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID", id)));
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID and RNEW", id)));
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID and ENTITY=4", id)));

			// Deletes the first right, the one with the tick, then saves. One right must remain.
			view.DetailBindingSource.Position = 0;
			Field<ToolStripButton>(view, "deleteButton").PerformClick();
			ClickBar("saveButton");
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID", id)));
		}

		[Fact]
		public void Rights_OfTheFirstUserAreStored()
		{
			// As on a new database: no users, and the section is built on the empty list.
			using (new DialogAnswerer(DialogResult.Yes))
				for (int i = list.BindingSource.Count; i > 0; i--)
					list.DeleteButton.PerformClick();
			// The constructor ignores its argument, so null builds a second section, this time on
			// the emptied users list.
			using (UserTests empty = new UserTests(null))
			{
				empty.list.AddButton.PerformClick();
				empty.view.Controls.Find("nameTextBox", true)[0].Text = "Первый";
				((ComboBox)empty.view.Controls.Find("roleComboBox", true)[0]).SelectedValue = (short)2;
				empty.ClickBar("saveButton");
				// The first right of this new user gets a tick in the new column, and after saving
				// exactly one RNEW row must exist.
				Field<ToolStripButton>(empty.view, "addButton").PerformClick();
				DataGridView grid = Field<DataGridView>(empty.view, "grid");
				Tick(grid, 0, "newColumn");
				grid.EndEdit();
				empty.ClickBar("saveButton");
				Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID and RNEW", empty.CurrentId)));
			}
			// The emptied first section began an edit when the new user came in without a role: it is let go.
			ClickBar("cancelButton");
		}

		[Fact]
		public void Rights_AddAfterATickKeepsTheTick()
		{
			// The right is added while the tick on the first one is still in edit.
			int id = AddUser("Кассир", 1);
			DataGridView grid = Field<DataGridView>(view, "grid");
			// The tick on the entity 1 right is still in edit when a new right is added. It must
			// be saved on entity 1 and not on the new row, whose ENTITY is null.
			Tick(grid, 0, "printColumn");
			Field<ToolStripButton>(view, "addButton").PerformClick();
			grid.EndEdit();
			ClickBar("saveButton");
			Assert.Equal(1, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID and RPRINT and ENTITY=1", id)));
			Assert.Equal(0, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID and RPRINT and ENTITY is null", id)));
		}

		[Fact]
		public void Copy_BringsTheUsersRights()
		{
			int id = AddUser("Технолог", 2);
			// The copy must become the current row with a new ID. It must have the same name and
			// two rights, while the original keeps its own two.
			list.CopyButton.PerformClick();
			Application.DoEvents();

			int copyId = CurrentId;
			Assert.NotEqual(id, copyId);
			Assert.Equal("Технолог", DbValue("select NAME from RESU where ID=@ID", copyId));
			Assert.Equal(2, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID", copyId)));
			Assert.Equal(2, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID", id)));
		}

		[Fact]
		public void Delete_RemovesTheUserAndTheRights()
		{
			int id = AddUser("Уволенный", 1);
			// Yes answers the confirmation, and the answerer must have seen the "Удалить запись?"
			// question.
			using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
			{
				list.DeleteButton.PerformClick();
				Assert.Contains(answerer.Seen, s => s.Contains("Удалить запись?"));
			}
			// ExecuteScalar returns null when no row matches.
			Assert.Null(DbValue("select ID from RESU where ID=@ID", id));
			Assert.Equal(0, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID", id)));
		}

		[Fact]
		public void Delete_FailedKeepsTheUserAndTheRightsInTheList()
		{
			// Another user holds the second right: its delete fails after the first went, and is cancelled.
			int id = AddUser("Отпускник", 2);
			FbTransaction other = DataCache.BeginTransaction();
			try
			{
				// Locks the user's second right by ID order in the other transaction.
				Assert.True(DataCache.LockRow(other, "RIGHTS", (int)DataCache.MainDataSet.RIGHTS.Select("RESUID=" + id, "ID")[1]["ID"]));
				// Answers in order: Yes to the confirmation, then Cancel to the failure message.
				using (new DialogAnswerer(DialogResult.Yes, DialogResult.Cancel))
					list.DeleteButton.PerformClick();
			}
			finally
			{
				// Rolled back in finally, so the lock is released even when an assert fails.
				DataCache.RollbackTransaction(other);
			}
			Assert.Equal(2, Convert.ToInt32(DbValue("select count(*) from RIGHTS where RESUID=@ID", id)));
			// After the failure, the cache must still hold the user and both rights.
			Assert.NotNull(DataCache.GetRowById("RESU", id));
			Assert.Equal(2, DataCache.MainDataSet.RIGHTS.Select("RESUID=" + id).Length);
		}
	}
}
