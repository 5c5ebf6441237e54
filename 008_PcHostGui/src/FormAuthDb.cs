/*
 * Dialog for editing a table of MAC address and secret pairs, loaded into and rebuilt from the
 * list view through the AuthDb property. Each row's Tag holds a MacAndString that every lookup
 * reads, while the visible columns are display only. One button adds, deletes or modifies a row:
 * UpdateMultiButton picks its label from the editors and the list, and ButtonMulti_Click reads
 * that label back to choose the edit, so the label doubles as the mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PcHostGui
{		
	public class FormAuthDb : System.Windows.Forms.Form
	{
        private System.Windows.Forms.ColumnHeader ColumnHeaderMac;
        private System.Windows.Forms.ColumnHeader ColumnHeaderSecret;
		private System.Windows.Forms.ListView ListViewMain;
        private Utilities.MacAddrControl MacAddrControlMain;
		private System.Windows.Forms.Label LabelMac;
		private System.Windows.Forms.Label LabelSecret;
		private System.Windows.Forms.TextBox TextBoxSecret;
		private System.Windows.Forms.Button ButtonMulti;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.Button ButtonOk;

		private System.ComponentModel.Container components = null;

		public FormAuthDb()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Reading builds a new AuthDb from the row Tags; writing replaces every row and re-labels
		/// the button, since the edited MAC may now match a row or not.
		/// </summary>
		public AuthDb AuthDb
		{
			get
			{
				AuthDb ret = new AuthDb();
				foreach(ListViewItem item in ListViewMain.Items)
				{
                    MacAndString money = (MacAndString)item.Tag;
                    ret.Add(money.Mac, money.Str);
				}
				return ret;
			}
			set
			{
				ListViewMain.BeginUpdate();
				ListViewMain.Items.Clear();
                foreach (Utilities.MacAddress mac in value.Keys)
				{
                    AddItem(mac, value[mac]);
				}
				ListViewMain.EndUpdate();
				UpdateMultiButton();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormAuthDb));
            this.ListViewMain = new System.Windows.Forms.ListView();
            this.ColumnHeaderMac = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderSecret = new System.Windows.Forms.ColumnHeader();
            this.MacAddrControlMain = new Utilities.MacAddrControl();
            this.LabelMac = new System.Windows.Forms.Label();
            this.LabelSecret = new System.Windows.Forms.Label();
            this.TextBoxSecret = new System.Windows.Forms.TextBox();
            this.ButtonMulti = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ListViewMain
            // 
            this.ListViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderMac,
            this.ColumnHeaderSecret});
            this.ListViewMain.FullRowSelect = true;
            this.ListViewMain.Location = new System.Drawing.Point(8, 56);
            this.ListViewMain.MultiSelect = false;
            this.ListViewMain.Name = "ListViewMain";
            this.ListViewMain.Size = new System.Drawing.Size(256, 112);
            this.ListViewMain.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ListViewMain.TabIndex = 2;
            this.ListViewMain.View = System.Windows.Forms.View.Details;
            this.ListViewMain.SelectedIndexChanged += new System.EventHandler(this.ListViewMain_SelectedIndexChanged);
            // 
            // ColumnHeaderMac
            // 
            this.ColumnHeaderMac.Text = "{strMac}";
            this.ColumnHeaderMac.Width = 105;
            // 
            // ColumnHeaderSecret
            // 
            this.ColumnHeaderSecret.Text = "{strAuthDbSecret}";
            this.ColumnHeaderSecret.Width = 124;
            // 
            // MacAddrControlMain
            // 
            this.MacAddrControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.MacAddrControlMain.Location = new System.Drawing.Point(112, 8);
            this.MacAddrControlMain.Name = "MacAddrControlMain";
            this.MacAddrControlMain.Size = new System.Drawing.Size(152, 20);
            this.MacAddrControlMain.TabIndex = 0;
            this.MacAddrControlMain.Text = "544B37010000";
            this.MacAddrControlMain.TextChanged += new System.EventHandler(this.MacAddrControlMain_TextChanged);
            // 
            // LabelMac
            // 
            this.LabelMac.Location = new System.Drawing.Point(8, 8);
            this.LabelMac.Name = "LabelMac";
            this.LabelMac.Size = new System.Drawing.Size(100, 20);
            this.LabelMac.TabIndex = 0;
            this.LabelMac.Text = "{strMac}:";
            this.LabelMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelSecret
            // 
            this.LabelSecret.Location = new System.Drawing.Point(8, 32);
            this.LabelSecret.Name = "LabelSecret";
            this.LabelSecret.Size = new System.Drawing.Size(100, 20);
            this.LabelSecret.TabIndex = 0;
            this.LabelSecret.Text = "{strAuthDbSecret}:";
            this.LabelSecret.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TextBoxSecret
            // 
            this.TextBoxSecret.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxSecret.Location = new System.Drawing.Point(112, 32);
            this.TextBoxSecret.Name = "TextBoxSecret";
            this.TextBoxSecret.Size = new System.Drawing.Size(152, 20);
            this.TextBoxSecret.TabIndex = 1;
            this.TextBoxSecret.Text = "";
            this.TextBoxSecret.TextChanged += new System.EventHandler(this.TextBoxSecret_TextChanged);
            // 
            // ButtonMulti
            // 
            this.ButtonMulti.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonMulti.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonMulti.Location = new System.Drawing.Point(8, 176);
            this.ButtonMulti.Name = "ButtonMulti";
            this.ButtonMulti.Size = new System.Drawing.Size(80, 23);
            this.ButtonMulti.TabIndex = 3;
            this.ButtonMulti.Text = "{strAdd}";
            this.ButtonMulti.Click += new System.EventHandler(this.ButtonMulti_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonCancel.Location = new System.Drawing.Point(192, 176);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.TabIndex = 5;
            this.ButtonCancel.Text = "{strCancel}";
            // 
            // ButtonOk
            // 
            this.ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonOk.Location = new System.Drawing.Point(112, 176);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.TabIndex = 4;
            this.ButtonOk.Text = "{strOk}";
            // 
            // FormAuthDb
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(272, 203);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.ButtonMulti);
            this.Controls.Add(this.TextBoxSecret);
            this.Controls.Add(this.MacAddrControlMain);
            this.Controls.Add(this.LabelSecret);
            this.Controls.Add(this.LabelMac);
            this.Controls.Add(this.ListViewMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(280, 232);
            this.Name = "FormAuthDb";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "{strAuthDbTitle}";
            this.ResumeLayout(false);

		}
		#endregion
		
		private void AddItem(Utilities.MacAddress pMac, string pSecret)
		{
			// The column shows the upper-cased text, while comparisons use the MacAddress kept in
			// the Tag.
			ListViewItem lvItem = new ListViewItem(new string[] {pMac.ToString().ToUpper(), pSecret});
            lvItem.Tag = new MacAndString(pMac, pSecret);
			ListViewMain.Items.Add(lvItem);
		}

		private void RemoveItem(Utilities.MacAddress pMac, string pSecret)
		{
			// Only a row matching both MAC and secret is removed, and only the first one found.
			for(int cnt=0; cnt<ListViewMain.Items.Count; cnt++)
			{
				MacAndString item = (MacAndString) ListViewMain.Items[cnt].Tag;
				if((item.Mac==pMac) && (item.Str==pSecret))
				{
					ListViewMain.Items.RemoveAt(cnt);
					return;
				}
			}
		}

		private void ModifyItem(Utilities.MacAddress pMac, string pSecret)
		{
			for(int cnt=0; cnt<ListViewMain.Items.Count; cnt++)
			{
				MacAndString item = (MacAndString) ListViewMain.Items[cnt].Tag;
				if(item.Mac==pMac)
				{
					// Both the cell and the Tag object change in place, so a later read of AuthDb
					// sees the new secret.
					ListViewMain.Items[cnt].SubItems[1].Text = pSecret;
					item.Str = pSecret;
					return;
				}
			}
		}

		private void UpdateMultiButton()
		{
            Utilities.MacAddress mac = MacAddrControlMain.Mac;
			string secret = TextBoxSecret.Text;

			string buttonText = PcHostGui.Localization.Loc.Str("strAdd");

			// The loop does not stop on a match, so the last row with the edited MAC decides.
			// Example: that MAC with the same secret gives the delete label, with a different
			// secret gives modify, and no such row leaves add.
			foreach(ListViewItem item in ListViewMain.Items)
			{
                MacAndString money = (MacAndString)item.Tag;
				if(money.Mac==mac)
				{
					if(money.Str==secret)
					{
                        buttonText = PcHostGui.Localization.Loc.Str("strDel");
					}
					else
					{
                        buttonText = PcHostGui.Localization.Loc.Str("strMod");
					}
				}
			}
			ButtonMulti.Text = buttonText;
		}

		private void ButtonMulti_Click(object pSender, System.EventArgs e)
		{
            // The branch relies on Loc.Str returning the same strings as in UpdateMultiButton; a
            // label matching none leaves the list unchanged, then the label is recomputed.
            if (ButtonMulti.Text == PcHostGui.Localization.Loc.Str("strAdd"))
			{
                AddItem(MacAddrControlMain.Mac, TextBoxSecret.Text);
			}
            else if (ButtonMulti.Text == PcHostGui.Localization.Loc.Str("strDel"))
			{
				RemoveItem(MacAddrControlMain.Mac, TextBoxSecret.Text);
			}
            else if (ButtonMulti.Text == PcHostGui.Localization.Loc.Str("strMod"))
			{
				ModifyItem(MacAddrControlMain.Mac, TextBoxSecret.Text);
			}
			UpdateMultiButton();
		}

		private void MacAddrControlMain_TextChanged(object pSender, System.EventArgs e)
		{
			UpdateMultiButton();
		}

		private void TextBoxSecret_TextChanged(object pSender, System.EventArgs e)
		{
			UpdateMultiButton();
		}

		/// <summary>
		/// Mutable so ModifyItem can change Str on the object already attached to a row.
		/// </summary>
		private class MacAndString
		{
            public Utilities.MacAddress Mac;
			public string Str;
            public MacAndString(Utilities.MacAddress pMac, string pString)
            {
                Mac = pMac;
                Str = pString;
            }
		}

		private void ListViewMain_SelectedIndexChanged(object pSender, System.EventArgs e)
		{
			if(ListViewMain.SelectedItems.Count>0)
			{
				MacAndString money = (MacAndString)ListViewMain.SelectedItems[0].Tag;
				MacAddrControlMain.Mac = money.Mac;
				// Setting TextBoxSecret.Text raises TextChanged when the text differs, which
				// re-labels the button; an empty selection leaves the editors as they are.
				TextBoxSecret.Text = money.Str;
			}
		}
	}
}
