/*
 * My Schedule > Address Book (AddressBook2): a participant added and filled in there is in the
 * league, marks it changed, and comes back from a .leag file through LeagueFactory's save and load.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.participants;
using leagueScheduler.forms.mdi.participants;
using tests.Files;
using tests.Program;
using Xunit;

namespace tests.Schedule
{
    public class AddressBookTests
    {
        [Fact]
        public void a_participant_added_in_the_address_book_survives_save_and_load()
        {
            // Builds a fresh league into Global.ivLeague, replacing any left by an earlier test;
            // its games are generated but not placed.
            FileTestLeague.setUp();
            TestLeague.build();
            Global.ivApplicationMode = APPLICATION_MODE.GAME_INTERFACE;
            // Cleared here so that the isDirty check after Apply can pass only through the address
            // book's own edit, not through the building above.
            Global.ivLeague.setDirty(false);

            using (AddressBook2 book = new AddressBook2())
            {
                book.Show();
                ScheduleView.click(book, "AddButton_Click");
                ((TextBox)ScheduleView.get(book, "FirstNameBox")).Text = "Ann";
                ((TextBox)ScheduleView.get(book, "LastNameBox")).Text = "Lee";
                ((TextBox)ScheduleView.get(book, "EmailBox")).Text = "ann@example.org";
                ((TextBox)ScheduleView.get(book, "Address1CityBox")).Text = "Springfield";
                ((CheckBox)ScheduleView.get(book, "CoachCheckBox")).Checked = true;
                ScheduleView.click(book, "ApplyButton_Click");
                book.Close();
            }
            Assert.True(Global.ivLeague.isDirty());

            // A GUID in the name keeps separate runs from sharing a file; the "N" format gives 32
            // hex digits with no hyphens.
            string file = Path.Combine(Path.GetTempPath(), "book-" + Guid.NewGuid().ToString("N") + ".leag");
            try
            {
                Assert.True(LeagueFactory.save(file));
                // Cleared so that the participant checked below must come from the loaded file,
                // not from the league still in memory.
                Global.ivLeague = null;
                Assert.True(LeagueFactory.load(file));
            }
            finally
            {
                // Deletes every temp file that shares the saved file's stem, whatever its
                // extension, and does so even when an assertion above fails.
                foreach (string f in Directory.GetFiles(Path.GetTempPath(), Path.GetFileNameWithoutExtension(file) + ".*"))
                {
                    File.Delete(f);
                }
            }

            // Single fails unless the loaded league holds exactly one participant.
            Participant ann = Global.ivLeague.getParticipantController().getParticipants().Cast<Participant>().Single();
            Assert.Equal(new[] { "Ann", "Lee", "ann@example.org", "Springfield" }, new[] { ann.FirstName, ann.LastName, ann.Email, ann.Address1City });
            Assert.True(ann.Coach);
        }
    }
}
