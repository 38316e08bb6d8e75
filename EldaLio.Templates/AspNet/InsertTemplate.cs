/*
 * Generates the code for an Insert action on a data-source or form template. The text it emits is
 * built up in CodeBlock objects. GenActionChanged emits a `case "Insert":` branch for the action
 * switch. GenRowCommand and GetGenCommand take the blocks the base class produces and, when the
 * data source is filtered on a parent, append two blocks into named sub-blocks: a parent-saved
 * check (only when the master is a form template) and URL priming. Text, tooltip and target form
 * come from the InsertTemplateSymbols options object built in CreateSymbolObject.
 */
using System;
using System.Data ;

using static EldaLio.Framework.Utils;
using EldaLio.Framework.Generic ;
using EldaLio.Framework.Templates ;
using EldaLio.Framework.Prj ;

namespace EldaLio.Templates.AspNet
{
	using Utils = EldaLio.Framework.Utils;
	[Template("Insert", "Insert Template" , "Insert" , SingleInstance = true, SymbolObjectType=typeof(InsertTemplateSymbols), ParentTemplate = typeof(IActionContainerTemplate)
	,DataEntityType=DataEntityType.DataSourceTemplate|DataEntityType.FormTemplate)]
	public class InsertTemplate : FormActionTemplate
	{

		#region Constructors
		public InsertTemplate()
		{}
		public InsertTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate)
		{}
		#endregion

		#region Properties

		protected override ISymbolObject CreateSymbolObject()
		{
			return new InsertTemplateSymbols(this.Symbols , this) ;
		}

		/// <summary>
		/// The `as` cast yields null if SymbolsObject is not an InsertTemplateSymbols, and the
		/// option-backed properties below dereference it without checking.
		/// </summary>
		public InsertTemplateSymbols Options
		{
			get {return  this.SymbolsObject as InsertTemplateSymbols ;}
		}

		/// <summary>
		/// An insert needs no selected business object, unlike row-bound actions.
		/// </summary>
		public override Amount RequiredSelectedBO
		{
			get	{ return Amount.None ; }
		}

		public override string ActionKey
		{
			get	{ return "Insert" ; }
		}
	
		public override bool UseCommandArgument
		{
			get {return false ;}
		}
	
		public override string ActionToolTip
		{
			get	{ return this.Options.ToolTip ; }
		}

		public override string ActionText
		{
			get {return Options.ActionText ; }
		}
	
		public override BaseItem FormItem
		{
			get {return Options.FormItem ;}
			// Writes through to the options, so the chosen form is kept with the template's
			// symbols.
			set {Options.FormItem = value ;}
		}

		#endregion

		//Insert Code
		public override CodeBlock GenActionChanged()
		{
			// Emits `case "Insert":`, then the body, then `break;`. When the action is disabled,
			// the body is only the not-supported exception code.
			CodeBlock _codeBlock = new CodeBlock("InsertCase", "Insert Case") ;	
	
			_codeBlock.Add("case {0}:" , Utils.Quote("Insert"));
			if 	(!this.ActionIsEnabled)
			{
				_codeBlock.Add(this.GetNonSupportedException("Insert"));
			}
			else 
			{
				_codeBlock.AddUser("Insert" , "Action Changed : Inside Insert Action") ;	
				// A single-record source is treated as a FormTemplate, and the emitted line
				// switches its primary control to edit mode, e.g. `<PrimaryControl
				// name>.ChangeMode( <FormType>Mode.Edit ) ;`.
				if (!DataSourceTemplate.IsCollection )
				{	FormTemplate _parentTpl = (DataSourceTemplate as FormTemplate) ;	
					//Change the Form to edit mode.
					_codeBlock.Add(" {0}.ChangeMode( {1}Mode.Edit ) ;", _parentTpl.PrimaryControl.Name, _parentTpl.Options.FormType.ToString());
				}
				_codeBlock.AddIfNotNull(DataSourceTemplate.GenExcludeTemplateControls(GwAction.Select)) ;
			}
			_codeBlock.Add("break;") ;
			
			return _codeBlock ;
		}

		/// <summary>
		/// Left empty, so this template emits no form-URL code from this hook.
		/// </summary>
		protected override void GenGetFormURL()
		{	
		}

		protected override string GetURL(Method pRowCommandMethod)
		{
			// The row-command method is ignored; the URL depends only on the "Insert" action and
			// FormItem, and is returned quoted as a string literal.
			return Utils.Quote(BaseActionPropertyTemplate.GetFormURL("Insert" , FormItem)) ;
		}

		#region Initialize

		public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt)
		{
			base.InitializeControls(pPropertyAction, pShowPrompt);
		
			// The action control is fetched only when connecting controls on a template that has a
			// template field, and only after the base setup has run.
			if (pPropertyAction == PropertyAction.ConnectControl)
				if ((HasTemplateField))
					GetActionControl();

		}

		#endregion

		public override CodeBlock  GenRowCommand(Method pRowCommandMethod)
		{
			CodeBlock _codeBlock = base.GenRowCommand(pRowCommandMethod)  ;
			// A null from the base means no row-command code applies, so nothing is added.
			if (_codeBlock == null)
				return null ;

			if (DataSourceTemplate.IsFilteredOnParentDataSource)
			{
				if (DataSourceTemplate.HasFormTemplateAsMaster )
				{
					// The sub-blocks are keyed by action, here "RowCommandInsert" and "URLInsert";
					// the saved check goes into the command handling and the priming goes into the
					// URL building.
					CodeBlock rowCommmand = _codeBlock["RowCommand" + ActionKey] ;
					rowCommmand.AddIfNotNull(GetParentSavedCheck()) ;
				}
					
				//Priming the Form.
				CodeBlock _url = _codeBlock["URL" + ActionKey] ;
				_url.AddIfNotNull(GetPriming()) ;	
			}

			return _codeBlock ;
		}
		
		/// <summary>
		/// Emits `if (Action == "Insert") { ShowError("&lt;MsgParentSaveIsRequired&gt;"); return;
		/// }`, so the generated handler stops before navigating.
		/// </summary>
		private CodeBlock GetParentSavedCheck()
		{
			CodeBlock _cdLock = new CodeBlock("CheckFormSaved" , "Check that the Form has been saved");	
			_cdLock.LineBreak() ;

			_cdLock.Add("if (Action == \"Insert\")") ;
			_cdLock.OpenBracket() ;
			_cdLock.Add("ShowError ({0});" , Utils.Quote( Options.MsgParentSaveIsRequired) ) ; 
			_cdLock.Add("return;") ;
			_cdLock.CloseBracket() ;

			return _cdLock ;
		}

		private CodeBlock GetPriming()
		{
			// Both callers test IsFilteredOnParentDataSource first, so this guard only trips on
			// other call paths.
			if (!DataSourceTemplate.IsFilteredOnParentDataSource )  throw new Exception("Priming only makes sense if the DataSource is currently filtered.") ;

			CodeBlock _cdPriming = new CodeBlock("Priming" , "Form Priming") ;

			DataPropertyObjectReference _dpRelation ;
			foreach (DataSourceTemplateSymbols.FiltersItem _filter in  DataSourceTemplate.Options.Filters)
			{
				if (_filter.IsRelatedDataSource != null)
				{
					// A filter adds priming only if it is known (not null), true for a related
					// data source, and has PrimeWhenInsert set.
					if (_filter.IsRelatedDataSource.Value && _filter.PrimeWhenInsert)
					{
						_cdPriming.AddComment("Filter Priming :" + _filter.FilterName ) ;

						_dpRelation = DataSourceTemplate.DataSource.GetRelatedProperty(_filter.RelatedDataSource );

						// With no master/detail relation, the designer is shown an error and the
						// loop moves on, so that filter adds only its comment line.
						if (_dpRelation == null)
							Utils.MsgService.ShowError("You have turned on prime fields with insert on related datasource, but no relation between master and detail keys can be found"
								, "Field Priming Error") ;
						else
						{
							foreach (IDataProperty _dp in UIItem.Project.DbProject.GetRelatedProperties(_dpRelation, true) )
							{
								// Adds one query-string pair per related key. For example,
								// property CustomerID on BO property Customer gives `_url +=
								// "&CustomerID=" + Customer.CustomerID;`.
								_cdPriming.Add("_url += \"&{0}=\" + {1}.{0};" , _dp.Name , ((IDataSourceBO)_filter.RelatedDataSource.Template).BOPropertyName);
							}
						}
						
					}
				}
				
			}
			return _cdPriming;
		}

		protected override CodeBlock GetGenCommand(Method pCommandMethod)
		{
			// Same additions as GenRowCommand, but here they go into the "Insert" and "AdaptURL"
			// sub-blocks of the command code.
			CodeBlock _codeBlock = base.GetGenCommand(pCommandMethod) ;

			if (DataSourceTemplate.IsFilteredOnParentDataSource)
			{
				if (DataSourceTemplate.HasFormTemplateAsMaster)
					_codeBlock[ActionKey].AddIfNotNull(GetParentSavedCheck()) ;

				_codeBlock["AdaptURL"].AddIfNotNull(GetPriming()) ;
			}

			return _codeBlock ;
		}
	}
}
