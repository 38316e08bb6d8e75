/*
 * Configures a generated ASP.NET DropDownList bound to the template's data source and emits the
 * code-behind that turns its selected value back into a business object. The text and value
 * properties are derived from the table's description columns and keys whenever the options mark
 * them auto-calculated, both when the data source changes and again just before generation.
 * CreateControls builds the list descriptor, and PreGenerate fills in DataSourceID, DataTextField
 * and DataValueField. Generate then sets AutoPostBack and the optional null item, and GetGenFetch
 * picks which factory Fetch method the generated GetCurrent code calls. Validate reports tables
 * without a primary key and missing text or value properties.
 */
using System;
using System.Web.UI.WebControls;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Registered as a control template that may have several instances and prefers one-to-one
    /// collections; its options are the DropDownTemplateSymbols type created by CreateSymbolObject
    /// and read through Options.
    /// </summary>
    [Template("DropDown",
              "DropDown Template",
              "DropDown",
              SingleInstance = false,
              DataEntityType = DataEntityType.Control ,
              CollectionPreference = CollectionPreference.OneToOneOnly,
              SymbolObjectType = typeof(DropDownTemplateSymbols)
             )]
    public class DropDownTemplate : BaseCollectionDataSource, IControlTemplate
    {

        /// <summary>
        /// Descriptor of the generated DropDownList. It stays null until CreateControls runs, and
        /// also when a nested template's parent is excluded from generation, which is why DropDown,
        /// ConfigureDropDown and PrimaryControl check it.
        /// </summary>
        private ControlInfo _dropDownInfo;

        public DropDownTemplate()
        {

        }

        public DropDownTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {

        }
        /// <summary>
        /// Override this method to create you own custom Symbol Class. 
        /// This way you can create a corresponding .tpl file for data persistance.
        /// </summary>
        /// <returns>Your custom symbol if you overiden the SymbolObject Attribute to point to your class</returns>
        protected override ISymbolObject CreateSymbolObject()
        {
            return new DropDownTemplateSymbols(Symbols, this);
        }
        public DropDownTemplateSymbols Options
        {
            // The as cast yields null when the symbols object is of another type.
            get { return SymbolsObject as DropDownTemplateSymbols; } 
        }

        public override KeyRequirement KeyRequirement
        {
            get {
                return KeyRequirement.Required;
            }
        }
        public override void DataSourceChanged()
        {
            base.DataSourceChanged();
            // Runs after the base class has handled the change, so the text field, value field and
            // auto-refresh setting are recomputed from the new table.
            InitializeAutoCalculatedSymbols();
        }
        /// <summary>
        /// Datasources can not be configured in DropDown tempaltes
        /// </summary>
        public override bool EnableDataSourceConfiguration
        {
            get
            {
                // no need for this , the DropDown Template has special functionality for this
                return false;
            }
        }

        public override bool IsTemplateContainer
        {
            get { return false; }
        }

        public override bool HasTemplateContainerProperty
        {
            get { return false; }
        }

        public override string TemplateContainerProperty
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public override void AddTemplateField(TemplateField pTemplateField)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// The list only selects existing records: change, insert and prompt are all off, and
        /// IsReadOnly below is true.
        /// </summary>
        public override bool AllowChange
        {
            get { return false; }
        }
        public override bool AllowInsert
        {
            get { return false; }
        }
        public override bool ShowPrompt
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }
        public override SortType SortType
        {
            get
            {
                return SortType.DataSourceSorts ;
            }
        }

        public override bool AllowsEIP
        {
            get { return false; }
        }


        protected override void CreateControls()
        {
            base.CreateControls();
            // A nested template whose parent is excluded from generation creates no control and
            // leaves _dropDownInfo null, so later steps skip or return null.
            if (IsNested && !ParentTemplate.IsIncludedInGeneration)
                return;

            // When nested, the AutoPostBack value of DotNetFieldTemplate is passed as the extra
            // CreateControl argument; otherwise an empty string is passed.
            string obsoleteInfo = IsNested ? DotNetFieldTemplate.AutoPostBack.ToString() : string.Empty;
            _dropDownInfo = CreateControl(typeof (DropDownList), "DropDown", "DropDown", obsoleteInfo);
            // All three are excluded on the descriptor because ConfigureDropDown sets them from
            // the data source and options before each generation.
            _dropDownInfo.ExcludeProperty("DataTextField");
            _dropDownInfo.ExcludeProperty("DataValueField");
            _dropDownInfo.ExcludeProperty("DataSourceID");
        }

        private DropDownList DropDown
        {
            get
            {
                if (_dropDownInfo == null)
                    return null;
                // The cast relies on CreateControls having built the descriptor from
                // typeof(DropDownList).
                return ((DropDownList) _dropDownInfo.InnerControl);
            }
        }


        protected override void PreGenerate()
        {
            // Configured before the base pre-generation, so the binding properties are already set
            // when the base step runs.
            ConfigureDropDown();
            base.PreGenerate();
        }

        protected virtual void ConfigureDropDown()
        {
            // Each guard returns silently: a missing source, a missing control or an invalid
            // template leaves the list unconfigured.
            if (DataSource == null)
                return;
            if (_dropDownInfo == null )
                return ;
            if (!IsValid) 
                return;

            DropDown.DataSourceID = ObjectDataSource.ID;

            // Recalculated here as well as in InitializeAutoCalculatedSymbols, so auto-calculated
            // fields match the table at generation time; each call does nothing when the user set
            // the field by hand.
            CalculateDataTextField();
            CalculateDataValueField();

            // A field left null, such as a value field on a composite key with no VirtualPk
            // property, leaves that list property unset.
            if (Options.DataTextField != null)
                DropDown.DataTextField = Options.DataTextField.PropertyName;
            if (Options.DataValueField != null)
                DropDown.DataValueField = Options.DataValueField.PropertyName;
        }

        /// <summary>
        /// Prefers the first description column and otherwise falls back to the first primary key
        /// column. For example, a table with no description column and primary key (Id) gets the
        /// property mapped from Id. It returns unchanged when there is no primary key.
        /// </summary>
        private void CalculateDataTextField()
        {
            if (!Options.DataTextFieldIsAutoCalculated)
                return;

            var columns = DataSource.Table.Columns.GetDescriptionColumns(true);
            if (columns.Count > 0)
                Options.DataTextField = FindDataPropertyByColumn(columns[0]);
            else
            {
                if (DataSource.Table.PrimaryKey==null)
                    return;
                Options.DataTextField = FindDataPropertyByColumn(DataSource.Table.PrimaryKey.Columns[0].Column);                
            }

            // Reached only after a column was chosen, so a column that maps to no property ends in
            // an exception rather than a null text field.
            if (Options.DataTextField == null)
                throw new Exception("This Method must calculate a DataProperty. It can not be null!");
        }

        /// <summary>
        /// Picks a single-column key in order: the primary key if it is not composite, then the
        /// first unique non-composite key in Table.Keys, then the VirtualPk property. For example,
        /// primary key (OrderId, LineNo) with a unique key (Code) yields the Code property; without
        /// that unique key the value becomes VirtualPk.
        /// </summary>
        private void CalculateDataValueField()
        {
            if (!Options.DataValueFieldIsAutoCalculated)
                return;

            if (DataSource.Table.PrimaryKey != null && !DataSource.Table.PrimaryKey.IsComposite)
                Options.DataValueField = FindDataPropertyByColumn(DataSource.Table.PrimaryKey.Columns[0].Column);
            else
            {
                foreach (Key uniqueKey in DataSource.Table.Keys)
                {
                    if (uniqueKey.IsUnique && !uniqueKey.IsComposite)
                    {
                        Options.DataValueField = FindDataPropertyByColumn(uniqueKey.Columns[0].Column);
                        break;
                    }
                }
            }

            if (Options.DataValueField == null)
            {
                // Also reached when a key column maps to no property, since
                // FindDataPropertyByColumn returns null in that case.
                IDataProperty vpkProperty = DataSource.RootObject.DataProperties["VirtualPk"];
                if (vpkProperty == null)
                {
                    // Shows the error and leaves DataValueField null; Validate then reports the
                    // missing value field.
                    MsgService.ShowError("The VirtualPK property could not be found and it's required to get DropDowns based on composite entities working", "VirtualPK not found");
                    return;
                }
                else
                    Options.DataValueField = vpkProperty;
            }
        }

        /// <summary>
        /// Converts the column name with GetPropertyName and compares it for exact, case-sensitive
        /// equality with the root object's property names. The first match wins, and null means
        /// there is no match.
        /// </summary>
        private IDataProperty FindDataPropertyByColumn(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");
            string propertyName = EldaLio.Framework.Utils.GetPropertyName(pColumn.Name);
            foreach (IDataProperty property in DataSource.RootObject.DataProperties)
            {
                if (property.PropertyName == propertyName)
                    return property;
            }
            return null;
        }
        protected override void Generate()
        {
            // An invalid template generates nothing, not even the base output.
            if (!IsValid)
                return;
            base.Generate();
            // AutoRefresh, calculated in InitializeAutoCalculatedSymbols unless set by hand,
            // becomes the list's AutoPostBack.
            PrimaryControl.SetPropertyValue("AutoPostBack", Options.AutoRefresh);
            DropDownList dropDown = PrimaryControl.InnerControl as DropDownList;

            // Items are cleared on each generation, so repeated runs do not pile up null items.
            dropDown.Items.Clear();
            if (Options.AddNullOption)
            {
                // AppendDataBoundItems keeps the static null item ahead of the bound rows instead
                // of letting binding replace it.
                PrimaryControl.SetPropertyValue("AppendDataBoundItems", true);
                // The item's value is GetNullValue for the value column, so it depends on
                // DataValueField having been resolved.
                string nullValue = EldaLio.Framework.Utils.GetNullValue(Options.DataValueField.Column);
                ListItem nullItem = new ListItem(Options.AddNullOptionText, nullValue);
                nullItem.Selected = false;
                dropDown.Items.Add(nullItem);
            }
        }

        protected override Method GenPreRender()
        {
            // Supplies no PreRender method in place of the base implementation.
            return null;
        }

        protected override Method GenGetCurrentBO()
        {
            // With the null option on, the BeforeFetch block of the base GetCurrent method gains
            // lines that return null before fetching. A DateTime value field also returns null
            // when SelectedValue equals DateTime.MinValue as a string.
            Method method = base.GenGetCurrentBO();
            if (Options.AddNullOption)
            {
                CodeBlock fetch = method.MethodSource["BeforeFetch"];
                fetch.AddComment(" --- DropDown Template : Extra check for the Add Null Template Option  ---");

                if (Options.AddNullOption)
                {
                    if (Options.DataValueField.PropertyType == typeof(DateTime))
                        fetch.Add("if ( {0} == DateTime.MinValue.ToString()) return null;",
                                      PrimaryControl.Name + ".SelectedValue");

                    // Contains is a substring test, so any selected value that includes the null
                    // option text is also treated as no selection.
                    fetch.Add("if ( string.IsNullOrEmpty ( {0} ) || {1}.Contains({2})) return null;",
                                  PrimaryControl.Name + ".SelectedValue",
                                  PrimaryControl.Name + ".SelectedValue", EldaLio.Framework.Utils.Quote(Options.AddNullOptionText));
                }
                else
                {
                    fetch.Add("if ( string.IsNullOrEmpty ( {0} )) return null;", PrimaryControl.Name + ".SelectedValue");
                }
                fetch.LineBreak(); 
            }
            return method;
        }

        /// <summary>
        /// True only when the primary key is composite and the template is nested under a parent
        /// whose IsNestedLookup option is off. A missing or single-column primary key, or a
        /// top-level template, gives false.
        /// </summary>
        public bool UseVirtualFetch
        {
            get
            {
                if (DataSource.Table.PrimaryKey == null)
                    return false;
                if (!DataSource.Table.PrimaryKey.IsComposite)
                    return false;
                if (IsNested && !(ParentTemplate as LookupPropertyTemplate).Options.IsNestedLookup)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Chooses the fetch line for the generated GetCurrent code. The nested composite-key case
        /// uses FetchVirtual, and a primary key value column uses the base fetch. Otherwise
        /// SelectedValue is parsed into a typed local and passed to Fetch, FetchBy plus the key
        /// name, or FetchVirtual on the factory field.
        /// </summary>
        protected override CodeBlock GetGenFetch()
        {
            if (!IsValid)
                throw new Exception("Can not generate GetGenFetch with an invalid Template");

            if (UseVirtualFetch)
            {
                CodeBlock
                    fetchCode = new CodeBlock("Fetch", "Fetch inside GetCurrent");
                // The raw SelectedValue string goes to FetchVirtual without parsing.
                fetchCode.Add("{0} {1} = {2}.FetchVirtual({3}.SelectedValue);",
                    BOClassName,
                    BOFieldName,
                    EldaLio.Framework.Utils.GetFieldName(FactoryName),
                    _dropDownInfo.Name);
                return fetchCode;
            }

            if (Options.DataValueField.Column.IsPrimaryKey)
                return base.GetGenFetch();
            
            // key stays null for a virtual value property, which later selects FetchVirtual.
            Key key = null;
            if (!Options.DataValueField.IsVirtual)
            {
                key = GetKey(Options.DataValueField);

                if (key == null)
                {
                    // A value property on the same data object as the parent lookup's target falls
                    // back to the key that contains that target property.
                    if (IsNested && Options.DataValueField.DataObject == (ParentTemplate as LookupPropertyTemplate).TargetDataProperty.DataObject)
                    {
                        IDataProperty lookProperty = (ParentTemplate as LookupPropertyTemplate).TargetDataProperty;
                        key = GetKey(lookProperty);
                    }
                    if (key == null)
                        throw new Exception("The DataValue property : " + Options.DataValueField.Name +
                                            " must be part of a unique Key!");
                }
            }

            CodeBlock fetch = new CodeBlock("Fetch", "Fetch inside GetCurrent");
            // We need to call the Data Object Factory FetchByPK method
            string controlValue = _dropDownInfo.Name + ".SelectedValue";
            string fieldName = EldaLio.Framework.Utils.GetFieldName(Options.DataValueField.PropertyName);
            
            // Declares a local of the property's type name, initialised with the parse expression
            // GetParseExpression builds for the control's SelectedValue.
            fetch.Add("{0} {1} = {2};", 
                Options.DataValueField.PropertyTypeName,
                fieldName,
                EldaLio.Framework.Utils.GetParseExpression(Options.DataValueField.PropertyType, controlValue)
                );

            // For example, a virtual property gives FetchVirtual, a unique key named Code gives
            // FetchByCode, and a primary key gives plain Fetch.
            string keyExt = string.Empty;
            if (key == null)
                keyExt = "Virtual";
            else if (!key.IsPrimary)
                keyExt = "By" + key.Name;
            fetch.Add("{0} {1} = {2}.Fetch{3}({4});", BOClassName, BOFieldName, EldaLio.Framework.Utils.GetFieldName(FactoryName), keyExt, fieldName );

            return fetch;
        }

        /// <summary>
        /// Returns the first unique, single-column key in Table.Keys that contains the property's
        /// column, or null; composite keys never qualify.
        /// </summary>
        private Key GetKey(IDataProperty pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            foreach (Key uk in DataSource.Table.Keys)
            {
                if (uk.IsUnique && !uk.IsComposite && uk.Contains(pProperty.Column))
                    return uk;
            }
            return null;
        }

        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            // Template checks run only when the base result is valid and the template is included
            // in generation.
            ValidationResult vr = base.Validate(pRecursive, pFullValidation);
            if (!vr.IsValid)
                return vr;

            if (!IsIncludedInGeneration)
                return vr;

            // Every link is checked, so a partly configured source skips this rule instead of
            // throwing.
            if (DataSource != null && DataSource.RootObject != null && DataSource.Table != null && DataSource.Table.PrimaryKey == null)
            {
                vr.AddError(this, "A DropDown Template can not be used for Entities without Primary Key!");
                return vr;
            }

            if (Options.DataValueField == null)
            {
                // Only a top-level template gets this error; a nested one gets just the warning
                // below.
                if (!IsNested)
                {
                    vr.AddError(this, string.Format("DropDown [{0}] requires to have at least 1 not-composite Unique Key for calculating the DataValue or that it's related to another Datasource Template (by using Filters). Primary Data Object: [{1}]",
                                                    Name, DataSource.RootObject.Name));
                }
                vr.AddWarning(this, "DataValue was not correctly configured/set.");
            }
            if (Options.DataTextField == null)
                vr.AddWarning(this, "DataTextField was not correctly configured/set.");
            else if (Options.ShowPKWarning && Options.DataTextField.Column.IsPrimaryKey && !Options.DataTextField.Column.IsDescription.Value)
                vr.AddWarning(this, string.Format("[Description Property not Found] : DropDown Template could neither find nor calculate a Description Property for Table [{0}]. The Template is now going to use the Primary Key but normally you would want to change this default setting.", DataSource.Table.Name), GetHelpForTopic("dropdown_template_known_validation_messages"));

            return vr;
        }

        /// <summary>
        /// Called from DataSourceChanged. When AutoRefresh is auto-calculated, it is turned on only
        /// if other data sources depend on this one or the template is nested. For example, a
        /// top-level list with two dependent child sources gets true, and one with none gets false.
        /// </summary>
        public override void InitializeAutoCalculatedSymbols()
        {
            base.InitializeAutoCalculatedSymbols();
            if (DataSource == null)
                return;
            CalculateDataTextField();
            CalculateDataValueField();
            if (Options.AutoRefreshIsAutoCalculated)
            {
                if (Options.AutoRefreshIsAutoCalculated && ((GetDependentChildDataSources().Count > 0)
                                        || IsNested))
                    Options.AutoRefresh = true;
                else
                    Options.AutoRefresh = false;
            }
        }

        /// <summary>
        /// The value property is parsed from the list's SelectedValue. In a nested template, any
        /// other property is read through the grandparent data source as
        /// BOPropertyName.PropertyName, and every other case throws.
        /// </summary>
        protected override string GenGetFieldFromDataKey(string pPropertyName, Type pDataType, string pControlName, int pIndex)
        {
            if (pDataType == null)
                throw new ArgumentNullException("pDataType");
            if (string.IsNullOrEmpty(pControlName))
                throw new ArgumentNullException("pControlName");
            if (pIndex < 0)
                throw new ArgumentNullException("pIndex");

            if (pPropertyName == Options.DataValueField.Name)
            {
                string value = pControlName + ".SelectedValue";
                return EldaLio.Framework.Utils.GetParseExpression(pDataType, value);
            }
            if (IsNested)
            {
                // The DropDownList does not directly support multiple datakeys ( DataValueField )
                var nested = ParentTemplate as INestedPropertyTemplate;
                var dataSource = nested.ParentTemplate as IDataSourceBO;
                return dataSource.BOPropertyName + "."+pPropertyName;
            }
            throw new Exception("Unknown/Unhandeled case. Please report to support@vendor.example");
        }

        public override IControlInfo PrimaryControl
        {
            get { if (_dropDownInfo == null && Item.IsGenerating && IsIncludedInGeneration) CreateControls(); return _dropDownInfo; } // a form's fields ask before the generation reaches this template
        }

        /// <summary>
        /// Sorts by the text property when its column is sortable, otherwise by the value property;
        /// when neither is sortable, it warns and returns null.
        /// </summary>
        protected override IDataProperty GetDefaultSortingProperty()
        {
            if ( Options.DataTextField.Column.IsSortable)
                return Options.DataTextField;
            if (Options.DataValueField.Column.IsSortable)
                return Options.DataValueField;
            MsgService.ShowWarning("Sorting could not be calculated since neither the DataTextField nor the DataValue are sortable", "Sorting Error");
            return null;
        }
    }
}
