/*
 * Decides whether the scheduler runs as a registered, leased or trial copy, and at which edition
 * and team limit, by checking key strings kept in the current user's registry. Keys are
 * letter-and-digit strings: decode turns them into digits, and fixed positions then give a prefix
 * letter, a version digit, a checksum, an edition tier and, for lease and tamper keys, a date.
 * checkEnabled is the main gate: it runs the full-key and lease checks and may show the lockdown
 * or register dialogs. Lease checks rely on timestamps saved in two registry keys and on a tamper
 * flag that a dated tamper key can clear. New keys are confirmed by an HTTP POST to an activation
 * server before updateKey stores them.
 */
using Microsoft.Win32;
using System;
using System.Deployment.Application;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;

using leagueScheduler.classes;
using leagueScheduler.classes.utility;
using leagueScheduler.forms.mdi;
using leagueScheduler.forms.mdi.registration;

namespace leagueScheduler.classes.registration
{
    /// <summary>
    /// Holds no fields; every answer is read again from the registry on each call, so results
    /// follow whatever was last written there.
    /// </summary>
    public class Registrar
    {
        /// <summary>
        /// Returned by getEdition; the tier number inside a key chooses the value, with Light as
        /// the fallback when no valid key is installed.
        /// </summary>
        public enum Edition
        {
            Premium, Standard, Light
        }

        /// <summary>
        /// Team cap when there is no key and no upgrade. It is also the highest tier number that
        /// still counts as Lite, and getTrialDaysRemaining counts down from it.
        /// </summary>
        const int MAX_FREE_TEAMS = 30;
        /// <summary>
        /// Length of a lease in days, counted from the date inside the lease key. A lease date in
        /// the future gives more days left than this, and doTimeCheck treats that as tampering.
        /// </summary>
        const int TRIAL_DAYS = 180;

        /// <summary>
        /// Returns true only for a full key or a live lease. For an unregistered copy it first
        /// shows the lockdown dialog if the tamper flag is set, and then, if asked, offers
        /// registration. The return value is worked out again after the dialogs, so a key entered
        /// in RegisterNow takes effect at once.
        /// </summary>
        public bool checkEnabled(bool pPromptForKey)
        {
            RegisterNow f = new RegisterNow();
            if (!isFullyRegistered() && !isLeased())
            {
                if (isTampered())
                {
                    doLockdownMessage();
                }
                if (pPromptForKey)
                {
                    if (doRestrictedMessage())
                    {
                        f.ShowDialog(Global.AppController.getMom());
                    }
                }
            }
            return isFullyRegistered() || isLeased();
        }

        /// <summary>
        /// Writing a new install date makes getTrialDaysRemaining count from now again.
        /// </summary>
        public void resetTrial()
        {
            doFirstInstall();
        }

        /// <summary>
        /// Returns true when the lease clock looks tampered with, and in those cases sets the
        /// tamper flag. The checks are: a lease date in the future (more than TRIAL_DAYS left), the
        /// primary and mirrored last-used stamps differing by whole days, or DateDiff reporting a
        /// negative day count between now and the mirrored stamp. Only a clean result refreshes
        /// both stamps.
        /// </summary>
        private bool doTimeCheck(string pKey)
        {
            bool ret = isTampered();
            if (!ret)
            {
                long leaseDaysLeft = getLeaseDaysLeft(pKey);
                if (leaseDaysLeft > TRIAL_DAYS)
                {
                    ret = true;
                    doTamper();
                }
                else
                {
                    // Both stamps are parsed with the current culture's rules, the same format
                    // that doLastUsedTimeStamp writes with DateTime.ToString.
                    DateTime last1 = DateTime.Parse(getLastUsedTimeStamp());
                    DateTime last2 = DateTime.Parse(getLastUsedDoubleCheck());
                    if ((last1 - last2).Days != 0)
                    {
                        ret = true;
                        doTamper();
                    }
                    else
                    {
                        if (DateTimeUtils.DateDiff(DateTimeUtils.DateInterval.Day, DateTime.Now, last2) < 0)
                        {
                            ret = true;
                            doTamper();
                        }
                    }
                }
            }
            if (!ret)
            {
                doLastUsedTimeStamp();
            }
            return ret;
        }

        /// <summary>
        /// A valid tamper key clears the flag; resetTamper already writes new stamps, and they are
        /// written once more here.
        /// </summary>
        public bool performLockdownRemoval(string pKey)
        {
            bool ret;
            if (isValidTamperKey(pKey))
            {
                ret = true;
                resetTamper();

                // Just in case they keep it open for a while.
                doLastUsedTimeStamp();
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// A lease counts only if the key has the lease format, passes doTimeCheck, and still has
        /// at least one day left. On day TRIAL_DAYS itself, days left is 0 and the lease has ended.
        /// </summary>
        public bool isLeased()
        {
            string key;
            bool ret = false;
            key = getKey();
            if (isValidLeaseKey(key) && !doTimeCheck(key))
            {
                ret = true;
            }
            if (ret)
            {
                if (getLeaseDaysLeft(key) <= 0)
                {
                    ret = false;
                }
            }
            return ret;
        }

        public long getLeaseDaysLeft()
        {
            return getLeaseDaysLeft("");
        }

        /// <summary>
        /// Subtracts whole days elapsed since the lease date from TRIAL_DAYS. For example, a lease
        /// date 30 days ago gives 180 - 30 = 150. An empty key means the key installed in the
        /// registry.
        /// </summary>
        public long getLeaseDaysLeft(string pKey)
        {
            DateTime rightNow = DateTime.Now;
            if (pKey == "")
            {
                pKey = getKey();
            }
            DateTime leaseDate = getLeaseDate(pKey);
            long leaseDaysLeft = TRIAL_DAYS - (rightNow - leaseDate).Days;
            return leaseDaysLeft;
        }

        /// <summary>
        /// The decoded key keeps its prefix letter, so positions count from the start of the full
        /// key: the two-digit year is at 8-9, with "20" put in front, the month at 13-14 and the
        /// day at 16-17. A decoded value that is not a valid date makes Int32.Parse or the DateTime
        /// constructor throw.
        /// </summary>
        public DateTime getLeaseDate(string pKey)
        {
            string key;
            DateTime leaseDate = new DateTime();
            key = decode(pKey);
            leaseDate = new DateTime(
                Int32.Parse("20" + StringUtils.vbMid(key, 8, 2)),
                Int32.Parse(StringUtils.vbMid(key, 13, 2)),
                Int32.Parse(StringUtils.vbMid(key, 16, 2))
                );
            return leaseDate;
        }

        /// <summary>
        /// Uses the same layout as getLeaseDate, moved for the shorter tamper key: year at 6-7,
        /// month at 11-12, day at 14-15.
        /// </summary>
        public DateTime getTamperRemovalDate(string pKey)
        {
            string key;
            DateTime leaseDate = new DateTime();
            key = decode(pKey);

            leaseDate = new DateTime(
                Int32.Parse("20" + StringUtils.vbMid(key, 6, 2)),
                Int32.Parse(StringUtils.vbMid(key, 11, 2)),
                Int32.Parse(StringUtils.vbMid(key, 14, 2))
                );
            return leaseDate;
        }

        /// <summary>
        /// Besides the checks inside isValidFullKey, it also refreshes the last-used stamps
        /// whenever the stored key has a valid format.
        /// </summary>
        public bool isFullyRegistered()
        {
            string key;
            bool ret = false;

            key = getKey();
            if (isValidFullKey(key))
            {
                doLastUsedTimeStamp();
                if (StringUtils.vbMid(key, 1, 1).ToUpper().Equals("F"))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Premium has no cap. Standard and Light use the value from a stored upgrade code if there
        /// is one, and otherwise 100 or MAX_FREE_TEAMS. For example, a Standard key with no upgrade
        /// gives 100, and with an upgrade decoding to 150 it gives 150.
        /// </summary>
        public int getTeamLimit()
        {
            if (isPremium())
            {
                return int.MaxValue;
            }
            else if (isStandard())
            {
                if (getLimitUpgrade() != -1)
                {
                    return getLimitUpgrade();
                }
                else
                {
                    return 100;
                }
            }
            else
            {
                if (getLimitUpgrade() != -1)
                {
                    return getLimitUpgrade();
                }
                else
                {
                    return MAX_FREE_TEAMS;
                }
            }
        }

        /// <summary>
        /// Premium is checked before Standard, so the tier ranges decide the result; anything that
        /// matches neither falls to Light.
        /// </summary>
        public Edition getEdition()
        {
            if (isPremium())
            {
                return Edition.Premium;
            }
            else if (isStandard())
            {
                return Edition.Standard;
            }
            else
            {
                return Edition.Light;
            }
        }

        public bool isPremium()
        {
            return isPremium(getKey());
        }

        /// <summary>
        /// Decoded positions 4-5 hold a two-digit tier. Above 60 means Premium, 31 to 60 means
        /// Standard and 30 or below means Lite. For example, 75 is Premium and 45 is Standard.
        /// </summary>
        public bool isPremium(string pKey)
        {
            if (isValidFullKey(pKey) || isValidLeaseKey(pKey))
            {
                if (int.Parse(StringUtils.vbMid(decode(pKey), 4, 2)) > 60)
                {
                    return true;
                }
            }
            return false;
        }

        public bool isStandard()
        {
            return isStandard(getKey());
        }

        public bool isStandard(string pKey)
        {
            if (isValidFullKey(pKey) || isValidLeaseKey(pKey))
            {
                int actKey = int.Parse(StringUtils.vbMid(decode(pKey), 4, 2));
                if (actKey > MAX_FREE_TEAMS && actKey <= 60)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With a valid key it compares the tier with MAX_FREE_TEAMS. Without one it asks isPremium
        /// and isStandard, which read the same stored key.
        /// </summary>
        public bool isLite()
        {
            string key = getKey();
            if (isValidFullKey(key) || isValidLeaseKey(key))
            {
                int actKey = int.Parse(StringUtils.vbMid(decode(key), 4, 2));
                if (actKey <= MAX_FREE_TEAMS)
                {
                    return true;
                }
            }
            else
            {
                if (isPremium())
                {
                    return false;
                }
                if (isStandard())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike the parameterless form, this accepts only full keys. performRegistration uses it
        /// to refuse moving a Standard install down to a Lite key.
        /// </summary>
        public bool isLite(string pKey)
        {
            if (isValidFullKey(pKey))
            {
                int actKey = int.Parse(StringUtils.vbMid(decode(pKey), 4, 2));
                if (actKey <= MAX_FREE_TEAMS)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A missing or unreadable install date makes DateTime.Parse throw FormatException, since
        /// null becomes an empty string. The date is then written fresh and read again.
        /// </summary>
        public int getTrialDaysRemaining()
        {
            DateTime rightNow = DateTime.Now;
            int ret;
            string date;
            date = getTrialBeginDate();
            try
            {
                DateTime check2 = DateTime.Parse(date ?? "");
                check2 = new DateTime(check2.Ticks);
            }
            catch (FormatException)
            {
                doFirstInstall();
                date = getTrialBeginDate();

                DateTime check3 = DateTime.Parse(date.ToString());
                check3 = new DateTime(check3.Ticks);
            }
            // Days left equals MAX_FREE_TEAMS minus the days since install, capped at
            // MAX_FREE_TEAMS. For example, installed 10 days ago gives 20, and a clock set before
            // the install date still gives 30.
            ret = MAX_FREE_TEAMS - (DateTime.Now - DateTime.Parse(date)).Days;
            if (ret > MAX_FREE_TEAMS)
            {
                ret = MAX_FREE_TEAMS;
            }
            return ret;
        }

        /// <summary>
        /// When the copy is not yet enabled, any key of full or lease format is sent to the server.
        /// When it is already enabled, a Lite full key on a Standard install is refused first. The
        /// key is stored only if the server accepts it.
        /// </summary>
        public bool performRegistration(string pKey)
        {
            if (!checkEnabled(false))
            {
                bool ret = false;
                if (isValidFullKey(pKey) || isValidLeaseKey(pKey))
                {
                    if (checkRegistrationServer(pKey, getMACAddresses()))
                    {
                        ret = true;
                        updateKey(pKey);
                    }
                }
                return ret;
            }
            bool ret2 = false;
            if (isValidFullKey(pKey) || isValidLeaseKey(pKey))
            {
                if (isStandard() && isLite(pKey))
                {
                    MessageBox.Show("Invalid Upgrade.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                if (checkRegistrationServer(pKey, getMACAddresses()))
                {
                    ret2 = true;
                    updateKey(pKey);
                }
            }
            return ret2;
        }

        /// <summary>
        /// Takes only the first interface the system lists. Its hardware address, as
        /// PhysicalAddress.ToString formats it, is the unique id sent to the server.
        /// </summary>
        private string getMACAddresses()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            PhysicalAddress addr = nics[0].GetPhysicalAddress();
            return addr.ToString();
        }

        /// <summary>
        /// Treats any failure to open a TCP connection to the vendor host on port 80 as offline.
        /// </summary>
        private bool isConnected()
        {
            try
            {
                System.Net.Sockets.TcpClient clnt = new System.Net.Sockets.TcpClient("www.scheduler-vendor.example", 80);
                clnt.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the key and hardware id as a form-encoded POST. The text of the reply picks the
        /// result: "0" is success, "1" to "3" show a reason to the user, and any other reply or any
        /// error returns false.
        /// </summary>
        private bool checkRegistrationServer(string pKey, string pMACAddresses)
        {
            if (!isConnected())
            {
                MessageBox.Show(
                    "Unable to connect to the Internet. " +
                    "You must be able to connect to the internet to register this software.",
                    "Connection Failed", MessageBoxButtons.OK);
                return false;
            }


            byte[] encodedBytes = Encoding.ASCII.GetBytes("Key=" + pKey + "&UniqueId=" + pMACAddresses);

            Stream stream;

            HttpWebRequest request;
            try
            {
                request = (HttpWebRequest)WebRequest.Create("http://backoffice.scheduler-vendor.example/activation.php");

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = encodedBytes.Length;

                stream = request.GetRequestStream();
            }
            catch
            {
                MessageBox.Show(
                        "Unable to connect to registration server. Please try again later", "Connection Failed", MessageBoxButtons.OK);
                return false;
            }

            // A failed write shows an error but still goes on to read the response, which then
            // decides the result.
            try
            {
                stream.Write(encodedBytes, 0, encodedBytes.Length);
            }
            catch (WebException e)
            {
                MessageBox.Show(e.Message, "Error connecting to server.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            WebResponse response;
            try
            {
                response = request.GetResponse();
                if (response == null)
                {
                    return false;
                }

                StreamReader reader = new StreamReader(response.GetResponseStream());
                switch (reader.ReadToEnd())
                {
                    case "0":
                        return true;
                    case "1":
                        MessageBox.Show("This registration key has been activated too many times. Please call (555) 555-0100 for support", "Error");
                        return false;
                    case "2":
                        MessageBox.Show("This hardware is not associated with this registration key. Please call (555) 555-0100 for support", "Error");
                        return false;
                    case "3":
                        MessageBox.Show("This registration key is not a valid key. Please call (555) 555-0100 for suppport.", "Error");
                        return false;
                }
            }
            catch (WebException e2)
            {
                MessageBox.Show(e2.Message, "HttpPost: Response error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }

        /// <summary>
        /// Validates a support code against the installed key. Two digits from each, with the
        /// installed key's part decoded afterwards, make an 8-digit string. The code's decoded
        /// positions 1 and 4 must equal half the digit sum plus 7, using integer division. For
        /// example, a sum of 30 needs 22. On a match the whole code is stored as the upgrade key
        /// that getLimitUpgrade reads.
        /// </summary>
        public bool supportCode(string pKey)
        {
            string keyData = decode(pKey);
            string key = getKey();
            string tmp1;
            string tmp2;
            string tmp3;
            int tmp4 = 0;

            tmp1 = StringUtils.vbMid(key, 6, 2);
            tmp1 += StringUtils.vbMid(key, 10, 2);
            tmp1 += StringUtils.vbMid(keyData, 7, 2);
            tmp1 += StringUtils.vbMid(keyData, 2, 2);

            tmp2 = StringUtils.vbMid(keyData, 1, 1);
            tmp2 += StringUtils.vbMid(keyData, 4, 1);

            tmp1 = decode(tmp1);

            for (int x = 1; x < 9; x++)
            {
                // Int32.Parse throws if any of the eight characters is not a digit after decoding.
                tmp4 += Int32.Parse(StringUtils.vbMid(tmp1, x, 1).ToString());
            }

            if (Convert.ToInt32(tmp2) == (tmp4 / 2) + 7)
            {
                tmp3 = StringUtils.vbMid(keyData, 5, 2);
                tmp3 += StringUtils.vbMid(keyData, 9, 1);

                updateUpgrade(pKey);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves the key where getKey reads it, so the new edition and lease apply on the next
        /// check. A failed write is only reported to the user.
        /// </summary>
        private void updateKey(string pKey)
        {
            bool joeFool = SystemUtils.writeRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "RegKey", pKey);
            if (!joeFool)
            {
                MessageBox.Show("Problem accessing system registry. Please contact your system administrator.");
            }
        }

        public string getKey()
        {
            return SystemUtils.readRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "RegKey");
        }

        private void updateUpgrade(string pKey)
        {
            bool joeFool = SystemUtils.writeRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "UpgradeKey", pKey.ToString());
            if (!joeFool)
            {
                MessageBox.Show("Problem accessing system registry. Please contact your system administrator.");
            }
        }

        /// <summary>
        /// The team limit is decoded positions 5-6 followed by position 9 of the upgrade code, so
        /// "12" and "0" give 120. Any failure, such as no stored value or non-digits, returns -1,
        /// which getTeamLimit takes to mean no upgrade.
        /// </summary>
        private int getLimitUpgrade()
        {
            try
            {
                string tmp2 = SystemUtils.readRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "UpgradeKey");

                tmp2 = decode(tmp2);

                return Int32.Parse(StringUtils.vbMid(tmp2, 5, 2) + StringUtils.vbMid(tmp2, 9, 1));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Stores the current time as text; getTrialDaysRemaining parses it back with the same
        /// culture.
        /// </summary>
        private void doFirstInstall()
        {
            bool joeFool = SystemUtils.writeRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "InstalledOn", DateTime.Now.ToString());
            if (!joeFool)
            {
                MessageBox.Show("Problem accessing system registry. Please contact your system administrator.");
            }
        }

        private string getTrialBeginDate()
        {
            string date;
            date = SystemUtils.readRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "InstalledOn");
            return SystemUtils.readRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "InstalledOn");
        }

        /// <summary>
        /// Sets the flag in a separate registry key from the license values. While it reads "1",
        /// leases fail and checkEnabled shows the lockdown dialog.
        /// </summary>
        private void doTamper()
        {
            bool joeFool = SystemUtils.writeRegValue(RegistryHive.CurrentUser, "SOFTWARE\\Configsch\\directories\\", "t_tamper", "1");
        }

        /// <summary>
        /// Refreshing the stamps right after clearing the flag keeps the next doTimeCheck from
        /// tripping on stale values.
        /// </summary>
        public void resetTamper()
        {
            SystemUtils.writeRegValue(RegistryHive.CurrentUser, "SOFTWARE\\Configsch\\directories\\", "t_tamper", "0");
            doLastUsedTimeStamp();
        }

        /// <summary>
        /// Only the exact string "1" counts as tampered. Any other value, including none, refreshes
        /// both last-used stamps as a side effect.
        /// </summary>
        public bool isTampered()
        {
            bool ret = false;
            string tamper;
            tamper = SystemUtils.readRegValue(RegistryHive.CurrentUser, "SOFTWARE\\Configsch\\directories\\", "t_tamper");
            if (tamper == "1")
            {
                ret = true;
            }
            else
            {
                doLastUsedTimeStamp();
            }
            return ret;
        }

        /// <summary>
        /// Writes the same moment to two registry keys. doTimeCheck compares the two, so they must
        /// always be written together.
        /// </summary>
        public void doLastUsedTimeStamp()
        {
            DateTime rightNow = DateTime.Now;
            bool Written = SystemUtils.writeRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "LastUsed", rightNow.ToString());
            if (!Written)
            {
                MessageBox.Show("Problem accessing system registry. Please contact your system administrator.");
            }
            Written = SystemUtils.writeRegValue(RegistryHive.CurrentUser, "SOFTWARE\\Configsch\\directories\\", "t_recent", rightNow.ToString());
            if (!Written)
            {
                MessageBox.Show("Problem accessing system registry. Please contact your system administrator.");
            }
        }

        /// <summary>
        /// An empty or missing stamp is replaced by the current time, so a first run never parses
        /// an empty string.
        /// </summary>
        public string getLastUsedTimeStamp()
        {
            string last = SystemUtils.readRegValue(RegistryHive.CurrentUser, "SOFTWARE\\SolleTra\\League\\", "LastUsed");
            if (last == null || last.Trim() == "")
                last = DateTime.Now.ToString();
            return last;
        }

        /// <summary>
        /// When the mirrored stamp is missing it falls back to the primary one, so the comparison
        /// in doTimeCheck gives zero days.
        /// </summary>
        public string getLastUsedDoubleCheck()
        {
            string last = SystemUtils.readRegValue(RegistryHive.CurrentUser, "SOFTWARE\\Configsch\\directories\\", "t_recent");
            if (last == null)
            {
                last = getLastUsedTimeStamp();
            }
            return last;
        }

        /// <summary>
        /// Shows the lockdown dialog modally and reports whether the flag was cleared while it was
        /// open; checkEnabled ignores the result.
        /// </summary>
        public bool doLockdownMessage()
        {
            LockDown m = new LockDown();
            m.ShowDialog(Global.AppController.getMom());

            return !isTampered();
        }

        /// <summary>
        /// Returns true only for Yes. If showing the box throws, the exception text is shown and
        /// the result stays No.
        /// </summary>
        public bool doRestrictedMessage()
        {
            DialogResult result = DialogResult.No;
            try
            {
                string msg =
                    "A registration key is required to perform the requested action. " +
                    "Would you like to register now?";

                result = MessageBox.Show(msg, "Unregistered Version", MessageBoxButtons.YesNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// A full key is 15 characters starting with F (any case). Its second character must decode
        /// to the first character of Global.VERSION, and everything after the F must pass
        /// isCheckKeyTwo.
        /// </summary>
        private bool isValidFullKey(string pKey)
        {
            bool ret = false;
            if (pKey != null && pKey.Length > 0 && StringUtils.vbMid(pKey, 1, 1).ToUpper().Equals("F"))
            {
                if (decode(StringUtils.vbMid(pKey, 2, 1)) == Global.VERSION[0].ToString() &&
                    pKey.Length == 15 && isCheckKeyTwo(StringUtils.vbMid(pKey, 2, pKey.Length - 1)))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// A lease key is 17 characters starting with L, with the same version check, and
        /// everything after the L must pass isCheckKeyThree.
        /// </summary>
        private bool isValidLeaseKey(string pKey)
        {
            bool ret = false;
            if (pKey != null && pKey.Length > 0 && StringUtils.vbMid(pKey, 1, 1).ToUpper().Equals("L"))
            {
                if (decode(StringUtils.vbMid(pKey, 2, 1)) == Global.VERSION[0].ToString() &&
                    pKey.Length == 17 && isCheckKeyThree(StringUtils.vbMid(pKey, 2, pKey.Length - 1)))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Besides format and checksum, a tamper key is accepted only within two days either side
        /// of the date it carries, so an old key can't be reused later.
        /// </summary>
        private bool isValidTamperKey(string pKey)
        {
            bool ret = false;
            if (pKey != null && pKey.Length > 0 &&
                StringUtils.vbMid(pKey, 1, 1).ToUpper().Equals("T") &&
                pKey.Length == 15 && isCheckKeyFour(StringUtils.vbMid(pKey, 2, pKey.Length - 1)))
            {
                DateTime tamperDate = getTamperRemovalDate(pKey);
                DateTime curDate = DateTime.Now;
                if (Math.Abs((curDate - tamperDate).Days) <= 2)
                {
                    ret = true;
                }

            }
            return ret;
        }

        /// <summary>
        /// Ten digits are taken from decoded pairs 3-4, 7-8, 5-6, 10-11 and 13-14 and summed. The
        /// digits at 9 and 12 must equal half the sum plus 7, using integer division. For example,
        /// a sum of 25 needs "19".
        /// </summary>
        private bool isCheckKeyFour(string pKey)
        {
            string key;
            string checkKey;
            int theValue = 0;
            key = decode(pKey);

            checkKey = StringUtils.vbMid(key, 3, 2);
            checkKey += StringUtils.vbMid(key, 7, 2);
            checkKey += StringUtils.vbMid(key, 5, 2);
            checkKey += StringUtils.vbMid(key, 10, 2);
            checkKey += StringUtils.vbMid(key, 13, 2);

            string checkKeyCode = StringUtils.vbMid(key, 9, 1);
            checkKeyCode += StringUtils.vbMid(key, 12, 1);

            for (int x = 1; x <= 10; x++)
            {
                theValue += Int32.Parse(StringUtils.vbMid(checkKey, x, 1));
            }
            return Convert.ToInt32(checkKeyCode) == (theValue / 2) + 7;
        }

        /// <summary>
        /// Same scheme for lease keys: ten digits from pairs 5-6, 9-10, 7-8, 12-13 and 15-16,
        /// checked against the digits at 11 and 14 with an offset of 5.
        /// </summary>
        private bool isCheckKeyThree(string pKey)
        {
            string key;
            string checkKey;
            int theValue = 0;
            key = decode(pKey);
            checkKey = StringUtils.vbMid(key, 5, 2);
            checkKey += StringUtils.vbMid(key, 9, 2);
            checkKey += StringUtils.vbMid(key, 7, 2);
            checkKey += StringUtils.vbMid(key, 12, 2);
            checkKey += StringUtils.vbMid(key, 15, 2);

            string checkKeyCode = StringUtils.vbMid(key, 11, 1);
            checkKeyCode += StringUtils.vbMid(key, 14, 1);
            for (int x = 1; x <= 10; x++)
            {
                theValue += Int32.Parse(StringUtils.vbMid(checkKey, x, 1));
            }
            return Int32.Parse(checkKeyCode) == (theValue / 2) + 5;
        }

        /// <summary>
        /// Same scheme for full keys, with only eight digits, from pairs 5-6, 9-10, 7-8 and 12-13,
        /// checked against positions 11 and 14 with an offset of 3.
        /// </summary>
        private bool isCheckKeyTwo(string pKey)
        {
            string key;
            string checkKey;
            int theValue = 0;
            key = decode(pKey);
            checkKey = StringUtils.vbMid(key, 5, 2);
            checkKey += StringUtils.vbMid(key, 9, 2);
            checkKey += StringUtils.vbMid(key, 7, 2);
            checkKey += StringUtils.vbMid(key, 12, 2);

            string checkKeyCode = StringUtils.vbMid(key, 11, 1);
            checkKeyCode += StringUtils.vbMid(key, 14, 1);
            for (int x = 1; x <= 8; x++)
            {
                theValue += Int32.Parse(StringUtils.vbMid(checkKey, x, 1));
            }
            return Int32.Parse(checkKeyCode) == (theValue / 2) + 3;
        }

        /// <summary>
        /// Builds a twelve-digit body, encodes it and puts F in front. The body holds the two
        /// version characters, the four digits of tmp1 split into pairs, the last two digits of the
        /// year and the two month digits. Two checksum digits, at body positions 9 and 12, are half
        /// the sum of those eight tmp1, year and month digits plus 3.
        /// </summary>
        public string generateFullKey()
        {
            Random r;
            string tmp1;
            int theValue = 0;
            string yrmday;
            string mynumbers;
            string mykymks;
            string year;
            string month;
            string day;
            int seed;
            DateTime rightNow = DateTime.Now;

            // The modulo keeps the tick count within int range for the Random seed.
            seed = (int)(rightNow.Ticks % Int32.MaxValue);

            r = new Random(seed);
            tmp1 = String.Format("0000", (r.NextDouble() * 10000.0));
            tmp1 = StringUtils.vbMid(tmp1, (tmp1.Length - 4), 4);

            year = String.Format("0000", DateTime.Now.Year);
            month = String.Format("00", DateTime.Now.Month);

            for (int x = 1; x <= 4; x++)
            {
                theValue += Convert.ToInt32(StringUtils.vbMid(tmp1, x, 1));
            }
            theValue += Int32.Parse(StringUtils.vbMid(year, 3, 1));
            theValue += Int32.Parse(StringUtils.vbMid(year, 4, 1));
            theValue += Int32.Parse(StringUtils.vbMid(month, 1, 1));
            theValue += Int32.Parse(StringUtils.vbMid(month, 2, 1));

            yrmday = String.Format(Convert.ToString((theValue / 2) + 3), "00");

            mynumbers = StringUtils.vbMid(Global.VERSION, 1, 1);
            mynumbers += StringUtils.vbMid(Global.VERSION, 3, 1);
            mynumbers += StringUtils.vbMid(tmp1, 1, 1);
            mynumbers += StringUtils.vbMid(tmp1, 2, 1);
            mynumbers += StringUtils.vbMid(year, 3, 1);
            mynumbers += StringUtils.vbMid(year, 4, 1);
            mynumbers += StringUtils.vbMid(tmp1, 3, 1);
            mynumbers += StringUtils.vbMid(tmp1, 4, 1);
            mynumbers += StringUtils.vbMid(yrmday, 1, 1);
            mynumbers += StringUtils.vbMid(month, 1, 1);
            mynumbers += StringUtils.vbMid(month, 2, 1);
            mynumbers += StringUtils.vbMid(yrmday, 2, 1);

            mykymks = "F" + encode(mynumbers);

            return mykymks;

        }

        /// <summary>
        /// Maps each letter of the three-letter groups back to its digit (J/T/G to 0, W/A/S to 1,
        /// X/H/D to 4, B/Z/K to 6, Y/E/Q to 9) and uppercases everything else. For example, "WJTA"
        /// decodes to "1001". Letters outside these groups, such as key prefixes, pass through
        /// unchanged.
        /// </summary>
        private string decode(string pKey)
        {
            string ret = "";
            string x;

            for (int count = 1; count <= pKey.Length; count++)
            {
                x = StringUtils.vbMid(pKey, count, 1).ToUpper();
                if (x == "J" || x == "T" || x == "G")
                {
                    ret += "0";
                }
                else if (x == "W" || x == "A" || x == "S")
                {
                    ret += "1";
                }
                else if (x == "X" || x == "H" || x == "D")
                {
                    ret += "4";
                }
                else if (x == "B" || x == "Z" || x == "K")
                {
                    ret += "6";
                }
                else if (x == "Y" || x == "E" || x == "Q")
                {
                    ret += "9";
                }
                else
                {
                    ret += x;
                }
            }
            return ret;
        }

        /// <summary>
        /// Inverse of decode. Each of the digits 0, 1, 4, 6 and 9 rotates through its own three
        /// letters with a separate counter, so repeated digits look different. For example, "1001"
        /// becomes W, J, T, A, and a fourth 0 would be J again. Other characters are copied as they
        /// are.
        /// </summary>
        private string encode(string pKey)
        {
            string ret = "";
            string x;
            int tempo0 = 0;
            int tempo1 = 0;
            int tempo4 = 0;
            int tempo6 = 0;
            int tempo9 = 0;
            for (int count = 1; count <= pKey.Length; count++)
            {
                x = StringUtils.vbMid(pKey, count, 1);
                switch (x)
                {
                    case "0":
                        if (tempo0 == 0)
                        {
                            ret += "J";
                        } else if (tempo0 == 1)
                        {
                            ret += "T";
                        } else if (tempo0 == 2)
                        {
                            ret += "G";
                        }
                        tempo0++;
                        if (tempo0 > 2)
                        {
                            tempo0 = 0;
                        }
                    break;
                    case "1":
                        if (tempo1 == 0)
                        {
                            ret += "W";
                        } else if (tempo1 == 1)
                        {
                            ret += "A";
                        } else if (tempo1 == 2)
                        {
                            ret += "S";
                        }
                        tempo1++;
                        if (tempo1 > 2)
                        {
                            tempo1 = 0;
                        }
                    break;
                    case "4":
                        if (tempo4 == 0)
                        {
                            ret += "X";
                        } else if (tempo4 == 1)
                        {
                            ret += "H";
                        } else if (tempo4 == 2)
                        {
                            ret += "D";
                        }
                        tempo4++;
                        if (tempo4 > 2)
                        {
                            tempo4 = 0;
                        }
                    break;
                    case "6":
                        if (tempo6 == 0)
                        {
                            ret += "B";
                        } else if (tempo6 == 1)
                        {
                            ret += "Z";
                        } else if (tempo6 == 2)
                        {
                            ret += "K";
                        }
                        tempo6++;
                        if (tempo6 > 2)
                        {
                            tempo6 = 0;
                        }
                    break;
                    case "9":
                        if (tempo9 == 0)
                        {
                            ret += "Y";
                        } else if (tempo9 == 1)
                        {
                            ret += "E";
                        } else if (tempo9 == 2)
                        {
                            ret += "Q";
                        }
                        tempo9++;
                        if (tempo9 > 2)
                        {
                            tempo9 = 0;
                        }
                    break;
                    default:
                        ret += x;
                    break;
                }
            }
            return ret;
        }
    }
}
