/*
 * A list item that wraps one Field. ToString returns Text, so a ComboBox holding it displays that
 * text.
 */
using System.Windows.Forms;

using leagueScheduler.classes.field;

namespace leagueScheduler.classes.utility.listViewItems
{
	/// <summary>
	/// Field list item to be used in dialogs with fields.
	/// </summary>
	internal class FieldListItem : ListViewItem
	{
		private Field mvField;

		/// <summary>
		/// A null field stands for all fields and reads "All".
		/// </summary>
		public FieldListItem(Field pField)
		{
			mvField = pField;
			if (pField == null)
			{
				Text = "All";
			}
			else
			{
				Text = pField.Name;
			}
		}
		
		public Field getField()
		{
			return mvField;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
