/*
 * Draws a connector from one point at (SingleX, SingleY) to several destination points that share
 * MultiX and take their heights from MultiY, built entirely from HorizontalLineGliph children
 * because DrawSingle draws nothing itself. A caller sets the coordinate and drawing fields and
 * then calls Layout, which clears and rebuilds the child lines from those values. Flow runs left
 * to right when SingleX is less than MultiX and right to left otherwise. With two or more
 * destinations, one trunk line runs to a split point at CenterY. From there, two bending branches
 * reach the first and last MultiY entries, and straight stubs reach any entries in between.
 */
namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
using System.Collections.Generic;
using System.Drawing;


/// <summary>
/// Gliph that represents a port hoped into multiple destinations and drawn with correct overlapping
/// </summary>
public class SplitPointerGliph : Gliph {
    // -------- FIELDS --------
    /// <summary>Vertical center on the point</summary>
    public int CenterY { 
        // Takes MultiY[0] as the minimum and the last entry as the maximum, so MultiY is expected
        // in ascending order; e.g. {10, 30, 50} gives (10 + 50) / 2 = 30, and an empty list gives
        // 0.
        get { 
            if (MultiY.Count == 0) { return 0; } else
            if (MultiY.Count == 1) { return MultiY[0]; }
            int min = MultiY[0], max = MultiY[MultiY.Count-1];
            return (min + max)/2;
                
    } } 
    /// <summary>
    /// SingleX/SingleY is the lone end, and MultiX is the shared x of every destination in MultiY.
    /// </summary>
    public int      SingleX = 0, SingleY = 0, MultiX = 0;
    public List<int> MultiY = new List<int>();
    // Drawing Properties.
    public bool     ArrowAtSingle = false, ArrowAtMultis = true;
    /// <summary>
    /// SplitPoint is the horizontal distance from SingleX to the junction where the trunk divides,
    /// toward MultiX.
    /// </summary>
    public int      BendPoint = 10, SplitPoint= 20, CornerRadius = 6;
    // -------- CONSTRUCTION --------
#region Construction
    public SplitPointerGliph(Gliph pParent) : base(pParent) { }
#endregion Construction
    // -------- FUNCTIONS --------
#region Functions
    /// <summary>
    /// Not used.
    /// </summary>
    protected override void DrawSingle(Graphics pGraphics) { }
    
    /// <summary> Compute positions for all children gliphs. </summary>
    public override void Layout() {
        // Nothing is cached, so changing any field has no visible effect until Layout runs again.
        RePopulate();
    }
    
    /// <summary>
    /// Clear and repopulate the children gliph list.
    /// </summary>
    private void RePopulate() {
        // Clear the children.
        this.Children.Clear();
        // Based on the relative positions of the singles and multis, determine direction of flow.
        bool left2Right = SingleX < MultiX;
        // An empty MultiY leaves the gliph with no children, so nothing is drawn.
        if (MultiY.Count == 0) {
            // No layout because no multis.
        } else if (MultiY.Count == 1) {
            // Straight line between the points
            HorizontalLineGliph line = new HorizontalLineGliph(this);
            Point single = new Point(SingleX, SingleY);
            Point multi = new Point(MultiX, MultiY[0]);
            // Start is always the leftmost point, so the arrow flags are swapped with it to keep
            // each arrow on its logical end.
            line.Start = (left2Right) ? single : multi;
            line.End = (left2Right) ? multi : single;
            line.BendPoint = this.BendPoint;
            line.CornerRadius = this.CornerRadius;
            line.ArrowAtStart = (left2Right) ? this.ArrowAtSingle : this.ArrowAtMultis;
            line.ArrowAtEnd = (left2Right) ? this.ArrowAtMultis : this.ArrowAtSingle;
            Children.Add(line);
        } else {
            // Only the first and last destinations get bending branches; the rest are reached by
            // straight stubs off the vertical span they create.
            int minMulti = MultiY[0];
            int maxMulti = MultiY[MultiY.Count - 1];
            int centerMulti = CenterY;
            if (left2Right) {
                // E.g. SingleX 100, SplitPoint 20 and MultiY {10, 50} put the split at (120, 30).
                Point split = new Point(SingleX + this.SplitPoint, centerMulti);
                HorizontalLineGliph hline = new HorizontalLineGliph(this);
                hline.CornerRadius = this.CornerRadius;
                hline.BendPoint = this.BendPoint;
                hline.Start = new Point(SingleX, SingleY);
                hline.End = split;
                hline.ArrowAtStart = this.ArrowAtSingle;
                hline.ArrowAtEnd = false;
                HorizontalLineGliph hUp = new HorizontalLineGliph(this);
                hUp.CornerRadius = this.CornerRadius;
                // Unlike the trunk, which uses BendPoint, the branches use CornerRadius as their
                // BendPoint.
                hUp.BendPoint = this.CornerRadius;
                hUp.Start = split;
                hUp.End = new Point(MultiX, minMulti);
                hUp.ArrowAtStart = false;
                hUp.ArrowAtEnd = this.ArrowAtMultis;
                HorizontalLineGliph hDown = new HorizontalLineGliph(this);
                hDown.CornerRadius = this.CornerRadius;
                hDown.BendPoint = this.CornerRadius;
                hDown.Start = split;
                hDown.End = new Point(MultiX, maxMulti);
                hDown.ArrowAtStart = false;
                hDown.ArrowAtEnd = this.ArrowAtMultis;
                Children.Add(hline);
                Children.Add(hUp);
                Children.Add(hDown);
                // For the rest: right away from the split.
                int startX = split.X + this.CornerRadius;
                // Covers indices 1 to Count-2, so with exactly two destinations no stubs are made;
                // the stubs start CornerRadius to the right of the split and keep the default
                // corner settings.
                for (int h = 1; h < MultiY.Count - 1; h++) {
                    HorizontalLineGliph hl = new HorizontalLineGliph(this);
                    hl.Start = new Point(startX, MultiY[h]);
                    hl.End = new Point(MultiX, MultiY[h]);
                    hl.ArrowAtStart = false;
                    hl.ArrowAtEnd = this.ArrowAtMultis;
                    Children.Add(hl);
                }
            } else {
                // Mirror case: the split sits SplitPoint to the left of SingleX, and every line
                // now starts at its left end, the multi side.
                Point split = new Point(SingleX - this.SplitPoint, centerMulti);
                HorizontalLineGliph hline = new HorizontalLineGliph(this);
                hline.CornerRadius = this.CornerRadius;
                hline.BendPoint = this.BendPoint;
                hline.Start = split;
                hline.End = new Point(SingleX, SingleY);
                hline.ArrowAtStart = false;
                hline.ArrowAtEnd = this.ArrowAtSingle;
                HorizontalLineGliph hUp = new HorizontalLineGliph(this);
                hUp.CornerRadius = this.CornerRadius;
                // Because Start is at MultiX here, the value is measured from the multi end; e.g.
                // split.X 80, MultiX 20 and CornerRadius 6 give 54.
                hUp.BendPoint = split.X - MultiX - this.CornerRadius;
                hUp.Start = new Point(MultiX, minMulti);
                hUp.End = split;
                hUp.ArrowAtStart = this.ArrowAtMultis;
                hUp.ArrowAtEnd = false;
                HorizontalLineGliph hDown = new HorizontalLineGliph(this);
                hDown.CornerRadius = this.CornerRadius;
                hDown.BendPoint = split.X - MultiX - this.CornerRadius;
                hDown.Start = new Point(MultiX, maxMulti);
                hDown.End = split;
                hDown.ArrowAtStart = this.ArrowAtMultis;
                hDown.ArrowAtEnd = false;
                Children.Add(hline);
                Children.Add(hUp);
                Children.Add(hDown);
                // For the rest: left away from the split.
                int endX = split.X - this.CornerRadius;
                // Stubs end CornerRadius to the left of the split and carry the multi arrow at
                // their start.
                for (int h = 1; h < MultiY.Count - 1; h++) {
                    HorizontalLineGliph hl = new HorizontalLineGliph(this);
                    hl.Start = new Point(MultiX, MultiY[h]);
                    hl.End = new Point(endX, MultiY[h]);
                    hl.ArrowAtStart = this.ArrowAtMultis;
                    hl.ArrowAtEnd = false;
                    Children.Add(hl);
                }
            }
        }
    }
#endregion Functions
}
}
