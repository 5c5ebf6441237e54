/*
 * Builds and lays out a column of queue bars with text labels for the ONU queue maps. Setting
 * NumQueues replaces all children with one queue and one label per index. Layout then sizes the
 * set and places each pair in the set's own coordinates, and GetQueueConnectPoint gives the
 * matching attachment point for callers. Layout has to run again after NumQueues or LabelsOnRight
 * changes.
 */
using System.Collections.Generic;
using System.Drawing;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
    /// <summary>
    /// A column of NumQueues queue bars, each with a "Q n" label on the right or left. Layout sizes
    /// the set to ProvWidth x ProvHeight at its Bounds location; queues connect on the side away
    /// from the labels.
    /// </summary>
    public class QueueSetGliph : Gliph
    {
        public static readonly Font SmallFont = new Font(FontFamily.GenericSansSerif, 6.5f);

        private const int QUEUE_WIDTH = 40;
        private const int QUEUE_HEIGHT = 10;
        private const int QUEUE_GAP = 2;
        private const int LBL_WIDTH = 18;
        private const int LBL_GAP = 2;

        private List<QueueGliph> _queues = new List<QueueGliph>();
        private List<TextGliph> _labels = new List<TextGliph>();

        public bool LabelsOnRight = true;

        public QueueSetGliph(Gliph pParent)
            : base(pParent)
        {
        }

        public int NumQueues
        {
            get { return _queues.Count; }
            set
            {
                // Any other children are dropped as well; Children ends up alternating queue and
                // label for indices 0, 1 and so on.
                Children.Clear();
                _queues.Clear();
                _labels.Clear();
                for (int i = 0; i < value; i++)
                {
                    QueueGliph q = new QueueGliph(this);
                    TextGliph t = new TextGliph(this);
                    t.Text = Loc.Str("strQShort") + i;
                    t.Font = SmallFont;
                    t.VerticalAlignment = StringAlignment.Center;
                    _queues.Add(q);
                    _labels.Add(t);
                    Children.Add(q);
                    Children.Add(t);
                }
            }
        }

        public int ProvWidth
        {
            get { return QUEUE_WIDTH + LBL_GAP + LBL_WIDTH; }
        }

        public int ProvHeight
        {
            // Height of n bars with gaps only between them: 3 queues give 3 * 12 - 2 = 34, and no
            // queues give 0.
            get { return _queues.Count == 0 ? 0 : _queues.Count * (QUEUE_HEIGHT + QUEUE_GAP) - QUEUE_GAP; }
        }

        public int CenterY
        {
            get { return Bounds.Y + ProvHeight / 2; }
        }

        public QueueGliph GetQueue(int pQueue)
        {
            return _queues[pQueue];
        }

        public Point GetQueueConnectPoint(int pQueue)
        {
            // In the set's own coordinates, on the side away from the labels: queue 2 with labels
            // on the right is at (0, 2 * 12 + 5) = (0, 29).
            return new Point(LabelsOnRight ? 0 : ProvWidth, pQueue * (QUEUE_HEIGHT + QUEUE_GAP) + QUEUE_HEIGHT / 2);
        }

        protected override void DrawSingle(Graphics pGraphics)
        {
        }

        public override void Layout()
        {
            Bounds = new Rectangle(Bounds.X, Bounds.Y, ProvWidth, ProvHeight);
            // With labels on the left, the label takes x 0 to 18 and the queue starts at 20; label
            // text aligns toward the queue.
            int queueX = LabelsOnRight ? 0 : LBL_WIDTH + LBL_GAP;
            int lblX = LabelsOnRight ? QUEUE_WIDTH + LBL_GAP : 0;
            for (int i = 0; i < _queues.Count; i++)
            {
                int y = i * (QUEUE_HEIGHT + QUEUE_GAP);
                _queues[i].Bounds = new Rectangle(queueX, y, QUEUE_WIDTH, QUEUE_HEIGHT);
                _queues[i].Layout();
                _labels[i].Bounds = new Rectangle(lblX, y, LBL_WIDTH, QUEUE_HEIGHT);
                _labels[i].HorizontalAlignment = LabelsOnRight ? StringAlignment.Near : StringAlignment.Far;
            }
        }
    }
}
