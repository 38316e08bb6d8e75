/*
 * Generates ASP.NET code-behind for a data source template bound to a collection, using NHibernate
 * criteria to fetch and filter the list. Generate first emits a `Name_GetFilters` method and a
 * `Name_GetCriteria` method, then lets the base class run, and then fills the filters method's
 * user block with one code fragment per configured filter. Filters from the XML options are
 * validated and converted into `Filters` objects. The conversion differs for simple values, values
 * read from another control, and values taken from a related (parent) data source. Sorting is set
 * either on the ObjectDataSource parameters or as a fixed expression in the Selecting handler. The
 * SelectedIndexChanged handler rebinds every data source that depends on this one.
 */
using System;
using System.Collections.Generic;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Templates.Utils;
 
namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;

    /// <summary>
    /// Base for collection-style data source templates; IsCollection is fixed to true here, so the
    /// collection-only guards below pass unless a subclass overrides it.
    /// </summary>
    public abstract class BaseCollectionDataSource : DataSourceTemplate, IDataSourceTemplateCollection
    {
        public CodeBlock AtDataSourceSorting;
        /// <summary>
        /// Points at the user code block inside the generated SelectedIndexChanged handler, so
        /// later steps can add code there; it is null until GenSelectedIndexChanged runs.
        /// </summary>
        public CodeBlock AtSelectedIndexChanged;

        public BaseCollectionDataSource() { }
        public BaseCollectionDataSource(BaseTemplate pParentTemplate) : base(pParentTemplate) { }

        #region Properties

        /// <summary>
        /// In-place editing counts as allowed exactly when an action template named "Edit" is
        /// configured.
        /// </summary>
        public virtual bool AllowsEIP
        {
            get
            {
                return (GetActionTemplate("Edit") != null);
            }
        }

        /// <summary>
        /// Name of the generated filters method, e.g. a template named "Orders" gives
        /// "Orders_GetFilters"; GenCriteriaMethod emits a call to this same name, so both must
        /// agree.
        /// </summary>
        public string GetFilterMethodName
        {
            get
            {
                return String.Format("{0}_GetFilters", this.Name);
            }
        }

        /// <summary>
        /// Hides the base Options with the same symbols object cast to DataSourceTemplateSymbols,
        /// giving access to filter and sort settings; the cast throws if the symbols object is of
        /// another type.
        /// </summary>
        public new DataSourceTemplateSymbols Options
        {
            get
            {
                return (DataSourceTemplateSymbols)SymbolsObject;
            }
        }

        public override bool IsCollection
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Gen Methods

        /// <summary>
        /// Base configuration runs first and may leave DataSource null, in which case nothing here
        /// is touched.
        /// </summary>
        protected override void ConfigureDataSource()
        {
            base.ConfigureDataSource();

            if (DataSource == null)
                return;

            ObjectDataSource.SelectMethod = Options.SelectMethod;
            // ConfigureSorting may add a SortExpression select parameter, so it runs before the
            // Criteria parameter is appended.
            ConfigureSorting();
            ObjectDataSource.SelectParameters.Add(new System.Web.UI.WebControls.Parameter(Utils.GetParameterName("Criteria")));
            // Insert method is cleared and paging turned off; the list is fetched whole through
            // SelectMethod with the Criteria parameter.
            ObjectDataSource.InsertMethod = String.Empty;
            ObjectDataSource.EnablePaging = false;
        }

        /// <summary>
        /// Only ControlSorts changes the ObjectDataSource, adding a SortExpression select parameter
        /// and naming it as the sort parameter; DataSourceSorts is handled later in
        /// GenObjectSelecting, and any other value throws.
        /// </summary>
        protected virtual void ConfigureSorting()
        {
            switch (SortType)
            {
                case SortType.ControlSorts :
                    System.Web.UI.WebControls.Parameter vParameter = new System.Web.UI.WebControls.Parameter(Utils.GetParameterName("SortExpression"));
                    ObjectDataSource.SortParameterName = vParameter.Name;
                    ObjectDataSource.SelectParameters.Add(vParameter);
                    break;
                case SortType.None:
                    break;
                case SortType.DataSourceSorts:
                    break;
                default :
                    throw new Exception("SortType define in XML not covered in Template:" + SortType);
            }
        }
 
        /// <summary>
        /// Order matters: GenFilterMethod creates the AtDataSourceFiltering user block that
        /// GenFilter writes into, so it must run before GenFilters, or GenFilter throws its timing
        /// exception.
        /// </summary>
        protected override void Generate()
        {
            if ( IsCollection )
            {
                GenFilterMethod();
                GenCriteriaMethod();
            }
            base.Generate();
            GenFilters();
            GenSelectedIndexChanged();
         }

        /// <summary>
        /// This function returns the advanced filters collection
        /// </summary>
        protected virtual Method GenFilterMethod()
        {
            if (!IsCollection)
                throw new Exception("Should only be used for Templates that handle collections");

            // The generated method builds a fresh List<ICriterion> in the filters field, exposes a
            // user block where GenFilters later inserts each filter, and returns the list.
            Method vFilters = new Method(Accessibility.Protected, GetFilterMethodName, "List<ICriterion>");
            vFilters.MethodSource.Add("List<ICriterion> {0} = new List<ICriterion>();", FiltersField);
            // Stored so GenFilter can append filter code after this method has been built.
            AtDataSourceFiltering = vFilters.MethodSource.AddUser("AtFiltering", "Inside Filter Definition");
            vFilters.MethodSource.AddUser("BeforeReturn", "Before returning Filters");
            vFilters.MethodSource.Add("return {0};", FiltersField);
            cBuilder.NameSpaces.Add(new NameSpace("NHibernate.Expression", "NHibernate", NHibernateUtils.DefaultBinPath()));
            cBuilder.Methods.Add(vFilters);

            return vFilters;
        }

        /// <summary>
        /// This function returns the ICriteria method used to retrieve the object list
        /// </summary>
        protected virtual Method GenCriteriaMethod()
        {
            if (!IsCollection)
                throw new Exception("Should only be used for Templates that handle collections");

            // Generated body starts from the factory field's GetBasicCriteria(), adds one
            // sub-criteria per join, then adds every criterion returned by the filters method
            // before returning.
            cBuilder.NameSpaces.Add(new NameSpace("NHibernate", "NHibernate", NHibernateUtils.DefaultBinPath()));
            string vName = String.Format("{0}_GetCriteria", Name);
            Method vCriteria = new Method(Accessibility.Protected, vName, "ICriteria");

            ClassObject vCriteriaObject = new ClassObject("criteria", "ICriteria");
            vCriteriaObject.DefaultValue = Utils.GetFieldName(this.FactoryName) + ".GetBasicCriteria()";
            vCriteria.Objects.Add(vCriteriaObject);

            //Criteria AddOns
            CodeBlock vCriteriaSource = vCriteria.MethodSource;
            foreach (JoinInfo vJoin in this.DataSource.GetJoins())
            {
                // The join path minus its root element becomes the property name, used both as
                // association path and alias in CreateCriteria; the join type is converted through
                // NHibernateUtils.
                String vPropertyName = Utils.GetPropertyName(GetPath(vJoin.DataSourcePath));
                vCriteriaSource.Add("{0}.CreateCriteria({1},{2},{3});", vCriteriaObject.Name, Utils.Quote(vPropertyName), Utils.Quote(vPropertyName), NHibernateUtils.CnvLinkType(vJoin.JoinType));
            }
            
            // Criteria:Filters
            vCriteriaSource.Add("foreach (ICriterion _filter in {0}())", GetFilterMethodName);
            vCriteriaSource.OpenBracket();
            vCriteriaSource.Add("{0}.Add(_filter);", vCriteriaObject.Name);
            vCriteriaSource.CloseBracket();
            vCriteriaSource.AddUser("BeforeReturn", "Before returning Filters");
            vCriteriaSource.Add("return {0};", vCriteriaObject.Name);
            cBuilder.Methods.Add(vCriteria);

            return vCriteria;
        }

        #region GetPath
        /// <summary>
        /// Joins the entity names of every path element after the first with dots, e.g. elements
        /// [Order, Customer, Address] give "Customer.Address"; paths with fewer than two elements
        /// are rejected.
        /// </summary>
        private string GetPath(DataEntity.DataSourcePath pDataSourcePath)
        {
            if (pDataSourcePath == null)
                throw new ArgumentNullException("pDataSourcePath");
            if (pDataSourcePath.PathElements.Count < 2)
                throw new ArgumentOutOfRangeException("This method assumes that the path contains 2 levels");

            string vPath = String.Empty;          
            //Add each element in the path excepting the first one
            for (int i = 1; i < pDataSourcePath.PathElements.Count; i++)
            {
                // A dot goes before every element except the first one appended.
                if ( i > 1)
                    vPath += ".";
                vPath += pDataSourcePath.PathElements[i].DataEntityName;
            }
            return vPath;
        }
        #endregion
        #endregion

        #region AspNet SpecificGen
        /// <summary>
        /// This function generates the filter instances
        /// </summary>
        public void GenFilters()
        {
            // Silently does nothing for non-collection templates; otherwise each filter in
            // Options.Filters is generated in list order.
            if (!IsCollection)
                return;
            for (int i = 0; i < Options.Filters.Count; i++)
            {
                GenFilter(Options.Filters[i]);
            }
        }

        /// <summary>
        /// Adds the code for one configured filter into the AtDataSourceFiltering block of the
        /// generated filters method; requires GenFilterMethod to have run first.
        /// </summary>
        public void GenFilter(DataSourceTemplateSymbols.FiltersItem pFilter)
        {
            if (pFilter == null)
                throw new ArgumentNullException("pFilter");

            CodeBlock vCodeBlock = AtDataSourceFiltering;
            if (vCodeBlock == null)
                throw new Exception("Bug: Template timming error, the DataSource filtering user CB is not present");
            
            // Filter status
            if (!pFilter.IsActive)
            {
                // A disabled filter only leaves a comment in the generated code and produces no
                // criterion.
                vCodeBlock.AddComment("The Filter [" + pFilter.FilterName + "] is currently disabled. The Template Option IsActive in the Template is ON");
                return;
            }

            #region Convert XML to Filter
            //Convert XML FilterItem to Template Filters
            Filters vFilter = this.CnvFilterItem(pFilter);
            // CnvFilterItem returns null when validation reported any warning, so a misconfigured
            // filter is skipped with no code and no error here.
            if (vFilter == null)
                return;

            #region Detail Views
            if (this.HasFormTemplateAsMaster)
            {
                // When the template is a detail of a form, the generated code checks the Insert
                // action, adds a null test on the filtered property and returns early, so nothing
                // is listed while the parent is unsaved.
                vCodeBlock.AddComment("Master/Detail : During insert this Template should be filtered since the parent is not yet saved.");
                vCodeBlock.Add("if ( Action == \"Insert\" ) ");
                vCodeBlock.OpenBracket();
                vCodeBlock.Add("{0}.Add( new NullExpression({1}));", FiltersField, Utils.Quote(vFilter.PropertyName));
                vCodeBlock.Add("return {0};", FiltersField);
                vCodeBlock.CloseBracket();
            }
            #endregion
            
            // The filter produces its own code block; its "AfterCriteria" sub-block gets a line
            // adding the filter variable to the filters list, and the whole block is added only if
            // not null.
            CodeBlock vBlock = vFilter.GenCodeBlock();
            vBlock["AfterCriteria"].Add("{0}.Add( {1} );", FiltersField, vFilter.FilterName);
            vCodeBlock.AddIfNotNull(vBlock);

            #endregion
        }

        /// <summary>
        /// Generates the SelectedIndexChanged handler for the primary control; after its user
        /// block, each dependent data source gets a DataBind call on its template's primary control
        /// so it reloads for the new selection.
        /// </summary>
        public void GenSelectedIndexChanged()
        {
            Method vSelectedIndexChanged = CreateMethod(PrimaryControl, "SelectedIndexChanged", "EventArgs", "EventHandler", IsNested);
            
            AtSelectedIndexChanged = vSelectedIndexChanged.MethodSource.AddUser("SelectedIndexChanged", "Inside the SelectedIndexChanged Method");

            foreach (DataSource pDataSource in GetDependentChildDataSources())
            {
                    // The cast assumes every dependent data source is driven by a
                    // DataSourceTemplate; another template type throws InvalidCastException.
                    DataSourceTemplate vAsDataSourceTemplate = (DataSourceTemplate)pDataSource.Template;
                
                    vSelectedIndexChanged.MethodSource.AddComment("Related DataSource will be refreshed : " + pDataSource.Name);
                    vSelectedIndexChanged.MethodSource.Add("{0}.DataBind();", ((IEntityName)vAsDataSourceTemplate.PrimaryControl).Name);
            }

        }

        /// <summary>
        /// Given This DataSource this method returns a list of Datasource that depend on it. Related DataSourceTemplates
        /// </summary>
        public List<DataSource> GetDependentChildDataSources()
        {
            // Scans all data sources of the same UI item and keeps those for which HasDependency
            // reports a dependency on this template's data source.
            List<DataSource> vList = new List<DataSource>();

            foreach (DataSource vDataSource in UIItem.DataSources)
            {
                if ( HasDependency(DataSource, vDataSource))
                    vList.Add(vDataSource);
            }

            return vList;
        }


        #endregion

        #region Support for AspNet Filters
        /// <summary>
        /// Name of the generated field holding the filters list, derived from "filters" through
        /// Utils.GetFieldName; used both in the filters method and in each filter's code.
        /// </summary>
        public string FiltersField
        {
            get
            {
                return Utils.GetFieldName("filters");
            }
        }
       
        #region Validate
        /// <summary>
        /// Validates that the configuration is setup properly
        /// </summary>
        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            // Filter checks run only on full validation, and their warnings are merged into the
            // base result.
            ValidationResult vResult = base.Validate(pRecursive, pFullValidation);
            if (pFullValidation)
            {
                foreach (DataSourceTemplateSymbols.FiltersItem vFilter in Options.Filters)
                {
                    vResult.Merge(ValidateFilter(vFilter));
                }
            }
            return vResult;
        }

        /// <summary>
        /// Collects warnings for one filter and also repairs the name in place: a name that is not
        /// a valid .NET identifier is replaced by its transformed form and the user is told through
        /// the message service.
        /// </summary>
        private ValidationResult ValidateFilter(DataSourceTemplateSymbols.FiltersItem pFilter)
        {
            if (pFilter == null)
                throw new ArgumentNullException("pFilter");
            ValidationResult vResult = new ValidationResult();

            if (String.IsNullOrEmpty(pFilter.FilterName))
                vResult.AddWarning(this, "Filter Name is required.");
            else
            {
                string s = Utils.ValidNetID(pFilter.FilterName);
                if (s != pFilter.FilterName)
                {
                    Utils.MsgService.ShowWarning("The Filter Name [" + pFilter.FilterName + "] contained invalid .NET characters, has been automatically transformed into :" + s, "Filter Name");
                    pFilter.FilterName = s;
                }
            }

            // Required settings depend on the filter type; a null type or an unlisted type adds no
            // warnings here.
            if (pFilter.FilterType != null)
            {
                switch (pFilter.FilterType.Value)
                {
                    case DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.Simple:
                        if (pFilter.FilterProperty == null)
                            vResult.AddWarning(this, "Property to Filter not configured.");
                        if (pFilter.FilterValue == null)
                            vResult.AddWarning(this, "You need to enter a value to be used in the Filter");
                        break;

                    case DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.RelatedControl:
                        if (pFilter.FilterProperty == null)
                            vResult.AddWarning(this, "Property to Filter not configured.");
                        if (pFilter.RelatedControl == null)
                            vResult.AddWarning(this, "You need to specify a Control from where to extract the filter value");
                        if (pFilter.RelatedControlProperty  == null)
                            vResult.AddWarning(this, "You need to specify a Control Property (default = text)");
                        break;
                    case DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.RelatedDataSource:
                        if (pFilter.RelatedDataSource == null)
                            vResult.AddWarning(this, "Related DataSource not configured.");
                        else
                        {
                            // A related data source is only usable if this data source's root
                            // object has a property referencing the related root object; otherwise
                            // a warning naming template, filter and data source is added.
                            DataPropertyObjectReference vProp = this.GetRelatedProperty(this.DataSource, pFilter.RelatedDataSource);
                            if (vProp == null)
                            {
                                string msg = String.Format("Template [{0}] , Filter [{1}] has an invalid Related DataSource [{2}] since the Related (parent) DataProperty could not be found.",
                                    this.Name, pFilter.FilterName, pFilter.RelatedDataSource.Name);
                                vResult.AddWarning(this, msg);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return vResult;
        }
        #endregion

        /// <summary>
        /// This function converts from Template Options to Runtime objects
        /// </summary>
        protected virtual Filters CnvFilterItem(DataSourceTemplateSymbols.FiltersItem pFilter)
        {
            // Any validation warning makes the conversion return null, so GenFilter skips the
            // filter; validation may also have renamed the filter before the name is copied below.
            if (ValidateFilter(pFilter).HasItems)
                return null;

            if (pFilter == null)
                throw new ArgumentNullException("pFilter");

            Filters vFilter = new Filters(this);
            vFilter.CreateNewFilterInstance = true;
            vFilter.Name = pFilter.FilterName;
            vFilter.FilterName = pFilter.FilterName;
            vFilter.ApplyIfNull = pFilter.FilterApplyIfNull;
            vFilter.FilterCondition = pFilter.FilterCondition;

            if (pFilter.FilterType != null)
            {
                switch (pFilter.FilterType.Value)
                {
                    case DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.Simple:
                        vFilter.PropertyName = pFilter.FilterProperty.Name;
                        vFilter.PropertyType = pFilter.FilterProperty.PropertyType;
                        // A value starting with "@" is taken as a raw expression, e.g.
                        // "@Session.UserId" gives Session.UserId; other values are quoted and
                        // wrapped in a parse expression for the property's type.
                        if (pFilter.FilterValue.StartsWith("@"))
                            vFilter.PropertyValue = pFilter.FilterValue.Substring(1);
                        else
                            vFilter.PropertyValue = Utils.GetParseExpression(pFilter.FilterProperty.PropertyType, Utils.Quote(pFilter.FilterValue));
                        vFilter.SearchType = vFilter.GetSearchType(pFilter.SearchType.ToString());
                        vFilter.CaseSensitive = pFilter.CaseSensitive;
                        break;

                    case DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.RelatedDataSource:
                        // The filtered property is the one on this root object that references the
                        // related root object; the value is the related template's BO property,
                        // compared with Equals and case-sensitively.
                        DataPropertyObjectReference vProp = this.GetRelatedProperty(this.DataSource, pFilter.RelatedDataSource);
                        if (vProp == null)
                        {
                            string msg = String.Format("Template [{0}] , Filter [{1}] has an invalid Related DataSource [{2}] since the Related (parent) DataProperty could not be found.",
                                this.Name, pFilter.FilterName, pFilter.RelatedDataSource.Name);
                            throw new Exception(msg);
                        }

                        vFilter.PropertyName = vProp.PropertyName;

                        IDataSourceBO bo = (IDataSourceBO)pFilter.RelatedDataSource.Template;
                        vFilter.PropertyValue = Utils.GetPropertyName(bo.BOPropertyName);
                        vFilter.SearchType = SearchType.Equals;
                        vFilter.CaseSensitive = true;
                        break;

                        // Using value in other Control
                    case DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.RelatedControl:
                        vFilter.PropertyName = pFilter.FilterProperty.Name;
                        // Builds a reference like "txtName.Text" from the control name and
                        // property, then wraps it in a parse expression for the filtered
                        // property's type.
                        string vControlPropRef =  pFilter.RelatedControl.Name + "." + pFilter.RelatedControlProperty;
                        vFilter.PropertyValue = Utils.GetParseExpression(pFilter.FilterProperty.PropertyType, vControlPropRef);
                        vFilter.SearchType = vFilter.GetSearchType(pFilter.SearchType.ToString());
                        vFilter.PropertyType = pFilter.FilterProperty.PropertyType;

                        //Verify if control property Not NULL
                        if ( pFilter.RelatedControlProperty.ToLower() == "text")
                        {
                            if (!String.IsNullOrEmpty(vFilter.FilterCondition))
                                vFilter.FilterCondition += " &&  ";
                            vFilter.FilterCondition += String.Format("!{0}", Utils.GetNullExpression(typeof(String), vControlPropRef));
                        }

                        vFilter.CaseSensitive = pFilter.CaseSensitive;
                        break;
                    default:
                        // Null and unknown filter types are reported as not implemented rather
                        // than returning a partial filter.
                        throw new NotImplementedException("Unknown Filter Type:" + pFilter.FilterType);
                }
            }
            else
                throw new NotImplementedException("Unknown Filter Type:" + pFilter.FilterType);
            return vFilter;
        }

 
        /// <summary>
        /// Both data sources must be root collections, otherwise an exception is thrown; returns
        /// the first object property of pDataSource's root whose referenced object is the related
        /// root, or null when none matches.
        /// </summary>
        public DataPropertyObjectReference GetRelatedProperty(DataSource pDataSource, DataSource pRelatedDataSource)
        {
            if (pDataSource == null)
                throw new ArgumentNullException("pDataSource");
            if (pRelatedDataSource == null)
                throw new ArgumentNullException("pRelatedDataSource: Datasource" + pDataSource.Name);
            if (!pDataSource.RootAsCollection)
                throw new ArgumentNullException("Currently only DataSource collections are supported for filtering");
            if (!pRelatedDataSource.RootAsCollection)
                throw new ArgumentNullException("Currently only DataSource collections are supported for filtering");

            foreach (DataPropertyObjectReference vProperty in pDataSource.RootObject.ObjectProperties)
            {
                if (vProperty.ReferencedObject == pRelatedDataSource.RootObject)
                    return vProperty;
            }
            
            return null;
        }

        /// <summary>
        /// Decides whether pRelatedDataSource must refresh when this template's selection changes;
        /// nulls and a data source compared with itself give false.
        /// </summary>
        private bool HasDependency(DataSource pDataSource, DataSource pRelatedDataSource)
        {
            if (pDataSource == null || pRelatedDataSource == null)
                return false;

            if ( pDataSource == pRelatedDataSource)
                return false;

            #region DataSource Template
            // A collection template depends on pDataSource when any of its filters is of the
            // RelatedDataSource type and names pDataSource.
            BaseCollectionDataSource vBDS = pRelatedDataSource.Template as BaseCollectionDataSource;
            if (vBDS != null)
            {
                foreach (DataSourceTemplateSymbols.FiltersItem vFilter in vBDS.Options.Filters)
                {
                    if (vFilter.FilterType !=null && vFilter.FilterType.Value == DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.RelatedDataSource)
                        if (vFilter.RelatedDataSource == pDataSource)
                            return true;
                }
            }
            #endregion

            #region FormTemplate
            // A form template depends on this one when it binds a related BO and that related BO
            // is this template instance.
            FormTemplate vFT = pRelatedDataSource.Template as FormTemplate;
            if (vFT != null)
            {
                if (vFT.Options.IsBindRelatedBO != null && vFT.Options.IsBindRelatedBO.Value &&
                        vFT.Options.RelatedBO == this)
                    return true;
            }
            #endregion
            
            return false;
        }

        /// <summary>
        /// Returns the object class for an usercontrol for the first ds as collection or as object
        /// </summary>
        protected override Method GenGetCurrentBO()
        {
            // Adds an int Index parameter so the generated BO getter can pass the control's
            // SelectedIndex, as the getter code in AddPrimaryBOMembers does.
            Method vResult = base.GenGetCurrentBO();
            
            vResult.Parameters.Add(new Parameter("Index", "int"));
            return vResult;

        }

        #region OverRides

        protected override void AddPrimaryBOMembers()
        {
            base.AddPrimaryBOMembers();

            // For nested templates the primary control lives inside the grandparent template's
            // primary control, so a read-only property is generated that finds it by name with
            // FindControl.
            if (IsNested)
            {
                ClassProperty vMasterControl = cBuilder.Properties[PrimaryControl.Name];  
                if ( vMasterControl == null )
                {
                    // When no property exists yet for the control, one is created using the
                    // control's ID as its key.
                    Guid vMasterID = PrimaryControl.ID;
            
                    vMasterControl = new ClassProperty(
                        vMasterID.ToString(),
                        PrimaryControl.Name, PrimaryControl.TypeName);
                    this.cBuilder.Properties.Add(vMasterControl);
                }

                vMasterControl.HasPrivateField = false;
                vMasterControl.HasSetter = false;
                vMasterControl.GetterCode = String.Format(" return ({0}) {1}.FindControl({2});",
                    this.PrimaryControl.TypeName,
                    (this.ParentTemplate.ParentTemplate as DataSourceTemplate).PrimaryControl.Name,
                    Utils.Quote(PrimaryControl.Name));
            }

            // The generated BO getter clears the cached field when nothing is selected
            // (SelectedIndex < 0) and otherwise loads it once through the current-BO method with
            // "Select" and the selected index, reusing the cached value afterwards.
            BOProperty.GetterCode = String.Format("if ( {0}.SelectedIndex < 0  ) {{   {1} = null; }} else if ( {1} == null ) {{    {1} = {2}({3},{0}.SelectedIndex);}} ",
                PrimaryControl.Name,
                BOProperty.FieldName,
                GetCurrentBoName,
                Utils.Quote("Select"));
        }

        /// <summary>
        /// The collection DataSources can be sorted either from the Page or by the DataSource
        /// </summary>
        protected override Method GenObjectSelecting()
        {
            Method pMethodSelecting = base.GenObjectSelecting();

            // Only DataSourceSorts needs code here; control-driven sorting goes through the
            // SortExpression parameter set in ConfigureSorting.
            if (SortType == SortType.DataSourceSorts)
            {
                CodeBlock vCb = pMethodSelecting.MethodSource["AtSelecting"];
                //Check if a default sort is specified
                if (Options.SortProperty == null || Options.SortProperty != GetDefaultSortingProperty())
                {
                    // An auto-calculated sort property is reset to the default whenever it is
                    // missing or differs from it, so a changed data source does not keep a stale
                    // property.
                    if (Options.SortPropertyIsAutoCalculated)
                        Options.SortProperty = GetDefaultSortingProperty();
                }

                // If nothing is specified includes first property
                if (Options.SortProperty == null)    
                    Options.SortProperty = GetDefaultSortingProperty();

                    // Generated code writes the fixed sort expression into the input parameters of
                    // the selecting method's second parameter, under the sort parameter name.
                    vCb.Add(" {0}.InputParameters[{1}] = {2};", pMethodSelecting.Parameters[1].Name, Utils.Quote(ParameterSortExpression) , Utils.Quote(GetSortingExpression()));
            }

            return pMethodSelecting;
        }

        /// <summary>
        /// The first property of the sort property data source is the default; an empty list makes
        /// the indexer throw.
        /// </summary>
        protected virtual IDataProperty GetDefaultSortingProperty()
        {
            return Options.SortPropertyDataSource[0];
        }

        /// <summary>
        /// Builds the sort text from the options, e.g. property "Name" with Descending gives "Name
        /// DESC"; a property sort with no property yields only the direction suffix, and unknown
        /// sort types or directions throw.
        /// </summary>
        protected virtual string GetSortingExpression()
        {
            string vResult = String.Empty;
            switch (Options.SortType)
            {
                case DataSourceTemplateSymbols.SortTypeEnum.UsingaProperty:
                    if (Options.SortProperty != null)
                        vResult = Options.SortProperty.PropertyName;
                    break;

                case DataSourceTemplateSymbols.SortTypeEnum.CustomExpression:
                    vResult = Options.SortCustomExpression;
                    break;
                default: 
                    throw new Exception("Template Bug: Unknown value for SortType define in XML. Value= " + Options.SortType);
            }

            switch (Options.SortDirection)
            {
                case DataSourceTemplateSymbols.SortDirectionEnum.Descending:
                    vResult += " DESC";
                    break;
                case DataSourceTemplateSymbols.SortDirectionEnum.Ascending:
                    break;
                default:
                    throw new Exception("Template Bug: Unknown value for SortDirection define in XML. Value= " + Options.SortDirection);
            }
            return vResult;
        }

        /// <summary>
        /// Returns an expression calling the generated form URL method for an action with the
        /// current row's data item, e.g. "Edit" gives
        /// Name_GetFormURL_Edit((RootFullName)Container.DataItem); "Insert" has no row and returns
        /// null, and an empty action throws.
        /// </summary>
        public virtual string GetFormURLCall(string pAction)
        {
            if (String.IsNullOrEmpty(pAction))
                throw new ArgumentNullException("pAction");

            if (pAction == "Insert")
                return null;
            else
                return String.Format("{0}_GetFormURL_{2}(({1})Container.DataItem)", Name, DataSource.RootObject.FullName, pAction);
        }

        #endregion

        protected override Method GenPreRender()
        {
            Method vResult = base.GenPreRender();
            // A null result from the base means no PreRender method is generated, and nothing is
            // added.
            if ( vResult == null )
                return null;
            // Since all Controls are DataBound in PreRender, the Master control should always be set programmatically
            vResult.MethodSource["Postback"].Add("{0}.DataBind();", PrimaryControl.Name);
            
            return vResult;

        }

        #endregion
 
    }

}
