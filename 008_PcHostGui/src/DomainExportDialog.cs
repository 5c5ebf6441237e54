/*
 * Lists the OLT's domains in a checked list sorted by DomainID, lets the user pick an output path,
 * and writes the checked domains to one XML file. The constructor fills the path box from a stored
 * setting or a fallback, then fills the list. Clicking Export saves the path to settings and
 * closes the dialog with OK. Writing the file is a separate step: a caller runs
 * ExportSelectedDomains, which reads OutputFile and the checked items. Each domain becomes a
 * Domain element under the Domains root and carries a Dests element with one Dest per destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace PcHostGui
{
    /// <summary>
    /// A dialog that allows the interactive export of domain profiles.
    /// </summary>
    public class DomainExportDialog : Form
    {
        //XML element names.
        private const string XmlDomainRoot = "Domains";
        /// <summary>
        /// Together these names give the file the shape Domains &gt; Domain &gt; Dests &gt; Dest,
        /// with each Domain holding its own Dests block.
        /// </summary>
        private const string XmlDomainElementName = "Domain";

        private const string XmlDestRoot = "Dests";
        private const string XmlDestElementName = "Dest";

        private System.ComponentModel.IContainer components = null;
        private Label lblPick;
        private CheckedListBox lstMain;
        private Button btnCancel;
        private Button btnExport;
        private Button btnBrowse;
        private Label lblFile;
        private TextBox txtFile;

        private PcHostGui.Templates.OLT_Templates.OltTemplate olt;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="olt"></param>
        public DomainExportDialog(PcHostGui.Templates.OLT_Templates.OltTemplate olt)
        {
            // The template must be stored before PopulateList runs at the end of the constructor,
            // because PopulateList reads it.
            this.olt = olt;

            // The controls are null until this call, so the path and list setup below must come
            // after it.
            InitializeComponent();

            //Load default export path
            string path = Settings.Current.GetGenericParameter("DomainXmlPath");

            //Set a fallback value.
            if (path == null)
            {
                // Used only when no DomainXmlPath setting exists, giving domains.xml in the
                // application's startup folder.
                path = Path.Combine(Application.StartupPath, "domains.xml");
            }

            txtFile.Text = path;

            PopulateList();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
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
            this.lblPick = new Label();
            this.lstMain = new CheckedListBox();
            this.btnCancel = new Button();
            this.btnExport = new Button();
            this.btnBrowse = new Button();
            this.lblFile = new Label();
            this.txtFile = new TextBox();
            this.SuspendLayout();
            // 
            // lblPick
            // 
            this.lblPick.AutoSize = true;
            this.lblPick.Location = new System.Drawing.Point(9, 53);
            this.lblPick.Name = "lblPick";
            this.lblPick.Size = new System.Drawing.Size(185, 13);
            this.lblPick.TabIndex = 0;
            this.lblPick.Text = "Select one or more domains to export:";
            // 
            // lstMain
            // 
            this.lstMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstMain.FormattingEnabled = true;
            this.lstMain.IntegralHeight = false;
            this.lstMain.Location = new System.Drawing.Point(12, 69);
            this.lstMain.Name = "lstMain";
            this.lstMain.Size = new System.Drawing.Size(285, 176);
            this.lstMain.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(219, 251);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnExport.DialogResult = DialogResult.OK;
            this.btnExport.Location = new System.Drawing.Point(138, 251);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.Location = new System.Drawing.Point(222, 23);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(9, 9);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(104, 13);
            this.lblFile.TabIndex = 0;
            this.lblFile.Text = "Select an output file:";
            // 
            // txtFile
            // 
            this.txtFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFile.Location = new System.Drawing.Point(12, 25);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(204, 20);
            this.txtFile.TabIndex = 0;
            // 
            // DomainExportDialog
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(309, 286);
            this.Controls.Add(this.lstMain);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblPick);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "DomainExportDialog";
            this.Text = "Export Domain(s)";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Gets the selected domains.
        /// </summary>
        /// <returns></returns>
        public List<PcHostGui.Templates.Domain_Templates.DomainTemplate> GetSelectedDomains()
        {
            List<PcHostGui.Templates.Domain_Templates.DomainTemplate> domains = new List<PcHostGui.Templates.Domain_Templates.DomainTemplate>();

            // The cast holds because PopulateList adds only DomainTemplate objects. Results follow
            // list order, which is sorted by DomainID. With nothing checked, the list is empty.
            foreach (PcHostGui.Templates.Domain_Templates.DomainTemplate domain in lstMain.CheckedItems)
            {
                domains.Add(domain);
            }

            return domains;
        }

        /// <summary>
        /// Tries the export selected domains.
        /// </summary>
        public void TryExportSelectedDomains()
        {
            //Create our document
            XmlDocument document = new XmlDocument();

            //Add our root
            document.AppendChild(document.CreateElement(XmlDomainRoot));

            //For each domain, export and write.
            foreach (Templates.Domain_Templates.DomainTemplate domain in GetSelectedDomains())
            {
                // With an empty selection the loop does nothing, and the saved file holds only an
                // empty Domains root.
                ExportOneDomain(domain, document.DocumentElement);
            }

            //Save.
            document.Save(OutputFile);
        }

        /// <summary>
        /// Wrapper around TryExportSelectedDomains
        /// </summary>
        public void ExportSelectedDomains()
        {
            try
            {
                // Any exception from loading, building or saving is shown in a message box and
                // then swallowed, so the caller is never told. Save is the last step, so a failure
                // earlier than that writes no file.
                TryExportSelectedDomains();
            }
            catch (Exception e)
            {
                MessageBox.Show((IWin32Window)this, String.Format("Domain export has failed! {0}", e.Message), "Domain Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Exports one domain into the document being assembled.
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="rootElement"></param>
        private void ExportOneDomain(Templates.Domain_Templates.DomainTemplate domain, XmlElement rootElement)
        {
            //Load everything from the device into the profile
            ImportExportProfile profile = new ImportExportProfile();
            // A fresh profile is made for each domain so that loaded values never carry over from
            // one domain to the next. Dirty values are reverted before export so the element
            // reflects what was read from the device. The domain element is attached to the root
            // only after its Dests child has been filled.
            profile.LoadAllFromDevice(domain);

            //Create our domain element
            XmlElement domainElement = rootElement.OwnerDocument.CreateElement(XmlDomainElementName);

            //Clear all checked values.
            BatchOperationEngine.RevertAllDirty(domain, profile);

            //Export.
            ImportExportEngine.ExportToElement(domain, profile, domainElement);

            //Export dests
            ExportDests(domain, domainElement);

            //Add to the root.
            rootElement.AppendChild(domainElement);
        }

        /// <summary>
        /// Exports the dests from the domain into the domainElement.
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="domainElement"></param>
        private void ExportDests(Templates.Domain_Templates.DomainTemplate domain, XmlElement domainElement)
        {
            //Create our root element
            XmlElement destRoot = domainElement.OwnerDocument.CreateElement(XmlDestRoot);

            //Iterate through all dests
            foreach (Templates.Dest_Templates.DestTemplate dest in domain.GetAllDests())
            {
                //Load.
                ImportExportProfile profile = new ImportExportProfile();
                // Each destination follows the same load, revert and export steps as its domain,
                // each with its own new profile.
                profile.LoadAllFromDevice(dest);

                //Create our dest element
                XmlElement destElement = domainElement.OwnerDocument.CreateElement(XmlDestElementName);

                //Clear dirt.
                BatchOperationEngine.RevertAllDirty(dest, profile);

                //Export into destElement.
                ImportExportEngine.ExportToElement(dest, profile, destElement);

                //Add to root.
                destRoot.AppendChild(destElement);
            }

            //Append root.
            domainElement.AppendChild(destRoot);
        }   

        /// <summary>
        /// Populates the export list.
        /// </summary>
        private void PopulateList()
        {
            //Get List
            List<Templates.Domain_Templates.DomainTemplate> domains = olt.GetAllDomains();

            //Sort
            domains.Sort(delegate(Templates.Domain_Templates.DomainTemplate d1, Templates.Domain_Templates.DomainTemplate d2)
            {
                // CompareTo orders the list ascending, so domain IDs 7, 2 and 5 are listed as 2,
                // 5, 7.
                return d1.DomainID.CompareTo(d2.DomainID);
            });

            //Add them all.
            foreach (Templates.Domain_Templates.DomainTemplate domain in domains)
            {
                // The template objects themselves are stored in the list, which lets
                // GetSelectedDomains cast them back. The text shown for each row comes from the
                // object's ToString.
                lstMain.Items.Add(domain);
            }
        }

        /// <summary>
        /// Gets the output file.
        /// </summary>
        public string OutputFile
        {
            get
            {
                // Returns the text exactly as typed, with no check that the path is valid or
                // writable.
                return txtFile.Text;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Title = "Select an Output File";
            dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";

            //Set intial as current if possile.
            if (File.Exists(txtFile.Text))
            {
                // An existing file is preselected in the dialog; otherwise the dialog opens in the
                // startup folder. The text box changes only when the user confirms with OK.
                dlg.FileName = txtFile.Text;
            }
            else
            {
                dlg.InitialDirectory = Application.StartupPath;
            }

            //Set text on ok.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtFile.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// This handler runs before the OK result closes the dialog. The path is therefore stored
        /// even if no export follows or the export fails.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            //Store path.
            Settings.Current.SetGenericParameter("DomainXmlPath", txtFile.Text);
            Settings.Current.Save();
        }
    }
}
