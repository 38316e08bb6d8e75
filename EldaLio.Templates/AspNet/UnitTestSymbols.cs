/*
 * Exposes a shared symbol collection as typed properties that raise change events, for a unit-test
 * template: each property reads and writes the string Value of a named symbol, parsing it or
 * falling back to a default. The two-argument constructor stores the collection and template,
 * attaches this object back onto the template, then marks which symbols require a value. IsActive
 * gates the other symbols: SubDir reads as null and refuses writes while it is false. RunTests
 * hands the work to the template. Validation finds the SymbolAttribute on a property and lets it
 * do the check.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.CodeDom;
using System.CodeDom.Compiler;
using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;

namespace EldaLio.Templates.AspNet
{
	#region Enums
	#endregion

	#region ComboData
	#endregion

	#region Data
	[SymbolDataObject()]
	[Group("Unit Testing", ID="7ff79fe6-cc92-415b-baba-0dc8f2b32d7f",IsVisible=true)]
	public class UnitTestSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		/// <summary>
		/// Backing store for every property, looked up by symbol name; the reference comes from the
		/// constructor argument, so the caller sees the same values.
		/// </summary>
		protected SymbolCollection _symbols;
		/// <summary>
		/// Delegate behind the PropertyChanged event; the event's add and remove accessors combine
		/// handlers into it and take them out.
		/// </summary>
		protected PropertyChangedEventHandler _propertyChanged;
		protected UnitTest _template;
		
		#region Global Data Instance
		#region Global instance properties
		/// <summary>
		/// Stays false here, so the constructor's SymbolObjectType check only runs in subclasses
		/// that override this.
		/// </summary>
		public virtual bool HasGlobalInstance
		{
			get{return false;}
		}
		
		public virtual Type GlobalInstanceType
		{
			get{return null;}
		}
		#endregion
		#endregion
		
		#region Generic Methods

		/// <summary>
		/// Helps to check if a symbol Is Selected
		/// </summary>
		public bool IsEnabled(string pSymbolName)
		{
			return this.GetSymbol(pSymbolName).Enabled;
		}

		/// <summary>
		/// Gets the Symbol (for example used by the DataBinding)
		/// </summary>
		public Symbol GetSymbol(string pSymbolName)
		{
			return _symbols[pSymbolName];
		}
		
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
		}
		
		public Errors Validate(PropertyInfo pProperty, object pValue)
		{
			if(pProperty == null)
				throw new ArgumentNullException("pProperty");			
			
			// Inherited attributes count too; the first SymbolAttribute found does the check, so
			// the property is expected to carry one.
			SymbolAttribute[] attrs = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute),true);
			SymbolAttribute attr = (SymbolAttribute)attrs[0];
			
			Errors error = attr.Validate(pValue);
			return error;
		}
		
		public virtual ValidationResult Validate()
		{
			ValidationResult result = new ValidationResult();
			return result;
		}
		#endregion
		
		#region Data Binding
		public virtual IList GetDataSource(PropertyInfo pProperty)
		{
			if(pProperty == null)
				throw new ArgumentNullException("pProperty");
			return null;
		}
		
		protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, e);
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		
		public event PropertyChangedEventHandler PropertyChanged
		{
			add {_propertyChanged += value ;}
			remove{_propertyChanged -= value;}
		}
		#endregion
		
		#region Symbols
		
		
		/// <summary>
		/// Called from the constructor once _symbols is set; only SubDir is marked as needing a
		/// value, while IsActive and RunTests are not.
		/// </summary>
		public virtual void SetValueRequired()
		{
			this.GetSymbol("IsActive").ValueRequired = false;this.GetSymbol("RunTests").ValueRequired = false;this.GetSymbol("SubDir").ValueRequired = true;
		}
		#endregion
		
		#region Constructor
		
		/// <summary>
		/// Default constructor (shouldn't be there really)
		/// </summary>
		public UnitTestSymbols()
		{
		}
		
		/// <summary>
		/// Constructor, all data has to be passed
		/// </summary>
		public UnitTestSymbols(SymbolCollection pCollection, UnitTest pTemplate)
		{
			if(pCollection == null)
				throw new ArgumentNullException("pCollection");
			if(pTemplate == null)
				throw new ArgumentNullException("pTemplate");
			
			this._symbols = pCollection;
			this._template = pTemplate;
			// The template is given this object before SetValueRequired runs, so from here on the
			// template and these symbols refer to each other.
			pTemplate.SymbolsObject = (ISymbolObject)this;
			this.SetValueRequired();
			if (this.HasGlobalInstance)
			{
				if(pTemplate.TplInfo.SymbolObjectType == null)
					throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
		}
		#endregion

		/// <summary>
		/// Returns the Template Instance
		/// </summary>
		public UnitTest Template
		{
			get
			{
				return _template;
			}
		}
		
		/// <summary>
		/// Returns the parent Template Instance
		/// </summary>
		public WebApplication ParentTemplate
		{
			get
			{
				return (WebApplication)_template.ParentTemplate;
			}
		}

		
		#region Properties
		[BooleanSymbol("IsActive", "7ff79fe6-cc92-415b-baba-0dc8f2b32d7f", Label="Activated")]
		public bool? IsActive
		{
			get
			{
				// A null or empty stored value means active, so a fresh collection reads as true;
				// otherwise text such as "False" is parsed.
				if(string.IsNullOrEmpty(this._symbols["IsActive"].Value))
					return(true);
				return bool.Parse(this._symbols["IsActive"].Value);}
			set
			{
				// Writes and notifies only when the text form differs: setting true over a stored
				// "True" raises no event.
				if (this._symbols["IsActive"].Value != value.Value.ToString())
				{
					this._symbols["IsActive"].Value = value.Value.ToString();
					this.OnPropertyChanged("IsActive");
				}
			}
		}
		
		
		
		[ActionSymbol("RunTests", "", Label="Runs the Tests", Help = "Click on the Button to be able to run the Tests.", ParentSymbol = "IsActive")]
		public void RunTests()
		{
			Template.RunTests();
		}
		
		[StringSymbol("SubDir", "", Label = "Place the Test Files in SubDirectory", IsRequired = true, Help = "Allows to configure if the Generated Test Class should go into a separate directory (default = yes) or if they should be generated in the root Generation Directory.", ParentSymbol = "IsActive", HasDefaultValue = true)]
		public string SubDir
		{
			get
			{
				// While IsActive is false, the child symbol reads as null instead of its stored
				// path.
				if(IsActive == null || !IsActive.Value){
					return (null);
				}
				// Only null falls back to the App_Code path; an empty string is returned as
				// stored.
				if(this._symbols["SubDir"].Value == null)
					return (".\\App_Code\\");
				return(this._symbols["SubDir"].Value);  
			}
			set
			{
				// Writes are refused while the parent symbol is off, unlike the getter, which just
				// returns null.
				if(IsActive == null || !IsActive.Value){
					throw(new Exception("parentSymbol IsActive not enabled, no setting allowed"));
				}
				if(value != null && value.Length > 2147483647)
					throw(new ArgumentException("The value is greater than the maximum allowed size = 2147483647"));
				// Same pattern of comparing before writing as IsActive, so listeners only see real
				// changes.
				if (this._symbols["SubDir"].Value != value)
				{
					this._symbols["SubDir"].Value = (String)value;
					this.OnPropertyChanged("SubDir");
				}
			}
		}
		
		
		#endregion
	}
	#endregion
}
