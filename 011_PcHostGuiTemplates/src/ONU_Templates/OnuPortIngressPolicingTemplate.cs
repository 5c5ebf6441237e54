/*
 * Holds a port's ingress policing settings, one rate unit plus an ordered list of rate levels, and
 * converts them to and from one TkOnuPortIngressPolicing message. Apply builds the message from
 * the fields and sends a set; revert sends a get for the same port and rebuilds the fields from
 * the reply, replacing the whole list.
 */
using System.Collections.Generic;
using PcHostGui.Templates.Common_Templates;
using VelvaLin.SwitchProvisioning;

namespace PcHostGui.Templates.ONU_Templates
{
    [OnuPortSettings(OltProductIds.All, OnuProductIds.ExternalSwitch, PortNums.All)]
    public class OnuPortIngressPolicingTemplate : PortSettingsTemplate
    {
        /// <summary>
        /// One limit: the traffic types it covers and the highest rate allowed for them, measured
        /// in the template's RateUnits.
        /// </summary>
        public class RateLevel
        {
            [AutoSave]
            public TrafficToControlType TypesToControl = TrafficToControlType.None;
            [AutoSave]
            public uint MaxRate = 0;

            public RateLevel() { }
        }

        public OnuPortIngressPolicingTemplate(OnuPortTemplate pParent)
            : base("Ingress Policing", pParent)
        { }


        protected override bool ApplySingleInner()
        {
            TkOnuPortIngressPolicing set = new TkOnuPortIngressPolicing();
            // The port is addressed by the MAC of FirstClassDevice together with the port number.
            set.onuPort = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            // Enums are converted by plain cast, so the template enums and the message enums must
            // keep matching numeric values.
            set.rateUnits = (VelvaLin.SwitchProvisioning.TkOnuRateUnits)this.RateUnits;
            // Levels are sent in list order; an empty list sends a message with no rate entries.
            foreach (RateLevel l in this.RateLevels)
            {
                TkOnuIngressRateLevel rl = new TkOnuIngressRateLevel();
                rl.trafficTypes = (TkOnuTrafficType)l.TypesToControl;
                rl.maxRate = l.MaxRate;
                set.rates.Add(rl);
            }
            return (Comm.SendSet(set) == MessageResult.OK);
        }
        protected override bool RevertSingleInner()
        {
            TkOnuPortIngressPolicing rev = new TkOnuPortIngressPolicing();
            rev.onuPort = new VelvaLin.TkOnuPortLabel(FirstClassDevice.Mac, (int)PortNum);
            if (Comm.SendGet(rev) != MessageResult.OK)
            {
                return false;
            }
            this.RateUnits = (PortShapingRateUnits)rev.rateUnits;
            // The list is cleared only after a successful get, so a failed revert leaves the local
            // levels untouched.
            this.RateLevels.Clear();
            foreach (TkOnuIngressRateLevel rl in rev.rates)
            {
                RateLevel l = new RateLevel();
                l.TypesToControl = (TrafficToControlType)rl.trafficTypes;
                l.MaxRate = rl.maxRate;
                this.RateLevels.Add(l);
            }
            return true;
        }


        [AutoSave]
        public PortShapingRateUnits RateUnits = PortShapingRateUnits.Kbps;

        /// <summary>
        /// Order is kept as read from the device or as entered; nothing here sorts or deduplicates
        /// it.
        /// </summary>
        [AutoSave]
        public List<RateLevel> RateLevels = new List<RateLevel>();
    }
}
