/*
 * A pie slice built on Arc's center, radius and angles, which an inner radius can hollow into a
 * ring segment. HitTest and GetBounds trace the same outline: a pie when the inner radius is zero,
 * otherwise the outer arc swept forward joined to the inner arc swept back. Highlight adds a copy
 * with that outline, new colors and a 1-pixel stroke to the scene.
 */
using System;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Resources;


namespace Infragistics.UltraChart.Core.Primitives
{
	public class Wedge : Arc
	{
		private int radiusInner=0;
		private static double AspectRatio = 4.0 / 3.0;
		private static double Ninety     = Math.PI / 2.0;
		private static double OneEighty  = Math.PI;
		private static double TwoSeventy = Math.PI + Math.PI / 2.0;
		private static double DegreeAsRad = Math.PI / 180.0;
		public Object Percent;

		public int RadiusInner
		{
			get
			{
				return radiusInner;
			}
			set
			{
				// Accepts 0 up to Radius minus 1, checked against the current Radius; e.g. with
				// Radius 50, 49 is kept and 50 throws.
				if(value >= 0 && value < this.Radius)
					radiusInner=value;
				else 
				{
					throw new ArgumentException(string.Format(SR.GetString("SR_28"),value,"RadiusInner",0,this.Radius),"RadiusInner");
				}
			}
		}

		public Wedge(Point location,int radius, float startAngle,float angleSweep) : base(location,radius,startAngle,angleSweep)
		{
		}

		public Wedge(Point location,int radius, float startAngle,float angleSweep,LineStyle style) : base(location,radius,startAngle,angleSweep,style)
		{
		}


		public override bool HitTest(Point point) 
		{
			GraphicsPath path = new GraphicsPath();
			bool       hit    = false;

			if (RadiusInner > 0)
			{
				float sa = this.startAngle;
				float sw = this.angleSweep;

				// The outer arc runs from the start angle through the sweep, then the inner arc
				// runs back from the end to the start, so CloseFigure joins them into one ring
				// segment. E.g. start 30 and sweep 60 run from 30 to 90 degrees outside and from
				// 90 back to 30 inside.
				path.AddArc(this.Center.X - this.Radius, this.Center.Y - this.Radius,
					2*this.Radius, 2*this.Radius, sa, sw);
				path.AddArc(this.Center.X - this.RadiusInner, this.Center.Y - this.RadiusInner,
					2*this.RadiusInner, 2*this.RadiusInner, 
					sa+sw, -sw);

				path.CloseFigure();
				hit = path.IsVisible(point);
			}
			else
			{
				path.AddPie(this.Center.X - this.Radius, this.Center.Y - this.Radius, 
					this.Radius * 2, this.Radius * 2,
					startAngle, angleSweep);

				hit = path.IsVisible(point);
			}

			return hit;
		}


        public override void  Highlight(SceneGraph scene, Color outlineColor, Color fillColor)
        {
			Wedge arc = new Wedge(this.Center, Radius, this.startAngle,
				this.angleSweep);
			// Set after construction, because the constructor leaves it at zero. The copy has the
			// same Radius, so the range check passes.
			arc.RadiusInner = this.RadiusInner;

			arc.fillColor = fillColor;
			arc.drawColor = outlineColor;
			arc.PE.StrokeWidth = 1;

			arc.Path = this.Path;

            scene.Add(arc);
        }

		public static double DegToRadians(int degrees)
		{
			// E.g. 90 degrees becomes about 1.5708.
			return (double)degrees * DegreeAsRad;
		}

		public Rectangle GetBounds()
		{
			GraphicsPath path = new GraphicsPath();
			float sa;
			float sw;

			if (RadiusInner > 0)
			{
				sa = this.startAngle;
				sw = this.angleSweep;

				path.AddArc(this.Center.X - this.Radius, this.Center.Y - this.Radius,
					2*this.Radius, 2*this.Radius, sa, sw);
				path.AddArc(this.Center.X - this.RadiusInner, this.Center.Y - this.RadiusInner,
					2*this.RadiusInner, 2*this.RadiusInner, 
					sa+sw, -sw);
				path.CloseFigure();
			}
			else
			{
				path.AddPie(this.Center.X - this.Radius, this.Center.Y - this.Radius, 
					this.Radius * 2, this.Radius * 2,
					startAngle, angleSweep);
			}

			RectangleF bounds=path.GetBounds();

			// Floors the corner and rounds width and height up; e.g. left 10.4 and width 20.2 give
			// 10 and 21.
			Rectangle r=new Rectangle((int)Math.Floor(bounds.Left),
				(int)Math.Floor(bounds.Top),
				(int)Math.Ceiling(bounds.Width),
				(int)Math.Ceiling(bounds.Height));
			return r;
		}
	}
}
