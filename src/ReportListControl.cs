using System;
using System.Data;
using System.Windows.Forms;

namespace FenroNo
{
    /// <summary>
    /// Раздел «Печатные формы»: список печатных форм (REPORT с PLACE 0 в порядке ORDR) и выбранная
    /// форма, сформированная с параметрами её панели инструментов.
    /// </summary>
    public class ReportListControl : UserControl
    {
        private readonly BindingSource bindingSource = new BindingSource();
        private readonly ListView listView = new ListView();
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly ToolStripButton propertiesButton = new ToolStripButton("Свойства");
        private readonly SplitContainer splitContainer = new SplitContainer();
        private ReportControl reportControl;
        private ListViewItem selectedItem;

        public ReportListControl()
        {
            bindingSource.DataSource = new DataView(DataCache.MainDataSet.REPORT, "PLACE=0", "ORDR", DataViewRowState.CurrentRows);

            listView.View = System.Windows.Forms.View.Details;
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.Columns.Add("NAME", UIScaler.Scale(190));
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.MultiSelect = false;
            listView.Dock = DockStyle.Fill;
            foreach (DataRowView rowView in (DataView)bindingSource.DataSource)
            {
                // Tag holds the DataRow that selection and the properties button read back.
                listView.Items.Add(new ListViewItem((string)rowView["NAME"]) { Tag = rowView.Row });
            }
            listView.ItemSelectionChanged += listView_ItemSelectionChanged;

            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            propertiesButton.Image = Icons.GetToolbar("cog", Icons.Neutral);
            propertiesButton.Enabled = false;
            propertiesButton.Click += propertiesButton_Click;
            toolStrip.Items.Add(propertiesButton);

            // The list keeps its width when the window is resized; the size set first lets the
            // splitter distance hold before the section is docked.
            splitContainer.Size = new System.Drawing.Size(UIScaler.Scale(1000), UIScaler.Scale(600));
            splitContainer.SplitterDistance = UIScaler.Scale(200);
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.FixedPanel = FixedPanel.Panel1;
            splitContainer.Panel1.Controls.Add(listView);
            splitContainer.Panel1.Controls.Add(toolStrip);
            Controls.Add(splitContainer);
        }

        private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The event also fires for the item losing selection, so the button is disabled
            // whenever nothing is selected and selectedItem is never used then.
            propertiesButton.Enabled = e.IsSelected;
            if (e.IsSelected)
            {
                selectedItem = e.Item;
                ShowReport((DataRow)e.Item.Tag);
            }
        }

        /// <summary>
        /// Показывает печатную форму строки REPORT и формирует её.
        /// </summary>
        private void ShowReport(DataRow row)
        {
            // Only one report occupies Panel2; the previous one is removed and disposed before the
            // new one is built.
            if (reportControl != null)
            {
                splitContainer.Panel2.Controls.Remove(reportControl);
                reportControl.Dispose();
            }
            // ID and PARAM1–PARAM5 must hold int values; a DBNull in any of them makes the cast
            // throw.
            reportControl = new ReportControl((int)row["ID"], (int)row["PARAM1"], (int)row["PARAM2"],
                (int)row["PARAM3"], (int)row["PARAM4"], (int)row["PARAM5"]);
            reportControl.Dock = DockStyle.Fill;
            splitContainer.Panel2.Controls.Add(reportControl);
            reportControl.Generate();
        }

        // Свойства печатной формы: наименование, параметры, использование изменённого шаблона.
        private void propertiesButton_Click(object sender, EventArgs e)
        {
            DataRow row = (DataRow)selectedItem.Tag;
            // Points the binding at the selected row so the properties form edits that row; the
            // row came from the same PLACE=0 view, so it is found there.
            bindingSource.Position = bindingSource.Find("ID", row["ID"]);
            ReportPropertiesForm form = new ReportPropertiesForm();
            form.DataBind(bindingSource);
            if (form.ShowDialog(DialogOwner.For(this)) != DialogResult.OK)
            {
                // Под Mono CancelEdit не отменяет уже записанное привязкой, поэтому отменяются изменения строки.
                row.RejectChanges();
                return;
            }
            // Only an OK result writes the edited REPORT row back.
            DataCache.UpdateTable("REPORT", null);
            selectedItem.Text = (string)row["NAME"];
            // Rebuilt because the dialog may have changed the parameters or the template.
            ShowReport(row);
        }
    }
}
