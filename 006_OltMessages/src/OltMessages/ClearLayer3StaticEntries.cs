/*
 * Builds a delete request for the static layer-3 DHCP entries of one logical link, which the
 * target label names.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   public class ClearLayer3StaticEntries : AutoPackMessage, IDeleteMessage
   {
      public ClearLayer3StaticEntries()
         : base()
      {
         // The constructor sets the same type that SetToDeleteMessage sets, so a new instance is
         // already a delete message and calling that method changes nothing.
         SetType(MessageTypes.PS_DEL, MessageIds.DeleteLayer3DhcpStaticEntries);
      }

      public void SetToDeleteMessage()
      {
         SetType(MessageTypes.PS_DEL, MessageIds.DeleteLayer3DhcpStaticEntries);
      }

      [MessageField(PackAttributes.PA_AddressTypeAll)]
      public LogicalLinkLabel target = new LogicalLinkLabel(MacAddress.Default);
   }
}
