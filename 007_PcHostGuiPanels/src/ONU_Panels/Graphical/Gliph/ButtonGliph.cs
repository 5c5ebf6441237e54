/*
 * Two drawable gliphs: a text label aligned inside its bounds, and a connector line. The line is
 * either one straight segment or a horizontal-vertical-horizontal elbow with optional rounded
 * corners and arrowheads. Both add their fields to GetRealUpperLeft, so coordinates are offsets
 * from the gliph's own origin. Both leave Layout empty.
 */
namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph {
using System.Drawing;
using System.Drawing.Drawing2D;

 // TextGliph
 public class TextGliph : Gliph 
 {
  public string Text = "";
  public Font Font = System.Windows.Forms.Control.DefaultFont;
  public Brush Brush = Brushes.Black;
     public StringAlignment VerticalAlignment = StringAlignment.Near;
     public StringAlignment HorizontalAlignment = StringAlignment.Near;

  public TextGliph(Gliph pParent)
   : base(pParent) 
  {
  }
     
  protected override void DrawSingle(Graphics pGraphics)
  {
   Point pt = GetRealUpperLeft();
   Rectangle textBounds = new Rectangle(pt.X,pt.Y,Bounds.Width,Bounds.Height);
   // Placement uses the measured text size. Center halves with integer division: bounds 20 high
   // with text 13 high give y = top + 3. Text larger than its bounds gets a negative offset and is
   // not clipped.
   Size sz = pGraphics.MeasureString(Text,Font).ToSize();
   int x = 0;
   int y = 0;

   switch(VerticalAlignment)
   {
   case StringAlignment.Near:
    y = textBounds.Top;
    break;
   case StringAlignment.Center:
    y = textBounds.Top + (textBounds.Height - sz.Height)/2;
    break;
   case StringAlignment.Far:
    y = textBounds.Bottom-sz.Height;
    break;
   }

   switch(HorizontalAlignment)
   {
   case StringAlignment.Near:
    x = textBounds.Left;
    break;
   case StringAlignment.Center:
    x = textBounds.Left + (textBounds.Width - sz.Width)/2;
    break;
   case StringAlignment.Far:
    x = textBounds.Right-sz.Width;
    break;
   }

   pGraphics.DrawString(Text,Font,Brush,x,y);
  }

    public override void Layout()
    {
    }
 }

 // HorizontalLineGliph
 public class HorizontalLineGliph : Gliph 
 {
  public Point Start = Point.Empty;
  public Point End = Point.Empty;
  public Pen LinePen = Pens.Black;

  public bool Straight = false;
  public int CornerRadius = 0;
  public bool ArrowAtStart = false;
  public bool ArrowAtEnd = false;
  public int StartArrowLength = 4;
  public int StartArrowHeight = 3;
  public Brush StartArrowBrush = Brushes.Black;
  public int EndArrowLength = 4;
  public int EndArrowHeight = 3;
  public Brush EndArrowBrush = Brushes.Black;
  /// <summary>
  /// Horizontal distance from Start.X to the elbow's vertical run.
  /// </summary>
  public int BendPoint = 0;


  public HorizontalLineGliph(Gliph pParent)
   : base(pParent) 
  {
  }
     
  protected override void DrawSingle(Graphics pGraphics)
  {
   Point pt = GetRealUpperLeft();
   // Straight forces one direct segment even when the Y values differ.
   bool f_horzLine = Straight || Start.Y == End.Y;

   if(f_horzLine)
   {
    pGraphics.DrawLine(LinePen,pt.X+Start.X,pt.Y+Start.Y,pt.X+End.X,pt.Y+End.Y);
   }
   else
   {  // vert line involved
    // The bend must leave room for the first corner and lie inside the span. Failing that,
    // including any End left of Start with a non-negative radius, the method returns before
    // drawing anything, arrows included.
    int width = End.X - Start.X;
    bool f_goupwards = End.Y < Start.Y;

    // bail out on impossible cases...
    if(BendPoint < CornerRadius || BendPoint > width)
     return;

    // Example: Start (0,0), End (40,30), BendPoint 20, CornerRadius 5. This draws a segment from x
    // 0 to 15 at y 0 and an arc to (20,5). A vertical run goes down to y 25, an arc reaches
    // (25,30), and a segment runs to x 40. The path joins the pieces into one line.
    GraphicsPath path = new GraphicsPath();
    int diam = CornerRadius*2;

    // Pre-arc line 
    if(BendPoint >0)
     path.AddLine(pt.X+Start.X,pt.Y+Start.Y,pt.X+Start.X+BendPoint-CornerRadius,pt.Y+Start.Y);


    if(CornerRadius>0)
    {
     // Add Start Arc, if needed
     if(f_goupwards)
      path.AddArc(pt.X + Start.X + BendPoint-diam, pt.Y + Start.Y-diam, diam, diam,90,-90);
     else
      path.AddArc(pt.X + Start.X + BendPoint-diam, pt.Y + Start.Y, diam, diam,-90,90);
    }

    // Main Vert Line, 
    if(f_goupwards)
     path.AddLine(pt.X+Start.X+BendPoint,pt.Y + Start.Y -CornerRadius,
     pt.X+Start.X+BendPoint,pt.Y + End.Y + CornerRadius);
    else
     path.AddLine(pt.X+Start.X+BendPoint,pt.Y + Start.Y +CornerRadius,
      pt.X+Start.X+BendPoint,pt.Y + End.Y - CornerRadius);


    if(CornerRadius>0)
    {
     // Add End Arc, if needed
     if(f_goupwards)
      path.AddArc(pt.X+Start.X+BendPoint, pt.Y+End.Y, diam, diam,180,90); 
     else
      path.AddArc(pt.X+Start.X+BendPoint, pt.Y+End.Y-diam, diam, diam,180,-90); 
    }

    // Post-arc line 
    if(BendPoint < width)
     path.AddLine(pt.X+Start.X+BendPoint+CornerRadius,pt.Y+End.Y,pt.X+End.X,pt.Y+End.Y);

    pGraphics.DrawPath(LinePen,path);
   }

   // Arrows 
   if(ArrowAtStart)
    DrawStartArrow(pGraphics);

   if(ArrowAtEnd)
    DrawEndArrow(pGraphics);

  }

  /// <summary>
  /// Filled triangle with its tip at Start and its base StartArrowLength to the right, spanning
  /// StartArrowHeight above and below; the defaults give a base 6 tall.
  /// </summary>
  void DrawStartArrow(Graphics pGraphics)
  {
   Point pt = GetRealUpperLeft();
   int x = pt.X + Start.X;
   int y = pt.Y + Start.Y;

   pGraphics.FillPolygon(StartArrowBrush, new Point[] { 
                            new Point(x, y),
                            new Point(x + StartArrowLength, y + StartArrowHeight),
                            new Point(x + StartArrowLength, y - StartArrowHeight)});
  }

  /// <summary>
  /// Mirror of the start arrow: tip at End, base to its left.
  /// </summary>
  void DrawEndArrow(Graphics pGraphics)
  {
   Point pt = GetRealUpperLeft();
   int x = pt.X + End.X;
   int y = pt.Y + End.Y;

   pGraphics.FillPolygon(EndArrowBrush, new Point[] { 
                            new Point(x, y),
                            new Point(x - EndArrowLength, y + EndArrowHeight),
                            new Point(x - EndArrowLength, y - EndArrowHeight)});

  }
    public override void Layout()
    {
    }
 }
}
