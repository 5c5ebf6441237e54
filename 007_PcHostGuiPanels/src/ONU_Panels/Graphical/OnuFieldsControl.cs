/*
 * Draws a layer's fields as rows of 64 bits under a bit-numbered ruler, and lets the user drag out
 * a bit range that it reports as a 32-bit word index, an offset from that word's right-hand end
 * and a width. The selection is kept as a start tic and a signed length, which is negative after a
 * leftward drag. GetAbsSelection turns that pair into a forward range, and the DWord, BitOffset
 * and BitWidth properties are computed from that range and write back into it. Mouse down anchors
 * the start, mouse moves while the button is held reshape the range through
 * CommitChangesFromMouse, and mouse up raises ValueChanged. Paint runs the fill, cursor, ruler and
 * field outlines in that order, so the outlines and ruler sit on top of the green fill.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PcHostGui.Panels.ONU_Panels.Graphical
{
    [DefaultEvent("ValueChanged")]
    public class OnuFieldsControl : Panel
    {
        /// <summary>
        /// Each drawn row holds two 32-bit words; DWord, BitOffset and CommitChangesFromMouse split
        /// rows at multiples of 32.
        /// </summary>
        private const int BITS_PER_LINE = 64;
        private const int PIXELS_PER_LINE_Y = 20;
        private const int LABELS_AT_MULTIPLE = 8;
        private const int SMALL_TICS_AT_MULTIPLE = 1;
        private const int BIG_TICS_AT_MULTIPLE = 8;
        private const int X_OFFSET = 8;
        private const int RULER_Y_OFFSET = 0;
        /// <summary>
        /// Field rows start 24 pixels down, below the ruler line at y 16 and its labels.
        /// </summary>
        private const int LAYERS_Y_OFFSET = 24;

        /// <summary>
        /// Not a constant despite the name: OnSizeChanged recomputes it from the control's width,
        /// and every x position and mouse-to-bit conversion scales by it.
        /// </summary>
        private int PIXELS_PER_BIT_X = 7;

        private static readonly Font LABEL_FONT;
        private static readonly Font LAYER_FONT;
        private static readonly Font WARNING_FONT;
        private static readonly string WARNING_STRING = Localization.Loc.Str("strOnuFldsMapWarn");

        private static readonly Brush HIGHLIGHT_BG_BRUSH;
        private static readonly Pen HIGHLIGHT_FG_PEN;
        private static readonly Pen CURSOR_LINE_PEN;

        /// <summary>
        /// The fonts, pens and brush are built once and shared by all instances.
        /// </summary>
        static OnuFieldsControl()
        {
            LABEL_FONT = new Font(FontFamily.GenericSansSerif, 7.0F);
            LAYER_FONT = new Font(FontFamily.GenericSansSerif, 7.0F);
            WARNING_FONT = new Font(FontFamily.GenericSansSerif, 12.0F);
            HIGHLIGHT_BG_BRUSH = new SolidBrush(Color.PaleGreen);
            HIGHLIGHT_FG_PEN = new Pen(Color.Green);
            CURSOR_LINE_PEN = new Pen(Color.DarkGreen);
            CURSOR_LINE_PEN.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        }

        public OnuFieldsControl()
        {
            // User painting with double buffering draws each frame off-screen, and ResizeRedraw
            // repaints on resize so a new bit scale shows at once.
            this.SetStyle(ControlStyles.UserPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.DoubleBuffer, true);
            // Sets PIXELS_PER_BIT_X from the starting width instead of leaving it at 7.
            OnSizeChanged(EventArgs.Empty);
        }

        private EventHandler _valueChanged;

        [Description("Called whenever the user changes a value.")]
        public event EventHandler ValueChanged
        {
            add
            {
                _valueChanged += value;
            }
            remove
            {
                _valueChanged -= value;
            }
        }

        private bool _readOnly = false;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                // Turning read-only on drops the hover cursor and any drag in progress. The mouse
                // handlers then return before calling base, so this control's MouseMove,
                // MouseDown, MouseUp and MouseLeave events are not raised either.
                if (_readOnly)
                {
                    _mousePos = new Point(-1, -1);
                    _mouseDown = false;
                }
            }
        }

        /// <summary>
        /// When non-null, OnPaint shows this text instead of the bit map.
        /// </summary>
        private string _overrideString = null;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string OverrideString
        {
            get
            {
                return _overrideString;
            }
            set
            {
                _overrideString = value;
            }
        }

        /// <summary>
        /// Layer number passed to Layer.GetLayerForNumber; -1 means no layer and paints the warning
        /// text.
        /// </summary>
        int _layer = -1;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Layer
        {
            get
            {
                return _layer;
            }
            set
            {
                _layer = value;
            }
        }

        /// <summary>
        /// The start is a tic, meaning a bit boundary with 0 at the left of the first row, and the
        /// length is signed.
        /// </summary>
        int _selectionStart = 0;
        int _selectionLength = 0;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int DWord
        {
            get
            {
                int absStart, absLength;
                GetAbsSelection(out absStart, out absLength);
                if ((absStart < 0) || (absLength < 0))
                {
                    return -1;
                }
                // Word index counts from the left: tics 0 to 31 are word 0, 32 to 63 are word 1,
                // and 64 to 95 are word 2 on the second row.
                return absStart / 32;
            }
            set
            {
                AbsolutifySelection();
                // Offset and width are read before the start moves, so only the word changes.
                // Example: offset 24, width 4 and new word 1 give start 32 + (32 - 24 - 4) = 36.
                int oldBitOffset = this.BitOffset;
                int oldBitWidth = this.BitWidth;
                _selectionStart = (value * 32) + (32 - oldBitOffset - oldBitWidth);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int BitOffset
        {
            get
            {
                int absStart, absLength;
                GetAbsSelection(out absStart, out absLength);
                if ((absStart < 0) || (absLength < 0))
                {
                    return -1;
                }
                int dword = this.DWord;
                int tempStart = absStart - (dword * 32);
                int tempEnd = tempStart + absLength;
                // Offset is the distance from the selection's right end to the word's right end,
                // which matches the ruler's numbering from the right. Example: absStart 36 and
                // length 4 give dword 1, tempEnd 8 and offset 24.
                return 32 - (tempEnd);
            }
            set
            {
                AbsolutifySelection();
                int dword = this.DWord;
                int oldBitWidth = this.BitWidth;
                // Keeps the word and width, and moves the start so the right end sits value bits
                // from the word's right end.
                _selectionStart = (dword * 32) + (32 - value - oldBitWidth);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BitWidth
        {
            get
            {
                int absStart, absLength;
                GetAbsSelection(out absStart, out absLength);
                if ((absStart < 0) || (absLength < 0))
                {
                    return -1;
                }
                return absLength;
            }
            set
            {
                AbsolutifySelection();
                // Moving the start by the change in width keeps the right end fixed, so the offset
                // is unchanged. Example: start 36 and length 4 set to width 8 give start 32 and
                // length 8, still ending at 40.
                _selectionStart -= (value - _selectionLength);
                _selectionLength = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);

            // Override text takes precedence; with no layer or a negative start, the stock warning
            // shows instead of the grid.
            if (_overrideString != null)
            {
                DrawWarning(e.Graphics, _overrideString);
            }
            else if ((_layer < 0) || (_selectionStart < 0))
            {
                DrawWarning(e.Graphics, WARNING_STRING);
            }
            else
            {
                FillSelection(e.Graphics);
                DrawMouseCursor(e.Graphics);
                DrawRuler(e.Graphics);
                DrawLayers(e.Graphics);
            }
        }

        private void DrawWarning(Graphics pGraphics, string pStr)
        {
            int width = PIXELS_PER_BIT_X * BITS_PER_LINE;
            // Centring halves the span from 0 to X_OFFSET plus the grid width. centerY is a fixed
            // 104, so the text sits around y 52 whatever the control's height.
            int centerX = X_OFFSET + width;
            int centerY = 104;
            SizeF sizef = pGraphics.MeasureString(pStr, WARNING_FONT);
            pGraphics.DrawString(pStr, WARNING_FONT, Brushes.Black, (float)((centerX - (int)sizef.Width) / 2), (float)((centerY - (int)sizef.Height) / 2));
        }

        /// <summary>
        /// Stores the forward form of the selection, so the setters can treat _selectionStart as
        /// the left end.
        /// </summary>
        private void AbsolutifySelection()
        {
            int absStart;
            int absLength;
            GetAbsSelection(out absStart, out absLength);
            _selectionStart = absStart;
            _selectionLength = absLength;
        }

        private void GetAbsSelection(out int pStart, out int pLen)
        {
            pStart = _selectionStart;
            pLen = _selectionLength;

            if (pStart < 0)
            {
                // do nothing: invalid selection
            }
            else
            {
                // A negative length means the start is the right end. Example: start 40 with
                // length -8 becomes start 32 with length 8.
                if (_selectionLength < 0)
                {
                    pStart = pStart + _selectionLength;
                    pLen = pLen * -1;
                }
            }
        }

        private int GetAbsTicForMouse()
        {
            int tic = GetTicForMouse();
            int line = GetLineForMouse();
            // Line is -1 whenever the layer lookup returns null, so the layer is non-null below.
            if ((tic < 0) || (line < 0))
            {
                return -1;
            }

            Layer layer = PcHostGui.Layer.GetLayerForNumber(_layer);

            int rv = tic + (line * BITS_PER_LINE);

            // A position past the last field is clamped to TotalBitCount, including the extra row
            // GetLineForMouse reports for a pointer exactly at yMax.
            if (rv > layer.TotalBitCount)
            {
                return layer.TotalBitCount;
            }

            return rv;
        }

        private int GetTicForMouse()
        {
            int xMax = X_OFFSET + (PIXELS_PER_BIT_X * BITS_PER_LINE);
            if (_mousePos.X < X_OFFSET)
            {
                return -1;
            }

            if (_mousePos.X > xMax)
            {
                return -1;
            }

            // Rounds to the nearest bit boundary rather than the bit under the pointer, so values
            // run from 0 to 64. Example: at 7 pixels per bit, 10 pixels in gives 1.43 and tic 1,
            // while 11 pixels gives 1.57 and tic 2.
            double dubTic = (double)(_mousePos.X - X_OFFSET) / (double)PIXELS_PER_BIT_X;
            return (int)Math.Round(dubTic, 0);
        }

        private int GetLineForMouse()
        {
            Layer layer = PcHostGui.Layer.GetLayerForNumber(_layer);

            if (layer != null)
            {
                // Rows needed is the bit count divided by 64, rounded up; for example, 100 bits
                // need 2 rows.
                int lines = ((layer.TotalBitCount + BITS_PER_LINE - 1) / BITS_PER_LINE);
                int yMax = LAYERS_Y_OFFSET + (lines * PIXELS_PER_LINE_Y);

                if (_mousePos.Y < LAYERS_Y_OFFSET)
                {
                    return -1;
                }

                // The test is inclusive, so a pointer exactly on yMax yields a row index equal to
                // the row count.
                if (_mousePos.Y > yMax)
                {
                    return -1;
                }

                return ((_mousePos.Y - LAYERS_Y_OFFSET) / PIXELS_PER_LINE_Y);
            }

            return -1;
        }

        private void DrawMouseCursor(Graphics pGraphics)
        {
            Layer layer = PcHostGui.Layer.GetLayerForNumber(_layer);

            if (layer != null)
            {
                int lines = ((layer.TotalBitCount + BITS_PER_LINE - 1) / BITS_PER_LINE);
                int yMax = LAYERS_Y_OFFSET + (lines * PIXELS_PER_LINE_Y);

                int tic = GetTicForMouse();
                // Only x is checked, so the dashed line spans the full height of the rows even
                // while the pointer is above or below them. OnMouseLeave sets x to -1 to hide it.
                if (tic >= 0)
                {
                    int x = X_OFFSET + (tic * PIXELS_PER_BIT_X);
                    int y = LAYERS_Y_OFFSET;
                    int y1 = yMax;

                    pGraphics.DrawLine(CURSOR_LINE_PEN, x, y, x, y1);
                }
            }
        }

        private void DrawRuler(Graphics pGraphics)
        {
            int textY = RULER_Y_OFFSET + 1;

            int y = RULER_Y_OFFSET + 16;
            int tic1 = y - 3;
            int tic2 = y + 3;

            int tic3 = y - 2;
            int tic4 = y + 2;

            int width = PIXELS_PER_BIT_X * BITS_PER_LINE;
            pGraphics.DrawLine(Pens.Black, X_OFFSET, y, X_OFFSET + width, y);

            for (int i = 0; i <= BITS_PER_LINE; i++)
            {
                // Big tics every 8 bits are 6 pixels tall; the others are 4.
                if ((i % BIG_TICS_AT_MULTIPLE) == 0)
                {
                    pGraphics.DrawLine(Pens.Black, X_OFFSET + (i * PIXELS_PER_BIT_X), tic1, X_OFFSET + (i * PIXELS_PER_BIT_X), tic2);
                }
                else if ((i % SMALL_TICS_AT_MULTIPLE) == 0)
                {
                    pGraphics.DrawLine(Pens.Black, X_OFFSET + (i * PIXELS_PER_BIT_X), tic3, X_OFFSET + (i * PIXELS_PER_BIT_X), tic4);
                }

                if ((i % LABELS_AT_MULTIPLE) == 0)
                {
                    // Labels count down from 64 at the left to 0 at the right, so bit numbers grow
                    // leftward.
                    int bitNo = BITS_PER_LINE - i;
                    string sBitNo = bitNo.ToString();
                    SizeF strSize = pGraphics.MeasureString(sBitNo, LABEL_FONT);
                    int x = X_OFFSET + (i * PIXELS_PER_BIT_X);
                    int drawX = x - ((int)strSize.Width / 2);
                    pGraphics.DrawString(sBitNo, LABEL_FONT, Brushes.Black, (float)drawX, (float)textY);
                }
            }
        }

        private void FillSelection(Graphics pGraphics)
        {
            Layer layer = PcHostGui.Layer.GetLayerForNumber(_layer);

            // A zero-length selection draws nothing.
            if ((layer != null) && (_selectionStart >= 0) && (_selectionLength != 0))
            {
                int absStart, absLen;
                GetAbsSelection(out absStart, out absLen);

                for (int i = absStart; i < (absStart + absLen); i++)
                {
                    // Bits past 63 wrap onto the next row in the same column.
                    int line = i / BITS_PER_LINE;
                    int relTic = i % BITS_PER_LINE;
                    Rectangle rect = new Rectangle(X_OFFSET + (relTic * PIXELS_PER_BIT_X), LAYERS_Y_OFFSET + (line * PIXELS_PER_LINE_Y), PIXELS_PER_BIT_X, PIXELS_PER_LINE_Y);
                    pGraphics.FillRectangle(HIGHLIGHT_BG_BRUSH, rect);

                    // Edge lines go only at the left of the first bit and the right of the last.
                    if (i == absStart)
                    {
                        pGraphics.DrawLine(HIGHLIGHT_FG_PEN, rect.Left, rect.Top, rect.Left, rect.Bottom);
                    }

                    if (i == ((absLen + absStart) - 1))
                    {
                        pGraphics.DrawLine(HIGHLIGHT_FG_PEN, rect.Right, rect.Top, rect.Right, rect.Bottom);
                    }
                }
            }
        }

        private void DrawLayers(Graphics pGraphics)
        {
            Layer layer = PcHostGui.Layer.GetLayerForNumber(_layer);

            if (layer != null)
            {
                // Fields are laid out in the layer's order from the top-left, with ticNo as the
                // running column.
                int lineNo = 0;

                int ticNo = 0;
                for (int i = 0; i < layer.Count; i++)
                {
                    int intLength = layer[i].Width;
                    string sLength = layer[i].DisplayName;
                    bool doneDrawing = false;

                    while (!doneDrawing)
                    {
                        int testAmt = ticNo + intLength;
                        // A field that reaches or passes the row's end is drawn up to the edge and
                        // labelled, and its remainder is carried to the next row. Example: at
                        // column 60, a 10-bit field draws 4 bits, then 6 bits on the next row,
                        // each piece with its name.
                        if (testAmt >= BITS_PER_LINE)
                        {
                            if (BITS_PER_LINE > ticNo)
                            {
                                Rectangle rect = new Rectangle(X_OFFSET + (PIXELS_PER_BIT_X * ticNo), LAYERS_Y_OFFSET + (PIXELS_PER_LINE_Y * lineNo), PIXELS_PER_BIT_X * (BITS_PER_LINE - ticNo), PIXELS_PER_LINE_Y);
                                SizeF ptz = pGraphics.MeasureString(sLength, LAYER_FONT);
                                pGraphics.DrawString(sLength, LAYER_FONT, Brushes.Black, (float)(rect.X + ((rect.Width - (int)ptz.Width) / 2)), (float)(rect.Y + ((rect.Height - (int)ptz.Height) / 2)));
                                pGraphics.DrawRectangle(Pens.Black, rect);
                            }
                            intLength -= (BITS_PER_LINE - ticNo);
                            ticNo = 0;
                            lineNo++;
                        }
                        else
                        {
                            // A field that ended exactly at the row's end arrives here with 0 bits
                            // left and draws nothing, leaving the column at 0 of the new row.
                            if (intLength > 0)
                            {
                                Rectangle rect = new Rectangle(X_OFFSET + (PIXELS_PER_BIT_X * ticNo), LAYERS_Y_OFFSET + (PIXELS_PER_LINE_Y * lineNo), PIXELS_PER_BIT_X * intLength, PIXELS_PER_LINE_Y);
                                SizeF ptz = pGraphics.MeasureString(sLength, LAYER_FONT);
                                pGraphics.DrawString(sLength, LAYER_FONT, Brushes.Black, (float)(rect.X + ((rect.Width - (int)ptz.Width) / 2)), (float)(rect.Y + ((rect.Height - (int)ptz.Height) / 2)));
                                pGraphics.DrawRectangle(Pens.Black, rect);
                            }
                            ticNo += intLength;
                            doneDrawing = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A multiple of 64 is both the right edge of one row and the left edge of the next, so it
        /// matches either row. Example: 64 and 10 count as one row, and so do 64 and 100.
        /// </summary>
        private static bool OnSameDoubleDWord(int pVal1, int pVal2)
        {
            if ((pVal1 % BITS_PER_LINE) == 0)
            {
                if ((pVal2 / BITS_PER_LINE) == ((pVal1 - 1) / BITS_PER_LINE))
                {
                    return true;
                }
            }
            if ((pVal2 % BITS_PER_LINE) == 0)
            {
                if ((pVal1 / BITS_PER_LINE) == ((pVal2 - 1) / BITS_PER_LINE))
                {
                    return true;
                }
            }
            return ((pVal1 / BITS_PER_LINE) == (pVal2 / BITS_PER_LINE));
        }

        private void CommitChangesFromMouse(bool pMouseWasDown)
        {
            int absPos = GetAbsTicForMouse();
            if (absPos >= 0)
            {
                // The anchor is shifted by whole rows toward the pointer until both sit on one
                // row, so a drag stays on one row at the anchor's column. Example: start 10 with
                // the pointer at 140 gives start 74, then 138, with length 2.
                _selectionLength = absPos - _selectionStart;
                while (!OnSameDoubleDWord(_selectionStart, absPos))
                {
                    if (_selectionLength > 0)
                    {
                        _selectionStart += BITS_PER_LINE;
                        _selectionLength -= BITS_PER_LINE;
                    }
                    else
                    {
                        _selectionStart -= BITS_PER_LINE;
                        _selectionLength += BITS_PER_LINE;
                    }
                }

                // If the range crosses a 32-bit boundary, the anchor jumps to it, keeping only the
                // part in the pointer's word. Example: 20 to pointer 40 becomes 32 to 40, and 40
                // to pointer 20 becomes start 32 with length -12, which is 20 to 32.
                int firstSplitBit = -1;

                int absStart, absLen;
                GetAbsSelection(out absStart, out absLen);
                for (int i = absStart; i < (absStart + absLen); i++)
                {
                    // A boundary at the start does not split the range, and neither does one at
                    // the end, since the loop stops before it.
                    if (i != absStart)
                    {
                        if ((i % 32) == 0)
                        {
                            firstSplitBit = i;
                            break;
                        }
                    }
                }

                if (firstSplitBit >= 0)
                {
                    _selectionLength -= (firstSplitBit - _selectionStart);
                    _selectionStart = firstSplitBit;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_readOnly)
            {
                return;
            }
            else
            {
                _mousePos = new Point(e.X, e.Y);
                // The hover position is always updated and repainted; the selection changes only
                // while a drag is active.
                if (_mouseDown)
                {
                    CommitChangesFromMouse(false);
                }
                this.Invalidate();
                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (_readOnly)
            {
                return;
            }
            else
            {
                // Leaving ends the drag without raising ValueChanged, and the selection stays as
                // it was at the last move.
                _mouseDown = false;
                _mousePos = new Point(-1, -1);
                this.Invalidate();
                base.OnMouseLeave(e);
            }
        }

        private bool _mouseDown = false;
        private Point _mousePos = new Point(-1, -1);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_readOnly)
            {
                return;
            }
            else
            {
                int absPos = GetAbsTicForMouse();

                // A press off the grid neither starts a drag nor clears the current selection.
                if (absPos >= 0)
                {
                    _selectionStart = absPos;
                    _selectionLength = 0;
                    _mouseDown = true;
                }
                CommitChangesFromMouse(true);

                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_readOnly)
            {
                return;
            }
            else
            {
                _mouseDown = false;
                base.OnMouseUp(e);
                // Raised on each release while not read-only, whether or not the selection
                // changed.
                OnValueChanged();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            int test;
            int mult = 0;
            do
            {
                mult++;
                test = (X_OFFSET * 2) + (mult * BITS_PER_LINE);
            } while (test < this.Width);
            // Finds the largest whole pixels-per-bit for which two margins plus 64 bits stay
            // narrower than the control. Example: width 496 tests 464 at 7 and 528 at 8, giving 7;
            // widths up to 80 give 0.
            mult--;

            PIXELS_PER_BIT_X = mult;
        }

        private void OnValueChanged()
        {
            // Copying the delegate first means an unsubscribe between the null test and the call
            // cannot leave it null.
            EventHandler temp = _valueChanged;
            if (temp != null)
            {
                temp(this, EventArgs.Empty);
            }
        }
    }
}
