/*
 * Lists sixteen bridging modes as byte codes 0 through 15, one per member and with no gaps. The
 * enum has no [Flags], so a setting holds exactly one mode and values are never combined.
 */
namespace PcHostGui.Templates.Link_Templates
{
    /// <summary>
    /// Bridging Modes
    /// </summary>
    public enum BridgingModes : byte
    {
        SimpleBridged               = 0,
        DedicatedSingle             = 1,
        DedicatedDouble             = 2,
        Shared                      = 3,
        Transparent                 = 4,
        Translated                  = 5,
        LinkCrossConnect            = 6,
        /// <summary>
        /// Codes from here on are fixed values, not a base mode plus a priority offset:
        /// PrioritySimpleBridged is 12, while SimpleBridged is 0 and Prioritized is 7.
        /// </summary>
        Prioritized                 = 7,
        PriorityCopySingle          = 8,
        PriorityCopyDouble          = 9,
        PriorityCopyShared          = 10,
        PriorityShared              = 11,
        PrioritySimpleBridged       = 12,
        TransparentPriorityShared   = 13,
        TransparentSharedWithBroadcast = 14,
        DoubleTagShared             = 15
    }
}
