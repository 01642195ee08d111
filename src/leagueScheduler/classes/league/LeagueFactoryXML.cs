/*
 * Imports a league from an XML file: it checks that the file exists, validates the schema and then
 * the file, and reads the version, timestamp and league name with a forward-only reader into
 * Global. It then hands the path to the league for the rest of the import and calls
 * initClassicWizard with 2. A validation failure shows the validator's message, and any exception
 * shows the path and the error text. The hourglass pointer is always restored in finally.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.league
{
    class LeagueFactoryXML
    {
        public static void import(string pFilePath)
        {
            try
            {
                Global.AppController.mousePointerToHourGlass();

                if (SystemUtils.doesFileExist(pFilePath, true))
                {
                    // validate the file first.
                    ImportValidator validator = new ImportValidator();
                    bool obValid = false;

                    // validateXml only runs when validateSchema succeeds; otherwise obValid stays
                    // false and the validator's Message is shown.
                    if (validator.validateSchema())
                    {
                        obValid = validator.validateXml(pFilePath);
                    }

                    if (obValid)
                    {
                        // Create the XmlReader object.
                        using (XmlReader reader = XmlReader.Create(pFilePath))
                        {

                        // Parse the file and push default settings from
                        // SOURCE node.
                        reader.ReadToDescendant("IXTADOR_IMPORT");

                        // The reader only moves forward, so the elements must be read in this
                        // order: VERSION, then its sibling TIMESTAMP, then the later LEAGUE and
                        // its NAME.
                        reader.ReadToDescendant("SOURCE");

                        reader.ReadToDescendant("VERSION");
                        Global.ivStoredVersion = reader.ReadString();

                        reader.ReadToNextSibling("TIMESTAMP");
                        // An unparseable timestamp leaves ivStoredDate at default(DateTime) rather
                        // than stopping the import.
                        DateTime.TryParse(reader.ReadElementContentAsString(), out Global.ivStoredDate);

                        Global.ivApplicationMode = classes.APPLICATION_MODE.CLASSIC_WIZARD;
                        Global.ivLeague = new League();

                        reader.ReadToFollowing("LEAGUE");
                        reader.ReadToDescendant("NAME");
                        Global.ivLeague.setName(reader.ReadString());
                        }

                        Global.ivLeague.import(pFilePath);

                        Global.AppController.initClassicWizard(2);

                    }
                    else
                    {
                        MessageBox.Show(validator.Message);
                    }
                }
                else
                {
                    MessageBox.Show("Unable to locate file.");
                }
            }
            catch (Exception e)
            {
                String message = "";
                message = "Problem importing " + pFilePath + System.Environment.NewLine + e.Message + System.Environment.NewLine;
                MessageBox.Show(message);
            }
            finally
            {
                Global.AppController.mousePointerToNormal();
            }
        }
    }
}
