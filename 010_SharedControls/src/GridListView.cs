/*
 * Draws a details-mode ListView as a grid by owner-drawing every row. Unselected cells with text
 * are filled with BackColor, while empty cells and the space around the rows get light gray. Gray
 * lines trace the edges between filled and empty cells and the outer edges of filled cells.
 * WndProc paints the empty space on the background-erase message and paints each row on the
 * reflected draw-item message, consulting GetTextAt and four edge checks per cell. A true Boolean
 * in an item's Tag forces a line under that row, and column resizes or reorders invalidate the
 * control so the grid is redrawn.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SharedControls
{
    /// <summary>
    /// A list view control with a grid of tables.
    /// </summary>
    public class GridListView : ListView
    {
        /// <summary>
        /// WM_REFLECT is added to WM_DRAWITEM to match the form in which the draw message reaches
        /// this control.
        /// </summary>
        private enum WM:int
        {
            WM_NULL = 0x0,
            WM_PAINT = 0xF,
            WM_ERASEBKGND = 0x14,
            WM_SIZE = 0x5,
            WM_DRAWITEM = 0x2B,

            WM_REFLECT = 0x2000,
        }

        /// <summary>
        /// PtrToStructure copies lParam into this struct field by field, so the sequential layout,
        /// field order and sizes must match the native draw-item record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DRAWITEMSTRUCT
        {
            public int ctrlType;
            public int ctrlID;
            public int itemID;
            public int itemAction;
            public int itemState;
            public IntPtr hwnd;
            public IntPtr hdc;
            public RECT rcItem;
            public IntPtr itemData;
        }

        private enum ODS:int
        {
            ODS_SELECTED = 0x1,
            ODS_FOCUS = 0x10,
        }

        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

        }

        /// <summary>
        /// Only code is read, to tell which header notification arrived.
        /// </summary>
        private struct NMHDR
        {
            public IntPtr hwndFrom;
            public int idFrom;
            public int code;

        }

        private struct NMHEADER
        {
            public NMHDR nhdr;
            public int iItem;
            public int iButton;
            public IntPtr pHDITEM;
        }

        /// <summary>
        /// Fill for empty cells and for space outside the rows.
        /// </summary>
        private readonly System.Drawing.Color BackBackColor = System.Drawing.Color.LightGray;
        private readonly System.Drawing.Color GridColor = System.Drawing.Color.Gray;
        
        /// <summary>
        /// Columns and owner-drawn rows need details view. ResizeRedraw repaints everything on
        /// resize because fills and lines depend on the client edges.
        /// </summary>
        public GridListView() : base()
        {
            View = View.Details;
            ResizeRedraw = true;
        }

        // This is required to prevent the repaint from accidentally smearing the grid
        protected override CreateParams CreateParams
        {
            get
            {
                // The window style adds report mode and fixed owner draw. With these styles, each
                // row arrives as a reflected WM_DRAWITEM, which this control handles itself.
                CreateParams cp = base.CreateParams;
                cp.Style |= 0x00000001 /* LVS_REPORT */ |
                    0x00000400;/* LVS_OWNERDRAWFIXED */
                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // grayBrush fills filled cells with BackColor. blackBrush fills empty space and empty
            // cells with BackBackColor. The brushes and the pen are disposed once the message is
            // handled.
            Brush grayBrush = new System.Drawing.SolidBrush(BackColor);
            Brush blackBrush = new System.Drawing.SolidBrush(BackBackColor);
            Brush foreBrush = new System.Drawing.SolidBrush(ForeColor);
            Pen gridPen = new System.Drawing.Pen(GridColor);


            try
            {
                switch (m.Msg)
                {
                    case (int)WM.WM_ERASEBKGND: // responds to WM_ERASEBKGND to block Windows' background erasure

                        // wParam carries the device context. With none, nothing is drawn, but the
                        // message still does not reach the base.
                        if (m.WParam != IntPtr.Zero)
                        {
                            System.Drawing.Graphics dc = System.Drawing.Graphics.FromHdc(m.WParam);
                            UpdateBounds();

                            if (Items.Count > 0)
                            {
                                // Row areas are not erased, because the draw-item handler fills
                                // every cell. Only the gaps are filled: above the top visible row,
                                // right of the total column width, and below the last row.
                                System.Drawing.Rectangle itemRect = GetItemRect(TopItem.Index);

                                int columnsWidth = 0;
                                foreach (ColumnHeader header in Columns)
                                    columnsWidth += header.Width;

                                if (itemRect.Top > ClientRectangle.Top)
                                {
                                    System.Drawing.Rectangle backRect = new System.Drawing.Rectangle(
                                        ClientRectangle.Left, ClientRectangle.Top, columnsWidth,
                                        itemRect.Top - ClientRectangle.Top);
                                    dc.FillRectangle(blackBrush, backRect);
                                }

                                if (itemRect.Right < ClientRectangle.Right)
                                {
                                    System.Drawing.Rectangle backRect = new System.Drawing.Rectangle(
                                        ClientRectangle.Left + columnsWidth, ClientRectangle.Top,
                                        ClientRectangle.Width - columnsWidth,
                                        ClientRectangle.Height);
                                    dc.FillRectangle(blackBrush, backRect);
                                }

                                itemRect = GetItemRect(Items.Count - 1);
                                if (itemRect.Bottom < ClientRectangle.Bottom)
                                {
                                    System.Drawing.Rectangle backRect = new System.Drawing.Rectangle(
                                        ClientRectangle.Left,
                                        itemRect.Bottom,
                                        columnsWidth,
                                        ClientRectangle.Bottom - itemRect.Bottom);
                                    dc.FillRectangle(blackBrush, backRect);
                                }
                            }
                            else
                            {
                                dc.FillRectangle(blackBrush, this.ClientRectangle);
                            }
                            dc.Dispose();
                        }
                        m.Msg = (int)WM.WM_NULL;
                        break;
                    case (int)WM.WM_REFLECT | (int)WM.WM_DRAWITEM: // reponds to the reflected WM_DRAWITEM to draw the grid lines
                        // lParam points at the record for one row. rcItem spans the whole row, and
                        // x starts at its left edge and moves right by each column's width.
                        DRAWITEMSTRUCT drawItemStruct =
                            (DRAWITEMSTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(DRAWITEMSTRUCT));
                        
                        System.Drawing.Graphics grfActive = System.Drawing.Graphics.FromHdc(drawItemStruct.hdc);
                        
                        // Get actual item location so that selected highlights tend to
                        // be around all columns if coded to do so
                        ListViewItem item = Items[drawItemStruct.itemID];
                        int x = drawItemStruct.rcItem.left;
                        int y = drawItemStruct.rcItem.top;
                        int height = drawItemStruct.rcItem.bottom -
                            drawItemStruct.rcItem.top;
                        int width = drawItemStruct.rcItem.right -
                            drawItemStruct.rcItem.left;

                        if ((drawItemStruct.itemState & (int)ODS.ODS_SELECTED) != 0)
                        {
                            System.Windows.Forms.ControlPaint.DrawFocusRectangle(grfActive,
                                new System.Drawing.Rectangle(x, y, width, height));

                        }
                        for (int i = 0; i < Columns.Count; i++)
                        {
                            // We only show cells that are pointed to. Any other cells in column remain blank
                            width = Columns[i].Width;
                            // In a selected row, only cells with text get the highlight fill and
                            // text; empty cells keep the gray fill.
                            if ((drawItemStruct.itemState & (int)ODS.ODS_SELECTED) != 0 &&
                                GetTextAt(i, drawItemStruct.itemID) != "")
                            {
                                grfActive.FillRectangle(
                                    System.Drawing.SystemBrushes.Highlight, x, y,
                                    width, height);
                                grfActive.DrawString(GetTextAt(i, drawItemStruct.itemID),
                                    Font,
                                    System.Drawing.SystemBrushes.HighlightText,
                                    x + 5, y);
                            }
                            else
                            {
                                // Empty cells get gray and filled cells get BackColor. Text is
                                // offset 5 pixels from the cell's left edge, as in the highlighted
                                // case.
                                if (GetTextAt(i, drawItemStruct.itemID) == "")
                                {
                                    grfActive.FillRectangle(blackBrush, x, y, width, height);
                                }
                                else
                                {
                                    grfActive.FillRectangle(grayBrush, x, y, width, height);
                                }
                                grfActive.DrawString(GetTextAt(i, drawItemStruct.itemID), Font,
                                    foreBrush, x + 5, y);
                            }
                            // Each check decides one side of the cell. Inner vertical edges come
                            // from the right-hand cell's LeftCheck, and inner horizontal edges
                            // from the upper row's BottomCheck.
                            if (LeftCheck(i, drawItemStruct.itemID))
                            {
                                grfActive.DrawLine(gridPen, x, y,
                                    x, y + height - 1);
                            }
                            if (TopCheck(i, drawItemStruct.itemID))
                            {
                                // The top line sits at y - 1, one pixel above the row rectangle.
                                grfActive.DrawLine(gridPen, x, y - 1,
                                    x + width - 1, y - 1);
                            }
                            if (RightCheck(i, drawItemStruct.itemID))
                            {
                                grfActive.DrawLine(gridPen, x + width, y,
                                    x + width, y + height - 1);
                            }
                            if (BottomCheck(i, drawItemStruct.itemID))
                            {
                                grfActive.DrawLine(gridPen, x, y + height - 1,
                                    x + width - 1, y + height - 1);
                            }
                            x += width;
                        }
                        grfActive.Dispose();
                        break;
                    // The base handles the notification first. The end of a column resize or drag
                    // then invalidates the control, so every row redraws with the new column
                    // layout.
                    case 0x4E: //WM_NOTIFY:
                        base.WndProc(ref m);
                        NMHDR hdr = (NMHDR)m.GetLParam(typeof(NMHDR));
                        switch (hdr.code)
                        {
                            case -326: // HDN_BEGINTRACK:
                                NMHEADER hdn = (NMHEADER)m.GetLParam(typeof(NMHEADER));
                                break;
                            case -327: // HDN_ENDTRACK:
                                NMHEADER hdn2 = (NMHEADER)m.GetLParam(typeof(NMHEADER));
                                Invalidate(); // Update the grid when the columns are resized
                                break;
                            case -320: // HDN_ENDDRAG:
                                NMHEADER hdn3 = (NMHEADER)m.GetLParam(typeof(NMHEADER));
                                Invalidate(); // Update the grid when the columns are reordered
                                break;
                        }
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
            catch (ArgumentException)
            {
                // We want to gracefully ignore certain errors that can
                // occur when we are out of sync with the list view.
                // Typically, this happens when scrolling up with fewer
                // items in the list than will fit and the grid is
                // then supposed to fade to gray, but too late.
            }
            finally
            {
                grayBrush.Dispose();
                blackBrush.Dispose();
                foreBrush.Dispose();
                gridPen.Dispose();
            }
        }

        /// <summary>
        /// A true Boolean Tag marks the last row of a group and forces a line under it.
        /// Out-of-range rows and other Tag values read as false.
        /// </summary>
        private bool EndOfItem(int pItem)
        {
            if (pItem >= 0 && pItem < Items.Count)
            {
                if (Items[pItem].Tag is Boolean)
                {
                    return (Boolean)Items[pItem].Tag;
                }
            }
            return false;
        }
        /// <summary>
        /// Out of range coordinates, and a column the item has no subitem for, read as an empty
        /// cell. This lets the neighbour checks look past the edges.
        /// </summary>
        private string GetTextAt(int pX, int pY)
        {
            // The row bound is tested before Items[pY] is read, so the SubItems test never indexes
            // outside the list.
            if (pX < 0 || pY < 0 || pX >= Columns.Count || pY >= Items.Count || pX >= Items[pY].SubItems.Count)
            {
                return "";
            }
            return Items[pY].SubItems[pX].Text;
        }
        private bool LeftCheck(int pX, int pY)
        {
            // A line marks a change: a filled cell next to an empty one, on either side, gives
            // true, while two filled or two empty cells give false. In column 0 the line is drawn
            // only for filled cells.
            bool cell = GetTextAt(pX, pY) != "";
            if (pX > 0)
            {
                bool left = GetTextAt(pX - 1, pY) != "";
                return (cell && !left || !cell && left);
            }
            return cell;
        }
        private bool BottomCheck(int pX, int pY)
        {
            bool cell = GetTextAt(pX, pY) != "";
            // Except on the last row, a group end forces the line; otherwise the line marks a
            // change against the cell below. Example: filled over empty gives a line, filled over
            // filled does not. The last row draws it only under filled cells.
            if (pY < Items.Count - 1)
            {
                if (EndOfItem(pY))
                {
                    return true;
                }
                else
                {
                    bool below = GetTextAt(pX, pY + 1) != "";
                    return (cell && !below || !cell && below);
                }
            }
            return cell;
        }
        private bool TopCheck(int pX, int pY)
        {
            // Only row 0 draws a top line, for its filled cells. Every other top edge is the
            // bottom line of the row above.
            if (pY == 0)
            {
                return GetTextAt(pX, pY) != "";
            }
            else
            {
                return false;
            }
        }
        private bool RightCheck(int pX, int pY)
        {
            // Only the last column draws a right edge, for its filled cells. Inner right edges are
            // drawn as the next cell's left edge.
            if (pX == Columns.Count - 1)
            {
                return GetTextAt(pX, pY) != "";
            }
            else
            {
                return false;
            }
        }
    }
}
