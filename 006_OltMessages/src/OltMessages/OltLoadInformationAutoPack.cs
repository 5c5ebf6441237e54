/*
 * Reads the version and CRC values of five OLT load images: boot, personality, app 0, app 1 and
 * diagnostic. All ten fields carry PA_64bits and Repeatable_Mandatory. The constructor sets the
 * get type, and MessageData turns the ten values into readable text.
 */
using System;
using System.Text;
using AutoPacker;
using OltCommunicationLib;
using Utilities;


namespace OltMessages
{
    public class OltLoadInformationAutoPack : AutoPackMessage, IGetMessage 
    {
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public ushort BootVersion = 0;
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public uint BootCrc = 0;

        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public ushort PersonalityVersion = 0;
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public uint PersonalityCrc = 0;
    
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public ushort App0Version = 0;
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public uint App0Crc = 0;
    	
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public ushort App1Version = 0;
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public uint App1Crc = 0;
    	 
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public ushort DiagnosticVersion = 0;
        [MessageField(PackAttributes.PA_64bits | PackAttributes.PA_Repeatable_Mandatory)]
        public uint DiagnosticCrc = 0;

        public OltLoadInformationAutoPack() : base()
        {
            // Unlike the ONU load class, construction alone gives this message its type.
            SetToGetMessage();
        }

        /// <summary>
        /// Builds ten labeled lines separated by \n, each value in uppercase hex with at least two
        /// digits and no prefix. For example, a BootVersion of 5 gives "Boot Version: 05" and a CRC
        /// of 0xDEADBEEF gives "DEADBEEF".
        /// </summary>
        public override string MessageData()
        {

            StringBuilder rslt = new StringBuilder();

            rslt.Append("Boot Version: ");
            // X2 pads short values but never cuts long ones, so 0x123 prints as "123".
            rslt.Append(BootVersion.ToString("X2"));
            rslt.Append("\nBoot CRC: ");
            rslt.Append(BootCrc.ToString("X2"));
            rslt.Append("\nPersonality Version: ");
            rslt.Append(PersonalityVersion.ToString("X2"));
            rslt.Append("\nPersonality CRC: ");
            rslt.Append(PersonalityCrc.ToString("X2"));
            rslt.Append("\nApp 0 Version: ");
            rslt.Append(App0Version.ToString("X2"));
            rslt.Append("\nApp 0 CRC: ");
            rslt.Append(App0Crc.ToString("X2"));
            rslt.Append("\nApp 1 Version: ");
            rslt.Append(App1Version.ToString("X2"));
            rslt.Append("\nApp 1 CRC: ");
            rslt.Append(App1Crc.ToString("X2"));
            rslt.Append("\nDiagnostic version: ");
            rslt.Append(DiagnosticVersion.ToString("X2"));
            rslt.Append("\nDiagnostic CRC: ");
            rslt.Append(DiagnosticCrc.ToString("X2"));

            // No newline follows the last CRC line.
            return rslt.ToString();
        }

        public void SetToGetMessage()
        {
            SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOltLoadInformation);
        }
      
    }
}
