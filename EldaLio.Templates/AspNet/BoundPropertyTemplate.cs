/*
 * Builds the ASP.NET pieces for one data column reached through a parent data source template.
 * InitializeAutoCalculatedSymbols fills in every option whose auto-calculated flag is set, using
 * the column's metadata. InitializeControls and the column CreateControl overload then pick and
 * build a prompt label and one value control for a view or change action. ValidatorsCheck adds or
 * removes validator controls for the change action. SetDataBinding and EvalExpression attach the
 * Eval or Bind expressions. For a property reached through a parent reference, Generate also emits
 * a helper method that walks the object path. Most members read Options, the Controls list and
 * DataSource, and many expect DataProperty to be non-null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;

using Utils = EldaLio.Framework.Utils;
using TypeUtils = EldaLio.Framework.TypeUtils;
using Parameter = EldaLio.Framework.Templates.Parameter;
using DBRepository = EldaLio.Framework.DBRepository;
using EldaLio.Framework.Templates.Code;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.DBRepository.Validations;

namespace EldaLio.Templates.AspNet
{
  using Utils = EldaLio.Framework.Utils;
  //----------------------------------------------------------------
  [Template("Bound Property Template",
             "Bound Property Template",
             "BasicProp", SingleInstance = false,
             SymbolObjectType = typeof(BoundPropertyTemplateSymbols),
             DataEntityType = DataEntityType.Column,
             ParentTemplate = typeof(BaseDataSourceTemplate))]
  public class BoundPropertyTemplate : PropertyTemplate, IBoundPropertyTemplate
  {
    /// <summary>
    /// Widest Columns value a single-line text box gets, and the fixed width of a multi-line box; a
    /// length-20 column gets Columns 20, a length-100 column gets 35.
    /// </summary>
    private const int TextBoxLength = 35;
    /// <summary>
    /// A string data length at or above this turns the text box multi-line; IsSortable also rejects
    /// string columns longer than this, so a length of exactly 1000 is multi-line yet still
    /// sortable.
    /// </summary>
    private const int MinLengthForMultiLine = 1000;
    /// <summary>
    /// Rows given to a multi-line text box.
    /// </summary>
    private const int MultiLineDefaultRowSize = 15;
    #region Constructors
    public BoundPropertyTemplate()
      :base()
    {
    }

    public BoundPropertyTemplate(BaseTemplate pParentTemplate)
      :base(pParentTemplate)
    {
    }
    #endregion

    #region Calculations
    /// <summary>
    /// The base options are filled first. When there is no data property or type, or GenItemStyle
    /// is off, the method returns before any option here is touched. That includes inclusion,
    /// sorting and format mask, not only the style alignment.
    /// </summary>
    public override void InitializeAutoCalculatedSymbols()
    {
      base.InitializeAutoCalculatedSymbols();

      if (DataProperty == null || DataProperty.PropertyType == null)
      {
        return;
      }

      if (!Options.GenItemStyle)
      {
        return;
      }
      if (Options.StyleHorizontalAllignIsAutoCalculated)
      {
        // An explicit column justification wins; otherwise numeric and DateTime properties are
        // right-aligned and any other type keeps the alignment it already had.
        if (DataProperty.Column.Justification.Value != DBRepository.Justification.NotSet)
        {
          Options.StyleHorizontalAllign = CnvHorizontalAllignment(DataProperty.Column.Justification.Value);
        }
        else
        {
          if (TypeUtils.IsNumber(DataProperty.PropertyType) || DataProperty.PropertyType == typeof(DateTime))
          {
            Options.StyleHorizontalAllign = PropertyTemplateSymbols.StyleHorizontalAllignEnum.Right;
          }
        }
      }

      if (Options.IsIncludedInGenerationIsAutoCalculated)
      {
        // Inclusion follows the column's visibility flag, which HasTemplateField and
        // IsIncludedInGeneration then read.
        Options.IsIncludedInGeneration = DataProperty.Column.IsVisible.Value;
      }

      if (IsSortable && Options.SortingExpressionIsAutoCalculated)
      {
        Options.SortingExpression = GetSortingExpression();
      }

      if (Options.UseFormatting && Options.FormatMaskIsAutoCalculated)
      {
        if ( ! string.IsNullOrEmpty ( DataProperty.Column.FormatString.Value ) )
        {
          // Turns a column format string into a composite mask; "N2" becomes "{0:N2}", which
          // EvalExpression later passes as Eval's format argument.
          Options.FormatMask = "{0:"+ DataProperty.Column.FormatString.Value + "}";
        }

      }
    }

    /// <summary>
    /// One-to-one mapping of the four repository justifications; any other value throws
    /// ArgumentException rather than falling back to NotSet.
    /// </summary>
    private static PropertyTemplateSymbols.StyleHorizontalAllignEnum CnvHorizontalAllignment(DBRepository.Justification pJustification)
    {
      switch(pJustification)
      {
        case( DBRepository.Justification.NotSet ):
          return PropertyTemplateSymbols.StyleHorizontalAllignEnum.NotSet;

        case( DBRepository.Justification.Right ):
          return PropertyTemplateSymbols.StyleHorizontalAllignEnum.Right;

        case(DBRepository.Justification.Left):
          return PropertyTemplateSymbols.StyleHorizontalAllignEnum.Left;

        case (DBRepository.Justification.Center):
          return PropertyTemplateSymbols.StyleHorizontalAllignEnum.Center;

        default:
          throw new ArgumentException ( "Unknown Justification : " + pJustification );        
      }
    }
    #endregion

    #region Symbols
    /// <summary>
    /// Options casts SymbolsObject with "as", so it only works while this factory produces a
    /// BoundPropertyTemplateSymbols.
    /// </summary>
    protected override ISymbolObject CreateSymbolObject()
    {
      return new BoundPropertyTemplateSymbols(this.Symbols, this);
    }
    /// <summary>
    /// Reads the option directly, so PostGenerate, Generate and the control building all follow
    /// whatever InitializeAutoCalculatedSymbols or the user set.
    /// </summary>
    public override bool IsIncludedInGeneration
    {
      get
      {
        return Options.IsIncludedInGeneration;
      }
    }

    public  BoundPropertyTemplateSymbols Options
    {
      get
      {
        return SymbolsObject as BoundPropertyTemplateSymbols;        
      }
    }

    #endregion
    
    #region Calculations and init

    /// <summary>
    /// The getter has a side effect: whenever a data source exists it rewrites base.Name to
    /// RelativeName, so the stored name tracks the path in the data source.
    /// </summary>
    public override string Name
    {
      get
      {
        if (DataSource != null)
        {
          string relName = RelativeName;
          if (base.Name != relName)
            base.Name = relName;
        }
        return base.Name;
      }
    }

    #endregion

    #region Generate

    /// <summary>
    /// Falls back to "Unknown" when Name is empty; otherwise appends " Template" to the name.
    /// </summary>
    public override string Description
    {
      get
      {
        string name = this.Name;
        if (string.IsNullOrEmpty(name))
          return "Unknown";

        return name + " Template";
      }
    }

    protected override void PostGenerate()
    {
      if (IsIncludedInGeneration)
        base.PostGenerate();
    }

    /// <summary>
    /// Invalid templates emit nothing. The lookup helper method is added before, and independently
    /// of, the inclusion check, so an excluded lookup still gets its method.
    /// </summary>
    protected override void Generate()
    {

      if (!IsValid)
        return;
      
      //must return the result to the row
      //closed 'if' for model.
      if (IsLookup)
      {
        // The generated method is public and returns string. Its name comes from
        // BindingMethodName, which EvalExpression also uses, so both must agree. It takes the data
        // source's root object as DataItem.
        Method method = new Method(this.BindingMethodName, "string");
        method.Accessibility = Accessibility.Public;
        Parameter nParameter = new Parameter("DataItem", DataSource.RootObject.FullName);
        method.Parameters.Add(nParameter);

        // First generated line returns the quoted NullText when the whole data item is null.
        method.MethodSource.Add("if ( {0} == null ) return {1};",
                      nParameter.Name, Utils.Quote(Options.NullText));


        // Skips the first FullName segment and joins the rest. For "Order.Customer.Name", i=1
        // skips "Order", i=2 gives "Customer", and i=3 gives "Customer.Name". A null check is
        // emitted for each path built.
        int i = 0;
        string path = string.Empty;
        foreach (string str in FullName.Split('.'))
        {

          i++;
          if (i == 1)
            continue;

          if (i > 2)
            path += ".";

          path += str;

          
          // No null check is emitted for a final value-type segment, since a non-nullable value
          // can't be null; the walk continues to the next segment.
          if (path.EndsWith( DataProperty.Name) && DataProperty.PropertyType.IsValueType)
            continue;


          //not where casting needs to be done
          //
          method.MethodSource.Add("if ( {2}.{0} == null ) return {1};",
                                   path, Utils.Quote(Options.NullText), nParameter.Name);

        }

        {
          string toStringExpression = string.Empty;
          // Any property type other than string gets ".ToString()" so the generated method matches
          // its string return type; the final path is the full path built by the loop.
          if (DataProperty.PropertyTypeName != "System.String")
            toStringExpression = ".ToString()";

          method.MethodSource.Add("return {0}.{1}{2};",
                                  nParameter.Name, path, toStringExpression);
        
          cBuilder.Methods.Add(method);
        }
      }

      if (IsIncludedInGeneration)
        base.Generate();

    }
    #endregion

    #region Bound Property and properties

    /// <summary>
    /// Resolved on every read by asking the data source for this template's entity; null when there
    /// is no data source.
    /// </summary>
    protected IDataEntity DataEntity
    {
      get
      {
        DataSource dataSource = this.DataSource;
        if (dataSource == null)
          return null;

        return dataSource.GetDataEntity(this);
      }
    }

    /// <summary>
    /// Null when there is no entity or the entity isn't an IDataProperty, which is why several
    /// members check it before use.
    /// </summary>
    public IDataProperty DataProperty
    {
      get
      {
        return this.DataEntity as IDataProperty;
      }
    }

    /// <summary>
    /// IsBounded is true in this class, so the answer rests on whether the data source reports a
    /// parent data-property reference for this template, meaning the value is reached through
    /// another object.
    /// </summary>
    public bool IsLookup
    {
      get
      {
        //Model.....no Lookups here;
        if (!IsBounded)
        {
          return false;
        }
        if (DataSource.GetParentDPRef(this) != null)
          return true;

        return false;
      }
    }

    /// <summary>
    /// The data source path with commas turned into dots; "Order,Customer,Name" becomes
    /// "Order.Customer.Name". Generate, RelativeName and BindingMethodName all split or rewrite
    /// this string.
    /// </summary>
    public string FullName
    {
      get
      {
        string result = DataSource.FindTemplatePath(this);

        return result.Replace(',','.');
      }
    }

    /// <summary>
    /// FullName without its first segment: "Order.Customer.Name" gives "Customer.Name", and a
    /// single-segment name gives an empty string.
    /// </summary>
    public string RelativeName
    {
      get
      {
        string result = string.Empty;

        string[] paths = FullName.Split('.');
        for (int i = 1; i < paths.Length; i++)
        {
          if (i > 1)
            result += ".";

          result += paths[i];
        }

        return result;
      }
    }
    /// <summary>
    /// False when no data property is found. True when the property is flagged virtual or has an
    /// empty ID. Virtual properties are made read-only, lose max-length sizing and need a manual
    /// sorting expression.
    /// </summary>
    public bool IsVirtual
    {
      get
      {
        IDataProperty datProperty = DataProperty;
        if (datProperty == null)
          return false;

        if (datProperty.IsVirtual)
          return true;

        if (datProperty.ID == Guid.Empty)
          return true;

        return false;
      }
    }
    #endregion

    #region Initializing Controls

    /// <summary>
    /// Nothing is built for a change action when the data source template is read-only; otherwise
    /// the column overload does the work.
    /// </summary>
    public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt)
    {
      if (pPropertyAction == PropertyAction.Change && this.DataSourceTemplate.IsReadOnly)
      {
        return;
      }

      //BoundPropertyTemplate
      InitializeControls(pPropertyAction, this.DataProperty.Column, pShowPrompt);
    }

    //BoundPropertyTemplate
    protected virtual void InitializeControls(PropertyAction pAction, Column pColumn, bool pShowPrompt)
    {
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      // Sort and search actions get no controls at all, not even a prompt.
      if (pAction == PropertyAction.Sort || pAction == PropertyAction.Search)
        return;

      if (pShowPrompt)
      {
        // The prompt label is keyed "Prompt" plus the action, and gets order 10 when unset; value
        // controls get 20 and validators 30, so they land in that sequence.
        ControlInfo nLabelControl = CreateControl(typeof(Label), pColumn.Name + "Prompt", "Prompt" + pAction.ToString(), GetDotNetTemplatePosition(pAction).ToString());
        if (nLabelControl.Order == -1)
          nLabelControl.Order = 10;

        Label nLabel = (Label)nLabelControl.InnerControl;
        nLabel.Text = CalculateTitle();
        nLabel.ToolTip = pColumn.HelpInfo.ToolTip;
      }

      // View always builds a non-editable control; other actions ask IsReadOnly.
      if (pAction == PropertyAction.View)
      {
        CreateControl(pColumn, false, pAction);
        return;
      }

      bool enableControl = !IsReadOnly(pColumn, pAction);
      CreateControl(pColumn, enableControl, pAction);
    }

    protected override void AssignParentControl(IControlInfo pControl)
    {
      if (pControl == null)
        throw new ArgumentNullException("pControl");

      IPropertyTemplateContainer pc = this.ParentTemplate as IPropertyTemplateContainer;
      // Ties the control to the parent container's primary control; the parent template is
      // expected to implement IPropertyTemplateContainer.
      pControl.ParentControlID = pc.PrimaryControl.ID;
    }

    /// <summary>
    /// this method is intended to create the control to be added the 
    /// template
    /// Column Definition
    /// Column Definition
    /// </summary>
    /// <param name="pColumn"></param>
    /// <param name="pIsEditable"></param>
    /// <param name="pAction"></param>
    protected virtual ControlInfo CreateControl(Column pColumn, bool pIsEditable, PropertyAction pAction)
    {
      // The branch order decides the control type. A non-editable, non-binary column with
      // UseLabelAsNonEditable becomes a label, or a hyperlink if it has an email validation, even
      // when it is boolean or has a list. Otherwise binary gives an image, boolean a checkbox, and
      // an enabled list validation with MapListValidator a drop-down. Anything else gets a text
      // box.
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      ControlInfo retControl;

      if (!pIsEditable && this.Options.UseLabelAsNonEditable
          && pColumn.GwType.Value != GwType.Binary)
      {
        if (pColumn.Validations.ContainsOfType(typeof(EmailValidation)))
          retControl = CreateEmailHyperLink(pColumn.Name, pAction);
        else
          retControl = CreateLabel(pColumn.Name, pAction);
      }
      else if (pColumn.GwType.Value == GwType.Binary)
      {
        retControl = CreateImageControl(pColumn, pIsEditable, pAction);
      }
      else if(pColumn.GwType.Value == GwType.Boolean)
      {
        retControl = CreateCheckBoxControl(pColumn, pIsEditable, pAction);
      }
      else if (HasListOptions(pColumn) && this.Options.MapListValidator)
      {
        retControl = CreateDropDownControl(pColumn, pIsEditable, pAction);
      }
      else
      {
        retControl = CreateTextBoxControl(pColumn, pIsEditable, pAction);
      }

      // A null from a subclass override ends the method early.
      if (retControl == null)
        return null;

      // Value controls default to order 20, after the prompt label's 10.
      if (retControl.Order == -1)
        retControl.Order = 20;
      //object casting
      WebControl innerControl = retControl.InnerControl as WebControl;
      // ToolTip and validators need a WebControl, so any other inner control type throws.
      if (innerControl == null)
        throw new Exception("Innert control must be a WebControl");
      //

      innerControl.ToolTip = pColumn.HelpInfo.ToolTip;

      // Validators are only added or removed for the change action; view controls are left as
      // built.
      if (pAction == PropertyAction.Change)
      {
        this.ValidatorsCheck(pColumn, innerControl, pIsEditable);
      }

      return retControl;
    }

    /// <summary>
    /// Verifies the validations should be created or deleted
    /// </summary>
    /// <param name="pColumn"></param>
    /// <param name="pControl"></param>
    /// <param name="pIsEditable"></param>
    private void ValidatorsCheck(Column pColumn, WebControl pControl, bool pIsEditable)
    {
      // Handles two groups separately: repository validators and the one data-type validator. Each
      // group is created when its option is on and the control is editable, and deleted otherwise.
      // Turning an option off or making the field read-only removes validators left from an
      // earlier run.
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      if (pControl == null)
        throw new ArgumentNullException("pControl");

      if (Options.UseDbRepositoryValidators ==  true)
      {
        if (pIsEditable != false)
        {
          ValidatorsCreate(pColumn, pControl);
        }
        else
        {
          ValidatorsDelete(true, false);
        }
      }
      else
      {
        ValidatorsDelete(true, false);
      }

      if (Options.AddDataTypeValidator == true)
      {
        if (pIsEditable == true)
        {
          ValidatorsDataTypeCreate(pColumn, pControl);
        }
        else
        {
          ValidatorsDelete(false, true);
        }
      }
      else
      {
        ValidatorsDelete(false, true);
      }            
    }

    /// <summary>
    /// First flag removes every validator except the "DTypeVal" one; second removes only
    /// "DTypeVal". For example (true, false) drops required, range, list and regex validators but
    /// keeps the compare validator.
    /// </summary>
    protected void ValidatorsDelete(bool pCleanDbRepository, bool pCleanDataType)
    {
      //Remove validations
      //this code is an indication of bad OO Desgin
      //when saving the template, the template should pass the overwrite = true for it
      //Anyway, as the template cant handle it, we will take care of it manually here. :)

      for (int i = this.Controls.Count - 1; i >= 0; i--)
      {
        // Walks the list from the end, so if Delete takes an entry out of Controls, the entries
        // still to be visited keep their indices.
        IControlInfo cInfo = this.Controls[i];
        if (cInfo.InnerControl is BaseValidator)
        {
          if (cInfo.ControlKey == "DTypeVal" && !pCleanDataType)
            continue;

          if (cInfo.ControlKey != "DTypeVal" && !pCleanDbRepository)
            continue;

          cInfo.Delete();
        }
      }     
    }

    /// <summary>
    /// True exactly when GetListValidator finds an enabled list validation.
    /// </summary>
    private bool HasListOptions(Column pColumn)
    {
      if (pColumn == null)
      {
        throw new ArgumentNullException("pColumn");
      }

      if (GetListValidator(pColumn) != null)
        return true;

      return false;
    }

    /// <summary>
    /// Returns the first enabled ListValidation; disabled ones are ignored and null means none.
    /// </summary>
    protected virtual ListValidation GetListValidator(Column pColumn)
    {
      if (pColumn == null)
      {
        throw new ArgumentNullException("pColumn");
      }

      foreach (Validation validation in pColumn.Validations)
      {
        if (validation is ListValidation && validation.Enabled)
          return validation as ListValidation;

      }
      return null;
    }
    /// <summary>
    /// Only binary columns are accepted. The image binds ImageUrl, two-way only when editable, and
    /// is named after the column plus the action.
    /// </summary>
    protected virtual ControlInfo CreateImageControl(Column pColumn, bool pIsEditable, PropertyAction pAction)
    {
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      if (pColumn.GwType.Value != GwType.Binary)
        throw new ArgumentException("Create Image is only supported for Binary properties");

      //If a Label (Error Symbol) is created then we need to create
      //Therefore sending the following ID will be Valueall this
      //Controls are united and will appear as a sole line
      //
      string valueString = "Value" + pAction;

      // Every value control uses the key "Value" plus the action (e.g. "ValueView"), so whichever
      // type is chosen fills the same slot.
      ControlInfo imgControl = CreateControl(typeof(Image), pColumn.Name + pAction, valueString, GetDotNetTemplatePosition(pAction).ToString(), true);

      Image img = (Image)imgControl.InnerControl;

      SetDataBinding("ImageUrl", img, pIsEditable);
      
      img.ToolTip =  pColumn.HelpInfo.ToolTip;

      return imgControl;
    }
    /// <summary>
    /// Only boolean columns are accepted; the checkbox binds Checked and is disabled when not
    /// editable.
    /// </summary>
    protected virtual ControlInfo CreateCheckBoxControl(Column pColumn, bool pIsEditable, PropertyAction pAction)
    {
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      if (pColumn.GwType.Value != GwType.Boolean)
        throw new ArgumentException("CheckBoxes should be used only for Boolean Properties");

      //If a Label (Error Symbol) is created then we need to create
      //Therefore sending the following ID will be Valueall this
      //Controls are united and will appear as a sole line
      string valueString = "Value" + pAction;

      ControlInfo nControl = CreateControl(typeof(CheckBox), pColumn.Name + "CheckBox", valueString, GetDotNetTemplatePosition(pAction).ToString(), true);

      CheckBox checkBox = (CheckBox)nControl.InnerControl;

      SetDataBinding("Checked", checkBox, pIsEditable);
      checkBox.Enabled = pIsEditable;

      return nControl;      
    }
    /// <summary>
    /// Text boxes get sizing only for non-virtual string columns with a data length. A length of
    /// 2000 gives a multi-line box with Columns 35 and Rows 15 and no MaxLength. A length of 100
    /// gives MaxLength 100 and Columns 35, and a length of 10 gives MaxLength 10 and Columns 10.
    /// </summary>
    protected virtual ControlInfo CreateTextBoxControl(Column pColumn, bool pIsEditable, PropertyAction pAction)
    {
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      //If a Label (Error Symbol) is created then we need to create
      //Therefore sending the following ID will be Valueall this
      //Controls are united and will appear as a sole line
      string valueString = "Value" + pAction;

      ControlInfo nControl = CreateControl(typeof(TextBox), pColumn.Name + "TextBox", valueString, GetDotNetTemplatePosition(pAction).ToString(), true);

      TextBox textBox = (TextBox)nControl.InnerControl;

      int maxLength;
      if (pColumn.HasDataLength && UseMaxLength(pColumn.GwType.Value))
      {
        maxLength = GetMaxLength();
        if (MinLengthForMultiLine <= maxLength)
        {
          textBox.TextMode = TextBoxMode.MultiLine;
          textBox.Columns = TextBoxLength;
          textBox.Rows = MultiLineDefaultRowSize;
        }
        else
        {
          textBox.MaxLength = maxLength;
          if (maxLength <= TextBoxLength)
            textBox.Columns = maxLength;
          else
            textBox.Columns = TextBoxLength;
        }
      }

      // In the change action the format mask is left out, so the edit box binds the raw value
      // while view text uses the mask.
      bool useAlternateFormatMask = pAction == PropertyAction.Change;

      SetDataBinding("Text", textBox, pIsEditable, true, useAlternateFormatMask);
      textBox.Enabled = pIsEditable;

      return nControl;
    }
    /// <summary>
    /// Only columns with an enabled list validation are accepted; items come from that validation
    /// and the drop-down binds SelectedValue.
    /// </summary>
    protected virtual ControlInfo CreateDropDownControl(Column pColumn, bool pIsEditable, PropertyAction pAction)
    {
      if (!HasListOptions(pColumn))
      {
        throw new ArgumentException("DropDown can only be created if the Column Has List Options");
      }

      //If a Label (Error Symbol) is created then we need to create
      //Therefore sending the following ID will be Valueall this
      //Controls are united and will appear as a sole line

      string valueString = "Value" + pAction;

      ControlInfo nControl = CreateControl(typeof(DropDownList), pColumn.Name + "DropDownList", valueString, GetDotNetTemplatePosition(pAction).ToString(), true);

      DropDownList ddl = (DropDownList)nControl.InnerControl;

      FillDropDownItems(ddl, pColumn);

      SetDataBinding("SelectedValue", ddl, pIsEditable);
      ddl.Enabled = pIsEditable;

      return nControl;
    }

    /// <summary>
    /// Read-only label with a one-way Text binding that uses the format mask; its ID suffix "Label"
    /// is also used by the email hyperlink.
    /// </summary>
    private ControlInfo CreateLabel(string pName, PropertyAction pAction)
    {
      if (string.IsNullOrEmpty(pName))
        throw new ArgumentNullException("pName");

      string valueString = "Value" + pAction;

      ControlInfo nControl = CreateControl(typeof(Label), pName + "Label", valueString, GetDotNetTemplatePosition(pAction).ToString(), true);

      Label label = (Label)nControl.InnerControl;
      

      SetDataBinding("Text", label, false);

      return nControl;
    }

    /// <summary>
    /// An empty FormatMask is replaced by "mailto:{0}" and stored in Options, so it stays set. Text
    /// binds the raw address with the mask ignored. NavigateUrl then applies the mask, and passes
    /// false for clearing so the Text binding is kept.
    /// </summary>
    private ControlInfo CreateEmailHyperLink(string pName, PropertyAction pAction)
    {
      if (string.IsNullOrEmpty(pName))
        throw new ArgumentNullException("pName");

      string valueString = "Value" + pAction;

      ControlInfo nControl = CreateControl(typeof(HyperLink), pName + "Label", valueString, GetDotNetTemplatePosition(pAction).ToString(), true);

      HyperLink label = (HyperLink)nControl.InnerControl;

      if ( string.IsNullOrEmpty (this.Options.FormatMask))
      {
        Options.FormatMask = "mailto:{0}";
      }
      // text
      SetDataBinding("Text", label, false, true, true);
      SetDataBinding("NavigateUrl", label, false, false, false);

      return nControl;
    }

    private void FillDropDownItems(DropDownList pDropDown, Column pColumn)
    {
      if (pDropDown == null)
      {
        throw new ArgumentNullException("pDropDown");
      }

      if (pColumn == null)
      {
        throw new ArgumentNullException("pColumn");
      }

      // The list validation is assumed to exist; callers reach here only after HasListOptions
      // returned true.
      ListValidation listValidator = this.GetListValidator(pColumn);

      // An empty option list throws instead of producing an empty drop-down.
      if (listValidator.ListValues.Count == 0)
      {
        throw new ArgumentException("The Column List Validator does not contain any option which is not valid. Please Add Options to the validator to continue");
      }

      pDropDown.Items.Clear();

      // Nullable columns get a leading NullText item whose value is a fixed marker string, placed
      // before the real options.
      if (pColumn.IsNullable.Value)
      {
        ListItem itemNull = new ListItem(Options.NullText, "$$$ReplaceMeByNull$$$");
        pDropDown.Items.Add(itemNull);
      }

      foreach (ValidationListItem valListItem in listValidator.ListValues)
      {
        ListItem ddlItem = new ListItem(valListItem.Label, valListItem.Value);

        // Options flagged IsDefault start selected.
        if (valListItem.IsDefault)
          ddlItem.Selected = true;

        pDropDown.Items.Add(ddlItem);
      }
    }

    /// <summary>
    /// Should the columns is UseMaxLength
    /// </summary>
    /// <param name="pGwType"></param>
    /// <returns></returns>
    protected virtual bool UseMaxLength(GwType pGwType)
    {
      // Virtual properties and non-string types get no length-based sizing.
      if (IsVirtual)
        return false;

      if (pGwType == GwType.String)
        return true;

      return false;
    }

    protected virtual int GetMaxLength()
    {
      // Reads the length from DataProperty's column and throws when that column has no length
      // information; DataLength holds a nested nullable, hence the double Value.
      Column nDBColumn = DataProperty.Column;
      if (!nDBColumn.HasDataLength)
      {
        throw new Exception("Template Bug: This DataType '" + nDBColumn.GwType + " does not have length information!");
      }

      return nDBColumn.DataLength.Value.Value;
    }


    #endregion

    /// <summary>
    /// Check If's the control is visible for the action
    /// </summary>
    /// <param name="pAction"></param>
    /// <returns></returns>
    public virtual bool IsVisible(GwAction pAction)
    {
      // For insert, a non-virtual column using the database default auto-number is hidden when
      // DisablePK is set. For change, a non-virtual primary key is hidden under the same option.
      // Virtual properties skip both checks and go straight to the Include flags. Actions not
      // listed are visible.
      switch ( pAction )
      {
        case (GwAction.Insert):
          //if this is an auto number, the pk is disabled and 
          //this is a pk, then dont show it
          //
          if ( !DataProperty.IsVirtual)
          {
            if ( DataProperty.Column.AutoNumberType.Value == AutoNumberType.DatabaseDefaultAutoNumber &&
                 this.Options.DisablePK)
            { 
              //HideIt
              return false;
            }
          }
           return this.Options.IncludeInsert;

        case (GwAction.Change):

          //if this is an auto number, the pk is disabled and 
          //this is a pk, then dont show it
          //
          if ( !DataProperty.IsVirtual)
          {
            if ( DataProperty.Column.IsPrimaryKey &&  this.Options.DisablePK)
            { 
              //HideIt
              return false;
            }
          }
          return this.Options.IncludeChange;

        case (GwAction.Delete):
          return this.Options.IncludeDelete;

        case (GwAction.View):
          return this.Options.IncludeView;
      }

      return true;
    }



    /// <summary>
    /// Checks run in order: virtual, lookup, not writable, option not editable, view action, then a
    /// change on a database-default auto-number column. Any hit makes the control read-only. An
    /// editable column whose action is Insert passes all checks and returns false.
    /// </summary>
    protected virtual bool IsReadOnly(Column pColumn, PropertyAction pAction)
    {
      if(pColumn == null)
        throw new ArgumentNullException("pColumn");

      if (IsVirtual)
        return true;

      if (IsLookup)
        return true;

      if (DataProperty != null && !DataProperty.CanBeWrite)
        return true;

      if ( ! Options.IsEditable)
        return true;

      if (pAction == PropertyAction.View)
        return true;

      if (pAction == PropertyAction.Change &&
           pColumn.IsAutoNumber.Value == true && 
           pColumn.AutoNumberType.Value == AutoNumberType.DatabaseDefaultAutoNumber
         )
      {
        return true;
      }

      return false;
    }
    #region Data Bindings

    /// <summary>
    /// Short form: clears existing bindings and applies the format mask.
    /// </summary>
    protected virtual void SetDataBinding(string pPropertyName, IDataBindingsAccessor pControl, bool pTwoWayBinding)
    {
      SetDataBinding(pPropertyName, pControl, pTwoWayBinding, true, false);
    }

    protected virtual void SetDataBinding(string pPropertyName, IDataBindingsAccessor pControl, bool pTwoWayBinding, bool pClearPreviousBindings, bool pIgnoreFormatMask)
    {
      if (pControl == null)
        throw new ArgumentNullException("pControl");

      if (string.IsNullOrEmpty(pPropertyName))
        throw new ArgumentNullException("pPropertyName");

      // Reflection confirms the control has the named property and supplies its type for the
      // DataBinding; a missing property throws.
      PropertyInfo pi = pControl.GetType().GetProperty(pPropertyName);
      if (pi == null)
      {
        throw new ArgumentException(string.Format("Control '{0}'  does not contains Property '{1}'", pControl.GetType(), pPropertyName));
      }

      // Clearing is skipped only when a second binding must sit beside an earlier one, as in the
      // email hyperlink.
      if (pClearPreviousBindings)
        pControl.DataBindings.Clear();

      DataBinding nBinding = new DataBinding(pPropertyName, pi.PropertyType, EvalExpression(pControl as Control, pTwoWayBinding, pIgnoreFormatMask));

      pControl.DataBindings.Add(nBinding);
    }
    #endregion Data Bindings
    #region Validations
    protected virtual void ValidatorsCreate(Column pColumn, Control pControl)
    {
      //Check Args
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      // With no validations this returns before the control arguments are checked; lookups also
      // get no repository validators.
      if (pColumn.Validations.Count <= 0)
        return;

      if (pControl == null)
        throw new ArgumentNullException("pControl");

      if (String.IsNullOrEmpty(pControl.ID))
        throw new ArgumentException("pControl");

      if (IsLookup)
        return;

        ControlInfo valInfoReq;
        RequiredFieldValidator valReq;
        //Create Validations Based on Validators
        foreach (Validation validation in pColumn.Validations)
        {
          // A required validation becomes a RequiredFieldValidator named after the template plus
          // "_ReqVal" with key "ReqVal". Range, list and regex validations go to their
          // AddValidator overloads. Web mask validations are skipped, and any other validation
          // type throws.
          if (validation is RequiredValidation)
          {
            valInfoReq = CreateControl(typeof(RequiredFieldValidator),
                                        this.Name + "_ReqVal",
                                        "ReqVal", GetDotNetTemplatePosition(PropertyAction.Change).ToString());

            ValidatorSetBasicProperties(valInfoReq);
            valReq = (RequiredFieldValidator)valInfoReq.InnerControl;
            
            this.ValidatorMapBasicProps(validation, valReq, pControl);

            // Position is set again after the basic properties are mapped, keeping the validator
            // in the change-template slot.
            valInfoReq.PositionKey = GetDotNetTemplatePosition(PropertyAction.Change).ToString();
          }
          else if (validation is RangeValidation)
          {
            AddValidator((RangeValidation)validation, pControl);
          }
          else if (validation is ListValidation)
          {
            AddValidator((ListValidation)validation, pControl);
          }
          else if (validation is RegExValidation)
          {
            AddValidator((RegExValidation)validation, pControl);
          }
          else if (validation is WebMaskValidation)
          {
            continue;
          }
          else
          {
            throw new Exception("Validator Type not Supported. Type=" + validation.GetType());
          }
        }
    }

    /// <summary>
    /// This method is resposible for creating the validator which will validate the data type
    /// </summary>
    /// <param name="pColumn"></param>
    /// <param name="pControl"></param>
    protected virtual void ValidatorsDataTypeCreate(Column pColumn, Control pControl)
    {
      //Check Args
      if (pColumn == null)
        throw new ArgumentNullException("pColumn");

      if (pControl == null)
        throw new ArgumentNullException("pControl");

      if (String.IsNullOrEmpty(pControl.ID))
        throw new ArgumentException("pControl");

      //No data Type Validator, for WebCheckBox
      if (pColumn.GwType.Value == GwType.Binary)
        return;

      if (pColumn.GwType.Value == GwType.TimeSpan)
        return;

      if (pControl is CheckBox)
        return;

      if (pControl is Label)
        return;

      if (pControl is Image)
        return;

      string valControlId = pColumn.Name + "_DTypeVal";
      ControlInfo valsInfo = CreateControl(typeof(CompareValidator), valControlId, "DTypeVal", GetDotNetTemplatePosition(PropertyAction.Change).ToString());

      valsInfo.ExcludeAllControlProperties();
      if (valsInfo.Order == -1)
        valsInfo.Order = 30;

      CompareValidator cmpVal = (CompareValidator)valsInfo.InnerControl;

      cmpVal.ControlToValidate = pControl.ID;
      cmpVal.Operator = ValidationCompareOperator.DataTypeCheck;

      cmpVal.Type = this.GetValidatorDType(pColumn);

      // DataTypeErrorMsg is a format string: {0} receives the column name and {1} the validation
      // data type.
      cmpVal.ErrorMessage = string.Format(
                                            this.Options.DataTypeErrorMsg,
                                            pColumn.Name,
                                            cmpVal.Type
                                         );

      cmpVal.Text = Options.ErrorSymbol;
    }

    /// <summary>
    /// Strings, Guids and any unlisted GwType check as String and DateTime as Date. Numeric columns
    /// check as Integer for Int16, Int32, Int64 and Byte, and as Double for Double, Single and
    /// Decimal. Any other numeric .NET type also falls back to Integer.
    /// </summary>
    protected virtual ValidationDataType GetValidatorDType(Column pColumn)
    {
      if (pColumn == null)
      {
        throw new ArgumentNullException("pColumn");
      }

      if (pColumn.GwType.Value == GwType.String)
      {
        return ValidationDataType.String;
      }
      else if (pColumn.GwType.Value == GwType.Guid)
      {
        return ValidationDataType.String;
      }
      else if (pColumn.GwType.Value == GwType.DateTime)
      {
        return ValidationDataType.Date;
      }
      else if (pColumn.GwType.Value == GwType.Numeric)
      {
        Type nDotNetDataType = pColumn.DotNetType;
        if (nDotNetDataType == typeof(Int32) || nDotNetDataType == typeof(Int16) || nDotNetDataType == typeof(Int64) || nDotNetDataType == typeof(Byte))
        {
          return ValidationDataType.Integer;
        }
        else if (nDotNetDataType == typeof(Double) || nDotNetDataType == typeof(Single) || nDotNetDataType == typeof(Decimal))
        {
          return ValidationDataType.Double;
        }
        else
        {
          return ValidationDataType.Integer;//most common defaut
        }
      }
      else
      {
        return ValidationDataType.String;
      }
    }




    /// <summary>
    /// Throws unless the repository validation is valid and has a single-line message. It then
    /// points the ASP.NET validator at the control's ID and copies the message, with ErrorSymbol as
    /// the inline text.
    /// </summary>
    private void ValidatorMapBasicProps(Validation pGwValidator, BaseValidator pValidator, Control pControl)
    {
      if (pGwValidator == null)
        throw new ArgumentNullException("pGwValidator");

      if (pValidator == null)
        throw new ArgumentNullException("pValidator");

      if (pControl == null)
        throw new ArgumentNullException("pControl");

      if (!pGwValidator.IsValid)
        throw new ArgumentOutOfRangeException("Validator is not valid");

      if (string.IsNullOrEmpty(pGwValidator.ErrorMsgSingleLine))
        throw new Exception("The validator contains no required message.");

      pValidator.ControlToValidate = pControl.ID;
      pValidator.ErrorMessage = pGwValidator.ErrorMsgSingleLine;
      pValidator.Text = Options.ErrorSymbol;
    }

    /// <summary>
    /// One RangeValidator per range, all sharing the validation's name. IDs after the first get the
    /// loop index appended, so three ranges give ID, ID1 and ID2, each with its own From/To bounds.
    /// </summary>
    private void AddValidator(RangeValidation pRangeValidator, Control pControl)
    {
      if (pRangeValidator == null)
        throw new ArgumentNullException("pRangeValidator");

      if (pControl == null)
        throw new ArgumentNullException("pControl");

      int i = 0;
      foreach (ValidationRange range in pRangeValidator.Ranges)
      {
        ControlInfo valInfoRange = CreateControl(typeof(RangeValidator),
                                                 pRangeValidator.FullName,
                                                 "RangeValidator", GetDotNetTemplatePosition(PropertyAction.Change).ToString());

        ValidatorSetBasicProperties(valInfoRange);

        RangeValidator valRange = (RangeValidator)valInfoRange.InnerControl;
        ValidatorMapBasicProps(pRangeValidator, valRange, pControl);

        if (i > 0)
          valRange.ID += i.ToString();

        valRange.MinimumValue = range.From;
        valRange.MaximumValue = range.To;

        i++;
      }//foreach item
    }

    /// <summary>
    /// Validators default to order 30, after the prompt and value controls, and have all their
    /// control properties excluded.
    /// </summary>
    private static void ValidatorSetBasicProperties(ControlInfo pValidator)
    {
      if (pValidator == null)
        throw new ArgumentNullException("pValidator");
      //move to end
      if (pValidator.Order == -1)
        pValidator.Order = 30;

      pValidator.ExcludeAllControlProperties();
    }

    /// <summary>
    /// A list validation is enforced with a RegularExpressionValidator whose pattern lists the
    /// allowed values.
    /// </summary>
    private void AddValidator(ListValidation pValidator, Control pControl)
    {
      if (pValidator == null)
        throw new ArgumentNullException("pValidator");

      if (pControl == null)
        throw new ArgumentNullException("pControl");

      ControlInfo valInfoList = CreateControl(typeof(RegularExpressionValidator),
                                                pValidator.FullName,
                                                "ListValidator",
                                                GetDotNetTemplatePosition(PropertyAction.Change).ToString());

      ValidatorSetBasicProperties(valInfoList);

      RegularExpressionValidator valList = (RegularExpressionValidator)valInfoList.InnerControl;
      valList.ValidationExpression = GetRegularExpression(pValidator); ;
      ValidatorMapBasicProps(pValidator, valList, pControl);
    }

    /// <summary>
    /// A regex validation needs a non-empty expression, which is copied as the validator's pattern.
    /// </summary>
    private void AddValidator(RegExValidation pValidator, Control pControl)
    {
      if (pValidator == null)
        throw new ArgumentNullException("pValidator");

      if (String.IsNullOrEmpty(pValidator.Expression))
        throw new ArgumentException("The Validator is missing Regular Expression!");

      if (pControl == null)
        throw new ArgumentNullException("pControl");

      ControlInfo valInfoList = CreateControl(typeof(RegularExpressionValidator),
                                                pValidator.FullName,
                                                "RegExValidator",
                                                GetDotNetTemplatePosition(PropertyAction.Change).ToString());

      ValidatorSetBasicProperties(valInfoList);

      RegularExpressionValidator valReg = (RegularExpressionValidator)valInfoList.InnerControl;
      valReg.ValidationExpression = pValidator.Expression; ;
      ValidatorMapBasicProps(pValidator, valReg, pControl);
    }

    /// <summary>
    /// Joins item values with "|"; values "A", "B", "C" give "A|B|C". An empty list throws.
    /// </summary>
    private static string GetRegularExpression(ListValidation pValidator)
    {
      if (pValidator == null)
        throw new ArgumentNullException("pValidator");

      //Must contain at least 1 option, just in case though
      if (pValidator.ListValues.Count == 0)
        throw new ArgumentException("DbRepository Error: The List Validator {0} must contain at list 1 option.", pValidator.Name);

      string result = string.Empty;

      int i = 0;
      foreach (ValidationListItem item in pValidator.ListValues)
      {
        if (i > 0)
          result += "|";

        result += item.GetValue();

        i++;
      }
      return result;
    }
    #endregion

    #region evaluation
    /// <summary>
    /// Only valid for lookups with a data source template. Joins the template name, "_Get" and
    /// FullName with dots as underscores, so "OrdersGrid" and "Order.Customer.Name" give
    /// "OrdersGrid_GetOrder_Customer_Name".
    /// </summary>
    protected string BindingMethodName
    {
      get
      {
        if (!IsLookup)
        {
          throw new Exception("BindingMethodName should only be used with lookups");
        }

        if (this.DataSourceTemplate == null)
        {
          throw new Exception("No datasource template!");
        }
        return this.DataSourceTemplate.Name + "_Get" + this.FullName.Replace('.', '_'); ;
      }
    }

    protected virtual string EvalExpression(Control pControl, bool pTwoWayBinding, bool pIgnoreFormatMask)
    {
      if (pControl == null)
        throw new ArgumentNullException("pControl");

      string nEvalFunction;

      // A lookup binds to the generated helper, passing the row cast to the root object type, so
      // null segments show NullText instead of failing.
      if (IsLookup)
      {
        nEvalFunction = string.Format("{0} ( Container.DataItem as {1} )", this.BindingMethodName,DataSource.RootObject.FullName);
        return nEvalFunction;
      } 
      

      // Non-lookups use Bind for two-way and Eval otherwise, with the quoted entity name. The
      // quoted mask becomes a second argument only when a mask exists and isn't being ignored.
      string nMask = this.Options.FormatMask;
      string nEvalText = pTwoWayBinding ? "Bind" : "Eval";
      string text1 = Utils.Quote(this.DataEntity.Name);


      string nEvalFxn;

      if (string.IsNullOrEmpty(nMask) || pIgnoreFormatMask)
      {
        nEvalFxn = string.Format("{0}({1})", nEvalText, text1);
      }
      else
      {

        nMask = Utils.Quote(nMask);

        nEvalFxn = string.Format("{0}({1},{2})", nEvalText, text1, nMask);
      }

      return nEvalFxn;
    }
    #endregion

    /// <summary>
    /// ItemTemplate always comes from the view controls; EditItemTemplate from the change controls
    /// only when an edit or insert template is asked for. The sort expression is set only when
    /// sortable.
    /// </summary>
    private TemplateField GetTemplateField(bool pShowPrompt, bool pGenEditTemplate, bool GenInsertTemplate)
    {
      TemplateField result = new TemplateField();

      ConfigureItemStlye(result);

      result.HeaderText = CalculateTitle();

      result.ItemTemplate = this.GetTemplate(PropertyAction.View, pShowPrompt);

      if (pGenEditTemplate || GenInsertTemplate)
      {
        result.EditItemTemplate = this.GetTemplate(PropertyAction.Change, pShowPrompt);
      }

      if (this.IsSortable)
        result.SortExpression = this.GetSortingExpression();

      return result;
    }

    /// <summary>
    /// Column.GridHeader used when a grid is created
    /// </summary>
    /// <returns></returns>
    protected override string CalculateTitle()
    {

      // A title set manually is returned unchanged.
      if (!Options.TitleIsAutoCalculated)
      {
        return this.Options.Title;
      }

      string result = string.Empty;

      // Starts with the entity name, then a column's GridHeader replaces it in collections and its
      // Label elsewhere. Lookups get the parent reference name in front, e.g. "Customer" and
      // "Name" give "Customer Name". The result is stored back into Options.Title.
      if (IsBounded)
      {
        result = DataEntity.Name;
      }

      Column column = DataProperty.Column;
      if (column != null)
      {
        if (this.DataSourceTemplate.IsCollection)
        {
          result = column.GridHeader.Value;
        }
        else
        {
          result = column.Label.Value;
        }
      }

      if (IsLookup)
      {
        DataPropertyObjectReference dpRef = this.DataSource.GetParentDPRef(this);
        result = dpRef.Name + " " + result;
      }

      Options.Title = result;

      return Options.Title;
    }

    /// <summary>
    /// Every control made through this three-argument overload is marked Excluded.
    /// </summary>
    public override ControlInfo CreateControl(Type pType, string pControlNameSuggestion, string pControlKey)
    {
      if (pType == null)
        throw new ArgumentNullException("pType");

      ControlInfo result = base.CreateControl(pType, pControlNameSuggestion, pControlKey);
      result.Excluded = true;
      return result;
    }

    public override bool GenEditTemplate
    {
      get
      {
        // An edit template is needed when the data source allows change or insert, but never for a
        // virtual property.
        bool result = this.DataSourceTemplate.AllowChange || this.DataSourceTemplate.AllowInsert;

        if (IsBounded && DataProperty.IsVirtual)
          result = false;

        return result;
      }
    }


    #region Table
    //if this method is called more than otice, then 
    //issue a warning to force the template to think it is an
    //I wish we had this keyword or maybe I should think of another
    //implementation pattern
    private int _tplFieldCalls = 0;
    private TemplateField _tplField;

    /// <summary>
    /// Each read rebuilds the TemplateField from current options, passing false for insert so the
    /// edit template depends only on GenEditTemplate.
    /// </summary>
    public override TemplateField TemplateField
    {
      get
      {
        _tplFieldCalls++;

        _tplField = GetTemplateField(this.DataSourceTemplate.ShowPrompt, this.GenEditTemplate, false);
        return _tplField;
      }
    }
    #endregion


    /// <summary>
    /// Empty when sorting is off or the property is virtual. A column in a custom view sorts by
    /// that view's data source column property name; otherwise by RelativeName.
    /// </summary>
    public override string GetSortingExpression()
    {
      if (!Options.IsSortable)
      {
        return string.Empty;
      }

      Column column = DataProperty.Column;

      if (IsVirtual)
        return string.Empty;

      if( column.Table is CustomView )
      {
        CustomView view = column.Table as CustomView;
        DSColumn dsColumn = view.DataSource.GetDSColumn ( column );
        return dsColumn.PropertyName;
      }

      return this.RelativeName;
    }

    /// <summary>
    /// Callers must check sorting first, since this throws when it is off; an auto-calculated
    /// direction is recomputed on every call.
    /// </summary>
    public override string GetSortingDirection()
    {
      if(!Options.IsSortable)
        throw new Exception("Sorting Directoin can't be called when IsSortable is turned OFF");

      if (Options.SortDirectionIsAutoCalculated)
      {
        Options.SortDirection = CalculateSortingDirection();
      }

      return CnvSortDirection(Options.SortDirection);
    }

    /// <summary>
    /// Type.GetTypeCode reports Object for Nullable&lt;DateTime&gt;, so only non-nullable DateTime
    /// properties get descending order here.
    /// </summary>
    protected virtual PropertyTemplateSymbols.SortDirectionEnum CalculateSortingDirection()
    {
      if (Options.UseDescendingForDateTimes)
      {
        TypeCode typeCode = Type.GetTypeCode(DataProperty.PropertyType);
        if (typeCode == TypeCode.DateTime)
        {
          return PropertyTemplateSymbols.SortDirectionEnum.Descending;
        }
      }
      return PropertyTemplateSymbols.SortDirectionEnum.Ascending;
    }

    /// <summary>
    /// Check wether this property is sortable 
    /// 
    /// This templates supports sorting when it is 
    ///     - When the containing controls is sortable
    ///     - When there's no sorting for the property we don't generate sorting
    ///     - When the property is not virtual, the palceholder property must be set to sortable
    ///     - The column type is supported by the underline database
    /// </summary>
    public override bool IsSortable
    {
      get
      {

        // Only collections sort. A virtual property needs a manual, non-empty sorting expression.
        // Long strings, binary and unsupported types are rejected, and any type not listed in the
        // switch falls through as sortable.
        if (!this.DataSourceTemplate.IsCollection)
          return false;

        if (!Options.IsSortable)
        {
          return false;
        }

        if (this.DataProperty == null)
        {
          //something is wrong! 
          return false;
        }

        if (IsVirtual)
        {
          if (this.Options.SortingExpressionIsAutoCalculated)
          {
            return false;
          }

          if (string.IsNullOrEmpty(this.Options.SortingExpression))
          {
            return false;
          }
        }


        Column nColumn = DataProperty.Column;

        // DBTypes current database
        GwType nGwType = nColumn.GwType.Value;

        switch (nGwType)
        {
          case (GwType.Boolean):
          case (GwType.DateTime):
          case (GwType.Guid):
          case (GwType.Numeric):
            break;

          case (GwType.String):
            if (nColumn.DataLength.Value > MinLengthForMultiLine && nColumn.DataLength != null)
              return false;
            break;

          case (GwType.Unsupported):
          case (GwType.Binary):
            return false;
        }

        return true;
      }
    }

    /// <summary>
    /// Always true for this template, which is why IsLookup and CalculateTitle treat it as bound.
    /// </summary>
    public override bool IsBounded
    {
      get
      {
        return true;
      }

    }

    /// <summary>
    /// Reads straight from the column, so it needs a data property to exist.
    /// </summary>
    public GwType GwType
    {
      get
      {
        return this.DataProperty.Column.GwType.Value;
      }
    }

    /// <summary>
    /// Mirrors the sortable option, not the IsSortable calculation.
    /// </summary>
    public bool IsSearchable
    {
      get
      {
        return this.Options.IsSortable;
      }
    }


    /// <summary>
    /// Requires the inclusion option and a data source template with a template container property.
    /// </summary>
    public override bool HasTemplateField
    {
      get
      {
        if (!Options.IsIncludedInGeneration)
          return false;

        if (!this.DataSourceTemplate.HasTemplateContainerProperty)
          return false;

        return true;
      }
    }


    /// <summary>
    /// Beyond the base check, Edit needs GenEditTemplate and View needs IncludeView; any other
    /// field template is disabled.
    /// </summary>
    public override bool IsDotNetTemplateEnabled(DotNetFieldTemplate pDotNetTemplate)
    {
      bool isEnabled = base.IsDotNetTemplateEnabled(pDotNetTemplate);
      if (!isEnabled)
        return false;

      if (pDotNetTemplate == DotNetFieldTemplate.Edit && GenEditTemplate)
        return true;

      if (pDotNetTemplate == DotNetFieldTemplate.View && this.Options.IncludeView)
        return true;

      return false;
    }

    public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
    {
      ValidationResult result = new ValidationResult();

      // A missing data property is reported as an error and ends validation.
      if (DataProperty == null)
      {
        result.AddError(this, "The DataProperty associated with this Bound Property Template could not be found.");
        return result;
      }

      // A nullable boolean column gives a warning and returns at once, so base validation is
      // skipped for it.
      if (DataProperty.Column.GwType.Value == GwType.Boolean &&
         DataProperty.Column.IsNullable.Value)
      {
        result.AddWarning(this, string.Format("Template does not support a Nullable Boolean using a" +
                                              " Checkbox. Workaround: Go to the Database Repository column [{0}]" +
                                              " and  remove the IsNullable property.",
                                               this.DataProperty.Column.Name));
        return result;
      }


      return base.Validate(pRecursive, pFullValidation);
    }

    //returns the first text box it find

    //EditControl
    public override IControlInfo PrimaryControl
    {
      get
      {
        // Prefers the first text box, including subclasses, so AssignParentControl in child
        // templates attaches to it; otherwise falls back to the base choice.
        IControlInfo nControl = GetControlByType(typeof(TextBox));
        if (nControl != null)
          return nControl;


        return base.PrimaryControl;
      }
    }

    //
    //EditControl
    public virtual IControlInfo GetControlByType(Type pType)
    {
      // Returns the first control whose inner control is an instance of the type, subclasses
      // included, or null.
      if (pType == null)
        throw new ArgumentNullException("pType");

      foreach (IControlInfo control in this.Controls)
      {
        if (pType.IsInstanceOfType(control.InnerControl)) // a date picker is a text box too
          return control;
      }

      return null;
    }

  }
}
