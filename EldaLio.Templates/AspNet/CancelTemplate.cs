/*
 * Defines the Cancel action template for generated ASP.NET forms. Its options come from a
 * CancelTemplateSymbols object built by CreateSymbolObject, and the buttons it makes skip page
 * validation. In List mode InitializeControls builds the Cancel action button through the base
 * GetActionControl. In Form mode, and only when IsInsideForm is true, it builds a separate go-back
 * button instead, whose text, tooltip and themed image come from the options. Both buttons get
 * order 20 when their order is still -1, and the row-command and action-changed generators return
 * null for this action.
 */
using EldaLio.Framework.Templates;
using System.Web.UI.WebControls;
using EldaLio.Framework.Templates.Utils ;


namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Summary description for CancelTemplate.
    /// </summary>
    [Template("Cancel","Cancel Template", "Cancel" , SingleInstance = true ,  SymbolObjectType =  typeof(CancelTemplateSymbols) , ParentTemplate = typeof(IActionContainerTemplate) , DataEntityType = DataEntityType.Format  ) ]     
    public class CancelTemplate : BaseActionPropertyTemplate 
    {
		
		public CancelTemplate() : base() 
		{
		}


        public CancelTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate) 
		{
		}

		protected override ISymbolObject CreateSymbolObject() 
		{
			// Passing this template lets the symbols object register itself as the template's
			// SymbolsObject, which Options then reads back.
			return new CancelTemplateSymbols(base.Symbols, this);
        }

        public CancelTemplateSymbols Options 
		{
			get 
			{
				// Yields null if the symbols object is not a CancelTemplateSymbols.
				return this.SymbolsObject as CancelTemplateSymbols;
			}
		}        
        
        public override string ActionKey
        {
        	get { return "Cancel"; }
        }

        public override ControlInfo GetActionControl()
        {
            ControlInfo actionControl = base.GetActionControl();

            // -1 marks an order that was never set; the cancel button then takes 20.
            if (actionControl.Order == -1)
            {
                actionControl.Order = 20;
            }

            // The cast throws InvalidCastException if the inner control is not an IButtonControl.
            IButtonControl button = (IButtonControl)actionControl.InnerControl;
            // With validation off, the postback from this button does not run the page validators,
            // so cancelling works even when the form holds invalid input.
            button.CausesValidation = false;            
            
            return actionControl;
        }

        protected override DotNetFieldTemplate GetDotNetFieldTemplate()
        {
            return DotNetFieldTemplate.Button;
        }

		public override string ActionToolTip
		{
            get { return Options.ToolTip; }
		}

        public override string ActionText
        {
            get { return Options.ActionText; }
        }


        public override CodeBlock GenActionChanged()
        {
            // Null: this action contributes no action-changed code block.
            return null ;
        }


        public override CodeBlock GenRowCommand(Method pRowCommandMethod  )
        {
            return null ;
        }

        public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt)
        {
            // Only List mode gets the Cancel action button; other modes than List and Form build
            // nothing here.
            if (pPropertyAction == PropertyAction.List)
            {
                GetActionControl();
            }

            // In Form mode the go-back button takes the place of the cancel button, and only
            // inside a form.
            if (pPropertyAction == PropertyAction.Form && IsInsideForm)
            {
                GetGoBackControl();
            }
        }

        protected virtual ControlInfo GetGoBackControl()
        {
            // The go-back button is created under its own name, BtnGoBack, with the image field
            // type rather than the plain button type.
            ControlInfo actionControl = CreateActionControl("BtnGoBack", DotNetFieldTemplate.ImageType);

            if (actionControl.Order == -1)
            {
                actionControl.Order = 20;
            }

            IButtonControl button = (IButtonControl)actionControl.InnerControl;
            button.CausesValidation = false;

            // The command name is Cancel, the same as ActionKey, while the visible text is the
            // separate go-back text.
            button.CommandName = "Cancel";

            button.Text = Options.GoBackText;
            ((WebControl)actionControl.InnerControl).ToolTip = Options.GoBackToolTip;

            // The themed image is applied only when the created control really is an ImageButton;
            // other button kinds keep just the text.
            if (actionControl.InnerControl is ImageButton )
            {
                ((ImageButton)actionControl.InnerControl).ImageUrl = PageTemplate.GetThemedImagePath("GoBack.gif", true); 
           }

            return actionControl;

        }

    }
}
