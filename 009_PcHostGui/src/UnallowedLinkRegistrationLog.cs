using System;
using Utilities;

namespace PcHostGui
{
    /// <summary>
    /// Links the OLT refused to register (TELBEZO unallowed registration attempts).
    /// </summary>
    public class UnallowedLinkRegistrationLog : PausableLog<UnallowedLinkRegistrationLog.Entry>
    {
        public class Entry
        {
            public MacAddress Mac;
            public DateTime Time = DateTime.Now;

            public Entry(MacAddress pMac)
            {
                Mac = pMac;
            }
        }
    }
}
