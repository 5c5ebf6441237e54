using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SharedControls
{
    /// <summary>
    /// A progress bar with a gradient fill and a centered text label.
    /// </summary>
    [DefaultProperty("Label")]
    public class LabeledProgressBar : System.Windows.Forms.UserControl, ILocalizable
    {
        #region Private Members

        private Color _foreColorLeft = Color.Blue;

        /// <summary>
        /// Gets or sets the color on the left end of the progress bar.
        /// </summary>
        [Category("Appearance")]
        [Description("The color at the far left of the progress bar.")]
        public Color ForeColorLeft
        {
            get
            {
                return _foreColorLeft;
            }
            set
            {
                _foreColorLeft = value;
                Refresh();
            }
        }

        private Color _foreColorRight = Color.Blue;

        /// <summary>
        /// Gets or sets the color on the right end of the progress bar.
        /// </summary>
        [Category("Appearance")]
        [Description("The color at the far right of the progress bar.")]
        public Color ForeColorRight
        {
            get
            {
                return _foreColorRight;
            }
            set
            {
                _foreColorRight = value;
                Refresh();
            }
        }

        private Color _borderColor = Color.Black;

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        [Category("Appearance")]
        [Description("The color of the border.")]
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                Refresh();
            }
        }

        private float _borderWidth = 1;
        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        [Category("Appearance")]
        [Description("The width of the border.")]
        [DefaultValue(1)]
        public float BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
                Refresh();
            }
        }

        private int _min = 0;

        /// <summary>
        /// Gets or sets the minimum value of the progress bar.
        /// </summary>
        [Category("Data")]
        [Description("The minimum value of the progress bar.")]
        [DefaultValue(0)]
        public int Min
        {
            get
            {
                return _min;
            }
            set
            {
                // Min, Current and Max always keep Min <= Current <= Max. A setter that would
                // break this is silently ignored, so callers widening a range must set Max before
                // raising Current, and lower Current before raising Min.
                if (value > _current || value > _max)
                {
                    // Can't do this
                }
                else
                {
                    _min = value;
                    Refresh();
                }
            }
        }

        private int _max = 100;

        /// <summary>
        /// Gets or sets the maximum value of the progress bar.
        /// </summary>
        [Category("Data")]
        [Description("The maximum value of the progress bar.")]
        [DefaultValue(100)]
        public int Max
        {
            get
            {
                return _max;
            }
            set
            {
                // Rejected without error if the value is below Current or Min.
                if (value < _current || value < _min)
                {
                    // Can't do this
                }
                else
                {
                    _max = value;
                    Refresh();
                }
            }
        }

        private int _current = 0;

        /// <summary>
        /// Gets or sets the curent value of the progress bar.
        /// </summary>
        [Category("Data")]
        [Description("The current value of the progress bar.")]
        [DefaultValue(0)]
        public int Current
        {
            get
            {
                return _current;
            }
            set
            {
                // Values outside Min..Max are dropped, and Current keeps its old value.
                if (value < _min || value > _max)
                {
                    // Can't do this...
                }
                else
                {
                    _current = value;
                    Refresh();
                }
            }
        }

        private string _text;

        /// <summary>
        /// Gets or sets the label of the progress bar.
        /// </summary>
        [Category("Appearance")]
        [Description("The text label in the progress bar.")]
        [DefaultValue("")]
        public string Label
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                Refresh();
            }
        }
        #endregion
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Gets or sets the translated values for this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string[] LocalizableValues
        {
            get
            {
                // Exposes the label as the single translatable string.
                return new string[] { Label };
            }
            set
            {
                // Only an array of exactly one string is accepted. Any other length leaves the
                // label unchanged.
                if (value.Length == 1)
                {
                    Label = value[0];
                }
            }
        }

        #region Constructor and Destructor
        public LabeledProgressBar()
        {
            // UserPaint with double buffering, so OnPaint draws everything without flicker.
            // ResizeRedraw repaints the centred label after a resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion


        private void InitializeComponent()
        {
            // 
            // LabeledProgressBar
            // 
            this.Name = "LabeledProgressBar";
            this.Size = new System.Drawing.Size(248, 16);
        }
        #region Event Handlers

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            RectangleF fr = new RectangleF(r.X, r.Y, r.Width, r.Height);
            e.Graphics.FillRectangle(new SolidBrush(BackColor), fr);
            // Nothing is filled at Min. This test also makes Max - Min nonzero for the division
            // below.
            if (Current > Min && Current <= Max)
            {
                // The gradient spans the whole bar, not just the filled part, so each colour stays
                // tied to its position.
                Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(fr, ForeColorLeft, ForeColorRight, 0f);
                // The fraction of the range reached. With Min 0, Max 200 and Current 50, the ratio
                // is 0.25.
                float ratio = (float)(Current - Min) / (float)(Max - Min);
                RectangleF fill = new RectangleF(fr.X, fr.Y, fr.X + ratio*fr.Width,
                    fr.Height);
                e.Graphics.FillRectangle(b, fill);
            }

            // The label is centred both ways from its measured size. It is drawn over the fill and
            // before the border.
            SizeF size = e.Graphics.MeasureString(Label, Font);
            PointF pt = new PointF(fr.X + (fr.Width - size.Width)/2,
                fr.Y + (fr.Height - size.Height)/2);
            e.Graphics.DrawString(Label, Font, new SolidBrush(ForeColor), pt);
            // Width and height are reduced by 1 because DrawRectangle also draws the right and
            // bottom edge pixels.
            e.Graphics.DrawRectangle(new Pen(BorderColor, BorderWidth),
                fr.X, fr.Y, fr.Width-1, fr.Height-1);
        }

        #endregion
    }
}
