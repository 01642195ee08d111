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

      /// <summary>
      /// Columns: the participant's ID (hidden), last name, first name, e-mail and home phone.
      /// </summary>
      public ParticipantListItem(Participant pParticipant)
      {
         this.participant = pParticipant;
         this.Text = pParticipant.ID.ToString();
         this.SubItems.Add(pParticipant.LastName);
         this.SubItems.Add(pParticipant.FirstName);
         this.SubItems.Add(pParticipant.Email);
         this.SubItems.Add(pParticipant.HomePhone);
      }

      public Participant Participant
      {
         get
         {
            return this.participant;
         }
      }

    }
}
