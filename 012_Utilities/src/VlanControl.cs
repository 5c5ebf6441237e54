/*
 * Builds the VLAN tag from two NumericUpDown boxes. VID takes the low 12 bits and CoS takes bits
 * 13 to 15. Bit 12 of a value that is set is dropped, and it always reads back as 0. ValueChanged
 * is raised once for a user change in either box. During a Value set the _setting flag holds back
 * the per-box events, and one event is raised afterwards only if the combined value actually
 * changed.
 */
using System;
using System.Windows.Forms;

namespace Utilities {
	/// <summary>
	/// Edits a 16-bit VLAN tag as VID (12 bits, IntMinVid..IntMaxVid) and CoS (3 bits): Value = Cos &lt;&lt; 13 | Vid.
	/// </summary>
	public class VlanControl : UserControl {
		private NumericUpDown _vid = new NumericUpDown();
		private NumericUpDown _cos = new NumericUpDown();
		/// <summary>
		/// True while the Value setter writes both boxes, so the two box events do not each raise
		/// ValueChanged.
		/// </summary>
		private bool _setting;

		public event EventHandler ValueChanged;

		public VlanControl() {
			Label lblVid = new Label();
			Label lblCos = new Label();
			lblVid.Text = "VID";
			lblVid.SetBounds(0, 0, 64, 14);
			lblCos.Text = "CoS";
			lblCos.SetBounds(72, 0, 44, 14);
			_vid.SetBounds(0, 15, 64, 20);
			_vid.Maximum = 4095;
			_cos.SetBounds(72, 15, 44, 20);
			_cos.Maximum = 7;
			_vid.ValueChanged += new EventHandler(PartChanged);
			_cos.ValueChanged += new EventHandler(PartChanged);
			Controls.AddRange(new Control[] { lblVid, _vid, lblCos, _cos });
			Size = new System.Drawing.Size(120, 36);
		}

		private void PartChanged(object pSender, EventArgs e) {
			if (!_setting && ValueChanged != null) ValueChanged(this, e);
		}

		public ushort Value {
			// Example: CoS 5 and VID 100 give 5 << 13 = 40960, OR 100 = 41060.
			get { return (ushort)((Cos << 13) | Vid); }
			set {
				ushort old = Value;
				_setting = true;
				Vid = (ushort)(value & 0xFFF);
				Cos = (byte)(value >> 13);
				_setting = false;
				// Raises the event once, and only when the combined value actually changed.
				if (Value != old) PartChanged(this, EventArgs.Empty);
			}
		}

		public ushort Vid {
			get { return (ushort)_vid.Value; }
			// The value is clamped into the VID box's range, so a VID outside IntMinVid..IntMaxVid
			// is never set as it is.
			set { _vid.Value = Math.Min(Math.Max(value, _vid.Minimum), _vid.Maximum); }
		}

		public byte Cos {
			get { return (byte)_cos.Value; }
			// CoS is capped at 7, its 3-bit maximum.
			set { _cos.Value = Math.Min(value, (byte)7); }
		}

		public ushort IntMinVid {
			get { return (ushort)_vid.Minimum; }
			set { _vid.Minimum = value; }
		}

		public ushort IntMaxVid {
			get { return (ushort)_vid.Maximum; }
			set { _vid.Maximum = value; }
		}

		public ushort IntVid { get { return Vid; } set { Vid = value; } }
		public byte IntCos { get { return Cos; } set { Cos = value; } }
		public ushort IntValue { get { return Value; } set { Value = value; } }
	}
}
