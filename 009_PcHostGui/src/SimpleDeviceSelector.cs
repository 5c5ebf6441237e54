/*
 * A list control that shows each available OLT followed by its available ONUs in a single flat,
 * multi-select list. The caller fills Olts and then calls BuildList. Each row is owner-drawn with
 * an icon and a label, and ONU rows are indented. Every change to the list's selection is
 * re-raised as SelectionChanged. GetSelected and the context menu read or change the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;

namespace PcHostGui
{
	public class SimpleDeviceSelector
		:	UserControl
	{

		public event EventHandler SelectionChanged;

		/// <summary>
		/// Replacing this list does not refresh the display; BuildList must be called again.
		/// </summary>
		public List<OltTemplate> Olts { get { return _olts; } set { _olts = value; } }
		private	List<OltTemplate>		_olts		= new List<OltTemplate>();


		#region Constructor/Destructor

		public SimpleDeviceSelector()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool pDisposing )
		{
			if ( pDisposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( pDisposing );
		}

		#endregion


		#region Windows Form Designer generated code

		private	System.Windows.Forms.ListBox		ListBoxMain	;
		private	System.ComponentModel.IContainer	components	;
		private	System.Windows.Forms.ContextMenuStrip	_cxtMnuList	;
		private	System.Windows.Forms.ToolStripMenuItem	_mnuSelAll	;
		private	System.Windows.Forms.ToolStripMenuItem	_mnuSelNone	;

		private	void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ListBoxMain = new System.Windows.Forms.ListBox();
			this._cxtMnuList = new System.Windows.Forms.ContextMenuStrip( this.components );
			this._mnuSelAll = new System.Windows.Forms.ToolStripMenuItem();
			this._mnuSelNone = new System.Windows.Forms.ToolStripMenuItem();
			this._cxtMnuList.SuspendLayout();
			this.SuspendLayout();
			// 
			// ListBoxMain
			// 
			this.ListBoxMain.ContextMenuStrip = this._cxtMnuList;
			this.ListBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListBoxMain.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ListBoxMain.IntegralHeight = false;
			this.ListBoxMain.ItemHeight = 18;
			this.ListBoxMain.Location = new System.Drawing.Point( 0, 0 );
			this.ListBoxMain.Name = "ListBoxMain";
			this.ListBoxMain.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.ListBoxMain.Size = new System.Drawing.Size( 328, 352 );
			this.ListBoxMain.TabIndex = 0;
			this.ListBoxMain.DrawItem += new System.Windows.Forms.DrawItemEventHandler( this.ListBoxMain_DrawItem );
			this.ListBoxMain.SelectedIndexChanged += new System.EventHandler( this.ListBoxMain_SelectedIndexChanged );
			// 
			// _cxtMnuList
			// 
			this._cxtMnuList.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this._mnuSelAll,
            this._mnuSelNone} );
			this._cxtMnuList.Name = "_cxtMnuList";
			this._cxtMnuList.Size = new System.Drawing.Size( 132, 48 );
			// 
			// _mnuSelAll
			// 
			this._mnuSelAll.Name = "_mnuSelAll";
			this._mnuSelAll.Size = new System.Drawing.Size( 152, 22 );
			this._mnuSelAll.Text = "Select &All";
			this._mnuSelAll.Click += new System.EventHandler( this._mnuSelAll_Click );
			// 
			// _mnuSelNone
			// 
			this._mnuSelNone.Name = "_mnuSelNone";
			this._mnuSelNone.Size = new System.Drawing.Size( 152, 22 );
			this._mnuSelNone.Text = "Select &None";
			this._mnuSelNone.Click += new System.EventHandler( this._mnuSelNone_Click );
			// 
			// SimpleDeviceSelector
			// 
			this.Controls.Add( this.ListBoxMain );
			this.Name = "SimpleDeviceSelector";
			this.Size = new System.Drawing.Size( 328, 352 );
			this._cxtMnuList.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		#region Public Interface ///////////////////////////////////////////////
		
		/// <summary>
		/// Builds the list of 'Available' OLTs and ONUs that are visible.
		/// </summary>
		public void BuildList()
		{
			// BeginUpdate and EndUpdate stop the list repainting for every Add while it is
			// rebuilt.
			ListBoxMain.BeginUpdate();

			ListBoxMain.Items.Clear ();

			foreach ( OltTemplate	pOlt in _olts )
			{
				// The ONUs of an OLT that is not Available are skipped too, even when they are
				// Available themselves.
				if ( pOlt.State == OltTemplate.States.Available )
				{
					ListBoxMain.Items.Add( pOlt );

					foreach ( OnuTemplate pOnu in pOlt.Onus )
					{
						if ( pOnu.State == OnuTemplate.States.Available )
						{
							ListBoxMain.Items.Add( pOnu );
						}
					}
				}
			}

			ListBoxMain.EndUpdate();
		}

		public List<FirstClassDeviceTemplate>
			GetSelected()
		{
			List<FirstClassDeviceTemplate>	pReturn = new List<FirstClassDeviceTemplate>();

			// Items come back in list order. An item that is not a FirstClassDeviceTemplate would
			// make the foreach cast throw.
			foreach ( FirstClassDeviceTemplate pDevice in ListBoxMain.SelectedItems )
			{
				pReturn.Add ( pDevice );
			}

			return pReturn;
		}

		public void SelectAll()
		{
			for ( int i = 0; i < ListBoxMain.Items.Count; i++ )
			{
				// Each SetSelected call can raise SelectedIndexChanged, so SelectionChanged may
				// fire once for every row.
				ListBoxMain.SetSelected ( i, true );
			}
		}

		private void OnSelectionChanged()
		{
			if ( SelectionChanged != null )
			{
				SelectionChanged( this, EventArgs.Empty );
			}
		}

		#endregion

		private void ListBoxMain_DrawItem( object pSender, DrawItemEventArgs e )
		{
			// DrawItem can be raised with index -1, for example when the list is empty.
			if ( e.Index < 0 )
			{
				return;
			}

			e.DrawBackground();

			Pen		pPen	= new Pen( BORDER_COLOR );
			pPen.DashStyle	= DashStyle.Dash;

			// The first row gets no dashed top line, so there is no separator against the
			// control's top edge.
			if ( e.Index > 0 )
			{
				e.Graphics.DrawLine( pPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Top );
			}

			e.Graphics.DrawLine( pPen, e.Bounds.Left, e.Bounds.Bottom, e.Bounds.Right, e.Bounds.Bottom );

			Bitmap	pImg	= null;
			int		iLeft	= 6;
			string	sName	= "";

			if ( ListBoxMain.Items[ e.Index ] is OltTemplate )
			{
				OltTemplate pOlt	= ( OltTemplate ) ListBoxMain.Items[ e.Index ];

				pImg	= PcHostGuiCommon.GetEmbeddedBitmap( "PcHostGui.images.olt.ico" );
				// The product code is printed as two-digit upper-case hex, so a code of 10 shows
				// as "[TK0A]".
				sName	= pOlt.Info.Mac.ToString().ToUpper() + " [TK" + pOlt.Info.ProductCode.ToString( "X2" ) + "]";
				iLeft	= 6;
			}
			else if ( ListBoxMain.Items[ e.Index ] is OnuTemplate )
			{
				OnuTemplate pOnu	= ( OnuTemplate ) ListBoxMain.Items[ e.Index ];

				pImg	= PcHostGuiCommon.GetEmbeddedBitmap( "PcHostGui.images.onu.ico" );
				sName	= pOnu.Mac.ToString().ToUpper() + " [TK" + pOnu.Info.Info.ProductCode.ToString( "X2" ) + "]";
				// The larger icon offset, 16 against 6, indents each ONU under its OLT.
				iLeft	= 16;
			}

			e.Graphics.DrawImage( pImg, e.Bounds.X + iLeft, e.Bounds.Y + 1, pImg.Width, pImg.Height );

			// The text starts 18 pixels past the icon: at X+24 for OLTs and X+34 for ONUs.
			iLeft	+= 18;
			e.Graphics.DrawString ( sName, ListBoxMain.Font,
									new SolidBrush( ListBoxMain.ForeColor ),
									e.Bounds.X + iLeft, e.Bounds.Y + 2 );

			e.DrawFocusRectangle();
		}

		private void ListBoxMain_SelectedIndexChanged( object pSender, EventArgs e )
		{
			OnSelectionChanged();
		}

		/// <summary>
		/// Green colour used for the dashed row separators.
		/// </summary>
		private	static readonly Color BORDER_COLOR = Color.FromArgb( 20, 150, 20 );

		private void _mnuSelAll_Click ( object sender, EventArgs e )
		{
			SelectAll();
		}

		private void _mnuSelNone_Click ( object sender, EventArgs e )
		{
			// Clears the selection one row at a time, the reverse of SelectAll.
			for ( int i = 0; i < ListBoxMain.Items.Count; i++ )
			{
				ListBoxMain.SetSelected ( i, false );
			}
		}
	}

}
