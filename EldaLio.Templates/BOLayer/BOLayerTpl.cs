namespace EldaLio.Templates.BOLayer
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using Framework;
  using Framework.DBRepository;
  using Framework.Generic;
  using Framework.Prj;
  using Framework.Services;
  using Framework.Templates;
  using Utils;

  /// <summary>
  /// This is the boLayer Project template, it creates the whole Business Layer
  /// </summary>
  [Serializable]
  [TemplateAttribute("BO Layer", "NHibernate Templates", "BOLayer", ConfigurationClass = typeof(BOLayerTplConfig))]
  public class BOLayerTpl : DbProjectTemplate, IBOLayer
  {
    #region Constructors and Clone

    /// <summary>
    /// Initializes a new instance of the BOLayerTpl class
    /// </summary>
    public BOLayerTpl()
    {
    }

    /// <summary>
    /// Initializes a new instance of the BOLayerTpl class
    /// </summary>
    /// <param name="pDbProject">The project</param>
    public BOLayerTpl(DbProject pDbProject) : base(pDbProject)
    {
      if (pDbProject == null)
      {
        throw new ArgumentNullException("pPrj");
      }
    }

    #endregion

    #region Data Storage and Helpers / Options

    private DatabaseHelper _databaseHelper = null;

    private ICollection _allProjectEldaLioTokens;

    private void AddRequiredTemplates()
    {
      //////infrastructure Templates added to the project
      Project.CreateItem(typeof(NHibernateConfig));

      /////global MSBuild Templates added to the project
      TplInfo msbuildInfo = TemplateFactory.Current.FindInfo("EldaLio.Templates.Utils.MsBuild");
      Project.CreateItem(msbuildInfo);

      //////global Templates added to the project
      Project.CreateItem(typeof(NHibernateAppConfig));
    }

    /// <summary>
    /// This is the data Used to get generated
    /// </summary>
    public DataStore DataStore
    {
      set
      {
        if (Options.DataStore == value)
        {
          return;
        }

        this.Options.DataStore = value;
      }

      get
      {
        return this.Options.DataStore;
      }
    }

    /// <summary>
    /// Must Implement Interface IBOLayer
    /// </summary>
    public DatabaseHelper DatabaseHelper
    {
      get 
      {
        if ((_databaseHelper == null) && (Options.DataStore != null)) 
        {
          _databaseHelper = new DatabaseHelper(this);
        }
        return _databaseHelper;
      }
    }
    #endregion

    #region Additional properties

    /// <summary>
    /// Shortcut to the database repository
    /// </summary>
    public DbRepository DbRepository
    {
      get
      {
        DbProject prj = (DbProject)Project;

        if (prj == null)
        {
          return null;
        }

        return prj.DbRepository;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this Template has mapped items
    /// </summary>
    public bool HasMappedItems
    {
      get
      {
        if (Project == null)
        {
          return false;
        }

        return (Project.GetItems(typeof(TableTemplateTpl)).Count > 0);
      }
    }
    #endregion

    #region Iplementing SymbolsObject

    /// <summary>
    /// Creates a new intance of the CSymbolObject for the templates.
    /// </summary>
    /// <returns>returns an instance of the BO Layer or null in case of no symbols</returns>
    protected override ISymbolObject CreateSymbolObject()
    {
      return new BOLayerTplSymbols(Symbols, this);
    }

    /// <summary>
    /// Strongly typed access to SymbolsObject
    /// This shortens our code on all Symbol references
    /// </summary>
    public new BOLayerTplSymbols Options
    {
      get
      {
        return SymbolsObject as BOLayerTplSymbols;
      }
    }
    #endregion

    #region Initialization and configuration

    /// <summary>
    /// Implements the abstract method from template to set dynamically 
    /// Sets the defaults for symbols (must be done before initializing the symbols).
    /// Special symbols are located in directories, addresses, etc.
    /// This function initializes all symbols identified as isAutocalculated with values
    /// </summary>
    public override void InitializeAutoCalculatedSymbols()
    {
      base.InitializeAutoCalculatedSymbols();

      if (Options.XSDPathIsAutoCalculated)
      {
        if (Options.ValidateXML.Value)
        {
          ////ref File: nhibernate-mapping.xsd
          Options.XSDPath = Utils.NormalizePath(string.Format(@"{0}\src\NHibernate\nhibernate-mapping-{1}.xsd", NHibernateUtils.DefaultPath(), GetXmlVersion()));
        }
      }
    }

    /// <summary>
    /// Inits this Template with the default symbols
    /// </summary>
    public override void InitializeTemplates()
    {
      base.InitializeTemplates();
      
      //// Attach the Development/Project Name to the nameSpace Symbol so user can keep in sync automatically
      Symbols["NameSpace"].InheritanceStart(Symbols["ProjectName"]);

      if (Project != null)
      {
        SetupSymbols();

        if (!Project.IsLoading)
        {
          AddRequiredTemplates();
        }
      }
    }

    /// <summary>
    /// Setups the symbols.
    /// </summary>
    private void SetupSymbols()
    {
      Project.PropertyChanged += new PropertyChangedEventHandler(this.Project_PropertyChanged);
      Options.PropertyChanged += new PropertyChangedEventHandler(this.Options_PropertyChanged);
      Options.ProjectName = Utils.ValidNetID(Project.Name);
    }

    private void Options_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "DataStore")
      {
        _databaseHelper = new DatabaseHelper(this);
      }

      Project.NeedsRegenerationStatus = GenerationUpdateStatus.Parsing;
    }
    #endregion

    #region Generation

    /// <summary>
    /// Our main function called to Generate everything
    /// </summary>
    protected override void Generate()
    {
      SetupSymbols();
      base.Generate();
    }
    #endregion

    #region Virtual Functions
    public string GetDefaultGenerationDirectory()
    {
      string path = BOLayerTplConfig.Current.GenDirectory;

      if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
      {
        Framework.Utils.MsgService.ShowErrorFormatted("The WebSiteGenDirectory was not correctly configured. Directory could not be found. Configured Value (Path) = {0}. Please go to Options Menu , locate the BO-Layer Template and configure a valid/existing Directory.", "Invalid Directory", path);
      }

      return path;
    }

    /// <summary>
    /// Returns if we are required by our parent to be created
    /// </summary>
    public override bool RequiredByParent
    {
      get
      {
        return true;
      }
    }
    #endregion

       #region Designer (User Interface related Stuff)

    /// <summary>
    /// Gets the user control used for drawing the template
    /// </summary>
    /// <returns>a reference to our user interface control</returns>
    public override System.Windows.Forms.UserControl GetDesigner()
    {
        return new global::EldaLio.Templates.BOLayer.BOLayerUI(this);
    }
    #endregion

    #region Compiling/Executing/Validating

    /// <summary>
    /// This template can not be compiled by itself
    /// </summary>
    public override IsBuildable IsBuildable
    {
      get
      {
        return IsBuildable.NotBuildable;
      }
    }

    /// <summary>
    /// validates that all the paths and file names are valid
    /// </summary>
    /// <param name="pRecursive">if true children also get validated</param>
    /// <param name="pFullValidation">Validation on all touched entries ? Might be costy</param>
    /// <returns>the validation result</returns>
    public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
    {
      ValidationResult vr = base.Validate(pRecursive, pFullValidation);

      if (!vr.IsValid)
      {
        return vr;
      }

      if (!Directory.Exists(NHibernateUtils.DefaultPath()))
      {
        vr.AddError(this, "NHibernate Path is not valid. Please Configure a correct value for the NHibernate Templates / NHibernate Location.");
      }

      if (!Directory.Exists(NHibernateUtils.NUnitDefaultPath()))
      {
        vr.AddError(this, "NUnit Path is not valid. Please Configure a correct value for the NHibernate Templates/ NUnit Path Location.");
      }

      if (Options.ValidateXML.Value && !System.IO.File.Exists(Options.XSDPath))
      {
        vr.AddError(this, "XSDPath is not valid. Please Configure a correct value for the Schema or turn OFF the Schema Validation");
      }

      if (!HasMappedItems)
      {
        vr.AddError(this, "You have not yet selected any Entities to map. You can fix this validation by using the [select tables] button in UI for the Project Template.");
      }

      return vr;
    }
    #endregion

    /// <summary>
    /// Gets NameSpace
    /// </summary>
    public override string NameSpace
    {
      get {
        return Options.NameSpace; 
      }
    }

    /// <summary>
    /// Checks if the table is part of the project
    /// </summary>
    /// <param name="pTable">The Table</param>
    /// <param name="pCheckIfValid">Indicates whether to perform a deep validation - thuis is slower</param>
    /// <returns>True if Item exist in project otherwise fasle</returns>
    public bool ContainsItem(BaseTable pTable, bool pCheckIfValid)
    {
      if (pTable == null)
      {
        throw new ArgumentNullException("pTable");
      }

      foreach (BaseItem i in Project.Items)
      {
        if (i.ItemTemplate is TableTemplateTpl)
        {
          TableTemplateTpl template = (TableTemplateTpl)i.ItemTemplate;

          if (template.Table == pTable && !i.IsExcludedFromCompilation)
          {
            return pCheckIfValid ? i.IsValid : true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Checks if the table is part of the project, if so it might return a 
    /// reference to the item, otherwise it might return null
    /// </summary>
    /// <param name="pTable">The Table</param>
    /// <param name="pEnforceGeneratedItem">True if we should have a corrsponding template item created";</param>
    /// <returns>A reference to the item or null</returns>
    public BaseItem FindItem(BaseTable pTable, bool pEnforceGeneratedItem)
    {
      if (pTable == null)
      {
        throw new ArgumentNullException("pTable");
      }

      foreach (BaseItem i in Project.Items)
      {
        if (!i.IsDeleted && i.ItemTemplate is TableTemplateTpl)
        {
          TableTemplateTpl template = (TableTemplateTpl)i.ItemTemplate;

          if (template.Table == pTable)
          {
            return i;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the name of the table
    /// </summary>
    /// <param name="pTable">The Table return as ClassName</param>
    /// <returns>The Name of the Table in ClassName Format</returns>
    public string GetName(BaseTable pTable)
    {
      if (pTable == null)
      {
        throw new ArgumentNullException("pTable");
      }

      TableTemplateTpl template = FindTableTemplate(pTable);

      return Utils.GetClassName(template.Item.Name);
    }

    /// <summary>
    /// Get TableTemplate from Class name
    /// </summary>
    /// <param name="pClassName">Class Name of item to find</param>
    /// <returns>Found Item or null</returns>
    public TableTemplateTpl FindTableTemplate(string pClassName)
    {
      if (string.IsNullOrEmpty(pClassName))
      {
        throw new ArgumentNullException("pClassName");
      }

      ////too slow on 6000 items (linear search, since indexer is property & not array based - could improve if we would
      ////introduce a new lookup index that is rebuild whenever change is then)
      foreach (BaseItem item in Project.Items)
      {
        if (Utils.GetClassName(item.Name) == pClassName)
        {
          return item.ItemTemplate as TableTemplateTpl;
        }
      }

      return null;
    }

    /// <summary>
    /// Get TableTemplate from BaseTable
    /// </summary>
    /// <param name="pTable">Table which Template is searching for</param>
    /// <returns>Found Item or null</returns>
    public TableTemplateTpl FindTableTemplate(BaseTable pTable)
    {
      if (pTable == null)
      {
        throw new ArgumentNullException("pTable");
      }

      BaseItem item = FindItem(pTable, false);

      if (item == null)
      {
        return null;
      }

      TableTemplateTpl templateTable = (TableTemplateTpl)item.ItemTemplate;

      return templateTable;
    }

    /// <summary>
    /// handle property changed on project
    /// </summary>
    /// <param name="sender">sender of type object</param>
    /// <param name="e">event args</param>
    private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Name" || e.PropertyName == "GenerationDirectory")
      {
        string name = Utils.ValidNetID(Project.Name);

        if (Options.ProjectName != name || Project.CreateDirectoryForProject && !Project.GenerationDirectory.Contains(Project.Name))
        {
          Options.ProjectName = name;
        }
      }
    }

    /// <summary>
    /// Gets all DataObjects which can be generated.
    /// </summary>
    /// <returns>A representation of all DataObjects</returns>
    public override DataObjectList GetDataObjects()
    {
      if (Project.NeedsRegenerationStatus != GenerationUpdateStatus.UpToDate)
      {
        throw new Exception("GetDataObject should only be called if generation was completed.");
      }

      IProgressBarService progressBar = Framework.Utils.ProgressBarService;
      progressBar.StartProcess("Getting DataObjects", Project.Items.Count);

      ////all result classes are stored here
      DataObjectList result = new DataObjectList();

      try
      {
        ////NOTE: in order to cross check number of entries, we removed the caching, since otherwise it will always reference the same number and never get an update. However usually users just view the files after they have been created.
        WaitTillParserFinished.Wait();
        ICodeService cs = Framework.Utils.CodeService;
        _allProjectEldaLioTokens = cs.GetProjectEldaLioTokens(Project, "CSharp");
        
        /////loop through all ClassDecalarations
        result = CreateDataObjects();

        /////loop throug all properties and store it in the appropiate dataobject
        CreateDataObjectProperties(result);
      }
      finally
      {
        progressBar.StopProcess();
      }

      return result.GetSorted();
    }

    /// <summary>
    /// Gets all classes declared
    /// </summary>
    /// <returns>A list of all ClassDeclarations</returns>
    private List<ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration> GetAllClasses()
    {
      ////NOTE: this one will handle Templates generates classes as well, so we should _NOT_ check for include/exclude, we need template values up to this step

      ////create a list of all classes, which currently exist
      List<ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration> allClasses = new List<ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration>();

      foreach (object typedecl in _allProjectEldaLioTokens)
      {
        //// we might have other typed, No Interface, delegate, enum or struct
        if (typedecl is ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration)
        {
          ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration classDecl = typedecl as ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration;
          if (HasEldaLioClassAttribute(classDecl))
          {
            allClasses.Add(classDecl);
          }
        }
      }

      return allClasses;
    }

    /// <summary>
    /// Create the DataObjectProperties ffor the given ClassDeclaration
    /// </summary>
    /// <param name="pClasses">List of all Classes</param>
    private void CreateDataObjectProperties(DataObjectList pClasses)
    {
      ////NOTE: this one will handle Templates generates classes as well, so we should _NOT_ check for include/exclude, we need template values up to this step

      foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration classDecl in GetAllClasses())
      {
        ////find parent of all child objects
        DataObject parentDataObject = null;
        foreach (DataObject dataObject in pClasses)
        {
          if (dataObject.Name == classDecl.DisplayText)
          {
            parentDataObject = dataObject;
          }
        }

        if (parentDataObject == null)
        {
          continue;
        }

        foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeMemberDeclaration memberDecl in classDecl.Members)
        {
          if (memberDecl is ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.PropertyDeclaration)
          {
            if (IsBindable(memberDecl as ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.PropertyDeclaration))
            {
              ////NOTE: intellicode will return properties regardles of include if templates are part of the project, therefor we need to filter this out here, but only on property level (class is still needed because of template generation support)
              this.IntellisenseCreateProperty(memberDecl as ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.PropertyDeclaration, parentDataObject, pClasses);
            }
          }
        }
      }
    }

    /// <summary>
    /// Create the DataObject for the given ClassDeclaration
    /// </summary>
    /// <returns>A list of DataObjects</returns>
    private DataObjectList CreateDataObjects()
    {
      DataObjectList result = new DataObjectList();

      ////create all dataObjects first, in order to be able to do matching for references relations
      ////do this by using Code Intellisense
      foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration classDecl in GetAllClasses())
      {
        TableTemplateTpl fmTableTemplate = this.FindTableTemplate(((ActiproSoftware.SyntaxEditor.AstNodeBase)classDecl).DisplayText);
        if (fmTableTemplate == null)
        {
          Framework.Utils.MsgService.ShowError("The Class" + ((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeDeclaration)classDecl).FullName + " could not be found inside the project items", "Class not found");
          continue;
        }

        ////create a new data object for each class

        DataObject dataObject = new DataObject(fmTableTemplate, fmTableTemplate.Options.Table.ID, ((ActiproSoftware.SyntaxEditor.AstNodeBase)classDecl).DisplayText, Options.NameSpace);

        result.Add(dataObject);
      }
      return result;
    }

    #region Code Intellisense

    /// <summary>
    /// Check if ClassDeclaration has EldaLionAttribute
    /// </summary>
    /// <param name="pClassDeclaration">A ClassDeclaration</param>
    /// <returns>True if EldaLioAttribute exist in attributes</returns>
    private static bool HasEldaLioClassAttribute(ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration pClassDeclaration)
    {
      if (pClassDeclaration == null)
      {
        throw new ArgumentException("pClassDeclaration");
      }

      foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection attsection in ((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeMemberDeclaration)pClassDeclaration).AttributeSections)
      {
        ////Note: Actipro IntelliPrompt supports only one Attribute per AttributeSection
        foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute in attsection.Attributes)
        {
          if (attribute.AttributeType.Name == "EldaLioAttribute")
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Check if property type is bindable
    /// </summary>
    /// <param name="pProperty">A PropertyDeclaration</param>
    /// <returns>Return true if buildInType or parameter Bindable = true</returns>
    private static bool IsBindable(ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.PropertyDeclaration pProperty)
    {

      foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection attsection in ((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeMemberDeclaration)pProperty).AttributeSections)
      {
        ////Note: Actipro IntelliPrompt supports only one Attribute per AttributeSection
        foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute in attsection.Attributes)
        {
          if (attribute.AttributeType.Name == "Bindable")
          {
            if (attribute.Arguments.Count > 0 
              && ((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument)attribute.Arguments[0]).Expression is ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression
              && ((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression)((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument)attribute.Arguments[0]).Expression).LiteralType.ToString() == "False")
            {
              return false;
            }

            return true;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Gets DataObject with given full qualified name
    /// </summary>
    /// <param name="pFullTypeName">Type name, should be fully qualified e.g. Example.Project.Business.Person</param>
    /// <param name="pAllDataObject">All DataObjects for searching</param>
    /// <returns>A the DataObject</returns>
    private static DataObject GetDataObjectByFullName(string pFullTypeName, List<DataObject> pAllDataObject)
    {
      foreach (DataObject dataObject in pAllDataObject)
      {
        if (dataObject.ObjectTypeName == pFullTypeName)
        {
          return dataObject;
        }
      }

      return null;
    }

    /// <summary>
    /// Gets DataObject with given shortname
    /// </summary>
    /// <param name="pShortTypeName">Type name, should be fully qualified e.g. Person</param>
    /// <param name="pAllDataObject">All DataObjects for searching</param>
    /// <returns>A th DataObject</returns>
    private static DataObject GetDataObjectByShortName(string pShortTypeName, List<DataObject> pAllDataObject)
    {
      foreach (DataObject dataObject in pAllDataObject)
      {
        if (dataObject.Name == pShortTypeName)
        {
          return dataObject;
        }
      }

      return null;
    }

    /// <summary>
    /// Create a property with type CollectionOf 
    /// </summary>
    /// <param name="pProperty">Property information</param>
    /// <param name="pParentDataObject">Parent DataObject unter that will cereate the property</param>
    /// <param name="pAllObject">All objets for referencing type information</param>
    private void IntellisenseCreateProperty(ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.PropertyDeclaration pProperty, DataObject pParentDataObject, List<DataObject> pAllObject)
    {
      if (pProperty == null)
      {
        throw new ArgumentNullException("pProperty");
      }

      if (pAllObject == null)
      {
        throw new ArgumentNullException("pAllObject");
      }

      if(((BaseDataObject)pParentDataObject).Template == null)
      {
        throw new ArgumentNullException("pParentDataObject should have a template defined");
      } 

      ////create a property as reference, a property can be a collction or an element reference to a different object
      bool canBeRead = (pProperty.GetAccessor == null) ? false : true;
      bool canBeWrite = (pProperty.SetAccessor == null) ? false : true;
      string assemblyName = Project.GetBuildItem().AssemblyName;

      ////First Determine what type of object must be created
      ////1. GetCollectionOf
      ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument arg = EldaLioSourceHelpers.HasAttribute(((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeMemberDeclaration)pProperty).AttributeSections, "EldaLioAttribute", "CollectionOfType");
      if (arg != null)
      {
        string cTypeName = ((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeOfExpression)arg.Expression).TypeReference.Name;

        DataObject colRef = GetDataObjectByFullName(cTypeName, pAllObject);

        if (colRef == null)
        {
          CheckParsingError();
          throw new Exception("DataObject not found : " + cTypeName);
        }

        DataPropertyObjectReference col = new DataPropertyObjectReference(((BaseDataObject)pParentDataObject).Template, ((ActiproSoftware.SyntaxEditor.AstNodeBase)pProperty).DisplayText, colRef, true, colRef.ObjectTypeName, assemblyName, canBeRead, canBeWrite);

        arg = EldaLioSourceHelpers.HasAttribute(((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeMemberDeclaration)pProperty).AttributeSections, "EldaLioAttribute", "RelationID");

        if (arg != null)
        {
          Guid id = GetRelationIDFromAttribute(((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression)arg.Expression).LiteralValue);
          ((VirtualProperty)col).ID = id;
          pParentDataObject.AddProperty(col);
          return;
        }
      }

      ////2. GetRelationId (non-CollectionOf); checking for non-CollectionOf attribute setting, because we might be a generic type, no ObjectReference?
      arg = EldaLioSourceHelpers.HasAttribute(((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeMemberDeclaration)pProperty).AttributeSections, "EldaLioAttribute", "RelationID");
      if (arg != null)
      {
        DataObject fRef = GetDataObjectByShortName(pProperty.ReturnType.Name, pAllObject);

        if (fRef == null)
        {
          CheckParsingError();
          throw new Exception("DataObject not found : " + pProperty.ReturnType.Name);
        }

        DataPropertyObjectReference f = new DataPropertyObjectReference(((BaseDataObject)pParentDataObject).Template, ((ActiproSoftware.SyntaxEditor.AstNodeBase)pProperty).DisplayText, fRef, false, fRef.ObjectTypeName, assemblyName, canBeRead, canBeWrite);

        Guid id = GetRelationIDFromAttribute(((ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression)arg.Expression).LiteralValue);

        if (pParentDataObject.DataProperties[id] == null)
        {
          ((VirtualProperty)f).ID = id;  
        }
        
        pParentDataObject.AddProperty(f);
        return;
      }

      ////3. GetPropertyFromClass 
      IDataProperty property;
      Column column = FindColumn(((ActiproSoftware.SyntaxEditor.AstNodeBase)pProperty).DisplayText, pParentDataObject);
      if (column == null)
      {
        string type = GetActiProNetType(pProperty.ReturnType);

        property = new VirtualProperty(((BaseDataObject)pParentDataObject).Template, ((ActiproSoftware.SyntaxEditor.AstNodeBase)pProperty).DisplayText, type, assemblyName, canBeRead, canBeWrite);
      }
      else
      {
        if (column.IsExcluded.Value)
        {
          return;
        }

        property = new DataProperty(((BaseDataObject)pParentDataObject).Template, ((ActiproSoftware.SyntaxEditor.AstNodeBase)pProperty).DisplayText, column, canBeRead, canBeWrite);
      }
      
      pParentDataObject.AddProperty(property);
    }

    private void CheckParsingError()
    {
      Framework.Services.ICodeService cdService = Framework.Utils.CodeService;
      string message = "Parsing Thread error." + System.Environment.NewLine + ((ILogInformation)cdService).GetLogInformation(VerbosityLevel.Maximum);

      /////let view the logs as well
      cdService.Reset(Project);
      ICollection thirdParsing = cdService.GetProjectEldaLioTokens(Project, "CSharp");

      if (_allProjectEldaLioTokens.Count != thirdParsing.Count)
      {
        cdService.dumpCodeServiceDebugInfo(Project);
        message += "The Parser return value (" + thirdParsing.Count + ") differs from original (" + this._allProjectEldaLioTokens.Count + ")";
        throw new ParsingException(message);
      }
    }
    /// <summary>
    /// Gets a string as c# type inlcuding array
    /// </summary>
    /// <param name="pTypeReference">type reference to convert</param>
    /// <returns>A C# type as string which could be passed to compiler</returns>
    private static string GetActiProNetType(ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference pTypeReference)
    {
      if (pTypeReference == null)
      {
        throw new ArgumentNullException("pTypeReference");
      }

      string result = pTypeReference.Name;

      if (pTypeReference.ArrayRanks != null)
      {
        for (int i = 0; i < pTypeReference.ArrayRanks.Length; i++)
        {
          result += "[]";
        }
      }

      return result;
    }

    /// <summary>
    /// Gets valid Relationd ID from received RelationId attribut
    /// </summary>
    /// <param name="pAttribute">Attribute from Actipro</param>
    /// <returns>Relation Id as Guid</returns>
    private static Guid GetRelationIDFromAttribute(string pAttribute)
    {
      if (string.IsNullOrEmpty(pAttribute))
      {
        throw new ArgumentNullException("pAttribute");
      }

      int indexIDStart = pAttribute.IndexOf("\"") + 1;
      int indexIDEnd = pAttribute.LastIndexOf("\"");

      string id = pAttribute.Substring(indexIDStart, indexIDEnd - indexIDStart);

      Guid relationwId = new Guid(id);
      return relationwId;
    }
    #endregion

    #region New interface IBOLayer
    /// <summary>
    /// Returns the column of the database that matches the given column name
    /// </summary>
    /// <param name="pColumnName">The Column Name to search for</param>
    /// <param name="pTableDataObject">The Table DataObject</param>
    /// <returns>A reference to the Column or null</returns>
    private Column FindColumn(string pColumnName, DataObject pTableDataObject)
    {
      if (string.IsNullOrEmpty(pColumnName))
      {
        throw new ArgumentNullException("pColumnName");
      }

      if (pTableDataObject == null)
      {
        throw new ArgumentNullException("pTableDataObject");
      }

      BaseTable table = Options.DataStore.Tables[pTableDataObject.DataStoreTableId];

      Column column = table.Columns[pColumnName,false];

      return column;
    }

    /// <summary>
    /// Gets the name in code for the column in the database
    /// </summary>
    /// <param name="pColumn">The database column</param>
    /// <returns>The field name generated by the bo layer templates</returns>
    public override string GetPropertyName(Column pColumn)
    {
      if (pColumn == null)
      {
        throw new ArgumentNullException("pColumn");
      }

      TableTemplateTpl template = FindTableTemplate(pColumn.Table);

      if (template == null)
      {
        throw new Exception("The Table" + pColumn.Table.Name + " is not longer found in the BO Layer");
      }

      return template.GetPropertyName(pColumn);
    }

    /// <summary>
    ///  Determines if the column is part of a foreign relationship
    /// </summary>
    /// <param name="pColumn">the column to be checked</param>
    /// <returns>true if there is a foreign relationship for the table. false otherwise</returns>
    public virtual bool IsForeign(Column pColumn)
    {
      if (pColumn == null)
      {
        throw new ArgumentNullException("pColumn");
      }

      if (!pColumn.IsForeign)
      {
        return false; 
      }

      BaseItem item = FindItem(pColumn.Table, false);
      TableTemplateTpl template = item.ItemTemplate as TableTemplateTpl;

      if (template.Options.ParentRelations == null)
      {
        return false;
      }

      if (template.Options.ParentRelations.Count == 0 && pColumn.Table.Relations.Count > 0)
      {
        template.RelationsInit();
      }

      TableRelation tr = null;
      for (int i = 0; i < template.Options.ParentRelations.Count; i++)
      {
        Relation r = template.Options.ParentRelations[i];

        if (r.Contains(pColumn))
        {
          TableTemplateTplSymbols.ParentRelationsItem relItem = (TableTemplateTplSymbols.ParentRelationsItem)template.Options.ParentRelations.GetSymbolItemFor(i);

          if (relItem.IsMapped)
          {
            tr = r.GetTableRelation(pColumn.Table);
            break;
          }
        }
      }

      if (tr == null)
      {
        return false;
      }

      if (!tr.IsValid)
      {
        return false;
      }

      BaseItem child = this.FindItem(tr.RelatedTable, false);
      if (child == null)
      {
        return false;
      }

      if (child.IsExcludedFromCompilation)
      {
        return false;
      }

      return true;
    }
    #endregion

    #region AddTable

    /// <summary>
    /// Adds a new TableTemplate (ItemTemplate to Project).
    /// The template is also configured with a corresponding table.
    /// </summary>
    /// <param name="pTable">the table to added to the project</param>
    /// <returns>An instance of the new TableTemplate or null in case of problems</returns>
    public BaseTemplate AddTable(BaseTable pTable)
    {
      if (pTable == null)
      {
        throw new ArgumentNullException("pTable");
      }

      DbProject prj = this.Project as DbProject;
      DbItem orgItem = prj.FindDbItem(pTable);

      if (orgItem != null)
      {
        return null;
      }

      if (pTable.PrimaryKey == null && !(pTable is Framework.DBRepository.View) && !(pTable is Framework.DBRepository.CustomView) && !BOLayerTplConfig.Current.AllowNonPK.Value)
      {
        if (!Framework.Utils.MsgService.AskQuestion("Table " + pTable.Name + " has no Primary Key." + Environment.NewLine + "The Templates are configured not to allow this situation." + Environment.NewLine + Environment.NewLine + "Are you sure you want to create the Item now? " + Environment.NewLine + "(If Yes then Item will be invalid until you fix the problem)", "Entity has NO Primary Key"))
        {
          return null;
        }
      }
      
      DbItem dbItem = (DbItem)prj.CreateItem(base.Project.TemplateFactory.FindInfo(typeof(TableTemplateTpl)), pTable.Name);
      TableTemplateTpl item = (TableTemplateTpl)dbItem.ItemTemplate;
      item.Table = pTable;

      return item;
    }
    #endregion

    #region Properties as required
    /// <summary>
    /// Gets the the search paths, required for finding templates
    /// </summary>
    /// <returns>A list of directories for searching templates</returns>
    public override List<DirectoryInfo> GetSearchPaths()
    {
      List<DirectoryInfo> list = base.GetSearchPaths();
      
      DirectoryInfo info = new DirectoryInfo(NHibernateUtils.DefaultBinPath());
      if (!info.Exists)
      {
        throw new Exception("Configured NHibernate Directory does not exist");
      }

      list.Add(info);

      info = new DirectoryInfo(NHibernateUtils.NUnitDefaultPath());
      if (!info.Exists)
      {
        throw new Exception("Configured NUnit Directory does not exist");
      }

      list.Add(info);
      
      return list;
    }
    #endregion

    #region Additional Helper Functions
    /// <summary>
    /// Gets the xml version
    /// </summary>
    /// <returns>the xml version as string</returns>
    public string GetXmlVersion()
    {
      BOLayerTplSymbols.NHibernateVersionEnum version = Options.NHibernateVersion;

      if (version == BOLayerTplSymbols.NHibernateVersionEnum.OneDotTwo)
      {
        return "2.2";
      }

      throw new Exception("Unknown version:" + this.Options.NHibernateVersion);
    }
    #endregion

    #region ITemplates
    public IList<TableTemplateTpl> GetTableTemplates()
    {
      List<TableTemplateTpl> list = new List<TableTemplateTpl>();

      foreach (BaseItem item in Project.Items)
      {
        if (!item.IsExcludedFromCompilation)
        {
          TableTemplateTpl tItem = item.ItemTemplate as TableTemplateTpl;
          if (tItem != null)
          {
            list.Add(tItem);
          }
        }
      }

      return list;
    }
    #endregion

    /// <summary>
    /// Represents all built in types inside c# and their .net Type counterpart
    /// </summary>
    public class BuildInTypeConverter
    {
      /// <summary>
      /// Gets the current reference
      /// </summary>
      public static BOLayerTpl.BuildInTypeConverter Current
      {
        get
        {
          if (_current == null)
          {
            _current = new BOLayerTpl.BuildInTypeConverter();
          }

          return _current;
        }
      }

      private static BOLayerTpl.BuildInTypeConverter _current;

      /// <summary>
      /// A dictionary storing all types and their reference values
      /// </summary>
      private Dictionary<string, Type> _types = new Dictionary<string, Type>();

      /// <summary>
      /// Initializes a new instance of the <see cref="BuildInTypeConverter"/> class.
      /// </summary>
      public BuildInTypeConverter()
      {
        _types.Add("bool", typeof(System.Boolean));
        _types.Add("byte", typeof(System.Byte));
        _types.Add("sbyte", typeof(System.SByte));
        _types.Add("char", typeof(System.Char));
        _types.Add("decimal", typeof(System.Decimal));
        _types.Add("double", typeof(System.Double));
        _types.Add("float", typeof(System.Single));
        _types.Add("int", typeof(System.Int32));
        _types.Add("uint", typeof(System.UInt32));
        _types.Add("long", typeof(System.Int64));
        _types.Add("ulong", typeof(System.UInt64));
        _types.Add("object", typeof(System.Object));
        _types.Add("short", typeof(System.Int16));
        _types.Add("ushort", typeof(System.UInt16));
        _types.Add("string", typeof(System.String));
      }

      /// <summary>
      /// Determines if the given string is c# build in type
      /// </summary>
      /// <param name="pTypeName">name of the type to check e.g. string</param>
      /// <returns>true if build in, otherwise false</returns>
      public bool IsBuildInType(string pTypeName)
      {
        if (string.IsNullOrEmpty(pTypeName))
        {
          throw new ArgumentNullException("pTypeName");
        }

        return _types.ContainsKey(pTypeName);
      }

      /// <summary>
      /// Gets the build in type e.g. bool would be System.Boolean
      /// </summary>
      /// <param name="pTypeName">name of the type to check e.g. string</param>
      /// <returns>The .net type</returns>
      public Type GetBuildInType(string pTypeName)
      {
        if (string.IsNullOrEmpty(pTypeName))
        {
          throw new ArgumentNullException("pTypeName");
        }

        if (!IsBuildInType(pTypeName))
        {
          throw new Exception("not a build in type");
        }
        return _types[pTypeName];
      }
    }
  }
}
