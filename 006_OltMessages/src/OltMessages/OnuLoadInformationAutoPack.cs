/*
 * Reads the version and CRC values of five load images on one ONU, which onuLabel names. The
 * constructor sets no message type, so only SetToGetMessage gives it one. MessageData prints a
 * header line, the ONU label, and then the ten values in the same layout as the OLT class.
 */
using System;
using System.Text;
using AutoPacker;
using OltCommunicationLib;
using Utilities;


namespace OltMessages
{
    public class OnuLoadInformationAutoPack : AutoPackMessage, IGetMessage
    {
        /// <summary>
        /// onuLabel is the only field with the all-address flag; the ten image fields carry
        /// PA_64bits and Repeatable_Mandatory instead.
        /// </summary>
        [MessageField(PackAttributes.PA_AddressTypeAll)]
        public MacAddress onuLabel = MacAddress.Default;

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
    	
     
        public OnuLoadInformationAutoPack() :  base()
        { }


    	public override string MessageData()
    	{
            
      		StringBuilder rslt = new StringBuilder();

      		// The header and the onuLabel text each sit on their own line before the first value
      		// line.
      		rslt.Append("Onu Load Information.\n");
      		rslt.Append(onuLabel.ToString());
      		rslt.Append("\n");
      		
			// From here on, each value is uppercase hex from X2, so 0 prints as "00" and 0x1234
			// prints as "1234". For example, an App1Crc of 0 gives the line "App 1 CRC: 00".
			rslt.Append("Boot Version: ");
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
            SetType(MessageTypes.PS_GET_ONU, MessageIds.GetOnuLoadInformation);
        }
    
    }
}
