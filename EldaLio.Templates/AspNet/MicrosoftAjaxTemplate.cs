/*
 * Adds ASP.NET AJAX support to a web application project as an extension template, with its
 * settings read from symbol options and a shared global configuration. When the options enable it,
 * InitializeTemplates adds the System.Web.Extensions reference before base initialization. If the
 * toolkit option is also set and the DLL exists under the configured AJAX path, it adds a
 * generated, copy-local AjaxControlToolkit reference as well. Validate reports a missing AJAX
 * directory or missing references, and GetSearchPaths appends that directory. IncludeItem accepts
 * only master pages, non-user-control pages and web config items, and records whether a master
 * page was seen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using EldaLio.Framework.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using File = System.IO.File;



namespace EldaLio.Templates.AspNet
{
    [Template("MicrosoftAjaxTemplate", "Microsoft Ajax Extension for ASP.NET Project", "Microsoft Ajax Template",
    GroupName="Microsoft Ajax"
    ,ParentTemplate = typeof (WebApplication)
    , SymbolObjectType = typeof(MicrosoftAjaxTemplateSymbols)
    ,ConfigurationClass = typeof(MicrosoftAjaxTemplateConfig)
    , GroupIconResource = "EldaLio.Templates.AspNet.Images.MicrosoftAjaxTemplate.ico"
    , SingleInstance=true)]
    [Serializable]
    public class MicrosoftAjaxTemplate : ExtensionTemplate
    {
        /// <summary>
        /// Set to true by IncludeItem whenever it accepts a master page item; nothing here ever
        /// resets it to false.
        /// </summary>
        public bool UsesMasterPage;

 #region constructor
        public MicrosoftAjaxTemplate()
        {
        }

        public MicrosoftAjaxTemplate(EldaLio.Framework.Prj.BaseProject pPrj) : base(pPrj)
        {
        }
#endregion

#region properties

      

        /// <summary>
        /// Gets the path of the Ajax Control Toolkit assembly
        /// </summary>
        public string ControlToolkitAssemblyName
        {
            get
            {
                // Built from the shared current configuration rather than per project, so changing
                // AjaxPath moves this path for every instance.
                return Path.Combine(MicrosoftAjaxTemplateConfig.Current.AjaxPath, "AjaxControlToolkit.dll");
            }
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new MicrosoftAjaxTemplateSymbols(this.Symbols, this);
        }
        public MicrosoftAjaxTemplateSymbols Options
        {
            get
            {
                // The "as" cast yields null if the symbols object is not a
                // MicrosoftAjaxTemplateSymbols, and Validate and InitializeTemplates read members
                // from it without a null check.
                return this.SymbolsObject as MicrosoftAjaxTemplateSymbols;
            }
        }

  
        #endregion

#region overriden methods

        #region ItemExtensionType
        public override Type ItemExtensionType
        {
            get
            {
                return typeof(MicrosoftAjaxItemTemplate);
            }
        }
        #endregion

        #region IncludeItem
        /// <summary>
        /// Determines whether the item should be included in project.
        /// </summary>
        /// <param name="pItem">The item.</param>
        public override bool IncludeItem(BaseItem pItem)
        {
            if (pItem == null)
            {
                throw new ArgumentNullException("pItem");
            }

            if (pItem.ItemTemplate is AspxMasterPageTemplate)
            {
                UsesMasterPage = true;
                return true;
            }
            if (pItem.ItemTemplate is AspxPageTemplate)
            {
                // User controls use the same page template type, so they are filtered out here by
                // the IsUserControl flag.
                if ((pItem.ItemTemplate as AspxPageTemplate).IsUserControl)
                {
                    return false;
                }
                return true;
            }
            if (pItem.ItemTemplate is WebConfig)
            {
                return true;
            }
            return false;


        }
        #endregion

        #region VerifyItems
        public override void VerifyItems()
        {
            // Base verification runs only while the template is valid; an invalid template leaves
            // its items unverified.
            if (IsValid)
                base.VerifyItems();
        }
		#endregion

        #region Validate
		public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult result = base.Validate(pRecursive, pFullValidation);

            if (!Directory.Exists(MicrosoftAjaxTemplateConfig.Current.AjaxPath))
            {
                result.AddError(this, "ASP.NET 2.0 AJAX Path not found (" + MicrosoftAjaxTemplateConfig.Current.AjaxPath + ")!");
            }
            else
            {
                // These reference checks run only when the AJAX directory exists, so a missing
                // path produces exactly one error.
                if (Project.References["System.Web.Extensions"] == null)
                {
                    result.AddError(this, "ASP.NET 2.0 AJAX Extensions DLL not found. Did you installed the AJAX extensions?");
                }

                // The toolkit reference is required only when the toolkit option is on.
                if (Options.AddMicrosoftAjaxToolkitControls == true && Project.References["AjaxControlToolkit"] == null)
                {
                    result.AddError(this, "ASP.NET 2.0 AJAX Tookit Extensions DLL not found (" + ControlToolkitAssemblyName + ")!");
                }
            }

            return result;
        }
		#endregion

        #region InitializeTemplates
		public override void InitializeTemplates()
		{
            if (Options.EnableMicrosoftAjaxTemplate == true)
            {
                Project.References.AddPartial("System.Web.Extensions", true, false);

                // If the toolkit DLL is missing, no reference is added and nothing is reported
                // here; Validate later reports it as an error.
                if (Options.AddMicrosoftAjaxToolkitControls == true && File.Exists(ControlToolkitAssemblyName))
                {
                    this.AddProjectReference("AjaxControlToolkit", ControlToolkitAssemblyName);
                }
            }


            // Runs whether or not the template is enabled, and only after any references have been
            // added.
            base.InitializeTemplates();
		}
		#endregion

        #region AddProjectReference
        private void AddProjectReference(string pAssemblyName, string pFullPath)
        {
            if (string.IsNullOrEmpty(pAssemblyName))
                throw new ArgumentNullException("pAssemblyName");
            if (string.IsNullOrEmpty(pFullPath))
                throw new ArgumentNullException("pFullPath");


            // A reference already registered under this name makes the call a no-op, so repeated
            // initialization does not add duplicates.
            ProjectReference reference = Project.References[pAssemblyName];

            if (reference != null)
                return;

            reference = new ProjectReference(pFullPath);
            reference.IsGenerated = true;

            // A second check by fully qualified name catches the same assembly registered under a
            // different key; in that case the new reference is dropped.
            if (!Project.References.ContainsAssembly(reference.FullyQualifiedName))
            {
                reference.CopyLocal = true;
                Project.References.Add(reference);

                // Loads the assembly right away if the new reference has not loaded it yet.
                if (!reference.IsLoaded)
                    reference.GetAssembly();
            }

        }
        #endregion
      
        #region Name
		public override string Name
		{
			get
			{
				return "Microsoft Ajax Template";
			}
		}
		#endregion

        #region GetSearchPaths
        /// <summary>
        /// Gets the search paths.
        /// </summary>
        public override System.Collections.Generic.List<DirectoryInfo> GetSearchPaths()
        {
            List<DirectoryInfo> paths = base.GetSearchPaths();

            DirectoryInfo di = new DirectoryInfo(MicrosoftAjaxTemplateConfig.Current.AjaxPath);
            // Unlike Validate, which records an error, a missing AJAX directory makes this call
            // throw.
            if (!di.Exists)
                throw new Exception("Ajax Path:" + MicrosoftAjaxTemplateConfig.Current.AjaxPath + " does not exists");

            paths.Add(di);

            return paths;
        }
       	#endregion
#endregion







    }
}
