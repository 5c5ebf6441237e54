/*
 * Sends a vendor OAM PDU to the ONU whose MAC is in target. The constructor fixes the set type,
 * and data holds the payload bytes, starting empty.
 */
using AutoPacker;
using Utilities;

namespace OltMessages
{
   public class TransmitVendorOamPduMessage : AutoPackMessage
   {
       [MessageField(PackAttributes.PA_AddressTypeAll)]
       public MacAddress target = MacAddress.Default;

       [MessageField(PackAttributes.PA_AddressTypeNone | PackAttributes.PA_VariableLength | PackAttributes.PA_Dynamic_1ByteSize)]
       public byte[] data = { };

       public TransmitVendorOamPduMessage()
       {
           SetType(MessageTypes.PS_SET_ONU, MessageIds.TransmitVendorOAMPDU);
       }
   }
}
