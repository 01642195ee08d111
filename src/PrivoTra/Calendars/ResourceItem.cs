/*
 * One column of text and an image index describing a resource; the first item holds the
 * resource's own Text and ImageIndex.
 */
using System.ComponentModel;

namespace PrivoTra.Calendars {
    [DesignTimeVisible(false)]
    public class ResourceItem {
        private string text = "";
        private int imageIndex = -1;

        public ResourceItem() {
        }

        [DefaultValue("")]
        public string Text {
            get { return text; }
            set { text = value ?? ""; }
        }

        [DefaultValue(-1)]
        public int ImageIndex {
            get { return imageIndex; }
            set { imageIndex = value; }
        }
    }
}
