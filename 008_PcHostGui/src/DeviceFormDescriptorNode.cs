using System;
using System.Windows.Forms;
using PcHostGui;
using PcHostGui.Panels;

namespace PcHostGui
{
    /// <summary>
    /// A node in the display tree.
    /// </summary>
    public class DeviceFormDescriptorNode
    {
        private string _label;
        private string _fullLabel;

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Gets or sets the full label (that is, without Label Resolution).
        /// </summary>
        public string FullLabel
        {
            get { return _fullLabel; }
            set { _fullLabel = value; }
        }

        private PcHostGui.Panels.TemplatedControl _ctrl;
        private DeviceFormDescriptorNodeList _children;

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        public PcHostGui.Panels.TemplatedControl Control
        {
            get { return _ctrl; }
            set { _ctrl = value; }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public DeviceFormDescriptorNodeList Children
        {
            get { return _children; }
        }

        private DeviceFormDescriptorNode _parent = null;

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        public DeviceFormDescriptorNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        private DeviceFormDescriptorNodeList _parentList = null;

        /// <summary>
        /// Gets or sets the parent list.
        /// </summary>
        public DeviceFormDescriptorNodeList ParentList
        {
            get { return _parentList; }
            set { _parentList = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pLabel">Label for this node</param>
        /// <param name="pFullLabel">Full label (that is, without Label Resolution)</param>
        /// <param name="pCtrl">Control associated with this node</param>
        public DeviceFormDescriptorNode(string pLabel, string pFullLabel, PcHostGui.Panels.TemplatedControl pCtrl)
        {
            // The list is built with this node as owner and is never replaced, so Children is
            // never null.
            _children = new DeviceFormDescriptorNodeList(this);
            _label = pLabel;
            _fullLabel = pFullLabel;
            _ctrl = pCtrl;
        }

        /// <summary>
        /// ToString method.
        /// </summary>
        /// <returns>
        /// The node's label
        /// </returns>
        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Retrieves the next node in the tree.
        /// </summary>
        /// <returns>
        /// The next node in the tree.
        /// </returns>
        public DeviceFormDescriptorNode NextInTree()
        {
            // Depth-first, pre-order: a node with children always steps into its first child
            // before any sibling.
            if (Children.Count > 0)
                return Children[0];

            // With no children, climb toward the root and return the first following sibling found
            // at any level. The climb stops at a node whose ParentList is null, so Parent and
            // ParentList must be set together for the walk to reach higher levels.
            for (DeviceFormDescriptorNode c = this;
                c != null && c.ParentList != null;
                c = c.Parent)
            {
                // Relies on the node being in its own ParentList; IndexOf goes by the list's
                // equality, so a repeated node may resolve to an earlier position.
                int idx = c.ParentList.IndexOf(c);
                if (idx < c.ParentList.Count - 1)
                    return c.ParentList[idx + 1];
            }

            // Reached when the last node in depth-first order has been passed, or when the climb
            // hits a detached node.
            return null;
        }
    }
}
