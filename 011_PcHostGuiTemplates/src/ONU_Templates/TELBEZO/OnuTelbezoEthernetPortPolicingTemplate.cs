/*
 * Reads and writes TELBEZO Ethernet port policing (enable flag, committed rate, token bucket and
 * extra burst) for one ONU user port. Both directions address a TkTelbezoOnuEthPortPolicing
 * message to this port number on the first-class device's MAC. The three int values are packed
 * into 3-byte big-endian fields on apply and unpacked on revert by ToU24 and FromU24.
 */
using PcHostGui.Templates.Common_Templates;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
    [OnuPortSettings(
        OltProductIds.All,
        OnuProductIds.All,
        PortNums.AllUser,
        OperationModes.Telbezo
        )]
    public class OnuTelbezoEthernetPortPolicingTemplate : PortSettingsTemplate
    {
        #region Public Fields

        [AutoSave]
        public bool Enabled = false;
        [AutoSave]
        public int CommittedInformationRate = 0;
        [AutoSave]
        public int TokenBucket = 0;
        [AutoSave]
        public int ExtraBurstSize = 0;

        #endregion

        public OnuTelbezoEthernetPortPolicingTemplate(OnuPortTemplate pParent)
            : base("TELBEZO Ethernet Port Policing", pParent)
        {
        }

        protected override bool ApplySingleInner()
        {
            var set = new TkTelbezoOnuEthPortPolicing();
            set.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            set.policingEnabled = Enabled;
            // ToU24 keeps only the low 24 bits, so 0x1000001 is sent as 1 and negative values lose
            // their sign bits.
            set.cir.SetRange(ToU24(CommittedInformationRate));
            set.policeBucket.SetRange(ToU24(TokenBucket));
            set.extraBucket.SetRange(ToU24(ExtraBurstSize));
            return Comm.SendSet(set) == MessageResult.OK;
        }

        protected override bool RevertSingleInner()
        {
            var get = new TkTelbezoOnuEthPortPolicing();
            get.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            if (Comm.SendGet(get) != MessageResult.OK)
                return false;
            // The fields change only after the get returns OK, so a failed read leaves the
            // previous values in place.
            Enabled = get.policingEnabled;
            CommittedInformationRate = FromU24(get.cir.ToArray());
            TokenBucket = FromU24(get.policeBucket.ToArray());
            ExtraBurstSize = FromU24(get.extraBucket.ToArray());
            return true;
        }

        #region Helper Functions

        static int FromU24(byte[] pU24)
        {
            int ret = 0;
            // The bytes are read big-endian, so {0x01, 0x02, 0x03} gives 0x010203 = 66051. The
            // result is always in 0 to 16777215.
            ret |= pU24[0] << 16;
            ret |= pU24[1] << 8;
            ret |= pU24[2];
            return ret;
        }

        static byte[] ToU24(int pInt)
        {
            byte[] ret = new byte[3];
            // The lowest byte goes in the last slot. For example, 1000 = 0x0003E8 becomes {0x00,
            // 0x03, 0xE8}.
            ret[2] = (byte)(pInt & 0xff);
            ret[1] = (byte)((pInt >> 8) & 0xff);
            ret[0] = (byte)((pInt >> 16) & 0xff);
            return ret;
        }

        #endregion
    }
}
