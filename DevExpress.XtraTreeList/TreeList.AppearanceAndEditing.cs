/*
 * Holds the TreeList's scrolling, focus, data-binding, appearance and in-place editing members.
 * Most setters clamp the incoming value, return early when nothing changes, and otherwise call
 * LayoutChanged or refresh the view info, so the control redraws only when state really changes.
 * The focused row and cell indices are the shared state: FocusedNode, FocusedRow and the editing
 * methods all read them to find the node, the row info and the cell. Appearance and style change
 * handlers mark the cached view info as needing a restore or a recalculation before they call
 * LayoutChanged. Editing runs ShowEditor, then ActivateEditor, then ContainerHelper; CloseEditor
 * posts the value through Data and then hides the editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using DevExpress.XtraPrinting;
using DevExpress.Data.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Container;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.Utils.About;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Design;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Scrolling;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Frames;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Printing;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Constants;
using DevExpress.XtraTreeList.Helpers;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraTreeList.Blending;
using System.ComponentModel.Design;
using DevExpress.XtraEditors.Mask;
using System.Security;
using Microsoft.Win32;

namespace DevExpress.XtraTreeList {
	#region TreeList

	public partial class TreeList : EditorContainer, IPrintable, IXtraSerializable, INavigatableControl, IToolTipControlClient, IAppearanceOwner, ISupportLookAndFeel, IDXManagerPopupMenu {
		/// <summary>
		/// Never and Always override the width test in IsNeededHScrollBar; Auto leaves the choice
		/// to that test.
		/// </summary>
		[XtraSerializableProperty, DefaultValue(ScrollVisibility.Auto), Category("Layout"), Localizable(true)]
		public ScrollVisibility HorzScrollVisibility {
			get { return horzScrollVisibility; }
			set {
				if(HorzScrollVisibility != value) {
					horzScrollVisibility = value;
					LayoutChanged();
				}
			}
		}
		[DefaultValue(3), Category("Behavior"), XtraSerializableProperty]
		public int HorzScrollStep {
			get { return horzScrollStep; }
			set {
				// The value is clamped to the range 1 to 100 before the equality check, so 0
				// becomes 1 and 250 becomes 100. A value that clamps to the current step causes no
				// relayout.
				value = Math.Min(100, Math.Max(value, 1));
				if(HorzScrollStep == value) return;
				horzScrollStep = value;
				LayoutChanged();
			}
		}
		[DefaultValue(ScrollVisibility.Auto), XtraSerializableProperty, Localizable(true), Category("Layout")]
		public ScrollVisibility VertScrollVisibility {
			get { return vertScrollVisibility; }
			set {
				if(VertScrollVisibility != value) {
					vertScrollVisibility = value;
					LayoutChanged();
				}
			}
		}
		[Browsable(false)]
		public int SortedColumnCount {
			// With lockSort at zero the SortedColumns collection is counted. Otherwise the count
			// comes from scanning Columns for any SortOrder other than None.
			get {
				if(lockSort == 0) return SortedColumns.Count;
				int count = 0;
				foreach(TreeListColumn column in Columns) {
					if(column.SortOrder != ColumnSortOrder.None)
						count++;
				}
				return count;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeListNode FocusedNode {
			// The getter has a side effect: when no node is stored but a row index is focused, it
			// resolves and stores the node at that visible index.
			get {
				if(focusedNode == null && FocusedRowIndex != -1)
					SetFocusedNodeCore(GetNodeByVisibleIndex(FocusedRowIndex));
				return focusedNode;
			}
			set {
				// The comparison goes through the getter, so the lazy resolution above runs before
				// the new value is compared.
				if(FocusedNode != value)
					SetFocusedNode(value);
			}
		}
		/// <summary>
		/// Follows the designer's ShouldSerialize convention, so the bounds are written only when
		/// they are not empty.
		/// </summary>
		private bool ShouldSerializeCustomizationFormBounds() {
			return CustomizationFormBounds != Rectangle.Empty;
		}
		[Browsable(false), XtraSerializableProperty]
		public Rectangle CustomizationFormBounds {
			get { return customizationFormBounds; }
			set {
				// The value is normalized by CheckCustomizationFormBounds before the comparison.
				// Empty bounds are stored but never pushed to an open customization form.
				value = TreeListCustomizationForm.CheckCustomizationFormBounds(value);
				if(CustomizationFormBounds == value) return;
				customizationFormBounds = value;
				if(CustomizationForm != null && !value.IsEmpty)
					CustomizationForm.Bounds = CustomizationFormBounds;
			}
		}
		protected internal TreeListData Data {
			get { return data; }
			// Disposes the current TreeListData before storing the new one, so the previous
			// instance must not be used after reassignment.
			set {
				if(this.Data != null)
					this.Data.Dispose();
				data = value;
			}
		}
		protected CurrencyManager CurrencyManager {
			get { return currencyManager; }
			// Handlers are moved from the old manager to the new one, so only the current manager
			// raises PositionChanged and ItemChanged here.
			set {
				if(CurrencyManager == value) return;
				if(CurrencyManager != null) {
					CurrencyManager.PositionChanged -= new EventHandler(CurrencyManager_PositionChanged);
					CurrencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyManager_ItemChanged);
				}
				currencyManager = value;
				if(CurrencyManager != null) {
					CurrencyManager.PositionChanged += new EventHandler(CurrencyManager_PositionChanged);
					CurrencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyManager_ItemChanged);
				}
			}
		}
		protected int Position {
			get {
				if(CurrencyManager == null) return -1;
				return CurrencyManager.Position;
			}
			// The value is clamped to the range -1 to Count-1. With 5 items, 9 becomes 4 and -3
			// becomes -1. An empty list forces -1, and without a manager the setter does nothing.
			set {
				if(CurrencyManager == null) return;
				if(value < -1) value = -1;
				if(value > CurrencyManager.List.Count - 1) value = CurrencyManager.List.Count - 1;
				if(CurrencyManager.Position == value) return;
				CurrencyManager.Position = value;
			}
		}
		internal bool IsCellPrinting {
			get { return printer != null && printer.isPrinting; }
		}
		[Browsable(false)]
		public virtual bool HasFocus {
			// True while the control contains focus, while the container's internal focus lock is
			// held, or while the active editor holds focus.
			get {
				if(ContainsFocus || ContainerHelper.InternalFocusLock != 0) return true;
				return ActiveEditor != null && ActiveEditor.EditorContainsFocus;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCoord {
			get { return leftCoord; }
			// The value is clamped to the range 0 to ColumnTotalWidth, with the upper bound
			// applied first, so a zero total width yields 0. CloseEditor posts and hides any
			// editor before the horizontal offset moves.
			set {
				if(value > viewInfo.ViewRects.ColumnTotalWidth) value = viewInfo.ViewRects.ColumnTotalWidth;
				if(value < 0) value = 0;
				if(LeftCoord != value) {
					CloseEditor();
					leftCoord = value;
					DoLeftCoordChanged();
				}
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TopVisibleNodeIndex {
			get { return topVisibleNodeIndex; }
			// With RowCount 0 the first clamp gives -1 and the second gives 0, so the index is
			// never negative.
			set {
				if(value >= RowCount) value = RowCount - 1;
				if(value < 0) value = 0;
				if(value == TopVisibleNodeIndex) return;
				InternalSetTopVisibleNodeIndex(value);
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleNodesCount {
			get { return RowCount; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int AllNodesCount {
			// The count is cached and recalculated only when the cached value is smaller than
			// Nodes.Count.
			get {
				if(allNodesCount < Nodes.Count)
					allNodesCount = CalcAllNodesCount();
				return allNodesCount;
			}
		}
		[DefaultValue(""), XtraSerializableProperty, Category("Data")]
		public virtual string LayoutVersion {
			get { return layoutVersion; }
			set {
				// A null value is stored as string.Empty, so the property never returns null.
				if(value == null) value = string.Empty;
				layoutVersion = value;
			}
		}
		protected TreeListHandler Handler { get { return handler; } }
		protected internal virtual int FocusedRowIndex {
			get { return focusedRowIndex; }
			// The value is clamped to the range -1 to RowCount-1, where -1 means no focused row,
			// as FocusedNode's getter assumes.
			set {
				if(value < -1) value = -1;
				if(value >= RowCount) value = RowCount - 1;
				if(value == FocusedRowIndex) return;
				InternalSetFocusedRowIndex(value);
			}
		}
		protected internal virtual RowInfo FocusedRow {
			// The row is found relative to the first visible node: with FocusedRowIndex 12 and
			// TopVisibleNodeIndex 10, Rows[2] is returned. The view info is recalculated first if
			// it is stale. The result is null when the focused row lies outside the rows currently
			// laid out.
			get {
				RowInfo row = null;
				int index = FocusedRowIndex - TopVisibleNodeIndex;
				if(!this.ViewInfo.IsValid)
					this.ViewInfo.CalcViewInfo();
				if(index > -1 && index < this.ViewInfo.RowsInfo.Rows.Count)
					row = this.ViewInfo.RowsInfo.Rows[index] as RowInfo;
				return row;
			}
		}
		protected internal virtual int FocusedCellIndex {
			get { return focusedCellIndex; }
			// An index past the last column wraps to the next row when AutoMoveRowFocus is set.
			// For example, with 4 columns and row 5 of 10 focused, value 4 becomes cell 0 on row
			// 6. Without the option the index is clamped to the last column. A negative index with
			// the option moves to the last cell of the previous row.
			set {
				int rowIndex = FocusedRowIndex;
				if(value >= VisibleColumns.Count) {
					if(OptionsBehavior.AutoMoveRowFocus) {
						rowIndex = Math.Min(rowIndex + 1, RowCount - 1);
						if(rowIndex > FocusedRowIndex) value = 0;
					}
					else
						value = VisibleColumns.Count - 1;
				}
				if(value < 0 && OptionsBehavior.AutoMoveRowFocus) {
					rowIndex = Math.Max(rowIndex - 1, 0);
					if(rowIndex < FocusedRowIndex) value = VisibleColumns.Count - 1;
				}
				// The row change computed above is applied only when the cell index actually
				// changes, and it is set after the cell index.
				if(value == FocusedCellIndex) return;
				InternalSetFocusedCellIndex(value);
				FocusedRowIndex = Math.Min(rowIndex, RowCount - 1);
			}
		}
		protected internal virtual TreeListColumn PressedColumn {
			get { return pressedColumn; }
			// The column header info is refreshed so the pressed state is redrawn.
			set {
				if(PressedColumn != value) {
					pressedColumn = value;
					RefreshColumnsInfo();
				}
			}
		}
		protected internal virtual TreeListNode PressedNode {
			get { return pressedNode; }
			set {
				if(PressedNode != value)
					pressedNode = value;
			}
		}
		protected internal virtual TreeListColumn SizedColumn {
			get { return sizedColumn; }
			set {
				if(SizedColumn != value)
					sizedColumn = value;
			}
		}
		protected internal bool IsAutoWidth { get { return OptionsView.AutoWidth; } }
		protected internal TreeListContainerHelper ContainerHelper {
			get { return EditorHelper as TreeListContainerHelper; }
		}
		[Category("Data"), Editor("DevExpress.XtraTreeList.Design.NodesEditor, DevExpress.XtraTreeList.v6.1.Design", typeof(System.Drawing.Design.UITypeEditor)),
		Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TreeListNodes Nodes { get { return nodes; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false), XtraSerializableProperty(true, true, true)]
		public TreeListColumnCollection Columns { get { return columns; } }
		[Browsable(false)]
		public TreeListViewInfo ViewInfo { get { return viewInfo; } }
		protected int ClientWidth {
			get {
				// The vertical scroll bar's width and the border are subtracted from the client
				// width, and the result is floored at 0.
				int width = ClientSize.Width - (scrollInfo.VScrollVisible ? scrollInfo.ScrollSize : 0);
				return Math.Max(0, width - this.ViewInfo.BorderSize.Width);
			}
		}
		protected int ClientHeight {
			get {
				int height = ClientSize.Height - (scrollInfo.HScrollVisible ? scrollInfo.ScrollSize : 0);
				return Math.Max(0, height - this.ViewInfo.BorderSize.Height);
			}
		}
		protected internal virtual bool IsNeededHScrollBar {
			get {
				// In auto-width mode the minimum widths of all columns are compared with the
				// client width minus the row indicator. Otherwise the full column width is
				// compared with the client width.
				if(HorzScrollVisibility == ScrollVisibility.Never) return false;
				if(HorzScrollVisibility == ScrollVisibility.Always) return true;
				if(IsAutoWidth)
					return GetMinColumnsWidthRight(0, false) > ClientWidth - viewInfo.ViewRects.IndicatorWidth;
				return viewInfo.ViewRects.ColumnTotalWidth > ClientWidth;
			}
		}
		protected internal virtual bool IsNeededVScrollBar {
			get {
				// Any scroll offset from the top requires the bar. With valid view info, the bar
				// is needed when rows overflow the rows area in height or in count, or when the
				// lowest row's footer lines are hidden. Otherwise the need is estimated from how
				// many nodes fit between the column panel and the footer panel.
				if(VertScrollVisibility == ScrollVisibility.Never) return false;
				if(VertScrollVisibility == ScrollVisibility.Always) return true;
				if(Nodes.Count == 0) return false;
				if(TopVisibleNodeIndex != 0) return true;
				if(this.ViewInfo.IsValid)
					return viewInfo.ViewRects.RowsTotalHeight > viewInfo.ViewRects.Rows.Height || RowCount > viewInfo.VisibleRowCount || !LowestRowFooterIsVisible;
				return VisibleNodesCount > this.ViewInfo.CalcVisibleNodeCount(TopVisibleNode, ClientHeight - this.ViewInfo.ColumnPanelHeight - this.ViewInfo.FooterPanelHeight);
			}
		}
		internal bool PreviewColumnExists {
			get { return Columns[PreviewFieldName] != null; }
		}
		private bool LowestRowFooterIsVisible {
			get { return LowestRowFooterLines == 0; }
		}
		protected internal virtual int RowCount {
			get {
				// The count is cached like AllNodesCount. The setter relays out only when the
				// value differs.
				if(rowCount < Nodes.Count)
					rowCount = CalcRowCount();
				return rowCount;
			}
			set {
				if(rowCount != value) {
					rowCount = value;
					LayoutChanged();
				}
			}
		}
		protected override Size DefaultSize { get { return new Size(400, 200); } }
		protected internal bool IsIniting { get { return IsLoading || !IsInitialized; } }
		protected virtual bool CanForceLoadNodes { get { return Nodes.Count == 0; } }
		private bool CanUseTab { get { return OptionsBehavior.UseTabKey; } }
		[Browsable(false)]
		public virtual bool IsDesignMode { get { return DesignMode; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
		public virtual StyleFormatConditionCollection FormatConditions { get { return formatConditionsCore; } }
		/// <summary>
		/// The appearance cache, the cached resource restore and the summary footer rectangles are
		/// invalidated, and auto row heights are cleared. Columns are refitted before LayoutChanged
		/// so the new layout uses the new metrics.
		/// </summary>
		private void OnAppearanceChanged(object sender, EventArgs e) {
			FireChanged();
			this.viewInfo.SetAppearanceDirty();
			this.viewInfo.RC.NeedsRestore = true;
			this.viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
			ClearAutoHeights();
			FitColumns();
			LayoutChanged();
			RefreshCustomizationForm();
		}
		[DefaultValue(0), Category("Layout")]
		public int MinWidth {
			get { return minWidthCore; }
			set { minWidthCore = value; }
		}
		protected virtual TreeListViewStylesInfo CreateViewStylesInfo() {
			return new TreeListViewStylesInfo(this);
		}
		private void OnStyleCollectionChanged(object sender, CollectionChangeEventArgs e) {
			// Only ViewStyle elements are handled. Added styles get a Changed handler and removed
			// ones lose it, so the control reacts only to styles still in the collection.
			ViewStyle obj = e.Element as ViewStyle;
			if(obj == null) return;
			if(e.Action == CollectionChangeAction.Add)
				obj.Changed += new EventHandler(OnStyleChanged);
			else
				if(e.Action == CollectionChangeAction.Remove)
					obj.Changed -= new EventHandler(OnStyleChanged);
			viewInfo.RC.NeedsRestore = true;
			FireChanged();
		}
		/// <summary>
		/// Same invalidation as OnAppearanceChanged, except that the appearance cache is not marked
		/// dirty and columns are not refitted.
		/// </summary>
		private void OnStyleChanged(object sender, EventArgs e) {
			FireChanged();
			this.viewInfo.RC.NeedsRestore = true;
			this.viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
			ClearAutoHeights();
			LayoutChanged();
			RefreshCustomizationForm();
		}
		protected virtual void OnCheckIsNeedSerializeStyle(object sender, CheckIsNeedSerializeStyleEventArgs e) {
			// Styles that cannot be deleted are excluded from serialization. Null or deletable
			// styles keep the flag as it was.
			if(e.Style == null || e.Style.CanDelete) return;
			e.NeedSerialize = false;
		}
		internal ScrollInfo ScrollInfo { get { return scrollInfo; } }
		internal protected UserLookAndFeel ElementsLookAndFeel { get { return elementsLookAndFeel; } }

		#region design helpers
		public void FireChanged() {
			// Delegates to DesignHelper with the loading and design-mode flags and the designer's
			// change service, which may be null outside a designer.
			Helpers.DesignHelper.FireChanged(this, IsLoading, IsDesignMode, GetService(typeof(IComponentChangeService)) as IComponentChangeService);
		}
		#endregion

		[DefaultValue(LineStyle.Percent50), Category("Appearance"), XtraSerializableProperty]
		public LineStyle TreeLineStyle {
			get {
				return treeLineStyle;
			}
			set {
				if(treeLineStyle != value) {
					treeLineStyle = value;
					// The line brush is rebuilt only after initialization, but rows are refreshed
					// in both cases.
					if(!IsIniting)
						viewInfo.LineBrushChanged(treeLineStyle, this.ViewInfo.PaintAppearance.TreeLine);
					RefreshRowsInfo();
				}
			}
		}

		[DefaultValue(18), Category("Appearance"), XtraSerializableProperty]
		public int TreeLevelWidth {
			get { return treeLevelWidth; }
			set {
				// The width is clamped to the range 12 to 40, so 8 becomes 12 and 50 becomes 40.
				if(value < 12) value = 12;
				if(value > 40) value = 40;
				if(TreeLevelWidth == value) return;
				treeLevelWidth = value;
				this.ViewInfo.RC.NeedsRestore = true;
				LayoutChanged();
			}
		}

		#region Appearance
		private void ResetAppearance() {
			Appearance.Reset();
		}
		[Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TreeListAppearanceCollection Appearance { get { return appearance; } }
		private void ResetAppearancePrint() {
			AppearancePrint.Reset();
		}		
		[Category("Printing"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TreeListPrintAppearanceCollection AppearancePrint { get { return printer.Appearance; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ViewStyleHashtable Styles { get { return styles; } }
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ViewStyleHashtable PrintStyles { get { return printer.Styles; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public StyleHashTable ViewStyles { get { return viewStyles; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Obsolete]
		public TreeListViewStylesInfo ViewStylesInfo { get { return viewStylesInfo; } }
		[Obsolete]
		public ViewStyle GetStyleByName(string name) { return GetStyleByNameCore(name); }
		/// <summary>
		/// An unknown name gets a fresh empty AppearanceObject, so a wrapper is always returned
		/// instead of null.
		/// </summary>
		internal ViewStyle GetStyleByNameCore(string name) {
			DevExpress.Utils.AppearanceObject app = Appearance.GetAppearance(name);
			if(app == null)
				app = new DevExpress.Utils.AppearanceObject();
			return new DevExpress.Utils.ViewStyleExAppearance(app);
		}
		internal void FillViewStyles(Hashtable viewStyles) {
			// Skipped while loading, which leaves the table untouched. Clear runs first so that
			// Add does not fail on keys already present; each default name maps to itself.
			if(IsLoading) return;
			viewStyles.Clear();
			for(int n = 0; n < AppearanceName.DefaultStyleNames.Length; n++)
				viewStyles.Add(AppearanceName.DefaultStyleNames[n], AppearanceName.DefaultStyleNames[n]);
		}
		public void RestoreDefaultStyles() {
			if(IsLoading) return;
			// Wrapping the call in BeginUpdate and EndUpdate batches the changes. Passing refresh
			// as true also reinitializes default styles that already exist.
			BeginUpdate();
			try {
				RegisterDefaultStyles(true);
			}
			finally {
				EndUpdate();
			}
		}
		internal void RegisterDefaultStyles(bool refresh) {
			if(refresh)
				viewInfo.RC.NeedsRestore = true;
			for(int n = 0; n < AppearanceName.Defaults.Length; n++)
				AddStyle(AppearanceName.Defaults[n], refresh);
		}

		private void CheckDefaultStylesLoaded() {
			for(int n = 0; n < AppearanceName.DefaultStyleNames.Length; n++) {
				// Default styles present after loading are marked internal; missing names are
				// skipped.
				ViewStyle style = Styles[AppearanceName.DefaultStyleNames[n]];
				if(style != null) style.SetStyleAsInternal(); 
			}
		}
		protected virtual void ConvertStyles2Appearances() {
			// Converts the style table into the control's Appearance, then each column's StyleName
			// into its AppearanceCell, inside one update batch.
			BeginUpdate();
			try {
				AppearanceConverter.ConvertAppearances(Styles, Appearance);
				foreach(TreeListColumn column in Columns) {
					ConvertAppearance(column.StyleName, column.AppearanceCell, true);
				}
			}
			finally {
				EndUpdate();
			}
		}
		protected void ConvertAppearance(string styleName, AppearanceObject destinationAppearance, bool checkStyleOptions) {
			// A null or empty style name leaves the destination appearance unchanged.
			if(styleName == null || styleName == string.Empty) return;
			AppearanceConverter.ConvertAppearance(GetStyleByNameCore(styleName), destinationAppearance);
		}
		internal void AddStyle(DevExpress.Utils.StyleDefaults defaults, bool refresh) {
			DevExpress.Utils.ViewStyle style;
			string name = defaults.Name;
			// An existing style is left as it is unless refresh is set, in which case it is
			// reinitialized. A missing style is added under the control's type name before
			// InitStyle applies the defaults.
			if(this.Styles.Contains(name)) {
				if(!refresh)
					return;
				style = this.Styles[name];
			}
			else style = this.Styles.Add(name, GetType().Name);
			AppearanceName.InitStyle(defaults, style);
		}
	   
		internal void OnViewStyleValueChanged(object val) {
			// Invalidates the cached resource restore and the footer rectangles, notifies the
			// designer, and relays out.
			viewInfo.RC.NeedsRestore = true;
			viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
			FireChanged();
			LayoutChanged();
		}
		protected internal virtual void OnAppearancePrintChanged() {
			FireChanged();
		}
		#endregion Appearance
		#region Blending	
		internal XtraTreeListBlending Blending {
			get { return blending; }
			set { blending = value; }
		}
		internal bool CanUpdatePaintAppearanceBlending {
			// Blending applies only at run time and only when a Blending object exists and is
			// enabled.
			get { return !DesignMode && this.Blending != null && this.Blending.Enabled; }
		}
		#endregion Blending

		#region Editing
		[Browsable(false)]
		public BaseEdit ActiveEditor {
			get { return ContainerHelper.ActiveEditor; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public virtual object EditingValue {
			get {
				if(ActiveEditor == null) return null;
				return ActiveEditor.EditValue;
			}
			set {
				if(ActiveEditor != null)
					ActiveEditor.EditValue = value;
			}
		}
		/// <summary>
		/// A counter that CloseEditor uses as a re-entrancy guard.
		/// </summary>
		protected internal bool IsClosingEditor { get { return closingEditor != 0; } }
		public virtual void CloseEditor() {
			if(Disposing || IsClosingEditor)
				return;
			// A nested call made while posting or hiding returns immediately. The finally block
			// restores the counter even if PostEditor or HideEditor throws.
			closingEditor++;
			try {
				PostEditor();
				HideEditor();
			}
			finally {
				closingEditor--;
			}
		}
		public virtual void HideEditor() {
			HideEditorCore(true);
		}
		protected virtual void HideEditorCore(bool setFocus) {
			// Does nothing without an active editor. Otherwise it deactivates the editor, updates
			// the row indicator, returns the handler to the Regular state, updates the navigator
			// buttons and raises HiddenEditor.
			if(ActiveEditor == null) return;
			ContainerHelper.DeactivateEditor(setFocus);
			UpdateRowIndicatorImage(FocusedRow);
			this.Handler.SetControlState(TreeListState.Regular);
			navigationHelper.UpdateButtons();
			RaiseHiddenEditor();
		}
		public virtual void PostEditor() {
			// Nothing is posted when there is no editor or its value is unmodified. If validation
			// fails the method returns and the editor stays open.
			if(ActiveEditor == null || !ActiveEditor.IsModified) return;
			object editingValue = null;
			if(!ContainerHelper.ValidateEditor()) return;
			try {
				// The Posting flag brackets the write so the data layer can tell editor posts from
				// other changes, and the finally block always clears it.
				Data.DataHelper.Posting = true;
				editingValue = EditingValue;
				// The last argument is true only for the first post to the focused node. The flag
				// is then set, so later posts pass false.
				Data.SetValue(FocusedNode.Id, FocusedColumn, editingValue, !IsFocusedNodeDataModified);
				isFocusedNodeDataModified = true;
				UpdateFocusedNodeCellAndRaiseChanged(FocusedRow[FocusedColumn], FocusedColumn, editingValue, true);
			}
			catch(Exception ex) {
				// Every failure reaches the container helper as an EditorValueException together
				// with the value that failed, so the user can be shown the invalid value.
				if(!(ex is EditorValueException))
					ex = new EditorValueException(ex, ex.Message);
				ContainerHelper.OnInvalidValueException(ex, editingValue);
			}
			finally {
				Data.DataHelper.Posting = false;
			}
		}
		public virtual void ShowEditor() {
			if(!CanShowEditor) return;
			// The focused column is scrolled into view first, so that FocusedRow and the cell
			// rectangle reflect the new horizontal position.
			MakeColumnVisible(viewInfo.ColumnsInfo[FocusedColumn]);
			RowInfo row = FocusedRow;
			if(row != null) {
				CellInfo cell = row[FocusedColumn];
				if(cell != null)
					ActivateEditor(cell);
			}
		}
		private void ActivateEditor(CellInfo cell) {
			if(cell == null) return;
			// Only the part of the cell inside the rows area is used as the editor's bounds.
			Rectangle visibleCell = Rectangle.Intersect(cell.CellValueRect, viewInfo.ViewRects.Rows);
			if(visibleCell.Width <= 0 && visibleCell.Height != this.viewInfo.RowHeight) return;
			this.ViewInfo.UpdateRowCellPaintAppearance(cell);
			this.ViewInfo.UpdateRowCondition(cell.RowInfo);
			AppearanceObject editorAppearance = new AppearanceObject();
			// The cell item's appearance, the focused-cell appearance, the row appearance and the
			// cell's paint appearance are combined in that order. Horizontal alignment is then
			// taken from the cell so the editor text lines up with the painted value.
			AppearanceHelper.Combine(editorAppearance, new AppearanceObject[] {cell.Item.Appearance, this.ViewInfo.PaintAppearance.FocusedCell, 
				   this.ViewInfo.PaintAppearance.Row, cell.PaintAppearance});
			editorAppearance.TextOptions.HAlignment = cell.PaintAppearance.HAlignment;
			// The editor opens read-only if either the column or its repository item is read-only.
			UpdateEditorInfoArgs ea = new UpdateEditorInfoArgs(cell.ColumnInfo.Column.ReadOnly || cell.Item.ReadOnly, visibleCell,
				editorAppearance, cell.EditorViewInfo.EditValue,ElementsLookAndFeel,
				cell.EditorViewInfo.ErrorIconText);
			ContainerHelper.ActivateEditor(cell.Item, ea);
			this.Handler.SetControlState(TreeListState.Editing);
			UpdateRowIndicatorImage(cell.RowInfo);
			navigationHelper.UpdateButtons();
			RaiseShownEditor();
		}
		protected internal virtual void OnActiveEditor_ValueChanging(object sender, ChangingEventArgs e) {
			RaiseCellValueChanging(new CellValueChangedEventArgs(FocusedColumn, FocusedNode, e.NewValue));
		}
		private void BeginUnboundDataRowEdit() {
			// Starts an unbound row edit only on the first modification of the focused node, and
			// only when the data source is UnboundData.
			if(!isFocusedNodeDataModified) {
				DevExpress.XtraTreeList.Data.UnboundData unboundData = Data as UnboundData;
				if(unboundData != null)
					unboundData.BeginDataRowEdit(FocusedRowIndex);
			}
		}
		protected internal virtual void OnActiveEditor_Modified(object sender, EventArgs e) {
			// BeginUnboundDataRowEdit must run before the flag is set, because it checks that
			// flag.
			BeginUnboundDataRowEdit();
			isFocusedNodeDataModified = true;
			UpdateRowIndicatorImage(FocusedRow);
		}
		protected internal virtual void OnActiveEditor_GotFocus(object sender, EventArgs e) {
			// Focus changes made while the internal focus lock is held do not refresh the rows.
			if(ContainerHelper.InternalFocusLock != 0) return;
			RefreshRowsInfo();
		}
		#endregion Editing

	}
		#endregion TreeList
}
