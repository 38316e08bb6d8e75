/*
 * Provides the "View" action for an action container and generates the switch-case code that puts
 * a form into read-only mode. GenActionChanged emits a case for "View". If the action is disabled,
 * the case holds a not-supported statement; otherwise it holds a user hook, a ChangeMode call for
 * single-record data sources and the data source's excluded-control code. Options, tooltip, text
 * and form item all come from ViewTemplateSymbols.
 */
using System;
using System.CodeDom;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework;
using EldaLio.Framework.Validations;

namespace EldaLio.Templates.AspNet
{
	using Utils = EldaLio.Framework.Utils;
	[Template("View",
         "View Template", 
         "View", 
          ParentTemplate=typeof(IActionContainerTemplate),
          SingleInstance = true,
          SymbolObjectType= typeof(ViewTemplateSymbols),
		  DataEntityType=DataEntityType.All
		)]
	public class ViewTemplate : FormActionTemplate
    {
		#region Constructors
		
        public ViewTemplate()
		{
		}
		
        public ViewTemplate (BaseTemplate pParentTemplate) : base(pParentTemplate)
		{
		}

		#endregion

		#region Overrides
        protected override ISymbolObject CreateSymbolObject()
		{
			return new ViewTemplateSymbols(this.Symbols, this);
		}

		public new ViewTemplateSymbols Options 
		{
			get {return this.SymbolsObject as ViewTemplateSymbols;}
		}

		public override string ActionKey 
		{
			get {return "View";}
		}
		
		public override string ActionToolTip 
		{
			get {return ((ViewTemplateSymbols)this.Options).ToolTip;}
		}

		public override string ActionText 
		{
			get {return this.Options.ActionText;}
		}
		#endregion
		
		#region Generation Code
		
		/// <summary>
		/// The case always ends with "break;". For example, with FormType DetailsView and a primary
		/// control named dvOrder, the non-collection branch emits " dvOrder.ChangeMode(
		/// DetailsViewMode.ReadOnly ) ;".
		/// </summary>
		public override CodeBlock GenActionChanged()
		{
			CodeBlock lCase = new CodeBlock("ViewCase", "View Case");
			lCase.Add ("case {0}:", Utils.Quote("View"));
			
			if(!this.ActionIsEnabled)
			{
				lCase.Add (this.GetNonSupportedException(@"View"));
			}
			else			
			{
				lCase.AddUser ("View", "Action Changed : Inside View Action"); 

				// Only a single-record data source gets the ChangeMode line; its FormType name
				// plus "Mode" forms the mode enum in the emitted code.
				if (!this.DataSourceTemplate.IsCollection)
				{
					FormTemplate lFormTemplate = this.DataSourceTemplate as FormTemplate;
					lCase.Add (" {0}.ChangeMode( {1}Mode.ReadOnly ) ;", lFormTemplate.PrimaryControl.Name, lFormTemplate.Options.FormType.ToString());
				}
				
				lCase.AddIfNotNull(this.DataSourceTemplate.GenExcludeTemplateControls (GwAction.View));
			}
			
			lCase.Add ("break;");
			return lCase;
		}

		#endregion
		#region Control Stuff
		/// <summary>
		/// Stored in the options rather than on the template, so both accessors go through Options.
		/// </summary>
		public override BaseItem FormItem
		{
			get 
			{
				return this.Options.FormItem;
			}
			set
			{
				Options.FormItem = value;
			}
		}					
		
		/// <summary>
		/// After base setup, when designing data for an action inside a form, the action's own
		/// control is marked excluded.
		/// </summary>
		public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt)
		{
			base.InitializeControls(pPropertyAction, pShowPrompt);
			if (PropertyAction.DesignData == pPropertyAction && this.IsInsideForm)
			{
				ControlInfo lActionControl = this.GetActionControl();
				lActionControl.Excluded = true;
			}
		}
		#endregion
    }
}
