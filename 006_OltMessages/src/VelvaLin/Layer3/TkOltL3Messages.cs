using AutoPacker;
using Utilities;
using MeldeRo;

namespace VelvaLin.Layer3
{
  [Comment( "Get OLT L3 dynamic entries" )]
  [TkMessageClassifier( 174, MessageTypes.AckRequest|MessageTypes.AckResponse )]
  public class TkOltL3GetDynamicEntries : TkMessage
  {
    [Comment( "Target OLT logical link" )]
    [MessageField( PackAttributes.MaxCount )]
    public TkLogLink target;

    [Comment( "Reserved -- do not use" )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public ushort reserved;

    [Comment( "Dynamic entries" )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public readonly TkCountListU16<TkOltL3EntryData> entries;
  }


  [Comment( "Clear OLT L3 dynamic entries" )]
  [TkMessageClassifier( 175, MessageTypes.ForceResponse )]
  public class TkOltL3ClearDynamicEntries : TkMessage
  {
    [Comment( "Target OLT logical link" )]
    [MessageField( PackAttributes.MaxCount )]
    public TkLogLink target;
  }


  [Comment( "Get OLT L3 static entries" )]
  [TkMessageClassifier( 176, MessageTypes.AckRequest | MessageTypes.AckResponse )]
  public class TkOltL3GetStaticEntries : TkMessage
  {
    [Comment( "Target OLT logical link" )]
    [MessageField( PackAttributes.MaxCount )]
    public TkLogLink target;

    [Comment( "Reserved -- do not use" )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public ushort reserved;

    [Comment( "Dynamic entries" )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public readonly TkCountListU16<TkOltL3EntryData> entries;
  }


  [Comment( "Clear OLT L3 dynamic entries" )]
  [TkMessageClassifier( 177, MessageTypes.ForceResponse )]
  public class TkOltL3ClearStaticEntries : TkMessage
  {
    [Comment( "Target OLT logical link" )]
    [MessageField( PackAttributes.MaxCount )]
    public TkLogLink target;
  }


  [Comment( "A collection of L3 bridging entries associated with a link" )]
  public class TkOltL3LinkEntries : TkAutoConstruct
  {
    [Comment( "Logical link that contains the entries" )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public TkLogLink link;

    [Comment( "IP bridging entries for this link" )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public readonly TkCountListU16<TkOltL3EntryData> entries;
  }

  
  [Comment( "Manage the entire collection of OLT L3 entries at once" )]
  [TkMessageClassifier( 178, MessageTypes.AckRequest | MessageTypes.AckResponse )]
  [TkMessageClassifier( 179, MessageTypes.ForceRequest | MessageTypes.ForceResponse )]
  [GeneratedCode( CodeGenerationBehavior.DontGenerate )]
  public class TkOltL3AllEntries : TkMessage
  {
    [Comment( "Reserved -- do not use" )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public ushort reserved;

    [Comment( "List of links with IP bridging entries." )]
    [MessageField( PackAttributes.Not16bitAligned )]
    public readonly TkCountListU8<TkOltL3LinkEntries> linkEntries;
  }
}
