namespace FenroNo {

using System;
using System.Drawing;
using System.Windows.Forms;

partial class UpdateForm {
	private System.ComponentModel.IContainer components;
	private TextBox changesTextBox;
	private Button setupButton;
	private Button remindLaterButton;
	private Button dontRemindButton;
	private ProgressBar progbar;
	private TextBox log;
	private Label label1;
	private Label newVersionLabel;
	private Label label3;
	private Label progressLabel;

	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.changesTextBox = new TextBox();
		this.setupButton = new Button();
		this.remindLaterButton = new Button();
		this.dontRemindButton = new Button();
		this.progbar = new ProgressBar();
		this.log = new TextBox();
		this.label1 = new Label();
		this.newVersionLabel = new Label();
		this.label3 = new Label();
		this.progressLabel = new Label();
		this.SuspendLayout();
		// 
		// changesTextBox
		// 
		this.changesTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.changesTextBox.Location = new Point(12, 57);
		this.changesTextBox.Multiline = true;
		this.changesTextBox.Name = "changesTextBox";
		this.changesTextBox.ScrollBars = ScrollBars.Both;
		this.changesTextBox.Size = new Size(568, 240);
		this.changesTextBox.TabIndex = 0;
		// 
		// setupButton
		// 
		this.setupButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.setupButton.Location = new Point(372, 471);
		this.setupButton.Name = "setupButton";
		this.setupButton.Size = new Size(208, 28);
		this.setupButton.TabIndex = 1;
		this.setupButton.Text = "Загрузить и установить обновление";
		this.setupButton.UseVisualStyleBackColor = true;
		this.setupButton.Click += new EventHandler(this.setupButton_Click);
		// 
		// remindLaterButton
		// 
		this.remindLaterButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.remindLaterButton.DialogResult = DialogResult.No;
		this.remindLaterButton.Location = new Point(180, 471);
		this.remindLaterButton.Name = "remindLaterButton";
		this.remindLaterButton.Size = new Size(162, 28);
		this.remindLaterButton.TabIndex = 2;
		this.remindLaterButton.Text = "Напомнить позже";
		this.remindLaterButton.UseVisualStyleBackColor = true;
		this.remindLaterButton.Click += new EventHandler(this.remindLaterButton_Click);
		// 
		// dontRemindButton
		// 
		this.dontRemindButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.dontRemindButton.DialogResult = DialogResult.No;
		this.dontRemindButton.Location = new Point(12, 471);
		this.dontRemindButton.Name = "dontRemindButton";
		this.dontRemindButton.Size = new Size(162, 28);
		this.dontRemindButton.TabIndex = 3;
		this.dontRemindButton.Text = "Не напоминать";
		this.dontRemindButton.UseVisualStyleBackColor = true;
		this.dontRemindButton.Click += new EventHandler(this.dontRemindButton_Click);
		// 
		// progbar
		// 
		this.progbar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.progbar.Location = new Point(12, 442);
		this.progbar.Name = "progbar";
		this.progbar.Size = new Size(568, 18);
		this.progbar.TabIndex = 4;
		// 
		// log
		// 
		this.log.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.log.Location = new Point(12, 303);
		this.log.Multiline = true;
		this.log.Name = "log";
		this.log.ScrollBars = ScrollBars.Both;
		this.log.Size = new Size(568, 114);
		this.log.TabIndex = 5;
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new Point(12, 9);
		this.label1.Name = "label1";
		this.label1.Size = new Size(255, 16);
		this.label1.TabIndex = 6;
		this.label1.Text = "Доступна новая версия Шеф Эксперт:";
		// 
		// newVersionLabel
		// 
		this.newVersionLabel.AutoSize = true;
		this.newVersionLabel.Location = new Point(273, 9);
		this.newVersionLabel.Name = "newVersionLabel";
		this.newVersionLabel.Size = new Size(44, 16);
		this.newVersionLabel.TabIndex = 7;
		this.newVersionLabel.Text = "label2";
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new Point(12, 38);
		this.label3.Name = "label3";
		this.label3.Size = new Size(87, 16);
		this.label3.TabIndex = 8;
		this.label3.Text = "Что нового?";
		// 
		// progressLabel
		// 
		this.progressLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.progressLabel.Location = new Point(12, 420);
		this.progressLabel.Name = "progressLabel";
		this.progressLabel.Size = new Size(568, 19);
		this.progressLabel.TabIndex = 9;
		this.progressLabel.TextAlign = ContentAlignment.MiddleRight;
		// 
		// UpdateForm
		// 
		this.AutoScaleDimensions = new SizeF(8F, 16F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(592, 511);
		this.Controls.Add(this.progressLabel);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.newVersionLabel);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.log);
		this.Controls.Add(this.progbar);
		this.Controls.Add(this.dontRemindButton);
		this.Controls.Add(this.remindLaterButton);
		this.Controls.Add(this.setupButton);
		this.Controls.Add(this.changesTextBox);
		this.MaximizeBox = false;
		this.Name = "UpdateForm";
		this.ShowIcon = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Доступна новая версия";
		this.Shown += new EventHandler(this.UpdateForm_Shown);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}

}
