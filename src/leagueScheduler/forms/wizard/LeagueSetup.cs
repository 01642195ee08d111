/*
 * A wizard step that shows the shared league's current name, writes the edited text back on Next,
 * and reports accept or cancel through a FormResult before closing. setFormResult must be called
 * before the form is shown, because both buttons call into the stored result and the text box is
 * filled only there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using leagueScheduler.classes;
using leagueScheduler.classes.utility;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Set a league's name.
	/// This is here as a wizard step.
	/// </summary>
	public class LeagueSetup : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button mvNextButton;
		private System.Windows.Forms.Button mvBackButton;
		private System.Windows.Forms.TextBox mvNameTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private FormResult mvFormResult;

		public LeagueSetup()
		{
			// Required for Windows Form Designer support; setFormResult fills the text box, so it
			// must be called after this.
			InitializeComponent();
		}

		/// <summary>
		/// Stores the result object that both buttons report to and loads the current league name
		/// into the text box. Without this call, either button would find mvFormResult still null.
		/// </summary>
		public void setFormResult( FormResult pResult )
		{
			mvFormResult = pResult;
			mvNameTextBox.Text = Global.ivLeague.getName();
		}

		private void nextBtnClicked(object sender, System.EventArgs e)
		{
			// The text is written back as typed, so an empty box gives the league an empty name.
			Global.ivLeague.setName( mvNameTextBox.Text );

			//The form result must be triggered before this form closes.
			mvFormResult.doAccept();

			this.Close();
		}

		private void backBtnClicked(object sender, System.EventArgs e)
		{
			// Back leaves the league name untouched and only reports the cancel.
			mvFormResult.doCancel();
			this.Close();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mvNextButton = new System.Windows.Forms.Button();
			this.mvBackButton = new System.Windows.Forms.Button();
			this.mvNameTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mvNextButton
			// 
			this.mvNextButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.mvNextButton.Location = new System.Drawing.Point(266, 77);
			this.mvNextButton.Name = "NextButton";
			this.mvNextButton.Size = new System.Drawing.Size(96, 24);
			this.mvNextButton.TabIndex = 17;
			this.mvNextButton.Text = "Next >>";
			this.mvNextButton.Click += new System.EventHandler(this.nextBtnClicked);
			// 
			// mvBackButton
			// 
			this.mvBackButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.mvBackButton.Location = new System.Drawing.Point(16, 77);
			this.mvBackButton.Name = "BackButton";
			this.mvBackButton.Size = new System.Drawing.Size(96, 24);
			this.mvBackButton.TabIndex = 16;
			this.mvBackButton.Text = "<< Back";
			this.mvBackButton.Click += new System.EventHandler(this.backBtnClicked);
			// 
			// mvNameTextBox
			// 
			this.mvNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mvNameTextBox.Location = new System.Drawing.Point(106, 28);
			this.mvNameTextBox.Name = "NameTextBox";
			this.mvNameTextBox.Size = new System.Drawing.Size(263, 20);
			this.mvNameTextBox.TabIndex = 18;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 19;
			this.label1.Text = "League Name:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 13);
			this.label2.TabIndex = 20;
			this.label2.Text = "(or Season)";
			// 
			// LeagueSetup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(381, 111);
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mvNameTextBox);
			this.Controls.Add(this.mvNextButton);
			this.Controls.Add(this.mvBackButton);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "LeagueSetup";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "League or Season Name";
			this.Load += new System.EventHandler(this.LeagueSetup_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void LeagueSetup_Load(object sender, System.EventArgs e)
		{
		}

		private void openAddressBook(object sender, System.EventArgs e)
		{
			forms.mdi.participants.AddressBook2 frmAB2 = new forms.mdi.participants.AddressBook2();
			frmAB2.ShowDialog();

		}
	}
}
