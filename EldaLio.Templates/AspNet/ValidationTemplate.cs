using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;
using EldaLio.Web.Controls;

namespace EldaLio.Templates.AspNet
{
    [Template("Validation",
              "Validation Template",
              "Validation",
              SingleInstance = true,
              ParentTemplate = typeof(AspxPageTemplate),
              SymbolObjectType = typeof(ValidationTemplateSymbols))]
    public class ValidationTemplate : ControlTemplate
    {
        private ControlInfo _valSummaryInfo;

        public ValidationTemplate()
            : base()
        {
        }
        public ValidationTemplate(BasePageTemplate pBaseTemplate)
            : base(pBaseTemplate)
        {
        }
        public ValidationSummary ValidationSummary
        {
            get { return (ValidationSummary)_valSummaryInfo.InnerControl; }
        }

        /// <summary>
        /// Override this method to create you own custom Symbol Class. 
        /// This way you can create a corresponding .tpl file for data persistance.
        /// </summary>
        /// <returns>Your custom symbol if you overiden the SymbolObject Attribute to point to your class</returns>
        protected override ISymbolObject CreateSymbolObject()
        {
            return new ValidationTemplateSymbols(Symbols, this);
        }

        public ValidationTemplateSymbols Options
        {
            get
            {
                return SymbolsObject as ValidationTemplateSymbols;
            }
        }


        protected override void CreateControls()
        {
            base.CreateControls();
            _valSummaryInfo = CreateControl(typeof(ValidationSummary), "ValidationSummary");
            if (_valSummaryInfo.Order == -1)
                _valSummaryInfo.Order = 999; // Should be at the end of the page, similar how the NavigationTemplate is assumed to be at the end
        }

        protected override void Generate()
        {
            GenShowError();
            base.Generate();
        }

        protected virtual void GenShowError()
        {
            Method method = new Method("ShowError", "void");
            cBuilder.Methods.Add(method);
            method.Accessibility = Accessibility.Public;
            method.MethodKey = "ShowError";
            var parameter = new Parameter("ErrorText", "string", true);
            method.Parameters.Add(parameter);
            method.MethodSource.Add("{0}.AddErrorMessage({1});", ValidationSummary.ID, parameter.Name);
            method.MethodSource.LineBreak();
        }
    }
}
