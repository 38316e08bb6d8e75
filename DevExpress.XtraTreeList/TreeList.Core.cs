// The rest of TreeList: the fields and members that the two partial halves (TreeList.Properties.cs,
// TreeList.AppearanceAndEditing.cs) use and do not hold (data binding and the node tree, focus, expanding, sorting,
// scrolling, layout, events, the customization form). Written from those callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTreeList.Blending;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Helpers;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Painter;
using DevExpress.XtraTreeList.Printing;
using DevExpress.XtraTreeList.Scrolling;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		#region fields
		static readonly object cellValueChanging, cellValueChanged, columnChanged, getStateImage, getSelectImage, getPreviewText,
			getPrintPreviewText, getPrintCustomSummaryValue, getCustomSummaryValue, customNodeCellEdit, nodeCellStyle,
			getNodeDisplayValue, beforeExpand, beforeCollapse, beforeDragNode, beforeFocusNode, afterExpand, afterCollapse,
			afterDragNode, afterFocusNode, calcNodeHeight, calcNodeDragImageIndex, nodeChanged, focusedNodeChanged,
			focusedColumnChanged, columnWidthChanged, compareNodeValues, validatingEditor, validateNode, invalidValueException,
			invalidNodeException, selectionChanged, stateChanged, dragCancelNode, showCustomizationForm, hideCustomizationForm,
			columnButtonClick, shownEditor, hiddenEditor, customDrawNodeIndicator, customDrawNodeImages, customDrawColumnHeader,
			customDrawNodePreview, customDrawNodeButton, customDrawNodeCell, customDrawFooter, customDrawRowFooter,
			customDrawFooterCell, customDrawRowFooterCell, customDrawEmptyArea, customDrawNodeIndent, treelistMenuItemClick,
			showTreeListMenu, leftCoordChanged, topVisibleNodeIndexChanged, stateImageClick, selectImageClick,
			defaultPaintHelperChanged, showingEditor, nodesReloaded, createCustomNode, startSorting, endSorting, layoutUpdated,
			layoutUpgrade, beforeLoadLayout;
		const string defKeyFieldName = "ID", defParentFieldName = "ParentID", defImageIndexFieldName = "ImageIndex";
		TreeListAppearanceCollection appearance;
		UserLookAndFeel lookAndFeel, elementsLookAndFeel;
		TreeListPainter painter;
		TreeListViewInfo viewInfo;
		TreeListHandler handler;
		TreeListPrinter printer;
		TreeListCustomizationForm customizationForm;
		NavigatableControlHelper navigationHelper;
		ScrollInfo scrollInfo;
		ScrollVisibility horzScrollVisibility, vertScrollVisibility;
		TreeListNodes nodes;
		TreeListColumnCollection columns;
		object dataSource, rootValue, currentSetFocus, stateImageList, selectImageList, columnsImageList;
		string dataMember, keyFieldName, parentFieldName, imageIndexFieldName, previewFieldName, layoutVersion;
		CurrencyManager currencyManager;
		TreeListData data;
		NodesComparer nodesComparer;
		TreeListNodesIterator nodesIterator;
		TreeListMultiSelection selection;
		ErrorInfo errorInfo;
		CloneInfoCollection cloneInfoList;
		TreeListColumn pressedColumn, sizedColumn;
		TreeListNode pressedNode, focusedNode;
		int deletingNodeID, lockUpdate, lockScrollUpdate, lockSort, lockListChanged, lockUpdateDataSource, lockUnbound,
			lockReloadNodes, lockDelete, lockRefresh, lockDeserializing, lockExpandCollapse;
		DevExpress.XtraEditors.Controls.BorderStyles borderStyle;
		ShowButtonModeEnum showButtonMode;
		Hashtable autoHeights;
		TreeListOptionsView optionsView;
		TreeListOptionsBehavior optionsBehavior;
		TreeListOptionsPrint optionsPrint;
		TreeListOptionsSelection optionsSelection;
		TreeListOptionsMenu optionsMenu;
		int rowHeight, columnPanelRowHeight, previewLineCount, customizationRowCount, indicatorWidth, rowAsFooterCount,
			dragExpandDelay, horzScrollStep, treeLevelWidth, minWidthCore, closingEditor;
		int leftCoord, topVisibleNodeIndex, focusedRowIndex = -1, focusedCellIndex, rowCount = -1, allNodesCount = -1;
		LineStyle treeLineStyle;
		StyleHashTable viewStyles;
		TreeListViewStylesInfo viewStylesInfo;
		bool bestFitVisibleOnly, treeListDisposing, mouseIn, isFocusedNodeDataModified, isInitialized;
		XtraTreeListBlending blending;
		ViewStyleHashtable styles;
		Rectangle customizationFormBounds;
		StyleFormatConditionCollection formatConditionsCore;
		ArrayList visibleNodes = new ArrayList(), nodesById = new ArrayList();
		#endregion

		#region creation
		protected override EditorContainerHelper CreateHelper() { return new TreeListContainerHelper(this); }
		protected virtual TreeListPainter CreatePainterCore() { return new TreeListPainter(); }
		protected virtual TreeListViewInfo CreateViewInfo() { return new TreeListViewInfo(this); }
		protected virtual TreeListHandler CreateHandler() { return new TreeListHandler(this); }
		protected virtual TreeListPrinter CreatePrinter() { return new TreeListPrinter(this); }
		protected virtual TreeListColumnCollection CreateColumns() { return new TreeListColumnCollection(this); }
		protected virtual TreeListNodesIterator CreateNodesIterator() { return new TreeListNodesIterator(this); }
		protected virtual TreeListOptionsView CreateOptionsView() { return new TreeListOptionsView(); }
		protected virtual TreeListOptionsBehavior CreateOptionsBehavior() { return new TreeListOptionsBehavior(); }
		protected virtual TreeListOptionsPrint CreateOptionsPrint() { return new TreeListOptionsPrint(); }
		protected virtual TreeListOptionsSelection CreateOptionsSelection() { return new TreeListOptionsSelection(); }
		protected virtual TreeListOptionsMenu CreateOptionsMenu() { return new TreeListOptionsMenu(); }
		protected virtual TreeListData CreateDataCore() {
			if(CurrencyManager == null) return new UnboundData(this);
			return new TreeListData(this, CurrencyManager.List, CurrencyManager.GetItemProperties());
		}
		void ClearInternalSettings() {
			focusedNode = null;
			focusedRowIndex = -1;
			topVisibleNodeIndex = leftCoord = 0;
			rowCount = allNodesCount = -1;
			isFocusedNodeDataModified = false;
		}
		void UpdateElementsLookAndFeel() {
			elementsLookAndFeel.ParentLookAndFeel = LookAndFeel;
		}
		#endregion

		#region properties
		internal VisibleColumnsList VisibleColumns { get; private set; }
		internal VisibleColumnsList SortedColumns { get; private set; }
		protected bool IsInitialized { get { return isInitialized; } }
		protected internal bool IsFocusedNodeDataModified { get { return isFocusedNodeDataModified; } }
		protected int LowestRowFooterLines { get { return rowAsFooterCount; } }
		internal Size ViewClientSize { get { return new Size(ClientWidth, ClientHeight); } }
		[Browsable(false)]
		public int VisibleColumnCount { get { return VisibleColumns.Count; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeListColumn FocusedColumn {
			get { return focusedCellIndex >= 0 && focusedCellIndex < VisibleColumns.Count ? VisibleColumns[focusedCellIndex] : null; }
			set {
				int index = VisibleColumns.IndexOf(value);
				if(index >= 0) FocusedCellIndex = index;
			}
		}
		[Browsable(false)]
		public TreeListNode TopVisibleNode { get { return GetNodeByVisibleIndex(TopVisibleNodeIndex); } }
		#endregion

		#region events
		public event FocusedNodeChangedEventHandler FocusedNodeChanged {
			add { Events.AddHandler(focusedNodeChanged, value); }
			remove { Events.RemoveHandler(focusedNodeChanged, value); }
		}
		public event CellValueChangedEventHandler CellValueChanging {
			add { Events.AddHandler(cellValueChanging, value); }
			remove { Events.RemoveHandler(cellValueChanging, value); }
		}
		public event CellValueChangedEventHandler CellValueChanged {
			add { Events.AddHandler(cellValueChanged, value); }
			remove { Events.RemoveHandler(cellValueChanged, value); }
		}
		public event CancelEventHandler ShowingEditor {
			add { Events.AddHandler(showingEditor, value); }
			remove { Events.RemoveHandler(showingEditor, value); }
		}
		public event EventHandler ShownEditor {
			add { Events.AddHandler(shownEditor, value); }
			remove { Events.RemoveHandler(shownEditor, value); }
		}
		public event EventHandler HiddenEditor {
			add { Events.AddHandler(hiddenEditor, value); }
			remove { Events.RemoveHandler(hiddenEditor, value); }
		}
		public event InvalidValueExceptionEventHandler InvalidValueException {
			add { Events.AddHandler(invalidValueException, value); }
			remove { Events.RemoveHandler(invalidValueException, value); }
		}
		protected virtual void RaiseShowingEditor(ref bool cancel) {
			CancelEventHandler handler = (CancelEventHandler)Events[showingEditor];
			if(handler == null) return;
			CancelEventArgs e = new CancelEventArgs(cancel);
			handler(this, e);
			cancel = e.Cancel;
		}
		protected virtual void RaiseShownEditor() {
			EventHandler handler = (EventHandler)Events[shownEditor];
			if(handler != null) handler(this, EventArgs.Empty);
		}
		protected virtual void RaiseHiddenEditor() {
			EventHandler handler = (EventHandler)Events[hiddenEditor];
			if(handler != null) handler(this, EventArgs.Empty);
		}
		protected virtual void RaiseCellValueChanging(CellValueChangedEventArgs e) {
			CellValueChangedEventHandler handler = (CellValueChangedEventHandler)Events[cellValueChanging];
			if(handler != null) handler(this, e);
		}
		protected virtual void RaiseCellValueChanged(CellValueChangedEventArgs e) {
			CellValueChangedEventHandler handler = (CellValueChangedEventHandler)Events[cellValueChanged];
			if(handler != null) handler(this, e);
		}
		protected virtual void RaiseFocusedNodeChanged(TreeListNode oldNode, TreeListNode node) {
			FocusedNodeChangedEventHandler handler = (FocusedNodeChangedEventHandler)Events[focusedNodeChanged];
			if(handler != null) handler(this, new FocusedNodeChangedEventArgs(oldNode, node));
		}
		internal void RaiseInvalidValueException(InvalidValueExceptionEventArgs e) {
			InvalidValueExceptionEventHandler handler = (InvalidValueExceptionEventHandler)Events[invalidValueException];
			if(handler != null) handler(this, e);
		}
		#endregion

		#region layout
		public virtual void BeginUpdate() {
			lockUpdate++;
		}
		public virtual void EndUpdate() {
			if(--lockUpdate == 0) LayoutChanged();
		}
		// Marks the view info out of date and, once the control is shown, lays it out and repaints it.
		public void LayoutChanged() {
			if(viewInfo == null) return;
			viewInfo.IsValid = false;
			if(lockUpdate != 0 || IsLoading || !IsHandleCreated) return;
			UpdateLayout();
			Invalidate();
		}
		void UpdateLayout() {
			lockScrollUpdate++;
			try {
				viewInfo.CalcViewInfo();
				bool vertical = IsNeededVScrollBar, horizontal = IsNeededHScrollBar;
				if(vertical != scrollInfo.VScrollVisible || horizontal != scrollInfo.HScrollVisible) {
					scrollInfo.SetVisibility(vertical, horizontal);
					viewInfo.CalcViewInfo();
				}
				Rectangle bounds = Rectangle.Inflate(ClientRectangle, -viewInfo.BorderSize.Width / 2, -viewInfo.BorderSize.Height / 2);
				scrollInfo.UpdateScrollBars(bounds, RowCount, viewInfo.VisibleRowCount, TopVisibleNodeIndex,
					viewInfo.ViewRects.ColumnTotalWidth, viewInfo.ViewRects.Rows.Width, LeftCoord);
			}
			finally {
				lockScrollUpdate--;
			}
		}
		void CheckViewInfo() {
			if(!viewInfo.IsValid) viewInfo.CalcViewInfo();
		}
		protected void RefreshRowsInfo() { LayoutChanged(); }
		protected void RefreshColumnsInfo() { LayoutChanged(); }
		void ClearAutoHeights() { autoHeights.Clear(); }
		// With auto width, shares the width of the view among the visible columns by their widths; else each column
		// is shown with its width.
		public void FitColumns() {
			int available = viewInfo.CalcColumnsAreaWidth(), rest = GetMinColumnsWidthRight(0, true);
			bool fit = IsAutoWidth && rest > 0 && GetMinColumnsWidthRight(0, false) <= available;
			foreach(TreeListColumn column in VisibleColumns) {
				if(!fit) {
					column.VisibleWidth = IsAutoWidth ? column.MinWidth : column.Width;
					continue;
				}
				int width = Math.Max(column.MinWidth, rest == 0 ? available : available * column.Width / rest);
				column.VisibleWidth = width;
				available -= width;
				rest -= column.Width;
			}
		}
		protected int GetMinColumnsWidthRight(int startIndex, bool useWidth) {
			int width = 0;
			for(int n = startIndex; n < VisibleColumns.Count; n++) width += useWidth ? VisibleColumns[n].Width : VisibleColumns[n].MinWidth;
			return width;
		}
		protected virtual void UpdateRowIndicatorImage(RowInfo row) {
			if(row == null) return;
			viewInfo.UpdateRowIndicator(row);
			Invalidate(row.IndicatorBounds);
		}
		protected virtual void MakeColumnVisible(ColumnInfo info) {
			if(info == null) return;
			CheckViewInfo();
			Rectangle rows = viewInfo.ViewRects.Rows;
			if(info.Bounds.Left < rows.Left) LeftCoord -= rows.Left - info.Bounds.Left;
			else if(info.Bounds.Right > rows.Right) LeftCoord += Math.Min(info.Bounds.Right - rows.Right, info.Bounds.Left - rows.Left);
		}
		void MakeNodeVisible(int index) {
			if(index < 0) return;
			CheckViewInfo();
			if(index < topVisibleNodeIndex) topVisibleNodeIndex = index;
			else if(index >= topVisibleNodeIndex + viewInfo.VisibleRowCount) topVisibleNodeIndex = index - viewInfo.VisibleRowCount + 1;
		}
		protected virtual void InternalSetTopVisibleNodeIndex(int value) {
			CloseEditor();
			topVisibleNodeIndex = value;
			LayoutChanged();
		}
		protected virtual void DoLeftCoordChanged() {
			LayoutChanged();
		}
		void OnVScroll(object sender, EventArgs e) {
			if(lockScrollUpdate == 0) TopVisibleNodeIndex = scrollInfo.VScroll.Value;
		}
		void OnHScroll(object sender, EventArgs e) {
			if(lockScrollUpdate == 0) LeftCoord = scrollInfo.HScroll.Value;
		}
		#endregion

		#region nodes
		internal static bool ValuesEqual(object value1, object value2) {
			if(object.Equals(value1, value2)) return true;
			if(value1 == null || value2 == null || value1 is DBNull || value2 is DBNull) return false;
			return value1.ToString() == value2.ToString();
		}
		protected int CalcRowCount() {
			visibleNodes = NodesIterator.GetNodes(true);
			return visibleNodes.Count;
		}
		protected int CalcAllNodesCount() {
			return NodesIterator.GetNodes(false).Count;
		}
		public TreeListNode GetNodeByVisibleIndex(int index) {
			if(index < 0 || index >= RowCount) return null;
			return (TreeListNode)visibleNodes[index];
		}
		public int GetVisibleIndexByNode(TreeListNode node) {
			if(RowCount == 0) return -1;
			return visibleNodes.IndexOf(node);
		}
		public TreeListNode FindNodeByID(int id) {
			return id >= 0 && id < nodesById.Count ? (TreeListNode)nodesById[id] : null;
		}
		// Builds the tree from the data: a row is a child of the row whose key field holds its parent field's value;
		// a row whose parent value is RootValue or no row's key is a root.
		protected virtual void ReloadNodes() {
			if(lockReloadNodes != 0) return;
			lockReloadNodes++;
			try {
				CloseEditor();
				nodes.Clear();
				ClearInternalSettings();
				int count = Data.Count;
				Hashtable idByKey = new Hashtable();
				for(int id = count - 1; id >= 0; id--) {
					object key = Data.GetValue(id, KeyFieldName);
					if(key != null && !(key is DBNull)) idByKey[key] = id;
				}
				TreeListNode[] created = new TreeListNode[count];
				bool[] visiting = new bool[count];
				for(int id = 0; id < count; id++) CreateNode(id, idByKey, created, visiting);
				nodesById = new ArrayList(created);
				nodes.Sort(nodesComparer);
				rowCount = allNodesCount = -1;
			}
			finally {
				lockReloadNodes--;
			}
			TreeListNode node = FindNodeByID(Position);
			FocusedNode = node != null ? node : GetNodeByVisibleIndex(0);
			LayoutChanged();
		}
		TreeListNode CreateNode(int id, Hashtable idByKey, TreeListNode[] created, bool[] visiting) {
			if(created[id] != null) return created[id];
			visiting[id] = true;
			TreeListNodes owner = nodes;
			object parentValue = Data.GetValue(id, ParentFieldName);
			if(parentValue != null && !ValuesEqual(parentValue, RootValue) && idByKey.ContainsKey(parentValue)) {
				int parentId = (int)idByKey[parentValue];
				if(parentId != id && (created[parentId] != null || !visiting[parentId]))
					owner = CreateNode(parentId, idByKey, created, visiting).Nodes;
			}
			created[id] = owner.Add(id);
			return created[id];
		}
		internal void SetNodeExpanded(TreeListNode node, bool value) {
			if(node.Expanded == value) return;
			CloseEditor();
			TreeListNode focused = FocusedNode;
			lockExpandCollapse++;
			try {
				node.SetExpanded(value);
			}
			finally {
				lockExpandCollapse--;
			}
			rowCount = -1;
			if(focused != null) {
				int index = GetVisibleIndexByNode(focused);
				focusedRowIndex = index;
				if(index < 0) FocusedNode = node;
			}
			CheckViewInfo();
			topVisibleNodeIndex = Math.Max(0, Math.Min(topVisibleNodeIndex, RowCount - viewInfo.VisibleRowCount));
			LayoutChanged();
		}
		#endregion

		#region focus
		protected virtual void SetFocusedNodeCore(TreeListNode node) {
			focusedNode = node;
		}
		protected virtual void SetFocusedNode(TreeListNode node) {
			if(node != null)
				for(TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
					parent.Expanded = true;
			FocusedRowIndex = node == null ? -1 : GetVisibleIndexByNode(node);
		}
		protected virtual void InternalSetFocusedRowIndex(int value) {
			CloseEditor();
			TreeListNode oldNode = FocusedNode;
			if(isFocusedNodeDataModified && oldNode != null) Data.EndEdit(oldNode.Id);
			isFocusedNodeDataModified = false;
			focusedRowIndex = value;
			SetFocusedNodeCore(GetNodeByVisibleIndex(value));
			MakeNodeVisible(value);
			if(focusedNode != null && lockListChanged == 0) {
				lockListChanged++;
				try {
					Position = focusedNode.Id;
				}
				finally {
					lockListChanged--;
				}
			}
			LayoutChanged();
			navigationHelper.UpdateButtons();
			if(oldNode != focusedNode) RaiseFocusedNodeChanged(oldNode, focusedNode);
		}
		protected virtual void InternalSetFocusedCellIndex(int value) {
			value = Math.Max(0, Math.Min(value, VisibleColumns.Count - 1));
			if(value == focusedCellIndex) return;
			CloseEditor();
			focusedCellIndex = value;
			LayoutChanged();
			MakeColumnVisible(viewInfo.ColumnsInfo[FocusedColumn]);
		}
		#endregion

		#region columns and sorting
		void Columns_Changed(object sender, CollectionChangeEventArgs e) {
			SortedColumns.RemoveAll(delegate(TreeListColumn column) { return column.TreeList != this; });
			UpdateVisibleColumns();
			LayoutChanged();
			RefreshCustomizationForm();
		}
		void UpdateVisibleColumns() {
			VisibleColumns.Clear();
			foreach(TreeListColumn column in Columns)
				if(column.Visible) VisibleColumns.Add(column);
			focusedCellIndex = Math.Max(0, Math.Min(focusedCellIndex, VisibleColumns.Count - 1));
		}
		internal void OnColumnVisibleChanged(TreeListColumn column) {
			CloseEditor();
			UpdateVisibleColumns();
			LayoutChanged();
			RefreshCustomizationForm();
		}
		internal void OnColumnSortOrderChanged(TreeListColumn column) {
			if(lockSort != 0) return;
			if(column.SortOrder == ColumnSortOrder.None) SortedColumns.Remove(column);
			else if(!SortedColumns.Contains(column)) SortedColumns.Add(column);
			DoSort();
		}
		// A click on a column header: sorts by that column alone, ascending first, then the other way.
		internal void SortByColumn(TreeListColumn column) {
			ColumnSortOrder order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
			lockSort++;
			try {
				foreach(TreeListColumn item in Columns) item.SortOrder = item == column ? order : ColumnSortOrder.None;
			}
			finally {
				lockSort--;
			}
			SortedColumns.Clear();
			SortedColumns.Add(column);
			DoSort();
		}
		void DoSort() {
			CloseEditor();
			TreeListNode focused = FocusedNode;
			nodes.Sort(nodesComparer);
			rowCount = -1;
			if(focused != null) focusedRowIndex = GetVisibleIndexByNode(focused);
			LayoutChanged();
		}
		#endregion

		#region data
		protected virtual void UpdateDataSourceOnChangeDataSource() {
			if(IsIniting || lockUpdateDataSource != 0) return;
			lockUpdateDataSource++;
			try {
				CloseEditor();
				CurrencyManager = DataSource == null || BindingContext == null ? null : BindingContext[DataSource, DataMember] as CurrencyManager;
				Data = CreateDataCore();
				if(Columns.Count == 0) CreateColumnsFromData();
				ReloadNodes();
			}
			finally {
				lockUpdateDataSource--;
			}
		}
		// Without columns, one for each field but the key, parent and image index fields.
		void CreateColumnsFromData() {
			foreach(PropertyDescriptor property in Data.Properties) {
				string name = property.Name;
				if(name != KeyFieldName && name != ParentFieldName && name != ImageIndexFieldName) Columns.AddField(name);
			}
		}
		protected virtual void ServiceColumnChanged(ServiceColumnEnum column, string fieldName) {
			if(column == ServiceColumnEnum.ImageIndexFieldName) LayoutChanged();
			else if(!IsIniting) ReloadNodes();
		}
		void CurrencyManager_PositionChanged(object sender, EventArgs e) {
			if(lockListChanged != 0 || lockReloadNodes != 0) return;
			TreeListNode node = FindNodeByID(Position);
			if(node == null) return;
			lockListChanged++;
			try {
				FocusedNode = node;
			}
			finally {
				lockListChanged--;
			}
		}
		// A change the TreeList posts itself only repaints; any other change of the list reloads the nodes, keeping
		// the rows that were expanded expanded.
		void CurrencyManager_ItemChanged(object sender, ItemChangedEventArgs e) {
			if(Data.DataHelper.Posting || lockListChanged != 0) {
				RefreshRowsInfo();
				return;
			}
			ArrayList expanded = new ArrayList();
			foreach(TreeListNode node in NodesIterator.GetNodes(false))
				if(node.Expanded) expanded.Add(node.Id);
			ReloadNodes();
			foreach(int id in expanded)
				if(FindNodeByID(id) != null) FindNodeByID(id).Expanded = true;
		}
		#endregion

		#region editing
		protected virtual void UpdateFocusedNodeCellAndRaiseChanged(CellInfo cell, TreeListColumn column, object value, bool raiseChanged) {
			if(cell != null) {
				cell.EditorViewInfo.EditValue = FocusedNode.GetValue(column);
				Invalidate(cell.Bounds);
			}
			if(raiseChanged) RaiseCellValueChanged(new CellValueChangedEventArgs(column, FocusedNode, value));
		}
		internal void OnActiveEditor_KeyDown(object sender, KeyEventArgs e) {
			handler.OnEditorKeyDown(e);
		}
		#endregion

		#region customization form
		// Opens the form listing the columns, where they are shown and hidden.
		public void ColumnsCustomization() {
			if(customizationForm == null) {
				customizationForm = new TreeListCustomizationForm(this);
				if(CustomizationFormBounds.IsEmpty) customizationForm.Location = PointToScreen(new Point(Width, 0));
				else customizationForm.Bounds = CustomizationFormBounds;
				customizationForm.Owner = FindForm();
			}
			customizationForm.Show();
		}
		public void DestroyCustomization() {
			if(customizationForm == null) return;
			TreeListCustomizationForm form = customizationForm;
			customizationForm = null;
			customizationFormBounds = form.Bounds;
			form.Dispose();
		}
		void RefreshCustomizationForm() {
			if(customizationForm != null) customizationForm.RefreshColumns();
		}
		#endregion

		#region option, style and error changes
		void OnOptionsViewChanged(object sender, BaseOptionChangedEventArgs e) {
			viewInfo.RC.NeedsRestore = true;
			LayoutChanged();
			FireChanged();
		}
		void OnOptionsBehaviorChanged(object sender, BaseOptionChangedEventArgs e) {
			AllowDrop = OptionsBehavior.DragNodes;
			if(!OptionsBehavior.Editable) CloseEditor();
			FireChanged();
		}
		void OnOptionsPrintChanged(object sender, BaseOptionChangedEventArgs e) {
			FireChanged();
		}
		void OnOptionsSelectionChanged(object sender, BaseOptionChangedEventArgs e) {
			if(!OptionsSelection.MultiSelect) Selection.Clear();
			FireChanged();
		}
		void OnLookAndFeel_StyleChanged(object sender, EventArgs e) {
			UpdateElementsLookAndFeel();
			LayoutChanged();
		}
		void OnErrorInfo_Changed(object sender, EventArgs e) {
			LayoutChanged();
		}
		#endregion

		#region control
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			isInitialized = true;
			UpdateDataSourceOnChangeDataSource();
			LayoutChanged();
		}
		protected override void OnBindingContextChanged(EventArgs e) {
			base.OnBindingContextChanged(e);
			UpdateDataSourceOnChangeDataSource();
		}
		protected override void OnEndInit() {
			UpdateDataSourceOnChangeDataSource();
			LayoutChanged();
		}
		protected override void OnPaint(PaintEventArgs e) {
			if(!viewInfo.IsValid) UpdateLayout();
			painter.Draw(e.Graphics, viewInfo);
		}
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			LayoutChanged();
		}
		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			if(viewInfo == null) return;
			viewInfo.RC.NeedsRestore = true;
			viewInfo.SetAppearanceDirty();
			LayoutChanged();
		}
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			Invalidate();
		}
		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			Invalidate();
		}
		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			mouseIn = true;
		}
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			mouseIn = false;
		}
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			handler.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			handler.OnMouseUp(e);
		}
		protected override void OnDoubleClick(EventArgs e) {
			base.OnDoubleClick(e);
			handler.OnDoubleClick();
		}
		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel(e);
			handler.OnMouseWheel(e);
		}
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if(!e.Handled && handler.OnKeyDown(e)) e.Handled = true;
		}
		protected override bool IsInputKey(Keys keyData) {
			switch(keyData & Keys.KeyCode) {
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
				case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: case Keys.Enter:
					return true;
				case Keys.Tab:
					return CanUseTab;
			}
			return base.IsInputKey(keyData);
		}
		#endregion
	}
}
