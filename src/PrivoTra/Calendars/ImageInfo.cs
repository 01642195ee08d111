/*
 * A read-only pair naming an image by its ImageList and its index in that list.
 */
using System.Windows.Forms;

namespace PrivoTra.Calendars {
    struct ImageInfo {

        public readonly ImageList ImageList;
        public readonly int Index;

        public ImageInfo(ImageList imageList, int index) {
            this.ImageList = imageList;
            this.Index = index;
        }


    }
}
