using System;
using System.Collections.Generic;


namespace OltCommunicationLib
{
    /// <summary>
    /// Shared access point to the OLT connections, one per
    /// connection number.
    /// </summary>
    public static class OltCommAccessPoint
    {
        //
        //  Private member variables
        //
        private static System.Collections.Generic.Dictionary<UInt16, OltMessaging> oltConnections = new Dictionary<ushort, OltMessaging>();
        
        //
        //  To get the specific OLT communication link of interest. 
        //
        public static OltMessaging GetOltConnection(UInt16 connectionNumber)
        {
            // Creates a connection on first request, so this lookup never returns null. The
            // dictionary has no locking, so concurrent first calls for the same number may each
            // create an instance.
            if (!oltConnections.ContainsKey(connectionNumber))
            {
                oltConnections[connectionNumber] = new OltMessaging();
            }


            return oltConnections[connectionNumber];
        }
    }
}
