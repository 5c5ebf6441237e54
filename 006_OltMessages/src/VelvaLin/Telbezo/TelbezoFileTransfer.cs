using System.Net.Sockets;
using Utilities;
using AutoPacker;
using MeldeRo;


namespace VelvaLin.Telbezo
{
}
