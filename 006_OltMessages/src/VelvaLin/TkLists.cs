using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AutoPacker;

namespace VelvaLin
{
    /// <summary>
    /// Base of the Tk list types: a List that packs its elements through the SendingUtil, after the
    /// count prefix of the derived type (none here: the elements run to the end of the data).
    /// </summary>
    public class TkList<T> : List<T>, TkPackOverride, TkUnpackOverride
    {
        public void SetRange(IEnumerable<T> items)
        {
            Clear();
            AddRange(items);
        }

        protected virtual void WriteCount(BinaryWriter b) { }

        // -1: read elements until the data ends
        protected virtual long ReadCount(BinaryReader b) { return -1; }

        public void Pack(SendingUtil sender, BinaryWriter b, MessageTypes t)
        {
            Pack(b, delegate(object e) { sender.WriteField(e, b, t); });
        }

        public void Pack(BinaryWriter b, Action<object> writeElement)
        {
            WriteCount(b);
            foreach (T e in this)
                writeElement(e);
        }

        public void Unpack(SendingUtil sender, BinaryReader b, MessageTypes t, MessageTypes mask)
        {
            long n = ReadCount(b);
            Clear();
            for (long i = 0; n < 0 ? b.BaseStream.Position < b.BaseStream.Length : i < n; i++)
                Add((T)sender.ReadFieldByClass(new StringBuilder(), typeof(T), null, b, t, mask));
        }
    }

    public class TkVariableList<T> : TkList<T> { }

    public class TkContinuousList<T> : TkVariableList<T> { }

    public class TkCountListU8<T> : TkVariableList<T>
    {
        protected override void WriteCount(BinaryWriter b) { b.Write((byte)Count); }
        protected override long ReadCount(BinaryReader b) { return b.ReadByte(); }
    }

    public class TkCountListU16<T> : TkVariableList<T>
    {
        protected override void WriteCount(BinaryWriter b) { b.Write((ushort)Count); }
        protected override long ReadCount(BinaryReader b) { return b.ReadUInt16(); }
    }

    public class TkCountListU32<T> : TkVariableList<T>
    {
        protected override void WriteCount(BinaryWriter b) { b.Write((uint)Count); }
        protected override long ReadCount(BinaryReader b) { return b.ReadUInt32(); }
    }

    /// <summary>
    /// Exactly the [TkFixedLength] number of elements on the wire; starts out holding that many.
    /// </summary>
    public class TkFixedList<T> : TkList<T>
    {
        private readonly int fixedLength;

        public TkFixedList(int fixedLength)
        {
            this.fixedLength = fixedLength;
            for (int i = 0; i < fixedLength; i++)
                Add(typeof(T).IsClass ? (T)Activator.CreateInstance(typeof(T)) : default(T));
        }

        protected override long ReadCount(BinaryReader b) { return fixedLength; }
    }
}
