/*
 * Generates the code-behind for an ASP.NET TreeView that shows data objects as levels of a
 * hierarchy, filling each level only when a node is expanded. Generate first adds page-load code
 * that creates a single root node. It then emits a TreeNodePopulate handler whose switch on node
 * depth calls one Fill method per level, an optional SelectedNodeChanged handler with the same
 * cases, and the Fill methods themselves. Levels come in order from the data source's referenced
 * bound property templates, and each level's data object is the parent of the next. Each generated
 * node stores its record's key as its value, which the next level's Fill method uses to fetch the
 * parent record and its children.
 */
namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using EldaLio.Framework;
    using EldaLio.Framework.Templates;
    using EldaLio.Framework.Generic;
    using Table = EldaLio.Framework.DBRepository.Table;
    using Column = EldaLio.Framework.DBRepository.Column;
    using ColumnGroup = EldaLio.Framework.DBRepository.ColumnGroup;
    using KeyColumn = EldaLio.Framework.DBRepository.KeyColumn;
    using TypeConverter = EldaLio.Framework.Generic.TypeConverter;
    using CodeGenerationType = EldaLio.Framework.Templates.CodeGenerationType;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Registers the template as hidden and allowed more than once, nested under an ASPX page
    /// template and bound to columns, with TreeViewTemplateSymbols as its options type.
    /// </summary>
    [Template(
        "TreeView",
        "TreeView Template",
        "TreeView",
        SingleInstance = false,
        IsVisible = false,
        ParentTemplate = typeof(AspxPageTemplate),
        DataEntityType = DataEntityType.Column,
        CollectionPreference = CollectionPreference.DpRef,
        SymbolObjectType = typeof(TreeViewTemplateSymbols))]
    public class TreeViewTemplate : BaseCollectionDataSource
    {
        #region Constructors
        /// <summary>
        /// Control description for the TreeView; it is assigned in CreateControls, so
        /// ConfigureTreeView and _treeview depend on CreateControls having run first.
        /// </summary>
        private ControlInfo _treeViewInfo;

        public TreeViewTemplate()
        {
        }

        public TreeViewTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }
        #endregion

        #region Override Methods

        protected override ISymbolObject CreateSymbolObject()
        {
            // Options casts SymbolsObject back to this type, so this factory method must return
            // TreeViewTemplateSymbols or Options yields null.
            return new TreeViewTemplateSymbols(Symbols, this);
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public TreeViewTemplateSymbols Options
        {
            get
            {
                return SymbolsObject as TreeViewTemplateSymbols;
            }
        }

        #endregion

        #region Override Properties
        public override bool ShowPrompt
        {
            get { return false; }
        }

        public override SortType SortType
        {
            get
            {
                return SortType.ControlSorts;
            }
        }

        public override KeyRequirement KeyRequirement
        {
            get { return KeyRequirement.UptoOneRequired; }
        }
        #endregion

        #region Override Methods

        protected override void CreateControls()
        {
            base.CreateControls();
            // The control is registered under the placeholder id "treeview"; ConfigureTreeView
            // later renames it to this template's Name.
            _treeViewInfo = CreateControl(typeof(System.Web.UI.WebControls.TreeView), "treeview");
            // DataSourceID is excluded because the nodes are added by the generated populate code
            // rather than through a bound data source control.
            _treeViewInfo.ExcludeProperty("DataSourceID");
        }

        public override void AddTemplateField(TemplateField pTemplateField)
        {
            if (pTemplateField == null)
                return;
        }

        /// <summary>
        /// Valid only after CreateControls; before that _treeViewInfo is null and the access
        /// throws.
        /// </summary>
        private System.Web.UI.WebControls.TreeView _treeview
        {
            get
            {
                return (System.Web.UI.WebControls.TreeView)_treeViewInfo.InnerControl;
            }
        }


        protected override void PreGenerate()
        {
            base.PreGenerate();

            // Runs after the base pre-generation so the control info already exists when its name
            // is set.
            ConfigureTreeView();
        }

        protected override void Generate()
        {
            // An invalid template emits nothing at all, not even the namespace import.
            if (!IsValid)
                return;

            //Add the Projects Namespace
            cBuilder.NameSpaces.Add(new NameSpace(((BaseProjectTemplate)UIItem.Project.DbProject.ProjectTemplate).NameSpace));
            
            GenTreeViewMethods();
            
            GenTreeViewDefaultSorting();
        }

        /// <summary>
        /// Fetching the default sorting property can write Options.SortProperty as a side effect
        /// when it is auto-calculated.
        /// </summary>
        protected virtual void GenTreeViewDefaultSorting()
        {
            ISortablePropertyTemplate pt = GetDefaultSortingProperty();
            if (pt != null)
            {
                if (Options.UseSorting)
                {
                    
                }
            }
        }

        /// <summary> Returns The sorting Property, if we are asked to calculate the sorting property, otherwise, return the one specified in the Options class.</summary>
        protected virtual ISortablePropertyTemplate GetDefaultSortingProperty()
        {
            //First, see if we are supposed to auto calculate the default sorting property.
            if (!Options.SortPropertyIsAutoCalculated)
            {
                //return the one specified
                return GetPropertyTemplate(Options.SortProperty) as ISortablePropertyTemplate;
            }

            //In this case, we are supposed to calculate the sorting property based on the first sortable column.
            foreach (IBasePropertyTemplate pt in PropertyTemplates)
            {
                // Auto-calculation picks the first sortable property in order; bound properties
                // that are invalid or excluded are skipped, while other sortable kinds are
                // returned without that check.
                if ((pt is ISortablePropertyTemplate) && (pt as ISortablePropertyTemplate).IsSortable)
                {
                    if (pt is BoundPropertyTemplate)
                    {
                        if (!pt.IsValid || !pt.IsIncludedInGeneration)
                            continue;
                        // Stores the chosen column back into the options so later reads see the
                        // same sort property.
                        Options.SortProperty = (pt as BoundPropertyTemplate).DataProperty;
                    }
                    return pt as ISortablePropertyTemplate;
                }
            }
            return null;
        }

        protected virtual void GenTreeViewMethods()
        {
            //The initial loading of the treeview
            PageTemplate.AtPageLoadNotPostBack.Add("TreeNode node = new TreeNode(" + Utils.Quote(DataSource.RootObject.Name) + ", \"0\");");
            // The root node's text is the data source's root object name and its value is "0"; it
            // starts collapsed.
            PageTemplate.AtPageLoadNotPostBack.Add("node.Expanded = false;");
            // PopulateOnDemand makes the first expand of the root raise TreeNodePopulate at depth
            // 0, which runs case 0.
            PageTemplate.AtPageLoadNotPostBack.Add("node.PopulateOnDemand = true;");
            PageTemplate.AtPageLoadNotPostBack.Add(Name + ".Nodes.Add(node);");

            //For every node that is being expanded, call an eventhandler so that those kids can be populated
            ClassEventHandler ceh = new ClassEventHandler(Name, "TreeNodePopulate", "TreeNodeEventHandler", this.Name + "_TreeNodePopulate");
            // Wires the control's TreeNodePopulate event to the generated Name_TreeNodePopulate
            // method emitted below.
            cBuilder.EventHandlers.Add(ceh);

            // The select handler is wired only when the option is on; GenSelectedNodeEvent checks
            // the same flag, so wiring and method stay in step.
            if (Options.GenSelectEvent.Value)
            {
                ceh = new ClassEventHandler(Name, "SelectedNodeChanged", "EventHandler", this.Name + "_SelectedNodeChanged");
                cBuilder.EventHandlers.Add(ceh);
            }

            //Need to Write the code for the event handler TreeNodePopulate to be placed outside the Default_Load(Page object)
            cBuilder.AtEnd.Add("protected void " + Name + "_TreeNodePopulate(object sender, TreeNodeEventArgs e)");
            cBuilder.AtEnd.OpenBracket();
            // The ChildNodes check keeps a node that already has children from being filled a
            // second time.
            cBuilder.AtEnd.Add("if (e.Node.ChildNodes.Count == 0)");
            cBuilder.AtEnd.OpenBracket();

            cBuilder.AtEnd.AddUser("BeforeSwitch_"+Name, "BeforeSwitch_"+Name);
            // Node depth selects the level: the root is depth 0, so case 0 fills the first data
            // object, nodes at depth 1 run case 1, and so on.
            cBuilder.AtEnd.Add("switch (e.Node.Depth)");
            cBuilder.AtEnd.OpenBracket();

            // dataobj holds the last emitted object name, so only consecutive repeats collapse;
            // objects A, A, B give cases 0 and 1, while A, B, A give cases 0, 1 and 2.
            string dataobj = "";
            int i = 0;
            foreach (BaseTemplate bt in DataSource.ReferencedTemplates)
            {
                if (bt is BoundPropertyTemplate)
                {
                    BoundPropertyTemplate bpt = (BoundPropertyTemplate)bt;
                    // This filter and the name check must match the ones in GenSelectedNodeEvent
                    // and in the Fill loop below, or case numbers would stop matching the
                    // generated Fill methods.
                    if (DataSource.GetParentDPRef(bpt) == null || bpt.DataProperty.Column.Table == null || DataSource.GetParentDPRef(bpt).IsCollection)
                        if (dataobj != bpt.DataProperty.DataObject.Name)
                        {
                            cBuilder.AtEnd.Add("case " + i + ":");
                            cBuilder.AtEnd.AddUser("BeforeFill" + Name + "case" + i, "BeforeFill" + Name + "case" + i);
                            cBuilder.AtEnd.Add(Name + "_Fill" + bpt.DataProperty.DataObject.Name + "(e.Node);");
                            cBuilder.AtEnd.AddUser("AfterFill" + Name + "case" + i, "AfterFill" + Name + "case" + i);
                            cBuilder.AtEnd.Add("break;");

                            dataobj = bpt.DataProperty.DataObject.Name; i++;
                        }
                }

            }
            cBuilder.AtEnd.CloseBracket(); //Switch
            cBuilder.AtEnd.CloseBracket(); //if  
            cBuilder.AtEnd.CloseBracket(); //Method

            // Emitted between the populate handler and the Fill methods, so it appears there in
            // the generated class.
            GenSelectedNodeEvent();

            //For every data source in the treeview we will have the parents FillDataObject(TreeNode node) to be generated as a separate method
            dataobj = "";
            // prevdataobj passes the previous level's data object as parent; the first level gets
            // null and so loads all records.
            DataObject prevdataobj = null;
            foreach (BaseTemplate bt in DataSource.ReferencedTemplates)
            {
                if (bt is BoundPropertyTemplate)
                {
                    BoundPropertyTemplate bpt = (BoundPropertyTemplate)bt;
                    if (DataSource.GetParentDPRef(bpt) == null || bpt.DataProperty.Column.Table == null || DataSource.GetParentDPRef(bpt).IsCollection)
                        if (dataobj != bpt.DataProperty.DataObject.Name)
                        {
                            GenTableTree(bpt, prevdataobj);
                            dataobj = bpt.DataProperty.DataObject.Name;
                            prevdataobj = bpt.DataProperty.DataObject;
                        }
                }
            }
        }

        /// <summary>
        /// Emits Name_Fill&lt;Object&gt;(TreeNode pNode), which loads this level's records, either
        /// all of them or those belonging to the parent fetched from pNode.Value, and adds one
        /// child node per record. The text of each node joins every bound property of the object
        /// with the separator. Its value is the record key, which the next level's Fill reads back.
        /// The method's opening brace is written literally and closed by the second CloseBracket at
        /// the end.
        /// </summary>
        protected virtual void GenTableTree(BoundPropertyTemplate pBoundProperty, DataObject pParentDataObject)
        {
            //Create the method that will create all the child nodes when expanded
            cBuilder.AtEnd.Add("private void " + Name + "_Fill" + pBoundProperty.DataProperty.DataObject.Name + "(TreeNode pNode)");
            cBuilder.AtEnd.Add("{");

            // The generated code assumes a factory class named after the data object, e.g.
            // OrderFactory for Order.
            cBuilder.AtEnd.Add(pBoundProperty.DataProperty.DataObject.Name + "Factory _f=new " + pBoundProperty.DataProperty.DataObject.Name + "Factory();");

            if (pParentDataObject != null)//In the case of the root node it need not be there
            {
                cBuilder.AtEnd.Add(pParentDataObject.Name + "Factory _fparent=new " + pParentDataObject.Name + "Factory();");

                // The parent's table is looked up by its data-store id to learn the key shape
                // needed to fetch the parent from the node value.
                Table t = (Table)UIItem.Project.DbProject.DbRepository.Tables[pParentDataObject.DataStoreTableId];

                //For implementing the parent node for the self referential table
                string virtualordinary = "";
                // A composite key is fetched through FetchVirtual with the node's string value,
                // matching the VirtualPk that composite-keyed nodes store as their value.
                if (t.PrimaryKey.Columns.Count > 1)
                    virtualordinary = "FetchVirtual(pNode.Value);";
                else
                {
                    KeyColumn kc = t.PrimaryKey.Columns[0];
                    Column c = kc.Column;
                    // A string key is passed through unchanged; otherwise, for a type name such as
                    // System.Int32, Substring(7) drops the seven-character "System." prefix,
                    // giving Fetch(Convert.ToInt32(pNode.Value)).
                    if (c.GwType.Value.ToString() == "String")
                        virtualordinary = "Fetch(pNode.Value);";
                    else
                        virtualordinary = "Fetch(Convert.To" + c.DotNetType.ToString().Substring(7) + "(pNode.Value));";
                }
                cBuilder.AtEnd.Add(pParentDataObject.Name + " _parent = _fparent." + virtualordinary);

                // User block lets custom code run after the parent record is fetched and before
                // the children are loaded.
                cBuilder.AtEnd.AddUser(Name + "AfterFetchParent", Name + "AfterFetchParent");

                //Needs to be done both for virtual and ordinary cases
                string pkey = "";
                int j = 0;
                // Builds the argument list from the parent key in key order; key columns A and B
                // give "_parent.A,_parent.B".
                foreach (KeyColumn kc in t.PrimaryKey.Columns)
                {
                    ++j;
                    if (j > 1)
                    {
                        pkey += ",";
                    }
                    pkey += "_parent." + kc.Column.Name;
                }
                // Child lookup method name is parent then child; parent Customer and child Order
                // give "OrderCollection _c=_f.GetByCustomerOrder(_parent.Id);".
                string getbyparent = pBoundProperty.DataProperty.DataObject.Name + "Collection _c=_f.GetBy" + pParentDataObject.Name + pBoundProperty.DataProperty.DataObject.Name + "(" + pkey + ");";

                cBuilder.AtEnd.Add(getbyparent);
            }
            else
            {
                // First level has no parent node record, so it loads the whole collection.
                cBuilder.AtEnd.Add(pBoundProperty.DataProperty.DataObject.Name + "Collection _c=_f.GetAll();");
            }

            cBuilder.AtEnd.Add("foreach(" + pBoundProperty.DataProperty.DataObject.Name + " fld in _c)");
            cBuilder.AtEnd.OpenBracket();

            // text accumulates the C# expression for the node label, and i counts the properties
            // joined so far.
            string text = "";
            int i = 0;
            {
                string prevobj = "";
                // Unlike the case loops, this pass has no parent filter: every bound property of
                // the same data object adds to the label. Name (string) and Id (int) with
                // separator " - " give fld.Name+" - "+fld.Id.ToString().
                foreach (BaseTemplate bt in DataSource.ReferencedTemplates)
                {
                    if (bt is BoundPropertyTemplate)
                    {
                        BoundPropertyTemplate bpt = (BoundPropertyTemplate)bt;
                        // After the loop prevobj is the object of the last bound property in the
                        // list, which decides below whether this level is the deepest.
                        prevobj = bpt.DataProperty.DataObject.Name;
                        if (bpt.DataProperty.DataObject.Name == pBoundProperty.DataProperty.DataObject.Name)
                        {
                            ++i;
                            if (i >= 2)
                            {
                                text += "+\"" + Options.Seperator + "\"+";
                            }
                            text += "fld." + bpt.DataProperty.PropertyName;
                            if (bpt.DataProperty.Column.GwType.Value.ToString() != "String")
                                text += ".ToString()";
                        }
                    }

                }
                //If the self referential table, then create the node reference along with virtual PK
                if (pBoundProperty.DataProperty.Column.Table != null && pBoundProperty.DataProperty.Column.Table.PrimaryKey != null)
                {
                    // A composite key is stored as VirtualPk; the next level turns it back into a
                    // record with FetchVirtual.
                    if ((pBoundProperty.DataProperty.Column.Table != null) && pBoundProperty.DataProperty.Column.Table.PrimaryKey.IsComposite)
                    {
                        cBuilder.AtEnd.Add("TreeNode newNode = new TreeNode(" + text + ",fld.VirtualPk);");
                    }
                    else
                    {
                        // A single-column key is read from this level's own table, converted with
                        // ToString when it is not a string, so the next level can convert it back
                        // with Convert.To<Type>.
                        Table t = (Table)UIItem.Project.DbProject.DbRepository.Tables[pBoundProperty.DataProperty.DataObject.DataStoreTableId];
                        if (t.PrimaryKey.Columns[0].Column.GwType.Value.ToString() != "String")
                        {
                            cBuilder.AtEnd.Add("TreeNode newNode = new TreeNode(" + text + ",fld." + t.PrimaryKey.Columns[0].ColumnName + ".ToString());");
                        }
                        else
                        {
                            cBuilder.AtEnd.Add("TreeNode newNode = new TreeNode(" + text + ",fld." + t.PrimaryKey.Columns[0].ColumnName + ");");
                        }
                    }
                }
                else
                {
                    // Without a table or primary key the node value is a single space, so no
                    // following level can fetch a parent record from it.
                    cBuilder.AtEnd.Add("TreeNode newNode = new TreeNode(" + text + ",\" \");");
                }

                // Nodes of the last data object in the list are leaves, so they do not ask to be
                // populated; every other level expands on demand.
                if (prevobj == pBoundProperty.DataProperty.DataObject.Name)
                    cBuilder.AtEnd.Add("newNode.PopulateOnDemand = false;");
                else
                    cBuilder.AtEnd.Add("newNode.PopulateOnDemand = true;");
                // Clicking a node expands it rather than posting a selection.
                cBuilder.AtEnd.Add("newNode.SelectAction = TreeNodeSelectAction.Expand;");
                cBuilder.AtEnd.Add("newNode.Expanded = false;");
                cBuilder.AtEnd.AddUser(Name + "BeforeAddingNode", Name + "BeforeAddingNode");

                // The first CloseBracket ends the foreach over records and the second ends the
                // Fill method.
                cBuilder.AtEnd.Add("pNode.ChildNodes.Add(newNode);");
                cBuilder.AtEnd.CloseBracket();
                cBuilder.AtEnd.CloseBracket();
            }
            
        }
        
        /// <summary>
        /// Emits Name_SelectedNodeChanged with one case per level and user blocks only. The level
        /// loop uses the same filter as the populate switch, so case i refers to the same data
        /// object in both handlers.
        /// </summary>
        protected virtual void GenSelectedNodeEvent()
        {
            if (!Options.GenSelectEvent.Value) return;

            cBuilder.AtEnd.Add("protected void " + Name + "_SelectedNodeChanged(object sender, EventArgs e)");
            cBuilder.AtEnd.OpenBracket();

            // The generated handler reads SelectedNode and branches on its Depth, so depth 0 is
            // the root node.
            cBuilder.AtEnd.Add("TreeNode _node = this."+Name+".SelectedNode;");
            cBuilder.AtEnd.Add("switch (_node.Depth)");
            cBuilder.AtEnd.OpenBracket();

            string dataobj = "";
            int i = 0;
            foreach (BaseTemplate bt in DataSource.ReferencedTemplates)
            {
                if (bt is BoundPropertyTemplate)
                {
                    BoundPropertyTemplate bpt = (BoundPropertyTemplate)bt;
                    if (DataSource.GetParentDPRef(bpt) == null|| bpt.DataProperty.Column.Table == null|| DataSource.GetParentDPRef(bpt).IsCollection)
                        if (dataobj != bpt.DataProperty.DataObject.Name)
                        {
                            cBuilder.AtEnd.Add("case " + i + ":");
                            cBuilder.AtEnd.AddUser(Name+"SelectedLevel"+i, Name+"SelectedLevel"+i);
                            cBuilder.AtEnd.Add("break;");

                            dataobj = bpt.DataProperty.DataObject.Name; i++;
                        }
                }
                    
            }
            cBuilder.AtEnd.CloseBracket();//Switch
            cBuilder.AtEnd.CloseBracket();//Method
        }

        /// <summary>
        /// Left empty, so no data source control configuration is produced for this template.
        /// </summary>
        protected override void ConfigureDataSource()
        {
        }

        /// <summary>
        /// With no data source the control keeps its placeholder name and columns are not
        /// configured.
        /// </summary>
        private void ConfigureTreeView()
        {
            DataSource ds = this.DataSource;
            if (ds == null)
                return;

            _treeViewInfo.Name = this.Name;
            ConfigureColumns();
        }

        /// <summary>
        /// Builds an empty-data template from the insert-action controls of every included, valid
        /// property, converted to markup and set as the template's inner text.
        /// </summary>
        protected virtual System.Web.UI.ITemplate GetEmptyDataTemplate()
        {
            System.Web.UI.TemplateBuilder tb = GetEmptyTemplate();

            CodeBlock cb = new CodeBlock("EmptyDataTemplate", "Now Rows");
            foreach (IBasePropertyTemplate pt in PropertyTemplates)
            {
                if (pt.IsIncludedInGeneration && pt.IsValid)
                {
                    List<IControlInfo> contrlist = pt.GetControlsForAction(PropertyAction.Insert);
                    foreach (IControlInfo cinfo in contrlist)
                    {
                        cb.Add(cinfo.Convert());
                    }
                }
            }
            tb.SetTagInnerText(cb.Source);
             return tb;
        }

        /// <summary>
        /// The cast requires every property template to implement IBrowsePropertyTemplate; any that
        /// does not raises InvalidCastException here.
        /// </summary>
        protected virtual void ConfigureColumns()
        {
            foreach (IBasePropertyTemplate pt in PropertyTemplates)
            {
                IBrowsePropertyTemplate bpt = (IBrowsePropertyTemplate)pt;
            }                           
        }
       
        /// <summary>
        /// Builds a typed read of a data key cell: type Int32, control tv and index 2 give "(Int32)
        /// tv.DataKeys[&lt;Index parameter name&gt;][2]". A null type, an empty control name or a
        /// negative index is rejected.
        /// </summary>
        protected override string GenGetFieldFromDataKey(string pPropertyName, Type pDataType, string pControlName, int pIndex)
        {
            if (pDataType == null)
                throw new ArgumentNullException("pDataType");
            if (String.IsNullOrEmpty(pControlName))
                throw new ArgumentNullException("pControlName");
            if (pIndex < 0)
                throw new ArgumentNullException("pIndex");
            return String.Format("({0}) {1}.DataKeys[{2}][{3}]", pDataType.Name,
                pControlName, 
                Utils.GetParameterName("Index"), 
                pIndex);
        }        

        #endregion

        #region Override Validation Methods

        /// <summary>
        /// Adds two checks to the base result: a template with no property templates fails at once,
        /// and each included, valid, sortable property whose sort expression was already seen adds
        /// one error.
        /// </summary>
        public override ValidationResult Validate(Boolean pRecursive, Boolean pFullValidation)
        {
            //Call the Base Class's Validation Result first
            ValidationResult _result = base.Validate(pRecursive, pFullValidation);

            IList<IBasePropertyTemplate> _props = this.PropertyTemplatesUnOrdered;
            // Returns early, so the sort expression check is skipped when there are no properties.
            if (_props.Count == 0)
            {
                _result.AddError(this, "The treeview has no column (no property Templates).");
                return _result;
            }
            List<String> checkList = new List<String>();
            String sortExpr;
            foreach (IBasePropertyTemplate pt in _props)
            {
                if (pt.IsIncludedInGeneration && pt.IsValid 
                    && pt is ISortablePropertyTemplate && (pt as ISortablePropertyTemplate).IsSortable)
                {
                    sortExpr = (pt as ISortablePropertyTemplate).GetSortingExpression();
                    if (checkList.Contains(sortExpr))
                    {
                        _result.AddError(this, "Duplicated Sort Expression : " + sortExpr + " in Property:" + (pt as ISortablePropertyTemplate).Name);
                    }
                    else
                        checkList.Add(sortExpr);
                }
            }
            return _result;
        }


        /// <summary>
        /// Gives the zero-based position of a property among those that are included, valid and
        /// have a template field; if the first such property is pTemplate the result is 0. A
        /// property outside that set, or absent, throws.
        /// </summary>
        public int GetPosition(IBasePropertyTemplate pTemplate)
        {
            if (pTemplate == null)
            {
                throw new ArgumentNullException("pTemplate");
            }
            int index = 0;
            foreach (IBasePropertyTemplate t in this.PropertyTemplates)
            {
                if (t.IsIncludedInGeneration
                    && t.HasTemplateField
                    && t.IsValid)
                {
                    index++;
                    if (t == pTemplate)
                    {
                        return index - 1;
                    }
                }
            }
            throw new Exception("Template Bug: Property Template Not Found! Property Name:" + pTemplate.Name);
        }
        #endregion

        #region ICollectionTemplate Members
        public override bool HasTemplateContainerProperty
        {
            get { return true; }
        }

        /// <summary>
        /// Name of the container property reported by the template; HasTemplateContainerProperty
        /// above says it exists.
        /// </summary>
        public override string TemplateContainerProperty
        {
            get
            {
                return "Columns";
            }
        }
        #endregion

        #region ICollectionTemplate Members

        public ContainerStyle ContainerStyle
        {
            get { return ContainerStyle.PascalCase; }
        }

        #endregion
    }
}
