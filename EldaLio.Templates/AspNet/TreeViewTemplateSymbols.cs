/*
 * Defines the tree-view template's options: whether a select event is generated, the separator
 * between fields on one level, and whether sorting is enabled. A paired global class holds a
 * UseSorting value that the per-template UseSorting symbol inherits from once SetGlobalSymbol
 * links the two. HasGlobalInstance is true and GlobalInstanceType names the global class, so the
 * constructor requires the template to declare a SymbolObjectType. Values are stored as strings in
 * the symbol collection, read with defaults, and written only on change, with a change
 * notification.
 */
using System;
using System.Data.SqlClient ;
using System.Collections ;
using System.Collections.Generic ;
using System.Reflection ;

using static EldaLio.Framework.Utils;
using EldaLio.Framework.Generic ;
using EldaLio.Framework.Prj ;
using EldaLio.Framework.Templates ;
using EldaLio.Framework.DataSource ;


namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// These IDs match the symbol attributes: "Options" holds GenSelectEvent and Seperator, and
	/// "DataSource Actions" holds UseSorting.
	/// </summary>
	[GroupAttribute("Options" , ID="dfad3b4c-525e-4ad4-966f-7b720e08b86b")]
	[GroupAttribute("DataSource Actions" , ID="f93b6e64-ae25-4764-9b59-d876ea433726")]
	[SymbolDataObject()]

	public class TreeViewTemplateSymbols : DataSourceTemplateSymbols
	{	
		/// <summary>
		/// Defers to the data-source base class; it adds no lists of its own.
		/// </summary>
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");
		
			IList _dataSource =  base.GetDataSource(pProperty);
			if (_dataSource != null)
				return _dataSource ;

			return null ;
		}
		#region Class Attributes

		/// <summary>
		/// Null until set through GlobalSymbols or SetGlobalSymbol.
		/// </summary>
		private GlobalTreeViewTemplateSymbols _globalSymbols ;


		#endregion 


		#region Class Properties

		public GlobalTreeViewTemplateSymbols GlobalSymbols
		{
			get
			{
				return _globalSymbols ;
			}
			set 
			{
				_globalSymbols = value ;
			}
		}
		
		public override bool HasGlobalInstance
		{
			get {return true ;}
		}

		public override Type GlobalInstanceType
		{
			get {return typeof(GlobalTreeViewTemplateSymbols) ;}
		}

		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);

			// The cast throws InvalidCastException unless a GlobalTreeViewTemplateSymbols is
			// passed. After it, the local UseSorting symbol starts inheriting from the global one.
			_globalSymbols =(GlobalTreeViewTemplateSymbols) pGlobalSymbolObject;

			this.GetSymbol("UseSorting").InheritanceStart( _globalSymbols.GetSymbol("UseSorting")) ;
		}

		public override ValidationResult Validate()
		{
			ValidationResult _result =  base.Validate() ;

			return _result ;

		}
		
		public override void SetValueRequired()
		{
			// The base flags are set first; this class's three symbols are then marked, with only
			// UseSorting requiring a value.
			base.SetValueRequired();
			
			GetSymbol("GenSelectEvent").ValueRequired = false;
			GetSymbol("Seperator").ValueRequired = false;
			GetSymbol("UseSorting").ValueRequired = true ;
		}

		#endregion

		#region Add Here for each Symbol Option, a Get and a Put Property

		public TreeViewTemplateSymbols(){}
		public TreeViewTemplateSymbols(SymbolCollection pCollection , TreeViewTemplate pTemplate):base(pCollection,pTemplate)
		{
			if(pCollection == null)	
				throw new ArgumentNullException("pCollection") ;		
			if(pTemplate == null)	
				throw new ArgumentNullException("pTemplate") ;		

			// Rebinds the collection and template after the base constructor, then registers this
			// object as the template's SymbolsObject.
			_symbols  = pCollection ;
			_template = pTemplate ;
			pTemplate.SymbolsObject = this;

			SetValueRequired();
			// Always true for this class, so a template without a SymbolObjectType is rejected
			// with ArgumentException.
			if(HasGlobalInstance) 
			{	
				if (pTemplate.TplInfo.SymbolObjectType == null)
					throw new System.ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
		}
		/// <summary>
		/// Casts the stored template back to TreeViewTemplate; the cast throws if another template
		/// type was stored.
		/// </summary>
		public TreeViewTemplate Template {get {return (TreeViewTemplate) _template;}}

		[BooleanSymbol("GenSelectEvent","dfad3b4c-525e-4ad4-966f-7b720e08b86b", Label="Genarate Select Event", Help="Generates a select event a \"select case\" structure to fill in")]
		public Boolean? GenSelectEvent
		{
			get	
			{	if (string.IsNullOrEmpty(_symbols["GenSelectEvent"].Value))
				return false;
			
			return bool.Parse(_symbols["GenSelectEvent"].Value);
			}
			set
			{
				if (_symbols["GenSelectEvent"].Value != value.Value.ToString())
				{
					_symbols["GenSelectEvent"].Value = value.Value.ToString();
					this.OnPropertyChanged("GenSelectEvent");					
				}
			}
		}
		
		[StringSymbol("Seperator","dfad3b4c-525e-4ad4-966f-7b720e08b86b", Help="The seperator character between multiple fields per level", Label="Seperator character", HasDefaultValue=true )]
		public string Seperator
		{
			get	
			{
				// Only null gets the "-" default; an empty separator is returned as is.
				if (_symbols["Seperator" ].Value == null)
					return "-";
						
				return _symbols["Seperator"].Value; 
			}
	
			set 
			{
				if (value != null)
					if (value.Length > int.MaxValue)
						throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");
			
				if (_symbols["Seperator"].Value != value)
				{
					_symbols["Seperator"].Value = value ;
					OnPropertyChanged("Seperator") ;
				}
			}
		}

		/// <summary>
		/// IsGlobal marks this symbol as the one linked to the global value in SetGlobalSymbol.
		/// </summary>
		[BooleanSymbol("UseSorting","f93b6e64-ae25-4764-9b59-d876ea433726"
			,Label="Enable Sorting" 
			,IsRequired=true
			,IsGlobal = true
			)]
		public bool UseSorting
		{
			get	
			{	if (string.IsNullOrEmpty(_symbols["UseSorting"].Value))
				return true;
			
			return bool.Parse(_symbols["UseSorting"].Value);
			}
			set
			{
				// Stores "True" or "False", and writes only when the text differs.
				if (_symbols["UseSorting"].Value != value.ToString())
				{
					_symbols["UseSorting"].Value = value.ToString();
					this.OnPropertyChanged("UseSorting");					
				}
			}
		}
		#endregion

	}
	/// <summary>
	/// Holds the tree-view values shared at global level, keyed by the same group IDs as the
	/// per-template class.
	/// </summary>
	[GroupAttribute("DataSource Actions" , ID="f93b6e64-ae25-4764-9b59-d876ea433726")]
	[GroupAttribute("Options" , ID="dfad3b4c-525e-4ad4-966f-7b720e08b86b")]
	[SymbolDataObject()]
	public class GlobalTreeViewTemplateSymbols : GlobalDataSourceTemplateSymbols
	{
		#region GetDataSource

		/// <summary>
		/// Any non-null property throws NotSupportedException: the global set offers no pick-lists.
		/// </summary>
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			throw new NotSupportedException();
		}
		#endregion

		
		#region Add Here for the Global symbols
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}

		public override ValidationResult Validate()
		{
			ValidationResult _result =  base.Validate() ;

			return _result ;

		}
		
		public override void SetValueRequired()
		{
			base.SetValueRequired();
			
			// Uses the same required flags as the per-template class, so both levels agree on
			// which symbols need a value.
			GetSymbol("GenSelectEvent").ValueRequired = false;
			GetSymbol("Seperator").ValueRequired = false;
			GetSymbol("UseSorting").ValueRequired = true ;
		}

		#endregion

		#region Add Here for each Global Symbol Option, a Get and a Put Property
		public GlobalTreeViewTemplateSymbols(){}
		/// <summary>
		/// Takes only a collection; unlike the per-template class, no template is bound or
		/// registered.
		/// </summary>
		public GlobalTreeViewTemplateSymbols(SymbolCollection pCollection):base(pCollection)
		{
			if(pCollection == null)	
				throw new ArgumentNullException("pCollection") ;		

			_symbols = pCollection ;
		}

		[BooleanSymbol("UseSorting","f93b6e64-ae25-4764-9b59-d876ea433726"
			 ,Label="Enable Sorting"
			 ,IsRequired=true )]
		public bool UseSorting
		{
			get	
			{	if (string.IsNullOrEmpty(_symbols["UseSorting"].Value))
				return true;
			
			return bool.Parse(_symbols["UseSorting"].Value);
			}
			set
			{
				if (_symbols["UseSorting"].Value != value.ToString())
				{
					_symbols["UseSorting"].Value = value.ToString();
					this.OnPropertyChanged("UseSorting");					
				}
			}
		}
		#endregion

	}
}
