/*
 * Holds the options of a view action template, each kept as a string in a SymbolCollection under
 * its option name and turned into a typed value by a property getter. Getters fill in built-in
 * defaults when nothing is stored, and setters write the string back and raise a change
 * notification only when the stored text differs. ViewTemplateSymbols belongs to one template. Its
 * SetGlobalSymbol links ActionText and ToolTip to the same-named symbols of a
 * GlobalViewTemplateSymbols, while FormItem stays local. The global class is built from a
 * collection alone and refuses choice-list lookups.
 */
namespace EldaLio.Templates.AspNet
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing.Design;
	using System.Reflection;
	
	using EldaLio.Framework.App;
	using EldaLio.Framework.Prj;
	using EldaLio.Framework.Templates;
	using EldaLio.Framework.Generic;
	using EldaLio.Framework.Data;
	using EldaLio.Framework.TemplatesCore;
	using EldaLio.Framework.DataCore;
 	
	[Group("Action", ID="5a61e679-64ab-4e77-9bd3-43dc9083c07d")]
	[SymbolDataObject()]
	public class ViewTemplateSymbols : BaseActionPropertyTemplateSymbols 
	{
		/// <summary>
		/// Set by SetGlobalSymbol or the GlobalSymbols setter; it is the object whose ActionText
		/// and ToolTip symbols this instance inherits from.
		/// </summary>
		private GlobalViewTemplateSymbols _globalSymbols;
		#region Overrides 
		/// <summary>
		/// For FormItem the choice list is the project's items; any other property falls through to
		/// the base lookup, whose result, null included, is returned unchanged.
		/// </summary>
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if(pProperty == null) throw new ArgumentNullException("pProperty");
			// Exact, case-sensitive match on the property name, so renaming FormItem without
			// changing this string sends it to the base lookup.
			if(pProperty.Name  == "FormItem")
				return Template.Project.Items;
			
			IList l = base.GetDataSource(pProperty);
			if(l != null) return l;
			return null;
		}
		#endregion

		#region Override GlobalInstance
		public GlobalViewTemplateSymbols GlobalSymbols
		{
			get { return _globalSymbols; }
			set { _globalSymbols = value; }
		}

		/// <summary>
		/// True makes the constructor require the template to declare a SymbolObjectType.
		/// </summary>
		public override bool HasGlobalInstance
		{
			get { return true; }
		}

		public override Type GlobalInstanceType 
		{
			get {return typeof(GlobalViewTemplateSymbols);}
		}

	
		/// <summary>
		/// The cast throws InvalidCastException for any object that is not a
		/// GlobalViewTemplateSymbols, after the base call has already run.
		/// </summary>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
			_globalSymbols = (GlobalViewTemplateSymbols)pGlobalSymbolObject;
			
						
				// Only the two options marked IsGlobal start inheritance; FormItem has no global
				// counterpart.
				GetSymbol("ActionText").InheritanceStart(_globalSymbols.GetSymbol("ActionText"));
			
				GetSymbol("ToolTip").InheritanceStart(_globalSymbols.GetSymbol("ToolTip"));
			
		}
	
		#endregion

		#region Methods Override

		public override ValidationResult Validate()
		{
			ValidationResult vr = base.Validate();

			// The getter turns a null value into "View", so this error is raised only when an
			// empty string is explicitly stored.
			if(string.IsNullOrEmpty(ActionText))
			{
				vr.AddError(this.Template, "Template Option:[ActionText] - 'Text for Action' is required.");
			}
			return vr;
		}

		#endregion



		/// <summary>
		/// Matches the IsRequired flags on the attributes: only ActionText is required, while
		/// ToolTip and FormItem may be left unset.
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired ();
			
			GetSymbol("ActionText").ValueRequired = true;
			
			GetSymbol("ToolTip").ValueRequired = false;
			
			GetSymbol("FormItem").ValueRequired = false;
		}
		
		public ViewTemplateSymbols()
		{}

		/// <summary>
		/// Registers itself on the template before SetValueRequired and the type check run; the
		/// check throws ArgumentException when TplInfo.SymbolObjectType is null.
		/// </summary>
		public ViewTemplateSymbols(SymbolCollection pCollection, ViewTemplate pTemplate) : base(pCollection, pTemplate)
		{
			if(pCollection == null) throw new ArgumentNullException("pCollection");
			if(pTemplate == null) throw new ArgumentNullException("pTemplate");

			_symbols = pCollection;
			_template = pTemplate;				
			pTemplate.SymbolsObject = this;

			SetValueRequired();

						//Because of the feature on the SymbolCollection that supports dynamic convertion from Global-SymbolObject to Local-SymbolObject (Instance) it's very important
			//that the Template has the IsGlobal property set on each Property
			if(this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)	throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
											}

		#region Symbols in A-Z order using the standard template taged properties
		
		/// <summary>
		/// FormItem, its getter and its data source all reach the project through this cast of the
		/// stored template.
		/// </summary>
		public ViewTemplate Template
		{ get { return (ViewTemplate) _template;}}
		
				
				
		/// <summary>
	/// Text for Action
	/// 
	/// Defines the Action Text
	/// 
	/// The Group this belongs to is 5a61e679-64ab-4e77-9bd3-43dc9083c07d 'Action'
	/// 
	/// Is Global: True 
	/// 
	/// Has Default Value: True 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.StringSymbol("ActionText", @"5a61e679-64ab-4e77-9bd3-43dc9083c07d", 
		Label="Text for Action", IsRequired = true, IsGlobal = true, Help = @"Defines the Action Text", HasDefaultValue = true)]
		public string ActionText 
		{
			get
			{	
																// Only null falls back to "View"; an empty string is
																// returned as stored, which is why Validate can
																// still see it.
																if(_symbols["ActionText"].Value == null) return @"View";
								return _symbols["ActionText"].Value;
							}
  			
			set
			{
				if( value != null && value.Length > Int32.MaxValue) throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);	
				// Plain string comparison, so writing the same text again raises no change
				// notification.
				if(_symbols["ActionText"].Value != value) 
				{
					_symbols["ActionText"].Value = value;
					OnPropertyChanged("ActionText");
				}
			}
		}
							
				
				
		/// <summary>
	/// Tooltip for View Action
	/// 
	/// Defines a small help tooltip for the View Action.
	/// 
	/// The Group this belongs to is 5a61e679-64ab-4e77-9bd3-43dc9083c07d 'Action'
	/// 
	/// Is Global: True 
	/// 
	/// Has Default Value: True 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.StringSymbol("ToolTip", @"5a61e679-64ab-4e77-9bd3-43dc9083c07d", 
		Label="Tooltip for View Action", IsGlobal = true, Help = @"Defines a small help tooltip for the View Action.", HasDefaultValue = true)]
		public string ToolTip 
		{
			get
			{	
																// Same null-only default rule as ActionText, with a
																// different default text.
																if(_symbols["ToolTip"].Value == null) return @"View the selected record.";
								return _symbols["ToolTip"].Value;
							}
  			
			set
			{
				if( value != null && value.Length > Int32.MaxValue) throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);	
				if(_symbols["ToolTip"].Value != value) 
				{
					_symbols["ToolTip"].Value = value;
					OnPropertyChanged("ToolTip");
				}
			}
		}
							
				
				
		/// <summary>
	/// Form Item
	/// 
	/// This Option allows you to select/configure which Project Item is going to be used for this Action. 
	/// 
	/// The Group this belongs to is 5a61e679-64ab-4e77-9bd3-43dc9083c07d 'Action'
	/// 
	/// 
	/// 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.EntitySymbol("FormItem", @"5a61e679-64ab-4e77-9bd3-43dc9083c07d", 
		Label="Form Item", Help = @"This Option allows you to select/configure which Project Item is going to be used for this Action. ")]
		public BaseItem FormItem 
		{
			get
			{	
																// An empty or missing value means no item is
																// selected, so the getter returns null.
																if(string.IsNullOrEmpty(_symbols["FormItem"].Value)) return null;
								// The item's Guid is stored as text and parsed back here; new Guid
								// throws FormatException if the stored text is not a valid Guid.
								return Template.Project.Items[new Guid(_symbols["FormItem"].Value)];
							}
  			
			set
			{
								// Null clears the selection by storing null; otherwise the item's
								// ID is stored as text and used again by the getter to find the
								// item.
								string id = value == null ? null : value.ID.ToString();
								if(_symbols["FormItem"].Value != id) 
				{
					_symbols["FormItem"].Value = id;
					OnPropertyChanged("FormItem");
				}
			}
		}
								
		/// <summary>
		/// Returns the same list that GetDataSource gives for FormItem.
		/// </summary>
		public IList<BaseItem> FormItemDataSource
		{
			get { return Template.Project.Items;}
		}
				#endregion
	}
	
 	/// <summary>
 	/// Global counterpart whose ActionText and ToolTip symbols feed the instance class; it has no
 	/// template or FormItem property.
 	/// </summary>
 	[Group("Action", ID="5a61e679-64ab-4e77-9bd3-43dc9083c07d")]
	[SymbolDataObject()]
	public class GlobalViewTemplateSymbols : GlobalBaseActionPropertyTemplateSymbols 
	{
		#region Overrides 
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if(pProperty == null) throw new ArgumentNullException("pProperty");
			// Once the null check has passed, this always throws, so the global object provides no
			// choice lists.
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
		/// Uses the same required flags as the instance class, so a global and a local symbol for
		/// the same option agree on whether a value is needed.
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired ();
			
			GetSymbol("ActionText").ValueRequired = true;
			
			GetSymbol("ToolTip").ValueRequired = false;
			
			GetSymbol("FormItem").ValueRequired = false;
		}
		
		public GlobalViewTemplateSymbols()
		{}

		/// <summary>
		/// Unlike the instance constructor, this one neither calls SetValueRequired nor registers
		/// with a template.
		/// </summary>
		public  GlobalViewTemplateSymbols(SymbolCollection pCollection) : base(pCollection)
		{
			if(pCollection == null) throw new ArgumentNullException("pCollection");
			
			_symbols = pCollection;
		}
		
		#region Symbols in A-Z order using the standard template taged properties
		
				
		/// <summary>
	/// Text for Action
	/// 
	/// Defines the Action Text
	/// 
	/// The Group this belongs to is 5a61e679-64ab-4e77-9bd3-43dc9083c07d 'Action'
	/// 
	/// Is Global: False 
	/// 
	/// Has Default Value: True 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.StringSymbol("ActionText", @"5a61e679-64ab-4e77-9bd3-43dc9083c07d", 
		Label="Text for Action", IsRequired = true, Help = @"Defines the Action Text", HasDefaultValue = true)]
		public string ActionText 
		{
			get
			{	
																// Uses the same "View" default as the instance
																// getter, so a global with nothing stored still
																// supplies that text.
																if(_symbols["ActionText"].Value == null) return @"View";
								return _symbols["ActionText"].Value;
							}
  			
			set
			{
				if( value != null && value.Length > Int32.MaxValue) throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);	
				if(_symbols["ActionText"].Value != value) 
				{
					_symbols["ActionText"].Value = value;
					OnPropertyChanged("ActionText");
				}
			}
		}
							
				
				
		/// <summary>
	/// Tooltip for View Action
	/// 
	/// Defines a small help tooltip for the View Action.
	/// 
	/// The Group this belongs to is 5a61e679-64ab-4e77-9bd3-43dc9083c07d 'Action'
	/// 
	/// Is Global: False 
	/// 
	/// Has Default Value: True 
	/// 
	/// </summary>
	[EldaLio.Framework.Templates.StringSymbol("ToolTip", @"5a61e679-64ab-4e77-9bd3-43dc9083c07d", 
		Label="Tooltip for View Action", Help = @"Defines a small help tooltip for the View Action.", HasDefaultValue = true)]
		public string ToolTip 
		{
			get
			{	
																// Uses the same default tooltip text as the instance
																// getter when no value is stored.
																if(_symbols["ToolTip"].Value == null) return @"View the selected record.";
								return _symbols["ToolTip"].Value;
							}
  			
			set
			{
				if( value != null && value.Length > Int32.MaxValue) throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);	
				if(_symbols["ToolTip"].Value != value) 
				{
					_symbols["ToolTip"].Value = value;
					OnPropertyChanged("ToolTip");
				}
			}
		}
						#endregion
	}
}
