using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Render
{
	/// <summary>Capabilities that make a 3D primitive's faces hit-testable.</summary>
	internal enum hitme
	{
		Faces = PCaps.HitTest
	}

	public sealed partial class FENNEBEXGraphics2D
	{
		private static readonly System.Text.RegularExpressions.Regex richTag = new System.Text.RegularExpressions.Regex(
			@"<\s*/?\s*(b|i|u|em|strong|sub|sup|strike|font)\b[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

		/// <summary>Text with formatting tags is painted by the format parser.</summary>
		private static bool IsRichText(string text)
		{
			return text != null && richTag.IsMatch(text);
		}

		/// <summary>
		/// Draws a symbol into a bitmap of its size (the mask colour elsewhere): an outline or a filled
		/// square, circle, diamond or triangle.
		/// </summary>
		private static Bitmap GetSymbolIconBitmap(SymbolIcon icon, SymbolIconSize iconSize, Color drawColor, Color fillColor)
		{
			int size = iconSize == SymbolIconSize.Default ? (int)SymbolIconSize.Small : (int)iconSize;
			if (icon == SymbolIcon.None || size < 1)
				return null;

			Bitmap b = new Bitmap(size + 1, size + 1);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Symbol.MaskColor);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath path = new GraphicsPath();
				float s = size - 1;
				switch (icon)
				{
					case SymbolIcon.Circle:
					case SymbolIcon.CircleFill:
						path.AddEllipse(0, 0, s, s);
						break;
					case SymbolIcon.Diamond:
					case SymbolIcon.DiamondFill:
						path.AddPolygon(new PointF[] { new PointF(s / 2, 0), new PointF(s, s / 2), new PointF(s / 2, s), new PointF(0, s / 2) });
						break;
					case SymbolIcon.UpTriangle:
					case SymbolIcon.UpTriangleFill:
						path.AddPolygon(new PointF[] { new PointF(s / 2, 0), new PointF(s, s), new PointF(0, s) });
						break;
					default:
						path.AddRectangle(new RectangleF(0, 0, s, s));
						break;
				}

				bool filled = icon == SymbolIcon.SquareFill || icon == SymbolIcon.CircleFill || icon == SymbolIcon.DiamondFill ||
					icon == SymbolIcon.UpTriangleFill || icon == SymbolIcon.Automatic || icon == SymbolIcon.Custom;
				if (filled)
				{
					using (Brush brush = new SolidBrush(fillColor))
						g.FillPath(brush, path);
				}
				using (Pen pen = new Pen(drawColor))
					g.DrawPath(pen, path);
				path.Dispose();
			}
			return b;
		}
	}

	public partial class FENNEBEXDevice3D
	{
		public FENNEBEXDevice3D(IChartComponent component)
		{
			this.component = component;
			this.transform = new Matrix3D();
			this.ObjectWise = true;
			this.init();
		}

		/// <summary>The projected outline of a hit-testable primitive; its depth is the mean depth of its points.</summary>
		private PointF[] getHull(Segment segment)
		{
			if (segment.Points == null || segment.Points.Length == 0)
				return null;

			PointF[] pts = new PointF[segment.Points.Length];
			float z = 0;
			for (int i = 0; i < pts.Length; i++)
			{
				int v = segment.Points[i];
				pts[i] = new PointF((float)program[v], (float)program[v + 1]);
				z += (float)program[v + 2];
			}
			segment.zValue = z / pts.Length;
			return getHull(pts);
		}

		/// <summary>
		/// Paints one face: its projected polygon filled with its colour shaded by how much it faces
		/// the viewer, and outlined with its edge colour. With face culling on, faces turned away are
		/// skipped; in wire frame mode only the outline is drawn.
		/// </summary>
		private void DrawFace(int pc, Graphics g)
		{
			Face f = (Face)dictionary[(int)program[pc + 1]];
			if (f.index.Length < 2)
				return;

			PointF[] polygon = new PointF[f.index.Length];
			Vector3D[] v = new Vector3D[f.index.Length];
			for (int i = 0; i < polygon.Length; i++)
			{
				int k = f.index[i];
				v[i] = new Vector3D((float)program[k], (float)program[k + 1], (float)program[k + 2]);
				polygon[i] = new PointF(v[i].x, v[i].y);
			}

			// normal of the projected face (Newell's method)
			float nx = 0, ny = 0, nz = 0;
			for (int i = 0; i < v.Length; i++)
			{
				Vector3D a = v[i];
				Vector3D b = v[(i + 1) % v.Length];
				nx += (a.y - b.y) * (a.z + b.z);
				ny += (a.z - b.z) * (a.x + b.x);
				nz += (a.x - b.x) * (a.y + b.y);
			}
			float len = (float)Math.Sqrt(nx * nx + ny * ny + nz * nz);
			if (FaceCulling && nz > 0)
				return;

			if (!WireFrame && polygon.Length > 2)
			{
				double facing = len > 0 ? Math.Abs(nz) / len : 1.0;
				Color shaded = MiscFunctions.DarkenColor(f.color, 0.45 * (1.0 - facing));
				using (Brush brush = new SolidBrush(shaded))
					g.FillPolygon(brush, polygon);
			}
			if (f.edgeColor != Color.Transparent && f.edgeWidth > 0)
			{
				using (Pen pen = new Pen(f.edgeColor, f.edgeWidth))
					g.DrawPolygon(pen, polygon);
			}
		}
	}
}

namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>The plane a 3D wedge lies in (its thickness runs along the remaining axis).</summary>
	public enum OrientationType
	{
		YZ_PLANE = 0,
		XZ_PLANE = 1,
		XY_PLANE = 2
	}
}
