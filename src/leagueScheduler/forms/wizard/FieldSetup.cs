/*
 * Wizard screen "Field Names": the league's field type and its fields. New fields are named by
 * FieldCollection.addNewFields from the field type and their ID, so type "Diamond" gives Diamond1,
 * Diamond2 and so on. The selected field can be renamed, and removed only while it has no
 * openings (FieldCollection.isFieldUsed); League.removeField also takes it out of every division's
 * allowed fields. Next accepts once the league has at least one field. Back and File > Exit cancel
 * through the FormResult given by setFormResult.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.forms.mdi;

namespace leagueScheduler.forms.wizard
{
    /// <summary>
    /// Like the division screen, it keeps no field data itself: handlers read and change
    /// Global.ivLeague's field collection and rebuild fieldList from it.
    /// </summary>
    public class FieldSetup : Form
    {
        /// <summary>
        /// Owns mainMenu1 and is disposed with it in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives accept or cancel when the form closes through Next, Back or Exit. It stays null
        /// until setFormResult runs.
        /// </summary>
        private FormResult formResult;
        private Label label1;
        private Label typeLabel;
        /// <summary>
        /// Editable, so its text is whatever the user typed, not only one of the six listed types.
        /// </summary>
        private ComboBox fieldTypeBox;
        private GroupBox grpBoxFields;
        /// <summary>
        /// Holds one FieldListItem per field; selectedField unwraps the Field from the selected
        /// item.
        /// </summary>
        private ListBox fieldList;
        private NumericUpDown fieldNumUpDn;
        private Button addFieldButton;
        private Button removeFieldButton;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Button renameButton;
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
        public FieldSetup()
        {
            InitializeComponent();
        }

        // setFormResult
        public void setFormResult(FormResult pResult)
        {
            // Next, Back and Exit call formResult without a null check, so this must run before
            // any of them is clicked.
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
        /// Designer layout. The field type box is editable, so a type missing from its list can be
        /// typed in. The up-down sets how many fields Add creates, 1 through 99.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.typeLabel = new Label();
            this.fieldTypeBox = new ComboBox();
            this.grpBoxFields = new GroupBox();
            this.fieldList = new ListBox();
            this.fieldNumUpDn = new NumericUpDown();
            this.addFieldButton = new Button();
            this.removeFieldButton = new Button();
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.renameButton = new Button();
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
            ((System.ComponentModel.ISupportInitialize)this.fieldNumUpDn).BeginInit();
            this.SuspendLayout();

            // label1
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.label1.Location = new System.Drawing.Point(16, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(306, 40);
            this.label1.TabIndex = 30;
            this.label1.Text = "Name Your Fields...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // typeLabel
            this.typeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.typeLabel.Location = new System.Drawing.Point(16, 48);
            this.typeLabel.Name = "TypeLabel";
            this.typeLabel.Size = new System.Drawing.Size(80, 20);
            this.typeLabel.TabIndex = 31;
            this.typeLabel.Text = "Field Type:";

            // fieldTypeBox
            this.fieldTypeBox.Items.AddRange(new object[] { "Field", "Diamond", "Pitch", "Court", "Rink", "Gym" });
            this.fieldTypeBox.Location = new System.Drawing.Point(100, 46);
            this.fieldTypeBox.Name = "FieldTypeBox";
            this.fieldTypeBox.Size = new System.Drawing.Size(140, 21);
            this.fieldTypeBox.TabIndex = 32;
            this.fieldTypeBox.TextChanged += new System.EventHandler(this.fieldTypeBox_TextChanged);

            // grpBoxFields
            this.grpBoxFields.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBoxFields.Controls.Add(this.fieldList);
            this.grpBoxFields.Controls.Add(this.fieldNumUpDn);
            this.grpBoxFields.Controls.Add(this.addFieldButton);
            this.grpBoxFields.Controls.Add(this.removeFieldButton);
            this.grpBoxFields.Controls.Add(this.nameLabel);
            this.grpBoxFields.Controls.Add(this.nameTextBox);
            this.grpBoxFields.Controls.Add(this.renameButton);
            this.grpBoxFields.Location = new System.Drawing.Point(6, 80);
            this.grpBoxFields.Name = "FieldsGroupBox";
            this.grpBoxFields.Size = new System.Drawing.Size(331, 296);
            this.grpBoxFields.TabIndex = 33;
            this.grpBoxFields.TabStop = false;
            this.grpBoxFields.Text = "Fields";

            // fieldList
            this.fieldList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fieldList.IntegralHeight = false;
            this.fieldList.Location = new System.Drawing.Point(8, 20);
            this.fieldList.Name = "FieldList";
            this.fieldList.Size = new System.Drawing.Size(222, 232);
            this.fieldList.TabIndex = 0;
            this.fieldList.SelectedIndexChanged += new System.EventHandler(this.fieldList_SelectedIndexChanged);

            // fieldNumUpDn
            this.fieldNumUpDn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.fieldNumUpDn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.fieldNumUpDn.Location = new System.Drawing.Point(238, 21);
            this.fieldNumUpDn.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.fieldNumUpDn.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.fieldNumUpDn.Name = "FieldNumUpDown";
            this.fieldNumUpDn.Size = new System.Drawing.Size(40, 22);
            this.fieldNumUpDn.TabIndex = 1;
            this.fieldNumUpDn.Value = new decimal(new int[] { 1, 0, 0, 0 });

            // addFieldButton
            this.addFieldButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.addFieldButton.Location = new System.Drawing.Point(280, 20);
            this.addFieldButton.Name = "AddFieldButton";
            this.addFieldButton.Size = new System.Drawing.Size(44, 24);
            this.addFieldButton.TabIndex = 2;
            this.addFieldButton.Text = "Add";
            this.addFieldButton.Click += new System.EventHandler(this.addFieldButton_Click);

            // removeFieldButton
            this.removeFieldButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.removeFieldButton.Location = new System.Drawing.Point(238, 52);
            this.removeFieldButton.Name = "RemoveFieldButton";
            this.removeFieldButton.Size = new System.Drawing.Size(86, 24);
            this.removeFieldButton.TabIndex = 3;
            this.removeFieldButton.Text = "Remove";
            this.removeFieldButton.Click += new System.EventHandler(this.removeFieldButton_Click);

            // nameLabel
            this.nameLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.nameLabel.Location = new System.Drawing.Point(8, 265);
            this.nameLabel.Name = "NameLabel";
            this.nameLabel.Size = new System.Drawing.Size(40, 16);
            this.nameLabel.TabIndex = 4;
            this.nameLabel.Text = "Name:";

            // nameTextBox
            this.nameTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.nameTextBox.Location = new System.Drawing.Point(50, 262);
            this.nameTextBox.Name = "NameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(180, 20);
            this.nameTextBox.TabIndex = 5;

            // renameButton
            this.renameButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.renameButton.Location = new System.Drawing.Point(238, 260);
            this.renameButton.Name = "RenameButton";
            this.renameButton.Size = new System.Drawing.Size(86, 24);
            this.renameButton.TabIndex = 6;
            this.renameButton.Text = "Rename";
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);

            // btnNext
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(225, 388);
            this.btnNext.Name = "NextButton";
            this.btnNext.Size = new System.Drawing.Size(96, 24);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "Next >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnBack
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Location = new System.Drawing.Point(23, 388);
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

            // FieldSetup
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(345, 444);
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxFields);
            this.Controls.Add(this.fieldTypeBox);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Menu = this.mainMenu1;
            this.Name = "FieldSetup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Field Names";
            this.Load += new System.EventHandler(this.FieldSetup_Load);
            this.grpBoxFields.ResumeLayout(false);
            this.grpBoxFields.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.fieldNumUpDn).EndInit();
            this.ResumeLayout(false);
        }

        // Load
        private void FieldSetup_Load(object sender, EventArgs e)
        {
            // Setting the text raises TextChanged, which stores the same type again and so marks
            // nothing dirty.
            fieldTypeBox.Text = Global.ivLeague.getFieldCollection().getFieldType();
            // The type is set before the list is built, so the box shows the league's current type
            // when the fields appear.
            populateFieldList(null);
        }

        /// <summary>
        /// Rebuilds the list from the league's fields in order and selects pSelect, or the first
        /// field when pSelect is null or gone.
        /// </summary>
        private void populateFieldList(Field pSelect)
        {
            FieldListItem item;
            // Clearing the items also clears the selection; the fallback below picks one again.
            fieldList.Items.Clear();
            foreach (Field f in Global.ivLeague.getFieldCollection())
            {
                item = new FieldListItem(f);
                fieldList.Items.Add(item);
                if (pSelect != null && f.Equals(pSelect))
                {
                    // Selection happens inside the loop, so a later field never overrides a match.
                    fieldList.SelectedItem = item;
                }
            }
            // Covers a null pSelect and a pSelect no longer in the league. With fields Diamond1 to
            // Diamond3, pSelect Diamond3 ends at index 2, and null ends at index 0; an empty
            // league leaves no selection.
            if (fieldList.SelectedIndex < 0 && fieldList.Items.Count > 0)
            {
                fieldList.SelectedIndex = 0;
            }
            // Called directly so an empty list still disables Remove, Rename and the name box.
            updateSelectedField();
        }

        private Field selectedField()
        {
            if (fieldList.SelectedItem == null)
            {
                return null;
            }
            return ((FieldListItem)fieldList.SelectedItem).getField();
        }

        /// <summary>
        /// Shows the selected field's name for renaming; Remove and Rename need a selection.
        /// </summary>
        private void updateSelectedField()
        {
            Field f = selectedField();
            removeFieldButton.Enabled = (f != null);
            renameButton.Enabled = (f != null);
            // The name box is disabled too, so no text can be typed for a rename while nothing is
            // selected.
            nameTextBox.Enabled = (f != null);
            nameTextBox.Text = (f != null) ? f.Name : "";
        }

        private void fieldList_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateSelectedField();
        }

        /// <summary>
        /// Fields added from now on are named from this type; existing names stay as they are.
        /// </summary>
        private void fieldTypeBox_TextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, including each keystroke, so the collection always holds the
            // box's current trimmed text.
            Global.ivLeague.getFieldCollection().setFieldType(fieldTypeBox.Text.Trim());
        }

        private void addFieldButton_Click(object sender, EventArgs e)
        {
            FieldCollection fields = Global.ivLeague.getFieldCollection();
            // The up-down allows only whole numbers from 1 to 99, so the conversion gives that
            // count directly.
            fields.addNewFields(Convert.ToInt32(fieldNumUpDn.Value));
            // The new fields go at the end, so the last one is selected.
            populateFieldList(fields[fields.Count - 1]);
        }

        /// <summary>
        /// A field with openings holds time slots, and maybe games, so it must lose its openings
        /// on the Location Availability screen before it can go.
        /// </summary>
        private void removeFieldButton_Click(object sender, EventArgs e)
        {
            Field f = selectedField();
            if (f == null)
            {
                return;
            }
            // A field is never removed while it still has openings; the user is told where to
            // clear them instead.
            if (Global.ivLeague.getFieldCollection().isFieldUsed(f))
            {
                MessageBox.Show(this, f.Name + " has openings and can't be removed." +
                    "\nRemove its openings under Location Availability first.", "Field In Use");
                return;
            }
            // Removes the field from the collection and from each division's allowed fields, then
            // marks the league dirty.
            Global.ivLeague.removeField(f);
            Global.ivLeague.setDirty(true);
            // Selection falls to the first remaining field, if any.
            populateFieldList(null);
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            Field f = selectedField();
            // Trimming makes a name made only of spaces count as empty.
            string name = nameTextBox.Text.Trim();
            if (f == null)
            {
                return;
            }
            if (name.Length == 0)
            {
                MessageBox.Show(this, "Please enter a name for the field.", "Rename Field");
                return;
            }
            f.Name = name;
            Global.ivLeague.setDirty(true);
            // The whole list is rebuilt so it shows the new name, and f is passed in so the
            // renamed field stays selected.
            populateFieldList(f);
        }

        /// <summary>
        /// Every later screen needs a field to place games on, so the form closes only when the
        /// league has at least one.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (Global.ivLeague.getFieldCollection().Count == 0)
            {
                MessageBox.Show("You must add at least one field.", "Incomplete settings");
                return;
            }
            // The result is recorded before Close, so it is set when the form finishes closing.
            formResult.doAccept();
            Close();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Back skips the field check and leaves even when the league has no fields.
            formResult.doCancel();
            Close();
        }

        private void menuItemSaveClicked(object sender, EventArgs e)
        {
            // Passes false; Save As below passes true.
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
            // Set first, so the flag is already true when doCancel runs.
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
                // The exception detail is dropped; the user sees only this message.
                MessageBox.Show("Unable to launch default browser.");
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally with this form as owner, so the call returns only after the box is
            // closed.
            AboutBox1 ab1 = new AboutBox1();
            ab1.ShowDialog(this);
        }
    }
}
