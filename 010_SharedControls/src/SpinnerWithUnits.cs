using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SharedControls {
	/// <summary>
	/// A NumericUpDown with an associated label (for places like "unit:").
	/// </summary>
	/// <remarks>
	/// A NumericUpDown with an associated label (for places like "unit:").
	/// </remarks>
	[DefaultProperty("UnitsLabel"), DefaultEvent("ValueChanged")]
	public class SpinnerWithUnits : UserControl, ILocalizable {
		// Whether to handle out of bounds case nicely, or
		// let .Net throw an exception.
		private const bool HANDLE_OUT_OF_BOUNDS_NICELY = true;
		private System.ComponentModel.Container components = null;
		private Label LabelUnits;
		private Utilities.FixedNumericUpDown NumericUpDownMain;
		// The label of the value of Spinner * Multiplier.
		private string _units = "";
		// Allows for advanced use of SpinnerWithUnits.
		private decimal _multiplier = 1.0M;
		private SpinnerWithUnits _lowerBound = null;
		private SpinnerWithUnits _upperBound = null;
		private bool _suspendEvents = false;

		protected override void SetBoundsCore(int pX, int pY, int pWidth, int pHeight, BoundsSpecified pSpecified) {
			// The height always follows the inner spinner, so the designer or layout cannot make
			// the control taller or shorter.
			pHeight = this.NumericUpDownMain.Height;
			base.SetBoundsCore(pX, pY, pWidth, pHeight, pSpecified);
		}

		[Category("Appearance"),Description("Whether or not a thousands separator should be shown."),DefaultValue(false)]
		public bool ThousandsSeparator {
			get {
				return this.NumericUpDownMain.ThousandsSeparator;
			}
			set {
				this.NumericUpDownMain.ThousandsSeparator = value;
			}
		}

		[Category("Appearance"),Description("Whether or not the value should be in hexadecimal."),DefaultValue(false)]
		public bool Hexadecimal {
			get {
				return this.NumericUpDownMain.Hexadecimal;
			}
			set {
				this.NumericUpDownMain.Hexadecimal = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value for the spinner.
		/// </summary>
		/// <value>
		/// The minimum value.
		/// </value>
		[Category("Data"), DefaultValue(0), Description("The minimum value of the spinner.")]
		public decimal Minimum {
			get {
				return this.NumericUpDownMain.Minimum;
			}
			set {
				this.NumericUpDownMain.Minimum = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum value for the spinner.
		/// </summary>
		/// <value>
		/// The maximum value.
		/// </value>
		[Category("Data"), Description("The maximum value of the spinner."), DefaultValue(100)]
		public decimal Maximum {
			get {
				return this.NumericUpDownMain.Maximum;
			}
			set {
				this.NumericUpDownMain.Maximum = value;
			}
		}

		/// <summary>
		/// Gets or sets the current value of the spinner.
		/// </summary>
		/// <value>
		/// The current value.
		/// </value>
		[Category("Data"), DefaultValue(0), Description("The current value of the spinner.")]
		public decimal Value {
			get {
				return this.NumericUpDownMain.Value;
			}
			set {
				decimal newVal = value;
				// The value is clamped to Minimum and Maximum before being assigned, so
				// out-of-range input does not throw. The LowerBound and UpperBound spinners are
				// not applied here.
				if (newVal < this.Minimum) {
					newVal = this.Minimum;
				}
				if (newVal > this.Maximum) {
					newVal = this.Maximum;
				}
				this.NumericUpDownMain.Value = newVal;
				// ValueChanged can fire twice: once from the inner spinner's handler and once
				// here, even when the value did not change.
				this.OnValueChanged();
			}
		}

		[Category("Appearance"), Description("The label for the control. If the string \"$total:X\" is present in this label, it is replaced with (this.Value * this.Multiplier) with X decimal places."), DefaultValue("")]
		public string UnitsLabel {
			get {
				return _units;
			}
			set {
				_units = value;
				this.UpdateLabel();
			}
		}

		/// <summary>
		/// Gets or sets the width of the units label.
		/// </summary>
		/// <value>
		/// The width of the units.
		/// </value>
		[Category("Layout"), Description("The width of the units label."), DefaultValue(120)]
		public int UnitsLabelWidth {
			get {
				return LabelUnits.Width;
			}
			set {
				LabelUnits.Width = value;
			}
		}

		[Category("Data"), Description("The multiplier for when using the \"$total:X\" tag."), DefaultValue(1)]
		public decimal Multiplier {
			get {
				return this._multiplier;
			}
			set {
				this._multiplier = value;
				this.UpdateLabel();
			}
		}

		[Category("Behavior"), Description("A spinner whose value this spinner is never allowed to be lower than."), DefaultValue(null)]
		public SpinnerWithUnits LowerBound {
			get {
				return this._lowerBound;
			}
			set {
				this._lowerBound = value;
			}
		}

		[Category("Behavior"), Description("A spinner whose value this spinner is never allowed to exceed."), DefaultValue(null)]
		public SpinnerWithUnits UpperBound {
			get {
				return this._upperBound;
			}
			set {
				this._upperBound = value;
			}
		}

		private EventHandler _valueChanged = null;

		/// <summary>
		/// The event to register to, to be notified when ValueChanged is triggered.
		/// </summary>
		[Category("Action"), Description("Called whenever the spinner value changes")]
		public event EventHandler ValueChanged {
			add {
				this._valueChanged += value;
			}
			remove {
				this._valueChanged -= value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] LocalizableValues {
			get {
				string[] hRet = {this.UnitsLabel};
				return hRet;
			}
			set {
				// Arrays of any length other than one are ignored.
				if (value.Length == 1) {
					this.UnitsLabel = value[0];
				}
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SpinnerWithUnits() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.NumericUpDownMain = new Utilities.FixedNumericUpDown();
			this.LabelUnits = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMain)).BeginInit();
			this.SuspendLayout();
			// 
			// NumericUpDownMain
			// 
			this.NumericUpDownMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.NumericUpDownMain.Location = new System.Drawing.Point(0, 0);
			this.NumericUpDownMain.Name = "NumericUpDownMain";
			this.NumericUpDownMain.Size = new System.Drawing.Size(176, 20);
			this.NumericUpDownMain.TabIndex = 0;
			this.NumericUpDownMain.ValueChanged += new System.EventHandler(this.NumericUpDownMain_ValueChanged);
			// 
			// LabelUnits
			// 
			this.LabelUnits.Dock = System.Windows.Forms.DockStyle.Right;
			this.LabelUnits.Location = new System.Drawing.Point(176, 0);
			this.LabelUnits.Name = "LabelUnits";
			this.LabelUnits.Size = new System.Drawing.Size(120, 20);
			this.LabelUnits.TabIndex = 0;
			this.LabelUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SpinnerWithUnits
			// 
			this.Controls.Add(this.NumericUpDownMain);
			this.Controls.Add(this.LabelUnits);
			this.Name = "SpinnerWithUnits";
			this.Size = new System.Drawing.Size(296, 20);
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMain)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Updates the label with Value * Multiplier if $total:X occurs in the UnitsLabel.
		/// </summary>
		private void UpdateLabel() {
			decimal total = this.Value * this.Multiplier;
			string curLabel = this.UnitsLabel;
			// Only the first "$total:" is replaced. With the label "Cost $total:2 EUR", Value 3
			// and Multiplier 1.5, the label shows "Cost 4.50 EUR".
			int pos = curLabel.IndexOf("$total:");
			if (pos >= 0) {
				string left = curLabel.Substring(0, pos);
				// we only support 1-digit numbers
				int nDecimals = int.Parse(curLabel.Substring(pos + 7, 1));
				// The tag takes seven characters plus one digit, so the rest of the label starts
				// at pos + 8.
				string right = curLabel.Substring(pos + 8);
				curLabel = left + total.ToString("f" + nDecimals) + right;
			}
			this.LabelUnits.Text = curLabel;
		}

		/// <summary>
		/// Causes an external ValueChanged event and updates the text label.
		/// </summary>
		/// <param name="pSender"></param>
		/// <param name="e"></param>
		private void NumericUpDownMain_ValueChanged(object pSender, System.EventArgs e) {
			// to prevent wild recursion
			if (this._suspendEvents) {
				return;
			}
			// Correcting the value below raises this handler again. The flag makes that nested
			// call return early, so the label and event update run only once.
			this._suspendEvents = true;
			try {
				// LowerBound is checked first, then UpperBound. When both bounds are set, both
				// are checked.
				if (this.LowerBound != null) {
					// validate inequality
					if (this.NumericUpDownMain.Value < this.LowerBound.NumericUpDownMain.Value) {
						// reset to the minimum that we can
						this.NumericUpDownMain.Value = this.LowerBound.NumericUpDownMain.Value;
					}
				}
				if (this.UpperBound != null) {
					// validate inequality
					if (this.NumericUpDownMain.Value > this.UpperBound.NumericUpDownMain.Value) {
						// reset to the maximum that we can
						this.NumericUpDownMain.Value = this.UpperBound.NumericUpDownMain.Value;
					}
				}
			} catch(ArgumentException) {
				/* Setting an out of bounds value makes .Net throw an ArgumentException;
				 * the value is then simply left as it is. */
			}
			this._suspendEvents = false;
			this.UpdateLabel();
			this.OnValueChanged();
		}

		/// <summary>
		/// Calls all registered ValueChanged delegates.
		/// </summary>
		private void OnValueChanged() {
			if (this._valueChanged != null) {
				this._valueChanged(this, System.EventArgs.Empty);
			}
		}
	}
}
