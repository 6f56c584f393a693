// Stand-in for PerpetuumSoft.Reporting (Report Sharp-Shooter, not available): the designer, a
// window that edits a template's text and saves it back through the slot it was given.
using System;
using System.Drawing;
using System.Windows.Forms;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;

namespace PerpetuumSoft.Reporting.Designer
{
    public class DesignerForm : Form
    {
        public DesignerForm()
        {
            Text = "Дизайнер шаблона";
            Size = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            Designer = new ReportDesigner { Dock = DockStyle.Fill };
            Controls.Add(Designer);
        }

        public ReportDesigner Designer { get; }
    }

    public class ReportDesigner : UserControl
    {
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly ToolStripButton saveButton = new ToolStripButton("Сохранить шаблон");
        private readonly TextBox textBox = new TextBox();
        private ReportSlot slot;
        private Document document;

        public ReportDesigner()
        {
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.Add(saveButton);
            toolStrip.Items.Add(new ToolStripButton("Закрыть", null, (s, e) => FindForm().Close()));
            saveButton.Enabled = false;
            saveButton.Click += saveButton_Click;
            textBox.Multiline = true;
            textBox.AcceptsReturn = true;
            textBox.AcceptsTab = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.WordWrap = false;
            textBox.Font = new Font(FontFamily.GenericMonospace, 10);
            textBox.Dock = DockStyle.Fill;
            Controls.Add(textBox);
            Controls.Add(toolStrip);
        }

        /// <summary>
        /// The document whose template is edited; a document set without a slot cannot be saved.
        /// </summary>
        public Document Document
        {
            get { return document; }
            set
            {
                document = value;
                textBox.Text = document == null ? string.Empty : document.Template.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                saveButton.Enabled = slot != null && document != null;
            }
        }

        public void AttachDocument(ReportSlot slot, Document document)
        {
            this.slot = slot;
            Document = document;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            document.Template = textBox.Text.Replace("\r\n", "\n");
            slot.SaveReport(document);
        }
    }
}
