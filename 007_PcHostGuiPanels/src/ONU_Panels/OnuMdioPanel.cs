/*
 * Lets a user read and write 16-bit MDIO registers through the template's Functions, in two
 * groups. One group picks a port from a list and a register address; the other picks a PHY number
 * and a register address. Each button click passes a Do* method to PostActionDesired. That method
 * checks for a set, connected template, reads the spinners and calls the matching Set or Get
 * function. A successful read puts the returned value into that group's value spinner. On Load the
 * port list is filled from the template's hard UNI port count.
 */
using System.Windows.Forms;
using PcHostGui.Localization;
using PcHostGui.Templates.Common_Templates;
using PcHostGui.Templates.ONU_Templates;
using SharedControls;

namespace PcHostGui.Panels.ONU_Panels
{
    public partial class OnuMdioPanel : TemplatedControl
    {
        /// <summary>
        /// Null until the second constructor or the Template setter supplies one, which is why
        /// every Do* method and the Load handler check it.
        /// </summary>
        private OnuTemplate _t;

        #region Construction
        /// <summary>
        /// Creates the OnuMdioPanel<c>OnuMdioPanel</c>.
        /// </summary>
        public OnuMdioPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the OnuMdioPanel<c>OnuMdioPanel</c> with the specified
        /// Template<c>pTemplate</c>.
        /// </summary>
        public OnuMdioPanel(OnuTemplate pTemplate)
        {
            // This constructor does not call InitializeComponent, so the controls exist only after
            // FinishConstruction runs.
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent();
        }

        #endregion
        #region Accessors

        public override bool CanApply
        {
            get
            {
                // Register access goes through the panel's own Set and Read buttons rather than
                // through these flags.
                return false;
            }
        }

        public override bool CanRevert
        {
            get
            {
                return false;
            }
        }

        public override PcHostGui.Templates.DeviceTemplate Template
        {
            get
            {
                return _t;
            }
            set
            {
                // A template of any other type is ignored and leaves _t unchanged, while null
                // clears it.
                if (value == null || value is OnuTemplate)
                {
                    _t = value as OnuTemplate;
                }
            }
        }

        #endregion
        #region Implementation

        public override bool CanEditTemplate(PcHostGui.Templates.Template pTemplate)
        {
            return false;
        }

        #endregion
        #region Event Handling

        private void ButtonSetStd_Click(object pSender, System.EventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(DoSetStd));
        }

        private void ButtonRevertStd_Click(object pSender, System.EventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(DoGetStd));
        }

        private void ButtonSetPhy_Click(object pSender, System.EventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(DoSetPhy));
        }

        private void ButtonRevertPhy_Click(object pSender, System.EventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(DoGetPhy));
        }

        private void DoSetStd()
        {
            if (_t != null && _t.IsConnected)
            {
                // The list index is zero-based but port numbers start at 1, so index 0 sends port
                // 1. With nothing selected, SelectedIndex is -1 and port 0 is sent. The spinner
                // limits of 31 and 65535 keep the ushort casts in range.
                _t.Functions.SetMdio(ComboBoxStdPort.SelectedIndex + 1, (ushort)SpinnerStdRegAddr.Value, (ushort)SpinnerStdBitmask.Value,
                                     (ushort)SpinnerStdValue.Value);
            }
        }

        private void DoGetStd()
        {
            if (_t != null && _t.IsConnected)
            {
                ushort lVal;
                // If the read fails, the value spinner keeps what it showed before.
                if (_t.Functions.GetMdio(ComboBoxStdPort.SelectedIndex + 1, (ushort)SpinnerStdRegAddr.Value, out lVal))
                {
                    SpinnerStdValue.Value = (decimal)lVal;
                }
            }
        }

        private void DoSetPhy()
        {
            if (_t != null && _t.IsConnected)
            {
                // The PHY spinner's maximum of 255 fits the byte cast.
                _t.Functions.SetPhyMdio((byte)SpinnerPhyPhy.Value, (ushort)SpinnerPhyRegAddr.Value, (ushort)SpinnerPhyBitmask.Value, (ushort)SpinnerPhyValue.Value);
            }
        }

        private void DoGetPhy()
        {
            if (_t != null && _t.IsConnected)
            {
                ushort lVal;
                // Unlike the standard read, the PHY read also passes the bitmask.
                if (_t.Functions.GetPhyMdio((byte)SpinnerPhyPhy.Value, (ushort)SpinnerPhyRegAddr.Value, (ushort)SpinnerPhyBitmask.Value, out lVal))
                {
                    SpinnerPhyValue.Value = (decimal)lVal;
                }
            }
        }
        
        private void OnuMdioPanel_Load(object pSender, System.EventArgs e)
        {
            ComboBoxStdPort.BeginUpdate();
            if (_t != null)
            {
                // Ports are indexed from 1 to NumHardUniPorts inclusive. For example, with 4 ports
                // the list gets four names and list index 0 stands for port 1.
                for (int i = 1; i <= _t.Info.Info.NumHardUniPorts; ++i)
                {
                    ComboBoxStdPort.Items.Add(((PortTemplate)_t.Ports[i]).NiceName);
                }
            }
            // Without a template or ports the list stays empty, so SelectedIndex remains -1.
            if (ComboBoxStdPort.Items.Count > 0)
            {
                ComboBoxStdPort.SelectedIndex = 0;
            }
            ComboBoxStdPort.EndUpdate();
        }

        #endregion
    }
}
