/*
 * Provides the dialog that edits one report template record and the toolbar that supplies a
 * report's parameters. The dialog binds its controls to the current row of a caller's
 * BindingSource and commits or cancels that edit when it closes. The toolbar receives five
 * parameter type codes and builds a selector button for each code it recognises. Each selector
 * keeps the chosen value in its Tag, regenerates the report after a choice, and passes its Tag to
 * the report through GetReportParameter. A selector's Name holds the last chosen tree path and its
 * ImageIndex holds the parameter code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PerpetuumSoft.Reporting;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Export;
using PerpetuumSoft.Reporting.Export.Excel;
using PerpetuumSoft.Reporting.Export.ExcelXml;
using PerpetuumSoft.Reporting.Export.Html;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Export.Rtf;
using PerpetuumSoft.Reporting.Export.Text;
using FenroNo.Printing;
using FenroNo.ExportConsist;
using Fb = FirebirdSql.Data.FirebirdClient;

namespace FenroNo
{
    /// <summary>
    /// Modal dialog for one template row. DataBind must run before the dialog is shown, because the
    /// OK and Cancel handlers call methods on the binding source that DataBind stores.
    /// </summary>
    public class ReportPropertiesForm : Form
    {
        /// <summary>
        /// Set only by DataBind. The bound controls and the OK and Cancel handlers all work through
        /// this same source.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource;
        private System.ComponentModel.IContainer components;

        public ReportPropertiesForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent, when every child control and its designer size
            // already exist.
            UIScaler.ApplyScale(this);
        }

        /// <summary>
        /// Needs Current to be a DataRowView whose row has the columns MSOURCE, PARAM1 to PARAM5,
        /// NAME, USEMODIFIED, ID and PLACE. The cast below throws if Current is null or of another
        /// type.
        /// </summary>
        public void DataBind(BindingSource bindingSource)
        {
            // Заполняем элемент управления собственным источником данных.
            this.bindingSource = bindingSource;

            // The raw row is read once to set the enabled states; editing itself goes through the
            // bindings below.
            DataRow dr = ((DataRowView)bindingSource.Current).Row;
            // Флажок доступен только при наличии изменённого шаблона.
            useModifiedCheckBox.Enabled = !(dr["MSOURCE"] is System.DBNull);

            // SelectedIndex is bound, so the stored integer is the item's position in the list.
            // For example, a value of 0 shows the first entry, "- Не используется -". All five
            // lists therefore have to keep the same order of items.
            param1ComboBox.DataBindings.Add("SelectedIndex", bindingSource, "PARAM1");
            param2ComboBox.DataBindings.Add("SelectedIndex", bindingSource, "PARAM2");
            param3ComboBox.DataBindings.Add("SelectedIndex", bindingSource, "PARAM3");
            param4ComboBox.DataBindings.Add("SelectedIndex", bindingSource, "PARAM4");
            param5ComboBox.DataBindings.Add("SelectedIndex", bindingSource, "PARAM5");
            textBox1.DataBindings.Add("Text", bindingSource, "NAME");
            // The binding is added even when the checkbox was disabled above, so the stored value
            // is still displayed and written back.
            useModifiedCheckBox.DataBindings.Add("Checked", bindingSource, "USEMODIFIED");

            // The five parameter lists are editable only when ID > 99 and PLACE == 0. For example,
            // ID 150 with PLACE 0 enables them, while ID 42 locks all five. Both columns must hold
            // non-null integers for these casts to succeed.
            param1ComboBox.Enabled = ((int)dr["ID"] > 99) && ((int)dr["PLACE"] == 0);
            param2ComboBox.Enabled = param1ComboBox.Enabled;
            param3ComboBox.Enabled = param1ComboBox.Enabled;
            param4ComboBox.Enabled = param1ComboBox.Enabled;
            param5ComboBox.Enabled = param1ComboBox.Enabled;
        }


        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox useModifiedCheckBox;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ComboBox param1ComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox param2ComboBox;
        private System.Windows.Forms.ComboBox param3ComboBox;
        private System.Windows.Forms.ComboBox param4ComboBox;
        private System.Windows.Forms.ComboBox param5ComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;

        private void ReportPropertiesForm_Load(object sender, EventArgs e)
        {
        }

        // Связанный источник данных.
        public BindingSource BindingSource
        {
            get { return bindingSource; }
        }

        // Обработчик кнопки ОК.
        private void okButton_Click(object sender, EventArgs e)
        {
            // Для поддержки стандартных функций BindingSource.
            bindingSource.EndEdit();
            // okButton has no DialogResult set in the designer, so this assignment is what closes
            // the dialog after EndEdit has pushed the control values into the row.
            DialogResult = DialogResult.OK;
        }
        // Обработчик кнопки Отмена.
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Для поддержки стандартных функций BindingSource.
            bindingSource.CancelEdit();
            // Under Mono CancelEdit does not revert what the bound controls have already written;
            // the caller rejects the row's changes.
            DialogResult = DialogResult.Cancel;
        }
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// okButton is the AcceptButton and cancelButton is the CancelButton, so Enter and Esc go
        /// through the same click handlers as the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.useModifiedCheckBox = new System.Windows.Forms.CheckBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.param1ComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.param2ComboBox = new System.Windows.Forms.ComboBox();
            this.param3ComboBox = new System.Windows.Forms.ComboBox();
            this.param4ComboBox = new System.Windows.Forms.ComboBox();
            this.param5ComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 34);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(341, 20);
            this.textBox1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Наименование";
            // 
            // useModifiedCheckBox
            // 
            this.useModifiedCheckBox.AutoSize = true;
            this.useModifiedCheckBox.Location = new System.Drawing.Point(12, 60);
            this.useModifiedCheckBox.Name = "useModifiedCheckBox";
            this.useModifiedCheckBox.Size = new System.Drawing.Size(207, 17);
            this.useModifiedCheckBox.TabIndex = 2;
            this.useModifiedCheckBox.Text = "Использовать измененный шаблон";
            this.useModifiedCheckBox.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(278, 231);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(197, 231);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "ОК";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // param1ComboBox
            // 
            this.param1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.param1ComboBox.FormattingEnabled = true;
            this.param1ComboBox.Items.AddRange(new object[] {
            "- Не используется -",
            "Группа номенклатуры (Ингредиенты и Полуфабрикаты)",
            "Группа номенклатуры (Блюда и Полуфабрикаты)",
            "Группа номенклатуры (Все)",
            "Ингредиент и полуфабрикат",
            "Блюдо и полуфабрикат",
            "Элемент номенклатуры",
            "Рецептура",
            "Организация",
            "Состояние"});
            this.param1ComboBox.Location = new System.Drawing.Point(88, 89);
            this.param1ComboBox.Name = "param1ComboBox";
            this.param1ComboBox.Size = new System.Drawing.Size(265, 21);
            this.param1ComboBox.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Параметр 1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 119);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Параметр 2";
            // 
            // param2ComboBox
            // 
            this.param2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.param2ComboBox.FormattingEnabled = true;
            this.param2ComboBox.Items.AddRange(new object[] {
            "- Не используется -",
            "Группа номенклатуры (Ингредиенты и Полуфабрикаты)",
            "Группа номенклатуры (Блюда и Полуфабрикаты)",
            "Группа номенклатуры (Все)",
            "Ингредиент и полуфабрикат",
            "Блюдо и полуфабрикат",
            "Элемент номенклатуры",
            "Рецептура",
            "Организация",
            "Состояние"});
            this.param2ComboBox.Location = new System.Drawing.Point(88, 116);
            this.param2ComboBox.Name = "param2ComboBox";
            this.param2ComboBox.Size = new System.Drawing.Size(265, 21);
            this.param2ComboBox.TabIndex = 9;
            // 
            // param3ComboBox
            // 
            this.param3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.param3ComboBox.FormattingEnabled = true;
            this.param3ComboBox.Items.AddRange(new object[] {
            "- Не используется -",
            "Группа номенклатуры (Ингредиенты и Полуфабрикаты)",
            "Группа номенклатуры (Блюда и Полуфабрикаты)",
            "Группа номенклатуры (Все)",
            "Ингредиент и полуфабрикат",
            "Блюдо и полуфабрикат",
            "Элемент номенклатуры",
            "Рецептура",
            "Организация",
            "Состояние"});
            this.param3ComboBox.Location = new System.Drawing.Point(88, 143);
            this.param3ComboBox.Name = "param3ComboBox";
            this.param3ComboBox.Size = new System.Drawing.Size(265, 21);
            this.param3ComboBox.TabIndex = 10;
            // 
            // param4ComboBox
            // 
            this.param4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.param4ComboBox.FormattingEnabled = true;
            this.param4ComboBox.Items.AddRange(new object[] {
            "- Не используется -",
            "Группа номенклатуры (Ингредиенты и Полуфабрикаты)",
            "Группа номенклатуры (Блюда и Полуфабрикаты)",
            "Группа номенклатуры (Все)",
            "Ингредиент и полуфабрикат",
            "Блюдо и полуфабрикат",
            "Элемент номенклатуры",
            "Рецептура",
            "Организация",
            "Состояние"});
            this.param4ComboBox.Location = new System.Drawing.Point(88, 170);
            this.param4ComboBox.Name = "param4ComboBox";
            this.param4ComboBox.Size = new System.Drawing.Size(265, 21);
            this.param4ComboBox.TabIndex = 11;
            // 
            // param5ComboBox
            // 
            this.param5ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.param5ComboBox.FormattingEnabled = true;
            this.param5ComboBox.Items.AddRange(new object[] {
            "- Не используется -",
            "Группа номенклатуры (Ингредиенты и Полуфабрикаты)",
            "Группа номенклатуры (Блюда и Полуфабрикаты)",
            "Группа номенклатуры (Все)",
            "Ингредиент и полуфабрикат",
            "Блюдо и полуфабрикат",
            "Элемент номенклатуры",
            "Рецептура",
            "Организация",
            "Состояние"});
            this.param5ComboBox.Location = new System.Drawing.Point(88, 197);
            this.param5ComboBox.Name = "param5ComboBox";
            this.param5ComboBox.Size = new System.Drawing.Size(265, 21);
            this.param5ComboBox.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 146);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Параметр 3";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 173);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Параметр 4";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 200);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Параметр 5";
            // 
            // ReportPropertiesForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(365, 266);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.param5ComboBox);
            this.Controls.Add(this.param4ComboBox);
            this.Controls.Add(this.param3ComboBox);
            this.Controls.Add(this.param2ComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.param1ComboBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.useModifiedCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ReportPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Свойства шаблона";
            this.Load += new System.EventHandler(this.ReportPropertiesForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
    #region class ReportToolStrip : ToolStrip

    /// <summary>
    /// Панель инструментов для настройки параметров отчетов.
    /// </summary>
    internal class ReportToolStrip : ToolStrip
    {
        /// <summary>
        /// Together with repTemplateEditButton, right-aligned and added after all parameter items,
        /// so it stays at the far end of the strip.
        /// </summary>
        private ToolStripButton repEditButton;
        private ToolStripButton repTemplateEditButton;
        private ReportControl reportControl;
        /// <summary>
        /// The five codes in slot order; 0 means the slot is unused.
        /// </summary>
        private int[] paramTypeList;
        /// <summary>
        /// Holds one item for each recognised code, in slot order, and an item's position decides
        /// its parameter number. Codes that match no branch add nothing, so later items move up.
        /// For example, codes {0, Org, 0, 0, 0} make the organisation button PARAM1.
        /// </summary>
        private List<ToolStripItem> paramToolStripItems;
        /// <summary>
        /// Organisation names longer than this are cut in SetOrgButton; see the trace there.
        /// </summary>
        private const int MaxOrgNameLength = 40;

        public ReportControl ReportControl
        {
            get { return reportControl; }
        }

        /// <summary>
        /// Each recognised code adds a label, its selector and a separator, in slot order; the two
        /// edit buttons are appended last.
        /// </summary>
        public ReportToolStrip(ReportControl reportControl, int param1Type, int param2Type, int param3Type, int param4Type, int param5Type)
        {
            this.reportControl = reportControl;
            paramTypeList = new int[]{param1Type, param2Type, param3Type, param4Type, param5Type};
            // When all five codes are 0 the strip is hidden, but it is still built.
            Visible = (param1Type != 0) || (param2Type != 0) || (param3Type!= 0) || (param4Type != 0) || (param5Type != 0);
            UIScaler.ApplyIconSize(this);

            paramToolStripItems = new List<ToolStripItem>(5);
            repEditButton = new ToolStripButton();
            repTemplateEditButton = new ToolStripButton();
            repEditButton.Alignment = ToolStripItemAlignment.Right;
            repEditButton.Image = Icons.GetToolbar("document_edit", Icons.Ingredient);
            repEditButton.ImageTransparentColor = Color.Magenta;
            repEditButton.Name = "repEditButton";
            repEditButton.Size = new System.Drawing.Size(106, 22);
            repEditButton.Text = "Редактировать";
            repEditButton.Click += new System.EventHandler(this.repEditButton_Click);
            repTemplateEditButton.Alignment = ToolStripItemAlignment.Right;
            repTemplateEditButton.Image = Icons.GetToolbar("document_settings", Icons.Neutral);
            repTemplateEditButton.ImageTransparentColor = Color.Magenta;
            repTemplateEditButton.Name = "repTemplateEditButton";
            repTemplateEditButton.Size = new System.Drawing.Size(67, 22);
            repTemplateEditButton.Text = "Шаблон";
            repTemplateEditButton.Click += new System.EventHandler(this.repTemplateEditButton_Click);

            // Добавляем кнопки параметров (parameters).
            foreach (int p in paramTypeList)
            {
                // Folder and product codes pass the code on, so the click handlers can later read
                // which variant the button is.
                if ((p == (int)ParamType.RecipeFolder1) || (p == (int)ParamType.RecipeFolder2) || (p == (int)ParamType.RecipeFolder3))
                {
                    paramToolStripItems.Add(AddFolderParam(p));
                }
                else if ((p == (int)ParamType.Product1) || (p == (int)ParamType.Product2) || (p == (int)ParamType.Product3))
                {
                    paramToolStripItems.Add(AddProductParam(p));
                }
                else if (p == (int)ParamType.Recipe)
                {
                    paramToolStripItems.Add(AddRecipeParam());
                }
                else if (p == (int)ParamType.Org)
                {
                    paramToolStripItems.Add(AddOrgParam());
                }
                else if (p == (int)ParamType.State)
                {
                    paramToolStripItems.Add(AddStateParam());
                }
            }
            // Added after the parameter items; their right alignment moves them to the opposite
            // end of the strip.
            Items.AddRange(new ToolStripItem[] {repEditButton, repTemplateEditButton });
        }
        // Добавляет кнопку выбора состояния технологической карты.
        private ToolStripItem AddStateParam()
        {
            // State values are the strings "0", "1" and "2". The "(Все)" item has no Tag, so
            // choosing it sets the button's Tag to null, which is also the Tag before any choice
            // is made.
            Items.Add(new ToolStripLabel("Состояние:"));
            ToolStripDropDownButton stateButton = new ToolStripDropDownButton();
            ToolStripMenuItem stateDevelop = new ToolStripMenuItem();
            ToolStripMenuItem stateActive = new ToolStripMenuItem();
            ToolStripMenuItem stateArchive = new ToolStripMenuItem();
            stateDevelop.Tag = "0";
            stateDevelop.Text = "В разработке";
            stateActive.Tag = "1";
            stateActive.Text = "В производстве";
            stateArchive.Tag = "2";
            stateArchive.Text = "Не производятся";

            // A fixed width of 120 keeps the strip from resizing when the text changes after a
            // choice. The folder, product and recipe buttons do the same.
            stateButton.AutoSize = false;
            stateButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            stateButton.DropDownItems.AddRange(new ToolStripItem[]{new ToolStripMenuItem("(Все)"), stateDevelop, stateActive, stateArchive});
            stateButton.Size = new System.Drawing.Size(120, 22);
            stateButton.Text = "- Все -";
            stateButton.TextAlign = ContentAlignment.MiddleLeft;
            // Обработчик нажатия выбора из выпадающего меню.
            stateButton.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.stateButton_DropDownItemClicked);
            Items.Add(stateButton);
            Items.Add(new ToolStripSeparator());
            
            return stateButton;
        }
        // Добавляет кнопку выбора организации.
        private ToolStripItem AddOrgParam()
        {
            Items.Add(new ToolStripLabel("Организация:"));
            ToolStripDropDownButton orgButton = new ToolStripDropDownButton();
            // Unlike the other selectors this one sizes to its text, which SetOrgButton keeps to
            // at most 40 characters.
            orgButton.AutoSize = true;
            orgButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            orgButton.Text = "- не выбрана -";
            orgButton.TextAlign = ContentAlignment.MiddleLeft;
            // Обработчик нажатия на кнопку показа формы выбора организации.
            orgButton.Click += new System.EventHandler(this.orgButton_Click);
            // Preselects the default organisation. If that lookup gives null, SetOrgButton returns
            // early, so the Tag stays null and the text stays "- не выбрана -".
            SetOrgButton(orgButton, DataCache.GetDefaultOrganization());
            Items.Add(orgButton);
            Items.Add(new ToolStripSeparator());
            
            return orgButton;
        }

        // Добавляет кнопку выбора рецептуры.
        private ToolStripItem AddRecipeParam()
        {
            Items.Add(new ToolStripLabel("Рецептура:"));
            ToolStripDropDownButton recipeButton = new ToolStripDropDownButton();
            recipeButton.AutoSize = false;
            recipeButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            recipeButton.Size = new System.Drawing.Size(120, 22);
            recipeButton.Text = "- не выбрана -";
            recipeButton.TextAlign = ContentAlignment.MiddleLeft;
            // Until a recipe is chosen, GetReportParameter passes the SpecItemType.Folder code for
            // this slot.
            recipeButton.Tag = (int)SpecItemType.Folder;
            // Обработчик нажатия на кнопку показа формы выбора рецептуры.
            recipeButton.Click += new System.EventHandler(this.recipeButton_Click);
            Items.Add(recipeButton);
            Items.Add(new ToolStripSeparator());
            
            return recipeButton;
        }

        // Добавляет кнопку выбора элемента номенклатуры (без группы).
        private ToolStripItem AddProductParam(int paramType)
        {
            Items.Add(new ToolStripLabel("Продукт:"));
            ToolStripDropDownButton productButton = new ToolStripDropDownButton();
            // ImageIndex carries the parameter code, not an image, since only text is displayed.
            // productButton_Click reads it to decide which tree branches to show.
            productButton.ImageIndex = paramType;
            productButton.AutoSize = false;
            productButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            productButton.Size = new System.Drawing.Size(120, 22);
            productButton.Text = "- не выбран -";
            productButton.TextAlign = ContentAlignment.MiddleLeft;
            productButton.Tag = (int)SpecItemType.Folder;
            // Обработчик нажатия на кнопку показа формы выбора элемента номенклатуры.
            productButton.Click += new System.EventHandler(this.productButton_Click);
            Items.Add(productButton);
            Items.Add(new ToolStripSeparator());            
            
            return productButton;
        }

        // Добавляет кнопку выбора группы номенклатуры.
        private ToolStripItem AddFolderParam(int paramType)
        {
            Items.Add(new ToolStripLabel("Группа:"));
            ToolStripDropDownButton folderButton = new ToolStripDropDownButton();
            folderButton.ImageIndex = paramType;
            folderButton.AutoSize = false;
            folderButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            folderButton.Size = new System.Drawing.Size(120, 22);
            folderButton.Text = "- Все -";
            folderButton.TextAlign = ContentAlignment.MiddleLeft;
            // The SpecItemType.Folder code in Tag means "all groups". folderButton_Click reads it
            // back to pre-tick the all-groups checkbox.
            folderButton.Tag = (int)SpecItemType.Folder;
            // Обработчик нажатия на кнопку показа формы выбора группы.
            folderButton.Click += new System.EventHandler(this.folderButton_Click);
            Items.Add(folderButton);
            Items.Add(new ToolStripSeparator());            
            
            return folderButton;
        }

        // Обработчик события GetReportParameter отчёта. Этот обработчик
        // формирует параметры отчёта на основе кнопок панели инструментов.
        public void GetReportParameter(object sender, GetReportParameterEventArgs e)
        {
            // Numbering starts at 1 to give the names PARAM1, PARAM2 and so on.
            int i = 1;
            foreach (ToolStripItem item in paramToolStripItems)
            {
                // The value is passed as the Tag stands. It can be null, a boxed int, a value from
                // a DataRow, or a state string.
                e.Parameters.Add("PARAM" + i.ToString(), item.Tag);
                i++;
            }
        }

        // Обработчик события нажатия на кнопку Редактировать.
        private void repEditButton_Click(object sender, EventArgs e)
        {
            // When SaveLocked is set, a message is shown and the designer is not opened.
            if (reportControl.SaveLocked)
            {
                MessageBox.Show(DialogOwner.For(this), "В ознакомительной версии редактирование и сохранение этого отчёта недоступно.");
                return;
            }
            // Edits the viewer's current document rather than the stored template, and the
            // designer is disposed after its modal session ends.
            PerpetuumSoft.Reporting.Designer.DesignerForm rf = new PerpetuumSoft.Reporting.Designer.DesignerForm();
            rf.Designer.Document = reportControl.ReportViewer.Document;
            rf.ShowDialog(DialogOwner.For(this));
            rf.Dispose();
        }

        private void repTemplateEditButton_Click(object sender, EventArgs e)
        {
            // Template editing is handed entirely to the ReportControl.
            reportControl.DesignTemplate();
        }


        // Обработчики событий нажатия на кнопки формирования параметров.
        #region Buttons`s click handlers

        // Обработчик нажатия на кнопку выбора группы.
        private void folderButton_Click(object sender, EventArgs e)
        {
            // The same handler serves every folder button, so the code for this button is read
            // from the sender's ImageIndex.
            ToolStripDropDownButton folderButton = sender as ToolStripDropDownButton;
            SelectItemForm form = new SelectItemForm();
            form.AllowSelectRoot = true;
            // RecipeFolder2 hides ingredients and RecipeFolder1 hides products. RecipeFolder3
            // matches neither check, so it shows both.
            form.TreeView.ShowIngredients = (folderButton.ImageIndex != (int)ParamType.RecipeFolder2);
            form.TreeView.ShowProducts = (folderButton.ImageIndex != (int)ParamType.RecipeFolder1);
            form.TreeView.ShowSemis = true;
            form.AllGroupsCheckBoxVisible = true;
            // The all-groups box starts ticked while the Tag still holds the "all groups" code.
            form.AllGroupsSelected = ((int)folderButton.Tag == (int)SpecItemType.Folder);
            form.TreeView.ShowEmptyNodes = false;
            // Name holds the path chosen last time, so the tree reopens at that node.
            form.InitialPath = folderButton.Name;
            form.TreeView.Init();
            if (form.ShowDialog(DialogOwner.For(this)) == DialogResult.OK)
            {
                folderButton.Name = form.TreeView.GetNodePath(form.TreeView.SelectedNode);
                // With all groups chosen, the Tag becomes the Folder code. Otherwise it is the
                // node's Tag read as an int, or, for a node without a Tag, its negated ImageIndex.
                // For example, an untagged node with ImageIndex 3 gives -3.
                folderButton.Tag = form.AllGroupsSelected ? (int)SpecItemType.Folder : (form.TreeView.SelectedNode.Tag != null) ? (int)form.TreeView.SelectedNode.Tag : -form.TreeView.SelectedNode.ImageIndex;
                folderButton.Text = form.AllGroupsSelected ? "- Все -" : form.TreeView.SelectedNode.Text;
                // The report is regenerated only after OK; Cancel leaves the button's Name, Tag
                // and Text as they were.
                reportControl.Generate();
            }
            // Reached after both OK and Cancel.
            form.Dispose();
        }

        // Обработчик нажатия на кнопку выбора объекта.
        private void productButton_Click(object sender, EventArgs e)
        {
            ToolStripDropDownButton productButton = sender as ToolStripDropDownButton;
            SelectItemForm form = new SelectItemForm();
            form.Text = "Выберите элемент номенклатуры";
            form.AllowSelectRoot = false;
            // Product2 hides ingredients and Product1 hides products; any other code shows both.
            form.TreeView.ShowIngredients = (productButton.ImageIndex != (int)ParamType.Product2);
            form.TreeView.ShowProducts = (productButton.ImageIndex != (int)ParamType.Product1);
            form.TreeView.ShowSemis = true;
            form.TreeView.ShowFoldersOnly = false; //Показываем все элементы.
            form.SelectProduct = true;
            form.SelectFolder = false;
            form.AllGroupsCheckBoxVisible = false;
            form.TreeView.ShowEmptyNodes = false;
            form.InitialPath = productButton.Name;
            form.TreeView.Init();
            if (form.ShowDialog(DialogOwner.For(this)) == DialogResult.OK)
            {
                productButton.Name = form.TreeView.GetNodePath(form.TreeView.SelectedNode);
                // The node's Tag is copied as it is, with no cast and no fallback as in the folder
                // handler.
                productButton.Tag = form.TreeView.SelectedNode.Tag;
                productButton.Text = form.TreeView.SelectedNode.Text;
                reportControl.Generate();
            }
            form.Dispose();
        }

        // Обработчик нажатия на кнопку выбора рецептуры.
        private void recipeButton_Click(object sender, EventArgs e)
        {
            ToolStripDropDownButton recipeButton = sender as ToolStripDropDownButton;
            SelectItemForm form = new SelectItemForm();
            form.AllowSelectRoot = false;
            // Only products and semi-finished items are listed here, with recipe selection turned
            // on.
            form.TreeView.ShowIngredients = false;
            form.TreeView.ShowProducts = true;
            form.TreeView.ShowSemis = true;
            form.TreeView.ShowFoldersOnly = false; //Показываем все элементы.
            form.SelectRecipe = true;
            form.SelectFolder = false;
            form.AllGroupsCheckBoxVisible = false;
            form.TreeView.ShowEmptyNodes = false;
            form.InitialPath = recipeButton.Name;
            form.TreeView.Init();
            if (form.ShowDialog(DialogOwner.For(this)) == DialogResult.OK)
            {
                recipeButton.Name = form.TreeView.GetNodePath(form.TreeView.SelectedNode);
                recipeButton.Tag = form.TreeView.SelectedNode.Tag;
                recipeButton.Text = form.TreeView.SelectedNode.Text;
                reportControl.Generate();
            }
            form.Dispose();
        }

        // Обработчик нажатия на кнопку выбора организации.
        private void orgButton_Click(object sender, EventArgs e)
        {
            ToolStripDropDownButton orgButton = sender as ToolStripDropDownButton;
            // Only current rows count, so deleted organisations are excluded. With none left, a
            // message is shown instead of the dialog.
            DataView orgView = new DataView(DataCache.MainDataSet.ORGANIZATION, String.Empty, String.Empty, DataViewRowState.CurrentRows);
            if (orgView.Count == 0)
            {
                MessageBox.Show(DialogOwner.For(this), "Cоздайте хотя бы одну организацию.");
                return;
            }

            SelectOrgForm form = new SelectOrgForm();
            // A null Tag is passed as -1, and any other Tag is converted with Convert.ToInt32.
            form.SelectedId = orgButton.Tag != null ? Convert.ToInt32(orgButton.Tag) : -1;
            // The button changes only when the dialog returns OK and a row was actually selected.
            if (form.ShowDialog(DialogOwner.For(this)) == DialogResult.OK && form.SelectedRow != null)
            {
                SetOrgButton(orgButton, form.SelectedRow);
                reportControl.Generate();
            }
            form.Dispose();
        }

        private static void SetOrgButton(ToolStripDropDownButton button, DataRow orgRow)
        {
            // A null row leaves the button unchanged.
            if (orgRow == null) return;

            string name = Convert.ToString(orgRow["Name"]);
            button.Tag = orgRow["Id"];
            // For example, a 45-character name becomes its first 39 characters with trailing
            // spaces trimmed, plus "…", so the text is at most 40 characters.
            button.Text = name.Length > MaxOrgNameLength
                ? name.Substring(0, 39).TrimEnd() + "…"
                : name;
            // The tooltip always shows the full name, even when the button text is cut.
            button.ToolTipText = name;
        }

        // Обработчик нажатия на кнопку выбора состояния.
        private void stateButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            (sender as ToolStripDropDownButton).Tag = e.ClickedItem.Tag;
            (sender as ToolStripDropDownButton).Text = e.ClickedItem.Text;
            // Regenerates after every pick, even when the same state is picked again.
            reportControl.Generate();
        }

        #endregion
    }
    
#endregion //class ReportToolStrip

}
