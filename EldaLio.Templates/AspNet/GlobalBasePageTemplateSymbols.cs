/*
 * Holds the project-wide values behind the page settings that BasePageTemplateSymbols links to
 * through SetGlobalSymbol: BaseClass, PageTheme and EncryptViewState. Each value is read from and
 * written to a SymbolCollection by name, falls back to a default when empty, and raises
 * PropertyChanged only on a real change. This object reports no global instance of its own and
 * ignores SetGlobalSymbol, so linking stops here. Its constructor only stores the collection; it
 * neither calls SetValueRequired nor enables auto-calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Xml.Schema;
using System.Xml.Serialization;

using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using System.DirectoryServices;
using System.Reflection;
using System.Text.RegularExpressions;
namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// Same two groups and IDs as the per-page class, declared in the opposite order.
	/// </summary>
	[Group("Page Options", ID = "54adae6c-239f-49f5-a5d8-5b58f7c32498")]
	[Group("Page Settings",
		ID = "0ed07af9-b75a-4526-b4e3-0284bac3b9fb", IsVisible = true)]
	[SymbolDataObject]
	public class GlobalBasePageTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		#region Variables
		/// <summary>
		/// Backing store for the three global properties. SetValueRequired also names six symbols
		/// with no property here, so calling it touches all nine names.
		/// </summary>
		protected SymbolCollection _symbols;
		protected PropertyChangedEventHandler _propertyChanged;
		#endregion
		#region Automatic Properties

		/// <summary>
		/// False, with a null type below it: this object has nothing above it to inherit from.
		/// </summary>
		public virtual bool HasGlobalInstance
		{
			get { return false; }
		}

		public virtual Type GlobalInstanceType
		{
			get { return null; }
		}

		#endregion
		#region ISymbolObject Members

		public bool IsEnabled(string pSymbolName)
		{
			return GetSymbol(pSymbolName).Enabled;
		}
		public Symbol GetSymbol(string pSymbolName)
		{
			return _symbols[pSymbolName];
		}
		/// <summary>
		/// Does nothing, so no object above this one supplies inherited values.
		/// </summary>
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
		}
		#endregion
		#region IValidatable Members

		public Errors Validate(System.Reflection.PropertyInfo pProperty, object pValue)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			else
			{
				// The property must carry at least one SymbolAttribute, otherwise indexing the
				// empty array throws IndexOutOfRangeException.
				SymbolAttribute[] mbrAttribute = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
				SymbolAttribute symAtt = mbrAttribute[0];

				return symAtt.Validate(pValue);
			}
		}

		public virtual ValidationResult Validate()
		{
			ValidationResult res = new ValidationResult();
			return res;
		}

		/// <summary>
		/// Unlike the per-page class, which returns null, any non-null property throws
		/// NotSupportedException here.
		/// </summary>
		public virtual IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");
			else
				throw new NotSupportedException();
		}
		#endregion
		#region INotifyPropertyChanged Members

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, e);
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged((new PropertyChangedEventArgs(propertyName)));
		}


		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}


		#endregion
		/// <summary>
		/// Sets the same flags as the per-page class, but this class's constructor does not call
		/// it.
		/// </summary>
		public virtual void SetValueRequired()
		{
			GetSymbol("PageType").ValueRequired = false;
			GetSymbol("UseMasterPage").ValueRequired = true;
			GetSymbol("BaseClass").ValueRequired = false;
			GetSymbol("Title").ValueRequired = false;
			GetSymbol("PageTheme").ValueRequired = false;
			GetSymbol("NameSpace").ValueRequired = false;
			GetSymbol("Debug").ValueRequired = true;
			GetSymbol("Trace").ValueRequired = true;
			GetSymbol("EncryptViewState").ValueRequired = true;

		}
		#region Constructors

		///<summary>
		///Constructor 
		///</summary>
		public GlobalBasePageTemplateSymbols()
		{
		}

		///<summary>
		///Constructor 
		///</summary>
		public GlobalBasePageTemplateSymbols(SymbolCollection pCollection)
		{
			//Validate parameters

			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			//Assign the passed parameters to the local variables 
			_symbols = pCollection;
		}

		#endregion

		#region Properties
		///<summary>
		///From what class should this Item derive from? This option is autocalculated but you can also override
		///</summary>
		[StringSymbol("BaseClass", "54adae6c-239f-49f5-a5d8-5b58f7c32498", Label = "Base Class",
			IsAutoCalculated = true, Help = "From what class should this Item derive from? This option is autocalculated but you can also override", HasDefaultValue = true)]
		public string BaseClass
		{
			get
			{
				// Same default as the per-page BaseClass, so a page and its global object agree
				// when both are empty.
				if (_symbols["BaseClass"].Value == null)
					return "System.Web.UI.Page";
				else
					return (_symbols["BaseClass"].Value);
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
				if (_symbols["BaseClass"].Value != value)
				{
					_symbols["BaseClass"].Value = value;
					OnPropertyChanged("BaseClass");
				}
			}
		}
		/// <summary>
		/// The flag is exposed, but this class itself never calls EnableAutoCalculation on the
		/// symbol.
		/// </summary>
		public bool BaseClassIsAutoCalculated
		{
			get { return _symbols["BaseClass"].IsAutoCalculated; }
			set { _symbols["BaseClass"].IsAutoCalculated = value; }
		}
		///<summary>
		///The Theme that will be assigned to this page.
		///</summary>
		[StringSymbol("PageTheme", "54adae6c-239f-49f5-a5d8-5b58f7c32498", Label = "Page Theme", HasDefaultValue = true)]
		public string PageTheme
		{
			get
			{
				// Only null falls back to EldaLioTheme, matching the per-page default.
				if (_symbols["PageTheme"].Value == null)
					return "EldaLioTheme";
				else
					return (_symbols["PageTheme"].Value);
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
				if (_symbols["PageTheme"].Value != value)
				{
					_symbols["PageTheme"].Value = value;
					OnPropertyChanged("PageTheme");
				}
			}
		}
		///<summary>
		///Please read: http://msdn.microsoft.com/asp.net/default.aspx?pull=/library/en-us/dnaspp/html/viewStateEncryp.asp for details.
		///</summary>
		public enum EncryptViewStateEnum
		{
			/// <summary>
			/// This nested enum is separate from BasePageTemplateSymbols.EncryptViewStateEnum but
			/// has the same member names, so stored names read the same in both classes.
			/// </summary>
			Always,
			Auto,
			Never
		}

		/// <summary>
		/// Unlike the per-page attribute, this one sets no IsGlobal flag.
		/// </summary>
		[EnumSymbol("EncryptViewState", "0ed07af9-b75a-4526-b4e3-0284bac3b9fb", Label = "Encrypt page viewstate",
		IsRequired = true, Help = "Please read: http://msdn.microsoft.com/asp.net/default.aspx?pull=/library/en-us/dnaspp/html/viewStateEncryp.asp for details.")]
		public GlobalBasePageTemplateSymbols.EncryptViewStateEnum EncryptViewState
		{
			get
			{
				// Empty or null text reads as Auto; unknown names make Enum.Parse throw
				// ArgumentException.
				if (String.IsNullOrEmpty(_symbols["EncryptViewState"].Value))
					return GlobalBasePageTemplateSymbols.EncryptViewStateEnum.Auto;
				else
				{
					GlobalBasePageTemplateSymbols.EncryptViewStateEnum value =
						(GlobalBasePageTemplateSymbols.EncryptViewStateEnum)Enum.Parse(typeof(GlobalBasePageTemplateSymbols.EncryptViewStateEnum), _symbols["EncryptViewState"].Value);
					return value;
				}
			}
			set
			{
				// GetName yields null for an undefined number, which clears the symbol so it reads
				// back as Auto.
				if (_symbols["EncryptViewState"].Value !=
					Enum.GetName(typeof(GlobalBasePageTemplateSymbols.EncryptViewStateEnum), value))
				{
					_symbols["EncryptViewState"].Value =
						Enum.GetName(typeof(GlobalBasePageTemplateSymbols.EncryptViewStateEnum), value);
					OnPropertyChanged("EncryptViewState");
				}
			}

		}

		#endregion
	}
}
