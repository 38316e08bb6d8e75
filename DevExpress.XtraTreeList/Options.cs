// TreeList's option objects, appearances, enums and the small helpers its files name (DevExpress.XtraTreeList.*).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Constants;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList {
	public enum ScrollVisibility { Auto, Never, Always }
	public enum ShowButtonModeEnum { ShowForFocusedCell }
	public enum ServiceColumnEnum { KeyFieldName, ParentFieldName, ImageIndexFieldName }
	public enum TreeListState { Regular, NodePressed, Editing }
	public enum LineStyle { None, Percent50 }

	#region options
	[Flags]
	public enum ViewOptionsFlags { None = 0, AutoWidth = 1, ShowIndicator = 2, ShowColumns = 4, ShowButtons = 8 }
	[Flags]
	public enum SelectionOptionsFlags { None = 0, MultiSelect = 1 }
	[Flags]
	public enum BehaviorOptionsFlags { None = 0, Editable = 1, AutoMoveRowFocus = 2, UseTabKey = 4, DragNodes = 8, MultiSelect = 16 }
	[Flags]
	public enum PrintOptionsFlags { None = 0 }
	[Flags]
	public enum MenuOptionsFlags { None = 0 }

	public class TreeListOptionsView : BaseOptions {
		public TreeListOptionsView() : base((int)(ViewOptionsFlags.AutoWidth | ViewOptionsFlags.ShowIndicator | ViewOptionsFlags.ShowColumns | ViewOptionsFlags.ShowButtons)) { }
		public void ConvertFromFlags(ViewOptionsFlags flags) { SetFlags((int)flags); }
		[DefaultValue(true)]
		public bool AutoWidth { get { return GetFlag((int)ViewOptionsFlags.AutoWidth); } set { SetFlag((int)ViewOptionsFlags.AutoWidth, value, "AutoWidth"); } }
		[DefaultValue(true)]
		public bool ShowIndicator { get { return GetFlag((int)ViewOptionsFlags.ShowIndicator); } set { SetFlag((int)ViewOptionsFlags.ShowIndicator, value, "ShowIndicator"); } }
		[DefaultValue(true)]
		public bool ShowColumns { get { return GetFlag((int)ViewOptionsFlags.ShowColumns); } set { SetFlag((int)ViewOptionsFlags.ShowColumns, value, "ShowColumns"); } }
		[DefaultValue(true)]
		public bool ShowButtons { get { return GetFlag((int)ViewOptionsFlags.ShowButtons); } set { SetFlag((int)ViewOptionsFlags.ShowButtons, value, "ShowButtons"); } }
	}
	public class TreeListOptionsSelection : BaseOptions {
		public TreeListOptionsSelection() : base(0) { }
		public void ConvertFromFlags(SelectionOptionsFlags flags) { SetFlags((int)flags); }
		public void SetMultiSelect(bool value) { MultiSelect = value; }
		[DefaultValue(false)]
		public bool MultiSelect { get { return GetFlag((int)SelectionOptionsFlags.MultiSelect); } set { SetFlag((int)SelectionOptionsFlags.MultiSelect, value, "MultiSelect"); } }
	}
	public class TreeListOptionsBehavior : BaseOptions {
		public TreeListOptionsBehavior() : base((int)BehaviorOptionsFlags.Editable) { }
		public void ConvertFromFlags(BehaviorOptionsFlags flags) { SetFlags((int)(flags & ~BehaviorOptionsFlags.MultiSelect)); }
		[DefaultValue(true)]
		public bool Editable { get { return GetFlag((int)BehaviorOptionsFlags.Editable); } set { SetFlag((int)BehaviorOptionsFlags.Editable, value, "Editable"); } }
		[DefaultValue(false)]
		public bool AutoMoveRowFocus { get { return GetFlag((int)BehaviorOptionsFlags.AutoMoveRowFocus); } set { SetFlag((int)BehaviorOptionsFlags.AutoMoveRowFocus, value, "AutoMoveRowFocus"); } }
		[DefaultValue(false)]
		public bool UseTabKey { get { return GetFlag((int)BehaviorOptionsFlags.UseTabKey); } set { SetFlag((int)BehaviorOptionsFlags.UseTabKey, value, "UseTabKey"); } }
		[DefaultValue(false)]
		public bool DragNodes { get { return GetFlag((int)BehaviorOptionsFlags.DragNodes); } set { SetFlag((int)BehaviorOptionsFlags.DragNodes, value, "DragNodes"); } }
	}
	public class TreeListOptionsPrint : BaseOptions {
		public TreeListOptionsPrint() : base(0) { }
		public void ConvertFromFlags(PrintOptionsFlags flags) { SetFlags((int)flags); }
	}
	public class TreeListOptionsMenu : BaseOptions {
		public TreeListOptionsMenu() : base(0) { }
		public void ConvertFromFlags(MenuOptionsFlags flags) { SetFlags((int)flags); }
	}
	#endregion

	public class TreeListAppearanceCollection : BaseAppearanceCollection {
		public TreeListAppearanceCollection(TreeList treeList) {
			foreach(string name in AppearanceName.DefaultStyleNames) Register(name);
		}
		public AppearanceObject Empty { get { return GetAppearance(AppearanceName.Empty); } }
		public AppearanceObject Row { get { return GetAppearance(AppearanceName.Row); } }
		public AppearanceObject FocusedRow { get { return GetAppearance(AppearanceName.FocusedRow); } }
		public AppearanceObject FocusedCell { get { return GetAppearance(AppearanceName.FocusedCell); } }
		public AppearanceObject HeaderPanel { get { return GetAppearance(AppearanceName.HeaderPanel); } }
		public AppearanceObject TreeLine { get { return GetAppearance(AppearanceName.TreeLine); } }
	}

	// The names of the old view styles a TreeList registers.
	public class StyleHashTable : Hashtable {
		TreeList treeList;
		public StyleHashTable(TreeList treeList) {
			this.treeList = treeList;
		}
	}
	public class TreeListViewStylesInfo {
		TreeList treeList;
		public TreeListViewStylesInfo(TreeList treeList) {
			this.treeList = treeList;
		}
	}

	public class VisibleColumnsList : List<TreeListColumn> { }

	// Orders sibling nodes by the sorted columns, then by their rows.
	public class NodesComparer : IComparer {
		TreeList treeList;
		VisibleColumnsList sortedColumns;
		public NodesComparer(TreeList treeList, VisibleColumnsList sortedColumns) {
			this.treeList = treeList;
			this.sortedColumns = sortedColumns;
		}
		public int Compare(object x, object y) {
			TreeListNode node1 = (TreeListNode)x, node2 = (TreeListNode)y;
			foreach(TreeListColumn column in sortedColumns) {
				int result = CompareValues(node1.GetValue(column), node2.GetValue(column));
				if(result != 0) return column.SortOrder == ColumnSortOrder.Descending ? -result : result;
			}
			return node1.Id.CompareTo(node2.Id);
		}
		static int CompareValues(object value1, object value2) {
			bool null1 = value1 == null || value1 is DBNull, null2 = value2 == null || value2 is DBNull;
			if(null1 || null2) return null1 == null2 ? 0 : (null1 ? -1 : 1);
			if(value1.GetType() == value2.GetType() && value1 is IComparable) return ((IComparable)value1).CompareTo(value2);
			return string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
		}
	}

	public class TreeListMultiSelection : List<TreeListNode> {
		TreeList treeList;
		public TreeListMultiSelection(TreeList treeList) {
			this.treeList = treeList;
		}
	}

	public class CellValueChangedEventArgs : EventArgs {
		TreeListColumn column;
		TreeListNode node;
		object value;
		public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) {
			this.column = column;
			this.node = node;
			this.value = value;
		}
		public TreeListColumn Column { get { return column; } }
		public TreeListNode Node { get { return node; } }
		public object Value { get { return value; } }
	}
	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class FocusedNodeChangedEventArgs : EventArgs {
		TreeListNode oldNode, node;
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) {
			this.oldNode = oldNode;
			this.node = node;
		}
		public TreeListNode OldNode { get { return oldNode; } }
		public TreeListNode Node { get { return node; } }
	}
	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}

namespace DevExpress.XtraTreeList.Constants {
	public class AppearanceName {
		public const string Empty = "Empty", Row = "Row", FocusedRow = "FocusedRow", FocusedCell = "FocusedCell",
			HeaderPanel = "HeaderPanel", TreeLine = "TreeLine";
		public static readonly StyleDefaults[] Defaults = new StyleDefaults[] {
			new StyleDefaults(Empty, SystemColors.Window, SystemColors.WindowText),
			new StyleDefaults(Row, SystemColors.Window, SystemColors.WindowText),
			new StyleDefaults(FocusedRow, SystemColors.Highlight, SystemColors.HighlightText),
			new StyleDefaults(FocusedCell, SystemColors.Window, SystemColors.WindowText),
			new StyleDefaults(HeaderPanel, SystemColors.Control, SystemColors.ControlText),
			new StyleDefaults(TreeLine, SystemColors.Window, SystemColors.GrayText)
		};
		public static readonly string[] DefaultStyleNames = new string[] { Empty, Row, FocusedRow, FocusedCell, HeaderPanel, TreeLine };
		public static void InitStyle(StyleDefaults defaults, ViewStyle style) {
			style.BackColor = defaults.BackColor;
			style.ForeColor = defaults.ForeColor;
		}
	}
}

namespace DevExpress.XtraTreeList.Helpers {
	public class DesignHelper {
		// Tells the designer that a component changed, outside loading.
		public static void FireChanged(IComponent component, bool loading, bool designMode, IComponentChangeService service) {
			if(loading || !designMode || service == null) return;
			service.OnComponentChanged(component, null, null, null);
		}
	}

	// The editor helper of a TreeList: joins the active editor's events to the TreeList.
	public class TreeListContainerHelper : EditorContainerHelper {
		TreeList treeList;
		public TreeListContainerHelper(TreeList treeList) : base(treeList) {
			this.treeList = treeList;
		}
		protected override void SubscribeEditor(BaseEdit editor, bool subscribe) {
			if(subscribe) {
				editor.EditValueChanging += new ChangingEventHandler(treeList.OnActiveEditor_ValueChanging);
				editor.Modified += new EventHandler(treeList.OnActiveEditor_Modified);
				editor.GotFocus += new EventHandler(treeList.OnActiveEditor_GotFocus);
				editor.KeyDown += new KeyEventHandler(treeList.OnActiveEditor_KeyDown);
			}
			else {
				editor.EditValueChanging -= new ChangingEventHandler(treeList.OnActiveEditor_ValueChanging);
				editor.Modified -= new EventHandler(treeList.OnActiveEditor_Modified);
				editor.GotFocus -= new EventHandler(treeList.OnActiveEditor_GotFocus);
				editor.KeyDown -= new KeyEventHandler(treeList.OnActiveEditor_KeyDown);
			}
		}
		public override void OnInvalidValueException(Exception exception, object value) {
			InvalidValueExceptionEventArgs e = new InvalidValueExceptionEventArgs(exception, value);
			treeList.RaiseInvalidValueException(e);
			if(e.ExceptionMode == ExceptionMode.DisplayError) base.OnInvalidValueException(exception, value);
		}
	}
}

namespace DevExpress.XtraTreeList.Blending {
	public class XtraTreeListBlending : Component {
		bool enabled;
		public bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}
	}
}

namespace DevExpress.XtraTreeList.StyleFormatConditions {
	// A cell appearance that applies where the column's value equals Value1.
	public class StyleFormatCondition {
		AppearanceObject appearance = new AppearanceObject();
		TreeListColumn column;
		object value1;
		public AppearanceObject Appearance { get { return appearance; } }
		public TreeListColumn Column {
			get { return column; }
			set { column = value; }
		}
		public object Value1 {
			get { return value1; }
			set { value1 = value; }
		}
	}
	public class StyleFormatConditionCollection : CollectionBase {
		TreeList treeList;
		public event CollectionChangeEventHandler CollectionChanged;
		public StyleFormatConditionCollection(TreeList treeList) {
			this.treeList = treeList;
		}
		public StyleFormatCondition this[int index] { get { return (StyleFormatCondition)List[index]; } }
		public int Add(StyleFormatCondition condition) {
			return List.Add(condition);
		}
		protected override void OnInsertComplete(int index, object value) {
			OnCollectionChanged(CollectionChangeAction.Add, value);
		}
		protected override void OnRemoveComplete(int index, object value) {
			OnCollectionChanged(CollectionChangeAction.Remove, value);
		}
		protected override void OnClearComplete() {
			OnCollectionChanged(CollectionChangeAction.Refresh, null);
		}
		void OnCollectionChanged(CollectionChangeAction action, object element) {
			if(CollectionChanged != null) CollectionChanged(this, new CollectionChangeEventArgs(action, element));
		}
	}
}

namespace DevExpress.XtraTreeList.Printing {
	public class TreeListPrintAppearanceCollection : TreeListAppearanceCollection {
		public TreeListPrintAppearanceCollection(TreeList treeList) : base(treeList) { }
	}
	// The print settings of a TreeList (its appearances and old styles); printing itself is not part of this library.
	public class TreeListPrinter : IDisposable {
		TreeList treeList;
		TreeListPrintAppearanceCollection appearance;
		ViewStyleHashtable styles = new ViewStyleHashtable();
		internal bool isPrinting;
		public TreeListPrinter(TreeList treeList) {
			this.treeList = treeList;
			appearance = new TreeListPrintAppearanceCollection(treeList);
			appearance.Changed += new EventHandler(OnAppearanceChanged);
		}
		public TreeListPrintAppearanceCollection Appearance { get { return appearance; } }
		public ViewStyleHashtable Styles { get { return styles; } }
		void OnAppearanceChanged(object sender, EventArgs e) {
			treeList.OnAppearancePrintChanged();
		}
		public void Dispose() {
			appearance.Changed -= new EventHandler(OnAppearanceChanged);
			styles.Clear();
		}
	}
}

namespace DevExpress.XtraTreeList.Scrolling {
	// The TreeList's two scroll bars: their visibility, place and range.
	public class ScrollInfo {
		TreeList treeList;
		DevExpress.XtraEditors.VScrollBar vScroll = new DevExpress.XtraEditors.VScrollBar();
		DevExpress.XtraEditors.HScrollBar hScroll = new DevExpress.XtraEditors.HScrollBar();
		bool vScrollVisible, hScrollVisible;
		public ScrollInfo(TreeList treeList) {
			this.treeList = treeList;
			vScroll.Visible = hScroll.Visible = false;
		}
		public DevExpress.XtraEditors.VScrollBar VScroll { get { return vScroll; } }
		public DevExpress.XtraEditors.HScrollBar HScroll { get { return hScroll; } }
		public bool VScrollVisible { get { return vScrollVisible; } }
		public bool HScrollVisible { get { return hScrollVisible; } }
		public int ScrollSize { get { return SystemInformation.VerticalScrollBarWidth; } }
		public void SetVisibility(bool vertical, bool horizontal) {
			vScrollVisible = vertical;
			hScrollVisible = horizontal;
		}
		// Places the bars inside the border (bounds) and sets their ranges.
		public void UpdateScrollBars(Rectangle bounds, int rowCount, int visibleRowCount, int topRow, int totalWidth, int viewWidth, int left) {
			int size = ScrollSize;
			vScroll.SetBounds(bounds.Right - size, bounds.Top, size, bounds.Height - (hScrollVisible ? size : 0));
			hScroll.SetBounds(bounds.Left, bounds.Bottom - size, bounds.Width - (vScrollVisible ? size : 0), size);
			SetRange(vScroll, rowCount - 1, visibleRowCount, topRow);
			SetRange(hScroll, totalWidth, viewWidth, left);
			vScroll.Visible = vScrollVisible;
			hScroll.Visible = hScrollVisible;
		}
		static void SetRange(ScrollBar bar, int maximum, int largeChange, int value) {
			bar.Minimum = 0;
			bar.Maximum = Math.Max(0, maximum);
			bar.LargeChange = Math.Max(1, largeChange);
			bar.SmallChange = 1;
			bar.Value = Math.Max(0, Math.Min(value, bar.Maximum));
		}
	}
}
