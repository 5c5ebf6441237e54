/*
 * Sets or deletes a static layer-3 DHCP IP on a logical link, together with its VLAN. No
 * constructor picks a type, so SetToSetMessage or SetToDeleteMessage must choose it.
 */
using AutoPacker;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
   public class ManageLayer3StaticIp : AutoPackMessage, ISetMessage, IDeleteMessage
   {
      public void SetToSetMessage()
      {
         SetType(MessageTypes.PS_SET_ONU, MessageIds.SetLayer3DhcpStaticIP);
      }

      public void SetToDeleteMessage()
      {
         SetType(MessageTypes.PS_DEL, MessageIds.DeleteLayer3DhcpStaticIP);
      }

      [MessageField(PackAttributes.PA_AddressTypeAll)]
      public LogicalLinkLabel target = new LogicalLinkLabel(MacAddress.Default);

      /// <summary>
      /// ip starts as the address built from 0u, and vlan starts at 0, until a caller assigns them.
      /// </summary>
      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public IpAddress ip = new IpAddress(0u);

      [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_Repeatable_Mandatory | PackAttributes.PA_VariableLength)]
      public ushort vlan;

   }
}
