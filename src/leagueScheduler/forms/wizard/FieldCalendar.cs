/*
 * Shows the league's playing fields in a resource calendar and lets the user change the calendar's
 * time step. On load, the league's field collection is read into the calendar, one resource row
 * per field holding copies of its openings, then the time-step list is filled from the
 * HoursResolutions enum. Choosing an entry maps its name back to the matching enum value. The
 * button opens a modal dialog for adding a field opening, and the calendar is reloaded after it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Summary description for FieldCalendar.
	/// </summary>
	public class FieldCalendar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Its entries come from the HoursResolutions enum names, and it is read-only
		/// (DropDownList), so only those names can be chosen.
		/// </summary>
		private System.Windows.Forms.ComboBox HoursResolutionList;
		private System.Windows.Forms.Button AddOpeningButton;
		/// <summary>
		/// Starts at one-day resolution, between 2006-01-01 and 2008-01-01, with drag-drop and
		/// in-place editing turned off.
		/// </summary>
		private PrivoTra.Calendars.ResourceScheduler FieldScheduler;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FieldCalendar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			// Owned components are released only on an explicit dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.HoursResolutionList = new System.Windows.Forms.ComboBox();
			this.AddOpeningButton = new System.Windows.Forms.Button();
			this.FieldScheduler = new PrivoTra.Calendars.ResourceScheduler();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Hours Resolution";
			// 
			// HoursResolutionList
			// 
			this.HoursResolutionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.HoursResolutionList.Location = new System.Drawing.Point(107, 22);
			this.HoursResolutionList.Name = "HoursResolutionList";
			this.HoursResolutionList.Size = new System.Drawing.Size(88, 21);
			this.HoursResolutionList.TabIndex = 3;
			this.HoursResolutionList.SelectedIndexChanged += new System.EventHandler(this.HoursResolutionListSelectedIndexChanged);
			// 
			// AddOpeningButton
			// 
			this.AddOpeningButton.Location = new System.Drawing.Point(408, 304);
			this.AddOpeningButton.Name = "AddOpeningButton";
			this.AddOpeningButton.Size = new System.Drawing.Size(136, 24);
			this.AddOpeningButton.TabIndex = 4;
			this.AddOpeningButton.Text = "Create Field Opening";
			this.AddOpeningButton.Click += new System.EventHandler(this.AddOpeningButtonClick);
			// 
			// FieldScheduler
			// 
			this.FieldScheduler.AllowDrop = false;
			this.FieldScheduler.EnableEditInPlace = false;
			this.FieldScheduler.FirstDateTime = new System.DateTime(2006, 7, 9, 0, 0, 0, 0);
			this.FieldScheduler.GrowMode = PrivoTra.Calendars.GrowMode.MoveLater;
			this.FieldScheduler.HeaderStyle = PrivoTra.Calendars.ResourceSchedulerHeaderStyle.Cells;
			this.FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.OneDay;
			this.FieldScheduler.Location = new System.Drawing.Point(24, 56);
			this.FieldScheduler.MaxDate = new System.DateTime(2008, 1, 1, 0, 0, 0, 0);
			this.FieldScheduler.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.FieldScheduler.Name = "FieldScheduler";
			this.FieldScheduler.ResourcesLabelColor = System.Drawing.Color.FromArgb(128, 255, 128);
			this.FieldScheduler.Size = new System.Drawing.Size(560, 240);
			this.FieldScheduler.TabIndex = 5;
			// 
			// FieldCalendar
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 357);
			this.Controls.Add(this.FieldScheduler);
			this.Controls.Add(this.AddOpeningButton);
			this.Controls.Add(this.HoursResolutionList);
			this.Controls.Add(this.label1);
			this.Name = "FieldCalendar";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FieldCalendar";
			this.Load += new System.EventHandler(this.FieldCalendarLoad);
			this.ResumeLayout(false);
		}
		#endregion

		private void FieldCalendarLoad(object sender, System.EventArgs e)
		{
			// Resources are loaded before the list is bound, so any resolution change applies to a
			// calendar that is already filled.
			LoadResources();
			
			HoursResolutionList.DataSource = classes.utility.StringUtils.BindToEnum( typeof(PrivoTra.Calendars.HoursResolutions) );
		}

		private void LoadResources()
		{
			// Copies the league's field collection into an ArrayList so it can be turned into a
			// typed array.
			ArrayList fields = new ArrayList( classes.Global.ivLeague.getFieldCollection() );
			// Type.GetType returns null if the name does not resolve, and ToArray then throws.
			// ToArray also throws if any element is not a Field.
			classes.field.Field[] fieldArray = (classes.field.Field[])
				fields.ToArray( Type.GetType("leagueScheduler.classes.field.Field"));


			// Empties the calendar's resource rows, so nothing is left over from an earlier load.
			FieldScheduler.Resources.Clear();
			FieldScheduler.Appointments.Clear();

			// One resource row per field, with the field's openings on it. The calendar gets copies,
			// so it never holds the league's own openings, and its date range is widened to them.
			DateTime first = DateTime.MaxValue;
			DateTime last = DateTime.MinValue;
			for (int i = 0; i < fieldArray.Length; i++)
			{
				FieldScheduler.Resources.Add(new PrivoTra.Calendars.Resource(fieldArray[i].Name));
				foreach (classes.field.FieldOpening opening in fieldArray[i].getFieldOpenings())
				{
					PrivoTra.Calendars.Appointment shown = opening.Clone();
					shown.ResourceIndex = i;
					shown.Text = opening.getTimeshare().Name;
					FieldScheduler.Appointments.Add(shown);
					if (opening.DateBegin < first) first = opening.DateBegin;
					if (opening.DateEnd > last) last = opening.DateEnd;
				}
			}
			if (first <= last)
			{
				FieldScheduler.MaxDate = last.Date.AddDays(7);
				FieldScheduler.MinDate = first.Date;
				FieldScheduler.FirstDateTime = first.Date;
			}
		}

		private void AddOpeningButtonClick(object sender, System.EventArgs e)
		{
			// Launch Field Availability Add Detail
			using (FieldOpeningDetail dialog = new FieldOpeningDetail())
			{
				// Modal, with this form as owner, so the calendar waits until the dialog closes.
				dialog.ShowDialog(this);
			}
			LoadResources();
		}

		private void HoursResolutionListSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedItem is null when nothing is selected, and the switch then matches no case.
			string hoursResolution = (string)HoursResolutionList.SelectedItem;

			// Each case is an enum member name. For example, picking "Quart" sets
			// HoursResolutions.Quart. Any name not listed leaves the current resolution unchanged.
			switch( hoursResolution )
			{
					case "FiveMinutes":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.FiveMinutes;
					break;
				case "Four":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Four;
					break;
				case "Half":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Half;
					break;
				case "Minute":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Minute;
					break;
				case "One":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.One;
					break;
				case "OneDay":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.OneDay;
					break;
				case "Quart":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Quart;
					break;
				case "QuarterMinute":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.QuarterMinute;
					break;
				case "Second":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Second;
					break;
				case "Six":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Six;
					break;
				case "SixMinutes":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.SixMinutes;
					break;
				case "TenMinutes":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.TenMinutes;
					break;
				case "Three":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Three;
					break;
				case "Twelve":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Twelve;
					break;
				case "TwentyMinutes":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.TwentyMinutes;
					break;
				case "Two":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Two;
					break;
				case "TwoWeeks":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.TwoWeeks;
					break;
				case "Week":
					FieldScheduler.HoursResolution = PrivoTra.Calendars.HoursResolutions.Week;
					break;
			}

		}

		
	}
}
