using System;
using OltMessages;

#pragma warning disable 1591
namespace VelvaLin
{
    namespace Classification
    {
        /// <summary>
        /// Different priority selectors (for pri copy)
        /// </summary>
        [Comment("Different priority selectors (for pri copy)")]
        public enum TkPriCopySelect : ushort
        {
            /// <summary>
            /// IP ToS
            /// </summary>
            [Comment("IP ToS")]
            TOS = 5445,

            /// <summary>
            /// VLAN CoS
            /// </summary>
            [Comment("VLAN CoS")]
            COS = 5955
        }

        /// <summary>
        /// Possible bridging types for an OLT logical link
        /// </summary>
        [Comment("Possible bridging types for an OLT logical link")]
        public enum TkOltBridgingType : byte
        {
            /// <summary>
            /// Simple Bridged
            /// </summary>
            [Comment("Simple Bridged")]
            SimpleBridged = 0,

            /// <summary>
            /// Dedicated Single VLAN
            /// </summary>
            [Comment("Dedicated Single VLAN")]
            DedSingleVlan = 1,

            /// <summary>
            /// Dedicated Double VLAN
            /// </summary>
            [Comment("Dedicated Double VLAN")]
            DedDoubleVlan = 2,

            /// <summary>
            /// Shared VLAN
            /// </summary>
            [Comment("Shared VLAN")]
            SharedVlan = 3,

            /// <summary>
            /// Transparent VLAN
            /// </summary>
            [Comment("Transparent VLAN")]
            TransparentVlan = 4,

            /// <summary>
            /// Translated VLAN
            /// </summary>
            [Comment("Translated VLAN")]
            TranslatedVlan = 5,

            /// <summary>
            /// Link Cross-Connect
            /// </summary>
            [Comment("Link Cross-Connect")]
            LinkCrossConnect = 6,

            /// <summary>
            /// Priority VLAN
            /// </summary>
            [Comment("Priority VLAN")]
            PriVlan = 7,

            /// <summary>
            /// Priority Copy Single VLAN
            /// </summary>
            [Comment("Priority Copy Single VLAN")]
            PriCopySingleVlan = 8,

            /// <summary>
            /// Priority Copy Double VLAN
            /// </summary>
            [Comment("Priority Copy Double VLAN")]
            PriCopyDoubleVlan = 9,

            /// <summary>
            /// Priority Copy Shared VLAN
            /// </summary>
            [Comment("Priority Copy Shared VLAN")]
            PriCopySharedVlan = 10,

            /// <summary>
            /// Priority Shared VLAN
            /// </summary>
            [Comment("Priority Shared VLAN")]
            PrioritySharedVlan = 11,

            /// <summary>
            /// Priority Simple Bridged
            /// </summary>
            [Comment("Priority Simple Bridged")]
            PriSimpleBridged = 12,

            /// <summary>
            /// Transparent Priority Shared VLAN
            /// </summary>
            [Comment("Transparent Priority Shared VLAN")]
            TransparentPriSharedVlan = 13,

            /// <summary>
            /// Transparent Priority Shared VLAN With Broadcast
            /// </summary>
            [Comment("Transparent Priority Shared VLAN With Broadcast")]
            TransparentSharedVlanWithBroadcast = 14,

            /// <summary>
            /// Double tagged Shared VLAN
            /// </summary>
            [Comment("Double tagged Shared VLAN")]
            DoubleTaggedSharedVlan = 15
        }

        /// <summary>
        /// OLT field selectors
        /// </summary>
        [Comment("OLT field selectors")]
        public enum TkOltFieldSelect : byte
        {
            /// <summary>
            /// MAC destination address
            /// </summary>
            [Comment("MAC destination address")]
            Da = 0,

            /// <summary>
            /// MAC source address
            /// </summary>
            [Comment("MAC source address")]
            Sa = 1,

            /// <summary>
            /// LLID index
            /// </summary>
            [Comment("LLID index")]
            LlidIndex = 2,

            /// <summary>
            /// EtherType
            /// </summary>
            [Comment("EtherType")]
            EthType = 3,

            /// <summary>
            /// VLAN tag
            /// </summary>
            [Comment("VLAN tag")]
            Vlan = 4,

            /// <summary>
            /// IP-ToS priority
            /// </summary>
            [Comment("IP-ToS priority")]
            TosPri = 5,

            /// <summary>
            /// IP destination address
            /// </summary>
            [Comment("IP destination address")]
            IpDa = 6,

            /// <summary>
            /// VLAN-CoS priority
            /// </summary>
            [Comment("VLAN-CoS priority")]
            CosPri = 7,

            /// <summary>
            /// VLAN-Cos priority only (no CFI)
            /// </summary>
            [Comment("VLAN-Cos priority only (no CFI)")]
            CosPriOnly = 8,

            /// <summary>
            /// UDP destination port
            /// </summary>
            [Comment("UDP destination port")]
            UdpDestPort = 9,

            /// <summary>
            /// IP protocol type
            /// </summary>
            [Comment("IP protocol type")]
            IpProtocol = 10
        }

        /// <summary>
        /// OLT global rules flags
        /// </summary>
        [Comment("OLT global rules flags")]
        [Flags]
        public enum TkOltGlobalRulesFlags : byte
        {
            /// <summary>
            /// No flags set
            /// </summary>
            [Comment("No flags set")]
            None = 0
        }

        /// <summary>
        /// OLT per-rule flags
        /// </summary>
        [Flags]
        [Comment("OLT per-rule flags")]
        public enum TkOltPerRuleFlags : byte
        {
            /// <summary>
            /// No flags set
            /// </summary>
            [Comment("No flags set")]
            None = 0,

            /// <summary>
            /// The rule is marked as volatile (will not save)
            /// </summary>
            [Comment("The rule is marked as volatile (will not save)")]
            Volatile = 1
        }

        /// <summary>
        /// OLT rule commands
        /// </summary>
        [Comment("OLT rule commands")]
        public enum TkOltRuleCmd : byte
        {
            /// <summary>
            /// Increment a Statistic
            /// </summary>
            [Comment("Increment a Statistic")]
            IncrementStat = 0,

            /// <summary>
            /// Set discard flag (filter)
            /// </summary>
            [Comment("Set discard flag (filter)")]
            SetDiscardFlag = 1,

            /// <summary>
            /// Clear discard flag
            /// </summary>
            [Comment("Clear discard flag")]
            ClearDiscardFlag = 2,

            /// <summary>
            /// Add VLAN tag
            /// </summary>
            [Comment("Add VLAN tag")]
            AddVlanTag = 3,

            /// <summary>
            /// Change VLAN tag
            /// </summary>
            [Comment("Change VLAN tag")]
            ChangeVlanTag = 4,

            /// <summary>
            /// Delete VLAN tag
            /// </summary>
            [Comment("Delete VLAN tag")]
            DeleteVlanTag = 5,

            /// <summary>
            /// Copy to host proccessor
            /// </summary>
            [Comment("Copy to host proccessor")]
            CopyToHost = 6,

            /// <summary>
            /// Clear/add/delete VLAN tag
            /// </summary>
            [Comment("Clear/add/delete VLAN tag")]
            ClearAddDeleteVlan = 7
        }

        /// <summary>
        /// ONU Forwarding modes
        /// </summary>
        [Comment("ONU Forwarding modes")]
        public enum TkOnuForwardMode : byte
        {
            /// <summary>
            /// Forward (per 802.1d)
            /// </summary>
            [Comment("Forward (per 802.1d)")]
            Forward802dot1d = 0,

            /// <summary>
            /// MAC address control
            /// </summary>
            [Comment("MAC address control")]
            MacAddrControl = 1
        }

        /// <summary>
        /// ONU global rule flags
        /// </summary>
        [Comment("ONU global rule flags")]
        [Flags]
        public enum TkOnuGlobalRulesFlags : byte
        {
            /// <summary>
            /// No flags
            /// </summary>
            [Comment("No flags")]
            None = 0,

            /// <summary>
            /// Resume traffic after applying rules
            /// </summary>
            [Comment("Resume traffic after applying rules")]
            ResumeTraffic = 1,

            /// <summary>
            /// Stop traffic before applying rules
            /// </summary>
            [Comment("Stop traffic before applying rules")]
            StopTraffic = 2,

            /// <summary>
            /// Erase all rules before applying rules
            /// </summary>
            [Comment("Erase all rules before applying rules")]
            EraseRules = 4
        }

        /// <summary>
        /// ONU per-rule flags
        /// </summary>
        [Comment("ONU per-rule flags")]
        [Flags]
        public enum TkOnuPerRuleFlags : byte
        {
            /// <summary>
            /// No flags
            /// </summary>
            [Comment("No flags")]
            None = 0,

            /// <summary>
            /// The rule is marked as volatile (will not save)
            /// </summary>
            [Comment("The rule is marked as volatile (will not save)")]
            Volatile = 1
        }

        /// <summary>
        /// ONU rule commands
        /// </summary>
        [Comment("ONU rule commands")]
        public enum TkOnuRuleCmd : byte
        {
            /// <summary>
            /// Forward Unaffected
            /// </summary>
            [Comment("Forward Unaffected")]
            FwdUnaffected = 0,

            /// <summary>
            /// Set Destination
            /// </summary>
            [Comment("Set Destination")]
            SetDestination = 2,

            /// <summary>
            /// Add VLAN Tag
            /// </summary>
            [Comment("Add VLAN Tag")]
            AddVlanTag = 3,

            /// <summary>
            /// Delete VLAN Tag
            /// </summary>
            [Comment("Delete VLAN Tag")]
            DelVlanTag = 4,

            /// <summary>
            /// Set VID and Add VLAN Tag
            /// </summary>
            [Comment("Set VID and Add VLAN Tag")]
            SetVidAddVlanTag = 5,

            /// <summary>
            /// Set CoS
            /// </summary>
            [Comment("Set CoS")]
            SetCos = 6,

            /// <summary>
            /// Delete Tag and Add Tag
            /// </summary>
            [Comment("Delete Tag and Add Tag")]
            DelTagAddTag = 7,

            /// <summary>
            /// Delete Tag, Add Tag, and Set VID
            /// </summary>
            [Comment("Delete Tag, Add Tag, and Set VID")]
            DelTagAddTagSetVid = 8,

            /// <summary>
            /// Clear "Add Tag" Flag
            /// </summary>
            [Comment("Clear 'Add Tag' Flag")]
            ClrAddTag = 9,

            /// <summary>
            /// Clear "Delete Tag" Flag
            /// </summary>
            [Comment("Clear 'Delete Tag' Flag")]
            ClrDelTag = 10,

            /// <summary>
            /// Clear "Delete Tag" and "Add Tag" Flags
            /// </summary>
            [Comment("Clear 'Delete Tag' and 'Add Tag' Flags")]
            ClrDelTagAndAddTag = 11,

            /// <summary>
            /// Copy Field to CoS
            /// </summary>
            [Comment("Copy Field to CoS")]
            CopyFieldToCos = 12,

            /// <summary>
            /// Copy Field to VID
            /// </summary>
            [Comment("Copy Field to VID")]
            CopyFieldToVid = 13,

            /// <summary>
            /// Discard
            /// </summary>
            [Comment("Discard")]
            Discard = 14,

            /// <summary>
            /// Forward (Clear "Discard")
            /// </summary>
            [Comment("Forward (Clear 'Discard')")]
            FwdClrDiscard = 16,

            /// <summary>
            /// Set Destination and Forward
            /// </summary>
            [Comment("Set Destination and Forward")]
            SetDestinationFwd = 18,

            /// <summary>
            /// Add Tag and Forward
            /// </summary>
            [Comment("Add Tag and Forward")]
            AddTagFwd = 19,

            /// <summary>
            /// Delete Tag and Forward
            /// </summary>
            [Comment("Delete Tag and Forward")]
            DelTagFwd = 20,

            /// <summary>
            /// Set VID, Add Tag and Forward
            /// </summary>
            [Comment("Set VID, Add Tag and Forward")]
            SetVidAddTagFwd = 21,

            /// <summary>
            /// Set CoS and Forward
            /// </summary>
            [Comment("Set CoS and Forward")]
            SetCosFwd = 22,

            /// <summary>
            /// Delete Tag, Add Tag, and Forward
            /// </summary>
            [Comment("Delete Tag, Add Tag, and Forward")]
            DelTagAddTagReplaceTagFwd = 23,

            /// <summary>
            /// Delete Tag, Add Tag, Set VID and Forward
            /// </summary>
            [Comment("Delete Tag, Add Tag, Set VID and Forward")]
            DelTagAddTagSetVidFwd = 24,

            /// <summary>
            /// Clear "Add Tag" Flag and Forward
            /// </summary>
            [Comment("Clear 'Add Tag' Flag and Forward")]
            ClrAddTagFwd = 25,

            /// <summary>
            /// Clear "Delete Tag" Flag and Forward
            /// </summary>
            [Comment("Clear 'Delete Tag' Flag and Forward")]
            ClrDelTagFwd = 26,

            /// <summary>
            /// Clear "Delete Tag" and "Add Tag" Flags and Forward
            /// </summary>
            [Comment("Clear 'Delete Tag' and 'Add Tag' Flags and Forward")]
            ClrDelTagAndAddTagFwd = 27,

            /// <summary>
            /// Copy Field to CoS and Forward
            /// </summary>
            [Comment("Copy Field to CoS and Forward")]
            CopyFieldToCosFwd = 28,

            /// <summary>
            /// Copy Field to VID and Forward
            /// </summary>
            [Comment("Copy Field to VID and Forward")]
            CopyFieldToVidFwd = 29
        }

        /// <summary>
        /// ONU rule priority levels
        /// </summary>
        [Comment("ONU rule priority levels")]
        public enum TkOnuRulePriority : byte
        {
            /// <summary>
            /// Priority 0 (highest)
            /// </summary>
            [Comment("Priority 0 (highest)")]
            Pri0 = 0,

            /// <summary>
            /// Priority 1
            /// </summary>
            [Comment("Priority 1")]
            Pri1 = 1,

            /// <summary>
            /// Priority 2
            /// </summary>
            [Comment("Priority 2")]
            Pri2 = 2,

            /// <summary>
            /// Priority 3
            /// </summary>
            [Comment("Priority 3")]
            Pri3 = 3,

            /// <summary>
            /// Priority 4
            /// </summary>
            [Comment("Priority 4")]
            Pri4 = 4,

            /// <summary>
            /// Priority 5
            /// </summary>
            [Comment("Priority 5")]
            Pri5 = 5,

            /// <summary>
            /// Priority 6
            /// </summary>
            [Comment("Priority 6")]
            Pri6 = 6,

            /// <summary>
            /// Priority 7
            /// </summary>
            [Comment("Priority 7")]
            Pri7 = 7,

            /// <summary>
            /// Priority 8
            /// </summary>
            [Comment("Priority 8")]
            Pri8 = 8,

            /// <summary>
            /// Priority 9
            /// </summary>
            [Comment("Priority 9")]
            Pri9 = 9,

            /// <summary>
            /// Priority 10
            /// </summary>
            [Comment("Priority 10")]
            Pri10 = 10,

            /// <summary>
            /// Priority 11
            /// </summary>
            [Comment("Priority 11")]
            Pri11 = 11,

            /// <summary>
            /// Priority 12
            /// </summary>
            [Comment("Priority 12")]
            Pri12 = 12,

            /// <summary>
            /// Priority 13
            /// </summary>
            [Comment("Priority 13")]
            Pri13 = 13,

            /// <summary>
            /// Priority 14
            /// </summary>
            [Comment("Priority 14")]
            Pri14 = 14,

            /// <summary>
            /// Priority 15 (lowest)
            /// </summary>
            [Comment("Priority 15 (lowest)")]
            Pri15 = 15
        }

        /// <summary>
        /// Priority precedence selectors
        /// </summary>
        [Comment("Priority precedence selectors")]
        public enum TkPriCopyPrec : byte
        {
            /// <summary>
            /// A Only
            /// </summary>
            [Comment("A Only")]
            A = 0,

            /// <summary>
            /// B Only
            /// </summary>
            [Comment("B Only")]
            B = 1,

            /// <summary>
            /// A Over B
            /// </summary>
            [Comment("A Over B")]
            AoverB = 2,

            /// <summary>
            /// B Over A
            /// </summary>
            [Comment("B Over A")]
            BoverA = 3
        }

        /// <summary>
        /// Ways to select priority
        /// </summary>
        [Comment("Ways to select priority")]
        public enum TkPriSelect : byte
        {
            /// <summary>
            /// VLAN CoS
            /// </summary>
            [Comment("VLAN CoS")]
            COS = 0,

            /// <summary>
            /// IP ToS
            /// </summary>
            [Comment("IP ToS")]
            TOS = 1
        }

        /// <summary>
        /// Possible rules operations
        /// </summary>
        [Comment("Possible rules operations")]
        public enum TkRuleOp : byte
        {
            /// <summary>
            /// Never match
            /// </summary>
            [Comment("Never match")]
            NeverMatch = 0,

            /// <summary>
            /// LHS == RHS
            /// </summary>
            [Comment("LHS == RHS")]
            EqualTo = 1,

            /// <summary>
            /// LHS != RHS
            /// </summary>
            [Comment("LHS != RHS")]
            NotEqualTo = 2,

            /// <summary>
            /// LHS &lt;= RHS
            /// </summary>
            [Comment("LHS <= RHS")]
            LessThanOrEqualTo = 3,

            /// <summary>
            /// LHS >= RHS
            /// </summary>
            [Comment("LHS >= RHS")]
            GreaterThanOrEqualTo = 4,

            /// <summary>
            /// Match if the field exists
            /// </summary>
            [Comment("Match if the field exists")]
            MatchWhenFieldExists = 5,

            /// <summary>
            /// Match if the field does not exist
            /// </summary>
            [Comment("Match if the field does not exist")]
            MatchWhenFieldDoesNotExist = 6,

            /// <summary>
            /// Always match
            /// </summary>
            [Comment("Always match")]
            AlwaysMatch = 7
        }

        /// <summary>
        /// Priority values
        /// </summary>
        [Comment("Priority values")]
        public enum TkTosCos : byte
        {
            /// <summary>
            /// Priority 0
            /// </summary>
            [Comment("Priority 0")]
            Pri0 = 0,

            /// <summary>
            /// Priority 1
            /// </summary>
            [Comment("Priority 1")]
            Pri1 = 1,

            /// <summary>
            /// Priority 2
            /// </summary>
            [Comment("Priority 2")]
            Pri2 = 2,

            /// <summary>
            /// Priority 3
            /// </summary>
            [Comment("Priority 3")]
            Pri3 = 3,

            /// <summary>
            /// Priority 4
            /// </summary>
            [Comment("Priority 4")]
            Pri4 = 4,

            /// <summary>
            /// Priority 5
            /// </summary>
            [Comment("Priority 5")]
            Pri5 = 5,

            /// <summary>
            /// Priority 6
            /// </summary>
            [Comment("Priority 6")]
            Pri6 = 6,

            /// <summary>
            /// Priority 7
            /// </summary>
            [Comment("Priority 7")]
            Pri7 = 7
        }
    }
}
