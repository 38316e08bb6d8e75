/*
 * Holds the editable options of the Cancel template: the action text and its tooltip, and the
 * go-back text and its tooltip. Each option is kept as a string in a shared symbol collection
 * under its own name. Every getter falls back to a fixed default when the stored value is null,
 * and every setter writes only a changed value and then raises a property change. The parameter
 * constructor wires this object to its template, marks which options need a value and rejects a
 * template whose TplInfo has no symbol object type, because HasGlobalInstance is always true here.
 * SetGlobalSymbol later links each of the four symbols to its namesake in a
 * GlobalCancelTemplateSymbols so that values can be inherited.
 */
using System;
using System.Collections;

using System.Reflection;
using System.Windows.Forms;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Templates.Constants;
using EldaLio.Framework.Templates.Utils ;
using EldaLio.Framework.Templates.VSStudio.Utils;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// Wrapper Class for Property Template Symbols
	/// </summary>
	[SymbolDataObject, Group("Action", ID="f59e6a83-b46e-4c50-bce6-c93c56fde7b5")]
	public class CancelTemplateSymbols : BaseActionPropertyTemplateSymbols
	{
		#region Overridable methods
		#region Overridable Method : GetDataSource
		/// <summary>
		/// A null property throws ArgumentNullException before the base is asked.
		/// </summary>
		public override IList GetDataSource( PropertyInfo pProperty )
		{
			// Parameter Validation
			if ( pProperty == null )
			{
				throw new ArgumentNullException("pProperty") ;
			}
			
			
			
			// Invokes the getDataSource for the BoundPropertyTemplate
			IList boundDataSource = base.GetDataSource(pProperty) ;
			// Both paths hand back the base result unchanged, so a null from the base gives null.
			if ( boundDataSource != null )
			{
				return boundDataSource ;
			}
			
			
			return null ;
		}
		#endregion
		
		#region Overridabble Method : Validate
		/// <summary>
		/// Adds one error to the base result for each required text that is null or empty. The
		/// getters replace only null with a default, so a stored null passes as 'Cancel' or 'Go
		/// Back', while a stored empty string fails here.
		/// </summary>
		public override ValidationResult Validate()
		{
			ValidationResult result = base.Validate();
			if ( string.IsNullOrEmpty(ActionText) )
			{
				{
					result.AddError(Template, "Template Option:[ActionText] - 'Text for Action' is required.");
				}
			}
			if ( string.IsNullOrEmpty(GoBackText) )
			{
				{
					result.AddError(Template, "Template Option:[GoBackText] - 'Text for GoBack' is required.");
				}
			}
			
            return result;
		}
		#endregion
		
		#region Overridable method : SetValueRequired
		/// <summary>
		/// Runs after the base flags: ActionText and GoBackText need a value, and both tooltips
		/// stay optional.
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired() ;
			GetSymbol("ActionText").ValueRequired = true ;
			GetSymbol("ToolTip").ValueRequired = false ;
			GetSymbol("GoBackText").ValueRequired = true ;
			GetSymbol("GoBackToolTip").ValueRequired = false ;
			
		}
		#endregion
		#endregion
		
		#region Class Constructors
		#region Class Constructors : Default
		public CancelTemplateSymbols()
			: base()
		{
		}
		#endregion
		
		
		#region Class Constructors : Parameters
		public CancelTemplateSymbols( SymbolCollection pCollection , CancelTemplate pTemplate )
			: base( pCollection , pTemplate )
		{
			// Parameter Validation
			if ( pCollection == null )
			{
				throw new ArgumentNullException("pCollection") ;
			}
			if ( pTemplate == null )
			{
				throw new ArgumentNullException("pTemplate") ;
			}
			
			
			// Stores the collection and template in the fields that the accessors and Template
			// read.
			_symbols	= pCollection ;
			_template = pTemplate ;
			
			// Registers this object on the template, so the template's Options property returns
			// it.
			pTemplate.SymbolsObject = this ;
			
			// Defines that some symbols user UI must enforce a value. This should be 
			// defined in a constructor, otherwise this will be overriden in subclasses.
			// NOTE :This could de defined on the Attribute, but there is a limitation 
			// and you CANNOT use another type in an attribute!
			SetValueRequired();
			// HasGlobalInstance is always true in this class, so this throws whenever the
			// template's TplInfo has no SymbolObjectType.
			if ( HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null )
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.") ;
			}
		}
		#endregion
		#endregion
		
		#region Accessors
		#region Readonly Accessors : Template
		public CancelTemplate Template
		{
			get
			{
				// The cast would throw for any other template type, but the constructor only
				// accepts a CancelTemplate.
				return (CancelTemplate) _template ;
			}
		}
		#endregion
		#region Accessors : ActionText
		[StringSymbol("ActionText", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Text for Action",IsRequired = true,IsGlobal = true,  Help = "Defines the Action Text", HasDefaultValue = true ), ]
		public string ActionText
		{
			get
			{
				// A null stored value yields the default 'Cancel'; an empty string is returned as
				// it is.
				if ( _symbols["ActionText"].Value == null )
				{
					{
						return "Cancel";
					}
				}
				return _symbols["ActionText"].Value;
				
			}
			set
            {
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture)) ;
				}
				// Writes and notifies only on a real change, so assigning the same text raises no
				// PropertyChanged; the other three setters behave the same way.
				if  (_symbols["ActionText"].Value != value)
				{
					{
						_symbols["ActionText"].Value = value;
						OnPropertyChanged("ActionText");
					}
				}
			}	
		}
		#endregion
		#region Accessors : ToolTip
		[StringSymbol("ToolTip", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Tooltip for Cancel Action", IsGlobal = true, Help = "Defines a small help tooltip for the Cancel Action.", HasDefaultValue = true ), ]
		public string ToolTip
		{
			get
			{
				// A null stored value falls back to the default cancel tooltip.
				if ( _symbols["ToolTip"].Value == null )
				{
					{
						return "Cancel the current action.";
					}
				}
				return _symbols["ToolTip"].Value;
				
			}
			set
            {
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture)) ;
				}
				if  (_symbols["ToolTip"].Value != value)
				{
					{
						_symbols["ToolTip"].Value = value;
						OnPropertyChanged("ToolTip");
					}
				}
			}	
		}
		#endregion
		#region Accessors : GoBackText
		[StringSymbol("GoBackText", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Text for GoBack",IsRequired = true,IsGlobal = true,  Help = "Defines the GoBack Text", HasDefaultValue = true ), ]
		public string GoBackText
		{
			get
			{
				// A null stored value yields 'Go Back'.
				if ( _symbols["GoBackText"].Value == null )
				{
					{
						return "Go Back";
					}
				}
				return _symbols["GoBackText"].Value;
				
			}
			set
            {
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture)) ;
				}
				if  (_symbols["GoBackText"].Value != value)
				{
					{
						_symbols["GoBackText"].Value = value;
						OnPropertyChanged("GoBackText");
					}
				}
			}	
		}
		#endregion
		#region Accessors : GoBackToolTip
		[StringSymbol("GoBackToolTip", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Tooltip for GoBack Action", IsGlobal = true, Help = "Defines a small help tooltip for the GoBack Action.", HasDefaultValue = true ), ]
		public string GoBackToolTip
		{
			get
			{
				// A null stored value falls back to the default go-back tooltip.
				if ( _symbols["GoBackToolTip"].Value == null )
				{
					{
						return "Return to previous page.";
					}
				}
				return _symbols["GoBackToolTip"].Value;
				
			}
			set
            {
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture)) ;
				}
				if  (_symbols["GoBackToolTip"].Value != value)
				{
					{
						_symbols["GoBackToolTip"].Value = value;
						OnPropertyChanged("GoBackToolTip");
					}
				}
			}	
		}
		#endregion
		#endregion
		
		#region Inner Members
		/// <summary>
		/// Null until SetGlobalSymbol or the GlobalSymbols setter assigns it.
		/// </summary>
		private GlobalCancelTemplateSymbols _globalSymbols ;
		#endregion
		
		#region Accessors : GlobalSymbols
		public GlobalCancelTemplateSymbols GlobalSymbols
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
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Always true, so every Cancel symbol object expects a global counterpart of the type
		/// GlobalInstanceType names.
		/// </summary>
		public override bool HasGlobalInstance
		{
			get
			{
				return true ;
			}
		}
		public override Type GlobalInstanceType
		{
			get
			{
				return typeof(GlobalCancelTemplateSymbols);
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// The cast throws InvalidCastException unless the given object is a
		/// GlobalCancelTemplateSymbols. Each of the four local symbols then starts inheriting from
		/// the global symbol of the same name, so the symbol names must match in both classes.
		/// </summary>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject )
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
			_globalSymbols = (GlobalCancelTemplateSymbols) pGlobalSymbolObject ;
			GetSymbol("ActionText").InheritanceStart(_globalSymbols.GetSymbol("ActionText")) ;
			GetSymbol("ToolTip").InheritanceStart(_globalSymbols.GetSymbol("ToolTip")) ;
			GetSymbol("GoBackText").InheritanceStart(_globalSymbols.GetSymbol("GoBackText")) ;
			GetSymbol("GoBackToolTip").InheritanceStart(_globalSymbols.GetSymbol("GoBackToolTip")) ;
		}
		#endregion
	}
}
