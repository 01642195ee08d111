/*
 * Lazily builds the list of visible resources from a ResourceCollection and caches it until
 * SetDirty clears it. Every public member calls Check first, so the list and each resource's index
 * and visibleIndex are renumbered on the first access after a change.
 */
using System.Collections;
using System.Collections.Generic;

namespace PrivoTra.Calendars {
    public class ResourceVisibleCollection : IEnumerable<Resource> {
        readonly ResourceCollection collection;
        IList<Resource> list;

        /// <summary>
        /// A shared one-entry table holding an unnamed resource at index 0, returned when the
        /// collection is empty and the parent does not allow having no resources.
        /// </summary>
        static readonly Resource[] singleResourceTable = createSingleResourceTable();
        static readonly Resource[] emptyResourceTable = new Resource[0];

        static Resource[] createSingleResourceTable() {
            var res = new Resource(string.Empty);
            res.visibleIndex = 0;
            res.index = 0;
            return new[] { res };
        }

        internal ResourceVisibleCollection(ResourceCollection collection) {
            this.collection = collection;
        }

        /// <summary>
        /// Drops the cache and passes the reload flag to the parent's Resync when a parent is set.
        /// </summary>
        internal void SetDirty(bool reload) {
            list = null;
            if (collection.parent != null)
                collection.parent.Resync(reload);
        }

        internal void Check() {
            if (list != null)
                return;
            //ensure VisibleIndex is OK

            if (collection.Count == 0) {
                list = collection.parent != null && collection.parent.AllowNoResources ? emptyResourceTable : singleResourceTable;
                return;
            }

            // The first pass numbers every resource by position and counts the visible ones.
            int count = 0;
            {
                int index = 0;
                foreach (var rs in collection) {
                    rs.visibleIndex = rs.index = index++;
                    if (rs.Visible)
                        count++;
                }
            }
            // When every resource is visible, the collection itself is used without copying.
            // Otherwise hidden ones get visibleIndex -1; with five resources and the third hidden,
            // visible indices become 0, 1, -1, 2, 3.
            if (count == collection.Count) {
                list = collection;
            }
            else {
                list = new Resource[count];
                int visibleIndex = 0;
                foreach (var rs in collection) {
                    if (rs.Visible) {
                        rs.visibleIndex = visibleIndex;
                        list[visibleIndex++] = rs;
                    }
                    else {
                        rs.visibleIndex = -1;
                    }
                }
            }
        }

        public IEnumerator<Resource> GetEnumerator() {
            Check();
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            Check();
            return list.GetEnumerator();
        }

        public int Count {
            get {
                Check();
                return list.Count;
            }
        }

        /// <summary>
        /// Takes a visible index, not a collection index.
        /// </summary>
        public Resource this[int visibleIndex] {
            get {
                Check();
                return list[visibleIndex];
            }
        }
    }
}
