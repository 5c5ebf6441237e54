/*
 * Keeps two ONU static-bridging messages, a query and an Allocate/Deallocate pair, in the Obsolete
 * namespace, each in its own block of that same namespace.
 */
using System;
using MeldeRo;
using Utilities;

namespace VelvaLin.Classification.Obsolete
{
  /// <summary>
  /// Get ONU static bridging entries
  /// </summary>
  [TkMessageClassifier(0x34, AutoPacker.MessageTypes.Request)]
  [Comment("Get ONU static bridging entries")]
  public class TkOnuGetStaticEntries : TkMessage
  {
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Port to get entries for")]
    public TkOnuPortLabel port;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Dynamic bridging entries for link")]
    public readonly TkCountListU16<TkMacAddr> staticMacs;
  }

}

namespace VelvaLin.Classification.Obsolete
{
  /// <summary>
  /// Manage static bridging entry to a link
  /// </summary>
  [TkMessageClassifier(0x32, AutoPacker.MessageTypes.Allocate)]
  [TkMessageClassifier(0x33, AutoPacker.MessageTypes.Deallocate)]
  [Comment("Manage static bridging entry to a link")]
  public class TkOnuStaticBridgingEntry : TkMessage
  {
    /// <summary>
    /// Despite its ONU name, this addresses a TkLogLink, the same key the OLT static-entry message
    /// uses, under Allocate 0x32 and Deallocate 0x33.
    /// </summary>
    [MessageField(PackAttributes.NoPadding)]
    [Comment("Link to add bridging entry to")]
    public TkLogLink link;
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("Static bridigng to add/delete")]
    public TkMacAddr macToAdd;
  }

}
