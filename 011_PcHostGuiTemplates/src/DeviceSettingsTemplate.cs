/*
 * Declares attributes that mark a settings template class with the OLT products, ONU products and
 * operation modes it may be used with, and, for port templates, the port numbers too. Each allowed
 * set is a flag mask fixed by the constructor, and each Is...Allowed method tests one candidate
 * against its mask. Product ids first go through the ProductIdMapping singleton, so an id with a
 * registered mapping is judged by its mapped value.
 */
using System;
using System.Windows.Forms;
using Utilities;

namespace PcHostGui.Templates
{
    public abstract class DeviceSettingsAttribute : Attribute
    {
        // Allowed attributes of targets this settings template is valid on
        private OltProductIds _oltChips = OltProductIds.All;
        private OnuProductIds _onuChips = OnuProductIds.All;
        private OperationModes _opModes = OperationModes.All;

        public OltProductIds OltIdsAllowed { get { return (_oltChips); } }
        public OnuProductIds OnuIdsAllowed { get { return (_onuChips); } }
        public OperationModes OperationModesAllowed { get { return (_opModes); } }

        // whether a specific id is allowed by this atttribute
        public bool IsOltIdAllowed(UInt16 pOltId)
        {
            // When the singleton holds a mapping for this id, the mapped id replaces it before the
            // check; ids without a mapping are checked as given.
            // TemplateCommon.IsProductIdSupported then decides against the OLT mask.
            if (ProductIdMapping.Instance.MappingExists(pOltId))
                pOltId = ProductIdMapping.Instance.GetMapping(pOltId);

            return TemplateCommon.IsProductIdSupported(OltIdsAllowed, pOltId);
        }
        public bool IsOnuIdAllowed(UInt16 pOnuId)
        {
            if (ProductIdMapping.Instance.MappingExists(pOnuId))
                pOnuId = ProductIdMapping.Instance.GetMapping(pOnuId);

            return TemplateCommon.IsProductIdSupported(OnuIdsAllowed, pOnuId);
        }

        public bool IsOperationModeAllowed(OperationModes pMode)
        {
            // True when any bit of pMode is in the allowed mask, so a mode value that combines
            // several flags passes if just one of them is allowed; a zero mode gives false.
            return ((_opModes & pMode) != 0);
        }

        public DeviceSettingsAttribute(OltProductIds pAllowOltChips, OnuProductIds pAllowOnuChips, OperationModes pAllowOperationModes)
        {
            _oltChips = pAllowOltChips;
            _onuChips = pAllowOnuChips;
            _opModes = pAllowOperationModes;
        }
    }

    public abstract class DevicePortSettingsAttribute : DeviceSettingsAttribute
    {
        // Allowed attributes of targets this settings template is valid on
        private PortNums _portNums = PortNums.All;

        public PortNums PortNumsAllowed { get { return (_portNums); } }

        // whether a specific port id is allowed by this attribute
        public bool IsPortNumAllowed(int pPortNum)
        {
            try
            {
                // Port n maps to flag bit n: port 3 becomes the value 8, and it is allowed only
                // when that bit is set in PortNumsAllowed.
                PortNums lPortNum = (PortNums)(1 << pPortNum);
                
                return ((PortNumsAllowed & lPortNum) != 0);
            }
            catch (Exception) 
            {
                return (false);
            }
        }

        public DevicePortSettingsAttribute(
            OltProductIds pAllowOltChips, OnuProductIds pAllowOnuChips, PortNums pAllowPortNums, OperationModes pOperationModes)
            : base(pAllowOltChips, pAllowOnuChips, pOperationModes)
        {
            _portNums = pAllowPortNums;
        }

        public DevicePortSettingsAttribute(OltProductIds pAllowOltChips, OnuProductIds pAllowOnuChips, PortNums pAllowPortNums)
            : this(pAllowOltChips, pAllowOnuChips, pAllowPortNums, OperationModes.All)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
    public class OltSettingsAttribute : DeviceSettingsAttribute
    {
	    /// <summary>
	    /// The ONU mask is passed as All, so only the OLT product and the operation mode are
	    /// narrowed by this attribute.
	    /// </summary>
	    public OltSettingsAttribute(OltProductIds pAllowOltChips, OperationModes pAllowOperationModes)
            : base(pAllowOltChips, OnuProductIds.All, pAllowOperationModes)
        {
        }
	    public OltSettingsAttribute(OltProductIds pAllowOltChips)
            : this(pAllowOltChips, OperationModes.All)
        {
        }
    }
}
