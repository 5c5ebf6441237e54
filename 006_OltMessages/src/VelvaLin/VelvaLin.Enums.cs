namespace VelvaLin {
    public enum CodeGenerationBehavior : int {
        GenerateCCode        = 0,
        DontGenerate        = 1,
    }
    public enum DisplayModeInfo : int {
        None        = 0,
        AsHex        = 1,
        DottedDecimal        = 2,
    }
    [GeneratedCode(CodeGenerationBehavior.DontGenerate)]
    public enum TkCountField : int {
        U8        = 0,
        U16        = 1,
        U32        = 2,
    }
    [Comment("Directions of traffic (transmitted by the LNP port is said to be upstream)")]
    public enum TkDirection : byte {
        [Comment("Upstream (toward a central office)")]
        Upstream            = 0x00,
        [Comment("Downstream (toward a customer location)")]
        Downstream            = 0x01,
    }
    [Comment("Names of the ONU ports")]
    public enum TkOnuPort : ushort {
        [Comment("EPON Port")]
        Epon            = 0,
        [Comment("User Port (UNI) 1")]
        User1            = 1,
        [Comment("User Port (UNI) 2")]
        User2            = 0x02,
    }
    [Comment("Keys to indicate which type of label a tagged label is")]
    public enum TkTaggedLabel : byte {
        [Comment("Specifies an ONU")]
        Onu            = 0x01,
        [Comment("Specifies an ONU port")]
        OnuPort            = 0x02,
        [Comment("Specifies an ONU logical link")]
        OnuLink            = 0x03,
        [Comment("Specifies an ONU queue")]
        OnuQ            = 0x04,
        [Comment("Specifies an OLT port")]
        OltPort            = 0x05,
        [Comment("Specifies an OLT queue")]
        OltQ            = 0x06,
        [Comment("Specifies an OLT logical link")]
        OltLink            = 0x07,
        [Comment("Specifies an OLT")]
        Olt            = 0x08,
    }
}
