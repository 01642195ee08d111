/*
 * Designer part of SelectAccount: the account list with its buttons, the account information group
 * and the Select and Cancel buttons.
 */
namespace AccountManagerLibrary
{
    partial class SelectAccount
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.lblAccounts = new System.Windows.Forms.Label();
            this.lvAccounts = new System.Windows.Forms.ListView();
            this.colService = new System.Windows.Forms.ColumnHeader();
            this.colSiteURL = new System.Windows.Forms.ColumnHeader();
            this.colUsername = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnChange = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.grpAccount = new System.Windows.Forms.GroupBox();
            this.lblSiteURL = new System.Windows.Forms.Label();
            this.txtSiteURL = new System.Windows.Forms.TextBox();
            this.lblService = new System.Windows.Forms.Label();
            this.cboService = new System.Windows.Forms.ComboBox();
            this.chkUseHTTPS = new System.Windows.Forms.CheckBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblHTTPSUsername = new System.Windows.Forms.Label();
            this.txtHTTPSUsername = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblHTTPSPassword = new System.Windows.Forms.Label();
            this.txtHTTPSPassword = new System.Windows.Forms.TextBox();
            this.lblConflictAction = new System.Windows.Forms.Label();
            this.cboConflictAction = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancelEdit = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpAccount.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAccounts
            // 
            this.lblAccounts.AutoSize = true;
            this.lblAccounts.Location = new System.Drawing.Point(12, 9);
            this.lblAccounts.Name = "lblAccounts";
            this.lblAccounts.TabIndex = 0;
            this.lblAccounts.Text = "Accounts:";
            // 
            // lvAccounts
            // 
            this.lvAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colService, this.colSiteURL, this.colUsername });
            this.lvAccounts.FullRowSelect = true;
            this.lvAccounts.HideSelection = false;
            this.lvAccounts.Location = new System.Drawing.Point(12, 25);
            this.lvAccounts.MultiSelect = false;
            this.lvAccounts.Name = "lvAccounts";
            this.lvAccounts.Size = new System.Drawing.Size(460, 160);
            this.lvAccounts.TabIndex = 1;
            this.lvAccounts.UseCompatibleStateImageBehavior = false;
            this.lvAccounts.View = System.Windows.Forms.View.Details;
            this.lvAccounts.SelectedIndexChanged += new System.EventHandler(this.lvAccounts_SelectedIndexChanged);
            // 
            // colService
            // 
            this.colService.Text = "Service";
            this.colService.Width = 150;
            // 
            // colSiteURL
            // 
            this.colSiteURL.Text = "Site URL";
            this.colSiteURL.Width = 180;
            // 
            // colUsername
            // 
            this.colUsername.Text = "Username";
            this.colUsername.Width = 130;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(484, 25);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(120, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(484, 54);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(120, 23);
            this.btnChange.TabIndex = 3;
            this.btnChange.Text = "Change Information";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(484, 83);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(120, 23);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // grpAccount
            // 
            this.grpAccount.Location = new System.Drawing.Point(12, 195);
            this.grpAccount.Name = "grpAccount";
            this.grpAccount.Size = new System.Drawing.Size(592, 165);
            this.grpAccount.TabIndex = 5;
            this.grpAccount.TabStop = false;
            this.grpAccount.Text = "Account Information";
            // 
            // lblSiteURL
            // 
            this.lblSiteURL.AutoSize = true;
            this.lblSiteURL.Location = new System.Drawing.Point(10, 25);
            this.lblSiteURL.Name = "lblSiteURL";
            this.lblSiteURL.TabIndex = 6;
            this.lblSiteURL.Text = "Site URL:";
            // 
            // txtSiteURL
            // 
            this.txtSiteURL.Location = new System.Drawing.Point(120, 22);
            this.txtSiteURL.Name = "txtSiteURL";
            this.txtSiteURL.Size = new System.Drawing.Size(460, 20);
            this.txtSiteURL.TabIndex = 7;
            // 
            // lblService
            // 
            this.lblService.AutoSize = true;
            this.lblService.Location = new System.Drawing.Point(10, 52);
            this.lblService.Name = "lblService";
            this.lblService.TabIndex = 8;
            this.lblService.Text = "Service:";
            // 
            // cboService
            // 
            this.cboService.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboService.FormattingEnabled = true;
            this.cboService.Location = new System.Drawing.Point(120, 49);
            this.cboService.Name = "cboService";
            this.cboService.Size = new System.Drawing.Size(180, 21);
            this.cboService.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cboService_Format);
            this.cboService.TabIndex = 9;
            // 
            // chkUseHTTPS
            // 
            this.chkUseHTTPS.AutoSize = true;
            this.chkUseHTTPS.Location = new System.Drawing.Point(310, 51);
            this.chkUseHTTPS.Name = "chkUseHTTPS";
            this.chkUseHTTPS.TabIndex = 10;
            this.chkUseHTTPS.Text = "Use HTTPS";
            this.chkUseHTTPS.UseVisualStyleBackColor = true;
            this.chkUseHTTPS.CheckedChanged += new System.EventHandler(this.chkUseHTTPS_CheckedChanged);
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(10, 79);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.TabIndex = 11;
            this.lblUsername.Text = "Username:";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(120, 76);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(170, 20);
            this.txtUsername.TabIndex = 12;
            // 
            // lblHTTPSUsername
            // 
            this.lblHTTPSUsername.AutoSize = true;
            this.lblHTTPSUsername.Location = new System.Drawing.Point(310, 79);
            this.lblHTTPSUsername.Name = "lblHTTPSUsername";
            this.lblHTTPSUsername.TabIndex = 13;
            this.lblHTTPSUsername.Text = "HTTPS Username:";
            // 
            // txtHTTPSUsername
            // 
            this.txtHTTPSUsername.Location = new System.Drawing.Point(420, 76);
            this.txtHTTPSUsername.Name = "txtHTTPSUsername";
            this.txtHTTPSUsername.Size = new System.Drawing.Size(160, 20);
            this.txtHTTPSUsername.TabIndex = 14;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(10, 106);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 15;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(120, 103);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(170, 20);
            this.txtPassword.TabIndex = 16;
            this.txtPassword.PasswordChar = '*';
            // 
            // lblHTTPSPassword
            // 
            this.lblHTTPSPassword.AutoSize = true;
            this.lblHTTPSPassword.Location = new System.Drawing.Point(310, 106);
            this.lblHTTPSPassword.Name = "lblHTTPSPassword";
            this.lblHTTPSPassword.TabIndex = 17;
            this.lblHTTPSPassword.Text = "HTTPS Password:";
            // 
            // txtHTTPSPassword
            // 
            this.txtHTTPSPassword.Location = new System.Drawing.Point(420, 103);
            this.txtHTTPSPassword.Name = "txtHTTPSPassword";
            this.txtHTTPSPassword.Size = new System.Drawing.Size(160, 20);
            this.txtHTTPSPassword.TabIndex = 18;
            this.txtHTTPSPassword.PasswordChar = '*';
            // 
            // lblConflictAction
            // 
            this.lblConflictAction.AutoSize = true;
            this.lblConflictAction.Location = new System.Drawing.Point(10, 133);
            this.lblConflictAction.Name = "lblConflictAction";
            this.lblConflictAction.TabIndex = 19;
            this.lblConflictAction.Text = "Conflict Action:";
            // 
            // cboConflictAction
            // 
            this.cboConflictAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboConflictAction.FormattingEnabled = true;
            this.cboConflictAction.Location = new System.Drawing.Point(120, 130);
            this.cboConflictAction.Name = "cboConflictAction";
            this.cboConflictAction.Size = new System.Drawing.Size(170, 21);
            this.cboConflictAction.TabIndex = 20;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(424, 130);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 21;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancelEdit
            // 
            this.btnCancelEdit.Location = new System.Drawing.Point(505, 130);
            this.btnCancelEdit.Name = "btnCancelEdit";
            this.btnCancelEdit.Size = new System.Drawing.Size(75, 23);
            this.btnCancelEdit.TabIndex = 22;
            this.btnCancelEdit.Text = "Cancel";
            this.btnCancelEdit.UseVisualStyleBackColor = true;
            this.btnCancelEdit.Click += new System.EventHandler(this.btnCancelEdit_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(448, 372);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 23;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(529, 372);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.grpAccount.Controls.Add(this.lblSiteURL);
            this.grpAccount.Controls.Add(this.txtSiteURL);
            this.grpAccount.Controls.Add(this.lblService);
            this.grpAccount.Controls.Add(this.cboService);
            this.grpAccount.Controls.Add(this.chkUseHTTPS);
            this.grpAccount.Controls.Add(this.lblUsername);
            this.grpAccount.Controls.Add(this.txtUsername);
            this.grpAccount.Controls.Add(this.lblHTTPSUsername);
            this.grpAccount.Controls.Add(this.txtHTTPSUsername);
            this.grpAccount.Controls.Add(this.lblPassword);
            this.grpAccount.Controls.Add(this.txtPassword);
            this.grpAccount.Controls.Add(this.lblHTTPSPassword);
            this.grpAccount.Controls.Add(this.txtHTTPSPassword);
            this.grpAccount.Controls.Add(this.lblConflictAction);
            this.grpAccount.Controls.Add(this.cboConflictAction);
            this.grpAccount.Controls.Add(this.btnSave);
            this.grpAccount.Controls.Add(this.btnCancelEdit);
            // 
            // SelectAccount
            // 
            this.AcceptButton = this.btnSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(616, 407);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.grpAccount);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvAccounts);
            this.Controls.Add(this.lblAccounts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectAccount";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Account";
            this.grpAccount.ResumeLayout(false);
            this.grpAccount.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblAccounts;
        private System.Windows.Forms.ListView lvAccounts;
        private System.Windows.Forms.ColumnHeader colService;
        private System.Windows.Forms.ColumnHeader colSiteURL;
        private System.Windows.Forms.ColumnHeader colUsername;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.GroupBox grpAccount;
        private System.Windows.Forms.Label lblSiteURL;
        private System.Windows.Forms.TextBox txtSiteURL;
        private System.Windows.Forms.Label lblService;
        private System.Windows.Forms.ComboBox cboService;
        private System.Windows.Forms.CheckBox chkUseHTTPS;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label lblHTTPSUsername;
        private System.Windows.Forms.TextBox txtHTTPSUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblHTTPSPassword;
        private System.Windows.Forms.TextBox txtHTTPSPassword;
        private System.Windows.Forms.Label lblConflictAction;
        private System.Windows.Forms.ComboBox cboConflictAction;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancelEdit;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnCancel;
    }
}
