using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;
using System.Web.UI;
using EldaLio.Framework.Prj;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A control placed on the page of a UI item: a live System.Web control (InnerControl) that a template
	/// creates and sets up through its real properties, its place among its siblings, and its conversion to
	/// ASPX markup.
	/// </summary>
	public interface IControlInfo : Generic.IEntityName
	{
		Guid ID { get; }
		new string Name { get; set; }
		string ControlKey { get; }
		string TypeName { get; }
		string PositionKey { get; set; }
		int Order { get; set; }
		bool Excluded { get; set; }
		Guid ParentControlID { get; set; }
		IControlInfo ParentControl { get; set; }
		BaseTemplate OwnerTemplate { get; }
		Control InnerControl { get; }
		bool IsInsideTemplate { get; }
		List<IControlInfo> AllChildControls { get; }
		void SetPropertyValue(string pPropertyName, object pValue);
		void RequestDelete();
		void Delete();
		void GenEvents();
		CodeBlock Convert();
	}

	public class ControlEventArgs : EventArgs
	{
		public ControlEventArgs(IControlInfo pControl)
		{
			Control = pControl;
		}

		public IControlInfo Control { get; private set; }
	}

	public delegate void ControlEventHandler(object sender, ControlEventArgs e);

	/// <summary>
	/// A control of the page, see IControlInfo.
	/// </summary>
	public class ControlInfo : IControlInfo
	{
		private readonly Guid _id = Guid.NewGuid();
		private readonly BaseTemplate _ownerTemplate;
		private readonly string _controlKey;
		private readonly string _typeName;
		private readonly string _assemblyName;
		private string _name;
		private string _positionKey;
		private int _order = -1;
		private bool _excluded;
		private Guid _parentControlID;
		private Control _innerControl;
		private readonly List<string> _excludedProperties = new List<string>();
		private bool _excludeAllProperties;
		private readonly Dictionary<string, bool> _events = new Dictionary<string, bool>();

		#region Constructors
		public ControlInfo(BaseTemplate pOwnerTemplate, Type pType) : this(pOwnerTemplate, pType, pType == null ? null : pType.Name)
		{
		}

		public ControlInfo(BaseTemplate pOwnerTemplate, Type pType, string pControlKey)
			: this(pOwnerTemplate, pControlKey, pType.FullName, pType.Assembly.GetName().Name, pControlKey)
		{
		}

		public ControlInfo(BaseTemplate pOwnerTemplate, string pName, string pTypeName, string pAssemblyName)
			: this(pOwnerTemplate, pName, pTypeName, pAssemblyName, pName)
		{
		}

		/// <summary>
		/// A control of the type pTypeName (in pAssemblyName) named pName, known to its template by pControlKey.
		/// </summary>
		public ControlInfo(BaseTemplate pOwnerTemplate, string pName, string pTypeName, string pAssemblyName, string pControlKey)
		{
			if (pOwnerTemplate == null)
			{
				throw new ArgumentNullException("pOwnerTemplate");
			}
			if (string.IsNullOrEmpty(pTypeName))
			{
				throw new ArgumentNullException("pTypeName");
			}
			_ownerTemplate = pOwnerTemplate;
			_typeName = pTypeName;
			_assemblyName = pAssemblyName;
			_controlKey = pControlKey;
			_name = string.IsNullOrEmpty(pName) ? null : Utils.ValidNetID(pName);
		}
		#endregion

		#region Properties
		public Guid ID { get { return _id; } }
		public string ControlKey { get { return _controlKey; } }
		public string TypeName { get { return _typeName; } }
		public string AssemblyName { get { return _assemblyName; } }
		public BaseTemplate OwnerTemplate { get { return _ownerTemplate; } }
		public int Order { get { return _order; } set { _order = value; } }

		/// <summary>
		/// The designer's HTML between this control and the next one (after its close tag).
		/// </summary>
		public string HtmlBetween
		{
			get { return UIItem == null ? string.Empty : UIItem.GetHtmlAfterClose(this) ?? string.Empty; }
		}
		public bool Excluded { get { return _excluded; } set { _excluded = value; } }
		public string PositionKey { get { return _positionKey; } set { _positionKey = value; } }
		public Guid ParentControlID { get { return _parentControlID; } set { _parentControlID = value; } }

		/// <summary>
		/// The ID of the control in the page.
		/// </summary>
		public string Name
		{
			get { return _name ?? _controlKey; }
			set
			{
				_name = value;
				if (_innerControl != null)
				{
					_innerControl.ID = value;
				}
			}
		}

		/// <summary>
		/// The item of the page the control is on.
		/// </summary>
		public UIItem UIItem
		{
			get { return _ownerTemplate.Item as UIItem; }
		}

		/// <summary>
		/// The live control (created on first use).
		/// </summary>
		public Control InnerControl
		{
			get
			{
				if (_innerControl == null)
				{
					Type type = Type.GetType(_typeName + ", " + _assemblyName, false) ?? TypeUtils.GetType(_typeName);
					_innerControl = (Control)Activator.CreateInstance(type);
					_innerControl.ID = Name;
				}
				return _innerControl;
			}
		}

		public IControlInfo ParentControl
		{
			get { return UIItem == null ? null : UIItem.FindControl(_parentControlID); }
			set { _parentControlID = value == null ? Guid.Empty : value.ID; }
		}

		/// <summary>
		/// True when the control sits in a template of another control (a field of a grid or a form).
		/// </summary>
		public bool IsInsideTemplate
		{
			get { return !string.IsNullOrEmpty(_positionKey); }
		}

		/// <summary>
		/// The controls below this one, at any depth.
		/// </summary>
		public List<IControlInfo> AllChildControls
		{
			get
			{
				List<IControlInfo> result = new List<IControlInfo>();
				if (UIItem != null)
				{
					foreach (IControlInfo child in UIItem.GetChildControls(_id))
					{
						result.Add(child);
						result.AddRange(child.AllChildControls);
					}
				}
				return result;
			}
		}
		#endregion

		#region Properties of the control
		public void SetPropertyValue(string pPropertyName, object pValue)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(InnerControl)[pPropertyName];
			if (property == null)
			{
				throw new ArgumentException("The control " + _typeName + " has no property " + pPropertyName);
			}
			if (pValue is string && property.PropertyType != typeof(string))
			{
				pValue = property.Converter.ConvertFromInvariantString((string)pValue);
			}
			try
			{
				property.SetValue(InnerControl, pValue);
			}
			catch (NotSupportedException)
			{
				// a property the control takes at design time only (Content.ContentPlaceHolderID): kept for the markup
				InnerControl.SetAttribute(pPropertyName, property.Converter.ConvertToInvariantString(pValue));
			}
		}

		/// <summary>
		/// The property is set by the template: the designer does not offer it.
		/// </summary>
		public void ExcludeProperty(string pPropertyName)
		{
			if (!_excludedProperties.Contains(pPropertyName))
			{
				_excludedProperties.Add(pPropertyName);
			}
		}

		public void IncludeProperty(string pPropertyName)
		{
			_excludedProperties.Remove(pPropertyName);
		}

		public void ExcludeAllControlProperties()
		{
			_excludeAllProperties = true;
		}

		public bool IsPropertyExcluded(string pPropertyName)
		{
			return _excludeAllProperties ? !_excludedProperties.Contains(pPropertyName) : _excludedProperties.Contains(pPropertyName);
		}
		#endregion

		#region Events
		/// <summary>
		/// The handler method of an event of the control in the page's class (the event is then handled).
		/// </summary>
		public Method GetEvent(string pEventName)
		{
			EventInfo eventInfo = GetEventInfo(pEventName);
			_events[pEventName] = true;
			ClassBuilder builder = GetClassBuilder();
			string methodName = Name + "_" + pEventName;
			Method method = builder.Methods[methodName];
			if (method == null)
			{
				method = new Method(Accessibility.Protected, methodName, "void");
				method.Parameters.Add(new Parameter("sender", "object"));
				method.Parameters[0].Name = "sender";
				ParameterInfo[] parameters = eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters();
				Parameter args = new Parameter("e", parameters[parameters.Length - 1].ParameterType.FullName);
				args.Name = "e";
				method.Parameters.Add(args);
				builder.Methods.Add(method);
			}
			return method;
		}

		public void SetEventEnabled(string pEventName, bool pEnabled)
		{
			GetEventInfo(pEventName);
			_events[pEventName] = pEnabled;
		}

		/// <summary>
		/// Adds the handlers of the events handled to the page's class; the tag of a control in a template of
		/// another control, which the page's code can't name, wires them (On{Event}).
		/// </summary>
		public void GenEvents()
		{
			foreach (KeyValuePair<string, bool> handled in new List<KeyValuePair<string, bool>>(_events))
			{
				if (!handled.Value)
				{
					continue;
				}
				Method method = GetEvent(handled.Key);
				EventInfo eventInfo = GetEventInfo(handled.Key);
				if (IsInsideTemplate)
				{
					InnerControl.SetAttribute("On" + handled.Key, method.Name);
					continue;
				}
				GetClassBuilder().EventHandlers.Add(new ClassEventHandler(Name, handled.Key, eventInfo.EventHandlerType.FullName, method.Name));
			}
		}

		private EventInfo GetEventInfo(string pEventName)
		{
			EventInfo eventInfo = InnerControl.GetType().GetEvent(pEventName);
			if (eventInfo == null)
			{
				throw new ArgumentException("The control " + _typeName + " has no event " + pEventName);
			}
			return eventInfo;
		}

		private ClassBuilder GetClassBuilder()
		{
			IItemControlTemplate page = _ownerTemplate.Item == null ? null : _ownerTemplate.Item.ItemTemplate as IItemControlTemplate;
			if (page == null || page.ClassBuilder == null)
			{
				throw new Exception("The control " + Name + " is not on a page whose class is generated yet");
			}
			return page.ClassBuilder;
		}
		#endregion

		/// <summary>
		/// Takes the control off the page (RequestDelete).
		/// </summary>
		public void Delete()
		{
			RequestDelete();
		}

		public void RequestDelete()
		{
			if (UIItem != null)
			{
				UIItem.RemoveControl(this);
			}
		}

		#region Conversion to markup
		/// <summary>
		/// The markup of the control and of the controls below it: a block for the control (related to its ID)
		/// holding the tags (OpenTag, CloseTag) and the designer's HTML around them (BeforeOpen, AfterOpen,
		/// InsideElementOpen, BeforeClose, AfterClose) as user blocks.
		/// </summary>
		public CodeBlock Convert()
		{
			UIItem item = UIItem;
			CodeBlock block = new CodeBlock(this);
			block.AddUser(TagPosition.BeforeOpen.ToString(), "Before " + Name).Source = item.GetHtmlBeforeOpen(this);

			string tag = MarkupWriter.GetTagName(InnerControl.GetType());
			CodeBlock openTag = block.AddItem(TagPosition.OpenTag.ToString(), "Open tag of " + Name);
			CodeBlock start = openTag.AddItem(1, "Start", "Tag and attributes");
			MarkupWriter writer = new MarkupWriter();
			start.Add("<{0} ID={1} runat=\"server\"{2}{3}", tag, Utils.Quote(Name), writer.GetAttributes(InnerControl), ControlExtensions.GetAttributes(InnerControl));
			CodeBlock inside = new CodeBlock(TagPosition.InsideElementOpen.ToString(), "Inside the open tag of " + Name, 2, 0, true);
			openTag.Add(inside);
			inside.Source = item.GetHtmlInsideElementOpen(this);
			openTag.AddItem(3, "End", "End of the open tag").Add(">");
			CodeBlock inner = openTag.AddItem(4, "Inner", "Inner properties");
			writer.AddInnerProperties(inner, InnerControl);

			block.AddUser(TagPosition.AfterOpen.ToString(), "After the open tag of " + Name).Source = item.GetHtmlAfterOpen(this);
			foreach (IControlInfo child in item.GetChildControls(_id))
			{
				////a control in a template of a field is written by the field
				if (!child.Excluded && !child.IsInsideTemplate)
				{
					block.Add(child.Convert());
				}
			}
			block.AddUser(TagPosition.BeforeClose.ToString(), "Before the close tag of " + Name).Source = item.GetHtmlBeforeClose(this);
			block.AddItem(TagPosition.CloseTag.ToString(), "Close tag of " + Name).AddItem(100, "End", "Close tag").Add("</{0}>", tag);
			block.AddUser(TagPosition.AfterClose.ToString(), "After " + Name).Source = item.GetHtmlAfterClose(this);
			PostConversion(block);
			return block;
		}

		/// <summary>
		/// Lets a kind of control change its markup.
		/// </summary>
		protected virtual void PostConversion(CodeBlock pCodeBlock)
		{
		}
		#endregion

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// Attributes of the markup of a control beyond its properties (event handlers: OnRowCommand="..."): kept in the
	/// attributes of a control that has them, else beside the control.
	/// </summary>
	public static class ControlExtensions
	{
		private static readonly ConditionalWeakTable<Control, Dictionary<string, string>> _attributes = new ConditionalWeakTable<Control, Dictionary<string, string>>();

		/// <summary>
		/// Sets the attribute of the control's tag; a null value takes it away.
		/// </summary>
		public static void SetAttribute(this Control pControl, string pName, string pValue)
		{
			IAttributeAccessor accessor = pControl is System.Web.UI.WebControls.WebControl || pControl is System.Web.UI.HtmlControls.HtmlControl ? pControl as IAttributeAccessor : null;
			if (accessor != null)
			{
				accessor.SetAttribute(pName, pValue);
				return;
			}
			Dictionary<string, string> attributes = _attributes.GetOrCreateValue(pControl);
			if (pValue == null)
			{
				attributes.Remove(pName);
			}
			else
			{
				attributes[pName] = pValue;
			}
		}

		/// <summary>
		/// The attributes set on the control (with a leading space each).
		/// </summary>
		public static string GetAttributes(Control pControl)
		{
			StringBuilder result = new StringBuilder();
			System.Web.UI.WebControls.WebControl webControl = pControl as System.Web.UI.WebControls.WebControl;
			System.Web.UI.HtmlControls.HtmlControl htmlControl = pControl as System.Web.UI.HtmlControls.HtmlControl;
			System.Web.UI.AttributeCollection collection = webControl != null ? webControl.Attributes : htmlControl != null ? htmlControl.Attributes : null;
			Dictionary<string, string> attributes;
			if (collection != null)
			{
				foreach (string name in collection.Keys)
				{
					AppendAttribute(result, name, collection[name]);
				}
			}
			else if (_attributes.TryGetValue(pControl, out attributes))
			{
				foreach (KeyValuePair<string, string> attribute in attributes)
				{
					AppendAttribute(result, attribute.Key, attribute.Value);
				}
			}
			IDataBindingsAccessor bindings = pControl as IDataBindingsAccessor;
			if (bindings != null && bindings.HasDataBindings)
			{
				foreach (object entry in bindings.DataBindings)
				{
					////Mono's collection hands out the entries of its table, .NET's the bindings
					DataBinding binding = entry is DictionaryEntry ? (DataBinding)((DictionaryEntry)entry).Value : (DataBinding)entry;
					result.AppendFormat(" {0}='<%# {1} %>'", binding.PropertyName, binding.Expression);
				}
			}
			return result.ToString();
		}

		private static void AppendAttribute(StringBuilder pResult, string pName, string pValue)
		{
			if (pValue != null)
			{
				pResult.AppendFormat(" {0}={1}", pName, Utils.Quote(System.Web.HttpUtility.HtmlAttributeEncode(pValue)));
			}
		}
	}

	/// <summary>
	/// Writes the properties of a live control as ASPX markup: the values that differ from those of a new
	/// control of its type as attributes (sub-properties hyphenated, Font-Bold), inner properties (styles,
	/// collections of fields or items, templates) as inner tags.
	/// </summary>
	internal class MarkupWriter
	{
		private readonly Dictionary<Type, object> _defaults = new Dictionary<Type, object>();

		public static string GetTagName(Type pType)
		{
			return AppDomainUtils.TagPrefixUtil.GetTagPrefix(pType) + ":" + pType.Name;
		}

		private object GetDefault(Type pType)
		{
			object result;
			if (!_defaults.TryGetValue(pType, out result))
			{
				result = pType.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(pType);
				_defaults[pType] = result;
			}
			return result;
		}

		private static bool IsHidden(PropertyDescriptor pProperty)
		{
			DesignerSerializationVisibilityAttribute visibility = (DesignerSerializationVisibilityAttribute)pProperty.Attributes[typeof(DesignerSerializationVisibilityAttribute)];
			return pProperty.Name == "ID" || visibility.Visibility == DesignerSerializationVisibility.Hidden || !pProperty.IsBrowsable && pProperty.IsReadOnly;
		}

		private static PersistenceMode GetMode(PropertyDescriptor pProperty)
		{
			PersistenceModeAttribute mode = (PersistenceModeAttribute)pProperty.Attributes[typeof(PersistenceModeAttribute)];
			return mode == null ? PersistenceMode.Attribute : mode.Mode;
		}

		private static bool IsSimple(PropertyDescriptor pProperty)
		{
			Type type = pProperty.PropertyType;
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || (pProperty.Converter.CanConvertTo(typeof(string))
				&& pProperty.Converter.CanConvertFrom(typeof(string)) && (!typeof(ICollection).IsAssignableFrom(type) || type.IsArray) && type != typeof(object));
		}

		private static bool IsContent(PropertyDescriptor pProperty)
		{
			DesignerSerializationVisibilityAttribute visibility = (DesignerSerializationVisibilityAttribute)pProperty.Attributes[typeof(DesignerSerializationVisibilityAttribute)];
			return visibility.Visibility == DesignerSerializationVisibility.Content;
		}

		/// <summary>
		/// The attributes (with a leading space each) of the values set on the object.
		/// </summary>
		public string GetAttributes(object pObject)
		{
			StringBuilder result = new StringBuilder();
			AddAttributes(result, pObject, GetDefault(pObject.GetType()), string.Empty);
			return result.ToString();
		}

		private void AddAttributes(StringBuilder pResult, object pObject, object pDefault, string pPrefix)
		{
			// by type: the instances of Mono's menu styles throw NotImplementedException from their own type descriptor
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(pObject.GetType()))
			{
				if (IsHidden(property) || GetMode(property) != PersistenceMode.Attribute)
				{
					continue;
				}
				object value;
				object defaultValue;
				try
				{
					value = property.GetValue(pObject);
					defaultValue = pDefault == null ? null : property.GetValue(pDefault);
				}
				catch (Exception)
				{
					continue;
				}
				if (value == null)
				{
					continue;
				}
				if (IsContent(property) && !IsSimple(property))
				{
					AddAttributes(pResult, value, defaultValue, pPrefix + property.Name + "-");
				}
				else if (!property.IsReadOnly && IsSimple(property))
				{
					string text = property.Converter.ConvertToInvariantString(value);
					string defaultText = defaultValue == null ? null : property.Converter.ConvertToInvariantString(defaultValue);
					if (text != defaultText && !(string.IsNullOrEmpty(text) && string.IsNullOrEmpty(defaultText)))
					{
						pResult.AppendFormat(" {0}{1}={2}", pPrefix, property.Name, Utils.Quote(System.Web.HttpUtility.HtmlAttributeEncode(text)));
					}
				}
			}
		}

		/// <summary>
		/// Adds the inner properties of the object: styles, collections and templates.
		/// </summary>
		public void AddInnerProperties(CodeBlock pBlock, object pObject)
		{
			object defaults = GetDefault(pObject.GetType());
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(pObject.GetType()))
			{
				PersistenceMode mode = GetMode(property);
				if (mode == PersistenceMode.Attribute || property.Name == "ID")
				{
					continue;
				}
				object value;
				try
				{
					value = property.GetValue(pObject);
				}
				catch (Exception)
				{
					continue;
				}
				if (value == null)
				{
					continue;
				}
				bool isDefault = mode == PersistenceMode.InnerDefaultProperty || mode == PersistenceMode.EncodedInnerDefaultProperty;
				if (value is TemplateBuilder)
				{
					pBlock.Add("<{0}>", property.Name);
					pBlock.Add(((TemplateBuilder)value).Text ?? string.Empty);
					pBlock.Add("</{0}>", property.Name);
				}
				else if (value is string)
				{
					if (((string)value).Length > 0)
					{
						pBlock.Add(System.Web.HttpUtility.HtmlEncode((string)value));
					}
				}
				else if (value is ICollection)
				{
					ICollection items = (ICollection)value;
					if (items.Count == 0 || value is ControlCollection)
					{
						continue;
					}
					CodeBlock target = pBlock;
					if (!isDefault)
					{
						pBlock.Add("<{0}>", property.Name);
						target = new CodeBlock(property.Name, property.Name);
						pBlock.Add(target);
					}
					foreach (object element in items)
					{
						AddElement(target, element);
					}
					if (!isDefault)
					{
						pBlock.Add("</{0}>", property.Name);
					}
				}
				else if (IsContent(property))
				{
					object defaultValue = defaults == null ? null : property.GetValue(defaults);
					StringBuilder attributes = new StringBuilder();
					AddAttributes(attributes, value, defaultValue, string.Empty);
					if (attributes.Length > 0)
					{
						pBlock.Add("<{0}{1} />", property.Name, attributes.ToString());
					}
				}
			}
		}

		private void AddElement(CodeBlock pBlock, object pElement)
		{
			Type type = pElement.GetType();
			string tag = typeof(Control).IsAssignableFrom(type) || type.Namespace == "System.Web.UI.WebControls" ? GetTagName(type) : type.Name;
			string attributes = GetAttributes(pElement);
			CodeBlock inner = new CodeBlock(type.Name, type.Name);
			AddInnerProperties(inner, pElement);
			if (inner.IsEmpty)
			{
				pBlock.Add("<{0}{1} />", tag, attributes);
				return;
			}
			pBlock.Add("<{0}{1}>", tag, attributes);
			pBlock.Add(inner);
			pBlock.Add("</{0}>", tag);
		}
	}

	/// <summary>
	/// Controls of a template (or of an item); removing one tells the listeners.
	/// </summary>
	public class ControlInfoCollection : Collection<IControlInfo>
	{
		private readonly Prj.ITemplate _owner;

		/// <summary>
		/// Puts the new control in the place of the old one.
		/// </summary>
		public void Replace(IControlInfo pOldControl, IControlInfo pNewControl)
		{
			int index = IndexOf(pOldControl);
			if (index < 0)
			{
				Add(pNewControl);
			}
			else
			{
				RemoveAt(index);
				Insert(index, pNewControl);
			}
		}

		public ControlInfoCollection(Prj.ITemplate pOwner)
		{
			_owner = pOwner;
		}

		public event ControlEventHandler ControlRemoved;

		public Prj.ITemplate Owner { get { return _owner; } }

		public IControlInfo this[Guid pID]
		{
			get
			{
				foreach (IControlInfo control in this)
				{
					if (control.ID == pID)
					{
						return control;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The control of the template known by that key.
		/// </summary>
		public IControlInfo FindByKey(string pControlKey)
		{
			foreach (IControlInfo control in this)
			{
				if (control.ControlKey == pControlKey)
				{
					return control;
				}
			}
			return null;
		}

		protected override void InsertItem(int pIndex, IControlInfo pItem)
		{
			if (Contains(pItem))
			{
				return;
			}
			base.InsertItem(pIndex, pItem);
			BaseTemplate template = _owner as BaseTemplate;
			if (template != null && template.Item is UIItem)
			{
				// a control of another template of the page may hold the name already; ASP.NET wants the IDs unique,
				// and C# a field named otherwise than the page's class
				ControlInfoCollection page = ((UIItem)template.Item).Controls;
				string name = pItem.Name;
				string className = Utils.ValidNetID(template.Item.Name);
				for (int i = 1; !page.Contains(pItem) && name != null && (name == className || new List<IControlInfo>(page).Exists(delegate(IControlInfo c) { return c.Name == name; })); i++)
				{
					name = pItem.Name + i;
				}
				pItem.Name = name;
				page.Add(pItem);
			}
		}

		protected override void RemoveItem(int pIndex)
		{
			IControlInfo control = this[pIndex];
			base.RemoveItem(pIndex);
			if (ControlRemoved != null)
			{
				ControlRemoved(this, new ControlEventArgs(control));
			}
		}
	}

	/// <summary>
	/// Orders controls by their Order, then by name.
	/// </summary>
	public class ControlInfoOrderComparer : IComparer<IControlInfo>
	{
		public int Compare(IControlInfo x, IControlInfo y)
		{
			int result = x.Order.CompareTo(y.Order);
			return result != 0 ? result : string.Compare(x.Name, y.Name, StringComparison.Ordinal);
		}
	}

	/// <summary>
	/// A user control (.ascx item of the project) placed on a page.
	/// </summary>
	public class UserControlInfo : ControlInfo
	{
		private Guid _userControlItemID;
		private BaseItem _userControlItem;

		public UserControlInfo(BaseTemplate pOwnerTemplate, BaseItem pUserControlItem, string pControlKey)
			: base(pOwnerTemplate, pControlKey, typeof(UserControl).FullName, typeof(UserControl).Assembly.GetName().Name, pControlKey)
		{
			if (pUserControlItem == null)
			{
				throw new ArgumentNullException("pUserControlItem");
			}
			_userControlItem = pUserControlItem;
			_userControlItemID = pUserControlItem.ID;
		}

		public Guid UserControlItemID
		{
			get { return _userControlItemID; }
			set { _userControlItemID = value; }
		}

		public BaseItem UserControlItem
		{
			get { return _userControlItem; }
		}

		/// <summary>
		/// Finds the item again when its ID was changed.
		/// </summary>
		public void CheckIntegrity()
		{
			if (_userControlItem != null && _userControlItem.ID == _userControlItemID)
			{
				return;
			}
			foreach (BaseItem item in OwnerTemplate.Project.Items)
			{
				if (item.ID == _userControlItemID)
				{
					_userControlItem = item;
					return;
				}
			}
			throw new Exception("The user control item of " + Name + " is not in the project");
		}
	}
}
