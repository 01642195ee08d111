/*
 * Edits which sibling conferences one conference must not cross-play. setConference lists every
 * other conference of the same division, in division order, with a check on each one already in
 * the conference's no-crossplay list. Like ConferenceSettings it writes straight into the
 * conference: checking a row calls addNoCrossplay, unchecking calls removeNoCrossplay (both keep
 * the two sides in step), and either marks the conference dirty so its division's games are
 * generated again; Close only closes the form. A shared flag stops the checks set while loading
 * from being written back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.forms.wizard
{
	public class ConferenceCrossplay : System.Windows.Forms.Form
	{
		private Conference m_Conf;
		/// <summary>
		/// The other conferences of the division; row i of ConferenceList is entry i.
		/// </summary>
		private ArrayList m_Siblings = new ArrayList();
		/// <summary>
		/// True only while setConference runs, so the ItemCheck handler skips its write.
		/// </summary>
		private bool m_BlockUpdates_bl = false;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label ConferenceLabel;
		private System.Windows.Forms.CheckedListBox ConferenceList;
		private System.Windows.Forms.Button CloseButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls; setConference must follow before the form is shown.
		/// </summary>
		public ConferenceCrossplay() {
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && this.components != null) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.ConferenceLabel = new System.Windows.Forms.Label();
			this.ConferenceList = new System.Windows.Forms.CheckedListBox();
			this.CloseButton = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.ConferenceLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.ConferenceLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ConferenceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.ConferenceLabel.Location = new System.Drawing.Point(12, 12);
			this.ConferenceLabel.Name = "ConferenceLabel";
			this.ConferenceLabel.Size = new System.Drawing.Size(276, 24);
			this.ConferenceLabel.TabIndex = 0;
			this.ConferenceLabel.Text = "Conference Name";
			this.ConferenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.label1.Location = new System.Drawing.Point(12, 44);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(276, 30);
			this.label1.TabIndex = 1;
			this.label1.Text = "Check the conferences this conference must not play cross-conference games [Crossplay] against:";
			this.ConferenceList.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
			this.ConferenceList.CheckOnClick = true;
			this.ConferenceList.Location = new System.Drawing.Point(12, 78);
			this.ConferenceList.Name = "ConferenceList";
			this.ConferenceList.Size = new System.Drawing.Size(276, 139);
			this.ConferenceList.TabIndex = 2;
			this.ConferenceList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ConferenceListItemCheck);
			this.CloseButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.CloseButton.Location = new System.Drawing.Point(200, 228);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(88, 24);
			this.CloseButton.TabIndex = 3;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButtonClick);
			base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			base.ClientSize = new System.Drawing.Size(300, 264);
			base.Controls.Add(this.CloseButton);
			base.Controls.Add(this.ConferenceList);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.ConferenceLabel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "ConferenceCrossplay";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Conference Crossplay";
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Must be called before the dialog is used, since the check handler reads m_Conf. The
		/// caller shows the hourglass before opening, so the pointer is set back here as
		/// ConferenceSettings does.
		/// </summary>
		public void setConference(Conference pConf) {
			this.m_BlockUpdates_bl = true;
			this.m_Conf = pConf;
			this.ConferenceLabel.Text = this.m_Conf.Name;
			this.ConferenceList.Items.Clear();
			this.m_Siblings.Clear();
			foreach (Conference conf in this.m_Conf.getDivision().getConferences()) {
				if (!this.m_Conf.equals(conf)) {
					this.m_Siblings.Add(conf);
					this.ConferenceList.Items.Add(conf.Name, this.m_Conf.getNoCrossplayList().Contains(conf));
				}
			}
			this.m_BlockUpdates_bl = false;
			Global.AppController.mousePointerToNormal();
		}

		private void ConferenceListItemCheck(object sender, ItemCheckEventArgs e) {
			if (!this.m_BlockUpdates_bl) {
				// ItemCheck fires before the check changes, so e.NewValue is the new state.
				Conference conf = (Conference)this.m_Siblings[e.Index];
				if (e.NewValue == CheckState.Checked) {
					this.m_Conf.addNoCrossplay(conf);
				} else {
					this.m_Conf.removeNoCrossplay(conf);
				}
				// Either way the division's crossplay games must be generated again.
				this.m_Conf.setDirty(true);
			}
		}

		private void CloseButtonClick(object sender, EventArgs e) {
			base.Close();
		}
	}
}
