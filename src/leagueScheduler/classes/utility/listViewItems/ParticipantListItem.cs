/*
 * A list view row that carries a Participant, which is exposed read-only through the Participant
 * property.
 */
using leagueScheduler.classes.league.participants;
using System.Windows.Forms;

namespace leagueScheduler.classes.utility.listViewItems
{
    class ParticipantListItem : ListViewItem
    {
      private Participant participant;

      public Participant Participant
      {
         get
         {
            return this.participant;
         }
      }

    }
}
