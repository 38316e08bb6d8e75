/*
 * Holds the global, shared values of the Cancel template options under the same four symbol names
 * that CancelTemplateSymbols links to in its SetGlobalSymbol: the action text and tooltip, and the
 * go-back text and tooltip. Getters return a fixed default when the stored value is null, and
 * setters store only changed values and then raise a property change. Unlike the per-template
 * class, it keeps no template reference, its attributes omit IsGlobal, it offers no data source,
 * and Validate adds nothing to the base result.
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
	public class GlobalCancelTemplateSymbols : GlobalBaseActionPropertyTemplateSymbols
	{
		#region Overridable methods
		#region Overridable Method : GetDataSource
		/// <summary>
		/// Throws for every property: ArgumentNullException for null, otherwise
		/// NotSupportedException, so none of these options offers a list of choices.
		/// </summary>
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			// Parameter Validation
			if ( pProperty == null )
			{
				throw new ArgumentNullException("pProperty") ;
			}
			
			throw new NotSupportedException();
		}
		#endregion

		#region Overridable Method : SetGlobalSymbol (ISymbolObject)
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}
		#endregion
		
		#region Drive Validation
		#region Overridabble Method : Validate
		public override ValidationResult Validate()
		{
			ValidationResult result = base.Validate();
			
            return result ;
		}
		#endregion
		#endregion

		#region Overridable method : SetValueRequired
		/// <summary>
		/// The same requirement flags as CancelTemplateSymbols: both texts are required and both
		/// tooltips are optional.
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
		public GlobalCancelTemplateSymbols()
			: base()
		{
		}
		#endregion
		#region Class Constructors : Parameters
		public GlobalCancelTemplateSymbols( SymbolCollection pCollection )
			: base( pCollection )
		{
			// Parameter Validation
			if ( pCollection == null )
			{
				throw new ArgumentNullException("pCollection") ;
			}
			
			
			// Stores the collection that the accessors read by symbol name.
			_symbols	= pCollection ;
		}
		#endregion
		#endregion
		
		#region Accessors
		#region Accessors : ActionText
		[StringSymbol("ActionText", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Text for Action",IsRequired = true, Help = "Defines the Action Text", HasDefaultValue = true ), ]
		public string ActionText
		{
			get
			{
				// The defaults are the same strings CancelTemplateSymbols uses, so the global and
				// local objects report the same text when nothing is stored.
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
				// C# string != compares content, so assigning equal text causes no write and no
				// event; the other setters here work the same way.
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
		[StringSymbol("ToolTip", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Tooltip for Cancel Action", Help = "Defines a small help tooltip for the Cancel Action.", HasDefaultValue = true ), ]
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
		[StringSymbol("GoBackText", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Text for GoBack",IsRequired = true, Help = "Defines the GoBack Text", HasDefaultValue = true ), ]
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
		[StringSymbol("GoBackToolTip", "f59e6a83-b46e-4c50-bce6-c93c56fde7b5", Label = "Tooltip for GoBack Action", Help = "Defines a small help tooltip for the GoBack Action.", HasDefaultValue = true ), ]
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
	}
}
