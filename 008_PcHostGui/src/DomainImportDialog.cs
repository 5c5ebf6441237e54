/*
 * Lets the user pick an XML file of domain definitions, lists the domains it holds with check
 * boxes, and adds the checked ones to the current OLT through the StateManager, optionally with
 * their dests. Each edit of the path reloads the file. GetDomainsFromFile builds one LoadedDomain
 * per Domain element, and PopulateList mirrors them in the same order, so list index i matches
 * domains[i]. Domains whose remapped ID already exists are shown as indeterminate and cannot be
 * checked. After the dialog closes, FullyImportDomains reads the check states, remaps each ID and
 * adds the domain followed by its dests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PcHostGui.Panels;
using PcHostGui.Templates;
using System.Xml;
using System.IO;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.Domain_Templates;

namespace PcHostGui
{
    public class DomainImportDialog : Form
    {
        private const string XmlDomainRoot = "Domains";
        private const string XmlDomainElementName = "Domain";
        private const string XmlDestRoot = "Dests";
        private const string XmlDestElementName = "Dest";

        private System.ComponentModel.IContainer components = null;
        private CheckedListBox lstMain;
        private TextBox txtFile;
        private Button btnBrowse;
        private Label lblFile;
        private Button btnImport;
        private Button btnCancel;
        private Label lblPick;

        private StateManager stateManager;
        /// <summary>
        /// When false, Dests elements are ignored and every LoadedDomain keeps an empty dest list.
        /// </summary>
        private bool includeDests;

        // Dispose the components
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer Generated Code
        private void InitializeComponent()
        {
            // Build the form's components
            lstMain = new CheckedListBox();
            txtFile = new TextBox();
            btnBrowse = new Button();
            lblFile = new Label();
            btnImport = new Button();
            btnCancel = new Button();
            lblPick = new Label();

            this.SuspendLayout();

            // 
            // lstMain
            // 
            lstMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstMain.CheckOnClick = true;
            lstMain.FormattingEnabled = true;
            lstMain.IntegralHeight = false;
            lstMain.Location = new System.Drawing.Point(12, 69);
            lstMain.Name = "lstMain";
            lstMain.Size = new System.Drawing.Size(285, 176);
            lstMain.TabIndex = 2;
            lstMain.ItemCheck += new ItemCheckEventHandler(lstMain_ItemCheck);
            // 
            // txtFile
            // 
            txtFile.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            txtFile.Location = new System.Drawing.Point(12, 25);
            txtFile.Name = "txtFile";
            txtFile.Size = new System.Drawing.Size(204, 20);
            txtFile.TabIndex = 0;
            txtFile.TextChanged += new System.EventHandler(txtFile_TextChanged);
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnBrowse.Location = new System.Drawing.Point(222, 23);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(75, 23);
            btnBrowse.TabIndex = 1;
            btnBrowse.Text = "Browse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            // 
            // lblFile
            // 
            lblFile.AutoSize = true;
            lblFile.Location = new System.Drawing.Point(9, 9);
            lblFile.Name = "lblFile";
            lblFile.Size = new System.Drawing.Size(97, 13);
            lblFile.TabIndex = 0;
            lblFile.Text = "Select an input file:";
            // 
            // btnImport
            // 
            btnImport.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnImport.DialogResult = DialogResult.OK;
            btnImport.Location = new System.Drawing.Point(138, 251);
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(75, 23);
            btnImport.TabIndex = 3;
            btnImport.Text = "Import";
            btnImport.UseVisualStyleBackColor = true;
            btnImport.Click += new System.EventHandler(btnImport_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(219, 251);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblPick
            // 
            lblPick.AutoSize = true;
            lblPick.Location = new System.Drawing.Point(9, 53);
            lblPick.Name = "lblPick";
            lblPick.Size = new System.Drawing.Size(184, 13);
            lblPick.TabIndex = 0;
            lblPick.Text = "Select one or more domains to import:";
            // 
            // DomainImportDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AcceptButton = btnImport;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(309, 286);
            this.Controls.Add(lstMain);
            this.Controls.Add(txtFile);
            this.Controls.Add(btnBrowse);
            this.Controls.Add(lblFile);
            this.Controls.Add(btnImport);
            this.Controls.Add(btnCancel);
            this.Controls.Add(lblPick);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "DomainImportDialog";
            this.Text = "Import Domain(s)";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// The file to be used for the import.
        /// </summary>
        public string OutputFile
        {
            get { return txtFile.Text; }
        }

        /// <summary>
        /// Replaced or cleared on every path change; GetImportedDomains relies on its order when it
        /// reads check states by index.
        /// </summary>
        private List<LoadedDomain> domains = new List<LoadedDomain>();

        /// <summary>
        /// Initializes a new instance of the DomainImportDialog class.
        /// </summary>
        /// <param name="stateManager">The state manager</param>
        public DomainImportDialog(StateManager stateManager, bool includeDests)
        {
            this.stateManager = stateManager;
            this.includeDests = includeDests;

            // The TextChanged handler is wired here, so setting the path below already loads and
            // lists the file. stateManager and includeDests must be assigned first because that
            // load uses them.
            InitializeComponent();

            var prevPath = Settings.Current.GetGenericParameter("DomainXmlPath");
            // Without a saved path, the dialog falls back to domains.xml in the application
            // folder.
            if (prevPath == null) prevPath = Path.Combine(Application.StartupPath, "domains.xml");
            txtFile.Text = prevPath;
        }

        /// <summary>
        /// Imports domains into the current OLT after showing the import window.
        /// </summary>
        public void FullyImportDomains()
        {
            foreach (var domain in GetImportedDomains())
            {
                PostProcessDomain(domain);
                // The domain is added before its dests because each dest is added against it.
                stateManager.AddDomain(domain.Domain);

                foreach (var dest in domain.Dests)
                {
                    stateManager.AddDest(dest, domain.Domain);
                }
            }
        }

        /// <summary>
        /// Gets the domains from the list that want to be imported.
        /// </summary>
        /// <returns></returns>
        private List<LoadedDomain> GetImportedDomains()
        {
            var domainList = new List<LoadedDomain>();
            for (var i = 0; i < domains.Count; i++)
            {
                // Unchecked entries are skipped, and so are indeterminate ones, which are the
                // domains that already exist.
                if (lstMain.GetItemCheckState(i) == CheckState.Checked) domainList.Add(domains[i]);
            }
            return domainList;
        }

        /// <summary>
        /// Prevents indeterminate items from becoming checked.
        /// </summary>
        private void lstMain_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Keeps indeterminate items locked in that state, so a click cannot turn a conflicting
            // domain into a checked one.
            if (e.CurrentValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Indeterminate;
            }
        }

        /// <summary>
        /// Opens a browse dialog to choose an xml file to load domains from.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Title = "Select an Input File";
            dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            if (File.Exists(txtFile.Text))
            {
                dialog.FileName = txtFile.Text;
            }
            else
            {
                dialog.InitialDirectory = Application.StartupPath;
            }

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                txtFile.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Loads the domains from the currently selected file.
        /// </summary>
        private void txtFile_TextChanged(object sender, EventArgs e)
        {
            // Runs on each edit of the path, so a partly typed path gives null and leaves the list
            // empty and disabled until a real domain file is named.
            var loaded = GetDomainsFromFile(txtFile.Text);
            if (loaded == null)
            {
                // The file wasn't a proper domain xml
                domains.Clear();
            }
            else
            {
                domains = loaded;
            }
            PopulateList();
        }

        private List<LoadedDomain> GetDomainsFromFile(string fileName)
        {
            if (!File.Exists(fileName)) return null;

            try
            {
                var doc = new XmlDocument();
                // Stops the loader from fetching external resources referenced by the file, such
                // as a DTD.
                doc.XmlResolver = null;
                doc.Load(fileName);

                if (doc.DocumentElement.Name != XmlDomainRoot) return null;

                var domains = new List<LoadedDomain>();
                // The foreach casts each child to XmlElement, so a non-element child such as a
                // comment throws, and the catch turns that into null.
                foreach (XmlElement n in doc.DocumentElement.ChildNodes)
                {
                    // Any child other than Domain rejects the whole file, unlike GetDestsFromXml,
                    // which skips foreign children.
                    if (n.Name != XmlDomainElementName) return null;
                    domains.Add(GetDomainFromXml(n));
                }

                return domains;
            }
            catch
            {
                return null;
            }
        }

        private LoadedDomain GetDomainFromXml(XmlElement domainElement)
        {
            var dom = new DomainTemplate(stateManager.Olt);
            var profile = new ImportExportProfile();
            // Loading every parameter from the device first gives values missing from the XML a
            // defined value; the import then overwrites the ones present.
            profile.LoadAllFromDevice(dom);
            ImportExportEngine.ImportFromElement(dom, profile, domainElement);
            dom.CurrentState = DomainTemplate.State.PendingAdd;// Have to do this otherwise the import seems to overwrite parameters like DL, US
            var loaded = new LoadedDomain(dom);

            if (includeDests)
            {
                // Find the dests child from the domain XML
                XmlElement destsRoot = null;
                // Only the first Dests child is used.
                foreach (XmlElement n in domainElement.ChildNodes)
                {
                    if (n.Name == XmlDestRoot)
                    {
                        destsRoot = n;
                        break;
                    }
                }

                if (destsRoot != null)
                {
                    loaded.Dests.AddRange(GetDestsFromXml(destsRoot, dom));
                }
            }

            return loaded;
        }

        private List<DestTemplate> GetDestsFromXml(XmlElement destsRoot, DomainTemplate dom)
        {
            var dests = new List<DestTemplate>();
            foreach (XmlElement n in destsRoot.ChildNodes)
            {
                if (n.Name != XmlDestElementName) continue;

                var dest = new DestTemplate(dom);
                // Use an import profile so we can be sure all parameters exist in the profile
                var profile = new ImportExportProfile();
                profile.LoadAllFromDevice(dest);
                ImportExportEngine.ImportFromElement(dest, profile, n);
                dests.Add(dest);
            }

            return dests;
        }

        /// <summary>
        /// Refreshes the list based on the domain collection.
        /// </summary>
        private void PopulateList()
        {
            if (domains.Count == 0)
            {
                lstMain.Enabled = false;
                lblPick.Enabled = false;
                btnImport.Enabled = false;
                lstMain.Items.Clear();
                return;
            }

            lstMain.Enabled = true;
            lblPick.Enabled = true;
            btnImport.Enabled = true;
            lstMain.BeginUpdate();
            lstMain.Items.Clear();

            foreach (var dom in domains)
            {
                // Check the ID that PostProcessDomain will give the domain when it is imported.
                var id = dom.Domain.DomainID;
                // Same remap as PostProcessDomain: ID 1025 and IDs 1026 to 5119 keep their value,
                // and any other ID gets 1026 added. For example, 5 becomes 1031 and 6000 becomes
                // 7026. The remapped ID is the one checked for conflicts.
                if (id != 1025 && (id < 1026 || id > 5119)) id += 1026;
                if (stateManager.Olt.FindDomain(id) == null)
                {
                    // The LoadedDomain itself is stored, so its ToString supplies the shown text.
                    lstMain.Items.Add(dom, CheckState.Checked);
                }
                else
                {
                    // A formatted string is stored instead of the domain, and the indeterminate
                    // state keeps it out of the import.
                    lstMain.Items.Add(string.Format("{0} (Cannot Import -- Already Exists)", dom), CheckState.Indeterminate);
                }
            }

            lstMain.EndUpdate();
        }

        private static void PostProcessDomain(LoadedDomain domain)
        {
            var id = domain.Domain.DomainID;
            if (id != 1025 && (id < 1026 || id > 5119))
            {
                // The remap is written into the domain's parameters in place; FullyImportDomains
                // calls this once per domain, right before adding it.
                domain.Domain.Params.DomainID += 1026;
            }
        }

        // Save the previously-used file in the settings
        private void btnImport_Click(object sender, EventArgs e)
        {
            // The button's DialogResult closes the dialog after this handler runs; the path stored
            // here is what the constructor restores next time.
            Settings.Current.SetGenericParameter("DomainXmlPath", txtFile.Text);
            Settings.Current.Save();
        }

        private class LoadedDomain
        {
            public DomainTemplate Domain { get; private set; }
            public List<DestTemplate> Dests { get; private set; }

            public LoadedDomain(DomainTemplate domain)
            {
                Domain = domain;
                Dests = new List<DestTemplate>();
            }

            public override string ToString()
            {
                // Without dests only the label is shown; with 3 dests, the label is followed by "
                // (3 dests)".
                if (Dests.Count == 0) return Domain.GetLabelString();
                return string.Format("{0} ({1} dests)", Domain.GetLabelString(), Dests.Count);
            }
        }
    }
}
