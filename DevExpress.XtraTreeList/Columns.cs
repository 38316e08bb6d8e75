// TreeList's columns, their collection and the column customization form (DevExpress.XtraTreeList.Columns).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns {
	public class TreeListOptionsColumn {
		bool allowEdit = true, allowSort = true;
		[DefaultValue(true)]
		public bool AllowEdit {
			get { return allowEdit; }
			set { allowEdit = value; }
		}
		[DefaultValue(true)]
		public bool AllowSort {
			get { return allowSort; }
			set { allowSort = value; }
		}
	}

	public class TreeListColumn {
		TreeList treeList;
		string fieldName = string.Empty, caption, styleName = string.Empty;
		int width = 75, minWidth = 20, visibleWidth = 75;
		bool visible = true, readOnly;
		ColumnSortOrder sortOrder = ColumnSortOrder.None;
		TreeListOptionsColumn optionsColumn = new TreeListOptionsColumn();
		AppearanceObject appearanceCell = new AppearanceObject();
		RepositoryItem columnEdit = new RepositoryItem();
		public TreeListColumn() {
			appearanceCell.Changed += delegate { Changed(); };
		}
		[Browsable(false)]
		public TreeList TreeList {
			get { return treeList; }
			internal set { treeList = value; }
		}
		public string FieldName {
			get { return fieldName; }
			set { fieldName = value == null ? string.Empty : value; Changed(); }
		}
		public string Caption {
			get { return caption == null ? fieldName : caption; }
			set { caption = value; Changed(); }
		}
		public int Width {
			get { return width; }
			set { width = Math.Max(value, minWidth); Changed(); }
		}
		public int MinWidth {
			get { return minWidth; }
			set { minWidth = Math.Max(value, 0); Changed(); }
		}
		// The width it is shown with: its Width, or its share of the view with auto width.
		[Browsable(false)]
		public int VisibleWidth {
			get { return visibleWidth; }
			internal set { visibleWidth = value; }
		}
		public bool Visible {
			get { return visible; }
			set {
				if(visible == value) return;
				visible = value;
				if(treeList != null) treeList.OnColumnVisibleChanged(this);
			}
		}
		[Browsable(false)]
		public int VisibleIndex { get { return treeList == null ? -1 : treeList.VisibleColumns.IndexOf(this); } }
		[Browsable(false)]
		public int AbsoluteIndex { get { return treeList == null ? -1 : treeList.Columns.IndexOf(this); } }
		public ColumnSortOrder SortOrder {
			get { return sortOrder; }
			set {
				if(sortOrder == value) return;
				sortOrder = value;
				if(treeList != null) treeList.OnColumnSortOrderChanged(this);
			}
		}
		public TreeListOptionsColumn OptionsColumn { get { return optionsColumn; } }
		public bool ReadOnly {
			get { return readOnly; }
			set { readOnly = value; }
		}
		public string StyleName {
			get { return styleName; }
			set { styleName = value; }
		}
		public AppearanceObject AppearanceCell { get { return appearanceCell; } }
		public RepositoryItem ColumnEdit {
			get { return columnEdit; }
			set { columnEdit = value == null ? new RepositoryItem() : value; }
		}
		void Changed() {
			if(treeList != null) treeList.LayoutChanged();
		}
	}

	public class TreeListColumnCollection : CollectionBase {
		TreeList treeList;
		public event CollectionChangeEventHandler CollectionChanged;
		public TreeListColumnCollection(TreeList treeList) {
			this.treeList = treeList;
		}
		public TreeListColumn this[int index] { get { return (TreeListColumn)List[index]; } }
		public TreeListColumn this[string fieldName] {
			get {
				foreach(TreeListColumn column in List)
					if(column.FieldName == fieldName) return column;
				return null;
			}
		}
		public TreeListColumn Add() {
			TreeListColumn column = new TreeListColumn();
			List.Add(column);
			return column;
		}
		public TreeListColumn AddField(string fieldName) {
			TreeListColumn column = new TreeListColumn();
			column.FieldName = fieldName;
			List.Add(column);
			return column;
		}
		public int IndexOf(TreeListColumn column) {
			return List.IndexOf(column);
		}
		protected override void OnInsertComplete(int index, object value) {
			((TreeListColumn)value).TreeList = treeList;
			OnCollectionChanged(CollectionChangeAction.Add, value);
		}
		protected override void OnRemoveComplete(int index, object value) {
			((TreeListColumn)value).TreeList = null;
			OnCollectionChanged(CollectionChangeAction.Remove, value);
		}
		protected override void OnClear() {
			foreach(TreeListColumn column in List) column.TreeList = null;
		}
		protected override void OnClearComplete() {
			OnCollectionChanged(CollectionChangeAction.Refresh, null);
		}
		void OnCollectionChanged(CollectionChangeAction action, object element) {
			if(CollectionChanged != null) CollectionChanged(this, new CollectionChangeEventArgs(action, element));
		}
	}

	// A tool window listing the TreeList's columns: a checked column is shown, an unchecked one hidden.
	public class TreeListCustomizationForm : Form {
		TreeList treeList;
		CheckedListBox list;
		int lockUpdate;
		public TreeListCustomizationForm(TreeList treeList) {
			this.treeList = treeList;
			Text = "Customization";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			list = new CheckedListBox();
			list.Dock = DockStyle.Fill;
			list.CheckOnClick = true;
			list.IntegralHeight = false;
			list.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
			Controls.Add(list);
			RefreshColumns();
			UpdateSize();
		}
		public TreeList TreeList { get { return treeList; } }
		public CheckedListBox ColumnList { get { return list; } }
		public static Rectangle CheckCustomizationFormBounds(Rectangle bounds) {
			if(bounds.IsEmpty || SystemInformation.VirtualScreen.IntersectsWith(bounds)) return bounds;
			return Rectangle.Empty;
		}
		public void RefreshColumns() {
			if(lockUpdate != 0) return;
			list.Items.Clear();
			foreach(TreeListColumn column in treeList.Columns) list.Items.Add(column.Caption, column.Visible);
		}
		// As high as CustomizationRowCount items.
		public void UpdateSize() {
			ClientSize = new Size(Math.Max(ClientSize.Width, 160), list.ItemHeight * treeList.CustomizationRowCount + 4);
		}
		void OnItemCheck(object sender, ItemCheckEventArgs e) {
			if(lockUpdate != 0 || e.Index >= treeList.Columns.Count) return;
			lockUpdate++;
			try {
				treeList.Columns[e.Index].Visible = e.NewValue == CheckState.Checked;
			}
			finally {
				lockUpdate--;
			}
		}
		protected override void OnFormClosed(FormClosedEventArgs e) {
			base.OnFormClosed(e);
			if(treeList.CustomizationForm == this) treeList.DestroyCustomization();
		}
	}
}
