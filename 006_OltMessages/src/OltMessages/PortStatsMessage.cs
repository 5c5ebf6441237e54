namespace OltMessages
{
    using System;
    using System.Reflection;

    using AutoPacker;

    using OltCommunicationLib;

    using Utilities;

    /// <summary>
    /// Message to request port statistics from the OLT
    /// </summary>
    public class PortStatsMessage : AutoPackMessage, ICloneable, ICanGetStat, IGetMessage, IPortLabel, ICanSetCountAndArrayLength
    {
        /// <summary>
        /// Identifiers for the individual port stats available
        /// </summary>
        public enum PortStatIds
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
            /// Collisions
            /// </summary>
            Collisions, 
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
            /// 512-1023 Octet Frames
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
            /// CRC8 Errors
            /// </summary>
            CRC8errors, 
            /// <summary>
            /// Pause Frames
            /// </summary>
            PauseFrames, 
            /// <summary>
            /// Line Code Violations
            /// </summary>
            LineCodeViolations, 
        }

        /// <summary>
        /// Port to get the statistics for.
        /// </summary>
        [MessageField((PackAttributes)65534)]
        public PortLabel portToGet;

        /// <summary>
        /// Direction to get the Port statistics for (Upstream, downstream or both)
        /// </summary>
        [MessageField((PackAttributes)65534)]
        public Directions direction;

        /// <summary>
        /// Gets  was Octetstransferred.
        /// </summary>
        public ulong Octetstransferred
        {
            get
            {
                // Each accessor indexes stats by the enum's ordinal, so the PortStatIds order must
                // match the order the counters arrive in. Reading a counter before the reply has
                // filled stats throws IndexOutOfRangeException, because stats starts empty.
                return this.getStatById(PortStatIds.Octetstransferred);
            }
        }

        /// <summary>
        /// Gets was TotalFramestransferred
        /// </summary>
        public ulong TotalFramestransferred
        {
            get
            {
                return this.getStatById(PortStatIds.TotalFramestransferred);
            }
        }

        /// <summary>
        /// Gets was UnicastFramestransferred
        /// </summary>
        public ulong UnicastFramestransferred
        {
            get
            {
                return this.getStatById(PortStatIds.UnicastFramestransferred);
            }
        }

        /// <summary>
        /// Gets was BroadcastFramestransferred
        /// </summary>
        public ulong BroadcastFramestransferred
        {
            get
            {
                return this.getStatById(PortStatIds.BroadcastFramestransferred);
            }
        }

        /// <summary>
        /// Gets was MulticastFramestransferred
        /// </summary>
        public ulong MulticastFramestransferred
        {
            get
            {
                return this.getStatById(PortStatIds.MulticastFramestransferred);
            }
        }

        /// <summary>
        /// Gets was CRC32Errors
        /// </summary>
        public ulong CRC32Errors
        {
            get
            {
                return this.getStatById(PortStatIds.CRC32Errors);
            }
        }

        /// <summary>
        /// Gets was UndersizeFrames
        /// </summary>
        public ulong UndersizeFrames
        {
            get
            {
                return this.getStatById(PortStatIds.UndersizeFrames);
            }
        }

        /// <summary>
        /// Gets was OversizeFrames
        /// </summary>
        public ulong OversizeFrames
        {
            get
            {
                return this.getStatById(PortStatIds.OversizeFrames);
            }
        }

        /// <summary>
        /// Gets was Collisions
        /// </summary>
        public ulong Collisions
        {
            get
            {
                return this.getStatById(PortStatIds.Collisions);
            }
        }

        /// <summary>
        /// Gets was b64OctetFrames
        /// </summary>
        public ulong b64OctetFrames
        {
            get
            {
                return this.getStatById(PortStatIds.b64OctetFrames);
            }
        }

        /// <summary>
        /// Gets was b65to127OctetFrames
        /// </summary>
        public ulong b65to127OctetFrames
        {
            get
            {
                return this.getStatById(PortStatIds.b65to127OctetFrames);
            }
        }

        /// <summary>
        /// Gets was b128to255OctetFrames
        /// </summary>
        public ulong b128to255OctetFrames
        {
            get
            {
                return this.getStatById(PortStatIds.b128to255OctetFrames);
            }
        }

        /// <summary>
        /// Gets was b256to511OctetFrames
        /// </summary>
        public ulong b256to511OctetFrames
        {
            get
            {
                return this.getStatById(PortStatIds.b256to511OctetFrames);
            }
        }

        /// <summary>
        /// Gets was b512to1023OctetFrames
        /// </summary>
        public ulong b512to1023OctetFrames
        {
            get
            {
                return this.getStatById(PortStatIds.b512to1023OctetFrames);
            }
        }

        /// <summary>
        /// Gets was b1024to1518OctetFrames
        /// </summary>
        public ulong b1024to1518OctetFrames
        {
            get
            {
                return this.getStatById(PortStatIds.b1024to1518OctetFrames);
            }
        }

        /// <summary>
        /// Gets was b1519orMoreOctetFrames
        /// </summary>
        public ulong b1519orMoreOctetFrames
        {
            get
            {
                return this.getStatById(PortStatIds.b1519orMoreOctetFrames);
            }
        }

        /// <summary>
        /// Gets was Framesdropped
        /// </summary>
        public ulong Framesdropped
        {
            get
            {
                return this.getStatById(PortStatIds.Framesdropped);
            }
        }

        /// <summary>
        /// Gets was Octetsdropped
        /// </summary>
        public ulong Octetsdropped
        {
            get
            {
                return this.getStatById(PortStatIds.Octetsdropped);
            }
        }

        /// <summary>
        /// Gets was Octetsdelayed
        /// </summary>
        public ulong Octetsdelayed
        {
            get
            {
                return this.getStatById(PortStatIds.Octetsdelayed);
            }
        }

        /// <summary>
        /// Gets was Octetsgranted
        /// </summary>
        public ulong Octetsgranted
        {
            get
            {
                return this.getStatById(PortStatIds.Octetsgranted);
            }
        }

        /// <summary>
        /// Gets was Octetsgrantedbutunused
        /// </summary>
        public ulong Octetsgrantedbutunused
        {
            get
            {
                return this.getStatById(PortStatIds.Octetsgrantedbutunused);
            }
        }

        /// <summary>
        /// Gets was CRC8errors
        /// </summary>
        public ulong CRC8errors
        {
            get
            {
                return this.getStatById(PortStatIds.CRC8errors);
            }
        }

        /// <summary>
        /// Gets was PauseFrames
        /// </summary>
        public ulong PauseFrames
        {
            get
            {
                return this.getStatById(PortStatIds.PauseFrames);
            }
        }

        /// <summary>
        /// Gets was LineCodeViolations
        /// </summary>
        public ulong LineCodeViolations
        {
            get
            {
                return this.getStatById(PortStatIds.LineCodeViolations);
            }
        }

        /// <summary>
        /// The Statistics collected
        /// </summary>
        [MessageField((PackAttributes)139452)]
        public ulong[] stats = new ulong[0];

        /// <summary>
        /// Until a caller sets AssociatedLabel, it reads "Unknown". Clone carries the value across
        /// to the copy.
        /// </summary>
        private string _associatedPort = "Unknown";

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PortStatsMessage()
        {
            // Both constructors set message id 58, so an object built either way has the same id
            // before SetToGetMessage changes its type.
            this.msgId = 58;
        }

        /// <summary>
        /// Constructor that takes a port and direction
        /// </summary>
        /// <param name="portToGet">Port whose stats are requested</param>
        /// <param name="direction">Direction whose stats are requested</param>
        public PortStatsMessage(PortLabel portToGet, Directions direction)
        {
            this.msgId = 58;
            this.portToGet = portToGet;
            this.direction = direction;
        }

        /// <summary>
        /// Creates a set of strings for all the statistics
        /// </summary>
        /// <returns>statistics in string format</returns>
        public string DisplayTable()
        {
            var ret = "";
            // This loops over however many counters came back, not over the enum. If the reply is
            // longer than PortStatIds, the extra entries print as bare numbers, because casting an
            // undefined value to an enum formats as its integer.
            for (int i = 0; i < this.stats.Length; i++)
            {
                // The {0,-25} format left-pads the name to 25 characters so the values line up.
                // For example, "CRC32Errors" is followed by 14 spaces.
                ret += "Statistic "
                    + string.Format("\t{0,-25}", (PortStatIds)i)
                    + " is " + this.stats[i] + "\n";
            }

            return ret;
        }

        /// <summary>
        /// Creates a side by side comparison of two stats dumps
        /// </summary>
        /// <param name="before">Earlier stats request</param>
        /// <param name="after">Later Stats Request</param>
        /// <returns>Comparison between the two</returns>
        public string BeforeAfterTable(PortStatsMessage before, PortStatsMessage after)
        {
            // Both timestamps are printed as the literal 0, so these header lines carry no time.
            var ret = "Collected before at " + 0 + "\n";
            ret += "Collected after at  " + 0 + "\n";
            ret += "Before\tAfter\tDiff\n";
            // Only the indices present in both dumps are compared. If one reply is shorter, its
            // missing tail is left out rather than throwing.
            for (int i = 0; i < before.stats.Length && i < after.stats.Length; i++)
            {
                // The difference is unsigned. If a counter went down between the dumps, for
                // example because it was reset, after minus before wraps to a very large number
                // instead of going negative.
                ret += string.Format("{0,-26}", (PortStatIds)i)
                    + " : "
                    + before.stats[i] + "\t"
                    + after.stats[i] + "\t"
                    + (after.stats[i] - before.stats[i]) + "\n";
            }

            return ret;
        }

        #region ICanSetCountandArrayLength
        /// <summary>
        /// Sets the length of the array when the count isn't known yet
        /// </summary>
        /// <param name="fiToSet">FieldInfo of the array to set</param>
        /// <param name="newLength">Length to set it to</param>
        public void SetLength(FieldInfo fiToSet, int newLength)
        {
            // Both overloads hand off to the shared helper, which resizes the array field through
            // reflection. The string overload also writes the named count field.
            ICanGetSetLengthHelper.SetLength(this, fiToSet, newLength);
        }

        /// <summary>
        /// Sets the length of the array and also sets the count field associated with it
        /// </summary>
        /// <param name="countFieldName">Field name of the count</param>
        /// <param name="newLength">New Length to set to</param>
        public void SetLength(string countFieldName, int newLength)
        {
            ICanGetSetLengthHelper.SetLength(this, countFieldName, newLength);
        }
        #endregion ICanSetCountandArrayLength

        /// <summary>
        /// Gives the Stats' display table
        /// </summary>
        /// <returns>string of all the stats</returns>
        public override string MessageData()
        {
            return this.DisplayTable();
        }

        /// <summary>
        /// Summary string for the message
        /// </summary>
        /// <returns>string the Port label and direction</returns>
        public override string ToString()
        {
            // This summary shows only the request key, port and direction, and no counter values.
            return this.portToGet + ":" + this.direction;
        }

        #region ICloneable
        /// <summary>
        /// Duplicates an identical copy of this message
        /// </summary>
        /// <returns>An exact copy of this message</returns>
        public object Clone()
        {
            // The constructor sets portToGet and direction again, and stats is copied element by
            // element. This way the clone never shares the array with the original, and changing
            // one leaves the other unchanged. The port label itself is passed as is.
            var ret = new PortStatsMessage(this.portToGet, this.direction);
            ret.stats = new ulong[this.stats.Length];
            for (int i = 0; i < this.stats.Length; i++)
            {
                ret.stats[i] = this.stats[i];
            }

            ret.AssociatedLabel = this.AssociatedLabel;

            return ret;
        }
        #endregion ICloneable

        #region StatisticsConvert
        /// <summary>
        /// Retrieves a specific statistic value
        /// </summary>
        /// <param name="stat">ID of the Stat</param>
        /// <returns>Value of that statistic</returns>
        public ulong GetStat(StatisticsIds stat)
        {
            // This maps the shared StatisticsIds onto this message's counters. Ids the port reply
            // does not carry throw UnknownOrUnavailableStatException instead of returning 0.
            // CRC8errors, PauseFrames and LineCodeViolations are not mapped here.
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
                case StatisticsIds.Collisions:
                    return this.Collisions;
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
                // The shared ids name queue-overflow drops, and they map onto the plain dropped
                // counters.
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
                default:
                    throw new UnknownOrUnavailableStatException(stat);
            }
        }
        #endregion StatisticsConvert

        /// <summary>
        /// Retrieves a specific statistic value
        /// </summary>
        /// <param name="p">ID of the statistic to get</param>
        /// <returns>Value of that statistic</returns>
        public ulong getStatById(PortStatIds p)
        {
            // No bounds check is done here. An id at or beyond stats.Length throws
            // IndexOutOfRangeException.
            return this.stats[(int)p];
        }

        #region IGetMessage
        /// <summary>
        /// Sets this to a Get message with correct ID
        /// </summary>
        public void SetToGetMessage()
        {
            // This changes only the type and id. The port and direction fields stay as they are,
            // so set them before sending.
            this.SetType((MessageTypes)130, MessageIds.GetPortStatistics);
        }
        #endregion IGetMessage

        #region IPortLabel
        /// <summary>
        /// gets and sets the associated port label with the stats
        /// </summary>
        public PortLabel MyPortLabel { get => this.portToGet; set => this.portToGet = value; }
        #endregion IPortLabel

        #region IUniqueLabel
        /// <summary>
        /// gets or sets the associated label.  Used by the communication library to track lots of event handlers etc
        /// </summary>
        public string AssociatedLabel
        {
            get
            {
                return this._associatedPort;
            }

            set
            {
                this._associatedPort = value;
            }
        }
        #endregion IUniqueLabel
    }
}
