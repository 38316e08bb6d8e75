/*
 * Registers an error-handling provider as an HTTP module in web.config when the
 * ErrorHandlingIsActive option is on. The template sits once under a WebConfig parent and reports
 * ErrorHandlingTemplate as its global extension type. Generate stops early unless the template,
 * its Item and its inclusion flag all pass, then writes one <add> entry into the config's
 * AtHttpModules block.
 */
using System;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [Serializable]
    [Template("ErrorHandling", "ErrorHandling Templates", "ErrorHandling", SymbolObjectType = typeof(ErrorHandlingItemTemplateSymbols), SingleInstance = true, ParentTemplate = typeof(WebConfig))]
    public class ErrorHandlingItemTemplate : ExtensionItemTemplate, IExtensionItemTemplate
    {
        public ErrorHandlingItemTemplate()
        {
        }

        public ErrorHandlingItemTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }

        public override string Name
        {
            get { return "ErrorHandling"; }
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new ErrorHandlingItemTemplateSymbols(this.Symbols, this);
        }

        public ErrorHandlingItemTemplateSymbols Options
        {
            get
            {
                return SymbolsObject as ErrorHandlingItemTemplateSymbols;
            }
        }

        /// <summary>
        /// Names the global template type that this per-item extension belongs to.
        /// </summary>
        public override Type GlobalExtensionType
        {
            get
            {
                return typeof(ErrorHandlingTemplate);
            }
        }  

        /// <summary>
        /// All three guards must pass, and output is produced only when the parent is a WebConfig.
        /// </summary>
        protected override void Generate()
        {
            if (!IsValid)
                return;

            if (!Item.IsValid)
                return;

            if (!IsIncludedInGeneration)
                return;
            
            if (ParentTemplate is WebConfig)
            {
                GenWebConfigSection(ParentTemplate as WebConfig);
            }
        }

        private void GenWebConfigSection(WebConfig pWebConfig)
        {
            if (pWebConfig == null)
                throw new ArgumentNullException("pWebConfig");

            if (!Options.ErrorHandlingIsActive.Value)
                return; //Nothing to generate if error handling is not active

            // The type string points at a class compiled from App_Code, so the provider class must
            // exist there in the generated site.
            pWebConfig.AtHttpModules.Add( @"<add type=""EldaLio.ErrorHandling.ErrorHandlingProvider,App_Code""" + " name=\"ErrorHandlingProvider\"" + "/>");
        }
    }
}
