/*
 * Holds two byte fields that Pack writes and Unpack reads as two consecutive bytes, NumGroups
 * first.
 */
using System.IO;
using Utilities;

namespace OltMessages
{
    public class OnuIgmpPort : Utilities.IPackable
    {
        public byte NumGroups;
        public byte RelativeQueueForClassification;
        #region IPackable Members

        public void Pack(System.IO.BinaryWriter b)
        {
            b.Write(NumGroups);
            b.Write(RelativeQueueForClassification);
        }

        /// <summary>
        /// Reads in the same order Pack writes, so both methods must change together; the reader
        /// needs two bytes left.
        /// </summary>
        public void Unpack(System.IO.BinaryReader b)
        {
            NumGroups = b.ReadByte();
            RelativeQueueForClassification = b.ReadByte();
        }

        #endregion
    }
}
