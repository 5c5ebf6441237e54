using System.Collections.Generic;
using System.Drawing;

namespace PcHostGui.Panels.ONU_Panels.Graphical.Gliph
{
    /// <summary>
    /// A drawn element of the ONU maps. Bounds are relative to the parent; children draw after
    /// their parent, and a mouse down goes to the topmost gliph under the point that has a handler.
    /// </summary>
    public abstract class Gliph
    {
        public Rectangle Bounds = Rectangle.Empty;
        public List<Gliph> Children = new List<Gliph>();
        public Gliph Parent;

        public event GliphMouseDownHandler MouseDown;

        protected Gliph(Gliph pParent)
        {
            Parent = pParent;
        }

        protected abstract void DrawSingle(Graphics pGraphics);

        public abstract void Layout();

        public void Draw(Graphics pGraphics)
        {
            DrawSingle(pGraphics);
            foreach (Gliph g in Children)
                g.Draw(pGraphics);
        }

        public Point GetRealUpperLeft()
        {
            Point pt = Bounds.Location;
            for (Gliph g = Parent; g != null; g = g.Parent)
                pt.Offset(g.Bounds.Location);
            return pt;
        }

        public bool OnMouseDownRecursive(Point pPoint, bool pPrimaryButton)
        {
            for (int i = Children.Count - 1; i >= 0; i--)
                if (Children[i].OnMouseDownRecursive(pPoint, pPrimaryButton))
                    return true;
            if (MouseDown == null || !new Rectangle(GetRealUpperLeft(), Bounds.Size).Contains(pPoint))
                return false;
            MouseDown(this, pPrimaryButton);
            return true;
        }
    }
}
