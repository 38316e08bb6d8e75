using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Templates.Attributes;
namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The group ID here is the same one IsIncluded's attribute carries, and every other symbol
	/// property names IsIncluded as its ParentSymbol, so IsIncluded gates the whole group.
	/// </summary>
	[SymbolDataObjectAttribute]
	[GroupAttribute("Navigation Options", ID="7ad87fb8-e2fa-4fbc-9dc9-9b628a5868c7")]
	public class NavigationItemSymbols : EldaLio.Framework.Templates.ISymbolObject, System.ComponentModel.INotifyPropertyChanged, IValidatable
	{
		/// <summary>
		/// All property values are read from and written to this collection by symbol name, as
		/// strings; it stays null when the parameterless constructor is used, so symbol-backed
		/// members then fail.
		/// </summary>
		protected SymbolCollection _symbols;
		/// <summary>
		/// Holds subscribers added through the PropertyChanged event's explicit accessors; it is
		/// null while nobody is subscribed.
		/// </summary>
		protected PropertyChangedEventHandler _propertyChanged;
		protected NavigationItem _template;

		/// <summary>
		/// Returns false here, so the constructor's SymbolObjectType check never throws unless a
		/// subclass overrides this.
		/// </summary>
		public virtual bool HasGlobalInstance 
		{
			get {return false;}
		}			
		public virtual Type GlobalInstanceType
		{
			get{ return null;}
		}
		/// <summary>
		/// Looks the symbol up by name through GetSymbol, so an unknown name fails in the same way
		/// as the collection indexer.
		/// </summary>
		public bool IsEnabled(string pSymbolName)
		{
			return this.GetSymbol(pSymbolName).Enabled;
		}
		public Symbol GetSymbol(string pSymbolName)
		{	
			return _symbols[pSymbolName];
		}            
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
		}	
		/// <summary>
		/// Expects pProperty to carry at least one SymbolAttribute, inherited ones included; with
		/// none, attrs[0] throws IndexOutOfRangeException. Only the first attribute found validates
		/// the value.
		/// </summary>
		public Errors Validate(PropertyInfo pProperty, object pValue)
		{
			if (pProperty==null)
				throw new ArgumentNullException("pProperty");	            

			SymbolAttribute[] attrs =(SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute),true);
			SymbolAttribute attr = attrs[0];
			Errors errs;
			errs = attr.Validate(pValue);
			return errs;
		}
		/// <summary>
		/// Returns an empty result, so at this level the object as a whole always passes
		/// validation.
		/// </summary>
		public virtual ValidationResult Validate()
		{
			ValidationResult rs = new ValidationResult();			
			return rs;
		}
		/// <summary>
		/// After the null check this returns null for any property, meaning no list of choices is
		/// offered here.
		/// </summary>
		public virtual IList GetDataSource(PropertyInfo pProperty)
		{			
			if (pProperty==null)
				throw new ArgumentNullException("pProperty");	            
			
			return null;
		}        
        /// <summary>
        /// The null check skips raising when there are no subscribers; the setters below call this
        /// only when the stored string actually changes.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, e);
		}
		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}	
        
		/// <summary>
		/// The required flags match the IsRequired settings on the attributes below: IsIncluded,
		/// MenuText and OrderNro are required, the rest are optional.
		/// </summary>
		public virtual void SetValueRequired()
		{
		
			this.GetSymbol("IsIncluded").ValueRequired = true;
			this.GetSymbol("MenuText").ValueRequired = true;
			this.GetSymbol("Group").ValueRequired = false;
			this.GetSymbol("Help").ValueRequired = false;
			this.GetSymbol("OrderNro").ValueRequired = true;
			this.GetSymbol("ImageName").ValueRequired = false;
			this.GetSymbol("Style").ValueRequired = false;

		}
		/// <summary>
		/// Leaves the symbol collection and template unset, so any property backed by a symbol
		/// needs the other constructor.
		/// </summary>
		public NavigationItemSymbols()
		{
		}
		public NavigationItemSymbols(SymbolCollection pCollection, NavigationItem pTemplate)
		{
			if (pCollection==null)
				throw new ArgumentNullException("pCollection");			
			if (pTemplate==null)
				throw new ArgumentNullException("pTemplate");

			_symbols = pCollection;
			_template = pTemplate;
			// Links the template back to this object before the required flags and
			// auto-calculation are applied.
			pTemplate.SymbolsObject = this;
			this.SetValueRequired();
			
			if (this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType==null)
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");				
			
			else	
			{	
					
				// Turns on auto-calculation for the four symbols whose attributes say
				// IsAutoCalculated=true; ImageName and OrderNro are left as entered.
				_symbols["MenuText"].EnableAutoCalculation();
				_symbols["Group"].EnableAutoCalculation();
				_symbols["Help"].EnableAutoCalculation();
				_symbols["Style"].EnableAutoCalculation();
			}
		}
		public NavigationItem Template
		{
			get { return _template; }
		}
		
		[BooleanSymbolAttribute("IsIncluded", "7ad87fb8-e2fa-4fbc-9dc9-9b628a5868c7", Label="Include in Menu (Navigation)", IsRequired=true)]
		public bool IsIncluded
		{
			get
			{
				// An unset or empty value counts as included, so new items appear in the menu by
				// default.
				if (_symbols["IsIncluded"].Value ==null || _symbols["IsIncluded"].Value =="")
					return true;
				// bool.Parse ignores case, so a stored "true" or "False" parses; any other text
				// throws FormatException.
				return bool.Parse(_symbols["IsIncluded"].Value);
			}
			set
			{	
				// bool.ToString gives "True" or "False", so a stored "true" differs from "True"
				// and is rewritten, which raises the event once.
				if (_symbols["IsIncluded"].Value !=value.ToString())
				{
					_symbols["IsIncluded"].Value = value.ToString();
					OnPropertyChanged("IsIncluded");
				}
			}	

		}
		
		[StringSymbolAttribute("MenuText", "", Label="Menu Text", IsRequired=true,IsAutoCalculated=true, Help="The text to appear in the menu.",ParentSymbol="IsIncluded")]
		public string MenuText
		{
			get
			{	
				// Null signals an excluded item, while a stored null on an included item comes
				// back as an empty string.
				if (this.IsIncluded==false)
					return null;
	        				
				if (_symbols["MenuText"].Value == null)
					return string.Empty;
				
				return _symbols["MenuText"].Value;
				
			}
			set
			{	
				// Setters throw while IsIncluded is false, so IsIncluded must be set to true
				// before any of the child options.
				if (this.IsIncluded==false)
					throw(new Exception("parentSymbol IsIncluded not enabled, no setting allowed"));

				if (value != null && value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());

				// String inequality compares contents, so assigning the same text neither writes
				// nor raises PropertyChanged.
				if (_symbols["MenuText"].Value != value)
				{
					_symbols["MenuText"].Value = value;
					OnPropertyChanged("MenuText");
				}
			}	
		}
		/// <summary>
		/// Reads and writes the symbol's auto-calculation flag directly and raises no
		/// PropertyChanged event, unlike the value setters.
		/// </summary>
		public bool MenuTextIsAutoCalculated
		{
			get
			{
				return _symbols["MenuText"].IsAutoCalculated;
			}
			set
			{
				_symbols["MenuText"].IsAutoCalculated = value;
			}
		}

		
		[StringSymbolAttribute("Group", "", Label="Option Group", IsAutoCalculated=true, Help="The name of the sub menu item. Leaving this blank will make it a top node item. Putting a slash will create a submenu. E.g Browse/Security will put it in a submenu security",ParentSymbol="IsIncluded")]
		public string Group
		{
			// Same pattern as MenuText: null when excluded, otherwise the stored text with null
			// turned into an empty string.
			get
			{	
				if (this.IsIncluded==false)
					return null;
	        				
				if (_symbols["Group"].Value == null)
					return string.Empty;
				
				return _symbols["Group"].Value;
				
			}
			set
			{	
				if (this.IsIncluded==false)
					throw(new Exception("parentSymbol IsIncluded not enabled, no setting allowed"));

				if (value != null && value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());

				if (_symbols["Group"].Value != value)
				{
					_symbols["Group"].Value = value;
					OnPropertyChanged("Group");
				}
			}	
		}
		public bool GroupIsAutoCalculated
		{
			get
			{
				return _symbols["Group"].IsAutoCalculated;
			}
			set
			{
				_symbols["Group"].IsAutoCalculated = value;
			}
		}

		
		[StringSymbolAttribute("Help", "", Label="Menu Help",IsAutoCalculated=true,ParentSymbol="IsIncluded")]
		public string Help
		{
			// Same pattern as MenuText: null when excluded, otherwise the stored text with null
			// turned into an empty string.
			get
			{	
				if (this.IsIncluded==false)
					return null;
	        				
				if (_symbols["Help"].Value == null)
					return string.Empty;
				
				return _symbols["Help"].Value;
				
			}
			set
			{	
				if (this.IsIncluded==false)
					throw(new Exception("parentSymbol IsIncluded not enabled, no setting allowed"));

				if (value != null && value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());

				if (_symbols["Help"].Value != value)
				{
					_symbols["Help"].Value = value;
					OnPropertyChanged("Help");
				}
			}	
		}
		public bool HelpIsAutoCalculated
		{
			get
			{
				return _symbols["Help"].IsAutoCalculated;
			}
			set
			{
				_symbols["Help"].IsAutoCalculated = value;
			}
		}

		
		[NumericSymbolAttribute("OrderNro", "", Label="Order", IsRequired=true,Help="You can use this Template option to change the position Menu Items. The default value is 10 so initially, items will have no special sorting. For moving this item up please use a small number and higher numbers to move it down.",ParentSymbol="IsIncluded")]
		public int OrderNro
		{
			get
			{
				// int.MinValue stands for an excluded item, because an int cannot be null.
				if (this.IsIncluded==false)
					return int.MinValue;
				
				// An empty or unset value yields 10; for example a stored "3" returns 3 and sorts
				// ahead of items left at the default, while non-numeric text makes int.Parse
				// throw.
				if (_symbols["OrderNro"].Value == null || _symbols["OrderNro"].Value == string.Empty)
					return int.Parse("10");
				
				return int.Parse(_symbols["OrderNro"].Value);
			}
			set
			{	
				if (this.IsIncluded==false)
					throw(new Exception("parentSymbol IsIncluded not enabled, no setting allowed"));

				// The number is compared in its string form, so setting 10 when the symbol is
				// empty still stores "10" and raises the event.
				if (_symbols["OrderNro"].Value !=value.ToString())
				{
					_symbols["OrderNro"].Value = value.ToString();
					OnPropertyChanged("OrderNro");
				}					
			}	
		}

		
		[StringSymbolAttribute("ImageName", "", Label="Item image in menu", Help="Enter the name of an image you want to add to the menu item",ParentSymbol="IsIncluded")]
		public string ImageName
		{
			// Same pattern as MenuText: null when excluded, otherwise the stored text with null
			// turned into an empty string.
			get
			{	
				if (this.IsIncluded==false)
					return null;
	        				
				if (_symbols["ImageName"].Value == null)
					return string.Empty;
				
				return _symbols["ImageName"].Value;
				
			}
			set
			{	
				if (this.IsIncluded==false)
					throw(new Exception("parentSymbol IsIncluded not enabled, no setting allowed"));

				if (value != null && value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());

				if (_symbols["ImageName"].Value != value)
				{
					_symbols["ImageName"].Value = value;
					OnPropertyChanged("ImageName");
				}
			}	
		}

		
		[StringSymbolAttribute("Style", "", Label="Item Style ", IsAutoCalculated=true,ParentSymbol="IsIncluded")]
		public string Style
		{
			// Same pattern as MenuText: null when excluded, otherwise the stored text with null
			// turned into an empty string.
			get
			{	
				if (this.IsIncluded==false)
					return null;
	        				
				if (_symbols["Style"].Value == null)
					return string.Empty;
				
				return _symbols["Style"].Value;
				
			}
			set
			{	
				if (this.IsIncluded==false)
					throw(new Exception("parentSymbol IsIncluded not enabled, no setting allowed"));

				if (value != null && value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());

				if (_symbols["Style"].Value != value)
				{
					_symbols["Style"].Value = value;
					OnPropertyChanged("Style");
				}
			}	
		}
		/// <summary>
		/// Like the other auto-calculation flags, this writes straight to the symbol without
		/// raising PropertyChanged.
		/// </summary>
		public bool StyleIsAutoCalculated
		{
			get
			{
				return _symbols["Style"].IsAutoCalculated;
			}
			set
			{
				_symbols["Style"].IsAutoCalculated = value;
			}
		}
	}
}
