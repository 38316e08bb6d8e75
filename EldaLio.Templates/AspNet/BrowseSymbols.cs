using System;
using System.Collections;
using System.Reflection;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Templates.BOLayer;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The options of the browse pages kept for the whole project; BrowseTemplateSymbols inherits them.
	/// </summary>
	[SymbolDataObject]
	[Group("UI", ID = "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e")]
	public class GlobalBrowseTemplateSymbols : GlobalDataSourceTemplateSymbols
	{
		public GlobalBrowseTemplateSymbols()
		{
		}

		public GlobalBrowseTemplateSymbols(SymbolCollection pCollection) : base(pCollection)
		{
		}

		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			return null;
		}

		public override void SetValueRequired()
		{
			base.SetValueRequired();
			GetSymbol("UseSorting").ValueRequired = true;
			GetSymbol("UsePaging").ValueRequired = true;
			GetSymbol("PageSize").ValueRequired = false;
		}

		[BooleanSymbol("UseSorting", "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e", Label = "Enable Sorting", IsRequired = true)]
		public bool UseSorting
		{
			get { return string.IsNullOrEmpty(_symbols["UseSorting"].Value) || bool.Parse(_symbols["UseSorting"].Value); }
			set { _symbols["UseSorting"].Value = value.ToString(); OnPropertyChanged("UseSorting"); }
		}

		[BooleanSymbol("UsePaging", "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e", Label = "Enable Paging", IsRequired = true)]
		public bool UsePaging
		{
			get { return string.IsNullOrEmpty(_symbols["UsePaging"].Value) || bool.Parse(_symbols["UsePaging"].Value); }
			set { _symbols["UsePaging"].Value = value.ToString(); OnPropertyChanged("UsePaging"); }
		}

		[NumericSymbol("PageSize", "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e", Label = "Page Size", MinValue = 1, MaxValue = 999)]
		public int PageSize
		{
			get { return string.IsNullOrEmpty(_symbols["PageSize"].Value) ? 10 : int.Parse(_symbols["PageSize"].Value); }
			set { _symbols["PageSize"].Value = value.ToString(); OnPropertyChanged("PageSize"); }
		}
	}

	/// <summary>
	/// The options of the search box of a browse: the button, and per searchable column how it is searched.
	/// </summary>
	[SymbolDataObject]
	[Group("Locator", ID = "3c3f7a52-8e0a-4f55-9a57-2f8f0e6d1b11")]
	[Group("Columns", ID = "3c3f7a52-8e0a-4f55-9a57-2f8f0e6d1b12")]
	public class BrowseLocatorTemplateSymbols : BOLayerSymbolsBase
	{
		private const string LocatorGroup = "3c3f7a52-8e0a-4f55-9a57-2f8f0e6d1b11";
		private const string ColumnsGroup = "3c3f7a52-8e0a-4f55-9a57-2f8f0e6d1b12";

		public enum ControlTypeEnum
		{
			Hyperlink,
			Image,
			Button
		}

		private BrowseLocatorTemplate _template;
		private SymbolEntityCollection<ISearchableProperty> _columnLocator;

		public BrowseLocatorTemplateSymbols()
		{
		}

		public BrowseLocatorTemplateSymbols(SymbolCollection pCollection, BrowseLocatorTemplate pTemplate)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_symbols = pCollection;
			_template = pTemplate;
			pTemplate.SymbolsObject = this;
		}

		public BrowseLocatorTemplate Template
		{
			get { return _template; }
		}

		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			if (pProperty.Name == "ColumnLocator")
			{
				return _template.Browse.SearchablePropertyTemplates;
			}
			return null;
		}

		[EnumSymbol("ControlType", LocatorGroup, Label = "Search Control", IsRequired = true, Help = "The control that starts the search.")]
		public ControlTypeEnum ControlType
		{
			get { return GetEnum("ControlType", ControlTypeEnum.Button); }
			set { SetValue("ControlType", value); }
		}

		[StringSymbol("BtnLabel", LocatorGroup, Label = "Label", HasDefaultValue = true)]
		public string BtnLabel
		{
			get { return GetString("BtnLabel", "Search"); }
			set { SetValue("BtnLabel", value); }
		}

		[StringSymbol("BtnText", LocatorGroup, Label = "Button Text (image url for an image)", HasDefaultValue = true)]
		public string BtnText
		{
			get { return GetString("BtnText", "Go"); }
			set { SetValue("BtnText", value); }
		}

		[BooleanSymbol("AddExtraBreak", LocatorGroup, Label = "Line break after the locator")]
		public bool AddExtraBreak
		{
			get { return GetBool("AddExtraBreak", true); }
			set { SetValue("AddExtraBreak", value); }
		}

		[BooleanSymbol("DefaultCaseSensitive", LocatorGroup, Label = "Text searches are case sensitive")]
		public bool DefaultCaseSensitive
		{
			get { return GetBool("DefaultCaseSensitive", false); }
			set { SetValue("DefaultCaseSensitive", value); }
		}

		[StringSymbol("FormatExceptionErrorMsg", LocatorGroup, Label = "Message for a value of the wrong format", HasDefaultValue = true)]
		public string FormatExceptionErrorMsg
		{
			get { return GetString("FormatExceptionErrorMsg", "The value entered has not the right format for the column searched."); }
			set { SetValue("FormatExceptionErrorMsg", value); }
		}

		[CollectionSymbol("ColumnLocator", ColumnsGroup, Label = "Column rules", Help = "How each searchable column is searched.")]
		public SymbolEntityCollection<ISearchableProperty> ColumnLocator
		{
			get
			{
				if (_columnLocator == null)
				{
					_columnLocator = new SymbolEntityCollection<ISearchableProperty>(_symbols["ColumnLocator"], _template, typeof(ColumnLocatorItem),
						delegate(string pKey)
						{
							foreach (ISearchableProperty property in _template.Browse.SearchablePropertyTemplates)
							{
								if (property.ID.ToString() == pKey)
								{
									return property;
								}
							}
							return null;
						},
						delegate(ISearchableProperty pProperty) { return pProperty.ID.ToString(); });
				}
				return _columnLocator;
			}
		}

		/// <summary>
		/// The search rule of one column (Index is the property template's ID).
		/// </summary>
		public class ColumnLocatorItem : BOLayerSymbolsBase
		{
			public enum SearchTypeEnum
			{
				Contains,
				Equals,
				StartsWith,
				EndsWith,
				Differentthan,
				Doesnotcontain,
				Greaterthan,
				GreaterOrEqualsThan,
				Lessthan,
				LessOrEqualsThan
			}

			public override Symbol GetSymbol(string pSymbolName)
			{
				return Parent.Children[base.Index].Children[pSymbolName];
			}

			[BooleanSymbol("LocatorDisabled", "", Label = "No search on this column", ParentSymbol = "ColumnLocator")]
			public bool LocatorDisabled
			{
				get { return GetBool("LocatorDisabled", false); }
				set { SetValue("LocatorDisabled", value); }
			}

			[EnumSymbol("SearchType", "", Label = "Search Type", ParentSymbol = "ColumnLocator")]
			public SearchTypeEnum SearchType
			{
				get { return GetEnum("SearchType", SearchTypeEnum.Contains); }
				set { SetValue("SearchType", value); }
			}

			[BooleanSymbol("CaseSensitive", "", Label = "Case Sensitive", ParentSymbol = "ColumnLocator")]
			public bool CaseSensitive
			{
				get { return GetBool("CaseSensitive", false); }
				set { SetValue("CaseSensitive", value); }
			}
		}
	}
}
