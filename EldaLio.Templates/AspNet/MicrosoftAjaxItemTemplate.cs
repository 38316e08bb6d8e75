/*
 * Item-level extension that enables ASP.NET AJAX support for a page or for web.config, working
 * under the project's global MicrosoftAjaxTemplate. Under a page, InitializeTemplates makes sure a
 * MicrosoftAjaxControlTemplate exists. PreGenerate then adds or removes a MaskedEditTemplate on
 * each bound property so that it matches the column's WebMaskValidation. Under a WebConfig,
 * Generate writes the System.Web.Extensions configuration fragments instead of the normal output.
 * Generation does nothing while the global template's EnableMicrosoftAjaxTemplate option is off.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Xml;
using EldaLio.Framework.Generic;
using EldaLio.Framework.WebService;
using EldaLio.Framework.Settings;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Base;
using EldaLio.Framework.Types;
using EldaLio.Framework.Coding;
using EldaLio.Framework.Prj;
using System.Xml.Serialization;
using System.Web.UI;

namespace EldaLio.Templates.AspNet
{
    [Serializable]
    [TemplateAttribute("MicrosoftAjaxItemTemplate", "Microsoft Ajax Item Extension for ASP.NET Project",
        "Microsoft Ajax Item Template",
        ParentTemplate = typeof(AspxPageTemplate),
        SymbolObjectType = typeof(EldaLio.Templates.AspNet.MicrosoftAjaxItemTemplateSymbols),
        SingleInstance=true)]
    public class MicrosoftAjaxItemTemplate : ExtensionItemTemplate
    {
        /// <summary>
        /// Cached control template for this item; FindMicrosoftAjaxControlTemplate fills it on
        /// first use and reuses it afterward.
        /// </summary>
        private MicrosoftAjaxControlTemplate MicrosoftAjaxControlTemplate;
        public MicrosoftAjaxItemTemplate()
            :base()
        {

        }

        public MicrosoftAjaxItemTemplate(EldaLio.Framework.Templates.BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        { 
        }

        /// <summary>
        /// Always returns the same fixed display name.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Microsoft Ajax Item Template";
            }
        }

        public MicrosoftAjaxItemTemplateSymbols Options
        {
            get
            {
                return this.SymbolsObject as MicrosoftAjaxItemTemplateSymbols;
            }
        }

        /// <summary>
        /// The item's global extension cast to MicrosoftAjaxTemplate, the type named by
        /// GlobalExtensionType below.
        /// </summary>
        private MicrosoftAjaxTemplate GlobalTemplate
        {
            get
            {
                return (MicrosoftAjaxTemplate)this.GlobalExtension;
            }
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new MicrosoftAjaxItemTemplateSymbols(this.Symbols, this);
        }

        public override Type GlobalExtensionType
        {
            get
            {
                return typeof(MicrosoftAjaxTemplate);
            }
        }

        /// <summary>
        /// Runs only when the item has an ItemTemplate and AutoCreateMaskedTemplates is on. It
        /// walks every template in the item and, for each included bound property template whose
        /// column has validations, brings its masked-edit templates in line with the column's
        /// WebMaskValidation. Base PreGenerate runs afterward.
        /// </summary>
        protected override void PreGenerate()
        {
            if (this.ItemTemplate != null && 
                Options.AutoCreateMaskedTemplates)
            {
                for (int i = 0; i < this.Item.AllTemplates.Count; i++)
                {
                    BaseTemplate template = this.Item.AllTemplates[i];
                    if (template.IsIncludedInGeneration &&            
                        template is IBoundPropertyTemplate)
                    {
                        IBoundPropertyTemplate boundPropTemplate =
                            template as IBoundPropertyTemplate;
                        // Columns with no validations at all are skipped, so any masked templates
                        // they already have are left as they are.
                        if (boundPropTemplate.DataProperty.Column.Validations.Count > 0)
                        {
                            List<EldaLio.Framework.DBRepository.Validations.Validation> webMaskValidations =
                                boundPropTemplate.DataProperty.Column.Validations.Find(typeof(EldaLio.Framework.DBRepository.Validations.WebMaskValidation));
                            if (webMaskValidations.Count == 0)
                            {
                                // The column has no mask validation, so every MaskedEditTemplate
                                // directly under this property is deleted.
                                MaskedEditTemplate_Remove(boundPropTemplate);
                            }
                            else
                            {
                                // Two or more mask validations on one column stop generation with
                                // an exception.
                                if (webMaskValidations.Count > 1)
                                {
                                    throw new Exception("WebMask can only be added 1 per column");
                                }
                                EldaLio.Framework.DBRepository.Validations.WebMaskValidation webMaskValidation =
                                    (EldaLio.Framework.DBRepository.Validations.WebMaskValidation)webMaskValidations[0];
                                // A template is added only for an enabled, valid mask, and only
                                // when the property has no MaskedEditTemplate yet, so repeated
                                // passes add no duplicates. A disabled or invalid mask leaves any
                                // existing template in place.
                                if (webMaskValidation.Enabled &&
                                    webMaskValidation.IsValid &&
                                    !template.TemplatesUnOrdered.FindByType(typeof(MaskedEditTemplate)))
                                {
                                    MaskedEditTemplate_Create(webMaskValidation, template);
                                }
                            }
                        }
                    }
                }
            }
            base.PreGenerate();
        }

        /// <summary>
        /// Deletes each MaskedEditTemplate among the property's direct templates.
        /// </summary>
        private void MaskedEditTemplate_Remove(IBasePropertyTemplate pPropTemplate)
        {
            // Remove any masked templates
            for (int j = 0; j < pPropTemplate.TemplatesUnOrdered.Count; j++)
            {
                BaseTemplate template1 = pPropTemplate.TemplatesUnOrdered[j];
                if (template1 is MaskedEditTemplate)
                {
                    template1.Delete();
                }
            }
        }

        /// <summary>
        /// Throws unless the validation is enabled and valid and the parent is non-null. The
        /// factory creates the template with pParentTemplate as its parent and names it after that
        /// parent plus "_Mask", so "Price" becomes "Price_Mask".
        /// </summary>
        private MaskedEditTemplate MaskedEditTemplate_Create(
            EldaLio.Framework.DBRepository.Validations.WebMaskValidation pValidation,
            EldaLio.Framework.Templates.BaseTemplate pParentTemplate)
        {
            if (!pValidation.Enabled)
                throw new Exception("Method should not be called since validator is disabled");
            if (!pValidation.IsValid)
                throw new Exception("Method should not be called since validator is not valid");
            if (pParentTemplate == null)
                throw new ArgumentNullException("pParentTemplate");

            MaskedEditTemplate maskTemplate = (MaskedEditTemplate)EldaLio.Framework.Templates.TemplateFactory.Current.Create(
                typeof(MaskedEditTemplate),
                pParentTemplate);
            maskTemplate.Name = pParentTemplate.Name + "_Mask";
            return maskTemplate;
        }

        /// <summary>
        /// Stops when the template or item is invalid or the global Ajax option is off. Under a
        /// WebConfig parent it only adds configuration fragments; otherwise the base generation
        /// runs.
        /// </summary>
        protected override void Generate()
        {
            if (!this.IsValid)
                return;
            if (!Item.IsValid)
                return;
            if (!GlobalTemplate.Options.EnableMicrosoftAjaxTemplate.Value)
                return;

            if (this.ParentTemplate is WebConfig)
            {
                GenWebConfigSection(this.ParentTemplate as WebConfig);
            }
            else
            {
                base.Generate();
            }
        }

        /// <summary>
        /// Skipped while the project is loading and under a WebConfig parent, so only page-level
        /// instances create the control template, and only after the templates are initialized.
        /// </summary>
        public override void InitializeTemplates()
        {
            base.InitializeTemplates();
            if (!this.Project.IsLoading)
            {
                if (!(this.ParentTemplate is WebConfig))
                {
                    FindMicrosoftAjaxControlTemplate();
                }
            }
        }

        /// <summary>
        /// Uses the cached field first, then the first MicrosoftAjaxControlTemplate among this
        /// template's children, and otherwise creates one through the UIItem with this template's
        /// parent as its parent. The new template's constructor throws unless a
        /// MicrosoftAjaxItemTemplate is already among the item's templates.
        /// </summary>
        private void FindMicrosoftAjaxControlTemplate()
        {
            if (MicrosoftAjaxControlTemplate == null)
            {
                foreach (BaseTemplate template in this.Templates)
                {
                    MicrosoftAjaxControlTemplate = template as MicrosoftAjaxControlTemplate;
                    if (MicrosoftAjaxControlTemplate != null)
                        return;
                }
                MicrosoftAjaxControlTemplate = (MicrosoftAjaxControlTemplate)
                    (this.Item as UIItem).CreateTemplate(typeof(MicrosoftAjaxControlTemplate).FullName, this.ParentTemplate);
            }
        }

        /// <summary>
        /// Appends raw XML fragments to the WebConfig's collections: section group declarations for
        /// System.Web.Extensions, the asp tag prefix for its controls, and the handlers and
        /// ScriptModule for the classic pipeline. It also adds matching entries under
        /// system.webServer for IIS integrated mode. Throws on a null WebConfig.
        /// </summary>
        private void GenWebConfigSection(WebConfig pWebConfig)
        {
            if (pWebConfig == null)
                throw new ArgumentNullException("pWebConfig");

        pWebConfig.AtConfigSections.Add("<sectionGroup name=\"system.web.extensions\" type=\"System.Web.Configuration.SystemWebExtensionsSectionGroup, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\">\r\n" +
      "      <sectionGroup name=\"scripting\" type=\"System.Web.Configuration.ScriptingSectionGroup, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\">\r\n" +
          "          <section name=\"scriptResourceHandler\" type=\"System.Web.Configuration.ScriptingScriptResourceHandlerSection, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\" requirePermission=\"false\" allowDefinition=\"MachineToApplication\"/>\r\n" +
        "        <sectionGroup name=\"webServices\" type=\"System.Web.Configuration.ScriptingWebServicesSectionGroup, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\">\r\n" +
          "          <section name=\"jsonSerialization\" type=\"System.Web.Configuration.ScriptingJsonSerializationSection, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\" requirePermission=\"false\" allowDefinition=\"Everywhere\" />\r\n" +
          "          <section name=\"profileService\" type=\"System.Web.Configuration.ScriptingProfileServiceSection, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\" requirePermission=\"false\" allowDefinition=\"MachineToApplication\" />\r\n" +
          "          <section name=\"authenticationService\" type=\"System.Web.Configuration.ScriptingAuthenticationServiceSection, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\" requirePermission=\"false\" allowDefinition=\"MachineToApplication\" />\r\n" +
        "        </sectionGroup>\r\n" +
      "      </sectionGroup>\r\n" +
    "    </sectionGroup>");
pWebConfig.AtControls.Add("<add tagPrefix=\"asp\" namespace=\"System.Web.UI\" assembly=\"System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\"/>");
// Replaces the default .asmx handler with the script handler factory and registers handlers for
// *_AppService.axd and ScriptResource.axd.
pWebConfig.AtHttpHandlers.Add(@"<remove verb=""*"" path=""*.asmx""/>
      <add verb=""*"" path=""*.asmx"" validate=""false"" type=""System.Web.Script.Services.ScriptHandlerFactory, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35""/>
      <add verb=""*"" path=""*_AppService.axd"" validate=""false"" type=""System.Web.Script.Services.ScriptHandlerFactory, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35""/>
      <add verb=""GET,HEAD"" path=""ScriptResource.axd"" type=""System.Web.Handlers.ScriptResourceHandler, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"" validate=""false""/>");
pWebConfig.AtHttpModules.Add("<add name=\"ScriptModule\" type=\"System.Web.Handlers.ScriptModule, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\"/>");
// Turns off IIS's integrated-mode configuration check, so the classic httpModules and httpHandlers
// entries above can sit alongside the system.webServer ones.
pWebConfig.AtSystemWebServer.Add("<validation validateIntegratedModeConfiguration=\"false\"/>");
pWebConfig.AtSystemWebServerModules.Add("<add name=\"ScriptModule\" preCondition=\"integratedMode\" type=\"System.Web.Handlers.ScriptModule, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35\"/>");
// Integrated-mode counterparts of the classic handlers, replacing the default
// WebServiceHandlerFactory-Integrated entry.
pWebConfig.AtSystemWebServerHandlers.Add(@"<remove name=""WebServiceHandlerFactory-Integrated"" />
      <add name=""ScriptHandlerFactory"" verb=""*"" path=""*.asmx"" preCondition=""integratedMode""
           type=""System.Web.Script.Services.ScriptHandlerFactory, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35""/>
      <add name=""ScriptHandlerFactoryAppServices"" verb=""*"" path=""*_AppService.axd"" preCondition=""integratedMode""
           type=""System.Web.Script.Services.ScriptHandlerFactory, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35""/>
      <add name=""ScriptResource"" preCondition=""integratedMode"" verb=""GET,HEAD"" path=""ScriptResource.axd"" type=""System.Web.Handlers.ScriptResourceHandler, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"" />");
        }
    }
}
