/*
 * Hosts the downstream and upstream classification maps of one ONU and draws whichever map the
 * selected port calls for: port 0 shows the downstream map, and any other port shows the upstream
 * one. Assigning Onu builds both maps, hooks their port and queue events and selects port 0.
 * Clicks go to the shown map's gliphs, and a port clicked there can switch maps. The selection
 * properties forward to the current map, and SelectionChanged reports each port or queue pick made
 * with the mouse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Panels.ONU_Panels.Graphical.Gliph;

namespace PcHostGui.Panels.ONU_Panels.Graphical
{
	/// <summary>
	/// Queue map of an ONU: port 0 (EPON) selected shows the downstream map, whose queue sets are
	/// the user ports' queues; a user port selected shows the upstream map, whose queue sets are
	/// the links' queues. SelectedQueueSet/SelectedQueue follow clicks in the shown map.
	/// </summary>
	public class OnuPortMapControl : Panel
	{
		private OnuTemplate _onu = null;
		private DownstreamClassificationGliph _down = null;
		private UpstreamClassificationGliph _up = null;
		private Size _suggested = new Size(0, 0);
		/// <summary>
		/// -1 until an ONU is assigned; SelectedPort also reports -1 while Onu is null.
		/// </summary>
		private int _port = -1;

		public event EventHandler SelectionChanged;

		public OnuPortMapControl()
		{
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.DoubleBuffer |
				ControlStyles.AllPaintingInWmPaint, true);
		}

		private Gliph.Gliph Current
		{
			// Null in both branches while no ONU is set, which OnPaint, OnMouseDown and
			// LayoutAndResize check for.
			get { return (_port == 0) ? (Gliph.Gliph)_down : _up; }
		}

		public Size SuggestedSize
		{
			get { return _suggested; }
			set { _suggested = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public OnuTemplate Onu
		{
			get { return _onu; }
			set
			{
				_onu = value;
				_down = null;
				_up = null;
				if (_onu != null)
				{
					// Fresh maps are built on every assignment, so earlier selections are lost.
					_down = new DownstreamClassificationGliph(_onu.QueueConfig, _onu.Rules, _onu.Info);
					_up = new UpstreamClassificationGliph(_onu.QueueConfig, _onu.Rules, _onu.Info);
					_down.PortSelected += Gliph_PortSelected;
					_down.QueueSelected += Gliph_QueueSelected;
					_up.PortSelected += Gliph_PortSelected;
					_up.QueueSelected += Gliph_QueueSelected;
					SelectedPort = 0;
				}
				LayoutAndResize();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedPort
		{
			get { return (_onu != null) ? _port : -1; }
			set
			{
				if (_onu == null)
					return;
				_port = value;
				// Only the map of the new direction receives the port; the other map keeps its own
				// selection.
				if (_port == 0)
					_down.SelectedPort = 0;
				else
					_up.SelectedPort = _port;
				LayoutAndResize();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedQueueSet
		{
			// In the upstream map the queue set is a link, hence SelectedLink.
			get { return (_onu == null) ? -1 : (_port == 0) ? _down.SelectedQueueSet : _up.SelectedLink; }
			set
			{
				if (_onu == null)
					return;
				if (_port == 0)
					_down.SelectedQueueSet = value;
				else
					_up.SelectedLink = value;
				Refresh();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedQueue
		{
			get { return (_onu == null) ? -1 : (_port == 0) ? _down.SelectedQueue : _up.SelectedQueue; }
			set
			{
				if (_onu == null)
					return;
				if (_port == 0)
					_down.SelectedQueue = value;
				else
					_up.SelectedQueue = value;
				Refresh();
			}
		}

		public void LayoutAndResize()
		{
			Gliph.Gliph g = Current;
			if (g == null)
				return;
			g.Bounds = new Rectangle(new Point(0, 0), _suggested);
			g.Layout();
			// The control takes the size the map chose in Layout, which may differ from
			// SuggestedSize.
			ClientSize = g.Bounds.Size;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.White);
			if (Current != null)
				Current.Draw(e.Graphics);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Current != null)
			{
				// Refresh runs after every click, whether or not a gliph was hit.
				Current.OnMouseDownRecursive(new Point(e.X, e.Y), e.Button == MouseButtons.Left);
				Refresh();
			}
		}

		/// <summary>
		/// A port clicked in either map switches the map to that port's direction.
		/// </summary>
		private void Gliph_PortSelected(object pSender, EventArgs e)
		{
			// Reads the new port from whichever map raised the event; setting SelectedPort also
			// re-lays out and resizes the control.
			int port = (pSender == _down) ? _down.SelectedPort : _up.SelectedPort;
			if (port != _port)
				SelectedPort = port;
			Refresh();
			OnSelectionChanged();
		}

		private void Gliph_QueueSelected(object pSender, EventArgs e)
		{
			Refresh();
			OnSelectionChanged();
		}

		private void OnSelectionChanged()
		{
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}
	}
}
