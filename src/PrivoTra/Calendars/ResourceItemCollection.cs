/*
 * The column items of one resource. Adding or removing an item tells the resource, which asks its
 * collection to resync.
 */
using PrivoTra.Core;

namespace PrivoTra.Calendars {
    public class ResourceItemCollection : ObjectCollection<ResourceItem> {
        internal Resource resource;

        protected override void OnInserted(int index, ResourceItem item) {
            if (resource != null)
                resource.change();
        }

        protected override void OnDeleted(ResourceItem item) {
            if (resource != null)
                resource.change();
        }
    }
}
