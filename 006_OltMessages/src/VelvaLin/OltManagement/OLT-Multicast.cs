/*
 * Declares OLT queue configuration and multicast-link messages, with classifier codes written in
 * decimal, 258 through 263. TkOltOneQueueConfig holds one list of queue size and count entries,
 * and TkOltQueueConfig embeds three of them. Multicast links are allocated with their required
 * queue sizes, deleted by link, and listed by a request that has no key field.
 */
using System;
using System.Collections.Generic;
using MeldeRo;
using Utilities;

namespace VelvaLin.OltManagement
{
  /// <summary>
  /// OLT queue config (per port)
  /// </summary>
  [Comment("OLT queue config (per port)")]
  public class TkOltOneQueueConfig : TkAutoConstruct
  {
    /// <summary>
    /// At most 256 entries; the list is readonly, so it is filled in place rather than replaced.
    /// </summary>
    [TkMaxLength(256)]
    [MessageField(PackAttributes.AutoPadding)]
    [Comment("List of queue sizes/counts for this port")]
    public readonly TkCountListU16<TkOltQueueSizeCount> queueSizes;
  }

  /// <summary>
  /// Control OLT queue configuration
  /// </summary>
  [TkMessageClassifier(258, AutoPacker.MessageTypes.Request)]
  [TkMessageClassifier(259, AutoPacker.MessageTypes.Notify)]
  [Comment("Control OLT queue configuration")]
  public class TkOltQueueConfig : TkMessage
  {
    /// <summary>
    /// Request 258 and Notify 259 share these three nested configurations, which differ only in the
    /// traffic they describe.
    /// </summary>
    [Comment("Upstream unicast queue configuration")]
    [MessageField(PackAttributes.AutoPadding)]
    public TkOltOneQueueConfig upUni;
    [Comment("Downstream unicast queue configuration")]
    [MessageField(PackAttributes.AutoPadding)]
    public TkOltOneQueueConfig dnUni;
    [Comment("Downstream multicast queue configuration")]
    [MessageField(PackAttributes.AutoPadding)]
    public TkOltOneQueueConfig dnMulti;
  }

  /// <summary>
  /// Delete multicast link
  /// </summary>
  [TkMessageClassifier(262, AutoPacker.MessageTypes.Command)]
  [Comment("Delete multicast link")]
  public class TkOltDeleteMulticastLink : TkMessage
  {
    [Comment("Target OLT link")]
    [MessageField(PackAttributes.NoPadding)]
    public TkLogLink link;
  }

  /// <summary>
  /// Control the allocation of multicast links
  /// </summary>
  [TkMessageClassifier(261, AutoPacker.MessageTypes.Allocate)]
  [TkMessageClassifier(260, AutoPacker.MessageTypes.Request)]
  [Comment("Control the allocation of multicast links")]
  public class TkOltMulticastLink : TkMessage
  {
    [Comment("Target OLT link")]
    [MessageField(PackAttributes.NoPadding)]
    public TkLogLink link;
    /// <summary>
    /// Plain UInt16 sizes, unlike the TkOltQueueSizeCount entries used in the queue configuration.
    /// </summary>
    [Comment("Required queue sizes for link")]
    [MessageField(PackAttributes.AutoPadding)]
    public readonly TkCountListU16<UInt16> reqQueueSizes;
  }

  /// <summary>
  /// Gets the list of current multicast links
  /// </summary>
  [Comment("Gets the list of current multicast links")]
  [TkMessageClassifier(263, AutoPacker.MessageTypes.Request)]
  public class TkOltGetMulticastLinks : TkMessage
  {
    /// <summary>
    /// The sole field, packed with Single combined with IsCollection rather than the padding
    /// attributes the other fields use.
    /// </summary>
    [Comment("Multicast links")]
    [MessageField(PackAttributes.Single | PackAttributes.IsCollection)]
    public readonly TkContinuousList<TkLogLink> links;
  }
}
