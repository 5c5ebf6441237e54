/*
 * Shows and edits, per IGMP VLAN, how an OLT handles and copies IGMP frames, reading and writing
 * the flags of an OltIgmpFrameCopyTemplate. The VLAN combo box lists the OLT's IGMP VLANs plus one
 * final row for unknown VLANs, and its index selects the template entry. The list box shows that
 * entry's frame types for the chosen direction, and the check boxes on the right edit the flag
 * bits of the selected type. Every handler that writes to the template first checks
 * _suspendEvents, which is set while the code itself refills widgets. Polling subscribes to VLAN
 * change signals so the chooser can be rebuilt from another thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using Utilities;

namespace PcHostGui.Panels.OLT_Panels
{
    public class OltIgmpFrameCopyPanel : TemplatedControl
    {
        #region Fields

        private OltIgmpFrameCopyTemplate _t;

        private void InitializeComponent()
        {
            this.CheckBoxCaptureAll = new System.Windows.Forms.CheckBox();
            this.LabelVlan = new System.Windows.Forms.Label();
            this.ComboBoxVlan = new System.Windows.Forms.ComboBox();
            this.GroupBoxFrames = new System.Windows.Forms.GroupBox();
            this.ListBoxMain = new System.Windows.Forms.ListBox();
            this.RadioButtonDownstream = new System.Windows.Forms.RadioButton();
            this.RadioButtonUpstream = new System.Windows.Forms.RadioButton();
            this.LabelDirection = new System.Windows.Forms.Label();
            this.CheckBoxSupress = new System.Windows.Forms.CheckBox();
            this.CheckBoxAllowProcess = new System.Windows.Forms.CheckBox();
            this.CheckBoxCaptureIfForwarded = new System.Windows.Forms.CheckBox();
            this.CheckBoxCaptureIfNotForwarded = new System.Windows.Forms.CheckBox();
            this.PanelCheckBoxes = new System.Windows.Forms.Panel();
            this.GroupBoxFrames.SuspendLayout();
            this.PanelCheckBoxes.SuspendLayout();
            this.SuspendLayout();
            // 
            // CheckBoxCaptureAll
            // 
            this.CheckBoxCaptureAll.Location = new System.Drawing.Point(8, 8);
            this.CheckBoxCaptureAll.Name = "CheckBoxCaptureAll";
            this.CheckBoxCaptureAll.Size = new System.Drawing.Size(400, 20);
            this.CheckBoxCaptureAll.TabIndex = 0;
            this.CheckBoxCaptureAll.Text = "{strOltIgmpFrmCpyCapAll}";
            this.CheckBoxCaptureAll.CheckedChanged += new System.EventHandler(this.CheckBoxCaptureAll_CheckedChanged);
            // 
            // LabelVlan
            // 
            this.LabelVlan.Location = new System.Drawing.Point(8, 32);
            this.LabelVlan.Name = "LabelVlan";
            this.LabelVlan.Size = new System.Drawing.Size(72, 20);
            this.LabelVlan.TabIndex = 0;
            this.LabelVlan.Text = "{strOltIgmpFrmCpyIgmpVlan}:";
            this.LabelVlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComboBoxVlan
            // 
            this.ComboBoxVlan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxVlan.Location = new System.Drawing.Point(80, 32);
            this.ComboBoxVlan.Name = "ComboBoxVlan";
            this.ComboBoxVlan.Size = new System.Drawing.Size(136, 21);
            this.ComboBoxVlan.TabIndex = 1;
            this.ComboBoxVlan.SelectedIndexChanged += new System.EventHandler(this.ComboBoxVlan_SelectedIndexChanged);
            // 
            // GroupBoxFrames
            // 
            this.GroupBoxFrames.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.GroupBoxFrames.Controls.Add(this.ListBoxMain);
            this.GroupBoxFrames.Controls.Add(this.RadioButtonDownstream);
            this.GroupBoxFrames.Controls.Add(this.RadioButtonUpstream);
            this.GroupBoxFrames.Controls.Add(this.LabelDirection);
            this.GroupBoxFrames.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxFrames.Location = new System.Drawing.Point(8, 60);
            this.GroupBoxFrames.Name = "GroupBoxFrames";
            this.GroupBoxFrames.Size = new System.Drawing.Size(284, 284);
            this.GroupBoxFrames.TabIndex = 3;
            this.GroupBoxFrames.TabStop = false;
            this.GroupBoxFrames.Text = "{strOltIgmpFrmCpyTypes}";
            this.GroupBoxFrames.Visible = false;
            // 
            // ListBoxMain
            // 
            this.ListBoxMain.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.ListBoxMain.BackColor = System.Drawing.SystemColors.Control;
            this.ListBoxMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ListBoxMain.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ListBoxMain.IntegralHeight = false;
            this.ListBoxMain.ItemHeight = 15;
            this.ListBoxMain.Location = new System.Drawing.Point(8, 44);
            this.ListBoxMain.Name = "ListBoxMain";
            this.ListBoxMain.Size = new System.Drawing.Size(264, 236);
            this.ListBoxMain.TabIndex = 2;
            this.ListBoxMain.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ListBoxMain_DrawItem);
            this.ListBoxMain.SelectedIndexChanged += new System.EventHandler(this.ListBoxMain_SelectedIndexChanged);
            // 
            // RadioButtonDownstream
            // 
            this.RadioButtonDownstream.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonDownstream.Location = new System.Drawing.Point(152, 20);
            this.RadioButtonDownstream.Name = "RadioButtonDownstream";
            this.RadioButtonDownstream.Size = new System.Drawing.Size(88, 20);
            this.RadioButtonDownstream.TabIndex = 1;
            this.RadioButtonDownstream.Text = "{strDownstream}";
            // 
            // RadioButtonUpstream
            // 
            this.RadioButtonUpstream.Checked = true;
            this.RadioButtonUpstream.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RadioButtonUpstream.Location = new System.Drawing.Point(80, 20);
            this.RadioButtonUpstream.Name = "RadioButtonUpstream";
            this.RadioButtonUpstream.Size = new System.Drawing.Size(72, 20);
            this.RadioButtonUpstream.TabIndex = 0;
            this.RadioButtonUpstream.TabStop = true;
            this.RadioButtonUpstream.Text = "{strUpstream}";
            this.RadioButtonUpstream.CheckedChanged += new System.EventHandler(this.RadioButtonUpstream_CheckedChanged);
            // 
            // LabelDirection
            // 
            this.LabelDirection.Location = new System.Drawing.Point(8, 20);
            this.LabelDirection.Name = "LabelDirection";
            this.LabelDirection.Size = new System.Drawing.Size(72, 20);
            this.LabelDirection.TabIndex = 0;
            this.LabelDirection.Text = "{strDir}:";
            this.LabelDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxSupress
            // 
            this.CheckBoxSupress.Location = new System.Drawing.Point(224, 32);
            this.CheckBoxSupress.Name = "CheckBoxSupress";
            this.CheckBoxSupress.Size = new System.Drawing.Size(188, 20);
            this.CheckBoxSupress.TabIndex = 2;
            this.CheckBoxSupress.Text = "{strOltIgmpFrmCpySupQry}";
            this.CheckBoxSupress.Visible = false;
            this.CheckBoxSupress.CheckedChanged += new System.EventHandler(this.CheckBoxSupress_CheckedChanged);
            // 
            // CheckBoxAllowProcess
            // 
            this.CheckBoxAllowProcess.Location = new System.Drawing.Point(0, 0);
            this.CheckBoxAllowProcess.Name = "CheckBoxAllowProcess";
            this.CheckBoxAllowProcess.Size = new System.Drawing.Size(188, 60);
            this.CheckBoxAllowProcess.TabIndex = 0;
            this.CheckBoxAllowProcess.Text = "{strOltIgmpFrmCpyOpt0}";
            this.CheckBoxAllowProcess.CheckedChanged += new System.EventHandler(this.CheckBoxAllowProcess_CheckedChanged);
            // 
            // CheckBoxCaptureIfForwarded
            // 
            this.CheckBoxCaptureIfForwarded.Location = new System.Drawing.Point(0, 64);
            this.CheckBoxCaptureIfForwarded.Name = "CheckBoxCaptureIfForwarded";
            this.CheckBoxCaptureIfForwarded.Size = new System.Drawing.Size(188, 60);
            this.CheckBoxCaptureIfForwarded.TabIndex = 1;
            this.CheckBoxCaptureIfForwarded.Text = "{strOltIgmpFrmCpyOpt1}";
            this.CheckBoxCaptureIfForwarded.CheckedChanged += new System.EventHandler(this.CheckBoxCaptureIfForwarded_CheckedChanged);
            // 
            // CheckBoxCaptureIfNotForwarded
            // 
            this.CheckBoxCaptureIfNotForwarded.Location = new System.Drawing.Point(0, 128);
            this.CheckBoxCaptureIfNotForwarded.Name = "CheckBoxCaptureIfNotForwarded";
            this.CheckBoxCaptureIfNotForwarded.Size = new System.Drawing.Size(188, 60);
            this.CheckBoxCaptureIfNotForwarded.TabIndex = 2;
            this.CheckBoxCaptureIfNotForwarded.Text = "{strOltIgmpFrmCpyOpt2}";
            this.CheckBoxCaptureIfNotForwarded.CheckedChanged += new System.EventHandler(this.CheckBoxCaptureIfNotForwarded_CheckedChanged);
            // 
            // PanelCheckBoxes
            // 
            this.PanelCheckBoxes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelCheckBoxes.Controls.Add(this.CheckBoxCaptureIfNotForwarded);
            this.PanelCheckBoxes.Controls.Add(this.CheckBoxCaptureIfForwarded);
            this.PanelCheckBoxes.Controls.Add(this.CheckBoxAllowProcess);
            this.PanelCheckBoxes.Location = new System.Drawing.Point(300, 60);
            this.PanelCheckBoxes.Name = "PanelCheckBoxes";
            this.PanelCheckBoxes.Size = new System.Drawing.Size(188, 188);
            this.PanelCheckBoxes.TabIndex = 4;
            this.PanelCheckBoxes.Visible = false;
            // 
            // OltIgmpFrameCopyPanel
            // 
            this.Controls.Add(this.PanelCheckBoxes);
            this.Controls.Add(this.CheckBoxSupress);
            this.Controls.Add(this.GroupBoxFrames);
            this.Controls.Add(this.ComboBoxVlan);
            this.Controls.Add(this.LabelVlan);
            this.Controls.Add(this.CheckBoxCaptureAll);
            this.DockPadding.All = 4;
            this.Name = "OltIgmpFrameCopyPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.GroupBoxFrames.ResumeLayout(false);
            this.PanelCheckBoxes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Any exception from the base apply is shown in a dialog instead of being rethrown.
        /// DoRevert then runs whether or not the apply failed, so the widgets are reloaded
        /// afterwards.
        /// </summary>
        public override void DoApply()
        {
            try
            {
                base.DoApply();
            }
            catch (Exception e)
            {
                ExceptionDialog.ShowDialog(e);
            }
            DoRevert();
        }

        public override void StopPolling()
        {
            // Removes the subscription that StartPolling adds. Start and stop calls must
            // alternate, because each start adds one more handler.
            base.StopPolling();
            if (_t != null)
                _t.Olt.IgmpVlans.ChangeSignaled -= IgmpVlans_ChangeSignaled;
        }

        public override void StartPolling()
        {
            base.StartPolling();
            if (_t != null)
            {
                _t.Olt.IgmpVlans.ChangeSignaled += IgmpVlans_ChangeSignaled;
                // When the VLAN list is dirty it is reverted. Otherwise the chooser is rebuilt
                // directly from the current list.
                if (_t.Olt.IgmpVlans.Dirty)
                    _t.Olt.IgmpVlans.Revert();
                else UpdateVlanChooser();
            }
            if (_t != null && _t.Dirty)
                DoRevert();
        }

        /// <summary>
        /// Runs on the UI thread through RevertWidgets and reloads every widget from the template
        /// while _suspendEvents keeps the handlers from writing back. The check box panel is hidden
        /// because the list box selection it belongs to is being rebuilt.
        /// </summary>
        private void RevertWidgetsGui()
        {
            _suspendEvents = true;

            PanelCheckBoxes.Visible = false;

            CheckBoxCaptureAll.Checked = _t.CaptureAllFrames;

            int pVlan = ComboBoxVlan.SelectedIndex;
            // A negative index means no VLAN is selected, so the frame group and the suppress box
            // are hidden.
            if (pVlan >= 0)
            {
                GroupBoxFrames.Visible = true;
                CheckBoxSupress.Visible = true;

                OltIgmpFrameCopyTemplate.Entry pEntry = _t.Entries[pVlan];

                CheckBoxSupress.Checked = pEntry.SuppressQueriesOnVlan;

                UpdateListBox(false);
            }
            else
            {
                GroupBoxFrames.Visible = false;
                CheckBoxSupress.Visible = false;
            }

            _suspendEvents = false;
        }

        private void IgmpVlans_ChangeSignaled(object pSender, EventArgs e)
        {
            // The signal may arrive before the control has a window handle, and then nothing is
            // done. BeginInvoke queues the rebuild on the UI thread without waiting for it.
            if (IsHandleCreated)
            {
                if (InvokeRequired)
                    BeginInvoke(new MethodInvoker(UpdateVlanChooser));
                else UpdateVlanChooser();
            }
        }

        private void CheckBoxSupress_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
                return;

            int pVlan = ComboBoxVlan.SelectedIndex;
            if (pVlan >= 0)
            {
                OltIgmpFrameCopyTemplate.Entry pE = _t.Entries[pVlan];

                pE.SuppressQueriesOnVlan = CheckBoxSupress.Checked;
            }
        }

        /// <summary>
        /// Rows 0 and 4 are headings. Selecting one moves the selection to the row below it, which
        /// raises this event again for a real frame type.
        /// </summary>
        private void ListBoxMain_SelectedIndexChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
                return;

            if (ListBoxMain.SelectedIndex == 0
                    || ListBoxMain.SelectedIndex == 4)
            {
                ++ListBoxMain.SelectedIndex;
                return;
            }

            // The three boxes are loaded from the selected type's flags for the current direction
            // with events suspended, so loading them does not write the flags back. Allow process
            // is shown checked when the DoNotProcess bit is clear.
            _suspendEvents = true;
            var pCtrl = this.GetCurrentStruct();
            if (pCtrl != null)
            {
                if (GetDirection() == Directions.Upstream)
                    CheckBoxAllowProcess.Checked = ((byte)(pCtrl.Upstream & OltIgmpFrameCopyTemplate.ForwardingInfo.DoNotProcess) == 0);
                else CheckBoxAllowProcess.Checked = ((byte)(pCtrl.Downstream & OltIgmpFrameCopyTemplate.ForwardingInfo.DoNotProcess) == 0);

                if (GetDirection() == Directions.Upstream)
                    CheckBoxCaptureIfForwarded.Checked = ((byte)(pCtrl.Upstream & OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfJoined) != 0);
                else CheckBoxCaptureIfForwarded.Checked = ((byte)(pCtrl.Downstream & OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfJoined) != 0);

                if (GetDirection() == Directions.Upstream)
                    CheckBoxCaptureIfNotForwarded.Checked = ((byte)(pCtrl.Upstream & OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfNotJoined) != 0);
                else CheckBoxCaptureIfNotForwarded.Checked = ((byte)(pCtrl.Downstream & OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfNotJoined) != 0);
            }
            _suspendEvents = false;

            PanelCheckBoxes.Visible = true;
        }

        /// <summary>
        /// Allow process is the inverse of DoNotProcess: checking it clears the bit and unchecking
        /// it sets the bit. Only the direction chosen by the radio buttons changes.
        /// </summary>
        private void CheckBoxAllowProcess_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
                return;

            var pCtrl = this.GetCurrentStruct();
            if (pCtrl != null)
            {
                if (CheckBoxAllowProcess.Checked)
                {
                    if (GetDirection() == Directions.Upstream)
                        pCtrl.Upstream &= (OltIgmpFrameCopyTemplate.ForwardingInfo)((byte)pCtrl.Upstream & (~(byte)OltIgmpFrameCopyTemplate.ForwardingInfo.DoNotProcess));
                    else pCtrl.Downstream &= (OltIgmpFrameCopyTemplate.ForwardingInfo)((byte)pCtrl.Downstream & (~(byte)OltIgmpFrameCopyTemplate.ForwardingInfo.DoNotProcess));
                }
                else
                {
                    if (GetDirection() == Directions.Upstream)
                        pCtrl.Upstream |= OltIgmpFrameCopyTemplate.ForwardingInfo.DoNotProcess;
                    else pCtrl.Downstream |= OltIgmpFrameCopyTemplate.ForwardingInfo.DoNotProcess;
                }
            }
            // Rebuilds the row texts so the status suffix shows the new flags, and restores the
            // current selection without reloading the check boxes.
            UpdateListBox(true);
        }

        /// <summary>
        /// Sets or clears CopyIfJoined for the selected frame type in the current direction, then
        /// refreshes the row texts.
        /// </summary>
        private void CheckBoxCaptureIfForwarded_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
                return;

            var pCtrl = this.GetCurrentStruct();
            if (pCtrl != null)
            {
                if (CheckBoxCaptureIfForwarded.Checked)
                {
                    if (GetDirection() == Directions.Upstream)
                        pCtrl.Upstream |= OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfJoined;
                    else pCtrl.Downstream |= OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfJoined;
                }
                else
                {
                    if (GetDirection() == Directions.Upstream)
                        pCtrl.Upstream &= (OltIgmpFrameCopyTemplate.ForwardingInfo)((byte)pCtrl.Upstream & (~(byte)OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfJoined));
                    else pCtrl.Downstream &= (OltIgmpFrameCopyTemplate.ForwardingInfo)((byte)pCtrl.Downstream & (~(byte)OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfJoined));
                }
            }
            UpdateListBox(true);
        }

        /// <summary>
        /// Sets or clears CopyIfNotJoined for the selected frame type in the current direction,
        /// then refreshes the row texts.
        /// </summary>
        private void CheckBoxCaptureIfNotForwarded_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
                return;

            var pCtrl = this.GetCurrentStruct();
            if (pCtrl != null)
            {
                if (CheckBoxCaptureIfNotForwarded.Checked)
                {
                    if (GetDirection() == Directions.Upstream)
                        pCtrl.Upstream |= OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfNotJoined;
                    else pCtrl.Downstream |= OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfNotJoined;
                }
                else
                {
                    if (GetDirection() == Directions.Upstream)
                        pCtrl.Upstream &= (OltIgmpFrameCopyTemplate.ForwardingInfo)((byte)pCtrl.Upstream & (~(byte)OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfNotJoined));
                    else pCtrl.Downstream &= (OltIgmpFrameCopyTemplate.ForwardingInfo)((byte)pCtrl.Downstream & (~(byte)OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfNotJoined));
                }
            }
            UpdateListBox(true);
        }

        private void ComboBoxVlan_SelectedIndexChanged(object pSender, EventArgs e)
        {
            // There is no _suspendEvents check here, so every index change, including one the code
            // makes, reloads all widgets for the new VLAN.
            RevertWidgets();
        }

        private void CheckBoxCaptureAll_CheckedChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents)
                return;
            _t.CaptureAllFrames = CheckBoxCaptureAll.Checked;
        }

        /// <summary>
        /// The upstream button changes state on every switch of direction, so this one handler
        /// covers both buttons.
        /// </summary>
        private void RadioButtonUpstream_CheckedChanged(object pSender,EventArgs e)
        {
            UpdateListBox(false);
        }

        /// <summary>
        /// The heading rows 0 and 4 are drawn in italics. Text starts 4 pixels in and is centred
        /// vertically: with the item height of 15 and a text height of 13, it is drawn 1 pixel
        /// below the top of the row.
        /// </summary>
        private void ListBoxMain_DrawItem(object pSender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            var pBold = new Font(e.Font, FontStyle.Italic);

            var pFont = (e.Index == 0 || e.Index == 4) ? pBold : e.Font;
            var pText = ListBoxMain.Items[e.Index].ToString();
            var pSize = e.Graphics.MeasureString(pText, pFont);
            e.Graphics.DrawString(pText, pFont, new SolidBrush(e.ForeColor),
                e.Bounds.X + 4, e.Bounds.Y + (e.Bounds.Height - (int)pSize.Height) / 2);
        }

        /// <summary>
        /// Maps a list box row to the entry member of the selected VLAN. It returns null for the
        /// headings, for no selection and when no VLAN is chosen, so every caller checks for null.
        /// </summary>
        private OltIgmpFrameCopyTemplate.ForwardingCtrlStruct GetCurrentStruct()
        {
            int pVlan = ComboBoxVlan.SelectedIndex;
            int pType = ListBoxMain.SelectedIndex;
            if (pVlan >= 0)
            {
                OltIgmpFrameCopyTemplate.Entry pE = _t.Entries[pVlan];

                // The row numbers must match the order in which UpdateListBox adds the rows.
                switch (pType)
                {
                    case 1: return pE.ReceivedReport;
                    case 2: return pE.ReceivedLeave;
                    case 3: return pE.ReceivedQuery;
                    case 5: return pE.GeneratedReport;
                    case 6: return pE.GeneratedLeave;
                    case 7: return pE.GeneratedQuery;
                    case 8: return pE.AllOther;
                    default: return null;
                }
            }
            else return null;
        }

        private Directions GetDirection()
        {
            return (RadioButtonUpstream.Checked) ? Directions.Upstream : Directions.Downstream;
        }

        /// <summary>
        /// Rebuilds the VLAN list from the OLT's IGMP VLANs. The combo box index is used directly
        /// as the index into _t.Entries, so this order must match the order of the entries.
        /// </summary>
        private void UpdateVlanChooser()
        {
            ComboBoxVlan.BeginUpdate();

            ComboBoxVlan.Items.Clear();

            foreach (var pVlan in _t.Olt.IgmpVlans.Vlans)
            {
                // The low 12 bits hold the VID and bits 13 to 15 hold the CoS. For example, 0x6064
                // gives VID 0x064 = 100 and CoS 3; bit 12 is not shown.
                ushort pVid = (ushort)(pVlan.NetworkVid & 0x0FFF);
                ushort pCos = (ushort)((pVlan.NetworkVid >> 13) & 0x0007);

                ComboBoxVlan.Items.Add(new OltIgmpFrameCopyPanel.ComboBoxItem(string.Format("{0}: {1}, {2}: {3}",
                    Loc.Str("strCos"), pCos, Loc.Str("strVidShort"), pVid), pVlan.NetworkVid));
            }

            // This last row has a null tag and stands for frames on VLANs that are not listed.
            ComboBoxVlan.Items.Add(new OltIgmpFrameCopyPanel.ComboBoxItem(Loc.Str("strOltIgmpFrmCpyUnkVlans"), null));

            ComboBoxVlan.EndUpdate();
        }

        /// <summary>
        /// With pRestoreSelection true, the rows are rebuilt under suspended events and the old
        /// selection is put back, so the check box panel stays as it is. With false, the selection
        /// is lost and the panel is hidden until the user selects a row again.
        /// </summary>
        private void UpdateListBox(bool pRestoreSelection)
        {
            int pCurSelIndex = ListBoxMain.SelectedIndex;

            if (pRestoreSelection)
                this._suspendEvents = true;
            else
            {
                this.PanelCheckBoxes.Visible = false;
            }

            ListBoxMain.BeginUpdate();
            
            ListBoxMain.Items.Clear();

            int pVlan = ComboBoxVlan.SelectedIndex;
            if (pVlan >= 0)
            {
                // The direction chooses both the heading texts and which half of each flag pair
                // (Upstream or Downstream) is summarised.
                var pUp = GetDirection() == Directions.Upstream;
                var pRc0 = (pUp) ? Loc.Str("strOltIgmpFrmCpyRec0") : Loc.Str("strOltIgmpFrmCpyRec1");
                var pGn0 = (pUp) ? Loc.Str("strOltIgmpFrmCpyGen0") : Loc.Str("strOltIgmpFrmCpyGen1"); 

                OltIgmpFrameCopyTemplate.Entry pE = _t.Entries[pVlan];

                var pRepR = "  " + Loc.Str("strOltIgmpFrmCpyRpt") +
                    GetStatusString((pUp) ? pE.ReceivedReport.Upstream : pE.ReceivedReport.Downstream);
                var pLvrR = "  " + Loc.Str("strOltIgmpFrmCpyLv") +
                    GetStatusString((pUp) ? pE.ReceivedLeave.Upstream : pE.ReceivedLeave.Downstream);
                var pQreR = "  " + Loc.Str("strOltIgmpFrmCpyQry") + 
                    GetStatusString((pUp) ? pE.ReceivedQuery.Upstream : pE.ReceivedQuery.Downstream);

                var pRepG = "  " + Loc.Str("strOltIgmpFrmCpyRpt") + 
                    GetStatusString((pUp) ? pE.GeneratedReport.Upstream : pE.GeneratedReport.Downstream);
                var pLvrG = "  " + Loc.Str("strOltIgmpFrmCpyLv") +
                    GetStatusString((pUp) ? pE.GeneratedLeave.Upstream : pE.GeneratedLeave.Downstream);
                var pQreG = "  " + Loc.Str("strOltIgmpFrmCpyQry") +
                    GetStatusString((pUp) ? pE.GeneratedQuery.Upstream : pE.GeneratedQuery.Downstream);

                var pAll = Loc.Str("strOltIgmpFrmCpyOther") + 
                    GetStatusString((pUp) ? pE.AllOther.Upstream : pE.AllOther.Downstream);

                ListBoxMain.Items.Add(pRc0);   //0
                ListBoxMain.Items.Add(pRepR);  //1
                ListBoxMain.Items.Add(pLvrR);  //2
                ListBoxMain.Items.Add(pQreR);  //3
                ListBoxMain.Items.Add(pGn0);   //4
                ListBoxMain.Items.Add(pRepG);  //5
                ListBoxMain.Items.Add(pLvrG);  //6
                ListBoxMain.Items.Add(pQreG);  //7
                ListBoxMain.Items.Add(pAll);   //8
            }

            ListBoxMain.EndUpdate();

            if (pRestoreSelection)
            {
                ListBoxMain.SelectedIndex = pCurSelIndex;
                this._suspendEvents = false;
            }
        }

        /// <summary>
        /// Builds the status suffix shown after a row's text. Capture counts as set when either
        /// copy bit is set. The suffix is empty when processing is allowed and nothing is copied.
        /// </summary>
        private static string GetStatusString(OltIgmpFrameCopyTemplate.ForwardingInfo pInfo)
        {
            // pAllowProcess is true when the DoNotProcess bit is clear, that is, when
            // processing is allowed. So the "NP" texts are chosen when the bit is set.
            var pAllowProcess = (byte)(pInfo & OltIgmpFrameCopyTemplate.ForwardingInfo.DoNotProcess) == 0;
            var pCapture = (byte)(pInfo & OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfJoined) != 0
                || (byte)(pInfo & OltIgmpFrameCopyTemplate.ForwardingInfo.CopyIfNotJoined) != 0;

            if (!pAllowProcess && pCapture)
                return " " + Loc.Str("strOltIgmpFrmCpyNPaC");
            if (!pAllowProcess)
                return " " + Loc.Str("strOltIgmpFrmCpyNP");
            if (pCapture)
                return " " + Loc.Str("strOltIgmpFrmCpyC");
            return "";
        }

        #endregion Fields

        #region Methods

        /// <summary>
        /// The parameterless constructor builds the controls at once. The template constructor
        /// waits for FinishConstruction to do so, and its controls stay null until that call.
        /// </summary>
        public OltIgmpFrameCopyPanel()
        {
            InitializeComponent();
        }

        public OltIgmpFrameCopyPanel(OltIgmpFrameCopyTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        public override bool CanApply
        {
            get { return true; }
        }

        public override bool CanRevert
        {
            get { return true; }
        }

        public override DeviceTemplate Template
        {
            get { return _t; }
            set
            {
                // A template of another type is ignored and the current one is kept. Null clears
                // the template.
                if (value == null || value is OltIgmpFrameCopyTemplate)
                    _t = value as OltIgmpFrameCopyTemplate;
            }
        }

        public override bool CanEditTemplate(Template pTemplate)
        {
            return pTemplate is OltIgmpFrameCopyTemplate;
        }

        /// <summary>
        /// Does nothing without a template. Invoke runs the reload on the UI thread and waits for
        /// it, so the control needs a window handle.
        /// </summary>
        public override void RevertWidgets()
        {
            if (_t == null)
                return;

            Invoke(new MethodInvoker(RevertWidgetsGui));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Methods

        /// <summary>
        /// Holds one VLAN combo box row. ToString supplies the shown text, and Tag holds the
        /// NetworkVid, or null for the unknown VLANs row.
        /// </summary>
        private class ComboBoxItem
        {
            public string Display;
            public object Tag;

            public ComboBoxItem(string pDisplay, object pTag)
            {
                Display = pDisplay;
                Tag = pTag;
            }

            public override string ToString()
            {
                return Display;
            }
        }
        private System.Windows.Forms.CheckBox CheckBoxCaptureAll;
        private System.Windows.Forms.Label LabelVlan;
        private System.Windows.Forms.ComboBox ComboBoxVlan;
        private System.Windows.Forms.GroupBox GroupBoxFrames;
        private System.Windows.Forms.ListBox ListBoxMain;
        private System.Windows.Forms.RadioButton RadioButtonDownstream;
        private System.Windows.Forms.RadioButton RadioButtonUpstream;
        private System.Windows.Forms.Label LabelDirection;
        private System.Windows.Forms.CheckBox CheckBoxSupress;
        private System.Windows.Forms.CheckBox CheckBoxAllowProcess;
        private System.Windows.Forms.CheckBox CheckBoxCaptureIfForwarded;
        private System.Windows.Forms.CheckBox CheckBoxCaptureIfNotForwarded;
        private System.Windows.Forms.Panel PanelCheckBoxes;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// True while the code itself sets widget values, so the change handlers return without
        /// writing to the template.
        /// </summary>
        private bool _suspendEvents;
    }
}
