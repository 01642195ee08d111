/*
 * The library's demo notice: a small window saying that the calendar controls are a demonstration
 * version. Every calendar calls Show(true) when it is created; the notice then appears once per
 * process, without taking focus or blocking, until its button closes it. The designer's About
 * verb calls Show(false), which shows it each time, as a dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrivoTra.Properties;

namespace PrivoTra.Forms
{
	internal static class Demo
	{
		/// <summary>
		/// Set by the first Show(true), so later calendars do not show the notice again.
		/// </summary>
		private static bool shown;

		public static void Show(bool once)
		{
			if (once)
			{
				if (shown)
					return;
				shown = true;
				new DemoForm(true).Show();
			}
			else
			{
				using (DemoForm form = new DemoForm(false))
					form.ShowDialog();
			}
		}

		private class DemoForm : Form
		{
			private readonly bool passive;
			private Label TextLabel;
			private Button CloseButton;

			public DemoForm(bool passive)
			{
				this.passive = passive;
				InitializeComponent();
			}

			protected override bool ShowWithoutActivation
			{
				get { return passive; }
			}

			private void CloseButton_Click(object sender, EventArgs e)
			{
				Close();
			}

			private void InitializeComponent()
			{
				this.TextLabel = new System.Windows.Forms.Label();
				this.CloseButton = new System.Windows.Forms.Button();
				this.SuspendLayout();
				// 
				// TextLabel
				// 
				this.TextLabel.Location = new System.Drawing.Point(12, 12);
				this.TextLabel.Name = "TextLabel";
				this.TextLabel.Size = new System.Drawing.Size(296, 48);
				this.TextLabel.TabIndex = 0;
				this.TextLabel.Text = Resources.StrDemoNotice;
				// 
				// CloseButton
				// 
				this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.CloseButton.Location = new System.Drawing.Point(233, 66);
				this.CloseButton.Name = "CloseButton";
				this.CloseButton.Size = new System.Drawing.Size(75, 23);
				this.CloseButton.TabIndex = 1;
				this.CloseButton.Text = Resources.StrClose;
				this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
				// 
				// DemoForm
				// 
				this.AcceptButton = this.CloseButton;
				this.ClientSize = new System.Drawing.Size(320, 100);
				this.Controls.Add(this.CloseButton);
				this.Controls.Add(this.TextLabel);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "DemoForm";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.Text = Resources.StrAbout;
				this.TopMost = true;
				this.ResumeLayout(false);
			}
		}
	}
}
