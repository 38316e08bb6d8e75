using System.Drawing;
using System.Windows.Forms;
using Netron.GraphLib;
using Netron.GraphLib.Entitology;
using Xunit;

namespace Netron.GraphLib.Tests
{
	public class MListBoxTests
	{
		//The graph control with its mouse and paint at hand
		class Graph : GraphControl
		{
			public void Draw()
			{
				using(Bitmap b = new Bitmap(400, 400))
				using(Graphics g = Graphics.FromImage(b))
					OnPaint(new PaintEventArgs(g, new Rectangle(0, 0, 400, 400)));
			}
			public void Click(PointF p)
			{
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0);
				OnMouseDown(e);
				OnMouseUp(e);
				Draw();
			}
			public void Drag(PointF pFrom, PointF pTo)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, (int)pFrom.X, (int)pFrom.Y, 0));
				Move(pTo);
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, (int)pTo.X, (int)pTo.Y, 0));
				Draw();
			}
			public void Move(PointF p)
			{
				OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, (int)p.X, (int)p.Y, 0));
				Draw();
			}
		}
		//A class shape container that shows where its button, rows and scroll buttons were drawn
		class Container : ClassShapeContainer
		{
			public Container(Shape pShape, string pName, int pItems) : base(pShape, pName)
			{
				for(int i = 0; i < pItems; i++)
					ListItems.Add("Member" + i);
			}
			public PointF Button { get { return new PointF(mLocation.X + 3, mLocation.Y + 6); } }
			public PointF Row(int pRow) { return new PointF(mLocation.X + 40, rt_ScrollV.Y + (pRow + 0.5f) * rt_ScrollV.Height / Item_Show); }
			public PointF Up { get { return new PointF(rt_ScrollV_Up.X + 2, rt_ScrollV_Up.Y + 2); } }
			public PointF Thumb { get { return new PointF(rt_ScrollV_Drag.X + 2, rt_ScrollV_Drag.Y + 2); } }
			public PointF Down { get { return new PointF(rt_ScrollV_Down.X + 2, rt_ScrollV_Down.Bottom - 2); } }
		}

		Graph graph = new Graph();
		ClassShape shape = new ClassShape("Customer", new Point(20, 20), 200);

		public MListBoxTests()
		{
			graph.AddShape(shape);
		}

		[Fact]
		public void ButtonDropsTheListDownAndUpAndTheShapeFollows()
		{
			Container fields = new Container(shape, "Fields", 3);
			Container methods = new Container(shape, "Methods", 2);
			graph.Draw();
			int i_Collapsed = shape.Rectangle.Height;
			Assert.False(fields.Expanded);

			graph.Click(fields.Button);
			Assert.True(fields.Expanded);
			Assert.True(methods.Button.Y > fields.Row(2).Y);
			Assert.True(shape.Rectangle.Height > i_Collapsed);

			graph.Click(fields.Row(2));
			Assert.Equal(2, fields.SelectedIndex);

			graph.Click(fields.Button);
			Assert.False(fields.Expanded);
			Assert.Equal(i_Collapsed, shape.Rectangle.Height);
		}

		[Fact]
		public void ScrollButtonsMoveTheRowsAndNotTheShape()
		{
			Container fields = new Container(shape, "Fields", 6);
			fields.Item_Show = 3;
			fields.Expanded = true;
			graph.Draw();

			graph.Click(fields.Down);
			graph.Click(fields.Down);
			graph.Click(fields.Down);
			graph.Click(fields.Down);
			Assert.Equal(3, fields.i_Index_Start);	// stops at the last page
			graph.Click(fields.Row(0));
			Assert.Equal(3, fields.SelectedIndex);
			graph.Click(fields.Up);
			Assert.Equal(2, fields.i_Index_Start);
			PointF p_Thumb = fields.Thumb;
			graph.Drag(p_Thumb, new PointF(p_Thumb.X, p_Thumb.Y - 1));
			Assert.Equal(1, fields.i_Index_Start);
			graph.Move(fields.Thumb);	// the button is up: no more scrolling
			Assert.Equal(1, fields.i_Index_Start);

			Point p_Shape = shape.Rectangle.Location;
			graph.Drag(fields.Up, new PointF(fields.Up.X + 30, fields.Up.Y + 30));
			Assert.Equal(p_Shape, shape.Rectangle.Location);
			graph.Drag(new PointF(p_Shape.X + 5, p_Shape.Y + 5), new PointF(p_Shape.X + 35, p_Shape.Y + 45));
			Assert.Equal(new Point(p_Shape.X + 30, p_Shape.Y + 40), shape.Rectangle.Location);
		}
	}
}
