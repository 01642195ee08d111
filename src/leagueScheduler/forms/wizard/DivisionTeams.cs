/*
 * Lets the user fill each division of the global league with teams before the wizard moves on.
 * Loading lists every division with its team count, and selecting a row stores that division in
 * the division and divTeamCntLvI fields. The create, add, remove and home-field handlers then act
 * on that division. A division with no teams shows a panel for creating a batch of teams, while a
 * division with teams shows an editable grid bound to its team collection. Every path that adds
 * teams first totals the teams across all divisions against the registrar's team limit. Edits to a
 * division that has a game not marked Moveable release its scheduled slots after the user
 * confirms. setFormResult must be called before Next, Back or Exit is used, since those handlers
 * report through that object.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.forms.mdi;
using leagueScheduler.forms.mdi.participants;
using leagueScheduler.forms.mdi.registration;

namespace leagueScheduler.forms.wizard
{
    public class DivisionTeams : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives accept or cancel when the form closes through Next, Back or Exit. It stays null
        /// until setFormResult runs.
        /// </summary>
        private FormResult formResult;
        /// <summary>
        /// Division currently selected in divView. Every team handler acts on it, so it is null
        /// until a row has been selected.
        /// </summary>
        private Division division;
        /// <summary>
        /// List row of the selected division. It is kept so that its team-count cell can be
        /// refreshed after teams change.
        /// </summary>
        private DivisionTeamCntListItem divTeamCntLvI;
        private ListView divView;
        private ColumnHeader hdr_divID;
        private ColumnHeader hdr_div;
        private ColumnHeader hdr_teamCnt;
        private Label label1;
        private Button btnNext;
        private Button btnBack;
        private GroupBox grpBoxDivision;
        private Panel noTeamPan;
        private NumericUpDown teamNumUpDn;
        private Button createButton;
        private Panel showTeamPan;
        private Button addTeamButton;
        private Button removeTeamButton;
        private DataGrid teamGrid;
        private Button HomeFieldButton;
        private Label TeamLabel;
        private MainMenu mainMenu1;
        private MenuItem fileMenu;
        private MenuItem saveMenuItem;
        private MenuItem saveAsMenuItem;
        private MenuItem exitMenu;
        private MenuItem helpMenu;
        private MenuItem helpMenuItem;
        private MenuItem helpSeparatorMenu;
        private Button AddressButton;
        private MenuItem aboutMenu;

        // setFormResult
        public void setFormResult(FormResult pResult)
        {
            formResult = pResult;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The form closes only when every division has at least one team. Otherwise
            // checkForGame has already warned the user and moved the selection.
            if (checkForGame())
            {
                formResult.doAccept();
                Close();
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            formResult.doCancel();
            Close();
        }

        /// <summary>
        /// Collects every division whose team collection is empty, lists their names in one message
        /// and selects the first of them so its create panel appears. It returns true only when no
        /// division is empty. Example: with divisions A (0 teams), B (6) and C (0), the message
        /// lists A and C, and A becomes selected.
        /// </summary>
        private bool checkForGame()
        {
            ArrayList noTeams = new ArrayList();
            string msg = "";

            foreach (Division d in Global.ivLeague.getDivisions())
            {
                if (d.getTeamCollection().Count == 0)
                    noTeams.Add(d);
            }

            if (noTeams.Count > 0)
            {
                msg = "You must add teams to the following divisions:";
                msg += "\n\n";
                foreach (Division d in noTeams)
                    msg = msg + " -" + d.Name + "\n";

                MessageBox.Show(msg, "Incomplete settings");
                selectDivision((Division)noTeams[0]);
            }

            return (noTeams.Count == 0);
        }

        /// <summary>
        /// Marks the matching row as selected. Because MultiSelect is off, this raises
        /// divView_SelectedIndexChanged, which switches the current division and redraws the team
        /// area. Nothing changes when no row holds the division.
        /// </summary>
        private void selectDivision(Division pDivision)
        {
            foreach (DivisionTeamCntListItem item in divView.Items)
            {
                if (item.getDivision().Equals(pDivision))
                {
                    item.Selected = true;
                }
            }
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
        /// Designer layout. The two panels occupy the same place in the group box, and
        /// updateTeamDisplay toggles which one is visible. The first column has width 0 so division
        /// IDs stay out of view. The up-down is limited to 2 through 99, with a default of 8.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.divView = new ListView();
            this.hdr_divID = new ColumnHeader();
            this.hdr_div = new ColumnHeader();
            this.hdr_teamCnt = new ColumnHeader();
            this.label1 = new Label();
            this.btnNext = new Button();
            this.btnBack = new Button();
            this.grpBoxDivision = new GroupBox();
            this.noTeamPan = new Panel();
            this.createButton = new Button();
            this.teamNumUpDn = new NumericUpDown();
            this.TeamLabel = new Label();
            this.showTeamPan = new Panel();
            this.HomeFieldButton = new Button();
            this.removeTeamButton = new Button();
            this.addTeamButton = new Button();
            this.teamGrid = new DataGrid();
            this.AddressButton = new Button();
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
            this.grpBoxDivision.SuspendLayout();
            this.noTeamPan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.teamNumUpDn).BeginInit();
            this.showTeamPan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.teamGrid).BeginInit();
            this.SuspendLayout();

            // divView
            this.divView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.divView.Columns.AddRange(new ColumnHeader[] { this.hdr_divID, this.hdr_div, this.hdr_teamCnt });
            this.divView.FullRowSelect = true;
            this.divView.GridLines = true;
            this.divView.HideSelection = false;
            this.divView.Location = new System.Drawing.Point(14, 40);
            this.divView.MultiSelect = false;
            this.divView.Name = "DivisionList";
            this.divView.Size = new System.Drawing.Size(315, 96);
            this.divView.TabIndex = 31;
            this.divView.UseCompatibleStateImageBehavior = false;
            this.divView.View = View.Details;
            this.divView.SelectedIndexChanged += new System.EventHandler(this.divView_SelectedIndexChanged);

            // hdr_divID
            this.hdr_divID.Text = "DivisionID";
            this.hdr_divID.Width = 0;
            // hdr_div
            this.hdr_div.Text = "Division";
            this.hdr_div.Width = 200;
            // hdr_teamCnt
            this.hdr_teamCnt.Text = "Team Count";
            this.hdr_teamCnt.Width = 110;

            // label1
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.label1.Location = new System.Drawing.Point(16, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(306, 40);
            this.label1.TabIndex = 30;
            this.label1.Text = "Define Teams For Each Division...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // btnNext
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(225, 484);
            this.btnNext.Name = "NextButton";
            this.btnNext.Size = new System.Drawing.Size(96, 24);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "Next >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnBack
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Location = new System.Drawing.Point(23, 484);
            this.btnBack.Name = "BackButton";
            this.btnBack.Size = new System.Drawing.Size(96, 24);
            this.btnBack.TabIndex = 28;
            this.btnBack.Text = "<< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);

            // grpBoxDivision
            this.grpBoxDivision.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBoxDivision.Controls.Add(this.noTeamPan);
            this.grpBoxDivision.Controls.Add(this.showTeamPan);
            this.grpBoxDivision.Location = new System.Drawing.Point(6, 144);
            this.grpBoxDivision.Name = "SelectedDivisionGroupBox";
            this.grpBoxDivision.Size = new System.Drawing.Size(331, 324);
            this.grpBoxDivision.TabIndex = 32;
            this.grpBoxDivision.TabStop = false;
            this.grpBoxDivision.Text = "Division Name";

            // noTeamPan
            this.noTeamPan.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.noTeamPan.BackColor = System.Drawing.Color.Silver;
            this.noTeamPan.Controls.Add(this.createButton);
            this.noTeamPan.Controls.Add(this.teamNumUpDn);
            this.noTeamPan.Controls.Add(this.TeamLabel);
            this.noTeamPan.Location = new System.Drawing.Point(3, 16);
            this.noTeamPan.Name = "NoTeamsPanel";
            this.noTeamPan.Size = new System.Drawing.Size(325, 304);
            this.noTeamPan.TabIndex = 0;

            // createButton
            this.createButton.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.createButton.Location = new System.Drawing.Point(11, 39);
            this.createButton.Name = "CreateButton";
            this.createButton.Size = new System.Drawing.Size(72, 28);
            this.createButton.TabIndex = 2;
            this.createButton.Text = "Create";
            this.createButton.UseVisualStyleBackColor = false;
            this.createButton.Click += new System.EventHandler(this.createButton_Click);

            // teamNumUpDn
            this.teamNumUpDn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.teamNumUpDn.Location = new System.Drawing.Point(86, 41);
            this.teamNumUpDn.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.teamNumUpDn.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.teamNumUpDn.Name = "numericUpDown1";
            this.teamNumUpDn.Size = new System.Drawing.Size(40, 22);
            this.teamNumUpDn.TabIndex = 1;
            this.teamNumUpDn.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.teamNumUpDn.ValueChanged += new System.EventHandler(this.teamNumericUpDownChanged);

            // TeamLabel
            this.TeamLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.TeamLabel.Location = new System.Drawing.Point(127, 44);
            this.TeamLabel.Name = "TeamLabel";
            this.TeamLabel.Size = new System.Drawing.Size(217, 36);
            this.TeamLabel.TabIndex = 0;
            this.TeamLabel.Text = "Teams";

            // showTeamPan
            this.showTeamPan.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.showTeamPan.Controls.Add(this.HomeFieldButton);
            this.showTeamPan.Controls.Add(this.removeTeamButton);
            this.showTeamPan.Controls.Add(this.addTeamButton);
            this.showTeamPan.Controls.Add(this.teamGrid);
            this.showTeamPan.Controls.Add(this.AddressButton);
            this.showTeamPan.Location = new System.Drawing.Point(5, 16);
            this.showTeamPan.Name = "ShowTeamsPanel";
            this.showTeamPan.Size = new System.Drawing.Size(321, 300);
            this.showTeamPan.TabIndex = 1;

            // HomeFieldButton
            this.HomeFieldButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.HomeFieldButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.HomeFieldButton.Location = new System.Drawing.Point(240, 93);
            this.HomeFieldButton.Name = "HomeFieldButton";
            this.HomeFieldButton.Size = new System.Drawing.Size(78, 40);
            this.HomeFieldButton.TabIndex = 3;
            this.HomeFieldButton.Text = "Home Fields";
            this.HomeFieldButton.Click += new System.EventHandler(this.HomeFieldButton_Click);

            // removeTeamButton
            this.removeTeamButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.removeTeamButton.Location = new System.Drawing.Point(240, 52);
            this.removeTeamButton.Name = "RemoveTeamButton";
            this.removeTeamButton.Size = new System.Drawing.Size(78, 24);
            this.removeTeamButton.TabIndex = 2;
            this.removeTeamButton.Text = "Remove";
            this.removeTeamButton.Click += new System.EventHandler(this.removeTeamButton_Click);

            // addTeamButton
            this.addTeamButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.addTeamButton.Location = new System.Drawing.Point(240, 22);
            this.addTeamButton.Name = "AddTeamButton";
            this.addTeamButton.Size = new System.Drawing.Size(78, 24);
            this.addTeamButton.TabIndex = 1;
            this.addTeamButton.Text = "Add Team";
            this.addTeamButton.Click += new System.EventHandler(this.addTeamButton_Click);

            // teamGrid
            this.teamGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.teamGrid.DataMember = "";
            this.teamGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.teamGrid.Location = new System.Drawing.Point(0, 0);
            this.teamGrid.Name = "TeamNameDataGrid";
            this.teamGrid.PreferredColumnWidth = 35;
            this.teamGrid.RowHeadersVisible = false;
            this.teamGrid.Size = new System.Drawing.Size(241, 300);
            this.teamGrid.TabIndex = 0;

            // AddressButton
            this.AddressButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.AddressButton.Location = new System.Drawing.Point(240, 139);
            this.AddressButton.Name = "AddressButton";
            this.AddressButton.Size = new System.Drawing.Size(78, 42);
            this.AddressButton.TabIndex = 4;
            this.AddressButton.Text = "Address Book";
            this.AddressButton.UseVisualStyleBackColor = true;
            this.AddressButton.Click += new System.EventHandler(this.AddressButton_Click);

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

            // DivisionTeams
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(345, 521);
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxDivision);
            this.Controls.Add(this.divView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Menu = this.mainMenu1;
            this.Name = "DivisionTeams";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Teams";
            this.Load += new System.EventHandler(this.DivisionTeams_Load);
            this.grpBoxDivision.ResumeLayout(false);
            this.noTeamPan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.teamNumUpDn).EndInit();
            this.showTeamPan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.teamGrid).EndInit();
            this.ResumeLayout(false);
        }

        private MenuItem separatorMenu;

        // Form constructor
        public DivisionTeams()
        {
            InitializeComponent();
        }

        // Load
        private void DivisionTeams_Load(object sender, EventArgs e)
        {
            // Filling the list selects its first row, which triggers the selection handler and
            // draws that division's teams.
            populateDivisionList();
        }

        /// <summary>
        /// Rebuilds divView from the league's divisions in order. firstDiv holds the first row
        /// created, and selecting it at the end shows that division.
        /// </summary>
        private void populateDivisionList()
        {
            DivisionTeamCntListItem lvI;
            DivisionTeamCntListItem firstDiv = null;
            divView.Items.Clear();
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                lvI = new DivisionTeamCntListItem(d);
                if (firstDiv == null)
                    firstDiv = lvI;
                divView.Items.Add(lvI);
            }
            firstDiv.Selected = true;
        }

        /// <summary>
        /// Recomputes the selected row's team-count text and repaints the list after a team change.
        /// </summary>
        private void updateDivisionTeamCntList()
        {
            divTeamCntLvI.update();
            divView.Refresh();
        }

        /// <summary>
        /// Shows the create panel when the division has no teams, and the grid otherwise. Before
        /// the create panel appears, the up-down is lowered if a batch of 8 would push the league
        /// total over the limit.
        /// </summary>
        private void updateTeamDisplay()
        {
            if (division.getTeamCollection().Count == 0)
            {
                noTeamPan.Visible = true;
                int teamLmt = 0;
                foreach (Division d in Global.ivLeague.getDivisions())
                {
                    teamLmt += d.getTeamCollection().Count;
                }
                // Example: with a limit of 20 and 15 teams in the league, 15 + 8 > 20, so the
                // up-down becomes 5. With 19 teams the value would be 1, below the minimum of 2.
                // NumericUpDown rejects that by throwing, so the minimum is used instead.
                if (teamLmt + 8 > Global.AppController.getRegistrar().getTeamLimit())
                {
                    try
                    {
                        teamNumUpDn.Value = (decimal)(Global.AppController.getRegistrar().getTeamLimit() - teamLmt);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        teamNumUpDn.Value = teamNumUpDn.Minimum;
                    }
                }

                showTeamPan.Visible = false;
                TeamLabel.Text = "Teams For " + division.Name;
            }
            else
            {
                noTeamPan.Visible = false;
                populateTeamGrid();
                showTeamPan.Visible = true;

                // Home fields can be assigned only when the division allows more than one field.
                if (division.getAllowedFields().Count > 1)
                    HomeFieldButton.Enabled = true;
                else
                    HomeFieldButton.Enabled = false;
            }
        }

        /// <summary>
        /// Rebinds the grid to the division's team collection, with an editable Name column and a
        /// read-only home-field column. Styles and the data source are cleared first, so the layout
        /// is rebuilt from scratch on every call.
        /// </summary>
        private void populateTeamGrid()
        {
            DataGridTableStyle ts = new DataGridTableStyle();
            teamGrid.TableStyles.Clear();
            teamGrid.DataSource = null;

            // A collection with fewer than two teams gets exactly one new team. updateTeamDisplay
            // calls this only when there is at least one team, so 1 becomes 2. The same happens
            // after a removal that leaves a single team.
            if (division.getTeamCollection().Count < 2)
            {
                division.getTeamCollection().addNewTeams(1);
            }

            // DataGrid applies a table style only when its MappingName matches the bound list's
            // type name. This string therefore has to follow the team collection's class name.
            ts.MappingName = "TeamCollection";
            teamGrid.TableStyles.Add(ts);
            ts.RowHeaderWidth = 5;
            ts.GridColumnStyles.Clear();

            DataGridTextBoxColumn c1 = new DataGridTextBoxColumn();
            c1.MappingName = "Name";
            c1.HeaderText = "Name";
            c1.Width = 130;
            ts.GridColumnStyles.Add(c1);

            DataGridTextBoxColumn c2 = new DataGridTextBoxColumn();
            c2.MappingName = "HomeFieldIDsString";
            c2.HeaderText = "Home Flds";
            c2.ReadOnly = true;
            // The second column takes the remaining width. At the designer grid width of 241, that
            // is 241 - 5 - 130 - 20 = 86 pixels.
            c2.Width = teamGrid.Width - ts.RowHeaderWidth - c1.Width - 20;
            ts.GridColumnStyles.Add(c2);

            // Bound once the style holds its columns: Mono's grid takes the columns of a matching
            // style when the source is set, and shows none added to it later.
            teamGrid.DataSource = division.getTeamCollection();
            teamGrid.Refresh();
        }

        private void divView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The ListView also raises this event when the old row is deselected and nothing is
            // selected yet. The count check skips that intermediate call.
            if (divView.SelectedItems.Count > 0)
            {
                divTeamCntLvI = (DivisionTeamCntListItem)divView.SelectedItems[0];
                division = divTeamCntLvI.getDivision();
                grpBoxDivision.Text = "Teams for " + division.Name;
                updateTeamDisplay();
            }
        }

        /// <summary>
        /// Creates the batch of teams chosen in the up-down for an empty division, unless the
        /// league total would then exceed the registrar's limit.
        /// </summary>
        private void createButton_Click(object sender, EventArgs e)
        {
            int teamCount = 0;
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                teamCount += d.getTeamCollection().Count;
            }

            // On overflow, the up-down is clamped to the remaining allowance, or to its minimum
            // when fewer than two teams remain. Nothing is created, so the user can press Create
            // again with the reduced number.
            if ((decimal)teamCount + teamNumUpDn.Value > (decimal)Global.AppController.getRegistrar().getTeamLimit())
            {
                try
                {
                    teamNumUpDn.Value = (decimal)(Global.AppController.getRegistrar().getTeamLimit() - teamCount);
                }
                catch (ArgumentOutOfRangeException)
                {
                    teamNumUpDn.Value = teamNumUpDn.Minimum;
                }

                DialogResult dr = DialogResult.None;
                // The return value of checkEnabled(false) chooses the offer: registration when it
                // returns false, an upgrade when it returns true. In either case no teams are
                // added.
                if (!Global.AppController.getRegistrar().checkEnabled(false))
                {
                    dr = MessageBox.Show(this, "Unable to create more teams using this edition of the software. Would you like to register?",
                        "Limit Reached!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        RegisterNow rf = new RegisterNow();
                        rf.ShowDialog();
                        return;
                    }
                }
                else
                {
                    dr = MessageBox.Show(this, "Unable to create more teams using this edition of the software. Would you like to upgrade?",
                        "Limit Reached!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        Upgrade upg = new Upgrade();
                        upg.ShowDialog();
                    }
                }
                return;
            }

            // After the teams are added, the count refresh and redisplay replace the create panel
            // with the grid.
            division.getTeamCollection().addNewTeams(Convert.ToInt16(teamNumUpDn.Value));
            updateDivisionTeamCntList();
            updateTeamDisplay();
        }

        /// <summary>
        /// Adds one team, checking the same league-wide limit as Create. It warns first when the
        /// division has a game not marked Moveable.
        /// </summary>
        private void addTeamButton_Click(object sender, EventArgs e)
        {
            int teamCount = 0;
            foreach (Division d in Global.ivLeague.getDivisions())
            {
                teamCount += d.getTeamCollection().Count;
            }

            if (teamCount + 1 > Global.AppController.getRegistrar().getTeamLimit())
            {
                DialogResult dr = DialogResult.None;
                if (!Global.AppController.getRegistrar().checkEnabled(false))
                {
                    dr = MessageBox.Show(this, "Unable to create more teams using this edition of the software. Would you like to register?",
                        "Limit Reached!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        RegisterNow rf = new RegisterNow();
                        rf.ShowDialog();
                        return;
                    }
                }
                else
                {
                    dr = MessageBox.Show(this, "Unable to create more teams using this edition of the software. Would you like to upgrade?",
                        "Limit Reached!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        Upgrade upg = new Upgrade();
                        upg.ShowDialog();
                    }
                }
                return;
            }

            bool proceed = true;
            // Confirming disables Back for the rest of this form's life. Declining leaves the
            // division and its games unchanged.
            if (isTimeSlotMoveable())
            {
                string msg = "This action will cause all this divisions games to be unscheduled.";
                msg += "\nMatch-ups for this division must be re-generated.";
                msg += "\nAny prior game results will be lost.";
                msg += "\n\nAre you sure you want to proceed?";
                if (MessageBox.Show(msg, "Informative Alert", MessageBoxButtons.YesNo) == DialogResult.No)
                    proceed = false;
                else
                    btnBack.Enabled = false;
            }

            if (proceed)
            {
                // Scheduled games are released before the collection changes. The game settings
                // are then flagged dirty, in line with the warning that match-ups must be
                // re-generated.
                removeTimeSlotScheduling();
                division.getTeamCollection().addNewTeams(1);
                division.getGameSettings().setDirty(true);
                populateTeamGrid();
                updateDivisionTeamCntList();
            }
        }

        /// <summary>
        /// Removes the team in the grid's current row. CurrentRowIndex is -1 when the grid has no
        /// current row, and that case does nothing.
        /// </summary>
        private void removeTeamButton_Click(object sender, EventArgs e)
        {
            Team team = null;
            int currentRow = teamGrid.CurrentRowIndex;

            if (currentRow >= 0)
            {
                // The cursor moves up one row before removal only for rows above 1; rows 0 and 1
                // are left where they are. Example: removing row 3 moves the cursor to row 2.
                if (currentRow > 1)
                    teamGrid.CurrentRowIndex = currentRow - 1;

                // The team is looked up, and later removed, by the row index captured before the
                // cursor moved.
                team = division.getTeamCollection().index(currentRow);
                if (team != null)
                {
                    bool proceed = true;
                    if (isTimeSlotMoveable())
                    {
                        string msg = "This action will cause all this divisions games to be unscheduled.";
                        msg += "\nMatch-ups for this division must be re-generated.";
                        msg += "\nAny prior game results will be lost.";
                        msg += "\n\nAre you sure you want to proceed?";
                        if (MessageBox.Show(msg, "Informative Alert", MessageBoxButtons.YesNo) == DialogResult.No)
                            proceed = false;
                        else
                            btnBack.Enabled = false;
                    }

                    if (proceed)
                    {
                        removeTimeSlotScheduling();
                        division.getTeamCollection().RemoveAt(currentRow);
                        division.getGameSettings().setDirty(true);
                        populateTeamGrid();
                        updateDivisionTeamCntList();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any game in the selected division has Moveable set to false. It
        /// returns false for a division with no games. The add and remove handlers use the result
        /// to decide whether to warn.
        /// </summary>
        private bool isTimeSlotMoveable()
        {
            foreach (Game game in division.getGames())
            {
                if (!game.Moveable)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For each scheduled game in the division, frees its time slot, resets its state to
        /// UNPLAYED and marks it Moveable. Unscheduled games are left as they are.
        /// </summary>
        private void removeTimeSlotScheduling()
        {
            foreach (Game game in division.getGames())
            {
                if (game.isScheduled())
                {
                    game.releaseTimeSlot();
                    game.setGameState(leagueScheduler.classes.league.matchups.GAME_STATE.UNPLAYED);
                    game.Moveable = true;
                }
            }
        }

        /// <summary>
        /// The dialog is owned by the application's main window. The grid is rebuilt after the
        /// dialog closes so the read-only home-field column shows any new assignments.
        /// </summary>
        private void HomeFieldButton_Click(object sender, EventArgs e)
        {
            HomeFields hf = new HomeFields();
            hf.setDivision(division);
            hf.ShowDialog(Global.AppController.getMom());
            populateTeamGrid();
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
            Global.AppController.setIsExiting(true);
            formResult.doCancel();
            Close();
        }

        private void AddressButton_Click(object sender, EventArgs e)
        {
            AddressBook2 ab = new AddressBook2();
            ab.ShowDialog();
        }

        private void teamNumericUpDownChanged(object sender, EventArgs e)
        {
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
                System.Windows.Forms.MessageBox.Show("Unable to launch default browser.");
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox1 ab1 = new AboutBox1();
            ab1.ShowDialog(this);
        }
    }
}
