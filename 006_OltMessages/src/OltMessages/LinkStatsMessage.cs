namespace OltMessages
{
    using System;
    using System.Reflection;
    using AutoPacker;
    using OltCommunicationLib;
    using Utilities;

    /// <summary>
    /// Message to use to request logical link statistics from the OLT
    /// </summary>
    public class LinkStatsMessage : AutoPackMessage, ICloneable, ICanGetStat, ICanSetCountAndArrayLength, IGetMessage
    {
        /// <summary>
        /// Until a caller sets AssociatedLabel, it reads "Unknown". Clone copies the value.
        /// </summary>
        private string _associatedLink = "Unknown";

        /// <summary>
        /// Specific statisitic IDs within the Message
        /// </summary>
        public enum LinkStatIds
        {
            /// <summary>
            /// Octets Transferred
            /// </summary>
            Octetstransferred, 
            /// <summary>
            /// Total Frames transferred
            /// </summary>
            TotalFramestransferred, 
            /// <summary>
            /// Unicast Frames transferred
            /// </summary>
            UnicastFramestransferred, 
            /// <summary>
            /// Broadcast Frames transferred
            /// </summary>
            BroadcastFramestransferred,
            /// <summary>
            /// Multicast Frames transferred
            /// </summary>
            MulticastFramestransferred, 
            /// <summary>
            /// CRC32 Errors
            /// </summary>
            CRC32Errors,
            /// <summary>
            /// Undersize Frames
            /// </summary>
            UndersizeFrames, 
            /// <summary>
            /// Oversize Frames
            /// </summary>
            OversizeFrames, 
            /// <summary>
            /// 64 Octet Frames
            /// </summary>
            b64OctetFrames, 
            /// <summary>
            /// 65-127 Octet Frames
            /// </summary>
            b65to127OctetFrames, 
            /// <summary>
            /// 128-255 Octet Frames
            /// </summary>
            b128to255OctetFrames, 
            /// <summary>
            /// 256-511 Octet Frames
            /// </summary>
            b256to511OctetFrames, 
            /// <summary>
            /// 512-1023 Octet frames
            /// </summary>
            b512to1023OctetFrames, 
            /// <summary>
            /// 1024-1518 Octet Frames
            /// </summary>
            b1024to1518OctetFrames, 
            /// <summary>
            /// 1519 or more Octet frames
            /// </summary>
            b1519orMoreOctetFrames, 
            /// <summary>
            /// Frames dropped
            /// </summary>
            Framesdropped, 
            /// <summary>
            /// Octets dropped
            /// </summary>
            Octetsdropped, 
            /// <summary>
            /// Octets delayed
            /// </summary>
            Octetsdelayed, 
            /// <summary>
            /// Octets Granted
            /// </summary>
            Octetsgranted, 
            /// <summary>
            /// Octets granted but unused
            /// </summary>
            Octetsgrantedbutunused, 
            /// <summary>
            /// maximum delay seen
            /// </summary>
            Maximumdelay, 
            /// <summary>
            /// Line code violations
            /// </summary>
            Linecodeviolations, 
            /// <summary>
            /// Errored Frame seconds
            /// </summary>
            ErroredFrameSeconds, 
            /// <summary>
            /// Errored frame period
            /// </summary>
            ErroredFramePeriod, 
            /// <summary>
            /// Errored frame seconds summary
            /// </summary>
            ErroredFrameSecondsSummary
        }

        /// <summary>
        /// Logical link to retrieve stats for
        /// </summary>
        [MessageField((PackAttributes)65534)]
        public TaggedLabel linkToGet = OnuTaggedLogicalLinkLabel.Default;
        
        /// <summary>
        /// Direction of traffic to retrieve stats for
        /// </summary>
        [MessageField((PackAttributes)65534)]
        public Directions direction;

        /// <summary>
        /// The stats to report
        /// </summary>
        [MessageField((PackAttributes)139452)]
        public ulong[] stats = new ulong[0];

        /// <summary>
        /// Default Constructor
        /// </summary>
        public LinkStatsMessage()
        {
        }

        /// <summary>
        /// Constructor that takes a logical link number and a traffic direction
        /// </summary>
        /// <param name="linkToGet">Logical Link to retrive stats for</param>
        /// <param name="direction">Traffic direction to retrieve stats for</param>
        public LinkStatsMessage(TaggedLogicalLinkLabel linkToGet, Directions direction)
        {
            // Unlike PortStatsMessage, neither constructor sets msgId. The id comes from
            // SetToGetMessage or from the base class.
            this.linkToGet = linkToGet;
            this.direction = direction;
        }
        #region ICloneable
        /// <summary>
        /// Creates an exact copy of this message
        /// </summary>
        /// <returns>an identical copy of this message</returns>
        public object Clone()
        {
            // The cast throws InvalidCastException if linkToGet holds a TaggedLabel that is not a
            // TaggedLogicalLinkLabel. An example is the default OnuTaggedLogicalLinkLabel, unless
            // it derives from that type.
            var ret = new LinkStatsMessage((TaggedLogicalLinkLabel)this.linkToGet, this.direction);
            // A fresh array is allocated and filled, so the clone's counters are independent of
            // this message's.
            ret.stats = new ulong[this.stats.Length];
            for (int i = 0; i < this.stats.Length; i++)
            {
                ret.stats[i] = this.stats[i];
            }

            ret.AssociatedLabel = this.AssociatedLabel;

            return ret;
        }
        #endregion ICloneable

        #region IGetMessage
        /// <summary>
        /// Sets this object to a get message
        /// </summary>
        public void SetToGetMessage()
        {
            this.SetType((MessageTypes)130, MessageIds.GetLinkStatistics);
        }
        #endregion IGetMessage

        #region StatisticsConvert
        /// <summary>
        /// Retrieves a specific statistic value
        /// </summary>
        /// <param name="stat">ID of the Stat</param>
        /// <returns>Value of that statistic</returns>
        public ulong GetStat(StatisticsIds stat)
        {
            // This maps the shared StatisticsIds onto link counters. The link reply has no
            // Collisions counter, so that id and any other id not listed fall through to
            // UnknownOrUnavailableStatException.
            switch (stat)
            {
                case StatisticsIds.Octetstransferred:
                    return this.Octetstransferred;
                case StatisticsIds.Totalframestransferred:
                    return this.TotalFramestransferred;
                case StatisticsIds.Unicastframestransferred:
                    return this.UnicastFramestransferred;
                case StatisticsIds.Broadcastframestransferred:
                    return this.BroadcastFramestransferred;
                case StatisticsIds.Multicastframestransferred:
                    return this.MulticastFramestransferred;
                case StatisticsIds.CRC_32Errors:
                    return this.CRC32Errors;
                case StatisticsIds.UndersizeFrames:
                    return this.UndersizeFrames;
                case StatisticsIds.OversizeFrames:
                    return this.OversizeFrames;
                case StatisticsIds.b64OctetFrames:
                    return this.b64OctetFrames;
                case StatisticsIds.b65_127OctetFrames:
                    return this.b65to127OctetFrames;
                case StatisticsIds.b128_255OctetFrames:
                    return this.b128to255OctetFrames;
                case StatisticsIds.b256_511OctetFrames:
                    return this.b256to511OctetFrames;
                case StatisticsIds.b512_1023OctetFrames:
                    return this.b512to1023OctetFrames;
                case StatisticsIds.b1024_1518OctetFrames:
                    return this.b1024to1518OctetFrames;
                case StatisticsIds.b1519PlusOctetFrames:
                    return this.b1519orMoreOctetFrames;
                case StatisticsIds.Framesdroppedqueueoverflow:
                    return this.Framesdropped;
                case StatisticsIds.Octetsdroppedqueueoverflow:
                    return this.Octetsdropped;
                case StatisticsIds.Octetsdelayed:
                    return this.Octetsdelayed;
                case StatisticsIds.Octetsgranted:
                    return this.Octetsgranted;
                case StatisticsIds.Octetsgrantedbutunused:
                    return this.Octetsgrantedbutunused;
                // The shared id describes the unit of 100 microseconds. The value is returned raw,
                // without scaling.
                case StatisticsIds.MaximumDelayunitsof100usec:
                    return this.Maximumdelay;
                case StatisticsIds.Linecodeerrors:
                    return this.Linecodeviolations;
                case StatisticsIds.ErroredFrameSeconds:
                    return this.ErroredFrameSeconds;
                case StatisticsIds.ErroredFramePeriod:
                    return this.ErroredFramePeriod;
                case StatisticsIds.ErroredFrameSecondsSummary:
                    return this.ErroredFrameSecondsSummary;
                default:
                    throw new UnknownOrUnavailableStatException(stat);
            }
        }
        #endregion StatisticsConvert

        #region Accessors for the individual stats
        /// <summary>
        /// Gets the Octetstransferred
        /// </summary>
        public ulong Octetstransferred
        {
            get
            {
                // Each accessor reads stats at the LinkStatIds ordinal. The enum order must match
                // the counter order in the reply, and an unfilled or short array throws
                // IndexOutOfRangeException.
                return this.getStatById(LinkStatIds.Octetstransferred);
            }
        }
        /// <summary>
        /// Gets the TotalFramestransferred
        /// </summary>
        public ulong TotalFramestransferred
        {
            get
            {
                return this.getStatById(LinkStatIds.TotalFramestransferred);
            }
        }
        /// <summary>
        /// Gets the UnicastFramestransferred
        /// </summary>
        public ulong UnicastFramestransferred
        {
            get
            {
                return this.getStatById(LinkStatIds.UnicastFramestransferred);
            }
        }
        /// <summary>
        /// Gets the BroadcastFramestransferred
        /// </summary>
        public ulong BroadcastFramestransferred
        {
            get
            {
                return this.getStatById(LinkStatIds.BroadcastFramestransferred);
            }
        }
        /// <summary>
        /// Gets the MulticastFramestransferred
        /// </summary>
        public ulong MulticastFramestransferred
        {
            get
            {
                return this.getStatById(LinkStatIds.MulticastFramestransferred);
            }
        }
        /// <summary>
        /// Gets the CRC32Errors
        /// </summary>
        public ulong CRC32Errors
        {
            get
            {
                return this.getStatById(LinkStatIds.CRC32Errors);
            }
        }
        /// <summary>
        /// Gets the UndersizeFrames
        /// </summary>
        public ulong UndersizeFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.UndersizeFrames);
            }
        }
        /// <summary>
        /// Gets the OversizeFrames
        /// </summary>
        public ulong OversizeFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.OversizeFrames);
            }
        }
        /// <summary>
        /// Gets the b64OctetFrames
        /// </summary>
        public ulong b64OctetFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.b64OctetFrames);
            }
        }
        /// <summary>
        /// Gets the b65to127OctetFrames
        /// </summary>
        public ulong b65to127OctetFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.b65to127OctetFrames);
            }
        }
        /// <summary>
        /// Gets the b128to255OctetFrames
        /// </summary>
        public ulong b128to255OctetFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.b128to255OctetFrames);
            }
        }
        /// <summary>
        /// Gets the b256to511OctetFrames
        /// </summary>
        public ulong b256to511OctetFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.b256to511OctetFrames);
            }
        }
        /// <summary>
        /// Gets the b512to1023OctetFrames
        /// </summary>
        public ulong b512to1023OctetFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.b512to1023OctetFrames);
            }
        }
        /// <summary>
        /// Gets the b1024to1518OctetFrames
        /// </summary>
        public ulong b1024to1518OctetFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.b1024to1518OctetFrames);
            }
        }
        /// <summary>
        /// Gets the b1519orMoreOctetFrames
        /// </summary>
        public ulong b1519orMoreOctetFrames
        {
            get
            {
                return this.getStatById(LinkStatIds.b1519orMoreOctetFrames);
            }
        }
        /// <summary>
        /// Gets the Framesdropped
        /// </summary>
        public ulong Framesdropped
        {
            get
            {
                return this.getStatById(LinkStatIds.Framesdropped);
            }
        }
        /// <summary>
        /// Gets the Octetsdropped
        /// </summary>
        public ulong Octetsdropped
        {
            get
            {
                return this.getStatById(LinkStatIds.Octetsdropped);
            }
        }
        /// <summary>
        /// Gets the Octetsdelayed
        /// </summary>
        public ulong Octetsdelayed
        {
            get
            {
                return this.getStatById(LinkStatIds.Octetsdelayed);
            }
        }
        /// <summary>
        /// Gets the Octetsgranted
        /// </summary>
        public ulong Octetsgranted
        {
            get
            {
                return this.getStatById(LinkStatIds.Octetsgranted);
            }
        }
        /// <summary>
        /// Gets the Octetsgrantedbutunused
        /// </summary>
        public ulong Octetsgrantedbutunused
        {
            get
            {
                return this.getStatById(LinkStatIds.Octetsgrantedbutunused);
            }
        }
        /// <summary>
        /// Gets the Maximumdelay seen
        /// </summary>
        public ulong Maximumdelay
        {
            get
            {
                // This is a raw count. Per the mapping in GetStat, one unit is 100 microseconds,
                // so 25 means 2.5 ms.
                return this.getStatById(LinkStatIds.Maximumdelay);
            }
        }
        /// <summary>
        /// Gets the Linecodeviolations
        /// </summary>
        public ulong Linecodeviolations
        {
            get
            {
                return this.getStatById(LinkStatIds.Linecodeviolations);
            }
        }
        /// <summary>
        /// Gets the ErroredFrameSeconds
        /// </summary>
        public ulong ErroredFrameSeconds
        {
            get
            {
                return this.getStatById(LinkStatIds.ErroredFrameSeconds);
            }
        }
        /// <summary>
        /// Gets the ErroredFramePeriod
        /// </summary>
        public ulong ErroredFramePeriod
        {
            get
            {
                return this.getStatById(LinkStatIds.ErroredFramePeriod);
            }
        }
        /// <summary>
        /// Gets the ErroredFrameSecondsSummary
        /// </summary>
        public ulong ErroredFrameSecondsSummary
        {
            get
            {
                return this.getStatById(LinkStatIds.ErroredFrameSecondsSummary);
            }
        }
        #endregion Accessors for the individual stats

        /// <summary>
        /// Summarizes the message in a string
        /// </summary>
        /// <returns>string of the logical link and direction</returns>
        public override string ToString()
        {
            return this.linkToGet + ":" + this.direction;
        }
        
        /// <summary>
        /// Retrieves a specific statistic value
        /// </summary>
        /// <param name="p">ID of the statistic to get</param>
        /// <returns>Value of that statistic</returns>
        public ulong getStatById(LinkStatIds p)
        {
            // No bounds check is done. An id at or beyond stats.Length throws
            // IndexOutOfRangeException.
            return this.stats[(int)p];
        }

        /// <summary>
        /// Generates a set of strings for the statistics
        /// </summary>
        /// <returns>statistics in string format</returns>
        public string DisplayTable()
        {
            var ret = "";
            // Entries beyond the LinkStatIds range print as integers, because the cast to the enum
            // does not validate the value.
            for (int i = 0; i < this.stats.Length; i++)
            {
                // Unlike the port table, there is no tab before the padded name here, so the
                // columns start at a different offset.
                ret += "Statistic "
                    + string.Format("{0,-25}", (LinkStatIds)i)
                    + " is " + this.stats[i] + "\n";
            }

            return ret;
        }

        /// <summary>
        /// Message Data is the statistic data
        /// </summary>
        /// <returns>statistic data for this instance</returns>
        public override string MessageData()
        {
            // The header uses linkToGet's ToString, so the text shown depends on the label type.
            return "Stats for " + this.linkToGet + "\n" + this.DisplayTable();
        }

        #region ICanSetCountAndArrayLength
        /// <summary>
        /// Sets the length of the Stats array
        /// </summary>
        /// <param name="fiToSet">Internal use</param>
        /// <param name="newLength">Internal use</param>
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        /// <summary>
        /// Sets the length of the Stats array
        /// </summary>
        /// <param name="countFieldName">Internal Use</param>
        /// <param name="newLength">Internal Use</param>
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
        #endregion ICanSetCountAndArrayLength

        /// <summary>
        /// Creates a side by side comparison of two stats dumps
        /// </summary>
        /// <param name="before">Earlier stats request</param>
        /// <param name="after">Later Stats Request</param>
        /// <returns>Comparison between the two</returns>
        public string BeforeAfterTable(LinkStatsMessage before, LinkStatsMessage after)
        {
            // Both timestamps are printed as the literal 0.
            var ret = "Collected before at " + 0 + "\n";
            ret += "Collected after at  " + 0 + "\n";
            ret += "Before\tAfter\tDiff\n";
            // Only indices present in both dumps are compared, so dumps of unequal length do not
            // throw.
            for (int i = 0; i < before.stats.Length && i < after.stats.Length; i++)
            {
                // The difference uses unsigned subtraction. A counter that dropped between the
                // dumps wraps to a value near ulong.MaxValue.
                ret += string.Format("{0,-26}", (LinkStatIds)i)
                    + " : "
                    + before.stats[i] + "\t"
                    + after.stats[i] + "\t"
                    + (after.stats[i] - before.stats[i]) + "\n";
            }

            return ret;
        }

        #region IUniqueLabel
        /// <summary>
        /// gets or sets the associated label.  Used by the communication library to track lots of event handlers etc
        /// </summary>
        public string AssociatedLabel
        {
            get
            {
                return this._associatedLink;
            }

            set
            {
                this._associatedLink = value;
            }
        }
        #endregion IUniqueLabel
    }
}
