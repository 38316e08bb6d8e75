/*
 * Typed wrapper over a template's SymbolCollection. Each property reads a named symbol's string
 * Value and parses it to a bool or enum, with a default when the text is empty. On set it stores
 * the ToString result or the enum name and raises PropertyChanged only when the text changes.
 * Setters follow the ParentSymbol attributes and throw when the parent is off: GenItemStyle gates
 * the alignment and Wrap settings, and the computed IsCollectionDataSource gates IsSortable, which
 * in turn gates the sorting settings. The constructor attaches the object to its template, marks
 * required symbols and turns on auto-calculation; SetGlobalSymbol later links the two global
 * symbols to a shared instance.
 */
namespace EldaLio.Templates.AspNet
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;

	using EldaLio.Framework.Generic;
	using EldaLio.Framework.Templates;

	/// <summary>
	/// The second argument of the symbol attributes below refers to these group IDs.
	/// </summary>
	[GroupAttribute("Sorting Options",ID="e878260d-5a98-4ea3-a730-1f6e707672f2")]
	[GroupAttribute("Basic Properties",ID="e8f202cc-3767-4d4b-bb1a-323b69ee7697")]
	[SymbolDataObjectAttribute()]
	public class PropertyTemplateSymbols : ISymbolObject, INotifyPropertyChanged,IValidatable
	{
		public enum SortDirectionEnum
		{
			Ascending,
			Descending
		}
        public enum StyleHorizontalAllignEnum
        {
            NotSet,
            Right,
            Center,
            Left,
            Justify            
        }
        public enum StyleVerticalAllignEnum
        {
            NotSet,
            Middle,
            Bottom,
            Top            
        }
		
        /// <summary>
        /// Backing store that accessors index by symbol name; it stays null when the parameterless
        /// constructor is used, so any symbol access then fails with a null reference.
        /// </summary>
        protected SymbolCollection	_symbols = null;

        private GlobalPropertyTemplateSymbols _globalSymbols = null;
        /// <summary>
        /// Shared symbol object; it can be set directly, but only SetGlobalSymbol also starts
        /// inheritance from it.
        /// </summary>
        public GlobalPropertyTemplateSymbols GlobalSymbols
        {
            get { return _globalSymbols; }
            set { _globalSymbols = value; }
        }

        /// <summary>
        /// Returns true here, which makes the constructor demand a SymbolObjectType on the
        /// template; overrides may return false.
        /// </summary>
        public virtual bool HasGlobalInstance
        {
            get { return true; }
        }

        public virtual Type GlobalInstanceType
        {
            get { return typeof(GlobalPropertyTemplateSymbols); }
        }
                
		/// <summary>
		/// Handler list behind the explicitly implemented PropertyChanged event.
		/// </summary>
		protected PropertyChangedEventHandler _propertyChanged;

		protected PropertyTemplate _template	= null;

		/// <summary>
		/// Both look up the symbol by name through the collection indexer; what an unknown name
		/// yields depends on SymbolCollection.
		/// </summary>
		public bool IsEnabled(string pSymbolName)
		{
			return this.GetSymbol ( pSymbolName ).Enabled ;
		}

		public Symbol GetSymbol(string pSymbolName)
		{
			return this._symbols [ pSymbolName ];
		}

        /// <summary>
        /// The hard cast throws InvalidCastException for any other symbol object type. GenItemStyle
        /// and UseDescendingForDateTimes are the only symbols marked IsGlobal, and they are the two
        /// linked here.
        /// </summary>
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            _globalSymbols = (GlobalPropertyTemplateSymbols)pGlobalSymbolObject;
            GetSymbol("GenItemStyle").InheritanceStart(_globalSymbols.GetSymbol("GenItemStyle"));
			GetSymbol("UseDescendingForDateTimes").InheritanceStart(_globalSymbols.GetSymbol("UseDescendingForDateTimes"));
        }

		/// <summary>
		/// Validates a candidate value through the first SymbolAttribute on the property, inherited
		/// ones included; a property without one makes the array index throw
		/// IndexOutOfRangeException.
		/// </summary>
		public Errors Validate( PropertyInfo pProperty, object pValue )
		{
			if ( pProperty == null ) throw new ArgumentNullException("pProperty");
			SymbolAttribute[] sybArray = (SymbolAttribute[])(pProperty.GetCustomAttributes(typeof(SymbolAttribute),true));
			SymbolAttribute sybAttrib = sybArray[0];
			Errors errors = sybAttrib.Validate(pValue);
			return errors;
		}

		/// <summary>
		/// The base class has no cross-symbol rules and returns an empty result; derived symbol
		/// classes add their own.
		/// </summary>
		public virtual ValidationResult Validate()
		{
			ValidationResult result = new ValidationResult();

			return result;
		}

        /// <summary>
        /// No property here offers a list of choices, so any non-null property yields null.
        /// </summary>
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");
            return null;
        }
		/// <summary>
		/// Checks for subscribers first, so a change with nobody listening does nothing more.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if ( _propertyChanged != null)
			{
				_propertyChanged(this, e);
			}
		}
		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		#region INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged
		{
			add{ this._propertyChanged += value ; }
			remove { this._propertyChanged -= value; }
		}
		#endregion


		/// <summary>
		/// Mirrors the IsRequired flags of the attributes: Title and SortingExpression may stay
		/// empty, the rest must hold a value. Because it is virtual and called from the
		/// constructor, an override runs before the derived constructor body and must not depend on
		/// derived fields.
		/// </summary>
		public virtual void SetValueRequired()
		{
			GetSymbol("IsIncludedInGeneration").ValueRequired = true;
			GetSymbol("Title").ValueRequired = false;
			GetSymbol("IsEditable").ValueRequired = true;
			GetSymbol("GenItemStyle").ValueRequired = true;
			GetSymbol("StyleHorizontalAllign").ValueRequired = true;
			GetSymbol("StyleVerticalAllign").ValueRequired = true;
			GetSymbol("Wrap").ValueRequired = true;
			GetSymbol("IsCollectionDataSource").ValueRequired = true;

			GetSymbol("IsSortable").ValueRequired = true;
			GetSymbol("SortingExpression").ValueRequired = false;
			GetSymbol("SortDirection").ValueRequired = true;
			GetSymbol("UseDescendingForDateTimes").ValueRequired = true;
		}
		public PropertyTemplateSymbols()
		{
		}

		/// <summary>
		/// Order matters: the collection is stored and the object registered as the template's
		/// SymbolsObject before SetValueRequired reads _symbols. The SymbolObjectType check throws
		/// only after that registration has already happened.
		/// </summary>
		public PropertyTemplateSymbols ( SymbolCollection pCollection,PropertyTemplate pTemplate )
		{
			if ( pCollection == null ) throw new ArgumentNullException ("pCollection");
			if ( pTemplate == null ) throw new ArgumentNullException("pTemplate");
			this._symbols = pCollection;
			this._template = pTemplate ;
			pTemplate.SymbolsObject = this ;
			this.SetValueRequired();

			
			if ( this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null )
				 throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			  
			// These are exactly the five symbols whose attributes say IsAutoCalculated, each also
			// exposed through a matching ...IsAutoCalculated property.
			this._symbols["IsIncludedInGeneration"].EnableAutoCalculation();
			this._symbols["Title"].EnableAutoCalculation();
			this._symbols["StyleHorizontalAllign"].EnableAutoCalculation();
			this._symbols["SortingExpression"].EnableAutoCalculation();
			this._symbols["SortDirection"].EnableAutoCalculation();
		}

		public PropertyTemplate Template
		{
			get
			{
				return this._template;
			}
		}
		
		[BooleanSymbolAttribute("IsIncludedInGeneration","e8f202cc-3767-4d4b-bb1a-323b69ee7697", Label="Include in Generation (Visible)",IsRequired = true, IsAutoCalculated = true, Help = "Should this property be included in the Generation process. This can be used to temporary disable a property Template. This property is by default autocalculated to be able to adapt if a Datastore column has been marked as non-visible.")]
		public bool IsIncludedInGeneration
		{
		    get
		    {
 		        // Empty or missing text means true, so a new template is included; bool.Parse
 		        // accepts "True" or "False" in any case and throws FormatException on other text.
 		        if ( string.IsNullOrEmpty ( this._symbols[ "IsIncludedInGeneration" ].Value) )
		            return true ;
		        return bool.Parse( this._symbols[ "IsIncludedInGeneration" ].Value ) ;
		    }
		    set
			{
				// Compares against the stored text (true becomes "True"), so assigning the current
				// value raises no event.
				if ( this._symbols[ "IsIncludedInGeneration" ].Value != value.ToString() )
				{
	                this._symbols[ "IsIncludedInGeneration" ].Value = value.ToString() ;
					OnPropertyChanged("IsIncludedInGeneration");
				}
		    }
		}
		/// <summary>
		/// Exposes the symbol's auto-calculation flag, which the constructor turns on.
		/// </summary>
		public bool IsIncludedInGenerationIsAutoCalculated
		{
		    get { return this._symbols[ "IsIncludedInGeneration" ].IsAutoCalculated; }
		    set { this._symbols[ "IsIncludedInGeneration" ].IsAutoCalculated = value ; }
		}
		[StringSymbolAttribute("Title","e8f202cc-3767-4d4b-bb1a-323b69ee7697", Label = "Title", IsAutoCalculated = true, Help = "The Title of a property Template is used to define the Header Text (inside a Browse) or the Label Text inside a Form Template" )]
		public string Title
		{
		    get
		    {
 				// A null stored value reads as an empty string, so callers never get null from
 				// Title.
 				if ( this._symbols[ "Title" ].Value == null )
					return string.Empty;
		        return this._symbols[ "Title" ].Value ;
		    }
		    set
			{
				if ( value != null)
					if ( value.Length > Int32.MaxValue ){
						throw new ArgumentException("The value is greater than the maximum allowed size = "+Int32.MaxValue );}
				// Plain string comparison in which null and empty differ, so assigning "" over a
				// null value stores it and raises an event.
				if ( this._symbols[ "Title" ].Value != value )
				{
		            this._symbols[ "Title" ].Value = value ;
					OnPropertyChanged("Title");
				}
		    }
		}
		public bool TitleIsAutoCalculated
		{
		    get { return this._symbols[ "Title" ].IsAutoCalculated; }
		    set { this._symbols[ "Title" ].IsAutoCalculated = value ; }
		}
		[BooleanSymbolAttribute("IsEditable","e8f202cc-3767-4d4b-bb1a-323b69ee7697", Label = "Editable Property",IsRequired = true, Help = "Should this property be editable (else read only) when template switched to Edit Mode?" )]
		public bool IsEditable
		{
		    get
		    {
 		        if ( string.IsNullOrEmpty ( this._symbols[ "IsEditable" ].Value) )
		            return true ;
		        return bool.Parse( this._symbols[ "IsEditable" ].Value ) ;
		    }
		    set
			{
				if ( this._symbols[ "IsEditable" ].Value != value.ToString() )
				{
	                this._symbols[ "IsEditable" ].Value = value.ToString() ;
					OnPropertyChanged("IsEditable");
				}
		    }
		}
        [BooleanSymbolAttribute("GenItemStyle", "e8f202cc-3767-4d4b-bb1a-323b69ee7697", Label = "Generate Item Style", IsRequired = true, IsGlobal = true, Help = "Should an ItemStyle be generated? By default is on and it allows to control the allignment, etc.")]
		public bool GenItemStyle
		{
		    get
		    {
 		        // Defaults to true; this symbol is the parent switch for both alignments and Wrap.
 		        if ( string.IsNullOrEmpty ( this._symbols[ "GenItemStyle" ].Value) )
		            return true ;
		        return bool.Parse( this._symbols[ "GenItemStyle" ].Value ) ;
		    }
		    set
			{
				if ( this._symbols[ "GenItemStyle" ].Value != value.ToString() )
				{
	                this._symbols[ "GenItemStyle" ].Value = value.ToString() ;
					OnPropertyChanged("GenItemStyle");
				}
		    }
		}
        [EnumSymbolAttribute("StyleHorizontalAllign", "", Label="Horizontal Allignment",IsRequired = true, IsAutoCalculated = true, Help = "Defines the Horiztonal alligment for the Property. By default it's autocalculated from your Database Repository. Numbers and Dates are right allined, left otherwise.", ParentSymbol = "GenItemStyle")]
        public StyleHorizontalAllignEnum StyleHorizontalAllign
		{
		    // The stored value is returned whether or not GenItemStyle is on; only the setter
		    // enforces the parent. Empty means NotSet, and Enum.Parse is case-sensitive and throws
		    // ArgumentException for unknown text.
		    get
		    {
                if (!this.GenItemStyle)
                {
 		            if ( string.IsNullOrEmpty ( this._symbols[ "StyleHorizontalAllign" ].Value) )
		                return StyleHorizontalAllignEnum.NotSet ;
		            return (StyleHorizontalAllignEnum)Enum.Parse(typeof(StyleHorizontalAllignEnum),this._symbols[ "StyleHorizontalAllign" ].Value ) ;
                }

 		        if ( string.IsNullOrEmpty ( this._symbols[ "StyleHorizontalAllign" ].Value) )
		            return StyleHorizontalAllignEnum.NotSet ;
		        return (StyleHorizontalAllignEnum)Enum.Parse(typeof(StyleHorizontalAllignEnum),this._symbols[ "StyleHorizontalAllign" ].Value ) ;
		    }
		    set
			{
                if (!this.GenItemStyle)
                    throw new Exception("parentSymbol GenItemStyle not enabled, no setting allowed");
				// Stores the enum name, e.g. Center becomes "Center", which is the text the getter
				// parses back.
				if ( this._symbols[ "StyleHorizontalAllign" ].Value != Enum.GetName(typeof(StyleHorizontalAllignEnum),value) )
				{
	                this._symbols[ "StyleHorizontalAllign" ].Value = Enum.GetName(typeof(StyleHorizontalAllignEnum),value) ;
					OnPropertyChanged("StyleHorizontalAllign");
				}
		    }
		}
		public bool StyleHorizontalAllignIsAutoCalculated
		{
		    get { return this._symbols[ "StyleHorizontalAllign" ].IsAutoCalculated; }
		    set { this._symbols[ "StyleHorizontalAllign" ].IsAutoCalculated = value ; }
		}
        [EnumSymbolAttribute("StyleVerticalAllign", "", Label = "Vertical Allignment", IsRequired = true, Help = "Defines the Vertical alligment for the Property.", ParentSymbol = "GenItemStyle")]
        public StyleVerticalAllignEnum StyleVerticalAllign
		{
		    // Same rules as the horizontal alignment: it is read without regard to the parent, and
		    // empty means NotSet.
		    get
		    {
                if (!this.GenItemStyle)
                {
 		            if ( string.IsNullOrEmpty ( this._symbols[ "StyleVerticalAllign" ].Value) )
		                return StyleVerticalAllignEnum.NotSet ;
		            return (StyleVerticalAllignEnum)Enum.Parse(typeof(StyleVerticalAllignEnum),this._symbols[ "StyleVerticalAllign" ].Value ) ;
                }

 		        if ( string.IsNullOrEmpty ( this._symbols[ "StyleVerticalAllign" ].Value) )
		            return StyleVerticalAllignEnum.NotSet ;
		        return (StyleVerticalAllignEnum)Enum.Parse(typeof(StyleVerticalAllignEnum),this._symbols[ "StyleVerticalAllign" ].Value ) ;
		    }
		    set
			{
                if (!this.GenItemStyle)
                    throw new Exception("parentSymbol GenItemStyle not enabled, no setting allowed");
				if ( this._symbols[ "StyleVerticalAllign" ].Value != Enum.GetName(typeof(StyleVerticalAllignEnum),value) )
				{
	                this._symbols[ "StyleVerticalAllign" ].Value = Enum.GetName(typeof(StyleVerticalAllignEnum),value) ;
					OnPropertyChanged("StyleVerticalAllign");
				}
		    }
		}
		
		[BooleanSymbolAttribute("Wrap","", Label="Wrap Content",IsRequired = true, Help = "Should the content be wrapped (use more than 1 line) if the content does not fit?", ParentSymbol = "GenItemStyle")]
		public bool Wrap
		{
		    // Unlike the alignments, Wrap reports false while GenItemStyle is off, whatever text
		    // is stored; with it on, empty means true.
		    get
		    {
                if (!this.GenItemStyle)
                    return false;
 		        if ( string.IsNullOrEmpty ( this._symbols[ "Wrap" ].Value) )
		            return true ;
		        return bool.Parse( this._symbols[ "Wrap" ].Value ) ;
		    }
		    // Assigning while GenItemStyle is false throws, so callers must enable the parent
		    // first.
		    set
			{
                if (!this.GenItemStyle)
                    throw new Exception("parentSymbol GenItemStyle not enabled, no setting allowed");
				if ( this._symbols[ "Wrap" ].Value != value.ToString() )
				{
	                this._symbols[ "Wrap" ].Value = value.ToString() ;
					OnPropertyChanged("Wrap");
				}
		    }
		}


		[LogicalSymbolAttribute("IsCollectionDataSource","e878260d-5a98-4ea3-a730-1f6e707672f2", Label = "Is this a DataSource Collection Template?", IsRequired = true ) ]
		public bool? IsCollectionDataSource
		{
		    // Computed, never stored. It returns true only for ISortablePropertyTemplate templates
		    // whose parent DataSourceTemplate is a collection, otherwise null and never false. The
		    // && checks the parent only for sortable templates, and the as-cast assumes that
		    // parent is a DataSourceTemplate; any other parent gives a null reference.
		    get
		    {
                if (this.Template is ISortablePropertyTemplate && (this.Template.ParentTemplate as DataSourceTemplate).IsCollection)
                    return true ;
                else
                    return null;
		    }
		}

		[BooleanSymbolAttribute("IsSortable","", Label="Allows Sorting", IsRequired = true, Help = "Should this Column / Property allowed to be sorted?", ParentSymbol = "IsCollectionDataSource")]
		public bool IsSortable
		{
		    get
		    {
                // A null parent turns sorting off; once the parent has a value, empty text means
                // sortable by default.
                if (!this.IsCollectionDataSource.HasValue)
                    return false;
 		        if ( string.IsNullOrEmpty ( this._symbols[ "IsSortable" ].Value) )
		            return true ;
		        return bool.Parse( this._symbols[ "IsSortable" ].Value ) ;
		    }
		    set
			{
                // Throws whenever there is no collection data source, even when assigning false.
                if (!this.IsCollectionDataSource.HasValue)
                    throw new Exception("parentSymbol IsCollectionDataSource not enabled, no setting allowed");
				if ( this._symbols[ "IsSortable" ].Value != value.ToString() )
				{
	                this._symbols[ "IsSortable" ].Value = value.ToString() ;
					OnPropertyChanged("IsSortable");
				}
		    }
		}
		[StringSymbolAttribute("SortingExpression","", Label="Sorting Expression", IsAutoCalculated = true, Help = "This property defines the sorting expression to be used for this property. By default it's auto-calculated by the template but you can override it's value if you need a different value.", ParentSymbol = "IsSortable" )]
		public string SortingExpression
		{
		    get
		    {
                // Returns null when sorting is off but an empty string when it is on and unset, so
                // callers can tell the two apart.
                if (!this.IsSortable)
                    return null;
 				if ( this._symbols[ "SortingExpression" ].Value == null )
					return string.Empty;
		        return this._symbols[ "SortingExpression" ].Value ;
		    }
		    set
			{
                if (!this.IsSortable)
                    throw new Exception("parentSymbol IsSortable not enabled, no setting allowed");
				if ( value != null)
					if ( value.Length > Int32.MaxValue ){
						throw new ArgumentException("The value is greater than the maximum allowed size = "+Int32.MaxValue );}
				if ( this._symbols[ "SortingExpression" ].Value != value )
				{
		            this._symbols[ "SortingExpression" ].Value = value ;
					OnPropertyChanged("SortingExpression");
				}
		    }
		}
		public bool SortingExpressionIsAutoCalculated
		{
		    get { return this._symbols[ "SortingExpression" ].IsAutoCalculated; }
		    set { this._symbols[ "SortingExpression" ].IsAutoCalculated = value ; }
		}
		[EnumSymbolAttribute("SortDirection","", Label="Sort Direction", IsRequired = true, IsAutoCalculated = true, Help = "Choose the sorting direction. Ascending or Descending.", ParentSymbol = "IsSortable")]
		public SortDirectionEnum SortDirection
		{
		    get
		    {
                // The direction is read whether or not sorting is allowed; empty means Ascending.
                if (!this.IsSortable)
                {
 		            if ( string.IsNullOrEmpty ( this._symbols[ "SortDirection" ].Value) )
		                return SortDirectionEnum.Ascending ;
		            return (SortDirectionEnum)Enum.Parse(typeof(SortDirectionEnum),this._symbols[ "SortDirection" ].Value ) ;
                }

 		        if ( string.IsNullOrEmpty ( this._symbols[ "SortDirection" ].Value) )
		            return SortDirectionEnum.Ascending ;
		        return (SortDirectionEnum)Enum.Parse(typeof(SortDirectionEnum),this._symbols[ "SortDirection" ].Value ) ;
		    }
		    set
			{
                if (!this.IsSortable)
                    throw new Exception("parentSymbol IsSortable not enabled, no setting allowed");
				if ( this._symbols[ "SortDirection" ].Value != Enum.GetName(typeof(SortDirectionEnum),value) )
				{
	                this._symbols[ "SortDirection" ].Value = Enum.GetName(typeof(SortDirectionEnum),value) ;
					OnPropertyChanged("SortDirection");
				}
		    }
		}
		public bool SortDirectionIsAutoCalculated
		{
		    get { return this._symbols[ "SortDirection" ].IsAutoCalculated; }
		    set { this._symbols[ "SortDirection" ].IsAutoCalculated = value ; }
		}
		[BooleanSymbolAttribute("UseDescendingForDateTimes","", Label="Use Descending order for DateTimes",IsRequired = true, IsGlobal = true, Help = "Should DateTime properties use descending direction by default?", ParentSymbol = "IsSortable")]
		public bool UseDescendingForDateTimes
		{
		    get
		    {
                // Defaults to true once sorting is possible and false otherwise; as a global
                // symbol it can inherit its value from the instance linked in SetGlobalSymbol.
                if (!this.IsSortable)
                    return false;
 		        if ( string.IsNullOrEmpty ( this._symbols[ "UseDescendingForDateTimes" ].Value) )
		            return true ;
		        return bool.Parse( this._symbols[ "UseDescendingForDateTimes" ].Value ) ;
		    }
		    set
			{
                if (!this.IsSortable)
                    throw new Exception("parentSymbol IsSortable not enabled, no setting allowed");
				if ( this._symbols[ "UseDescendingForDateTimes" ].Value != value.ToString() )
				{
	                this._symbols[ "UseDescendingForDateTimes" ].Value = value.ToString() ;
					OnPropertyChanged("UseDescendingForDateTimes");
				}
		    }
		}
	}
}
