using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Netron.GraphLib
{
	/// <summary>
	/// The canvas (site) the shapes live on: paints them scrolled and zoomed, hands the mouse to the
	/// controls on the shapes and drags a shape along while tracking is on
	/// </summary>
	public class GraphControl : ScrollableControl
	{
		/// <summary>
		/// The shapes on the canvas, the last one on top
		/// </summary>
		public List<Shape> Shapes = new List<Shape>();
		/// <summary>
		/// Whether the mouse drags the shape it went down on; a control on the shape turns it off
		/// </summary>
		public bool DoTrack = false;
		/// <summary>
		/// The zoom factor of the canvas
		/// </summary>
		public float Zoom = 1f;
		//The shape being dragged and the last point of the drag
		private Shape _tracked;
		private Point _trackPoint;

		public GraphControl()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			this.BackColor = Color.White;
			this.AutoScroll = true;
		}
		public Shape AddShape(Shape pShape)
		{
			pShape.Site = this;
			Shapes.Add(pShape);
			this.AutoScrollMinSize = new Size(System.Math.Max(AutoScrollMinSize.Width, pShape.Rectangle.Right), System.Math.Max(AutoScrollMinSize.Height, pShape.Rectangle.Bottom));
			this.Invalidate();
			return pShape;
		}
		/// <summary>
		/// Maps a point of the scrolled canvas back to the unzoomed diagram
		/// </summary>
		public Point UnzoomPoint(Point p)
		{
			return new Point((int)(p.X / Zoom), (int)(p.Y / Zoom));
		}
		private Point ToDiagram(MouseEventArgs e)
		{
			return UnzoomPoint(new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y));
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			e.Graphics.ScaleTransform(Zoom, Zoom);
			foreach(Shape shape in Shapes)
				shape.Paint(e.Graphics);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.Focus();
			Point p = ToDiagram(e);
			DoTrack = true;
			_tracked = null;
			//The topmost shape under the mouse gets it, and hands it to the control hit
			for(int i = Shapes.Count - 1; i >= 0 && _tracked == null; i--)
			{
				if(!Shapes[i].Rectangle.Contains(p))
					continue;
				_tracked = Shapes[i];
				foreach(NetronGraphControl control in Shapes[i].Controls)
				{
					if(control.Hit(p))
						control.OnMouseDown(e);
				}
			}
			if(!DoTrack)
				_tracked = null;
			_trackPoint = p;
			this.Invalidate();
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			foreach(Shape shape in Shapes)
				foreach(NetronGraphControl control in shape.Controls)
					control.OnMouseMove(e);
			Point p = ToDiagram(e);
			if(_tracked != null && DoTrack)
				_tracked.Rectangle.Offset(p.X - _trackPoint.X, p.Y - _trackPoint.Y);
			_trackPoint = p;
			this.Invalidate();
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			foreach(Shape shape in Shapes)
				foreach(NetronGraphControl control in shape.Controls)
					control.OnMouseUp(e);
			_tracked = null;
			this.Invalidate();
		}
	}
}
