// Stand-in for the outside JH.CommBase serial library: only the name the driver uses
// (CommBase.PortStatus). The port work itself is done by IdiotsSerialPort with System.IO.Ports.
namespace JH.CommBase
{
    public abstract class CommBase
    {
        public enum PortStatus
        {
            Absent = -1,
            Unavailable = 0,
            Available = 1
        }
    }
}
