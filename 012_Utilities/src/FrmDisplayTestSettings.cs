/*
 * Builds a settings editor at run time by reflecting over the fields of a SettingsHolderBase, in
 * the order FieldGetter.GetFieldsInDeclareOrder returns them, and creating one control per field
 * chosen by the field's type. Each control keeps its FieldInfo in Tag, so one handler per control
 * kind can write the edited value straight into the held settings object and enable Apply.
 * RefreshSettings works the other way and pushes field values into the controls. Nothing is saved
 * until ApplySettings calls Save. Controls are built in the Load handler, which needs toDisplay
 * set, and only the one-argument constructor sets it. Firmware fields also get a context menu
 * built from directory listings.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace Utilities
{
	public class FrmDisplayTestSettings : Form
	{
		/// <summary>
		/// Owns the tooltip component so that Dispose releases it with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Button btnDefault;
		private System.Windows.Forms.Button btnInvert;
		/// <summary>
		/// Holds the designer tooltips for the bottom buttons and also, set in tx_TextChanged, the
		/// full text of each string box.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTipper;

		/// <summary>
		/// The live object that every change handler writes into; Default and Refresh replace it
		/// with a new instance, so handlers read this field on each event rather than keeping a
		/// reference.
		/// </summary>
		SettingsHolderBase toDisplay;

		/// <summary>
		/// Maps the "Custom" menu item to the target TextBox and the "Pick" menu item to the button
		/// that opened the menu.
		/// </summary>
		System.Collections.Hashtable menuHash = new System.Collections.Hashtable();

		public FrmDisplayTestSettings()
		{
			InitializeComponent();
		}

		public FrmDisplayTestSettings(SettingsHolderBase ts)
		{
			toDisplay = ts;
			// Values are loaded before any control exists; the controls only read them when
			// CreateControls runs from Load.
			toDisplay.Reload();
			InitializeComponent();
		}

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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.btnDefault = new System.Windows.Forms.Button();
			this.btnInvert = new System.Windows.Forms.Button();
			this.toolTipper = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(56, 568);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(48, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.toolTipper.SetToolTip(this.btnCancel, "Closes without saving settings.");
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(4, 568);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(44, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.toolTipper.SetToolTip(this.btnOk, "Saves settings then closes.");
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(112, 568);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(44, 23);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Apply";
			this.toolTipper.SetToolTip(this.btnApply, "Saves current settings.");
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(164, 568);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(52, 23);
			this.btnRefresh.TabIndex = 3;
			this.btnRefresh.Text = "Refresh";
			this.toolTipper.SetToolTip(this.btnRefresh, "Reloads settings from backing store.");
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new System.Drawing.Point(224, 568);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(52, 23);
			this.btnDefault.TabIndex = 4;
			this.btnDefault.Text = "Default";
			this.toolTipper.SetToolTip(this.btnDefault, "Sets the default settings.");
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// btnInvert
			// 
			this.btnInvert.Location = new System.Drawing.Point(284, 568);
			this.btnInvert.Name = "btnInvert";
			this.btnInvert.Size = new System.Drawing.Size(52, 23);
			this.btnInvert.TabIndex = 5;
			this.btnInvert.Text = "Invert";
			this.toolTipper.SetToolTip(this.btnInvert, "Inverts  checkboxes.");
			this.btnInvert.Click += new System.EventHandler(this.btnInvert_Click);
			// 
			// FrmDisplayTestSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(348, 593);
			this.Controls.Add(this.btnInvert);
			this.Controls.Add(this.btnDefault);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.Name = "FrmDisplayTestSettings";
			this.Text = "FrmDisplayTestSettings";
			this.Load += new System.EventHandler(this.FrmDisplayTestSettings_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Sizes the checkbox to fit its text wrapped at the given width, rounding the measured
		/// height half up and then adding 15 pixels; a measured 13.4 becomes 13, then 28.
		/// </summary>
		CheckBox GetCheckBox(int width, string text)
		{
			CheckBox cb = new CheckBox();
			cb.Text = text;
			cb.Width = width;
			cb.Height = (int)(cb.CreateGraphics().MeasureString(cb.Text, cb.Font, cb.Width).Height + 0.5);
			cb.Height += 15;
			return cb;
		}

		/// <summary>
		/// Same measuring as GetCheckBox but with no padding, so a label's Width always equals the
		/// width passed in.
		/// </summary>
		Label GetLabel(int width, string text)
		{
			Label cb = new Label();
			cb.Text = text;
			cb.Width = width;
			cb.Height = (int)(cb.CreateGraphics().MeasureString(cb.Text, cb.Font, cb.Width).Height + 0.5);
			return cb;
		}

		/// <summary>
		/// Pairs a firmware file with the text box that should receive its path when the matching
		/// menu item is clicked.
		/// </summary>
		public class FileInfoAndTextBoxHolder
		{
			public FileInfo File;
			public TextBox Text;
			public FileInfoAndTextBoxHolder(FileInfo file, TextBox text)
			{
				this.File = file;
				this.Text = text;
			}
		}

		/// <summary>
		/// Lays fields out in columns 250 wide from (5,5), stacking each one below the last and
		/// starting a new column once currY passes 500; height keeps the lowest bottom edge across
		/// all columns so the buttons can sit below it.
		/// </summary>
		void CreateControls()
		{
			int currY = 5;
			int currX = 5;
			int width = 250;

			int height = 0;
			Type type = toDisplay.GetType();

			foreach(FieldInfo fi in FieldGetter.GetFieldsInDeclareOrder(type) )
			{
				FieldDisplayInfoAttribute attr;

				// Only the first FieldDisplayInfoAttribute declared directly on the field is used;
				// when there is none, the field name serves as the caption.
				if (fi.GetCustomAttributes(typeof(FieldDisplayInfoAttribute), false).Length != 0)
				{
					attr = (FieldDisplayInfoAttribute)fi.GetCustomAttributes(typeof(FieldDisplayInfoAttribute), false)[0];
				}
				else
				{
					attr = null;
				}

				if (fi.FieldType == typeof(Boolean))
				{
					CheckBox cb;

					if( attr == null )
						cb = GetCheckBox(width, fi.Name);
					else
						cb = GetCheckBox(width, attr.ParamDescription);

					cb.Name = fi.Name;
					cb.Left = currX;
					cb.Top = currY;
					// The FieldInfo in Tag is how RefreshSettings and Checkbox_CheckChanged find
					// the field this box edits.
					cb.Tag=  fi;

					cb.CheckedChanged += new EventHandler(Checkbox_CheckChanged);

					currY = cb.Bottom;
					this.Controls.Add(cb);
				}
				else if (fi.FieldType ==  typeof(string))
				{
					// A chooser reserves 35 pixels for a Pick button: the label is 250-100-35=115
					// wide and the box 250-115-35=100, while without a chooser they are 150 and
					// 100.
					bool hasChooser = attr is FieldDisplayInfoFileString || attr is FieldDisplayInfoFirmwareString;

					TextBox tx =new TextBox();
					tx.Name = fi.Name;
					Label lbl;

					if( attr == null )
						lbl = GetLabel(width - 100 - (hasChooser ? 35: 0),fi.Name);
					else
						lbl = GetLabel(width - 100 - (hasChooser ? 35: 0),attr.ParamDescription);
			
					tx.Width = width - lbl.Width - (hasChooser ? 35: 0);
					tx.Height =  15;

					// Making the label at least as tall as the box lets currY advance past both
					// with lbl.Bottom.
					lbl.Height = Math.Max(tx.Height, lbl.Height);

					lbl.Left = currX;
					tx.Left = lbl.Left + lbl.Width;

					lbl.Top = currY;
					tx.Top = currY;

					tx.Tag=  fi;
					tx.TextChanged += new EventHandler(tx_TextChanged);

					this.Controls.Add(tx);
					this.Controls.Add(lbl);

					if( hasChooser )
					{
						Button btn = new Button();
						btn.Width = 35;
						btn.Left = tx.Right;
						btn.Height = 17;
						btn.Top =  lbl.Top;
						btn.Text = "Pick";
						// The Pick handlers use this Tag to find the box they fill, and a non-null
						// Tag also keeps this button out of the bottom-row move in CreateControls.
						btn.Tag = tx;

						if (attr is FieldDisplayInfoFileString)
						{
							btn.Click += new EventHandler(chooseFil_Click);
						}
						else if( attr is FieldDisplayInfoFirmwareString )
						{
							btn.Click += new EventHandler(chooseFirm_Click);
						}
						this.Controls.Add(btn);
					}

					currY = lbl.Bottom;
				}
				else if (fi.FieldType ==  typeof(ushort) || fi.FieldType ==  typeof(byte) ||
						 fi.FieldType ==  typeof(Int16) ||  fi.FieldType ==  typeof(Int32) || 
						 fi.FieldType ==  typeof(uint ) || fi.FieldType ==  typeof(double))
				{
					NumericUpDown numUpD = new NumericUpDown();
				
					if( attr is FieldDisplayInfoNumericUpdownAttribute )
					{
						numUpD.Hexadecimal = ((FieldDisplayInfoNumericUpdownAttribute)attr).DisplayHex;
					}

					if (fi.FieldType ==  typeof(double))
					{
						// A double gets the full decimal range and five decimal places, since it
						// has no integer bounds to read.
						numUpD.Maximum = decimal.MaxValue;
						numUpD.Minimum = decimal.MinValue;
						numUpD.DecimalPlaces = 5;
					}
					else
					{
						// Integer types take their range from their static MaxValue and MinValue
						// fields, so a byte field gets 0 to 255 and the box cannot hold a value
						// that the conversion in NumUpDown_ValueChanged would overflow.
						numUpD.Maximum = Convert.ToDecimal(fi.FieldType.GetField("MaxValue").GetValue(null));
						numUpD.Minimum = Convert.ToDecimal(fi.FieldType.GetField("MinValue").GetValue(null));
					}

					numUpD.Name = fi.Name;

					Label lbl;

					if( attr == null )
						lbl = GetLabel(width - 80,fi.Name);
					else
						lbl = GetLabel(width - 80,attr.ParamDescription);
			
					// The label is 170 wide, which leaves 80 for the up-down box.
					numUpD.Width = width - lbl.Width;
					numUpD.Height =  15;

					lbl.Height = Math.Max(numUpD.Height, lbl.Height);

					lbl.Left = currX;
					numUpD.Left = lbl.Left + lbl.Width;

					lbl.Top = currY;
					numUpD.Top = currY;

					numUpD.Tag=  fi;
					numUpD.ValueChanged += new EventHandler(NumUpDown_ValueChanged);

					// Typing raises KeyPress before the typed text becomes Value, so Apply is
					// enabled as soon as a key is pressed.
					numUpD.KeyPress += new KeyPressEventHandler(numUpD_KeyPress);
					numUpD.Validated += new EventHandler(numUpD_Validated);

					this.Controls.Add(numUpD);
					this.Controls.Add(lbl);
					currY = lbl.Bottom;
				}
				else if (fi.FieldType.IsEnum)
				{
					Label lbl = null;

					if( attr != null )
					{
						lbl = GetLabel(width/2, attr.ParamDescription);
					}
					else
					{
						lbl = GetLabel(width/2, fi.Name);
					}

					lbl.Left = currX;
					lbl.Top = currY;
					currY = lbl.Bottom;

					ComboBox comboBox = new ComboBox();
					comboBox.Tag = fi;
					comboBox.Width = width - lbl.Width;
					comboBox.Top = lbl.Top;
					comboBox.Left = lbl.Right;
					// DropDownList allows only the listed enum members; the items are boxed enum
					// values, so RefreshSettings can select one by assigning the field value.
					comboBox.DropDownStyle = ComboBoxStyle.DropDownList;

					foreach (Object val in Enum.GetValues(fi.FieldType))
					{
						comboBox.Items.Add(val);
					}

					comboBox.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);

					this.Controls.Add(lbl);
					this.Controls.Add(comboBox);
					// Takes whichever of label and combo box ends lower, because the two sit side
					// by side.
					currY = Math.Max(lbl.Bottom, comboBox.Bottom);
				}
				else if(fi.FieldType == typeof(Utilities.IpAddress))
				{
					Label lbl = null;

					if( attr != null )
					{
						lbl = GetLabel(width-80,attr.ParamDescription);
					}
					else
					{
						lbl = GetLabel(width-80,fi.Name);
					}

					lbl.Left = currX;
					lbl.Top = currY;
					currY = lbl.Bottom;
					this.Controls.Add(lbl);

					// The address control sits under its label at the column's left edge and keeps
					// its own size, so currY advances by its full height.
					CompactIpV4Control box = new CompactIpV4Control();
					box.Left = currX;
					box.Top = currY;
					currY = box.Bottom;
					box.Tag = fi;
					box.AddressChanged += new EventHandler(IpAddressControlChanged);
					this.Controls.Add(box);
				}
				else if(fi.FieldType == typeof(Utilities.Ipv6Address))
				{
					Label lbl = null;
                    
					if( attr != null )
					{
						lbl = GetLabel(width- 80, attr.ParamDescription);
					}
					else
					{
						lbl = GetLabel(width-80, fi.Name);
					}

					lbl.Left = currX;
					lbl.Top = currY;
					currY = lbl.Bottom;
					this.Controls.Add(lbl);

					Ipv6AddressControl box = new Ipv6AddressControl();
					box.Left = currX;
					box.Top = currY;
					currY = box.Bottom;
					box.Tag = fi;
					box.AddressChanged += new EventHandler(Ipv6AddressControlChanged);
					this.Controls.Add(box);
				}
				else if (fi.FieldType ==  typeof(Utilities.MacAddress))
				{
					MacAddrControl macCtrl = new MacAddrControl();
					macCtrl.Name = fi.Name;
					Label lbl;

					if( attr == null )
						lbl = GetLabel(width - 80,fi.Name);
					else
						lbl = GetLabel(width - 80,attr.ParamDescription);
			
					macCtrl.Width = width - lbl.Width;
					macCtrl.Height =  15;

					lbl.Height = Math.Max(macCtrl.Height, lbl.Height);

					lbl.Left = currX;
					macCtrl.Left = lbl.Left + lbl.Width;

					lbl.Top = currY;
					macCtrl.Top = currY;

					macCtrl.Tag=  fi;
					macCtrl.TextChanged += new EventHandler(macCtrl_TextChanged);

					this.Controls.Add(macCtrl);
					this.Controls.Add(lbl);
					currY = lbl.Bottom;
				}
				else
				{
					// Any other type needs a SettingEditorAttribute naming a Control type that
					// implements ISettingEditor; without one, the form reports the field and
					// closes, and the return stops building further controls.
					Object[] objAr = fi.GetCustomAttributes(typeof(SettingEditorAttribute), true);

					if (objAr == null || objAr.Length == 0)
					{
						MessageBox.Show("Cannot display " + fi.Name + " of type " + fi.FieldType.ToString() );
						this.Close();
						return;
					}

					Object val = fi.GetValue(toDisplay);

					SettingEditorAttribute se = (SettingEditorAttribute)objAr[0];
					Type edType = se.SettingEditor;

					// The editor's constructor is chosen by the runtime type of the field's
					// current value, so the field must be non-null here.
					Control c = (Control)edType.GetConstructor(new Type[] { val.GetType() }).Invoke(new object[] { val } );
					

                    c.Name = fi.Name;
					ISettingEditor ised = (ISettingEditor)c;

					if( attr == null)
						ised.Label = fi.Name;
					else
						ised.Label = attr.ParamDescription;

					c.Width = width;
					c.Left = currX;
					c.Top = currY;

					c.Tag = fi;

					ised.ValueChanged += new EventHandler(GenericCtrl_Changed);

					this.Controls.Add(c);
					currY = c.Bottom;
				}

				height = Math.Max(height, currY);

				// Once a column passes 500 pixels the next field starts a new column 250 to the
				// right; the form width is then currX plus one column.
				if(currY > 500)
				{
					currY = 5;
					currX += width;
				}
			}

			this.Width = currX + width;

			foreach (Object item in this.Controls)
			{
				Control c = (Control)item;
				// Only the designer buttons have a null Tag, so Pick buttons are skipped. Each
				// goes to height+5 and the form ends 35 below, so a height of 480 puts the buttons
				// at top 485 and bottom 508, and the form height at 543.
				if(c is Button && c.Tag == null)
				{
					c.Top = height + 5;

					this.Height = c.Bottom + 35;
				}
			}

			// 350 keeps the whole button row visible, since Invert's right edge is at 336.
			this.Width = Math.Max(this.Width, 350);
			btnApply.Enabled = false;

			// Setting the values raises each control's change event, which writes the same value
			// back and turns Apply on again.
			RefreshSettings();
		}

		private void FrmDisplayTestSettings_Load(object sender, System.EventArgs e)
		{
			CreateControls();
			this.Text = "Configure " + toDisplay.SettingsFileName;
			// Disabled again here because the RefreshSettings call in CreateControls has just
			// re-enabled Apply through the change handlers.
			btnApply.Enabled = false;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Apply being enabled is the only record of unsaved edits. Cancel does not undo edits
			// already written into toDisplay; it only skips Save.
			if (btnApply.Enabled)
			{
				ApplySettings();
			}

			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			ApplySettings();
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			try 
			{
				string filename = toDisplay.SettingsFileName;
				// The settings object is rebuilt with the parameterless constructor before Reload.
				// This means fields missing from the store keep their defaults instead of values
				// edited in the dialog. If Reload throws, toDisplay keeps its current object and
				// the controls are not refreshed.
				SettingsHolderBase reloaded = (SettingsHolderBase)toDisplay.GetType().GetConstructor(new Type[] {}).Invoke(new object[] {});
				reloaded.SettingsFileName = filename;
				reloaded.Reload();
				toDisplay = reloaded;
			}		
			catch(Exception )
			{
				// Any failure to construct or reload is reported with this one message, and
				// toDisplay and the controls stay as they were.
				MessageBox.Show("There are no stored settings to reload!", "No settings to reload");
				return ;
			}

			RefreshSettings();
			// Cleared after RefreshSettings because its change events enable Apply even though the
			// values now match the store.
			btnApply.Enabled = false;
		}

		private void ApplySettings()
		{
			// Writes the current in-memory field values to the store; Apply stays off until the
			// next edit.
			toDisplay.Save();
			btnApply.Enabled = false;
		}


		private void EnableApplyButton(bool enable)
		{
			btnApply.Enabled = enable;
		}

		private ToolTip GetToolTip()
		{
			return toolTipper;
		}

		/// <summary>
		/// updates the control values with the values contained in the SettingsHolderBase
		/// </summary>
		private void RefreshSettings() 
		{
			// Each assignment below raises that control's change event, so the matching handler
			// writes the value back into toDisplay and enables Apply. Labels and buttons match no
			// branch, and ISettingEditor is tested last so the built-in control types match first.
			foreach (Control cb in this.Controls)
			{
				if (cb is CheckBox)
				{
					CheckBox ckBox = cb as CheckBox;
					FieldInfo fi = ckBox.Tag as FieldInfo;
					ckBox.Checked = (bool)fi.GetValue(toDisplay);
				} 
				else if (cb is NumericUpDown)
				{
					NumericUpDown numUpD = cb as NumericUpDown;
					FieldInfo fi = numUpD.Tag as FieldInfo;
					// Widening to decimal matches the Minimum and Maximum set in CreateControls
					// for the field's type.
					numUpD.Value = Convert.ToDecimal(fi.GetValue(toDisplay));
				}
				else if (cb is TextBox)
				{
					TextBox txtBox = cb as TextBox;
					FieldInfo fi = txtBox.Tag as FieldInfo;
					txtBox.Text = (string)fi.GetValue(toDisplay);
				}
				else if (cb is ComboBox)
				{
					ComboBox combBox = cb as ComboBox;
					FieldInfo fi = (FieldInfo)combBox.Tag;
					combBox.SelectedItem = fi.GetValue(toDisplay);
				}
				else if (cb is CompactIpV4Control)
				{
					CompactIpV4Control box = (CompactIpV4Control)cb;
					FieldInfo fi = (FieldInfo)box.Tag;
					
					box.Address = (Utilities.IpAddress)fi.GetValue(toDisplay);
				}
				else if (cb is Ipv6AddressControl)
				{
					Ipv6AddressControl box = (Ipv6AddressControl)cb;
					FieldInfo fi = (FieldInfo)box.Tag;
					
					box.Address = (Ipv6Address)fi.GetValue(toDisplay);
				}
				else if (cb is MacAddrControl)
				{
					MacAddrControl box = (MacAddrControl)cb;
					FieldInfo fi = (FieldInfo)box.Tag;

					box.Mac = (MacAddress)(fi.GetValue(toDisplay));
				}
				else if (cb is ISettingEditor)
				{
					ISettingEditor box = (ISettingEditor)cb;
					FieldInfo fi = (FieldInfo)cb.Tag;

					// Custom editors receive the raw field value and redraw themselves from it.
					box.RefreshControls(fi.GetValue(toDisplay));
				}
			}
		}

		/// <summary>
		/// sets the setting object with the value of the checkbox's value
		/// </summary>
		private void Checkbox_CheckChanged(object sender, System.EventArgs e)
		{
			CheckBox ckBox = sender as CheckBox;
			FieldInfo fi = ckBox.Tag as FieldInfo;
			fi.SetValue(toDisplay, ckBox.Checked);
			btnApply.Enabled= true;
		}

		/// <summary>
		/// sets the setting object with the value of the textBox
		/// </summary>
		private void tx_TextChanged(object sender, System.EventArgs e)
		{
			TextBox txtBox = sender as TextBox;
			// The tooltip shows the whole value, since the box may be only 100 pixels wide.
			toolTipper.SetToolTip(txtBox, txtBox.Text);
			FieldInfo fi = txtBox.Tag as FieldInfo;
			fi.SetValue(toDisplay, txtBox.Text);
			btnApply.Enabled= true;
		}

		/// <summary>
		/// creates a new default testSettings, discarding all previous settings
		/// </summary>

		private void btnDefault_Click(object sender, System.EventArgs e)
		{
			// Requires a public parameterless constructor on the settings type; the defaults it
			// sets become the new working object.
			SettingsHolderBase ts = (SettingsHolderBase)toDisplay.GetType().GetConstructor(new Type[] {}).Invoke(new object[] {});
			// Keeps the file name so that a later Save writes the defaults to the same store.
			ts.SettingsFileName = toDisplay.SettingsFileName;
			toDisplay = ts; 
			RefreshSettings();
			// Enabled because the defaults are not yet saved, which overrides what the
			// RefreshSettings events leave behind.
			btnApply.Enabled= true;
		}

		/// <summary>
		/// sets the setting object with the value of the numeric up down
		/// </summary>
		private void NumUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			NumericUpDown numUpD = sender as NumericUpDown;
			FieldInfo fi = numUpD.Tag as FieldInfo;
			// Converts the decimal back to the field's own type, for example 3.00000 to the double
			// 3.0 or to an int 3; the range limits set in CreateControls keep the value
			// convertible.
			fi.SetValue(toDisplay, Convert.ChangeType(numUpD.Value, fi.FieldType) );
			btnApply.Enabled= true;
		}

		void numUpD_Validated(object sender, System.EventArgs e)
		{
			string s = ((NumericUpDown)sender).Value.ToString();
		}



		/// <summary>
		/// set all checkboxes to the inverse of their current state
		/// </summary>
		private void btnInvert_Click(object sender, System.EventArgs e)
		{
			foreach (Control c in this.Controls)
			{
				if (c is CheckBox)
				{
					CheckBox ckBox = c as CheckBox;
					// Each toggle raises CheckedChanged, so every inverted field is written into
					// toDisplay and Apply is enabled.
					ckBox.Checked = !ckBox.Checked;
				} 
			}
		}

		private void chooseFil_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog dg = new OpenFileDialog();
			dg.Filter = "All Files|*.*";

			DialogResult res = dg.ShowDialog(); 

			if ((res == DialogResult.OK) && (dg.FileName != ""))
			{
				// A Pick button carries its TextBox in Tag; any other sender is looked up through
				// menuHash and expected to map to a button.
				if( sender is Button )
					((TextBox)(((Button)sender).Tag)).Text = dg.FileName;
				else
					((TextBox)(((Button)menuHash[sender]).Tag)).Text = dg.FileName;
			}
		}

		/// <summary>
		/// Handles the "Custom" menu item, whose menuHash entry is the TextBox set up in
		/// chooseFirm_Click.
		/// </summary>
		private void chooseFirmwareStyle2_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog dg = new OpenFileDialog();
			dg.Filter = "All Files|*.*";

			DialogResult res = dg.ShowDialog(); 

			if ((res == DialogResult.OK) && (dg.FileName != ""))
			{
				if( sender is MenuItem )
				{
					((TextBox)(menuHash[sender])).Text = dg.FileName;
				}
				else
				{
					Type t = sender.GetType();
				}
			}
		}


		/// <summary>
		/// Wraps a release directory for sorting. CompareTo compares the other name with this one,
		/// so Sort yields descending order: "B2" comes before "B1".
		/// </summary>
		private class DirHolder : IComparable
		{
			public DirectoryInfo dir;
			public DirHolder(DirectoryInfo dd)
			{
				dir = dd;
			}

			public override string ToString()
			{
				return dir.Name;
			}
			#region IComparable Members

			public int CompareTo(object obj) 
			{
				DirHolder dr = (DirHolder)obj;
				return dr.dir.Name.CompareTo(this.dir.Name);
			}

			#endregion

		}

		/// <summary>
		/// Maps each firmware MenuItem to its file and target box; it is cleared each time the menu
		/// is rebuilt, so only the current menu's items resolve.
		/// </summary>
		Hashtable InfoAndBoxes = new Hashtable();

		/// <summary>
		/// Builds a context menu beside the Pick button: "Custom" opens a file dialog, and "Pick"
		/// holds four release submenus filled from fixed network directories.
		/// </summary>
		private void chooseFirm_Click(object sender, System.EventArgs e)
		{
			InfoAndBoxes.Clear();
			System.Windows.Forms.ContextMenu cm = new ContextMenu();

			MenuItem top = new MenuItem("Custom", new EventHandler(chooseFirmwareStyle2_Click));
			menuHash[top] = ((Button)sender).Tag;
			cm.MenuItems.Add(top);

			top = new MenuItem("Pick");
			cm.MenuItems.Add(top);

			MenuItem aReleases = new MenuItem("A-Releases");
			MenuItem eReleases = new MenuItem("E-Releases");
			MenuItem bReleases = new MenuItem("B-Releases");
			MenuItem rReleases = new MenuItem("R-Releases");

			// The submenus appear in the order E, B, R, A, whatever order they are filled in.
			top.MenuItems.Add(eReleases);
			top.MenuItems.Add(bReleases);
			top.MenuItems.Add(rReleases);
			top.MenuItems.Add(aReleases);

			try
			{
				DirectoryInfo dir = new DirectoryInfo(@"\\fileserver.example\shared\30_Engineering\TK3700_release");
				AddByTypeOfReleaseMenuItems(dir, rReleases, "R*", (TextBox)((Button)sender).Tag);
				AddByTypeOfReleaseMenuItems(dir, bReleases, "B*", (TextBox)((Button)sender).Tag);

				dir = new DirectoryInfo(@"\\fileserver.example\shared\30_Engineering\TK3700_release\E-Release");
				AddByTypeOfReleaseMenuItems(dir, eReleases, "E*", (TextBox)((Button)sender).Tag);

				dir = new DirectoryInfo(@"\\fileserver.example\shared\30_Engineering\Software\A-Release");
				AddByTypeOfReleaseMenuItems(dir, aReleases, "A*", (TextBox)((Button)sender).Tag);
			}
			catch (Exception ex)
			{
				MessageBox.Show("When refreshing " + ex.Message, "While refreshing");
			}

			menuHash[(object)top] = sender ;
			// The menu opens at the button's right edge, level with its top.
			cm.Show((Button)sender, new Point(((Button)sender).Width, 0));
		}

		private void AddByTypeOfReleaseMenuItems(DirectoryInfo dir, MenuItem toAddTo, string filter, TextBox whichBox)
		{
			ArrayList arr = new ArrayList();

			// Each subdirectory matching the pattern is kept if it was created within the last 90
			// days, or always when the settings object's public bool field "showAllFirmware" is
			// true.
			foreach (DirectoryInfo d in dir.GetDirectories(filter))
			{
				// GetField(string) finds only a public field, so the settings type must declare
				// one with this exact name.
				FieldInfo fi = toDisplay.GetType().GetField("showAllFirmware");

				bool show = (bool)fi.GetValue(toDisplay);

				if ( d.CreationTime > DateTime.Now.AddDays(-90) || show )
				{
					arr.Add(new DirHolder(d));
				}
			}
			// Sorted newest name first through DirHolder.CompareTo, then one submenu is added per
			// directory.
			arr.Sort();
			
			foreach(DirHolder d in arr)
			{
				MenuItem mi = new MenuItem(d.dir.Name);
				AddFlashTypes(mi, d.dir, whichBox);
				toAddTo.MenuItems.Add(mi);
			}
		}

		private void AddFlashTypes(MenuItem mi, DirectoryInfo d, TextBox whichBox)
		{
			MenuItem StS = new MenuItem("St Firmware");
			MenuItem AMD = new MenuItem("AMD Firmware");
			MenuItem Spi = new MenuItem("SPI Firmware");

			FieldInfo fi = (FieldInfo)whichBox.Tag;
			// Indexing [0] relies on the field having the attribute; a Pick button that opens this
			// menu is created only for a FieldDisplayInfoFirmwareString.
			FieldDisplayInfoAttribute fdia = (FieldDisplayInfoAttribute)fi.GetCustomAttributes(typeof(FieldDisplayInfoAttribute), false)[0];

			ChipTypes chipType = ((FieldDisplayInfoFirmwareString)fdia).ChipType;

			string asicMask = "";

			// The first flag set in this chain picks the directory pattern, so if a chip type has
			// several flags set, the one tested earliest wins.
			if( (chipType & ChipTypes.ASIC_Any3701) != 0)
			{
				asicMask = "tk3701";
			}
			else if((chipType & ChipTypes.ASIC_Any3711) != 0 )
			{
				asicMask = "tk3711";
			}
			else if((chipType & ChipTypes.ASIC_3721) != 0 )
			{
				asicMask = "tk3721";
			}
			else if((chipType & ChipTypes.ASIC_21C2) != 0 )
			{
				asicMask = "tk21C2";
			}
			else if((chipType & ChipTypes.ASIC_3723) != 0 )
			{
				asicMask = "tk3723";
			}
			else if((chipType & ChipTypes.ASIC_3713) != 0 )
			{
				asicMask = "tk3713";
			}
			else if((chipType & ChipTypes.ASIC_4D13) != 0 )
			{
				asicMask = "tk4D13";
			}
			else if((chipType & ChipTypes.ASIC_3714) != 0 )
			{
				asicMask = "tk3714";
			}
			else if((chipType & ChipTypes.ASIC_4315) != 0 )
			{
				asicMask = "tk4315";
			}
			else if((chipType & ChipTypes.ASIC_4D14) != 0 )
			{
				asicMask = "tk4D14";
			}
			else if((chipType & ChipTypes.ASIC_4D15) != 0 )
			{
				asicMask = "tk4D15";
			}
			else if((chipType & ChipTypes.ASIC_3715) != 0 )
			{
				asicMask = "tk3715";
			}
			else if((chipType & ChipTypes.ASIC_6D15) != 0 )
			{
				asicMask = "tk6D15";
			}

			// The layout expected is release folder, then chip folder, then a "firmware" folder
			// whose files go into the St, AMD or SPI submenu by name pattern; a file matching more
			// than one pattern gets a separate item in each.
			foreach(DirectoryInfo di in d.GetDirectories(asicMask) )
			{
				foreach(DirectoryInfo diType in di.GetDirectories("firmware"))
				{
					foreach(FileInfo f in diType.GetFiles("*St*"))
					{
						MenuItem firm = new MenuItem(f.Name);
						firm.Text = f.Name;
						// Each MenuItem is a new object, so Hashtable.Add does not see duplicate
						// keys within one build.
						InfoAndBoxes.Add((object)firm, new FileInfoAndTextBoxHolder(f, whichBox));
						firm.Click += new EventHandler(FirmwareSelection);
						StS.MenuItems.Add(firm);
					}
					foreach(FileInfo f in diType.GetFiles("*Amd*"))
					{
						MenuItem firm = new MenuItem(f.Name);
						firm.Text = f.Name;
						InfoAndBoxes.Add((object)firm, new FileInfoAndTextBoxHolder(f, whichBox));
						firm.Click += new EventHandler(FirmwareSelection);
						AMD.MenuItems.Add(firm);
					}
					foreach(FileInfo f in diType.GetFiles("*SPI*"))
					{
						MenuItem firm = new MenuItem(f.Name);
						firm.Text = f.Name;
						InfoAndBoxes.Add((object)firm, new FileInfoAndTextBoxHolder(f, whichBox));
						firm.Click += new EventHandler(FirmwareSelection);
						Spi.MenuItems.Add(firm);
					}
				}
			}

			mi.MenuItems.Add(StS);
			mi.MenuItems.Add(AMD);
			mi.MenuItems.Add(Spi);
		}

		private void FirmwareSelection(object sender, System.EventArgs e)
		{			
			foreach( object o in InfoAndBoxes.Keys)
			{
				Object key = (Object)o;
				string s = key.ToString();
			}

			foreach( object o in InfoAndBoxes.Values)
			{
				Object key = (Object)o;
				string s = key.ToString();
			}

			// Finds the file and box for the clicked item; writing the full path raises the box's
			// TextChanged, which stores it into the settings field and enables Apply.
			TextBox whichBox = ((FileInfoAndTextBoxHolder)InfoAndBoxes[((MenuItem)sender)]).Text;
			whichBox.Text = ((FileInfoAndTextBoxHolder)InfoAndBoxes[((MenuItem)sender)]).File.FullName;
			whichBox.Update();
		}

	
		/// <summary>
		/// sets the setting object with the value of the comboBox
		/// </summary>
		void combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;
			FieldInfo fi = comboBox.Tag as FieldInfo;
			Object selected = comboBox.SelectedItem;
			// SetValue unboxes the selected enum value into the field.
			fi.SetValue(toDisplay, selected);
			btnApply.Enabled = true;
		}

		/// <summary>
		/// sets the setting object with the value of the IpAddressControl
		/// </summary>
		private void IpAddressControlChanged(object sender, EventArgs e)
		{
			CompactIpV4Control box = (CompactIpV4Control)sender;
			FieldInfo fi = (FieldInfo)box.Tag;

			fi.SetValue(toDisplay, box.Address);
			btnApply.Enabled = true;
		}

		/// <summary>
		/// sets the setting object with the value of the Ipv6AddressControl
		/// </summary>
		private void Ipv6AddressControlChanged(object sender, EventArgs e)
		{
			Ipv6AddressControl box = (Ipv6AddressControl)sender;
			FieldInfo fi = (FieldInfo)box.Tag;

			fi.SetValue(toDisplay, box.Address);
			btnApply.Enabled = true;
		}

		/// <summary>
		/// sets the setting object with the value of the MacAddrControl
		/// </summary>
		private void macCtrl_TextChanged(object sender, EventArgs e)
		{
			MacAddrControl box = (MacAddrControl)sender;
			FieldInfo fi = (FieldInfo)box.Tag;

			// The control's Value is converted to long and wrapped in a new MacAddress before
			// being stored.
			fi.SetValue(toDisplay, new MacAddress((long)box.Value));
			btnApply.Enabled = true;
		}

		/// <summary>
		/// sets the setting object with the value of the generic setting editor
		/// </summary>
		private void GenericCtrl_Changed(object sender, EventArgs e)
		{
			ISettingEditor box = (ISettingEditor)sender;
			FieldInfo fi = (FieldInfo)((Control)box).Tag;

			// The editor reports its value through CurrentlyEditing, and that object is stored
			// directly in the field.
			fi.SetValue(toDisplay, box.CurrentlyEditing);
			btnApply.Enabled = true;
		}

		private void numUpD_KeyPress(object sender, KeyPressEventArgs e)
		{
			this.btnApply.Enabled = true;
		}
	}
}
