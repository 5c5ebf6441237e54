/*
 * A GET request for ONU information on one link, built on GetLinkInformationBase. It can check
 * whether any of its TLVs carries a given vendor OUI, switch itself to GET with the GetOnuInfo id,
 * and clone itself by reflection.
 */
using System;
using System.Reflection;
using OltCommunicationLib;
using Utilities;

namespace OltMessages
{
    public class GetOnuInformationMessage : GetLinkInformationBase, IGetMessage, ICloneable
    {
        public GetOnuInformationMessage()
        {
        }

        public GetOnuInformationMessage(Utilities.MacAddress linkMac) : base(linkMac)
        {
            this.linkMac = linkMac;
        }

        /// <summary>
        /// Scans tlvs in order, comparing vendorOui with ==, and returns at the first match; an
        /// empty list gives false.
        /// </summary>
        public bool SupportsExtension(Oui extOui)
        {
            foreach (var tlv in this.tlvs)
            {
                if (tlv.vendorOui == extOui)
                    return true;
            }

            return false;
        }

        public void SetToGetMessage()
        {
            this.SetType(AutoPacker.MessageTypes.GET, MessageIds.GetOnuInfo);
        }

        #region ICloneable Members

        public object Clone()
        {
            GetOnuInformationMessage result = new GetOnuInformationMessage();
            // Copies each public instance field that FieldGetter returns from this object into the
            // new one. Reference values are assigned, not duplicated, so the clone shares any
            // arrays or lists with the original.
            FieldInfo[] fis = FieldGetter.GetFieldsInDeclareOrder(this.GetType(), BindingFlags.Instance | BindingFlags.Public);
            foreach (var fi in fis)
            {
                fi.SetValue(result, fi.GetValue(this));
            }

            return result;
        }

        #endregion ICloneable Members
    }
}//End namespace
