/*
 * Builds and configures a tree-list editor control. The static constructor creates one event key
 * object per event, and the instance constructor wires up the collaborators and hooks their change
 * events: appearance, look-and-feel, painter, view info, handler, printer, scroll bars, nodes,
 * columns, data, selection, options and style tables. Dispose later unhooks and releases them.
 * Most property setters follow one pattern: normalize or clamp the value, return if unchanged,
 * store it, then call LayoutChanged, sometimes first marking ViewInfo.RC.NeedsRestore. The
 * obsolete flag-style option properties act only while IsLoading, where they convert old flags
 * into the newer option objects.
 */
#region Using Directives

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.About;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Internal;
using DevExpress.Utils.Win.Hook;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Scrolling;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Blending;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Dragging;
using DevExpress.XtraTreeList.Drawing;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Painter;
using DevExpress.XtraTreeList.Printing;
using DevExpress.XtraTreeList.Scrolling;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.LookAndFeel;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.Data.Helpers;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraTreeList.Internal;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Serializing.Helpers;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.DXErrorProvider;
using System.Collections.Generic;
using System.Security.Permissions;
using DevExpress.Utils.Controls;
#endregion

namespace DevExpress.XtraTreeList {
	#region TreeList

	public partial class TreeList : EditorContainer, IPrintable, IXtraSerializable, INavigatableControl, 
		IToolTipControlClient, IAppearanceOwner, ISupportLookAndFeel, IDXManagerPopupMenu {
		/// <summary>
		/// Each event field gets its own new object, so every field holds a distinct reference that
		/// equals only itself and can identify one event unambiguously. The license check runs once
		/// per type, when the class is first used.
		/// </summary>
		static TreeList() {
			cellValueChanging = new object();
			cellValueChanged = new object();
			columnChanged = new object();
			getStateImage = new object();
			getSelectImage = new object();
			getPreviewText = new object();
			getPrintPreviewText = new object();
			getPrintCustomSummaryValue = new object();
			getCustomSummaryValue = new object();
			customNodeCellEdit = new object();
			nodeCellStyle = new object();
			getNodeDisplayValue = new object();
			beforeExpand = new object();
			beforeCollapse = new object();
			beforeDragNode = new object();
			beforeFocusNode = new object();
			afterExpand = new object();
			afterCollapse = new object();
			afterDragNode = new object();
			afterFocusNode = new object();
			calcNodeHeight = new object();
			calcNodeDragImageIndex = new object();
			nodeChanged = new object();
			focusedNodeChanged = new object();
			focusedColumnChanged = new object();
			columnWidthChanged = new object();
			compareNodeValues = new object();
			validatingEditor = new object();
			validateNode = new object();
			invalidValueException = new object();
			invalidNodeException = new object();
			selectionChanged = new object();
			stateChanged = new object();
			dragCancelNode = new object();
			showCustomizationForm = new object();
			hideCustomizationForm = new object();
			columnButtonClick = new object();
			shownEditor = new object();
			hiddenEditor = new object();
			customDrawNodeIndicator = new object();
			customDrawNodeImages = new object();
			customDrawColumnHeader = new object();
			customDrawNodePreview = new object();
			customDrawNodeButton = new object();
			customDrawNodeCell = new object();
			customDrawFooter = new object();
			customDrawRowFooter = new object();
			customDrawFooterCell = new object();
			customDrawRowFooterCell = new object();
			customDrawEmptyArea = new object();
			customDrawNodeIndent = new object();
			treelistMenuItemClick = new object();
			showTreeListMenu = new object();
			leftCoordChanged = new object();
			topVisibleNodeIndexChanged = new object();
			stateImageClick = new object();
			selectImageClick = new object();
			defaultPaintHelperChanged = new object();
			showingEditor = new object();
			nodesReloaded = new object();
			createCustomNode = new object();
			startSorting = new object();
			endSorting = new object();
			layoutUpdated = new object();
			layoutUpgrade = new object();
			beforeLoadLayout = new object();
			// The about window is shown when validation yields no DXLicense or yields one whose
			// type is Distribution; any other license type skips it.
			DXLicense dXLicense = LicenseManager.Validate(typeof(TreeList), 0) as DXLicense;
			if(dXLicense == null || dXLicense.LicType == DXLicenseType.Distribution)
				AboutProductsEx.ShowStatic();
		}
		bool ISupportLookAndFeel.IgnoreChildren { get { return false; } }
		/// <summary>
		/// These four styles together make the control draw everything itself in its paint handler,
		/// through an off-screen buffer, with transparent back colors allowed; this is the usual
		/// WinForms combination for flicker-free custom drawing.
		/// </summary>
		private void SetUpControlStyles() {
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | 
				ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}
		/// <summary>
		/// Restoring defaults and then filling viewStyles is bracketed by BeginUpdate/EndUpdate, so
		/// the intermediate style changes are batched; the finally block releases the update lock
		/// even if filling throws.
		/// </summary>
		private void SetUpViewStyles() {
			BeginUpdate();
			try {
				RestoreDefaultStyles();
				FillViewStyles(viewStyles);
			}
			finally {
				EndUpdate();
			}
		}
		#region Fields & Properties
		/// <summary>
		/// Starts at the drag window's invisible point value rather than Point.Empty.
		/// </summary>
		Point contextMenuPoint = DragWindow.InvisiblePoint;
		/// <summary>
		/// Order matters here: appearance and look-and-feel come before the painter and view info,
		/// viewStyles is assigned before SetUpViewStyles reads it, and optionsBehavior exists
		/// before AllowDrop reads OptionsBehavior.DragNodes. SetUpControlStyles and SetUpViewStyles
		/// run last for these reasons.
		/// </summary>
		public TreeList() {
			LicenseManager.Validate(GetType(), 0);
			appearance = new TreeListAppearanceCollection(this);
			appearance.Changed += new EventHandler(OnAppearanceChanged);
			lookAndFeel = new DevExpress.LookAndFeel.Helpers.ControlUserLookAndFeel(this);
			lookAndFeel.StyleChanged += new EventHandler(OnLookAndFeel_StyleChanged);
			elementsLookAndFeel = new DevExpress.LookAndFeel.Helpers.EmbeddedLookAndFeel();
			UpdateElementsLookAndFeel();
			painter = CreatePainterCore();
			viewInfo = CreateViewInfo();
			handler = CreateHandler();
			printer = CreatePrinter();
			customizationForm = null;
			navigationHelper = new NavigatableControlHelper();
			scrollInfo = new ScrollInfo(this);
			scrollInfo.VScroll.ValueChanged += new EventHandler(OnVScroll);
			scrollInfo.HScroll.ValueChanged += new EventHandler(OnHScroll);
			// Both scroll bars inherit from the embedded elements look-and-feel created above, so
			// they follow it rather than the control's own lookAndFeel object. Adding them to
			// Controls makes them child controls of the tree list.
			scrollInfo.VScroll.LookAndFeel.ParentLookAndFeel = ElementsLookAndFeel;
			scrollInfo.HScroll.LookAndFeel.ParentLookAndFeel = ElementsLookAndFeel;
			Controls.AddRange(new Control[] { scrollInfo.VScroll, scrollInfo.HScroll });
			horzScrollVisibility = ScrollVisibility.Auto;
			vertScrollVisibility = ScrollVisibility.Auto;
			nodes = new TreeListNodes(this);
			columns = CreateColumns();
			columns.CollectionChanged += new CollectionChangeEventHandler(Columns_Changed);
			dataSource = null;
			dataMember = string.Empty;
			currencyManager = null;
			data = CreateDataCore();
			VisibleColumns = new VisibleColumnsList();
			SortedColumns = new VisibleColumnsList();
			// The comparer receives the same SortedColumns list instance created just before, so
			// later changes to that list are seen by sorting without rebuilding the comparer.
			nodesComparer = new NodesComparer(this, SortedColumns);
			nodesIterator = CreateNodesIterator();
			selection = new TreeListMultiSelection(this);
			errorInfo = new ErrorInfo();
			errorInfo.Changed += new EventHandler(OnErrorInfo_Changed);
			cloneInfoList = new CloneInfoCollection();
			// A boxed integer zero, which matches the DefaultValue(0) declared on RootValue.
			rootValue = 0;
			// -1 is used as the "no node being deleted" marker.
			deletingNodeID = -1;
			pressedColumn = sizedColumn = null;
			pressedNode = null;
			currentSetFocus = null;
			stateImageList =
				selectImageList =
				columnsImageList = null; ;
			// All nesting counters for the various update and suppression locks start at zero.
			lockUpdate = lockScrollUpdate = lockSort = lockListChanged = lockUpdateDataSource = lockUnbound =
				lockReloadNodes = lockDelete = lockRefresh = lockDeserializing = lockExpandCollapse = 0;
			keyFieldName = defKeyFieldName;
			parentFieldName = defParentFieldName;
			imageIndexFieldName = defImageIndexFieldName;
			previewFieldName = string.Empty;
			borderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			showButtonMode = ShowButtonModeEnum.ShowForFocusedCell;
			autoHeights = new Hashtable();
			optionsView = CreateOptionsView();
			optionsView.Changed += new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsViewChanged);
			optionsBehavior = CreateOptionsBehavior();
			optionsBehavior.Changed += new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsBehaviorChanged);
			optionsPrint = CreateOptionsPrint();
			optionsPrint.Changed += new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsPrintChanged);
			optionsSelection = CreateOptionsSelection();
			optionsSelection.Changed += new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsSelectionChanged);
			optionsMenu = CreateOptionsMenu();
			ClearInternalSettings();
			// -1 matches the DefaultValue(-1) on RowHeight and IndicatorWidth; CheckRowHeight lets
			// exactly -1 through unclamped.
			rowHeight = -1;
			columnPanelRowHeight = -1;
			previewLineCount = 1;
			// Both start values lie inside the ranges their setters enforce: 7 is within 3..30 and
			// 1000 is within 5..4000.
			customizationRowCount = 7;
			indicatorWidth = -1;
			rowAsFooterCount = 0;
			dragExpandDelay = 1000;
			horzScrollStep = 3;
			treeLevelWidth = 18;
			treeLineStyle = LineStyle.Percent50;
			viewStyles = new StyleHashTable(this);
			viewStylesInfo = CreateViewStylesInfo();
			bestFitVisibleOnly = false;
			treeListDisposing = false;
			mouseIn = false;
			blending = null;
			styles = new ViewStyleHashtable();
			styles.CollectionChanged += new CollectionChangeEventHandler(OnStyleCollectionChanged);
			styles.IsNeedSerializeStyle += new CheckIsNeedSerializeStyleEventHandler(OnCheckIsNeedSerializeStyle);
			customizationFormBounds = Rectangle.Empty;
			layoutVersion = string.Empty;
			// AllowDrop is copied from OptionsBehavior.DragNodes only once here; this constructor
			// does not keep the two in sync afterwards.
			AllowDrop = OptionsBehavior.DragNodes;
			formatConditionsCore = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatConditionCollection(this);
			formatConditionsCore.CollectionChanged += new CollectionChangeEventHandler(OnFormatConditionChanged);
			SetUpControlStyles();
			SetUpViewStyles();
		}
		/// <summary>
		/// Format condition edits made while the control is loading do nothing here. Otherwise the
		/// layout is recalculated and FireChanged is raised.
		/// </summary>
		protected virtual void OnFormatConditionChanged(object sender, CollectionChangeEventArgs e) {
			if(IsLoading) return;
			LayoutChanged();
			FireChanged();
		}
		/// <summary>
		/// treeListDisposing is set before anything else, so TreeListDisposing already reports the
		/// state while the teardown below runs. The cleanup block runs only when disposing is true
		/// and the control is not yet disposed. Each handler is removed with a new delegate
		/// instance; removal works because delegates compare by target and method. base.Dispose
		/// runs in every case.
		/// </summary>
		protected override void Dispose(bool disposing) {
			treeListDisposing = disposing;
			if(disposing && !IsDisposed) {
				DestroyCustomization();
				// The data object is disposed before the currency manager reference is cleared.
				Data.Dispose();
				CurrencyManager = null;
				lookAndFeel.StyleChanged -= new EventHandler(OnLookAndFeel_StyleChanged);
				lookAndFeel.Dispose();
				elementsLookAndFeel.Dispose();
				appearance.Changed -= new EventHandler(OnAppearanceChanged);
				styles.CollectionChanged -= new CollectionChangeEventHandler(OnStyleCollectionChanged);
				styles.IsNeedSerializeStyle -= new CheckIsNeedSerializeStyleEventHandler(OnCheckIsNeedSerializeStyle);
				styles.Clear();
				columns.CollectionChanged -= new CollectionChangeEventHandler(Columns_Changed);
				scrollInfo.VScroll.ValueChanged -= new EventHandler(OnVScroll);
				scrollInfo.HScroll.ValueChanged -= new EventHandler(OnHScroll);
				errorInfo.Changed -= new EventHandler(OnErrorInfo_Changed);
				errorInfo.ClearErrors();
				cloneInfoList.Clear();
				optionsView.Changed -= new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsViewChanged);
				optionsBehavior.Changed -= new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsBehaviorChanged);
				optionsPrint.Changed -= new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsPrintChanged);
				optionsSelection.Changed -= new DevExpress.Utils.Controls.BaseOptionChangedEventHandler(OnOptionsSelectionChanged);
				printer.Dispose();
				viewInfo.Dispose();
				painter.Dispose();
				handler.Dispose();
				viewStyles.Clear();
				VisibleColumns.Clear();
				Columns.Clear();
				ClearAutoHeights();
			}
			base.Dispose(disposing);
		}
		public static void About() {
			AboutForm.Show(typeof(TreeList), ProductKind.DXperienceWin, ProductInfoStage.Registered);
		}
		/// <summary>
		/// Equality is reference equality on object, so assigning the same instance again does not
		/// rebind the data. Any other value, including null, triggers
		/// UpdateDataSourceOnChangeDataSource.
		/// </summary>
		[
		DefaultValue(null), Category("Data"), AttributeProvider(typeof(IListSource))
		]
		public object DataSource {
			get { return dataSource; }
			set {
				if(DataSource == value) return;
				dataSource = value;
				UpdateDataSourceOnChangeDataSource();
			}
		}
		[
		DefaultValue(""), Category("Data"), Localizable(true),
		Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))
		]
		public string DataMember {
			get { return dataMember; }
			set {
				if(value == null) value = string.Empty;
				if(DataMember == value) return;
				dataMember = value;
				UpdateDataSourceOnChangeDataSource();
			}
		}
		[
		DefaultValue(0), Category("Data"), Localizable(true), DevExpress.Utils.Serializing.XtraSerializableProperty(),
		Editor("DevExpress.Utils.Editors.UIObjectEditor, DevExpress.Utils.v6.1", typeof(UITypeEditor))
		]
		public object RootValue {
			get { return rootValue; }
			set { rootValue = value; }
		}
		[
		DefaultValue(null), Category("Appearance"), TypeConverter("DevExpress.Utils.Design.ImageCollectionImagesConverter, DevExpress.Utils.v6.1")
		]
		public object StateImageList {
			get { return stateImageList; }
			set {
				if(StateImageList == value) return;
				stateImageList = value;
				ViewInfo.RC.NeedsRestore = true;
				LayoutChanged();
			}
		}
		[
		DefaultValue(null), Category("Appearance"), TypeConverter("DevExpress.Utils.Design.ImageCollectionImagesConverter, DevExpress.Utils.v6.1")
		]
		public object SelectImageList {
			get { return selectImageList; }
			set {
				if(SelectImageList == value) return;
				selectImageList = value;
				ViewInfo.RC.NeedsRestore = true;
				LayoutChanged();
			}
		}
		[
		DefaultValue(null), Category("Appearance"), TypeConverter("DevExpress.Utils.Design.ImageCollectionImagesConverter, DevExpress.Utils.v6.1")
		]
		public object ColumnsImageList {
			get { return columnsImageList; }
			set {
				if(ColumnsImageList == value) return;
				columnsImageList = value;
				ViewInfo.RC.NeedsRestore = true;
				LayoutChanged();
			}
		}
		[
		DefaultValue("ImageIndex"), Category("Data"),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList.v6.1.Design"),
		Localizable(true), DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public string ImageIndexFieldName {
			get { return imageIndexFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(ImageIndexFieldName == value) return;
				imageIndexFieldName = value;
				ServiceColumnChanged(ServiceColumnEnum.ImageIndexFieldName, ImageIndexFieldName);
			}
		}
		[
		DefaultValue("ID"), Category("Data"),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList.v6.1.Design"),
		Localizable(true), DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public string KeyFieldName {
			get { return keyFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(KeyFieldName == value) return;
				keyFieldName = value;
				ServiceColumnChanged(ServiceColumnEnum.KeyFieldName, KeyFieldName);
			}
		}
		[
		DefaultValue("ParentID"), Category("Data"), Localizable(true), DevExpress.Utils.Serializing.XtraSerializableProperty(),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList.v6.1.Design"),
		]
		public string ParentFieldName {
			get { return parentFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(ParentFieldName == value) return;
				parentFieldName = value;
				ServiceColumnChanged(ServiceColumnEnum.ParentFieldName, ParentFieldName);
			}
		}
		[
		DefaultValue(""), Category("Data"), Localizable(true), DevExpress.Utils.Serializing.XtraSerializableProperty(),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList.v6.1.Design"),
		]
		public string PreviewFieldName {
			get { return previewFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(PreviewFieldName == value) return;
				previewFieldName = value;
				LayoutChanged();
			}
		}
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("You must use the OptionsView property instead")
		]
		public ViewOptionsFlags ViewOptions {
			get { return ViewOptionsFlags.None; }
			set {
				if(IsLoading) OptionsView.ConvertFromFlags(value);
			}
		}
		/// <summary>
		/// This follows the designer's ShouldSerialize convention; the decision is delegated to the
		/// options object itself.
		/// </summary>
		bool ShouldSerializeOptionsView() { return OptionsView.ShouldSerializeCore(this); }
		[ 
		Category("Options"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		DevExpress.Utils.Serializing.XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsView OptionsView {
			get { return optionsView; }
		}
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Obsolete("You must use the OptionsSelection property instead")
		]
		public SelectionOptionsFlags SelectionOptions {
			get { return SelectionOptionsFlags.None; }
			set {
				if(IsLoading) OptionsSelection.ConvertFromFlags(value);
			}
		}
		bool ShouldSerializeOptionsSelection() { return OptionsSelection.ShouldSerializeCore(this); }
		[ 
		Category("Options"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		DevExpress.Utils.Serializing.XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsSelection OptionsSelection {
			get { return optionsSelection; }
		}
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("You must use the OptionsBehavior property instead")
		]
		public BehaviorOptionsFlags BehaviorOptions {
			get { return BehaviorOptionsFlags.None; }
			set {
				if(IsLoading) {
					OptionsBehavior.ConvertFromFlags(value);
					OptionsSelection.SetMultiSelect((value & BehaviorOptionsFlags.MultiSelect) != 0);
				}
			}
		}
		bool ShouldSerializeOptionsBehavior() { return OptionsBehavior.ShouldSerializeCore(this); }
		[ 
		Category("Options"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		DevExpress.Utils.Serializing.XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsBehavior OptionsBehavior {
			get { return optionsBehavior; }
		}
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("You must use the OptionsPrint property instead")
		]
		public PrintOptionsFlags PrintOptions {
			get { return PrintOptionsFlags.None; }
			set {
				if(IsLoading) OptionsPrint.ConvertFromFlags(value);
			}
		}
		bool ShouldSerializeOptionsPrint() { return OptionsPrint.ShouldSerializeCore(this); }
		[
		Category("Options"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		DevExpress.Utils.Serializing.XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsPrint OptionsPrint {
			get { return optionsPrint; }
		}
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("You must use the OptionsMenu property instead")
		]
		public MenuOptionsFlags MenuOptions {
			get { return MenuOptionsFlags.None; }
			set {
				if(IsLoading) OptionsMenu.ConvertFromFlags(value);
			}
		}
		bool ShouldSerializeOptionsMenu() { return OptionsMenu.ShouldSerializeCore(this); }
		[ 
		Category("Options"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		DevExpress.Utils.Serializing.XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsMenu OptionsMenu {
			get { return optionsMenu; }
		}
		[
		DefaultValue(DevExpress.XtraEditors.Controls.BorderStyles.Default), Category("Appearance"),
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle {
			get { return borderStyle; }
			set {
				if(BorderStyle == value) return;
				borderStyle = value;
				LayoutChanged();
			}
		}
		[
		DefaultValue(ShowButtonModeEnum.ShowForFocusedCell), Category("Appearance"), Localizable(true),				   
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public ShowButtonModeEnum ShowButtonMode {
			get { return showButtonMode; }
			set {
				if(ShowButtonMode == value) return;
				showButtonMode = value;
				LayoutChanged();
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), Obsolete(),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int GroupButtonSize {
			get { return -1; }
			set {  }
		}
		[
		DefaultValue(-1), Category("Appearance"),
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public virtual int IndicatorWidth {
			get { return indicatorWidth; }
			set {
				if(value < 4) value = -1;
				if(IndicatorWidth == value) return;
				indicatorWidth = value;
				LayoutChanged();
			}
		}
		[
		DefaultValue(1), Category("Appearance"), Localizable(true), 
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public int PreviewLineCount {
			get { return previewLineCount; }
			set {
				if(value < 1) value = 1;
				if(value > 10) value = 10;
				if(PreviewLineCount != value) {
					previewLineCount = value;
					LayoutChanged();
				}
			}
		}
		[
		DefaultValue(7), Category("Appearance"), Localizable(true), 
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public int CustomizationRowCount {
			get { return customizationRowCount; }
			set {
				if(value < 3) value = 3;
				if(value > 30) value = 30;
				if(customizationRowCount != value) {
					customizationRowCount = value;
					if(CustomizationForm != null)
						CustomizationForm.UpdateSize();
				}
			}
		}
		/// <summary>
		/// This is the smallest explicit row height; derived controls can override it.
		/// </summary>
		protected virtual int MinRowHeight {
			get { return 8; }
		}
		/// <summary>
		/// Only exactly -1 passes through unchanged below the minimum. For example, 5 becomes 8,
		/// and -3 also becomes 8 because it is neither -1 nor at least 8.
		/// </summary>
		internal int CheckRowHeight(int value) {
			if(value < MinRowHeight && value != -1) value = MinRowHeight;
			return value;
		}
		[
		DefaultValue(-1), Category("Appearance"), Localizable(true), 
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public int RowHeight {
			get { return rowHeight; }
			set {
				value = CheckRowHeight(value);
				if(RowHeight == value) return;
				rowHeight = value;
				viewInfo.RC.NeedsRestore = true;
				LayoutChanged();
			}
		}
		[
		DefaultValue(-1), Category("Appearance"), Localizable(true), 
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public int ColumnPanelRowHeight {
			get { return columnPanelRowHeight; }
			set {
				if(value < -1) value = -1;
				if(ColumnPanelRowHeight != value) {
					columnPanelRowHeight = value;
					viewInfo.RC.NeedsRestore = true;
					LayoutChanged();
				}
			}
		}
		[
		DefaultValue(1000), Category("Behavior"), Localizable(true),
		DevExpress.Utils.Serializing.XtraSerializableProperty()
		]
		public int DragExpandDelay {
			get { return dragExpandDelay; }
			set {
				if(value < 5) value = 5;
				if(value > 4000) value = 4000;
				dragExpandDelay = value;
			}
		}	
		[Browsable(false)]
		public DevExpress.XtraTreeList.Columns.TreeListCustomizationForm CustomizationForm { get { return customizationForm; } }
		
		[Browsable(false)]
		public TreeListNodesIterator NodesIterator { get { return nodesIterator; } }
		
		[Browsable(false)]
		public DevExpress.XtraTreeList.Painter.TreeListPainter Painter { get { return painter; } }
		
		[Browsable(false)]
		public TreeListState State { get { return Handler.State; } }
		
		[Browsable(false)]
		public bool IsUnboundMode { get { return Data.IsUnboundMode; } }
		
		/// <summary>
		/// Checks run cheapest first and the ShowingEditor event is raised only at the end.
		/// Handlers therefore see it only when the control is in a regular or node-pressed state,
		/// is editable, has in-range focused row and cell indexes, and the focused column allows
		/// editing. Every read of this property can raise the event again. With RowCount of 0, any
		/// focused row index fails the range check.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanShowEditor {
			get {
				if(State != TreeListState.Regular && State != TreeListState.NodePressed) return false;
				if(!OptionsBehavior.Editable) return false;
				if(FocusedRowIndex < 0 || FocusedRowIndex > RowCount - 1 ||
					FocusedCellIndex < 0 || FocusedCellIndex > VisibleColumnCount - 1) return false;
				if(!FocusedColumn.OptionsColumn.AllowEdit) return false;
				bool cancel = false;
				RaiseShowingEditor(ref cancel);
				return !cancel;
			}
		}
		[DefaultValue(false), Category("Behavior"), Localizable(true),
		DevExpress.Utils.Serializing.XtraSerializableProperty()]
		public bool BestFitVisibleOnly {
			get { return bestFitVisibleOnly; }
			set {
				bestFitVisibleOnly = value;
			}
		}
		/// <summary>
		/// Reports false when the control has no parent form.
		/// </summary>
		bool TreeListFormDisposing {
			get {
				Form form = FindForm();
				return form != null && form.Disposing;
			}
		}
		[Browsable(false)]
		public bool TreeListDisposing { get { return treeListDisposing; } }
		
		[Browsable(false)]
		public TreeListMultiSelection Selection { get { return selection; } }
		/// <summary>
		/// Designer serialization of the look-and-feel is decided by the look-and-feel object
		/// itself.
		/// </summary>
		bool ShouldSerializeLookAndFeel() {
			return LookAndFeel.ShouldSerialize();
		}
		[Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
		#endregion
	}
	#endregion TreeList
}
