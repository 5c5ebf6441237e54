/*
 * Draws an interactive two-column map between an ONU's ports and its VLAN IDs, with ports on the
 * left, VLAN boxes on the right, and arrowed connector lines between them. Refresh rebuilds every
 * child gliph from the template. Layout then sets the horizontal positions from the current width
 * and resizes the height, and it depends on Refresh having built the port list first. Left clicks
 * select a port or a VLAN, and the two selections exclude each other. A right click toggles a VLAN
 * on a port through the template and raises ConnectionsChanged. The selection indices and the
 * sorted _vlanDomains list are shared by construction, layout and click handling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Localization;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
    /// <summary>
    /// Composite gliph whose own DrawSingle paints nothing, so everything visible comes from the
    /// child gliphs that Refresh puts into Children.
    /// </summary>
    public class OnuPortVlanGliph : Gliph
    {
        /// <summary>
        /// Vertical gap in pixels between stacked boxes, giving a row pitch of 20 + 3 = 23 in each
        /// column.
        /// </summary>
        private const int SPACE_BETWEEN_PORTS = 3;
        private const int SPACE_BETWEEN_VLANS = 3;

        private const int PORT_CORNER_RADIUS = 0;
        private const int VLAN_CORNER_RADIUS = 5;

        /// <summary>
        /// Size of the arrowheads on connector lines, applied to the start or end arrow depending
        /// on which side is selected.
        /// </summary>
        private const int ARROW_LENGTH = 4;
        private const int ARROW_HEIGHT = 3;

        /// <summary>
        /// The first box row starts at TOP_MARGIN + HEADER_HEIGHT = 4 + 15 = 19, just below the
        /// header text.
        /// </summary>
        private const int TOP_MARGIN = 4;
        /// <summary>
        /// Layout places the port column at x = 8 and the VLAN column so that its right edge sits 8
        /// px inside the gliph's width.
        /// </summary>
        private const int LEFT_MARGIN = 8;
        private const int RIGHT_MARGIN = 8;
        private const int BOTTOM_MARGIN = 4;

        private const int HEADER_HEIGHT = 15;

        /// <summary>
        /// Fonts, brushes and pens are static, so every instance shares them.
        /// </summary>
        private static readonly System.Drawing.Font PORT_FONT = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7);
        private static readonly System.Drawing.Font VLAN_FONT = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7);
        private static readonly System.Drawing.Font HEADER_FONT = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8);

        private static readonly System.Drawing.Brush PORT_BG_BRUSH = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(240, 240, 255));
        private static readonly System.Drawing.Brush VLAN_BG_BRUSH = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 240, 240));

        private static readonly System.Drawing.Brush HEADER_BRUSH = System.Drawing.Brushes.Black;
        private static readonly System.Drawing.Brush PORT_BRUSH = System.Drawing.Brushes.Black;
        private static readonly System.Drawing.Brush VLAN_BRUSH = System.Drawing.Brushes.Black;
        private static readonly System.Drawing.Brush ARROW_BRUSH = System.Drawing.Brushes.Black;

        private static readonly System.Drawing.Pen PORT_PEN = System.Drawing.Pens.Black;
        private static readonly System.Drawing.Pen VLAN_PEN = System.Drawing.Pens.Black;
        private static readonly System.Drawing.Pen CONNECTOR_PEN = System.Drawing.Pens.Black;

        /// <summary>
        /// A two-pixel coloured border replaces the one-pixel black border on the selected port or
        /// VLAN box.
        /// </summary>
        private static readonly System.Drawing.Pen PORT_SELECTED_PEN = new Pen(Brushes.DarkBlue, 2);
        private static readonly System.Drawing.Pen VLAN_SELECTED_PEN = new Pen(Brushes.DarkRed, 2);

        /// <summary>
        /// Layout computes the VLAN column's X from PORT_SIZE.Width, which gives the right position
        /// only while both sizes share the width of 66.
        /// </summary>
        private static readonly System.Drawing.Size PORT_SIZE = new Size(66, 20);
        private static readonly System.Drawing.Size VLAN_SIZE = new Size(66, 20);

        /// <summary>
        /// Headers are created once in the constructor and re-added to Children on every Refresh.
        /// </summary>
        private TextGliph _portsHdr = null;
        private TextGliph _vlansHdr = null;

        /// <summary>
        /// Parallel lists in which index i is port i as passed to GetPortVlan; the rectangle and
        /// label share the same bounds.
        /// </summary>
        private List<RectangleGliph> _portRects = new List<RectangleGliph>();
        private List<TextGliph> _portLbls = new List<TextGliph>();

        /// <summary>
        /// After CreateVlans, index i in these lists corresponds to _vlanDomains[i].
        /// </summary>
        private List<RectangleGliph> _vlanRects = new List<RectangleGliph>();
        private List<TextGliph> _vlanLbls = new List<TextGliph>();

        /// <summary>
        /// Holds connector lines only for the current selection, rebuilt by CreateConnections.
        /// </summary>
        private List<HorizontalLineGliph> _lines = new List<HorizontalLineGliph>();

        public event EventHandler PortSelected;
        public event EventHandler VlanSelected;
        public event EventHandler ConnectionsChanged;

        /// <summary>
        /// CreateVlans replaces this list with a new sorted object, so a reference obtained from
        /// VlanDomains goes stale after the next Refresh.
        /// </summary>
        private List<ushort> _vlanDomains = new List<ushort>();
        /// <summary>
        /// VLAN IDs that get a box even when no port uses them; AddVlanDomain keeps the list
        /// sorted, but the setter stores whatever list it is given.
        /// </summary>
        private List<ushort> _forcedVlanDomains = new List<ushort>();

        /// <summary>
        /// A value of -1 means nothing is selected; both the setters and the click handlers clear
        /// the other selection.
        /// </summary>
        private int _selectedPort = -1;
        private int _selectedVlan = -1;

        /// <summary>
        /// The setter does no range check; an out-of-range value highlights no box and draws no
        /// lines, because CreateConnections and the pen loop compare indices against the list
        /// counts.
        /// </summary>
        public int SelectedPort
        {
            get { return _selectedPort; }
            set
            {
                _selectedVlan = -1;
                _selectedPort = value;

                Refresh();
            }
        }

        public int SelectedVlan
        {
            get { return _selectedVlan; }
            set
            {
                _selectedPort = -1;
                _selectedVlan = value;

                Refresh();
            }
        }

        public List<ushort> VlanDomains
        {
            get { return _vlanDomains; }
        }

        /// <summary>
        /// Assigning this neither sorts the list nor triggers a Refresh.
        /// </summary>
        public List<ushort> ForcedVlanDomains
        {
            get { return _forcedVlanDomains; }
            set { _forcedVlanDomains = value; }
        }

        private OnuOverallPortVlanTemplate _t = null;

        /// <summary>
        /// Builds the headers only; ports, VLANs and lines appear once Refresh is called.
        /// </summary>
        public OnuPortVlanGliph(OnuOverallPortVlanTemplate pTemplate)
            : base(null)
        {
            _t = pTemplate;

            CreateHeaders();
        }

        protected override void DrawSingle(Graphics pGraphics)
        {            
        }

        /// <summary>
        /// Duplicates are ignored; for example, forced {10, 30} plus 20 becomes {10, 20, 30}, and
        /// Refresh then shows the new box.
        /// </summary>
        public void AddVlanDomain(ushort pVlan)
        {
            if (!_forcedVlanDomains.Contains(pVlan))
            {
                _forcedVlanDomains.Add(pVlan);
                _forcedVlanDomains.Sort();
                
                Refresh();
            }
        }

        public void RemoveVlanDomain(ushort pVlan)
        {
            // in case any ports use this domain, remove this vlan from their use 
            // list before removing it from the vlan domains list

            if (_forcedVlanDomains.Contains(pVlan))
            {
                // Only IDs in the forced list are handled here; a VID that appears only through
                // port membership is left untouched.
                _forcedVlanDomains.Remove(pVlan);
                
                // Stripping the VID from every port is what stops CreateVlans from adding it back
                // from port memberships.
                for (int port = 0; port < _t.Onu.Info.Info.NumPorts; port++)
                {
                    OnuPortVlanTemplate x = _t.GetPortVlan(port);
                    x.RemoveVlan(pVlan);
                }

                Refresh();
            }
        }

        /// <summary>
        /// The order matters: connections index into both the port rectangles and _vlanDomains, so
        /// ports and VLANs must be rebuilt first.
        /// </summary>
        public void Refresh()
        {
            if (_t == null || _t.Onu.Ports.Count == 0)
                return;

            // Clearing drops every old gliph, including the previous headers and connectors,
            // before the lists are regenerated.
            Children.Clear();

            CreatePorts();
            CreateVlans();

            CreateConnections();

            Children.Add(_portsHdr);
            Children.Add(_vlansHdr);

            Children.AddRange(_portRects.ToArray());
            Children.AddRange(_portLbls.ToArray());
            Children.AddRange(_vlanRects.ToArray());
            Children.AddRange(_vlanLbls.ToArray());

            Children.AddRange(_lines.ToArray());

            // The Create methods place everything at X = 0, so Layout is needed to move the
            // columns and lines into place.
            Layout();
        }

        /// <summary>
        /// Sets only X positions and the overall height, since each Y was fixed at creation; with
        /// width 200 the VLAN column sits at 200 - 8 - 66 = 126, and lines run from x = 74 to x =
        /// 126; with 4 ports the last box bottom is 19 + 3*23 + 20 = 108, so the height becomes
        /// 112.
        /// </summary>
        public override void Layout()
        {
            if (_t == null || _t.Onu.Ports.Count == 0)
                return;

            // set up the header positions
            int portRectLeftX = LEFT_MARGIN;
            int vlanRectLeftX = Bounds.Width - RIGHT_MARGIN - PORT_SIZE.Width;

            int portRectRightX = portRectLeftX + PORT_SIZE.Width;

            _portsHdr.Bounds = new Rectangle(
                portRectLeftX,
                _portsHdr.Bounds.Y,
                _portsHdr.Bounds.Width,
                _portsHdr.Bounds.Height);

            // Reuses the ports header's Y and size, which matches only because both headers were
            // created with the same width and height.
            _vlansHdr.Bounds = new Rectangle(
                vlanRectLeftX,
                _portsHdr.Bounds.Y,
                _portsHdr.Bounds.Width,
                _portsHdr.Bounds.Height);

            // set up the port rectangles and labels
            foreach (RectangleGliph r in _portRects)
            {
                r.Bounds = new Rectangle(
                    portRectLeftX,
                    r.Bounds.Y,
                    r.Bounds.Width,
                    r.Bounds.Height);
            }

            foreach (TextGliph l in _portLbls)
            {
                l.Bounds = new Rectangle(
                    portRectLeftX,
                    l.Bounds.Y,
                    l.Bounds.Width,
                    l.Bounds.Height);
            }

            // same with the vlans
            foreach (RectangleGliph r in _vlanRects)
            {
                r.Bounds = new Rectangle(
                    vlanRectLeftX,
                    r.Bounds.Y,
                    r.Bounds.Width,
                    r.Bounds.Height);
            }

            foreach (TextGliph l in _vlanLbls)
            {
                l.Bounds = new Rectangle(
                    vlanRectLeftX,
                    l.Bounds.Y,
                    l.Bounds.Width,
                    l.Bounds.Height);
            }

            // lines
            foreach (HorizontalLineGliph l in _lines)
            {
                l.Start.X = portRectRightX;
                l.End.X = vlanRectLeftX;
            }

            // in case the total vlans and ports change
            UpdateRectanglesForSelection();

            // resize
            Bounds = new Rectangle(
                Bounds.X,
                Bounds.Y,
                Bounds.Width,
                _portRects[_portRects.Count - 1].Bounds.Bottom + BOTTOM_MARGIN);
        }

        /// <summary>
        /// Re-applies border pens after any change of selection or rebuild, so only the box at the
        /// selected index keeps the thick coloured pen.
        /// </summary>
        private void UpdateRectanglesForSelection()
        {
            for (int i = 0; i < _portRects.Count; i++)
            {
                if (i == _selectedPort)
                {
                    _portRects[i].BorderPen = PORT_SELECTED_PEN;
                }
                else
                {
                    _portRects[i].BorderPen = PORT_PEN;
                }
            }

            for (int i = 0; i < _vlanRects.Count; i++)
            {
                if (i == _selectedVlan)
                {
                    _vlanRects[i].BorderPen = VLAN_SELECTED_PEN;
                }
                else
                {
                    _vlanRects[i].BorderPen = VLAN_PEN;
                }
            }
        }

        /// <summary>
        /// Headers start at X = 0 and get their column X in Layout.
        /// </summary>
        private void CreateHeaders()
        {
            if (_t == null)
                return;


            _portsHdr = new TextGliph(this);
            // The localized header text has a colon appended.
            _portsHdr.Text = Loc.Str("strOnuPrtVlanMapPrts") + ":";
            _portsHdr.HorizontalAlignment = StringAlignment.Center;
            _portsHdr.VerticalAlignment = StringAlignment.Center;
            _portsHdr.Font = HEADER_FONT;
            _portsHdr.Brush = HEADER_BRUSH;
            _portsHdr.Bounds = new Rectangle(
                0,
                TOP_MARGIN,
                PORT_SIZE.Width,
                HEADER_HEIGHT);


            _vlansHdr = new TextGliph(this);
            _vlansHdr.Text = Loc.Str("strOnuPrtVlanMapVlans") + ":";
            _vlansHdr.HorizontalAlignment = StringAlignment.Center;
            _vlansHdr.VerticalAlignment = StringAlignment.Center;
            _vlansHdr.Font = HEADER_FONT;
            _vlansHdr.Brush = HEADER_BRUSH;
            _vlansHdr.Bounds = new Rectangle(
                0,
                TOP_MARGIN,
                VLAN_SIZE.Width,
                HEADER_HEIGHT);
        }

        private void CreatePorts()
        {
            if (_t == null)
                return;

            // The port count comes from the device info rather than from Onu.Ports.
            int numPorts = _t.Onu.Info.Info.NumPorts;

            _portRects.Clear();
            _portLbls.Clear();

            // Port i ends up at Y = 19 + 23*i; for example, port 2 sits at Y = 65.
            int lastBottom = TOP_MARGIN + HEADER_HEIGHT;

            for (int port = 0; port < numPorts; port++)
            {
                OnuPortVlanTemplate p = _t.GetPortVlan(port);

                RectangleGliph r = new RectangleGliph(this);
                r.Bounds = new Rectangle(
                    0,
                    lastBottom,
                    PORT_SIZE.Width,
                    PORT_SIZE.Height);
                r.BgBrush = PORT_BG_BRUSH;
                r.BorderPen = PORT_PEN;
                r.CornerRadius = PORT_CORNER_RADIUS;
                // A mouse-down on a box is routed to PortRect_MouseDown, which finds the port by
                // its position in _portRects.
                r.MouseDown += new GliphMouseDownHandler(PortRect_MouseDown);
                _portRects.Add(r);

                TextGliph l = new TextGliph(this);
                l.Text = p.Port.NiceName;
                l.HorizontalAlignment = StringAlignment.Center;
                l.VerticalAlignment = StringAlignment.Center;
                l.Font = PORT_FONT;
                // The label takes the box bounds so that its text is centred inside the box.
                l.Bounds = _portRects[port].Bounds;
                l.Brush = PORT_BRUSH;
                _portLbls.Add(l);

                lastBottom += PORT_SIZE.Height + SPACE_BETWEEN_PORTS;
            }
        }

        /// <summary>
        /// Rebuilds _vlanDomains as the deduplicated, ascending union of the forced IDs and every
        /// port's VIDs; for example, forced {100} with ports {20, 100} and {300} gives [20, 100,
        /// 300].
        /// </summary>
        private void CreateVlans()
        {
            if (_t == null)
                return;

            // compile a list of all the vlan domains

            _vlanDomains = new List<ushort>();
            // The forced IDs are copied first; their order does not matter because the sort below
            // reorders everything.
            _vlanDomains.AddRange(_forcedVlanDomains);

            int numPorts = _t.Onu.Info.Info.NumPorts;

            for (int port = 0; port < numPorts; port++)
            {
                OnuPortVlanTemplate p = _t.GetPortVlan(port);
                foreach (OnuPortVlanTemplate.Vlan vlan in p.Vlans)
                {
                    if (!_vlanDomains.Contains(vlan.Vid))
                        _vlanDomains.Add(vlan.Vid);
                }
            }

            // _selectedVlan is stored as a position in this list, so inserting a smaller ID moves
            // the selection onto a different VID.
            _vlanDomains.Sort();

            // go through the list, setting up the vlan rects and labels

            _vlanRects.Clear();
            _vlanLbls.Clear();

            int lastBottom = TOP_MARGIN + HEADER_HEIGHT;

            foreach (ushort vid in _vlanDomains)
            {
                RectangleGliph r = new RectangleGliph(this);
                r.Bounds = new Rectangle(
                    0,
                    lastBottom,
                    VLAN_SIZE.Width,
                    VLAN_SIZE.Height);
                r.BgBrush = VLAN_BG_BRUSH;
                r.BorderPen = VLAN_PEN;
                r.CornerRadius = VLAN_CORNER_RADIUS;
                r.MouseDown += new GliphMouseDownHandler(VlanRect_MouseDown);
                _vlanRects.Add(r);

                TextGliph l = new TextGliph(this);
                l.Text = vid.ToString();
                l.HorizontalAlignment = StringAlignment.Center;
                l.VerticalAlignment = StringAlignment.Center;
                l.Font = VLAN_FONT;
                l.Bounds = r.Bounds;
                l.Brush = VLAN_BRUSH;
                _vlanLbls.Add(l);

                lastBottom += VLAN_SIZE.Height + SPACE_BETWEEN_VLANS;
            }
        }

        /// <summary>
        /// Builds lines with Y coordinates only; their X ends are filled in by Layout.
        /// </summary>
        private void CreateConnections()
        {
            if (_t == null)
                return;

            _lines.Clear();

            // if a port is selected, draw horizontal lines between it and all the selected vlans

            if (_selectedPort >= 0 && _selectedPort < _portRects.Count)
            {
                RectangleGliph prev = _portRects[_selectedPort];
                OnuPortVlanTemplate p = _t.GetPortVlan(_selectedPort);

                // Lines meet each box at its vertical centre; for example, a box at Y = 65 with
                // height 20 gives 75.
                int portHeight = prev.Bounds.Y + prev.Bounds.Height / 2;

                foreach (OnuPortVlanTemplate.Vlan vlan in p.Vlans)
                {
                    ushort vid = vlan.Vid;

                    // VIDs not present in _vlanDomains are skipped because they have no box to
                    // point at.
                    int vlanIdx = _vlanDomains.IndexOf(vid);
                    if (vlanIdx < 0)
                        continue;

                    RectangleGliph vr = _vlanRects[vlanIdx];
                    int vlanHeight = vr.Bounds.Y + vr.Bounds.Height / 2;

                    HorizontalLineGliph l = new HorizontalLineGliph(this);
                    l.Start = new Point(0, portHeight);
                    l.End = new Point(0, vlanHeight);
                    l.Straight = true;

                    l.ArrowAtStart = false;
                    // With a port selected, the arrow points at the VLAN side.
                    l.ArrowAtEnd = true;

                    l.LinePen = CONNECTOR_PEN;
                    
                    l.EndArrowHeight = ARROW_HEIGHT;
                    l.EndArrowLength = ARROW_LENGTH;
                    l.EndArrowBrush = ARROW_BRUSH;

                    _lines.Add(l);
                }
            }

            // if a vlan is selected, draw lines between it and all the ports

            if (_selectedVlan >= 0 && _selectedVlan < _vlanRects.Count)
            {
                RectangleGliph vlan = _vlanRects[_selectedVlan];
                // The selected index is mapped back to its VID through the same sorted list that
                // ordered the boxes.
                ushort vid = _vlanDomains[_selectedVlan];

                int vlanHeight = vlan.Bounds.Y + vlan.Bounds.Height / 2;

                for (int port = 0; port < _portRects.Count; port++)
                {
                    OnuPortVlanTemplate p = _t.GetPortVlan(port);

                    foreach (OnuPortVlanTemplate.Vlan v in p.Vlans)
                    {
                        if (v.Vid != vid)
                            continue;

                        RectangleGliph pr = _portRects[port];
                        int portHeight = pr.Bounds.Y + pr.Bounds.Height / 2;

                        HorizontalLineGliph l = new HorizontalLineGliph(this);
                        l.Start = new Point(0, portHeight);
                        l.End = new Point(0, vlanHeight);
                        l.Straight = true;

                        // With a VLAN selected, the arrow points at the port side.
                        l.ArrowAtStart = true;
                        l.ArrowAtEnd = false;

                        l.LinePen = CONNECTOR_PEN;

                        l.StartArrowHeight = ARROW_HEIGHT;
                        l.StartArrowLength = ARROW_LENGTH;
                        l.StartArrowBrush = ARROW_BRUSH;

                        _lines.Add(l);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps only the connector children and leaves boxes and labels in place; the new lines
        /// have X = 0 until Layout runs, which every caller does next.
        /// </summary>
        private void UpdateConnectorsForSelection()
        {
            foreach (Gliph g in _lines)
            {
                Children.Remove(g);
            }

            CreateConnections();
            Children.AddRange(_lines.ToArray());
        }

        /// <summary>
        /// A primary click selects this port; any other button toggles the currently selected VLAN
        /// on this port, and does nothing when no VLAN is selected.
        /// </summary>
        private void PortRect_MouseDown(Gliph pSender, bool pPrimaryButton)
        {
            // A sender that is not one of the port rectangles produces -1 and is ignored.
            int num = _portRects.IndexOf(pSender as RectangleGliph);
            if (num < 0)
                return;

            if (pPrimaryButton)
            {
                _selectedPort = num;
                _selectedVlan = -1;

                // Connectors are rebuilt first, then pens are updated, then Layout positions the
                // new lines horizontally.
                UpdateConnectorsForSelection();
                UpdateRectanglesForSelection();
                Layout();

                OnPortSelected();
            }
            else
            {
                // if a port is right clicked, add or remove the selected vlan
                if (_selectedVlan < 0 || _selectedVlan >= _vlanDomains.Count)
                    return;

                // The VLAN boxes are not rebuilt here, so a VID removed from its last port keeps
                // its box until the next Refresh.
                OnuPortVlanTemplate p = _t.GetPortVlan(num);

                p.AddOrRemoveVlan(_vlanDomains[_selectedVlan]);

                UpdateConnectorsForSelection();
                Layout();

                OnConnectionsChanged();
            }
        }

        /// <summary>
        /// Mirrors the port handler: a primary click selects this VLAN, and any other button
        /// toggles this VLAN's ID on the selected port.
        /// </summary>
        private void VlanRect_MouseDown(Gliph pSender, bool pPrimaryButton)
        {
            int num = _vlanRects.IndexOf(pSender as RectangleGliph);
            if (num < 0)
                return;

            if (pPrimaryButton)
            {
                _selectedVlan = num;
                _selectedPort = -1;

                UpdateConnectorsForSelection();
                UpdateRectanglesForSelection();
                Layout();

                OnVlanSelected();
            }
            else
            {
                // right mouse down
                if (_selectedPort < 0)
                    return;

                // Toggles the clicked VLAN's ID in the selected port's membership through the
                // template.
                OnuPortVlanTemplate p = _t.GetPortVlan(_selectedPort);
                p.AddOrRemoveVlan(_vlanDomains[num]);

                UpdateConnectorsForSelection();
                Layout();

                OnConnectionsChanged();
            }
        }

        /// <summary>
        /// Raising an event checks for subscribers first, so firing with no handlers attached does
        /// nothing.
        /// </summary>
        private void OnPortSelected()
        {
            if (PortSelected != null)
                PortSelected(this, EventArgs.Empty);
        }

        private void OnVlanSelected()
        {
            if (VlanSelected != null)
                VlanSelected(this, EventArgs.Empty);
        }

        private void OnConnectionsChanged()
        {
            if (ConnectionsChanged != null)
                ConnectionsChanged(this, EventArgs.Empty);
        }
    }
}
