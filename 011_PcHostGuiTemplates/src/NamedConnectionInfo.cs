using System;
using OltCommunicationLib;

namespace PcHostGui.Templates
{
	/// <summary>Transport of a connection; only Ethernet (UDP) exists in this program.</summary>
	public enum ConnectionType { Ethernet }

	/// <summary>
	/// A connection as the connection list keeps it: the addresses, a user-given name and whether
	/// the connection is enabled. Equality stays that of ConnectionInfo (the four addresses/ports).
	/// Text form: "hostIp:hostPort:oltIp:oltPort[:name[:enabled]]".
	/// </summary>
	public class NamedConnectionInfo : ConnectionInfo
	{
		public string Name = "";
		public bool Enabled = true;

		public override string ToString()
		{
			return string.Format("{0}:{1}:{2}", base.ToString(), Name, Enabled);
		}

		public new static NamedConnectionInfo Parse(string str)
		{
			string[] parts = str.Split(':');
			NamedConnectionInfo inf = new NamedConnectionInfo();
			inf.CopyFrom(ConnectionInfo.Parse(string.Join(":", parts, 0, Math.Min(4, parts.Length))));
			if (parts.Length > 4)
				inf.Name = parts[4];
			if (parts.Length > 5)
				inf.Enabled = bool.Parse(parts[5]);
			return inf;
		}

		public override int GetHashCode()
		{
			return string.Format("{0}:{1}:{2}:{3}", HostIp, HostPort, OltIp, OltPort).GetHashCode();
		}

		public override string GetNameOrDescription()
		{
			return string.IsNullOrEmpty(Name) ? base.GetNameOrDescription() : Name;
		}
	}

	public partial class ConnectionInfo
	{
		/// <summary>The addresses of an Ethernet connection: this object itself.</summary>
		public class EthernetInfo
		{
			private readonly ConnectionInfo _info;
			public EthernetInfo(ConnectionInfo info) { _info = info; }
			public Utilities.IpAddress OltIP { get { return _info.OltIp; } }
			public Utilities.IpAddress HostIP { get { return _info.HostIp; } }
		}

		public ConnectionType Type { get { return ConnectionType.Ethernet; } }

		public EthernetInfo Ethernet { get { return new EthernetInfo(this); } }

		/// <summary>Text for menus and logs: the name when there is one, else "OLT address:port".</summary>
		public virtual string GetNameOrDescription()
		{
			return string.Format("OLT {0}:{1}", OltIp, OltPort);
		}

		/// <summary>Copies the addresses and ports (and name/enabled when both are named).</summary>
		public void CopyFrom(ConnectionInfo other)
		{
			HostIp = other.HostIp;
			HostPort = other.HostPort;
			OltIp = other.OltIp;
			OltPort = other.OltPort;
			NamedConnectionInfo me = this as NamedConnectionInfo, from = other as NamedConnectionInfo;
			if (me != null && from != null)
			{
				me.Name = from.Name;
				me.Enabled = from.Enabled;
			}
		}
	}

	/// <summary>Raw bytes of one frame, with the time it passed (since the program started).</summary>
	public class TemplateBytesEventArgs : EventArgs
	{
		private static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();

		public byte[] Bytes { get; private set; }
		public TimeSpan Timestamp { get; private set; }

		public TemplateBytesEventArgs(byte[] bytes)
		{
			Bytes = bytes;
			Timestamp = _clock.Elapsed;
		}
	}

	public abstract partial class TemplateConnection
	{
		/// <summary>The connection's addresses (same object as Info).</summary>
		public ConnectionInfo ConnectionInfo { get { return Info; } }

		/// <summary>The driver of a TkOltConnection; null for other connections.</summary>
		public OltMessaging Comm
		{
			get { TkOltConnection c = this as TkOltConnection; return c == null ? null : c.Comm; }
		}

		/// <summary>Connected, under the name the newer callers use.</summary>
		public bool IsConnected { get { return Connected; } }

		public event EventHandler<TemplateBytesEventArgs> AutonomousFailedParse;
		// Each connection forwards the raw frames of its own driver (TkOltConnection subscribes
		// to its Comm's RxRaw/TxRaw while connected).
		private EventHandler<TemplateBytesEventArgs> _rxRaw, _txRaw;
		public event EventHandler<TemplateBytesEventArgs> BytesReceivedRaw
		{
			add { lock (this) { _rxRaw += value; } }
			remove { lock (this) { _rxRaw -= value; } }
		}
		public event EventHandler<TemplateBytesEventArgs> BytesTransmittedRaw
		{
			add { lock (this) { _txRaw += value; } }
			remove { lock (this) { _txRaw -= value; } }
		}

		protected void OnAutonomousFailedParse(byte[] bytes)
		{
			EventHandler<TemplateBytesEventArgs> h = AutonomousFailedParse;
			if (h != null) h(this, new TemplateBytesEventArgs(bytes));
		}

		protected void OnBytesReceivedRaw(byte[] bytes)
		{
			EventHandler<TemplateBytesEventArgs> h = _rxRaw;
			if (h != null) h(this, new TemplateBytesEventArgs(bytes));
		}

		protected void OnBytesTransmittedRaw(byte[] bytes)
		{
			EventHandler<TemplateBytesEventArgs> h = _txRaw;
			if (h != null) h(this, new TemplateBytesEventArgs(bytes));
		}
	}
}
