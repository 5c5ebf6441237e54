using AutoPacker;
using Utilities;
using StandardOam;


namespace TelbezoOam
{
    /// <summary>
    /// Registered under vendor-extension classifier 0; GetClassifier returns the OUI that selects
    /// this layout when the discovery TLV is decoded.
    /// </summary>
    [OamInfoVendorExtendedClassifier(0)]
    public class TelbezoDiscTlv : OamGeneralInfoTlvVendorBase
    {
        [MessageField(PackAttributes.Network)]
        public byte extSupport;  // 1 == quiet can be turned on and off, 0 means must always be on.

        [MessageField(PackAttributes.Network)]
        public byte ver;  // 1 == EPON

        [MessageField(PackAttributes.Network | PackAttributes.DynamicCount)]
        public OuiVerPair[] suppVers = new OuiVerPair[0]; // supported OUI and versions pairs

        /// <summary>
        /// A new Oui is built on each call, so each caller gets its own instance.
        /// </summary>
        static public object GetClassifier() { return new Oui("111111"); }
    }
}
