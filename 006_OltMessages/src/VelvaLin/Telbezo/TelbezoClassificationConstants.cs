using System.Net.Sockets;
using AutoPacker;
using Utilities;
using MeldeRo;



namespace VelvaLin.Telbezo
{
}
