/*
 * Modal dialog for one import conflict. It shows a message, a three-column table comparing each
 * field's value from the file with the one in the database, an "apply to all" checkbox and one
 * button per offered action. A button click stores its action, sets DialogResult to OK and closes
 * the form, so the caller reads Action and ApplyToAll after ShowDialog returns. The constructor
 * builds a four-row layout. OnLoad then fits the width to the buttons, wraps the header and
 * resizes the height to the list rows.
 */
using System;
using System.Windows.Forms;

namespace FenroNo
{
    public class ImportConflictForm : Form
    {
        private readonly CheckBox applyAllCheck;
        /// <summary>
        /// Only a button click sets this; if the window is closed any other way, DialogResult is
        /// not OK and Action keeps the enum's default value.
        /// </summary>
        public ImportConflictAction Action { get; private set; }
        public bool ApplyToAll => applyAllCheck.Checked;

        private readonly TableLayoutPanel root;
        private readonly Label header;
        private readonly ListView list;
        private readonly FlowLayoutPanel buttons;

        public ImportConflictForm(string title, string message,
                                  System.Collections.Generic.List<string[]> fieldRows,
                                  ImportConflictAction[] actions)
        {
            this.SuspendLayout();
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false; MaximizeBox = false; ShowInTaskbar = false;

            // Корень на ВСЮ клиентскую область: центральная строка (список полей)
            // растягивается, низ остаётся под чекбокс и кнопки.
            root = new TableLayoutPanel();
            root.Dock = DockStyle.Fill;
            root.Padding = new Padding(8);
            root.ColumnCount = 1;
            root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            root.RowCount = 4;
            root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            root.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.Controls.Add(root);

            header = new Label();
            header.AutoSize = true;
            header.Margin = new Padding(3, 3, 3, 8);
            header.Text = message;
            root.Controls.Add(header, 0, 0);

            list = new ListView();
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.GridLines = true;
            list.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            list.Columns.Add("Поле");
            list.Columns.Add("Из файла");
            list.Columns.Add("В базе");
            // A null list leaves the table empty. Every array needs at least element 0; missing
            // elements 1 and 2 show as empty cells.
            if (fieldRows != null)
                foreach (string[] r in fieldRows)
                {
                    var it = new ListViewItem(r[0]);
                    it.SubItems.Add(r.Length > 1 ? r[1] : string.Empty);
                    it.SubItems.Add(r.Length > 2 ? r[2] : string.Empty);
                    list.Items.Add(it);
                }
            root.Controls.Add(list, 0, 1);

            // Чекбокс — отдельная строка ПОД списком, слева.
            applyAllCheck = new CheckBox();
            applyAllCheck.Text = "Применить ко всем подобным";
            applyAllCheck.AutoSize = true;
            applyAllCheck.Anchor = AnchorStyles.Left;
            applyAllCheck.Margin = new Padding(3, 8, 3, 3);
            root.Controls.Add(applyAllCheck, 0, 2);

            buttons = new FlowLayoutPanel();
            // Right-to-left flow puts the first action in the array at the far right.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.WrapContents = false;
            buttons.AutoSize = true;
            buttons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttons.Anchor = AnchorStyles.Right;
            buttons.Margin = new Padding(0, 6, 0, 0);
            foreach (var a in actions)
            {
                var b = new Button();
                b.Text = LabelFor(a);
                b.AutoSize = true;
                b.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                b.MinimumSize = new System.Drawing.Size(90, 23);
                b.Padding = new Padding(6, 0, 6, 0);
                // The foreach variable is captured per iteration, so each button reports its own
                // action.
                b.Click += (s, e) => { Action = a; DialogResult = DialogResult.OK; Close(); };
                buttons.Controls.Add(b);
            }
            root.Controls.Add(buttons, 0, 3);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(560, 320);

            this.ResumeLayout(false);
            UIScaler.ApplyScale(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Ширина клиента — не уже строки кнопок.
            int pad = root.Padding.Horizontal + buttons.Margin.Horizontal;
            int need = buttons.PreferredSize.Width + pad;
            if (ClientSize.Width < need) ClientSize = new System.Drawing.Size(need, ClientSize.Height);

            // A height of 0 means no height limit; capping only the width makes the AutoSize label
            // wrap long messages instead of widening the form.
            header.MaximumSize = new System.Drawing.Size(
                ClientSize.Width - root.Padding.Horizontal - header.Margin.Horizontal, 0);
            root.PerformLayout();
            // Высота — по содержимому строк списка.
            if (list.Items.Count > 0)
                for (int i = 0; i < 3; i++)
                {
                    root.PerformLayout();
                    int slack = list.GetItemRect(list.Items.Count - 1).Bottom
                                + list.GetItemRect(0).Height / 2 - list.ClientSize.Height;
                    if (Math.Abs(slack) < 2) break;
                    ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + slack);
                }
            int w = list.ClientSize.Width;
            // The name column gets 28% and the other two split the rest. The last column takes the
            // remainder so rounding leaves no gap; for w = 500 that gives 140, 180 and 180.
            list.Columns[0].Width = w * 28 / 100;
            list.Columns[1].Width = (w - list.Columns[0].Width) / 2;
            list.Columns[2].Width = w - list.Columns[0].Width - list.Columns[1].Width;
            // The clamp runs after the height growth, so a long list cannot push the dialog past
            // the screen's working area.
            var wa = Screen.FromControl(this).WorkingArea;
            if (Width > wa.Width || Height > wa.Height)
                this.Size = new System.Drawing.Size(Math.Min(this.Width, wa.Width), Math.Min(this.Height, wa.Height));
        }

        private static string LabelFor(ImportConflictAction action)
        {
            switch (action)
            {
                case ImportConflictAction.UseExisting: return "Использовать существующую";
                case ImportConflictAction.AddNew:      return "Добавить новую";
                case ImportConflictAction.Skip:        return "Пропустить";
                case ImportConflictAction.Load:        return "Загрузить";
                // Actions without a caption show their enum name.
                default:                               return action.ToString();
            }
        }
    }
}
