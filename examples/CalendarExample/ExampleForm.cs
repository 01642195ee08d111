/*
 * A short example of the calendar controls: a window holding a ComboCalendar with three fields as
 * resources and a few appointments this week, one of them repeating every Wednesday. The
 * calendar's own toolbar switches the views (day, work week, week, month, scheduler), adds and
 * deletes appointments and opens the recurrence dialog; the mouse moves and resizes them. The File
 * menu prints the current view, with or without a preview, and turns overlapping appointments on
 * and off (while they are off, a move onto another appointment is refused).
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using PrivoTra.Calendars;

namespace CalendarExample
{
	public class ExampleForm : Form
	{
		private MenuStrip MainMenu;
		private ToolStripMenuItem FileMenu;
		private ToolStripMenuItem PrintPreviewItem;
		private ToolStripMenuItem PrintItem;
		private ToolStripMenuItem AllowOverlapsItem;
		private ToolStripMenuItem ExitItem;
		private ComboCalendar Calendar;
		private PrintDocument CalendarDocument;

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new ExampleForm());
		}

		public ExampleForm()
		{
			InitializeComponent();
			fillCalendar();
		}

		/// <summary>
		/// Three fields and four appointments in the current week, starting on its Monday.
		/// </summary>
		private void fillCalendar()
		{
			Calendar.Resources.Add(new Resource("Field 1"));
			Calendar.Resources.Add(new Resource("Field 2"));
			Calendar.Resources.Add(new Resource("Field 3"));

			DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
			Calendar.Appointments.Add(new Appointment(monday.AddHours(9), monday.AddHours(10.5), false, "Training U12", 0));
			Calendar.Appointments.Add(new Appointment(monday.AddDays(1).AddHours(13), monday.AddDays(1).AddHours(15), false, "Lions - Tigers", 1));
			Calendar.Appointments.Add(new Appointment(monday.AddDays(4), monday.AddDays(4), true, "Tournament", 2));

			// A series needs its master in the calendar before the type is set, so that the weekly
			// type takes the weekday of its start.
			Appointment practice = new Appointment(monday.AddDays(2).AddHours(17), monday.AddDays(2).AddHours(18.5), false, "Weekly practice", 0);
			Calendar.Appointments.Add(practice);
			practice.IsRecurring = true;
			practice.Recurrence.RecurrenceType = RecurrenceType.Weekly;

			Calendar.CurrentView = CalendarView.WorkWeek;
			Calendar.FirstDateTime = monday;
			Calendar.BehaviorsOptions &= ~BehaviorOptions.AllowOverlaps;
			AllowOverlapsItem.Checked = false;
			// The Organizer button hands an .ics file to the desktop's calendar program, which
			// this example does not assume.
			Calendar.VisibleButtons &= ~VisibleButtons.Organizer;
		}

		/// <summary>
		/// Mono's print preview needs an installed printer; without one the page is drawn into a
		/// picture of a letter page at 100 dots per inch, with one-inch margins.
		/// </summary>
		private void PrintPreviewItem_Click(object sender, EventArgs e)
		{
			if (PrinterSettings.InstalledPrinters.Count > 0)
			{
				using (PrintPreviewDialog dialog = new PrintPreviewDialog())
				{
					dialog.Document = CalendarDocument;
					dialog.ShowDialog(this);
				}
				return;
			}
			using (Bitmap page = new Bitmap(850, 1100))
			using (Form preview = new Form())
			{
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.White);
					Calendar.CurrentCalendar.Print(g, new Rectangle(100, 100, 650, 900));
				}
				PictureBox picture = new PictureBox();
				picture.Image = page;
				picture.SizeMode = PictureBoxSizeMode.AutoSize;
				Button close = new Button();
				close.Text = "Close";
				close.Dock = DockStyle.Top;
				close.DialogResult = DialogResult.Cancel;
				preview.AutoScroll = true;
				preview.CancelButton = close;
				preview.ClientSize = new Size(870, 700);
				preview.Controls.Add(close);
				preview.Controls.Add(picture);
				preview.StartPosition = FormStartPosition.CenterParent;
				preview.Text = "Print preview";
				preview.ShowDialog(this);
			}
		}

		private void PrintItem_Click(object sender, EventArgs e)
		{
			using (PrintDialog dialog = new PrintDialog())
			{
				dialog.Document = CalendarDocument;
				dialog.UseEXDialog = true;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					CalendarDocument.Print();
			}
		}

		/// <summary>
		/// The view on screen is printed on one page, inside the page margins.
		/// </summary>
		private void CalendarDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			Calendar.CurrentCalendar.Print(e.Graphics, e.MarginBounds);
			e.HasMorePages = false;
		}

		private void AllowOverlapsItem_Click(object sender, EventArgs e)
		{
			AllowOverlapsItem.Checked = !AllowOverlapsItem.Checked;
			if (AllowOverlapsItem.Checked)
				Calendar.BehaviorsOptions |= BehaviorOptions.AllowOverlaps;
			else
				Calendar.BehaviorsOptions &= ~BehaviorOptions.AllowOverlaps;
		}

		private void ExitItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.MainMenu = new System.Windows.Forms.MenuStrip();
			this.FileMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.PrintPreviewItem = new System.Windows.Forms.ToolStripMenuItem();
			this.PrintItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AllowOverlapsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ExitItem = new System.Windows.Forms.ToolStripMenuItem();
			this.Calendar = new PrivoTra.Calendars.ComboCalendar();
			this.CalendarDocument = new System.Drawing.Printing.PrintDocument();
			this.MainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainMenu
			// 
			this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.FileMenu});
			this.MainMenu.Location = new System.Drawing.Point(0, 0);
			this.MainMenu.Name = "MainMenu";
			this.MainMenu.Size = new System.Drawing.Size(900, 24);
			this.MainMenu.TabIndex = 0;
			// 
			// FileMenu
			// 
			this.FileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.PrintPreviewItem,
			this.PrintItem,
			this.AllowOverlapsItem,
			this.ExitItem});
			this.FileMenu.Name = "FileMenu";
			this.FileMenu.Text = "&File";
			// 
			// PrintPreviewItem
			// 
			this.PrintPreviewItem.Name = "PrintPreviewItem";
			this.PrintPreviewItem.Text = "Print pre&view...";
			this.PrintPreviewItem.Click += new System.EventHandler(this.PrintPreviewItem_Click);
			// 
			// PrintItem
			// 
			this.PrintItem.Name = "PrintItem";
			this.PrintItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
			this.PrintItem.Text = "&Print...";
			this.PrintItem.Click += new System.EventHandler(this.PrintItem_Click);
			// 
			// AllowOverlapsItem
			// 
			this.AllowOverlapsItem.Name = "AllowOverlapsItem";
			this.AllowOverlapsItem.Text = "Allow &overlaps";
			this.AllowOverlapsItem.Click += new System.EventHandler(this.AllowOverlapsItem_Click);
			// 
			// ExitItem
			// 
			this.ExitItem.Name = "ExitItem";
			this.ExitItem.Text = "E&xit";
			this.ExitItem.Click += new System.EventHandler(this.ExitItem_Click);
			// 
			// Calendar
			// 
			this.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Calendar.Location = new System.Drawing.Point(0, 24);
			this.Calendar.Name = "Calendar";
			this.Calendar.Size = new System.Drawing.Size(900, 576);
			this.Calendar.TabIndex = 1;
			// 
			// CalendarDocument
			// 
			this.CalendarDocument.DocumentName = "Calendar";
			this.CalendarDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.CalendarDocument_PrintPage);
			// 
			// ExampleForm
			// 
			this.ClientSize = new System.Drawing.Size(900, 600);
			this.Controls.Add(this.Calendar);
			this.Controls.Add(this.MainMenu);
			this.MainMenuStrip = this.MainMenu;
			this.Name = "ExampleForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Calendar example";
			this.MainMenu.ResumeLayout(false);
			this.MainMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
