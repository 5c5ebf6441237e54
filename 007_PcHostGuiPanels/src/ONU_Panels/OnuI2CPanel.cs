/******************************************************************************
 *
 * ONU I2C panel.  Used to read and write I2C registers of an ONU.
 *
 ******************************************************************************/

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using Utilities;
using SharedControls;
using PcHostGui.Localization;
using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;


namespace PcHostGui.Panels.ONU_Panels
{
    /// <summary>
    /// I2C read/write panel for ONU configuration
    /// </summary>
    public class OnuI2CPanel : TemplatedControl
    {
        #region Variables

        private GroupBox GroupBoxWrite;
        private SpinnerWithUnits SpinnerWriteAddr;
        private Label LabelWriteAddr;
        private Button ButtonWrite;
        private GroupBox GroupBoxRead;
        private Button ButtonRead;
        private SpinnerWithUnits SpinnerReadAddr;
        private Label LabelReadAddr;
        private Label LabelReadIntAddr;
        private ValidatedTextBox ValidatedTextBoxIntAddr;
        private Label LabelReadIntAddrHex;
        private Label LabelIntAddrSize;
        private SpinnerWithUnits SpinnerIntAddrSize;
        private Label LabelReadLength;
        private SpinnerWithUnits SpinnerReadLength;
        private Label LabelReadAddrHex;
        private Label LabelWriteData;
        private Label LabelReadData;
        private TextBox TextBoxWriteData;
        private TextBox TextBoxReadData;
        private Label LabelWriteAddrHex;

        /// <summary>
        /// Template that supplies the connection state and the I2C read and write calls; while it
        /// is null, both buttons do nothing.
        /// </summary>
        private OnuTemplate _t;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set while one of the address-size or internal-address handlers updates the other
        /// control, so the change it makes does not fire the handler back.
        /// </summary>
        private bool _suspendEvents = false;

        #endregion


        #region Constructors

        /// <summary>
        /// Builds the controls at once, but leaves no template set.
        /// </summary>
        public OnuI2CPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does not create the controls, so FinishConstruction must run before the panel is shown
        /// or its control fields stay null.
        /// </summary>
        public OnuI2CPanel(OnuTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.GroupBoxWrite = new System.Windows.Forms.GroupBox();
            this.LabelWriteAddrHex = new System.Windows.Forms.Label();
            this.TextBoxWriteData = new System.Windows.Forms.TextBox();
            this.LabelWriteData = new System.Windows.Forms.Label();
            this.ButtonWrite = new System.Windows.Forms.Button();
            this.SpinnerWriteAddr = new SharedControls.SpinnerWithUnits();
            this.LabelWriteAddr = new System.Windows.Forms.Label();
            this.GroupBoxRead = new System.Windows.Forms.GroupBox();
            this.TextBoxReadData = new System.Windows.Forms.TextBox();
            this.LabelReadData = new System.Windows.Forms.Label();
            this.LabelReadAddrHex = new System.Windows.Forms.Label();
            this.SpinnerReadLength = new SharedControls.SpinnerWithUnits();
            this.LabelReadLength = new System.Windows.Forms.Label();
            this.SpinnerIntAddrSize = new SharedControls.SpinnerWithUnits();
            this.LabelIntAddrSize = new System.Windows.Forms.Label();
            this.LabelReadIntAddrHex = new System.Windows.Forms.Label();
            this.ValidatedTextBoxIntAddr = new Utilities.ValidatedTextBox();
            this.LabelReadIntAddr = new System.Windows.Forms.Label();
            this.ButtonRead = new System.Windows.Forms.Button();
            this.SpinnerReadAddr = new SharedControls.SpinnerWithUnits();
            this.LabelReadAddr = new System.Windows.Forms.Label();
            this.GroupBoxWrite.SuspendLayout();
            this.GroupBoxRead.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxWrite
            // 
            this.GroupBoxWrite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.GroupBoxWrite.Controls.Add(this.LabelWriteAddrHex);
            this.GroupBoxWrite.Controls.Add(this.TextBoxWriteData);
            this.GroupBoxWrite.Controls.Add(this.LabelWriteData);
            this.GroupBoxWrite.Controls.Add(this.ButtonWrite);
            this.GroupBoxWrite.Controls.Add(this.SpinnerWriteAddr);
            this.GroupBoxWrite.Controls.Add(this.LabelWriteAddr);
            this.GroupBoxWrite.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxWrite.Location = new System.Drawing.Point(8, 8);
            this.GroupBoxWrite.Name = "GroupBoxWrite";
            this.GroupBoxWrite.Size = new System.Drawing.Size(216, 336);
            this.GroupBoxWrite.TabIndex = 0;
            this.GroupBoxWrite.TabStop = false;
            this.GroupBoxWrite.Text = "{strOnuI2cWrite}";
            // 
            // LabelWriteAddrHex
            // 
            this.LabelWriteAddrHex.Location = new System.Drawing.Point(120, 16);
            this.LabelWriteAddrHex.Name = "LabelWriteAddrHex";
            this.LabelWriteAddrHex.Size = new System.Drawing.Size(16, 20);
            this.LabelWriteAddrHex.TabIndex = 0;
            this.LabelWriteAddrHex.Text = "0x";
            this.LabelWriteAddrHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TextBoxWriteData
            // 
            this.TextBoxWriteData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxWriteData.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TextBoxWriteData.Location = new System.Drawing.Point(8, 96);
            this.TextBoxWriteData.MaxLength = 131070;
            this.TextBoxWriteData.Multiline = true;
            this.TextBoxWriteData.Name = "TextBoxWriteData";
            this.TextBoxWriteData.Size = new System.Drawing.Size(200, 232);
            this.TextBoxWriteData.TabIndex = 2;
            this.TextBoxWriteData.Text = "";
            // 
            // LabelWriteData
            // 
            this.LabelWriteData.Location = new System.Drawing.Point(8, 72);
            this.LabelWriteData.Name = "LabelWriteData";
            this.LabelWriteData.Size = new System.Drawing.Size(160, 20);
            this.LabelWriteData.TabIndex = 0;
            this.LabelWriteData.Text = "{strOnuI2cWriteData}:";
            this.LabelWriteData.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ButtonWrite
            // 
            this.ButtonWrite.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonWrite.Location = new System.Drawing.Point(8, 40);
            this.ButtonWrite.Name = "ButtonWrite";
            this.ButtonWrite.Size = new System.Drawing.Size(96, 23);
            this.ButtonWrite.TabIndex = 1;
            this.ButtonWrite.Text = "{strWrite}";
            this.ButtonWrite.Click += new System.EventHandler(this.ButtonWrite_Click);
            // 
            // SpinnerWriteAddr
            // 
            this.SpinnerWriteAddr.Hexadecimal = true;
            this.SpinnerWriteAddr.Location = new System.Drawing.Point(136, 16);
            this.SpinnerWriteAddr.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.SpinnerWriteAddr.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerWriteAddr.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerWriteAddr.Name = "SpinnerWriteAddr";
            this.SpinnerWriteAddr.Size = new System.Drawing.Size(72, 20);
            this.SpinnerWriteAddr.TabIndex = 0;
            this.SpinnerWriteAddr.UnitsLabelWidth = 0;
            this.SpinnerWriteAddr.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // LabelWriteAddr
            // 
            this.LabelWriteAddr.Location = new System.Drawing.Point(8, 16);
            this.LabelWriteAddr.Name = "LabelWriteAddr";
            this.LabelWriteAddr.Size = new System.Drawing.Size(112, 20);
            this.LabelWriteAddr.TabIndex = 0;
            this.LabelWriteAddr.Text = "{strOnuI2cAddr}:";
            this.LabelWriteAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupBoxRead
            // 
            this.GroupBoxRead.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxRead.Controls.Add(this.TextBoxReadData);
            this.GroupBoxRead.Controls.Add(this.LabelReadData);
            this.GroupBoxRead.Controls.Add(this.LabelReadAddrHex);
            this.GroupBoxRead.Controls.Add(this.SpinnerReadLength);
            this.GroupBoxRead.Controls.Add(this.LabelReadLength);
            this.GroupBoxRead.Controls.Add(this.SpinnerIntAddrSize);
            this.GroupBoxRead.Controls.Add(this.LabelIntAddrSize);
            this.GroupBoxRead.Controls.Add(this.LabelReadIntAddrHex);
            this.GroupBoxRead.Controls.Add(this.ValidatedTextBoxIntAddr);
            this.GroupBoxRead.Controls.Add(this.LabelReadIntAddr);
            this.GroupBoxRead.Controls.Add(this.ButtonRead);
            this.GroupBoxRead.Controls.Add(this.SpinnerReadAddr);
            this.GroupBoxRead.Controls.Add(this.LabelReadAddr);
            this.GroupBoxRead.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.GroupBoxRead.Location = new System.Drawing.Point(232, 8);
            this.GroupBoxRead.Name = "GroupBoxRead";
            this.GroupBoxRead.Size = new System.Drawing.Size(256, 336);
            this.GroupBoxRead.TabIndex = 1;
            this.GroupBoxRead.TabStop = false;
            this.GroupBoxRead.Text = "{strOnuI2cRead}";
            // 
            // TextBoxReadData
            // 
            this.TextBoxReadData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxReadData.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TextBoxReadData.Location = new System.Drawing.Point(8, 168);
            this.TextBoxReadData.MaxLength = 131070;
            this.TextBoxReadData.Multiline = true;
            this.TextBoxReadData.Name = "TextBoxReadData";
            this.TextBoxReadData.ReadOnly = true;
            this.TextBoxReadData.Size = new System.Drawing.Size(240, 160);
            this.TextBoxReadData.TabIndex = 5;
            this.TextBoxReadData.Text = "";
            // 
            // LabelReadData
            // 
            this.LabelReadData.Location = new System.Drawing.Point(8, 144);
            this.LabelReadData.Name = "LabelReadData";
            this.LabelReadData.Size = new System.Drawing.Size(168, 20);
            this.LabelReadData.TabIndex = 0;
            this.LabelReadData.Text = "{strOnuI2cReadData}:";
            this.LabelReadData.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // LabelReadAddrHex
            // 
            this.LabelReadAddrHex.Location = new System.Drawing.Point(120, 16);
            this.LabelReadAddrHex.Name = "LabelReadAddrHex";
            this.LabelReadAddrHex.Size = new System.Drawing.Size(16, 20);
            this.LabelReadAddrHex.TabIndex = 0;
            this.LabelReadAddrHex.Text = "0x";
            this.LabelReadAddrHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerReadLength
            // 
            this.SpinnerReadLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SpinnerReadLength.Location = new System.Drawing.Point(144, 88);
            this.SpinnerReadLength.Maximum = new decimal(new int[] {
            1400,
            0,
            0,
            0});
            this.SpinnerReadLength.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerReadLength.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerReadLength.Name = "SpinnerReadLength";
            this.SpinnerReadLength.Size = new System.Drawing.Size(104, 20);
            this.SpinnerReadLength.TabIndex = 3;
            this.SpinnerReadLength.UnitsLabelWidth = 0;
            this.SpinnerReadLength.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // LabelReadLength
            // 
            this.LabelReadLength.Location = new System.Drawing.Point(8, 88);
            this.LabelReadLength.Name = "LabelReadLength";
            this.LabelReadLength.Size = new System.Drawing.Size(136, 20);
            this.LabelReadLength.TabIndex = 0;
            this.LabelReadLength.Text = "{strOnuI2cReadLen}:";
            this.LabelReadLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpinnerIntAddrSize
            // 
            this.SpinnerIntAddrSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SpinnerIntAddrSize.Location = new System.Drawing.Point(200, 64);
            this.SpinnerIntAddrSize.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.SpinnerIntAddrSize.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerIntAddrSize.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerIntAddrSize.Name = "SpinnerIntAddrSize";
            this.SpinnerIntAddrSize.Size = new System.Drawing.Size(48, 20);
            this.SpinnerIntAddrSize.TabIndex = 2;
            this.SpinnerIntAddrSize.UnitsLabelWidth = 0;
            this.SpinnerIntAddrSize.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerIntAddrSize.ValueChanged += new System.EventHandler(this.SpinnerIntAddrSize_ValueChanged);
            // 
            // LabelIntAddrSize
            // 
            this.LabelIntAddrSize.Location = new System.Drawing.Point(8, 64);
            this.LabelIntAddrSize.Name = "LabelIntAddrSize";
            this.LabelIntAddrSize.Size = new System.Drawing.Size(192, 20);
            this.LabelIntAddrSize.TabIndex = 0;
            this.LabelIntAddrSize.Text = "{strOnuI2cIntAddrLen}:";
            this.LabelIntAddrSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelReadIntAddrHex
            // 
            this.LabelReadIntAddrHex.Location = new System.Drawing.Point(104, 40);
            this.LabelReadIntAddrHex.Name = "LabelReadIntAddrHex";
            this.LabelReadIntAddrHex.Size = new System.Drawing.Size(16, 20);
            this.LabelReadIntAddrHex.TabIndex = 0;
            this.LabelReadIntAddrHex.Text = "0x";
            this.LabelReadIntAddrHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ValidatedTextBoxIntAddr
            // 
            this.ValidatedTextBoxIntAddr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ValidatedTextBoxIntAddr.Hexadecimal = true;
            this.ValidatedTextBoxIntAddr.Location = new System.Drawing.Point(120, 40);
            this.ValidatedTextBoxIntAddr.MaxLength = 16;
            this.ValidatedTextBoxIntAddr.Name = "ValidatedTextBoxIntAddr";
            this.ValidatedTextBoxIntAddr.Size = new System.Drawing.Size(128, 20);
            this.ValidatedTextBoxIntAddr.TabIndex = 1;
            this.ValidatedTextBoxIntAddr.Text = "";
            this.ValidatedTextBoxIntAddr.TextChanged += new System.EventHandler(this.ValidatedTextBoxIntAddr_TextChanged);
            // 
            // LabelReadIntAddr
            // 
            this.LabelReadIntAddr.Location = new System.Drawing.Point(8, 40);
            this.LabelReadIntAddr.Name = "LabelReadIntAddr";
            this.LabelReadIntAddr.Size = new System.Drawing.Size(96, 20);
            this.LabelReadIntAddr.TabIndex = 0;
            this.LabelReadIntAddr.Text = "{strOnuI2cIntAddr}:";
            this.LabelReadIntAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonRead
            // 
            this.ButtonRead.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonRead.Location = new System.Drawing.Point(8, 112);
            this.ButtonRead.Name = "ButtonRead";
            this.ButtonRead.Size = new System.Drawing.Size(96, 23);
            this.ButtonRead.TabIndex = 4;
            this.ButtonRead.Text = "{strRead}";
            this.ButtonRead.Click += new System.EventHandler(this.ButtonRead_Click);
            // 
            // SpinnerReadAddr
            // 
            this.SpinnerReadAddr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SpinnerReadAddr.Hexadecimal = true;
            this.SpinnerReadAddr.Location = new System.Drawing.Point(136, 16);
            this.SpinnerReadAddr.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.SpinnerReadAddr.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinnerReadAddr.Multiplier = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SpinnerReadAddr.Name = "SpinnerReadAddr";
            this.SpinnerReadAddr.Size = new System.Drawing.Size(112, 20);
            this.SpinnerReadAddr.TabIndex = 0;
            this.SpinnerReadAddr.UnitsLabelWidth = 0;
            this.SpinnerReadAddr.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // LabelReadAddr
            // 
            this.LabelReadAddr.Location = new System.Drawing.Point(8, 16);
            this.LabelReadAddr.Name = "LabelReadAddr";
            this.LabelReadAddr.Size = new System.Drawing.Size(112, 20);
            this.LabelReadAddr.TabIndex = 0;
            this.LabelReadAddr.Text = "{strOnuI2cAddr}:";
            this.LabelReadAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OnuI2CPanel
            // 
            this.Controls.Add(this.GroupBoxRead);
            this.Controls.Add(this.GroupBoxWrite);
            this.DockPadding.All = 4;
            this.Name = "OnuI2CPanel";
            this.Size = new System.Drawing.Size(496, 352);
            this.GroupBoxWrite.ResumeLayout(false);
            this.GroupBoxRead.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Apply and Revert are both disabled because the read and write buttons act on the device
        /// at once.
        /// </summary>
        public override bool CanApply
        {
            get { return false; }
        }

        public override bool CanRevert
        {
            get { return false; }
        }

        public override DeviceTemplate Template
        {
            get { return _t; }

            // Any value that is not an OnuTemplate is ignored, and null clears the template.
            set
            {
                if (value == null || value is OnuTemplate)
                    _t = value as OnuTemplate;
            }
        }

        #endregion

        #region Methods

        public override bool CanEditTemplate(Template pTemplate)
        {
            return false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Makes the internal address text exactly two hex digits per byte of the chosen size. With
        /// size 2 and text "ABC", the text is left-padded to "0ABC". With size 1 and "1234", only
        /// the last two digits "34" are kept.
        /// </summary>
        private void SpinnerIntAddrSize_ValueChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _suspendEvents = true;

            int newLength = (int)SpinnerIntAddrSize.Value * 2;
            string str = ValidatedTextBoxIntAddr.Text;

            if (newLength < str.Length)
            {
                ValidatedTextBoxIntAddr.Text = str.Substring(str.Length - newLength);
            }
            else if (newLength > str.Length)
            {
                ValidatedTextBoxIntAddr.Text = str.PadLeft(newLength, '0');
            }

            _suspendEvents = false;
        }

        private void ValidatedTextBoxIntAddr_TextChanged(object pSender, EventArgs e)
        {
            if (_suspendEvents) return;
            _suspendEvents = true;

            int textLen = ValidatedTextBoxIntAddr.TextLength;
            // Rounds up to whole bytes, so three digits such as "ABC" set the size to 2.
            SpinnerIntAddrSize.Value = (textLen + 1) / 2 ;

            _suspendEvents = false;
        }

        private void ButtonWrite_Click(object pSender, EventArgs e)
        {
            // The write field is rewritten before the write is queued, so the user sees the exact
            // bytes that will be sent.
            FixUpWriteField();
            PostActionDesired(true, new MethodInvoker(DoWrite));
        }

        private void ButtonRead_Click(object pSender, EventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(DoRead));
        }

        /// <summary>
        /// Regroups the hex digits as space-separated byte pairs, with a line break after every 16
        /// digits (8 bytes). An odd digit count gets a trailing 0, so "abc" becomes "AB C0".
        /// </summary>
        private void FixUpWriteField()
        {
            string raw = StripNonHex(TextBoxWriteData.Text);
            StringBuilder sb = new StringBuilder();

            int count = 0;
            foreach (char c in raw)
            {
                if (count > 0)
                {
                    if (count % 16 == 0)
                        sb.Append(Environment.NewLine);
                    else if (count % 2 == 0)
                        sb.Append(' ');
                }
                sb.Append(c);
                count++;
            }

            if (count % 2 != 0)
                sb.Append('0');
            
            TextBoxWriteData.Text = sb.ToString();
        }

        /// <summary>
        /// Upper-cases the input and drops every character that is not a hex digit. A "0x" prefix
        /// therefore loses only its x, so "0x12" becomes "012".
        /// </summary>
        private static string StripNonHex(string pStr)
        {
            StringBuilder sb = new StringBuilder();
            char c, cu;
            foreach (char z in pStr)
            {
                c = z;
                cu = Char.ToUpper(c);
                if ("0123456789ABCDEF".IndexOf(cu) >= 0)
                    sb.Append(cu);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the internal address, an odd-length string is padded on the right, so "ABC" gives
        /// bytes 0xAB and 0xC0. Empty text gives an empty list.
        /// </summary>
        private List<byte> GetWriteData()
        {
            string str = StripNonHex(TextBoxWriteData.Text);
            if (str.Length % 2 != 0)
                str += '0';
            List<byte> l = new List<byte>();

            for (int i = 0; i < str.Length / 2; i++)
                l.Add(Byte.Parse(str.Substring(i*2, 2), System.Globalization.NumberStyles.HexNumber));

            return l;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits, eight bytes per line, separated by spaces.
        /// </summary>
        private void SetReadData(List<byte> pBytes)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pBytes.Count; i++)
            {
                if (i != 0)
                {
                    if (i % 8 == 0)
                        sb.Append(Environment.NewLine);
                    else
                        sb.Append(' ');
                }
                sb.Append(pBytes[i].ToString("X2"));
            }
            TextBoxReadData.Text = sb.ToString();
        }
        
        private List<byte> GetInternalAddress()
        {
            string str = ValidatedTextBoxIntAddr.Text;
            // An odd-length address is padded on the left, so "123" is sent as bytes 0x01, 0x23
            // rather than 0x12, 0x30.
            if (str.Length % 2 != 0)
                str = '0' + str;
            List<byte> l = new List<byte>();

            for (int i = 0; i < str.Length / 2; i++)
                l.Add(Byte.Parse(str.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber));

            return l;
        }

        private void DoWrite()
        {
            // Does nothing when no template is set or the device is not connected.
            if (_t != null && _t.IsConnected)
			{
				// The spinner's 0 to 255 range keeps the address within a byte.
				_t.Functions.WriteI2C((byte)SpinnerWriteAddr.Value, GetWriteData());
			}
        }

        private void DoRead()
        {
            if (_t != null && _t.IsConnected)
            {
                List<byte> l = new List<byte>();
                // The list is handed to ReadI2C, and the text box is only updated when the call
                // returns true. Otherwise the previous read data stays on screen. The read length
                // spinner is limited to 0 to 1400.
                if (_t.Functions.ReadI2C((byte)SpinnerReadAddr.Value, (ushort)SpinnerReadLength.Value, GetInternalAddress(), l))
                {
                    SetReadData(l);
                }
            }
        }
        #endregion
    }
}
