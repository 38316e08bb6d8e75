using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Netron.GraphLib
{
	/// <summary>
	/// Anything that lives on a graph control
	/// </summary>
	public abstract class Entity
	{
		/// <summary>
		/// The graph control the entity lives on
		/// </summary>
		public GraphControl Site;

		/// <summary>
		/// Repaints the entity's site
		/// </summary>
		public void Invalidate()
		{
			if(Site != null)
				Site.Invalidate();
		}
	}
	/// <summary>
	/// A shape of the diagram, holding the controls drawn on it
	/// </summary>
	public abstract class Shape : Entity
	{
		/// <summary>
		/// Place and size of the shape in the diagram
		/// </summary>
		public Rectangle Rectangle;
		/// <summary>
		/// The controls drawn on the shape
		/// </summary>
		public List<NetronGraphControl> Controls = new List<NetronGraphControl>();

		public abstract void Paint(Graphics g);
	}
	/// <summary>
	/// A control drawn on a shape: the shape places and paints it, the graph control hands it the mouse
	/// </summary>
	public abstract class NetronGraphControl
	{
		/// <summary>
		/// The shape the control is drawn on
		/// </summary>
		protected internal Shape parent;
		/// <summary>
		/// Place of the control in the diagram, set by its shape
		/// </summary>
		protected internal Point mLocation;
		protected internal int mWidth = 100;
		protected internal int mHeight = 16;
		protected internal Font mFont = Control.DefaultFont;

		protected NetronGraphControl(Shape pShape)
		{
			parent = pShape;
		}
		public abstract void Paint(Graphics g);
		/// <summary>
		/// Whether the point of the diagram falls on the control
		/// </summary>
		public abstract bool Hit(Point p);
		public virtual void OnMouseDown(MouseEventArgs e){}
		public virtual void OnMouseMove(MouseEventArgs e){}
		public virtual void OnMouseUp(MouseEventArgs e){}
	}
}
