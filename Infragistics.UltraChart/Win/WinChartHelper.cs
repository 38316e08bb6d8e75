using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Render;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.Win.UltraWinChart.WinChartHelper
{
	/// <summary>Mouse signals of the chart's input state machine (bit flags).</summary>
	[Flags]
	public enum InteractionEvent
	{
		None = 0
	}

	public delegate object InteractionHandler(object sender, InteractionEvent ie, MouseEventArgs e);

	public delegate void RepeaterHandler(Infragistics.UltraChart.Core.Primitives.Primitive p, InteractionEvent ie, MouseEventArgs e);

	public delegate ChartType ChartTypeAccessor();

	/// <summary>
	/// Binds the signals in a mask, on primitives whose path matches an expression, to a handler
	/// (or to a tooltip text).
	/// </summary>
	public class InteractionElement
	{
		public InteractionEvent FireMask;
		public Regex FireExp;
		public object Handler;

		public InteractionElement(InteractionEvent pFireMask, Regex pFireExp, object pHandler)
		{
			FireMask = pFireMask;
			FireExp = pFireExp;
			Handler = pHandler;
		}
	}
}

namespace Infragistics.Win.UltraWinChart.WinChartHelper.Shared
{
	/// <summary>
	/// The chart's tooltip window: a borderless control on the chart's form that paints the
	/// tooltip scene through the chart's renderer.
	/// </summary>
	public class IGWinTooltip : Control
	{
		private ChartRender _Renderer;
		private SceneGraph _Scene;
		private Control _Owner;
		private Point _Origin;

		public IGWinTooltip()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public ChartRender Renderer
		{
			get { return _Renderer; }
			set { _Renderer = value; }
		}

		public SceneGraph Scene
		{
			get { return _Scene; }
			set
			{
				// the scene is laid out at the tooltip bounds set just before it
				_Scene = value;
				_Origin = Location;
				Invalidate();
			}
		}

		/// <summary>Places the tooltip on the top-level control that holds the chart.</summary>
		public void Attach(Control pOwner)
		{
			_Owner = pOwner;
			Control top = pOwner.TopLevelControl != null ? pOwner.TopLevelControl : pOwner;
			top.Controls.Add(this);
			BringToFront();
		}

		/// <summary>Moves the tooltip next to the point, kept inside the overflow rectangle when one is given.</summary>
		public void SetLocation(Point pPoint, Rectangle pBounds)
		{
			Point p = new Point(pPoint.X + 12, pPoint.Y + 12);
			if (_Owner != null && _Owner.Parent != null && Parent != null)
				p = Parent.PointToClient(_Owner.PointToScreen(p));
			if (pBounds.Width > 0 && pBounds.Height > 0)
			{
				if (p.X + Width > pBounds.Right)
					p.X = pBounds.Right - Width;
				if (p.Y + Height > pBounds.Bottom)
					p.Y = pBounds.Bottom - Height;
			}
			Location = p;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_Renderer != null && _Scene != null)
			{
				e.Graphics.TranslateTransform(-_Origin.X, -_Origin.Y);
				_Renderer.RenderSceneGraph(_Scene, e.Graphics);
			}
		}
	}
}
