using System;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Localization;
using OltCommunicationLib;

namespace PcHostGui.Panels.ONU_Panels
{
    /// <summary>
    /// Templated panel as an UserControl.
    /// Embedded controls use native Windows.Forms library, so it's a native GUI panel.
    /// </summary>
    public partial class OnuGpioPanel: TemplatedControl
    {
        OnuGpioModeTemplate _t;

        /// <summary>
        /// GUI events are blocked on this variable equal to true
        /// </summary>
        bool _suspendEvents = false;

        #region Constructors

        /// <summary>
        /// Leaves the template unset; the panel then does nothing until Template is assigned.
        /// </summary>
        public OnuGpioPanel() : base() { InitializeComponent(); } // This constructor is needed by the designer

        /// <summary>
        /// Widgets are not created here; FinishConstruction must run before the panel is shown.
        /// </summary>
        public OnuGpioPanel(OnuGpioModeTemplate pTemplate)
        {
            _t = pTemplate;
        }

        public override void FinishConstruction()
        {
            InitializeComponent(); // Needed in case of dynamic construction
        }

        #region Dispose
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
        #endregion

        #endregion

        #region Implement this

        /// <summary>
        /// Should the apply button be enabled
        /// </summary>
        public override bool CanApply { get { return true; } }
        /// <summary>
        /// Should the revert button be enabled
        /// </summary>
        public override bool CanRevert  { get { return true; } }
        /// <summary>
        /// Represents the host
        /// </summary>
        public override PcHostGui.Templates.DeviceTemplate Template
        {
            get { return _t; }
            set 
            {
                // Any other template type is ignored and the old one stays in place.
                if (value == null || value is OnuGpioModeTemplate)
                {
                    _t = value as OnuGpioModeTemplate;
                }
            }
        }
        /// <summary>
        /// Does the panel know how to edit this kind of template
        /// </summary>
        /// <param name="pTemplate"></param>
        /// <returns></returns>
        public override bool CanEditTemplate(Template pTemplate)
        {
            return pTemplate is OnuGpioModeTemplate;
        }
        /// <summary>
        /// Revert widgets contents to ones contained within hardware object
        /// </summary>
        public override void RevertWidgets() { if (_t == null) return; Invoke(new MethodInvoker(RevertWidgetsGui)); }

        private void RevertWidgetsGui()
        {
            // Setting the spinner raises ValueChanged; the flag stops that handler from copying
            // the value back into the template.
            _suspendEvents = true;

            SpinnerModeBitmask.Value = _t.BitMask;
            
            _suspendEvents = false;
        }

        public override void StartPolling()
        {
            base.StartPolling();

            if (_t != null && _t.Dirty)
            {
                _t.Revert(); // The control has just been added, start with a revert action
            }
        }
        
        public override void DoApply()
        {
            base.DoApply();
            // Applying pushes the template's own mask, then reads it back so the spinner and port
            // list show what the unit holds.
            DoRevert(); // There are no widget values to change the settings with, so do a revert action
        }

        #endregion

        #region Widget callbacks

        private void SpinnerModeBitmask_ValueChanged(object pSender, EventArgs e)
        {
            // The designer range is 0 to 0xFFFFFFFF, so the cast to uint always fits.
            uint bmp = (uint)this.SpinnerModeBitmask.Value;

            bool[] ports = GetPortsEnabled(bmp);
            System.Text.StringBuilder ps = new System.Text.StringBuilder();
            for (int port = 0; port < ports.Length; port++)
            {
                if (ports[port])
                {
                    if (ps.Length != 0)
                    {
                        ps.Append(", ");
                    }
                    ps.Append(""+port);
                }
            }
            if (ps.Length == 0)
            {
                this.LabelModeSelPorts.Text = Loc.Str("strOnuGpioModeNone");
            }
            else
            {
                this.LabelModeSelPorts.Text = ps.ToString();
            }

            // The label is refreshed even while events are suspended, so a revert still lists the
            // ports; only writing back into the template is skipped, which keeps a revert from
            // marking the template changed.
            if (_suspendEvents || _t == null) { return; }
            _t.BitMask = bmp;
        }
        
        private void ButtonModeApply_Click(object pSender, EventArgs e)
        {
            PostActionDesired(false, new MethodInvoker(this.DoApply));
        }

        private void ButtonModeRevert_Click(object pSender, EventArgs e)
        {
            PostActionDesired(false, new MethodInvoker(this.DoRevert));
        }

        private void ButtonDataApply_Click(object pSender, EventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(DoRegApply));
        }

        private void ButtonDataRevert_Click(object pSender, EventArgs e)
        {
            PostActionDesired(true, new MethodInvoker(DoRegRevert));
        }

        /// <summary>
        /// Writes the value only to the bits set in the register mask, and only while connected;
        /// otherwise the click does nothing.
        /// </summary>
        private void DoRegApply()
        {
            if (_t != null && _t.IsConnected)
            {
                _t.Onu.Functions.SetGpio((uint)this.SpinnerDataBitmask.Value, (uint) this.SpinnerDataValue.Value);
            }
        }

        private void DoRegRevert()
        {
            if (_t != null && _t.IsConnected)
            {
                uint val;
                // On a failed read the value spinner keeps its previous contents.
                if (_t.Onu.Functions.GetGpio((uint)this.SpinnerDataBitmask.Value, out val))
                {
                    this.SpinnerDataValue.Value = (decimal) val;
                }
            }
        }
        #endregion

        const int MAX_NOF_PORTS = 32;
        private static bool[] GetPortsEnabled(uint pVal)
        {
            bool[] bmp = new bool[MAX_NOF_PORTS];
            for (int i = 0; i < MAX_NOF_PORTS; i++)
            {
                // Bit i of the mask becomes entry i, so port numbers are bit positions; for
                // example 0x5 gives ports 0 and 2. For i = 31 the int shift gives the sign bit,
                // which still tests bit 31 of the uint.
                bmp[i] = (pVal & (1 << i)) != 0;
            }
            return bmp;
        }
        /// <summary>
        /// Inverse of GetPortsEnabled; the array needs at least MAX_NOF_PORTS entries or indexing
        /// throws.
        /// </summary>
        private static uint SetPortsEnabled(bool[] pEachPort)
        {
            uint bmp = 0;
            for (int i = 0; i < MAX_NOF_PORTS; i++)
            {
                if (pEachPort[i])
                {
                    bmp |= (uint)1 << i;
                }
            }
            return bmp;
        }
    }
}
