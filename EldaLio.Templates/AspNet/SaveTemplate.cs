/*
 * Defines a save action for data properties, registered through its attribute as a single-instance
 * child of an action container. Its labels come from a SaveTemplateSymbols object built over the
 * template's own Symbols and read back through Options. It emits no action-changed or row-command
 * code. Its only output is the action control, which gets a default order of 10.
 */
using EldaLio.Framework.Generator;
using EldaLio.Framework.Templates;
using System.Web.UI.WebControls;

namespace EldaLio.Templates.AspNet
{
    [TemplateAttribute("Save", "Save Template",
                       "Save",
                        SingleInstance = true,
                        SymbolObjectType = typeof(SaveTemplateSymbols),
                        ParentTemplate = typeof(IActionContainerTemplate),
                        DataEntityType = DataEntityType.Property)]
    public class SaveTemplate : BaseActionPropertyTemplate
    {
        #region Constructors and Symbols

        public SaveTemplate()
        {
        }

        public SaveTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            // Builds the symbol object over this template's Symbols collection, so Options,
            // ActionToolTip and ActionText all read the same stored values.
            return new SaveTemplateSymbols(this.Symbols, this);
        }

        public SaveTemplateSymbols Options
        {
            get
            {
                // The as cast gives null when SymbolsObject holds some other type, so
                // ActionToolTip and ActionText need it to be a SaveTemplateSymbols.
                return SymbolsObject as SaveTemplateSymbols;
            }
        }
        #endregion

        public override string ActionKey
        {
            get { return "Update"; }
        }
        
        #region Properties
        protected override DotNetFieldTemplate GetDotNetFieldTemplate()
        {
            return DotNetFieldTemplate.TemplateField;
        }

        public override string ActionToolTip
        {
            get
            {
                return this.Options.ToolTip;
            }
        }

        public override string ActionText
        {
            get
            {
                return this.Options.ActionText;
            }
        }
        #endregion

        #region Form Generation Code

        public override CodeBlock GenActionChanged()
        {
            return null;
        }

        public override CodeBlock GenRowCommand(Method pRowCommandMethod)
        {
            return null;
        }
       #endregion

        #region Control Creation
        public override ControlInfo GetActionControl()
        {
            ControlInfo _ci = base.GetActionControl();
            // An order of -1 means none was set, so it becomes 10. Any other order is kept, so 3
            // stays 3.
            if (_ci.Order == -1)
            {
                //Default
                _ci.Order = 10;
            }

            return _ci;
        }
        public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt)
        {
            // different types of Controls can be used when Property is used : 
            //Generated with Data Control - Select Command 
            //Generated  with Data Control - OnRowCommand 
            //Generated on Page Startup

            if (pPropertyAction == PropertyAction.BoundField)
            { 
                // Only the BoundField action builds the control here. Every other PropertyAction
                // value adds nothing.
                GetActionControl();
            }
            
        }

       
        #endregion

    }
}
