/*
 * Keeps the DHCP option 82 bytes the OLT inserts for one link. Apply sends them in a Set addressed
 * by the link's MAC, and revert reads them back with a Get.
 */
using System.Collections.Generic;
using VelvaLin;
using VelvaLin.Layer3;

namespace PcHostGui.Templates.Link_Templates
{
    /// <summary>
    /// DHCP option 82 data the OLT inserts for this link (TkOltDhcpOpt82Data).
    /// </summary>
    [LinkSettings(OltProductIds.All, OnuProductIds.All)]
    public class LinkDhcpTemplate : LinkSettingsTemplate
    {
        [AutoSave]
        public List<byte> Option82Data = new List<byte>();

        public LinkDhcpTemplate(LinkTemplate pParent) : base("DHCP", pParent) { }

        protected override bool ApplySingleInner()
        {
            TkOltDhcpOpt82Data msg = new TkOltDhcpOpt82Data();
            msg.target = new TkLogLink(Link.Mac);
            msg.data.AddRange(Option82Data);
            // Succeeds only when the OLT answers OK; the stored bytes are unchanged either way.
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOltDhcpOpt82Data msg = new TkOltDhcpOpt82Data();
            msg.target = new TkLogLink(Link.Mac);
            // On a failed Get, Option82Data keeps its old bytes. On success it gets a new list, so
            // it shares nothing with the message.
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            Option82Data = new List<byte>(msg.data);
            return true;
        }
    }
}
