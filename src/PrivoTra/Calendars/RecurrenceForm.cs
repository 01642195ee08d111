/*
 * Lets the user set or remove how an appointment repeats, editing a copy of its pattern so the
 * real appointment stays unchanged until a button applies it. Assigning Appointment picks the
 * series master, clones it and gives the clone's pattern to the RecurrenceControl. OK copies the
 * edited pattern back after clearing exceptions, and Remove turns recurrence off; both ask before
 * discarding existing exceptions. Appointment must be set before the form is shown, because both
 * handlers use ap without a null check.
 */
#region

using System;
using System.Windows.Forms;
using PrivoTra.Properties;

#endregion

namespace PrivoTra.Calendars
{
    /// <summary>
    ///   Summary description for RecurrenceForm.
    /// </summary>
    public class RecurrenceForm : Form
    {
        private Appointment ap; // appointment to be edited
        /// <summary>
        /// Holds the pattern being edited; ap changes only in the OK and Remove handlers.
        /// </summary>
        private Appointment cloneAp; // appintment clone to be edited
        private bool showCloseButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected RecurrenceControl RecurrenceControl;
        protected Button ButtonRemoveRecurrence;
        protected Button ButtonOK;
        protected Button ButtonCancel;

        public RecurrenceForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Contains an appointment object to be edited, assigned to forms.")]
        public Appointment Appointment
        {
            get { return ap; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // Edits always target the master, so passing one occurrence edits the whole
                // series.
                ap = value.Master;
                cloneAp = ap.Clone();
                // The clone is marked recurring even when the original is not, and its pattern is
                // then filled and handed to the control.
                cloneAp.IsRecurring = true;
                // With no existing pattern, the clone keeps whatever pattern it has after being
                // marked recurring.
                if (ap.Recurrence != null)
                    ap.Recurrence.CopyTo(cloneAp.Recurrence);
                cloneAp.Recurrence.Regenerate = true;
                if (ap.coll != null)
                {
                    // Uses the owning collection's calendar if it is a BaseCalendar, otherwise a
                    // ComboCalendar's current calendar, otherwise null.
                    RecurrenceControl.calendar = ap.coll.calendar as BaseCalendar;
                    if (RecurrenceControl.calendar == null)
                    {
                        var combo = ap.coll.calendar as ComboCalendar;
                        if (combo != null)
                            RecurrenceControl.calendar = combo.CurrentCalendar;
                    }
                }
                RecurrenceControl.RecurrencePattern = cloneAp.Recurrence;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description(
            "Shows only one \'Close\' button instead two \'OK\' and \'Cancel\' buttons."
            )]
        public bool ShowCloseButton
        {
            get { return showCloseButton; }
            set
            {
                // Without this check, setting the same value twice would swap the buttons back.
                if (ShowCloseButton == value)
                    return;
                showCloseButton = value;
                ButtonCancel.Visible = !value;
                ButtonOK.Text = value ? Resources.StrClose : Resources.StrOK;
                // Swapping positions moves OK, relabelled Close, into Cancel's slot. For example,
                // with OK at 200 and Cancel at 280, OK moves to 280; setting false swaps them
                // back.
                int oldx = ButtonCancel.Left;
                ButtonCancel.Left = ButtonOK.Left;
                ButtonOK.Left = oldx;
            }
        }

        private bool exceptionsLost()
        {
            // Returns true only for OK; Cancel is the default button, so pressing Enter keeps the
            // exceptions.
            return MessageBox.Show(this, Resources.StrRecurringExceptionsWillLost,
                                   Resources.StrRecurringExceptionsWillLostCaption,
                                   MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                                   CalendarTools.CalcMsgOptions(this)) == DialogResult.OK;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // A non-recurring appointment has no exceptions to lose, so no prompt is shown.
            if (!ap.IsRecurring)
                ap.IsRecurring = true;
            else if (ap.Recurrence.AreExceptions && !exceptionsLost())
                return;
            ap.Recurrence.Exceptions.Clear();
            // The setter turned Regenerate on for the clone; it is turned off before the copy so
            // the master receives false.
            cloneAp.Recurrence.Regenerate = false;
            cloneAp.Recurrence.CopyTo(ap.Recurrence);
            DialogResult = DialogResult.OK;
        }

        private void ButtonRemoveRecurrence_Click(object sender, EventArgs e)
        {
            if (ap.IsRecurring)
            {
                if (ap.Recurrence.AreExceptions && !exceptionsLost())
                    return;
                ap.IsRecurring = false;
            }
            // The caller gets No even when the appointment was not recurring.
            DialogResult = DialogResult.No;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose call frees the designer components.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (RecurrenceForm));
            this.ButtonRemoveRecurrence = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.RecurrenceControl = new RecurrenceControl();
            this.SuspendLayout();
            // 
            // ButtonRemoveRecurrence
            // 
            this.ButtonRemoveRecurrence.AccessibleDescription = null;
            this.ButtonRemoveRecurrence.AccessibleName = null;
            resources.ApplyResources(this.ButtonRemoveRecurrence, "ButtonRemoveRecurrence");
            this.ButtonRemoveRecurrence.BackgroundImage = null;
            this.ButtonRemoveRecurrence.CausesValidation = false;
            this.ButtonRemoveRecurrence.Font = null;
            this.ButtonRemoveRecurrence.Name = "ButtonRemoveRecurrence";
            this.ButtonRemoveRecurrence.UseVisualStyleBackColor = true;
            this.ButtonRemoveRecurrence.Click += new System.EventHandler(this.ButtonRemoveRecurrence_Click);
            // 
            // ButtonOK
            // 
            this.ButtonOK.AccessibleDescription = null;
            this.ButtonOK.AccessibleName = null;
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.BackgroundImage = null;
            this.ButtonOK.Font = null;
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleDescription = null;
            this.ButtonCancel.AccessibleName = null;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackgroundImage = null;
            this.ButtonCancel.CausesValidation = false;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Font = null;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // RecurrenceControl
            // 
            this.RecurrenceControl.AccessibleDescription = null;
            this.RecurrenceControl.AccessibleName = null;
            resources.ApplyResources(this.RecurrenceControl, "RecurrenceControl");
            this.RecurrenceControl.BackgroundImage = null;
            this.RecurrenceControl.Font = null;
            this.RecurrenceControl.Name = "RecurrenceControl";
            // 
            // RecurrenceForm
            // 
            this.AcceptButton = this.ButtonOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonRemoveRecurrence);
            this.Controls.Add(this.RecurrenceControl);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecurrenceForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
