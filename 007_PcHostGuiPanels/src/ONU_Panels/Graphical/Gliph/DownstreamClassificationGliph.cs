/*
 * Builds and lays out a diagram of downstream queueing: an EPON port on the left, a split pointer
 * fanning out to a column of queue sets, and one numbered user port per queue set on the right,
 * each joined to its set by a bent line. Layout rebuilds every user-side child gliph from the
 * queue configuration, sizes the gliph, stacks the queue sets, aims the EPON pointer at the queues
 * that port 0's rules target, hides sets with no queues and then repairs the selection. Clicks on
 * ports and queues update the shared selection fields and raise PortSelected or QueueSelected,
 * while the Selected* setters rerun the whole Layout.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
    /// <summary>
    /// Shows nothing until Layout runs; the constructor only creates the EPON port and pointer,
    /// which are reused across layouts while all user-side gliphs are recreated on each call.
    /// </summary>
    public class DownstreamClassificationGliph : Gliph
    {
        /// <summary>
        /// Layout widens the gliph to at least this many pixels before placing the user ports
        /// against its right edge.
        /// </summary>
        private const int MIN_WIDTH = 220;

        /// <summary>
        /// Margin kept from the left and right edges and above the first queue set.
        /// </summary>
        private const int GAP_ON_EDGE = 3;
        /// <summary>
        /// Vertical space after each stacked queue set; the total height holds one such gap per
        /// set.
        /// </summary>
        private const int GAP_BETWEEN_Q_SETS = 6;

        /// <summary>
        /// Horizontal run from the EPON port's right edge to the left edge of the queue-set column.
        /// </summary>
        private const int EPON_POINTER_LENGTH = 30;
        private const int EPON_POINTER_BEND = 6;
        private const int EPON_POINTER_SPLIT = 14;

        /// <summary>
        /// Created once in the constructor and reused by every Layout, unlike the user-side gliphs.
        /// </summary>
        private PortGliph _eponPort = null;
        private SplitPointerGliph _eponPointer = null;

        /// <summary>
        /// These three lists run in parallel: entry i of each belongs to queue set i, which Layout
        /// numbers as user port i + 1. Layout replaces them with new gliphs on every call.
        /// </summary>
        private List<PortGliph> _userPorts = new List<PortGliph>();
        private List<HorizontalLineGliph> _userPointers = new List<HorizontalLineGliph>();
        /// <summary>
        /// Zero-based queue-set indices that are hidden; unlike the lists above this survives
        /// Layout, so hidden sets stay out of the rebuilt children.
        /// </summary>
        private List<int> _invisiblePorts = new List<int>();
        
        private List<QueueSetGliph> _queueSets = new List<QueueSetGliph>();

        /// <summary>
        /// -1 means nothing is selected. The port is matched against PortGliph.PortNumber, while
        /// the set and queue are zero-based indices into _queueSets.
        /// </summary>
        private int _selectedPort = -1;
        private int _selectedQueueSet = -1;
        private int _selectedQueue = -1;

        // Models //

        public event EventHandler PortSelected;
        public event EventHandler QueueSelected;

        /// <summary>
        /// Setting any of these reruns Layout, which rebuilds the children and passes the selection
        /// through RefreshSelectedness, so the set and queue read back may differ from what was
        /// written.
        /// </summary>
        public int SelectedPort 
        { 
            get { return _selectedPort; }
            set { _selectedPort = value; Layout(); }
        }

        public int SelectedQueueSet 
        {
            get { return _selectedQueueSet; }
            set { _selectedQueueSet = value; Layout(); } 
        }

        public int SelectedQueue
        {
            get { return _selectedQueue; }
            set { _selectedQueue = value; Layout(); }
        }

        /// <summary>
        /// Takes the zero-based queue-set index, not the one-based PortNumber.
        /// </summary>
        public bool GetUserPortVisible(int pUserPort)
        {
            return !_invisiblePorts.Contains(pUserPort);
        }

        /// <summary>
        /// Records the choice and adds or removes the port, its line and its queue set as one
        /// group; the Contains check on the port keeps the trio from being added or removed twice.
        /// Indices beyond the current lists are only recorded, for Layout to read.
        /// </summary>
        public void SetUserPortVisible(int pUserPort, bool pVisible)
        {
            if (pVisible)
            {
                if (_invisiblePorts.Contains(pUserPort)) _invisiblePorts.Remove(pUserPort);

                if ((_userPorts != null) && (pUserPort < _userPorts.Count))
                {
                    if (!Children.Contains(_userPorts[pUserPort]))
                    {
                        Children.Add(_userPorts[pUserPort]);
                        Children.Add(_userPointers[pUserPort]);
                        Children.Add(_queueSets[pUserPort]);
                    }
                }
            }
            else
            {
                if (!_invisiblePorts.Contains(pUserPort)) _invisiblePorts.Add(pUserPort);

                if ((_userPorts != null) && (pUserPort < _userPorts.Count))
                {
                    if (Children.Contains(_userPorts[pUserPort]))
                    {
                        Children.Remove(_userPorts[pUserPort]);
                        Children.Remove(_userPointers[pUserPort]);
                        Children.Remove(_queueSets[pUserPort]);
                    }
                }
            }
        }

        private OnuQueueConfigTemplate _qConfig = null;
        private OnuOverallRulesTemplate _rules = null;
        private OnuInfoTemplate _info = null;

        /// <summary>
        /// base(null) gives this gliph no parent. The EPON pointer draws arrows only at its split
        /// ends, toward the queues.
        /// </summary>
        public DownstreamClassificationGliph(OnuQueueConfigTemplate pQConfig, OnuOverallRulesTemplate pRules, OnuInfoTemplate pInfo) : base(null)
        {
            _qConfig = pQConfig;
            _rules = pRules;
            _info = pInfo;

            
            _eponPort = new PortGliph(this);
            _eponPort.Bounds = new Rectangle(new Point(0, 0), PortGliph.DefaultSize);
            _eponPort.MouseDown += EponPort_MouseDown;


            _eponPointer = new SplitPointerGliph(this);
            _eponPointer.CornerRadius = 4;
            _eponPointer.BendPoint = EPON_POINTER_BEND;
            _eponPointer.SplitPoint = EPON_POINTER_SPLIT;
            _eponPointer.ArrowAtSingle = false;
            _eponPointer.ArrowAtMultis = true;

            _invisiblePorts = new List<int>();

            
        }

        /// <summary>
        /// Draws nothing itself; everything shown is a child gliph added by Layout.
        /// </summary>
        protected override void DrawSingle(Graphics pGraphics)
        {
           
        }

        public override void Layout()
        {
            // Starting from an empty child list means no gliph from an earlier layout stays on
            // screen; an empty configuration leaves the gliph blank.
            Children.Clear();

            // Bail out if no queues or no links are available.
            if ((_qConfig.Ports.Count == 0) || ((_qConfig.Links.Count == 0)))
            {
                return;
            }

            // Do the EPON side initially
            Children.Add(_eponPort);
            Children.Add(_eponPointer);

            // Create the user pointers and the port gliphs
            _userPorts = new List<PortGliph>();
            // Fresh gliphs on each call, so the mouse handlers attached below belong only to this
            // layout's objects.
            _userPointers = new List<HorizontalLineGliph>();
            _queueSets = new List<QueueSetGliph>();
            for (int i = 0; i < _qConfig.Ports.Count; i++)
            {
                PortGliph p = new PortGliph(this);
                // Ports are numbered from 1; this number is what the selection compares against
                // SelectedPort.
                p.PortNumber = i + 1;
                p.Bounds = new Rectangle(new Point(0, 0), PortGliph.DefaultSize);
                p.MouseDown += UserPort_MouseDown;
                _userPorts.Add(p);

                HorizontalLineGliph l = new HorizontalLineGliph(this);
                l.CornerRadius = 4;
                l.BendPoint = 8;
                l.ArrowAtStart = false;
                l.ArrowAtEnd = true;
                _userPointers.Add(l);

                QueueSetGliph q = new QueueSetGliph(this);
                q.LabelsOnRight = true;
                if (i < _qConfig.Ports.Count)
                {
                    q.NumQueues = _qConfig.Ports[i].Sizes.Count;
                    for (int j = 0; j < q.NumQueues; j++)
                    {
                        float s = _qConfig.Ports[i].Sizes[j];
                        // The fill ratio divides a queue's size by the buffer capacity counted in
                        // increments: a buffer size of 1024 with an increment of 64 gives max 16,
                        // so a size of 4 fills a quarter of the bar.
                        float max = (float)_info.Info.UpBufferSize / (float)_info.Info.UpQueueIncrement;
                        float ratioFull = s / max;
                        q.GetQueue(j).RatioFull = ratioFull;
                        q.GetQueue(j).MouseDown += Queue_MouseDown;
                    }
                }
                else q.NumQueues = 0;
                _queueSets.Add(q);

                // Sets recorded as hidden are left out of the rebuilt children.
                if (GetUserPortVisible(i))
                {
                    Children.Add(p);
                    Children.Add(l);
                    Children.Add(q);
                }
            }

            // Perform preliminary layout
            if (Bounds.Width < MIN_WIDTH) Bounds = new Rectangle(Bounds.X, Bounds.Y, MIN_WIDTH, Bounds.Height);

            // The first x position, the position to connect to the
            // queue set, and the position right of the queue set
            int epon_port_x = GAP_ON_EDGE;
            int epon_port_edge = epon_port_x + PortGliph.DefaultSize.Width;
            int epon_pointer_endx = epon_port_edge + EPON_POINTER_LENGTH;
            // The right edge of the queue column is taken from the first set's provisional width;
            // every user line starts here.
            int epon_qset_x = epon_pointer_endx + _queueSets[0].ProvWidth;

            // The drawing position for the user port to connect
            int user_port_x = Bounds.Width - GAP_ON_EDGE - PortGliph.DefaultSize.Width;

            // Calculate height of this gliph and set it by the way to
            // accomodate the widest outputs, then rip the port sizes
            int height = GAP_BETWEEN_Q_SETS + ((_queueSets.Count - 1) * GAP_BETWEEN_Q_SETS);
            // Three sets 40 pixels tall give 6 + 2 * 6 + 120 = 138.
            foreach (QueueSetGliph q in _queueSets)
            {
                height += q.ProvHeight;
            }
            // The gliph never shrinks vertically here; extra height is kept and later spreads the
            // user ports further apart.
            if (height < Bounds.Height) height = Bounds.Height; else Bounds = new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, height);

            // Layout the EPON port
            _eponPort.Bounds = new Rectangle(new Point(epon_port_x, (height - PortGliph.DefaultSize.Height) / 2), PortGliph.DefaultSize);
            _eponPort.Layout();

            // Layout the queue sets, also the location that they must
            // connect to from the EPON pointer
            int y = GAP_ON_EDGE;
            for (int i = 0; i < _queueSets.Count; i++)
            {
                // Only the position is set, with a zero size left for the set's own Layout; the
                // stack then advances by the set's provisional height.
                _queueSets[i].Bounds = new Rectangle(epon_pointer_endx, y, 0, 0);
                _queueSets[i].Layout();

                y += _queueSets[i].ProvHeight + GAP_BETWEEN_Q_SETS;
            }

            // Set the EPON pointers layout
            _eponPointer.Bounds = new Rectangle(0, 0, 0, 0);
            // The link points are read from the queue sets' Bounds.Y, so the sets must already be
            // positioned when this runs.
            _eponPointer.SingleX = epon_port_edge;
            _eponPointer.SingleY = height / 2;
            _eponPointer.MultiX = epon_pointer_endx;
            // Port 0 takes the rules-based path of GetLinkPointsForPort, so the pointer reaches
            // only queues that a rule sends traffic to.
            _eponPointer.MultiY = GetLinkPointsForPort(0);
            _eponPointer.Layout();

            // Now lastly do the user ports and pointers
            int usr_height = height - GAP_BETWEEN_Q_SETS - ((_userPorts.Count - 1) * PortGliph.DefaultSize.Height);
            // The free height left after one gap and all but one port is split evenly: with a
            // height of 138, ports 20 tall and three ports, 138 - 6 - 40 = 92 gives a step of 46,
            // so ports sit at y = 3, 49 and 95. A single port gets no step and sits at the top
            // margin.
            int usr_delta = (_userPorts.Count > 1) ? usr_height / (_userPorts.Count - 1) : 0;
            // Each line's bend is pulled 10 pixels further left than the previous one (20, 30, 40,
            // ...) so the vertical segments of neighbouring lines are staggered.
            int usr_bendDelta = 20;
            for (int i = 0; i < _userPorts.Count; i++)
            {
                PortGliph p = _userPorts[i];
                HorizontalLineGliph l = _userPointers[i];

                p.Bounds = new Rectangle(new Point(user_port_x, GAP_ON_EDGE + (i * usr_delta)), PortGliph.DefaultSize);
                p.Layout();

                l.Bounds = new Rectangle(0, 0, 0, 0);
                // The line runs from the queue column's right edge at the set's centre to its
                // port.
                l.Start = new Point(epon_qset_x, _queueSets[i].CenterY);
                l.End = new Point(user_port_x, GAP_ON_EDGE + p.Bounds.Y + (p.Bounds.Height / 2));
                l.BendPoint = (user_port_x - epon_qset_x) - usr_bendDelta;
                l.Layout();

                usr_bendDelta += 10;
            }

            // Finalize, selectedness, and edge trimming
            HidePortsWithNoQueues();
            RefreshSelectedness();
        }

        // Working methods //

        private List<int> GetLinkPointsForPort(int pPort)
        {
            // Positive values name a queue set by one-based number and return the absolute connect
            // y of each of its queues; an out-of-range number gives an empty list.
            if (pPort > 0)
            {
                if (pPort - 1 < _queueSets.Count)
                {
                    QueueSetGliph q = _queueSets[pPort - 1];
                    List<int> points = new List<int>();
                    for (int i = 0; i < q.NumQueues; i++)
                    {
                        points.Add(q.Bounds.Y + q.GetQueueConnectPoint(i).Y);
                    }
                    return points;
                }
                else return new List<int>();
            }
            else
            {
                // Zero or negative: collects the y points of the queues that this port's rules
                // send traffic to.
                List<int> points = new List<int>();
                OnuRulesTemplate rules = _rules.GetRules(pPort);
                foreach (OnuRulesTemplate.Rule r in rules.Rules)
                {
                    if (PanelCommon.GetRuleParameterType(r.Action) == RuleParameterTypes.QueueDestination)
                    {
                        // The action parameter packs a one-based queue-set number in its high byte
                        // and a zero-based queue index in its low byte: 0x0203 means queue 3 of
                        // the set at _queueSets[1].
                        byte pqSet = (byte)((r.ActionParameter & 0xff00) >> 8);
                        byte pqNum = (byte)(r.ActionParameter & 0xff);

                        if (pqSet > 0)     // only considering user ports right now
                        {
                            if (pqSet - 1 < _queueSets.Count)
                            {
                                QueueSetGliph q = _queueSets[pqSet - 1];
                                // Targets outside the current configuration are skipped rather
                                // than drawn.
                                if (pqNum < q.NumQueues)
                                {
                                    points.Add(q.Bounds.Y + q.GetQueueConnectPoint(pqNum).Y);
                                }
                            }
                        }
                    }
                }
                // Several rules can target the same queue and so give equal points; the list
                // passes through TemplateCommon.RemoveDuplicates before use.
                TemplateCommon.RemoveDuplicates(points);
                return points;
            }
        }


        /// <summary>
        /// EPON and user ports share one selection path.
        /// </summary>
        private void EponPort_MouseDown(Gliph pSender, bool pPrimaryButton)
        {
            DoPortSelected(pSender as PortGliph);
        }

        private void UserPort_MouseDown(Gliph pSender, bool pPrimaryButton)
        {
            DoPortSelected(pSender as PortGliph);
        }

        /// <summary>
        /// Writes the fields directly rather than through the properties, so no full Layout runs.
        /// Clicking the already selected port changes nothing but still raises PortSelected; a new
        /// port resets the set and queue to 0.
        /// </summary>
        private void DoPortSelected(PortGliph pPort)
        {
            if (pPort == null)
            {
                _selectedPort = -1;
                _selectedQueueSet = -1;
                _selectedQueue = -1;
            }
            else
            {
                if (_selectedPort != pPort.PortNumber)
                {
                    _selectedPort = pPort.PortNumber;
                    _selectedQueueSet = 0;
                    _selectedQueue = 0;

                    RefreshSelectedness();
                }
            }

            OnPortSelected();
        }

        private void Queue_MouseDown(Gliph pSender, bool pPrimaryButton)
        {
            // Finds the clicked queue by a linear search over every set; a queue gliph not found
            // in the current sets leaves the previous selection in place, while a sender that is
            // not a queue clears it.
            QueueGliph q = pSender as QueueGliph;
            if (q == null)
            {
                _selectedQueueSet = -1;
                _selectedQueue = -1;
            }
            else
            {
                for (int i = 0; i < _queueSets.Count; i++)
                {
                    for (int j = 0; j < _queueSets[i].NumQueues; j++)
                    {
                        if (_queueSets[i].GetQueue(j) == q)
                        {
                            _selectedQueueSet = i;
                            _selectedQueue = j;
                        }
                    }
                }
            }

            RefreshSelectedness();
            OnQueueSelected();
        }

        private bool QueueSetSelectionValid(int pQueueSet)
        {
            // Valid means in range and not hidden.
            return (((pQueueSet >= 0) && (pQueueSet < _queueSets.Count)) && GetUserPortVisible(pQueueSet));
        }

        private bool QueueSelectionValid(int pQueue)
        {
            // Indexes _queueSets with the current set, so it is only called once that set is known
            // to be valid.
            return ((pQueue >= 0) && (pQueue < _queueSets[_selectedQueueSet].NumQueues));
        }

        /// <summary>
        /// Selection is walked backwards, wrapping to the last set or queue, until it lands on a
        /// visible set (any set in range when all are hidden) or an existing queue. Moving to
        /// another set also resets the queue to 0.
        /// </summary>
        private void RefreshSelectedness()
        {
            // Make sure our selection is valid
            if (!QueueSetSelectionValid(_selectedQueueSet))
            {
                // Sets without queues are hidden (HidePortsWithNoQueues). When all are, no set is
                // valid, and the walk stops at the first set in range instead.
                bool anyVisible = _queueSets.Exists(q => q.NumQueues > 0);
                // Example with four sets and a selection of -1: it wraps to 3, and if set 3 is
                // hidden moves on to 2, resetting the queue to 0 at each step.
                while (!QueueSetSelectionValid(_selectedQueueSet) && (anyVisible || (_selectedQueueSet < 0) || (_selectedQueueSet >= _queueSets.Count)))
                {
                    _selectedQueueSet--;
                    if (_selectedQueueSet < 0) _selectedQueueSet = _queueSets.Count - 1;
                    _selectedQueue = 0;
                }
            }
            else if (!QueueSelectionValid(_selectedQueue))
            {
                // Walks the queue index down, wrapping from below 0 to the last queue: with four
                // queues, 6 becomes 5, 4, then 3.
                while (!QueueSelectionValid(_selectedQueue))
                {
                    _selectedQueue--;
                    if (_selectedQueue < 0) _selectedQueue = _queueSets[_selectedQueueSet].NumQueues - 1;
                }
            }
            
            // Now refresh selectedness and layout
            _eponPort.Selected = (_eponPort.PortNumber == SelectedPort);
            _eponPort.Layout();
            foreach (PortGliph p in _userPorts)
            {
                p.Selected = (p.PortNumber == SelectedPort);
                p.Layout();
            }

            for (int i = 0; i < _queueSets.Count; i++)
            {
                for (int j = 0; j < _queueSets[i].NumQueues; j++)
                {
                    _queueSets[i].GetQueue(j).Selected = (i == SelectedQueueSet) && (j == SelectedQueue);
                    _queueSets[i].GetQueue(j).Layout();
                }
            }
        }

        private void HidePortsWithNoQueues()
        {
            // Uses the queue count alone, so for every set it replaces any visibility set from
            // outside.
            for (int i = 0; i < _queueSets.Count; i++)
            {
                SetUserPortVisible(i, (_queueSets[i].NumQueues > 0));
            }
        }

        // Event Handler Methods //

        private void OnPortSelected()
        {
            // Raised with empty arguments, so the selection has to be read from this gliph's
            // properties.
            if (PortSelected != null) PortSelected(this, EventArgs.Empty);
        }

        private void OnQueueSelected()
        {
            if (QueueSelected != null) QueueSelected(this, EventArgs.Empty);
        }
    }
}
