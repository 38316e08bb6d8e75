/*
 * Exposes the site map template's options as typed properties: an activation flag, a root node
 * label, a navigation-editor action and an ordered list of menu groups. Every value is stored as a
 * string in a SymbolCollection and looked up by symbol name. The constructor binds the collection
 * and the template, registers itself as the template's SymbolsObject, then marks which symbols
 * need a value. Getters replace a missing stored string with a default. Setters write only when
 * the string differs, then raise PropertyChanged. The nested item class reaches its own values
 * through the child node at its index in the parent symbol.
 */
using System;
using System.Data.SqlClient ;
using System.Collections ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.Reflection ;
using System.Text.RegularExpressions;

using static EldaLio.Framework.Utils;
using EldaLio.Framework.Generic ;
using EldaLio.Framework.Templates ;
using EldaLio.Framework.Prj ;
using EldaLio.Framework.DataSource ;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// This group ID is repeated in the IsActive, RootItemLabel and MenuGroupOrder attributes,
	/// which places them in the "Menu Items" group.
	/// </summary>
	[GroupAttribute("Menu Items", ID="fc81b65c-e1b0-4599-ba45-7d43e09b1e8e")]
	[SymbolDataObject()]
	public class SiteMapSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		#region Attributes

		protected SymbolCollection _symbols = null ;
		/// <summary>
		/// The explicit delegate field behind the custom event accessors lets OnPropertyChanged
		/// invoke the subscribers directly.
		/// </summary>
		protected PropertyChangedEventHandler _propertyChanged ;
		protected SiteMap _template = null ;

		#endregion

		public virtual bool HasGlobalInstance
		{
			get	{ return false ;}
		}
		public virtual Type GlobalInstanceType
		{
			get	{ return null ;}
		}

		public bool IsEnabled(string pSymbolName)
		{
			return GetSymbol(pSymbolName).Enabled ;
		}
		public Symbol GetSymbol(string pSymbolName)
		{
			return _symbols[pSymbolName] ;
		}
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{}

		/// <summary>
		/// Delegates to the first SymbolAttribute on the property (inherited ones count); the
		/// property must carry one, or indexing the empty array throws IndexOutOfRangeException.
		/// </summary>
		public Errors Validate(PropertyInfo pProperty,object pValue)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			SymbolAttribute[] symRef = (SymbolAttribute[]) pProperty.GetCustomAttributes(typeof(SymbolAttribute),true) ;
			SymbolAttribute symAttribute = symRef[0] ;

			Errors Errors = symAttribute.Validate(pValue) ;
			return Errors ;
		}

		public virtual ValidationResult Validate()
		{
			ValidationResult _result = new ValidationResult() ;

			// RootItemLabel's getter turns null into "Home", so this error appears only when an
			// empty string is stored.
			if (string.IsNullOrEmpty(RootItemLabel))
				_result.AddError(this.Template , "Template Option:[RootItemLabel] - 'Label of root node' is required.");

			return _result ;
		}

		/// <summary>
		/// No property here has a pick-list, so the result is null for any non-null property.
		/// </summary>
		public virtual IList GetDataSource(PropertyInfo pProperty)
		{

			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			return null ;
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, e) ;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName)) ;
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value ; }
			remove { _propertyChanged -= value ; }
		}

		/// <summary>
		/// The constructor calls this after _symbols is assigned, so each listed name must resolve
		/// through GetSymbol. Because it is virtual, an override runs before a subclass constructor
		/// body.
		/// </summary>
		public virtual void SetValueRequired()
		{
			GetSymbol("IsActive").ValueRequired = false ;
			GetSymbol("RunNavigationEditor").ValueRequired = false ;
			GetSymbol("RootItemLabel").ValueRequired = true ;
			GetSymbol("MenuGroupOrder").ValueRequired = false ;
			GetSymbol("GroupOption").ValueRequired = true ;
			GetSymbol("OrderNo").ValueRequired = true ;
		}

		public SiteMapSymbols(){}
		public SiteMapSymbols(SymbolCollection pCollection ,SiteMap pTemplate)
		{
			if(pCollection == null)	
				throw new ArgumentNullException("pCollection") ;		
			if(pTemplate == null)	
				throw new ArgumentNullException("pTemplate") ;		

			// The collection must be stored before SetValueRequired runs, because that method
			// reads symbols through it.
			_symbols = pCollection ;
			_template = pTemplate ;
			pTemplate.SymbolsObject = this;

			SetValueRequired();
			// HasGlobalInstance is false here, so the check runs only in subclasses that override
			// it.
			if(HasGlobalInstance) 
			{	
				if (pTemplate.TplInfo.SymbolObjectType == null)
					throw new System.ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
		}
		public SiteMap Template {get {return _template;}}

		[BooleanSymbol("IsActive","fc81b65c-e1b0-4599-ba45-7d43e09b1e8e", Label="Activated")]
		public Boolean? IsActive
		{
			// Null or empty means active. Any other text goes through bool.Parse, which accepts
			// "True" or "false" in any case and throws FormatException for other text.
			get	
			{	if (string.IsNullOrEmpty(_symbols["IsActive"].Value))
				return true;
			
			return bool.Parse(_symbols["IsActive"].Value);
			}
			set
			{
				// Stored as "True" or "False"; the comparison first avoids a write and a change
				// event when the value is unchanged.
				if (_symbols["IsActive"].Value != value.Value.ToString())
				{
					_symbols["IsActive"].Value = value.Value.ToString();
					this.OnPropertyChanged("IsActive");					
				}
			}
		}
		
		/// <summary>
		/// Shown under IsActive; clicking it forwards to the template's menu editor.
		/// </summary>
		[ActionSymbol("RunNavigationEditor", "", Label="Run the navigation Editor", Help="Click on the link to run the navigation editor.", ParentSymbol="IsActive")]
		public void RunNavigationEditor()
		{
			Template.RunMenuEditor();

		}
		[StringSymbol("RootItemLabel","fc81b65c-e1b0-4599-ba45-7d43e09b1e8e", Label="Label of root node", HasDefaultValue=true, IsRequired=true)]
		public string RootItemLabel
		{
			get	
			{
				// Only null gets the "Home" default; an empty string is returned as is.
				if (_symbols["RootItemLabel" ].Value == null)
					return "Home";
						
				return _symbols["RootItemLabel"].Value; 
			}
	
			set 
			{
				if (value != null)
					if (value.Length > int.MaxValue)
						throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");
			
				if (_symbols["RootItemLabel"].Value != value)
				{
					_symbols["RootItemLabel"].Value = value ;
					OnPropertyChanged("RootItemLabel") ;
				}
			}
		}

		[CollectionSymbol("MenuGroupOrder","fc81b65c-e1b0-4599-ba45-7d43e09b1e8e", Label="Menu group order definition", Help="Here you can define the grouping order of the menu group options")]
		public SymbolItemCollection<MenuGroupOrderItem> MenuGroupOrder
		{
			get
			{
				// The wrapper is built once over the "MenuGroupOrder" symbol and the template, and
				// later reads return the same instance.
				if(_MenuGroupOrder == null)
					_MenuGroupOrder = new SymbolItemCollection<MenuGroupOrderItem>(_symbols["MenuGroupOrder"], this.Template);
				return  _MenuGroupOrder;
			}
		}
		private SymbolItemCollection<MenuGroupOrderItem> _MenuGroupOrder;

		/// <summary>
		/// An item keeps no values of its own: each accessor reaches Parent.Children[Index], so its
		/// position in the collection picks its symbol node.
		/// </summary>
		public class MenuGroupOrderItem : SymbolItem, ISymbolObject
		{
		
			/// <summary>
			/// Every item shows as "Collection Item", whatever its group text or order.
			/// </summary>
			public override string ToString()
			{
				if (string.IsNullOrEmpty("Collection Item"))
					return "--- Unknown Value ---" ;
				
				return "Collection Item" ;
			}

			public virtual bool HasGlobalInstance
			{
				get	{ return false ;}
			}
			public virtual Type GlobalInstanceType
			{
				get	{ return null ;}
			}

			public bool IsEnabled(string pSymbolName)
			{
				return GetSymbol(pSymbolName).Enabled ;
			}
			/// <summary>
			/// Names are resolved inside this item's own node, not in the top-level collection.
			/// </summary>
			public Symbol GetSymbol(string pSymbolName)
			{
				Symbol parentSym = this.Parent.Children[this.Index] ;

				return parentSym.Children[pSymbolName] ;
			}
			public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
			{}

			public Errors Validate(PropertyInfo pProperty,object pValue)
			{
				if (pProperty == null)
					throw new ArgumentNullException("pProperty");

				SymbolAttribute[] symRef = (SymbolAttribute[]) pProperty.GetCustomAttributes(typeof(SymbolAttribute),true) ;
				SymbolAttribute symAttribute = symRef[0] ;

				Errors Errors = symAttribute.Validate(pValue) ;
				return Errors ;
			}

			/// <summary>
			/// Items have no cross-field checks, so the result is always empty.
			/// </summary>
			public virtual ValidationResult Validate()
			{
				ValidationResult _result = new ValidationResult() ;



				return _result ;
			}

			public virtual IList GetDataSource(PropertyInfo pProperty)
			{

				if (pProperty == null)
					throw new ArgumentNullException("pProperty");

				return null ;
			}
			[StringSymbol("GroupOption","", Label="Group option text", IsRequired=true, Help="The text for the group option", ParentSymbol="MenuGroupOrder")]
			public string GroupOption
			{
				get
				{
					Symbol parentSym = this.Parent.Children[this.Index] ;	
					// A null group text reads as an empty string, unlike RootItemLabel's "Home"
					// default.
					if (parentSym.Children["GroupOption"].Value == null)
						return string.Empty;
					
					return parentSym.Children["GroupOption"].Value;
				}
				set 
				{
					if (value != null)
						if (value.Length > int.MaxValue)
							throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");

					Symbol parentSym = this.Parent.Children[this.Index] ;	
					if(parentSym.Children["GroupOption"].Value != value)
					{
						parentSym.Children["GroupOption"].Value = value ;
						OnPropertyChanged("GroupOption") ;
					}
				}
			}

			[NumericSymbol("OrderNo","", Label="OrderNo", IsRequired=true, Help="The order in which the options appear in the sitemap", ParentSymbol="MenuGroupOrder")]
			public int OrderNo
			{
				get
				{
					Symbol parentSym = this.Parent.Children[this.Index] ;	
					// A null or empty value reads as 0. Other text goes through int.Parse, so
					// non-numeric text throws FormatException.
					if (string.IsNullOrEmpty(parentSym.Children["OrderNo"].Value ))
						return int.Parse("0") ;
				
					return int.Parse(parentSym.Children["OrderNo"].Value) ;
				}
				set 
				{
					Symbol parentSym = this.Parent.Children[this.Index] ;	
					// Stored as decimal text, e.g. 3 becomes "3"; compared first so an unchanged
					// value raises no event.
					if(parentSym.Children["OrderNo"].Value != value.ToString())
					{
						parentSym.Children["OrderNo"].Value = value.ToString() ;
						OnPropertyChanged("OrderNo") ;
					}
				}
			}
		}
	}
}
