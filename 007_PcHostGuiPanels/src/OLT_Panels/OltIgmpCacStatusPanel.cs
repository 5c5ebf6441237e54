/*
 * Shows a read-only table of IGMP bandwidth per VLAN. Each current bandwidth reading in the status
 * template is paired with the VLAN settings at the same index in the OLT's IgmpVlans template. A
 * summary line compares the total bandwidth drawn above the VLAN minimums with FcfsPoolSize.
 * Polling subscribes to IgmpVlans change signals, and each signal or revert rebuilds the table
 * through RevertWidgets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;

namespace PcHostGui.Panels.OLT_Panels
{
	public class OltIgmpCacStatusPanel : PcHostGui.Panels.TemplatedControl
	{
		private OltIgmpCacStatusTemplate _t;
		private System.Windows.Forms.ListView ListViewMain;
		private System.Windows.Forms.ColumnHeader ColumnHeaderNwVid;
		private System.Windows.Forms.ColumnHeader ColumnHeaderEponVid;
		private System.Windows.Forms.ColumnHeader ColumnHeaderMinBw;
		private System.Windows.Forms.ColumnHeader ColumnHeaderMaxBw;
		private System.Windows.Forms.ColumnHeader ColumnHeaderCurrentBw;
		private System.Windows.Forms.ColumnHeader ColumnHeaderFcfs;
		private System.Windows.Forms.Label LabelFcfs;

		public OltIgmpCacStatusPanel() : base()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Only stores the template; the controls exist only once FinishConstruction has run.
		/// </summary>
		public OltIgmpCacStatusPanel(OltIgmpCacStatusTemplate pTemplate) : base()
		{
			_t = pTemplate;
		}
		public override void FinishConstruction()
		{
			InitializeComponent();
		}

		private System.ComponentModel.IContainer components = null;
    
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ListViewMain = new System.Windows.Forms.ListView();
			this.ColumnHeaderNwVid = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderEponVid = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderMinBw = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderMaxBw = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderCurrentBw = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderFcfs = new System.Windows.Forms.ColumnHeader();
			this.LabelFcfs = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ListViewMain
			// 
			this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.ColumnHeaderNwVid,
																							this.ColumnHeaderEponVid,
																							this.ColumnHeaderMinBw,
																							this.ColumnHeaderMaxBw,
																							this.ColumnHeaderCurrentBw,
																							this.ColumnHeaderFcfs});
			this.ListViewMain.FullRowSelect = true;
			this.ListViewMain.Location = new System.Drawing.Point(4, 4);
			this.ListViewMain.Name = "ListViewMain";
			this.ListViewMain.Size = new System.Drawing.Size(488, 324);
			this.ListViewMain.TabIndex = 0;
			this.ListViewMain.View = System.Windows.Forms.View.Details;
			// 
			// ColumnHeaderNwVid
			// 
			this.ColumnHeaderNwVid.Text = "{strOltIgmpCacStatusCol0}";
			this.ColumnHeaderNwVid.Width = 65;
			// 
			// ColumnHeaderEponVid
			// 
			this.ColumnHeaderEponVid.Text = "{strOltIgmpCacStatusCol1}";
			this.ColumnHeaderEponVid.Width = 70;
			// 
			// ColumnHeaderMinBw
			// 
			this.ColumnHeaderMinBw.Text = "{strOltIgmpCacStatusCol2}";
			this.ColumnHeaderMinBw.Width = 85;
			// 
			// ColumnHeaderMaxBw
			// 
			this.ColumnHeaderMaxBw.Text = "{strOltIgmpCacStatusCol3}";
			this.ColumnHeaderMaxBw.Width = 85;
			// 
			// ColumnHeaderCurrentBw
			// 
			this.ColumnHeaderCurrentBw.Text = "{strOltIgmpCacStatusCol4}";
			this.ColumnHeaderCurrentBw.Width = 85;
			// 
			// ColumnHeaderFcfs
			// 
			this.ColumnHeaderFcfs.Text = "{strOltIgmpCacStatusCol5}";
			this.ColumnHeaderFcfs.Width = 85;
			// 
			// LabelFcfs
			// 
			this.LabelFcfs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LabelFcfs.Location = new System.Drawing.Point(8, 328);
			this.LabelFcfs.Name = "LabelFcfs";
			this.LabelFcfs.Size = new System.Drawing.Size(480, 20);
			this.LabelFcfs.TabIndex = 1;
			this.LabelFcfs.Text = "{strOltIgmpCacStatusFcfsPool:0,0}";
			this.LabelFcfs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// OltIgmpCacStatusPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.LabelFcfs,
																		  this.ListViewMain});
			this.DockPadding.All = 4;
			this.Name = "OltIgmpCacStatusPanel";
			this.Size = new System.Drawing.Size(496, 352);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Nothing on this panel is editable, so there is nothing to apply; revert only refreshes
		/// the readings.
		/// </summary>
		public override bool CanApply
		{
			get
			{
				return false;
			}
		}
		public override bool CanRevert
		{
			get
			{
				return true;
			}
		}

		public override Templates.DeviceTemplate Template
		{
			get
			{
				return _t;
			}
			set
			{
				// A template of any other type is ignored and the current one is kept; null clears
				// it.
				if(value == null || value is OltIgmpCacStatusTemplate)
				{
					_t = value as OltIgmpCacStatusTemplate;
				}
			}
		}
		public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
		{
			return pTemplate is OltIgmpCacStatusTemplate;
		}

		public override void RevertWidgets()
		{
			if(_t == null)
			{
				return;
			}

			// Invoke runs the rebuild on the thread that owns the controls, whatever thread calls
			// this, and needs the window handle to exist.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}
		private void RevertWidgetsGui()
		{
			ListViewMain.BeginUpdate();
			ListViewMain.Items.Clear();

			OltIgmpVlanTemplate vt = _t.Olt.IgmpVlans;
			uint totalFcfsBw = 0;
			// Rows follow the count of Bandwidths, not of Vlans; if Vlans is shorter, the catches
			// below give that index a 0 share and skip its row while the loop goes on.
			for(int vidIdx = 0; vidIdx != _t.Bandwidths.Count; ++vidIdx)
			{
				uint fcfsBw = 0;
				try
				{
					// Only the part above the guaranteed minimum counts. For example, a current
					// 5000 kbps against MinVidBw 3000 gives 2000. A current at or below the
					// minimum gives 0, which also keeps the unsigned subtraction from wrapping.
					if(_t.Bandwidths[vidIdx] > vt.Vlans[vidIdx].MinVidBw)
					{
						fcfsBw = _t.Bandwidths[vidIdx] - vt.Vlans[vidIdx].MinVidBw;
					}
				}
				catch(ArgumentOutOfRangeException)
				{
					// VLAN settings may not have arrived yet; the share stays 0.
				}
				totalFcfsBw += fcfsBw;
				try
				{
					ListViewMain.Items.Add(new ListViewItem(new string[]
					{
						"0x" + vt.Vlans[vidIdx].NetworkVid.ToString("X4"),
						"0x" + vt.Vlans[vidIdx].EponVid.ToString("X4"),
						vt.Vlans[vidIdx].MinVidBw.ToString() + " " + Loc.Str("strKbps"),
						vt.Vlans[vidIdx].MaxVidBw.ToString() + " " + Loc.Str("strKbps"),
						_t.Bandwidths[vidIdx].ToString() + " " + Loc.Str("strKbps"),
						fcfsBw.ToString() + " " + Loc.Str("strKbps"),
					}));
				}
				catch(ArgumentOutOfRangeException)
				{
					// We might request IGMP status before we've got VLAN settings.
				}

				// Rewritten on each pass with the running total, so after the loop it shows the
				// full sum; with no Bandwidths entries it keeps its previous text.
				LabelFcfs.Text =
					Loc.Str("strOltIgmpCacStatusFcfsPool", totalFcfsBw, vt.FcfsPoolSize);
			}
		
			ListViewMain.EndUpdate();
		}

		public override void StartPolling()
		{
			base.StartPolling();

			if(_t != null)
			{
				_t.Olt.IgmpVlans.ChangeSignaled +=
					new EventHandler(IgmpVlans_ChangeSignaled);
				if(_t.Olt.IgmpVlans.Dirty)
				{
					// Stale VLAN settings are re-read so the rows have the VIDs and minimum
					// bandwidths to pair with.
					_t.Olt.IgmpVlans.Revert();
				}
			}
			
			if(_t != null && _t.Dirty)
			{
				DoRevert();
			}
		}
		public override void StopPolling()
		{
			base.StopPolling();
			if(_t != null)
			{
				// A new delegate for the same method and target equals the one added, so this
				// removes the subscription.
				_t.Olt.IgmpVlans.ChangeSignaled -=
					new EventHandler(IgmpVlans_ChangeSignaled);
			}
		}

		private void IgmpVlans_ChangeSignaled(object pSender, EventArgs e)
		{
			// Skips signals that come before the handle exists, since the Invoke in RevertWidgets
			// cannot run without one.
			if(IsHandleCreated)
			{
				RevertWidgets();
			}
		}
	}
}
