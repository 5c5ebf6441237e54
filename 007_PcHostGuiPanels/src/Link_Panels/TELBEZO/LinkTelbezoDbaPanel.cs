/*
 * Lets the user edit a template's list of queue sets, where each set has eight thresholds and a
 * bitmap of which thresholds are reported. The count spinner resizes the list, and there is one
 * tab per set. The selected tab decides which set the eight checkbox-and-spinner rows show, and
 * every edit is written straight into that set. RevertWidgetsGui rebuilds the tabs and fields from
 * the template while _suspendEvents is raised. That keeps the count and tab handlers from reacting
 * to changes made by code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PcHostGui.Templates.Link_Templates.TELBEZO;

namespace PcHostGui.Panels.Link_Panels.TELBEZO
{
	public class LinkTelbezoDbaPanel : TemplatedControl
	{
		private SharedControls.SpinnerWithUnits _spinCount;
		private System.Windows.Forms.Label _lblCount;
		private System.Windows.Forms.TabControl _tabCtrlMain;
		private System.Windows.Forms.Label _lbl0;
		private SharedControls.SpinnerWithUnits _spin0;
		private System.Windows.Forms.CheckBox _chk0;
		private System.Windows.Forms.CheckBox _chk1;
		private SharedControls.SpinnerWithUnits _spin1;
		private System.Windows.Forms.Label _lbl1;
		private System.Windows.Forms.CheckBox _chk2;
		private SharedControls.SpinnerWithUnits _spin2;
		private System.Windows.Forms.Label _lbl2;
		private System.Windows.Forms.CheckBox _chk3;
		private SharedControls.SpinnerWithUnits _spin3;
		private System.Windows.Forms.Label _lbl3;
		private System.Windows.Forms.CheckBox _chk4;
		private SharedControls.SpinnerWithUnits _spin4;
		private System.Windows.Forms.Label _lbl4;
		private System.Windows.Forms.CheckBox _chk5;
		private SharedControls.SpinnerWithUnits _spin5;
		private System.Windows.Forms.Label _lbl5;
		private System.Windows.Forms.CheckBox _chk6;
		private SharedControls.SpinnerWithUnits _spin6;
		private System.Windows.Forms.Label _lbl6;
		private System.Windows.Forms.CheckBox _chk7;
		private SharedControls.SpinnerWithUnits _spin7;
		private System.Windows.Forms.Label _lbl7;
		private System.Windows.Forms.Panel _pnlCtrls;
		private System.ComponentModel.Container components = null;

		private LinkTelbezoDbaTemplate _t;
		/// <summary>
		/// Only the count and tab handlers check this flag. The checkbox handler still runs during
		/// a refill, and that is what sets each spinner's Enabled state to match its box.
		/// </summary>
		private bool _suspendEvents = false;

		public LinkTelbezoDbaPanel()
			: base()
		{
			InitializeComponent();
		}

		public LinkTelbezoDbaPanel(LinkTelbezoDbaTemplate pTemplate)
			: base()
		{
			// This constructor does not call InitializeComponent, so FinishConstruction must run
			// before any widget is touched.
			_t = pTemplate;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._spinCount = new SharedControls.SpinnerWithUnits();
			this._lblCount = new System.Windows.Forms.Label();
			this._tabCtrlMain = new System.Windows.Forms.TabControl();
			this._lbl0 = new System.Windows.Forms.Label();
			this._spin0 = new SharedControls.SpinnerWithUnits();
			this._chk0 = new System.Windows.Forms.CheckBox();
			this._chk1 = new System.Windows.Forms.CheckBox();
			this._spin1 = new SharedControls.SpinnerWithUnits();
			this._lbl1 = new System.Windows.Forms.Label();
			this._chk2 = new System.Windows.Forms.CheckBox();
			this._spin2 = new SharedControls.SpinnerWithUnits();
			this._lbl2 = new System.Windows.Forms.Label();
			this._chk3 = new System.Windows.Forms.CheckBox();
			this._spin3 = new SharedControls.SpinnerWithUnits();
			this._lbl3 = new System.Windows.Forms.Label();
			this._chk4 = new System.Windows.Forms.CheckBox();
			this._spin4 = new SharedControls.SpinnerWithUnits();
			this._lbl4 = new System.Windows.Forms.Label();
			this._chk5 = new System.Windows.Forms.CheckBox();
			this._spin5 = new SharedControls.SpinnerWithUnits();
			this._lbl5 = new System.Windows.Forms.Label();
			this._chk6 = new System.Windows.Forms.CheckBox();
			this._spin6 = new SharedControls.SpinnerWithUnits();
			this._lbl6 = new System.Windows.Forms.Label();
			this._chk7 = new System.Windows.Forms.CheckBox();
			this._spin7 = new SharedControls.SpinnerWithUnits();
			this._lbl7 = new System.Windows.Forms.Label();
			this._pnlCtrls = new System.Windows.Forms.Panel();
			this._pnlCtrls.SuspendLayout();
			this.SuspendLayout();
			// 
			// _spinCount
			// 
			this._spinCount.Location = new System.Drawing.Point(84, 8);
			this._spinCount.Maximum = new decimal(new int[]
			{
				7,
				0,
				0,
				0
			});
			this._spinCount.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spinCount.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spinCount.Name = "_spinCount";
			this._spinCount.Size = new System.Drawing.Size(68, 20);
			this._spinCount.TabIndex = 0;
			this._spinCount.UnitsLabelWidth = 0;
			this._spinCount.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spinCount.ValueChanged += this._spinCount_ValueChanged;
			// 
			// _lblCount
			// 
			this._lblCount.Location = new System.Drawing.Point(8, 8);
			this._lblCount.Name = "_lblCount";
			this._lblCount.Size = new System.Drawing.Size(76, 20);
			this._lblCount.TabIndex = 0;
			this._lblCount.Text = "{strLnkTelbezoDbaQSets}:";
			this._lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _tabCtrlMain
			// 
			this._tabCtrlMain.Location = new System.Drawing.Point(8, 32);
			this._tabCtrlMain.Name = "_tabCtrlMain";
			this._tabCtrlMain.SelectedIndex = 0;
			this._tabCtrlMain.Size = new System.Drawing.Size(480, 284);
			this._tabCtrlMain.TabIndex = 1;
			this._tabCtrlMain.SelectedIndexChanged += this._tabCtrlMain_SelectedIndexChanged;

			// _lbl0
			// 
			this._lbl0.Location = new System.Drawing.Point(4, 0);
			this._lbl0.Name = "_lbl0";
			this._lbl0.Size = new System.Drawing.Size(76, 20);
			this._lbl0.TabIndex = 0;
			this._lbl0.Text = "{strLnkTelbezoDbaThresh:0}:";
			this._lbl0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _spin0
			// 
			this._spin0.Enabled = false;
			this._spin0.Location = new System.Drawing.Point(80, 0);
			this._spin0.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin0.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin0.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin0.Name = "_spin0";
			this._spin0.Size = new System.Drawing.Size(80, 20);
			this._spin0.TabIndex = 0;
			this._spin0.UnitsLabelWidth = 0;
			this._spin0.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin0.ValueChanged += this._spin_ValueChanged;
			// 
			// _chk0
			// 
			this._chk0.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk0.Location = new System.Drawing.Point(164, 0);
			this._chk0.Name = "_chk0";
			this._chk0.Size = new System.Drawing.Size(68, 20);
			this._chk0.TabIndex = 1;
			this._chk0.Text = "{strLnkTelbezoDbaInc}";
			this._chk0.CheckedChanged += this._chk_CheckedChanged;
			// 
			// _chk1
			// 
			this._chk1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk1.Location = new System.Drawing.Point(164, 24);
			this._chk1.Name = "_chk1";
			this._chk1.Size = new System.Drawing.Size(68, 20);
			this._chk1.TabIndex = 3;
			this._chk1.Text = "{strLnkTelbezoDbaInc}";
			this._chk1.CheckedChanged += this._chk_CheckedChanged;
			// 
			// _spin1
			// 
			this._spin1.Enabled = false;
			this._spin1.Location = new System.Drawing.Point(80, 24);
			this._spin1.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin1.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin1.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin1.Name = "_spin1";
			this._spin1.Size = new System.Drawing.Size(80, 20);
			this._spin1.TabIndex = 2;
			this._spin1.UnitsLabelWidth = 0;
			this._spin1.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin1.ValueChanged += this._spin_ValueChanged;
			// 
			// _lbl1
			// 
			this._lbl1.Location = new System.Drawing.Point(4, 24);
			this._lbl1.Name = "_lbl1";
			this._lbl1.Size = new System.Drawing.Size(76, 20);
			this._lbl1.TabIndex = 0;
			this._lbl1.Text = "{strLnkTelbezoDbaThresh:1}:";
			this._lbl1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _chk2
			// 
			this._chk2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk2.Location = new System.Drawing.Point(164, 48);
			this._chk2.Name = "_chk2";
			this._chk2.Size = new System.Drawing.Size(68, 20);
			this._chk2.TabIndex = 5;
			this._chk2.Text = "{strLnkTelbezoDbaInc}";
			this._chk2.CheckedChanged += this._chk_CheckedChanged;
			// 
			// _spin2
			// 
			this._spin2.Enabled = false;
			this._spin2.Location = new System.Drawing.Point(80, 48);
			this._spin2.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin2.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin2.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin2.Name = "_spin2";
			this._spin2.Size = new System.Drawing.Size(80, 20);
			this._spin2.TabIndex = 4;
			this._spin2.UnitsLabelWidth = 0;
			this._spin2.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin2.ValueChanged += this._spin_ValueChanged;
			// 
			// _lbl2
			// 
			this._lbl2.Location = new System.Drawing.Point(4, 48);
			this._lbl2.Name = "_lbl2";
			this._lbl2.Size = new System.Drawing.Size(76, 20);
			this._lbl2.TabIndex = 0;
			this._lbl2.Text = "{strLnkTelbezoDbaThresh:2}:";
			this._lbl2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _chk3
			// 
			this._chk3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk3.Location = new System.Drawing.Point(164, 72);
			this._chk3.Name = "_chk3";
			this._chk3.Size = new System.Drawing.Size(68, 20);
			this._chk3.TabIndex = 7;
			this._chk3.Text = "{strLnkTelbezoDbaInc}";
			this._chk3.CheckedChanged += this._chk_CheckedChanged;
			// 
			// _spin3
			// 
			this._spin3.Enabled = false;
			this._spin3.Location = new System.Drawing.Point(80, 72);
			this._spin3.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin3.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin3.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin3.Name = "_spin3";
			this._spin3.Size = new System.Drawing.Size(80, 20);
			this._spin3.TabIndex = 6;
			this._spin3.UnitsLabelWidth = 0;
			this._spin3.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin3.ValueChanged += this._spin_ValueChanged;
			// 
			// _lbl3
			// 
			this._lbl3.Location = new System.Drawing.Point(4, 72);
			this._lbl3.Name = "_lbl3";
			this._lbl3.Size = new System.Drawing.Size(76, 20);
			this._lbl3.TabIndex = 0;
			this._lbl3.Text = "{strLnkTelbezoDbaThresh:3}:";
			this._lbl3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _chk4
			// 
			this._chk4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk4.Location = new System.Drawing.Point(164, 96);
			this._chk4.Name = "_chk4";
			this._chk4.Size = new System.Drawing.Size(68, 20);
			this._chk4.TabIndex = 9;
			this._chk4.Text = "{strLnkTelbezoDbaInc}";
			this._chk4.CheckedChanged += this._chk_CheckedChanged;
			// 
			// _spin4
			// 
			this._spin4.Enabled = false;
			this._spin4.Location = new System.Drawing.Point(80, 96);
			this._spin4.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin4.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin4.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin4.Name = "_spin4";
			this._spin4.Size = new System.Drawing.Size(80, 20);
			this._spin4.TabIndex = 8;
			this._spin4.UnitsLabelWidth = 0;
			this._spin4.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin4.ValueChanged += this._spin_ValueChanged;
			// 
			// _lbl4
			// 
			this._lbl4.Location = new System.Drawing.Point(4, 96);
			this._lbl4.Name = "_lbl4";
			this._lbl4.Size = new System.Drawing.Size(76, 20);
			this._lbl4.TabIndex = 0;
			this._lbl4.Text = "{strLnkTelbezoDbaThresh:4}:";
			this._lbl4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this._chk5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk5.Location = new System.Drawing.Point(164, 120);
			this._chk5.Name = "_chk5";
			this._chk5.Size = new System.Drawing.Size(68, 20);
			this._chk5.TabIndex = 11;
			this._chk5.Text = "{strLnkTelbezoDbaInc}";
			this._chk5.CheckedChanged += this._chk_CheckedChanged;

			this._spin5.Enabled = false;
			this._spin5.Location = new System.Drawing.Point(80, 120);
			this._spin5.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin5.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin5.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin5.Name = "_spin5";
			this._spin5.Size = new System.Drawing.Size(80, 20);
			this._spin5.TabIndex = 10;
			this._spin5.UnitsLabelWidth = 0;
			this._spin5.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin5.ValueChanged += this._spin_ValueChanged;

			this._lbl5.Location = new System.Drawing.Point(4, 120);
			this._lbl5.Name = "_lbl5";
			this._lbl5.Size = new System.Drawing.Size(76, 20);
			this._lbl5.TabIndex = 0;
			this._lbl5.Text = "{strLnkTelbezoDbaThresh:5}:";
			this._lbl5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this._chk6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk6.Location = new System.Drawing.Point(164, 144);
			this._chk6.Name = "_chk6";
			this._chk6.Size = new System.Drawing.Size(68, 20);
			this._chk6.TabIndex = 13;
			this._chk6.Text = "{strLnkTelbezoDbaInc}";
			this._chk6.CheckedChanged += this._chk_CheckedChanged;

			this._spin6.Enabled = false;
			this._spin6.Location = new System.Drawing.Point(80, 144);
			this._spin6.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin6.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin6.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin6.Name = "_spin6";
			this._spin6.Size = new System.Drawing.Size(80, 20);
			this._spin6.TabIndex = 12;
			this._spin6.UnitsLabelWidth = 0;
			this._spin6.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin6.ValueChanged += this._spin_ValueChanged;

			this._lbl6.Location = new System.Drawing.Point(4, 144);
			this._lbl6.Name = "_lbl6";
			this._lbl6.Size = new System.Drawing.Size(76, 20);
			this._lbl6.TabIndex = 0;
			this._lbl6.Text = "{strLnkTelbezoDbaThresh:6}:";
			this._lbl6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this._chk7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._chk7.Location = new System.Drawing.Point(164, 168);
			this._chk7.Name = "_chk7";
			this._chk7.Size = new System.Drawing.Size(68, 20);
			this._chk7.TabIndex = 15;
			this._chk7.Text = "{strLnkTelbezoDbaInc}";
			this._chk7.CheckedChanged += this._chk_CheckedChanged;

			this._spin7.Enabled = false;
			this._spin7.Location = new System.Drawing.Point(80, 168);
			this._spin7.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this._spin7.Minimum = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin7.Multiplier = new decimal(new int[]
			{
				10,
				0,
				0,
				65536
			});
			this._spin7.Name = "_spin7";
			this._spin7.Size = new System.Drawing.Size(80, 20);
			this._spin7.TabIndex = 14;
			this._spin7.UnitsLabelWidth = 0;
			this._spin7.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this._spin7.ValueChanged += this._spin_ValueChanged;

			this._lbl7.Location = new System.Drawing.Point(4, 168);
			this._lbl7.Name = "_lbl7";
			this._lbl7.Size = new System.Drawing.Size(76, 20);
			this._lbl7.TabIndex = 0;
			this._lbl7.Text = "{strLnkTelbezoDbaThresh:7}:";
			this._lbl7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// 
			// _pnlCtrls
			// 
			this._pnlCtrls.Controls.Add(this._lbl3);
			this._pnlCtrls.Controls.Add(this._lbl0);
			this._pnlCtrls.Controls.Add(this._lbl2);
			this._pnlCtrls.Controls.Add(this._chk0);
			this._pnlCtrls.Controls.Add(this._lbl5);
			this._pnlCtrls.Controls.Add(this._spin5);
			this._pnlCtrls.Controls.Add(this._chk6);
			this._pnlCtrls.Controls.Add(this._chk7);
			this._pnlCtrls.Controls.Add(this._chk5);
			this._pnlCtrls.Controls.Add(this._spin7);
			this._pnlCtrls.Controls.Add(this._lbl6);
			this._pnlCtrls.Controls.Add(this._spin0);
			this._pnlCtrls.Controls.Add(this._spin6);
			this._pnlCtrls.Controls.Add(this._lbl7);
			this._pnlCtrls.Controls.Add(this._spin1);
			this._pnlCtrls.Controls.Add(this._lbl1);
			this._pnlCtrls.Controls.Add(this._spin2);
			this._pnlCtrls.Controls.Add(this._chk1);
			this._pnlCtrls.Controls.Add(this._chk2);
			this._pnlCtrls.Controls.Add(this._chk4);
			this._pnlCtrls.Controls.Add(this._spin4);
			this._pnlCtrls.Controls.Add(this._lbl4);
			this._pnlCtrls.Controls.Add(this._spin3);
			this._pnlCtrls.Controls.Add(this._chk3);
			this._pnlCtrls.Location = new System.Drawing.Point(20, 64);
			this._pnlCtrls.Name = "_pnlCtrls";
			this._pnlCtrls.Size = new System.Drawing.Size(244, 196);
			this._pnlCtrls.TabIndex = 2;
			this._pnlCtrls.Visible = false;

			// 
			// LinkTelbezoDbaPanel
			// 
			this.Controls.Add(this._pnlCtrls);
			this.Controls.Add(this._lblCount);
			this.Controls.Add(this._spinCount);
			this.Controls.Add(this._tabCtrlMain);
			this.Name = "LinkTelbezoDbaPanel";
			this.Size = new System.Drawing.Size(496, 324);
			this._pnlCtrls.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public override void FinishConstruction()
		{
			InitializeComponent();
			_pnlCtrls.BackColor = SharedControls.SharedControlCommon.GetTabBackgroundColor();
		}
		#endregion

		public override bool CanApply
		{
			get
			{
				return true;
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
				// A template of any other type is ignored, and the previous template is kept.
				if (value == null || value is LinkTelbezoDbaTemplate)
					_t = value as LinkTelbezoDbaTemplate;
			}
		}

		public override bool CanEditTemplate(Templates.Template pTemplate)
		{
			return pTemplate is LinkTelbezoDbaTemplate;
		}

		public override void RevertWidgets()
		{
			if (_t == null)
				return;

			// Invoke runs the rebuild on the thread that owns this control, because it creates and
			// changes controls.
			Invoke(new MethodInvoker(RevertWidgetsGui));
		}

		private void RevertWidgetsGui()
		{
			_suspendEvents = true;

			// The threshold rows are hidden when there are no queue sets, since no tab would exist
			// to give them a set.
			_pnlCtrls.Visible = _t.QueueSets.Count > 0;
			_spinCount.Value = _t.QueueSets.Count;

			// Tabs are recreated from scratch, labelled from 1, so the tab index always equals the
			// index into QueueSets.
			_tabCtrlMain.TabPages.Clear();
			for (int i = 0; i < _t.QueueSets.Count; i++)
			{
				TabPage page = new TabPage("Queue Set " + (i + 1));
				page.BackColor = SharedControls.SharedControlCommon.GetTabBackgroundColor();
				_tabCtrlMain.TabPages.Add(page);
			}

			UpdateFieldsForTab();
			_suspendEvents = false;
		}

		public override void StartPolling()
		{
			base.StartPolling();

			// If the template was changed elsewhere, the widgets are refreshed when polling
			// starts.
			if (_t != null && _t.Dirty)
				DoRevert();
		}

		public override void DoApply()
		{
			base.DoApply();
			// After applying, the widgets are reloaded so they show what the template now holds.
			DoRevert();
		}

		private void UpdateFieldsForTab()
		{
			int idx = _tabCtrlMain.SelectedIndex;
			// SelectedIndex is -1 when there are no tabs, and the fields are then left as they
			// are.
			if (idx < 0)
				return;

			LinkTelbezoDbaTemplate.QueueSet qs = _t.QueueSets[idx];
			for (int i = 0; i < 8; ++i)
			{
				// Bit i of ReportedBmp drives box i. For example, 0x05 checks boxes 0 and 2.
				GetCheckBox(i).Checked = (qs.ReportedBmp & (1 << i)) != 0;
				GetSpinner(i).Value = qs.Thresholds[i];
			}
		}

		private SharedControls.SpinnerWithUnits GetSpinner(int idx)
		{
			switch (idx)
			{
				case 0: return _spin0;
				case 1: return _spin1;
				case 2: return _spin2;
				case 3: return _spin3;
				case 4: return _spin4;
				case 5: return _spin5;
				case 6: return _spin6;
				case 7: return _spin7;
			}

			return null;
		}

		private System.Windows.Forms.CheckBox GetCheckBox(int idx)
		{
			switch (idx)
			{
				case 0: return _chk0;
				case 1: return _chk1;
				case 2: return _chk2;
				case 3: return _chk3;
				case 4: return _chk4;
				case 5: return _chk5;
				case 6: return _chk6;
				case 7: return _chk7;
			}

			return null;
		}

		private void _spinCount_ValueChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;
			int count = (int)_spinCount.Value;

			// Builds a new list that keeps the first min(old, count) sets and appends new sets for
			// the rest. For example, going from 3 sets to 5 keeps 3 and adds 2, and going to 1
			// keeps only the first.
			List<LinkTelbezoDbaTemplate.QueueSet> qs = new List<LinkTelbezoDbaTemplate.QueueSet>();
			for (int i = 0; i < Math.Min(_t.QueueSets.Count, count); ++i)
				qs.Add(_t.QueueSets[i]);
			for (int i = _t.QueueSets.Count; i < count; ++i)
				qs.Add(new LinkTelbezoDbaTemplate.QueueSet());

			_t.QueueSets = qs;
			// Rebuilds the tabs to match the new count.
			RevertWidgetsGui();
		}

		private void _tabCtrlMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_suspendEvents)
				return;

			_suspendEvents = true;
			UpdateFieldsForTab();
			_suspendEvents = false;
		}

		private void _spin_ValueChanged(object sender, EventArgs e)
		{
			SharedControls.SpinnerWithUnits spinner = (SharedControls.SpinnerWithUnits)sender;
			// The row is found by matching the sender against each spinner. The spinner range
			// 0–65535 fits the ushort cast.
			for (int i = 0; i < 8; ++i)
			{
				if (spinner == GetSpinner(i))
				{
					int idx = _tabCtrlMain.SelectedIndex;
					if (idx >= 0)
						_t.QueueSets[idx].Thresholds[i] = (ushort)spinner.Value;
					break;
				}
			}
		}

		private void _chk_CheckedChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.CheckBox spinner = (System.Windows.Forms.CheckBox)sender;
			for (int i = 0; i < 8; ++i)
			{
				if (spinner == GetCheckBox(i))
				{
					// Enables the row's spinner only while its box is checked.
					GetSpinner(i).Enabled = spinner.Checked;

					int idx = _tabCtrlMain.SelectedIndex;
					if (idx >= 0)
					{
						// Sets or clears bit i. For example, checking box 3 ORs in 0x08, and
						// unchecking ANDs with the byte mask 0xF7.
						if (spinner.Checked)
							_t.QueueSets[idx].ReportedBmp |= (byte)(1 << i);
						else
							_t.QueueSets[idx].ReportedBmp &= (byte)~(1 << i);
					}
					break;
				}
			}
		}
	}
}
