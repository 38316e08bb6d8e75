using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace netron.GraphLib.Shapes
{
	/// <summary>
	/// The 3D border styles of a control
	/// </summary>
	public enum BorderStyle3D
	{
		None,
		Raised,
		Sunken
	}
	/// <summary>
	/// How a background is filled: one colour, or a gradient along the gradient angle
	/// </summary>
	public enum GradientStyleType
	{
		Solid,
		Linear
	}
	/// <summary>
	/// Colours shared by the controls
	/// </summary>
	public class Globals
	{
		public static Color Window = SystemColors.Window;
	}
	/// <summary>
	/// The Office 2003 colours and gradient settings of a control, and the drawing of its borders and backgrounds
	/// </summary>
	public class GlobalOffice2003
	{
		public Color Window = Color.White;
		public Color WindowFrame = Color.FromArgb(59, 97, 156);
		public Color WindowText = SystemColors.WindowText;
		public Color Control = Color.FromArgb(195, 218, 249);
		public Color ControlText = Color.FromArgb(0, 45, 150);
		public Color ControlDark = Color.FromArgb(123, 164, 224);
		public Color ScrollBar = Color.FromArgb(227, 239, 255);
		public Color GradientActiveCaption = Color.FromArgb(129, 169, 226);
		public Color GradientInactiveCaption = Color.FromArgb(221, 236, 254);
		public Color OfficeSelection = Color.FromArgb(255, 238, 194);
		public float GradientAngle = 90f;
		public GradientStyleType GradientStyle = GradientStyleType.Linear;
		public bool TopToBottom = true;
		public bool LeftToRight = true;

		/// <summary>
		/// Draws a raised or sunken border of one pixel, light and dark, and the text (if any) indented inside it
		/// </summary>
		public void OnDraw3D(Graphics g, Rectangle r, BorderStyle3D pStyle, Color pLight, Color pDark, string pText, int pTextIndent)
		{
			if(pStyle != BorderStyle3D.None)
			{
				Color cl_TopLeft = pStyle == BorderStyle3D.Raised ? pLight : pDark;
				Color cl_BottomRight = pStyle == BorderStyle3D.Raised ? pDark : pLight;
				ControlPaint.DrawBorder(g, r, cl_TopLeft, 1, ButtonBorderStyle.Solid, cl_TopLeft, 1, ButtonBorderStyle.Solid, cl_BottomRight, 1, ButtonBorderStyle.Solid, cl_BottomRight, 1, ButtonBorderStyle.Solid);
			}
			if(pText != null)
				g.DrawString(pText, System.Windows.Forms.Control.DefaultFont, new SolidBrush(pDark), r.X + pTextIndent, r.Y + 1);
		}
		/// <summary>
		/// Fills the rectangle in the gradient style, frames it and draws the text (if any) centred on it
		/// </summary>
		public void OnDrawGradient(Graphics g, Rectangle r, Color pFrom, Color pTo, float pAngle, GradientStyleType pStyle, Color pFrame, string pText, Font pFont)
		{
			if(r.Width <= 0 || r.Height <= 0)
				return;
			if(pStyle == GradientStyleType.Solid)
				g.FillRectangle(new SolidBrush(pFrom), r);
			else
				g.FillRectangle(new LinearGradientBrush(r, pFrom, pTo, pAngle), r);
			g.DrawRectangle(new Pen(pFrame), r);
			if(pText != null)
			{
				StringFormat sf = new StringFormat();
				sf.Alignment = sf.LineAlignment = StringAlignment.Center;
				g.DrawString(pText, pFont, new SolidBrush(WindowText), r, sf);
			}
		}
	}
}
