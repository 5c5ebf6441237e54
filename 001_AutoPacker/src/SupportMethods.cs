/*
 * Interfaces whose Pack and Unpack mirror IAutoPackable's, but also receive a SendingUtil.
 */
using System.IO;

namespace AutoPacker
{
    public interface TkUnpackOverride {
        void Unpack(SendingUtil sender, System.IO.BinaryReader b, MessageTypes t, MessageTypes mask);
    }

    public interface TkPackOverride {
        void Pack(SendingUtil sender, System.IO.BinaryWriter b, MessageTypes t);
    }
}
