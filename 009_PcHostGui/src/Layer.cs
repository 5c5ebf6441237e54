using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using PcHostGui.Localization;

using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;
using Utilities;

namespace PcHostGui
{
    /// <summary>
    /// A class encapsulating data on the layout of rule fields.
    /// </summary>
    public class Layer : IEnumerable<Layer.Field>
    {
        #region Constant Layer Defintions
        // NOTE: DO NOT CHANGE THINGS IN THIS SECTION, AS IT SCREWS UP THE PROPER NAMES FEATURE!
        // If things need to be changed, add them to separate layer definitions and update
        // the ValidLayers list appropriately.        
        public static readonly Layer L2Header = new Layer(Loc.Str("strLayerEth"), 1,
            new Layer.Field(40, Loc.Str("strLayerEth0L"), Loc.Str("strLayerEth0S")),
            new Layer.Field(16, Loc.Str("strLayerEth1L"), Loc.Str("strLayerEth1S")),
            new Layer.Field(8, Loc.Str("strLayerEth2L"), Loc.Str("strLayerEth2S")),
            new Layer.Field(16, Loc.Str("strLayerEth3L"), Loc.Str("strLayerEth3S")),
            new Layer.Field(48, Loc.Str("strLayerEth4L"), Loc.Str("strLayerEth4S")),
            new Layer.Field(48, Loc.Str("strLayerEth5L"), Loc.Str("strLayerEth5S")),
            new Layer.Field(16, Loc.Str("strLayerEth6L"), Loc.Str("strLayerEth6S")),
            new Layer.Field(8, Loc.Str("strLayerEth7L"), Loc.Str("strLayerEth7S")),
            new Layer.Field(8, Loc.Str("strLayerEth8L"), Loc.Str("strLayerEth8S")),
            new Layer.Field(8, Loc.Str("strLayerEth9L"), Loc.Str("strLayerEth9S")),
            new Layer.Field(24, Loc.Str("strLayerEth10L"), Loc.Str("strLayerEth10S")),
            new Layer.Field(16, Loc.Str("strLayerEth11L"), Loc.Str("strLayerEth11S")));

        /// <summary>
        /// Layer number 4 is never defined, and ValidLayers leaves it out to match.
        /// </summary>
        public static readonly Layer EtherType = new Layer(Loc.Str("strLayerEthTy"), 2,
        new Layer.Field(16, Loc.Str("strLayerEthTy0L"), Loc.Str("strLayerEthTy0S")),
        new Layer.Field(16, Loc.Str("strLayerEthTy1L"), Loc.Str("strLayerEthTy1S")),
        new Layer.Field(128, Loc.Str("strLayerEthTy2L"), Loc.Str("strLayerEthTy2S")));

        /// <summary>
        /// The four VLAN fields, 3+1+12+16 bits, are repeated three times, so one layer can name up
        /// to three stacked tags; the repeats reuse the same display and short names.
        /// </summary>
        public static readonly Layer Vlan = new Layer(Loc.Str("strLayerVlan"), 3,
        new Layer.Field(3, Loc.Str("strLayerVlan0L"), Loc.Str("strLayerVlan0S")),
        new Layer.Field(1, Loc.Str("strLayerVlan1L"), Loc.Str("strLayerVlan1S")),
        new Layer.Field(12, Loc.Str("strLayerVlan2L"), Loc.Str("strLayerVlan2S")),
        new Layer.Field(16, Loc.Str("strLayerVlan3L"), Loc.Str("strLayerVlan3S")),
        new Layer.Field(3, Loc.Str("strLayerVlan0L"), Loc.Str("strLayerVlan0S")),
        new Layer.Field(1, Loc.Str("strLayerVlan1L"), Loc.Str("strLayerVlan1S")),
        new Layer.Field(12, Loc.Str("strLayerVlan2L"), Loc.Str("strLayerVlan2S")),
        new Layer.Field(16, Loc.Str("strLayerVlan3L"), Loc.Str("strLayerVlan3S")),
        new Layer.Field(3, Loc.Str("strLayerVlan0L"), Loc.Str("strLayerVlan0S")),
        new Layer.Field(1, Loc.Str("strLayerVlan1L"), Loc.Str("strLayerVlan1S")),
        new Layer.Field(12, Loc.Str("strLayerVlan2L"), Loc.Str("strLayerVlan2S")),
        new Layer.Field(16, Loc.Str("strLayerVlan3L"), Loc.Str("strLayerVlan3S")));

        public static readonly Layer IpV4Header = new Layer(Loc.Str("strLayerIp"), 5,
        new Layer.Field(4, Loc.Str("strLayerIp0L"), Loc.Str("strLayerIp0S")),
        new Layer.Field(4, Loc.Str("strLayerIp1L"), Loc.Str("strLayerIp1S")),
        new Layer.Field(3, Loc.Str("strLayerIp2L"), Loc.Str("strLayerIp2S")),
        new Layer.Field(5, Loc.Str("strLayerIp3L"), Loc.Str("strLayerIp3S")),
        new Layer.Field(16, Loc.Str("strLayerIp4L"), Loc.Str("strLayerIp4S")),
        new Layer.Field(16, Loc.Str("strLayerIp5L"), Loc.Str("strLayerIp5S")),
        new Layer.Field(3, Loc.Str("strLayerIp6L"), Loc.Str("strLayerIp6S")),
        new Layer.Field(13, Loc.Str("strLayerIp7L"), Loc.Str("strLayerIp7S")),
        new Layer.Field(8, Loc.Str("strLayerIp8L"), Loc.Str("strLayerIp8S")),
        new Layer.Field(8, Loc.Str("strLayerIp9L"), Loc.Str("strLayerIp9S")),
        new Layer.Field(16, Loc.Str("strLayerIp10L"), Loc.Str("strLayerIp10S")),
        new Layer.Field(32, Loc.Str("strLayerIp11L"), Loc.Str("strLayerIp11S")),
        new Layer.Field(32, Loc.Str("strLayerIp12L"), Loc.Str("strLayerIp12S")),
        new Layer.Field(32, Loc.Str("strLayerIp13L"), Loc.Str("strLayerIp13S")));

        public static readonly Layer TcpHeader = new Layer(Loc.Str("strLayerTcp"), 6,
        new Layer.Field(16, Loc.Str("strLayerTcp0L"), Loc.Str("strLayerTcp0S")),
        new Layer.Field(16, Loc.Str("strLayerTcp1L"), Loc.Str("strLayerTcp1S")),
        new Layer.Field(32, Loc.Str("strLayerTcp2L"), Loc.Str("strLayerTcp2S")),
        new Layer.Field(32, Loc.Str("strLayerTcp3L"), Loc.Str("strLayerTcp3S")),
        new Layer.Field(4, Loc.Str("strLayerTcp4L"), Loc.Str("strLayerTcp4S")),
        new Layer.Field(3, Loc.Str("strLayerTcp5L"), Loc.Str("strLayerTcp5S")),
        new Layer.Field(3, Loc.Str("strLayerTcp6L"), Loc.Str("strLayerTcp6S")),
        new Layer.Field(6, Loc.Str("strLayerTcp7L"), Loc.Str("strLayerTcp7S")),
        new Layer.Field(16, Loc.Str("strLayerTcp8L"), Loc.Str("strLayerTcp8S")),
        new Layer.Field(16, Loc.Str("strLayerTcp9L"), Loc.Str("strLayerTcp9S")),
        new Layer.Field(16, Loc.Str("strLayerTcp10L"), Loc.Str("strLayerTcp10S")),
        new Layer.Field(32, Loc.Str("strLayerTcp11L"), Loc.Str("strLayerTcp11S")));

        public static readonly Layer IpV6Header = new Layer(Loc.Str("strLayerIpV6"), 7,
        new Layer.Field(4, Loc.Str("strLayerIpV60L"), Loc.Str("strLayerIpV60S")),
        new Layer.Field(8, Loc.Str("strLayerIpV61L"), Loc.Str("strLayerIpV61S")),
        new Layer.Field(20, Loc.Str("strLayerIpV62L"), Loc.Str("strLayerIpV62S")),
        new Layer.Field(16, Loc.Str("strLayerIpV63L"), Loc.Str("strLayerIpV63S")),
        new Layer.Field(8, Loc.Str("strLayerIpV64L"), Loc.Str("strLayerIpV64S")),
        new Layer.Field(8, Loc.Str("strLayerIpV65L"), Loc.Str("strLayerIpV65S")),
        new Layer.Field(128, Loc.Str("strLayerIpV66L"), Loc.Str("strLayerIpV66S")),
        new Layer.Field(128, Loc.Str("strLayerIpV67L"), Loc.Str("strLayerIpV67S")));
        #endregion

        /// <summary>
        /// The list of layers that may present in an OLT rule chain.
        /// </summary>
        public static readonly IList<int> ValidLayers = new List<int>(
            new int[] { 1, 2, 3, 5, 6, 7 }).AsReadOnly();

        #region Sequence Edit Methods

        /// <summary>
        /// Returns the name of the field inside the proper bounds of the rule chain. This is based on
        /// the GPON field allocation structure and may waver depending on the actual chip.
        /// </summary>
        /// <param name="pFields">The fields object that contains a rule chain definition.</param>
        /// <param name="pIdx">The index of the field to find.</param>
        /// <returns>The proper name of the field.</returns>
        public static string GetProperName(OnuFieldsTemplate pFields, int pIdx)
        {
            // Hard-coded names take priority over everything else, including indexes past the end
            // of Fields and fields that are not proper.
            foreach (Pair<int, string> Field in pFields.HardCoded)
                if (pIdx == Field.First)
                    return Field.Second;

            // An index at or beyond the field count has no template entry, so it is reported as
            // unknown rather than throwing.
            if (pIdx >= pFields.Fields.Count)
                return Loc.Str("strLayerUnknown");
            else
            {
                OnuFieldsTemplate.Field templateField = pFields.Fields[pIdx];
                // A field that is not proper is named by its reference count: zero references
                // means unused, any other count means malformed.
                if (!templateField.IsProper)
                    return templateField.ReferenceCount == 0 ? Loc.Str("strLayerUnused") : Loc.Str("strLayerMalformed");
                Layer layer = GetLayerForNumber(templateField.LayerSelect);
                if (layer != null)
                {
                    // The layer fields are listed from the first bit on the wire, while BitOffset
                    // counts up from the least significant bit of its 32-bit word, so the offset
                    // is flipped into a position from the start of the layer. Example: DWordOffset
                    // 1, BitOffset 16, BitWidth 16 gives 32 + 32 - 16 - 16 = 32, the first bit of
                    // the second word.
                    int bitNum = templateField.DWordOffset * 32 + 32 - templateField.BitOffset - templateField.BitWidth;
                    int currentBitCount = 0;
                    for (int fieldIdx = 0; fieldIdx < layer.Count; fieldIdx++)
                    {
                        Layer.Field field = layer[fieldIdx];
                        currentBitCount += field.Width;
                        // The field that holds the first bit of the template field gives the name,
                        // so a template field that spans two layer fields takes the first one's
                        // name. Past the last layer bit, nothing matches and the code falls
                        // through to the unknown name.
                        if (bitNum < currentBitCount)
                            return field.Name;
                    }
                }
                return Loc.Str("strLayerUnknown");
            }
        }

        /// <summary>
        /// Returns the <see cref="Layer"/> object corresponding to the number found in a rule
        /// chain field LayerSelect value.
        /// </summary>
        /// <param name="pLayerNumber">The layer number to find.</param>
        /// <returns>The corresponding Layer if one exists, otherwise null.</returns>
        public static Layer GetLayerForNumber(int pLayerNumber)
        {
            Type layerType = typeof(Layer);
            // Reflection runs on every call, so each lookup is linear in the number of static
            // fields.
            FieldInfo[] fields = layerType.GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo field in fields)
            {
                // Only public static readonly fields of type Layer count as layers, so the layer
                // definitions must stay in that form to be found. If two layers share a LayerNum,
                // the one reflection yields first wins, and reflection does not promise any field
                // order.
                if (field.IsInitOnly && field.FieldType == layerType)
                {
                    Layer layer = field.GetValue(null) as Layer;
                    if (layer != null && layer.LayerNum == pLayerNumber)
                        return layer;
                }
            }
            return null;
        }
        #endregion

        #region Non-static Methods/Properties

        private List<Layer.Field> _fields;
        private string _layerName;
        private int _layerNum;


        /// <summary>
        /// The name of this <see cref="Layer"/>.
        /// </summary>
        public string Name { get { return _layerName; } }

        /// <summary>
        /// The number of this <see cref="Layer"/>.
        /// </summary>
        public int LayerNum { get { return _layerNum; } }

        /// <summary>
        /// The number of fields in this <see cref="Layer"/>.
        /// </summary>
        public int Count { get { return _fields.Count; } }

        /// <summary>
        /// Returns a Layer field.
        /// </summary>
        /// <param name="pIdx">The index of the field to return.</param>
        /// <returns>The field.</returns>
        public Layer.Field this[int pIdx]
        {
            get { return _fields[pIdx]; }
        }

        /// <summary>
        /// Returns the total number of bits in this <see cref="Layer"/>.
        /// </summary>
        public int TotalBitCount
        {
            // The width is summed on every read; for example, the Ethernet layer sums to 256 bits.
            get
            {
                int bitCount = 0;
                foreach (Field field in _fields)
                    bitCount += field.Width;
                return bitCount;
            }
        }

        /// <summary>
        /// The constructor is private so that the only layers are the static definitions, which
        /// GetLayerForNumber finds by reflection. It copies the field array, so later changes to
        /// the caller's array do not affect the layer.
        /// </summary>
        private Layer(string pLayerName, int pLayerNum, params Layer.Field[] pFields)
        {
            _layerName = pLayerName;
            _layerNum = pLayerNum;
            _fields = new List<Field>(pFields);
        }

        /// <summary>
        /// Prints the name of this <see cref="Layer"/>.
        /// </summary>
        /// <returns>The name of the layer.</returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator for iterating the fields of this <see cref="Layer"/>.
        /// </summary>
        /// <returns><see cref="IEnumerator"/> for this <see cref="Layer"/>.</returns>
        public IEnumerator<Field> GetEnumerator()
        {
            return _fields.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _fields.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// A struct describing a field within a <see cref="Layer"/>.
        /// </summary>
        public struct Field
        {
            private int _width;

            /// <summary>
            /// The field width in bits.
            /// </summary>
            public int Width { get { return _width; } }
            private string _displayName;

            /// <summary>
            /// Name to be displayed for this <see cref="Field"/>.
            /// </summary>
            public string DisplayName { get { return _displayName; } }
            private string _name;

            /// <summary>
            /// The field name.
            /// </summary>
            public string Name { get { return _name; } }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="pWidth">The field width in bits.</param>
            /// <param name="pDisplayName">Name to be displayed for this <see cref="Field"/>.</param>
            /// <param name="pName">The field name.</param>
            public Field(int pWidth, string pDisplayName, string pName)
            {
                _width = pWidth;
                _displayName = pDisplayName;
                _name = pName;
            }
        }
    }

}
