/*
 * Draws the port-to-VLAN map of an ONU template on a double-buffered panel, with a glyph object
 * doing the drawing and hit-testing. Assigning Onu builds a new glyph from the template's PortVlan
 * data, subscribes to its events, selects port 0 and sizes the control. Selection changes, VLAN
 * domain edits and mouse presses are passed to the glyph, and the control then repaints. Glyph
 * events also repaint and are raised again as this control's SelectionChanged or
 * ConnectionsChanged. A new SuggestedSize only takes effect on the next LayoutAndResize call,
 * which the Onu setter also makes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Panels.ONU_Panels.Graphical.Gliph;

namespace PcHostGui.Panels.ONU_Panels.Graphical
{
	public class OnuPortVlanMapControl : Panel
	{
		private OnuTemplate _onu = null;
		private OnuPortVlanGliph _gliph = null;
		private Size _suggested = new Size(0, 0);

		public OnuPortVlanMapControl()
		{
			// With UserPaint, AllPaintingInWmPaint and DoubleBuffer, OnPaint alone draws the
			// control into an off-screen buffer, and ResizeRedraw repaints it after every resize.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.DoubleBuffer |
				ControlStyles.AllPaintingInWmPaint, true);
		}

		public void LayoutAndResize()
		{
			if (_gliph == null)
				return;
			else
			{
				// The glyph is placed at the origin with the suggested size, which is 0x0 by
				// default. After its Refresh the control takes its ClientSize from the glyph's
				// Bounds, so it follows whatever size the glyph ends with.
				_gliph.Bounds = new Rectangle(new Point(0, 0), _suggested);
				_gliph.Refresh();
				ClientSize = _gliph.Bounds.Size;
			}
		}

		#region Interface

		public event EventHandler SelectionChanged;
		public event EventHandler ConnectionsChanged;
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
				if (_onu == null)
					_gliph = null;
				else
				{
					_gliph = new OnuPortVlanGliph(_onu.PortVlan);
					_gliph.PortSelected += new EventHandler(Gliph_PortSelected);
					_gliph.VlanSelected += new EventHandler(Gliph_VlanSelected);
					_gliph.ConnectionsChanged += new EventHandler(Gliph_ConnectionsChanged);
					// The handlers are attached before port 0 is selected, so any event the glyph
					// raises for that selection reaches Gliph_PortSelected.
					_gliph.SelectedPort = 0;
				}
				LayoutAndResize();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedPort
		{
			// Returns -1 while no ONU is assigned.
			get { return _gliph != null ? _gliph.SelectedPort : -1; }
			set
			{
				if (_gliph == null )
					return;
				_gliph.SelectedPort = value;
				Refresh();
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int SelectedVlan
		{
			get { return _gliph != null ? _gliph.SelectedVlan : -1; }
			set
			{
				if (_gliph == null )
					return;
				_gliph.SelectedVlan = value;
				
				Refresh();
			}
		}
		public List<ushort> VlanDomains
		{
			get
			{
				// Without a glyph a new empty list is returned, so adding to it changes nothing.
				return _gliph != null ? _gliph.VlanDomains : new List<ushort>();
			}
		}

		#endregion

		public void AddVlanDomain(ushort pVlan)
		{
			if (_gliph != null)
			{
				_gliph.AddVlanDomain(pVlan);
				Refresh();
			}
		}
		public void RemoveVlanDomain(ushort pVlan)
		{
			if (_gliph != null)
			{
				_gliph.RemoveVlanDomain(pVlan);
				Refresh();
			}
		}
		
		#region Event handling

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.White);
			if (_gliph != null)
				_gliph.Draw(e.Graphics);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (_gliph != null)
			{
				// The click point is in client coordinates, and the flag is true only for the left
				// button. The control repaints whether or not the press hit anything.
				_gliph.OnMouseDownRecursive(new Point(e.X, e.Y), e.Button == MouseButtons.Left);
				Refresh();
			}
		}
		/// <summary>
		/// Called when we want to fire the SelectionChanged event.
		/// </summary>
		private void OnSelectionChanged()
		{
			// The null check skips raising the event when no handler is subscribed.
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}
		private void OnConnectionsChanged()
		{
			if (ConnectionsChanged != null)
				ConnectionsChanged(this, EventArgs.Empty);
		}
		private void Gliph_PortSelected(object pSender, EventArgs e)
		{
			Refresh();
			OnSelectionChanged();
		}
		private void Gliph_VlanSelected(object pSender, EventArgs e)
		{
			Refresh();
			OnSelectionChanged();
		}
		private void Gliph_ConnectionsChanged(object pSender, EventArgs e)
		{
			Refresh();
			OnConnectionsChanged();
		}

		#endregion
	}
}
