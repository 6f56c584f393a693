// Stand-in for PerpetuumSoft.Reporting (Report Sharp-Shooter, not available): the viewer control.
// It shows the document its slot last prepared; Save writes it as plain text, Export as CSV.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Designer;
using PerpetuumSoft.Reporting.DOM;

namespace PerpetuumSoft.Reporting.View
{
    public class ReportViewer : UserControl
    {
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly ToolStripButton saveButton = new ToolStripButton("Сохранить");
        private readonly ToolStripButton exportButton = new ToolStripButton("Экспорт");
        private readonly ToolStripButton designerButton = new ToolStripButton("Дизайнер");
        private readonly TextBox textBox = new TextBox();
        private ReportSlot source;
        private Document document;

        public ReportViewer()
        {
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { saveButton, exportButton, designerButton });
            saveButton.Enabled = false;
            exportButton.Enabled = false;
            saveButton.Click += (s, e) => WriteDocument("Текст (*.txt)|*.txt", ".txt", document.ToText());
            exportButton.Click += (s, e) => WriteDocument("CSV (*.csv)|*.csv", ".csv", document.ToCsv());
            designerButton.Click += designerButton_Click;

            // The prepared document is shown as the text Save writes.
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.BackColor = SystemColors.Window;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.Dock = DockStyle.Fill;

            Controls.Add(textBox);
            Controls.Add(toolStrip);
        }

        /// <summary>
        /// Слот, документ которого показывается после каждой подготовки.
        /// </summary>
        public ReportSlot Source
        {
            get { return source; }
            set
            {
                if (source != null) source.RenderCompleted -= source_RenderCompleted;
                source = value;
                if (source != null) source.RenderCompleted += source_RenderCompleted;
            }
        }

        /// <summary>
        /// The prepared document shown; null before the first preparation.
        /// </summary>
        public Document Document
        {
            get { return document; }
        }

        public bool ShowSave
        {
            get { return saveButton.Available; }
            set { saveButton.Available = value; }
        }

        public bool ShowExport
        {
            get { return exportButton.Available; }
            set { exportButton.Available = value; }
        }

        public bool ShowDesigner
        {
            get { return designerButton.Available; }
            set { designerButton.Available = value; }
        }

        private void source_RenderCompleted(object sender, EventArgs e)
        {
            document = source.Document;
            textBox.Text = document.ToText();
            saveButton.Enabled = true;
            exportButton.Enabled = true;
        }

        private void WriteDocument(string filter, string extension, string text)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;
                dialog.FileName = (document.Title == string.Empty ? "report" : document.Title) + extension;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(dialog.FileName, text, Encoding.UTF8);
                }
            }
        }

        private void designerButton_Click(object sender, EventArgs e)
        {
            DesignerForm designer = new DesignerForm();
            designer.Designer.AttachDocument(source, source.LoadReport());
            designer.Show(this);
        }
    }
}
