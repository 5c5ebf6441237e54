/*
 * Static helpers shared by the GUI. They check product names and hex characters, match words
 * case-insensitively, load embedded resources, and turn message ids and labels into localized text
 * through Loc.Str.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Drawing;

using Utilities;
using PcHostGui.Templates;
using PcHostGui.Localization;

namespace PcHostGui
{
    public static partial class PcHostGuiCommon
    {
        public const int HeartbeatPeriod = 500;

        /// <summary>
        /// Returns whether or not productName is a valid TK product name.
        /// </summary>
        public static bool IsValidTkProductName(string productName)
        {
            // The name must be exactly six characters: "t" and "k" in either case, then four hex
            // digits. For example, "TK3721" passes and "tk37g1" fails.
            return productName.Length == 6 &&
                Char.ToLower(productName[0]) == 't' &&
                Char.ToLower(productName[1]) == 'k' &&
                IsHexChar(productName[2]) &&
                IsHexChar(productName[3]) &&
                IsHexChar(productName[4]) &&
                IsHexChar(productName[5]);
        }

        public static bool IsHexChar(char ch)
        {
            return "0123456789abcdefABCDEF".IndexOf(ch) >= 0;
        }

        public static bool StringContainsIgnoreCase(string pOuter, string pInner)
        {
            // Both strings are lower-cased before IndexOf. An empty pInner is found at index 0, so
            // it always matches.
            return pOuter.ToLower().IndexOf(pInner.ToLower()) >= 0;
        }

        /// <summary>
        /// Returns whether the first group of strings contains all of the words listed in the second group,
        /// as substrings, case-insensitively.
        /// </summary>
        public static bool StringsContainAllWords(IEnumerable<string> pToCheckAgainst, IEnumerable<string> pToCheckFor)
        {
            // Each word only has to appear in at least one of the strings. For example, {"OLT port
            // 1"} contains both "port" and "olt". An empty word list returns true, and a non-empty
            // word list checked against no strings returns false.
            foreach (var wordToCheckFor in pToCheckFor)
            {
                bool containsWord = false;
                foreach (var wordToCheckAgainst in pToCheckAgainst)
                {
                    if (StringContainsIgnoreCase(wordToCheckAgainst, wordToCheckFor))
                    {
                        containsWord = true;
                        break;
                    }
                }
                if (!containsWord)
                    return false;
            }
            return true;
        }


        public static Stream GetEmbeddedStream(string pAsmName, bool pFromCallingAssembly)
        {
            Assembly asm;

            // Only the two-argument overload can pass true. The one-argument overload below always
            // passes false, which selects the assembly that contains this class.
            if (pFromCallingAssembly)
                asm = Assembly.GetCallingAssembly();
            else
                asm = Assembly.GetExecutingAssembly();

            return asm.GetManifestResourceStream(pAsmName);
        }

        public static Stream GetEmbeddedStream(string pAsmName)
        {
            return GetEmbeddedStream(pAsmName, false);
        }

        public static Bitmap GetEmbeddedBitmap(string pAsmName)
        {
            Stream s = GetEmbeddedStream(pAsmName);
            Bitmap result;
            // The pixels are copied into a new Bitmap because GDI+ needs a Bitmap's source stream
            // to stay open for the Bitmap's lifetime. The copy lets the loaded Bitmap be disposed
            // and the stream be closed.
            using (Bitmap loaded = new Bitmap(s))
                result = new Bitmap(loaded);
            s.Close();
            return result;
        }

        public static string GetNiceName(ushort pMessageId)
        {
            try
            {
                // The key is "strCmd" followed by the id, so id 42 looks up "strCmd42". Both a
                // null lookup and an ApplicationException end in a null return.
                string val = Loc.Str(String.Format("strCmd{0}", pMessageId));
                if (val != null)
                    return val;
            }
            catch (ApplicationException)
            {
                return null;
            }
            return null;
        }

        public static string ToString(TaggedLabel pObject)
        {
            // Each label type selects its own localized format string, which is given the MAC and,
            // where it applies, the port and queue numbers. A type not listed here returns null.
            switch (pObject.Type)
            {
                case TaggedLabel.Types.Olt:
                    return Loc.Str("strLblOlt", pObject.Mac);
                case TaggedLabel.Types.Onu:
                    return Loc.Str("strLblOnu", pObject.Mac);
                case TaggedLabel.Types.OnuPort:
                    return Loc.Str("strLblOnuPrt", pObject.Mac, pObject.PortNumber);
                case TaggedLabel.Types.OnuLinkSensor:
                    return Loc.Str("strLblOnuLnk", pObject.Mac);
                case TaggedLabel.Types.OnuQueue:
                    return Loc.Str("strLblOnuQ", pObject.Mac, pObject.PortNumber, pObject.QueueNumber);
                case TaggedLabel.Types.OltPort:
                    return Loc.Str("strLblOltPrt", pObject.Mac, pObject.PortNumber);
                case TaggedLabel.Types.OltLinkSensor:
                    return Loc.Str("strLblOltLnk", pObject.Mac);
                case TaggedLabel.Types.OltQueue:
                    return Loc.Str("strLblOltQ", pObject.Mac, pObject.PortNumber, pObject.QueueNumber);
                default:
                    return null;
            }
        }

        public static string ToString(MulticastLabel pObject)
        {
            // Only None and VlanIpV4 have text. Any other label type returns null.
            switch (pObject.LabelType)
            {
                case MulticastLabelTypes.None:
                    return Loc.Str("strHxMcLblNone");
                case MulticastLabelTypes.VlanIpV4:
                    return Loc.Str("strHxMcLblVlanIpV4", pObject.IpV4Da, pObject.VlanTag);
                default:
                    return null;
            }
        }


    }
}
