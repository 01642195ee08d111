using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Ralbevio.AppLife.Update.Controller.Design
{
	/// <summary>
	/// Control used to edit the major, minor, build and revision parts of a version number.
	/// </summary>
	internal class VersionEditorControl : UserControl
	{
		//***********************************************************************
		//     F I E L D S
		//***********************************************************************
		private int m_major;
		private int m_minor;
		private int m_revision;
		private int m_build;
		private IContainer components;
		private TextBox txtMajor;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private TextBox txtMinor;
		private TextBox txtBuild;
		private TextBox txtRevision;

		//***********************************************************************
		//     C O N S T R U C T O R S
		//***********************************************************************
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public VersionEditorControl(Version version, bool readOnly)
		{
			this.InitializeComponent();
			if (readOnly)
			{
				txtMajor.Enabled = txtMinor.Enabled = txtBuild.Enabled = txtRevision.Enabled = false;
			}

			// Version reports -1 for a missing build or revision, the same marker the fields use,
			// so a two-part version leaves both lower boxes empty.
			m_major = version.Major;
			m_minor = version.Minor;
			m_revision = version.Revision;
			m_build = version.Build;
			UpdateAllText();
		}

		//***********************************************************************
		//     P R O P E R T I E S    P U B L I C
		//***********************************************************************
		public Version BuildVersion
		{
			get
			{
				// Picks the constructor by which parts are present: fields 1, 2, -1, -1 give 1.2
				// and fields 1, 2, 3, -1 give 1.2.3. The handlers keep a build present whenever a
				// revision is, and parsed values are never negative, so the constructor's range
				// check is met.
				if (m_build < 0)
				{
					return new Version(m_major, m_minor);
				}

				if (m_revision < 0)
				{
					return new Version(m_major, m_minor, m_build);
				}

				return new Version(m_major, m_minor, m_build, m_revision);
			}
		}

		//***********************************************************************
		//     E V E N T    H A N D L E R S
		//***********************************************************************
		private void txtMajor_TextChanged(object sender, EventArgs e)
		{
			if (!TryParseVersion(txtMajor.Text))
			{
				m_major = ParseNumber(txtMajor.Text);
			}
		}

		private void txtMinor_TextChanged(object sender, EventArgs e)
		{
			if (!TryParseVersion(txtMinor.Text))
			{
				m_minor = ParseNumber(txtMinor.Text);
			}
		}

		private void txtBuild_TextChanged(object sender, EventArgs e)
		{
			// A full dotted version has already set every field and rewritten every box, so there
			// is nothing left to parse here.
			if (TryParseVersion(txtBuild.Text))
			{
				return;
			}

			// Whitespace-only text counts as blank and marks the build absent.
			if (txtBuild.Text.Trim().Length > 0)
			{
				m_build = ParseNumber(txtBuild.Text);
			}
			else
			{
				// A revision cannot be given without a build number.
				m_build = -1;
				if (m_revision >= 0)
				{
					m_revision = -1;
				}
			}
		}

		private void txtRevision_TextChanged(object sender, EventArgs e)
		{
			if (TryParseVersion(txtRevision.Text))
			{
				return;
			}

			if (txtRevision.Text.Trim().Length > 0)
			{
				m_revision = ParseNumber(txtRevision.Text);
				// A revision implies a build, so typing 5 here with a blank build gives
				// major.minor.0.5.
				if (m_build == -1)
				{
					m_build = 0;
				}
			}
			else
			{
				m_revision = -1;
			}
		}

		private void txtMajor_Leave(object sender, EventArgs e)
		{
			UpdateMajorText();
		}

		private void txtMinor_Leave(object sender, EventArgs e)
		{
			UpdateMinorText();
		}

		/// <summary>
		/// Both boxes are refreshed because either TextChanged handler can change the other field.
		/// </summary>
		private void txtBuild_Leave(object sender, EventArgs e)
		{
			UpdateBuildText();
			UpdateRevisionText();
		}

		private void txtRevision_Leave(object sender, EventArgs e)
		{
			UpdateBuildText();
			UpdateRevisionText();
		}

		private void VersionField_KeyDown(object sender, KeyEventArgs e)
		{
			// This covers both the main keyboard period and the numeric keypad decimal key.
			// Suppressing the key keeps the dot out of the box.
			if (e.KeyValue == (int)Keys.OemPeriod || e.KeyValue == (int)Keys.Decimal)
			{
				e.SuppressKeyPress = true;
				this.SelectNextControl((Control)sender, true, true, false, false);
			}
		}

		//***********************************************************************
		//     M E T H O D S    P R I V A T E
		//***********************************************************************
		private static int ParseNumber(string text)
		{
			int value;
			// No sign is allowed, so text such as -3, letters, or a number above int.MaxValue
			// yields 0, and the result is never negative.
			if (!int.TryParse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.CurrentCulture, out value))
			{
				value = 0;
			}

			return value;
		}

		private bool TryParseVersion(string text)
		{
			// The pattern is unanchored and only checks for a dotted run of digits somewhere in
			// the text. The Version constructor does the strict parse, and if it rejects the text,
			// this method returns false and the caller falls back to single-number handling.
			if (Regex.IsMatch(text, "\\d+\\.\\d+(\\.\\d+)?(\\.\\d+)?"))
			{
				Version version;
				try
				{
					version = new Version(text);
				}
				catch (OverflowException)
				{
					return false;
				}
				catch (FormatException)
				{
					return false;
				}
				catch (ArgumentException)
				{
					return false;
				}

				m_major = version.Major;
				m_minor = version.Minor;
				m_build = version.Build;
				m_revision = version.Revision;
				// Rewriting the boxes raises their TextChanged handlers again. Each box now holds
				// a single number or nothing, which the pattern does not match, so the re-entry
				// only stores the same values.
				UpdateAllText();
				return true;
			}

			return false;
		}

		private void UpdateAllText()
		{
			UpdateMajorText();
			UpdateMinorText();
			UpdateBuildText();
			UpdateRevisionText();
		}

		private void UpdateMajorText()
		{
			txtMajor.Text = m_major.ToString(CultureInfo.CurrentCulture);
		}

		private void UpdateMinorText()
		{
			txtMinor.Text = m_minor.ToString(CultureInfo.CurrentCulture);
		}

		private void UpdateBuildText()
		{
			// The -1 marker is shown as an empty box.
			if (m_build != -1)
			{
				txtBuild.Text = m_build.ToString(CultureInfo.CurrentCulture);
				return;
			}

			txtBuild.Text = string.Empty;
		}

		private void UpdateRevisionText()
		{
			if (m_revision != -1)
			{
				txtRevision.Text = m_revision.ToString(CultureInfo.CurrentCulture);
				return;
			}

			txtRevision.Text = string.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Positions and captions come from the resources. The revision box gets no KeyDown
		/// handler, so a period typed there is not intercepted.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(VersionEditorControl));
			this.txtMajor = new TextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.txtMinor = new TextBox();
			this.txtBuild = new TextBox();
			this.txtRevision = new TextBox();
			this.SuspendLayout();
			// 
			// txtMajor
			// 
			resources.ApplyResources(this.txtMajor, "txtMajor");
			this.txtMajor.Name = "txtMajor";
			this.txtMajor.Leave += new EventHandler(this.txtMajor_Leave);
			this.txtMajor.TextChanged += new EventHandler(this.txtMajor_TextChanged);
			this.txtMajor.KeyDown += new KeyEventHandler(this.VersionField_KeyDown);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// txtMinor
			// 
			resources.ApplyResources(this.txtMinor, "txtMinor");
			this.txtMinor.Name = "txtMinor";
			this.txtMinor.Leave += new EventHandler(this.txtMinor_Leave);
			this.txtMinor.TextChanged += new EventHandler(this.txtMinor_TextChanged);
			this.txtMinor.KeyDown += new KeyEventHandler(this.VersionField_KeyDown);
			// 
			// txtBuild
			// 
			resources.ApplyResources(this.txtBuild, "txtBuild");
			this.txtBuild.Name = "txtBuild";
			this.txtBuild.Leave += new EventHandler(this.txtBuild_Leave);
			this.txtBuild.TextChanged += new EventHandler(this.txtBuild_TextChanged);
			this.txtBuild.KeyDown += new KeyEventHandler(this.VersionField_KeyDown);
			// 
			// txtRevision
			// 
			resources.ApplyResources(this.txtRevision, "txtRevision");
			this.txtRevision.Name = "txtRevision";
			this.txtRevision.Leave += new EventHandler(this.txtRevision_Leave);
			this.txtRevision.TextChanged += new EventHandler(this.txtRevision_TextChanged);
			// 
			// VersionEditorControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.txtRevision);
			this.Controls.Add(this.txtBuild);
			this.Controls.Add(this.txtMinor);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtMajor);
			this.Name = "VersionUITypeEditorControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
