/*
 * Builds a tree of navigation nodes, each pairing a template with the control type that displays
 * it, then decides which nodes can be shown and creates their controls. ProcessAll runs three
 * recursive passes in a fixed order. States are first set top-down from each node's own data. They
 * are then trimmed bottom-up, so spacer and tab nodes follow their children. Controls are created
 * last, also bottom-up, so a tab node can collect its children's finished controls.
 * TemplateNavNodeEntity gathers product IDs, MAC, port and user-port count for a template; its
 * port, domain and destination forms reuse their owner's constructor.
 */
using System;
using System.Collections.Generic;
using Utilities;
using PcHostGui.Panels;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.Link_Templates;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates.Dest_Templates;

namespace PcHostGui
{
    public class TemplateNavNode
    {
        public Type ControlType { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public TemplateNavNodeEntity Entity { get; set; }
        public DeviceTemplate Template { get; set; }
        public TemplatedControl Control { get; set; }
        public TemplateNavNode Parent { get; set; }
        public List<TemplateNavNode> Children { get; set; }
        public bool IsTabs { get; set; }
        public TemplateNavNodeState State { get; set; }

        public TemplateNavNode()
        {
            ControlType = null;
            ShortName = null;
            LongName = null;
            Entity = null;
            Template = null;
            Control = null;
            Parent = null;
            Children = new List<TemplateNavNode>();
            IsTabs = false;
            State = TemplateNavNodeState.Hidden;
        }

        /// <summary>
        /// The order matters: trimming needs fresh states, and control creation needs trimmed
        /// states because it skips every node that is not Selectable.
        /// </summary>
        public void ProcessAll()
        {
            UpdateAllStates();
            TrimAll();
            CreateAllControls();
        }

        /// <summary>
        /// Walks the tree depth-first in pre-order: first child if any, else the next sibling of
        /// this node or of the nearest ancestor that has one; null after the last node. For a root
        /// with children A (holding A1) and B, calling this on A1 climbs to A and returns B.
        /// </summary>
        public TemplateNavNode NextInTree()
        {
            if (Children.Count > 0)
            { return Children[0]; }

            for (TemplateNavNode node = this; node.Parent != null; node = node.Parent)
            {
                // IndexOf compares by reference here, since the class does not override Equals.
                int i = node.Parent.Children.IndexOf(node);
                if (i < node.Parent.Children.Count - 1)
                { return node.Parent.Children[i + 1]; }
            }
            return null;
        }

        public override string ToString()
        {
            return ShortName;
        }

        /// <summary>
        /// Children are trimmed first, so a nested spacer's updated state is seen by its parent.
        /// </summary>
        private void TrimAll()
        {
            foreach (TemplateNavNode child in Children)
            {
                child.TrimAll();
            }

            // Only spacers and tab nodes are changed. A node whose children are all hidden is
            // hidden, and one whose children are all hidden or disabled is disabled; otherwise it
            // keeps its state. A node with no children counts as all hidden, since TrueForAll is
            // true on an empty list.
            if (State == TemplateNavNodeState.NonSelectable || IsTabs)
            {
                if (Children.TrueForAll(delegate(TemplateNavNode c) { return c.State == TemplateNavNodeState.Hidden; }))
                { State = TemplateNavNodeState.Hidden; }
                else if (Children.TrueForAll(delegate(TemplateNavNode c) { return c.State == TemplateNavNodeState.Hidden || c.State == TemplateNavNodeState.Disabled; }))
                { State = TemplateNavNodeState.Disabled; }
            }
        }

        /// <summary>
        /// Checks run in this order, so a tab node is Selectable whatever its template. A spacer's
        /// NonSelectable result may later be changed by TrimAll.
        /// </summary>
        private TemplateNavNodeState GetProperState()
        {
            if (IsTabs)
            { return TemplateNavNodeState.Selectable; }

            if (ControlType == null) //spacer
            { return TemplateNavNodeState.NonSelectable; }

            // Template is only read for nodes with a ControlType, so spacers may leave it null.
            // A port leaves null the child templates that do not apply to its chip and number.
            if (Template == null)
            { return TemplateNavNodeState.Hidden; }

            if (!Settings.Current.ShowLegacyFeatures && Template.IsLegacyFeature)
            { return TemplateNavNodeState.Hidden; }

            if (!Template.ValidOnParent())
            { return TemplateNavNodeState.Hidden; }

            return TemplateNavNodeState.Selectable;
        }

        private void UpdateAllStates()
        {
            State = GetProperState();
            foreach (TemplateNavNode child in Children)
            {
                child.UpdateAllStates();
            }
        }

        private void CreateControl()
        {
            // An existing control is kept, so running ProcessAll again does not rebuild it.
            if (Control != null || State != TemplateNavNodeState.Selectable)
            { return; }

            if (IsTabs)
            {
                List<TemplatedControl> children = new List<TemplatedControl>();
                List<string> childShortNames = new List<string>();
                // Only Selectable children are passed in. Their controls already exist because
                // CreateAllControls builds children before their parent.
                foreach (TemplateNavNode child in Children)
                {
                    if (child.State == TemplateNavNodeState.Selectable)
                    {
                        children.Add(child.Control);
                        childShortNames.Add(child.ShortName);
                    }
                }

                Control = new TemplatedTabControl();
                ((TemplatedTabControl)Control).Populate(childShortNames, children);
                return;
            }

            // ControlType needs a public constructor taking the template as its only argument, or
            // Activator throws.
            Control = (TemplatedControl)Activator.CreateInstance(ControlType, new object[] { Template });
        }

        private void CreateAllControls()
        {
            foreach (TemplateNavNode child in Children)
            {
                child.CreateAllControls();
            }

            CreateControl();
        }
    }

    /// <summary>
    /// Identifying data for the device behind a template.
    /// </summary>
    public class TemplateNavNodeEntity
    {
        public ushort? OltProductID { get; set; }
        public ushort? OnuProductID { get; set; }
        public VendorOamTypes? VendorOam { get; set; }
        public MacAddress Mac { get; set; }
        public PortLabel Port { get; set; }
        public ushort NumHardUserPorts { get; set; }

        public TemplateNavNodeEntity(OltTemplate olt)
        {
            Mac = olt.Mac;
            OltProductID = olt.GetProductID();
            // For an OLT the user-port count is its NNI port count; for an ONU it is its hard UNI
            // port count.
            NumHardUserPorts = olt.Info.NumNniPorts;
        }

        public TemplateNavNodeEntity(OnuTemplate onu)
        {
            Mac = onu.Mac;
            OltProductID = onu.Olt.GetProductID();
            OnuProductID = onu.GetProductID();
            VendorOam = onu.GetVendorOamSupported();
            NumHardUserPorts = (ushort)onu.Info.Info.NumHardUniPorts;
        }

        public TemplateNavNodeEntity(LinkTemplate link)
        {
            Mac = link.Mac;
            OltProductID = link.Olt.GetProductID();
            // A link with no ONU leaves OnuProductID null.
            if (link.Onu != null)
            { OnuProductID = link.Onu.GetProductID(); }
        }

        public TemplateNavNodeEntity(OltPortTemplate port)
            : this(port.Olt)
        { Port = port.PortLabel; }

        public TemplateNavNodeEntity(OnuPortTemplate port)
            : this(port.Onu)
        { Port = port.PortLabel; }

        public TemplateNavNodeEntity(DomainTemplate domain)
            : this(domain.Olt)
        { }

        /// <summary>
        /// Chains through the domain constructor to the OLT one, so a destination entity holds only
        /// OLT data.
        /// </summary>
        public TemplateNavNodeEntity(DestTemplate dest)
            : this(dest.Domain)
        { }
    }
}
