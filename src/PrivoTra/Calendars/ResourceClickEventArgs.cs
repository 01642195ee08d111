/*
 * Carries a click on a resource column: the clicked resource's index and, when the four-argument
 * constructor is used, its column, on top of the sender and mouse data passed to the base class.
 */
using System.Windows.Forms;

namespace PrivoTra.Calendars {
    public class ResourceClickEventArgs : CalendarClickEventArgs {
        private readonly int resourceIndex;
        private readonly ResourceColumn column;

        /// <summary>
        /// Leaves Column null, so handlers must check it before use.
        /// </summary>
        public ResourceClickEventArgs(int resourceIndex, Control sender, MouseEventArgs me)
            : base(sender, me) {
            this.resourceIndex = resourceIndex;
        }

        public ResourceClickEventArgs(int resourceIndex, ResourceColumn column, Control sender, MouseEventArgs me)
            : base(sender, me) {
            this.resourceIndex = resourceIndex;
            this.column = column;
        }

        public ResourceColumn Column {
            get { return column; }
        }

        public int ResourceIndex {
            get { return resourceIndex; }
        }
    }
}
