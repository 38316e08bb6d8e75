using System;
using System.Collections;
using System.Reflection;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Templates.BOLayer;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The options of a data source template (browse, form, drop down, tree view): its filters, its sorting and the
	/// options it inherits from GlobalDataSourceTemplateSymbols.
	/// </summary>
	[SymbolDataObject]
	[Group("DataSource", ID = "db6514aa-8459-41e1-82a7-d3c4da857cc0")]
	[Group("Filters", ID = "8e34ac12-a86a-4d5c-8609-d637c44be560")]
	[Group("Sorting", ID = "0ad85471-21f6-4160-92c1-613b05389a8e")]
	[Group("Actions", ID = "d58ad746-2767-4529-8be2-5a643917fd06")]
	public class DataSourceTemplateSymbols : BOLayerSymbolsBase
	{
		private const string DataSourceGroup = "db6514aa-8459-41e1-82a7-d3c4da857cc0";
		private const string FiltersGroup = "8e34ac12-a86a-4d5c-8609-d637c44be560";
		private const string SortingGroup = "0ad85471-21f6-4160-92c1-613b05389a8e";
		private const string ActionsGroup = "d58ad746-2767-4529-8be2-5a643917fd06";

		public enum SortTypeEnum
		{
			UsingaProperty,
			CustomExpression
		}

		public enum SortDirectionEnum
		{
			Ascending,
			Descending
		}

		protected DataSourceTemplate _template;
		private GlobalDataSourceTemplateSymbols _globalDataSourceSymbols;
		private SymbolItemCollection<FiltersItem> _filters;

		public DataSourceTemplateSymbols()
		{
		}

		public DataSourceTemplateSymbols(SymbolCollection pCollection, DataSourceTemplate pTemplate)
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
			Template = pTemplate;
			_symbols["SortProperty"].EnableAutoCalculation();
		}

		public override bool HasGlobalInstance
		{
			get { return true; }
		}

		public override Type GlobalInstanceType
		{
			get { return typeof(GlobalDataSourceTemplateSymbols); }
		}

		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			_globalDataSourceSymbols = pGlobalSymbolObject as GlobalDataSourceTemplateSymbols;
			if (_globalDataSourceSymbols == null)
			{
				return;
			}
			foreach (string name in new string[] { "UseFullNameForDbProjectClasses", "SelectMethod", "ActionColumnType", "OkText", "OkTooltip", "CancelText", "CancelToolTip", "ActionNonSupportedMsg" })
			{
				GetSymbol(name).InheritanceStart(_globalDataSourceSymbols.GetSymbol(name));
			}
		}

		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			if (pProperty.Name == "SortProperty")
			{
				return SortPropertyDataSource;
			}
			return null;
		}

		public virtual void SetValueRequired()
		{
			GetSymbol("Filters").ValueRequired = false;
			GetSymbol("SortType").ValueRequired = true;
			GetSymbol("SortProperty").ValueRequired = false;
			GetSymbol("SortDirection").ValueRequired = true;
			GetSymbol("SortCustomExpression").ValueRequired = false;
			GetSymbol("UseFullNameForDbProjectClasses").ValueRequired = true;
			GetSymbol("SelectMethod").ValueRequired = true;
			GetSymbol("ActionColumnType").ValueRequired = true;
		}

		[CollectionSymbol("Filters", FiltersGroup, Label = "Filters", Help = "The filters applied to the data source.")]
		public SymbolItemCollection<FiltersItem> Filters
		{
			get
			{
				if (_filters == null)
				{
					_filters = new SymbolItemCollection<FiltersItem>(_symbols["Filters"], _template);
				}
				return _filters;
			}
		}

		[EnumSymbol("SortType", SortingGroup, Label = "Sort Type", IsRequired = true, Help = "Sort by a property or by a custom expression.")]
		public SortTypeEnum SortType
		{
			get { return GetEnum("SortType", SortTypeEnum.UsingaProperty); }
			set { SetValue("SortType", value); }
		}

		[EntitySymbol("SortProperty", SortingGroup, Label = "Sort Property", IsAutoCalculated = true, ParentSymbol = "SortType", Help = "The property the data is sorted by.")]
		public IDataProperty SortProperty
		{
			get
			{
				string id = _symbols["SortProperty"].Value;
				if (string.IsNullOrEmpty(id))
				{
					return null;
				}
				return _template.DataSourceProperties[new Guid(id)];
			}
			set { SetValue("SortProperty", value == null ? null : value.ID.ToString()); }
		}

		public bool SortPropertyIsAutoCalculated
		{
			get { return _symbols["SortProperty"].IsAutoCalculated; }
			set { _symbols["SortProperty"].IsAutoCalculated = value; }
		}

		public DataPropertyList SortPropertyDataSource
		{
			get { return _template.DataSourceSortableProperties; }
		}

		[EnumSymbol("SortDirection", SortingGroup, Label = "Sort Direction", IsRequired = true)]
		public SortDirectionEnum SortDirection
		{
			get { return GetEnum("SortDirection", SortDirectionEnum.Ascending); }
			set { SetValue("SortDirection", value); }
		}

		[StringSymbol("SortCustomExpression", SortingGroup, Label = "Custom Sort Expression", ParentSymbol = "SortType", Help = "A sort expression (property names, DESC) used instead of a property.")]
		public string SortCustomExpression
		{
			get { return GetString("SortCustomExpression", null); }
			set { SetValue("SortCustomExpression", value); }
		}

		[BooleanSymbol("UseFullNameForDbProjectClasses", DataSourceGroup, Label = "Use Full Name for DbProject Classes.", IsRequired = true, IsGlobal = true)]
		public bool UseFullNameForDbProjectClasses
		{
			get { return GetBool("UseFullNameForDbProjectClasses", true); }
			set { SetValue("UseFullNameForDbProjectClasses", value); }
		}

		[StringSymbol("SelectMethod", DataSourceGroup, Label = "SelectMethod", IsRequired = true, IsGlobal = true, HasDefaultValue = true)]
		public string SelectMethod
		{
			get { return GetString("SelectMethod", "GetAll"); }
			set { SetValue("SelectMethod", value); }
		}

		[EnumSymbol("ActionColumnType", ActionsGroup, Label = "UI for Action", IsRequired = true, IsGlobal = true)]
		public GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum ActionColumnType
		{
			get { return GetEnum("ActionColumnType", GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum.Hyperlink); }
			set { SetValue("ActionColumnType", value); }
		}

		[StringSymbol("OkText", ActionsGroup, Label = "Text for OK", IsGlobal = true, HasDefaultValue = true)]
		public string OkText
		{
			get { return GetString("OkText", "OK"); }
			set { SetValue("OkText", value); }
		}

		[StringSymbol("OkTooltip", ActionsGroup, Label = "Tooltip for OK", IsGlobal = true, HasDefaultValue = true)]
		public string OkTooltip
		{
			get { return GetString("OkTooltip", "Press OK to accept the changes"); }
			set { SetValue("OkTooltip", value); }
		}

		[StringSymbol("CancelText", ActionsGroup, Label = "Text for CANCEL", IsGlobal = true, HasDefaultValue = true)]
		public string CancelText
		{
			get { return GetString("CancelText", "CANCEL"); }
			set { SetValue("CancelText", value); }
		}

		[StringSymbol("CancelToolTip", ActionsGroup, Label = "ToolTip for Cancel", IsGlobal = true, HasDefaultValue = true)]
		public string CancelToolTip
		{
			get { return GetString("CancelToolTip", "Cancel the current Operation"); }
			set { SetValue("CancelToolTip", value); }
		}

		[StringSymbol("ActionNonSupportedMsg", ActionsGroup, Label = "Non-Supported Action Message", IsGlobal = true, HasDefaultValue = true)]
		public string ActionNonSupportedMsg
		{
			get { return GetString("ActionNonSupportedMsg", "This page was configured not to support the {0} Action."); }
			set { SetValue("ActionNonSupportedMsg", value); }
		}

		/// <summary>
		/// One filter of the data source: a property compared with a value, with the text of a control of the page,
		/// or with the current object of another (master) data source.
		/// </summary>
		public class FiltersItem : BOLayerSymbolsBase
		{
			public enum FilterTypeEnum
			{
				Simple,
				RelatedControl,
				RelatedDataSource
			}

			public enum SearchTypeEnum
			{
				Contains,
				Equals,
				StartsWith,
				EndsWith,
				Differentthan,
				Doesnotcontain,
				GreaterThan,
				GreaterOrEqualsThan,
				Lessthan,
				LessOrEqualsThan
			}

			public override Symbol GetSymbol(string pSymbolName)
			{
				return Parent.Children[Index].Children[pSymbolName];
			}

			/// <summary>
			/// Makes a filter built apart (not kept in the options) resolve its properties through the template of the collection.
			/// </summary>
			public void SetParentCollection(SymbolItemCollection<FiltersItem> pCollection)
			{
				if (pCollection == null)
				{
					throw new ArgumentNullException("pCollection");
				}
				Template = pCollection.Template;
			}

			private DataSourceTemplate DataSourceTemplate
			{
				get { return (DataSourceTemplate)Template; }
			}

			public override string ToString()
			{
				return string.IsNullOrEmpty(FilterName) ? "--- Unknown Value ---" : FilterName;
			}

			[StringSymbol("FilterName", "", Label = "Filter Name", IsRequired = true, ParentSymbol = "Filters")]
			public string FilterName
			{
				get { return GetString("FilterName", null); }
				set { SetValue("FilterName", value); }
			}

			[BooleanSymbol("IsActive", "", Label = "Active", IsRequired = true, ParentSymbol = "Filters")]
			public bool IsActive
			{
				get { return GetBool("IsActive", true); }
				set { SetValue("IsActive", value); }
			}

			[StringSymbol("FilterCondition", "", Label = "Condition", Help = "A C# condition; the filter is applied only when it holds.", ParentSymbol = "Filters")]
			public string FilterCondition
			{
				get { return GetString("FilterCondition", null); }
				set { SetValue("FilterCondition", value); }
			}

			[EnumSymbol("FilterType", "", Label = "Filter Type", ParentSymbol = "Filters")]
			public FilterTypeEnum? FilterType
			{
				get
				{
					string value = GetSymbol("FilterType").Value;
					return string.IsNullOrEmpty(value) ? (FilterTypeEnum?)null : (FilterTypeEnum)Enum.Parse(typeof(FilterTypeEnum), value);
				}
				set { SetValue("FilterType", value); }
			}

			[BooleanSymbol("FilterApplyIfNull", "", Label = "Apply if the value is null", IsRequired = true, ParentSymbol = "Filters")]
			public bool FilterApplyIfNull
			{
				get { return GetBool("FilterApplyIfNull", false); }
				set { SetValue("FilterApplyIfNull", value); }
			}

			[StringSymbol("FilterValue", "", Label = "Value", Help = "The value to compare with; @expression takes a C# expression.", ParentSymbol = "FilterType")]
			public string FilterValue
			{
				get { return GetString("FilterValue", null); }
				set { SetValue("FilterValue", value); }
			}

			[EnumSymbol("SearchType", "", Label = "Search Type", IsRequired = true, ParentSymbol = "FilterType")]
			public SearchTypeEnum SearchType
			{
				get { return GetEnum("SearchType", SearchTypeEnum.Equals); }
				set { SetValue("SearchType", value); }
			}

			[EntitySymbol("FilterProperty", "", Label = "Property", IsRequired = true, ParentSymbol = "FilterType")]
			public IDataProperty FilterProperty
			{
				get
				{
					string id = GetSymbol("FilterProperty").Value;
					return string.IsNullOrEmpty(id) ? null : DataSourceTemplate.DataSourceProperties[new Guid(id)];
				}
				set { SetValue("FilterProperty", value == null ? null : value.ID.ToString()); }
			}

			[BooleanSymbol("CaseSensitive", "", Label = "Case Sensitive", IsRequired = true, ParentSymbol = "FilterType")]
			public bool CaseSensitive
			{
				get { return GetBool("CaseSensitive", true); }
				set { SetValue("CaseSensitive", value); }
			}

			[EntitySymbol("RelatedControl", "", Label = "Related Control", IsRequired = true, ParentSymbol = "FilterType")]
			public IControlInfo RelatedControl
			{
				get
				{
					string id = GetSymbol("RelatedControl").Value;
					return string.IsNullOrEmpty(id) ? null : DataSourceTemplate.UIItem.FindControl(new Guid(id));
				}
				set { SetValue("RelatedControl", value == null ? null : value.ID.ToString()); }
			}

			[StringSymbol("RelatedControlProperty", "", Label = "Related Control Property", HasDefaultValue = true, ParentSymbol = "FilterType")]
			public string RelatedControlProperty
			{
				get { return GetString("RelatedControlProperty", "Text"); }
				set { SetValue("RelatedControlProperty", value); }
			}

			public bool? IsRelatedDataSource
			{
				get
				{
					FilterTypeEnum? type = FilterType;
					return type == null ? (bool?)null : type.Value == FilterTypeEnum.RelatedDataSource;
				}
			}

			[EntitySymbol("RelatedDataSource", "", Label = "Related DataSource", IsRequired = true, ParentSymbol = "FilterType")]
			public DataSource RelatedDataSource
			{
				get
				{
					string id = GetSymbol("RelatedDataSource").Value;
					if (string.IsNullOrEmpty(id))
					{
						return null;
					}
					foreach (DataSource ds in DataSourceTemplate.UIItem.DataSources)
					{
						if (ds.ID.ToString() == id)
						{
							return ds;
						}
					}
					return null;
				}
				set { SetValue("RelatedDataSource", value == null ? null : value.ID.ToString()); }
			}

			[BooleanSymbol("PrimeWhenInsert", "", Label = "Prime the fields when inserting", IsRequired = true, ParentSymbol = "FilterType")]
			public bool PrimeWhenInsert
			{
				get { return GetBool("PrimeWhenInsert", true); }
				set { SetValue("PrimeWhenInsert", value); }
			}
		}
	}
}
