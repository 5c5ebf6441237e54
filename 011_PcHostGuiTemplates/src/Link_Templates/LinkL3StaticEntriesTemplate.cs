/*
 * Counterpart of the dynamic variant, passing false instead of true as the base flag.
 */
namespace PcHostGui.Templates.Link_Templates
{
    
    public class LinkL3StaticEntriesTemplate : LinkL3EntriesTemplate
    {
        public LinkL3StaticEntriesTemplate(LinkTemplate pParent)
        : base (pParent, false)
        {
        }
    }
}
