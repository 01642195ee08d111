/*
 * Tests of the accounts file kept by AccountController: accounts added, changed and removed are
 * read back by a new controller, which finds the file through the remembered registry value. The
 * registry value is put back as it was after each test.
 */
using System;
using System.IO;
using AccountManagerLibrary;
using Microsoft.Win32;
using Xunit;

namespace tests.Online
{
    /// <summary>
    /// The constructor saves the current registry value and creates an empty accounts file; Dispose
    /// puts the value back and deletes the file, so each test starts with no accounts.
    /// </summary>
    public class AccountControllerTests : IDisposable
    {
        /// <summary>
        /// Null when the key or the value did not exist before the test.
        /// </summary>
        private readonly object ivSavedValue;
        private readonly string ivFile;

        public AccountControllerTests()
        {
            // OpenSubKey returns null when the key does not exist.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AccountController.sRegistryKey))
            {
                ivSavedValue = key == null ? null : key.GetValue(AccountController.sRegistryValue);
            }
            ivFile = Path.Combine(Path.GetTempPath(), "online-accounts-" + Guid.NewGuid().ToString("N") + ".xml");
            // The text AccountFactory.prepareAccountsFile writes into a new accounts file.
            File.WriteAllText(ivFile, "<?xml version=\"1.0\" ?>\n<ACCOUNTS></ACCOUNTS>");
        }

        public void Dispose()
        {
            // CreateSubKey opens the key, creating it if needed, so restoring works even when a
            // test never wrote it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AccountController.sRegistryKey))
            {
                // If there was no value before, the one the test wrote is removed; false means no
                // exception is thrown when it is already gone.
                if (ivSavedValue == null)
                    key.DeleteValue(AccountController.sRegistryValue, false);
                else
                    key.SetValue(AccountController.sRegistryValue, ivSavedValue);
            }
            File.Delete(ivFile);
        }

        /// <summary>
        /// The password has leading and trailing spaces and the HTTPS password has XML special
        /// characters, so a reload checks that both come back unchanged; without HTTPS both HTTPS
        /// fields are empty strings.
        /// </summary>
        private static Account makeAccount(string pUser, Service.ServiceType pType, ConflictAction.ActionType pAction, bool pHttps)
        {
            Account account = new Account();
            account.Username = pUser;
            account.Password = " pass word ";
            // SiteURL includes the user name, so each account has a different URL.
            account.SiteURL = "127.0.0.1:8765/" + pUser;
            account.setService(new Service(pType));
            account.setConflictAction(new ConflictAction(pAction));
            account.UseHTTPS = pHttps;
            account.HTTPSUsername = pHttps ? "web" + pUser : "";
            account.HTTPSPassword = pHttps ? "secret<&>" : "";
            return account;
        }

        /// <summary>
        /// Every stored field is compared; Service and ConflictAction are compared with Equals
        /// because the reloaded account holds new objects.
        /// </summary>
        private static void assertSame(Account pExpected, Account pActual)
        {
            Assert.Equal(pExpected.Username, pActual.Username);
            Assert.Equal(pExpected.Password, pActual.Password);
            Assert.Equal(pExpected.SiteURL, pActual.SiteURL);
            Assert.True(pExpected.getService().Equals(pActual.getService()));
            Assert.True(pExpected.getConflictAction().Equals(pActual.getConflictAction()));
            Assert.Equal(pExpected.UseHTTPS, pActual.UseHTTPS);
            Assert.Equal(pExpected.HTTPSUsername, pActual.HTTPSUsername);
            Assert.Equal(pExpected.HTTPSPassword, pActual.HTTPSPassword);
        }

        [Fact]
        public void AddChangeAndRemoveSurviveAReload()
        {
            AccountController controller = new AccountController();
            // Pointing the controller at the prepared file also stores its path in the registry
            // value, which later controllers read.
            controller.setNewAccountsFilePath(ivFile);
            Assert.Empty(controller.getAccounts());

            Account first = makeAccount("first", Service.ServiceType.ThirdPartyWebsite, ConflictAction.ActionType.ServiceWins, true);
            Account second = makeAccount("second", Service.ServiceType.SportsSignupRegistration, ConflictAction.ActionType.IgnoreConflict, false);
            controller.addAccount(first);
            controller.addAccount(second);

            // A new controller reads the file it finds through the registry value; accounts come
            // back in the order they were added.
            AccountController reloaded = new AccountController();
            Assert.Equal(2, reloaded.getAccounts().Count);
            assertSame(first, (Account)reloaded.getAccounts()[0]);
            assertSame(second, (Account)reloaded.getAccounts()[1]);

            Account changed = makeAccount("changed", Service.ServiceType.ZalnoroWebsite, ConflictAction.ActionType.SchedulerWins, false);
            // replaceAccount puts the new account in the old one's place, at index 0.
            reloaded.replaceAccount((Account)reloaded.getAccounts()[0], changed);

            reloaded = new AccountController();
            Assert.Equal(2, reloaded.getAccounts().Count);
            assertSame(changed, (Account)reloaded.getAccounts()[0]);
            assertSame(second, (Account)reloaded.getAccounts()[1]);

            // Removing the second account leaves just the changed one after the next reload.
            reloaded.removeAccount((Account)reloaded.getAccounts()[1]);

            reloaded = new AccountController();
            Assert.Single(reloaded.getAccounts());
            assertSame(changed, (Account)reloaded.getAccounts()[0]);
        }

        [Fact]
        public void PathIsRememberedBetweenControllersWhileTheFileExists()
        {
            AccountController first = new AccountController();
            first.setNewAccountsFilePath(ivFile);
            Account account = makeAccount("remembered", Service.ServiceType.ThirdPartyWebsite, ConflictAction.ActionType.ServiceWins, false);
            first.addAccount(account);

            AccountController second = new AccountController();
            // The value written by the first controller is found because the file it names still
            // exists.
            Assert.True(second.accountsRegistryValueFound());
            assertSame(account, (Account)Assert.Single(second.getAccounts()));

            // A remembered file that is gone sends AccountFactory back to asking for one.
            File.Delete(ivFile);
            // Once the file is deleted the stored path no longer counts as found, even though the
            // registry value is still there.
            Assert.False(new AccountController().accountsRegistryValueFound());
        }
    }
}
