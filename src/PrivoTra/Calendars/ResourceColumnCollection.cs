/*
 * Keeps a grid's resource columns keyed by their Caption. Each column is attached when inserted
 * and detached before removal, and the owning grid, if any, is asked to resync with reload after
 * every insert or delete.
 */
using PrivoTra.Core;

namespace PrivoTra.Calendars
{
    public class ResourceColumnCollection : KeyedObjectCollection<string, ResourceColumn>
    {
        internal ResourceGrid grid;

        #region Protected Methods

        protected override void OnInserted(int index, ResourceColumn item)
        {
            item.attach(this);
            resync(true);
        }

        protected override void OnDeleting(int index, ResourceColumn item)
        {
            item.detach();
        }

        protected override void OnDeleted(ResourceColumn item)
        {
            resync(true);
        }

        protected override string GetItemKey(ResourceColumn item)
        {
            return item.Caption;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Does nothing until a grid has been set.
        /// </summary>
        internal void resync(bool reload)
        {
            if (grid != null)
                grid.Resync(reload);
        }

        #endregion
    }
}
