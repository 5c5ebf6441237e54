/*
 * Dialog for entering one host and OLT address-and-port pair. On load it fills drop-down menus
 * with the machine's own DNS addresses and with a comma-separated OLT address history from
 * Settings, then overrides the fields with the connection passed to the second constructor, if
 * any. OK merges the chosen OLT address into that history, capped at MAX_OLT_IP_HISTORY_SIZE
 * entries, and ConnectionInfos reports the fields. Both port spinners share one context menu that
 * switches them between decimal and hexadecimal display.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net;

namespace PcHostGui
{
	public class FormNewConnection : System.Windows.Forms.Form
	{		
		/// <summary>
		/// Settings key for the history, stored as one comma-joined string, read on load and
		/// rewritten on OK.
		/// </summary>
		public const string OLT_IP_HISTORY_NAME = "olt_ip_history";
		public const int MAX_OLT_IP_HISTORY_SIZE = 8;
		private System.Windows.Forms.NumericUpDown _numOltPort;
		private System.Windows.Forms.NumericUpDown _numHostPort;
		private System.Windows.Forms.Label _lblOltPort;
		private System.Windows.Forms.Label _lblOltIp;
		private System.Windows.Forms.Label _lblHostPort;
		private System.Windows.Forms.Label _lblHostIp;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _btnOk;
		private Utilities.CompactIpV4Control _ipOlt;
		private Utilities.CompactIpV4Control _ipHost;
        private System.Windows.Forms.ContextMenuStrip _cxtSpin;
        private System.Windows.Forms.ToolStripMenuItem _cxtItemDecimal;
		private System.Windows.Forms.ToolStripMenuItem _cxtItemHex;
		private System.Windows.Forms.Button _btnHost;
		private System.Windows.Forms.ContextMenuStrip _cxtHost;
		private System.Windows.Forms.Button _btnOlt;
		private System.Windows.Forms.ContextMenuStrip _cxtOlt;

        public List<Templates.ConnectionInfo> ConnectionInfos
        {
            get
            {
                // Each read builds a fresh list holding exactly one entry from the current field
                // values.
                return new List<Templates.ConnectionInfo>()
                {
                    new Templates.ConnectionInfo()
                    {
                        HostIp = _ipHost.Address,
                        HostPort = (int)_numHostPort.Value,
                        OltIp = _ipOlt.Address,
                        OltPort = (int)_numOltPort.Value
                    }
                };
            }
        }
		private System.ComponentModel.IContainer components = null;

		public FormNewConnection()
		{
			InitializeComponent();
            PcHostGui.Localization.Loc.ProcessControlText(this);
		}		

		/// <summary>
		/// Opens on an existing connection (Connection > Change): its addresses replace the defaults.
		/// </summary>
		public FormNewConnection(Templates.ConnectionInfo initial) : this()
		{
			// Only stored here; FormNewConnection_Load applies it when the form is shown,
			// replacing the values set by InitializeComponent and the DNS default.
			_initial = initial;
		}

		private readonly Templates.ConnectionInfo _initial;

		private void _cxtSpin_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The source control may be a child of the spinner, such as its edit box, so the walk
			// climbs parents to the NumericUpDown; if none is found nothing changes.
			Control ctrl = this._cxtSpin.SourceControl;
			while ((ctrl != null) && !(ctrl is System.Windows.Forms.NumericUpDown))
				ctrl = ctrl.Parent;
			if (ctrl != null)
			{
				NumericUpDown numeric = (NumericUpDown)ctrl;
				this._cxtItemDecimal.Checked = !numeric.Hexadecimal;
				this._cxtItemHex.Checked = numeric.Hexadecimal;
			}
		}

		private void _cxtItemDecimal_Click(object sender, System.EventArgs e)
		{
			Control ctrl = this._cxtSpin.SourceControl;
			while ((ctrl != null) && !(ctrl is System.Windows.Forms.NumericUpDown))
				ctrl = ctrl.Parent;
			if (ctrl != null)
			{
				NumericUpDown numeric = (NumericUpDown)ctrl;
				// Reading Value makes the NumericUpDown parse any pending typed text in the
				// current base before the switch reformats it; the hexadecimal handler does the
				// same.
				decimal dummy = numeric.Value;
				numeric.Hexadecimal = false;
			}
		}

		private void _cxtItemHex_Click(object sender, System.EventArgs e)
		{
			Control ctrl = this._cxtSpin.SourceControl;
			while ((ctrl != null) && !(ctrl is System.Windows.Forms.NumericUpDown))
				ctrl = ctrl.Parent;
			if (ctrl != null)
			{
				NumericUpDown numeric = (NumericUpDown)ctrl;
				decimal dummy = numeric.Value;
				numeric.Hexadecimal = true;
			}
		}

		private void FormNewConnection_Load(object sender, System.EventArgs e)
		{
			string name = Dns.GetHostName();
			IPAddress[] addrs = Dns.GetHostAddresses(name);
			foreach (IPAddress addr in addrs)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(addr.ToString());
				item.Click += delegate(object subSender, EventArgs subE) { _ipHost.Text = ((ToolStripMenuItem)subSender).Text; };
				_cxtHost.Items.Add(item);
			}
			if(addrs.Length>0)
			{
				// The first DNS address becomes the default host.
				_ipHost.Text = addrs[0].ToString();
			}
            
            string hist = Settings.Current.GetGenericParameter(OLT_IP_HISTORY_NAME);
            if (hist != null)
            {

                string[] addrStrs = hist.Split(',');
                foreach (string addrStr in addrStrs)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(addrStr);
                    item.Click += delegate(object subSender, EventArgs subE) { _ipOlt.Text = ((ToolStripMenuItem)subSender).Text; };
                    _cxtOlt.Items.Add(item);
                }
            }

			// A picker button is disabled when its menu has no items, for example when no history
			// is stored.
			_btnHost.Enabled = _cxtHost.Items.Count>0;
			_btnOlt.Enabled = _cxtOlt.Items.Count>0;

			if (_initial != null)
			{
				_ipHost.Address = _initial.HostIp;
				// The NumericUpDown.Value setter throws ArgumentOutOfRangeException outside 0 to
				// 65535, the range set in InitializeComponent, so stored ports must lie in it.
				_numHostPort.Value = _initial.HostPort;
				_ipOlt.Address = _initial.OltIp;
				_numOltPort.Value = _initial.OltPort;
			}
		}

		private void _btnHost_Click(object sender, System.EventArgs e)
		{			
			_cxtHost.Show(Cursor.Position);		
		}

		private void _btnOlt_Click(object sender, System.EventArgs e)
		{
			_cxtOlt.Show(Cursor.Position);
		}

        private void _btnOk_Click(object sender, System.EventArgs e)
        {
            List<string> hist = new List<string>();

            string histString = Settings.Current.GetGenericParameter(OLT_IP_HISTORY_NAME);
            if (histString != null)
            {
                hist.AddRange(histString.Split(','));
            }

            string addr = _ipOlt.Address.ToString();
            // A new address goes to the front, while one already present keeps its place. Example:
            // with eight stored entries and a new address the list grows to nine, and the loop
            // below drops the last entry.
            if (!hist.Contains(addr))
            {
                hist.Insert(0, addr);
            }

            while (hist.Count > MAX_OLT_IP_HISTORY_SIZE)
            {
                hist.RemoveAt(hist.Count - 1);
            }

            // History is saved only here on OK; Cancel has no Click handler and leaves it
            // unchanged.
            Settings.Current.SetGenericParameter(OLT_IP_HISTORY_NAME, String.Join(",", hist.ToArray()));
        }
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox _grpConnInfo;
            Utilities.IpAddress oltIpAddress = new Utilities.IpAddress();
            Utilities.IpAddress hostIpAddress = new Utilities.IpAddress();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNewConnection));
            this._btnOlt = new System.Windows.Forms.Button();
            this._btnHost = new System.Windows.Forms.Button();
            this._ipOlt = new Utilities.CompactIpV4Control();
            this._ipHost = new Utilities.CompactIpV4Control();
            this._numOltPort = new System.Windows.Forms.NumericUpDown();
            this._cxtSpin = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._cxtItemDecimal = new System.Windows.Forms.ToolStripMenuItem();
            this._cxtItemHex = new System.Windows.Forms.ToolStripMenuItem();
            this._numHostPort = new System.Windows.Forms.NumericUpDown();
            this._lblOltPort = new System.Windows.Forms.Label();
            this._lblOltIp = new System.Windows.Forms.Label();
            this._lblHostPort = new System.Windows.Forms.Label();
            this._lblHostIp = new System.Windows.Forms.Label();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._cxtHost = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._cxtOlt = new System.Windows.Forms.ContextMenuStrip(this.components);
            _grpConnInfo = new System.Windows.Forms.GroupBox();
            _grpConnInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numOltPort)).BeginInit();
            this._cxtSpin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numHostPort)).BeginInit();
            this.SuspendLayout();
            // 
            // _grpConnInfo
            // 
            _grpConnInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            _grpConnInfo.Controls.Add(this._btnOlt);
            _grpConnInfo.Controls.Add(this._btnHost);
            _grpConnInfo.Controls.Add(this._ipOlt);
            _grpConnInfo.Controls.Add(this._ipHost);
            _grpConnInfo.Controls.Add(this._numOltPort);
            _grpConnInfo.Controls.Add(this._numHostPort);
            _grpConnInfo.Controls.Add(this._lblOltPort);
            _grpConnInfo.Controls.Add(this._lblOltIp);
            _grpConnInfo.Controls.Add(this._lblHostPort);
            _grpConnInfo.Controls.Add(this._lblHostIp);
            _grpConnInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            _grpConnInfo.Location = new System.Drawing.Point(12, 12);
            _grpConnInfo.Name = "_grpConnInfo";
            _grpConnInfo.Size = new System.Drawing.Size(307, 71);
            _grpConnInfo.TabIndex = 0;            
            _grpConnInfo.TabStop = false;
            _grpConnInfo.Text = "{strAddConnGrp}";
            // 
            // _btnOlt
            // 
            this._btnOlt.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnOlt.Location = new System.Drawing.Point(171, 40);
            this._btnOlt.Name = "_btnOlt";
            this._btnOlt.Size = new System.Drawing.Size(19, 20);
            this._btnOlt.TabIndex = 4;
            this._btnOlt.Text = ">";
            this._btnOlt.Click += new System.EventHandler(this._btnOlt_Click);
            // 
            // _btnHost
            // 
            this._btnHost.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnHost.Location = new System.Drawing.Point(171, 16);
            this._btnHost.Name = "_btnHost";
            this._btnHost.Size = new System.Drawing.Size(19, 20);
            this._btnHost.TabIndex = 1;
            this._btnHost.Text = ">";
            this._btnHost.Click += new System.EventHandler(this._btnHost_Click);
            // 
            // _ipOlt
            // 
            oltIpAddress.Address = 3232235877u;
            this._ipOlt.Address = oltIpAddress;
            this._ipOlt.Location = new System.Drawing.Point(63, 40);
            this._ipOlt.Name = "_ipOlt";
            this._ipOlt.Size = new System.Drawing.Size(102, 20);
            this._ipOlt.TabIndex = 3;
            this._ipOlt.Text = "192.168.1.101";
            // 
            // _ipHost
            // 
            hostIpAddress.Address = 3232235876u;
            this._ipHost.Address = hostIpAddress;
            this._ipHost.Location = new System.Drawing.Point(63, 16);
            this._ipHost.Name = "_ipHost";
            this._ipHost.Size = new System.Drawing.Size(102, 20);
            this._ipHost.TabIndex = 0;
            this._ipHost.Text = "192.168.1.100";
            // 
            // _numOltPort
            // 
            this._numOltPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._numOltPort.ContextMenuStrip = this._cxtSpin;
            this._numOltPort.Location = new System.Drawing.Point(233, 40);
            this._numOltPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._numOltPort.Name = "_numOltPort";
            this._numOltPort.Size = new System.Drawing.Size(64, 20);
            this._numOltPort.TabIndex = 5;
            this._numOltPort.Value = new decimal(new int[] {
            14113,
            0,
            0,
            0});
            // 
            // _cxtSpin
            // 
            this._cxtSpin.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cxtItemDecimal,
            this._cxtItemHex});
            this._cxtSpin.Name = "_cxtSpin";
            this._cxtSpin.Size = new System.Drawing.Size(131, 48);
            this._cxtSpin.Opening += new System.ComponentModel.CancelEventHandler(this._cxtSpin_Opening);
            // 
            // _cxtItemDecimal
            // 
            this._cxtItemDecimal.Name = "_cxtItemDecimal";
            this._cxtItemDecimal.Size = new System.Drawing.Size(130, 22);
            this._cxtItemDecimal.Text = "&Decimal";
            this._cxtItemDecimal.Click += new System.EventHandler(this._cxtItemDecimal_Click);
            // 
            // _cxtItemHex
            // 
            this._cxtItemHex.Name = "_cxtItemHex";
            this._cxtItemHex.Size = new System.Drawing.Size(130, 22);
            this._cxtItemHex.Text = "&Hexidecimal";
            this._cxtItemHex.Click += new System.EventHandler(this._cxtItemHex_Click);
            // 
            // _numHostPort
            // 
            this._numHostPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._numHostPort.ContextMenuStrip = this._cxtSpin;
            this._numHostPort.Location = new System.Drawing.Point(233, 16);
            this._numHostPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._numHostPort.Name = "_numHostPort";
            this._numHostPort.Size = new System.Drawing.Size(64, 20);
            this._numHostPort.TabIndex = 2;
            this._numHostPort.Value = new decimal(new int[] {
            14113,
            0,
            0,
            0});
            // 
            // _lblOltPort
            // 
            this._lblOltPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lblOltPort.Location = new System.Drawing.Point(201, 40);
            this._lblOltPort.Name = "_lblOltPort";
            this._lblOltPort.Size = new System.Drawing.Size(32, 20);
            this._lblOltPort.TabIndex = 0;
            this._lblOltPort.Text = "{strPrt}:";
            this._lblOltPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblOltIp
            // 
            this._lblOltIp.Location = new System.Drawing.Point(8, 40);
            this._lblOltIp.Name = "_lblOltIp";
            this._lblOltIp.Size = new System.Drawing.Size(48, 20);
            this._lblOltIp.TabIndex = 0;
            this._lblOltIp.Text = "{strSettingsOltIp}:";
            this._lblOltIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblHostPort
            // 
            this._lblHostPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lblHostPort.Location = new System.Drawing.Point(201, 16);
            this._lblHostPort.Name = "_lblHostPort";
            this._lblHostPort.Size = new System.Drawing.Size(32, 20);
            this._lblHostPort.TabIndex = 0;
            this._lblHostPort.Text = "{strPrt}:";
            this._lblHostPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblHostIp
            // 
            this._lblHostIp.Location = new System.Drawing.Point(8, 16);
            this._lblHostIp.Name = "_lblHostIp";
            this._lblHostIp.Size = new System.Drawing.Size(48, 20);
            this._lblHostIp.TabIndex = 0;
            this._lblHostIp.Text = "{strSettingsHostIp}:";
            this._lblHostIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnCancel.Location = new System.Drawing.Point(244, 93);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 3;
            this._btnCancel.Text = "{strCancel}";
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnOk.Location = new System.Drawing.Point(163, 93);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(75, 23);
            this._btnOk.TabIndex = 2;
            this._btnOk.Text = "{strOk}";
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _cxtHost
            // 
            this._cxtHost.Name = "_cxtMnuHost";
            this._cxtHost.Size = new System.Drawing.Size(61, 4);
            // 
            // _cxtOlt
            // 
            this._cxtOlt.Name = "_cxtMnuHost";
            this._cxtOlt.Size = new System.Drawing.Size(61, 4);
            // 
            // FormNewConnection
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 128);
            this.Controls.Add(_grpConnInfo);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNewConnection";
            this.Text = "{strAddConnTitle}";
            this.Load += new System.EventHandler(this.FormNewConnection_Load);
            _grpConnInfo.ResumeLayout(false);
            _grpConnInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numOltPort)).EndInit();
            this._cxtSpin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._numHostPort)).EndInit();
            this.ResumeLayout(false);

		}	
	}
}
