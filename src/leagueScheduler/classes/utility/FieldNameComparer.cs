/*
 * Orders Field objects by name for sorting through IComparer, using the culture-sensitive string
 * CompareTo; arguments that are not Field objects throw InvalidCastException.
 */
using System;
using System.Collections;
using leagueScheduler.classes.field;
	
namespace leagueScheduler.classes.utility
{
	/// <summary>
	/// Summary description for FieldNameComparer.
	/// </summary>
	class FieldNameComparer : IComparer
	{
		#region IComparer Members

		public int Compare(object pX, object pY)
		{
			Field loFieldX = (Field)pX;
			Field loFieldY = (Field)pY;
			return loFieldX.Name.CompareTo(loFieldY.Name);
		}

		#endregion
	}
}
