using FrameParsing;
using VelvaLin.Developer;
using Utilities;
using AutoPacker;
using MeldeRo;
using MeldeRo.Attributes;
using MeldeRo.Infrastructure;
using GeneratedCodeServices;

namespace VelvaLin.OnuLowLevel
{
    /// <summary>
    /// ONU GPIO mode
    /// </summary>
    [TkMessageClassifier(0x005b, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x005c, MessageTypes.MessageRequest)]
    [Comment("ONU GPIO mode")]
    public class TkOnuGpioMode : TkMessage
    {
        /// <summary>
        /// Fields marked Normal and Autonomous are packed in every direction and address the unit;
        /// Request and Response fields carry the settings.
        /// </summary>
        [Comment("ONU")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// Ports to generate alert on. 
        /// </summary>
        [Comment("Ports to generate alert on. ")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public uint alerts;
    }

    /// <summary>
    /// ONU GPIO data
    /// </summary>
    [TkMessageClassifier(0x005d, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x005e, MessageTypes.MessageRequest)]
    [Comment("ONU GPIO data")]
    public class TkOnuGpioData: TkMessage
    {
        /// <summary>
        /// requestPorts is sent in both directions so the reply can be matched to the ports asked
        /// about; reqPortsStatus carries the result.
        /// </summary>
        [Comment("ONU")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// Ports to request status for
        /// </summary>
        [Comment("Ports to request status for")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public uint requestPorts;
        /// <summary>
        /// Returned status data
        /// </summary>
        [Comment("Returned status data")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public uint reqPortsStatus;
    }

    /// <summary>
    /// ONU MDIO register read/write
    /// </summary>
    [TkMessageClassifier(0x0062, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x0063, MessageTypes.MessageRequest)]
    [Comment("ONU MDIO register read/write")]
    public class TkOnuMdioReg : TkMessage
    {
        /// <summary>
        /// port and reg identify the register in every direction; mask selects the bits that val
        /// applies to.
        /// </summary>
        [Comment("ONU port")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkOnuPortLabel port;
        /// <summary>
        /// Register number
        /// </summary>
        [Comment("Register number")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public ushort reg;
        /// <summary>
        /// Register bit mask
        /// </summary>
        [Comment("Register bit mask")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort mask;
        /// <summary>
        /// Register value
        /// </summary>
        [Comment("Register value")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort val;
    }

#region info

    /// <summary>
    /// ONU MDIO PHY addressable register read/write
    /// </summary>
    [TkMessageClassifier(0x008f, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x0090, MessageTypes.MessageRequest)]
    [Comment("ONU MDIO PHY addressable register read/write")]
    public class TkOnuPhyMdioReg : TkMessage
    {
        /// <summary>
        /// Same layout as the MDIO register message, but addressed by ONU and PHY address instead
        /// of a port label.
        /// </summary>
        [Comment("ONU")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// Phy Addr
        /// </summary>
        [Comment("Phy Addr")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public byte phyAddr;
        /// <summary>
        /// Register number
        /// </summary>
        [Comment("Register number")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public ushort reg;
        /// <summary>
        /// Register bit mask
        /// </summary>
        [Comment("Register bit mask")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort mask;
        /// <summary>
        /// Register value
        /// </summary>
        [Comment("Register value")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public ushort val;
    }
#endregion

    /// <summary>
    /// ONU I2c read
    /// </summary>
    [Comment("ONU I2c read")]
    [TkMessageClassifier(0x0066, MessageTypes.MessageResponse)]
    public class TkOnuI2cRead : TkMessage
    {
        /// <summary>
        /// Only the response classifier is declared for this read, so the class is only matched
        /// when a reply is decoded.
        /// </summary>
        [Comment("ONU that has the I2C device")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// I2C device address
        /// </summary>
        [Comment("I2C device address")]
        [MessageField(PackAttributes.Request)]
        public byte i2cDeviceAddr;
        /// <summary>
        /// Number of bytes to read from the I2C device
        /// </summary>
        [Comment("Number of bytes to read from the I2C device")]
        [MessageField(PackAttributes.Request)]
        public ushort numBytesToRead;
        /// <summary>
        /// I2C internal device address
        /// </summary>
        [Comment("I2C internal device address")]
        [MessageField(PackAttributes.Request)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        [TkMaxLength(256)]
        public readonly TkCountListU8<byte> internalDevAddr;//+counter

        /// <summary>
        /// Data returned from the I2C device
        /// </summary>
        [Comment("Data returned from the I2C device")]
        [MessageField(PackAttributes.Response)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkCountListU16<byte> returnedData;
    }

     /// <summary>
    /// ONU I2c write
    /// </summary>
    [Comment("ONU I2c write")]
    [TkMessageClassifier(0x0067, MessageTypes.MessageRequest)]
    public class TkOnuI2cWrite : TkMessage
    {
        /// <summary>
        /// The write data uses a 16-bit count prefix, while the read's internal device address uses
        /// an 8-bit count limited to 256 entries.
        /// </summary>
        [Comment("ONU that has the I2C device")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// I2C device address
        /// </summary>
        [Comment("I2C device address")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        public byte i2cDeviceAddr;
        /// <summary>
        /// Data to write to the I2C device
        /// </summary>
        [Comment("Data to write to the I2C device")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkCountListU16<byte> toWrite;
    }

    /// <summary>
    /// ONU NVS scratchpad
    /// </summary>
    [Comment("ONU NVS scratchpad")]
    [TkMessageClassifier(0x012f, MessageTypes.MessageResponse)]
    [TkMessageClassifier(0x0130, MessageTypes.MessageRequest)]
    public class TkOnuScratchpad : TkMessage
    {
        /// <summary>
        /// The data list has no count prefix, so it takes all remaining bytes and must stay the
        /// last field.
        /// </summary>
        [Comment("ONU that has the I2c device")]
        [MessageField(PackAttributes.Normal | PackAttributes.Autonomous)]
        public TkMacAddr onu;
        /// <summary>
        /// Scratchpad data blob
        /// </summary>
        [Comment("Scratchpad data blob")]
        [MessageField(PackAttributes.Request | PackAttributes.Response)]
        [DisplayInfo(DisplayModeInfo.AsHex)]
        public readonly TkContinuousList<byte> data;
    }
}
