using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Prj;
using Parameter = EldaLio.Framework.Templates.Parameter;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    /// <summary>
    /// Abstract class that allows to generate code for Active Record Factory based DataSources.<br/>
    /// Provides for standard data actions such as Updating, Deleting, Inserting.<br/>
    /// </summary>
    ///
    /// <remarks>
    /// For custom behaviour (when you alter a generated file):  it should be splitted in a Exec file + an Abstract file, with the custom parts inside the Exec file.
    /// </remarks>
    ///
    /// <history date="April 2006" review="PendingReview">Created</history>
    public abstract class DataSourceTemplate : BaseDataSourceTemplate, IDataSourceBO
    {
        private ControlInfo _objectDataSourceInfo;
        private ClassProperty _boProperty;
        private Method _getPropertyByHeader;

        public CodeBlock AtDataSourceSelecting;
        public CodeBlock AtDataSourceFiltering;
        public CodeBlock AtGetBO;
        public CodeBlock AtRefresh;
        private Method _getCurrentBOMethod;

        /// <summary>
        /// Used to configure the TemplateContainer property
        /// </summary>
        public abstract string TemplateContainerProperty { get; }

        /// <summary>
        /// Used to configure the TemplateContainer property
        /// </summary>
        public abstract bool HasTemplateContainerProperty { get; }

        /// <summary>
        /// Handle how the Data Source will get Ordered.
        /// </summary>
        public abstract SortType SortType { get; }

        /// <summary>
        /// Handle if we're dealing with a Collection or not.
        /// </summary>
        public abstract bool IsCollection { get; }

        public abstract bool IsReadOnly { get; }

        public abstract bool ShowPrompt { get; }

        protected abstract string GenGetFieldFromDataKey(string pPropertyName, Type pDataType, string pControlName, int pIndex);
        public abstract void AddTemplateField(TemplateField pTemplateField);


        /// <summary>
        /// Intended for a Template
        /// </summary>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        internal DataSourceTemplate()
        { }

        /// <summary>
        /// This constructor is used when the Template is a Nested Template
        /// </summary>
        /// <param name="pParentTemplate"></param>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        protected DataSourceTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate)
        { }

        /// <summary>
        /// Create the Controls.
        /// </summary>
        ///
        /// <history date="8/2/2007 4:03:53 PM" review="NoReview">Created</history>
        protected override void CreateControls()
        {
            base.CreateControls();

            // Define Controls
            _objectDataSourceInfo = CreateControl(typeof(ObjectDataSource), "ObjectDataSource");

            // Setup Controls
            if (_objectDataSourceInfo.ParentControl != PageTemplate.DefaultParentControl)
                _objectDataSourceInfo.ParentControl = PageTemplate.DefaultParentControl;
            _objectDataSourceInfo.ExcludeAllControlProperties(); // Exclude All properties
            if (_objectDataSourceInfo.Order == -1) _objectDataSourceInfo.Order = 999; // Move to the End
        }

        #region Controls

        /// <summary>
        /// Methods that returns a ObjectDataSource
        /// </summary>
        /// <returns>The ObjectDataSource of this Template</returns>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        public ObjectDataSource ObjectDataSource
        {
            get { return (ObjectDataSource)_objectDataSourceInfo.InnerControl; }
        }
        #endregion Controls


        /// <summary>
        /// Gets a value indicating if it's filtering against a master Relationship
        /// </summary>
        /// <value></value>
        ///
        /// <history date="8/25/2006" review="NoReview">Created</history>
        public bool IsFilteredOnParentDataSource
        {
            get { return (RelatedDataSources.Count > 0); }
        }

        /// <summary>
        /// Gets a value indicating if it's filtering against a master Relationship
        /// </summary>
        /// <value></value>
        ///
        /// <history date="8/25/2006" review="NoReview">Created</history>
        public bool HasFormTemplateAsMaster
        {
            get
            {
                foreach (DataSource ds in RelatedDataSources)
                    if (ds.Template is FormTemplate) return true;
                return false;
            }
        }

        /// <summary>
        /// Gets a read-only list of the DataSources involved in the current Template
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="8/25/2006" review="NoReview">Created</history>
        public List<DataSource> RelatedDataSources
        {
            get
            {
                List<DataSource> parentDS = new List<DataSource>();
                foreach (DataSourceTemplateSymbols.FiltersItem fi in Options.Filters)
                {
                    if (fi.IsRelatedDataSource != null && fi.IsRelatedDataSource.Value)
                    {
                        if (fi.RelatedDataSource != null)
                            parentDS.Add(fi.RelatedDataSource);
                    }
                }
                return parentDS;
            }
        }

        /// <summary>
        /// Gets the Symbols (Options) for the current DataSource Template
        /// </summary>
        /// <value></value>
        ///
        /// <history date="8/25/2006" review="NoReview">Created</history>
        public DataSourceTemplateSymbols Options
        {
            get { return (DataSourceTemplateSymbols)SymbolsObject; }
        }

        public WebApplication WebApplication { get { return PageTemplate.WebApplication; } }

        public DataSourceList OtherDataSources
        {
            get
            {
                DataSourceList otherDs = new DataSourceList();
                foreach (DataSource ds in UIItem.DataSources)
                    if (ds.IsValid && ds.Template.IsIncludedInGeneration) otherDs.Add(ds);
                otherDs.Remove(DataSource);
                return otherDs;
            }
        }

        #region DataSource Action Enabled

        public virtual bool AllowChange
        {
            get { return (GetActionTemplate("Change") != null || GetActionTemplate("Edit") != null); }
        }

        public virtual bool AllowInsert
        {
            get { return (GetActionTemplate("Insert") != null); }
        }

        public virtual bool AllowDelete
        {
            get { return GetActionTemplate("Delete") != null; }
        }

        public virtual bool AllowSelect
        {
            get { return GetActionTemplate("Select") != null;}
        }
        #endregion

        /// <summary>
        /// Gets the Action Template for a specific Action Key.
        /// Do not Change to Templates, because Templates will continue to group Actions.
        /// </summary>
        /// <param name="pActionKey"></param>
        /// <returns></returns>
        ///
        /// <history date="8/28/2006" review="NoReview">Created</history>
        public virtual IActionTemplate GetActionTemplate(string pActionKey)
        {
            if (string.IsNullOrEmpty(pActionKey)) throw new ArgumentNullException("pActionKey");

            foreach (IBasePropertyTemplate obj in PropertyTemplatesUnOrdered)
                if (obj is IActionTemplate && obj.IsIncludedInGeneration)
                {
                   IActionTemplate act = obj as IActionTemplate;
                    if (act.ActionKey.ToLower() == pActionKey.ToLower()) return act;
                }

            return null;
        }

        /// <summary>
        /// Gets the Search related properties.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="7/12/2007 3:18:12 PM" review="NoReview">Created</history>
        [System.Xml.Serialization.XmlIgnore]
        public EntityBindingListView<ISearchableProperty> SearchablePropertyTemplates
        {
            get
            {
                EntityBindingListView<ISearchableProperty> list = new EntityBindingListView<ISearchableProperty>();
                foreach (IBasePropertyTemplate template in PropertyTemplates)
                {
                    if (template is ISearchableProperty) list.Add(template as ISearchableProperty);
                }
                return list;
            }
        }

        /// <summary>
        /// Gets only property templates. No regions no crosstables
        /// </summary>
        /// <value></value>
        ///
        /// <history date="4/5/2007 2:47:12 AM" review="NoReview">Created</history>
        [System.Xml.Serialization.XmlIgnore]
        public EntityBindingListView<IBasePropertyTemplate> PropertyTemplates
        {
            get
            {
                EntityBindingListView<IBasePropertyTemplate> list = new EntityBindingListView<IBasePropertyTemplate>();
                if ( DataSource != null )
                {
                    foreach (BaseTemplate template in Templates)
                    {
                        if (template is IBasePropertyTemplate) list.Add(template as IBasePropertyTemplate);
                        if ( template is IActionContainerTemplate)
                            foreach( BaseTemplate innerTemplate in template.Templates )
                                if( innerTemplate is IBasePropertyTemplate) list.Add(innerTemplate as IBasePropertyTemplate);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Gets only property templates. No regions no crosstables. It does not Order / Sort
        /// </summary>
        /// <value></value>
        ///
        /// <history date="4/5/2007 2:47:12 AM" review="NoReview">Created</history>
        [System.Xml.Serialization.XmlIgnore]
        public EntityBindingListView<IBasePropertyTemplate> PropertyTemplatesUnOrdered
        {
            get
            {
                EntityBindingListView<IBasePropertyTemplate> list = new EntityBindingListView<IBasePropertyTemplate>();
                if (DataSource != null)
                {
                    foreach (BaseTemplate template in TemplatesUnOrdered)
                    {
                        if (template is IBasePropertyTemplate) list.Add(template as IBasePropertyTemplate);
                        if (template is IActionContainerTemplate)
                            foreach (BaseTemplate innerTemplate in template.TemplatesUnOrdered)
                                if (innerTemplate is IBasePropertyTemplate) list.Add(innerTemplate as IBasePropertyTemplate);
                    }
                }
                return list;
            }
        }
        /// <summary>
        /// Gets only Action templates. No regions no crosstables. It does not Order / Sort
        /// </summary>
        public EntityBindingListView<IActionTemplate> ActionsUnOrdered
        {
            get
            {
                EntityBindingListView<IActionTemplate> list = new EntityBindingListView<IActionTemplate>();
                if (DataSource != null)
                {
                    foreach (BaseTemplate template in TemplatesUnOrdered)
                    {
                        if (template is IActionTemplate) list.Add(template as IActionTemplate);
                        if (template is IActionContainerTemplate)
                            foreach (BaseTemplate innerTemplate in template.TemplatesUnOrdered)
                                if (innerTemplate is IActionTemplate) list.Add(innerTemplate as IActionTemplate);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Factory Name Symbol
        /// </summary>
        /// <value>The name of the factory.</value>
        ///
        /// <history date="7/2/2007 7:32:51 PM" review="NoReview">Created</history>
        protected string FactoryName
        {
            get { return DataSource.RootObject.Name + "Factory"; }
        }

        /// <summary>
        /// Factory Class Name Symbol
        /// </summary>
        /// <value>The name of the factory class.</value>
        ///
        /// <history date="7/2/2007 7:31:56 PM" review="NoReview">Created</history>
        protected string FactoryClassName
        {
            get
            {
                string className = FactoryName;
                if (Options.UseFullNameForDbProjectClasses)
                    className = UIItem.Project.DbProject.ProjectTemplate.NameSpace + "." + className;
                return className;
            }
        }

        /// <summary>
        /// BO Field Name symbol
        /// </summary>
        ///
        /// <history date="7/2/2007 7:41:46 PM" review="NoReview">Created</history>
        protected string BOFieldName
        {
            get
            {
                return Utils.GetFieldName(BOName);
            }
        }

        // a member can't have the name of the page's class (lesson + Browse in the page LessonBrowse)
        private string BOName
        {
            get { return Utils.GetPropertyName(DataSource.Table.Name + Name) == UIItem.Name ? DataSource.Table.Name + Name + "BO" : DataSource.Table.Name + Name; }
        }

        /// <summary>
        /// Gets the Parameter SortExpression used for Sorting.
        /// </summary>
        ///
        /// <history date="9/21/2006" review="NoReview">Created</history>
        public string ParameterSortExpression
        {
            get { return Utils.GetParameterName("SortExpression"); }
        }

        /// <summary>
        /// Gets the Event Arguments Parameter Name.
        /// </summary>
        ///
        /// <history date="10/10/2006" review="Pending">Created</history>
        public string ParameterEventArgs
        {
            get { return Utils.GetParameterName("eventArgs"); }
        }

        /// <summary>
        /// Preparation code for this template
        /// </summary>
        ///
        /// <history date="7/12/2007 3:44:08 PM" review="NoReview">Created</history>
        protected override void PreGenerate()
        {
            base.PreGenerate();
            ConfigureDataSource();
        }

        protected virtual void ConfigureDataSource()
        {
            if (DataSource == null) return;

            ObjectDataSource.InsertMethod = AllowInsert ? "Insert" : "";
            ObjectDataSource.DeleteMethod = AllowDelete ? "Delete" : "";
            ObjectDataSource.UpdateMethod = AllowChange ? "Save" : "";

            ObjectDataSource.TypeName = DataSource.RootObject.FullName + "Factory";
            ObjectDataSource.DataObjectTypeName = DataSource.RootObject.FullName; // the writes take the BO the Updating/Deleting handlers hand on
            ObjectDataSource.SelectParameters.Clear();
        }

        public override IControlInfo PrimaryControl
        {
            get { return GetCompositeDataBoundControl(); }
        }

        /// <summary>
        /// Gets the First Composite Data Bound Control Found on the internal list of controls
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="6/10/2007 5:15:59 PM" review="NoReview">Created</history>
        public IControlInfo GetCompositeDataBoundControl()
        {
            for (int i = 0; i < Controls.Count; i++)
                if (Controls[i] is ControlInfo)
                {
                    ControlInfo ci = Controls[i] as ControlInfo;
                    if (ci.InnerControl is CompositeDataBoundControl) return ci;
                }
            return null;
        }

        /// <summary>
        /// Validate the Current Template
        /// </summary>
        /// <param name="pRecursive"></param>
        /// <returns></returns>
        ///
        /// <history date="9/21/2006" review="NoReview">Created</history>
        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult result = new ValidationResult();

            if (DataSource == null)
            {
                result.AddError(this, "No DataSource assigned");
                return result;
            }

            DataObject dataObject = DataSource.RootObject;
            if (dataObject == null)
            {
                result.AddError(this, "The DataSource is not valid. The DataObject has been removed (is null) for DataSource " + DataSource.Name);
                return result;
            }

            if (DataSource.Table == null)
            {
                result.AddError(this, "The Table/View related to this DataSource has been removed.");
            }

            if (PageTemplate.HasValidationTemplate == false)
            {
                result.AddWarning(this, string.Format("The Validation Template is missing (required whenever a {0} is used).", GetType().Name));
            }

            List<string> templates = new List<string>();
            foreach (IBasePropertyTemplate template in PropertyTemplatesUnOrdered)
            {
                if ((template is BoundPropertyTemplate) && ( template.IsIncludedInGeneration))
                {
                   if (string.IsNullOrEmpty(template.Title) == false)
                    {
                        if (templates.Contains(template.Title))
                           result.AddWarning(this, "Duplicated property template header. The Template option Title = [" + template.Title + "] should be unique for all property templates, please make it unique.", GetHelpForTopic("DuplicatedPropertyTemplateTitle"));
                        else
                            templates.Add(template.Title);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method is used on Explicit Generation step, to create the new classes.
        /// In this method we must create all the Build Objects and Methods. 
        /// We also must set the variables Symbols and CodeBlocks
        ///</summary>
        ///
        /// <history date="4/26/2006" review="PendingReview">Modified</history>
        protected override void Generate()
        {
            // Add the Factory NameSpace
            cBuilder.NameSpaces.Add(new EldaLio.Framework.Templates.NameSpace(UIItem.Project.DbProject.ProjectTemplate.NameSpace));

            #region Add Objects
            ClassObject tempFactory = new ClassObject(FactoryName, FactoryClassName);
            tempFactory = cBuilder.Objects.TryAdd(tempFactory) as ClassObject;
            tempFactory.CreateInstance = true;
            tempFactory.Parameters.Clear();
            tempFactory.Parameters.Add("SessionScope.FactoryScope"); // Must sync the transaction between the BOFactory and the Framework
            #endregion

            #region Class Properties & Fields
            if (DataSource.Table.PrimaryKey != null)
                AddPrimaryBOMembers();
            #endregion

            #region Class Methods
            GenDataSourceMethods();
            if (IsTemplateContainer)
            {
                _getPropertyByHeader = GenGetPropertyByHeader();
                GenActionChanged();
            }
            GenPreRender();
            #endregion Class Methods

            base.Generate();
        }

        /// <summary>
        /// Method used to generate code for Data Source related methods.
        /// </summary>
        ///
        /// <history date="9/15/2006" review="NoReview">Created</history>
        private void GenDataSourceMethods()
        {
            GenObjectCreating();
            GenObjectSelecting();
            GenObjectUpdating();
            GenObjectDeleting();
            GenObjectDeleted();
            GenObjectUpdated();

            GenRefreshWithParams();
            GenTransaction();
            GenValidate();
        }

        #region Transaction

        /// <summary>
        /// Gets the current transaction
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="7/12/2007 7:23:13 PM" review="NoReview">Created</history>
        protected virtual Method GenTransaction()
        {
            if (IsReadOnly) return null;

            Method method = new Method(this, "Transaction");
            method.NetType = "bool";
            method.Accessibility = Accessibility.Protected;
            method.IsVirtual = true;
            cBuilder.Methods.Add(method);

            CodeBlock mCode = method.MethodSource;
            mCode.AddComment("Gets the Current transaction from the Template Factory");
            mCode.Add("NHibernate.ITransaction Transaction = {0}.GetCurrentTransaction();", Utils.GetFieldName(FactoryName));
            mCode.LineBreak();
            mCode.AddComment("Check the Transaction status");
            mCode.Add("if ( Transaction == null ) throw new Exception({0});", Utils.Quote("Transaction is null"));
            mCode.Add("if ( !Transaction.IsActive) throw new Exception({0});", Utils.Quote("Transaction has already been commited. Make sure you do not commit the transaction before this method is called."));
            mCode.LineBreak();

            mCode.Add("try");
            mCode.OpenBracket();
            mCode.AddUser("InsideTransaction", "Inside the Template transaction");
            mCode.Add("SessionFactory.CommitTransaction();");
            mCode.AddUser("InsideTransactionAfterCommint", "Inside the Template transaction, after commit");
            mCode.Add("return true;");
            mCode.CloseBracket();

            mCode.Add("catch (Exception ex)");
            mCode.OpenBracket();
            mCode.AddUser("InsideTransactionError", "Inside an Exception inside Transaction");
            mCode.Add("ShowError(ex.GetBaseException().Message);");
            mCode.Add("return false;");
            mCode.CloseBracket();

            mCode.AddUser("TransactionEnd", "At the End of the Transaction method");

            return method;
        }
        #endregion

        #region Property by Header Name

        public Method GetPropertyByHeaderMethod
        {
            get
            {
                if (_getPropertyByHeader == null)
                    throw new Exception("Template Bug: You should not use this method until it's generated");
                return _getPropertyByHeader;
            }
        }

        /// <summary>
        /// Method that replies the Data Control Field (Property Template) based on it's header name.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="7/12/2007 7:24:12 PM" review="NoReview">Created</history>
        protected virtual Method GenGetPropertyByHeader()
        {
            if (IsTemplateContainer == false)
                throw new NotImplementedException("This Method is only for Template Containers");

            Method method = new Method(this, "GetProperty");
            method.NetType = "DataControlField";
            method.Accessibility = Accessibility.Protected;
            method.Help.Summary = "Finds and return the Template Field (BaseProperty Template) related to this Header Text";
            method.Help.Remarks = "Use this Method to , for example, dynamically hide a Column, etc.";
            Parameter par = new Parameter("HeaderText", "string");
            par.IsRequired = true;
            par.Help = "Property Header Text to find";
            method.Parameters.Add(par);

            method.MethodSource.Add("foreach (DataControlField _dcf in {0}.{1})", PrimaryControl.Name, (this as IPropertyTemplateContainer).TemplateContainerProperty);
            method.MethodSource.OpenBracket();
            method.MethodSource.Add("string _headerText = _dcf.HeaderText.Replace(\" \",string.Empty);");
            method.MethodSource.Add("if (_headerText == {0} ) return _dcf;", par.Name);
            method.MethodSource.CloseBracket();
            method.MethodSource.Add("return null;");

            cBuilder.Methods.Add(method);
            return method;
        }
        #endregion

        /// <summary>
        /// Method for Dynamically Updating the BO with the proper contents from the controls
        /// </summary>
        ///
        /// <history date="7/12/2007 7:24:41 PM" review="NoReview">Created</history>
        protected virtual Method GenRefreshWithParams()
        {
            if (IsReadOnly) return null;

            Method method = new Method(this, "Refresh");
            method.Accessibility = Accessibility.Public; // public can be called from anywhere, friend only from this class or nested ds.
            method.MethodKey = "RefreshWithParams"; // We must differentiate from other Generic BO Refreshs (because .net doesn't do that by default).
            method.Help.Summary = "Method that updates the BO with the current values (contained in pDictionary)";
            Parameter par1 = new Parameter("Dictionary", "System.Collections.Specialized.IOrderedDictionary");
            par1.Help = "Dictionary with values that need to applied to the BO instance";
            method.Parameters.Add(par1);
            cBuilder.Methods.Add(method);

            CodeBlock cCode = method.MethodSource;
            cCode.Add("foreach (string _key in {0}.Keys)", par1.Name);
            cCode.OpenBracket(); // foreach

            if (DataSource.Table.PrimaryKey != null) // can be null
            {
                if (DataSource.Table.PrimaryKey.IsAutoNumbered) cCode.AddComment("Ignore Auto-Numbered Properties (no setter)");
                foreach (KeyColumn kc in DataSource.Table.PrimaryKey.Columns)
                    if (DataSource.Table.PrimaryKey.IsAutoNumbered || IsCollection) cCode.Add("if (_key == {0} ) continue;", Utils.Quote(kc.Column.Name));
            }

            cCode.LineBreak();
            CodeBlock cTryCatch = CodeBlockHelper.TryCatch(true, false, true);
            cCode.AddIfNotNull(cTryCatch);
            cTryCatch["InsideTry"].Add("WebUtils.SetValue( {0} , _key, {1}[_key] );", BOPropertyName, par1.Name);

            string genericErrorMessage = string.Format("\"{0} \" + _key + \" {1}\" + {2}[_key] + \". {3}\" + ex.Message ", "There was a datatype mismatch error for the Property", "could not assign value =", par1.Name, "Error Detail:");
            cTryCatch["InsideGenericCatch"].Add("ShowError({0});", genericErrorMessage);

            // Finish iteration
            cCode.CloseBracket(); // end foreach

            // User Code
            AtRefresh = cCode.AddUser("AtRefresh", "Inside the Object Refresh");
            cCode.AddUser("BeforeValidate", "Before Validating");
            if (PageTemplate.IsUserControl) cCode.Add("Page.Validate();"); else cCode.Add("Validate();");
            cCode.AddUser("AfterValidate", "After Validating");

            // Rebind Data
            cCode.Add("{0}.DataBind();", PrimaryControl.Name);
            if (!IsCollection) cCode.Add("{0}_ActionChanged(Action);", PrimaryControl.Name);

            cCode.AddUser("AfterDataBind", "After DataBind");
            return method;
        }

        #region Validate (Page)

        /// <summary>
        /// Method that defines the Page Validation for controls inside this datasource.
        /// Data Source controls are nested and can't assigned there own Event Handlers.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="8/23/2006" review="NoReview">Created</history>
        protected virtual Method GenValidate()
        {
            if (IsReadOnly) return null;
            string eventSource = PageTemplate.IsUserControl ? "(Page as IPageValidation)" : "this"; // UC don't define Events, P does

            // Add a handler
            ClassEventHandler validateHandler = new ClassEventHandler(eventSource, "PageValidate",   "PageValidationEventHandler", Name + "_PageValidate");
            PageTemplate.ClassBuilder.EventHandlers.Add(validateHandler);

            // Add a Method
            Method method = new Method(this, "PageValidate");
            method.Parameters.AddRange(Parameter.GetStdEventArg());
            method.NetType = "List<" + WebApplication.ErrorClassName + ">";
            PageTemplate.ClassBuilder.Methods.Add(method);

            // Method Body
            CodeBlock cCode = method.MethodSource;
            cCode.AddUser("BeforeValidate", "Before the validation for this template ocurrs");

            if (DataSource.Table.Keys.HasPrimaryKey)
            {
                cCode.Add("if ( {0} != null )", BOFieldName);
                cCode.OpenBracket();
                cCode.Add("return {0}.Validate();", BOFieldName);
                cCode.CloseBracket();
                cCode.Add("else");
                cCode.OpenBracket();
                cCode.Add("return new List<{0}>();", WebApplication.ErrorClassName);
                cCode.CloseBracket();
            }
            else
                cCode.Add("return new List<{0}>();", WebApplication.ErrorClassName);

            return method;
        }
        #endregion

        #region Object Creating

        /// <summary>
        /// Method responsible for the Object Creation event.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        protected virtual Method GenObjectCreating()
        {
            Method method = CreateMethod("ObjectCreating", "ObjectDataSourceEventArgs", "ObjectDataSourceObjectEventHandler");

            // ObjectCreating Code
            method.MethodSource.Add(" {0}.ObjectInstance = {1};", method.Parameters[1].Name, Utils.GetFieldName(FactoryName));

            return method;
        }
        #endregion

        #region Object Selecting

        /// <summary>
        /// Method that is executed to prepare the parameters for a Select call to the objects.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        protected virtual Method GenObjectSelecting()
        {
            // Method Definition
            Method method = CreateMethod("Selecting", "ObjectDataSourceSelectingEventArgs", "ObjectDataSourceSelectingEventHandler");

            // Get Call Parameters - Remove the SortExpression that is Automatically added when ExecutingSelectCount.
            if (SortType == SortType.ControlSorts)
            {
                method.MethodSource.Add("if ( {0}.ExecutingSelectCount )", method.Parameters[1].Name);
                method.MethodSource.OpenBracket();
                method.MethodSource.Add("{0}.InputParameters.Remove({1});", method.Parameters[1].Name, Utils.Quote(ParameterSortExpression));
                method.MethodSource.CloseBracket();
            }
            AtDataSourceSelecting = method.MethodSource.AddUser("AtSelecting", "Inside Object DataSource Selecting");

            // We must set a parameter that defines the criteria for BO Collections, because ObjectDataSources don't fetch outer objects
            if (IsCollection) // isCollection
               method.MethodSource.Add(" {0}.InputParameters[\"{2}\"] = {1}();", method.Parameters[1].Name, string.Format("{0}_GetCriteria", Name), Utils.GetParameterName("Criteria"));

            return method;
        }
        #endregion

        #region Object Updating

        /// <summary>
        /// Method that handles when an object is about to be Updated in the Database. It inits the parameters for the execution.
        /// </summary>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        protected virtual Method GenObjectUpdating()
        {
            if (AllowChange == false && AllowInsert == false) return null;

            // Method Definition
            Method method = CreateMethod("Updating", "ObjectDataSourceMethodEventArgs", "ObjectDataSourceMethodEventHandler");

            // Method Content : Common DataSource Actions
            method.MethodSource.AddIfNotNull(GetCommonDataSourceAction());

            return method;
        }
        #endregion

        #region Object Deleting

        /// <summary>
        /// Method that handles an object is about to be deleted.
        /// </summary>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        protected virtual Method GenObjectDeleting()
        {
           if (AllowDelete == false) return null;

            // Method Definition
            Method method = CreateMethod("Deleting", "ObjectDataSourceMethodEventArgs", "ObjectDataSourceMethodEventHandler");

            // Method Content
            method.MethodSource.AddComment("Check that the object to be deleted is not null");
            method.MethodSource.Add("if ( {0} == null ) throw new Exception({1});", BOFieldName, Utils.Quote("Error: Object to delete is null."));
            method.MethodSource.LineBreak();
            method.MethodSource.AddUser("BeforeDelete", "Before Deleting Object");
            method.MethodSource.Add("{0}.InputParameters.Clear();", this.ParameterEventArgs);
            method.MethodSource.Add("{0}.InputParameters.Add({1},{2});", this.ParameterEventArgs, Utils.Quote(Utils.GetParameterName(DataSource.RootObject.Name)), this.BOFieldName);

            return method;
        }

        /// <summary>
        /// Common DataSource (Update & Delete) stuff.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="9/14/2006" review="NoReview">Created</history>
        protected virtual CodeBlock GetCommonDataSourceAction()
        {
            CodeBlock cBlock = new CodeBlock(this, "CommonDataSourceAction", "Common DataSource Actions");
            // Content
            cBlock.AddUser("AfterRefresh", "After BO Object was refreshed");
            cBlock.Add("if(!{0}.IsValid) throw new ArgumentException(\"{1}\" );", BOFieldName, "The Object is not valid.");

            #region Transaction information - If we Commit here, we would be able to stop a DataSource (validation).
            cBlock.LineBreak();
            cBlock.Add("{0}.InputParameters.Clear();", this.ParameterEventArgs);
            cBlock.Add("{0}.InputParameters.Add({1},{2});", this.ParameterEventArgs, Utils.Quote(Utils.GetParameterName(DataSource.RootObject.Name)), this.BOFieldName);
            #endregion

            return cBlock;
        }

        /// <summary>
        /// Method that handles when an object has been updated.
        /// </summary>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        protected virtual Method GenObjectUpdated()
        {
            if (AllowChange == false && AllowInsert == false) return null;

            // Method Definition
            Method method = CreateMethod("Updated", "ObjectDataSourceStatusEventArgs", "ObjectDataSourceStatusEventHandler");

            // Method Content: Common DataSource Actions 'Completed'
            method.MethodSource.AddIfNotNull(GetCommonDataSourceCompletedAction("Updated", true));

            return method;
        }

        /// <summary>
        /// Method that handles an object has been deleted.
        /// </summary>
        ///
        /// <history date="April 2006" review="PendingReview">Created</history>
        protected virtual Method GenObjectDeleted()
        {
            if (AllowDelete == false) return null;

            // Method Definition
            Method method = CreateMethod("Deleted", "ObjectDataSourceStatusEventArgs", "ObjectDataSourceStatusEventHandler");

            // Method Content - Common DataSource Actions 'Completed'
            method.MethodSource.AddIfNotNull(GetCommonDataSourceCompletedAction("Deleted", true));

            return method;
        }

        /// <summary>
        /// Common Actions for an update or delete.
        /// </summary>
        /// <param name="pAction"></param>
        /// <returns></returns>
        ///
        /// <history date="9/15/2006" review="NoReview">Created</history>
        protected virtual CodeBlock GetCommonDataSourceCompletedAction(string pAction, bool pGenNavManagerFinish)
        {
            if (string.IsNullOrEmpty(pAction)) throw new ArgumentNullException("pAction");

            CodeBlock cBlock = new CodeBlock("CommonDataSourceAction", "Common DataSource Actions");
            cBlock.Owner = this;

            // Main Ds Catch Code (Exception attached)
            cBlock.Add("if( {0}.Exception != null) ", this.ParameterEventArgs);
            cBlock.OpenBracket();
            cBlock.Add("ShowError({0}.Exception.GetBaseException().Message);", this.ParameterEventArgs);
            cBlock.Add("{0}.ExceptionHandled= true;", this.ParameterEventArgs);
            cBlock.AddUser("Error", "Action " + pAction + " completed with Errors");
            cBlock.CloseBracket();
            cBlock.LineBreak();

            // No Error
            cBlock.Add("else");
            cBlock.OpenBracket();
            cBlock.AddUser("NoError", "Action " + pAction + " completed with no Errors");
            if (IsReadOnly == false)
            {
                cBlock.AddComment("Call the Transaction Method.");
                cBlock.Add("if ( {0}_Transaction() ) ", Name);
                cBlock.OpenBracket();
            }
            if (pGenNavManagerFinish) cBlock.AddIfNotNull(GetNavManagerFinish(pAction));
            if (IsReadOnly == false) cBlock.CloseBracket();
            cBlock.CloseBracket();

            return cBlock;
        }

        protected virtual CodeBlock GetNavManagerFinish(string pAction)
        {
            if (string.IsNullOrEmpty(pAction)) throw new ArgumentNullException("pAction");
            if (UseNavigationManagerFinish(pAction) == false) return null;
            return Navigation.GenFinishCall();
        }

        protected virtual bool UseNavigationManagerFinish(string pAction)
        {
            if (string.IsNullOrEmpty(pAction)) throw new ArgumentNullException("pAction");
            return true;
        }
        #endregion Object Deleted

        #region Create Method & Properties

        /// <summary>
        /// Creates a Standard data source method for actions call back (Deleting, Creating, etc.)
        /// </summary>
        /// <param name="pActionName"></param>
        /// <param name="pEventArgsName"></param>
        /// <param name="pEventHandlerName"></param>
        /// <returns></returns>
        ///
        /// <history date="9/21/2006" review="NoReview">Created</history>
        private Method CreateMethod(string pActionName, string pEventArgsName, string pEventHandlerName)
        {
            if (string.IsNullOrEmpty(pActionName)) throw new ArgumentNullException("pActionName");
            if (string.IsNullOrEmpty(pEventArgsName)) throw new ArgumentNullException("pEventArgsName");
            if (string.IsNullOrEmpty(pEventHandlerName)) throw new ArgumentNullException("pEventHandlerName");

            Method method = new Method(this, pActionName);
            method.Accessibility = Accessibility.Protected; // Friend, so it can be called from nested ds.
            method.Parameters.Add(new Parameter("sender", "object"));
            method.Parameters.Add(new Parameter("eventArgs", pEventArgsName));

            PageTemplate.GenEventHandler(pActionName, method.Name, ObjectDataSource.ID, pEventHandlerName);
            cBuilder.Methods.Add(method);

            return method;
        }

        #endregion

        #region PK & BO

        protected virtual void AddPrimaryBOMembers()
        {
            _boProperty = new ClassProperty(DataSource.Table, BOClassName);
            _boProperty.Name = BOPropertyName;
            _boProperty.HasSetter = false;
            cBuilder.Properties.Add(_boProperty);

            GenGetCurrentBO();
        }

        public Method GetCurrentBOMethod
        {
            get { return _getCurrentBOMethod; }
        }

        public string GetCurrentBoName
        {
            get { return Name + "_GetCurrent"; }
        }

        /// <summary>
        /// Generates a method that Gets the current BO based on the Key Columns on the Grid / Form / etc.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="9/15/2006" review="NoReview">Created</history>
        protected virtual Method GenGetCurrentBO()
        {
            BaseTable table = DataSource.Table;
            if (table.PrimaryKey == null) throw new Exception("Warning: Non PK are not supported for Editing Actions");

            Method method = new Method(this, "GetCurrent");
            _getCurrentBOMethod = method;
            method.NetType = BOClassName;
            Parameter par1 = new Parameter("Action", "string");

            method.Parameters.Add(par1);
            method.Accessibility = Accessibility.Protected;
            method.Help.Summary = "Method that uses the BO Factory to fetch the object referenced by the values contained in the DataKey Collection. The DataKey Collection contains the Primary Key values.";
            method.MethodSource.Add("if ( {0} == \"Insert\" ) return new {1}();", par1.Name, BOClassName);
            method.MethodSource.AddUser("BeforeFetch", "Before Fetching the BO.");
            method.MethodSource.AddIfNotNull(GetGenFetch());
            AtGetBO = method.MethodSource.AddUser("BeforeReturn", "Before returning fetched BO");
            method.MethodSource.Add("return {0}; ", BOFieldName);

            cBuilder.Methods.Add(method);

            return method;
        }


        protected virtual CodeBlock GetGenFetch()
        {
            CodeBlock cBlock = new CodeBlock("Fetch", "Fetch inside GetCurrent");

            // Add DataKeys as Fields
            cBlock.AddIfNotNull(GenFieldsFromDataKey(DataSource.Table.PrimaryKey, PrimaryControl.Name));

            // Fetch using fieldsCsv
            cBlock.Add("{0} {1} = {2}.Fetch({3});", BOClassName, BOFieldName, Utils.GetFieldName(FactoryName), ColumnsAsFieldsCsv(DataSource.Table.PrimaryKey));
            return cBlock;
        }

        /// <summary>
        /// Gets Columns as Fields (concatenated with ,)
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        ///
        /// <history date="9/15/2006" review="NoReview">Created</history>
        private string ColumnsAsFieldsCsv(Key pKey)
        {
            if ( pKey == null ) throw new ArgumentNullException("pKey");

            string columnNameCsv = string.Empty;
            foreach ( KeyColumn kc in pKey.Columns )
            {
                if (string.IsNullOrEmpty(columnNameCsv) == false) columnNameCsv += ",";
                columnNameCsv += Utils.GetFieldName(kc.ColumnName);
            }
            return columnNameCsv;
        }
        
        /// <summary>
        /// Gets the DataKey for this datasource
        /// </summary>
        /// <param name="pUniqueKey"></param>
        /// <returns></returns>
        ///
        /// <history date="9/14/2006" review="NoReview">Created</history>
        protected virtual CodeBlock GenFieldsFromDataKey(Key pUniqueKey, string pControlName)
        {
            if (pUniqueKey == null) throw new ArgumentNullException("pUniqueKey");
            if (pUniqueKey.IsUnique == false) throw new ArgumentException("Key must be unique");
            if (string.IsNullOrEmpty(pControlName)) throw new ArgumentNullException("pControlName");

            CodeBlock datakeyCol = new CodeBlock("DataKeysAsFields", "DataKeys as Fields");
            foreach (KeyColumn kc in pUniqueKey.Columns.GetSorted())
            {
                ClassObject dataKeyProperty = new ClassObject(kc.Column.Name, kc.Column.DotNetType.FullName);
                dataKeyProperty.Accessibility = Accessibility.Private;
                IDataProperty prop = DataSource.RootObject.SimpleProperties[Utils.GetPropertyName(kc.Column.Name)];
                if (prop == null) throw new Exception("Property could not be found");
                dataKeyProperty.DefaultValue = GenGetFieldFromDataKey(prop.Name, prop.PropertyType, pControlName, kc.OrderNro - 1);
                datakeyCol.Add(dataKeyProperty.Generate());
            }
            return datakeyCol;
        }

        #endregion


        /// <summary>
        /// Gets the Default template for a PropertyIndo
        /// </summary>
        /// <param name="pProperty"></param>
        /// <param name="pTemplatesInfo"></param>
        /// <returns></returns>
        ///
        /// <history date="9/21/2006" review="NoReview">Created</history>
        public virtual TplInfo GetDefaultPropertyTemplate(IDataProperty pProperty, List<TplInfo> pTemplatesInfo)
        {
            if (pProperty == null) throw new ArgumentNullException("pProperty");
            if (pTemplatesInfo == null || pTemplatesInfo.Count == 0) throw new ArgumentNullException("pTemplates");
            if (pTemplatesInfo.Count == 1) return pTemplatesInfo[0];

            foreach (TplInfo ti in pTemplatesInfo) // Prefer Templates that are attached to a DataProperty Type
                if (ti.DataPropertyType != null) return ti;

            foreach (TplInfo ti in pTemplatesInfo) // else 
                if (ti.DisplayName == "Bound Property Template") return ti;

            if (pProperty is DataPropertyObjectReference)
            {
                DataPropertyObjectReference dpref = pProperty as DataPropertyObjectReference;
                if (dpref.IsCollection == false)
                {
                    foreach (TplInfo ti in pTemplatesInfo) // else 
                        if (ti.DataEntityType == DataEntityType.ForeignKey) return ti;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the Data Key Names as in DataKeyNames Style (a string[])
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        ///
        /// <history date="9/26/2006" review="NoReview">Created</history>
        public virtual string[] GetDataKeyNames(Key pKey)
        {
            if (pKey == null) throw new ArgumentNullException("pKey");
            if (pKey.IsPrimary == false) throw new ArgumentException("For using DataKeyNames you must use a Primary Key!");
            // in lower case: the data key is read from the BO whatever the case, and a field bound under a data key's own
            // name is left out of the values posted (the typed key of an insert would not reach the BO: Firebird's ID)
            if (pKey.IsForeign(false, false, null) == false) return Array.ConvertAll(pKey.ColumnNames, n => n.ToLowerInvariant());

            List<string> lista = new List<string>();
            foreach (KeyColumn kc in pKey.Columns.GetSorted() )
            {
                string columnName = kc.Column.Name.ToLowerInvariant();
                if ( lista.Contains(columnName) == false ) lista.Add(columnName);
            }
            return lista.ToArray();
        }

        #region Update/CreateTable

        /// <summary>
        /// Gets the propertry collection of the current DataSource
        /// </summary>
        ///
        /// <history date="9/11/2006" review="NoReview">Created</history>
        public DataPropertyList DataSourceProperties
        {
            get
            {
                DataPropertyList props = new DataPropertyList();
                if (DataSource != null && DataSource.RootObject != null) props.AddRange(DataSource.RootObject.DataProperties);
                return props;
            }
        }

        public DataPropertyList DataSourceSortableProperties
        {
            get
            {
                DataPropertyList props = new DataPropertyList();
                if (DataSource != null && DataSource.RootObject != null)
                    foreach (IDataProperty prop in DataSource.RootObject.DataProperties)
                        if (prop.IsVirtual == false && prop.Column != null && prop.Column.IsSortable) props.Add(prop);
                return props;
            }
        }

        /// <summary>
        /// Creates A DataSource based on a Reference
        /// </summary>
        /// <param name="pDataProperty"></param>
        /// <param name="pParentProperty"></param>
        /// <returns></returns>
        ///
        /// <history date="9/12/2006" review="NoReview">Created</history>
        public virtual DataSource CreateDataSource(DataPropertyObjectReference pDataProperty, IDataProperty pParentProperty)
        {
            if (pDataProperty == null) throw new ArgumentNullException("pDataProperty");
            if (pParentProperty == null) throw new ArgumentNullException("pParentProperty");

            DataObject refObject = pDataProperty.ReferencedObject;

            // Create the Data Source
            string name = refObject.Name + "DataSource";
            if (UIItem.DataSources.ContainsName(name)) name = pParentProperty.Name + "DataSource"; // Add some distinction
            DataSource ds = new DataSource(name, refObject, true, UIItem);
            ds.SetTemplate(new string[] { refObject.Name }, this);
            return ds;
        }
        #endregion

        #region Names

        /// <summary>
        /// Gets the BO generated property.
        /// </summary>
        ///
        /// <history date="8/22/2006" review="NoReview">Created</history>
        public string BOPropertyName
        {
            get
            {
                if (DataSource.Table.Keys.HasPrimaryKey == false) throw new Exception("Can't use BOProperty name if there is no PK");
                if (IsNested )
                    return Utils.GetPropertyName(this.ParentTemplate.Name + this.PrimaryControl.Name);
                else
                    return Utils.GetPropertyName(BOName);
            }
        }

        /// <summary>
        /// Gets the BO class generated for this class
        /// </summary>
        ///
        /// <history date="8/22/2006" review="NoReview">Created</history>
        public string BOClassName
        {
            get
            {
                if (Options.UseFullNameForDbProjectClasses)
                    return UIItem.Project.DbProject.ProjectTemplate.NameSpace + "." + DataSource.RootObject.Name;
                else
                    return DataSource.RootObject.Name;
            }
        }

        public ClassProperty BOProperty
        {
            get { return _boProperty; }
        }

        #endregion

        public System.Web.UI.TemplateBuilder GetEmptyTemplate()
        {
            System.Web.UI.TemplateBuilder Template = new System.Web.UI.TemplateBuilder();
            Template.InstantiateIn((Control)PrimaryControl.InnerControl);
            Template.SetTagInnerText(" ");
            return Template;
        }

        /// <summary>
        /// Handle Zero Rows inside Controls
        /// </summary>
        /// <param name="pAction"></param>
        /// <returns></returns>
        ///
        /// <history date="9/15/2006" review="NoReview">Created</history>
        public virtual CodeBlock GenExcludeTemplateControls(GwAction pAction)
        {
            CodeBlock cBlock = new CodeBlock(Name + "_ExcludeControl_" + pAction, "Exclude Control");
            cBlock.LineBreak();
            cBlock.AddComment("Disabling / Hiding Controls for Action " + pAction);
            cBlock.AddUser("HideControls", "Disabling / Hiding Controls for Action " + pAction);

            List<IBoundPropertyTemplate> controlsToHide = GetExcludeTemplateControls(pAction);

            // Hide / Remove Template Fields (properties)
            foreach (IBoundPropertyTemplate p in controlsToHide)
            {
                string removeProperty = Utils.Quote(p.Title.Replace(" ", string.Empty));
                cBlock.Add("{0}({1}).Visible = false;", GetPropertyByHeaderMethod.Name, removeProperty);
            }

            // Disable All Validators on this controls
            if (controlsToHide.Count > 0 && IsCollection == false)
            {
                cBlock.LineBreak();
                cBlock.AddComment("Disable all Validators included in Hidden Templates");

                foreach (IBoundPropertyTemplate t in controlsToHide)
                    foreach (IControlInfo ct in t.GetValidators(pAction))
                    {
                        string fieldRequiredName = Utils.GetFieldName(ct.Name) + "_" + pAction;
                        cBlock.AddIfNotNull(GenDisableControl(ct, fieldRequiredName));
                    }
            }
            return cBlock;
		}

        /// <summary>
        /// Disable an IControlInfo
        /// </summary>
        /// <param name="pControlInfo"></param>
        /// <param name="pControlName"></param>
        /// <returns></returns>
        ///
        /// <history date="9/26/2006" review="NoReview">Created</history>
        private CodeBlock GenDisableControl(IControlInfo pControlInfo, string pControlName)
        {
            if ( pControlInfo == null ) throw new ArgumentNullException("pControlInfo");
            if ( string.IsNullOrEmpty(pControlName)) throw new ArgumentNullException("pControlName");

            CodeBlock cBlock = new CodeBlock(pControlInfo, "Disable", "Disable Control");
            cBlock.Add("WebControl {0} = {1}.FindControl({2}) as WebControl;", pControlName, this.PrimaryControl.Name, Utils.Quote(pControlInfo.Name));
            cBlock.Add("if ( {0} != null ) {0}.Enabled = false;", pControlName);
            return cBlock;
        }

        protected virtual List<IBoundPropertyTemplate> GetExcludeTemplateControls(GwAction pAction)
        {
            List<IBoundPropertyTemplate> list = new List<IBoundPropertyTemplate>();
            foreach (IBasePropertyTemplate template in PropertyTemplates)
            {
                if ((template is IBoundPropertyTemplate))
                {
                    var boundTemplate = template as IBoundPropertyTemplate;
                    if (boundTemplate.IsIncludedInGeneration
                        && boundTemplate.IsValid
                        && (boundTemplate.IsVisible(pAction) == false))
                    {
                        list.Add(boundTemplate);
                    }
                }
            }
            return list;
        }

        protected virtual List<IControlInfo> GetExcludeControls(GwAction pAction)
        {
            List<IControlInfo> list = new List<IControlInfo>();
            foreach (IBoundPropertyTemplate template in GetExcludeTemplateControls( pAction))
                foreach (IControlInfo ci in template.GetValidators(pAction))
                    list.Add( ci );
            return list;
        }


        #region Action Changed  AtTemplate Specific

        /// <summary>
        /// Method that configures some behaviour for the  controls inside a Template Container (not DataSources).
        /// Exemple: Hiding the Insert Template on an Update Action on a Detail View 
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="1/10/2007 6:16:56 PM" review="NoReview">Created</history>
        protected virtual Method GenActionChanged()
        {
            if (IsTemplateContainer == false) throw new NotImplementedException("This Method is only for Template Containers");

            Method method = new Method(PrimaryControl.Name + "_ActionChanged", "void");

            Parameter par1 = new Parameter("NewAction", "string");
            method.Parameters.Add(par1);
            method.Help.Summary = "Configures Specific behaviour x Action";
            cBuilder.Methods.Add(method);
            
            CodeBlock mCode = method.MethodSource;
            mCode.AddIfNotNull(GetEnableAllProperties());
            mCode.AddComment("Configure the behaviour based on the Action.");
            mCode.Add("switch ({0})", par1.Name);
            mCode.OpenBracket();
            foreach (IBasePropertyTemplate template in PropertyTemplates)
                if (template.IsValid && (template is IActionTemplate))
                {
                    IActionTemplate act = template as IActionTemplate;
                    mCode.AddIfNotNull(act.GenActionChanged());
                }

            // Browse
            mCode.Add("case {0}:", Utils.Quote(GwAction.Browse.ToString()));
            mCode.AddIfNotNull(GenExcludeTemplateControls(GwAction.Browse));
            mCode.AddUser(GwAction.Browse.ToString(), "Action Changed : Inside Browse Action");
            mCode.Add("break;");

            // Close
            mCode.AddUser("GenActionChanged", "Action Changed Custom Action");
            mCode.CloseBracket();

            return method;
        }

        protected virtual CodeBlock GetEnableAllProperties()
        {
            CodeBlock cBlock = new CodeBlock("EnableAllProperties", "Makes sure that all Controls Are Enabled");
            cBlock.AddComment("Make sure that all Controls are enabled.");

            cBlock.Add("foreach( DataControlField _dcf in {0}.{1})", PrimaryControl.Name, TemplateContainerProperty);
            cBlock.OpenBracket();
            cBlock.Add("_dcf.Visible = true;");

            cBlock.CloseBracket();
            cBlock.LineBreak();
            return cBlock;
        }
        #endregion

        #region Property Template Methods

        /// <summary>
        /// Gets the BoundPropertyTemplate referenced by the DataProperty
        /// </summary>
        /// <param name="pDataProperty"></param>
        /// <returns></returns>
        ///
        /// <history date="8/25/2006" review="NoReview">Created</history>
        public IBoundPropertyTemplate GetPropertyTemplate(IDataProperty pDataProperty)
        {
            if (pDataProperty == null) throw new ArgumentNullException("pDataProperty");
            foreach (IBasePropertyTemplate propTpl in PropertyTemplatesUnOrdered)
                if (propTpl is BoundPropertyTemplate)
                {
                    BoundPropertyTemplate boundProp = propTpl as BoundPropertyTemplate;
                    if (boundProp.DataProperty == pDataProperty) return boundProp;
                }

            return null;
        }

        /// <summary>
        /// Adds a new Action to this container
        /// </summary>
        /// <param name="pTemplateType"></param>
        /// <returns></returns>
        ///
        /// <history date="10/10/2006" review="Pending">Created</history>
        public virtual IActionTemplate AddAction(Type pTemplateType)
        {
            if (pTemplateType == null) throw new ArgumentNullException("pTemplateType");

            IActionTemplate tpl = (IActionTemplate)TemplateFactory.Current.Create(pTemplateType, this);
            return tpl;
        }
        #endregion

        /// <summary>
        /// Gets the code that builds the Form URL for an Action.
        /// </summary>
        /// <param name="pAction"></param>
        /// <param name="pIncludePKField"></param>
        /// <param name="pItem"></param>
        /// <param name="pObjectInstanceName"></param>
        /// <returns></returns>
        ///
        /// <history date="10/11/2006" review="Pending">Created</history>
        public virtual CodeBlock GetFormURL(string pAction, bool pIncludePKField, BaseItem pItem, string pObjectInstanceName)
        {
            if (string.IsNullOrEmpty(pAction)) throw new ArgumentNullException("pAction");
            if (pItem == null) throw new ArgumentNullException("pItem");

            CodeBlock cBlock = new CodeBlock(pAction + "URL", "Form URL for Action" + pAction);
            cBlock.Add("string _url = \"{0}.aspx?Action={1}\" ;", pItem.Name, pAction);

            // Add Key Information
            if (pIncludePKField)
            {
                foreach (KeyColumn kc in DataSource.Table.PrimaryKey.Columns)
                {
                    string propName = UIItem.Project.DbProject.ProjectTemplate.GetPropertyName(kc.Column);
                    cBlock.Add("_url += \"&{0}=\" + HttpUtility.UrlEncodeUnicode({1}.{2}.ToString());", Utils.ValidNetID(kc.ColumnName), pObjectInstanceName, propName);
                }
            }

            // Custom user code
            cBlock.AddUser("CustomizeURL", "Customize the Form URL");

            return cBlock;
        }

        /// <summary>
        /// Method that uses a PreRender Event Handler to make sure that control behaviour is configured after all objects are loaded.
        /// </summary>
        /// <returns></returns>
        ///
        /// <history date="9/15/2006" review="NoReview">Created</history>
        protected virtual Method GenPreRender()
        {
            // Do not configure nested data sources
            if (IsNested)
            {
                (PrimaryControl.InnerControl as IAttributeAccessor).SetAttribute("OnPreRender", null);
                return null;
            }

            Method method = CreateMethod(PrimaryControl, "PreRender", "EventArgs", "EventHandler");
            method.MethodSource.Add("if (IsPostBack)");
            method.MethodSource.OpenBracket();
            method.MethodSource.AddUser("Postback","PreRender at Postback");
            method.MethodSource.CloseBracket();
            return method;
        }

    }
}
