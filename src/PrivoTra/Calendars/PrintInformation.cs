/*
 * Holds paging state for a printout that can span a grid of pages across and down. While each page
 * is laid out, callers store data for the next page with SetDataH or SetDataV, set hasPageAtRight
 * and hasPageAtBottom, and call HasMorePage to step on in row-first or column-first order.
 * GetDataH and GetDataV then return what the previous page stored.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using PrivoTra.Core;
using PrivoTra.Forms;
using PrivoTra.Properties;

namespace PrivoTra.Calendars {
    public class PrintInformation {
        private int verticalPageNumber;
        private int horizontalPageNumber;
        private bool resourcesOnEveryPage;
        private Rectangle bounds = Rectangle.Empty;
        internal bool hasPageAtRight = true; //horizontal order
        internal bool hasPageAtBottom = true; //vertical order
        internal Dictionary<string, object> Data = new Dictionary<string, object>();
        /// <summary>
        /// Entry k is stored while page k is laid out and read on page k + 1, so the getters are
        /// used only from page 1 on.
        /// </summary>
        private List<object> DataH = new List<object>();
        private List<object> DataV = new List<object>();
        /// <summary>
        /// MinValue and -1 mean no printed range has been recorded yet.
        /// </summary>
        internal DateTime printedBeginDateTime = DateTime.MinValue;
        internal DateTime printedEndDateTime = DateTime.MinValue;
        internal int printedFirstResource = -1;
        internal int printedLastResource = -1;

        public PrintInformation() { }

        public Rectangle Bounds {
            get { return bounds; }
            set { bounds = value; }
        }

        public bool HasPageAtRight { get { return hasPageAtRight; } }

        public bool HasPageAtBottom {
            get { return hasPageAtBottom; }
        }

        public bool ResourcesOnEveryPage {
            get { return resourcesOnEveryPage; }
            set { resourcesOnEveryPage = value; }
        }

        public int VerticalPageNumber {
            get { return verticalPageNumber; }
            // A page number may go at most one past the stored entries. With two entries stored,
            // pages 0 to 2 are allowed, so data must be stored before advancing.
            set {
                if (value < 0 || value > DataV.Count)
                    throw new ArgumentOutOfRangeException(Resources.ExInvalidPageNumber);
                verticalPageNumber = value;
            }
        }

        public int HorizontalPageNumber {
            get { return horizontalPageNumber; }
            set {
                if (value < 0 || value > DataH.Count)
                    throw new ArgumentOutOfRangeException(Resources.ExInvalidPageNumber);
                horizontalPageNumber = value;
            }
        }

        internal object GetDataH() {
            return DataH[HorizontalPageNumber - 1];
        }

        /// <summary>
        /// Entries past the current page are dropped first, so laying out a page again replaces
        /// everything stored for the pages after it.
        /// </summary>
        internal void SetDataH(object data) {
            if (DataH.Count > HorizontalPageNumber)
                DataH.RemoveRange(HorizontalPageNumber, DataH.Count - HorizontalPageNumber);
            DataH.Add(data);
        }

        internal object GetDataV() {
            return DataV[VerticalPageNumber - 1];
        }

        internal void SetDataV(object data) {
            if (DataV.Count > VerticalPageNumber)
                DataV.RemoveRange(VerticalPageNumber, DataV.Count - VerticalPageNumber);
            DataV.Add(data);
        }

        public DateTime PrintedBeginDateTime {
            get { return printedBeginDateTime; }
        }

        public DateTime PrintedEndDateTime {
            get { return printedEndDateTime; }
        }

        public int PrintedFirstResource {
            get { return printedFirstResource; }
        }

        public int PrintedLastResource {
            get { return printedLastResource; }
        }

        /// <summary>
        /// Horizontal order runs left to right, then returns to column 0 one row down; vertical
        /// order swaps the roles. After the last page both numbers reset to 0 and the method
        /// returns false. A 2 × 2 grid goes (0,0), (1,0), (0,1), (1,1) horizontally.
        /// </summary>
        public bool HasMorePage(bool horizontalOrder) {
            if (horizontalOrder) {
                if (this.HasPageAtRight)
                    this.HorizontalPageNumber++;
                else {
                    this.HorizontalPageNumber = 0;
                    if (this.HasPageAtBottom)
                        this.VerticalPageNumber++;
                    else {
                        this.VerticalPageNumber = 0;
                        return false;
                    }
                }
            }
            else {
                if (this.HasPageAtBottom)
                    this.VerticalPageNumber++;
                else {
                    this.VerticalPageNumber = 0;
                    if (this.HasPageAtRight)
                        this.HorizontalPageNumber++;
                    else {
                        this.HorizontalPageNumber = 0;
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
