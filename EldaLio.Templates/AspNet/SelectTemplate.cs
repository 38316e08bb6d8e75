/*
 * Defines the Select row action for collection data sources. It has a fixed action key, takes its
 * text and tooltip from options, is placed inline in browse views and adds no code on action
 * change or row command. Its button does not trigger validation. Validation reports use inside a
 * form as an error and warns when another location was chosen explicitly.
 */
using System;
using System.Web.UI.WebControls;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [TemplateAttribute("Select", "Select Template", "Select", SingleInstance = true,
                       DataEntityType = DataEntityType.NotSetOrAny,
                        ParentTemplate = typeof(IActionContainerTemplate),
                        SymbolObjectType = typeof(SelectTemplateSymbols))]
    public class SelectTemplate : BaseActionPropertyTemplate
    {
        #region Ctor.
        public SelectTemplate() { }

        public SelectTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate) { }
        #endregion

        protected override ISymbolObject CreateSymbolObject()
        {
            return new SelectTemplateSymbols(Symbols, this);
        }

        public SelectTemplateSymbols Options
        {
            get { return SymbolsObject as SelectTemplateSymbols; }
        }
        
        #region Protected .


        public override string ActionKey
        {
            get { return "Select"; }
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
        /// Returns null because Select adds no code for action changes or row commands.
        /// </summary>
        public override CodeBlock GenActionChanged()
        {
            return null;
        }

        public override CodeBlock GenRowCommand(Method pRowCommand)
        {
            return null;
        }

        /// <summary>
        /// Forced to InLine whatever the options say; AddExclusiveInlineWarning reports when the
        /// options differ.
        /// </summary>
        protected override BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum GetLocationUI_Browse
        {
            get { return BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine; }
        }

        #endregion

        #region IValidator implementation
        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult oResult = base.Validate(pRecursive, pFullValidation);

            // Error rather than warning: Select needs a collection data source, so form placement
            // is rejected.
            if (IsInsideForm)
                oResult.AddError(this, "Select Action should only be used inside a Collection DataSource Template (Ex.Browse) but no in Forms");

            AddExclusiveInlineWarning(oResult, Options, this);

            return oResult;
        }

        public static void AddExclusiveInlineWarning(ValidationResult pResult, BaseActionPropertyTemplateSymbols pSelectTemplateSymbols, BaseActionPropertyTemplate pTemplate)
        {
            if (pResult == null)
                throw new ArgumentNullException("pResult");

            if (pSelectTemplateSymbols == null)
                throw new ArgumentNullException("pSelectTemplateSymbols");

            if (pTemplate == null)
                throw new ArgumentNullException("pTemplate");

            // Warns only when the location is not InLine and the symbol is set on this template
            // rather than inherited.
            if (pSelectTemplateSymbols.LocationUI_Browse != BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine)
                if (pSelectTemplateSymbols.GetSymbol("LocationUI_Browse").Inherit == false)
                    pResult.AddWarning(pTemplate, "Select Action can only be used with InLine Location, ignoring current setting");
        }
        #endregion

        #region Inherited
        public override ControlInfo GetActionControl()
        {
            var ci = base.GetActionControl();

            if (ci != null)
            {
                // The inner control is cast to IButtonControl, and CausesValidation is set to
                // false so that clicking Select does not run page validation.
                var btn = (IButtonControl)ci.InnerControl;
                btn.CausesValidation = false;
            }

            return ci;
        }

        #endregion
        
        /// <summary>
        /// Returns true only for a BaseCollectionDataSource; null or any other template returns
        /// false.
        /// </summary>
        public static bool IsValidContext(BaseTemplate pTemplate)
        {
            if (pTemplate == null)
                return false;

            var bcs = pTemplate as BaseCollectionDataSource;
            if (bcs == null) return false;
            
            return true;
        }
    }
}
