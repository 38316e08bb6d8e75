// TreeList's painter (DevExpress.XtraTreeList.Painter): draws what the view info has placed.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Painter {
	public class TreeListPainter : IDisposable {
		StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
		public TreeListPainter() {
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
		}
		public virtual void Draw(Graphics graphics, TreeListViewInfo viewInfo) {
			TreeList treeList = viewInfo.TreeList;
			TreeListAppearanceCollection appearance = viewInfo.PaintAppearance;
			bool flat = treeList.LookAndFeel.ActiveStyle == LookAndFeelStyle.Flat;
			Rectangle bounds = treeList.ClientRectangle;
			if(flat) graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			else ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.SunkenOuter);
			Rectangle client = viewInfo.ViewRects.Client;
			using(Brush brush = new SolidBrush(appearance.Empty.BackColor)) graphics.FillRectangle(brush, client);
			graphics.SetClip(client);
			DrawHeaders(graphics, viewInfo, appearance.HeaderPanel, flat);
			graphics.SetClip(Rectangle.FromLTRB(client.X, viewInfo.ViewRects.Rows.Y, client.Right, client.Bottom));
			foreach(RowInfo row in viewInfo.RowsInfo.Rows) DrawRow(graphics, viewInfo, row, flat);
			graphics.ResetClip();
		}
		void DrawHeaders(Graphics graphics, TreeListViewInfo viewInfo, AppearanceObject header, bool flat) {
			Rectangle panel = viewInfo.ViewRects.ColumnPanel;
			if(panel.Height <= 0) return;
			DrawHeaderFace(graphics, panel, header, flat, false);
			foreach(ColumnInfo column in viewInfo.ColumnsInfo) {
				Rectangle bounds = column.Bounds;
				DrawHeaderFace(graphics, bounds, header, flat, column.Column == viewInfo.TreeList.PressedColumn);
				Rectangle text = Rectangle.Inflate(bounds, -4, 0);
				if(column.Column.SortOrder != ColumnSortOrder.None) {
					text.Width -= 12;
					DrawSortGlyph(graphics, new Rectangle(text.Right + 2, bounds.Y + bounds.Height / 2 - 4, 8, 8), column.Column.SortOrder, header.ForeColor);
				}
				DrawText(graphics, column.Column.Caption, header, text);
			}
			if(viewInfo.ViewRects.IndicatorWidth > 0)
				DrawHeaderFace(graphics, new Rectangle(panel.X, panel.Y, viewInfo.ViewRects.IndicatorWidth, panel.Height), header, flat, false);
		}
		void DrawHeaderFace(Graphics graphics, Rectangle bounds, AppearanceObject header, bool flat, bool pressed) {
			using(Brush brush = new SolidBrush(header.BackColor)) graphics.FillRectangle(brush, bounds);
			if(flat) graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			else ControlPaint.DrawBorder3D(graphics, bounds, pressed ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
		}
		static void DrawSortGlyph(Graphics graphics, Rectangle bounds, ColumnSortOrder order, Color color) {
			Point[] points = order == ColumnSortOrder.Ascending ?
				new Point[] { new Point(bounds.Left, bounds.Bottom), new Point(bounds.Right, bounds.Bottom), new Point(bounds.Left + bounds.Width / 2, bounds.Top) } :
				new Point[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top), new Point(bounds.Left + bounds.Width / 2, bounds.Bottom) };
			using(Brush brush = new SolidBrush(color)) graphics.FillPolygon(brush, points);
		}
		void DrawRow(Graphics graphics, TreeListViewInfo viewInfo, RowInfo row, bool flat) {
			TreeList treeList = viewInfo.TreeList;
			AppearanceObject rowAppearance = viewInfo.PaintAppearance.Row;
			if(!row.IndicatorBounds.IsEmpty && row.IndicatorBounds.Width > 0) DrawIndicator(graphics, viewInfo, row, flat);
			for(int i = 0; i < row.Cells.Count; i++) {
				CellInfo cell = row.Cells[i];
				Rectangle back = cell.Bounds;
				if(i == 0) {
					using(Brush brush = new SolidBrush(rowAppearance.BackColor)) graphics.FillRectangle(brush, back);
					back = Rectangle.FromLTRB(cell.CellValueRect.X - 1, back.Y, back.Right, back.Bottom);
					DrawTree(graphics, viewInfo, row, cell.Bounds.X);
				}
				using(Brush brush = new SolidBrush(cell.PaintAppearance.BackColor)) graphics.FillRectangle(brush, back);
				DrawText(graphics, cell.EditorViewInfo.DisplayText, cell.PaintAppearance, Rectangle.Inflate(cell.CellValueRect, -1, 0));
				graphics.DrawLine(SystemPens.ControlLight, cell.Bounds.Right - 1, cell.Bounds.Y, cell.Bounds.Right - 1, cell.Bounds.Bottom - 1);
				graphics.DrawLine(SystemPens.ControlLight, cell.Bounds.X, cell.Bounds.Bottom - 1, cell.Bounds.Right - 1, cell.Bounds.Bottom - 1);
			}
			ImageList images = treeList.SelectImageList as ImageList;
			if(images != null && row.ImageIndex >= 0 && row.ImageIndex < images.Images.Count)
				graphics.DrawImage(images.Images[row.ImageIndex], row.ImageBounds);
		}
		void DrawIndicator(Graphics graphics, TreeListViewInfo viewInfo, RowInfo row, bool flat) {
			Rectangle bounds = row.IndicatorBounds;
			AppearanceObject header = viewInfo.PaintAppearance.HeaderPanel;
			DrawHeaderFace(graphics, bounds, header, flat, false);
			int x = bounds.X + bounds.Width / 2, y = bounds.Y + bounds.Height / 2;
			using(Brush brush = new SolidBrush(header.ForeColor)) {
				if(row.IndicatorImageIndex == 1)
					graphics.FillPolygon(brush, new Point[] { new Point(x - 2, y - 4), new Point(x + 2, y), new Point(x - 2, y + 4) });
				else if(row.IndicatorImageIndex == 2)
					graphics.FillRectangle(brush, x - 1, y - 4, 3, 8);
			}
		}
		// Dotted lines from each node to its siblings and parent, and the expand button.
		void DrawTree(Graphics graphics, TreeListViewInfo viewInfo, RowInfo row, int left) {
			TreeList treeList = viewInfo.TreeList;
			int width = treeList.TreeLevelWidth, top = row.Bounds.Top, bottom = row.Bounds.Bottom, middle = top + row.Bounds.Height / 2;
			Brush lines = viewInfo.LineBrush;
			if(lines != null) {
				TreeListNode node = row.Node;
				int x = left + row.Level * width + width / 2;
				bool last = node.Owner.IndexOf(node) == node.Owner.Count - 1;
				bool first = node.ParentNode == null && node.Owner.IndexOf(node) == 0;
				graphics.FillRectangle(lines, x, first ? middle : top, 1, (last ? middle : bottom) - (first ? middle : top));
				graphics.FillRectangle(lines, x, middle, width / 2, 1);
				for(TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode) {
					x -= width;
					if(parent.Owner.IndexOf(parent) < parent.Owner.Count - 1) graphics.FillRectangle(lines, x, top, 1, bottom - top);
				}
			}
			if(row.ButtonBounds.IsEmpty) return;
			Rectangle button = row.ButtonBounds;
			graphics.FillRectangle(SystemBrushes.Window, button);
			graphics.DrawRectangle(SystemPens.ControlDark, button.X, button.Y, button.Width - 1, button.Height - 1);
			int cx = button.X + button.Width / 2, cy = button.Y + button.Height / 2;
			graphics.DrawLine(SystemPens.ControlText, button.X + 2, cy, button.Right - 3, cy);
			if(!row.Node.Expanded) graphics.DrawLine(SystemPens.ControlText, cx, button.Y + 2, cx, button.Bottom - 3);
		}
		void DrawText(Graphics graphics, string text, AppearanceObject appearance, Rectangle bounds) {
			if(bounds.Width <= 0 || string.IsNullOrEmpty(text)) return;
			format.Alignment = appearance.HAlignment == HorzAlignment.Far ? StringAlignment.Far :
				appearance.HAlignment == HorzAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
			using(Brush brush = new SolidBrush(appearance.ForeColor)) graphics.DrawString(text, appearance.Font, brush, bounds, format);
		}
		public void Dispose() {
			format.Dispose();
		}
	}
}
