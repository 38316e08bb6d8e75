using System;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Framework;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    [Template("ExternalPage", "Links with External Page", "ExternalPage", SymbolObjectType = typeof(ExternalPageSymbols),
        GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico", 
        SingleInstance = false, GroupName = "External", ParentTemplate = typeof(WebApplication))]
    public class ExternalPage : BaseItemTemplate
    {
        #region Constructors...

        /// <summary>
        /// Default constructor should be available for the Framework, to create a template instance so that it can access
        /// the properties related to the template itself.
        /// </summary>
        public ExternalPage()
            : base() { }

        /// <summary>
        /// Constructor should always be used for the items that are created inside the project. The constructor 
        /// takes the BaseItem instance as parameter. This will enable us to relate the template with the BaseItem ite.
        /// </summary>
        /// <param name="pItem"></param>
        public ExternalPage(UIItem pItem): base(pItem)
        { }

        #endregion

        #region Symbols and its options accessor...

        protected override ISymbolObject CreateSymbolObject()
        {
            return new ExternalPageSymbols(Symbols, this);
        }

        public ExternalPageSymbols Options
        {
            get { return SymbolsObject as ExternalPageSymbols; }
        }
        #endregion

        protected override void Generate()
        {
            if (!this.IsValid) return;
            if(this.Options.URLIsAutoCalculated)
            {
                this.Options.URL = this.Item.Name;
            }
        }
    }

    #region Web Configuration Object...

    [Serializable]
    [Template("Web.Config", "Configuration file for Web Applications", "WebConfig", SymbolObjectType = typeof(WebConfigSymbols),
        GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico", 
        SingleInstance = true, GroupName = "Configuration", ParentTemplate = typeof(WebApplication))]
    public class WebConfig : BaseItemTemplate
    {
        File _fConfig;

        #region Constructors...

        /// <summary>
        /// Default constructor should be available for the Framework, to create a template instance so that it can access
        /// the properties related to the template itself.
        /// </summary>
        public WebConfig()
            : base() { }

        /// <summary>
        /// Constructor should always be used for the items that are created inside the project. The constructor 
        /// takes the BaseItem instance as parameter. This will enable us to relate the template with the BaseItem ite.
        /// </summary>
        /// <param name="pItem"></param>
        public WebConfig(UIItem pItem): base(pItem)
        { }

        #endregion

        #region UIProject...

        public UIProject UIProject
        {
            get { return Project as UIProject; }
        }
        #endregion


        #region Symbols and its options accessor...

        protected override ISymbolObject CreateSymbolObject()
        {
            return new WebConfigSymbols(Symbols, this);
        }

        public WebConfigSymbols Options
        {
            get { return SymbolsObject as WebConfigSymbols; }
        }
        #endregion

        #region Code Blocks for site...

        /// <summary>
        /// This function is called whenever the template needs to start building the file. We override this function
        /// so that we can pass this file code block with the requried details specific for this file.
        /// </summary>
        protected override void Generate()
        {
            if (!IsIncludedInGeneration) return;
            if (!IsValid) return;

            this._fConfig = base.AddFile("WebConfig","Web", "Web Configuration File", "config", false);
            CodeBlock ccb = CodeBlock.AddFile(_fConfig);
            
            //adding the initial configuration lines and the inside configuration tag...
            ccb.Add("<?xml version=\"1.0\"?>");
            ccb.Add("<configuration>");
            ccb.AddUser("InsideConfiguration", "Inside Configuration section");

            #region AssemblyBindings...

            //this contains the religated section(if any)...
            if (Options.GenConfigSections)
            {
                ccb.Add("<configSections>");
                this.AtConfigSections = ccb.AddUser("configSections", "Inside configSections tag");
                ccb.Add("</configSections>");
            }

            if (Options.GenAssemblyBinding)
            {
                ccb.Add("<assemblyBinding {0} >", new string[] { "xmlns = \"urn:schemas-microsoft-com:asm.v1\"" });
                ccb.AddUser("InsideAssemblyBinding", "Inside assemblyBinding tag");
                if (Options.GenBOIncludes)
                {
                    ccb.Add("<linkedConfiguration href=\"file://{0}\" />", new string[] { GetBOLayerAppConfig() });
                }
                ccb.Add("</assemblyBinding>");
            }

            #endregion


            this.AfteropeningconfigurationTag = ccb.AddUser("AfterOpeningConfigurationTag", "After Opening ConfigurationTag");

            //add app settings
            ccb.Add("<appSettings/>");
            //add connection settings
            ccb.Add("<connectionStrings/>");


            #region SystemWeb..

            //add the tag
            ccb.Add("<system.web>");


            if (Options.GenCompilationSection)
            {
                ccb.Add("<compilation debug= {0} defaultLanguage=\"c#\"> ", new string[]{ Utils.Quote(this.UIProject.GetBuildItem().IsDebugMode.ToString().ToLower()) });
                this.AtCompilation = ccb.AddUser("Compilation", "Inside Compilation Tag");
                if (Options.GenAssembliesSection)
                {
                    ccb.Add("<assemblies>");
                    ccb.AddUser("Custom assembly declaration", "Inside assembly declarations");
                    foreach (ProjectReference r in this.UIProject.References)
                    {
                        if (!r.CopyLocal)
                        {
                            ccb.AddIfNotNull(GenAssembliesReferences(r));
                        }
                    }
                    ccb.Add("</assemblies>");
                }
                ccb.Add("</compilation>");
            }

            #region Pages Tag..

            if (Options.GenPageSection)
            {
                ccb.Add("<pages enableEventValidation="+Utils.Quote(this.Options.EnableEventValidation.ToString().ToLower())+">");
            }
            else
            {
                ccb.Add("<pages>");
            }

            this.AtPages = ccb.AddUser("Pages", "Inside Pages tag");
            //controls tags...
            ccb.Add("<controls>");
            this.AtControls = ccb.AddUser("Controls", "Inside Controls tag");
            ccb.Add("</controls>");
            //closing the patge tag...
            ccb.Add("</pages>");
            #endregion

            this.AtSystemWeb = ccb.AddUser("System.Web", "Inside System.Web Tag");

            #region Globalization tag...
            if (Options.GenGlobalizationSection)
            {
                ccb.Add("<globalization culture={0} uiCulture={0} " , new string[]{Utils.Quote(Options.Culture) });
                this.InSideGlobalizationTag = ccb.AddUser("InsideGlobalizationTag", "Inside Globalization Tag");
                ccb.Add(" />");
            }
            #endregion

            #region Trace tag...

            if(Options.GenTraceSection)
            {
                ccb.Add("<trace enabled= {0} localOnly={1} pageOutput={2}/>", new string[] {GetValue(Options.TraceEnabled), GetValue(Options.TraceLocalOnly), GetValue(Options.TracePageOutput)});
            }

            #endregion

            #region http handlers...
            ccb.Add("<httpHandlers>");
            this.AtHttpHandlers = ccb.AddUser("HttpHandlers", "Inside HttpHandlers tag");
            ccb.Add("</httpHandlers>");
            #endregion

            #region http modules..

            ccb.Add("<httpModules>");
            this.AtHttpModules = ccb.AddUser("HttpModules", "Inside Httpmodules tag");
            ccb.Add("</httpModules>");
            
            #endregion
            
            //closing web core tag
            ccb.Add("</system.web>");
            #endregion

            // Themes / Js
            ccb.AddIfNotNull(GetThemeLocationSection());

            #region system.WebServer...

            //add the tag
            ccb.Add("<system.webServer>");
            this.AtSystemWebServer = ccb.AddUser("system.webServer","Inside system.webServer tag");
            ccb.Add("<modules>");
            this.AtSystemWebServerModules = ccb.AddUser("Modules", "Inside Modules tag");
            ccb.Add("</modules>");
            ccb.Add("<handlers>");
            this.AtSystemWebServerHandlers = ccb.AddUser("handlers", "Inside handlers tag");
            ccb.Add("</handlers>");
            ccb.Add("</system.webServer>");
            #endregion

            //closing wen config section
            this.BeforeConfigurationClosingTag = ccb.AddUser("BeforeConfigClose", "Beforer closing the configuration tag");
            ccb.Add("</configuration>");

            base.Generate();
        }
        private static CodeBlock GenAssembliesReferences(ProjectReference pReference)
        {
            if (pReference == null) throw new ArgumentNullException("pReference");
            AppDomainUtils.AssemblyInfoCollection list = pReference.GetReferencedAssemblies(false);
            if (list == null || list.Count == 0) return null;
            String pName = "Reference:" + pReference.Name;
            CodeBlock br = new CodeBlock(pName, "Required project References for " + pName);
            br.Add("<!-- References added for Reference [{0}] --> ", new string[] { pReference.Name });
            br.Add(" <add assembly={0} />", new string[] { Utils.Quote(pReference.FullyQualifiedName) });
            foreach (AppDomainUtils.AssemblyInfo info in list)
            {
                br.Add(" <add assembly={0} />", new string[] { Utils.Quote(info.FullyQualifiedName) });
            }
            return br;
        }
        #endregion

        #region Web Site Content Files inforamtion...

        private String GetBOLayerAppConfig()
        {
            DbProject prj = (Project as UIProject).DbProject;

            if (prj == null) throw new Exception("This WebApplication has no DbProject(null)");

            IBuildable b = prj.GetBuildItem();

            if (b == null) throw new Exception("DbProject has no build item (null)");

            return GetAppConfigName(b);
        }
        private String GetAppConfigName(IBuildable pBuild)
        {
            if (pBuild == null) throw new ArgumentNullException("pBuild");

            return System.IO.Path.Combine(Project.GenerationDirectory, "bin", pBuild.AssemblyName + ".config");
        }


        #endregion

        #region Theme Specifics...

        protected virtual CodeBlock GetThemeLocationSection()
        {
            CodeBlock br = new CodeBlock("Location", "Web.Config Location Section");
            AddFreeForAllPath(br, "App_Themes");
            AddFreeForAllPath(br, "Javascript");
            return br;
        }
        private static void AddFreeForAllPath(CodeBlock pCodeBlock, String pPath)
        {
            if (pCodeBlock == null) throw new ArgumentNullException("pCodeBlock");
            if (String.IsNullOrEmpty(pPath)) throw new ArgumentNullException("pPath");
            pCodeBlock.LineBreak();
            pCodeBlock.Add("<location path=\"" + pPath + "\">");
            pCodeBlock.Add(" <system.web>");
            pCodeBlock.Add("  <authorization>");
            pCodeBlock.Add("    <allow users=\"?\" />");
            pCodeBlock.Add("  </authorization>");
            pCodeBlock.Add(" </system.web>");
            pCodeBlock.Add("</location>");
            pCodeBlock.LineBreak();
        }
        #endregion

        #region CodeBlock accessor...

        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtSystemWeb;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtConfigSections;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtPages;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtControls;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtHttpHandlers;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtHttpModules;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtCompilation;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AfteropeningconfigurationTag;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock BeforeConfigurationClosingTag;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock InSideGlobalizationTag;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtSystemWebServer;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtSystemWebServerModules;
        /// <summary> CodeBlock Accessor </summary>
        public CodeBlock AtSystemWebServerHandlers;
     
        #endregion

        static String GetValue(Boolean pTemplateOption)
        {
            return Utils.Quote(pTemplateOption.ToString().ToLower());
        }

        #region Initialization...

        public override void InitializeTemplates()
        {
            base.InitializeTemplates();
            this.GenerateLast();
        }
        #endregion

        protected override void Disposing()
        {
            base.Disposing();
            _fConfig = null;
        }
    }

    #endregion
}
