/*
 * Declares the loopback messages for OLT ports, ONU ports and ONU links: Act messages that turn a
 * manual loopback on or off, and Get messages that run an integrated loopback test. Each message
 * names its target by an IdField label and carries a nested TkAutoConstruct parameter object. The
 * test messages send the request half of TkLoopbackParams and read the device's results back into
 * the result half of the same object.
 */
using System;
using AutoPacker;
using MeldeRo;
using OltMessages;
using Utilities;

namespace VelvaLin.Loopback
{
    /// <summary>
    /// Where and in which direction a manual loopback is turned on or off.
    /// </summary>
    public class TkManualLoopbackParams : TkAutoConstruct
    {
        /// <summary>
        /// Both fields are flagged PackOnAct, matching the Act classifier of the enable and disable
        /// messages that embed this class.
        /// </summary>
        [MessageField(PackAttributes.PackOnAct)]
        public TkLoopbackLocation loc;
        [MessageField(PackAttributes.PackOnAct)]
        public TkLoopbackDirection dir;
    }

    /// <summary>
    /// What an integrated loopback test sends.
    /// </summary>
    public class TkLoopbackTestRequestParams : TkAutoConstruct
    {
        /// <summary>
        /// The request fields carry only PackOnGet because the test travels as a Get message; the
        /// reply's figures sit in TkLoopbackTestResult.
        /// </summary>
        [MessageField(PackAttributes.PackOnGet)]
        public ushort numFrames;
        [MessageField(PackAttributes.PackOnGet)]
        public ushort payloadLen;
        [MessageField(PackAttributes.PackOnGet)]
        public TkLoopbackPayloadType payloadType;
        [MessageField(PackAttributes.PackOnGet)]
        public ushort vid;
        [MessageField(PackAttributes.PackOnGet)]
        public TkLoopbackOption options;
    }

    /// <summary>
    /// What the device reports after an integrated loopback test.
    /// </summary>
    public class TkLoopbackTestResult : TkAutoConstruct
    {
        /// <summary>
        /// These six fields carry only UnpackOnGet, the mirror of the request fields' PackOnGet.
        /// </summary>
        [MessageField(PackAttributes.UnpackOnGet)]
        public ushort framesSent;
        [MessageField(PackAttributes.UnpackOnGet)]
        public ushort framesReceived;
        [MessageField(PackAttributes.UnpackOnGet)]
        public ushort framesCorrupted;
        [MessageField(PackAttributes.UnpackOnGet)]
        public ushort minDelay;
        [MessageField(PackAttributes.UnpackOnGet)]
        public ushort maxDelay;
        [MessageField(PackAttributes.UnpackOnGet)]
        public ushort averageDelay;
    }

    /// <summary>
    /// Request and result of an integrated loopback test.
    /// </summary>
    public class TkLoopbackParams : TkAutoConstruct
    {
        /// <summary>
        /// Both members carry both Get flags, as does the param field of the test messages that
        /// holds this object; the flags on each inner field differ.
        /// </summary>
        [MessageField(PackAttributes.PackOnGet | PackAttributes.UnpackOnGet)]
        public TkLoopbackTestRequestParams testInfo;
        [MessageField(PackAttributes.PackOnGet | PackAttributes.UnpackOnGet)]
        public TkLoopbackTestResult result;
    }

    /// <summary>
    /// The enable messages for OLT port, ONU port and ONU link share the EnableLoopback id and the
    /// Act type, and differ only in the type of their target label.
    /// </summary>
    [TkMessageClassifier((ushort)MessageIds.EnableLoopback, MessageTypes.ActMessage)]
    public class TkOltPortEnableLoopback : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOltPortLabel target;
        [MessageField(PackAttributes.PackOnAct)]
        public TkManualLoopbackParams param;
    }

    [TkMessageClassifier((ushort)MessageIds.EnableLoopback, MessageTypes.ActMessage)]
    public class TkOnuPortEnableLoopback : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOnuPortLabel target;
        [MessageField(PackAttributes.PackOnAct)]
        public TkManualLoopbackParams param;
    }

    [TkMessageClassifier((ushort)MessageIds.EnableLoopback, MessageTypes.ActMessage)]
    public class TkOnuLinkEnableLoopback : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOnuLinkLabel target;
        [MessageField(PackAttributes.PackOnAct)]
        public TkManualLoopbackParams param;
    }

    /// <summary>
    /// The disable messages mirror the enable ones under the DisableLoopback id, with the same
    /// TkManualLoopbackParams body.
    /// </summary>
    [TkMessageClassifier((ushort)MessageIds.DisableLoopback, MessageTypes.ActMessage)]
    public class TkOltPortDisableLoopback : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOltPortLabel target;
        [MessageField(PackAttributes.PackOnAct)]
        public TkManualLoopbackParams param;
    }

    [TkMessageClassifier((ushort)MessageIds.DisableLoopback, MessageTypes.ActMessage)]
    public class TkOnuPortDisableLoopback : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOnuPortLabel target;
        [MessageField(PackAttributes.PackOnAct)]
        public TkManualLoopbackParams param;
    }

    [TkMessageClassifier((ushort)MessageIds.DisableLoopback, MessageTypes.ActMessage)]
    public class TkOnuLinkDisableLoopback : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOnuLinkLabel target;
        [MessageField(PackAttributes.PackOnAct)]
        public TkManualLoopbackParams param;
    }

    /// <summary>
    /// The test commands for ONU port and ONU link share LoopbackTestCommand as a Get message.
    /// </summary>
    [TkMessageClassifier((ushort)MessageIds.LoopbackTestCommand, MessageTypes.GetMessage)]
    public class TkOnuPortLoopbackTest : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOnuPortLabel target;
        /// <summary>
        /// loc is a field of the message itself, outside TkLoopbackParams, and is flagged PackOnGet
        /// only.
        /// </summary>
        [MessageField(PackAttributes.PackOnGet)]
        public TkLoopbackLocation loc;
        [MessageField(PackAttributes.PackOnGet | PackAttributes.UnpackOnGet)]
        public TkLoopbackParams param;
    }

    [TkMessageClassifier((ushort)MessageIds.LoopbackTestCommand, MessageTypes.GetMessage)]
    public class TkOnuLinkLoopbackTest : TkMessage
    {
        [MessageField(PackAttributes.IdField)]
        public TkTaggedOnuLinkLabel target;
        [MessageField(PackAttributes.PackOnGet)]
        public TkLoopbackLocation loc;
        [MessageField(PackAttributes.PackOnGet | PackAttributes.UnpackOnGet)]
        public TkLoopbackParams param;
    }
}
