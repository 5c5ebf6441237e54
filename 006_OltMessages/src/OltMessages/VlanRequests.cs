/*
 * Describes the per-port VLAN get/set message for an ONU: ingress and egress policy options, a
 * default tag and a list of per-VLAN translation entries. The constructor makes it a get request
 * and sets the list length through the ICanSetCountAndArrayLength helper by the count field name.
 * MessageData prints the settings, showing tags in four-digit hex.
 */
using System;
using Utilities;
using System.Reflection;
using OltCommunicationLib;

namespace OltMessages
{
	public class SwManageOnuPortVlan: AutoPackMessage, ICanSetCountAndArrayLength, IGetMessage, ISetMessage
	{
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 reserved = 0; // 16 bit array
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public OnuPortVlanIngressOpt ingressOpt = OnuPortVlanIngressOpt.BACKUP;
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public OnuPortVlanEgressOpt egressOpt = OnuPortVlanEgressOpt.BACKUP;
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.SetOnCreation)]
		public UInt16 portDefaultVlanTag = 0;
		[MessageField( PackAttributes.UnsignedShort | PackAttributes.CountForArray | PackAttributes.SetOnCreation)]
		public UInt16 NumberOfVlans = 0; // VlanConfig Array size
		[MessageField( PackAttributes.TypeIsAutoPack | PackAttributes.IA_5_ENCODED_PORT_LABEL | PackAttributes.SetOnCreation)]
		public PortLabel OnuPortLabel = PortLabel.Default;
		[MessageField( PackAttributes.ListOfElements | PackAttributes.SetOnCreation)]
		public SwManageOnuPortVlanConfig[] VlanConfig = new SwManageOnuPortVlanConfig[0];

		public SwManageOnuPortVlan()
		{
			this.SetToGetMessage();
			// Makes this a get request holding four VLAN entries. The PortLabel constructor chains
			// here first, so it starts the same way before storing its label.
			this.SetNumberOfVlans(4);
		}

		public SwManageOnuPortVlan(PortLabel port)
			: this()
		{
			this.OnuPortLabel = port;
		}

		public void SetNumberOfVlans(int num)
        {
            this.SetLength("NumberOfVlans", num);
        }
        public void SetLength(System.Reflection.FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        public void SetLength(String countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }

		public void SetToSetMessage()
		{
			this.SetType(AutoPacker.MessageTypes.SetParameter, OltMessages.MessageIds.SetOnuPortVlan);
		}

		public void SetToGetMessage()
		{
			this.SetType( AutoPacker.MessageTypes.RequestParameter, OltMessages.MessageIds.GetOnuPortVlan);
		}

		public override string MessageData()
		{
            // Tags print as four uppercase hex digits, so a tag of 100 shows as 0064; the other
            // fields print as their numbers or enum names.
            string s = "VLAN Options Bitmap\t: " + reserved + "\nIngress Policy\t\t: " + ingressOpt + "\nEgress Policy\t\t: " + egressOpt + "\nDefault VLAN Tag\t\t: " + portDefaultVlanTag.ToString("X4") + "\nNumber of VLANs\t\t: " + NumberOfVlans + "\n\n";

            // Walks NumberOfVlans entries, so VlanConfig must be at least that long and hold no
            // null entries.
            for (int i = 0; i < NumberOfVlans; i++)
            {
                s += "\tVLAN " + (i + 1) + "\t\t\t\t:\n" +
                    "\t\tIngress VLAN Tag\t\t: " + VlanConfig[i].IngressVlanTag.ToString("X4") + "\n" +
                    "\t\tTranslated VLAN Tag\t: " + VlanConfig[i].TranslatedVlanTag.ToString("X4") + "\n" +
                    "\t\tIngress Tag Modification\t: " + VlanConfig[i].ingressMod + "\n" +
                    "\t\tEgress Tag Modification\t: " + VlanConfig[i].egressMod + "\n" +
                    "\t\tFlags\t\t\t: " + VlanConfig[i].Flags + "\n\n";
            }

            return s; 
		}
	}

    /// <summary>
    /// One VLAN entry: ingress and translated tags, ingress and egress tag modifications that
    /// default to RemoveRange, and a flags byte. As a PackedClass it defines no Pack or Unpack of
    /// its own.
    /// </summary>
    public class SwManageOnuPortVlanConfig : AutoPacker.PackedClass
    {
        public UInt16 IngressVlanTag = 0;
        public UInt16 TranslatedVlanTag = 0;
        public OnuPortVlanTagMod ingressMod = OnuPortVlanTagMod.RemoveRange;
        public OnuPortVlanTagMod egressMod = OnuPortVlanTagMod.RemoveRange;
        public byte Flags = 0;
    }
}
