namespace VelvaLin.OltLowLevel
{
    #region TkOltGpioPurpose enum

    /// <summary>OLT GPIO purpose codes</summary>
    [Comment("OLT GPIO purpose codes")]
    public enum TkOltGpioPurpose : byte
    {
        /// <summary>Pin is not in use - This is an input</summary>
        [Comment("Pin is not in use - This is an input")]
        Unused = 0,

        /// <summary>User Input 0</summary>
        [Comment("User Input 0")]
        UserInput0 = 1,

        /// <summary>User Input 1</summary>
        [Comment("User Input 1")]
        UserInput1 = 2,

        /// <summary>User Input 2</summary>
        [Comment("User Input 2")]
        UserInput2 = 3,

        /// <summary>User Input 3</summary>
        [Comment("User Input 3")]
        UserInput3 = 4,

        /// <summary>User Input 4</summary>
        [Comment("User Input 4")]
        UserInput4 = 5,

        /// <summary>User Input 5</summary>
        [Comment("User Input 5")]
        UserInput5 = 6,

        /// <summary>User Input 6</summary>
        [Comment("User Input 6")]
        UserInput6 = 7,

        /// <summary>User Input 7</summary>
        [Comment("User Input 7")]
        UserInput7 = 8,

        /// <summary>User Input 8</summary>
        [Comment("User Input 8")]
        UserInput8 = 9,

        /// <summary>User Input 9</summary>
        [Comment("User Input 9")]
        UserInput9 = 10,

        /// <summary>User Input 10</summary>
        [Comment("User Input 10")]
        UserInput10 = 11,

        /// <summary>User Input 11</summary>
        [Comment("User Input 11")]
        UserInput11 = 12,

        /// <summary>User Input 12</summary>
        [Comment("User Input 12")]
        UserInput12 = 13,

        /// <summary>User Input 13</summary>
        [Comment("User Input 13")]
        UserInput13 = 14,

        /// <summary>User Input 14</summary>
        [Comment("User Input 14")]
        UserInput14 = 15,

        /// <summary>User Input 15</summary>
        [Comment("User Input 15")]
        UserInput15 = 16,

        /// <summary>User Input 16</summary>
        [Comment("User Input 16")]
        UserInput16 = 17,

        /// <summary>User Input 17</summary>
        [Comment("User Input 17")]
        UserInput17 = 18,

        /// <summary>User Input 18</summary>
        [Comment("User Input 18")]
        UserInput18 = 19,

        /// <summary>User Input 19</summary>
        [Comment("User Input 19")]
        UserInput19 = 20,

        /// <summary>User Input 20</summary>
        [Comment("User Input 20")]
        UserInput20 = 21,

        /// <summary>User Input 21</summary>
        [Comment("User Input 21")]
        UserInput21 = 22,

        /// <summary>User Input 22</summary>
        [Comment("User Input 22")]
        UserInput22 = 23,

        /// <summary>User Input 23</summary>
        [Comment("User Input 23")]
        UserInput23 = 24,

        /// <summary>User Input 24</summary>
        [Comment("User Input 24")]
        UserInput24 = 25,

        /// <summary>User Input 25</summary>
        [Comment("User Input 25")]
        UserInput25 = 26,

        /// <summary>User Input 26</summary>
        [Comment("User Input 26")]
        UserInput26 = 27,

        /// <summary>User Input 27</summary>
        [Comment("User Input 27")]
        UserInput27 = 28,

        /// <summary>User Input 28</summary>
        [Comment("User Input 28")]
        UserInput28 = 29,

        /// <summary>User Input 29</summary>
        [Comment("User Input 29")]
        UserInput29 = 30,

        /// <summary>User Input 30</summary>
        [Comment("User Input 30")]
        UserInput30 = 31,

        /// <summary>User Input 31</summary>
        [Comment("User Input 31")]
        UserInput31 = 32,

        /// <summary>Stats Off</summary>
        [Comment("Stats Off")]
        StatsOff = 33,

        /// <summary>Baud 57600</summary>
        [Comment("Baud 57600")]
        Baud57600 = 34,

        /// <summary>CLI Only Mode</summary>
        [Comment("CLI Only Mode")]
        CliOnly = 35,

        /// <summary>Reset OLT</summary>
        [Comment("Reset OLT")]
        ResetOlt = 36,

        /// <summary>Alarm -- Temperature</summary>
        [Comment("Alarm -- Temperature")]
        AlarmTemperature = 37,

        /// <summary>Alarm -- Power</summary>
        [Comment("Alarm -- Power")]
        AlarmPower = 38,

        /// <summary>Pulse Handler</summary>
        [Comment("Pulse Handler")]
        PulseHandler = 39,

        /// <summary>Optical Tx Degrade -- PON 1</summary>
        [Comment("Optical Tx Degrade -- PON 1")]
        OpticalTxDegradePon1 = 40,

        /// <summary>Optical Tx Degrade -- PON 2</summary>
        [Comment("Optical Tx Degrade -- PON 2")]
        OpticalTxDegradePon2 = 41,

        /// <summary>Optical Tx Failure -- PON 1</summary>
        [Comment("Optical Tx Failure -- PON 1")]
        OpticalTxFailurePon1 = 42,

        /// <summary>Optical Tx Failure -- PON 2</summary>
        [Comment("Optical Tx Failure -- PON 2")]
        OpticalTxFailurePon2 = 43,

        /// <summary>Slot Id 0</summary>
        [Comment("Slot Id 0")]
        SlotId0 = 44,

        /// <summary>Slot Id 1</summary>
        [Comment("Slot Id 1")]
        SlotId1 = 45,

        /// <summary>Slot Id 2</summary>
        [Comment("Slot Id 2")]
        SlotId2 = 46,

        /// <summary>Slot Id 3</summary>
        [Comment("Slot Id 3")]
        SlotId3 = 47,

        /// <summary>Slot Id 4</summary>
        [Comment("Slot Id 4")]
        SlotId4 = 48,

        /// <summary>User Alarm 0</summary>
        [Comment("User Alarm 0")]
        UserAlarm0 = 49,

        /// <summary>User Alarm 1</summary>
        [Comment("User Alarm 1")]
        UserAlarm1 = 50,

        /// <summary>TDO</summary>
        [Comment("TDO")]
        Tdo = 51,

        /// <summary>LED -- Signal On -- PON 1</summary>
        [Comment("LED -- Signal On -- PON 1")]
        LedSignalOnPon1 = 96,

        /// <summary>LED -- Signal On -- PON 2</summary>
        [Comment("LED -- Signal On -- PON 2")]
        LedSignalOnPon2 = 97,

        /// <summary>LED -- Speed -- PON 1</summary>
        [Comment("LED -- Speed -- PON 1")]
        LedSpeedPon1 = 98,

        /// <summary>LED -- Speed -- PON 2</summary>
        [Comment("LED -- Speed -- PON 2")]
        LedSpeedPon2 = 99,

        /// <summary>LED -- Tx Activity -- PON 1</summary>
        [Comment("LED -- Tx Activity -- PON 1")]
        LedTxActivityPon1 = 100,

        /// <summary>LED -- Tx Activity -- PON 2</summary>
        [Comment("LED -- Tx Activity -- PON 2")]
        LedTxActivityPon2 = 101,

        /// <summary>LED -- Rx Activity -- PON 1</summary>
        [Comment("LED -- Rx Activity -- PON 1")]
        LedRxActivityPon1 = 102,

        /// <summary>LED -- Rx Activity -- PON 2</summary>
        [Comment("LED -- Rx Activity -- PON 2")]
        LedRxActivityPon2 = 103,

        /// <summary>LED -- System Status</summary>
        [Comment("LED -- System Status")]
        LedSystemStatus = 104,

        /// <summary>LED -- Remote Alarm</summary>
        [Comment("LED -- Remote Alarm")]
        LedRemoteAlarm = 105,

        /// <summary>LED -- Remote Loopback</summary>
        [Comment("LED -- Remote Loopback")]
        LedRemoteLoopback = 106,

        /// <summary>LED -- Fiber A</summary>
        [Comment("LED -- Fiber A")]
        LedFiberA = 107,

        /// <summary>LED -- Fiber B</summary>
        [Comment("LED -- Fiber B")]
        LedFiberB = 108,

        /// <summary>LED -- Fiber C</summary>
        [Comment("LED -- Fiber C")]
        LedFiberC = 109,

        /// <summary>LED -- Fiber D</summary>
        [Comment("LED -- Fiber D")]
        LedFiberD = 110,

        /// <summary>End LED List</summary>
        [Comment("End LED List")]
        EndLedList = 111,

        /// <summary>User Output 0</summary>
        [Comment("User Output 0")]
        UserOutput0 = 160,

        /// <summary>User Output 1</summary>
        [Comment("User Output 1")]
        UserOutput1 = 161,

        /// <summary>User Output 2</summary>
        [Comment("User Output 2")]
        UserOutput2 = 162,

        /// <summary>User Output 3</summary>
        [Comment("User Output 3")]
        UserOutput3 = 163,

        /// <summary>User Output 4</summary>
        [Comment("User Output 4")]
        UserOutput4 = 164,

        /// <summary>User Output 5</summary>
        [Comment("User Output 5")]
        UserOutput5 = 165,

        /// <summary>User Output 6</summary>
        [Comment("User Output 6")]
        UserOutput6 = 166,

        /// <summary>User Output 7</summary>
        [Comment("User Output 7")]
        UserOutput7 = 167,

        /// <summary>User Output 8</summary>
        [Comment("User Output 8")]
        UserOutput8 = 168,

        /// <summary>User Output 9</summary>
        [Comment("User Output 9")]
        UserOutput9 = 169,

        /// <summary>User Output 10</summary>
        [Comment("User Output 10")]
        UserOutput10 = 170,

        /// <summary>User Output 11</summary>
        [Comment("User Output 11")]
        UserOutput11 = 171,

        /// <summary>User Output 12</summary>
        [Comment("User Output 12")]
        UserOutput12 = 172,

        /// <summary>User Output 13</summary>
        [Comment("User Output 13")]
        UserOutput13 = 173,

        /// <summary>User Output 14</summary>
        [Comment("User Output 14")]
        UserOutput14 = 174,

        /// <summary>User Output 15</summary>
        [Comment("User Output 15")]
        UserOutput15 = 175,

        /// <summary>User Output 16</summary>
        [Comment("User Output 16")]
        UserOutput16 = 176,

        /// <summary>User Output 17</summary>
        [Comment("User Output 17")]
        UserOutput17 = 177,

        /// <summary>User Output 18</summary>
        [Comment("User Output 18")]
        UserOutput18 = 178,

        /// <summary>User Output 19</summary>
        [Comment("User Output 19")]
        UserOutput19 = 179,

        /// <summary>User Output 20</summary>
        [Comment("User Output 20")]
        UserOutput20 = 180,

        /// <summary>User Output 21</summary>
        [Comment("User Output 21")]
        UserOutput21 = 181,

        /// <summary>User Output 22</summary>
        [Comment("User Output 22")]
        UserOutput22 = 182,

        /// <summary>User Output 23</summary>
        [Comment("User Output 23")]
        UserOutput23 = 183,

        /// <summary>User Output 24</summary>
        [Comment("User Output 24")]
        UserOutput24 = 184,

        /// <summary>User Output 25</summary>
        [Comment("User Output 25")]
        UserOutput25 = 185,

        /// <summary>User Output 26</summary>
        [Comment("User Output 26")]
        UserOutput26 = 186,

        /// <summary>User Output 27</summary>
        [Comment("User Output 27")]
        UserOutput27 = 187,

        /// <summary>User Output 28</summary>
        [Comment("User Output 28")]
        UserOutput28 = 188,

        /// <summary>User Output 29</summary>
        [Comment("User Output 29")]
        UserOutput29 = 189,

        /// <summary>User Output 30</summary>
        [Comment("User Output 30")]
        UserOutput30 = 190,

        /// <summary>User Output 31</summary>
        [Comment("User Output 31")]
        UserOutput31 = 191,

        /// <summary>Optical Tx Enable -- PON 1</summary>
        [Comment("Optical Tx Enable -- PON 1")]
        OpticalTxEnablePon1 = 192,

        /// <summary>Optical Tx Enable -- PON 2</summary>
        [Comment("Optical Tx Enable -- PON 2")]
        OpticalTxEnablePon2 = 193,

        /// <summary>PON 0 -- Speed Select</summary>
        [Comment("PON 0 -- Speed Select")]
        Pon0SpeedSelect = 194,

        /// <summary>PON 1 -- Speed Select</summary>
        [Comment("PON 1 -- Speed Select")]
        Pon1SpeedSelect = 195,

        /// <summary>TMS</summary>
        [Comment("TMS")]
        Tms = 196,

        /// <summary>TCK</summary>
        [Comment("TCK")]
        Tck = 197,

        /// <summary>TDI</summary>
        [Comment("TDI")]
        Tdi = 198,

        /// <summary>Laser On -- Fiber A</summary>
        [Comment("Laser On -- Fiber A")]
        LaserOnFiberA = 199
    }
    #endregion

    #region TkOltLegacyGpioDir enum

    /// <summary>Old-style GPIO direction</summary>
    [Comment("Old-style GPIO direction")]
    public enum TkOltLegacyGpioDir : byte
    {
        /// <summary>Input pin</summary>
        [Comment("Input pin")]
        Input = 0,
        /// <summary>Output pin</summary>
        [Comment("Output pin")]
        Output = 1
    }
    #endregion
}
