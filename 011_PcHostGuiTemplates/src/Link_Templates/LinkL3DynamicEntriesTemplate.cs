/*
 * Subclass of LinkL3EntriesTemplate that adds nothing but fixing the base constructor flag to
 * true.
 */
namespace PcHostGui.Templates.Link_Templates
{
    
    public class LinkL3DynamicEntriesTemplate : LinkL3EntriesTemplate
    {
        public LinkL3DynamicEntriesTemplate(LinkTemplate pParent)
            : base(pParent, true)
        {
        }
    }
}
