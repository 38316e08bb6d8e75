// The DevExpress.Utils base that the TreeList files are written against: appearances, the old view styles kept for
// loading old layouts, option objects, serialization attributes and the marker interfaces the control declares.
// Written from the callers in this assembly; only the members they (and this assembly) use.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils {
	public enum HorzAlignment { Default, Near, Center, Far }

	public class TextOptions {
		AppearanceObject owner;
		HorzAlignment hAlignment;
		public TextOptions(AppearanceObject owner) {
			this.owner = owner;
		}
		public HorzAlignment HAlignment {
			get { return hAlignment; }
			set {
				if(hAlignment == value) return;
				hAlignment = value;
				owner.OnChanged();
			}
		}
	}

	public class AppearanceObject {
		Color backColor = Color.Empty, foreColor = Color.Empty;
		Font font;
		TextOptions textOptions;
		public event EventHandler Changed;
		public AppearanceObject() {
			textOptions = new TextOptions(this);
		}
		public Color BackColor {
			get { return backColor; }
			set { if(backColor != value) { backColor = value; OnChanged(); } }
		}
		public Color ForeColor {
			get { return foreColor; }
			set { if(foreColor != value) { foreColor = value; OnChanged(); } }
		}
		public Font Font {
			get { return font; }
			set { if(font != value) { font = value; OnChanged(); } }
		}
		public TextOptions TextOptions { get { return textOptions; } }
		public HorzAlignment HAlignment { get { return textOptions.HAlignment; } }
		public void Reset() {
			backColor = foreColor = Color.Empty;
			font = null;
			textOptions = new TextOptions(this);
			OnChanged();
		}
		protected internal void OnChanged() {
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
	}

	public class AppearanceHelper {
		// Each value of the destination that is not set is taken from the first source that sets it.
		public static void Combine(AppearanceObject destination, AppearanceObject[] sources) {
			foreach(AppearanceObject source in sources) {
				if(source == null) continue;
				if(destination.BackColor.IsEmpty) destination.BackColor = source.BackColor;
				if(destination.ForeColor.IsEmpty) destination.ForeColor = source.ForeColor;
				if(destination.Font == null) destination.Font = source.Font;
				if(destination.HAlignment == HorzAlignment.Default) destination.TextOptions.HAlignment = source.HAlignment;
			}
		}
	}

	// Named appearances of a control; the TreeList's view and print collections derive from it.
	public class BaseAppearanceCollection {
		Hashtable appearances = new Hashtable();
		ArrayList names = new ArrayList();
		public event EventHandler Changed;
		protected AppearanceObject Register(string name) {
			AppearanceObject appearance = new AppearanceObject();
			appearance.Changed += new EventHandler(OnAppearanceChanged);
			appearances[name] = appearance;
			names.Add(name);
			return appearance;
		}
		public ICollection Names { get { return names; } }
		public AppearanceObject GetAppearance(string name) {
			return appearances[name] as AppearanceObject;
		}
		public void Reset() {
			foreach(AppearanceObject appearance in appearances.Values) appearance.Reset();
		}
		protected virtual void OnAppearanceChanged(object sender, EventArgs e) {
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
	}

	#region old view styles
	public class StyleDefaults {
		string name;
		Color backColor, foreColor;
		public StyleDefaults(string name, Color backColor, Color foreColor) {
			this.name = name;
			this.backColor = backColor;
			this.foreColor = foreColor;
		}
		public string Name { get { return name; } }
		public Color BackColor { get { return backColor; } }
		public Color ForeColor { get { return foreColor; } }
	}

	public class ViewStyle {
		string name;
		Color backColor = Color.Empty, foreColor = Color.Empty;
		Font font;
		bool isInternal;
		public event EventHandler Changed;
		public ViewStyle(string name) {
			this.name = name;
		}
		public string Name { get { return name; } }
		public virtual Color BackColor {
			get { return backColor; }
			set { backColor = value; OnChanged(); }
		}
		public virtual Color ForeColor {
			get { return foreColor; }
			set { foreColor = value; OnChanged(); }
		}
		public virtual Font Font {
			get { return font; }
			set { font = value; OnChanged(); }
		}
		public bool CanDelete { get { return !isInternal; } }
		public void SetStyleAsInternal() {
			isInternal = true;
		}
		protected void OnChanged() {
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
	}

	// An old style that reads and writes an appearance.
	public class ViewStyleExAppearance : ViewStyle {
		AppearanceObject appearance;
		public ViewStyleExAppearance(AppearanceObject appearance) : base(string.Empty) {
			this.appearance = appearance;
		}
		public override Color BackColor {
			get { return appearance.BackColor; }
			set { appearance.BackColor = value; }
		}
		public override Color ForeColor {
			get { return appearance.ForeColor; }
			set { appearance.ForeColor = value; }
		}
		public override Font Font {
			get { return appearance.Font; }
			set { appearance.Font = value; }
		}
	}

	public class CheckIsNeedSerializeStyleEventArgs : EventArgs {
		ViewStyle style;
		bool needSerialize = true;
		public CheckIsNeedSerializeStyleEventArgs(ViewStyle style) {
			this.style = style;
		}
		public ViewStyle Style { get { return style; } }
		public bool NeedSerialize {
			get { return needSerialize; }
			set { needSerialize = value; }
		}
	}
	public delegate void CheckIsNeedSerializeStyleEventHandler(object sender, CheckIsNeedSerializeStyleEventArgs e);

	public class ViewStyleHashtable {
		Hashtable styles = new Hashtable();
		public event CollectionChangeEventHandler CollectionChanged;
		public event CheckIsNeedSerializeStyleEventHandler IsNeedSerializeStyle;
		public ViewStyle this[string name] { get { return styles[name] as ViewStyle; } }
		public int Count { get { return styles.Count; } }
		public bool Contains(string name) {
			return styles.ContainsKey(name);
		}
		public ViewStyle Add(string name, string ownerName) {
			ViewStyle style = new ViewStyle(name);
			styles[name] = style;
			OnCollectionChanged(CollectionChangeAction.Add, style);
			return style;
		}
		public void Clear() {
			ArrayList list = new ArrayList(styles.Values);
			styles.Clear();
			foreach(ViewStyle style in list) OnCollectionChanged(CollectionChangeAction.Remove, style);
		}
		void OnCollectionChanged(CollectionChangeAction action, ViewStyle style) {
			if(CollectionChanged != null) CollectionChanged(this, new CollectionChangeEventArgs(action, style));
		}
	}

	// Copies the colours and fonts of old styles into the appearances of the same names.
	public class AppearanceConverter {
		public static void ConvertAppearances(ViewStyleHashtable styles, BaseAppearanceCollection appearances) {
			foreach(string name in appearances.Names) {
				ViewStyle style = styles[name];
				if(style != null) ConvertAppearance(style, appearances.GetAppearance(name));
			}
		}
		public static void ConvertAppearance(ViewStyle style, AppearanceObject appearance) {
			if(!style.BackColor.IsEmpty) appearance.BackColor = style.BackColor;
			if(!style.ForeColor.IsEmpty) appearance.ForeColor = style.ForeColor;
			if(style.Font != null) appearance.Font = style.Font;
		}
	}
	#endregion

	public interface IToolTipControlClient { }
	public interface IAppearanceOwner { }
	public interface INavigatableControl { }

	// Tells the navigators attached to a control that its position or edit state changed.
	public class NavigatableControlHelper {
		public event EventHandler ButtonsChanged;
		public void UpdateButtons() {
			if(ButtonsChanged != null) ButtonsChanged(this, EventArgs.Empty);
		}
	}
}

namespace DevExpress.Utils.Controls {
	public class BaseOptionChangedEventArgs : EventArgs {
		string name;
		public BaseOptionChangedEventArgs(string name) {
			this.name = name;
		}
		public string Name { get { return name; } }
	}
	public delegate void BaseOptionChangedEventHandler(object sender, BaseOptionChangedEventArgs e);

	// An option object whose boolean options are the bits of one flags value.
	public class BaseOptions {
		int flags, defaultFlags;
		public event BaseOptionChangedEventHandler Changed;
		protected BaseOptions(int defaultFlags) {
			this.flags = this.defaultFlags = defaultFlags;
		}
		protected bool GetFlag(int flag) {
			return (flags & flag) != 0;
		}
		protected void SetFlag(int flag, bool value, string name) {
			if(GetFlag(flag) == value) return;
			flags = value ? flags | flag : flags & ~flag;
			OnChanged(name);
		}
		protected void SetFlags(int value) {
			if(flags == value) return;
			flags = value;
			OnChanged(string.Empty);
		}
		public virtual bool ShouldSerializeCore(IComponent owner) {
			return flags != defaultFlags;
		}
		protected void OnChanged(string name) {
			if(Changed != null) Changed(this, new BaseOptionChangedEventArgs(name));
		}
	}
}

namespace DevExpress.Utils.Serializing {
	public enum XtraSerializationVisibility { Visible, Content, Collection }
	public enum XtraSerializationFlags { None, DefaultValue }

	[AttributeUsage(AttributeTargets.Property)]
	public class XtraSerializablePropertyAttribute : Attribute {
		XtraSerializationVisibility visibility;
		XtraSerializationFlags flags;
		bool createItems, removeItems;
		public XtraSerializablePropertyAttribute() : this(XtraSerializationVisibility.Visible, XtraSerializationFlags.None) { }
		public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility, XtraSerializationFlags flags) {
			this.visibility = visibility;
			this.flags = flags;
		}
		public XtraSerializablePropertyAttribute(bool isCollection, bool createItems, bool removeItems)
			: this(isCollection ? XtraSerializationVisibility.Collection : XtraSerializationVisibility.Visible, XtraSerializationFlags.None) {
			this.createItems = createItems;
			this.removeItems = removeItems;
		}
		public XtraSerializationVisibility Visibility { get { return visibility; } }
		public XtraSerializationFlags Flags { get { return flags; } }
		public bool CreateItems { get { return createItems; } }
		public bool RemoveItems { get { return removeItems; } }
	}
	public interface IXtraSerializable { }
}

namespace DevExpress.Utils.Menu {
	public interface IDXManagerPopupMenu { }
}

namespace DevExpress.Utils.Win {
	public class DragWindow {
		// A point off every screen: where nothing is shown.
		public static readonly Point InvisiblePoint = new Point(-10000, -10000);
	}
}

namespace DevExpress.XtraPrinting {
	public interface IPrintable { }
}

namespace DevExpress.Data {
	public enum ColumnSortOrder { None, Ascending, Descending }
}

// Namespaces that the TreeList files import and whose types they do not use.
namespace DevExpress.Data.Helpers { }
namespace DevExpress.Data.Controls { }
namespace DevExpress.Utils.Drawing { }
namespace DevExpress.Utils.Internal { }
namespace DevExpress.Utils.Win.Hook { }
namespace DevExpress.Utils.Serializing.Helpers { }
namespace DevExpress.Utils.Design { }
namespace DevExpress.Utils.DragDrop { }
namespace DevExpress.XtraEditors.Registrator { }
namespace DevExpress.XtraEditors.Drawing { }
namespace DevExpress.XtraEditors.Mask { }
namespace DevExpress.XtraTreeList.Dragging { }
namespace DevExpress.XtraTreeList.Drawing { }
namespace DevExpress.XtraTreeList.Menu { }
namespace DevExpress.XtraTreeList.Internal { }
namespace DevExpress.XtraTreeList.Frames { }
namespace DevExpress.XtraTreeList.Localization { }
