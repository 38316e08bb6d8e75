/*
 * Holds the editable settings of an ASP.NET page template as typed properties over a
 * SymbolCollection. Each property reads and writes one symbol's string Value under its own name,
 * and it raises PropertyChanged only when the stored text actually changes. The full constructor
 * wires this object to its BasePageTemplate, marks which symbols need a value, and turns on
 * auto-calculation for four symbols. SetGlobalSymbol then links BaseClass, PageTheme and
 * EncryptViewState to the matching symbols of a GlobalBasePageTemplateSymbols instance. Getters
 * substitute a default when a symbol holds no value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Xml.Schema;
using System.Xml.Serialization;

using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using System.DirectoryServices;
using System.Reflection;
using System.Text.RegularExpressions;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// Both Group IDs reappear as the second argument of the symbol attributes below. PageType
	/// through NameSpace carry the Page Options ID, while Debug, Trace and EncryptViewState carry
	/// the Page Settings ID.
	/// </summary>
	[Group("Page Settings", ID = "0ed07af9-b75a-4526-b4e3-0284bac3b9fb", IsVisible = true)]
	[Group("Page Options", ID = "54adae6c-239f-49f5-a5d8-5b58f7c32498")]
	[SymbolDataObject]
	public class BasePageTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		#region Variables

		/// <summary>
		/// Backing store for every symbol property. Each property indexes it by a fixed name, and
		/// SetValueRequired touches all nine of those names.
		/// </summary>
		protected SymbolCollection _symbols;
		/// <summary>
		/// Stays null until the GlobalSymbols setter or SetGlobalSymbol assigns it.
		/// </summary>
		private GlobalBasePageTemplateSymbols _globalSymbols;
		/// <summary>
		/// Delegate behind the custom PropertyChanged accessors. It is null while nobody
		/// subscribes.
		/// </summary>
		protected PropertyChangedEventHandler _propertyChanged;
		/// <summary>
		/// Assigned by the full constructor. Title's getter reads through it for its fallback
		/// value.
		/// </summary>
		protected BasePageTemplate _template;

		#endregion

		#region Automatic Properties

		public GlobalBasePageTemplateSymbols GlobalSymbols
		{
			get { return _globalSymbols; }
			// Plain assignment starts no inheritance; only SetGlobalSymbol links the three global
			// symbols.
			set { _globalSymbols = value; }
		}

		/// <summary>
		/// Returns true here, which makes the full constructor demand that the template's TplInfo
		/// names a SymbolObjectType.
		/// </summary>
		public virtual bool HasGlobalInstance
		{
			get { return true; }
		}

		/// <summary>
		/// Names the type that SetGlobalSymbol casts its argument to.
		/// </summary>
		public virtual Type GlobalInstanceType
		{
			get { return typeof(GlobalBasePageTemplateSymbols); }
		}

		#endregion

		#region ISymbolObject Members

		public bool IsEnabled(string pSymbolName)
		{
			return GetSymbol(pSymbolName).Enabled;
		}

		/// <summary>
		/// Plain indexer lookup with no check of its own. IsEnabled, SetValueRequired and
		/// SetGlobalSymbol all go through it.
		/// </summary>
		public Symbol GetSymbol(string pSymbolName)
		{
			return _symbols[pSymbolName];
		}

		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			// A global object of any other type makes this cast throw InvalidCastException.
			_globalSymbols = (GlobalBasePageTemplateSymbols)pGlobalSymbolObject;

			// Only the three symbols whose attributes set IsGlobal are linked to their global
			// counterparts; the other six keep purely local values.
			GetSymbol("BaseClass").InheritanceStart(_globalSymbols.GetSymbol("BaseClass"));
			GetSymbol("PageTheme").InheritanceStart(_globalSymbols.GetSymbol("PageTheme"));
			GetSymbol("EncryptViewState").InheritanceStart(_globalSymbols.GetSymbol("EncryptViewState"));
		}

		#endregion

		#region IValidatable Members

		public Errors Validate(System.Reflection.PropertyInfo pProperty, object pValue)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			else
			{
				// Inherited attributes count too. The property must carry at least one
				// SymbolAttribute, otherwise indexing the empty array throws
				// IndexOutOfRangeException.
				SymbolAttribute[] mbrAttribute = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
				SymbolAttribute symAtt = mbrAttribute[0];

				// Only the first attribute found decides the result, so the checks come from the
				// attribute rather than from this class.
				return symAtt.Validate(pValue);
			}
		}

		/// <summary>
		/// Returns a fresh result with nothing added to it. The method is virtual, so subclasses
		/// can report errors that span several symbols.
		/// </summary>
		public virtual ValidationResult Validate()
		{
			ValidationResult res = new ValidationResult();
			return res;
		}

		/// <summary>
		/// Supplies no list of choices for any property, yet still throws for a null property.
		/// </summary>
		public virtual IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");
			else
				return null;
		}
		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Invokes subscribers synchronously on the calling thread, passing this object as sender.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, e);
			}
		}

		/// <summary>
		/// Every setter passes its own property name as a literal, so renaming a property means
		/// updating that string too.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged((new PropertyChangedEventArgs(propertyName)));
		}


		/// <summary>
		/// Explicit accessors keep handlers in _propertyChanged, which is where OnPropertyChanged
		/// looks for them.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}


		#endregion

		/// <summary>
		/// Marks UseMasterPage, Debug, Trace and EncryptViewState as needing a value and the other
		/// five as optional. The full constructor calls it right after _symbols is assigned, since
		/// every line reads through that field.
		/// </summary>
		public virtual void SetValueRequired()
		{
			GetSymbol("PageType").ValueRequired = false;
			GetSymbol("UseMasterPage").ValueRequired = true;
			GetSymbol("BaseClass").ValueRequired = false;
			GetSymbol("Title").ValueRequired = false;
			GetSymbol("PageTheme").ValueRequired = false;
			GetSymbol("NameSpace").ValueRequired = false;
			GetSymbol("Debug").ValueRequired = true;
			GetSymbol("Trace").ValueRequired = true;
			GetSymbol("EncryptViewState").ValueRequired = true;

		}

		#region Constructors

		///<summary>
		///Constructor 
		///</summary>
		public BasePageTemplateSymbols()
		{
		}

		///<summary>
		///Constructor 
		///</summary>
		public BasePageTemplateSymbols(SymbolCollection pCollection, BasePageTemplate pTemplate)
		{
			//Validate parameters

			if (pCollection == null)
				throw new ArgumentNullException("pCollection");
			if (pTemplate == null)
				throw new ArgumentNullException("pTemplate");

			//Assign the passed parameters to the local variables 
			_symbols = pCollection;
			// _symbols is assigned before SetValueRequired runs, because that method reads every
			// symbol through it.
			_template = pTemplate;

			//Template first needs to set its symbol object to the current symbolobject
			_template.SymbolsObject = this;

			SetValueRequired();

			// HasGlobalInstance is virtual, so a subclass returning false skips this check. Here
			// it is true, so a template whose TplInfo lacks a SymbolObjectType is rejected,
			// although it has already been handed this object as SymbolsObject.
			if (HasGlobalInstance && (_template.TplInfo.SymbolObjectType == null))
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");

			//Symbols whose value can be calculated are set as auto calculated.
			_symbols["UseMasterPage"].EnableAutoCalculation();
			// Auto-calculation goes to UseMasterPage, BaseClass, Title and NameSpace, the same
			// four symbols that expose an IsAutoCalculated property below.
			_symbols["BaseClass"].EnableAutoCalculation();
			_symbols["Title"].EnableAutoCalculation();
			_symbols["NameSpace"].EnableAutoCalculation();
		}

		#endregion
		#region Properties
		///<summary>
		///Template property 
		///</summary>
		public BasePageTemplate Template
		{
			// Null after the parameterless constructor unless a subclass assigns _template.
			get { return _template; }
		}
		#endregion
		#region Properties

		///<summary>
		///The type of page or control you want to create. You can also change from one to the other. Standard Page is a Aps.net page that is accessible via a normal link.
		///</summary>
		[EnumSymbol("PageType", "54adae6c-239f-49f5-a5d8-5b58f7c32498",
		Label = "Page Type", Help = "The type of page or control you want to create. You can also change from one to the other. Standard Page is a Aps.net page that is accessible via a normal link.")]
		public BasePageTemplateSymbols.PageTypeEnum? PageType
		{
			get
			{
				// Empty or null text reads as StandardPage. Any other text goes to Enum.Parse,
				// which is case-sensitive here and throws ArgumentException on an unknown name.
				if (String.IsNullOrEmpty(_symbols["PageType"].Value))
					return BasePageTemplateSymbols.PageTypeEnum.StandardPage;
				else
				{
					BasePageTemplateSymbols.PageTypeEnum value =
						(BasePageTemplateSymbols.PageTypeEnum)Enum.Parse(typeof(BasePageTemplateSymbols.PageTypeEnum), _symbols["PageType"].Value);
					return value;
				}
			}
			set
			{
				// The nullable value is cast to the plain enum, so assigning null throws
				// InvalidOperationException. Otherwise the member name is compared with the stored
				// text, for example UserControl against "UserControl", and only a difference
				// writes and notifies.
				if (_symbols["PageType"].Value !=
					Enum.GetName(typeof(BasePageTemplateSymbols.PageTypeEnum), (BasePageTemplateSymbols.PageTypeEnum)value))
				{
					_symbols["PageType"].Value =
						Enum.GetName(typeof(BasePageTemplateSymbols.PageTypeEnum), (BasePageTemplateSymbols.PageTypeEnum)value);
					// Raised after the symbol is updated, so handlers reading PageType already see
					// the new value.
					OnPropertyChanged("PageType");
				}
			}

		}

		///<summary>
		///If you check this item then this page will become the content part in the masterpage that you have defined in the project.
		///</summary>
		[BooleanSymbol("UseMasterPage", "54adae6c-239f-49f5-a5d8-5b58f7c32498", Label = "Use Master Page?",
		IsRequired = true, IsAutoCalculated = true, Help = "If you check this item then this page will become the content part in the masterpage that you have defined in the project.")]
		public bool UseMasterPage
		{
			get
			{
				// Empty means true. Boolean.Parse ignores case but the setter compares against
				// bool.ToString output. So a stored "true" that is set to true is rewritten as
				// "True" and raises PropertyChanged once.
				if (String.IsNullOrEmpty(_symbols["UseMasterPage"].Value))
					return true;
				else
					return (Boolean.Parse(_symbols["UseMasterPage"].Value));
			}
			set
			{
				if (_symbols["UseMasterPage"].Value != value.ToString())
				{
					_symbols["UseMasterPage"].Value = value.ToString();
					OnPropertyChanged("UseMasterPage");
				}
			}
		}
		/// <summary>
		/// Exposes the symbol's auto-calculation flag directly, with no change notification.
		/// </summary>
		public bool UseMasterPageIsAutoCalculated
		{
			get { return _symbols["UseMasterPage"].IsAutoCalculated; }
			set { _symbols["UseMasterPage"].IsAutoCalculated = value; }
		}


		///<summary>
		///From what class should this Item derive from? This option is autocalculated but you can also override
		///</summary>
		[StringSymbol("BaseClass", "54adae6c-239f-49f5-a5d8-5b58f7c32498", Label = "Base Class",
		IsGlobal = true, IsAutoCalculated = true, Help = "From what class should this Item derive from? This option is autocalculated but you can also override",HasDefaultValue = true)]
		public string BaseClass
		{
			get
			{
				// Only null falls back to System.Web.UI.Page; an empty string is returned
				// unchanged.
				if (_symbols["BaseClass"].Value == null)
					return "System.Web.UI.Page";
				else
					return (_symbols["BaseClass"].Value);
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
				// String inequality compares by ordinal value, so a change in letter case alone
				// counts as a change and notifies.
				if (_symbols["BaseClass"].Value != value)
				{
					_symbols["BaseClass"].Value = value;
					OnPropertyChanged("BaseClass");
				}
			}
		}
		public bool BaseClassIsAutoCalculated
		{
			get { return _symbols["BaseClass"].IsAutoCalculated; }
			set { _symbols["BaseClass"].IsAutoCalculated = value; }
		}


		///<summary>
		///By default the Generated Web Page will use as a Title the Item Description if available, else the Project Item Name. You can stop this autocalculation and provider your own custom value.
		///</summary>
		[StringSymbol("Title", "54adae6c-239f-49f5-a5d8-5b58f7c32498", Label = "Title of the Page", IsAutoCalculated = true,
			Help = "By default the Generated Web Page will use as a Title the Item Description if available, else the Project Item Name. You can stop this autocalculation and provider your own custom value.",
			HasDefaultValue = true)]
		public string Title
		{
			get
			{
				// With no stored title, the template Item's name is used, which needs the template
				// set by the full constructor.
				if (_symbols["Title"].Value == null)
					return Template.Item.Name;
				else
					return (_symbols["Title"].Value);
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
				if (_symbols["Title"].Value != value)
				{
					_symbols["Title"].Value = value;
					OnPropertyChanged("Title");
				}
			}
		}
		public bool TitleIsAutoCalculated
		{
			get { return _symbols["Title"].IsAutoCalculated; }
			set { _symbols["Title"].IsAutoCalculated = value; }
		}


		///<summary>
		///The Theme that will be assigned to this page.
		///</summary>
		[StringSymbol("PageTheme", "54adae6c-239f-49f5-a5d8-5b58f7c32498", Label = "Page Theme",
			IsGlobal = true, HasDefaultValue = true)]
		public string PageTheme
		{
			get
			{
				// Only null falls back to EldaLioTheme; empty text is kept as is.
				if (_symbols["PageTheme"].Value == null)
					return "EldaLioTheme";
				else
					return (_symbols["PageTheme"].Value);
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
				if (_symbols["PageTheme"].Value != value)
				{
					_symbols["PageTheme"].Value = value;
					OnPropertyChanged("PageTheme");
				}
			}
		}


		/// <summary>
		/// The Pages Namespace of the Generated web application
		/// </summary>
		[StringSymbol("NameSpace", "54adae6c-239f-49f5-a5d8-5b58f7c32498", Label = "Pages Namespace", IsAutoCalculated = true)]
		public string NameSpace
		{
			get
			{
				// Null reads as an empty string, so this getter does not return null.
				if (_symbols["NameSpace"].Value == null)
					return string.Empty;
				else
					return (_symbols["NameSpace"].Value);
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
				if (_symbols["NameSpace"].Value != value)
				{
					_symbols["NameSpace"].Value = value;
					OnPropertyChanged("NameSpace");
				}
			}
		}
		public bool NameSpaceIsAutoCalculated
		{
			get { return _symbols["NameSpace"].IsAutoCalculated; }
			set { _symbols["NameSpace"].IsAutoCalculated = value; }
		}


		///<summary>
		///Shows Debug Information when an error ocurrs.
		///</summary>
		[BooleanSymbol("Debug", "0ed07af9-b75a-4526-b4e3-0284bac3b9fb", Label = "Debug Page",
		IsRequired = true, Help = "Shows Debug Information when an error ocurrs.")]
		public bool Debug
		{
			get
			{
				// Empty means true for Debug.
				if (String.IsNullOrEmpty(_symbols["Debug"].Value))
					return true;
				else
					return (Boolean.Parse(_symbols["Debug"].Value));
			}
			set
			{
				if (_symbols["Debug"].Value != value.ToString())
				{
					_symbols["Debug"].Value = value.ToString();
					OnPropertyChanged("Debug");
				}
			}
		}


		///<summary>
		///Should trace information be added to the Page?
		///</summary>
		[BooleanSymbol("Trace", "0ed07af9-b75a-4526-b4e3-0284bac3b9fb", Label = "Trace Page",
		IsRequired = true, Help = "Should trace information be added to the Page?")]
		public bool Trace
		{
			get
			{
				// Empty means false for Trace, the opposite default to Debug.
				if (String.IsNullOrEmpty(_symbols["Trace"].Value))
					return false;
				else
					return (Boolean.Parse(_symbols["Trace"].Value));
			}
			set
			{
				if (_symbols["Trace"].Value != value.ToString())
				{
					_symbols["Trace"].Value = value.ToString();
					OnPropertyChanged("Trace");
				}
			}
		}

		///<summary>
		///Please read: http://msdn.microsoft.com/asp.net/default.aspx?pull=/library/en-us/dnaspp/html/viewStateEncryp.asp for details.
		///</summary>
		public enum EncryptViewStateEnum
		{
			/// <summary>
			/// Members are stored as their names, so renaming one stops saved text using the old
			/// name from parsing.
			/// </summary>
			Always,
			Auto,
			Never
		}

		/// <summary>
		/// IsGlobal here matches SetGlobalSymbol, which links this symbol to the global object's
		/// EncryptViewState.
		/// </summary>
		[EnumSymbol("EncryptViewState", "0ed07af9-b75a-4526-b4e3-0284bac3b9fb", Label = "Encrypt page viewstate",
		IsRequired = true, IsGlobal = true, Help = "Please read: http://msdn.microsoft.com/asp.net/default.aspx?pull=/library/en-us/dnaspp/html/viewStateEncryp.asp for details.")]
		public BasePageTemplateSymbols.EncryptViewStateEnum EncryptViewState
		{
			get
			{
				// Empty or null text reads as Auto.
				if (String.IsNullOrEmpty(_symbols["EncryptViewState"].Value))
					return BasePageTemplateSymbols.EncryptViewStateEnum.Auto;
				else
				{
					BasePageTemplateSymbols.EncryptViewStateEnum value =
						(BasePageTemplateSymbols.EncryptViewStateEnum)Enum.Parse(typeof(BasePageTemplateSymbols.EncryptViewStateEnum), _symbols["EncryptViewState"].Value);
					return value;
				}
			}
			set
			{
				// Enum.GetName returns null for a number outside the enum, such as
				// (EncryptViewStateEnum)5. The symbol is then set to null and the getter reports
				// Auto.
				if (_symbols["EncryptViewState"].Value !=
					Enum.GetName(typeof(BasePageTemplateSymbols.EncryptViewStateEnum), value))
				{
					_symbols["EncryptViewState"].Value =
						Enum.GetName(typeof(BasePageTemplateSymbols.EncryptViewStateEnum), value);
					OnPropertyChanged("EncryptViewState");
				}
			}

		}

		#endregion

		/// <summary>
		/// Page and Control type to generate
		/// </summary>
		public enum PageTypeEnum
		{
			/// <summary>
			/// Stored by name in the PageType symbol, so member names must stay stable.
			/// </summary>
			StandardPage,
			UserControl
		}
	}
}
