/*
 * Small helpers for checking that a file exists and for reading and writing string values in the
 * registry. Both registry methods map a RegistryHive to its base key, report failures in a message
 * box rather than throwing, and return a result the caller can test.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace leagueScheduler.classes.utility
{
    public class SystemUtils
    {
        /// <summary>
        /// Returns true when the file exists; pShowMessages only controls whether a missing file is
        /// reported to the user.
        /// </summary>
        public static bool doesFileExist(String pFile, bool pShowMessages)
        {
            bool isOkay = true;
            if (!File.Exists(pFile))
            {
                if (pShowMessages)
                {
                    System.Windows.Forms.MessageBox.Show("The file " + pFile + " does not exist.");
                }
                isOkay = false;
            }
            return isOkay;
        }

        /// <summary>
        /// Writes the given value name and value variables to the desired registry location
        /// </summary>
        public static bool writeRegValue(RegistryHive pRegBase, string pPath, string pName, string pValue)
        {
            RegistryKey sk = null;
            RegistryKey bk = getRegBaseFromHive(pRegBase);
            bool isOkay = true;
            try
            {
                // The subkey is opened writable, and created if missing, so writing to a new path
                // works in one call.
                sk = bk.OpenSubKey(pPath, true);
                if (sk == null) { sk = bk.CreateSubKey(pPath); }
                // write values...
                sk.SetValue(pName, pValue);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Problem writing to registry. Please contact tect support. \n" + e.ToString());
                // Any exception, such as missing permission, is shown to the user and turns into a
                // false return.
                isOkay = false;
            }
            finally
            {
                if (sk != null) { sk.Close(); }
            }
            return isOkay;
        }

        /// <summary>
        /// Reads the value from the specified registry value
        /// </summary>
        public static string readRegValue(RegistryHive pRegBase, string pPath, string pName)
        {
            RegistryKey sk = null;
            RegistryKey bk = getRegBaseFromHive(pRegBase);
            // Returns "" when the key is missing or reading fails. When the key exists but the
            // value name does not, GetValue returns null, and so does this method.
            String outStr = "";
            try
            {
                sk = bk.OpenSubKey(pPath, false);
                if (sk != null)
                {
                    // A value stored as a non-string type makes this cast throw; the catch reports
                    // it and "" is returned.
                    outStr = (string)sk.GetValue(pName);
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Problem reading from registry. Please contact tect support. \n" + e.ToString());
            }
            finally
            {
                if (sk != null) { sk.Close(); }
            }
            return outStr;
        }

        /// <summary>
        /// Maps each RegistryHive member to the matching static Registry base key; anything outside
        /// the listed cases yields null.
        /// </summary>
        private static RegistryKey getRegBaseFromHive(RegistryHive pRegBase)
        {
            RegistryKey k = null;
            switch (pRegBase)
            {
                case RegistryHive.ClassesRoot:
                    k = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentConfig:
                    k = Registry.CurrentConfig;
                    break;
                case RegistryHive.CurrentUser:
                    k = Registry.CurrentUser;
                    break;
                case RegistryHive.DynData:
                    k = Registry.DynData;
                    break;
                case RegistryHive.LocalMachine:
                    k = Registry.LocalMachine;
                    break;
                case RegistryHive.PerformanceData:
                    k = Registry.PerformanceData;
                    break;
                case RegistryHive.Users:
                    k = Registry.Users;
                    break;
            }
            return k;
        }

    }
}
