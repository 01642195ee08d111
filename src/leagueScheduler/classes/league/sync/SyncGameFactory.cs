/*
 * Collects the league's scheduled games, sends the whole season to a remote service as a form POST
 * and applies the service's reply back to those games. syncGames gathers one SyncGameItem per
 * assigned time slot and opens the SyncGames dialog with that list and the account. The request
 * steps pass values along in order: createSyncWebRequest builds the POST and writes its body,
 * sendSyncWebRequest returns the reply text or null, and processSyncWebResponse parses that text,
 * either raising status prompts or updating matching games. Each step catches its own exceptions
 * and shows a message box unless pInitialSync is true.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Security.Policy;
using System.Text;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.forms.mdi.sync;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;
using System.Net;
using System.IO;
using AccountManagerLibrary;
using System.Xml;
using System.Web;

namespace leagueScheduler.classes.league.sync {
    public static class SyncGameFactory {

        /**
         * Syncs each game that is assigned.
         */
        public static void syncGames() {
            // Without a loaded league or an account there is nothing to sync; both cases return
            // silently without opening the dialog.
            if (Global.ivLeague == null)
                return;

            Account account = AccountFactory.getAccount();

            if (account == null) {
                return;
            }

            // for each field, get the timeslots
            // if game is assigned, add to list
            BindingList<SyncGameItem> sync_game_list = new BindingList<SyncGameItem>();

            // Walks fields, then their openings, then each opening's time slots, so the list
            // follows that nesting order; unassigned slots are skipped.
            foreach (Field field in Global.ivLeague.getFieldCollection()) {
                foreach (FieldOpening opening in field.getFieldOpenings()) {
                    foreach (TimeSlot TS in opening.getTimeSlots()) {
                        if (TS.isAssigned()) {
                            // convert to sync game object
                            Game game = TS.getGame();
                            // Each item is handed the account's current ConflictAction reference.
                            SyncGameItem sync_game = new SyncGameItem(game, account.getConflictAction());
                            sync_game_list.Add(sync_game);
                        }
                    }
                }
            }

            SyncGames sync = new SyncGames(sync_game_list, account);
            // ShowDialog is modal, so syncGames returns only after the dialog closes.
            sync.ShowDialog();
        }

        /**
         * Returns a string representation of the current season.
         */
        private static string exportAsXMLString() {
            // Serialises the season through LeagueFactory.exportAsLUSA20 into memory; since
            // StringWriter's encoding is UTF-16, any XML declaration written names utf-16, which
            // is why the caller rewrites it.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
            LeagueFactory.exportAsLUSA20(xmlWriter);
            return stringWriter.GetStringBuilder().ToString();
        }

        /**
         * Creates a web request for syncing games.
         */
        public static HttpWebRequest createSyncWebRequest(
            Account pAccount, 
            bool pUpdateSeason, 
            ArrayList pUpdateGames,
            bool pInitialSync) {

                // Stays null if WebRequest.Create fails; a failure after creation returns the
                // partly prepared request instead.
                HttpWebRequest request = null;

                try {
                    // getSiteURLFull adds a scheme and the service file name; a malformed result
                    // raises UriFormatException, handled below.
                    request = (HttpWebRequest)WebRequest.Create(pAccount.getSiteURLFull());
                    request.Method = "POST";
                    // The 5000 ms limit applies to both GetRequestStream here and GetResponse in
                    // sendSyncWebRequest.
                    request.Timeout = 5000;

                    if (pAccount.UseHTTPS) {
                        // Set the HTTPS credentials (different from the username and password used by the service)
                        request.Credentials = new NetworkCredential(pAccount.HTTPSUsername, pAccount.HTTPSPassword);
                    }
                    else {
                        // Set the standard credentials (pass-thru)
                        request.Credentials = CredentialCache.DefaultCredentials;
                    }

                    // Replace 'utf-16' in the xml encoding line so the server doesn't choke!
                    string syncData = "syncData=" + HttpUtility.UrlEncode(makeURLSafe(exportAsXMLString().Replace("utf-16", "utf-8")));

                    // Append the username and password
                    syncData += "&username=" + HttpUtility.UrlEncode(pAccount.Username);
                    // Each value is URL-encoded so an '&' or '=' inside a credential cannot split
                    // the form fields.
                    syncData += "&password=" + HttpUtility.UrlEncode(pAccount.Password);
                    // The season flag is sent as '1' or '0'.
                    syncData += "&updateSeason=" + HttpUtility.UrlEncode(pUpdateSeason ? "1" : "0");

                    // Game ids are joined with commas and appended without URL encoding; the field
                    // is left out when the list is null or empty. Example: ids 4, 9 and 12 give
                    // '&updateGames=4,9,12'.
                    if (pUpdateGames != null && pUpdateGames.Count > 0) {
                        syncData += "&updateGames=" + pUpdateGames[0].ToString();
                        for (int a = 1; a < pUpdateGames.Count; a++) {
                            syncData += "," + pUpdateGames[a].ToString();
                        }
                    }

                    // Create a byte array of the data we want to send
                    byte[] byteData = UTF8Encoding.UTF8.GetBytes(syncData);

                    // Set the content type of the data being posted.
                    request.ContentType = "application/x-www-form-urlencoded";

                    // Set the content length of the string being posted.
                    request.ContentLength = byteData.Length;

                    // Write the data out
                    Stream postData = request.GetRequestStream();
                    // The whole body must be written and the stream closed before GetResponse, and
                    // the byte count has to equal ContentLength set above.
                    postData.Write(byteData, 0, byteData.Length);
                    postData.Close();
                } catch (UriFormatException e) {
                    // During the initial sync errors are silent; the request, null or partly set
                    // up, is still returned.
                    if (!pInitialSync) {
                        MessageBox.Show("The Site URL (" + pAccount.SiteURL + ") is invalid. Please verify that it is correct (e.g., 'http://domain.com/page') by clicking \"Change Information\" and editing your account.\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                } catch (Exception e) {
                    if (!pInitialSync) {
                        MessageBox.Show("There was an error creating the network request.  Please contact customer service with the following:\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                return request;
        }

        /// <summary>
        /// Runs on the exported XML before URL encoding: escaped ampersands become the word 'and'
        /// and escaped &lt;, &gt;, quote and apostrophe are removed, so 'A &amp;amp; B' reaches the
        /// service as 'A and B'. Only these entity forms change; literal markup characters stay.
        /// </summary>
        public static string makeURLSafe(string pString) {
            // Order matters: '&amp;lt;' becomes 'andlt;' here before the '&lt;' replacement runs,
            // so it survives as text instead of being removed.
            string safeString = pString.Replace("&amp;", "and");
            safeString = safeString.Replace("&lt;", "");
            safeString = safeString.Replace("&gt;", "");
            safeString = safeString.Replace("&quot;", "");
            safeString = safeString.Replace("&apos;", "");
            return safeString;
        }

        /**
         * Send the web request and return the result as a string.
         */
        public static string sendSyncWebRequest(HttpWebRequest pWebRequest, bool pInitialSync) {

            // All three start null so the finally block closes only what was opened and the catch
            // blocks can force a null return.
            HttpWebResponse webResponse = null;
            StreamReader responseReader = null;
            string serviceResponse = null;

            try {
                // Get the response
                webResponse = (HttpWebResponse)pWebRequest.GetResponse();

                // Create a reader to read this response
                responseReader = new StreamReader(webResponse.GetResponseStream());

                // Read all of the data into a string
                serviceResponse = responseReader.ReadToEnd();
            } catch (WebException webException) {
                string error = "";
                // The status picks a message pointing at the likely setting: name resolution
                // failure and 404 at the Site URL, connection failure at the firewall, secure
                // channel failure and 401 at the SSL credentials.
                switch (webException.Status) {
                    case WebExceptionStatus.NameResolutionFailure:
                        error = "The Site URL ('" + pWebRequest.RequestUri.ToString() + "') could not be found.  Please verify that the Site URL is correct by clicking \"Change Information\" and editing the account.\n";
                        break;
                    case WebExceptionStatus.ConnectFailure:
                        error = "The Site URL ('" + pWebRequest.RequestUri.ToString() + "') failed to connect.  Please check your firewall settings.  If this error continues, please contact customer service.";
                        break;
                    case WebExceptionStatus.SecureChannelFailure:
                        error = "The Site URL ('" + pWebRequest.RequestUri.ToString() + "') could not establish a secure connection.  Check your SSL username and password.  If this error continues, please contact customer service.";
                        break;
                    case WebExceptionStatus.ProtocolError:
                        if (((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.NotFound) {
                            error = "The Site URL ('" + pWebRequest.RequestUri.ToString() + "') could not be found. Please verify that the Site URL is correct by clicking \"Change Information\" and editing the account.\n";
                        }
                        else if (((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.Unauthorized) {
                            error = "You are not authorized to access the Site URL ('" + pWebRequest.RequestUri.ToString() + "'.)  Check your SSL username and password.  If this error continues, please contact customer service.";
                        }
                        else {
                            error = "There was an error syncing with the service.  Please contact customer service with the following:\n" + webException.Message;
                        }
                        // The error response is closed here because the finally block only sees
                        // webResponse, which is still null when GetResponse threw.
                        webException.Response.Close();
                        break;
                    default:
                        error = "There was an error syncing with the service.  Please contact customer service with the following:\n" + webException.Message;
                        break;
                }

                if (!pInitialSync) {
                    MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                serviceResponse = null; // Do not process any returned response
            } catch (Exception e) {
                if (!pInitialSync) {
                    MessageBox.Show("There was an error syncing with the service.  Please contact customer service with the following:\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                serviceResponse = null; // Do not process any returned response
            }
            finally {

                // Closing the reader also closes the underlying response stream; the response
                // itself is then closed to release the connection.
                if (responseReader != null) {
                    // Cleanup the streams and the response
                    responseReader.Close();
                }

                if (webResponse != null) {
                    // Cleanup the streams and the response
                    webResponse.Close();
                }
            }
            // Null means failure; passed on as is, it makes StringReader throw inside
            // processSyncWebResponse's try, which shows its own error box unless this is the
            // initial sync.
            return serviceResponse;
        }

        /**
         * Processes the response that we received from the service, and update the appropriate games as necessary.
         */
        public static void processSyncWebResponse(string pServiceResponse, BindingList<SyncGameItem> pSyncGameList, bool pInitialSync, ref bool pRequestUpdateSeason) {
            XmlReader xmlReader = null;

            try {
                XmlReaderSettings settings = new XmlReaderSettings();
                // Skipping whitespace nodes keeps Read from stopping on text between elements,
                // which the element-name checks below rely on.
                settings.IgnoreWhitespace = true;

                // Go over the XML response to determine what we have to do next.
                xmlReader = XmlReader.Create(new StringReader(pServiceResponse), settings);

                // Skips the declaration and any comments so the root element's name decides what
                // kind of reply this is.
                xmlReader.MoveToContent();

                // Two root shapes are accepted: SYNCRESPONSE, with a status in its first attribute
                // and a message as text, or LUSA, holding GAME elements with results. Anything
                // else is thrown into the catch below.
                if (xmlReader.IsStartElement() && xmlReader.Name == "SYNCRESPONSE") {

                    // Read the status and the message
                    xmlReader.MoveToFirstAttribute(); // Type
                    // The first attribute is taken as the status code whatever its name, and the
                    // text that follows as the message shown to the user.
                    string status = xmlReader.ReadContentAsString();
                    string message = xmlReader.ReadString();

                    // Status prompts appear only outside the initial sync, so pRequestUpdateSeason
                    // can change only then.
                    if (!pInitialSync) {
                        // Process the status and the message
                        handleSyncStatus(status, message, ref pRequestUpdateSeason);
                    }
                } else if (xmlReader.IsStartElement() && xmlReader.Name == "LUSA") {

                    // Read GAME elements (see schema in each game object)
                    while (xmlReader.Read()) {
                        // Each GAME is read as an id in its first attribute, the foreign key as
                        // its first child element, then RESULT, HOMESCORE and AWAYSCORE children;
                        // missing results and scores keep the defaults below (empty result, 0 and
                        // 0).
                        if (xmlReader.Name == "GAME" && xmlReader.IsStartElement()) {
                            int gameIdNumber;
                            int foreignKey = -1;
                            int homeScore = 0;
                            int awayScore = 0;
                            string result = "";

                            // Read the attribute of the returned game and get the ID number
                            xmlReader.MoveToFirstAttribute();
                            gameIdNumber = xmlReader.ReadContentAsInt();

                            // Read moves from the attribute to the first child;
                            // ReadElementContentAsInt consumes that element and leaves the reader
                            // on the node after it.
                            xmlReader.Read();
                            foreignKey = xmlReader.ReadElementContentAsInt(); // Read the foreign key

                            // Read the attributes (the reader already sits on the node after the foreign key)
                            bool advanced = true;
                            // advanced is true only on the first pass, so the node already under
                            // the reader is checked before any further Read; the loop ends at the
                            // next node named GAME or at the end of the document.
                            while ((advanced || xmlReader.Read()) && xmlReader.Name != "GAME") {
                                advanced = false;

                                if (xmlReader.Name == "RESULT" && xmlReader.IsStartElement()) {
                                    // The result comes from RESULT's first attribute, not from its
                                    // text.
                                    xmlReader.MoveToFirstAttribute();
                                    result = xmlReader.ReadContentAsString();
                                }

                                if (xmlReader.Name == "HOMESCORE" && xmlReader.IsStartElement()) {
                                    homeScore = xmlReader.ReadElementContentAsInt();
                                }

                                if (xmlReader.Name == "AWAYSCORE" && xmlReader.IsStartElement()) {
                                    awayScore = xmlReader.ReadElementContentAsInt();
                                }
                            }

                            // The reply is matched to list items by game id; only the first match
                            // is updated and ids with no match are ignored.
                            foreach (SyncGameItem syncGame in pSyncGameList) {
                                if (syncGame.getGameId() == gameIdNumber) {
                                    // A foreign key of -1 leaves the game's stored key unchanged;
                                    // scores and state are still applied.
                                    if (foreignKey != -1) {
                                        syncGame.setForeignKey(foreignKey);
                                    }
                                    syncGame.updateFromService(convertToGameState(result), homeScore, awayScore, pInitialSync);
                                    break;
                                }
                            }
                        }
                    }
                } else {
                    // Unknown replies go to the shared catch and produce the same error box as
                    // malformed XML.
                    throw new Exception("Unrecognized XML content was received from the service.");
                }
            } catch (Exception e) {
                if (!pInitialSync) {
                    MessageBox.Show("An error has occurred during syncing. Please contact customer support with the following:\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally {
                // Close all the readers
                if (xmlReader != null) {
                    xmlReader.Close();
                }
            }
        }

        /**
         * Convert a string to a game state value.
         */
        private static GAME_STATE convertToGameState(string pGameState) {
            // Case-insensitive match on fixed keywords; 'unplayed', an empty string and any
            // unknown word all give UNPLAYED. Example: 'Home_Win' gives HOME_WIN, 'forfeit' gives
            // UNPLAYED.
            if (pGameState.Equals("away_win", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.AWAY_WIN;
            }
            else if (pGameState.Equals("canceled", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.CANCELED;
            }
            else if (pGameState.Equals("exhibition", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.EXHIBITION;
            }
            else if (pGameState.Equals("home_win", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.HOME_WIN;
            }
            else if (pGameState.Equals("rainout", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.RAINOUT;
            }
            else if (pGameState.Equals("tbt", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.TBT;
            }
            else if (pGameState.Equals("tie", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.TIE;
            }
            else if (pGameState.Equals("unplayed", StringComparison.InvariantCultureIgnoreCase)) {
                return GAME_STATE.UNPLAYED;
            }
            else {
                return GAME_STATE.UNPLAYED;
            }
        }

        /// <summary>
        /// Only UPDATESEASON can set pUpdateSeason, and only to true when the user answers Yes;
        /// every other status leaves it as it was. Any code besides the two known ones is shown as
        /// an unknown response with the service's message.
        /// </summary>
        private static void handleSyncStatus(string pStatus, string pMessage, ref bool pUpdateSeason) {
            switch (pStatus) {
                case "INVALIDUSERNAMEPASSWORD":
                    MessageBox.Show(pMessage + "\nYou may change your username or password by clicking \"Change Information\" and editing the account.", "Invalid username or password", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case "UPDATESEASON":
                    DialogResult result = MessageBox.Show("To continue, the service must create:\n\n" + pMessage + "\nPerform this operation now?", "Create objects on service?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes) {
                        pUpdateSeason = true;
                    }
                    break;
                default:
                    MessageBox.Show("An error occurred during the sync operation.  The service returned an unknown response:\n" + pMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }
    }
}
