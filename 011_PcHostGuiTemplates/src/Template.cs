namespace PcHostGui.Templates
{
    /// <summary>
    /// Contains the structure and methods to facilitate a templating mechanism.
    /// </summary>
    public abstract class Template
    {
        Template _parent;
        TemplateList _children;
        string _name;

        /// <summary>
        /// Gets or sets the display name/label for the template.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the parent template.
        /// </summary>
        public Template Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Gets the chidlren templates.
        /// </summary>
        public TemplateList Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Returns whether the single apply operation is successful.
        /// </summary>
        public abstract bool ApplySingle();

        /// <summary>
        /// Returns whether the single revert operation is successful.
        /// </summary>
        public abstract bool RevertSingle();
 
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pName">The name of the template</param>
        /// <param name="pParent">The parent template</param>
        public Template(string pName, Template pParent)
        {
            _name = pName;
            _parent = pParent;
            _children = new TemplateList();
        }

        public Template(string pName)
            : this(pName, null)
        {
        }

        /// <summary>
        /// Attempts to apply this template to its target recursively.
        /// </summary>
        /// <returns>Whether the entire operation was successful.</returns>
        public bool Apply()
        {
            // Parent is applied before its children. Stops at the first failure, and templates
            // already applied stay applied because nothing is undone here.
            if (!ApplySingle())
                return false;

            foreach (Template child in Children)
            {
                if (!child.Apply())
                    return false;
            }
           
            return true;
        }

        /// <summary>
        /// Attempts to revert this template to the state of its target recursively.
        /// </summary>
        /// <returns>Whether the entire operation was successful.</returns>
        public bool Revert()
        {
            // Parent is read back before its children. Stops at the first failure, so later
            // siblings and their subtrees keep their current state.
            if (!RevertSingle())
                return false;

            foreach (Template child in Children)
            {
                if (!child.Revert())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a series of strings that describe the state of the template.
        /// </summary>
        /// <param name="includeChildren">Whether or not the children of the template should be included in the XML.</param>
        /// <returns>The XML tree.</returns>
        public SimpleXmlTree GetXml(bool includeChildren)
        {
            // The predicate ignores the template and returns the flag for every child. With false,
            // the result holds this template's settings and an empty children node.
            return GetXml(t=>includeChildren, null);
        }

        // note: this makes a minor assumption about xml structure that the top level node is the template, which contains a children collection and settings node
        /// <summary>
        /// Returns a series of strings that describe the state of the template.
        /// </summary>
        /// <param name="shouldSave">Whether a specific child template should be saved</param>
        /// <param name="afterSave">A delegate to be called on each template immediately after it is successfully saved recursively on.  Null is okay.</param>
        /// <returns>The XML tree.</returns>
        public SimpleXmlTree GetXml(TemplatePredicate shouldSave, TemplateInvoker afterSave)
        {
            SimpleXmlTree settingsTree = new SimpleXmlTree("settings");
            SimpleXmlTree childrenTree = new SimpleXmlTree("children");

            foreach (SimpleXmlNode node in GetXmlSettings())
            {
                settingsTree.Root.Children.Add(node);
            }

            foreach(Template child in Children)
            {
                // A child rejected by shouldSave is left out together with its whole subtree.
                if (shouldSave(child))
                {
                    childrenTree.Root.Children.Add(child.GetXml(shouldSave, afterSave).Root);
                    // Runs after the child's subtree is built, so descendants get afterSave before
                    // their parent. The template GetXml was called on never gets it.
                    if (afterSave != null)
                        afterSave(child);
                }
            }

            // Shape is <Name><settings>...</settings><children>...</children></Name>, the shape
            // SetXml reads back.
            return new SimpleXmlTree(Name) { Root = { Children = { settingsTree.Root, childrenTree.Root } } };
        }

        /// <summary>
        /// Returns a list of SimpleXmlSerializable objects by which this template's state can be serialized.
        /// </summary>
        /// <returns>The list of settings.</returns>
        protected abstract SimpleXmlNodeList GetXmlSettings();

        /// <summary>
        /// Again matching the serialization process, sets the state information with a list of serialized save state objects.
        /// </summary>
        /// <param name="pSettings">The list of settings.</param>
        protected abstract void SetXmlSettings(SimpleXmlNodeList pSettings);

        /// <summary>
        /// Sets the state information from the xml object and applies it recursively upon completion.
        /// </summary>
        /// <param name="xml">The xml to use.</param>
        public void SetXml(SimpleXmlTree xml)
        {
            // Loads every child whose name matches a node in the xml.
            SetXml(xml, t => true, null);
        }

        // note: this makes a minor assumption about xml structure that the top level node is the template, which contains a children collection and settings node
        /// <summary>
        /// Sets the state information from the xml object.  The xml object should be created from a GetXml call.
        /// </summary>
        /// <param name="xml">The xml to use.</param>
        /// <param name="shouldLoad">Whether or not a specific child template should be loaded.</param>
        /// <param name="afterLoad">A delegate to be called on each template immediately after it is successfully loaded recursively on.  Null is okay.</param>
        public void SetXml(SimpleXmlTree xml, TemplatePredicate shouldLoad, TemplateInvoker afterLoad)
        {
            // foreach casts each node to SimpleXmlContainerNode, so a value node at this level
            // throws InvalidCastException.
            foreach (SimpleXmlContainerNode node in xml.Root.Children)
            {
                if (node.Name == "settings")
                    SetXmlSettings(node.Children);
                else if (node.Name == "children")
                {
                    foreach (SimpleXmlContainerNode child in node.Children)
                    {
                        // Children are matched by Name. Xml entries with no matching child are
                        // ignored, and children missing from the xml keep their state. If two
                        // children share a name, each entry goes to the first one that shouldLoad
                        // accepts.
                        foreach (Template oldChild in Children)
                        {
                            if (child.Name == oldChild.Name && shouldLoad(oldChild))
                            {
                                oldChild.SetXml(new SimpleXmlTree(child), shouldLoad, afterLoad);
                                // Like afterSave, this reaches descendants before their parent and
                                // never reaches the template SetXml was called on.
                                if (afterLoad != null)
                                    afterLoad(oldChild);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
