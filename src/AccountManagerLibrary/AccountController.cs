/*
 * Keeps the accounts file: its path is remembered in a registry value under the current user, and
 * the file holds one XML document with an ACCOUNTS root and one ACCOUNT element per account, a child
 * element per account field (Service and ConflictAction as their ints). Adding, replacing and
 * removing an account writes the whole document back at once.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Microsoft.Win32;

namespace AccountManagerLibrary
{
    public class AccountController
    {
        /// <summary>
        /// Key under HKEY_CURRENT_USER and the value in it that hold the accounts file path.
        /// </summary>
        public static string sRegistryKey = "SOFTWARE\\SolleTra\\AccountManager";
        public static string sRegistryValue = "AccountsFile";

        private string ivAccountsFilePath;
        private ArrayList ivAccounts;
        /// <summary>
        /// True once the file at ivAccountsFilePath has been read as an accounts document.
        /// </summary>
        private bool ivLoaded;

        public AccountController()
        {
            this.ivAccounts = new ArrayList();
            this.ivLoaded = false;
            this.ivAccountsFilePath = null;

            RegistryKey key = Registry.CurrentUser.OpenSubKey(sRegistryKey);
            if (key != null)
            {
                this.ivAccountsFilePath = key.GetValue(sRegistryValue) as string;
                key.Close();
            }

            if (this.ivAccountsFilePath != null && File.Exists(this.ivAccountsFilePath))
            {
                this.loadAccounts();
            }
        }

        /// <summary>
        /// True when a path is stored, the file exists and it was read as an accounts document.
        /// </summary>
        public bool accountsRegistryValueFound()
        {
            return this.ivLoaded && File.Exists(this.ivAccountsFilePath);
        }

        /// <summary>
        /// Remembers the path in the registry and reads the accounts from that file.
        /// </summary>
        public void setNewAccountsFilePath(string pAccountsFilePath)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(sRegistryKey);
            key.SetValue(sRegistryValue, pAccountsFilePath);
            key.Close();

            this.ivAccountsFilePath = pAccountsFilePath;
            this.loadAccounts();
        }

        public ArrayList getAccounts()
        {
            return this.ivAccounts;
        }

        public void addAccount(Account pAccount)
        {
            this.ivAccounts.Add(pAccount);
            this.saveAccounts();
        }

        /// <summary>
        /// Puts pNewAccount in the place of pOldAccount (the same object as held in the list).
        /// </summary>
        public void replaceAccount(Account pOldAccount, Account pNewAccount)
        {
            int index = this.ivAccounts.IndexOf(pOldAccount);
            if (index >= 0)
            {
                this.ivAccounts[index] = pNewAccount;
                this.saveAccounts();
            }
        }

        public void removeAccount(Account pAccount)
        {
            this.ivAccounts.Remove(pAccount);
            this.saveAccounts();
        }

        private void loadAccounts()
        {
            this.ivAccounts = new ArrayList();
            this.ivLoaded = false;

            try
            {
                XmlDocument doc = new XmlDocument();
                // Keeps spaces at the ends of user names and passwords as they were typed.
                doc.PreserveWhitespace = true;
                doc.Load(this.ivAccountsFilePath);

                foreach (XmlNode node in doc.DocumentElement.SelectNodes("ACCOUNT"))
                {
                    Account account = new Account();
                    account.Username = node["USERNAME"].InnerText;
                    account.Password = node["PASSWORD"].InnerText;
                    account.SiteURL = node["SITEURL"].InnerText;
                    account.getService().setServiceType(Int32.Parse(node["SERVICE"].InnerText));
                    account.getConflictAction().setActionType(Int32.Parse(node["CONFLICTACTION"].InnerText));
                    account.HTTPSUsername = node["HTTPSUSERNAME"].InnerText;
                    account.HTTPSPassword = node["HTTPSPASSWORD"].InnerText;
                    account.UseHTTPS = Boolean.Parse(node["USEHTTPS"].InnerText);
                    this.ivAccounts.Add(account);
                }
                this.ivLoaded = (doc.DocumentElement.Name == "ACCOUNTS");
            }
            catch (Exception)
            {
                // A missing or unreadable file leaves no accounts and the value counted as not found.
                this.ivAccounts = new ArrayList();
            }
        }

        private void saveAccounts()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            XmlElement root = doc.CreateElement("ACCOUNTS");
            doc.AppendChild(root);

            foreach (Account account in this.ivAccounts)
            {
                XmlElement element = doc.CreateElement("ACCOUNT");
                addField(element, "USERNAME", account.Username);
                addField(element, "PASSWORD", account.Password);
                addField(element, "SITEURL", account.SiteURL);
                addField(element, "SERVICE", account.getService().ToInt().ToString());
                addField(element, "CONFLICTACTION", account.getConflictAction().ToInt().ToString());
                addField(element, "HTTPSUSERNAME", account.HTTPSUsername);
                addField(element, "HTTPSPASSWORD", account.HTTPSPassword);
                addField(element, "USEHTTPS", account.UseHTTPS.ToString());
                root.AppendChild(element);
            }

            doc.Save(this.ivAccountsFilePath);
        }

        private static void addField(XmlElement pElement, string pName, string pValue)
        {
            XmlElement field = pElement.OwnerDocument.CreateElement(pName);
            if (pValue.Length > 0)
            {
                field.InnerText = pValue;
            }
            pElement.AppendChild(field);
        }
    }
}
