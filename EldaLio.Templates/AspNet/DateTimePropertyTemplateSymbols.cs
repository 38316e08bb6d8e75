namespace EldaLio.Templates.AspNet
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;

	using EldaLio.Framework.App;
	using EldaLio.Framework.DataCore;
	using EldaLio.Framework.Generic;
	using EldaLio.Framework.Prj;
	using EldaLio.Framework.Templates;
	using EldaLio.Templates.Utils;


 	[Group("DateTime Options", ID="e248ec82-2579-4b7c-8b21-ea975eace5b9")]
	[SymbolDataObject()]
	public class DateTimePropertyTemplateSymbols : BoundPropertyTemplateSymbols 
	{
		private GlobalDateTimePropertyTemplateSymbols _globalSymbols;
		#region Overrides 
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			// A null property is rejected before the base is asked. The base list is returned as
			// is, and the result is null when the base has none.
			if(pProperty == null) throw new ArgumentNullException("pProperty");
			IList l = base.GetDataSource(pProperty);
			if(l != null) return l;
			return null;
		}
		#endregion

		#region Override GlobalInstance
		public GlobalDateTimePropertyTemplateSymbols GlobalSymbols
		{
			get { return _globalSymbols; }
			set { _globalSymbols = value; }
		}

		/// <summary>
		/// Always true, so the constructor requires the template to declare a SymbolObjectType.
		/// </summary>
		public override bool HasGlobalInstance
		{
			get { return true; }
		}

		public override Type GlobalInstanceType 
		{
			get {return typeof(GlobalDateTimePropertyTemplateSymbols);}
		}

	
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
			// The cast throws InvalidCastException unless the global object is a
			// GlobalDateTimePropertyTemplateSymbols. The base call runs first so its own setup is
			// done before these symbols are linked.
			_globalSymbols = (GlobalDateTimePropertyTemplateSymbols)pGlobalSymbolObject;
			
						
				// Only the three IsGlobal symbols inherit from the global object. IncludeTextbox,
				// Refresh and UseTodayAsDefault have no global counterpart and stay local.
				GetSymbol("ShowDatePart").InheritanceStart(_globalSymbols.GetSymbol("ShowDatePart"));
			
				GetSymbol("Technique").InheritanceStart(_globalSymbols.GetSymbol("Technique"));
			
				GetSymbol("ShowTimePart").InheritanceStart(_globalSymbols.GetSymbol("ShowTimePart"));
			
		}
	
		#endregion

		#region Methods Override

		public override ValidationResult Validate()
		{
			ValidationResult vr = base.Validate();

			return vr;
		}

		#endregion



		/// <summary>
		/// Every option on this object is marked as needing a value; the empty-value defaults in
		/// the getters are used until one is stored.
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired ();
			
			GetSymbol("ShowDatePart").ValueRequired = true;
			
			GetSymbol("Technique").ValueRequired = true;
			
			GetSymbol("ShowTimePart").ValueRequired = true;
			
			GetSymbol("IncludeTextbox").ValueRequired = true;
			
			GetSymbol("Refresh").ValueRequired = true;
			
			GetSymbol("UseTodayAsDefault").ValueRequired = true;
		}
		
		public DateTimePropertyTemplateSymbols()
		{}

		/// <summary>
		/// Both arguments are required; the template is pointed back at this object before the
		/// required flags and auto-calculation are set up.
		/// </summary>
		public DateTimePropertyTemplateSymbols(SymbolCollection pCollection, DateTimePropertyTemplate pTemplate) : base(pCollection, pTemplate)
		{
			if(pCollection == null) throw new ArgumentNullException("pCollection");
			if(pTemplate == null) throw new ArgumentNullException("pTemplate");

			_symbols = pCollection;
			_template = pTemplate;				
			pTemplate.SymbolsObject = this;

			// This needs _symbols assigned first, since GetSymbol looks up entries by name.
			SetValueRequired();

						//Because of the feature on the SymbolCollection that supports dynamic convertion from Global-SymbolObject to Local-SymbolObject (Instance) it's very important
			//that the Template has the IsGlobal property set on each Property
			if(this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)	throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
								
			// Only the two symbols marked IsAutoCalculated get auto-calculation, matching their
			// attributes.
			_symbols["IncludeTextbox"].EnableAutoCalculation();
			
			_symbols["UseTodayAsDefault"].EnableAutoCalculation();
					
		}

		#region Symbols in A-Z order using the standard template taged properties
		
		/// <summary>
		/// Throws InvalidCastException if _template holds another template type.
		/// </summary>
		public DateTimePropertyTemplate Template
		{ get { return (DateTimePropertyTemplate) _template;}}
		
		public enum TechniqueEnum
		{
			Calendar,
			PopupCalendar
		}

				
				
		/// <summary>
	/// Show Date
	/// 
	/// 
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is Global: True 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.BooleanSymbol("ShowDatePart", @"e248ec82-2579-4b7c-8b21-ea975eace5b9", 
		Label="Show Date", IsRequired = true, IsGlobal = true, Help = @"TODO")]
		public bool ShowDatePart 
		{
			get
			{	
																// An empty or null stored value means true. Any
																// other text that bool.Parse rejects throws
																// FormatException.
																if(string.IsNullOrEmpty(_symbols["ShowDatePart"].Value)) return true;
								return bool.Parse(_symbols["ShowDatePart"].Value);
							}
  			
			set
			{
				// The new value is compared as text so OnPropertyChanged fires only on a real
				// change; bool.ToString() writes "True" or "False", which bool.Parse reads back.
				if(_symbols["ShowDatePart"].Value != value.ToString()) 
				{
					_symbols["ShowDatePart"].Value = value.ToString();
					OnPropertyChanged("ShowDatePart");
				}
			}
		}
						
			
		
				
				
		/// <summary>
	/// Data Enty Mode
	/// 
	/// Define how this Template should behave. Calendar Mode uses a standard calendar server control. PopupCalendar uses a Date Picker control.
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is Global: True 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.EnumSymbol("Technique", @"", 
		Label="Data Enty Mode", IsRequired = true, IsGlobal = true, Help = @"Define how this Template should behave. Calendar Mode uses a standard calendar server control. PopupCalendar uses a Date Picker control.", ParentSymbol="ShowDatePart")]
		public TechniqueEnum Technique 
		{
			get
			{	
			
				// Both branches read the stored name, so the getter gives the same result whatever
				// ShowDatePart holds.
				if(!ShowDatePart) 
				{
										// An empty or null stored value gives PopupCalendar. A
										// non-empty value must exactly match a member name or
										// Enum.Parse throws.
										if(string.IsNullOrEmpty(_symbols["Technique"].Value)) return TechniqueEnum.PopupCalendar;
										return (TechniqueEnum) Enum.Parse(typeof(TechniqueEnum), _symbols["Technique"].Value);
								}
													if(string.IsNullOrEmpty(_symbols["Technique"].Value)) return TechniqueEnum.PopupCalendar;
								return (TechniqueEnum) Enum.Parse(typeof(TechniqueEnum), _symbols["Technique"].Value);
							}
  			
			set
			{
				// Technique may only be set while ShowDatePart is true, so set ShowDatePart first
				// when changing both; reading is allowed either way.
				if(!ShowDatePart) throw new Exception("parentSymbol ShowDatePart not enabled, no setting allowed");
								// The enum is stored by name, not by number, so renaming a member
								// breaks stored values. The global TechniqueEnum must keep the
								// same names, since the inherited strings are parsed into this
								// type.
								if(_symbols["Technique"].Value != Enum.GetName(typeof(TechniqueEnum), value)) 
				{
					_symbols["Technique"].Value = Enum.GetName(typeof(TechniqueEnum), value);
					OnPropertyChanged("Technique");
				}
			}
		}
						
				
				
		/// <summary>
	/// Show Time
	/// 
	/// 
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is Global: True 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.BooleanSymbol("ShowTimePart", @"e248ec82-2579-4b7c-8b21-ea975eace5b9", 
		Label="Show Time", IsRequired = true, IsGlobal = true, Help = @"TODO")]
		public bool ShowTimePart 
		{
			get
			{	
																// Unlike the other flags, an empty value here means
																// false.
																if(string.IsNullOrEmpty(_symbols["ShowTimePart"].Value)) return false;
								return bool.Parse(_symbols["ShowTimePart"].Value);
							}
  			
			set
			{
				if(_symbols["ShowTimePart"].Value != value.ToString()) 
				{
					_symbols["ShowTimePart"].Value = value.ToString();
					OnPropertyChanged("ShowTimePart");
				}
			}
		}
						
			
				
				
		/// <summary>
	/// Include TextBox
	/// 
	/// Should the template also generate a textbox for showing the value
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is AutoCalculated: True 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.BooleanSymbol("IncludeTextbox", @"e248ec82-2579-4b7c-8b21-ea975eace5b9", 
		Label="Include TextBox", IsRequired = true, IsAutoCalculated = true, Help = @"Should the template also generate a textbox for showing the value")]
		public bool IncludeTextbox 
		{
			get
			{	
																// Empty or null means true, so a textbox is
																// generated unless turned off.
																if(string.IsNullOrEmpty(_symbols["IncludeTextbox"].Value)) return true;
								return bool.Parse(_symbols["IncludeTextbox"].Value);
							}
  			
			set
			{
				if(_symbols["IncludeTextbox"].Value != value.ToString()) 
				{
					_symbols["IncludeTextbox"].Value = value.ToString();
					OnPropertyChanged("IncludeTextbox");
				}
			}
		}
				/// <summary>
				/// Reads or changes whether IncludeTextbox is still computed automatically instead
				/// of taken from a stored choice.
				/// </summary>
				public bool IncludeTextboxIsAutoCalculated
		{
			get	{return _symbols["IncludeTextbox"].IsAutoCalculated;	}
			set { _symbols["IncludeTextbox"].IsAutoCalculated = value;}
					}
				
				
		
		
		
		/// <summary>
	/// Refresh
	/// 
	/// Causes a refresh of the underlying DataSource + Rebinds the Container control (gridview , formview, etc)
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.BooleanSymbol("Refresh", @"e248ec82-2579-4b7c-8b21-ea975eace5b9", 
		Label="Refresh", IsRequired = true, Help = @"Causes a refresh of the underlying DataSource + Rebinds the Container control (gridview , formview, etc)")]
		public bool Refresh 
		{
			get
			{	
																// Empty or null means true.
																if(string.IsNullOrEmpty(_symbols["Refresh"].Value)) return true;
								return bool.Parse(_symbols["Refresh"].Value);
							}
  			
			set
			{
				if(_symbols["Refresh"].Value != value.ToString()) 
				{
					_symbols["Refresh"].Value = value.ToString();
					OnPropertyChanged("Refresh");
				}
			}
		}
						
			
				
				
		/// <summary>
	/// Use Today as Default
	/// 
	/// Should today be used as a default value. Note: This does not apply for Properties that are part of foreign keys since setting that value would not be correct.
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is AutoCalculated: True 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.BooleanSymbol("UseTodayAsDefault", @"e248ec82-2579-4b7c-8b21-ea975eace5b9", 
		Label="Use Today as Default", IsRequired = true, IsAutoCalculated = true, Help = @"Should today be used as a default value. Note: This does not apply for Properties that are part of foreign keys since setting that value would not be correct.")]
		public bool UseTodayAsDefault 
		{
			get
			{	
																// Empty or null means true. The help text says this
																// does not apply to foreign-key properties.
																if(string.IsNullOrEmpty(_symbols["UseTodayAsDefault"].Value)) return true;
								return bool.Parse(_symbols["UseTodayAsDefault"].Value);
							}
  			
			set
			{
				if(_symbols["UseTodayAsDefault"].Value != value.ToString()) 
				{
					_symbols["UseTodayAsDefault"].Value = value.ToString();
					OnPropertyChanged("UseTodayAsDefault");
				}
			}
		}
				/// <summary>
				/// Same as IncludeTextboxIsAutoCalculated, for UseTodayAsDefault.
				/// </summary>
				public bool UseTodayAsDefaultIsAutoCalculated
		{
			get	{return _symbols["UseTodayAsDefault"].IsAutoCalculated;	}
			set { _symbols["UseTodayAsDefault"].IsAutoCalculated = value;}
					}
				#endregion
	}
	

	/// <summary>
	/// Holds the project-wide defaults that the per-property symbols inherit through
	/// SetGlobalSymbol.
	/// </summary>
	[SymbolDataObject()]
 	[Group("DateTime Options", ID="e248ec82-2579-4b7c-8b21-ea975eace5b9")]
	public class GlobalDateTimePropertyTemplateSymbols : GlobalBoundPropertyTemplateSymbols 
	{
		#region Overrides 
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			// A null argument gives ArgumentNullException; any other argument gives
			// NotSupportedException, so the global object never supplies a data source.
			if(pProperty == null) throw new ArgumentNullException("pProperty");
			throw new NotSupportedException();
		}
		#endregion

		#region Override GlobalInstance
	
		
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}
	

		#endregion

		#region Methods Override

		public override ValidationResult Validate()
		{
			ValidationResult vr = base.Validate();

			return vr;
		}

		#endregion

	
		/// <summary>
		/// The global object marks the same six names as required, including the three it has no
		/// properties for.
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired ();
			
			GetSymbol("ShowDatePart").ValueRequired = true;
			
			GetSymbol("Technique").ValueRequired = true;
			
			GetSymbol("ShowTimePart").ValueRequired = true;
			
			GetSymbol("IncludeTextbox").ValueRequired = true;
			
			GetSymbol("Refresh").ValueRequired = true;
			
			GetSymbol("UseTodayAsDefault").ValueRequired = true;
		}
		
		public GlobalDateTimePropertyTemplateSymbols()
		{}

		/// <summary>
		/// No template is linked here, unlike the per-property constructor.
		/// </summary>
		public  GlobalDateTimePropertyTemplateSymbols(SymbolCollection pCollection) : base(pCollection)
		{
			if(pCollection == null) throw new ArgumentNullException("pCollection");
			
			_symbols = pCollection;
		}
		
		#region Symbols in A-Z order using the standard template taged properties
		
				#region Enums	
		 public enum TechniqueEnum
		{
			Calendar,
			PopupCalendar
		}

				#endregion
				
		/// <summary>
	/// Show Date
	/// 
	/// 
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is Global: False 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.BooleanSymbol("ShowDatePart", @"e248ec82-2579-4b7c-8b21-ea975eace5b9", 
		Label="Show Date", IsRequired = true, Help = @"TODO")]
		public bool ShowDatePart 
		{
			get
			{	
																if(string.IsNullOrEmpty(_symbols["ShowDatePart"].Value)) return true;
								return bool.Parse(_symbols["ShowDatePart"].Value);
							}
  			
			set
			{
				if(_symbols["ShowDatePart"].Value != value.ToString()) 
				{
					_symbols["ShowDatePart"].Value = value.ToString();
					OnPropertyChanged("ShowDatePart");
				}
			}
		}
						
			
		
				
				
		/// <summary>
	/// Data Enty Mode
	/// 
	/// Define how this Template should behave. Calendar Mode uses a standard calendar server control. PopupCalendar uses a Date Picker control.
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is Global: False 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.EnumSymbol("Technique", @"", 
		Label="Data Enty Mode", IsRequired = true, Help = @"Define how this Template should behave. Calendar Mode uses a standard calendar server control. PopupCalendar uses a Date Picker control.", ParentSymbol="ShowDatePart")]
		public TechniqueEnum Technique 
		{
			get
			{	
			
				// As in the per-property class, both branches read the same stored name.
				if(!ShowDatePart) 
				{
										if(string.IsNullOrEmpty(_symbols["Technique"].Value)) return TechniqueEnum.PopupCalendar;
										return (TechniqueEnum) Enum.Parse(typeof(TechniqueEnum), _symbols["Technique"].Value);
								}
													if(string.IsNullOrEmpty(_symbols["Technique"].Value)) return TechniqueEnum.PopupCalendar;
								return (TechniqueEnum) Enum.Parse(typeof(TechniqueEnum), _symbols["Technique"].Value);
							}
  			
			set
			{
				// Set ShowDatePart to true before Technique, or this throws.
				if(!ShowDatePart) throw new Exception("parentSymbol ShowDatePart not enabled, no setting allowed");
								if(_symbols["Technique"].Value != Enum.GetName(typeof(TechniqueEnum), value)) 
				{
					_symbols["Technique"].Value = Enum.GetName(typeof(TechniqueEnum), value);
					OnPropertyChanged("Technique");
				}
			}
		}
						
				
				
		/// <summary>
	/// Show Time
	/// 
	/// 
	/// 
	/// The Group this belongs to is e248ec82-2579-4b7c-8b21-ea975eace5b9 'DateTime Options'
	/// 
	/// Is Global: False 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.BooleanSymbol("ShowTimePart", @"e248ec82-2579-4b7c-8b21-ea975eace5b9", 
		Label="Show Time", IsRequired = true, Help = @"TODO")]
		public bool ShowTimePart 
		{
			get
			{	
																// Empty or null means false, the same default as the
																// per-property ShowTimePart.
																if(string.IsNullOrEmpty(_symbols["ShowTimePart"].Value)) return false;
								return bool.Parse(_symbols["ShowTimePart"].Value);
							}
  			
			set
			{
				if(_symbols["ShowTimePart"].Value != value.ToString()) 
				{
					_symbols["ShowTimePart"].Value = value.ToString();
					OnPropertyChanged("ShowTimePart");
				}
			}
		}
						#endregion
	}
}
