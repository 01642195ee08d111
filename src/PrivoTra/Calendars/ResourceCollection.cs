/*
 * Ties resources to their owner: inserting a resource attaches it to this list, and removing one
 * detaches it. Each insert or removal, and each change a resource reports, calls SetDirty on the
 * shared Visible collection.
 */
using System.Windows.Forms;
using PrivoTra.Core;
using PrivoTra.Forms;
using PrivoTra.Forms.Design;

namespace PrivoTra.Calendars
{
	public class ResourceCollection : ObjectCollection<Resource>
	{
		internal IResyncable parent;
		private readonly ResourceVisibleCollection visibleCollection;

		public ResourceCollection()
		{
			this.visibleCollection = new ResourceVisibleCollection( this );
		}

		protected override void OnInserted( int index, Resource item )
		{
			item.attach( this );
			resync( true );
		}

		protected override void OnDeleting( int index, Resource item )
		{
			item.detach();
		}

		protected override void OnDeleted( Resource item )
		{
			resync( true );
		}

		internal void resync( bool reload )
		{
			this.Visible.SetDirty( reload );
		}



		public ResourceVisibleCollection Visible
		{
			get
			{
				return this.visibleCollection;
			}
		}

		/// <summary>
		/// Returns 0 for an empty list without indexing. Otherwise it reads the resource's
		/// VisibleIndex, whose getter calls Check on Visible first.
		/// </summary>
		internal int GetVisibleIndex( int resourceIndex )
		{
			if ( Count == 0 )
				return 0;

			return this[ resourceIndex ].VisibleIndex;
		}
	}
}
