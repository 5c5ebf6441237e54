using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SharedControls
{
    /// <summary>
    /// A general purpose control for choosing valid options from a [Flags] tagged bitmask enum
    /// </summary>

    [DefaultProperty("Text"), 
    DefaultEvent("ValueChanged")]
    public class EnumBitmapSelector : System.Windows.Forms.UserControl
    {

        #region Events

        [Description("Called whenever the value changes."),
        Category("Action")]
        public event System.EventHandler ValueChanged;
        #endregion        

        #region Properties

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type EnumType
        {
            get { return _type; }
            // Null or non-enum types are ignored and the previous type is kept, so Populate and
            // Value never see a non-enum type through this setter.
            set { if (value != null && value.IsEnum) _type = value; }
        }

        public delegate string NameGetterDelegate(object pObj);
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NameGetterDelegate NameGetter
        {
            get { return _nameGetter; }
            set
            {
                _nameGetter = value;
            }
        }

        public delegate object[] DependencyGetterDelegate(object pObj);
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DependencyGetterDelegate DependencyGetter
        {
            get { return _dependencyGetter; }
            set
            {
                _dependencyGetter = value;
            }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Object Value
        {
            // Checked tags are joined as "A,B,C" so Enum.Parse ORs them together; with nothing
            // checked the result is the zero value of the enum.
            get
            {
                string _values = "";
                foreach (CheckBox r_ck in _checkBoxes)
                {
                    if (r_ck.Checked)
                    {
                        object r_o = r_ck.Tag;
                        if (_values != "")
                            _values += ",";
                        _values += r_o.ToString();
                    }
                }
                if (_values == "")
                    return Enum.ToObject(_type, 0);
                else
                    return Enum.Parse(_type, _values);
            }
            set
            {
                // A null value throws here. A value of any other type is ignored without changing
                // the checkboxes or raising ValueChanged.
                Type _t = value.GetType();
                if (_t != EnumType)
                    return;

                // Anything that is set manually must be checked
                object[] _constituents = GetConstituentValues(value);
                // Events are held off so each box change does not rescan dependencies and raise
                // ValueChanged; both happen once after the loop.
                _suspendEvents = true;
                foreach (CheckBox r_ck in _checkBoxes)
                {
                    object r_o = r_ck.Tag;

                    // Also check to see if this r_ck should be checked
                    object[] _co2 = GetConstituentValues(r_o);
                    bool foundAll = true;
                    foreach (object _v in _co2)
                    {
                        if (Array.IndexOf(_constituents, _v) < 0)
                        {
                            foundAll = false;
                            break;
                        }
                    }
                    r_ck.Checked = foundAll;
                }

                _suspendEvents = false;
                // Boxes whose dependencies were not checked are cleared here, so the final value
                // can hold fewer bits than the one assigned.
                ScanDependencies();
                OnValueChanged();
            }
        }
        #endregion

        #region Private, protected members

        /// <summary>
        /// Recursively gets the constituent parts of the passed-in value, and returns an array of them.  Used for setting the Value of this control from outside.
        /// </summary>
        /// <param name="pEnumVal">An enum value to get constituent parts of</param>
        /// <returns>An array of constituent enum values</returns>
        private static object[] GetConstituentValues(object pEnumVal)
        {
            Type _t = pEnumVal.GetType();
            Type _r_t = Enum.GetUnderlyingType(_t);
            List<ulong> _l = new List<ulong>();
            // Convert.ToUInt64 throws on a negative underlying value.
            ulong _u = Convert.ToUInt64(pEnumVal);
            for (int i = 0; i < 64; i++)
            {
                ulong  _bitValue = (ulong) 1 << i;
                if ((_u & _bitValue) != 0) // If value i is set, put it into the list
                    _l.Add(_bitValue);
            }
            object[] _ret = new object[_l.Count];
            for (int i = 0; i < _ret.Length; i++)
            {
                _ret[i] = Enum.ToObject(_t, _l[i]);
            }
            return _ret;
        }
        
        #endregion

       
        private System.ComponentModel.Container components = null;
        
        private Type _type = null;
        private NameGetterDelegate _nameGetter = null;
                
        private DependencyGetterDelegate _dependencyGetter = null;        
 
        /// <summary>
        /// Main map of this entire control
        /// </summary>
        private List<CheckBox> _checkBoxes = new List<CheckBox>();

        /// <summary>
        /// Used to flag whether to suspend events when we change checkbox status
        /// </summary>
        private bool _suspendEvents = false;

        /// <summary>
        /// Populate must be called after EnumType is set; the constructor creates no checkboxes.
        /// </summary>
        public EnumBitmapSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the checkboxes and draws the controls
        /// </summary>
        public void Populate()
        {
            this.SuspendLayout();

            // Clear the existing controls out
            foreach (CheckBox r_ck in _checkBoxes)
                this.Controls.Remove(r_ck);
            _checkBoxes.Clear();

            // Loop through and create all of the controls
            int _y = 0;
            // Names are compared rather than numeric values, so aliases sharing a display name
            // show once and the first one returned by Enum.GetValues wins.
            List<string> _added = new List<string>();   // Don't add duplicates masquerading w/ different underlying values
            foreach (object r_enumValue in Enum.GetValues(_type))
            {
                object _o = Convert.ChangeType(r_enumValue, Enum.GetUnderlyingType(_type));
                // Convert.ToDecimal holds every integral underlying type, including ulong and uint.
                decimal _numericValue = Convert.ToDecimal(_o);
                // Disallow 0 values
                if (_numericValue == 0)
                    continue;
                string _name;
                if (_nameGetter != null)
                    _name = _nameGetter(r_enumValue);
                else
                    _name = r_enumValue.ToString();                

                // A name getter can hide a member by returning null.
                if (_name == null)
                    continue;

                if (_added.Contains(_name))
                    continue;
                else
                    _added.Add(_name);

                // This checkbox displays a bitmap that we want to set
                CheckBox _ck = new CheckBox();
                _ck.Location = new Point(0, _y);
                _ck.Size = new Size(this.Width, 16);
                _ck.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                _ck.Text = _name;

                // Set the tag so that the Value property knows what's going on
                _ck.Tag = r_enumValue;

                _ck.FlatStyle = FlatStyle.System;

                if (_dependencyGetter != null)
                {
                    object[] _obs = _dependencyGetter(r_enumValue);
                    // Boxes with dependencies start disabled until a Value set or a check change
                    // runs ScanDependencies; no box is checked at this point.
                    _ck.Enabled = (_obs == null || _obs.Length == 0);
                }

                _ck.CheckedChanged += new EventHandler(Chk_CheckChanged);

                _checkBoxes.Add(_ck);
                this.Controls.Add(_ck);
                _y += 16;

            } //end foreach

            this.ResumeLayout();
        } //end function Populate
        
        #region Implementation
        
        // dispose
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

        // designer-generated code
        private void InitializeComponent()
        {
            this.AutoScroll = true;
            this.Name = "EnumBitmapSelector";
            this.Size = new System.Drawing.Size(128, 256);
        }

        #region Event Jalopunking...
        
        private void OnValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Scans the outstanding dependencies and enables or disables stuff 
        /// </summary>
        private void ScanDependencies()
        {
            // Clearing a box here would otherwise re-enter Chk_CheckChanged and recurse into this
            // scan.
            _suspendEvents = true;
            for (int i = 0; i < _checkBoxes.Count; i++)
            {
                // Boxes are scanned in order, so clearing a box affects only later boxes in the
                // same pass. A box that depends on a later box that gets cleared stays enabled
                // until the next scan.
                if (ShouldBeEnabled(i))
                    _checkBoxes[i].Enabled = true;
                else
                {
                    _checkBoxes[i].Checked = false;
                    _checkBoxes[i].Enabled = false;
                }
            }
            _suspendEvents = false;
        }

        /// <summary>
        /// Whether or not the checkbox at the specified index should be enabled
        /// </summary>
        private bool ShouldBeEnabled(int pCheckboxIdx)
        {
            if (_dependencyGetter == null)
                return true;

            CheckBox r_ck = _checkBoxes[pCheckboxIdx];
            object _o = r_ck.Tag;
            object[] _obs = _dependencyGetter(_o);


            // No dependencies
            if (_obs == null || _obs.Length == 0)
                return true;

            // Check all dependencies
            foreach (object r_v in _obs)
            {
                for (int i = 0; i < _checkBoxes.Count; i++)
                {
                    CheckBox r_ck2 = _checkBoxes[i];
                    if (r_ck2.Tag.Equals(r_v))
                    {
                        // Only the first box whose tag equals the dependency is used.
                        if (!r_ck2.Checked || !ShouldBeEnabled(i))
                            return false;
                        break;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Event handlers

        private void Chk_CheckChanged(object pSender, EventArgs e)
        {
            // Set while the code itself changes boxes, so only user clicks trigger a rescan and a
            // change notification.
            if (_suspendEvents)
                return;

            ScanDependencies();
            OnValueChanged();
        }
        #endregion
        #endregion

    }
}
