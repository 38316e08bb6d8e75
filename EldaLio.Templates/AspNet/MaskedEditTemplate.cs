/*
 * Adds an ASP.NET AJAX masked-input extender and a matching validator to a bound property's edit
 * control, driven by the single WebMaskValidation on the property's column. The item-level Ajax
 * template creates one of these under each qualifying BoundPropertyTemplate, and IsValidContext
 * decides where one may be attached. CreateControls builds the extender and validator during
 * generation. Both paths go through the static GetWebMaskValidation, which allows at most one mask
 * validation per column, and the mask type is inferred from the column's type and name.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Base;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Xml;
using EldaLio.Framework.Prj;
using EldaLio.Framework.DBRepository.DotNet;
using EldaLio.Framework.DBRepository;

using System.Xml.Serialization;
using System.CodeDom.Compiler;

using System.Web.UI.WebControls;
using System.Web.UI;

namespace EldaLio.Templates.AspNet
{
    [Serializable]
    [TemplateAttribute("MaskedEditTemplate",
        "Microsoft Ajax MaskEdit Template",
        "Mask",
        ParentTemplate=typeof(BoundPropertyTemplate),
        SymbolObjectType=typeof(MaskedEditTemplateSymbols),
        SingleInstance=false)]
    public class MaskedEditTemplate : ControlTemplate
    {
        /// <summary>
        /// Control records created in CreateControls; both go into the parent property template's
        /// EditItemTemplate position rather than into this template's own controls.
        /// </summary>
        ControlInfo _maskExtender;
        ControlInfo _maskValidator;
        
        public MaskedEditTemplate()
            : base()
        {
        }

        public MaskedEditTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new MaskedEditTemplateSymbols(this.Symbols, this);
        }

        public MaskedEditTemplateSymbols Options
        {
            get
            {
                return this.SymbolsObject as MaskedEditTemplateSymbols;
            }
        }

        private BoundPropertyTemplate PropertyTemplate
        {
            get
            {
                return ParentTemplate as BoundPropertyTemplate;
            }
        }

        /// <summary>
        /// Does nothing when the parent property has no primary control, since the extender and
        /// validator would have nothing to target.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();

            if (this.PropertyTemplate.PrimaryControl == null)
                return;

            EldaLio.Framework.DBRepository.Validations.WebMaskValidation webMaskValidation = GetWebMaskValidation();
            // Null only when the parent has no DataProperty, because the instance lookup throws
            // when no mask validation is found.
            if (webMaskValidation == null)
                return;

            _maskExtender = this.PropertyTemplate.CreateControl(
                typeof(AjaxControlToolkit.MaskedEditExtender),
                "maskedEditExtender",
                "MaskExtender",
                "EditItemTemplate");
            _maskExtender.PositionKey = "EditItemTemplate";

            AjaxControlToolkit.MaskedEditExtender extender = _maskExtender.InnerControl as AjaxControlToolkit.MaskedEditExtender;
            // The as-cast yields null when the created object isn't the MaskedEditExtender type
            // this code references, so the exception lists the loaded assemblies for diagnosis.
            if (extender == null)
                throw new Exception("Ajax Assembly version problem. Created control can't be casted to referenced assembly. Current AssemblyInfo:" + 
                SystemInformation.Current.GetAssembliesInfo().ToString());
            extender.Mask = webMaskValidation.Mask;
            extender.MaskType = GetWebMaskValidation(webMaskValidation.Column);
            // Leaves the mask literals in the text box after focus leaves instead of stripping
            // them.
            extender.ClearMaskOnLostFocus = false;
            // The primary control's Name serves as the target ID here and as ControlToValidate
            // below, so both controls bind to the same input.
            extender.TargetControlID = this.PropertyTemplate.PrimaryControl.Name;

            _maskValidator = this.PropertyTemplate.CreateControl(
                typeof(AjaxControlToolkit.MaskedEditValidator),
                "maskEditValidator",
                "MaskValidator",
                "EditItemTemplate");
            _maskValidator.PositionKey = "EditItemTemplate";
            AjaxControlToolkit.MaskedEditValidator validator = 
                _maskValidator.InnerControl as AjaxControlToolkit.MaskedEditValidator;

            // Links the validator to this extender by the extender's ID, so the extender has to be
            // created first.
            validator.ControlExtender = extender.ID;
            validator.ControlToValidate = this.PropertyTemplate.PrimaryControl.Name;
            validator.ErrorMessage = webMaskValidation.ErrorMsg;
        }

        /// <summary>
        /// Maps the column to a toolkit mask type, with checks in order, so a Numeric column named
        /// "ship_date" still gets Number. A String column "Start_Date" lowercases to "start_date"
        /// and gets Date, "open_time" gets Time, and any other string gets None. Throws on a null
        /// column.
        /// </summary>
        private AjaxControlToolkit.MaskedEditType GetWebMaskValidation(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");
            if (pColumn.GwType.Value == GwType.Numeric)
                return AjaxControlToolkit.MaskedEditType.Number;
            if (pColumn.GwType.Value == GwType.DateTime)
                return AjaxControlToolkit.MaskedEditType.Date;
            if (pColumn.Name.ToLower().EndsWith("_date") &&
                pColumn.GwType.Value == GwType.String)
                return AjaxControlToolkit.MaskedEditType.Date;
            if (pColumn.Name.ToLower().EndsWith("_time") &&
                pColumn.GwType.Value == GwType.String)
                return AjaxControlToolkit.MaskedEditType.Time;
            return AjaxControlToolkit.MaskedEditType.None;
        }

        /// <summary>
        /// Instance form, which demands a mask validation and throws when the column has none.
        /// </summary>
        protected virtual EldaLio.Framework.DBRepository.Validations.WebMaskValidation GetWebMaskValidation()
        {
            return GetWebMaskValidation(PropertyTemplate, true);
        }

        /// <summary>
        /// Returns the column's single WebMaskValidation, or null when the property has no
        /// DataProperty. Two or more always throw; zero either throws or returns null, depending on
        /// pRaiseExceptionIfNotFound.
        /// </summary>
        public static EldaLio.Framework.DBRepository.Validations.WebMaskValidation GetWebMaskValidation(
            BoundPropertyTemplate pPropertyTemplate,
            Boolean pRaiseExceptionIfNotFound)
        {
            if (pPropertyTemplate.DataProperty == null)
                return null;
            List<EldaLio.Framework.DBRepository.Validations.Validation> webMaskValidations =
                pPropertyTemplate.DataProperty.Column.Validations.Find(typeof(EldaLio.Framework.DBRepository.Validations.WebMaskValidation));

            if (webMaskValidations.Count > 1)
                throw new Exception("There should be only 1 mask validation");
            if (webMaskValidations.Count == 0)
            {
                if (pRaiseExceptionIfNotFound)
                    throw new Exception("This template should have been removed since there are no webmask validation");
                return null;
            }
            EldaLio.Framework.DBRepository.Validations.WebMaskValidation webMaskValidation =
                (EldaLio.Framework.DBRepository.Validations.WebMaskValidation)webMaskValidations[0];

            return webMaskValidation;
        }

        /// <summary>
        /// Hides the base static check. Attachment needs a BoundPropertyTemplate parent, a
        /// project-level MicrosoftAjaxTemplate and a mask validation on the column; the lookup
        /// passes false so that a missing mask yields false instead of an exception.
        /// </summary>
        public static new Boolean IsValidContext(BaseTemplate pTemplate)
        {
            if (pTemplate == null)
                return false;

            BoundPropertyTemplate propTemplate = pTemplate as BoundPropertyTemplate;
            if (propTemplate == null)
                return false;

            Boolean hasMicrosoftAjaxExtension = (propTemplate.UIItem.Project.Templates.FindByType(typeof(MicrosoftAjaxTemplate)) != null);
            if (!hasMicrosoftAjaxExtension)
                return false;

            EldaLio.Framework.DBRepository.Validations.WebMaskValidation webMaskValidation =
                GetWebMaskValidation(propTemplate, false);

            if (webMaskValidation == null)
                return false;

            return true;
        }

        /// <summary>
        /// The project-wide Ajax template, or null when the project has none.
        /// </summary>
        protected MicrosoftAjaxTemplate ExtensionTemplate
        {
            get
            {
                return this.UIItem.Project.Templates.FindByType(typeof(MicrosoftAjaxTemplate)) as MicrosoftAjaxTemplate;
            }
        }
    }
}
