using System;
using MeldeRo;
using AutoPacker;
using Utilities;

namespace VelvaLin.SlaControl
{
	/// <summary>
	/// Body to manage SLA Weight parameters
	/// </summary>
	[TkMessageClassifier(100, MessageTypes.AckResponse)]
	[TkMessageClassifier(101, (MessageTypes)260)]
	[Comment("Manage SLA weights")]
	public class TkSlaWeights : TkMessage
	{
        /// <summary>
        /// Target logical link
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
		public TkLogLink target;

        /// <summary>
        /// Traffic direction (up / down)
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Direction (upstream or downstream)")]
		public TkDirection dir;

        /// <summary>
        /// The number of DBA tokens in the logical-link bucket. If 0, restore defaults
        /// if not overridden.
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
		[Comment("DBA tokens (set to 0 to restore defaults)")]
		public UInt16 dbaTokens = 0;
		
        /// <summary>
        /// Minimum Weight the Queue "token bucket" can go to BEFORE it can be added to the top-level drop-down.
        /// The value is specified in bytes. If 0, restore defaults if not
        /// overriden.
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Scheduler min-tokens (set to 0 to restore defaults)")]
		public UInt16 minTokens = 0;
		
        /// <summary>
        /// Maximum Weight the Queue "token bucket" can go to and still be processed by priority scheduler.
        /// The value is specified in bytes. If 0, restore defaults
        /// if not overriden.
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Scheduler max-tokens (set to 0 to restore defaults)")]
		public UInt16 maxTokens = 0;
	}

    /// <summary>
    /// Manage SLA weight advanced parameters
    /// </summary>
    [TkMessageClassifier(180, MessageTypes.AckResponse)]
    [TkMessageClassifier(181, (MessageTypes)260)]
    [Comment("Manage SLA weights (advanced)")]
    public class TkSlaWeightsAdv : TkMessage
    {
        /// <summary>
        /// Target logical link
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Logical link to manage")]
        public TkLogLink target;

        /// <summary>
        /// Traffic direction (up / down)
        /// </summary>
        [MessageField(PackAttributes.OnuIdFieldType)]
        [Comment("Direction (upstream or downstream)")]
        public TkDirection dir;

        /// <summary>
        /// The number of DBA tokens in the logical-link bucket. If 0, restore defaults
        /// if not overridden.
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("DBA tokens (set to 0 to restore defaults)")]
        public UInt16 dbaTokens = 0;

        /// <summary>
        /// Minimum Weight the Queue "token bucket" can go to BEFORE it can be added to the top-level drop-down.
        /// The value is specified in bytes. If 0, restore defaults if not
        /// overriden.
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Scheduler min-tokens (set to 0 to restore defaults)")]
        public UInt16 minTokens = 0;

        /// <summary>
        /// Maximum Weight the Queue "token bucket" can go to and still be processed by priority scheduler.
        /// The value is specified in bytes. If 0, restore defaults
        /// if not overriden.
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Scheduler max-tokens (set to 0 to restore defaults)")]
        public UInt16 maxTokens = 0;

        /// <summary>
        /// Force a report on each grant
        /// </summary>
        [MessageField(PackAttributes.DefaultDataType)]
        [Comment("Force a report on each grant")]
        public bool forceReport;
    }
}
