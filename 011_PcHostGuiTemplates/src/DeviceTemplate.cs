/*
 * Adds device behaviour to the auto-saving template: access to the owning first-class device's
 * connection, dirty tracking, checks of whether a subclass implements apply or revert, and
 * validity checks against device settings attributes. ApplySingle and RevertSingle are sealed;
 * they call the protected ApplySingleInner and RevertSingleInner hooks and, on success, store a
 * snapshot of this template's own settings XML and raise ChangeSignaled. Dirty compares the
 * current settings XML with that snapshot, and the Valid methods check every ancestor
 * DeviceTemplate before this type's attributes.
 */
using System;
using System.Reflection;

namespace PcHostGui.Templates
{
    public abstract partial class DeviceTemplate : AutoSaveTemplate
    {
        /// <summary>
        /// Settings XML taken after the last successful apply or revert, or by SetNotDirty; null
        /// means no baseline and makes Dirty return true.
        /// </summary>
        SimpleXmlTree _templateOnLastRevert = null;

        public abstract FirstClassDeviceTemplate FirstClassDevice
        {
            get;
        }

        public DeviceTemplate(string pName, Template pParent) : base(pName, pParent)
        {
        }

        public TemplateConnection Comm { get { return FirstClassDevice.GetComm(); } }

        public bool IsConnected { get { return FirstClassDevice.GetIsConnected(); } }

        public bool Dirty { 
            get
            {
                if (_templateOnLastRevert == null)
                    return true;
                else
                {
                    // GetXml(false) leaves out child templates, so a change in a child does not
                    // make this template dirty.
                    SimpleXmlTree tree = GetXml(false);
                    return !tree.Root.EqualsExactly(_templateOnLastRevert.Root);
                }
            }
        }

        public bool HasRevertedAtLeastOnce
        {
            get
            {
                return _templateOnLastRevert != null;
            }
        }

        public virtual bool IncludeInBatchRevert
        {
            get
            {
                return HasRevert;
            }
        }

        public virtual bool IncludeInBatchApply
        {
            get
            {
                return HasApply;
            }
        }

        public bool HasRevert
        {
            get
            {
                Type ourType = GetType();
                // GetMethod on the runtime type finds the most derived override; if its declaring
                // type is still DeviceTemplate, no subclass overrides the hook and the default
                // that returns false would run.
                MethodInfo method = ourType.GetMethod("RevertSingleInner", BindingFlags.Instance | BindingFlags.NonPublic);
                return method.DeclaringType != typeof(DeviceTemplate);
            }
        }

        public bool HasApply
        {
            get
            {
                Type ourType = GetType();
                MethodInfo method = ourType.GetMethod("ApplySingleInner", BindingFlags.Instance | BindingFlags.NonPublic);
                return method.DeclaringType != typeof(DeviceTemplate);
            }
        }

        public void SetNotDirty()
        {
            _templateOnLastRevert = GetXml(false);
        }

        public void SetDirty(bool recursive, params DeviceTemplate[] exclude)
        {
            // Templates in exclude are matched by reference; an excluded template keeps its
            // baseline and its children are not visited.
            if (Array.Find<DeviceTemplate>(exclude, t => t == this) == null)
            {
                _templateOnLastRevert = null;
                if (recursive)
                {
                    foreach (Template child in Children)
                    {
                        if (child is DeviceTemplate)
                            ((DeviceTemplate)child).SetDirty(true, exclude);
                    }
                }
            }
        }

        public void SetNotDirtyRecursive()
        {
            SetNotDirty();
            foreach (Template child in Children)
            {
                if (child is DeviceTemplate)
                    ((DeviceTemplate)child).SetNotDirtyRecursive();
            }
        }

        public bool ValidOnOnu(ushort pChipId)
        {
            // Ancestors are checked first, so a template is valid only where all its
            // DeviceTemplate parents are valid; then every DeviceSettingsAttribute on this type,
            // inherited ones included, must allow the chip id.
            DeviceTemplate parent = Parent as DeviceTemplate;
            if (parent != null)
                if (!parent.ValidOnOnu(pChipId))
                    return false;
            foreach (DeviceSettingsAttribute attr in GetType().GetCustomAttributes(typeof(DeviceSettingsAttribute), true))
            {
                if (!attr.IsOnuIdAllowed(pChipId))
                    return false;
            }
            return true;
        }

        public bool ValidOnOlt(ushort pChipId)
        {
            DeviceTemplate parent = Parent as DeviceTemplate;
            if (parent != null)
                if (!parent.ValidOnOlt(pChipId))
                    return false;
            foreach (DeviceSettingsAttribute attr in GetType().GetCustomAttributes(typeof(DeviceSettingsAttribute), true))
            {
                if (!attr.IsOltIdAllowed(pChipId))
                    return false;
            }
            return true;
        }

        public bool ValidOnPortNumber(int pPortNumber)
        {
            DeviceTemplate parent = Parent as DeviceTemplate;
            if (parent != null)
                if (!parent.ValidOnPortNumber(pPortNumber))
                    return false;
            // Port checks read DevicePortSettingsAttribute rather than DeviceSettingsAttribute.
            foreach (DevicePortSettingsAttribute attr in GetType().GetCustomAttributes(typeof(DevicePortSettingsAttribute), true))
            {
                if (!attr.IsPortNumAllowed(pPortNumber))
                    return false;
            }
            return true;
        }

        public bool ValidOnOperationMode(OperationModes pOperationMode)
        {
            DeviceTemplate parent = Parent as DeviceTemplate;
            if (parent != null)
                if (!parent.ValidOnOperationMode(pOperationMode))
                    return false;
            foreach (DeviceSettingsAttribute attr in GetType().GetCustomAttributes(typeof(DeviceSettingsAttribute), true))
            {
                if (!attr.IsOperationModeAllowed(pOperationMode))
                    return false;
            }
            return true;
        }

        public bool ValidOn(ushort pOnuChipId, ushort pOltChipId)
        {
            return ValidOnOnu(pOnuChipId) && ValidOnOlt(pOltChipId);
        }

        /// <summary>
        /// Picks the chip ids from the target device: an OLT gives its own product code, an ONU
        /// gives its own and its OLT's, a link defers to its OLT when unassociated and to its ONU
        /// otherwise, and any other device with an OLT defers to that OLT; a device matching none
        /// of these is invalid.
        /// </summary>
        public bool ValidOn(FirstClassDeviceTemplate pTemplate)
        {
            if (!ValidOnOperationMode(pTemplate.GetOperationMode()))
                return false;

            if (pTemplate is PcHostGui.Templates.OLT_Templates.OltTemplate)
            {
                PcHostGui.Templates.OLT_Templates.OltTemplate olt = pTemplate as PcHostGui.Templates.OLT_Templates.OltTemplate;
                return ValidOnOlt(olt.Info.ProductCode);
            }

            if (pTemplate is PcHostGui.Templates.ONU_Templates.OnuTemplate)
            {
                PcHostGui.Templates.ONU_Templates.OnuTemplate onu = pTemplate as PcHostGui.Templates.ONU_Templates.OnuTemplate;
                return ValidOn(onu.Info.Info.ProductCode, onu.Olt.Info.ProductCode);
            }

            if (pTemplate is PcHostGui.Templates.Link_Templates.LinkTemplate)
            {
                PcHostGui.Templates.Link_Templates.LinkTemplate link = pTemplate as PcHostGui.Templates.Link_Templates.LinkTemplate;
                if (link.Unassociated)
                    return ValidOn(link.Olt);
                else
                    return ValidOn(link.Onu);
            }
            // Domains and destinations are checked against their OLT.
            if (pTemplate.Olt != null)
                return ValidOn(pTemplate.Olt);
            return false;
        }

        public void SignalChange()
        {
            OnChangeSignaled();
        }

        /// <summary>
        /// Attempts to apply this template on its target.
        /// </summary>
        /// <returns>Whether the entire operation was successful.</returns>
        public sealed override bool ApplySingle()
        {
            if (ApplySingleInner())
            {
                // The snapshot is taken after the hook succeeds, so Dirty becomes false for the
                // values just sent.
                _templateOnLastRevert = GetXml(false);
                SignalChange();
                return true;
            }
            return false;
        }

        public sealed override bool RevertSingle()
        {
            if (RevertSingleInner())
            {
                // After a revert the members hold the device's values, so this snapshot becomes
                // the clean state.
                _templateOnLastRevert = GetXml(false);
                SignalChange();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Default hooks report failure; subclasses override them to talk to the device, and
        /// HasApply and HasRevert detect whether they did.
        /// </summary>
        protected virtual bool ApplySingleInner()
        {
            return false;
        }

        protected virtual bool RevertSingleInner()
        {
            return false;
        }

        public event System.EventHandler ChangeSignaled;
        void OnChangeSignaled()
        {
            if (ChangeSignaled != null)
                ChangeSignaled(this, EventArgs.Empty);
        }
    }
}
