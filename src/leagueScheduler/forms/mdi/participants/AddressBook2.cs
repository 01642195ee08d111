/*
 * The league's address book: lists the participants of the league's ParticipantController and edits one at a time.
 * Selecting a row fills the fields on the right (names, roles, contact details, two addresses); Apply writes them
 * back to that participant. Add creates a participant with the next free ID and selects it; Delete removes the
 * selected one from the league and from every team roster. Each change marks the league dirty, so it is saved with
 * the league.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.participants;
using leagueScheduler.classes.utility.listViewItems;

namespace leagueScheduler.forms.mdi.participants
{
    /// <summary>
    /// Apply writes into the Participant object that the selected row's ParticipantListItem
    /// returns, so the list rows and the edit fields both go through that object rather than
    /// through copies made by this form.
    /// </summary>
    public class AddressBook2 : Form
    {
        public AddressBook2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No row is selected yet at this point, so showParticipant(null) turns the groups, Apply
        /// and Delete off; InitializeComponent left them enabled.
        /// </summary>
        private void AddressBook2_Load(object sender, EventArgs e)
        {
            foreach (Participant p in Global.ivLeague.getParticipantController().getParticipants())
                ParticipantList.Items.Add(new ParticipantListItem(p));

            showParticipant(null);
        }

        /// <summary>
        /// MultiSelect is false, so at most one row is selected. Returns null when none is, and
        /// every caller treats null as nothing to show or change.
        /// </summary>
        private Participant getSelected()
        {
            if (ParticipantList.SelectedItems.Count == 0)
                return null;
            return ((ParticipantListItem)ParticipantList.SelectedItems[0]).Participant;
        }

        /// <summary>
        /// Fills the fields from the participant; with none, empties them and leaves only Add enabled.
        /// </summary>
        private void showParticipant(Participant p)
        {
            // With no participant, a fresh Participant supplies its default values, so one set of
            // assignments serves both cases. shown keeps which case it was for the Enabled flags
            // at the end.
            bool shown = p != null;
            if (!shown)
                p = new Participant();

            FirstNameBox.Text = p.FirstName;
            MiddleNameBox.Text = p.MiddleName;
            LastNameBox.Text = p.LastName;
            PlayerCheckBox.Checked = p.Player;
            CoachCheckBox.Checked = p.Coach;
            RefereeCheckBox.Checked = p.Referee;

            EmailBox.Text = p.Email;
            HomePhoneBox.Text = p.HomePhone;
            WorkPhoneBox.Text = p.WorkPhone;
            MobilePhoneBox.Text = p.MobilePhone;
            FaxPhoneBox.Text = p.FaxPhone;
            // PreferredPhone reads any value but 1 and 2 as the home number.
            PhonePrefList.SelectedIndex = (p.PhonePref == 1 || p.PhonePref == 2) ? p.PhonePref : 0;

            Address1Street1Box.Text = p.Address1Street1;
            Address1Street2Box.Text = p.Address1Street2;
            Address1CityBox.Text = p.Address1City;
            Address1StateBox.Text = p.Address1State;
            Address1CountryBox.Text = p.Address1Country;
            Address1PostalCodeBox.Text = p.Address1PostalCode;
            Address2Street1Box.Text = p.Address2Street1;
            Address2Street2Box.Text = p.Address2Street2;
            Address2CityBox.Text = p.Address2City;
            Address2StateBox.Text = p.Address2State;
            Address2CountryBox.Text = p.Address2Country;
            Address2PostalCodeBox.Text = p.Address2PostalCode;

            // Disabling a group box also disables every control inside it, so with no selection no
            // field can be edited.
            NameGroup.Enabled = shown;
            ContactGroup.Enabled = shown;
            Address1Group.Enabled = shown;
            Address2Group.Enabled = shown;
            ApplyButton.Enabled = shown;
            DeleteButton.Enabled = shown;
        }

        /// <summary>
        /// Moving from one row to another can raise this twice, the first time with no row
        /// selected. The fields then pass through the empty, disabled state before the new
        /// participant is shown.
        /// </summary>
        private void ParticipantList_SelectedIndexChanged(object sender, EventArgs e)
        {
            showParticipant(getSelected());
        }

        /// <summary>
        /// The order matters here. Selecting the new item raises SelectedIndexChanged, which calls
        /// showParticipant and enables the groups. Only after that can focus land on FirstNameBox.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            ParticipantController controller = Global.ivLeague.getParticipantController();
            Participant p = controller.createEmpty();
            controller.add(p);
            Global.ivLeague.setDirty(true);

            ParticipantListItem item = new ParticipantListItem(p);
            ParticipantList.Items.Add(item);
            item.Selected = true;
            item.EnsureVisible();
            FirstNameBox.Focus();
        }

        /// <summary>
        /// Edits are only kept when Apply is pressed. Selecting another row first refills the
        /// fields from that participant and drops what was typed, with no prompt.
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            Participant p = getSelected();
            if (p == null)
                return;

            p.FirstName = FirstNameBox.Text;
            p.MiddleName = MiddleNameBox.Text;
            p.LastName = LastNameBox.Text;
            p.Player = PlayerCheckBox.Checked;
            p.Coach = CoachCheckBox.Checked;
            p.Referee = RefereeCheckBox.Checked;

            p.Email = EmailBox.Text;
            p.HomePhone = HomePhoneBox.Text;
            p.WorkPhone = WorkPhoneBox.Text;
            p.MobilePhone = MobilePhoneBox.Text;
            p.FaxPhone = FaxPhoneBox.Text;
            // Stores the combo index: 0 Home, 1 Work, 2 Mobile. showParticipant always selects an
            // item, so the value stored here is never -1.
            p.PhonePref = PhonePrefList.SelectedIndex;

            p.Address1Street1 = Address1Street1Box.Text;
            p.Address1Street2 = Address1Street2Box.Text;
            p.Address1City = Address1CityBox.Text;
            p.Address1State = Address1StateBox.Text;
            p.Address1Country = Address1CountryBox.Text;
            p.Address1PostalCode = Address1PostalCodeBox.Text;
            p.Address2Street1 = Address2Street1Box.Text;
            p.Address2Street2 = Address2Street2Box.Text;
            p.Address2City = Address2CityBox.Text;
            p.Address2State = Address2StateBox.Text;
            p.Address2Country = Address2CountryBox.Text;
            p.Address2PostalCode = Address2PostalCodeBox.Text;

            // The league is marked dirty on every Apply, even when no field differs from before.
            Global.ivLeague.setDirty(true);

            // A new row shows the new names; it takes the old row's place and selection.
            int index = ParticipantList.SelectedIndices[0];
            ParticipantListItem item = new ParticipantListItem(p);
            ParticipantList.Items[index] = item;
            // The new item replaces the selected one, so selecting it counts as a change of
            // selection. The handler then reloads the fields from p, which now holds the same
            // values.
            item.Selected = true;
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            Participant p = getSelected();
            if (p == null)
                return;

            // Any answer but Yes leaves the league and the list untouched.
            if (DialogResult.Yes != MessageBox.Show("Are you sure you want to delete " + p.FirstName + " " + p.LastName + " from the address book and from every team roster?", "Confirm", MessageBoxButtons.YesNo))
                return;

            // The league is changed before the list. Between the two steps nothing changes the
            // selection, so SelectedItems[0] below is still the row of p.
            Global.ivLeague.getParticipantController().delete(p);
            Global.ivLeague.setDirty(true);

            ParticipantList.Items.Remove(ParticipantList.SelectedItems[0]);
            // Called directly because the rows left after the removal may not raise a selection
            // change. This makes sure the fields end up empty and disabled.
            showParticipant(null);
        }

        /// <summary>
        /// CloseButton is also the form's CancelButton, so Esc closes the form the same way.
        /// Applied changes stay in the league; unapplied edits are dropped without a prompt.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Designer generated code
        private ListView ParticipantList;
        private ColumnHeader IDColumn;
        private ColumnHeader LastNameColumn;
        private ColumnHeader FirstNameColumn;
        private ColumnHeader EmailColumn;
        private ColumnHeader PhoneColumn;
        private Button AddButton;
        private Button DeleteButton;
        private GroupBox NameGroup;
        private Label label1;
        private TextBox FirstNameBox;
        private Label label2;
        private TextBox MiddleNameBox;
        private Label label3;
        private TextBox LastNameBox;
        private CheckBox PlayerCheckBox;
        private CheckBox CoachCheckBox;
        private CheckBox RefereeCheckBox;
        private GroupBox ContactGroup;
        private Label label4;
        private TextBox EmailBox;
        private Label label5;
        private TextBox HomePhoneBox;
        private Label label6;
        private TextBox WorkPhoneBox;
        private Label label7;
        private TextBox MobilePhoneBox;
        private Label label8;
        private TextBox FaxPhoneBox;
        private Label label9;
        /// <summary>
        /// The order of the items in this list is the meaning of PhonePref as stored by Apply and
        /// read back by showParticipant. Reordering the items changes which phone a saved value
        /// points to.
        /// </summary>
        private ComboBox PhonePrefList;
        private GroupBox Address1Group;
        private Label label10;
        private TextBox Address1Street1Box;
        private Label label11;
        private TextBox Address1Street2Box;
        private Label label12;
        private TextBox Address1CityBox;
        private Label label13;
        private TextBox Address1StateBox;
        private Label label14;
        private TextBox Address1CountryBox;
        private Label label15;
        private TextBox Address1PostalCodeBox;
        private GroupBox Address2Group;
        private Label label16;
        private TextBox Address2Street1Box;
        private Label label17;
        private TextBox Address2Street2Box;
        private Label label18;
        private TextBox Address2CityBox;
        private Label label19;
        private TextBox Address2StateBox;
        private Label label20;
        private TextBox Address2CountryBox;
        private Label label21;
        private TextBox Address2PostalCodeBox;
        private Button ApplyButton;
        private Button CloseButton;

        /// <summary>
        /// Called from the constructor, so every control exists before AddressBook2_Load fills the
        /// list. IDColumn has width 0, so the ID that ParticipantListItem puts in column 0 stays
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ParticipantList = new ListView();
            this.IDColumn = new ColumnHeader();
            this.LastNameColumn = new ColumnHeader();
            this.FirstNameColumn = new ColumnHeader();
            this.EmailColumn = new ColumnHeader();
            this.PhoneColumn = new ColumnHeader();
            this.AddButton = new Button();
            this.DeleteButton = new Button();
            this.NameGroup = new GroupBox();
            this.label1 = new Label();
            this.FirstNameBox = new TextBox();
            this.label2 = new Label();
            this.MiddleNameBox = new TextBox();
            this.label3 = new Label();
            this.LastNameBox = new TextBox();
            this.PlayerCheckBox = new CheckBox();
            this.CoachCheckBox = new CheckBox();
            this.RefereeCheckBox = new CheckBox();
            this.ContactGroup = new GroupBox();
            this.label4 = new Label();
            this.EmailBox = new TextBox();
            this.label5 = new Label();
            this.HomePhoneBox = new TextBox();
            this.label6 = new Label();
            this.WorkPhoneBox = new TextBox();
            this.label7 = new Label();
            this.MobilePhoneBox = new TextBox();
            this.label8 = new Label();
            this.FaxPhoneBox = new TextBox();
            this.label9 = new Label();
            this.PhonePrefList = new ComboBox();
            this.Address1Group = new GroupBox();
            this.label10 = new Label();
            this.Address1Street1Box = new TextBox();
            this.label11 = new Label();
            this.Address1Street2Box = new TextBox();
            this.label12 = new Label();
            this.Address1CityBox = new TextBox();
            this.label13 = new Label();
            this.Address1StateBox = new TextBox();
            this.label14 = new Label();
            this.Address1CountryBox = new TextBox();
            this.label15 = new Label();
            this.Address1PostalCodeBox = new TextBox();
            this.Address2Group = new GroupBox();
            this.label16 = new Label();
            this.Address2Street1Box = new TextBox();
            this.label17 = new Label();
            this.Address2Street2Box = new TextBox();
            this.label18 = new Label();
            this.Address2CityBox = new TextBox();
            this.label19 = new Label();
            this.Address2StateBox = new TextBox();
            this.label20 = new Label();
            this.Address2CountryBox = new TextBox();
            this.label21 = new Label();
            this.Address2PostalCodeBox = new TextBox();
            this.ApplyButton = new Button();
            this.CloseButton = new Button();
            this.NameGroup.SuspendLayout();
            this.ContactGroup.SuspendLayout();
            this.Address1Group.SuspendLayout();
            this.Address2Group.SuspendLayout();
            this.SuspendLayout();
            // 
            // ParticipantList
            // 
            this.ParticipantList.Columns.AddRange(new ColumnHeader[] {
                this.IDColumn,
                this.LastNameColumn,
                this.FirstNameColumn,
                this.EmailColumn,
                this.PhoneColumn});
            this.ParticipantList.FullRowSelect = true;
            this.ParticipantList.GridLines = true;
            this.ParticipantList.HideSelection = false;
            this.ParticipantList.Location = new Point(12, 12);
            this.ParticipantList.MultiSelect = false;
            this.ParticipantList.Name = "ParticipantList";
            this.ParticipantList.Size = new Size(330, 372);
            this.ParticipantList.TabIndex = 0;
            this.ParticipantList.UseCompatibleStateImageBehavior = false;
            this.ParticipantList.View = View.Details;
            this.ParticipantList.SelectedIndexChanged += new EventHandler(this.ParticipantList_SelectedIndexChanged);
            // 
            // IDColumn (hidden: ParticipantListItem puts the ID in column 0)
            // 
            this.IDColumn.Text = "ID";
            this.IDColumn.Width = 0;
            // 
            // LastNameColumn
            // 
            this.LastNameColumn.Text = "Last Name";
            this.LastNameColumn.Width = 80;
            // 
            // FirstNameColumn
            // 
            this.FirstNameColumn.Text = "First Name";
            this.FirstNameColumn.Width = 75;
            // 
            // EmailColumn
            // 
            this.EmailColumn.Text = "E-mail";
            this.EmailColumn.Width = 95;
            // 
            // PhoneColumn
            // 
            this.PhoneColumn.Text = "Home Phone";
            this.PhoneColumn.Width = 75;
            // 
            // AddButton
            // 
            this.AddButton.Location = new Point(12, 394);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new Size(75, 23);
            this.AddButton.TabIndex = 1;
            this.AddButton.Text = "Add";
            this.AddButton.UseVisualStyleBackColor = true;
            this.AddButton.Click += new EventHandler(this.AddButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new Point(93, 394);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new Size(75, 23);
            this.DeleteButton.TabIndex = 2;
            this.DeleteButton.Text = "Delete";
            this.DeleteButton.UseVisualStyleBackColor = true;
            this.DeleteButton.Click += new EventHandler(this.DeleteButton_Click);
            // 
            // NameGroup
            // 
            this.NameGroup.Location = new Point(355, 6);
            this.NameGroup.Name = "NameGroup";
            this.NameGroup.Size = new Size(493, 76);
            this.NameGroup.TabIndex = 3;
            this.NameGroup.TabStop = false;
            this.NameGroup.Text = "Name and roles";
            this.NameGroup.Controls.Add(this.label1);
            this.NameGroup.Controls.Add(this.FirstNameBox);
            this.NameGroup.Controls.Add(this.label2);
            this.NameGroup.Controls.Add(this.MiddleNameBox);
            this.NameGroup.Controls.Add(this.label3);
            this.NameGroup.Controls.Add(this.LastNameBox);
            this.NameGroup.Controls.Add(this.PlayerCheckBox);
            this.NameGroup.Controls.Add(this.CoachCheckBox);
            this.NameGroup.Controls.Add(this.RefereeCheckBox);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 22);
            this.label1.Name = "label1";
            this.label1.TabIndex = 4;
            this.label1.Text = "First:";
            // 
            // FirstNameBox
            // 
            this.FirstNameBox.Location = new Point(52, 19);
            this.FirstNameBox.Name = "FirstNameBox";
            this.FirstNameBox.Size = new Size(110, 20);
            this.FirstNameBox.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(172, 22);
            this.label2.Name = "label2";
            this.label2.TabIndex = 6;
            this.label2.Text = "Middle:";
            // 
            // MiddleNameBox
            // 
            this.MiddleNameBox.Location = new Point(218, 19);
            this.MiddleNameBox.Name = "MiddleNameBox";
            this.MiddleNameBox.Size = new Size(90, 20);
            this.MiddleNameBox.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(318, 22);
            this.label3.Name = "label3";
            this.label3.TabIndex = 8;
            this.label3.Text = "Last:";
            // 
            // LastNameBox
            // 
            this.LastNameBox.Location = new Point(356, 19);
            this.LastNameBox.Name = "LastNameBox";
            this.LastNameBox.Size = new Size(126, 20);
            this.LastNameBox.TabIndex = 9;
            // 
            // PlayerCheckBox
            // 
            this.PlayerCheckBox.AutoSize = true;
            this.PlayerCheckBox.Location = new Point(52, 48);
            this.PlayerCheckBox.Name = "PlayerCheckBox";
            this.PlayerCheckBox.TabIndex = 10;
            this.PlayerCheckBox.Text = "Player";
            this.PlayerCheckBox.UseVisualStyleBackColor = true;
            // 
            // CoachCheckBox
            // 
            this.CoachCheckBox.AutoSize = true;
            this.CoachCheckBox.Location = new Point(130, 48);
            this.CoachCheckBox.Name = "CoachCheckBox";
            this.CoachCheckBox.TabIndex = 11;
            this.CoachCheckBox.Text = "Coach";
            this.CoachCheckBox.UseVisualStyleBackColor = true;
            // 
            // RefereeCheckBox
            // 
            this.RefereeCheckBox.AutoSize = true;
            this.RefereeCheckBox.Location = new Point(208, 48);
            this.RefereeCheckBox.Name = "RefereeCheckBox";
            this.RefereeCheckBox.TabIndex = 12;
            this.RefereeCheckBox.Text = "Referee";
            this.RefereeCheckBox.UseVisualStyleBackColor = true;
            // 
            // ContactGroup
            // 
            this.ContactGroup.Location = new Point(355, 88);
            this.ContactGroup.Name = "ContactGroup";
            this.ContactGroup.Size = new Size(493, 100);
            this.ContactGroup.TabIndex = 13;
            this.ContactGroup.TabStop = false;
            this.ContactGroup.Text = "Contact";
            this.ContactGroup.Controls.Add(this.label4);
            this.ContactGroup.Controls.Add(this.EmailBox);
            this.ContactGroup.Controls.Add(this.label5);
            this.ContactGroup.Controls.Add(this.HomePhoneBox);
            this.ContactGroup.Controls.Add(this.label6);
            this.ContactGroup.Controls.Add(this.WorkPhoneBox);
            this.ContactGroup.Controls.Add(this.label7);
            this.ContactGroup.Controls.Add(this.MobilePhoneBox);
            this.ContactGroup.Controls.Add(this.label8);
            this.ContactGroup.Controls.Add(this.FaxPhoneBox);
            this.ContactGroup.Controls.Add(this.label9);
            this.ContactGroup.Controls.Add(this.PhonePrefList);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 22);
            this.label4.Name = "label4";
            this.label4.TabIndex = 14;
            this.label4.Text = "E-mail:";
            // 
            // EmailBox
            // 
            this.EmailBox.Location = new Point(70, 19);
            this.EmailBox.Name = "EmailBox";
            this.EmailBox.Size = new Size(412, 20);
            this.EmailBox.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(10, 48);
            this.label5.Name = "label5";
            this.label5.TabIndex = 16;
            this.label5.Text = "Home:";
            // 
            // HomePhoneBox
            // 
            this.HomePhoneBox.Location = new Point(70, 45);
            this.HomePhoneBox.Name = "HomePhoneBox";
            this.HomePhoneBox.Size = new Size(100, 20);
            this.HomePhoneBox.TabIndex = 17;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(180, 48);
            this.label6.Name = "label6";
            this.label6.TabIndex = 18;
            this.label6.Text = "Work:";
            // 
            // WorkPhoneBox
            // 
            this.WorkPhoneBox.Location = new Point(226, 45);
            this.WorkPhoneBox.Name = "WorkPhoneBox";
            this.WorkPhoneBox.Size = new Size(100, 20);
            this.WorkPhoneBox.TabIndex = 19;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(336, 48);
            this.label7.Name = "label7";
            this.label7.TabIndex = 20;
            this.label7.Text = "Mobile:";
            // 
            // MobilePhoneBox
            // 
            this.MobilePhoneBox.Location = new Point(382, 45);
            this.MobilePhoneBox.Name = "MobilePhoneBox";
            this.MobilePhoneBox.Size = new Size(100, 20);
            this.MobilePhoneBox.TabIndex = 21;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(10, 74);
            this.label8.Name = "label8";
            this.label8.TabIndex = 22;
            this.label8.Text = "Fax:";
            // 
            // FaxPhoneBox
            // 
            this.FaxPhoneBox.Location = new Point(70, 71);
            this.FaxPhoneBox.Name = "FaxPhoneBox";
            this.FaxPhoneBox.Size = new Size(100, 20);
            this.FaxPhoneBox.TabIndex = 23;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(180, 74);
            this.label9.Name = "label9";
            this.label9.TabIndex = 24;
            this.label9.Text = "Preferred phone:";
            // 
            // PhonePrefList
            // 
            this.PhonePrefList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.PhonePrefList.FormattingEnabled = true;
            this.PhonePrefList.Items.AddRange(new object[] {
                "Home",
                "Work",
                "Mobile"});
            this.PhonePrefList.Location = new Point(272, 71);
            this.PhonePrefList.Name = "PhonePrefList";
            this.PhonePrefList.Size = new Size(100, 21);
            this.PhonePrefList.TabIndex = 25;
            // 
            // Address1Group
            // 
            this.Address1Group.Location = new Point(355, 194);
            this.Address1Group.Name = "Address1Group";
            this.Address1Group.Size = new Size(242, 190);
            this.Address1Group.TabIndex = 26;
            this.Address1Group.TabStop = false;
            this.Address1Group.Text = "Address 1";
            this.Address1Group.Controls.Add(this.label10);
            this.Address1Group.Controls.Add(this.Address1Street1Box);
            this.Address1Group.Controls.Add(this.label11);
            this.Address1Group.Controls.Add(this.Address1Street2Box);
            this.Address1Group.Controls.Add(this.label12);
            this.Address1Group.Controls.Add(this.Address1CityBox);
            this.Address1Group.Controls.Add(this.label13);
            this.Address1Group.Controls.Add(this.Address1StateBox);
            this.Address1Group.Controls.Add(this.label14);
            this.Address1Group.Controls.Add(this.Address1CountryBox);
            this.Address1Group.Controls.Add(this.label15);
            this.Address1Group.Controls.Add(this.Address1PostalCodeBox);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(10, 22);
            this.label10.Name = "label10";
            this.label10.TabIndex = 27;
            this.label10.Text = "Street 1:";
            // 
            // Address1Street1Box
            // 
            this.Address1Street1Box.Location = new Point(85, 19);
            this.Address1Street1Box.Name = "Address1Street1Box";
            this.Address1Street1Box.Size = new Size(145, 20);
            this.Address1Street1Box.TabIndex = 28;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(10, 48);
            this.label11.Name = "label11";
            this.label11.TabIndex = 29;
            this.label11.Text = "Street 2:";
            // 
            // Address1Street2Box
            // 
            this.Address1Street2Box.Location = new Point(85, 45);
            this.Address1Street2Box.Name = "Address1Street2Box";
            this.Address1Street2Box.Size = new Size(145, 20);
            this.Address1Street2Box.TabIndex = 30;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(10, 74);
            this.label12.Name = "label12";
            this.label12.TabIndex = 31;
            this.label12.Text = "City:";
            // 
            // Address1CityBox
            // 
            this.Address1CityBox.Location = new Point(85, 71);
            this.Address1CityBox.Name = "Address1CityBox";
            this.Address1CityBox.Size = new Size(145, 20);
            this.Address1CityBox.TabIndex = 32;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(10, 100);
            this.label13.Name = "label13";
            this.label13.TabIndex = 33;
            this.label13.Text = "State:";
            // 
            // Address1StateBox
            // 
            this.Address1StateBox.Location = new Point(85, 97);
            this.Address1StateBox.Name = "Address1StateBox";
            this.Address1StateBox.Size = new Size(145, 20);
            this.Address1StateBox.TabIndex = 34;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(10, 126);
            this.label14.Name = "label14";
            this.label14.TabIndex = 35;
            this.label14.Text = "Country:";
            // 
            // Address1CountryBox
            // 
            this.Address1CountryBox.Location = new Point(85, 123);
            this.Address1CountryBox.Name = "Address1CountryBox";
            this.Address1CountryBox.Size = new Size(145, 20);
            this.Address1CountryBox.TabIndex = 36;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(10, 152);
            this.label15.Name = "label15";
            this.label15.TabIndex = 37;
            this.label15.Text = "Postal code:";
            // 
            // Address1PostalCodeBox
            // 
            this.Address1PostalCodeBox.Location = new Point(85, 149);
            this.Address1PostalCodeBox.Name = "Address1PostalCodeBox";
            this.Address1PostalCodeBox.Size = new Size(145, 20);
            this.Address1PostalCodeBox.TabIndex = 38;
            // 
            // Address2Group
            // 
            this.Address2Group.Location = new Point(606, 194);
            this.Address2Group.Name = "Address2Group";
            this.Address2Group.Size = new Size(242, 190);
            this.Address2Group.TabIndex = 39;
            this.Address2Group.TabStop = false;
            this.Address2Group.Text = "Address 2";
            this.Address2Group.Controls.Add(this.label16);
            this.Address2Group.Controls.Add(this.Address2Street1Box);
            this.Address2Group.Controls.Add(this.label17);
            this.Address2Group.Controls.Add(this.Address2Street2Box);
            this.Address2Group.Controls.Add(this.label18);
            this.Address2Group.Controls.Add(this.Address2CityBox);
            this.Address2Group.Controls.Add(this.label19);
            this.Address2Group.Controls.Add(this.Address2StateBox);
            this.Address2Group.Controls.Add(this.label20);
            this.Address2Group.Controls.Add(this.Address2CountryBox);
            this.Address2Group.Controls.Add(this.label21);
            this.Address2Group.Controls.Add(this.Address2PostalCodeBox);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(10, 22);
            this.label16.Name = "label16";
            this.label16.TabIndex = 40;
            this.label16.Text = "Street 1:";
            // 
            // Address2Street1Box
            // 
            this.Address2Street1Box.Location = new Point(85, 19);
            this.Address2Street1Box.Name = "Address2Street1Box";
            this.Address2Street1Box.Size = new Size(145, 20);
            this.Address2Street1Box.TabIndex = 41;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(10, 48);
            this.label17.Name = "label17";
            this.label17.TabIndex = 42;
            this.label17.Text = "Street 2:";
            // 
            // Address2Street2Box
            // 
            this.Address2Street2Box.Location = new Point(85, 45);
            this.Address2Street2Box.Name = "Address2Street2Box";
            this.Address2Street2Box.Size = new Size(145, 20);
            this.Address2Street2Box.TabIndex = 43;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(10, 74);
            this.label18.Name = "label18";
            this.label18.TabIndex = 44;
            this.label18.Text = "City:";
            // 
            // Address2CityBox
            // 
            this.Address2CityBox.Location = new Point(85, 71);
            this.Address2CityBox.Name = "Address2CityBox";
            this.Address2CityBox.Size = new Size(145, 20);
            this.Address2CityBox.TabIndex = 45;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(10, 100);
            this.label19.Name = "label19";
            this.label19.TabIndex = 46;
            this.label19.Text = "State:";
            // 
            // Address2StateBox
            // 
            this.Address2StateBox.Location = new Point(85, 97);
            this.Address2StateBox.Name = "Address2StateBox";
            this.Address2StateBox.Size = new Size(145, 20);
            this.Address2StateBox.TabIndex = 47;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(10, 126);
            this.label20.Name = "label20";
            this.label20.TabIndex = 48;
            this.label20.Text = "Country:";
            // 
            // Address2CountryBox
            // 
            this.Address2CountryBox.Location = new Point(85, 123);
            this.Address2CountryBox.Name = "Address2CountryBox";
            this.Address2CountryBox.Size = new Size(145, 20);
            this.Address2CountryBox.TabIndex = 49;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new Point(10, 152);
            this.label21.Name = "label21";
            this.label21.TabIndex = 50;
            this.label21.Text = "Postal code:";
            // 
            // Address2PostalCodeBox
            // 
            this.Address2PostalCodeBox.Location = new Point(85, 149);
            this.Address2PostalCodeBox.Name = "Address2PostalCodeBox";
            this.Address2PostalCodeBox.Size = new Size(145, 20);
            this.Address2PostalCodeBox.TabIndex = 51;
            // 
            // ApplyButton
            // 
            this.ApplyButton.Location = new Point(692, 394);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new Size(75, 23);
            this.ApplyButton.TabIndex = 52;
            this.ApplyButton.Text = "Apply";
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new EventHandler(this.ApplyButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new Point(773, 394);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(75, 23);
            this.CloseButton.TabIndex = 53;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            // 
            // AddressBook2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new Size(860, 429);
            this.Controls.Add(this.ParticipantList);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.NameGroup);
            this.Controls.Add(this.ContactGroup);
            this.Controls.Add(this.Address1Group);
            this.Controls.Add(this.Address2Group);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddressBook2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Address Book";
            this.Load += new EventHandler(this.AddressBook2_Load);
            this.NameGroup.ResumeLayout(false);
            this.NameGroup.PerformLayout();
            this.ContactGroup.ResumeLayout(false);
            this.ContactGroup.PerformLayout();
            this.Address1Group.ResumeLayout(false);
            this.Address1Group.PerformLayout();
            this.Address2Group.ResumeLayout(false);
            this.Address2Group.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
