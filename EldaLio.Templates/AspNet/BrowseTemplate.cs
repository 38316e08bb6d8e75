/*
 * Generates an ASP.NET browse page: a GridView bound to the template's ObjectDataSource, plus
 * code-behind event handlers emitted as text into code blocks. CreateControls creates the grid.
 * PreGenerate then sets the grid's caption, columns, paging, sorting, data keys and empty-data
 * template from the Options symbols. Generate writes page-load statements and the RowUpdating,
 * RowDeleting, RowCommand, RowDataBound and Sorting handlers. ConfigureDataSource adds paging
 * settings and primary-key delete parameters. Everything that touches the grid relies on
 * CreateControls having filled _gridInfo first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DBRepository;
using System.Web.UI.WebControls;
using System.Web.UI;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using System.Xml.Serialization;


namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    using Parameter = System.Web.UI.WebControls.Parameter;
    /// <summary>
    /// Registers the template under an AspxPageTemplate parent. Several instances are allowed, and
    /// it accepts tables, views and stored procedures as data entities.
    /// </summary>
    [Template("Browse",
        "Browse Template",
        "Browse",
        SingleInstance = false, 
        ParentTemplate = typeof(AspxPageTemplate),
        DataEntityType = DataEntityType.Table | DataEntityType.View | DataEntityType.StoreProcedure,
        CollectionPreference = CollectionPreference.Any,
        SymbolObjectType = typeof(BrowseTemplateSymbols))]
    public class BrowseTemplate : BaseCollectionDataSource, IPropertyTemplateContainer, IActionContainerTemplate
    {
       #region Constructors

       public BrowseTemplate()
            : base()
	    {
	    }

	    public BrowseTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
	    {
	    }
        #endregion

        protected override ISymbolObject CreateSymbolObject()
        {
            return new BrowseTemplateSymbols(Symbols, this);
        }

        /// <summary>
        /// Typed view of the symbols created by CreateSymbolObject; the `as` cast yields null if
        /// SymbolsObject is some other type.
        /// </summary>
        public BrowseTemplateSymbols Options
        {
            get { return SymbolsObject as BrowseTemplateSymbols; }
        }

        public override bool ShowPrompt
        {
            get
            {
                return false;
            }
        }

        public override SortType SortType
        {
            get
            {
                return SortType.ControlSorts;
            }
        }

        /// <summary>
        /// Gates handler generation: GenRowUpdating and GenRowDeleting emit nothing and strip their
        /// grid attributes when this is true.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                //Deny all Changing permission (make it readonly!)
                if (AllowChange || AllowDelete || AllowInsert || AllowsEIP)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Rows must carry keys, because generated code reads key values back through the grid's
        /// DataKeys (see GenGetFieldFromDataKey).
        /// </summary>
        public override KeyRequirement KeyRequirement
        {
            get
            {
                return KeyRequirement.MustHave;
            }
        }

        /// <summary>
        /// A null field is ignored. Otherwise the field is appended to the grid's columns, which
        /// needs CreateControls to have run.
        /// </summary>
        public override void AddTemplateField(TemplateField pTemplateField)
        {
            if (pTemplateField == null)
                return;

            _grid.Columns.Add(pTemplateField);
        }

        #region CreateControls

        /// <summary>
        /// The base controls are created first, then the grid. An unset order (-1) defaults to 10.
        /// The three excluded properties are assigned from Options by ConfigureGridView and
        /// ConfigurePager.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();

            _gridInfo = CreateControl(typeof(GridView), "Grid");

            if (_gridInfo.Order == -1)
                _gridInfo.Order = 10;

            _gridInfo.ExcludeProperty("AutoGenerateColumns");
            _gridInfo.ExcludeProperty("AllowPaging");
            _gridInfo.ExcludeProperty("AllowSorting");
        }
        private ControlInfo _gridInfo;
        /// <summary>
        /// Casts the inner control each time it is read; before CreateControls, _gridInfo is null
        /// and this throws.
        /// </summary>
        private GridView _grid
        {
            get { return (GridView)_gridInfo.InnerControl; }
        }

        #endregion

        #region Generate

        /// <summary>
        /// The grid is fully configured here so that Generate, which emits code referring to it,
        /// sees the final columns and settings.
        /// </summary>
        protected override void PreGenerate()
        {
            base.PreGenerate();
            ConfigureGridView();
        }

        /// <summary>
        /// Invalid templates produce no code. For a primary control named "Grid1", page load ends
        /// with `Grid1_ActionChanged("Browse");`. Handlers are generated before base.Generate runs.
        /// </summary>
        protected override void Generate()
        {
            if (!IsValid)
                return;

            PageTemplate.AtPageLoadEnd.Add("{0}_ActionChanged(\"Browse\");", PrimaryControl.Name);

            GenBrowseMethods();
            GenBrowseDefaultSorting();
            base.Generate();
        }

        #region Gen Default Sorting


        /// <summary>
        /// Emits a Sort call only on the first, non-postback load, and only when sorting is on and
        /// a default property exists. For expression "Name" the line reads
        /// `Grid1.Sort("Name",&lt;direction&gt;);`.
        /// </summary>
        protected virtual void GenBrowseDefaultSorting()
        {
            ISortablePropertyTemplate _sortTemplate = GetDefaultSortingProperty();

            if ( _sortTemplate != null && Options.UseSorting)
                PageTemplate.AtPageLoadNotPostBack.Add("{0}.Sort({1},{2});", PrimaryControl.Name, Utils.Quote(_sortTemplate.GetSortingExpression()),_sortTemplate.GetSortingDirection());

        }

        /// <summary>
        /// When the sort property is not auto-calculated, it is looked up by Options.SortProperty.
        /// Otherwise the first sortable template in PropertyTemplates wins. Bound templates that
        /// are invalid or excluded are skipped, while other sortable templates are returned without
        /// those checks. Returns null when none qualifies.
        /// </summary>
        protected virtual ISortablePropertyTemplate GetDefaultSortingProperty()
        {
            if (!Options.SortPropertyIsAutoCalculated)
                return GetPropertyTemplate(Options.SortProperty);

            foreach (IBasePropertyTemplate _IPropertyTemplate in PropertyTemplates)
                if(_IPropertyTemplate is ISortablePropertyTemplate)
                    if ((_IPropertyTemplate as ISortablePropertyTemplate).IsSortable)
                    {
                        if (_IPropertyTemplate is BoundPropertyTemplate)
                        {
                            if (! _IPropertyTemplate.IsValid || !_IPropertyTemplate.IsIncludedInGeneration)
                                continue;
                            
                            // Side effect: the chosen bound template's DataProperty is written
                            // back into Options.SortProperty.
                            Options.SortProperty = (_IPropertyTemplate as BoundPropertyTemplate).DataProperty;
                        }
                        return _IPropertyTemplate as ISortablePropertyTemplate;
                    }
            return null;
        }

        #endregion

        /// <summary>
        /// Each handler is created on PrimaryControl. Sorting comes last, so AtDataSourceSorting is
        /// assigned after the row handlers exist.
        /// </summary>
        private void GenBrowseMethods()
        {
            GenRowUpdating();
            GenRowDeleting();
            GenRowCommand();
            GenRowDataBound();
            GenSorting();
        }

        /// <summary>
        /// With sorting off, the OnSorting attribute is removed from the grid so no handler is
        /// wired, and null is returned. Otherwise the new handler's body becomes
        /// AtDataSourceSorting, where other code writes the sorting logic.
        /// </summary>
        protected virtual Method GenSorting()
        {
            if(! Options.UseSorting)
            {
                ((IAttributeAccessor)PrimaryControl.InnerControl).SetAttribute("OnSorting", null);
                return null;
            }


            //Create and Configure Method
            Method _methodSorting = CreateMethod(PrimaryControl, "Sorting", "GridViewSortEventArgs", "GridViewSortEventHandler");

            //Connect The Method to the data source sorting block
            AtDataSourceSorting = _methodSorting.MethodSource;
            
            return _methodSorting;
        }

        /// <summary>
        /// The emitted handler selects the edited row and fetches the business object for action
        /// "Change" at that row index. It refreshes the object from e.NewValues and cancels when
        /// the object is invalid. Parameters[1] is the event-args parameter.
        /// </summary>
        protected virtual Method GenRowUpdating()
        {
            if (this.IsReadOnly)
            {
                ((IAttributeAccessor)PrimaryControl.InnerControl).SetAttribute("OnRowUpdating", null);
                return null;
            }
            
            //Create and Configure Method.
            Method _methodUpating = CreateMethod(PrimaryControl, "RowUpdating", "GridViewUpdateEventArgs", "GridViewUpdateEventHandler");

            CodeBlock _source = _methodUpating.MethodSource;
            // Selecting the row first makes the grid's SelectedIndex point at the row being
            // updated before the object is fetched.
            _methodUpating.MethodSource.Add("{0}.SelectedIndex = {1}.RowIndex ;", PrimaryControl.Name, _methodUpating.Parameters[1].Name);
            _source.Add("{0} = {1}({2},{3}.RowIndex);", BOFieldName, GetCurrentBoName, Utils.Quote("Change"), _methodUpating.Parameters[1].Name);
            _source.Add("{0}_Refresh({1}.NewValues);", Name, _methodUpating.Parameters[1].Name);
            _source.Add("if(!{0}.IsValid )",BOFieldName);
            _source.OpenBracket();
            _source.Add("{0}.Cancel = true;", _methodUpating.Parameters[1].Name);
            _source.CloseBracket();
            // the data source saves the BO its Updating handler hands on (the row's keys name read-only properties)
            _source.Add("else");
            _source.OpenBracket();
            // The grid's own update is always cancelled; a valid object is saved by calling Update
            // on the data source directly.
            _source.Add("{0}.Cancel = true;", _methodUpating.Parameters[1].Name);
            _source.Add("{0}.Update();", ObjectDataSource.ID);
            _source.CloseBracket();

            return _methodUpating;
        }

        /// <summary>
        /// Mirrors RowUpdating for deletes: the object is fetched with action "Delete" and
        /// refreshed from e.Values. A user block then lets custom code set e.Cancel before the data
        /// source deletes it.
        /// </summary>
        protected virtual Method GenRowDeleting()
        {
            if (this.IsReadOnly)
            {
                ((IAttributeAccessor)PrimaryControl.InnerControl).SetAttribute("OnRowDeleting", null);
                return null;
            }

            //Create and configure method.
            Method _methodDeleting = CreateMethod(PrimaryControl, "RowDeleting", "GridViewDeleteEventArgs", "GridViewDeleteEventHandler");
            _methodDeleting.Help.Summary = "UI Delete" + Environment.NewLine + "This method allows you to stop the Delete Action before it gets propagated to the DataSource.";
            _methodDeleting.MethodSource.Add("{0} = {1}({2},{3}.RowIndex);", BOFieldName, GetCurrentBoName,Utils.Quote("Delete"),_methodDeleting.Parameters[1].Name);
            _methodDeleting.MethodSource.Add("{0}_Refresh({1}.Values);", Name, _methodDeleting.Parameters[1].Name);
            _methodDeleting.MethodSource.AddComment("Tip  : You can use the e.Cancel to avoid (stop) the Delete action to continue");
            _methodDeleting.MethodSource.AddComment("Tip2 : " + BOFieldName + " contains the object that is going to be deleted.");
            _methodDeleting.MethodSource.AddUser("BeforeDelete", "UI Before Deleting");
            // the data source deletes the BO its Deleting handler hands on (the row's keys name read-only properties)
            _methodDeleting.MethodSource.Add("if ( !{0}.Cancel ) {1}.Delete();", _methodDeleting.Parameters[1].Name, ObjectDataSource.ID);
            // Emitted after the conditional Delete, so the grid's built-in delete is stopped
            // whether or not the user cancelled.
            _methodDeleting.MethodSource.Add("{0}.Cancel = true;", _methodDeleting.Parameters[1].Name);

            return _methodDeleting;
        }

        /// <summary>
        /// Always generated, even when empty. Each valid property template that is an
        /// IActionTemplate appends its own command code, and null contributions are skipped.
        /// Inclusion in generation is not checked here.
        /// </summary>
        protected virtual Method GenRowCommand()
        {
            //Create and configure method.
            Method _methodCommand = CreateMethod(PrimaryControl, "RowCommand", "GridViewCommandEventArgs", "GridViewCommandEventHandler");

            foreach (IBasePropertyTemplate _IPropertyTemplate in PropertyTemplates)
                if ( _IPropertyTemplate.IsValid)
                    if(_IPropertyTemplate is IActionTemplate)
                    {
                        IActionTemplate _action = _IPropertyTemplate as IActionTemplate;
                        _methodCommand.MethodSource.AddIfNotNull(_action.GenRowCommand(_methodCommand));
                        
                    }
            return _methodCommand;
        }
        
        /// <summary>
        /// Gen RowDataBound
        /// 
        /// Set's sorting controls
        /// </summary>
        /// <returns></returns>
        protected virtual Method GenRowDataBound()
        {
            // Header rows get a sort marker, and data rows get a user block plus the disabling of
            // controls excluded for the Change action. `_gridObjectName` renders as `(<first
            // parameter> as GridView)`, casting the event sender.
            Method _methodCommand = CreateMethod(PrimaryControl, "RowDataBound", "GridViewRowEventArgs", "GridViewRowEventHandler");

            string _gridObjectName = string.Format("({0} as {1})", _methodCommand.Parameters[0].Name, "GridView");
            
            CodeBlock _source = _methodCommand.MethodSource;
            
            if (Options.UseSorting)
            {
                _source.Add("if ( {0}.Row.RowType == DataControlRowType.Header )", _methodCommand.Parameters[1].Name);
                _source.OpenBracket();
                _source.AddComment("If there is no Sort Expression then exit (nothing to do)");
                _source.Add("if ( string.IsNullOrEmpty({0}.SortExpression)) return;", _gridObjectName);
                // The emitted code leaves the header untouched when there is no sort expression or
                // no matching column index.
                _source.Add("int _index = WebUtils.FindColumnIndex({0}, {0}.SortExpression);", _gridObjectName);
                _source.AddComment("If there is Column could not be found also exit.");
                _source.Add("if (_index < 0) return;");
                // Locals are declared only for the enabled marker kinds, matching the later
                // assignments and Controls.Add calls.
                if(Options.UseSortingText)
                    _source.Add("Literal _sortText = new Literal();");
                if(Options.UseSortingImages)
                    _source.Add("Image _sortImage = new Image();");
                _source.Add("if ( {0}.SortDirection == SortDirection.Ascending )", _gridObjectName);
                _source.OpenBracket();

                if (Options.UseSortingText)
                    _source.Add("_sortText.Text = {0} ;", Utils.Quote(Options.SortingAscText));

                if (Options.UseSortingImages)
                    _source.Add("_sortImage.ImageUrl = {0} ;", PageTemplate.GetThemedImagePath("asc.gif"));
                _source.CloseBracket();
                _source.Add("else");
                _source.OpenBracket();
                if (Options.UseSortingText)
                    _source.Add("_sortText.Text = {0};", Utils.Quote(Options.SortingDescText));
                if (Options.UseSortingImages)
                    _source.Add("_sortImage.ImageUrl = {0} ;", PageTemplate.GetThemedImagePath("desc.gif"));
                _source.CloseBracket();
                
                if (Options.UseSortingText)
                    _source.Add("{0}.Row.Cells[_index].Controls.Add(_sortText);", _methodCommand.Parameters[1].Name);

                if (Options.UseSortingImages)
                    _source.Add("{0}.Row.Cells[_index].Controls.Add(_sortImage);", _methodCommand.Parameters[1].Name);

                _source.CloseBracket();
            }

            _source.Add("if ( {0}.Row.RowType == DataControlRowType.DataRow )", _methodCommand.Parameters[1].Name);
            _source.OpenBracket();
            _source.AddUser("InsideDataRow", "Inside Data Row");

            // Each excluded control that is a WebControl is found in the row by its Name and
            // disabled. Its field-style name becomes the local variable in the emitted code.
            foreach (IControlInfo _info in GetExcludeControls(GwAction.Change))
            {
                if (_info.InnerControl is WebControl)
                {
                    string _controlName = Utils.GetFieldName(_info.Name);

                    _source.Add("WebControl {0} = {1}.Row.FindControl({2}) as WebControl;", _controlName, _methodCommand.Parameters[1].Name,  Utils.Quote(_info.Name));
                    _source.Add("if ({0} != null) {0}.Enabled = false;", _controlName);
                }
            }


            _source.CloseBracket();
            return _methodCommand;
        }

        /// <summary>
        /// Count is the select-count method, and the paging parameter names come from
        /// Utils.GetParameterName("MaxResult") and ("FirstResult"). The insert method is blanked
        /// when inserts are not allowed. Paging follows Options.UsePaging.
        /// </summary>
        protected override void ConfigureDataSource()
        {
            base.ConfigureDataSource();

            //Configure Selects
            ObjectDataSource.SelectCountMethod = "Count";
            ObjectDataSource.MaximumRowsParameterName = Utils.GetParameterName("MaxResult");
            ObjectDataSource.StartRowIndexParameterName = Utils.GetParameterName("FirstResult");



            if (!AllowInsert)
            {
                ObjectDataSource.InsertMethod = String.Empty;
            }

            ObjectDataSource.EnablePaging = Options.UsePaging;
            ConfigureDeleteParams();

        }

        /// <summary>
        /// Configures the Delete Params for the data source.
        /// </summary>
        private void ConfigureDeleteParams()
        {
            // With no data source the existing delete parameters are left as they are. Otherwise
            // they are cleared first, so a table without a primary key ends up with none. A key
            // (OrderId, LineNo) yields two parameters.
            if (DataSource == null)
                return;
            ObjectDataSource.DeleteParameters.Clear();

            BaseTable _table = DataSource.Table;
            if (_table.PrimaryKey == null)
                return;
            
            foreach (KeyColumn _column in _table.PrimaryKey.Columns)
            {
                ObjectDataSource.DeleteParameters.Add(new Parameter(_column.ColumnName));
            }

        }

        private void ConfigureGridView()
        {

            DataSource _dataSource = DataSource;
            _grid.Caption = Options.ShowCaption.Value ? Options.BrowseCaption : String.Empty;

            _grid.Columns.Clear();

            if (_dataSource == null)
            {
                _grid.AutoGenerateColumns = true;
                return;
            }
            _gridInfo.Name = Name;
            _grid.DataSourceID = ObjectDataSource.ID;
            _grid.AutoGenerateColumns = false;
            

            // A null page size leaves the grid's default value.
            if (Options.PageSize != null)
                _grid.PageSize = Options.PageSize.Value;
            _grid.AllowSorting = Options.UseSorting;

            ConfigurePager();

            ConfigureColumns();

            if (_dataSource.Table.PrimaryKey != null)
                _grid.DataKeyNames = GetDataKeyNames(_dataSource.Table.PrimaryKey );

            _grid.EmptyDataTemplate = GetEmptyDataTemplate();
        }

        /// <summary>
        /// Pager settings are touched only when paging is on and Options.GenPager is set. Text
        /// labels or themed image URLs are applied depending on PagerType.
        /// </summary>
        private void ConfigurePager()
        {
            _grid.AllowPaging = Options.UsePaging;
            if (_grid.AllowPaging)
            {
                _grid.PagerSettings.Visible = Options.GenPager;
                if (_grid.PagerSettings.Visible)
                {
                    _grid.PagerSettings.Mode = GetPagerMode();
                    _grid.PagerSettings.Position = GetPagerPosition();

                    if (Options.PagerButtonCount != null)
                        _grid.PagerSettings.PageButtonCount = Options.PagerButtonCount.Value;
                    if (Options.PagerType == BrowseTemplateSymbols.PagerTypeEnum.Text)
                    {
                        _grid.PagerSettings.NextPageText = Options.PagerNextPageText;
                        _grid.PagerSettings.PreviousPageText = Options.PagerPreviousPageText;
                        
                        _grid.PagerSettings.FirstPageText = Options.PagerFirstPageText;
                        _grid.PagerSettings.LastPageText = Options.PagerLastPageText;

                    }
                    else
                    {
                        _grid.PagerSettings.NextPageImageUrl = PageTemplate.GetThemedImagePath(Options.PagerNextPageImageUrl, true);
                        _grid.PagerSettings.PreviousPageImageUrl = PageTemplate.GetThemedImagePath(Options.PagerPreviousPageImageUrl, true);

                        
                        _grid.PagerSettings.FirstPageImageUrl = PageTemplate.GetThemedImagePath(Options.PagerFirstPageImageUrl, true);
                        _grid.PagerSettings.LastPageImageUrl = PageTemplate.GetThemedImagePath(Options.PagerLastPageImageUrl, true);
                    }
                }
            }

        }

        /// <summary>
        /// Maps the symbol enum one-to-one to PagerPosition; any unmapped value throws.
        /// </summary>
        private PagerPosition GetPagerPosition()
        {
            switch (Options.PagerLocation)
            {
                case BrowseTemplateSymbols.PagerLocationEnum.TopAndBottom:
                    return PagerPosition.TopAndBottom;
                case BrowseTemplateSymbols.PagerLocationEnum.Top:
                    return PagerPosition.Top;
                case BrowseTemplateSymbols.PagerLocationEnum.Bottom:
                    return PagerPosition.Bottom;
                default:
                    throw new Exception("Unknown Case:" + Options.PagerLocation);
            }

            
            
        }

        /// <summary>
        /// Maps the symbol enum one-to-one to PagerButtons; any unmapped value throws.
        /// </summary>
        private PagerButtons GetPagerMode()
        {
            switch (Options.PagerMode)
            {
                case BrowseTemplateSymbols.PagerModeEnum.NextPrevious:
                    return PagerButtons.NextPrevious;
                case BrowseTemplateSymbols.PagerModeEnum.Numeric:
                    return PagerButtons.Numeric;
                case BrowseTemplateSymbols.PagerModeEnum.NextPreviousFirstLast:
                    return PagerButtons.NextPreviousFirstLast;
                case BrowseTemplateSymbols.PagerModeEnum.NumericFirstLast:
                    return PagerButtons.NumericFirstLast;
                default:
                    throw new Exception("Unknown case : " + Options.PagerMode);
            }
        }

        /// <summary>
        /// The empty-data template starts with Options.NoRowsText. The EmptyTemplate controls of
        /// each included, valid property are then appended as converted markup, and the whole text
        /// becomes the template's inner text.
        /// </summary>
        protected virtual ITemplate GetEmptyDataTemplate()
        {
            TemplateBuilder _emptyDataTemplate = GetEmptyTemplate();

            CodeBlock _text = new CodeBlock("EmptyDataTemplate","Now Rows");
            _text.Add(Options.NoRowsText);

            foreach (IBasePropertyTemplate _IPropertyTemplate in PropertyTemplates)
                if ( _IPropertyTemplate.IsIncludedInGeneration && _IPropertyTemplate.IsValid)
                {
                    List<IControlInfo> _templateList = _IPropertyTemplate.GetControlsForAction(PropertyAction.EmptyTemplate);
                    foreach (IControlInfo _info in _templateList)
                        _text.Add(_info.Convert());
                }

            _emptyDataTemplate.SetTagInnerText( _text.Source);

            return _emptyDataTemplate;
        }

        /// <summary>
        /// The foreach casts every item to IBrowsePropertyTemplate, so any template that does not
        /// implement it throws InvalidCastException. Item templates are instantiated into the grid
        /// before their field is added as a column.
        /// </summary>
        protected virtual void ConfigureColumns()
        {

            foreach (IBrowsePropertyTemplate _browsePropertyTemplate in PropertyTemplates)
            {
                if (_browsePropertyTemplate.IsIncludedInGeneration)
                    if (_browsePropertyTemplate.IsValid)
                    {
                        TemplateField templateField = _browsePropertyTemplate.TemplateField;

                        if (templateField != null)
                        {
                            if (templateField.ItemTemplate != null)
                            {
                                templateField.ItemTemplate.InstantiateIn(_grid);
                            }
                            
                            _grid.Columns.Add(templateField);
                        }
                    }
            }
            
        }
        
        /// <summary>
        /// ...(Item.KeyName,int 0)
        /// </summary>
        /// <param name="pPropertyName"></param>
        /// <param name="pDataType"></param>
        /// <param name="pControlName"></param>
        /// <param name="pIndex"></param>
        /// <returns></returns>
        protected override string GenGetFieldFromDataKey(string pPropertyName, Type pDataType, string pControlName, int pIndex)
        {
            // Builds a cast expression. For Int32, control "Grid1" and index 0 it gives `(Int32)
            // Grid1.DataKeys[<Index parameter name>][0]`. A null type, an empty control name or a
            // negative index throws.
            if (pDataType == null)
                throw new ArgumentNullException("pDataType");

            if (string.IsNullOrEmpty(pControlName))
                throw new ArgumentNullException("pControlName");

            if (pIndex < 0)
                throw new ArgumentNullException("pIndex");

            return string.Format("({0}) {1}.DataKeys[{2}][{3}]", pDataType.Name, pControlName, Utils.GetParameterName("Index"), pIndex);
        }

  

        #endregion

        #region ValidateData

        /// <summary>
        /// No property templates gives a warning and an early return. Otherwise every repeat of a
        /// sort expression among included, valid, sortable templates adds one error naming the
        /// later property. The first occurrence is kept in the list.
        /// </summary>
        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult _result = base.Validate(pRecursive, pFullValidation);
            IList<IBasePropertyTemplate> _ipropertyTemplateList = PropertyTemplatesUnOrdered;

            if (_ipropertyTemplateList.Count == 0)
            {
                _result.AddWarning(this, "This Browse has no column (no property Templates).");
                return _result;
            }

            List<string> _duplicatedSortList = new List<string>();

            foreach (IBasePropertyTemplate _propertyTemplate in _ipropertyTemplateList)
                if (_propertyTemplate.IsIncludedInGeneration && _propertyTemplate.IsValid)
                    if ((_propertyTemplate is ISortablePropertyTemplate) && (_propertyTemplate as ISortablePropertyTemplate).IsSortable)
                    {
                        string _sortingExpression = (_propertyTemplate as ISortablePropertyTemplate).GetSortingExpression();
                        if (_duplicatedSortList.Contains(_sortingExpression))
                        {
                            _result.AddError(this, "Duplicated Sort Expression : " + _sortingExpression + " in Property:" + _propertyTemplate.Name);
                            continue;
                        }
                        _duplicatedSortList.Add(_sortingExpression);
                    }


            return _result;
        }

        #endregion

        #region ITemplateControl Members

        /// <summary>
        /// Positional index of this property template in the grid, works for BoundPropertyTemplate and CommandTemplates
        /// </summary>
        /// <param name="pTemplate"></param>
        /// <returns></returns>
        public int GetPosition(IBasePropertyTemplate pTemplate)
        {
            if (pTemplate == null)
                throw new ArgumentNullException("pTemplate");

            // Only templates that are included, have a template field and are valid are counted,
            // so the third such template yields 2. A template outside that set, or not in the list
            // at all, throws.
            int _position = 0;
            foreach (IBasePropertyTemplate _iPropertyTemplate in PropertyTemplates)
            {
                if (_iPropertyTemplate.IsIncludedInGeneration && _iPropertyTemplate.HasTemplateField && _iPropertyTemplate.IsValid)
                {
                    _position++;
                    if (_iPropertyTemplate == pTemplate)
                        return _position - 1;
                }
            }

            throw new Exception("Template Bug: Property Template Not Found! Property Name:" + pTemplate.Name);

        }


        #endregion

        #region IContainerTemplate Members

        public override bool HasTemplateContainerProperty
        {
            get { return true; }
        }

        /// <summary>
        /// Child templates are placed under the grid's Columns property.
        /// </summary>
        public override string TemplateContainerProperty
        {
            get { return "Columns"; }
        }

        public ContainerStyle ContainerStyle
        {
            get { 
                return ContainerStyle.NotSpecified; 
            }
        }

        #endregion

        #region IActionContainer Members

        /// <summary>
        /// The factory creates the template with this browse as parent. The result is null if what
        /// it creates is not an IActionTemplate.
        /// </summary>
        public IActionTemplate AddAction(TplInfo pTplInfo)
        {
            if (pTplInfo == null)
                throw new ArgumentNullException("pTplInfo");
            
            IActionTemplate _action = TemplateFactory.Current.Create(pTplInfo, this) as IActionTemplate;

            
            return _action;
        }

        public bool HasAction(TplInfo pTplInfo)
        {
            if (pTplInfo == null)
                throw new ArgumentNullException("pTplInfo");
            
            return Contains(pTplInfo);
        }
        #endregion

    }
}
