/*
 * Generates code fragments for one named action of a data source template. The action key, text
 * and tooltip all come from the GenericActionPropertyTemplateSymbols options object. These feed a
 * switch case for action changes and an if block for grid row commands, and each block wraps a
 * user-editable region.
 */
using System;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [Template("Generic Action",
          "Generic Property Template", "Action", SingleInstance = false,
          ParentTemplate = typeof(DataSourceTemplate),
          SymbolObjectType = typeof(GenericActionPropertyTemplateSymbols),
          DataEntityType = DataEntityType.Action
          )]
    public class GenericActionPropertyTemplate : BaseActionPropertyTemplate
    {
        public GenericActionPropertyTemplate() { }
        public GenericActionPropertyTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new GenericActionPropertyTemplateSymbols(Symbols, this);
        }

        public GenericActionPropertyTemplateSymbols Options
        {
            // Yields null when SymbolsObject is some other type. The three action properties below
            // would then throw NullReferenceException.
            get { return SymbolsObject as GenericActionPropertyTemplateSymbols; }
        }
        public override string ActionKey
        {
            get { return Options.ActionKey; }
        }
        public override string ActionToolTip
        {
            get { return Options.ToolTip; }
        }
        public override string ActionText
        {
            get { return Options.ActionText; }
        }
        /// <summary>
        /// Builds a case label from the quoted key. A disabled action gets the non-supported
        /// exception code as its body. An enabled one gets a user region plus any code the data
        /// source emits for excluded controls. "break;" is appended in both branches, so the case
        /// never falls through.
        /// </summary>
        public override CodeBlock GenActionChanged()
        {
            CodeBlock lCode = new CodeBlock(this.ActionKey, ActionKey + "Case");
            lCode.Add("case {0}:", EldaLio.Framework.Utils.Quote(this.ActionKey));
            if (!this.ActionIsEnabled)
            {
                lCode.Add(GetNonSupportedException(ActionKey));
            }
            else
            {
                lCode.AddUser(this.ActionKey, "Action Changed : Inside Action" + ActionKey);
                // AddIfNotNull adds nothing when the data source returns no exclusion code for the
                // Change action.
                lCode.AddIfNotNull(this.DataSourceTemplate.GenExcludeTemplateControls(GwAction.Change));
            }
            lCode.Add("break;");
            return lCode;
        }

        /// <summary>
        /// Returns null for a disabled action, so callers must accept a missing block.
        /// </summary>
        public override CodeBlock GenRowCommand(Method pRowCommand)
        {
            if (!this.ActionIsEnabled)
                return null;

            CodeBlock lCode = new CodeBlock("RowCommand" + this.ActionKey, "Row Command for Action" + this.ActionKey);
            // Reads the name of the method's second parameter as the variable holding CommandName.
            // The method must have at least two parameters.
            lCode.Add("if ( {0}.CommandName == {1} ) ", pRowCommand.Parameters[1].Name, EldaLio.Framework.Utils.Quote(this.ActionKey));
            lCode.OpenBracket();
            lCode.AddUser("Inside" + this.ActionKey, "Inside Row Command for Action" + this.ActionKey);
            lCode.CloseBracket();
            return lCode;
        }
    }
}
