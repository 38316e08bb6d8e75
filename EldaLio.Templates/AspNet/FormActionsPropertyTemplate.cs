/*
 * Groups a form's action templates, such as Cancel, into one container that sits above or below
 * the form's fields. The container is not bound, cannot be sorted and has an empty title, and
 * asking for its primary control throws because it has none. InitializeControls passes the call on
 * to every child template. PreGenerate turns the configured location into an Order of -1 or 999.
 * The action container methods create child actions through the template factory, or look an
 * action up in the parent form's FormActions list.
 */
using System;


using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Templates.Utils ;


namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// Summary description for FormActionsPropertyTemplate
	/// </summary>
	[Template("Form Action","Form Actions", "FormActions" , SingleInstance = true , SymbolObjectType = typeof(FormActionsPropertyTemplateSymbols) , ParentTemplate = typeof(FormTemplate)   )]
	public class FormActionsPropertyTemplate  : EmptyPropertyTemplate , IActionContainerTemplate
	{

        public FormActionsPropertyTemplate()
            : base()
        {
        }

        public FormActionsPropertyTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new FormActionsPropertyTemplateSymbols(Symbols, this);
        }

        public FormActionsPropertyTemplateSymbols Options
        {
            // Yields null when the symbols object is not a FormActionsPropertyTemplateSymbols.
            get { return SymbolsObject as FormActionsPropertyTemplateSymbols; }
        }

        #region IPropertyTemplate Members


        public override string GetSortingExpression()
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public override bool IsSortable
        {
            get { return false; }
        }


        public override bool HasTemplateField
        {
            get { return true; }
        }


        public override bool IsBounded
        {
            get { return false; }
        }


        public override IControlInfo PrimaryControl
        {
            get { throw new Exception("This is a container Template. It does not have any Primary Control --> check for interface"); }
        }

        public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt)
        {
            // Each child is cast to PropertyTemplate, so a child of another type makes the loop
            // throw; every child decides for itself what to build for the given action.
            foreach (PropertyTemplate formPropertyTemplate in TemplatesUnOrdered)
            {
                formPropertyTemplate.InitializeControls(pPropertyAction, pShowPrompt);
            }
        }

        protected override void PreGenerate()
        {
            base.PreGenerate();   
 
            // Above sets Order to -1 and Below sets it to 999, which places the container at one
            // end of its siblings' ordering; any other value throws. This runs after
            // base.PreGenerate, so the base does not overwrite the order.
            switch (Options.FormActionsLocationUI)
            {
            case  FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum.Above :
                Order = -1;
                break;
            case FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum.Below :
                Order = 999;
                break;
            default :
                throw new Exception("Unknown Form Location Type :" + Options.FormActionsLocationUI);
                
            }

        }

        #endregion



        protected override string CalculateTitle()
        {
            return string.Empty;
        }

        #region IActionContainerTemplate Members

        public IActionTemplate AddAction(TplInfo pTplInfo)
        {
            if (pTplInfo == null)
            {
                throw new ArgumentNullException("pTplInfo");
            }

            // The factory creates the template with this container as its parent; the 'as' cast
            // yields null when the result is not an IActionTemplate.
            IActionTemplate action = TemplateFactory.Current.Create(pTplInfo, this) as IActionTemplate;

            return action;
        }


        public bool HasAction(TplInfo pTplInfo)
        {
            if (pTplInfo == null)
            {
                throw new ArgumentNullException("pTplInfo");
            }

            // Membership is checked against the parent form's FormActions, not against this
            // container's children.
            FormTemplate ParentForm = DataSourceTemplate as FormTemplate;
            return ParentForm.FormActions.Contains(pTplInfo);

        }

        #endregion
    }
}
