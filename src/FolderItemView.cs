/*
 * Edits one FOLDER row as an ItemView. The constructor builds the fields and registers each of
 * them with AddModifyEventSender, so the user's first change in any field starts editing. DataBind
 * links every field to its column. The four check boxes go through Format and Parse handlers,
 * which turn the SMALLINT flags into Checked and back. AddNew fills the flags and coefficients of
 * a new row, and RefreshContent shows the recipe fields only when ProductType is not 0.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNo
{
	/// <summary>
	/// Edits one group (FOLDER row). Every group has its name; groups of semi-finished goods and
	/// dishes also hold what the recipe reports and the export read for their items: the
	/// organoleptic texts, the four physico-chemical flags with their coefficients, the
	/// microbiological norms, the storage conditions and the remark.
	/// </summary>
	public class FolderItemView : ItemView
	{
		private TextBox nameTextBox;
		/// <summary>
		/// Parent of every field except the name; hiding it hides them all at once.
		/// </summary>
		private Panel recipeFieldsPanel;
		private TextBox viewTextBox;
		private TextBox colorTextBox;
		private TextBox consistTextBox;
		private TextBox tasteTextBox;
		private CheckBox dryCheckBox;
		private CheckBox greaseCheckBox;
		private CheckBox sugerCheckBox;
		private CheckBox saltCheckBox;
		private TextBox dryKTextBox;
		private TextBox gerberTextBox;
		private TextBox saltMaxTextBox;
		private TextBox kmaTextBox;
		private TextBox bgkpTextBox;
		private TextBox ecoliTextBox;
		private TextBox saureusTextBox;
		private TextBox proteusTextBox;
		private TextBox patogenTextBox;
		private TextBox bioSanpinTextBox;
		private TextBox storeCondTextBox;
		private TextBox remarkTextBox;

		public FolderItemView()
		{
			InitializeComponent();
			foreach (Control control in new Control[] { nameTextBox, viewTextBox, colorTextBox, consistTextBox, tasteTextBox,
				dryCheckBox, greaseCheckBox, sugerCheckBox, saltCheckBox, dryKTextBox, gerberTextBox, saltMaxTextBox,
				kmaTextBox, bgkpTextBox, ecoliTextBox, saureusTextBox, proteusTextBox, patogenTextBox, bioSanpinTextBox,
				storeCondTextBox, remarkTextBox })
			{
				AddModifyEventSender(control);
			}
		}

		public override void DataBind(BindingSource bindingSource)
		{
			// Must come first: bindFlag binds to the BindingSource property, and this call is what
			// sets it.
			base.DataBind(bindingSource);

			nameTextBox.DataBindings.Add("Text", bindingSource, "Name");
			viewTextBox.DataBindings.Add("Text", bindingSource, "ProductView");
			colorTextBox.DataBindings.Add("Text", bindingSource, "Color");
			consistTextBox.DataBindings.Add("Text", bindingSource, "Consist");
			tasteTextBox.DataBindings.Add("Text", bindingSource, "Taste");
			bindFlag(dryCheckBox, "Dry");
			bindFlag(greaseCheckBox, "Grease");
			bindFlag(sugerCheckBox, "Suger");
			bindFlag(saltCheckBox, "Salt");
			// Numbers are shown and parsed in the current culture.
			dryKTextBox.DataBindings.Add("Text", bindingSource, "DryK", true);
			gerberTextBox.DataBindings.Add("Text", bindingSource, "Gerber", true);
			saltMaxTextBox.DataBindings.Add("Text", bindingSource, "SaltMax", true);
			kmaTextBox.DataBindings.Add("Text", bindingSource, "Kma");
			bgkpTextBox.DataBindings.Add("Text", bindingSource, "Bgkp");
			ecoliTextBox.DataBindings.Add("Text", bindingSource, "Ecoli");
			saureusTextBox.DataBindings.Add("Text", bindingSource, "Saureus");
			proteusTextBox.DataBindings.Add("Text", bindingSource, "Proteus");
			patogenTextBox.DataBindings.Add("Text", bindingSource, "Patogen");
			bioSanpinTextBox.DataBindings.Add("Text", bindingSource, "BioSanpin");
			storeCondTextBox.DataBindings.Add("Text", bindingSource, "StoreCond");
			remarkTextBox.DataBindings.Add("Text", bindingSource, "Remark");
		}

		/// <summary>
		/// The flags are SMALLINT columns (1 = the indicator is given for the group's items).
		/// </summary>
		private void bindFlag(CheckBox checkBox, string column)
		{
			// Formatting is enabled so that Format and Parse run between the column value and
			// Checked.
			Binding binding = new Binding("Checked", BindingSource, column, true);
			binding.Format += new ConvertEventHandler(flag_Format);
			binding.Parse += new ConvertEventHandler(flag_Parse);
			checkBox.DataBindings.Add(binding);
		}

		private void flag_Format(object sender, ConvertEventArgs e)
		{
			// Null, DBNull and any value other than 1 leave the box unchecked; for example, 2
			// shows as unchecked.
			e.Value = e.Value != null && e.Value != DBNull.Value && Convert.ToInt16(e.Value) == 1;
		}

		private void flag_Parse(object sender, ConvertEventArgs e)
		{
			// A short is stored to match the SMALLINT column: checked gives 1, unchecked gives 0.
			e.Value = (short)((bool)e.Value ? 1 : 0);
		}

		/// <summary>
		/// A new group starts with its flags off and its coefficients 0: the recipe reports read
		/// them as numbers.
		/// </summary>
		public override bool AddNew()
		{
			// When the base refuses, no row was added and nothing is filled.
			if (!base.AddNew())
				return false;
			// The base has already made the new row current, so Current is that row.
			DataRow row = (BindingSource.Current as DataRowView).Row;
			foreach (string column in new string[] { "Dry", "Grease", "Suger", "Salt" })
				row[column] = (short)0;
			foreach (string column in new string[] { "DryK", "Gerber", "SaltMax" })
				row[column] = 0.0;
			return true;
		}

		/// <summary>
		/// Ingredient groups show the name only; the other fields belong to groups of
		/// semi-finished goods (type 1) and dishes (type 2).
		/// </summary>
		public override void RefreshContent()
		{
			base.RefreshContent();
			DataRowView rowView = BindingSource.Current as DataRowView;
			// ProductType 0 hides the panel and 1 or 2 shows it; no current row or a null type
			// also hides it.
			recipeFieldsPanel.Visible = rowView != null && rowView["ProductType"] != DBNull.Value &&
				(int)rowView["ProductType"] != 0;
		}

		/// <summary>
		/// The label sits at (x - 3, y) and the box 16 pixels lower; a height above 20 makes the
		/// box multiline with a vertical scroll bar. For example, (10, 36, 660, 20) gives a label
		/// at (7, 36) and a single-line box at (10, 52).
		/// </summary>
		private static TextBox addTextBox(Control parent, string caption, int x, int y, int width, int height)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(x - 3, y);
			label.Text = caption;
			parent.Controls.Add(label);

			TextBox textBox = new TextBox();
			textBox.Location = new Point(x, y + 16);
			textBox.Size = new Size(width, height);
			textBox.Multiline = height > 20;
			if (textBox.Multiline)
				textBox.ScrollBars = ScrollBars.Vertical;
			parent.Controls.Add(textBox);
			return textBox;
		}

		private static CheckBox addCheckBox(Control parent, string caption, int x, int y)
		{
			CheckBox checkBox = new CheckBox();
			checkBox.AutoSize = true;
			checkBox.Location = new Point(x, y);
			checkBox.Text = caption;
			parent.Controls.Add(checkBox);
			return checkBox;
		}

		/// <summary>
		/// The name field starts at y = 36, below the 30-pixel button bar that the base constructor
		/// docks at the top. The panel starts at y = 76, and its sections are stacked inside it by
		/// fixed y offsets.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			nameTextBox = addTextBox(this, "Название группы", 10, 36, 660, 20);
			nameTextBox.Name = "nameTextBox";
			nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			recipeFieldsPanel = new Panel();
			recipeFieldsPanel.Location = new Point(0, 76);
			recipeFieldsPanel.Size = new Size(680, 650);
			recipeFieldsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			GroupBox organolepticBox = new GroupBox();
			organolepticBox.Text = "Органолептические показатели";
			organolepticBox.Location = new Point(7, 0);
			organolepticBox.Size = new Size(666, 190);
			viewTextBox = addTextBox(organolepticBox, "Внешний вид", 10, 16, 315, 40);
			colorTextBox = addTextBox(organolepticBox, "Цвет", 340, 16, 315, 40);
			consistTextBox = addTextBox(organolepticBox, "Консистенция", 10, 100, 315, 40);
			tasteTextBox = addTextBox(organolepticBox, "Вкус и запах", 340, 100, 315, 40);
			recipeFieldsPanel.Controls.Add(organolepticBox);

			GroupBox chemicalBox = new GroupBox();
			chemicalBox.Text = "Физико-химические показатели";
			chemicalBox.Location = new Point(7, 196);
			chemicalBox.Size = new Size(666, 124);
			dryCheckBox = addCheckBox(chemicalBox, "Массовая доля сухих веществ", 10, 20);
			greaseCheckBox = addCheckBox(chemicalBox, "Массовая доля жира", 10, 44);
			sugerCheckBox = addCheckBox(chemicalBox, "Массовая доля сахара", 10, 68);
			saltCheckBox = addCheckBox(chemicalBox, "Массовая доля соли", 10, 92);
			dryKTextBox = addTextBox(chemicalBox, "Коэфф. сухих веществ", 270, 16, 190, 20);
			gerberTextBox = addTextBox(chemicalBox, "Доля жира по Герберу, %", 470, 16, 185, 20);
			saltMaxTextBox = addTextBox(chemicalBox, "Соль, не более, %", 270, 66, 190, 20);
			recipeFieldsPanel.Controls.Add(chemicalBox);

			GroupBox bioBox = new GroupBox();
			bioBox.Text = "Микробиологические показатели";
			bioBox.Location = new Point(7, 326);
			bioBox.Size = new Size(666, 176);
			kmaTextBox = addTextBox(bioBox, "КМАФАнМ, КОЕ/г, не более", 10, 16, 205, 20);
			bgkpTextBox = addTextBox(bioBox, "БГКП (колиформы)", 230, 16, 205, 20);
			ecoliTextBox = addTextBox(bioBox, "E. coli", 450, 16, 205, 20);
			saureusTextBox = addTextBox(bioBox, "S. aureus", 10, 58, 205, 20);
			proteusTextBox = addTextBox(bioBox, "Бактерии рода Proteus", 230, 58, 205, 20);
			patogenTextBox = addTextBox(bioBox, "Патогенные, в т.ч. сальмонеллы", 450, 58, 205, 20);
			bioSanpinTextBox = addTextBox(bioBox, "Показатели по СанПиН", 10, 100, 645, 40);
			recipeFieldsPanel.Controls.Add(bioBox);

			storeCondTextBox = addTextBox(recipeFieldsPanel, "Условия хранения", 10, 508, 660, 40);
			storeCondTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			remarkTextBox = addTextBox(recipeFieldsPanel, "Примечание", 10, 570, 660, 40);
			remarkTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(recipeFieldsPanel);

			AutoScroll = true;
			BackColor = SystemColors.Window;
			Name = "FolderItemView";
			Size = new Size(694, 740);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
