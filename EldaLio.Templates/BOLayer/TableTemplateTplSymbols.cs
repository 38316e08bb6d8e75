using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.BOLayer
{
	/// <summary>
	/// The symbols of a symbols class: typed reads and writes of the string values, with change events.
	/// </summary>
	public abstract class BOLayerSymbolsBase : SymbolItem, ISymbolObject, IValidatable
	{
		protected SymbolCollection _symbols;

		public virtual bool HasGlobalInstance { get { return false; } }
		public virtual Type GlobalInstanceType { get { return null; } }

		public bool IsEnabled(string pSymbolName)
		{
			return GetSymbol(pSymbolName).Enabled;
		}

		public virtual Symbol GetSymbol(string pSymbolName)
		{
			return _symbols[pSymbolName];
		}

		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
		}

		public Errors Validate(PropertyInfo pProperty, object pValue)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			SymbolAttribute[] attributes = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
			return attributes.Length == 0 ? new Errors() : attributes[0].Validate(pValue);
		}

		public virtual ValidationResult Validate()
		{
			return new ValidationResult();
		}

		public virtual IList GetDataSource(PropertyInfo pProperty)
		{
			return null;
		}

		protected bool GetBool(string pName, bool pDefault)
		{
			string value = GetSymbol(pName).Value;
			return string.IsNullOrEmpty(value) ? pDefault : bool.Parse(value);
		}

		protected T GetEnum<T>(string pName, T pDefault)
		{
			string value = GetSymbol(pName).Value;
			return string.IsNullOrEmpty(value) ? pDefault : (T)Enum.Parse(typeof(T), value);
		}

		protected string GetString(string pName, string pDefault)
		{
			return GetSymbol(pName).Value ?? pDefault;
		}

		protected void SetValue(string pName, object pValue)
		{
			string value = pValue == null ? null : pValue.ToString();
			if (GetSymbol(pName).Value != value)
			{
				GetSymbol(pName).Value = value;
				OnPropertyChanged(pName);
			}
		}

		/// <summary>
		/// True while the template calculates the symbol (the user did not set it).
		/// </summary>
		protected bool IsAutoCalculated(string pName)
		{
			Symbol symbol = GetSymbol(pName);
			symbol.EnableAutoCalculation();
			return symbol.IsAutoCalculated;
		}
	}

	/// <summary>
	/// The options of a TableTemplateTpl: the table, what is generated for it and how its relations are mapped.
	/// </summary>
	[SymbolDataObject, Group("Class", ID = "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d01"), Group("Relations", ID = "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d02"), Group("Mapping", ID = "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d03")]
	public class TableTemplateTplSymbols : BOLayerSymbolsBase
	{
		private const string ClassGroup = "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d01";
		private const string RelationsGroup = "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d02";
		private const string MappingGroup = "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d03";

		private TableTemplateTpl _template;
		private GlobalTableTemplateTplSymbols _globalSymbols;
		private SymbolEntityCollection<Relation> _parentRelations;
		private SymbolEntityCollection<Relation> _childRelations;

		public enum ListValidatorWrongValueActionEnum
		{
			ReturnException,
			ReturnInvalidText,
			ReturnOriginalValue,
			ReturnDefaultValue
		}

		public TableTemplateTplSymbols()
		{
		}

		public TableTemplateTplSymbols(SymbolCollection pCollection, TableTemplateTpl pTemplate)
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
			if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
			_symbols["UseQuotesInColumnNames"].EnableAutoCalculation();
			_symbols["GenConstructorForPK"].EnableAutoCalculation();
		}

		public override bool HasGlobalInstance { get { return true; } }
		public override Type GlobalInstanceType { get { return typeof(GlobalTableTemplateTplSymbols); } }

		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			_globalSymbols = (GlobalTableTemplateTplSymbols)pGlobalSymbolObject;
			GetSymbol("ShowWarningForCascade").InheritanceStart(_globalSymbols.GetSymbol("ShowWarningForCascade"));
			GetSymbol("ShowWarningForFkNotUsingPK").InheritanceStart(_globalSymbols.GetSymbol("ShowWarningForFkNotUsingPK"));
		}

		public TableTemplateTpl Template { get { return _template; } }

		public BOLayerTpl ParentTemplate
		{
			get { return (BOLayerTpl)_template.ParentTemplate; }
		}

		private DataStore DataStore
		{
			get { return ParentTemplate == null ? null : ParentTemplate.Options.DataStore; }
		}

		#region Entities
		[EntitySymbol("Table", ClassGroup, Label = "Table Mapped", IsRequired = true, IsReadOnly = true)]
		public BaseTable Table
		{
			get
			{
				string id = GetSymbol("Table").Value;
				if (string.IsNullOrEmpty(id) || DataStore == null)
				{
					return null;
				}
				return DataStore.Tables.Find(delegate(Table t) { return t.ID == new Guid(id); });
			}
			set { SetValue("Table", value == null ? null : value.ID.ToString()); }
		}

		[EntitySymbol("AuditColumn", MappingGroup, Label = "Audit (timestamp) Column", ParentSymbol = "UseOptimisticConcurrency")]
		public Column AuditColumn
		{
			get
			{
				string id = GetSymbol("AuditColumn").Value;
				if (string.IsNullOrEmpty(id) || Table == null)
				{
					return null;
				}
				return Table.Columns.Find(delegate(Column c) { return c.ID == new Guid(id); });
			}
			set { SetValue("AuditColumn", value == null ? null : value.ID.ToString()); }
		}

		[CollectionSymbol("ParentRelations", RelationsGroup, Label = "Many:1 Relations (parents)")]
		public SymbolEntityCollection<Relation> ParentRelations
		{
			get
			{
				if (_parentRelations == null)
				{
					_parentRelations = NewRelations("ParentRelations", typeof(ParentRelationsItem));
				}
				return _parentRelations;
			}
		}

		[CollectionSymbol("ChildRelations", RelationsGroup, Label = "1:Many Relations (children)")]
		public SymbolEntityCollection<Relation> ChildRelations
		{
			get
			{
				if (_childRelations == null)
				{
					_childRelations = NewRelations("ChildRelations", typeof(ChildRelationsItem));
				}
				return _childRelations;
			}
		}

		private SymbolEntityCollection<Relation> NewRelations(string pName, Type pItemType)
		{
			return new SymbolEntityCollection<Relation>(_symbols[pName], _template, pItemType,
				delegate(string pID) { return DataStore == null ? null : DataStore.Relations.Find(delegate(Relation r) { return r.ID.ToString() == pID; }); },
				delegate(Relation pRelation) { return pRelation.ID.ToString(); });
		}

		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty.Name == "AuditColumn")
			{
				return _template.AuditColumns;
			}
			return null;
		}
		#endregion

		#region Class
		[BooleanSymbol("GenerateRelations", RelationsGroup, Label = "Generate Relations as Properties")]
		public bool? GenerateRelations { get { return GetBool("GenerateRelations", true); } set { SetValue("GenerateRelations", value); } }

		[BooleanSymbol("GenParentRelations", RelationsGroup, Label = "Generate Many:1 Relations", ParentSymbol = "GenerateRelations")]
		public bool GenParentRelations { get { return GetBool("GenParentRelations", true); } set { SetValue("GenParentRelations", value); } }

		[BooleanSymbol("GenChildsRelations", RelationsGroup, Label = "Generate 1:Many Relations", ParentSymbol = "GenerateRelations")]
		public bool GenChildsRelations { get { return GetBool("GenChildsRelations", true); } set { SetValue("GenChildsRelations", value); } }

		[BooleanSymbol("SimplifiedParentProperty", RelationsGroup, Label = "Keep the Foreign Key Columns as Properties")]
		public bool SimplifiedParentProperty { get { return GetBool("SimplifiedParentProperty", false); } set { SetValue("SimplifiedParentProperty", value); } }

		[BooleanSymbol("ShowWarningForCascade", RelationsGroup, Label = "Validate Cascadability", IsGlobal = true)]
		public bool ShowWarningForCascade { get { return GetBool("ShowWarningForCascade", true); } set { SetValue("ShowWarningForCascade", value); } }

		[BooleanSymbol("ShowWarningForFkNotUsingPK", RelationsGroup, Label = "Warn on Relations not based on the Primary Key", IsGlobal = true)]
		public bool ShowWarningForFkNotUsingPK { get { return GetBool("ShowWarningForFkNotUsingPK", true); } set { SetValue("ShowWarningForFkNotUsingPK", value); } }

		[StringSymbol("PocoBaseClass", ClassGroup, Label = "Base Class")]
		public string PocoBaseClass { get { return GetString("PocoBaseClass", null); } set { SetValue("PocoBaseClass", value); } }

		[BooleanSymbol("GenConstructorForPK", ClassGroup, Label = "Generate a Constructor for the Primary Key", IsAutoCalculated = true)]
		public bool? GenConstructorForPK { get { return GetBool("GenConstructorForPK", false); } set { SetValue("GenConstructorForPK", value); } }

		public bool GenConstructorForPKIsAutoCalculated
		{
			get { return _symbols["GenConstructorForPK"].IsAutoCalculated; }
			set { _symbols["GenConstructorForPK"].IsAutoCalculated = value; }
		}

		[BooleanSymbol("GenConstructorForAllProperties", ClassGroup, Label = "Generate a Constructor for all Properties")]
		public bool? GenConstructorForAllProperties { get { return GetBool("GenConstructorForAllProperties", false); } set { SetValue("GenConstructorForAllProperties", value); } }

		[BooleanSymbol("GenValidation", ClassGroup, Label = "Generate Validate() and IsValid")]
		public bool? GenValidation { get { return GetBool("GenValidation", true); } set { SetValue("GenValidation", value); } }

		[BooleanSymbol("GenDbRepValidations", ClassGroup, Label = "Generate the Validations of the Repository", ParentSymbol = "GenValidation")]
		public bool? GenDbRepValidations { get { return GetBool("GenDbRepValidations", true); } set { SetValue("GenDbRepValidations", value); } }

		[BooleanSymbol("GenPKValidation", ClassGroup, Label = "Validate the Primary Key", ParentSymbol = "GenValidation")]
		public bool GenPKValidation { get { return GetBool("GenPKValidation", true); } set { SetValue("GenPKValidation", value); } }

		[BooleanSymbol("GenILifeCycle", ClassGroup, Label = "Implement NHibernate ILifecycle")]
		public bool? GenILifeCycle { get { return GetBool("GenILifeCycle", false); } set { SetValue("GenILifeCycle", value); } }

		[BooleanSymbol("GenPropertyChanged", ClassGroup, Label = "Raise PropertyChanged")]
		public bool? GenPropertyChanged { get { return GetBool("GenPropertyChanged", true); } set { SetValue("GenPropertyChanged", value); } }

		[BooleanSymbol("TrimString", ClassGroup, Label = "Trim the Strings read")]
		public bool? TrimString { get { return GetBool("TrimString", false); } set { SetValue("TrimString", value); } }

		[BooleanSymbol("ValidateDbLength", ClassGroup, Label = "Check the Length of Strings set")]
		public bool? ValidateDbLength { get { return GetBool("ValidateDbLength", true); } set { SetValue("ValidateDbLength", value); } }

		[BooleanSymbol("ExtendedDateTime", ClassGroup, Label = "Generate Date and Time Properties for DateTimes")]
		public bool? ExtendedDateTime { get { return GetBool("ExtendedDateTime", true); } set { SetValue("ExtendedDateTime", value); } }

		[BooleanSymbol("AutoNumberedHasSetter", ClassGroup, Label = "Setter for Identity Columns")]
		public bool? AutoNumberedHasSetter { get { return GetBool("AutoNumberedHasSetter", false); } set { SetValue("AutoNumberedHasSetter", value); } }

		[BooleanSymbol("IsVirtualPK", ClassGroup, Label = "Generate VirtualPk Property")]
		public bool IsVirtualPK { get { return GetBool("IsVirtualPK", false); } set { SetValue("IsVirtualPK", value); } }

		[BooleanSymbol("UseBLOBs", ClassGroup, Label = "Map Binary Columns")]
		public bool? UseBLOBs { get { return GetBool("UseBLOBs", false); } set { SetValue("UseBLOBs", value); } }

		[BooleanSymbol("CreateBlobProperties", ClassGroup, Label = "Generate File Reading Properties for File References", ParentSymbol = "UseBLOBs")]
		public bool CreateBlobProperties { get { return GetBool("CreateBlobProperties", false); } set { SetValue("CreateBlobProperties", value); } }

		[StringSymbol("BLOBPropertySubFix", ClassGroup, Label = "Postfix of File Reading Properties", ParentSymbol = "CreateBlobProperties", HasDefaultValue = true)]
		public string BLOBPropertySubFix { get { return GetString("BLOBPropertySubFix", "Blob"); } set { SetValue("BLOBPropertySubFix", value); } }

		[BooleanSymbol("ListValidatorAddProperty", ClassGroup, Label = "Generate Description Properties for List Validators")]
		public bool ListValidatorAddProperty { get { return GetBool("ListValidatorAddProperty", false); } set { SetValue("ListValidatorAddProperty", value); } }

		[StringSymbol("ListValidatorPropertyPostFix", ClassGroup, Label = "Postfix of List Validator Properties", ParentSymbol = "ListValidatorAddProperty", HasDefaultValue = true)]
		public string ListValidatorPropertyPostFix { get { return GetString("ListValidatorPropertyPostFix", "Description"); } set { SetValue("ListValidatorPropertyPostFix", value); } }

		[EnumSymbol("ListValidatorWrongValueAction", ClassGroup, Label = "List Validator Property for a Value not in the List", ParentSymbol = "ListValidatorAddProperty")]
		public ListValidatorWrongValueActionEnum ListValidatorWrongValueAction { get { return GetEnum("ListValidatorWrongValueAction", ListValidatorWrongValueActionEnum.ReturnOriginalValue); } set { SetValue("ListValidatorWrongValueAction", value); } }

		[BooleanSymbol("ListValidatorInitializeField", ClassGroup, Label = "Initialize Fields with the List Validator's Default")]
		public bool ListValidatorInitializeField { get { return GetBool("ListValidatorInitializeField", false); } set { SetValue("ListValidatorInitializeField", value); } }

		[BooleanSymbol("ListValidatorInitializeFieldEvenForNullable", ClassGroup, Label = "Initialize Nullable Fields too", ParentSymbol = "ListValidatorInitializeField")]
		public bool ListValidatorInitializeFieldEvenForNullable { get { return GetBool("ListValidatorInitializeFieldEvenForNullable", false); } set { SetValue("ListValidatorInitializeFieldEvenForNullable", value); } }

		[BooleanSymbol("CollectionIsSerializable", ClassGroup, Label = "Serializable Collection")]
		public bool CollectionIsSerializable { get { return GetBool("CollectionIsSerializable", true); } set { SetValue("CollectionIsSerializable", value); } }

		[BooleanSymbol("GenDataSet", ClassGroup, Label = "Generate a DataSet Class")]
		public bool? GenDataSet { get { return GetBool("GenDataSet", false); } set { SetValue("GenDataSet", value); } }

		[BooleanSymbol("GenGetSampleData", ClassGroup, Label = "Generate GetSampleData", ParentSymbol = "GenDataSet")]
		public bool GenGetSampleData { get { return GetBool("GenGetSampleData", false); } set { SetValue("GenGetSampleData", value); } }
		#endregion

		#region Mapping
		[BooleanSymbol("UseOptimisticConcurrency", MappingGroup, Label = "Optimistic Concurrency (Audit Column)")]
		public bool UseOptimisticConcurrency { get { return GetBool("UseOptimisticConcurrency", false); } set { SetValue("UseOptimisticConcurrency", value); } }

		[BooleanSymbol("UseQuotesInColumnNames", MappingGroup, Label = "Quote Column Names", IsAutoCalculated = true)]
		public bool UseQuotesInColumnNames { get { return GetBool("UseQuotesInColumnNames", true); } set { SetValue("UseQuotesInColumnNames", value); } }

		public bool UseQuotesInColumnNamesIsAutoCalculated
		{
			get { return _symbols["UseQuotesInColumnNames"].IsAutoCalculated; }
			set { _symbols["UseQuotesInColumnNames"].IsAutoCalculated = value; }
		}

		[BooleanSymbol("IncludeOwnerInDbName", MappingGroup, Label = "Table Name with Owner")]
		public bool IncludeOwnerInDbName { get { return GetBool("IncludeOwnerInDbName", false); } set { SetValue("IncludeOwnerInDbName", value); } }

		[StringSymbol("SequenceName", MappingGroup, Label = "Sequence of the Primary Key")]
		public string SequenceName { get { return GetString("SequenceName", null); } set { SetValue("SequenceName", value); } }

		[BooleanSymbol("DynamicUpdate", MappingGroup, Label = "Dynamic Update")]
		public bool? DynamicUpdate { get { return GetBool("DynamicUpdate", false); } set { SetValue("DynamicUpdate", value); } }

		[BooleanSymbol("DynamicInsert", MappingGroup, Label = "Dynamic Insert")]
		public bool? DynamicInsert { get { return GetBool("DynamicInsert", false); } set { SetValue("DynamicInsert", value); } }

		[BooleanSymbol("GenXMLType", MappingGroup, Label = "Write the Types in the Mapping")]
		public bool? GenXMLType { get { return GetBool("GenXMLType", true); } set { SetValue("GenXMLType", value); } }

		[BooleanSymbol("GenXMLLength", MappingGroup, Label = "Write the Lengths in the Mapping", ParentSymbol = "GenXMLType")]
		public bool? GenXMLLength { get { return GetBool("GenXMLLength", true); } set { SetValue("GenXMLLength", value); } }
		#endregion

		#region Relation items
		/// <summary>
		/// The options of one Many:1 relation (Index is the relation's ID).
		/// </summary>
		public class ParentRelationsItem : BOLayerSymbolsBase
		{
			public enum CascadeEnum
			{
				none,
				saveupdate,
				all,
				delete
			}

			public enum NotFoundBehaviourEnum
			{
				Exception,
				Ignore
			}

			public enum OuterJoinEnum
			{
				auto,
				@true,
				@false
			}

			public override Symbol GetSymbol(string pSymbolName)
			{
				return Parent.Children[base.Index].Children[pSymbolName];
			}

			public new string Index
			{
				get { return Parent.Children[base.Index].Value; }
			}

			[BooleanSymbol("IsMapped", "", Label = "Map the Relation", ParentSymbol = "ParentRelations")]
			public bool IsMapped { get { return GetBool("IsMapped", true); } set { SetValue("IsMapped", value); } }

			[StringSymbol("PropertyName", "", Label = "Property Name", IsAutoCalculated = true, ParentSymbol = "ParentRelations")]
			public string PropertyName { get { return GetString("PropertyName", null); } set { SetValue("PropertyName", value); } }

			public bool PropertyNameIsAutoCalculated { get { return IsAutoCalculated("PropertyName"); } }

			[EnumSymbol("Cascade", "", Label = "Cascade", IsAutoCalculated = true, ParentSymbol = "ParentRelations")]
			public CascadeEnum Cascade { get { return GetEnum("Cascade", CascadeEnum.none); } set { SetValue("Cascade", value); } }

			public bool CascadeIsAutoCalculated { get { return IsAutoCalculated("Cascade"); } }

			[EnumSymbol("NotFoundBehaviour", "", Label = "When the Parent is not found", IsAutoCalculated = true, ParentSymbol = "ParentRelations")]
			public NotFoundBehaviourEnum NotFoundBehaviour { get { return GetEnum("NotFoundBehaviour", NotFoundBehaviourEnum.Exception); } set { SetValue("NotFoundBehaviour", value); } }

			public bool NotFoundBehaviourIsAutoCalculated { get { return IsAutoCalculated("NotFoundBehaviour"); } }

			[EnumSymbol("OuterJoin", "", Label = "Outer Join", ParentSymbol = "ParentRelations")]
			public OuterJoinEnum? OuterJoin { get { return GetEnum("OuterJoin", OuterJoinEnum.auto); } set { SetValue("OuterJoin", value); } }

			[BooleanSymbol("AllowInsert", "", Label = "Insert the Foreign Key through the Relation", ParentSymbol = "ParentRelations")]
			public bool AllowInsert { get { return GetBool("AllowInsert", !SimplifiedParentProperty); } set { SetValue("AllowInsert", value); } }

			[BooleanSymbol("AllowUpdate", "", Label = "Update the Foreign Key through the Relation", ParentSymbol = "ParentRelations")]
			public bool AllowUpdate { get { return GetBool("AllowUpdate", !SimplifiedParentProperty); } set { SetValue("AllowUpdate", value); } }

			public bool IsUpdatable
			{
				get { return AllowUpdate; }
			}

			private bool SimplifiedParentProperty
			{
				get { return ((TableTemplateTpl)Template).Options.SimplifiedParentProperty; }
			}
		}

		/// <summary>
		/// The options of one 1:Many relation (Index is the relation's ID).
		/// </summary>
		public class ChildRelationsItem : BOLayerSymbolsBase
		{
			public enum CascadeEnum
			{
				none,
				all,
				saveupdate,
				delete,
				alldeleteorphan,
				deleteorphan
			}

			public override Symbol GetSymbol(string pSymbolName)
			{
				return Parent.Children[base.Index].Children[pSymbolName];
			}

			public new string Index
			{
				get { return Parent.Children[base.Index].Value; }
			}

			[BooleanSymbol("IsMapped", "", Label = "Map the Relation", ParentSymbol = "ChildRelations")]
			public bool IsMapped { get { return GetBool("IsMapped", true); } set { SetValue("IsMapped", value); } }

			[StringSymbol("PropertyName", "", Label = "Property Name", IsAutoCalculated = true, ParentSymbol = "ChildRelations")]
			public string PropertyName { get { return GetString("PropertyName", null); } set { SetValue("PropertyName", value); } }

			public bool PropertyNameIsAutoCalculated { get { return IsAutoCalculated("PropertyName"); } }

			[EnumSymbol("Cascade", "", Label = "Cascade", IsAutoCalculated = true, ParentSymbol = "ChildRelations")]
			public CascadeEnum Cascade { get { return GetEnum("Cascade", CascadeEnum.none); } set { SetValue("Cascade", value); } }

			public bool CascadeIsAutoCalculated { get { return IsAutoCalculated("Cascade"); } }

			[BooleanSymbol("LazyLoading", "", Label = "Lazy Loading", ParentSymbol = "ChildRelations")]
			public bool? LazyLoading { get { return GetBool("LazyLoading", true); } set { SetValue("LazyLoading", value); } }

			[BooleanSymbol("IsOneToOne", "", Label = "One-To-One", ParentSymbol = "ChildRelations")]
			public bool? IsOneToOne { get { return GetBool("IsOneToOne", false); } set { SetValue("IsOneToOne", value); } }
		}
		#endregion
	}

	/// <summary>
	/// The options of all TableTemplateTpl of a project, inherited by each one's own.
	/// </summary>
	[SymbolDataObject, Group("Relations", ID = "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d02")]
	public class GlobalTableTemplateTplSymbols : BOLayerSymbolsBase
	{
		public GlobalTableTemplateTplSymbols()
		{
		}

		public GlobalTableTemplateTplSymbols(SymbolCollection pCollection)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			_symbols = pCollection;
		}

		[BooleanSymbol("ShowWarningForCascade", "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d02", Label = "Validate Cascadability")]
		public bool ShowWarningForCascade { get { return GetBool("ShowWarningForCascade", true); } set { SetValue("ShowWarningForCascade", value); } }

		[BooleanSymbol("ShowWarningForFkNotUsingPK", "3f4c5b7e-1d2a-4a44-9c1e-0b1b7b2c9d02", Label = "Warn on Relations not based on the Primary Key")]
		public bool ShowWarningForFkNotUsingPK { get { return GetBool("ShowWarningForFkNotUsingPK", true); } set { SetValue("ShowWarningForFkNotUsingPK", value); } }
	}
}
