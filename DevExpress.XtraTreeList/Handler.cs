// TreeList's handler (DevExpress.XtraTreeList.Handler): turns mouse and keys into focus moves, expanding,
// sorting, scrolling and editing.
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Handler {
	public class TreeListHandler : IDisposable {
		TreeList treeList;
		TreeListState state = TreeListState.Regular;
		bool showEditorOnMouseUp;
		public TreeListHandler(TreeList treeList) {
			this.treeList = treeList;
		}
		public TreeListState State { get { return state; } }
		public void SetControlState(TreeListState value) {
			state = value;
		}
		public virtual void OnMouseDown(MouseEventArgs e) {
			treeList.CloseEditor();
			if(!treeList.Focused) treeList.Focus();
			if(e.Button != MouseButtons.Left) return;
			TreeListHitInfo hit = treeList.ViewInfo.CalcHitInfo(e.Location);
			showEditorOnMouseUp = false;
			switch(hit.HitInfoType) {
				case HitInfoType.Column:
					treeList.PressedColumn = hit.Column;
					break;
				case HitInfoType.Button:
					treeList.FocusedNode = hit.Node;
					hit.Node.Expanded = !hit.Node.Expanded;
					break;
				case HitInfoType.Cell:
					showEditorOnMouseUp = hit.Node == treeList.FocusedNode && hit.Column == treeList.FocusedColumn;
					treeList.FocusedNode = hit.Node;
					treeList.FocusedColumn = hit.Column;
					treeList.PressedNode = hit.Node;
					SetControlState(TreeListState.NodePressed);
					break;
				case HitInfoType.Row:
				case HitInfoType.RowIndicator:
					treeList.FocusedNode = hit.Node;
					break;
			}
		}
		public virtual void OnMouseUp(MouseEventArgs e) {
			if(treeList.PressedColumn != null) {
				TreeListHitInfo hit = treeList.ViewInfo.CalcHitInfo(e.Location);
				if(hit.Column == treeList.PressedColumn && hit.Column.OptionsColumn.AllowSort) treeList.SortByColumn(hit.Column);
				treeList.PressedColumn = null;
			}
			if(state == TreeListState.NodePressed) {
				treeList.PressedNode = null;
				if(showEditorOnMouseUp) treeList.ShowEditor();
				if(state == TreeListState.NodePressed) SetControlState(TreeListState.Regular);
			}
		}
		public virtual void OnDoubleClick() {
			TreeListNode node = treeList.FocusedNode;
			if(node != null && node.HasChildren && state != TreeListState.Editing) node.Expanded = !node.Expanded;
		}
		public virtual void OnMouseWheel(MouseEventArgs e) {
			treeList.TopVisibleNodeIndex -= e.Delta / 120 * SystemInformation.MouseWheelScrollLines;
		}
		public virtual bool OnKeyDown(KeyEventArgs e) {
			TreeListNode node = treeList.FocusedNode;
			int page = Math.Max(1, treeList.ViewInfo.VisibleRowCount);
			switch(e.KeyCode) {
				case Keys.Up: treeList.FocusedRowIndex--; break;
				case Keys.Down: treeList.FocusedRowIndex++; break;
				case Keys.PageUp: treeList.FocusedRowIndex = Math.Max(0, treeList.FocusedRowIndex - page); break;
				case Keys.PageDown: treeList.FocusedRowIndex += page; break;
				case Keys.Home: if(e.Control) treeList.FocusedRowIndex = 0; else treeList.FocusedCellIndex = 0; break;
				case Keys.End: if(e.Control) treeList.FocusedRowIndex = treeList.RowCount - 1; else treeList.FocusedCellIndex = treeList.VisibleColumns.Count - 1; break;
				case Keys.Left: treeList.FocusedCellIndex--; break;
				case Keys.Right: treeList.FocusedCellIndex++; break;
				case Keys.Tab:
					if(!treeList.OptionsBehavior.UseTabKey) return false;
					treeList.FocusedCellIndex += e.Shift ? -1 : 1;
					break;
				case Keys.Add: if(node != null) node.Expanded = true; break;
				case Keys.Subtract: if(node != null) node.Expanded = false; break;
				case Keys.Enter:
				case Keys.F2: treeList.ShowEditor(); break;
				default: return false;
			}
			return true;
		}
		// Keys pressed in the active editor: Enter posts the value, Escape drops it, Up and Down post and move.
		public virtual void OnEditorKeyDown(KeyEventArgs e) {
			switch(e.KeyCode) {
				case Keys.Enter: treeList.CloseEditor(); break;
				case Keys.Escape: treeList.HideEditor(); break;
				case Keys.Up:
				case Keys.Down:
					treeList.CloseEditor();
					OnKeyDown(e);
					break;
				default: return;
			}
			e.Handled = true;
		}
		public void Dispose() { }
	}
}
