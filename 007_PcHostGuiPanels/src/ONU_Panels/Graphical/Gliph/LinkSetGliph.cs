/*
 * Draws a column of queue-set glyphs, one per link, each with a text label on its left and a
 * split-pointer glyph at the far left joining them. Setting NumQueueSets rebuilds every child, so
 * Layout must run afterwards. Layout stacks each queue set and label from top to bottom, records
 * the label midpoints for the splitter, sizes this glyph, and then lays out the splitter.
 */
using System.Collections.Generic;
using System.Drawing;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
    public class LinkSetGliph : Gliph
    {
        #region Constructor
        public LinkSetGliph(Gliph pParent)
            : base(pParent)
        {
        }
        #endregion

        #region Public Attributes
        public int NumQueueSets
        {
            get { return _queueSets.Count; }
            // Setting the count discards and recreates every child, including the splitter.
            set { Repopulate(value); }
        }

        public int CenterY
        {
            // The splitter sits at local Y 0, so adding Bounds.Y converts its center to the
            // parent's coordinates.
            get { return Bounds.Y+_splitter.CenterY; }
        }

        public int ProvWidth
        {
            // The width comes from the first queue set only, so at least one must exist: 6 + 2 +
            // 11 + 2 = 21 plus that width.
            get { return _queueSets[0].ProvWidth + GAP_BETWEEN_Q_SET_AND_LBL + LBL_WIDTH + GAP_BETWEEN_LBL_AND_SPLITTER + SPLITTER_WIDTH; }
        }

        public int ProvHeight
        {
            get
            {
                int aProvWidth = 0;
                foreach (QueueSetGliph g in _queueSets)
                {
                    aProvWidth += g.ProvHeight;
                }
                // Sums the heights and adds YGap between neighbours; for example, three sets 20
                // high with YGap 6 give 60 + 12 = 72.
                return aProvWidth + YGap * (NumQueueSets - 1);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The index is the zero-based link number, and List throws outside 0..NumQueueSets-1.
        /// </summary>
        public QueueSetGliph GetQueueSet(int pLinkNum)
        {
            return _queueSets[pLinkNum];
        }
        #endregion

        #region UI Overrides
        protected override void DrawSingle(Graphics pGraphics)
        {
            
        }

        public override void Layout()
        {
            int aSplitterX = 0;
            // Label X is 0 + 6 + 2 = 8, and queue X is 8 + 11 + 2 = 21.
            int aLblX = aSplitterX + SPLITTER_WIDTH + GAP_BETWEEN_LBL_AND_SPLITTER;
            int aQueueX = aLblX + LBL_WIDTH + GAP_BETWEEN_Q_SET_AND_LBL;
            int aCur=0;
            List<int> aMultisY = new List<int>();
            for (int i = 0; i < NumQueueSets; i++)
            {
                // The zero size is replaced by the queue set's own Layout, and the label then
                // reuses the resulting height.
                _queueSets[i].Bounds = new Rectangle(aQueueX, aCur, 0, 0);
                _queueSets[i].Layout();
                _labels[i].Bounds = new Rectangle(aLblX, aCur, LBL_WIDTH, _queueSets[i].Bounds.Height);
                _labels[i].VerticalAlignment = StringAlignment.Center;
                _labels[i].Layout();
                // Each label's vertical midpoint becomes one multi end of the splitter.
                aMultisY.Add(_labels[i].Bounds.Y + _labels[i].Bounds.Height/2);
                aCur += _queueSets[i].Bounds.Height+YGap;
            }
            // This must follow the loop, because ProvHeight reads the queue-set heights computed
            // there.
            Bounds = new Rectangle(Bounds.X, Bounds.Y, ProvWidth, ProvHeight);


            _splitter.Bounds = new Rectangle(aSplitterX, 0, SPLITTER_WIDTH, Bounds.Height);
            _splitter.MultiX = aLblX - 1;
            _splitter.MultiY = aMultisY;
            _splitter.SingleX = 0;
            // CenterY is read after the splitter's Bounds are set above, so the single end meets
            // its middle.
            _splitter.SingleY = _splitter.CenterY;
            _splitter.Layout();

            
        }

        private void Repopulate(int pNumQueues)
        {
            Children.Clear();
            _splitter = new SplitPointerGliph(this);
            _splitter.ArrowAtMultis = false;
            _splitter.ArrowAtSingle = false;
            _splitter.SplitPoint = SPLITTER_SPLIT_POINT;
            _splitter.CornerRadius = SPLITTER_CORNER_RADIUS;
            Children.Add(_splitter);

            _queueSets.Clear();
            _labels.Clear();
            for (int i = 0; i < pNumQueues; i++)
            {
                QueueSetGliph aQueueSet = new QueueSetGliph(this);
                aQueueSet.LabelsOnRight = false;
                // Queue counts cycle 1, 2, 3, 1, ... by index.
                aQueueSet.NumQueues = i % 3 + 1;
                Children.Add(aQueueSet);
                _queueSets.Add(aQueueSet);

                TextGliph aLabel = new TextGliph(this);
                // Each label is a localized prefix followed by the zero-based link index.
                aLabel.Text = Loc.Str("strOnuPrtMapLnk") + i.ToString();
                aLabel.Font = QueueSetGliph.SmallFont;
                Children.Add(aLabel);
                _labels.Add(aLabel);
            }
        }
        #endregion

        #region Private Variables
        private List<QueueSetGliph> _queueSets = new List<QueueSetGliph>();
        private List<TextGliph> _labels = new List<TextGliph>();
        private SplitPointerGliph _splitter = null;
        #endregion

        #region Private and Protected Constants
        private const int GAP_BETWEEN_Q_SET_AND_LBL = 2;
        private const int LBL_WIDTH = 11;
        private const int GAP_BETWEEN_LBL_AND_SPLITTER = 2;
        private const int SPLITTER_SPLIT_POINT = 1;
        private const int SPLITTER_WIDTH = 6;
        private const int SPLITTER_CORNER_RADIUS = 2;

        /// <summary>
        /// Changing YGap takes effect only on the next Layout.
        /// </summary>
        public int YGap = 6;
        #endregion
    }
}
