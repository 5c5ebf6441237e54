using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace SharedControls {
	/// <summary>
	/// A TreeBox is a list of items that indicate their indentation level as well as their
	/// items.
	/// </summary>
	/// <remarks>
	/// A TreeBox is a list of items that indicate their indentation level as well as their
	/// items.
	/// </remarks>
	[DefaultEvent("SelectionReallyChanged")]
	public class TreeBox : ListBox {
		// The background colors.
		private Color _rowColor1 = Color.White;
		private Color _rowColor2 = Color.FromArgb(240, 255, 240);
		// The selection color.
		private Color _selectionBackColor = Color.LightGray;
		private Color _selectionForeColor = Color.DarkGray;
		// The last selected item.
		private int _lastSelected = -1;
		// The item the mouse is currently in.
		private int _hot = -1;
		// Whether to repaint to remove the mouse in hot-spot on MouseLeave.
		private bool _repaintOnMouseLeave = true;
		// How many pixels to indent each level by.
		private const int PIXELS_PER_INDENT = 10;

		/// <summary>
		/// Gets or sets the background color of the even rows.
		/// </summary>
		[Category("Appearance"), Description("The background color for every even row.")]
		public Color RowBackColor1 {
			get {
				return _rowColor1;
			}
			set {
				_rowColor1 = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the background color of the odd rows.
		/// </summary>
		[Category("Appearance"), Description("The background color for every odd row.")]
		public Color RowBackColor2 {
			get {
				return _rowColor2;
			}
			set {
				_rowColor2 = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the background color of selected columns.
		/// </summary>
		/// <value>
		/// The desired highlight color.
		/// </value>
		[Category("Appearance"), Description("The background color for the selected row.")]
		public Color SelectionBackColor {
			get {
				return _selectionBackColor;
			}
			set {
				_selectionBackColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of selected columns.
		/// </summary>
		/// <value>
		/// The desired highlight color.
		/// </value>
		[Category("Appearance"), Description("The foreground color for the selected row.")]
		public Color SelectionForeColor {
			get {
				return _selectionForeColor;
			}
			set {
				_selectionForeColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the moment an item is highlighted when the mouse hovers over it.
		/// </summary>
		/// <value>
		/// Whether to repaint on MouseLeave.
		/// </value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RepaintOnMouseLeave {
			get {
				return _repaintOnMouseLeave;
			} set {
				_repaintOnMouseLeave = value;
			}
		}

		/// <summary>
		/// Blocks any attempt to set DrawMode.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override DrawMode DrawMode {
			get {
				return base.DrawMode;
			}
			set {
			}
		}

		/// <summary>
		/// Blocks any attempt to set SelectionMode.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SelectionMode SelectionMode {
			get {
				return base.SelectionMode;
			}
			set {
			}
		}

		/// <summary>
		/// A delegate to be called when the selected item actually changes.
		/// </summary>
		public delegate void SelectionReallyChangedHandler(TreeBox pSender, int pOldSelection, int pNewSelection);
		private SelectionReallyChangedHandler _selectionReallyChanged = null;

		/// <summary>
		/// An event to register to in order to be notified when the selection changes.
		/// </summary>
		[Description("Called whenever the selected item actually changes.")]
		public event SelectionReallyChangedHandler SelectionReallyChanged {
			add {
				_selectionReallyChanged += value;
			}
			remove {
				_selectionReallyChanged -= value;
			}
		}

		/// <summary>
		/// Creates a TreeBox and sets default settings.
		/// </summary>
		public TreeBox() {
			base.DrawMode = DrawMode.OwnerDrawFixed;
			base.SelectionMode = SelectionMode.One;
			this.DrawItem += new DrawItemEventHandler(this.TreeBox_DrawItem);
			this.SelectedValueChanged += new EventHandler(this.TreeBox_SelectedValueChanged);
			this.MouseLeave += new EventHandler(this.TreeBox_MouseLeave);
			this.MouseMove += new MouseEventHandler(this.TreeBox_MouseMove);
			this.MouseDown += new MouseEventHandler(this.TreeBox_MouseDown);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Gets whether a line should be drawn between a child node and it's parent.
		/// </summary>
		/// <param name="pIdx">The index of the node whose parent we're looking at.</param>
		/// <param name="pTopHalves">Returns whether we need to draw the 1/2 line on the top half.</param>
		/// <param name="pBottomHalves">Returns whether we need to draw the 1/2 line on the bottom half.</param> 
		/// <param name="pRightHalves">Returns whether we need to draw the 1/2 line on the right half.</param> 
		private void GetLinesToDraw(int pIdx, out bool[] pTopHalves, out bool[] pBottomHalves, out bool[] pRightHalves) {
			// How many parents do we need?
			int nParents = ((TreeBoxItem)(this.Items[pIdx])).Indent;
			// Make the arrays.
			pTopHalves = new bool[nParents];
			// Both arrays have one slot per indent level, so slot k stands for the connector
			// column of an ancestor at indent k.
			pBottomHalves = new bool[nParents];
			pRightHalves = new bool[nParents];
			// Get the nearest parent.
			int parent = this.GetParentOf(pIdx);
			if (parent != -1) {
				int immediateParentIndent = ((TreeBoxItem)(this.Items[parent])).Indent;
				// The nearest parent always gets the top half and the stub to the right, giving
				// the "L" elbow into this item. Its indent is lower than this item's, so it fits
				// the arrays.
				pTopHalves[immediateParentIndent] = true;
				pRightHalves[immediateParentIndent] = true;
				// Walk up the ancestors, extending the vertical line through this row wherever a
				// later sibling still follows below.
				this.GetLinesToDrawHelper(pIdx, parent, ref pTopHalves, ref pBottomHalves, ref pRightHalves);
			}
			return;
		}

		/// <summary>
		/// Gets whether a line should be drawn between a child node and it's parent.
		/// </summary>
		/// <param name="pOriginalIdx">The index of the node whose parent we're looking at.</param>
		/// <param name="pParentIdx">The index of the node that we're currently checking.</param>
		/// <param name="pTopHalves">Returns whether we need to draw the 1/2 line on the top half.</param>
		/// <param name="pBottomHalves">Returns whether we need to draw the 1/2 line on the bottom half.</param> 
		/// <param name="pRightHalves">Returns whether we need to draw the 1/2 line on the right half.</param> 
		private void GetLinesToDrawHelper(int pOriginalIdx, int pParentIdx, ref bool[] pTopHalves,
			ref bool[] pBottomHalves, ref bool[] pRightHalves) {
			// If this ancestor has another direct child after the original item, the vertical line
			// must run through this whole row to reach it.
			int nextGrandchild = GetChildOfAfter(pParentIdx, pOriginalIdx);
			if (nextGrandchild >= 0) {
				int pIndent = ((TreeBoxItem)(Items[pParentIdx])).Indent;
				// Top plus bottom gives a full-height line; on the nearest parent it turns the
				// elbow into a "T".
				pTopHalves[pIndent] = true;
				pBottomHalves[pIndent] = true;
			}
			int actualParent = GetParentOf(pParentIdx);
			if (actualParent >= 0) {
				GetLinesToDrawHelper(pOriginalIdx, actualParent, ref pTopHalves, ref pBottomHalves, ref pRightHalves);
			}
		}

		/// <summary>
		/// Gets the index of the parent item.
		/// </summary>
		/// <param name="pIdx">The index of the item whose parent should be returned.</param>
		/// <returns>The index of the parent, -1 if non is found.</returns>
		private int GetParentOf(int pIdx) {
			int parentOfPIdxIndent = ((TreeBoxItem)(this.Items[pIdx])).Indent;
			// Scans upward for the first item with a smaller indent. With indents 0,1,2,1 the item
			// at index 3 has parent index 0, because index 1 is not shallower.
			for (int i = pIdx - 1; i >= 0; i--) {
				if (((TreeBoxItem)(this.Items[i])).Indent < parentOfPIdxIndent) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Gets the index of a child of the pParent item.
		/// </summary>
		/// <param name="pParent">The parent item. The children will be directly after this item.</param>
		/// <param name="pAfterIdx">Get the first child after this.</param>
		/// <returns>The index of the first child found, -1 if none is found.</returns>
		private int GetChildOfAfter(int pParent, int pAfterIdx) {
			// Get the indentation level of the parent.
			int parentIndent = ((TreeBoxItem)(Items[pParent])).Indent;
			// Get the indentation of a potential child.
			int childIndent = parentIndent + 1;
			// Search through the items (quit when indentation is less than parentIndent (not children)).
			for (int i = pParent + 1; i < Items.Count; i++) {
				TreeBoxItem cur = (TreeBoxItem)(this.Items[i]);
				// Stop at the first item no deeper than the parent, since the parent's subtree
				// ends there.
				if (cur.Indent <= parentIndent) {
					break;
				} else if ((i > pAfterIdx) && (cur.Indent == childIndent)) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Takes responsibilities to draw rows.
		/// </summary>
		/// <param name="pSender">Irrelevant.</param>
		/// <param name="e">Relevant information for drawing.</param>
		private void TreeBox_DrawItem(object pSender, DrawItemEventArgs e) {
			// Check if we were supplied a valid item index, otherwise abort.
			if ((e.Index < 0) || (e.Index >= this.Items.Count)) {
				// The list can be redrawn with an invalid index, for example when it is empty.
				return;
			}
			// Double-check if the supplied item is actually selected.
			bool isSelected = this.GetSelected(e.Index);
			// Validate the data (make sure we have a TreeBoxItem).
			if (!(this.Items[e.Index] is TreeBoxItem)) {
				return;
			}
			// Transform the data for easy use.
			TreeBoxItem cur = (TreeBoxItem)(this.Items[e.Index]);
			// Create a bitmap, which we use as a doublebuffer.
			Bitmap buffer = new Bitmap(e.Bounds.Width, e.Bounds.Height);
			// Each row is composed off-screen and drawn in one step, so the background, lines and
			// text do not flicker.
			Graphics bufg = Graphics.FromImage(buffer);
			// Paint in alternate colors.
			Color curColor = ((e.Index % 2) == 0 ? this.RowBackColor1 : this.RowBackColor2);
			// This is the current highlighted item, so make it the selected color.
			if (e.Index == _hot) {
				// The hover highlight replaces the alternating color and does not depend on
				// selection. Selection is shown only by the bold text.
				curColor = this.SelectionBackColor;
			}
			// Draw background.
			bufg.FillRectangle(new SolidBrush(curColor), 0, 0, buffer.Width, buffer.Height);
			// Now draw lines.
			bool[] topHalves, bottomHalves, rightHalves;
			this.GetLinesToDraw(e.Index, out topHalves, out bottomHalves, out rightHalves);
			Pen grayPen = new Pen(this.ForeColor);
			grayPen.DashStyle = DashStyle.Dot;
			for (int i = 0; i < topHalves.Length; i++) {
				if (topHalves[i]) {
					bufg.DrawLine(grayPen,
						   i * PIXELS_PER_INDENT + PIXELS_PER_INDENT / 2,
						   0,
						   i * PIXELS_PER_INDENT + PIXELS_PER_INDENT / 2,
						   e.Bounds.Height / 2);
				}
				if (bottomHalves[i]) {
					bufg.DrawLine(grayPen,
						   i * PIXELS_PER_INDENT + PIXELS_PER_INDENT / 2,
						   e.Bounds.Height / 2,
						   i * PIXELS_PER_INDENT + PIXELS_PER_INDENT / 2,
						   e.Bounds.Height);
				}
				if (rightHalves[i]) {
					bufg.DrawLine(grayPen,
						i * PIXELS_PER_INDENT + PIXELS_PER_INDENT / 2,
						e.Bounds.Height / 2,
						(i + 1) * PIXELS_PER_INDENT,
						e.Bounds.Height / 2);
				}
			}
			// If this is the hot item, draw a rectangle around it.
			if (e.Index == _hot) {
				// The width and height are reduced by one so the right and bottom edges stay
				// inside the bitmap.
				bufg.DrawRectangle(new Pen(this.SelectionForeColor), 0, 0, buffer.Width - 1, buffer.Height - 1);
			}
			// Draw actual item.
			SizeF dim = bufg.MeasureString(cur.Item.ToString(), this.Font);
			// The bold font is made from this.Font and is not disposed.
			Font actFont = (isSelected ? new Font(this.Font, FontStyle.Bold) : this.Font);
			bufg.DrawString(cur.Item.ToString(), actFont,
				new SolidBrush(this.ForeColor), cur.Indent * PIXELS_PER_INDENT, (e.Bounds.Height - dim.Height) / 2);
			// Blit back.
			e.Graphics.DrawImage(buffer, e.Bounds, 0, 0, e.Bounds.Width, e.Bounds.Height, GraphicsUnit.Pixel);
			// Dispose
			buffer.Dispose();
			bufg.Dispose();
		}

		/// <summary>
		/// Paints the background under empty spaces in the TreeBox.
		/// </summary>
		/// <param name="pMsg">The window message.</param>
		protected override void WndProc(ref Message pMsg) {
			// WM_ERASEBKGND
			if (pMsg.Msg == 0x0014) {
				// For WM_ERASEBKGND, WParam holds the device context to erase. The base handler is
				// skipped so that areas covered by rows are not erased, which cuts flicker.
				Graphics hGraphics = Graphics.FromHdc(pMsg.WParam);
				EraseActualBackground(hGraphics);
				hGraphics.Dispose();
			} else {
				base.WndProc(ref pMsg);
			}
		}

		/// <summary>
		/// Paints the background under empty spaces in the TreeBox.  This fixes the actual 
		/// erasing, but paints the wrong color background.
		/// </summary>
		/// <param name="pGraphics">The Graphics to use to perform the drawing with.</param>
		private void EraseActualBackground(Graphics pGraphics) {
			// Rows are fixed height under OwnerDrawFixed, so Items.Count * ItemHeight is where the
			// last row ends. Scrolling is not taken into account.
			int remainder = this.ClientSize.Height - (this.Items.Count * this.ItemHeight);
			if (remainder > 0) {
				// Erase background when height extends beyond the last item.
				pGraphics.FillRectangle(new SolidBrush(this.BackColor), 0, this.Items.Count * this.ItemHeight, this.ClientSize.Width, remainder);
			} else if (!(this.IntegralHeight)) {
				// Erase part of background when the listbox is cut off and partially displaying
				// one of the entries.
				int start = this.ClientSize.Height - 1;
				int elements = 0;
				// Moves up from the bottom pixel until a row is hit. The empty pixel rows counted
				// this way are then painted.
				while (start >= 0) {
					if (this.IndexFromPoint(0, start) != -1) {
						break;
					}
					elements++;
					start--;
				}
				if (elements > 0) {
					// We're at least one pixel above the bottom.
					pGraphics.FillRectangle(new SolidBrush(this.BackColor),
						0, this.ClientSize.Height - elements,
						this.ClientSize.Width, elements);
				}
			}
		}

		/// <summary>
		/// Make sure the selected item was not linked to an unselectable item, and call appropriate
		/// eventhandler functions.
		/// </summary>
		/// <param name="pSender">Irrelevant.</param>
		/// <param name="e">Irrelevant.</param>
		private void TreeBox_SelectedValueChanged(object pSender, System.EventArgs e) {
			// Unselect the old item.
			if ((this._lastSelected >= 0) && (this._lastSelected < this.Items.Count)) {
				this.InvalidateItem(this._lastSelected);
			}
			if (this.SelectedIndex < 0) {
				this.OnSelectionReallyChanged(this._lastSelected, this.SelectedIndex);
			} else {
				// Assumes every item is a TreeBoxItem. Any other item would fail this cast.
				if (((TreeBoxItem)(this.SelectedItem)).Selectable) {
					this.OnSelectionReallyChanged(this._lastSelected, this.SelectedIndex);
				} else {
					int selInd = this.SelectedIndex;
					// An unselectable pick moves forward to the next selectable item. If there is
					// none below, the selection is cleared.
					while (selInd < this.Items.Count) {
						if (((TreeBoxItem)(this.Items[selInd])).Selectable) {
							break;
						} else {
							selInd++;
						}
					}
					if (selInd >= this.Items.Count) {
						selInd = -1;
					}
					// Set before SelectedIndex, because that assignment raises this handler again,
					// and the nested call must report the original index as the old selection.
					this._lastSelected = this.SelectedIndex;
					// Setting this re-enters the handler. The nested call then raises
					// SelectionReallyChanged, or again moves the selection on.
					this.SelectedIndex = selInd;
				}
			}
			// This also runs after a re-entered call has returned, so it keeps the final index.
			this._lastSelected = this.SelectedIndex;
		}

		/// <summary>
		/// Unhighlight the current item, if any.
		/// </summary>
		/// <param name="pSender">Irrelevant.</param>
		/// <param name="e">Irrelevant.</param>
		private void TreeBox_MouseLeave(object pSender, System.EventArgs e) {
			if (this.RepaintOnMouseLeave) {
				if (this._hot >= 0) {
					int prev = this._hot;
					this._hot = -1;
					this.InvalidateItem(prev);
				}
			}
		}

		/// <summary>
		/// Change the highlighted index if necessary.
		/// </summary>
		/// <param name="pSender">Irrelevant.</param>
		/// <param name="e">Contains the location the mouse is at.</param>
		private void TreeBox_MouseMove(object pSender, MouseEventArgs e) {
			// IndexFromPoint returns -1 when the point is below the last row, which clears the
			// hover.
			int newHot = this.IndexFromPoint(e.X, e.Y);
			if (newHot != -1) {
				if (newHot != this._hot) {
					int oldHot = this._hot;
					this._hot = newHot;
					if (oldHot >= 0) {
						this.InvalidateItem(oldHot);
					}
					if (this._hot >= 0) {
						this.InvalidateItem(this._hot);
					}
				}
			} else {
				// If we're out of bounds, unhighlight the hot item.
				if (this._hot >= 0) {
					int oldHot = this._hot;
					this._hot = -1;
					this.InvalidateItem(oldHot);
				}
			}
		}

		/// <summary>
		/// Redraw the selection.
		/// </summary>
		/// <param name="sender">Irrelevant.</param>
		/// <param name="e">Irrelevant.</param>
		private void TreeBox_MouseDown(object sender, MouseEventArgs e) {
			if (this._lastSelected >= 0 && this._lastSelected < this.Items.Count) {
				this.InvalidateItem(this._lastSelected);
			}
		}

		/// <summary>
		/// Invalidates the bounds of an item.
		/// </summary>
		/// <param name="pItemIndex">The index of the item to invalidate.</param>
		private void InvalidateItem(int pItemIndex) {
			if ((pItemIndex < 0) || (pItemIndex >= this.Items.Count)) {
				return;
			}
			// The rectangle can be empty or partly off-screen for rows outside the view. Only
			// non-empty ones are invalidated.
			Rectangle itemRect = this.GetItemRectangle(pItemIndex);
			if (!itemRect.IsEmpty) {
				this.Invalidate(itemRect);
			}
		}

		/// <summary>
		/// Called when the selection really changes.
		/// </summary>
		/// <param name="pOld">The old selection.</param>
		/// <param name="pNew">The new selection.</param>
		private void OnSelectionReallyChanged(int pOld, int pNew) {
			if (this._selectionReallyChanged != null) {
				this._selectionReallyChanged(this, pOld, pNew);
			}
		}

		/// <summary>
		/// Return new Collection of TreeBoxItems.
		/// </summary>
		/// <returns></returns>
		protected override ObjectCollection CreateItemCollection() {
			return new TreeBoxItemCollection(this);
		}

		/// <summary>
		/// A new ObjectCollection class to manage TreeBoxItems.
		/// </summary>
		private class TreeBoxItemCollection : ObjectCollection {
			public TreeBoxItemCollection(ListBox owner) : base(owner) {}
			public override object this[int index] {
				// Only assignment by index is checked. Items added through Add or Insert are not
				// checked here, which is why the draw code tests the type again.
				get { // the "get" block of the new indexer
					return base[index];
				}
				set { // the "set" block of the new indexer
					if (!(value is TreeBoxItem)) {
						throw new ArgumentException("value must be of type TreeBoxItem!");
					}
					base[index] = value;
				}
			}
		}

	}

	/// <summary>
	/// An item to be displayed in a TreeBox.  Each item has indentation level and selectability.
	/// Indentation indicates a hierarchical ordering of items.
	/// </summary>
	/// <remarks>
	/// An item to be displayed in a TreeBox.  Each item has indentation level and selectability.
	/// Indentation indicates a hierarchical ordering of items.
	/// </remarks>
	public class TreeBoxItem {
		// The actual item.
		private object _item = null;
		// The tag associated with this item.
		private object _tag = null;
		// Whether this item is selectable.
		private bool _selectable;
		// How far to indent this item, in spaces.
		private int _indent;

		public object Item {
			set {
				this._item = value;
			}
			get {
				return this._item;
			}
		}

		public object Tag {
			set {
				this._tag = value;
			}
			get {
				return this._tag;
			}
		}

		public bool Selectable {
			set {
				this._selectable = value;
			}
			get {
				return this._selectable;
			}
		}

		public int Indent {
			set {
				this._indent = value;
			}
			get {
				return this._indent;
			}
		}

		public TreeBoxItem(object pItem, object pTag, bool pSelectable, int pIndent) {
			this._item = pItem;
			this._tag = pTag;
			this._selectable = pSelectable;
			this._indent = pIndent;
		}
	}
}
