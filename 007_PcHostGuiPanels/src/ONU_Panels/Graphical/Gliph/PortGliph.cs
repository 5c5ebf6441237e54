/*
 * Shows a port as a box with centred text, made of a rectangle child and a text child. The gliph
 * draws nothing itself. Layout sizes both children to the port's bounds and picks the border from
 * Selected.
 */
using System.Drawing;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
    public class PortGliph : Gliph
    {
        public static readonly Size DefaultSize = new Size(45, 22);

        private RectangleGliph _box;
        private TextGliph _txt;
        private int _portNum;

        public int PortNumber
        {
            get { return _portNum; }
            set
            {
                _portNum = value;
                // Port 0 gets the strOnuPrtMapEpn string and any other number gets
                // strOnuPrtMapUni; both are passed the number.
                _txt.Text = _portNum != 0 ? Loc.Str("strOnuPrtMapUni", _portNum) : Loc.Str("strOnuPrtMapEpn", _portNum);
            }
        }
        public bool Selected = false;

        public PortGliph(Gliph pParent)
            : base(pParent)
        {
            _box = new RectangleGliph(this);
            _txt = new TextGliph(this);

            _txt.HorizontalAlignment = StringAlignment.Center;
            _txt.VerticalAlignment = StringAlignment.Center;

            Children.Add(_box);
            Children.Add(_txt);

            // Runs the setter so the label has text from the start, so it must come after _txt is
            // created.
            PortNumber = 0;
        }
        
        protected override void DrawSingle(Graphics pGraphics)
        {
        }

        public override void Layout()
        {
            // Selected only takes effect here, so Layout must run again after it changes.
            _box.BorderPen = (Selected) ? new Pen(Color.Blue, 2) : Pens.Black;
            _box.Bounds = new Rectangle(new Point(0, 0), Bounds.Size);
            _txt.Bounds = _box.Bounds;
        }


    }
}
