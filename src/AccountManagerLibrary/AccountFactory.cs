/*
 * Finds or creates the accounts XML file, then opens the account selection dialog, either to pick
 * one account or to manage accounts. getAccount and showAccountManager share the same loop: while
 * the controller reports no found accounts value, the user is asked to use the default file or
 * browse for another. Each accepted path first goes through prepareAccountsFile, which creates a
 * minimal empty accounts document when the file is missing. Only a cancelled or failed browse ends
 * the loop early, and then no selection dialog is shown.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace AccountManagerLibrary
{
    public static class AccountFactory
    {

        private static string sDefaultAccountsFileName = "accounts.xml";
        /// <summary>
        /// Built once when the class is first used, from the working directory at that moment, so a
        /// later change of working directory does not move this default.
        /// </summary>
        private static string sDefaultAccountsFilePath = Path.Combine(Directory.GetCurrentDirectory(), sDefaultAccountsFileName);

        /// <summary>
        /// Returns the account chosen in the selection dialog, or null when the user cancels the
        /// file browse.
        /// </summary>
        public static Account getAccount()
        {
            AccountController accountController = new AccountController();
            bool bExit = false;

            // The controller is asked again after each path is set, so the loop ends only once it
            // reports a found value or bExit is set.
            while (!bExit && !accountController.accountsRegistryValueFound())
            {
                if (MessageBox.Show("The accounts file has not been selected or cannot be found. Unless multiple programs need to share accounts, the default setting is recommended.  Would you like to try the default location?", "File not found. Use default?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {                        
                    // If the default file cannot be created, no path is set and the same question
                    // is asked again.
                    if (prepareAccountsFile(sDefaultAccountsFilePath))
                    {
                        accountController.setNewAccountsFilePath(sDefaultAccountsFilePath);
                    }
                
                }
                else
                {
                    string fileName = getValidAccountsFilePath();
                    if (fileName != null)
                    {
                        accountController.setNewAccountsFilePath(fileName);                        
                    }
                    else
                    {
                        bExit = true;                        
                    }
                   
                }
            }

            if (bExit)
            {
                return null;
            }

            // Passes false where showAccountManager passes true, and this is the only method that
            // reads the chosen account back.
            SelectAccount selAcc = new SelectAccount(accountController, false);
            selAcc.ShowDialog();
            return selAcc.getAccount();
        }

        /// <summary>
        /// Runs the same file-selection loop as getAccount, then opens the dialog with true and
        /// returns nothing from it.
        /// </summary>
        public static void showAccountManager()
        {
            AccountController accountController = new AccountController();
            bool bExit = false;

            while (!bExit && !accountController.accountsRegistryValueFound())
            {
                if (MessageBox.Show("The accounts file has not been selected or cannot be found. Unless multiple programs need to share accounts, the default setting is recommended.  Would you like to try the default location?", "File not found. Use default?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    if (prepareAccountsFile(sDefaultAccountsFilePath))
                    {
                        accountController.setNewAccountsFilePath(sDefaultAccountsFilePath);
                    }

                }
                else
                {
                    String fileName = getValidAccountsFilePath();
                    if (fileName != null)
                    {
                        accountController.setNewAccountsFilePath(fileName);
                    }
                    else
                    {
                        bExit = true;
                    }
                }
            }

            if (bExit)
            {
                return;
            }

            SelectAccount selAcc = new SelectAccount(accountController, true);
            selAcc.ShowDialog();

        }

        /// <summary>
        /// Returns the chosen path once the file exists or has just been created, or null when the
        /// dialog is cancelled or the file cannot be prepared. Existence checks and the overwrite
        /// prompt are off so that a new file name can be typed.
        /// </summary>
        public static string getValidAccountsFilePath()
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            saveDialog.FilterIndex = 1;
            saveDialog.CheckFileExists = false;
            saveDialog.CheckPathExists = false;
            saveDialog.InitialDirectory = Path.GetDirectoryName(sDefaultAccountsFilePath);
            saveDialog.FileName = sDefaultAccountsFileName;
            saveDialog.OverwritePrompt = false;

            if (saveDialog.ShowDialog() == DialogResult.Cancel)
            {
                return null;
            }

            String fileName = saveDialog.FileName;

            if (prepareAccountsFile(fileName) == true)
            {  
                return fileName;
            }

            return null;
        }

        /// <summary>
        /// Returns true when the file already exists or a new file was written with an XML
        /// declaration and an empty ACCOUNTS root. Any exception, such as a bad path or denied
        /// access, leaves success false. An existing file is accepted without its content being
        /// read.
        /// </summary>
        private static bool prepareAccountsFile(string pAccountsFile)
        {
            bool success = false;
            TextWriter txtWriter = null;

            try
            {
                if (!System.IO.File.Exists(pAccountsFile))
                {
                    txtWriter = new StreamWriter(pAccountsFile);
                    txtWriter.Write("<?xml version=\"1.0\" ?>\n<ACCOUNTS></ACCOUNTS>");                    
                    success = true;
                }
                else
                {
                    success = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closing here releases the file handle whether the write succeeded or threw.
                if (txtWriter != null)
                {
                    txtWriter.Close();
                }
            }
            return success;
        }
    }
}
