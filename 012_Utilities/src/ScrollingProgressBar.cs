/*
 * Draws a row of bordered panels, and on each timer tick moves a highlight one panel to the right,
 * wrapping to the first, then raises Scrolled with the lit index. After Complete, Start first
 * resets every panel to the background color. Complete stops the timer and paints all panels in
 * the done or error color. Color setters repaint only the panels that show the old color. Changing
 * the panel count or gap rebuilds the panels, which clears any highlight.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Utilities
{
	public class ScrollingProgressBar : System.Windows.Forms.UserControl
	{
		private const int NUM_BLOCKS			= 10;
		private const int BLOCK_GAP				= 3;
		private const int WAIT_TIME				= 300;
		private static readonly Color BLOCK_CURRENT_COLOR	= Color.LawnGreen;
		private static readonly Color BLOCK_BG_COLOR		= Color.BlanchedAlmond;
		private static readonly Color BLOCK_ERROR_COLOR		= Color.Red;

		private int _numBlocks;
		private int _blockGap;
		private int _waitTime;
		private Color _blockCurrentColor;
		private Color _blockBgColor;
		private Color _blockErrorColor;

		/// <summary>
		/// Index of the panel to light on the next tick.
		/// </summary>
		private int _currentBlock;
		private Timer _timer;
		private System.ComponentModel.Container components = null;

		public int NumBlocks 
		{
			get {return _numBlocks;}
			set {_numBlocks = value; CreateSubPanels();}
		}
		public int BlockGap
		{
			get {return _blockGap;}
			set {_blockGap = value; CreateSubPanels();}
		}
		public int WaitTime
		{
			get {return _waitTime;}
			set 
			{
				_waitTime = value; 
				// The timer's interval is in milliseconds.
				_timer.Interval = _waitTime;
			}
		}

		public Color BlockCurrentColor
		{
			get {return _blockCurrentColor;}
			set {UpdateCurrentColor(value);}
		}

		public Color BlockBgColor
		{
			get {return _blockBgColor;}
			set {UpdateBgColor(value);}
		}
		
		public Color BlockErrorColor
		{
			get {return _blockErrorColor;}
			set {UpdateErrorColor(value);}
		}

		public event Utilities.ScrolledHandler Scrolled;

		#region PUBLIC METHODS
		public ScrollingProgressBar() : this(NUM_BLOCKS,
			BLOCK_GAP,
			WAIT_TIME,
			BLOCK_CURRENT_COLOR,
			BLOCK_BG_COLOR,
			BLOCK_ERROR_COLOR
			)
		{
		}

		public ScrollingProgressBar(int pNumBlocks,
			int pBlockGap, 
			int pWaitTime, 
			Color pBlockCurrentColor, 
			Color pBlockBgColor,
			Color pBlockErrorColor)
		{
			_numBlocks = pNumBlocks;
			_blockGap = pBlockGap;
			_waitTime = pWaitTime;
			_blockCurrentColor = pBlockCurrentColor;
			_blockBgColor = pBlockBgColor;
			_blockErrorColor = pBlockErrorColor;

			_currentBlock = 0;

			// Runs before CreateSubPanels so that block widths are computed from the designer size
			// of 312 by 16.
			InitializeComponent();

			CreateSubPanels();
		
			_timer = new Timer();
			_timer.Interval = _waitTime;
			_timer.Tick += new System.EventHandler(Timer_Tick);
		}
		
		public void Start()
		{
			// Turning the timer off and back on restarts its interval count.
			_timer.Enabled = false;
			_timer.Enabled = true;

			if (_justCompleted)
			{
				foreach (Control c in this.Controls)
					c.BackColor = _blockBgColor;
			}
		}
		public void Stop()
		{
			_timer.Enabled = false;
		}
		public void Complete(bool pError)
		{
			// The next run starts from the first panel.
			_currentBlock = 0;
			_timer.Enabled = false;
			foreach (Control c in this.Controls)
				c.BackColor = pError ? _blockErrorColor : _blockCurrentColor;

			_justCompleted = true;
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(_timer != null)
				{
					_timer.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ScrollingProgressBar
			// 
			this.Name = "ScrollingProgressBar";
			this.Size = new System.Drawing.Size(312, 16);
			this.SizeChanged += new System.EventHandler(this.ScrollingProgressBar_SizeChanged);

		}
		#endregion

		#region PRIVATE METHODS
		private void CreateSubPanels()
		{
			Controls.Clear();

			// With width 312, 10 blocks and gap 3, the width is (312 - 27) / 10 = 28 after integer
			// division, and the left edges are 0, 31, 62 and so on.
			int blockWidth = (Width - (_numBlocks - 1) * _blockGap) / _numBlocks;
			int left = 0;
			for (int i = 0; i < _numBlocks; i++)
			{
				Panel p = new Panel();
				p.Size = new Size(blockWidth, Height);
				p.Left = left;
				p.BorderStyle = BorderStyle.FixedSingle;
				p.BackColor = _blockBgColor;

				left += blockWidth + _blockGap;

				Controls.Add(p);
			}
		}

		private void UpdateCurrentColor(Color pNewColor)
		{
			// Panels are matched by color value, so any panel showing the old current color takes
			// the new one, whatever state it is in.
			foreach (Control c in this.Controls)
				if (c.BackColor == _blockCurrentColor)
					c.BackColor = pNewColor;

			_blockCurrentColor = pNewColor;
		}

		private void UpdateBgColor(Color pNewColor)
		{
			foreach (Control c in this.Controls)
				if (c.BackColor == _blockBgColor)
					c.BackColor = pNewColor;

			_blockBgColor = pNewColor;
		}
		private void UpdateErrorColor(Color pNewColor)
		{
			foreach (Control c in this.Controls)
				if (c.BackColor == _blockErrorColor)
					c.BackColor = pNewColor;

			_blockErrorColor = pNewColor;
		}

		private void OnScrolled()
		{
			if (Scrolled != null) 
				Scrolled(_currentBlock);
		}
		#endregion

		#region Events

		private void Timer_Tick(object pSender, System.EventArgs e)
		{
			// The panel lit on the last tick is the one before the current panel, wrapping at
			// zero; with 10 blocks and current 0 it is panel 9.
			int lastBlock = _currentBlock == 0 ? NumBlocks - 1 : _currentBlock - 1;

			// Clearing before lighting matters for a single block, where both indices are 0 and
			// the panel must end up lit.
			Controls[lastBlock].BackColor = _blockBgColor;
			Controls[_currentBlock].BackColor = _blockCurrentColor;
			// Scrolled receives the index just lit, before the increment.
			OnScrolled();

			_currentBlock++;
			if (_currentBlock >= _numBlocks)
				_currentBlock = 0;

			_justCompleted = false;
		}

		private void ScrollingProgressBar_SizeChanged(object pSender, System.EventArgs e)
		{
			// Resizes and moves the existing panels with the same arithmetic as CreateSubPanels
			// without recreating them, so their colors are kept.
			int blockWidth = (Width - (_numBlocks - 1) * _blockGap) / _numBlocks;
			int left = 0;

			for (int i = 0; i < _numBlocks; i++)
			{
				Controls[i].Size = new Size(blockWidth, Height);
				Controls[i].Left = left;

				left += blockWidth + _blockGap;
			}
		}
		#endregion

		#region Temporary State members


		/// <summary>
		/// Set by Complete and cleared by the next tick, so Start repaints the panels only when the
		/// completion colors are still showing.
		/// </summary>
		private bool _justCompleted = false;
		#endregion
	}
}
