/*
 * Contract for types that write themselves to a BinaryWriter and read themselves from a
 * BinaryReader, per MessageTypes.
 */
using System.IO;
using Utilities;

namespace AutoPacker {
    public interface IAutoPackable { 
        void Pack(BinaryWriter b, MessageTypes t);
        void Unpack(BinaryReader b, MessageTypes t, MessageTypes mask);
    }
}
