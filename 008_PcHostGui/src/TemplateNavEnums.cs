namespace PcHostGui
{
    /// <summary>
    /// Enumerates the possible types of NavTreeNodes
    /// </summary>
    public enum TemplateNavNodeEntityType
    {
        /// <summary>
        /// A node shows one of these entities.
        /// </summary>
        Olt,
        OltPort,
        Onu,
        OnuPort,
        Link
    }

    /// <summary>
    /// Enumerates the possible rendering and behavior states that a NavTreeNode can have.
    /// </summary>
    public enum TemplateNavNodeState
    {
        // Invisible Entity: Do not render.
        Hidden,
        // Dimmed if not selected. Selectable. Implies children are not added
        Disabled,
        // Dimmed a little if not selected. Not selectable. Implies children are added.
        NonSelectable,
        // Rendered on and selectable
        Selectable
    }
}
