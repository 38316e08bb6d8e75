// TreeList's view info (DevExpress.XtraTreeList.ViewInfo): where the column headers, the rows, their cells, tree
// buttons and indicators are, with the appearances to paint them; and what lies under a point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Constants;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;

namespace DevExpress.XtraTreeList.ViewInfo {
	// Sizes that follow from fonts, images and the height settings; restored when NeedsRestore is set.
	public class ResourceInfo {
		bool needsRestore = true;
		public bool NeedsRestore {
			get { return needsRestore; }
			set { needsRestore = value; }
		}
	}
	public class TreeListViewRects {
		public Rectangle Client, ColumnPanel, Rows;
		public int IndicatorWidth, ColumnTotalWidth, RowsTotalHeight;
	}
	public class TreeListRowsInfo {
		ArrayList rows = new ArrayList();
		public ArrayList Rows { get { return rows; } }
	}
	public class SummaryFooterInfo {
		public bool NeedsRecalcRects;
	}
	public class ColumnInfo {
		TreeListColumn column;
		Rectangle bounds;
		public ColumnInfo(TreeListColumn column, Rectangle bounds) {
			this.column = column;
			this.bounds = bounds;
		}
		public TreeListColumn Column { get { return column; } }
		public Rectangle Bounds { get { return bounds; } }
	}
	public class TreeListColumnsInfo : List<ColumnInfo> {
		public ColumnInfo this[TreeListColumn column] {
			get {
				foreach(ColumnInfo info in this)
					if(info.Column == column) return info;
				return null;
			}
		}
	}
	public class RowInfo {
		TreeListNode node;
		Rectangle bounds;
		int level;
		List<CellInfo> cells = new List<CellInfo>();
		public RowInfo(TreeListNode node, Rectangle bounds, int level) {
			this.node = node;
			this.bounds = bounds;
			this.level = level;
		}
		public TreeListNode Node { get { return node; } }
		public Rectangle Bounds { get { return bounds; } }
		public int Level { get { return level; } }
		public List<CellInfo> Cells { get { return cells; } }
		public Rectangle IndicatorBounds, ButtonBounds, ImageBounds;
		public int ImageIndex = -1;
		// 0: none, 1: the focused row, 2: the focused row while it is edited.
		public int IndicatorImageIndex;
		public AppearanceObject ConditionAppearance;
		public CellInfo this[TreeListColumn column] {
			get {
				foreach(CellInfo cell in cells)
					if(cell.ColumnInfo.Column == column) return cell;
				return null;
			}
		}
	}
	public class CellInfo {
		RowInfo rowInfo;
		ColumnInfo columnInfo;
		Rectangle bounds;
		BaseEditViewInfo editorViewInfo = new BaseEditViewInfo();
		public CellInfo(RowInfo rowInfo, ColumnInfo columnInfo, Rectangle bounds) {
			this.rowInfo = rowInfo;
			this.columnInfo = columnInfo;
			this.bounds = bounds;
		}
		public RowInfo RowInfo { get { return rowInfo; } }
		public ColumnInfo ColumnInfo { get { return columnInfo; } }
		public Rectangle Bounds { get { return bounds; } }
		public Rectangle CellValueRect;
		public RepositoryItem Item;
		public AppearanceObject PaintAppearance = new AppearanceObject();
		public BaseEditViewInfo EditorViewInfo { get { return editorViewInfo; } }
	}

	public enum HitInfoType { None, Column, Button, Cell, Row, RowIndicator }
	public class TreeListHitInfo {
		public HitInfoType HitInfoType = HitInfoType.None;
		public TreeListNode Node;
		public TreeListColumn Column;
	}

	public class TreeListViewInfo : IDisposable {
		const int BorderWidth = 1, ButtonSize = 9;
		TreeList treeList;
		ResourceInfo rc = new ResourceInfo();
		TreeListViewRects viewRects = new TreeListViewRects();
		TreeListRowsInfo rowsInfo = new TreeListRowsInfo();
		TreeListColumnsInfo columnsInfo = new TreeListColumnsInfo();
		SummaryFooterInfo summaryFooterInfo = new SummaryFooterInfo();
		TreeListAppearanceCollection paintAppearance = new TreeListAppearanceCollection(null);
		bool isValid, appearanceDirty = true;
		int rowHeight, columnPanelHeight, visibleRowCount;
		Size imageSize;
		Brush lineBrush;
		public TreeListViewInfo(TreeList treeList) {
			this.treeList = treeList;
		}
		public TreeList TreeList { get { return treeList; } }
		public ResourceInfo RC { get { return rc; } }
		public TreeListViewRects ViewRects { get { return viewRects; } }
		public TreeListRowsInfo RowsInfo { get { return rowsInfo; } }
		public TreeListColumnsInfo ColumnsInfo { get { return columnsInfo; } }
		public SummaryFooterInfo SummaryFooterInfo { get { return summaryFooterInfo; } }
		public bool IsValid {
			get { return isValid; }
			set { isValid = value; }
		}
		public Size BorderSize { get { return new Size(BorderWidth * 2, BorderWidth * 2); } }
		public int RowHeight { get { CheckResources(); return rowHeight; } }
		public int ColumnPanelHeight { get { CheckResources(); return treeList.OptionsView.ShowColumns ? columnPanelHeight : 0; } }
		// No footer is shown.
		public int FooterPanelHeight { get { return 0; } }
		public int VisibleRowCount { get { return visibleRowCount; } }
		public Brush LineBrush { get { return lineBrush; } }
		public TreeListAppearanceCollection PaintAppearance {
			get {
				UpdatePaintAppearance();
				return paintAppearance;
			}
		}
		public void SetAppearanceDirty() {
			appearanceDirty = true;
		}
		void CheckResources() {
			if(!rc.NeedsRestore) return;
			rc.NeedsRestore = false;
			ImageList images = treeList.SelectImageList as ImageList;
			imageSize = images == null ? Size.Empty : images.ImageSize;
			int fontHeight = treeList.Font.Height;
			rowHeight = treeList.RowHeight == -1 ? Math.Max(fontHeight + 5, imageSize.Height + 2) : treeList.RowHeight;
			columnPanelHeight = treeList.ColumnPanelRowHeight == -1 ? fontHeight + 8 : treeList.ColumnPanelRowHeight;
		}
		// The painted appearances: the TreeList's own, over the defaults of each name.
		void UpdatePaintAppearance() {
			if(!appearanceDirty) return;
			appearanceDirty = false;
			foreach(StyleDefaults defaults in AppearanceName.Defaults) {
				AppearanceObject paint = paintAppearance.GetAppearance(defaults.Name), byDefault = new AppearanceObject();
				byDefault.BackColor = defaults.BackColor;
				byDefault.ForeColor = defaults.ForeColor;
				byDefault.Font = treeList.Font;
				paint.Reset();
				AppearanceHelper.Combine(paint, new AppearanceObject[] { treeList.Appearance.GetAppearance(defaults.Name), byDefault });
			}
			LineBrushChanged(treeList.TreeLineStyle, paintAppearance.TreeLine);
		}
		public void LineBrushChanged(LineStyle style, AppearanceObject appearance) {
			if(lineBrush != null) lineBrush.Dispose();
			lineBrush = style == LineStyle.None ? null : new HatchBrush(HatchStyle.Percent50, appearance.ForeColor, appearance.BackColor);
		}
		int CalcIndicatorWidth() {
			if(!treeList.OptionsView.ShowIndicator) return 0;
			return treeList.IndicatorWidth == -1 ? 14 : treeList.IndicatorWidth;
		}
		public int CalcVisibleNodeCount(TreeListNode topNode, int height) {
			int index = topNode == null ? 0 : treeList.GetVisibleIndexByNode(topNode);
			return Math.Min(Math.Max(0, treeList.RowCount - index), Math.Max(0, height) / RowHeight);
		}
		// The width the columns share.
		public int CalcColumnsAreaWidth() {
			return Math.Max(0, treeList.ViewClientSize.Width - CalcIndicatorWidth());
		}
		public void CalcViewInfo() {
			CheckResources();
			UpdatePaintAppearance();
			Size size = treeList.ViewClientSize;
			viewRects.Client = new Rectangle(BorderWidth, BorderWidth, size.Width, size.Height);
			viewRects.IndicatorWidth = CalcIndicatorWidth();
			viewRects.ColumnPanel = new Rectangle(viewRects.Client.X, viewRects.Client.Y, viewRects.Client.Width, ColumnPanelHeight);
			viewRects.Rows = Rectangle.FromLTRB(viewRects.Client.X + viewRects.IndicatorWidth, viewRects.ColumnPanel.Bottom,
				viewRects.Client.Right, Math.Max(viewRects.ColumnPanel.Bottom, viewRects.Client.Bottom));
			CalcColumns();
			CalcRows();
			isValid = true;
		}
		void CalcColumns() {
			columnsInfo.Clear();
			treeList.FitColumns();
			int x = viewRects.Rows.X - treeList.LeftCoord, total = 0;
			foreach(TreeListColumn column in treeList.VisibleColumns) {
				columnsInfo.Add(new ColumnInfo(column, new Rectangle(x + total, viewRects.ColumnPanel.Y, column.VisibleWidth, viewRects.ColumnPanel.Height)));
				total += column.VisibleWidth;
			}
			viewRects.ColumnTotalWidth = total;
		}
		void CalcRows() {
			rowsInfo.Rows.Clear();
			visibleRowCount = Math.Max(1, viewRects.Rows.Height / rowHeight);
			viewRects.RowsTotalHeight = treeList.RowCount * rowHeight;
			int y = viewRects.Rows.Y;
			for(int index = treeList.TopVisibleNodeIndex; index < treeList.RowCount && y < viewRects.Rows.Bottom; index++, y += rowHeight)
				rowsInfo.Rows.Add(CreateRowInfo(treeList.GetNodeByVisibleIndex(index), y));
		}
		RowInfo CreateRowInfo(TreeListNode node, int y) {
			RowInfo row = new RowInfo(node, new Rectangle(viewRects.Client.X, y, viewRects.Client.Width, rowHeight), node.Level);
			row.IndicatorBounds = new Rectangle(viewRects.Client.X, y, viewRects.IndicatorWidth, rowHeight);
			UpdateRowIndicator(row);
			UpdateRowCondition(row);
			int levelWidth = treeList.TreeLevelWidth;
			for(int i = 0; i < columnsInfo.Count; i++) {
				ColumnInfo column = columnsInfo[i];
				CellInfo cell = new CellInfo(row, column, new Rectangle(column.Bounds.X, y, column.Bounds.Width, rowHeight));
				Rectangle valueRect = cell.Bounds;
				if(i == 0) {
					int levelLeft = valueRect.X + row.Level * levelWidth, indent = (row.Level + 1) * levelWidth;
					if(node.HasChildren && treeList.OptionsView.ShowButtons)
						row.ButtonBounds = new Rectangle(levelLeft + (levelWidth - ButtonSize) / 2, y + (rowHeight - ButtonSize) / 2, ButtonSize, ButtonSize);
					if(imageSize.Width > 0) {
						row.ImageIndex = GetImageIndex(node);
						row.ImageBounds = new Rectangle(valueRect.X + indent, y + (rowHeight - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
						indent += imageSize.Width + 2;
					}
					valueRect = Rectangle.FromLTRB(Math.Min(valueRect.X + indent, valueRect.Right), y, valueRect.Right, y + rowHeight);
				}
				cell.CellValueRect = Rectangle.FromLTRB(valueRect.X + 1, y + 1, Math.Max(valueRect.X + 1, valueRect.Right - 1), y + rowHeight - 1);
				cell.Item = column.Column.ColumnEdit;
				cell.EditorViewInfo.EditValue = node.GetValue(column.Column);
				UpdateRowCellPaintAppearance(cell);
				row.Cells.Add(cell);
			}
			return row;
		}
		int GetImageIndex(TreeListNode node) {
			object value = node.GetValue(treeList.ImageIndexFieldName);
			if(value == null || value is DBNull) return -1;
			try { return Convert.ToInt32(value); }
			catch(FormatException) { return -1; }
		}
		public void UpdateRowIndicator(RowInfo row) {
			if(row.Node != treeList.FocusedNode) row.IndicatorImageIndex = 0;
			else row.IndicatorImageIndex = treeList.State == TreeListState.Editing || treeList.IsFocusedNodeDataModified ? 2 : 1;
		}
		// The appearance of the first format condition whose column holds its value in the row.
		public void UpdateRowCondition(RowInfo row) {
			row.ConditionAppearance = null;
			foreach(StyleFormatCondition condition in treeList.FormatConditions) {
				if(condition.Column != null && TreeList.ValuesEqual(row.Node.GetValue(condition.Column), condition.Value1)) {
					row.ConditionAppearance = condition.Appearance;
					return;
				}
			}
		}
		public void UpdateRowCellPaintAppearance(CellInfo cell) {
			bool focusedRow = cell.RowInfo.Node == treeList.FocusedNode;
			bool focusedCell = focusedRow && cell.ColumnInfo.Column == treeList.FocusedColumn;
			AppearanceObject paint = new AppearanceObject();
			AppearanceHelper.Combine(paint, new AppearanceObject[] { focusedCell ? PaintAppearance.FocusedCell : null,
				focusedRow ? PaintAppearance.FocusedRow : null, cell.RowInfo.ConditionAppearance, cell.ColumnInfo.Column.AppearanceCell, PaintAppearance.Row });
			cell.PaintAppearance = paint;
		}
		public TreeListHitInfo CalcHitInfo(Point point) {
			if(!isValid) CalcViewInfo();
			TreeListHitInfo hit = new TreeListHitInfo();
			if(viewRects.ColumnPanel.Contains(point)) {
				foreach(ColumnInfo column in columnsInfo) {
					if(column.Bounds.Contains(point) && point.X >= viewRects.Rows.X) {
						hit.HitInfoType = HitInfoType.Column;
						hit.Column = column.Column;
					}
				}
				return hit;
			}
			foreach(RowInfo row in rowsInfo.Rows) {
				if(!row.Bounds.Contains(point)) continue;
				hit.Node = row.Node;
				hit.HitInfoType = HitInfoType.Row;
				if(row.IndicatorBounds.Contains(point)) hit.HitInfoType = HitInfoType.RowIndicator;
				else if(!row.ButtonBounds.IsEmpty && Rectangle.Inflate(row.ButtonBounds, 2, 2).Contains(point)) hit.HitInfoType = HitInfoType.Button;
				else {
					foreach(CellInfo cell in row.Cells) {
						if(cell.Bounds.Contains(point) && point.X >= viewRects.Rows.X) {
							hit.HitInfoType = HitInfoType.Cell;
							hit.Column = cell.ColumnInfo.Column;
						}
					}
				}
				break;
			}
			return hit;
		}
		public void Dispose() {
			if(lineBrush != null) lineBrush.Dispose();
			lineBrush = null;
		}
	}
}
