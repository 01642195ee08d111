/*
 * Runs a small licence dialog: on load it shows the current key from the registrar, the purchase
 * button opens a web page in the default browser, and the submit button routes the entered code by
 * its trimmed length. Nine characters go to supportCode, while fifteen or seventeen go to
 * performRegistration, guarded by whether the current key or the entered code begins with 'L'.
 * After an accepted code, an application still in INITIALISE mode is moved to NO_SCHEDULE before
 * the dialog closes.
 */
using System;

using System.Windows.Forms;
using System.Diagnostics;

using System.Security.Principal;
using System.Security.AccessControl;

using leagueScheduler.classes;
using static leagueScheduler.classes.Global;

namespace leagueScheduler.forms.mdi
{
    public partial class Upgrade : Form
    {
        public Upgrade()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Blank or whitespace-only input is ignored silently, with no message shown.
            if (txtSupport.Text.Trim() == "")
                return;

            // The trimmed length picks the path: a nine-character entry is treated as a support
            // code and never reaches performRegistration, and any length other than 9, 15 or 17
            // gets the invalid entry message.
            if (txtSupport.Text.Trim().Length == 9) {
                if (AppController.getRegistrar().supportCode(txtSupport.Text.Trim())) {
                    MessageBox.Show("Congratulations! You have successfully upgraded your software.");
                    if (Global.ivApplicationMode == classes.APPLICATION_MODE.INITIALISE)
                        AppController.switchToMode(classes.APPLICATION_MODE.NO_SCHEDULE);

                    this.Close();
                }
                else {
                    MessageBox.Show("Invalid license upgrade code.");
                }
            }
            else if (txtSupport.Text.Trim().Length == 15 || txtSupport.Text.Trim().Length == 17) {
                string key = AppController.getRegistrar().getKey();

                // When the current key starts with 'L', any 15 or 17 character code is passed to
                // performRegistration, and the dialog closes afterwards.
                if (key[0] == 'L') {
                    if (AppController.getRegistrar().performRegistration(txtSupport.Text.Trim())) {
                        MessageBox.Show(this, "Congratulations! You have successfully upgraded your software.", "Success",
                            MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }

                    if (Global.ivApplicationMode == classes.APPLICATION_MODE.INITIALISE)
                        AppController.switchToMode(classes.APPLICATION_MODE.NO_SCHEDULE);

                    this.Close();
                }
                else if (txtSupport.Text[0] == 'L') { // a new release key entered by an existing user, we need to respect that.
                    // This branch is reached only when the current key does not start with 'L' but
                    // the entered code does, and the dialog stays open.
                    MessageBox.Show(this, "Unable to upgrade because of conflicting licences. Please call support for details.", "Licence Conflict",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else {
                    if (AppController.getRegistrar().performRegistration(txtSupport.Text.Trim())) {
                        MessageBox.Show(this, "Congratulations! Your application is now updated. Thank you for using SolleTra's League Scheduler.", "Success",
                            MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                    }

                    if (Global.ivApplicationMode == classes.APPLICATION_MODE.INITIALISE)
                        AppController.switchToMode(classes.APPLICATION_MODE.NO_SCHEDULE);

                    this.Close();
                }
            }
            else {
                MessageBox.Show(this, "Invalid entry. Please try again", "Invalid Entry", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void FormSupport_Load(object sender, EventArgs e)
        {
            // The key is read once, each time the form loads.
            lblKey.Text = AppController.getRegistrar().getKey();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string url = "http://www.scheduler-store.example/purchase.htm";

            ProcessStartInfo sInfo = new ProcessStartInfo(url);

            try {

                // Starting a process from a URL hands it to the shell's default browser, and any
                // failure shows one generic message.
                Process.Start(sInfo);

            }
            catch (Exception) {
                MessageBox.Show("Unable to launch default browser.");
            }
        }
    }
}
