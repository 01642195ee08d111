/*
 * Lists the accounts of the accounts file and lets the user add, change and remove them; the
 * account fields are edited in the group below the list, which is enabled only while an account is
 * being added or changed. Opened to manage, it only closes; opened to pick, Select keeps the chosen
 * website account for getAccount, which stays null when the dialog is cancelled.
 */
using System;
using System.Windows.Forms;

namespace AccountManagerLibrary
{
    public partial class SelectAccount : Form
    {
        /// <summary>
        /// The store the list is read from and written back to; after each add, replace or remove,
        /// refreshAccounts reads it again.
        /// </summary>
        private AccountController ivAccountController;
        private bool ivManage;
        private Account ivSelectedAccount;
        /// <summary>
        /// The account being changed, or null while a new one is being added.
        /// </summary>
        private Account ivEditAccount;

        public SelectAccount(AccountController pAccountController, bool pManage)
        {
            InitializeComponent();

            this.ivAccountController = pAccountController;
            this.ivManage = pManage;
            this.ivSelectedAccount = null;

            // Website types go in before registration types, so both groups share one combo box;
            // cboService_Format tells them apart in the text shown.
            foreach (Service service in Service.getAllWebsiteTypes())
            {
                cboService.Items.Add(service);
            }
            foreach (Service service in Service.getAllOnlineRegistrationTypes())
            {
                cboService.Items.Add(service);
            }
            foreach (ConflictAction action in ConflictAction.getAllConflictActionTypes())
            {
                cboConflictAction.Items.Add(action);
            }

            // In manage mode Select is hidden, so the dialog can end only through btnCancel_Click,
            // which leaves the selected account null.
            if (pManage)
            {
                this.Text = "Account Manager";
                btnSelect.Visible = false;
                btnCancel.Text = "Close";
            }

            // The list is filled and the edit group disabled before the form is shown;
            // setEditing(false) also enables the list buttons.
            refreshAccounts();
            setEditing(false);
        }

        /// <summary>
        /// The account chosen with Select, or null when none was chosen.
        /// </summary>
        public Account getAccount()
        {
            return this.ivSelectedAccount;
        }

        private void refreshAccounts()
        {
            // Clearing first makes a refresh show just the controller's current accounts, with no
            // duplicates; it also drops the selection, so Change and Remove need a new pick.
            lvAccounts.Items.Clear();
            foreach (Account account in ivAccountController.getAccounts())
            {
                // The Account itself rides in Tag, so a selected row maps back to the object the
                // controller holds, which replaceAccount and removeAccount are then handed.
                ListViewItem item = new ListViewItem(new string[] { getServiceText(account.getService()), account.SiteURL, account.Username });
                item.Tag = account;
                lvAccounts.Items.Add(item);
            }
        }

        /// <summary>
        /// Service.ToString gives "Third Party" for both third-party types, so the group is added.
        /// </summary>
        private static string getServiceText(Service pService)
        {
            // For example, a website service whose ToString is "Third Party" shows as "Third Party
            // (Website)", and a registration one as "Third Party (Registration)".
            return pService.ToString() + (pService.isWebsiteType() ? " (Website)" : " (Registration)");
        }

        private Account getSelectedListAccount()
        {
            // With nothing selected null is returned, and every caller checks for it before using
            // the account.
            if (lvAccounts.SelectedItems.Count == 0)
            {
                return null;
            }
            // If several rows are selected, only the first is used.
            return (Account)lvAccounts.SelectedItems[0].Tag;
        }

        private void setEditing(bool pEditing)
        {
            // The edit group and the list controls are always in opposite states; a locked list
            // means SelectedIndexChanged can't overwrite the fields while they are being edited.
            grpAccount.Enabled = pEditing;
            lvAccounts.Enabled = !pEditing;
            btnAdd.Enabled = !pEditing;
            btnChange.Enabled = !pEditing;
            btnRemove.Enabled = !pEditing;
            btnSelect.Enabled = !pEditing;
        }

        private void showAccount(Account pAccount)
        {
            txtSiteURL.Text = pAccount.SiteURL;
            txtUsername.Text = pAccount.Username;
            txtPassword.Text = pAccount.Password;
            chkUseHTTPS.Checked = pAccount.UseHTTPS;
            txtHTTPSUsername.Text = pAccount.HTTPSUsername;
            txtHTTPSPassword.Text = pAccount.HTTPSPassword;

            // Service and ConflictAction compare by value through their Equals overloads.
            foreach (Service service in cboService.Items)
            {
                // The account holds a Service and a ConflictAction built with new in
                // btnSave_Click, not the combo items themselves, so matching needs Equals; with no
                // match the previous selection stays.
                if (service.Equals(pAccount.getService()))
                {
                    cboService.SelectedItem = service;
                }
            }
            foreach (ConflictAction action in cboConflictAction.Items)
            {
                if (action.Equals(pAccount.getConflictAction()))
                {
                    cboConflictAction.SelectedItem = action;
                }
            }
            // Setting Checked to the value it already has raises no change event, so the handler
            // is called here to set the HTTPS fields' enabled state for this account.
            chkUseHTTPS_CheckedChanged(null, null);
        }

        private void cboService_Format(object sender, ListControlConvertEventArgs e)
        {
            // Only the shown text changes; the item is still the Service object, so btnSave_Click
            // can cast SelectedItem back to Service.
            e.Value = getServiceText((Service)e.ListItem);
        }

        private void lvAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            Account account = getSelectedListAccount();
            // Deselecting raises this event too, with no selected item; the fields then keep
            // showing the last account.
            if (account != null)
            {
                showAccount(account);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Null marks an add, so btnSave_Click calls addAccount instead of replaceAccount.
            ivEditAccount = null;
            // A fresh Account fills the fields with its defaults, replacing what the last
            // selection left there.
            showAccount(new Account());
            setEditing(true);
            txtSiteURL.Focus();
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            Account account = getSelectedListAccount();
            if (account == null)
            {
                MessageBox.Show("Please select an account to change.", "Change Information");
                return;
            }
            // The listed object itself is kept so that replaceAccount is handed the entry being
            // replaced.
            ivEditAccount = account;
            showAccount(account);
            setEditing(true);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Account account = getSelectedListAccount();
            if (account == null)
            {
                MessageBox.Show("Please select an account to remove.", "Remove");
                return;
            }
            // Only a Yes answer removes the account, and the list is then rebuilt.
            if (MessageBox.Show("Remove the account " + account.Username + " at " + account.SiteURL + "?", "Remove", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                ivAccountController.removeAccount(account);
                refreshAccounts();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A new Account is built even when changing, so the listed one is untouched until
            // replaceAccount runs; cancelling an edit therefore changes nothing.
            Account account = new Account();
            // Only the site URL is trimmed; the username and passwords are stored as typed.
            account.SiteURL = txtSiteURL.Text.Trim();
            account.Username = txtUsername.Text;
            account.Password = txtPassword.Text;
            account.setService(new Service((Service)cboService.SelectedItem));
            account.setConflictAction(new ConflictAction((ConflictAction)cboConflictAction.SelectedItem));
            account.UseHTTPS = chkUseHTTPS.Checked;
            account.HTTPSUsername = txtHTTPSUsername.Text;
            account.HTTPSPassword = txtHTTPSPassword.Text;

            // ivEditAccount, set by btnAdd_Click or btnChange_Click, chooses between adding and
            // replacing.
            if (ivEditAccount == null)
            {
                ivAccountController.addAccount(account);
            }
            else
            {
                ivAccountController.replaceAccount(ivEditAccount, account);
            }
            // The list is rebuilt before edit mode ends, so the re-enabled list already shows the
            // saved account.
            refreshAccounts();
            setEditing(false);
        }

        private void btnCancelEdit_Click(object sender, EventArgs e)
        {
            // Nothing is written; the fields keep the unsaved text until a selection, Add or
            // Change fills them again.
            setEditing(false);
        }

        private void chkUseHTTPS_CheckedChanged(object sender, EventArgs e)
        {
            txtHTTPSUsername.Enabled = chkUseHTTPS.Checked;
            txtHTTPSPassword.Enabled = chkUseHTTPS.Checked;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            Account account = getSelectedListAccount();
            if (account == null)
            {
                MessageBox.Show("Please select an account.", "Select");
                return;
            }
            // Syncing games needs a website service.
            if (!account.getService().isWebsiteType())
            {
                MessageBox.Show("Please select a website account.", "Select");
                return;
            }
            // Stored before Close so getAccount returns it once the dialog has closed;
            // DialogResult OK lets the caller tell Select from Cancel.
            ivSelectedAccount = account;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing here keeps getAccount null after a cancel, including the Close button of
            // manage mode.
            ivSelectedAccount = null;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
