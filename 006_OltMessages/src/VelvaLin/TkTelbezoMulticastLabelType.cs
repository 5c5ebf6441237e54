using OltMessages;

namespace VelvaLin
{
    namespace Telbezo
    {
        #region TELBEZO Multicast Labels

        /// <summary>
        /// Types of TELBEZO multicast labels
        /// </summary>
        [Comment("Types of TELBEZO multicast labels")]
        public enum TkTelbezoMulticastLabelType : byte
        {
            /// <summary>
            /// User ID and destination MAC
            /// </summary>
            [Comment("User ID and destination MAC")]
            IdDa = 0,

            /// <summary>
            /// User ID, destination MAC and VLAN ID
            /// </summary>
            [Comment("User ID, destination MAC and VLAN ID")]
            IdDaVid = 1,

            /// <summary>
            /// User ID, destination MAC and source MAC
            /// </summary>
            [Comment("User ID, destination MAC and source MAC")]
            IdDaSa = 2
        }

        #endregion
    }
}
