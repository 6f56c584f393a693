namespace FenroNo {

using System;
using System.Drawing;
using System.Windows.Forms;

partial class UpdateForm {
	private System.ComponentModel.IContainer components;
	private TextBox textBox1;
	private Button setupButton;
	private Button button1;
	private Button button2;
	private ProgressBar progbar;
	private TextBox log;
	private Label label1;
	private Label label2;
	private Label label3;
	private Label progressLabel;

	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.textBox1 = new TextBox();
		this.setupButton = new Button();
		this.button1 = new Button();
		this.button2 = new Button();
		this.progbar = new ProgressBar();
		this.log = new TextBox();
		this.label1 = new Label();
		this.label2 = new Label();
		this.label3 = new Label();
		this.progressLabel = new Label();
		this.SuspendLayout();
		// 
		// textBox1
		// 
		this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.textBox1.Location = new Point(12, 57);
		this.textBox1.Multiline = true;
		this.textBox1.Name = "textBox1";
		this.textBox1.ScrollBars = ScrollBars.Both;
		this.textBox1.Size = new Size(568, 240);
		this.textBox1.TabIndex = 0;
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
		// button1
		// 
		this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.button1.DialogResult = DialogResult.No;
		this.button1.Location = new Point(180, 471);
		this.button1.Name = "button1";
		this.button1.Size = new Size(162, 28);
		this.button1.TabIndex = 2;
		this.button1.Text = "Напомнить позже";
		this.button1.UseVisualStyleBackColor = true;
		this.button1.Click += new EventHandler(this.button1_Click);
		// 
		// button2
		// 
		this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		this.button2.DialogResult = DialogResult.No;
		this.button2.Location = new Point(12, 471);
		this.button2.Name = "button2";
		this.button2.Size = new Size(162, 28);
		this.button2.TabIndex = 3;
		this.button2.Text = "Не напоминать";
		this.button2.UseVisualStyleBackColor = true;
		this.button2.Click += new EventHandler(this.button2_Click);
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
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new Point(273, 9);
		this.label2.Name = "label2";
		this.label2.Size = new Size(44, 16);
		this.label2.TabIndex = 7;
		this.label2.Text = "label2";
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
		this.Controls.Add(this.label2);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.log);
		this.Controls.Add(this.progbar);
		this.Controls.Add(this.button2);
		this.Controls.Add(this.button1);
		this.Controls.Add(this.setupButton);
		this.Controls.Add(this.textBox1);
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
