/*
 * Keeps the OLT's global bridging settings as seven saved fields and moves them to and from the
 * device as one TkOltGlobalBridgingConfig message. Apply copies every field into a new message and
 * sends it with SendSet. Revert sends an empty message with SendGet and copies the seven reply
 * values back only when that returns OK, so a failed read leaves the fields as they were.
 */
using System;
using VelvaLin.Classification;

namespace PcHostGui.Templates.OLT_Templates
{
    /// <summary>
    /// OLT-wide bridging parameters (TkOltGlobalBridgingConfig). AllowSimpleBridge has no panel
    /// control; it is kept so that Apply writes back the value the OLT reported.
    /// </summary>
    [OltSettings(OltProductIds.All)]
    public class OltBridgingParamsTemplate : OltSettingsTemplate
    {
        [AutoSave]
        public UInt32 AgeLimit = 0;
        [AutoSave]
        public bool DownstreamFramesResetAge = false;
        [AutoSave]
        public byte NumBridgedVlans = 0;
        [AutoSave]
        public bool AllowSimpleBridge = true;
        [AutoSave]
        public bool MacLearningOverwrite = false;
        [AutoSave]
        public bool DiscardUnknownMac = false;
        [AutoSave]
        public bool AllowVlanOnSimpleBridge = false;

        public OltBridgingParamsTemplate(OltTemplate pParent) : base("Bridging Parameters", pParent) { }

        protected override bool ApplySingleInner()
        {
            // Every field is written on each apply, so the device gets the whole configuration and
            // not only the changed values. Several names differ from the message's:
            // NumBridgedVlans goes to numSharedVlans and DiscardUnknownMac to discardUnlearned.
            TkOltGlobalBridgingConfig msg = new TkOltGlobalBridgingConfig();
            // The value goes into ageTimeMs as it is; no scaling happens here.
            msg.ageTimeMs = AgeLimit;
            msg.downFramesResetAgeTime = DownstreamFramesResetAge;
            msg.numSharedVlans = NumBridgedVlans;
            msg.allowSimpleBridge = AllowSimpleBridge;
            msg.macOverwrite = MacLearningOverwrite;
            msg.discardUnlearned = DiscardUnknownMac;
            msg.allowTaggedOnSimpleBridge = AllowVlanOnSimpleBridge;
            return Comm.SendSet(msg) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            TkOltGlobalBridgingConfig msg = new TkOltGlobalBridgingConfig();
            if (Comm.SendGet(msg) != MessageResult.OK)
                return false;
            AgeLimit = msg.ageTimeMs;
            DownstreamFramesResetAge = msg.downFramesResetAgeTime;
            NumBridgedVlans = msg.numSharedVlans;
            AllowSimpleBridge = msg.allowSimpleBridge;
            MacLearningOverwrite = msg.macOverwrite;
            DiscardUnknownMac = msg.discardUnlearned;
            AllowVlanOnSimpleBridge = msg.allowTaggedOnSimpleBridge;
            return true;
        }
    }
}
