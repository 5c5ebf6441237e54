using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates;
using PcHostGui.Templates.Link_Templates;
using Utilities.ExtensibleObject;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui
{
    /// <summary>
    /// Dialog that copies each logical link's upstream link, upstream queue and downstream queue
    /// SLA settings from one source ONU to each selected destination ONU. Links are paired by their
    /// index in GetAllLinks.
    /// </summary>
    public class CopySlasForm : Form
    {
        /// <summary>
        /// Matches the parameterless, bool-returning Revert methods passed to TryNTimes.
        /// </summary>
        private delegate bool TryDelegate();

        private IContainer components;
        private ListBox lstSrcOnus;
        private Button btnDone;
        private Button btnGo;
        private RichTextBox rtBoxStatus;
        private ListBox lstDestOnus;

        private List<OnuTemplate> onus;
        private bool hasSelected;

        public CopySlasForm(IEnumerable<OnuTemplate> onus)
        {
            InitializeComponent();

            // Make a list from the supplied collection.
            this.onus = new List<OnuTemplate>(onus);

            // Sort the list by address
            this.onus.Sort((onu1, onu2) => onu1.Mac.CompareTo(onu2.Mac));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Label lblSource;
            Label lbl1;
            Label lbl2;
            Label lblStatus;
            Label lblDest;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CopySlasForm));
            this.lstSrcOnus = new ListBox();
            this.btnDone = new Button();
            this.btnGo = new Button();
            this.rtBoxStatus = new RichTextBox();
            this.lstDestOnus = new ListBox();
            lblSource = new Label();
            lbl1 = new Label();
            lbl2 = new Label();
            lblStatus = new Label();
            lblDest = new Label();
            this.SuspendLayout();
            // 
            // lblSource
            // 
            lblSource.AutoSize = true;
            lblSource.Location = new Point(12, 45);
            lblSource.Name = "lblSource";
            lblSource.Size = new Size(125, 13);
            lblSource.TabIndex = 0;
            lblSource.Text = "Choose a source ONU:";
            // 
            // lbl1
            // 
            lbl1.AutoSize = true;
            lbl1.Location = new Point(12, 9);
            lbl1.Name = "lbl1";
            lbl1.Size = new Size(100, 13);
            lbl1.TabIndex = 0;
            lbl1.Text = "This tool will allow you to copy a set of logical link SLAs from one ONU on the network";
            // 
            // lbl2
            // 
            lbl2.AutoSize = true;
            lbl2.Location = new Point(12, 22);
            lbl2.Name = "lbl2";
            lbl2.Size = new Size(100, 13);
            lbl2.TabIndex = 0;
            lbl2.Text = "to all other ONUs on the network.";
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Location = new Point(472, 9);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(103, 13);
            lblStatus.TabIndex = 0;
            lblStatus.Text = "Status:";
            // 
            // lstSrcOnus
            // 
            this.lstSrcOnus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.lstSrcOnus.FormattingEnabled = true;
            this.lstSrcOnus.IntegralHeight = false;
            this.lstSrcOnus.Location = new Point(15, 64);
            this.lstSrcOnus.Name = "lstSrcOnus";
            this.lstSrcOnus.Size = new Size(224, 272);
            this.lstSrcOnus.TabIndex = 0;
            this.lstSrcOnus.SelectedIndexChanged += new EventHandler(this.lstOnus_SelectedIndexChanged);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDone.Location = new Point(717, 342);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new Size(75, 23);
            this.btnDone.TabIndex = 4;
            this.btnDone.Text = "Done";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new EventHandler(this.btnDone_Click);
            // 
            // btnGo
            // 
            this.btnGo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnGo.Enabled = false;
            this.btnGo.Location = new Point(15, 342);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new Size(120, 23);
            this.btnGo.TabIndex = 3;
            this.btnGo.Text = "Go";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new EventHandler(this.btnGo_Click);
            // 
            // rtBoxStatus
            // 
            this.rtBoxStatus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rtBoxStatus.Location = new Point(475, 25);
            this.rtBoxStatus.Name = "rtBoxStatus";
            this.rtBoxStatus.ReadOnly = true;
            this.rtBoxStatus.Size = new Size(317, 311);
            this.rtBoxStatus.TabIndex = 2;
            this.rtBoxStatus.Text = "";
            this.rtBoxStatus.WordWrap = false;
            // 
            // label1
            // 
            lblDest.AutoSize = true;
            lblDest.Location = new Point(242, 45);
            lblDest.Name = "label1";
            lblDest.Size = new Size(131, 13);
            lblDest.TabIndex = 0;
            lblDest.Text = "Choose destination ONUs:";
            // 
            // lstDestOnus
            // 
            this.lstDestOnus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.lstDestOnus.FormattingEnabled = true;
            this.lstDestOnus.IntegralHeight = false;
            this.lstDestOnus.Location = new Point(245, 64);
            this.lstDestOnus.Name = "lstDestOnus";
            this.lstDestOnus.SelectionMode = SelectionMode.MultiExtended;
            this.lstDestOnus.Size = new Size(224, 272);
            this.lstDestOnus.TabIndex = 1;
            // 
            // CopySlasForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(804, 373);
            this.Controls.Add(this.lstDestOnus);
            this.Controls.Add(lblDest);
            this.Controls.Add(this.rtBoxStatus);
            this.Controls.Add(this.btnGo);
            this.Controls.Add(lblStatus);
            this.Controls.Add(lbl2);
            this.Controls.Add(lbl1);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(lblSource);
            this.Controls.Add(this.lstSrcOnus);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(742, 314);
            this.Name = "CopySlasForm";
            this.Text = "Copy ONU SLAs";
            this.Load += new EventHandler(this.CopySlasForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void PopulateOnusList()
        {
            lstSrcOnus.BeginUpdate();

            // Clear the list
            lstSrcOnus.Items.Clear();

            // Add all ONUs to the list.
            foreach (OnuTemplate onu in onus)
            {
                lstSrcOnus.Items.Add(onu);
            }

            lstSrcOnus.EndUpdate();
        }

        private void PopulateDestOnusList()
        {
            lstDestOnus.BeginUpdate();

            // Clear the list
            lstDestOnus.Items.Clear();

            // Add all ONUs to the list.
            foreach (OnuTemplate onu in onus)
            {
                lstDestOnus.Items.Add(onu);
            }

            // Select all destination ONUs by default.
            for (int i = 0; i < lstDestOnus.Items.Count; i++)
            {
                // Runs inside BeginUpdate, so selecting every item redraws the list once.
                lstDestOnus.SetSelected(i, true);
            }

            lstDestOnus.EndUpdate();
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CopySlasForm_Load(object sender, EventArgs e)
        {
            PopulateOnusList();
            PopulateDestOnusList();
        }

        private void lstOnus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Go is enabled on the first source selection only. Nothing in this form disables it
            // again apart from the run itself.
            if (!this.hasSelected)
            {
                this.hasSelected = true;
                this.btnGo.Enabled = true;
            }
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            OnuTemplate srcOnu;

            // Both buttons are disabled because the log writers call Application.DoEvents, which
            // could otherwise let Go or Done be clicked again in the middle of the run.
            btnGo.Enabled = false;
            btnDone.Enabled = false;
            srcOnu = (OnuTemplate)lstSrcOnus.SelectedItem;

            try
            {
                // Do them all.
                foreach (OnuTemplate destOnu in lstDestOnus.SelectedItems)
                {
                    DoOnu(srcOnu, destOnu);
                }
            }
            catch (Exception)
            {
                // Cancel in DoOnu's error dialog rethrows the error it has shown and logged, to
                // stop the procedure here.
            }

            btnGo.Enabled = true;
            btnDone.Enabled = true;
        }

        private void DoOnu(OnuTemplate sourceOnu, OnuTemplate targetOnu)
        {
            List<LinkTemplate> srcLinks = sourceOnu.GetAllLinks();
            List<LinkTemplate> dstLinks = targetOnu.GetAllLinks();

            // First, some status update
            WriteLineBold("Copying SLAs to {0} ({1} links)", targetOnu.GetLabelString(), dstLinks.Count);
            WriteLineBold("============================================================", targetOnu.GetLabelString());
            if (srcLinks.Count != dstLinks.Count)
            {
                WriteLineError("Warning: Number of links mismatch! Source has {0} links while target has {1} links!",
                    srcLinks.Count, dstLinks.Count);
            }

            // Only do the links that we have data for.
            int linkCount = Math.Min(srcLinks.Count, dstLinks.Count);

            //since we have a cast, there shouldn't be any reason why the link count shouldn't add up
            for (int i = 0; i < linkCount; i++)
            {
                // Set these guys up.
                LinkTemplate srcLink;
                LinkTemplate dstLink;

                bool myLinkAppliedSucessfull = false;

                // 011's LinkSlaTemplate.Enabled is both the checkbox and the device value: nothing to sync here.

                // Get the two links.  Force the src link to reapply its settings when we read it, regardless
                // of whether it's dirty or not, because the read-back parameter values may be different from the
                // values stored in the file.  We just wanna make sure our src ONU behaves the same as our dst
                // ONUs, so they don't get a different SLA applied
                srcLink = srcLinks[i];                

                dstLink = dstLinks[i];
                // Each Revert gets up to three attempts. The copy goes ahead whatever the attempts
                // return.
                if (srcLink.SlaUp.Dirty)
                {
                    TryNTimes(srcLink.SlaUp.Revert, 3);
                }
                if (srcLink.SlaWeightsUp.Dirty)
                {
                    TryNTimes(srcLink.SlaWeightsUp.Revert, 3);
                }
                if (srcLink.SlaDown.Dirty)
                {
                    TryNTimes(srcLink.SlaDown.Revert, 3);
                }

                //Grab Source Xml For each type (after the reverts, as the copy below sends it)
                string upLinkCheck = srcLinks[i].SlaUp.GetXml();
                string upQueueCheck = srcLinks[i].SlaWeightsUp.GetXml();
                string downQueueCheck = srcLinks[i].SlaDown.GetXml();

                try
                {
                    // Repeats the copy until all three destination sections read back the same XML
                    // as captured above. There is no attempt
                    // limit, so the loop ends only on a match or an exception.
                    do
                    {
                        // Issue commands to set up the get the destination fields back to what the source fields are.
                        // The LinkTemplate class returns its constituitive variables in such a way that we may
                        // manipulate them directly, as we are doing here.
                        dstLink.SlaUp.FromXml(srcLink.SlaUp.GetXml());
                        dstLink.SlaWeightsUp.FromXml(srcLink.SlaWeightsUp.GetXml());
                        dstLink.SlaDown.FromXml(srcLink.SlaDown.GetXml());



                        //This if statement checking xml data after copy and makes sure xml data are the same
                        //This will try to copy SLA again if it errored before and update the SLA copy accordingly.
                        if (upLinkCheck == dstLink.SlaUp.GetXml() && upQueueCheck == dstLink.SlaWeightsUp.GetXml() && downQueueCheck == dstLink.SlaDown.GetXml())
                        {
                            myLinkAppliedSucessfull = true;
                        }


                    } while (myLinkAppliedSucessfull != true);


                    WriteLineNormal("  SLAs copied from {0} to {1}.", srcLink.Mac, dstLink.Mac);
                }
                catch (Exception myException)
                {
                    // If we get a 100-base-T link or 1G or 10G, thats OK.  We've already alerted the user!
                    if (myException.Message.IndexOf("GE 802.3ad", StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        myException.Message.IndexOf("FE 802.3ad", StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        myException.Message.IndexOf("Ether autonego Slave", StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        myException.Message.IndexOf("GE autonego Slave", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        WriteLineError("  Skipped 100-T/1G/10G link copy from {0} to {1}: {2}.", srcLink.Mac, dstLink.Mac, myException.Message);
                    }
                    else
                    {
                        // Show that we're skipping this SLA.
                        WriteLineError("  Error copying from {0} to {1}: {2}.", srcLink.Mac, dstLink.Mac, myException.Message);

                        switch (MessageBox.Show(this, String.Format("SLA Copy Error\n\n{0}\n\nCLick OK to skip this ONU, or CANCEL to stop this procedure",
                            myException.Message), Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
                        {
                            // OK leaves the switch, so processing continues with the next link
                            // index of this same ONU.
                            case DialogResult.OK:
                                // Continue, we've already shown the user that we're skipping an SLA                            
                                break;

                            // The rethrow leaves DoOnu and ends the loop over destinations in
                            // btnGo_Click.
                            case DialogResult.Cancel:
                                // Rethrow this exception to terminate the procedure.
                                throw;
                        }

                        
                    }
                }
            }
            // Writes a blank separator line after each ONU's output.
            WriteLineNormal("", linkCount);
        }

        #region RichTextBox wierdness for color and styles
        /// <summary>
        /// Write out an inforamtional line to the status window.
        /// </summary>
        /// <param name="line">The line formatstring</param>
        /// <param name="args">The lines args</param>
        private void WriteLineBold(string line, params object[] args)
        {
            // Moving the caret to the end with an empty selection makes the SelectedText
            // assignment append, using the font and colour set here.
            rtBoxStatus.SelectionStart = rtBoxStatus.TextLength;
            rtBoxStatus.SelectionLength = 0;
            rtBoxStatus.SelectionFont = new Font(rtBoxStatus.Font, FontStyle.Bold);
            rtBoxStatus.SelectionColor = Color.Blue;
            rtBoxStatus.SelectedText = String.Format(line, args) + Environment.NewLine;
            rtBoxStatus.ScrollToCaret();
            // The copy runs on the UI thread, so this lets the status box repaint after each line.
            Application.DoEvents();
        }

        /// <summary>
        /// Write out an error line to the status window.
        /// </summary>
        /// <param name="line">The line formatstring</param>
        /// <param name="args">The lines args</param>
        private void WriteLineError(string line, params object[] args)
        {
            rtBoxStatus.SelectionStart = rtBoxStatus.TextLength;
            rtBoxStatus.SelectionLength = 0;
            rtBoxStatus.SelectionFont = new Font(rtBoxStatus.Font, FontStyle.Regular);
            rtBoxStatus.SelectionColor = Color.Red;
            rtBoxStatus.SelectedText = String.Format(line, args) + Environment.NewLine;
            rtBoxStatus.ScrollToCaret();
            Application.DoEvents();
        }

        /// <summary>
        /// Write out an informational line to the status window.
        /// </summary>
        /// <param name="line">The line formatstring</param>
        /// <param name="args">The lines args</param>
        private void WriteLineNormal(string line, params object[] args)
        {
            rtBoxStatus.SelectionStart = rtBoxStatus.TextLength;
            rtBoxStatus.SelectionLength = 0;
            rtBoxStatus.SelectionFont = new Font(rtBoxStatus.Font, FontStyle.Regular);
            rtBoxStatus.SelectionColor = rtBoxStatus.ForeColor;
            rtBoxStatus.SelectedText = String.Format(line, args) + Environment.NewLine;
            rtBoxStatus.ScrollToCaret();
            Application.DoEvents();
        }
        #endregion

        /// <summary>
        /// Try a delegate up to n times.
        /// </summary>
        /// <param name="whatToTry">What to try</param>
        /// <param name="n">Max times to try</param>
        /// <returns>Result of the try.</returns>
        private static bool TryNTimes(TryDelegate whatToTry, int n)
        {
            // Try it up to n times.
            for (int i = 0; i < n; i++)
            {
                // When n is zero or less, the delegate is never called and the result is false.
                if (whatToTry())
                {
                    // Successful result.
                    return true;
                }
            }

            // If we've gotten here, we've tried n times and failed.
            return false;
        }
    }
}
