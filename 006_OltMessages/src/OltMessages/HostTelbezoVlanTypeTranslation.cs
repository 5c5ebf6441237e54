using System; //for ICloneable

using HostCommunicationLib;
using AutoPacker; //for Pack/Unpack/PackedClass
using Utilities; //for UDL access
using OltCommunicationLib; //for OltCommunicationLib::PortLabel

using TelbezoOam;


namespace OltMessages {
    #region TELBEZO VLAN configuration



    #endregion
}
