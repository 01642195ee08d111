/*
 * Declares what a resource collection asks of its owner: to resync after a change, and whether it
 * may show no resource at all when the collection is empty.
 */
namespace PrivoTra.Calendars {
    internal interface IResyncable {
        void Resync(bool recalc);

        bool AllowNoResources { get; }
    }
}
