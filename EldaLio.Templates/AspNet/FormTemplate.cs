using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization; 
using System.Windows.Forms;

using EldaLio;
using EldaLio.Framework;
using EldaLio.Framework.Symbols ;
using EldaLio.Framework.Generic ;
using EldaLio.Utils ;
using EldaLio.Framework.Templates ;
using EldaLio.Framework.DBRepository ;
using EldaLio.Framework.Prj ;
using EldaLio.WizardEngine;
using EldaLio.Web.Util;

namespace EldaLio.Templates.AspNet
{
	using Utils = EldaLio.Framework.Utils;
	/// <summary>
	/// The Form Template is a specialized Template that will generate the usual 
	/// FormView / DetailsView Combo Template back end. DetailsView and FormView 
	/// implement the same event model, so the FormTemplate can be generated in the 
	/// same way with small enhancements for each of the cases. 
	/// </summary>
	[Template ("Form", "Form Template", "Form", DataEntityType=DataEntityType.FirstNode, 
		SingleInstance=false, CollectionPreference=CollectionPreference.GenOnlyNested,
		SymbolObjectType=typeof(FormTemplateSymbols), ParentTemplate=typeof(AspxPageTemplate))]
	public class FormTemplate :  DataSourceTemplate, 
			 IPropertyTemplateContainer
	{
		#region Fields

		// Control in charge of defining the Form.
		private ControlInfo _formInfo ;
		// Behaviour for the Form (DetailsView or FormView).
		private IFormHelper _formHelper ;
		// Property holding the current Action.
		private ClassProperty _actionProperty ; 
		// Container for the Actions
		private FormActionsPropertyTemplate _formActions ; 
		// Flag indicating in process of Refresh (since that means that we want to re-populate the controls and not do updates)
		private ClassObject _fieldRefresh = new ClassObject ("isRefreshing", "bool") ;

		#endregion Fields 
		#region Constructors

		public FormTemplate() : base()
		{
           
		}

		public FormTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate)
		{

		}

		#endregion Constructors 

		protected override ISymbolObject CreateSymbolObject()
		{
			return new FormTemplateSymbols(Symbols, this) ; 
		}

		#region Properties

		/// <summary>
		/// Helper Property that Retrieves the Form Template Options
		/// </summary>
		public FormTemplateSymbols Options
		{
			get
			{
				return SymbolsObject as FormTemplateSymbols  ; 
			}
		}

		/// <summary>
		/// Helper property that ensures that the correct typed list is returned.
		/// </summary>
		public EntityList<DataSourceTemplate> OtherDataSourcesTemplates
		{
			get
			{
				EntityList<DataSourceTemplate> _returnValue = new EntityList<DataSourceTemplate>();
				foreach ( BaseTemplate _template in UIItem.Templates)
					if ( _template.IsIncludedInGeneration && _template != this && _template is DataSourceTemplate && _template.IsValid)
					{
						DataSourceTemplate _ds = _template as DataSourceTemplate ; 
						if ( _ds.DataSource.RootObject == DataSource.RootObject )
							_returnValue.Add (_ds) ; 
					}

				return _returnValue ; 
			}
		}
		/// <summary>
		/// Helper to get access to the Action Property which defines the Current Action.
		/// </summary>
		public ClassProperty ActionProperty
		{
			get
			{
				return _actionProperty ; 
			}
		}

		public override string TemplateContainerProperty
		{
			get
			{
                if (!HasTemplateContainerProperty)
                {
                    throw new NotSupportedException("FormView does not support Template Container");
                }

				return "Fields"; 
			}
		}

        public override bool HasTemplateContainerProperty
        {
            get
            {
                return Options.FormType == FormTemplateSymbols.FormTypeEnum.FormView  ? false : true;
            }
        }

		#endregion Properties 

		#region Methods



		#region IActionContainerTemplate Members

		public override void InitializeTemplates()
		{
			base.InitializeTemplates();
			if (Project.IsLoading)
				return;
			EnsureFormActionsTemplate();
		}

		public FormActionsPropertyTemplate FormActions
		{
			get
			{
				EnsureFormActionsTemplate();
				return _formActions;
			}
		}

		private void EnsureFormActionsTemplate()
		{
			if (_formActions == null || _formActions.IsDeleted)
			{
				foreach (BaseTemplate template in TemplatesUnOrdered)
				{
					if (template is FormActionsPropertyTemplate)
					{
						_formActions = (FormActionsPropertyTemplate)template;
						return;
					}
				}
				_formActions = (FormActionsPropertyTemplate)TemplateFactory.Current.Create(typeof(FormActionsPropertyTemplate), 
					this);
				if (_formActions == null)
				{
					throw new Exception("Form Action container could not be created!");
				}
			}
		}

		#endregion IActionContainerTemplate Members

		/// <summary>
		/// Form Template needs of a Valid Primary Key on the Underlying DataSource.If the Validation does not find
        /// a Primary Key then will return an error.
		/// </summary>
		public override KeyRequirement KeyRequirement
		{
			get
			{
				return KeyRequirement.Required;
			}
		}

		/// <summary>
		/// All the Property Templates (and not only the ones attached to the Form) are added on the Item Template in the Form. Important
		/// to be able to use the CreateFormFields method for DetailsView and FormView.
		/// </summary>
		/// <param name="pTemplateField"></param>
		public override void AddTemplateField(TemplateField pTemplateField)
		{
			if (pTemplateField == null)
				return ; 

			_formHelper.AddTemplateField(pTemplateField);
		}


		/// <summary>
		/// Logic will make the form readonly if not insert, change nor delete are allowed.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				if  (AllowChange  || AllowDelete || AllowInsert )
					return false; 

				return true ;  
			}
		}

		public override SortType SortType
		{
			get
			{
				return SortType.None; 
			}
		}

		public override bool IsCollection
		{
			get
			{
				return false ;
			}
		}

		public override bool ShowPrompt
		{
			get
			{
				return _formHelper.ShowPrompt;
			}
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			_formHelper = CreateFormType() ; 
			if (!Project.IsLoading)
				_formHelper.CreateFormFields();
		}

		#region ITemplate Members

		public override void InitializeAutoCalculatedSymbols()
		{
			base.InitializeAutoCalculatedSymbols();
			if (Options.FormTitleIsAutoCalculated)
			{
				if ( DataSource != null )
					Options.FormTitle = DataSource.RootObject.Name ; 
				else
					Options.FormTitle = Item.Name ; 
			}
		}

		#endregion ITemplate Members

		protected override void PreGenerate()
		{
			// Is generating the Tag so that we have the right name. FormTemplate has a special code
			// generation behavior since it extends beyond just setting the tags (due to the DetailsView
			// or FormView nature). 
			if (_formHelper== null)
				CreateControls() ; 

			EnsureFormActionsTemplate();
			base.PreGenerate();
			if (DataSource != null && DataSource.RootObject != null)
				_formInfo.Name = "Form" + DataSource.RootObject.Name ;  
			_formHelper.ConfigureForm() ; 
		}

        /// <summary>
        /// Changes the Variable _isRefreshing when is refreshing so then it would exit without doing real
        /// update.
        /// </summary>
        /// <returns></returns>
		protected override Method GenRefreshWithParams()
		{
            Method _method = base.GenRefreshWithParams();
            if (_method == null)
                return null;

			CodeBlock _cb = _method.MethodSource["BeforeValidate"] ; 
			_cb.Add("if (!{0})", _fieldRefresh.Name); 
            _cb.OpenBracket() ; 

             
            _cb = _method.MethodSource["AfterValidate"];
            _cb.CloseBracket();

			return _method ; 
		}

		protected override void Generate()
		{
			if (!IsValid)
				return ; 
			GenActionProperty() ; 
			PageTemplate.AtPageLoadNotPostBack.AddIfNotNull(GenFieldPriming()); 
			GenFormUpdating() ; 
			GenFormDeleting() ;
			GenFormItemCommand() ; 
			GenRefresh() ; 
			GenFormModeChanging() ; 
			base.Generate();
		}



		protected override void PostGenerate()
		{
			_formHelper.PostGenerate();
			base.PostGenerate();
		}

		/// <summary>
		/// Generates the TemplateBuilder using the Information from the FormView / DetailsView. Performs some Specific substitution in order
		/// to get the right tag.
		/// </summary>
		/// <param name="pControls"></param>
		/// <returns></returns>
        protected TemplateBuilder GetTemplate(List<IControlInfo> pControls)
		{
			TemplateBuilder _tb = GetEmptyTemplate() ; 
			CodeBlock _cb = new CodeBlock ("ViewAction", "View Action") ; 
			foreach ( IControlInfo  _ci in pControls )
			{
				_cb.Add ( _ci.Convert() ) ; 
				_cb.Add ("&nbsp;") ; 
			}
			_tb.SetTagInnerText(_cb.Source);
			return _tb ; 
		}


		/// <summary>
		/// Generates the property containing the current action.
		/// </summary>
		protected virtual void GenActionProperty()
		{
			_actionProperty = new ClassProperty ( "Action", "Action", "string", true, true) ; 
			_actionProperty.HasPrivateField = false ; 
			_actionProperty.GetterCode = @"if ( ViewState[""Action""] == null ) return null;" + System.Environment.NewLine ; ; 
			_actionProperty.GetterCode+= @"return ViewState[""Action""].ToString();"; 
			_actionProperty.SetterCode = @"if ( ViewState[""Action""] == null || ViewState[""Action""].ToString() != value) " + Environment.NewLine; 
			_actionProperty.SetterCode+= "{" + Environment.NewLine ; 
			_actionProperty.SetterCode+= @"  ViewState[""Action""] = value ;" + Environment.NewLine ; 
			_actionProperty.SetterCode+= PrimaryControl.Name + "_ActionChanged(value);" + Environment.NewLine ; 
			_actionProperty.SetterCode+= "}" + Environment.NewLine ; 
			cBuilder.Properties.Add ( _actionProperty ) ; 
			if ( Options.FormBinding == FormTemplateSymbols.FormBindingEnum.QueryString )
			{
				CodeBlock _cb = PageTemplate.AtPageLoadNotPostBack ; 
				_cb.Add (@"if (string.IsNullOrEmpty(Request.QueryString[""Action""]))" ) ; 
				_cb.Add (@"  Action = ""Insert"" ;" ) ; 
				_cb.Add ("else") ; 
				_cb.Add (@"  Action = Request.QueryString[""Action""];" ) ; 
			}
		}

		/// <summary>
		/// Overrides this method in order to feed the appropiate mechanism for selecting the object depending on the
		/// options that the template has defined.
		/// </summary>
		/// <returns></returns>
		protected override Method GenObjectSelecting()
		{
			Method _method = base.GenObjectSelecting();
			switch (Options.FormBinding)
			{ 
				case FormTemplateSymbols.FormBindingEnum.QueryString		:
					_method.MethodSource.AddIfNotNull (ObjectSelectingQueryBinding()); 
					break ; 
				case FormTemplateSymbols.FormBindingEnum.RelatedTemplate	:
					_method.MethodSource.AddIfNotNull(ObjectSelectingRelatedTemplate()) ; 
					break ; 
				case FormTemplateSymbols.FormBindingEnum.Custom				:
					_method.MethodSource.AddIfNotNull(ObjectSelectingCustom()) ; 
					break ; 
				default														:
					throw new Exception ("Unknown Binding Type: " + Options.FormBinding) ; 
			}

			return _method ; 
		}

		/// <summary>
		/// Generates Code for when configuring for the Management of Query Strings.
		/// </summary>
		/// <returns></returns>
		private CodeBlock ObjectSelectingQueryBinding()
		{
			CodeBlock _cb = new CodeBlock ("QueryBinding", "QueryString Binding Technique") ; 
			_cb.AddComment ("Special Insert behaviour. Redirect to a dummy method so the current object can be used.") ; 
			_cb.Add("if ( {0} == {1} || {0} == {2}  )" , 
				_actionProperty.Name, Utils.Quote("Insert"), Utils.Quote("Change_Dummy"))   ; 
			_cb.OpenBracket() ; 
			_cb.Add("{0}.SelectMethod = \"Dummy\";", ObjectDataSource.ID)   ; 
			_cb.Add("{0}.InputParameters.Clear();", ParameterEventArgs) ; 
			_cb.Add("{0}.InputParameters.Add({1},{2});" , ParameterEventArgs, 
				Utils.Quote(Utils.GetParameterName(DataSource.RootObject.Name )), BOPropertyName); 
			_cb.CloseBracket() ; 
			return _cb ; 
		}

		/// <summary>
		/// Generates the code block in order to support binding via another template.
		/// </summary>
		/// <returns></returns>
		private CodeBlock ObjectSelectingRelatedTemplate()
		{
			CodeBlock _cb = new CodeBlock ("QueryBinding", "RelatedTemplate Binding Technique") ; 
			_cb.AddComment ("Form Using Related Template object binding.") ; 
			_cb.Add("if ( {0} != null)" , BOPropertyName )  ; 
			_cb.OpenBracket() ; 
			_cb.Add("{0}.SelectMethod = \"Dummy\";", ObjectDataSource.ID)   ; 
			_cb.Add("{0}.InputParameters.Clear();", ParameterEventArgs) ; 
			_cb.Add("{0}.InputParameters.Add({1},{2});" , ParameterEventArgs, 
				Utils.Quote(Utils.GetParameterName(BOClassName)), BOPropertyName); 
			_cb.CloseBracket() ; 
			return _cb ; 
		}

        /// <summary>
        /// Generates the code block in order to support custom binding
        /// </summary>
        /// <returns></returns>
		private CodeBlock ObjectSelectingCustom()
		{
			CodeBlock _cb = new CodeBlock ("CustomBinding", "Custom Binding Technique") ; 
			_cb.AddComment ("Form Using Custom Binding technique.") ;
			_cb.AddUser ("CustomBinding", "Custom Binding (place here code to retrieve or return the object)") ; 
			_cb.Add( "return {0};", Options.RelatedBO.Name) ; 
			return _cb ; 
		}


        /// <summary>
        /// Generates code in order to define the Object Updating mechanism. On this case Updates are always executed
        /// by the ObjectDataSource by passing a Method (instead of the Command for updates as it was in the old version).
        /// </summary>
        /// <returns></returns>
		protected override Method GenObjectUpdating()
		{
			Method _method = base.GenObjectUpdating();
			if (_method == null)
				return null  ;

			CodeBlock _cb = _method.MethodSource  ; 
			
			if ( AllowInsert )
			{
				_cb.LineBreak();
				_cb.AddComment ("Form Template : Specific Actions"); 
				_cb.Add ( @"switch ( {0} ) ", ActionProperty.Name); 
				_cb.OpenBracket () ; 
				_cb.Add(@"case {0} : ", Utils.Quote("Insert")) ; 
				_cb.Add ( @"  {0}.UpdateMethod = {1} ;" , ObjectDataSource.ID , 
					Utils.Quote("Insert")); 
				_cb.AddUser("BeforeInsert", "Before Insert") ; 
				_cb.Add ( @"  break;"); 
				_cb.CloseBracket () ; 
			}
			return _method ; 
		}
		/// <summary>
		/// Generates the ObjectDataSource Select Parameters.
		/// </summary>
		protected override void  ConfigureDataSource()
		{
			base.ConfigureDataSource();
			if (DataSource != null )
			{
				ObjectDataSource.MaximumRowsParameterName= String.Empty ;
				ObjectDataSource.SelectMethod = "Fetch" ; 
				foreach (  Column _column in DataSource.Table.PrimaryKey.GetColumns() )
				{
					QueryStringParameter _param = new QueryStringParameter ( Utils.GetParameterName(_column.Name), _column.Name) ; 
					_param.Type = Type.GetTypeCode(_column.DotNetType) ; 
					ObjectDataSource.SelectParameters.Add ( _param );
				}
			}
				
		}
		/// <summary>
		/// Implements the validation required by the Form Template.
		/// </summary>
		/// <param name="pRecursive"></param>
		/// <param name="pFullValidation"></param>
		/// <returns></returns>
		public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
		{
			ValidationResult _returnValue= base.Validate (pRecursive, pFullValidation); 
			if ( DataSource != null && DataSource.RootObject != null && DataSource.Table != null)
			{
				if ( DataSource.Table.PrimaryKey == null )
					_returnValue.AddError (this, @"A Form Template can not be used for Entities without Primary Key!"); 
                if ( Options.FormType == null )
                    _returnValue.AddError ( this, "Form Type Unknown is not a valid value.");
                if ( PropertyTemplatesUnOrdered.Count == 0 )
                    _returnValue.AddWarning ( this, "This Form has no Property Templates bound.") ; 
                if (ActionsUnOrdered.Count == 0)
                    _returnValue.AddWarning(this, "Form has no defined Actions. It needs at least 1 action Template.");
                else if (AllowChange || AllowInsert)
                {
                    if (GetActionTemplate("Update") == null)
                        _returnValue.AddError(this, "An Editable form requires the OK (Save) Template and currently it's missing.");
                    if (GetActionTemplate("Cancel") == null)
                        _returnValue.AddError(this, "An Editable form requires the Cancel Template and currently it's missing.");
                }


                if (Options.FormBinding == FormTemplateSymbols.FormBindingEnum.RelatedTemplate)
                {
                    if (Options.RelatedBO == null)
                        _returnValue.AddError(this, "The Related Template has not been selected");
                    else
                    {
						if ( ! Options.RelatedBO.AllowSelect )
							_returnValue.AddError (this, "The Related Template does not include a Select Action. Please add " +
								"the Select Action to the " + Options.RelatedBO.Name + " template.") ; 
                        if (Options.RelatedBODefaultChange && !AllowChange)
                            _returnValue.AddError(this, "The Form Template has an invalid Configuration. The  [Use Change as Default Action]" +
                                " is turned ON while the Change Action is not present. Please change the Form Template Options to fix this" +
                                " validation error. ");
                    }
                        
                }

			}
			return _returnValue ; 
		}

        /// <summary>
        /// Generates the FormLevel event for Updating.
        /// </summary>
		private void GenFormUpdating()
		{
			if ( IsReadOnly )
			{ 
				PrimaryControl.InnerControl.SetAttribute("OnItemUpdating", null ) ; 
				return; 
			}
			Method _itemUpdating = CreateMethod ( PrimaryControl, "ItemUpdating",Options.FormType + "UpdateEventArgs", Options.FormType + "UpdateEventHandler") ; 
            _itemUpdating.MethodSource.Add("{0}_Refresh({1}.NewValues);", this.Name, _itemUpdating.Parameters[1].Name);
            _itemUpdating.MethodSource.Add("if ({0})", _fieldRefresh.Name);
            _itemUpdating.MethodSource.OpenBracket();
            _itemUpdating.MethodSource.Add("{0}.Cancel = true;", _itemUpdating.Parameters[1].Name);
            _itemUpdating.MethodSource.Add("return;", _itemUpdating.Parameters[1].Name);
			_itemUpdating.MethodSource.CloseBracket() ; 
			_itemUpdating.MethodSource.Add("{1}.Cancel = !{0}.IsValid ;", BOFieldName , _itemUpdating.Parameters[1].Name) ; 
			// the data source saves the BO its Updating handler hands on (the form's keys name read-only properties), then
			// the form stays on the saved object, as after the form's own update (ModeChanging)
			_itemUpdating.MethodSource.Add("if ( {0}.Cancel ) return;", _itemUpdating.Parameters[1].Name);
			_itemUpdating.MethodSource.Add("{0}.Cancel = true;", _itemUpdating.Parameters[1].Name);
			_itemUpdating.MethodSource.Add("{0}.Update();", ObjectDataSource.ID);
			_itemUpdating.MethodSource.Add(@"if ( Page.IsValid ) Action = ""Change_Dummy"";");
		}

		/// <summary>
		/// Generates the FormLevel event for Deleting: the data source deletes the BO (see GenFormUpdating).
		/// </summary>
		private void GenFormDeleting()
		{
			if ( IsReadOnly || !AllowDelete )
			{
				PrimaryControl.InnerControl.SetAttribute("OnItemDeleting", null ) ;
				return;
			}
			Method _itemDeleting = CreateMethod ( PrimaryControl, "ItemDeleting", Options.FormType + "DeleteEventArgs", Options.FormType + "DeleteEventHandler") ;
			_itemDeleting.MethodSource.Add("{0}.Cancel = true;", _itemDeleting.Parameters[1].Name);
			_itemDeleting.MethodSource.Add("if ( {0} != null ) {1}.Delete();", BOPropertyName, ObjectDataSource.ID);
		}

        /// <summary>
        /// Generates Refresh within the PreRender Event---otherwise the refresh done before wasn't taking effects somehow.
        /// This decreases performance a bit but corrects some issues that might exists.
        /// </summary>
        /// <returns></returns>
        protected override Method GenPreRender()
        {
            Method _returnValue = base.GenPreRender();
            _returnValue.MethodSource["Postback"].Add("{0}_Refresh();", this.Name); 
            return _returnValue;
        }


        /// <summary>
        /// Generates the implementation for ItemCommand so that the form adjusts to changes in the
        /// Current Action.
        /// </summary>
        /// <returns></returns>
		protected virtual Method GenFormItemCommand()
		{
			if ( IsReadOnly )
			{ 
				PrimaryControl.InnerControl.SetAttribute("OnItemCommand", null ) ; 
				return null ; 
			}
			Method _itemCommand = CreateMethod ( PrimaryControl, "ItemCommand", Options.FormType + "CommandEventArgs", Options.FormType + "CommandEventHandler") ; 
			CodeBlock _cb = GetBasicCommandCB ( _itemCommand.Parameters [1].Name, "Cancel") ; 
			_cb["InsideAction"].AddIfNotNull(Navigation.GenFinishCall()); 
			_itemCommand.MethodSource.Add ( _cb ); 
			_itemCommand.MethodSource.Add( GetActionCommand (_itemCommand.Parameters [1].Name, "Change"	)) ; 
			_itemCommand.MethodSource.Add( GetActionCommand (_itemCommand.Parameters [1].Name, "View"		)) ; 
			_itemCommand.MethodSource.Add( GetActionCommand (_itemCommand.Parameters [1].Name, "Delete"	)) ; 
			_itemCommand.MethodSource.Add( GetActionCommand (_itemCommand.Parameters [1].Name, "Insert"	)) ; 

			return _itemCommand;
		}

        /// <summary>
        /// Generates the code block with the pluggin for the Action to be executed. The only
        /// special action right this moment is Insert where it is neccesary to leave the current 
        /// page in initial state so that the object is really instantiated.
        /// </summary>
        /// <param name="pParameter"></param>
        /// <param name="pAction"></param>
        /// <returns></returns>
		private CodeBlock GetActionCommand (string pParameter, string pAction)
		{
			if ( string.IsNullOrEmpty(pAction) )
				throw new ArgumentNullException ( "pAction") ; 
			CodeBlock _returnValue = GetBasicCommandCB (pParameter, pAction ) ; 
			if ( pAction == "Insert" )
                _returnValue["InsideAction"].Add (@"Response.Redirect( Page.AppRelativeVirtualPath + ""?Action=Insert"");" ) ; 
			else
				_returnValue ["InsideAction"].Add ( @"Action = {0};" , Utils.Quote(pAction)) ; 
			return _returnValue ; 
		}

        /// <summary>
        /// Generates the basic structure for the Item Command.
        /// </summary>
        /// <param name="pParameter"></param>
        /// <param name="pAction"></param>
        /// <returns></returns>
		protected virtual CodeBlock GetBasicCommandCB ( string pParameter, string pAction)
		{
			if ( string.IsNullOrEmpty(pParameter) )
				throw new ArgumentNullException ("pParameter") ; 
			if ( string.IsNullOrEmpty(pAction) )
				throw new ArgumentNullException ("pAction") ; 
			CodeBlock _returnValue = new CodeBlock ("Action"+pAction, "Item Command x Action" ) ; 
			_returnValue.Add(@"if ( {0}.CommandName == {1} ) " , pParameter, Utils.Quote (pAction)) ; 
			_returnValue.OpenBracket() ; 
			_returnValue.AddUser("InsideAction", "Inside the " + pAction + " Action."); 
            _returnValue.CloseBracket();
            _returnValue.LineBreak();
			return _returnValue ; 
		}

        /// <summary>
        /// Generates the common Refresh code to refresh the Items inside the FormView. This also
        /// can be called via the Form Temlate API.
        /// </summary>
        /// <returns></returns>
		protected virtual Method GenRefresh()
		{
			Method _method = new Method(this, "Refresh"); 
			_method.Accessibility = Accessibility.Public; 
			_method.Help.Summary = "Call this method to update the BO with the values contained in the Container (GridView,detailsview, etc)" ; 
			cBuilder.Objects.Add(_fieldRefresh);
			CodeBlock _methodCode = _method.MethodSource ; 
			if ( Options.FormBinding == FormTemplateSymbols.FormBindingEnum.RelatedTemplate)
			{
				_methodCode.LineBreak() ; 
				_methodCode.AddComment ( "Form Binding Related Template : Update the Form" ) ;
                _methodCode.Add ("if ( {0}.CurrentMode != null )", PrimaryControl.Name);
                _methodCode.OpenBracket(); 
                if (Options.RelatedBODefaultChange)
                {
                    _methodCode.Add(@"if ( {0}.CurrentMode == {1}Mode.ReadOnly )", PrimaryControl.Name, Options.FormType.ToString () ) ; 
                    _methodCode.OpenBracket(); 
                    _methodCode.Add("{0}.ChangeMode({1}Mode.Edit);", PrimaryControl.Name,Options.FormType.ToString () ) ; 
                    _methodCode.CloseBracket(); 
                }
                _methodCode.Add("{0}.DataBind();", PrimaryControl.Name);
                _methodCode.Add("return;");
                _methodCode.CloseBracket() ; 

			}
			else
			{
				_methodCode.Add(@"if ( {0}.CurrentMode != {1}Mode.Edit ) return;", 
					PrimaryControl.Name, Options.FormType.ToString()) ; 
				_methodCode.Add(@"{0} = true;", _fieldRefresh.Name);
				_methodCode.Add ( "{0}.UpdateItem(false);" , PrimaryControl.Name) ; 
				_methodCode.Add(@"{0} = false;", _fieldRefresh.Name);
			}

			cBuilder.Methods.Add( _method) ; 
			return _method ; 

		}

        /// <summary>
        /// Ensures that the Rebind is cancelled when this is a real update and not just a refresh.
        /// </summary>
        /// <returns></returns>
		protected override CodeBlock GetCommonDataSourceAction()
		{
			CodeBlock _refreshCheck= new CodeBlock(this, 
				"Checks Refresh", 
				"Checks for Refresh (instead of real update)");
			_refreshCheck.AddComment("Checks if this is a real update or just a refresh");
			_refreshCheck.Add(@"if ( {0} ) ",_fieldRefresh.Name);
			_refreshCheck.OpenBracket();
			_refreshCheck.Add(@"{0}.Cancel = true;",ParameterEventArgs);
			_refreshCheck.Add("return;");
			_refreshCheck.CloseBracket();
			
			CodeBlock _returnValue = base .GetCommonDataSourceAction();
			_returnValue["AfterRefresh"].Add(_refreshCheck );
			
			return _returnValue ; 
		}

		
		
		protected override string GenGetFieldFromDataKey(string pPropertyName , System.Type pDataType, string pControlName, int pIndex)
		{
			if (pDataType == null)
				throw new ArgumentNullException("pDataType"); 
			if (string.IsNullOrEmpty(pControlName))
				throw new ArgumentNullException("pControlName"); 
			if (pIndex < 0)
				throw new ArgumentNullException("pIndex"); 
			return string.Format(@"({0}) {1}.DataKey[{2}]", pDataType.Name, pControlName, pIndex) ; 
		}

		protected override void AddPrimaryBOMembers()
		{
			base.AddPrimaryBOMembers () ;
			BOProperty.GetterCode = string.Format("if ( {0} == null ) {0} = {1}(Action); ",BOProperty.FieldName, this.GetCurrentBOMethod.Name) ; 
		}

		#region FormType Related 
		public virtual IFormHelper CreateFormType()
		{
			ControlInfo _newControl ;
            switch (Options.FormType)
			{
				case FormTemplateSymbols.FormTypeEnum.DetailsView	:
                    if (_formHelper != null && _formHelper is FormViewHelper)
                    {
                        Utils.MsgService.ShowWarning("Switching from FormView to DetailsView is not allowed. The Template are going to restore the previous setting for the Form Type Template Option", "Validation");
                        Options.FormType = FormTemplateSymbols.FormTypeEnum.FormView ;
                        return _formHelper;
                    }

					_formHelper = new DetailsViewHelper(this);
					break ; 
				case FormTemplateSymbols.FormTypeEnum.FormView		:
					_formHelper = new FormViewHelper (this) ; 
					break ; 
				default: 
					throw new Exception ("FormType not implemented in FormTemplate : " + Options.FormType) ; 
			}
			// Important because the Control Key may differ depending on the FormType being used.
			_newControl = _formHelper.CreateFormControl() ; 
			if (_formInfo != null && !_formInfo.ControlKey.Equals(_newControl.ControlKey))
				_formInfo.Excluded = true ; 
			_formInfo = _newControl ; 
			return _formHelper ; 
		}



		/// <summary>
		/// Return the row number in a formview and postion in a detailsview
		/// </summary>
		/// <param name="pTemplate"></param>
		/// <returns></returns>
		public int GetPosition ( IBasePropertyTemplate pTemplate)
		{
			if ( pTemplate == null )
				throw new ArgumentNullException("pTemplate");
			int _returnValue = 0 ; 
			foreach (IBasePropertyTemplate template in this.PropertyTemplates)
				if ( template.IsIncludedInGeneration && template.IsValid && ! (template is IActionTemplate))
				{
					_returnValue++ ; 
					if ( template == pTemplate )
						return _returnValue -1 ;
				}

			return -1 ; 
		}

		public ContainerStyle ContainerStyle
		{
			get 
			{
				if ( _formHelper is DetailsViewHelper)
					return ContainerStyle.Line;
                else if (_formHelper is FormViewHelper)
                    return ContainerStyle.Block;
                else
                    throw new NotSupportedException();
			}
		}

		
		public CodeBlockFragment GetCodeBlock(DotNetFieldTemplate pDotNetFieldTemplate)
		{
			if ( Options.FormType == FormTemplateSymbols.FormTypeEnum.FormView	)
			{
				FormViewHelper _formViewHelper = ( FormViewHelper) _formHelper ; 
				return _formViewHelper.GetCodeBlock(pDotNetFieldTemplate) ; 
			}

			throw new NotSupportedException() ; 
		}

		#endregion FormType Related 

		/// <summary>
		/// Disables or makes not visible the controls on the Form Template. The DetailsView does not require a change
		/// since it has to be generated anyway. In the case of the FormView it does different things.
		/// </summary>
		/// <param name="pAction"></param>
		/// <returns></returns>
		public override CodeBlock GenExcludeTemplateControls(GwAction pAction)
		{
		
			if ( Options.FormType == FormTemplateSymbols.FormTypeEnum.DetailsView	)
				return base.GenExcludeTemplateControls (pAction) ;
            
			// This is specific to rebind for a FormView.
			CodeBlock _cbReturnValue = new CodeBlock (this.Name + "_ExcludeControl_" + pAction, 
				"Exclude Control"); 
			_cbReturnValue.AddComment ("Disabling / Hiding Controls x Action (FormView)") ; 

			// Invoking the method for all the Template Properties included.

			foreach (IBasePropertyTemplate property in PropertyTemplatesUnOrdered)
				if (property is IBoundPropertyTemplate)
				{
					IBoundPropertyTemplate boundProperty = property as IBoundPropertyTemplate ; 
					if ( (boundProperty.IsIncludedInGeneration ) && 
						(! boundProperty.IsVisible (pAction) )  )
					{
						bool _first = true; 
						
						List<IControlInfo> _formControls = boundProperty.GetControlsForAction ( GetPropertyAction(pAction) ) ; 
						foreach (IControlInfo _templateControl in _formControls ) 
						{
							if (_first)
								_cbReturnValue.Add ( "{0}.DataBind();", PrimaryControl.Name) ; 
							_cbReturnValue.Add("{0}.FindControl({1}).Visible = false;", 
								PrimaryControl.Name , Utils.Quote(_templateControl.Name)) ; 
							_first = false ; 
						}
					}
				}
					
			_cbReturnValue.LineBreak() ;
			return _cbReturnValue ; 
		}


		protected override CodeBlock GetEnableAllProperties()
		{
		
			if ( Options.FormType == FormTemplateSymbols.FormTypeEnum.DetailsView	)
				return base.GetEnableAllProperties ();

            CodeBlock _cbReturnValue = new CodeBlock("EnableAllProperties", "Makes sure that all Controls Are Enabled");
            _cbReturnValue.AddComment("Make sure that all Controls are enabled.");
            _cbReturnValue.Add("foreach( System.Web.UI.Control _control in {0}.Controls)", PrimaryControl.Name);
            _cbReturnValue.OpenBracket();
            _cbReturnValue.Add("_control.Visible = true;");
            _cbReturnValue.CloseBracket();
            _cbReturnValue.LineBreak();
            return _cbReturnValue; 
		}


		
		protected override Method GenGetPropertyByHeader()
		{
			if ( Options.FormType == FormTemplateSymbols.FormTypeEnum.DetailsView	)
				return base .GenGetPropertyByHeader();
			return null ; 
		}

		/// <summary>
		/// Implements the GWO-2.2 way of not generating the calls to navigation.finish from the Form Template.
		/// Since no calls are generated then we are going to do some additional code for the DetailsView to make
		/// it work for the current object and insert the next one.
		/// </summary>
		/// <param name="pAction"></param>
		/// <returns></returns>
		protected override bool UseNavigationManagerFinish(string pAction)
		{
			if ( pAction == "Insert" && Options.AfterInsert == FormTemplateSymbols.AfterInsertEnum.Insertthenextone )
				return false ; 
			return base.UseNavigationManagerFinish (pAction);
		}

		protected override CodeBlock GetNavManagerFinish(string pAction)
		{
			if ( pAction == "Updated" && Options.AfterInsert != FormTemplateSymbols.AfterInsertEnum.Gotochangemode )
			{
				CodeBlock _returnValue = new CodeBlock (this, "FinishAction", "Finish Action" ) ; 
				_returnValue.Add ( @"if ( Action == ""Insert"" )" ); 
				_returnValue.OpenBracket() ;    
				if ( Options.AfterInsert == FormTemplateSymbols.AfterInsertEnum.Insertthenextone)
					_returnValue.Add ( "Response.Redirect(Request.Url.ToString());") ; 
				if ( Options.AfterInsert == FormTemplateSymbols.AfterInsertEnum.Gotochangemode)
				{
					_returnValue.Add (this.GetFormURL("Change",true, this.Item, BOPropertyName))  ; 
					_returnValue.Add ( "Response.Redirect(_url);"); 
				}
				_returnValue.CloseBracket() ; 
				return _returnValue ; 
			}
			return base.GetNavManagerFinish(pAction);
		}

		#region Query String Priming Related
		protected virtual CodeBlock GenFieldPriming()
		{
			if ( ! Options.AllowQueryStringPriming )
				return null ; 

			CodeBlock _returnValue = new CodeBlock("FieldPriming", 
				"Field Priming"); 
			_returnValue.LineBreak() ; 
			_returnValue.AddComment ( "Form Priming" ) ; 
			_returnValue.Add ( @"if ( Action == ""Insert"" )"); 
			_returnValue.OpenBracket() ; 
			_returnValue.Add ( @" foreach (string _key in Request.QueryString.AllKeys)"); 
			_returnValue.OpenBracket() ; 
			_returnValue.Add ( @"if (_key == ""Action"" || string.IsNullOrEmpty(_key)) continue;"); 
			_returnValue.OpenBracket() ;
			_returnValue.Add ( "WebUtils.SetValue({0},_key,Request.QueryString[_key]);" ,BOPropertyName); 
			_returnValue.CloseBracket();
            _returnValue.CloseBracket();
            _returnValue.AddUser("Priming", "After QueryString priming has been done on the BO"); 
            _returnValue.CloseBracket() ;
			return _returnValue ; 
		}
		#endregion Query String Priming Related

		protected override Method GenGetCurrentBO()
		{
			Method _returnValue  = base.GenGetCurrentBO();
			if ( Options.FormBinding == FormTemplateSymbols.FormBindingEnum.RelatedTemplate )
			{
				_returnValue.MethodSource.Clean() ;  
				_returnValue.MethodSource.AddComment("Form Option : Bind to Related Template exposed BO."); 
				AtGetBO = _returnValue.MethodSource.AddUser("BeforeReturn","Before returning fetched BO"); 
				_returnValue.MethodSource.Add("return {0}; ", Options.RelatedBO.BOPropertyName);
			}
			return _returnValue ; 
		}
		#region IActionManager Members

		/// <summary>
		/// Creates an Action Template in the FormActions Container
		/// </summary>
		/// <param name="pTemplateType">The type of the Action Template. Must be a type of IActionTemplate</param>
		/// <returns></returns>
		public override IActionTemplate AddAction(Type pTemplateType)
		{
			if ( pTemplateType == null )
				throw new ArgumentNullException ( "pTemplateType") ; 

			IActionTemplate _returnValue = (IActionTemplate) TemplateFactory.Current.Create(
					pTemplateType, FormActions); 

			return _returnValue ; 
		}
		/// <summary>
		/// Creates an Action Template in the FormActions Container
		/// </summary>
		/// <param name="pTplInfo">The template information of the Action Template to create.</param>
		/// <returns></returns>
		public IActionTemplate AddAction(TplInfo pTplInfo)
		{
			if ( pTplInfo == null )
				throw new ArgumentNullException ( "pTplInfo") ; 

			return FormActions.AddAction(pTplInfo); 
		}

		#endregion

		/// <summary>
		/// This generates the .x_ModeChanging in order to right actions for a FormView. The DetailsView is not
		/// affected by ModeChanging and will not create any method to process it.
		/// </summary>
		private void GenFormModeChanging()
		{
			if ( IsReadOnly ) 
			{
				PrimaryControl.InnerControl.SetAttribute("OnModeChanging",null);
				return ; 
			}
			Method _methodUpdate =CreateMethod (PrimaryControl, "ModeChanging", Options.FormType + "ModeEventArgs", Options.FormType + "ModeEventHandler") ;
			_methodUpdate.MethodSource.Add ( @"if ( {0}.NewMode == {1}Mode.ReadOnly && (Action == ""Insert"" || Action == ""Change""))",_methodUpdate.Parameters[1].Name, Options.FormType); 
			_methodUpdate.MethodSource.OpenBracket();
			_methodUpdate.MethodSource.Add("{0}.Cancel = true;", _methodUpdate.Parameters[1].Name);
			_methodUpdate.MethodSource.Add(@"Action = ""Change_Dummy"";");
			_methodUpdate.MethodSource.CloseBracket();
		}

		#region IActionContainerTemplate Members


		public bool HasAction(TplInfo pTemplateInfo)
		{
			if ( FormActions == null )
				throw new Exception ( "FormActions is required and should be automatically created") ; 
			return FormActions.HasAction( pTemplateInfo) ;
		}

		#endregion

	
		#endregion Methods 
	}

}
