/*
 * Holds a host endpoint and an OLT endpoint, each an IP address and a port, and round-trips them
 * through a colon-separated text form used by ToString and Parse. Equality and hashing both follow
 * the same four fields.
 */
namespace PcHostGui.Templates {
  public partial class ConnectionInfo {

    public Utilities.IpAddress HostIp = new Utilities.IpAddress("192.168.1.100");
    public int HostPort = 14113;
    public Utilities.IpAddress OltIp = new Utilities.IpAddress("192.168.1.101");
    public int OltPort = 14113;

    #region Formatting

    public override string ToString() {
      return string.Format("{0}:{1}:{2}:{3}", HostIp, HostPort, OltIp, OltPort);
    }

    /// <summary>
    /// Expects exactly four colon-separated parts (host address, host port, OLT address, OLT port).
    /// Any other count throws FormatException, and a non-numeric port throws from int.Parse.
    /// </summary>
    public static ConnectionInfo Parse(string str) {
      string[] parts = str.Split(':');

      if (parts.Length == 4) {
        return new ConnectionInfo {
          HostIp = Utilities.IpAddress.Parse(parts[0]),
          HostPort = int.Parse(parts[1]),
          OltIp = Utilities.IpAddress.Parse(parts[2]),
          OltPort = int.Parse(parts[3])
        };
      }

      throw new System.FormatException();
    }

    #endregion Formatting

    public override bool Equals(object obj) {
      ConnectionInfo other = obj as ConnectionInfo;
      if (other == null) {
        return false;
      }

      return HostIp.Equals(other.HostIp)
        && HostPort == other.HostPort
        && OltIp.Equals(other.OltIp)
        && OltPort == other.OltPort;
    }

    public override int GetHashCode() {
      return this.ToString().GetHashCode();
    }
  }
}
