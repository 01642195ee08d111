/*
 * Orders ListView rows by the text of one column, read as plain text, as a date or as a whole
 * number, with an optional reversal. Compare pulls the cell text from both rows and picks a
 * comparison by the compare mode, and processResult then applies the inversion flag. Empty cells
 * are handled before any parsing, so they never reach DateTime.Parse or Convert.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace leagueScheduler.classes.utility.listViewItems
{
    public class ListViewItemComparer : IComparer
    {
        private int
            ivColumn;
        private COMPARE_AS
            ivCompareAs;
        private bool
            ivInvert;

        public ListViewItemComparer(int pColumn, COMPARE_AS pCompareAs)
            : this(pColumn, pCompareAs, false)
        {
        }
        public ListViewItemComparer(int pColumn, COMPARE_AS pCompareAs, bool pInvert)
        {
            ivColumn =
                pColumn;
            ivCompareAs =
                pCompareAs;
            ivInvert =
                pInvert;
        }
        public int getColumn()
        {
            return
                ivColumn;
        }
        public bool isInverted()
        {
            return
                ivInvert;
        }
        public int Compare(Object pX, Object pY)
        {
            int
                cResult =
                    0;
            ListViewItem
                lvX =
                    (ListViewItem)pX,
                lvY =
                    (ListViewItem)pY;
            string
                cX =
                    "",
                cY =
                    "";

            // A row with fewer subitems than the column index has no cell. In string mode that
            // counts as empty; in date or numeric mode the pair is reported equal at once, which
            // also skips inversion.
            if (ivColumn < lvX.SubItems.Count)
            {
                cX =
                    lvX.SubItems[ivColumn].Text;
            }
            else if (ivCompareAs == COMPARE_AS.STRING)
            {
                cX =
                    "";
            }
            else
            {
                return
                    0;
            }

            if (ivColumn < lvY.SubItems.Count)
            {
                cY =
                    lvY.SubItems[ivColumn].Text;
            }
            else if (ivCompareAs == COMPARE_AS.STRING)
            {
                cY =
                    "";
            }
            else
            {
                return
                    0;
            }


            // The arguments are swapped here so an empty cell sorts after a filled one: X empty
            // and Y "Field 2" gives Compare("Field 2", "") > 0, which places X later. Two empty
            // cells give 0.
            if (cX.Equals("") || cY.Equals(""))
            {
                cResult =
                    string.Compare(cY, cX);
            }
            else if (ivCompareAs == COMPARE_AS.STRING)
            {
                cResult =
                    string.Compare(cX, cY);
            }
            else if (ivCompareAs == COMPARE_AS.DATE)
            {
                // Parsing follows the current culture, so text that is not a date throws from
                // inside the sort.
                DateTime
                    dtX =
                        DateTime.Parse(cX),
                    dtY =
                        DateTime.Parse(cY);

                cResult =
                    DateTime.Compare(dtX, dtY);
            }
            else if (ivCompareAs == COMPARE_AS.INT)
            {
                int
                    nX =
                        0,
                    nY =
                        0;

                // Cells are read as 16-bit integers, so non-numeric text or text outside
                // -32768..32767 throws.
                nX =
                    Convert.ToInt16(cX);
                nY =
                    Convert.ToInt16(cY);
                
                if (nX == nY)
                {
                    cResult =
                        0;
                }
                else if (nX > nY)
                {
                    cResult =
                        1;
                }
                else if (nX < nY)
                {
                    cResult =
                        -1;
                }
            }



            return
                processResult(cResult);
        }
        /// <summary>
        /// Only exactly 1 and -1 are swapped; 0 and any other value are returned as they came.
        /// </summary>
        private int processResult(int pResult)
        {
            if (ivInvert)
            {
                if (pResult == 1)
                {
                    return
                        -1;
                }
                else if (pResult == -1)
                {
                    return
                        1;
                }
            }
            return
                pResult;
        }
    }
}
