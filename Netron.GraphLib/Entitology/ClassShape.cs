using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using netron.GraphLib;

namespace Netron.GraphLib.Entitology
{
	/// <summary>
	/// A class of the data model: a box with the class name on top and its containers
	/// (lists of members) stacked below it
	/// </summary>
	public class ClassShape : Shape
	{
		/// <summary>
		/// The collapse and expand buttons of the containers
		/// </summary>
		public static Bitmap IconMinus = Properties.Resources.minus.ToBitmap();
		public static Bitmap IconPlus = Properties.Resources.plus.ToBitmap();
		/// <summary>
		/// The class name
		/// </summary>
		public string Text;
		private Font mTitleFont = new Font(System.Windows.Forms.Control.DefaultFont, FontStyle.Bold);

		public ClassShape(string pText, Point pLocation, int pWidth)
		{
			Text = pText;
			Rectangle = new Rectangle(pLocation, new Size(pWidth, 40));
		}
		/// <summary>
		/// Draws the name, then the containers one below the other, and fits the shape's height to them.
		/// A list draws its rows down to the bottom of its shape, so while it is drawn the shape ends where
		/// the list's rows end: one row below its body.
		/// </summary>
		public override void Paint(Graphics g)
		{
			int i_Title = mTitleFont.Height + 6;
			//Place the containers and find where each one ends
			int[] i_Bottom = new int[Controls.Count];
			int y = Rectangle.Y + i_Title + 2;
			for(int i = 0; i < Controls.Count; i++)
			{
				NetronGraphControl control = Controls[i];
				control.mLocation = new Point(Rectangle.X + 6, y);
				control.mWidth = Rectangle.Width - 12;
				y += control.mFont.Height + 4;
				MListBox list = control as MListBox;
				if(list != null)
				{
					list.CalculateSize(g);
					if(list.Expanded && list.Item_Show > 0)
					{
						//Title row, body, and the one row the list keeps free below its rows
						float f_Row = (list.Height - list.i_3D_Work) / (float)list.Item_Show;
						y = control.mLocation.Y + (int)f_Row + 3 + list.Height + (int)Math.Ceiling(f_Row);
					}
				}
				i_Bottom[i] = y;
			}
			Rectangle.Height = y + 2 - Rectangle.Y;
			Rectangle r_Shape = Rectangle;
			Rectangle r_Title = new Rectangle(Rectangle.X, Rectangle.Y, Rectangle.Width, i_Title);
			g.FillRectangle(Brushes.White, Rectangle);
			g.FillRectangle(new LinearGradientBrush(r_Title, Color.FromArgb(221, 236, 254), Color.FromArgb(129, 169, 226), 90f), r_Title);
			g.DrawString(Text, mTitleFont, Brushes.Black, Rectangle.X + 4, Rectangle.Y + 3);
			for(int i = 0; i < Controls.Count; i++)
			{
				Rectangle.Height = i_Bottom[i] - Rectangle.Y;
				Controls[i].Paint(g);
			}
			Rectangle = r_Shape;
			g.DrawRectangle(Pens.SteelBlue, Rectangle);
		}
	}
}
