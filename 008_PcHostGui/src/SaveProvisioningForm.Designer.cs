namespace PcHostGui {
	public class SaveProvisioningForm : FormMultiStep {
		private System.ComponentModel.IContainer                    components;
		private PcHostGui.Templates.FirstClassDeviceTemplate        device;
		private System.Windows.Forms.TextBox                        saveFileBox;
		private ProvisioningPickerControl                           picker;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
		  if (disposing && (components != null))
		  {
		    components.Dispose();
		  }
		  base.Dispose(disposing);
		}

		private void InitializeComponent() {
		  this.SuspendLayout();
		  // SaveProvisioningForm
		  this.ClientSize = new System.Drawing.Size(604, 387);
		  this.Name = "SaveProvisioningForm";
		  this.ResumeLayout(false);

		}

		public SaveProvisioningForm(Templates.FirstClassDeviceTemplate template) : base(new string[]{"Select Data to Save", "Select a File Name", "Write Data to File"}) {
		  device = template;
		  Text = "Save Network Configuration";
		  InitializeComponent();
		}

		protected override void OnCurrentStepChanged(int curStep) {
		  try {
		    switch(curStep) {
		    case 0:
		      picker = new ProvisioningPickerControl(device);
		      picker.SetModifyPriveledge(true);
		      InstallControl(picker); 
		      break;
		    case 1:
		      InstallSaveLocationLabel();
		      break;
		    case 2:
		      DoRevertAll();
		      DoSave();
		      InstallDoneLabel(); break;
		    }
		  }catch(System.Exception e){
		    System.Windows.Forms.MessageBox.Show(
		        this,
		        string.Format("An error has occurred while saving! {0}", e.Message),
		        "An Error Has Occurred",
		        System.Windows.Forms.MessageBoxButtons.OK,
		        System.Windows.Forms.MessageBoxIcon.Exclamation);
		    Close();
		  }
		}

		private ImportExportProfile GetProfile() {
		  return picker.GetCurrentProfile();
		}

		private string GetSaveFile() {
		  return saveFileBox.Text;
		}

		private void InstallDoneLabel() {
		  System.Windows.Forms.Label label         = new System.Windows.Forms.Label();
		  label.TextAlign                          = System.Drawing.ContentAlignment.MiddleCenter;
		  label.Text                               = string.Format("Done! Your data has been saved to {0}!", GetSaveFile());
		  InstallControl(label);
		}

		private void InstallSaveLocationLabel() {
		  System.Windows.Forms.Panel panel     = new System.Windows.Forms.Panel();
		  saveFileBox                          = new System.Windows.Forms.TextBox();
		  saveFileBox.Width                    = 220;
		  saveFileBox.Location                 = new System.Drawing.Point(129, 4);
		  saveFileBox.Text                     = System.IO.Path.Combine(ImportExportEngine.NetworkSavesFolder,GetProfile().Name+"_"+device.GetIDString()+".xml");

		  System.Windows.Forms.Label label     = new System.Windows.Forms.Label();
		  label.TextAlign                      = System.Drawing.ContentAlignment.MiddleLeft;
		  label.Text                           = "Select an output file:";
		  label.Size                           = new System.Drawing.Size(125, saveFileBox.Height);
		  label.Location                       = new System.Drawing.Point(4, 4);

		  System.Windows.Forms.Button button   = new System.Windows.Forms.Button();
		  button.BackColor                     = System.Drawing.SystemColors.Control;
		  button.Text                          = "Browse";
		  button.Height                        = saveFileBox.Height;
		  button.Location                      = new System.Drawing.Point(saveFileBox.Right + 4, saveFileBox.Top);
		  button.Click                        += delegate(object sender, System.EventArgs e) {
		    System.Windows.Forms.SaveFileDialog saveXmlDialog = new System.Windows.Forms.SaveFileDialog();
		    saveXmlDialog.Filter                              = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
		    if(System.IO.File.Exists(saveFileBox.Text)){
		      saveXmlDialog.FileName                          = saveFileBox.Text;
		    }else if(System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(saveFileBox.Text))){
		      saveXmlDialog.InitialDirectory                  = System.IO.Path.GetDirectoryName(saveFileBox.Text);
		    }
		    saveXmlDialog.Title                               = "Select an XML File";
		    if(saveXmlDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
		      saveFileBox.Text                                = saveXmlDialog.FileName;
		    }
		  };

		  panel.Controls.Add(saveFileBox);
		  panel.Controls.Add(label);
		  panel.Controls.Add(button);
		  InstallControl(panel);

		  saveFileBox.Anchor = System.Windows.Forms.AnchorStyles.Top    | System.Windows.Forms.AnchorStyles.Left | 
		      System.Windows.Forms.AnchorStyles.Right;
		  button.Anchor      = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		}

		private void DoRevertAll() {
		  BatchOperationEngine.RevertAllDirty(device, GetProfile());
		}

		private void DoSave() {
		  ImportExportEngine.Export(device, GetProfile(), GetSaveFile());
		}
	}
}
