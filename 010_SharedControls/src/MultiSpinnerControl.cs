using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SharedControls
{
	[DefaultEvent("ValuesChanged")]
	public class MultiSpinnerControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private delegate void RepopDelegate(decimal[] pValues, string[] pLabels);
		private System.Collections.Generic.List<SpinnerWithUnits> _spins = new System.Collections.Generic.List<SpinnerWithUnits>();
		private System.Collections.Generic.List<Label> _lbls = new System.Collections.Generic.List<Label>();

		/// <summary>
		/// Called whenever the value changes.
		/// </summary>
		[Category("Action")]
		[Description("Called whenever the value changes.")]
		public event EventHandler ValuesChanged;

		/// <summary>
		/// The current values of the spinners.
		/// </summary>
		[Description("The current values of the spinners.")]
		[Category("Data")]
		public decimal[] Values
		{
			get
			{
				decimal[] rRet = new decimal[_spins.Count];
				for(int i = 0; i < _spins.Count; i++) {
					rRet[i] = _spins[i].Value;
				}
				return rRet;
			}

			set
			{
				// Existing labels are kept by index. For example, with 2 labels and 4 new values,
				// the labels are {a, b, "", ""}. Extra labels are dropped when fewer values are
				// given.
				string[] z = new string[value.Length];
				int i = 0;
				for(; i < Math.Min(z.Length, _lbls.Count); i++) {
					z[i] = _lbls[i].Text;
				}
				for(i = _lbls.Count; i < z.Length; i++) {
					z[i] = "";
				}

				Repopulate(value, z);
				// Setting Values always raises ValuesChanged, even if the numbers are the same as
				// before.
				OnValuesChanged();
			}
		}

		/// <summary>
		/// The current labels of the spinners.
		/// </summary>
		[Category("Appearance")]
		[Description("The current labels of the spinners.")]
		public string[] Labels
		{
			get
			{
				string[] rRet = new string[_lbls.Count];
				for(int i = 0; i < _lbls.Count; i++) {
					rRet[i] = _lbls[i].Text;
				}
				return rRet;
			}

			set
			{
				// Changing only the label text keeps the row count the same, so the values are
				// unchanged and no event is raised.
				bool z = value.Length != _lbls.Count;

				decimal[] q = new decimal[value.Length];
				int i = 0;
				for(; i < Math.Min(q.Length, _spins.Count); i++) {
					q[i] = _spins[i].Value;
				}
				for(i = _spins.Count; i < q.Length; i++) {
					// New rows start at the current Minimum. For example, growing from 1 row to 3
					// gives {v0, min, min}.
					q[i] = _min;
				}
				Repopulate(q, value);
				if(z) OnValuesChanged();
			}
		}

		private int _lblWidth = 50;
		/// <summary>
		/// The width of all of the labels.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(50)]
		[Description("The width of all of the labels.")]
		public int LabelWidth
		{
			get
			{
				return _lblWidth;
			}

			set
			{
				_lblWidth = value;
				// Resizing the labels means every row has to be laid out again. The current values
				// and labels are read back first so they survive the rebuild.
				Repopulate(Values, Labels);
			}
		}

		private int _yGap = 2;
		/// <summary>
		/// The vertical gap between each spinner/label.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(2)]
		[Description("The vertical gap between each spinner/label.")]
		public int YGap
		{
			get
			{
				return _yGap;
			}

			set
			{
				_yGap = value;
				Repopulate(Values, Labels);
			}
		}

		private bool _thousands = false;
		/// <summary>
		/// Whether or not a thousands separator should be shown.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Whether or not a thousands separator should be shown.")]
		public bool ThousandsSeparator
		{
			get
			{
				return _thousands;
			}

			set
			{
				_thousands = value;
				// Settings that do not change the layout are pushed to the existing spinners
				// instead of rebuilding the rows.
				foreach(SpinnerWithUnits s in _spins) {
					s.ThousandsSeparator = value;
				}
			}
		}

		private bool _hex = false;
		/// <summary>
		/// Whether or not the value should be in hexadecimal.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Whether or not the value should be in hexadecimal.")]
		public bool Hexadecimal
		{
			get
			{
				return _hex;
			}

			set
			{
				_hex = value;
				foreach(SpinnerWithUnits s in _spins) {
					s.Hexadecimal = value;
				}
			}
		}

		private decimal _min = (decimal)0.0;
		/// <summary>
		/// The minimum value of the spinner.
		/// </summary>
		[Category("Data")]
		[DefaultValue(0)]
		[Description("The minimum value of the spinner.")]
		public decimal Minimum
		{
			get
			{
				return _min;
			}

			set
			{
				_min = value;
				foreach(SpinnerWithUnits s in _spins) {
					s.Minimum = value;
				}
			}
		}

		private decimal _max = (decimal)100.0;
		/// <summary>
		/// The maximum value of the spinner.
		/// </summary>
		[Category("Data")]
		[DefaultValue(100)]
		[Description("The maximum value of the spinner.")]
		public decimal Maximum
		{
			get
			{
				return _max;
			}

			set
			{
				_max = value;
				foreach(SpinnerWithUnits s in _spins) {
					s.Maximum = value;
				}
			}
		}

		private string _units = "";
		/// <summary>
		/// The label for the control. If the string "$total:X" is present in this label,
		/// it is replaced with (this.Value * this.Multiplier) with X decimal places.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("The label for the control. If the string \"$total:X\" is present in this label, it is replaced with (this.Value * this.Multiplier) with X decimal places.")]
		public string UnitsLabel
		{
			get
			{
				return _units;
			}

			set
			{
				_units = value;
				foreach(SpinnerWithUnits s in _spins) {
					s.UnitsLabel = value;
				}
			}
		}

		private int _unitsWidth = 120;
		/// <summary>
		/// The width of the units label.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(120)]
		[Description("The width of the units label.")]
		public int UnitsLabelWidth
		{
			get
			{
				return _unitsWidth;
			}

			set
			{
				_unitsWidth = value;
				foreach(SpinnerWithUnits s in _spins) {
					s.UnitsLabelWidth = value;
				}
			}
		}

		private decimal _multiplier = (decimal)1.0;
		/// <summary>
		/// The multiplier for when using the "$total:X" tag.
		/// </summary>
		[Category("Data")]
		[DefaultValue(1)]
		[Description("The multiplier for when using the \"$total:X\" tag.")]
		public decimal Multiplier
		{
			get
			{
				return _multiplier;
			}

			set
			{
				_multiplier = value;
				foreach(SpinnerWithUnits s in _spins) {
					s.Multiplier = value;
				}
			}
		}

		private bool _suspendEvents = false;
		public MultiSpinnerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Resizes the control to fit each of its children controls.
		/// </summary>
		public void SizeToControls()
		{
			// The height becomes the lowest child bottom. With no rows the height is 0, and the
			// last row's YGap is not included.
			int z = 0;
			foreach(Control ctl in Controls) {
				if(ctl.Bottom > z) {
					z = ctl.Bottom;
				}
			}
			Height = z;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "MultiSpinnerControl";
			this.Size = new System.Drawing.Size(128, 256);
		}
		#endregion

		private void Repopulate(decimal[] pValues, string[] pLabels)
		{
			// Repopulate can be reached from a property setter on any thread, so it re-enters
			// itself on the UI thread before it touches Controls. Invoke blocks, so the caller
			// sees the new rows when the setter returns.
			if(InvokeRequired) {
				Invoke(new RepopDelegate(Repopulate), new object[]{pValues, pLabels});
			} else {
				SuspendLayout();
				// This flag stops each new spinner's ValueChanged from raising ValuesChanged while
				// the rows are rebuilt. The setters decide on their own whether to raise the
				// event.
				_suspendEvents = true;
				// Every row is rebuilt from scratch. The old spinners are unsubscribed from
				// Spinner_ValueChanged and disposed with the old labels once the new rows are built.
				Controls.Clear();
				int y = 0;
				System.Collections.Generic.List<SpinnerWithUnits> newspins = new System.Collections.Generic.List<SpinnerWithUnits>();
				System.Collections.Generic.List<Label> newlbls = new System.Collections.Generic.List<Label>();

				// pLabels must be at least as long as pValues. A shorter array throws partway
				// through, which leaves _suspendEvents set and layout suspended.
				for(int i = 0; i < pValues.Length; i++) {
					SpinnerWithUnits s = new SpinnerWithUnits();
					// The spinner fills the width to the right of the labels. Its height of 20 may
					// be changed by the spinner itself, so the label and the next row use s.Height
					// instead.
					s.Bounds = new Rectangle(LabelWidth, y, Width - LabelWidth, 20);
					s.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
					s.ThousandsSeparator = ThousandsSeparator;
					s.Hexadecimal = Hexadecimal;
					s.Minimum = Minimum;
					s.Maximum = Maximum;
					s.Multiplier = Multiplier;
					s.UnitsLabel = UnitsLabel;
					s.UnitsLabelWidth = UnitsLabelWidth;
					// Value is set after Minimum and Maximum so that it is checked against this
					// control's range and not the spinner's default range.
					s.Value = pValues[i];
					s.ValueChanged += new EventHandler(Spinner_ValueChanged);

					Label l = new Label();
					l.Bounds = new Rectangle(0, y, LabelWidth, s.Height);
					l.Text = pLabels[i];
					l.TextAlign = ContentAlignment.MiddleLeft;
					Controls.Add(s);
					Controls.Add(l);
					newspins.Add(s);
					newlbls.Add(l);

					// Each row advances by the spinner's height plus the gap. For example, with a
					// height of 20 and YGap 2, the rows start at 0, 22 and 44.
					y += s.Height + YGap;
				}

				// The lists are swapped only after every row is built, so Values and Labels keep
				// the old rows until the rebuild finishes.
				foreach(SpinnerWithUnits old in _spins) {
					old.ValueChanged -= new EventHandler(Spinner_ValueChanged);
					old.Dispose();
				}
				foreach(Label old in _lbls) {
					old.Dispose();
				}
				_spins = newspins;
				_lbls = newlbls;
				_suspendEvents = false;
				ResumeLayout();
			}
		}

		private void OnValuesChanged()
		{
			if(ValuesChanged != null) {
				ValuesChanged(this, EventArgs.Empty);
			}
		}

		private void Spinner_ValueChanged(object pSender, EventArgs e)
		{
			// This skips the events fired by the spinners created inside Repopulate.
			if(_suspendEvents) return;
			OnValuesChanged();
		}
	}
}
