namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
using System;
using System.Collections.Generic;
using System.Drawing;

using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;


/// <summary>
/// A Gliph that represents the EPON upstream queueing engine.
/// </summary>
public class UpstreamClassificationGliph : Gliph {
    // -------- CONSTANTS --------
    const int MIN_WIDTH = 220;
    const int GAP_ON_EDGE = 3;
    const int EPON_POINTER_LENGTH = 16;
    const int EPON_POINTER_BEND = 10;
    // -------- FIELDS --------
    private PortGliph _eponPort = null;
    private HorizontalLineGliph _eponPointer = null;
    // User Ports (And their pointers).
    private List<PortGliph> _userPorts = new List<PortGliph>();
    private List<SplitPointerGliph> _userPointers = new List<SplitPointerGliph>();
    /// <summary>
    /// 1-based user port numbers whose port and pointer are kept out of Children.
    /// </summary>
    private List<int> _invisiblePorts = new List<int>();
    // Queues.
    private LinkSetGliph _linkSet = null;
    // State.
    private int _selectedPort = -1;
    private int _selectedLink = -1;
    private int _selectedQueue = -1;
    // Template Info
    private OnuQueueConfigTemplate _qConfig = null;
    private OnuOverallRulesTemplate _rules = null;
    private OnuInfoTemplate _info = null;
    // -------- CONSTRUCTION --------
#region Construction
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="pQConfig">An Onu queue configuration to represent.</param>
    /// <param name="pRules">An Onu classification rules per port.</param>
    /// <param name="pInfo">An Onu information record.</param>
    public UpstreamClassificationGliph(OnuQueueConfigTemplate pQConfig, OnuOverallRulesTemplate pRules,
            OnuInfoTemplate pInfo) : base(null) {
        _qConfig = pQConfig;
        _rules = pRules;
        _info = pInfo;
        _eponPort = new PortGliph(this);
        _eponPort.Bounds = new Rectangle(new Point(0,0), PortGliph.DefaultSize);
        _eponPort.MouseDown += new GliphMouseDownHandler(this.EponPort_MouseDown);
        _eponPointer = new HorizontalLineGliph(this);
        _eponPointer.CornerRadius = 4;
        _eponPointer.BendPoint = EPON_POINTER_BEND;
        _eponPointer.ArrowAtStart = true;
        _eponPointer.ArrowAtEnd = false;
        _invisiblePorts = new List<int>();
        _linkSet = new LinkSetGliph(this);
    }
#endregion Construction
    // -------- FUNCTIONS --------
#region Functions
    protected override void DrawSingle(Graphics pGraphics) {
    }
    
    /// <summary>
    /// Layout the gliph and all children gliphs.
    /// </summary>
    public override void Layout() {
        // Start by clearing the Children.
        Children.Clear();
        // With no ports or no links, Children stays empty and nothing is drawn.
        if (_qConfig.Ports.Count == 0 || _qConfig.Links.Count == 0) { return; }
        Children.Add(_eponPort);
        Children.Add(_eponPointer);
        Children.Add(_linkSet);
        _userPorts.Clear();
        _userPointers.Clear();
        // Create Gliphs for Ports (and pointers) and add them to the child list.
        for (int i = 0; i < _qConfig.Ports.Count; i++) {
            PortGliph p = new PortGliph(this);
            p.PortNumber = i + 1;
            p.Bounds = new Rectangle(new Point(0,0), PortGliph.DefaultSize);
            p.MouseDown += new GliphMouseDownHandler(this.UserPort_MouseDown);
            this._userPorts.Add(p);
            SplitPointerGliph sp = new SplitPointerGliph(this);
            sp.CornerRadius = 4;
            sp.BendPoint = 8;
            sp.ArrowAtMultis = true;
            sp.ArrowAtSingle = false;
            this._userPointers.Add(sp);
            if (GetPortVisible(i + 1)) {
                Children.Add(p);
                Children.Add(sp);
            }
        }
        // Create children queue sets.
        _linkSet.NumQueueSets = _qConfig.Links.Count;
        for (int i = 0; i < _qConfig.Links.Count; i++) {
            _linkSet.GetQueueSet(i).NumQueues = _qConfig.Links[i].Sizes.Count;
            for (int j = 0; j < _qConfig.Links[i].Sizes.Count; j++) {
                int size = _qConfig.Links[i].Sizes[j];
                // Each queue's fill ratio is its size divided by buffer size over increment. For
                // example, a buffer of 1000 with an increment of 10 gives 100, so a size of 25
                // draws as 0.25 full.
                float descSize = (float)_info.Info.UpBufferSize / (float)_info.Info.UpQueueIncrement;
                float ratio = (float)size / descSize;
                _linkSet.GetQueueSet(i).GetQueue(j).RatioFull = ratio;
                _linkSet.GetQueueSet(i).GetQueue(j).MouseDown += new GliphMouseDownHandler(this.Queue_MouseDown);
            }
        }
        // Calculate bounds to fit children.
        if (Bounds.Width < MIN_WIDTH) { Bounds = new Rectangle(Bounds.X, Bounds.Y, MIN_WIDTH, Bounds.Height); }
        // Calculate the min height by taking the queue set height and adding gaps for the edges just like we did
        // when laying out the queue set gliph.
        int portX = GAP_ON_EDGE;
        int pointerX = portX + PortGliph.DefaultSize.Width;
        int setX = pointerX + EPON_POINTER_LENGTH;
        int queuesX = setX + _linkSet.ProvWidth;
        int subPortX = Bounds.Width - GAP_ON_EDGE - PortGliph.DefaultSize.Width;
        int setHeight = _linkSet.ProvHeight + GAP_ON_EDGE*2;
        // Height grows to fit the queue sets plus both edge gaps but never shrinks. Any extra
        // height becomes span for spreading the user ports.
        if (setHeight < Bounds.Height) {
            setHeight = Bounds.Height;
        } else {
            Bounds = new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, setHeight);
        }
        // Layout a port for the epon ingress and pointer.
        _eponPort.Bounds = new Rectangle(new Point(portX, (setHeight - PortGliph.DefaultSize.Height) / 2),
                PortGliph.DefaultSize);
        _eponPort.Layout();
        // Layout the queue sets.
        _linkSet.Bounds = new Rectangle(setX, GAP_ON_EDGE, 0, 0);
        _linkSet.Layout();
        // Layout the pointer from the EPON port into the set.
        _eponPointer.Bounds = new Rectangle(0, 0, 0, 0);
        // The pointer runs from the port's right edge at mid-height to the vertical centre of the
        // link set.
        _eponPointer.Start = new Point(pointerX, setHeight / 2);
        _eponPointer.End = new Point(setX, _linkSet.CenterY);
        _eponPointer.Layout();
        // Allow for three pixels at the top and bottom of the gliph.
        int portSpan = setHeight - 2 * GAP_ON_EDGE;
        // The span is divided up evenly... accounting for the additional port.
        int portGap = (_userPorts.Count > 1)
                ? (portSpan - ((_userPorts.Count - 1) * PortGliph.DefaultSize.Height)) / (_userPorts.Count - 1)
                : 0;
        // Calculate the location of the pointers...
        int bend = EPON_POINTER_BEND;
        int spoint = EPON_POINTER_LENGTH;
        // But then layout the ports & pointers in reverse order.  This enables the first gliph user port to be on top.
        for (int i = _userPorts.Count - 1; i >= 0; i--) {
            PortGliph p = _userPorts[i];
            SplitPointerGliph sp = _userPointers[i];
            p.Bounds = new Rectangle(new Point(subPortX, GAP_ON_EDGE + i * portGap), PortGliph.DefaultSize);
            p.Layout();
            sp.Bounds = new Rectangle(0, 0, 0, 0);
            sp.MultiX = queuesX;
            sp.SingleX = subPortX;
            sp.SingleY = GAP_ON_EDGE + p.Bounds.Y + p.Bounds.Height / 2;
            // This must come after _linkSet.Layout(), because the points are read from the queue
            // sets' laid-out bounds.
            sp.MultiY = GetLinkPointsForPort(i + 1);
            sp.BendPoint = bend;
            sp.SplitPoint = spoint;
            sp.Layout();
            bend += EPON_POINTER_BEND;
            spoint += EPON_POINTER_BEND;
        }
        // Update the selectedness of stuff.
        RefreshSelectedness();
    }
    
    /// <summary>
    /// Calculate a list of link points for a given user port.
    /// </summary>
    /// <param name="pUserPort">An index of a user port (1 - N).</param>
    /// <returns>An ordered list of link points for the provided porte.</returns>
    private List<int> GetLinkPointsForPort(int pUserPort) {
        List<int> list = new List<int>();
        // Get the port's classification rules.
        OnuRulesTemplate rulesForPort = _rules.GetRules(pUserPort);
        foreach (OnuRulesTemplate.Rule r in rulesForPort.Rules) {
            if (PanelCommon.GetRuleParameterType(r.Action) != RuleParameterTypes.QueueDestination) { continue; }
            // This rule contains a destintation that we need to add.
            byte link = (byte)((r.ActionParameter & 0xFF00) >> 8);
            byte queue = (byte)(r.ActionParameter & 0x00FF);
            // Sanity...
            if (link >= _linkSet.NumQueueSets) { continue; }
            QueueSetGliph set = _linkSet.GetQueueSet(link);
            if (queue >= set.NumQueues) { continue; }
            list.Add(_linkSet.Bounds.Y + set.Bounds.Y + set.GetQueueConnectPoint(queue).Y);
        }
        // Remove Duplicates 
        PcHostGui.Templates.TemplateCommon.RemoveDuplicates(list);
        return list;
    }
    
    /// <summary>
    /// Method called when any of the ports are actioned.
    /// </summary>
    private void EponPort_MouseDown(Gliph pSender, bool pPrimaryButton) {
        DoPortSelected(pSender as PortGliph);
    }
    /// <summary>
    /// Method called when any of the ports are actioned.
    /// </summary>
    private void UserPort_MouseDown(Gliph pSender, bool pPrimaryButton) {
        DoPortSelected(pSender as PortGliph);
    }
    
    /// <summary>
    /// Re-arrange stuff if a particular port is selected.
    /// </summary>
    /// <param name="pPort">An index of a port.</param>
    private void DoPortSelected(PortGliph pPort) {
        if (pPort == null) {
            _selectedPort = -1;
            _selectedLink = -1;
            _selectedQueue = -1;
        } else {
            // Clicking the already selected port keeps the link and queue selection. A different
            // port resets it to link 0, queue 0. The event fires in every case.
            if (_selectedPort != pPort.PortNumber) {
                _selectedPort = pPort.PortNumber;
                // Kick it back to the first item.
                _selectedLink = 0;
                _selectedQueue = 0;
                RefreshSelectedness();
            }
        }
        OnPortSelected();
    }
    
    /// <summary>
    /// A user pressed a queue Gliph.
    /// </summary>
    /// <param name="pSender">The queue gliph.</param>
    private void Queue_MouseDown(Gliph pSender, bool pPrimaryButton) {
        QueueGliph g = pSender as QueueGliph;
        if (g == null) {
            _selectedLink = -1;
            _selectedQueue = -1;
        }  else {
            // Matches the clicked gliph by reference. If no queue matches, the previous link and
            // queue stay selected.
            for (int l = 0; l < _qConfig.Links.Count; l++) {
                for (int q = 0; q < _qConfig.Links[l].Sizes.Count; q++) {
                    if (_linkSet.GetQueueSet(l).GetQueue(q) == g) {
                        _selectedLink = l;
                        _selectedQueue = q;
                    }
                }
            }
        }
        RefreshSelectedness();
        // Notify panel that selectedness has changed.
        OnQueueSelected();
    }
    
    /// <summary> Evaluate the validity of a queue set (link) selection. </summary>
    /// <param name="pLink">0 based index into the set collection (setting selection)</param>
    /// <returns>true if valid</returns>
    private bool LinkSelectionValid(int pLink) {
        return (pLink >= 0 && pLink < _linkSet.NumQueueSets);
    }
    /// <summary>
    /// Evaluate the validity of a queue selection.
    /// </summary>
    /// <param name="pQueue">0 based index into the queue collection (setting selection)</param>
    /// <returns>true if valid</returns>
    private bool QueueSelectionValid(int pQueue) {
        return (pQueue >= 0 && pQueue < _linkSet.GetQueueSet(_selectedLink).NumQueues);
    }
   
    /// <summary>
    /// Draw attention to the Currently selected link or queue.
    /// </summary>
    private void RefreshSelectedness() {
        if (!LinkSelectionValid(_selectedLink)) { 
            // Find a valid link selection.
            do {
                _selectedLink--;
                if (_selectedLink < 0) { _selectedLink = _linkSet.NumQueueSets - 1; }
                _selectedQueue = 0;
            } while (!LinkSelectionValid(_selectedLink));
        } else if (!QueueSelectionValid(_selectedQueue)) {
            // Find a valid queue selection.
            do {
                _selectedQueue--;
                if (_selectedQueue < 0) {
                    _selectedQueue = _linkSet.GetQueueSet(_selectedLink).NumQueues - 1;
                }
            } while (!QueueSelectionValid(_selectedQueue));
        }
        _eponPort.Selected = _eponPort.PortNumber == SelectedPort;
        _eponPort.Layout();
        foreach (PortGliph p in _userPorts) {
            p.Selected = p.PortNumber == SelectedPort;
            p.Layout();
        }
        for (int l = 0; l < _qConfig.Links.Count; l++) {
            for (int q = 0; q < _qConfig.Links[l].Sizes.Count; q++) {
                _linkSet.GetQueueSet(l).GetQueue(q).Selected  = l == SelectedLink && q == SelectedQueue;
                _linkSet.GetQueueSet(l).GetQueue(q).Layout();
            }
        }
    }
    
    /// <summary>Get accessor for whether a particular local port user is visible</summary>
    public bool GetPortVisible(int pUserPort) {
        return !_invisiblePorts.Contains(pUserPort);
    }
    /// <summary>
    ///  Set whether to make a given user port visible or not.  This means that the port
    ///  and it's pointer lines will be removed or shown in the children collection.
    /// </summary>
    /// <param name="pUserPort">1 based index of a port to show/not show.</param>
    /// <param name="pVisible">True to make it visible.</param>
    public void SetPortVisible(int pUserPort, bool pVisible) {
        int index = pUserPort - 1;
        if (pVisible) {
            if (_invisiblePorts.Contains(pUserPort)) { _invisiblePorts.Remove(pUserPort); }
            if (_userPorts != null && index >= 0 && index < _userPorts.Count) {
                // The controls exist.
                if (!Children.Contains(_userPorts[index])) {
                    Children.Add(_userPorts[index]);
                    Children.Add(_userPointers[index]);
                }
            }
        } else {
            if (!_invisiblePorts.Contains(pUserPort)) { _invisiblePorts.Add(pUserPort); }
            if (_userPorts != null && index >= 0 && index < _userPorts.Count) {
                // The controls exist.
                if (Children.Contains(_userPorts[index])) {
                    Children.Remove(_userPorts[index]);
                    Children.Remove(_userPointers[index]);
                }
            }
        }
    }

#endregion Functions
    // -------- EVENTS --------
#region Events definition
    /// <summary>A port was selected.</summary>
    public event EventHandler PortSelected;
    /// <summary>A queue was seleced.</summary>
    public event EventHandler QueueSelected;
#endregion Events definition
    // -------- EVENT GENERATORS --------
#region Event Generators
    /// <summary>
    /// Event generator for PortSelected
    /// </summary>
    private void OnPortSelected() {
        if (PortSelected != null) { PortSelected(this, EventArgs.Empty); }
    }
    /// <summary>
    /// Event generator for QueueSelected
    /// </summary>
    private void OnQueueSelected() {
        if (QueueSelected != null) { QueueSelected(this, EventArgs.Empty); }
    }
#endregion Event Generators
    // -------- PROPERTIES ---------
#region Property Definitions
    /// <summary>The currently selected port by user.</summary>
    public int SelectedPort {
        get { return _selectedPort; }
        set { _selectedPort = value; Layout(); }
    }
    /// <summary>The currently selected link by user.</summary>
    public int SelectedLink {
        get { return _selectedLink; }
        set { _selectedLink = value; Layout(); }
    }
    /// <summary>The currently selected queue by user.</summary>
    public int SelectedQueue {
        get { return _selectedQueue; }
        set { _selectedQueue = value; Layout(); }
    }
#endregion Property Definitions
}
}
