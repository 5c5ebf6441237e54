/*
 * Presents a group box whose title is drawn as a flat button. Clicking the button toggles the box
 * between its full height and the button's height and raises Collapsed. The button is resized to
 * the measured title whenever the text or font changes. OnSizeChanged updates the remembered full
 * height only while the box is expanded.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace Utilities
{
	public class CollapseBox : GroupBox
	{
		private const int X_OFFSET = 8;
		private const int Y_OFFSET = 0;
		private const int W_ADDITION = 12;
		private const int H_ADDITION = 8;
		private const int COLLAPSED_HEIGHT = 4;
		
		private int _normalHeight;
		private Button _titleButton = null;

		public bool IsCollapsed
		{
			// Collapsed state is judged only by whether the height equals the title button's
			// height.
			get {return this.Height == GetCollapsedHeight();}
		}

		public event System.EventHandler Collapsed;

		public CollapseBox()
		{
			this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			FlatStyle = FlatStyle.System;

			CreateTitleButton();

			_normalHeight = this.Height;
		}

		public void Collapse()
		{
			if (IsCollapsed)
			{
				this.Height = _normalHeight;
			}
			else
			{
				this.Height = GetCollapsedHeight();
			}
			
			OnCollapsed(EventArgs.Empty);
		}

		private void CreateTitleButton()
		{
			if (_titleButton == null)
			{
				_titleButton = new Button();
				_titleButton.FlatStyle = FlatStyle.Popup;
			}

			Graphics g = this.CreateGraphics();
			SizeF s = g.MeasureString(this.Text, this.Font);

			_titleButton.Text = this.Text;
			_titleButton.Font = this.Font;
			_titleButton.Location = new Point(X_OFFSET, 0);
			// Button size is the measured title plus 12 pixels of width and 8 of height.
			_titleButton.Width =  (int)s.Width + W_ADDITION;
			_titleButton.Height = (int)s.Height + H_ADDITION;
			// The click handler is attached only when the button is first added, so rebuilding the
			// button does not fire Collapse twice.
			if (!Controls.Contains(_titleButton))
			{
				Controls.Add(_titleButton);
				_titleButton.Click += new System.EventHandler(TitleButton_Click);
			}
		}

		private int GetCollapsedHeight()
		{
			return _titleButton.Height;
		}

		protected void OnCollapsed(EventArgs e)
		{
			if (Collapsed != null)
			{
				Collapsed(this, e);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			CreateTitleButton();
			base.OnTextChanged (e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			CreateTitleButton();
			base.OnFontChanged (e);
		}
		

		/// <summary>
		/// Skipping the collapsed case keeps the full height that Collapse restores.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			if (!IsCollapsed)
			{
				_normalHeight = this.Height;
			}
			base.OnSizeChanged (e);
		}

		private void TitleButton_Click(object pSender, System.EventArgs e)
		{
			Collapse();
		}
	}
}
