/*
 * Holds the options of a lookup template, which lets a bound value be picked from a list: the
 * lookup technique, whether to refresh, and whether the lookup is nested. Values are kept as
 * strings in a shared symbol collection. The enum is stored by name and parsed back, the flags are
 * stored as 'True' or 'False', and missing values read as DropDown and true. The parameter
 * constructor ties the object to its template, marks all three options as required, and checks the
 * template's symbol object type when a global instance is declared. It also turns on automatic
 * calculation for IsNestedLookup, whose auto-calculated state IsNestedLookupIsAutoCalculated can
 * read or change.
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
	/// Lookup Template is a Template that defines a list value selectable from a list.
	/// 
	/// Templates Parameters :
	/// 
	///		Symbols :
	///			LookupTechnique				:	[Enum] Defines what is the lookup UI technique that will be used to allow the user pick the lookup.
	///			Refresh						:	[boolean] Should we refresh?
	/// </summary>
	[SymbolDataObject, Group("Lookup Options", ID="c956f334-a757-4e7a-bdd1-2e213490f2d9")]
	public class LookupPropertyTemplateSymbols : BoundPropertyTemplateSymbols
	{
		#region Class Constructors
		#region Class Constructors : Default
		public LookupPropertyTemplateSymbols()
			: base()
		{
		}
		#endregion
		
		#region Class Constructors : Parameters
		public LookupPropertyTemplateSymbols( SymbolCollection pCollection , LookupPropertyTemplate pTemplate )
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
			
			
			_symbols	= pCollection ;
			_template = pTemplate ;
			
			// Registers this object as the template's symbols object before the remaining setup.
			pTemplate.SymbolsObject = this ;

			// Defines that some symbols user UI must enforce a value. This should be 
			// defined in a constructor, otherwise this will be overriden in subclasses.
			// NOTE :This could de defined on the Attribute, but there is a limitation 
			// and you CANNOT use another type in an attribute!
			SetValueRequired();

			// Applies only when HasGlobalInstance reports true; this class does not override it.
			if ( HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null )
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.") ;
			}
			
			// Enable AutoCalculation for that symbol! 
			_symbols["IsNestedLookup"].EnableAutoCalculation() ; 

		}
		#endregion
		#endregion
		
		#region Overridable Methods
		#region Overridable Method : GetDataSource
		/// <summary>
		/// A null property throws first; null comes back when the base offers no list for the
		/// property.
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
			if ( boundDataSource != null )
			{
				return boundDataSource ;
			}
		
			return null ;
			
		}		
		#endregion

		#region Overridable Method : SetGlobalSymbol (ISymbolObject)
		public override void SetGlobalSymbol( ISymbolObject pGlobalSymbolObject )
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}
		#endregion

		#region Overridabble Method : Validate
		public override ValidationResult Validate()
		{
			ValidationResult result = base.Validate();
			
            return result;
		}
		#endregion
		
		#region Overridable method : SetValueRequired
		public override void SetValueRequired()
		{
			base.SetValueRequired() ;
			// All three lookup options must carry a value.
			GetSymbol("LookupTechnique").ValueRequired = true ;
			GetSymbol("Refresh").ValueRequired = true ;
			GetSymbol("IsNestedLookup").ValueRequired = true ;
		}
		#endregion
		#endregion

		#region Accessors
		#region Readonly Accessors : Template
		public LookupPropertyTemplate Template
		{
			get
			{
				return (LookupPropertyTemplate) _template ;
			}
		}
		#endregion

		#region Accessors : LookupTechnique
		/// <summary>
		/// It has a single member, so every stored name other than 'DropDown' fails to parse.
		/// </summary>
		public enum LookupTechniqueEnum
		{
			DropDown
		}
		
		[EnumSymbol("LookupTechnique", "c956f334-a757-4e7a-bdd1-2e213490f2d9", Label= "Lookup Technique",IsRequired = true, Help = "The Lookup technique allows you to select different implementation techniques for the resolving the Lookup. Currently, only 1 technique is offered in the Templates : DropDown.")]
		public LookupTechniqueEnum LookupTechnique
		{
			get
			{
				if ((string.IsNullOrEmpty(_symbols["LookupTechnique"].Value)))
				{
					{
						return LookupTechniqueEnum.DropDown;
					}
				}

				// Enum.Parse here is case-sensitive and also accepts numeric text, so '0' maps to
				// DropDown; an unknown name throws ArgumentException.
				LookupTechniqueEnum theValue = (LookupTechniqueEnum) Enum.Parse(typeof(LookupTechniqueEnum), _symbols["LookupTechnique"].Value);
				return theValue;
			
			}
			set
            {
				// Stores the enum's name, for example 'DropDown', which the getter parses back; an
				// unchanged name causes no event.
				if ( _symbols["LookupTechnique"].Value != Enum.GetName(typeof(LookupTechniqueEnum), value) )
				{
					{
						_symbols["LookupTechnique"].Value = Enum.GetName(typeof(LookupTechniqueEnum), value);
						OnPropertyChanged("LookupTechnique");
					}
				}
			}	
		}		
		#endregion
		

		#region Accessors : Refresh
		[BooleanSymbol("Refresh", "c956f334-a757-4e7a-bdd1-2e213490f2d9", Label = "Refresh", IsRequired = true, Help = "Causes a refresh of the underlying DataSource + Rebinds the Container control (gridview , formview, etc)"), ]
		public bool Refresh
		{
			get
			{
				// Null or empty reads as true, so refresh is on by default.
				if  ((string.IsNullOrEmpty(_symbols["Refresh"].Value)))
				{
					{
						return true;
					}
				}
				// Throws FormatException for any stored text other than 'True' or 'False' in any
				// letter case.
				return bool.Parse(_symbols["Refresh"].Value);
			}

			set
			{
				if  (_symbols["Refresh"].Value != value.ToString())
				{
					{
						_symbols["Refresh"].Value = value.ToString();
						OnPropertyChanged("Refresh");
					}
				}
			}
		}
		#endregion
		
		#region Accessors : IsNestedLookup
		[BooleanSymbol("IsNestedLookup", "c956f334-a757-4e7a-bdd1-2e213490f2d9", Label = "Is Nested Lookup", IsRequired = true, IsAutoCalculated=true, Help = "A Nested lookup ocurrs when the relation is based on a composite key (>1 property). On this cases it could happen that there are other lookups templates resolving some of the properties. This is automatically calcualted by the template. When this is true (you can override it if it's not what expected) it will generate an extra filter so it contains only the values based on the other"), ]
		public bool IsNestedLookup
		{
			get
			{
				// Null or empty reads as true.
				if  ((string.IsNullOrEmpty(_symbols["IsNestedLookup"].Value)))
				{
					{
						return true;
					}
				}
				return bool.Parse(_symbols["IsNestedLookup"].Value);
			}

			set
			{
				// value.ToString() stores 'True' or 'False'; the event fires only when the stored
				// text changes.
				if  (_symbols["IsNestedLookup"].Value != value.ToString())
				{
					{
						_symbols["IsNestedLookup"].Value = value.ToString();
						OnPropertyChanged("IsNestedLookup");
					}
				}
			}
		}
		
		/// <summary>
		/// Reads and writes the IsAutoCalculated flag of the same IsNestedLookup symbol that the
		/// constructor switched to automatic calculation.
		/// </summary>
		public bool IsNestedLookupIsAutoCalculated
		{
			get
			{
				return _symbols["IsNestedLookup"].IsAutoCalculated ;
			}
			set
			{
				_symbols["IsNestedLookup"].IsAutoCalculated = value ;
			}
		}
		#endregion
		#endregion
	}
}
