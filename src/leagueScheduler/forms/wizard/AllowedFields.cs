/*
 * Wizard screen "Allowed Fields": for each division, the fields its games may be played on.
 * Selecting a division fills the checked list with every league field, ticked when the division
 * allows it. Ticking adds the field to the division's allowed fields; clearing it goes through
 * Division.removeAllowedField, which also takes it from the teams' home and travel fields. A
 * division with no field ticked may use every field (Division.hasAllowedField). Home fields can be
 * chosen later only among ticked fields. Next accepts, Back and File > Exit cancel through the
 * FormResult given by setFormResult.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.forms.mdi;

namespace leagueScheduler.forms.wizard
{
    /// <summary>
    /// Each tick is written straight into the selected Division as it changes. Next, Back and Exit
    /// only report a result and close, so nothing in this form undoes edits when Back is pressed.
    /// </summary>
    public class AllowedFields : Form
    {
        /// <summary>
        /// Owns mainMenu1, which is built with this container, so Dispose releases the menu through
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives accept or cancel when the form closes through Next, Back or Exit. It stays null
        /// until setFormResult runs.
        /// </summary>
        private FormResult formResult;
        /// <summary>
        /// Division selected in divList; the field handlers act on it.
        /// </summary>
        private Division division;
        /// <summary>
        /// True while the code itself sets the ticks, so ItemCheck does not write them back.
        /// </summary>
        private bool doingBatch;
        private Label label1;
        private ListBox divList;
        private GroupBox grpBoxFields;
        private CheckedListBox fieldList;
        private Button selectAllButton;
        private Button clearAllButton;
        private Label infoLabel;
        private Button btnNext;
        private Button btnBack;
        private MainMenu mainMenu1;
        private MenuItem fileMenu;
        private MenuItem saveMenuItem;
        private MenuItem saveAsMenuItem;
        private MenuItem separatorMenu;
        private MenuItem exitMenu;
        private MenuItem helpMenu;
        private MenuItem helpMenuItem;
        private MenuItem helpSeparatorMenu;
        private MenuItem aboutMenu;

        // Form constructor
        public AllowedFields()
        {
            InitializeComponent();
        }

        // setFormResult
        public void setFormResult(FormResult pResult)
        {
            // Must run before the form is closed through Next, Back or Exit, because each of them
            // calls formResult without a null check.
            formResult = pResult;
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
        /// ControlBox is false, so the title bar has no close box. divList raises
        /// SelectedIndexChanged and fieldList raises ItemCheck; the editing logic depends on these
        /// two events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.divList = new ListBox();
            this.grpBoxFields = new GroupBox();
            this.fieldList = new CheckedListBox();
            this.selectAllButton = new Button();
            this.clearAllButton = new Button();
            this.infoLabel = new Label();
            this.btnNext = new Button();
            this.btnBack = new Button();
            this.mainMenu1 = new MainMenu(this.components);
            this.fileMenu = new MenuItem();
            this.saveMenuItem = new MenuItem();
            this.saveAsMenuItem = new MenuItem();
            this.separatorMenu = new MenuItem();
            this.exitMenu = new MenuItem();
            this.helpMenu = new MenuItem();
            this.helpMenuItem = new MenuItem();
            this.helpSeparatorMenu = new MenuItem();
            this.aboutMenu = new MenuItem();
            this.grpBoxFields.SuspendLayout();
            this.SuspendLayout();

            // label1
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.label1.Location = new System.Drawing.Point(8, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(329, 40);
            this.label1.TabIndex = 30;
            this.label1.Text = "Allowed Fields For Each Division...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // divList
            this.divList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.divList.IntegralHeight = false;
            this.divList.Location = new System.Drawing.Point(14, 40);
            this.divList.Name = "DivisionList";
            this.divList.Size = new System.Drawing.Size(315, 96);
            this.divList.TabIndex = 31;
            this.divList.SelectedIndexChanged += new System.EventHandler(this.divList_SelectedIndexChanged);

            // grpBoxFields
            this.grpBoxFields.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBoxFields.Controls.Add(this.fieldList);
            this.grpBoxFields.Controls.Add(this.selectAllButton);
            this.grpBoxFields.Controls.Add(this.clearAllButton);
            this.grpBoxFields.Controls.Add(this.infoLabel);
            this.grpBoxFields.Location = new System.Drawing.Point(6, 144);
            this.grpBoxFields.Name = "FieldsGroupBox";
            this.grpBoxFields.Size = new System.Drawing.Size(331, 300);
            this.grpBoxFields.TabIndex = 32;
            this.grpBoxFields.TabStop = false;
            this.grpBoxFields.Text = "Allowed Fields";

            // fieldList
            this.fieldList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fieldList.CheckOnClick = true;
            this.fieldList.IntegralHeight = false;
            this.fieldList.Location = new System.Drawing.Point(8, 20);
            this.fieldList.Name = "FieldList";
            this.fieldList.Size = new System.Drawing.Size(222, 232);
            this.fieldList.TabIndex = 0;
            this.fieldList.ItemCheck += new ItemCheckEventHandler(this.fieldList_ItemCheck);

            // selectAllButton
            this.selectAllButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.selectAllButton.Location = new System.Drawing.Point(238, 20);
            this.selectAllButton.Name = "SelectAllButton";
            this.selectAllButton.Size = new System.Drawing.Size(86, 24);
            this.selectAllButton.TabIndex = 1;
            this.selectAllButton.Text = "Select All";
            this.selectAllButton.Click += new System.EventHandler(this.selectAllButton_Click);

            // clearAllButton
            this.clearAllButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.clearAllButton.Location = new System.Drawing.Point(238, 50);
            this.clearAllButton.Name = "ClearAllButton";
            this.clearAllButton.Size = new System.Drawing.Size(86, 24);
            this.clearAllButton.TabIndex = 2;
            this.clearAllButton.Text = "Clear All";
            this.clearAllButton.Click += new System.EventHandler(this.clearAllButton_Click);

            // infoLabel
            this.infoLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.infoLabel.Location = new System.Drawing.Point(8, 258);
            this.infoLabel.Name = "InfoLabel";
            this.infoLabel.Size = new System.Drawing.Size(316, 36);
            this.infoLabel.TabIndex = 3;
            this.infoLabel.Text = "A division with no field checked may play on every field. Home fields can only be chosen among checked fields.";

            // btnNext
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(225, 456);
            this.btnNext.Name = "NextButton";
            this.btnNext.Size = new System.Drawing.Size(96, 24);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "Next >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnBack
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Location = new System.Drawing.Point(23, 456);
            this.btnBack.Name = "BackButton";
            this.btnBack.Size = new System.Drawing.Size(96, 24);
            this.btnBack.TabIndex = 28;
            this.btnBack.Text = "<< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);

            // mainMenu1
            this.mainMenu1.MenuItems.AddRange(new MenuItem[] { this.fileMenu, this.helpMenu });

            // fileMenu
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange(new MenuItem[] { this.saveMenuItem, this.saveAsMenuItem, this.separatorMenu, this.exitMenu });
            this.fileMenu.Text = "File";

            // saveMenuItem
            this.saveMenuItem.Index = 0;
            this.saveMenuItem.Text = "Save";
            this.saveMenuItem.Click += new System.EventHandler(this.menuItemSaveClicked);

            // saveAsMenuItem
            this.saveAsMenuItem.Index = 1;
            this.saveAsMenuItem.Text = "Save As...";
            this.saveAsMenuItem.Click += new System.EventHandler(this.menuItemSaveAsClicked);

            // separatorMenu
            this.separatorMenu.Index = 2;
            this.separatorMenu.Text = "-";

            // exitMenu
            this.exitMenu.Index = 3;
            this.exitMenu.Text = "Exit";
            this.exitMenu.Click += new System.EventHandler(this.menuItemExitClicked);

            // helpMenu
            this.helpMenu.Index = 1;
            this.helpMenu.MenuItems.AddRange(new MenuItem[] { this.helpMenuItem, this.helpSeparatorMenu, this.aboutMenu });
            this.helpMenu.Text = "Help";

            // helpMenuItem
            this.helpMenuItem.Index = 0;
            this.helpMenuItem.Text = "Help";
            this.helpMenuItem.Click += new System.EventHandler(this.helpMenuItem_Click);

            // helpSeparatorMenu
            this.helpSeparatorMenu.Index = 1;
            this.helpSeparatorMenu.Text = "-";

            // aboutMenu
            this.aboutMenu.Index = 2;
            this.aboutMenu.Text = "About";
            this.aboutMenu.Click += new System.EventHandler(this.aboutMenuItem_Click);

            // AllowedFields
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(345, 512);
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxFields);
            this.Controls.Add(this.divList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Menu = this.mainMenu1;
            this.Name = "AllowedFields";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Allowed Fields";
            this.Load += new System.EventHandler(this.AllowedFields_Load);
            this.grpBoxFields.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // Load
        private void AllowedFields_Load(object sender, EventArgs e)
        {
            // Selecting the first row raises divList_SelectedIndexChanged, which fills the fields.
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                // Rows follow the order of getDivisions, and each row wraps its Division so the
                // selection handler can get it back.
                divList.Items.Add(new DivisionListItem(d));
            }
            if (divList.Items.Count > 0)
            {
                divList.SelectedIndex = 0;
            }
            else
            {
                // With no divisions, division stays null. Disabling the group box keeps Select
                // All, Clear All and the ticks from being used against it.
                grpBoxFields.Enabled = false;
            }
        }

        private void divList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the selection is cleared; in that case division and the
            // ticks keep the last division's state.
            if (divList.SelectedItem != null)
            {
                division = ((DivisionListItem)divList.SelectedItem).getDivision();
                grpBoxFields.Text = "Allowed Fields for " + division.Name;
                loadFieldList();
            }
        }

        /// <summary>
        /// Lists every field of the league, ticked when the division allows it.
        /// </summary>
        private void loadFieldList()
        {
            doingBatch = true;
            fieldList.Items.Clear();
            foreach (Field f in Global.ivLeague.getFieldCollection())
            {
                // Items was just cleared and the list is not sorted, so the returned index is the
                // field's place in the collection. For example, with fields A, B and C and a
                // division allowing only B, rows 0 to 2 are A, B and C, and only row 1 is ticked.
                // A division that allows no field shows no ticks, which here means it may use
                // every field.
                int index = fieldList.Items.Add(new FieldListItem(f));
                fieldList.SetItemChecked(index, division.getAllowedFields().Contains(f));
            }
            doingBatch = false;
        }

        /// <summary>
        /// ItemCheck fires before the tick changes, so e.NewValue gives the new state.
        /// </summary>
        private void fieldList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!doingBatch)
            {
                // Rows hold the FieldListItem wrappers built by loadFieldList, so e.Index leads
                // back to the Field.
                Field f = ((FieldListItem)fieldList.Items[e.Index]).getField();
                if (e.NewValue == CheckState.Checked)
                {
                    // The check keeps a field from being added twice when it is already allowed.
                    if (!division.getAllowedFields().Contains(f))
                    {
                        division.getAllowedFields().Add(f);
                    }
                }
                else
                {
                    division.removeAllowedField(f);
                }
                // The division is marked on every real change, whether the field was ticked or
                // cleared.
                setDivisionDirty();
            }
        }

        private void selectAllButton_Click(object sender, EventArgs e)
        {
            doingBatch = true;
            for (int i = 0; i < fieldList.Items.Count; i++)
            {
                // The rows are ticked first, with ItemCheck suppressed, and then the fields are
                // added to the model in one pass. This keeps the model and the rows in agreement
                // without a write for each row.
                fieldList.SetItemChecked(i, true);
            }
            // Walks the same league collection that loadFieldList listed, so every row's field
            // ends up allowed exactly once.
            foreach (Field f in Global.ivLeague.getFieldCollection())
            {
                if (!division.getAllowedFields().Contains(f))
                {
                    division.getAllowedFields().Add(f);
                }
            }
            doingBatch = false;
            // Called once here, because the suppressed ItemCheck events marked nothing.
            setDivisionDirty();
        }

        private void clearAllButton_Click(object sender, EventArgs e)
        {
            doingBatch = true;
            for (int i = 0; i < fieldList.Items.Count; i++)
            {
                fieldList.SetItemChecked(i, false);
            }
            // A copy is walked, because removeAllowedField changes the division's list.
            foreach (Field f in new ArrayList(division.getAllowedFields()))
            {
                division.removeAllowedField(f);
            }
            doingBatch = false;
            // As in Select All, the division is marked once after the batch.
            setDivisionDirty();
        }

        /// <summary>
        /// As on the home fields dialog, the game settings are marked changed only when the
        /// division plays double headers, whose bindings depend on the fields.
        /// </summary>
        private void setDivisionDirty()
        {
            division.setDirty(true);
            if (division.getGameSettings().getDoDoubleHeaders())
            {
                division.getGameSettings().setDirty(true);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The result is recorded before Close, so it is already set by the time the form has
            // closed.
            formResult.doAccept();
            Close();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            formResult.doCancel();
            Close();
        }

        private void menuItemSaveClicked(object sender, EventArgs e)
        {
            Global.AppController.saveLeague(false);
        }

        private void menuItemSaveAsClicked(object sender, EventArgs e)
        {
            Global.AppController.saveLeague(true);
        }

        /// <summary>
        /// Differs from Back only in setting the controller's exiting flag before cancelling.
        /// </summary>
        private void menuItemExitClicked(object sender, EventArgs e)
        {
            // Set before doCancel, so the flag is in place when the cancellation is reported.
            Global.AppController.setIsExiting(true);
            formResult.doCancel();
            Close();
        }

        /// <summary>
        /// Opens the help page in the default browser. Any failure to launch it is reported in a
        /// message box instead of propagating.
        /// </summary>
        private void helpMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo sinfo = new ProcessStartInfo("http://helpdesk.example/help/ls/");
            try
            {
                Process.Start(sinfo);
            }
            catch (System.Exception)
            {
                MessageBox.Show("Unable to launch default browser.");
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modal with this form as owner, so the wizard screen waits until the About box
            // closes.
            AboutBox1 ab1 = new AboutBox1();
            ab1.ShowDialog(this);
        }
    }
}
