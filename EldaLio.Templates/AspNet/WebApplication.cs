/*
 * Generates and runs an ASP.NET web site project that sits on top of a separate BO-layer project
 * (DbProject). Generate copies the compiled BO assembly, the files it references and its config
 * into the site's bin folder and registers them as project references. It then lets the base class
 * generate the items and copies the page themes into App_Themes. For running, the template either
 * launches a Cassini server process or maps an IIS virtual directory. It keeps the started process
 * together with the directory, port and virtual path it was given, so a later start can tell
 * whether a restart is needed.
 */
using System;
using System.IO;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.XPath;
using EldaLio.Framework.Services;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using renderman;
using AppDomainUtils;
using System.Collections.Generic;
using File = System.IO.File;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// The Template attribute ties this template to WebApplicationConfig, whose Current instance
    /// supplies the theme directory, Cassini path, start delay and default site directory read
    /// below.
    /// </summary>
    [System.Serializable()]
    [Template("Asp.Net", "ASP.NET 2.0 Template", "WebProject", ConfigurationClass = typeof(WebApplicationConfig))]
    public class WebApplication : UIProjectTemplate, IWizard, IRunnable
    {
        // const
        const string cassiniProcess = "EldaLio.WebForms.CassiniServer.exe";
        /// <summary>
        /// Server process started by the two-argument StartCassini. It is null until a start
        /// succeeds, and set back to null by StopWebServer, Disposing or a settings-driven restart.
        /// </summary>
        private Process _cassiniWebServer;
        /// <summary>
        /// Port, directory and virtual path are recorded only after Process.Start succeeds.
        /// StartCassini() compares them with the current options to decide whether a running server
        /// must be replaced. CassiniResponding also probes _currentPort over TCP.
        /// </summary>
        private int _currentPort;
        private String _currentVirtualPath;
        private String _currentDirectory;
        /// <summary>
        /// Cache behind MasterPageItem; Disposing clears it.
        /// </summary>
        private UIItem _masterPageItem;

        #region Constructor/destructor
        /// <summary>
        /// Binds the template to its UI project through the base constructor.
        /// </summary>
        public WebApplication(UIProject pPrj)
            : base(pPrj)
        { }

        /// <summary>
        /// Leaves Project unset, so InitializeTemplates and InitializeAutoCalculatedSymbols do
        /// nothing until a project is attached.
        /// </summary>
        public WebApplication() 
        { }

        /// <summary>
        /// CloseMainWindow only asks the server's window to close; the finalizer neither waits for
        /// the process nor kills it.
        /// </summary>
        ~WebApplication()
        {
            //Close WebServer if it's open.
            if (_cassiniWebServer != null && !_cassiniWebServer.HasExited)
            {
                _cassiniWebServer.CloseMainWindow();
            }
        }
        #endregion

        #region Public methods/properties
        public UIItem MasterPageItem
        {
            get
            {
                // A cached item that was deleted from the project is dropped, so the property does
                // not hand back a deleted master page.
                if (_masterPageItem!=null && _masterPageItem.IsDeleted)
                {
                    _masterPageItem = null;
                }
                // A null search result is not cached, so every call searches the project again
                // until a master page item exists.
                if (_masterPageItem == null)
                {
                    _masterPageItem = GetMasterPage();
                }
                return _masterPageItem;
            }
        }

        #region SymbolObject and Symbols
        
        /// <summary>
        /// Options casts SymbolsObject to WebApplicationSymbols, which holds only because this
        /// factory creates that type.
        /// </summary>
        protected override ISymbolObject CreateSymbolObject()
        {
            return new WebApplicationSymbols(Symbols, this);
        }

       
        /// <summary>
        /// Easier to use/strongly typed properties of the Symbols 
        /// </summary>
        public WebApplicationSymbols Options { get { return SymbolsObject as WebApplicationSymbols; } }
        #endregion 

        public UIProject UIProject { get { return Project as UIProject; } }

        /// <summary>
        /// Builds a new list on every call, in Project.Items order. An item qualifies only if it is
        /// not excluded from compilation and its template implements IRunnable.
        /// </summary>
        public EntityBindingListView<BaseItem> RunnableItems
        { 
            get 
            {
                EntityBindingListView<BaseItem> items = new EntityBindingListView<BaseItem>();
                foreach (BaseItem prjItem in Project.Items)
                {
                    if (!prjItem.IsExcludedFromCompilation)
                        if (prjItem.ItemTemplate is IRunnable)
                            items.Add(prjItem);
                }

                return items;
            }
        }

        /// <summary>
        /// Uses the DbProject's namespace, not this site's. A BO namespace of "Shop.Bo" gives
        /// "Shop.Bo.Error".
        /// </summary>
        public string ErrorClassName { get { return UIProject.DbProject.ProjectTemplate.NameSpace + ".Error"; } }

        #region Init/Generation/etc..
        public override void InitializeTemplates()
        {
            base.InitializeTemplates();
            if (Project != null
                && !Project.IsLoading    //because after loading item has not been created yet
                )
            {
                // Runs on every initialization outside loading, so the WebConfig, GlobalAsax,
                // WebUtils and WebBuildTemplate items that Validate demands are requested each
                // time.
                AddRequiredTemplates();
            }
        }

        public override void InitializeAutoCalculatedSymbols()
        {
            base.InitializeAutoCalculatedSymbols();
            if (Project != null)
            {
                // Each option is overwritten only while its auto-calculated flag is set, so values
                // the user typed survive regeneration.
                if (Options.NameSpaceIsAutoCalculated)
                {
                    Options.NameSpace = Framework.Utils.ValidNetID(Project.Name);
                }
                // The IIS virtual directory is derived only when IsIIS has a value and that value
                // is true; a null IsIIS leaves it untouched.
                if (Options.IsIIS.HasValue)
                {
                    if (Options.IsIIS.Value && Options.IISVirtualDirectoryIsAutoCalculated)
                    {
                        Options.IISVirtualDirectory = Framework.Utils.ValidNetID(Project.Name);
                    }
                }
            }
        }

        protected override void Generate()
        {
            // Symbols are refreshed first so the namespace and virtual directory are current. bin
            // is filled before base.Generate, and themes are copied last. CopyFiles may already
            // have copied the themes when App_Themes was missing, so they can be copied twice in
            // one run.
            InitializeAutoCalculatedSymbols();
            CopyFiles();
            base.Generate();
            CopyThemes();
        }

        protected override void OnGenerationCompleted()
        {
            base.OnGenerationCompleted();
            //Copy the references locally when the property is set.
            //This is usefull when a BO-Project will be replaced by a BO-library
            string bindir;
            // Each CopyLocal reference, including those CopyFiles added, is copied into bin only
            // when no file of that name is there yet. Existing files are never overwritten here.
            foreach (ProjectReference reference in this.Project.References)
            {
                if (reference.CopyLocal)
                {
                    // Despite its name, bindir is the target file path, such as
                    // <GenerationDirectory>/bin/Bo.dll.
                    bindir = Path.Combine(Project.GenerationDirectory, "bin", Path.GetFileName(reference.LocalPath));
                    if (!File.Exists(bindir) && File.Exists(reference.LocalPath))
                    {
                        File.Copy(reference.LocalPath, bindir);
                    }
                }
            }
        }
        #endregion

        private void CopyFiles()
        {
            Framework.Utils.CheckDirectory(Project.GenerationDirectory, true);
            string targetpath = Path.Combine(Project.GenerationDirectory, "bin/");
            Framework.Utils.CheckDirectory(targetpath, true);
            // The BO assembly path comes from the DbProject's build item; its directory is the
            // source for the reference scan below.
            string asmpath = UIProject.DbProject.GetBuildItem().AssemblyPath;
            string sourcepath = Path.GetDirectoryName(asmpath);
            // When the BO output is missing, an error is shown and nothing is copied or
            // referenced. Generate still goes on to base.Generate and CopyThemes.
            if (!Directory.Exists(sourcepath) || !File.Exists(asmpath))
            {
                EldaLio.Framework.Utils.MsgService.ShowErrorFormatted("The Directory {0}  could not be found. Make Sure that the DbProject is compiled.", "BO not Build!", sourcepath);
                return;
            }

            // Step 1. Find out the list of assemblies referenced by the project.
            List<string> assemblylocations = ReferenceDiscovery.GetReferencedFiles(asmpath);

            #region weird
            //Weird networking problem the project doesn't include the current directory for references.
            for (int i = 0; i < assemblylocations.Count; i++)
            {
                // For a referenced file found in the BO output directory, the DbProject's non-GAC
                // references in other directories are searched for a file of the same name.
                string assemblylocation = assemblylocations[i];
                if (Path.GetDirectoryName(assemblylocation).Equals(sourcepath))
                {
                    foreach (ProjectReference reference in this.UIProject.DbProject.References)
                    {
                        if (!reference.IsGAC)
                        {
                            string referencepath = Path.GetDirectoryName(reference.LocalPath);
                            if (!referencepath.Equals(sourcepath))
                            {
                                DirectoryInfo referencedir = new DirectoryInfo(referencepath);
                                FileInfo[] fileinfos = referencedir.GetFiles(Path.GetFileName(assemblylocation));
                                // The search stops at the first directory holding exactly one
                                // match. The path is switched to that file only when IsSameFile
                                // confirms both are the same file; otherwise the original location
                                // is kept.
                                if (fileinfos.Length == 1)
                                {
                                    if (!Framework.Utils.IsSameFile(assemblylocations[i], fileinfos[0].FullName)) break;
                                    assemblylocations[i] = fileinfos[0].FullName;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // Step 2. Put these references into the references collection if they don't already exist.
            foreach (string assemblylocation in assemblylocations)
            {
                // Every discovered assembly becomes a generated, CopyLocal reference of this site.
                ProjectReference reference = new ProjectReference(assemblylocation);
                reference.CopyLocal = true;
                reference.IsGenerated = true;
                // If the DbProject has a reference with the same fully qualified name, its Path is
                // taken over; with several matches the last one wins.
                foreach (ProjectReference dbprjreference in this.UIProject.DbProject.References)
                {
                    if (dbprjreference.FullyQualifiedName.Equals(reference.FullyQualifiedName))
                    {
                        reference.Path = dbprjreference.Path;
                    }
                }
                // The reference is added only once per assembly name, but the file is copied to
                // bin on every pass regardless.
                if (!Project.References.ContainsAssembly(reference.FullyQualifiedName))
                {
                    Project.References.Add(reference);
                }
                string fileName = Path.GetFileName(assemblylocation);
                Framework.Utils.SmartCopy(assemblylocation, targetpath + fileName);
            }

            // The BO assembly itself is copied after its dependencies.
            Framework.Utils.SmartCopy(asmpath, targetpath + Path.GetFileName(asmpath));
            // The BO config keeps its name in bin, e.g. Bo.dll.config. The assemblies it qualifies
            // are copied only when that config exists.
            string configpath = asmpath + ".config";
            if (File.Exists(configpath))
            {
                EldaLio.Framework.Utils.SmartCopy(configpath, targetpath + Path.GetFileName(asmpath) + ".config");
                CopyQualifiedAssemblies(configpath, targetpath);
            }
            //end weird

            // Step 3. Copy over other references.
            foreach (ProjectReference reference in UIProject.DbProject.References)
            {
                // DbProject references with CopyLocal that this site lacks are added as the same
                // objects, not copies. OnGenerationCompleted then copies their files into bin.
                if (!Project.References.ContainsAssembly(reference.FullyQualifiedName))
                {
                    if (reference.CopyLocal)
                    {
                        Project.References.Add(reference);
                    }
                }
            }

            // Goes two levels above the assembly directory: for C:\P\bin\Debug\Bo.dll the
            // sourcepath C:\P\bin\Debug leads to C:\P, where hibernate.config is looked for.
            string parentfolder = Directory.GetParent(sourcepath).ToString();
            parentfolder = Directory.GetParent(parentfolder).ToString();
            string hiberconfig = Path.Combine(parentfolder, "hibernate.config");
            if (System.IO.File.Exists(hiberconfig))
            {
                // The target is built by concatenation, which relies on GenerationDirectory ending
                // with a separator. An existing hibernate.config is overwritten.
                System.IO.File.Copy(hiberconfig, Project.GenerationDirectory + "hibernate.config", true);
            }

            //because aspx contains Themes
            if (!Directory.Exists(Project.GenerationDirectory + "App_Themes/"))
                CopyThemes();
        }

        /// <summary>
        /// The assemblies that the BO layer's configuration qualifies (the database driver, which Web.config reaches
        /// through its linkedConfiguration) go to bin with the files they reference beside them: Mono's runtime reads
        /// neither qualifyAssembly nor linkedConfiguration, and looks in bin.
        /// </summary>
        private static void CopyQualifiedAssemblies(string pConfigPath, string pTargetPath)
        {
            // local-name() matches qualifyAssembly whatever XML namespace the config puts it in.
            // Each fullName attribute value is a full assembly name.
            foreach (XPathNavigator fullName in new XPathDocument(pConfigPath).CreateNavigator().Select("//*[local-name()='qualifyAssembly']/@fullName"))
            {
                // Assembly.Load resolves the full name as the runtime would, and CodeBase is a
                // file URI that Uri.LocalPath turns into a file path. A load failure is not caught
                // here and ends the whole generation step.
                string driver = new Uri(System.Reflection.Assembly.Load(fullName.Value).CodeBase).LocalPath;
                Framework.Utils.SmartCopy(driver, pTargetPath + Path.GetFileName(driver));
                // The driver's own references are copied flat into bin next to it.
                foreach (string reference in ReferenceDiscovery.GetReferencedFiles(driver))
                {
                    Framework.Utils.SmartCopy(reference, pTargetPath + Path.GetFileName(reference));
                }
            }
        }

        protected override void Disposing()
        {
            base.Disposing();
            // Dispose releases the Process object only. Unlike StopWebServer and the finalizer, it
            // does not ask the server to close.
            if (_cassiniWebServer != null)
            {
                _cassiniWebServer.Dispose();
                _cassiniWebServer = null;
            }
            _masterPageItem = null;
        }

        public override string NameSpace { get { return Options.NameSpace; } }

        /// <summary>
        /// Marks the project to be built as a web site rather than a compiled application.
        /// </summary>
        public override IsBuildable IsBuildable { get { return IsBuildable.WebSite; } }

        #region IDesignable Methods
        /// <summary>
        /// The designer control is built around this template instance.
        /// </summary>
        public override UserControl GetDesigner()
        {
            return new WebApplicationUI(this);
        }
        #endregion

        #region project setup
        public override void ProjectSetup()
        {
            // Themes are copied before the required items are created; CopyThemes only handles
            // items that already have a page template with a PageTheme.
            CopyThemes();
            AddRequiredTemplates();
        }


        /// <summary>
        /// For each page item with a PageTheme, copies &lt;ThemeDirectory&gt;/&lt;theme&gt; into
        /// App_Themes/&lt;theme&gt;, and the theme's Images folder into the site's Images folder.
        /// Every exception is caught and shown, so Generate and CopyFiles carry on after a failed
        /// theme copy.
        /// </summary>
        private void CopyThemes()
        {
            try
            {
                // A missing configured theme root stops all theme copying with a warning.
                if (!Directory.Exists(WebApplicationConfig.Current.ThemeDirectory))
                {
                    Framework.Utils.MsgService.ShowWarningFormatted("The EldaLio Theme directory could not be found. Configured Value (Path) = {0}. Please go to Options Menu , locate ASP.NET Template and configure a valid/existing Directory.",
                        "Directory not found", WebApplicationConfig.Current.ThemeDirectory);
                    return;
                }
                //Copy Themes.
                foreach (BaseItem item in (UIProject as BaseProject).Items)
                {
                    if (item.ItemTemplate is BasePageTemplate)
                    {
                        BasePageTemplate baseAspx = (BasePageTemplate)item.ItemTemplate;
                        if (!String.IsNullOrEmpty(baseAspx.Options.PageTheme))
                        {
                            // The theme name is appended to the theme root as returned by
                            // DirectoryCheck. For a root ending in a separator and theme "Blue",
                            // that is <root>Blue.
                            string themedir = Framework.Utils.DirectoryCheck(WebApplicationConfig.Current.ThemeDirectory) + baseAspx.Options.PageTheme;
                            if (!Directory.Exists(themedir))
                            {
                                Framework.Utils.MsgService.ShowWarningFormatted("The EldaLio directory for the Theme {0} could not be found. Configured Value (Path) = {1}. ",
                                    "Directory not found", baseAspx.Options.PageTheme, themedir);
                                // A theme whose folder is missing is skipped with a warning, and
                                // the other pages are still processed.
                                continue;
                            }
                            string themedestdir = Framework.Utils.DirectoryCheck(Project.GenerationDirectory) + "App_Themes/";
                            bool wasCreated = EldaLio.Framework.Utils.CheckDirectory(themedestdir, true);
                            // If App_Themes cannot be ensured, copying stops for all remaining
                            // pages.
                            if (!wasCreated)
                            {
                                Framework.Utils.MsgService.ShowWarningFormatted("The Theme could not be copied since the target directory [{0}] does not exist. Please review the configuration to verify if your ASP.NET Theme directory is correctly configured and that you have access to it",
                                    "Theme not copied.", themedestdir);
                                return;
                            }
                            themedestdir += baseAspx.Options.PageTheme;
                            // Pages sharing a theme copy the same folder again on each pass.
                            Framework.Utils.CopyDirectory(themedir, themedestdir, true, true);

                            //For Images that are used in theme stylesheets
                            string sourceDir = themedir + "/Images";
                            string dirDir = Project.GenerationDirectory + "Images/";
                            // Images from every theme go into one shared Images folder, for
                            // stylesheets that reference them.
                            Framework.Utils.CopyDirectory(sourceDir, dirDir, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Framework.Utils.MsgService.ShowException(ex, "There was an error during Copy Themes.", "Copy Themes failed");
                return;
            }
        }

        /// <summary>
        /// Creates the four items that Validate requires.
        /// </summary>
        protected void AddRequiredTemplates()
        {
            Project.CreateItem(typeof(WebConfig));
            Project.CreateItem(typeof(GlobalAsax));
            Project.CreateItem(typeof(WebUtils));
            Project.CreateItem(typeof(WebBuildTemplate));

        }
        #endregion

        #region IWizard
        public UserControl GetWizardUI()
        {
            // Without a DbProject the caller receives null instead of a control and must handle
            // it.
            if (UIProject.DbProject == null)
            {
                Framework.Utils.MsgService.ShowError("Before running the Wizard please select a Database Project associated with this ASP.NET Project", "Database Project Error");
                return null;
            }
            return new WizardUI(this);
        }

        public bool WizardShouldRun
        {
            get
            {
                // The checks run from cheapest to most expensive. The wizard is offered only for a
                // loaded, valid project that has no ASPX pages yet, with a DbProject that is not
                // generating, and no WizardUI document already open.
                if (Project.IsLoading) return false;
                if (!IsValid) return false;
                if (Project.GetItems(typeof(AspxPageTemplate)).Count > 0) return false;
                if (UIProject.DbProject == null) return false;
                if (UIProject.DbProject.IsGenerating) return false;

                ITplIntegrationService docs = EldaLio.Framework.Services.ServiceManager.Services.GetService<ITplIntegrationService>();
                if (docs.IsDocControlOpened(typeof(WizardUI))) return false;

                return true;
            }
        }
        #endregion

        #region IRunnable
        /// <summary>
        /// Run the default item, if the Default item is an aspx page
        /// </summary>
        public void Run()
        {
            try
            {
                // GetDefaultPage throws when there is no suitable main item. That exception lands
                // in the catch below and is shown as a failed run.
                AspxPageTemplate defaultItemTemplate = GetDefaultPage();
                if (defaultItemTemplate == null)
                {
                    Framework.Utils.MsgService.ShowError("There is no main page to run.", "No Item");
                    return;
                }

                // Running is delegated to the page template.
                defaultItemTemplate.Run();
            }
            catch (Exception ex)
            {
                EldaLio.Framework.Utils.MsgService.ShowError(ex, "Run Failed to execute.", "Run Failed");
            }
        }

        public AspxPageTemplate GetDefaultPage()
        {
            // Get Default item
            BaseItem defaultPrjItem = Project.MainItem();
            // The project's main item must exist and use AspxPageTemplate, or a plain Exception is
            // thrown to the caller.
            if (defaultPrjItem == null) throw new Exception("There is no main item..");
            if (!(defaultPrjItem.ItemTemplate is AspxPageTemplate)) throw new Exception("Default item need to be an ASPX Page..");

            return (defaultPrjItem.ItemTemplate as AspxPageTemplate);
        }        
        #endregion

        #region Web Server Methods
        public bool StartWebserver()
        {
            // An unrecognized server type throws ArgumentException, which this method does not
            // catch.
            switch (Options.WebServerType)
            {
                case WebApplicationSymbols.WebServerTypeEnum.Cassini:
                    return StartCassini();
                case WebApplicationSymbols.WebServerTypeEnum.IIS:
                    return StartIIS();
                default:
                    throw new ArgumentException("WebServer Type : " + Options.WebServerType + " not recognized");
            }
        }

        public void StopWebServer()
        {
            switch (Options.WebServerType)
            {
                case WebApplicationSymbols.WebServerTypeEnum.Cassini:
                    // The tracked process is asked to close and then released. Any other matching
                    // server process is then closed or killed by name.
                    if (_cassiniWebServer != null)
                    {
                        if (!_cassiniWebServer.HasExited) _cassiniWebServer.CloseMainWindow();
                        _cassiniWebServer.Close();
                        _cassiniWebServer.Dispose();
                        _cassiniWebServer = null;
                    }   
                    KillCassiniOldServer();
                    break;
                case WebApplicationSymbols.WebServerTypeEnum.IIS:
                    // IIS has no stop operation; the virtual directory remains in place.
                    throw new Exception("Stop can not be used with IIS");
                default:
                    throw new ArgumentException("WebServer Type : " + Options.WebServerType + " not recognized");
            }
        }

        private bool StartIIS()
        {
            // validate if we use the cassini settings
            if (!Options.IISCheck) throw new Exception("Call this method only for IIS!");


            try
            {
                IISManager iisMgr = new IISManager(Options.IISServer);

                // A failed connection returns false without any message.
                if (!iisMgr.Connect())
                {
                    return false;
                }

                // Ensures the IIS virtual directory maps to the current generation directory. Any
                // exception is shown and reported as false.
                iisMgr.CheckVirtualDirectory(Options.IISServer, Options.IISVirtualDirectory, Project.GenerationDirectory);
                
            }
            catch (Exception ex)
            {
                EldaLio.Framework.Utils.MsgService.ShowError(ex, "The WebServer could not be started.", "WebServer not started");
                return false;
            }

            return true;
        }

        private static string GetCassiniPath()
        {
            // The configured value is a directory; the executable name is appended only after the
            // directory is checked.
            string cassiniPath = WebApplicationConfig.Current.CassiniPath;

            //  Check that the CassiniPath is correctly configured.
            if (String.IsNullOrEmpty(cassiniPath)) throw new Exception("Cassini Path was not configured (should not be empty).");

            if (!Directory.Exists(cassiniPath)) throw new Exception("Cassini Path does not exist.");

            cassiniPath = Path.Combine(cassiniPath, cassiniProcess);
            if (!System.IO.File.Exists(cassiniPath)) throw new Exception(string.Format("Cassini EXE =[{0}] does not exist. Path=[{1}]", cassiniProcess, cassiniPath));
            return cassiniPath;
        }

        private bool StartCassini()
        {
            // validate if we use the cassini
            if (Options.WebServerType != WebApplicationSymbols.WebServerTypeEnum.Cassini) throw new Exception("Incorrect method used. This method should only be used for WebServer Type Cassini " );

            bool started = false;
            try
            {
                // A bad path or an unparsable port throws inside this try block and is reported as
                // a failed start.
                string cassiniPath = GetCassiniPath();

                // validate and replace " " for "€" because cassini will handle " " as an end-of-argument
                String appdir = Project.GenerationDirectory.Replace(" ", "€");
                // prepare the arguments
                string cassiniArgs = appdir + " " +
                    Options.TestServerPort + " " +
                    Options.TestServerVirtualDirectory;

                //check if old server is running, and kill it
                KillCassiniOldServer();

                // KillCassiniOldServer has already closed or killed every matching process,
                // including the tracked one. This waits up to four seconds for the tracked process
                // to finish exiting.
                if (_cassiniWebServer != null)
                {
                    if (!_cassiniWebServer.HasExited) _cassiniWebServer.CloseMainWindow();
                    _cassiniWebServer.WaitForExit(4000);
                }

                // Normally the old server has exited by now, so a new one is started.
                if (_cassiniWebServer == null || _cassiniWebServer.HasExited)
                {
                    started = StartCassini(cassiniPath, cassiniArgs);     
                }
                else if (_currentDirectory != Project.GenerationDirectory
                    || _currentPort != int.Parse(Options.TestServerPort)
                    || _currentVirtualPath != Options.TestServerVirtualDirectory)
                {
                    _cassiniWebServer.Kill();
                    _cassiniWebServer = null;
                    started = StartCassini(cassiniPath, cassiniArgs);   
                }
                else
                {
                    // A still-running server with unchanged settings is left as is and no new
                    // start is made, so false is returned.
                    Framework.Utils.MsgService.ShowMessage("could not restart server hasexited = " + _cassiniWebServer.HasExited, "cassisini restart failed");
                }
            }
            catch (Exception ex)
            {
                EldaLio.Framework.Utils.MsgService.ShowError(ex, "The WebServer could not be started.", "WebServer not started");
                return false;
            }

            return started;
        }

        /// <summary>
        /// Scans every process on the machine, not just the one this template started.
        /// </summary>
        private static void KillCassiniOldServer()
        {
            Process[] prcList = Process.GetProcesses();
            // Process.ProcessName has no extension, so ".exe" is stripped before comparing.
            String prcEmpName = cassiniProcess.Replace(".exe", "");
            foreach (Process p in prcList)
            {
                string prcName;
                try { prcName = p.ProcessName; } catch (InvalidOperationException) { continue; } // exited since the list was made
                if (prcName.Equals(prcEmpName, System.StringComparison.InvariantCultureIgnoreCase) || IsCassiniUnderMono(p))
                {
                    try
                    {
                        // A graceful close is tried first. No window, an exception or a failed
                        // close leads to Kill, and each path waits up to four seconds.
                        if (!p.CloseMainWindow()) throw new Exception("Cassini could not close it's UI, check for a modal dialog");
                        p.WaitForExit(4000);
                        p.Close();
                    }
                    catch (Exception)
                    {
                        p.Kill();
                        p.WaitForExit(4000);
                    }
                }
            }
        }

        /// <summary>
        /// True when the process is the server run by Mono, which names the process after itself: its command line
        /// names the server.
        /// </summary>
        private static bool IsCassiniUnderMono(Process pProcess)
        {
            try
            {
                // /proc/<pid>/cmdline holds the process's command-line arguments. On systems
                // without /proc, reading it throws a FileNotFoundException or
                // DirectoryNotFoundException, both IOExceptions, so the result is false.
                return File.ReadAllText("/proc/" + pProcess.Id + "/cmdline").Contains(cassiniProcess);
            }
            catch (IOException)
            {
                return false;
            }
        }
        
        /// <summary>
        /// pAppDir receives the Cassini executable path from GetCassiniPath, and pCassiniArguments
        /// the directory, port and virtual path string.
        /// </summary>
        private bool StartCassini(string pAppDir, string pCassiniArguments)
        {
            if (String.IsNullOrEmpty(pAppDir)) throw new ArgumentNullException("pAppDir");
            if (String.IsNullOrEmpty(pCassiniArguments)) throw new ArgumentNullException("pCassiniArguments");

            string strPort = Options.TestServerPort;
            if (String.IsNullOrEmpty(strPort)) throw new Exception("The server Port was not correctly configured (is currently empty). Please go to [Tools / Options / Templates / ASP.NET] and configure a port value (Example:8080)." + strPort + "is not available for EldaLio, cannot start webserver" );

            // Process.Start runs the executable with the prepared argument string.
            _cassiniWebServer = Process.Start(pAppDir, pCassiniArguments);
            
            // A server that exits at once returns false and leaves the recorded settings
            // unchanged.
            if (_cassiniWebServer.HasExited)
                return false;

            // The settings are recorded before polling because CassiniResponding connects to
            // _currentPort.
            _currentDirectory = Project.GenerationDirectory;
            _currentPort = int.Parse(strPort);
            _currentVirtualPath = Options.TestServerVirtualDirectory;

            //Wait for the server to respond, a minute at most.
            DateTime giveUp = DateTime.Now.AddMinutes(1);
            // Polls every 50 ms for up to one minute. CassiniResponding throws if the process
            // exits, and the timeout throws as well; both reach StartCassini()'s catch.
            while (!CassiniResponding())
            {
                if (DateTime.Now > giveUp) throw new Exception("The WebServer did not answer on port " + strPort + " within a minute.");
                System.Threading.Thread.Sleep(50);
                // Refresh discards cached process information, so HasExited and Responding are
                // read afresh on each poll.
                _cassiniWebServer.Refresh();
            }

            //cassini regularly frezes the GUI, hold on a while to let the process finish its home routine.
            if (WebApplicationConfig.Current.CassiniStartDelay.HasValue)
            {
                // The optional delay is given in milliseconds, since it is passed to
                // Thread.Sleep(int).
                System.Threading.Thread.Sleep(WebApplicationConfig.Current.CassiniStartDelay.Value);
            }

            // A server that stops answering after the delay counts as not started.
            if (!CassiniResponding())
                return false;


            return true;
        }

        /// <summary>
        /// True when the server's window answers, or (Mono, whose Process.Responding is always false) its port does.
        /// </summary>
        private bool CassiniResponding()
        {
            // An exited server is an error, and its exit code goes into the message.
            if (_cassiniWebServer.HasExited) throw new Exception("The WebServer exited with code " + _cassiniWebServer.ExitCode);
            if (_cassiniWebServer.Responding) return true;
            try
            {
                // A successful TCP connect to localhost on the recorded port counts as responding;
                // the client is disposed at once.
                using (new System.Net.Sockets.TcpClient("localhost", _currentPort)) return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// The configured directory is returned even when it is empty or missing, after an error
        /// has been shown.
        /// </summary>
        public string GetDefaultGenerationDirectory()
        {
            // Get the project generation dir
            string dir = WebApplicationConfig.Current.WebSiteGenDirectory;
            if (String.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                Framework.Utils.MsgService.ShowErrorFormatted("The WebSiteGenDirectory was not correctly configured. Directory could not be found. Configured Value (Path) = {0}. Please go to Options Menu , locate ASP.NET Template and configure a valid/existing Directory.",
                                       "Directory Error", dir);
            }
            return dir;
        }

        #endregion

        /// <summary>
        /// Current Theme on the parent project
        /// </summary>
        public string ThemeName
        {
            get
            {
                // The theme comes from the project's global settings for AspxPageTemplate.
                GlobalTemplateInstance ginstance = Project.GlobalTemplateSymbols.Find(typeof(AspxPageTemplate));
                if (ginstance == null)
                {
                    // Without a global instance, a symbol object over an empty collection supplies
                    // the default PageTheme.
                    GlobalBasePageTemplateSymbols dSymbols = new GlobalBasePageTemplateSymbols(new SymbolCollection());
                    return dSymbols.PageTheme;
                }
                else
                {
                    if (ginstance.SymbolObject == null)
                    {
                        // A global instance without a symbol object is treated as an error rather
                        // than falling back to the default.
                        throw new Exception("Global Instance Symbol object is null for :" + ginstance.TplInfo);
                    }
                    return (ginstance.SymbolObject as GlobalBasePageTemplateSymbols).PageTheme;
                }
            }
        }

        /// <summary>
        /// Path to the Theme's skin file. Used for Custom Controls that wants to emit style attributes.
        /// </summary>
        /// <returns>null if Theme or skin does not find, else returns full path</returns>
        public string ThemePath
        {
            get
            {
                string theme = ThemeName;
                if (!String.IsNullOrEmpty(theme))
                {
                    // For theme "Blue", this looks in <GenerationDirectory>/App_Themes/Blue/. The
                    // result is null when the theme is empty, the folder is missing or it holds no
                    // .skin file.
                    string themeDir = Path.Combine(Project.GenerationDirectory, "App_Themes/" + theme + "/");
                    if (!Directory.Exists(themeDir)) return null;

                    DirectoryInfo di = new DirectoryInfo(themeDir);
                    FileInfo[] rgFiles = di.GetFiles("*.skin");
                    if (rgFiles.Length == 0) return null;
                    // When several skins exist, the first one Directory.GetFiles lists is used.
                    return rgFiles[0].FullName;
                }
                return null;
            }
        }

        public string ThemeContent
        {
            get
            {
                string themePath = ThemePath;
                // No skin means null content rather than an empty string.
                if (themePath != null)
                    return File.ReadAllText(themePath);
                return null;
            }
        }

        public String[] ThemeCssFileNames
        {
            get
            {
                String path = ThemePath;
                // The stylesheets are taken from the skin's folder, so a theme with CSS files but
                // no skin yields null. GetFiles returns full paths.
                if (path != null)
                {
                    string targetDirectory = Path.GetDirectoryName(path);
                    return Directory.GetFiles(targetDirectory, "*.css");
                }
                return null;
            }
        }

        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult r = base.Validate(pRecursive, pFullValidation);
            // A base failure returns at once; an invalid UIProject also stops further checks
            // without adding errors.
            if (!r.IsValid)
                return r;
            // validate if the main item not is deleted
            if (!UIProject.IsValid) return r;
            // We need a DbProject!
            if (UIProject.DbProject == null)
            {
                r.AddError(UIProject, "You need to select a BO-Layer Project to be able to continue.");
            }
            else if (String.IsNullOrEmpty(UIProject.DbProject.FileLocation))
            {
                r.AddError(UIProject, "Your BO-Layer project is not saved. Please first SAVE the BO-Layer project to continue.");
            }
                // Validate if the BO-layer project is build, can only be ussed by asp.net when it's built/compiled at least once.
            else 
            {
                IBuildable bldItem = UIProject.DbProject.GetBuildItem();
                // A DbProject without a build item skips the output-directory check.
                if (bldItem!=null)
                {
                    string sourcepath = Path.GetDirectoryName(bldItem.AssemblyPath);
                    if (!Directory.Exists(sourcepath))
                        r.AddError(UIProject, string.Format("The Path {0}  could not be found. Make Sure that the DbProject is compiled.", sourcepath));
                }
            }
            // Each required item is checked on its own, so several missing items add several
            // errors in one validation.
            if (Project.GetItems(typeof(WebConfig)).Count == 0)
            {
                r.AddError(UIProject, "The Project requires a WebConfig Template.");
            }
            if (Project.GetItems(typeof(GlobalAsax)).Count == 0)
            {
                r.AddError(UIProject, "The Project requires a GlobalAsax Template.");
            }
            if (Project.GetItems(typeof(WebUtils)).Count == 0)
            {
                r.AddError(UIProject, "The Project requires the WebUtils Template.");
            }
            if (Project.GetItems(typeof(WebBuildTemplate)).Count == 0)
            {
                r.AddError(UIProject, "The Project requires the WebBuilt Template.");
            }

            return r;
        }

        private UIItem GetMasterPage()
        {
            foreach (BaseItem item in Project.Items)
            {
                // The first item with a master page template is returned and cast to UIItem. Later
                // master pages are ignored.
                if (item.ItemTemplate is AspxMasterPageTemplate) return (UIItem)item;
            }

            return null;
        }
        #endregion

        #region Search paths
        public override List<DirectoryInfo> GetSearchPaths()
        {
            // The NUnit, NHibernate and NUnitAsp directories are appended after the base search
            // paths.
            List<DirectoryInfo> sPath = base.GetSearchPaths();
            sPath.Add(new DirectoryInfo(ThirdPartyConfig.Current.NUnitPath));
            sPath.Add(new DirectoryInfo(EldaLio.Templates.Utils.NHibernateUtils.DefaultBinPath()));
            //add data access application block to the path.
            sPath.Add(new DirectoryInfo(ThirdPartyConfig.Current.NUnitAspPath));
            return sPath;
        }
        #endregion
    }
}
