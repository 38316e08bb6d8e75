/*
 * Provides a Windows Forms panel where a web application project picks the database project it
 * builds on and changes page themes. On load it fills the combo box with saved database projects,
 * offering to save unsaved ones, selects the current or first entry, and hosts the workbench's
 * dynamic options UI in the panel. Choosing an entry assigns it to the UI project. The theme
 * button stores a chosen theme in the global page symbols and, unless declined, on every page
 * template.
 */
using System;
using System.Windows.Forms;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;

namespace EldaLio.Templates.AspNet
{
    public class WebApplicationUI : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private ComboBox cbBoLayers;
        private Label label1;
        private Panel panel1;
        private Button btnTestThemeLib;

        /// <summary>
        /// Set only by the parameterised constructor and cleared in Dispose; the load and event
        /// handlers read both.
        /// </summary>
        private WebApplication _aspApplication = null;
        private UIProject _uiProject;

        public WebApplicationUI()
        {
            InitializeComponent();
        }

        public WebApplicationUI(WebApplication pWebApplication)
            :this()
        {
            _aspApplication = pWebApplication;
            // The cast requires the application's project to be a UIProject.
            _uiProject = (UIProject)_aspApplication.Project;
        }

        private void InitializeComponent()
        {
            this.cbBoLayers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnTestThemeLib = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbBoLayers
            // 
            this.cbBoLayers.FormattingEnabled = true;
            this.cbBoLayers.Location = new System.Drawing.Point(141, 4);
            this.cbBoLayers.Name = "cbBoLayers";
            this.cbBoLayers.Size = new System.Drawing.Size(296, 21);
            this.cbBoLayers.TabIndex = 0;
            this.cbBoLayers.SelectedIndexChanged += new System.EventHandler(this.cbBoLayers_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Selected BO Layer Project";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(3, 34);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(559, 268);
            this.panel1.TabIndex = 2;
            // 
            // btnTestThemeLib
            // 
            this.btnTestThemeLib.Location = new System.Drawing.Point(444, 4);
            this.btnTestThemeLib.Name = "btnTestThemeLib";
            this.btnTestThemeLib.Size = new System.Drawing.Size(109, 23);
            this.btnTestThemeLib.TabIndex = 3;
            this.btnTestThemeLib.Text = "Change Theme";
            this.btnTestThemeLib.UseVisualStyleBackColor = true;
            this.btnTestThemeLib.Click += new System.EventHandler(this.btnTestThemeLib_Click);
            // 
            // WebApplicationUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTestThemeLib);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbBoLayers);
            this.Name = "WebApplicationUI";
            this.Size = new System.Drawing.Size(565, 305);
            this.Load += new System.EventHandler(this.WebApplicationUI_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void cbBoLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type check skips selections that are not database projects, including a null
            // selection.
            if (cbBoLayers.SelectedItem is DbProject)
            {
                 _uiProject.DbProject = (DbProject) cbBoLayers.SelectedItem;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // References are dropped before disposal so the control no longer holds the
            // application or project.
            _aspApplication = null;
            _uiProject = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void WebApplicationUI_Load(object sender, System.EventArgs e)
        {
            InitUI();
        }

        private void InitUI()
        {
            IProjectService projectService = ServiceManager.Services.GetService<IProjectService>();
            foreach (BaseProject project in projectService.Projects)
            {
                if (project is DbProject)
                {
                    DbProject dbProject = project as DbProject;
                    // An unsaved project gets one offer to save; if it is still unsaved
                    // afterwards, declined or not, it is left out of the list.
                    if (string.IsNullOrEmpty(dbProject.FileLocation))
                    {
                        if (MsgService.AskQuestionFormatted("Save required", "Project [{0}] is not saved and that's required at this point, would you like to save it now? ", dbProject.Name))
                        {
                            var workBench = EldaLio.Framework.Utils.WorkBenchService;
                            workBench.SaveProject(dbProject);
                        }
                        if (string.IsNullOrEmpty(dbProject.FileLocation)) 
                            continue;
                    }
                    cbBoLayers.Items.Add(project);
                    // With no database project set, the first added entry is selected, which fires
                    // SelectedIndexChanged and assigns it, so later entries leave the selection
                    // alone.
                    if (_uiProject.DbProject == null)
                        cbBoLayers.SelectedIndex = 0;
                }
            }

            if (_uiProject.DbProject != null)
                cbBoLayers.SelectedItem = _uiProject.DbProject;
            
            IWorkBenchService workbenchService = EldaLio.Framework.Utils.WorkBenchService;
            UserControl ui = workbenchService.GetDynamicTemplateUI(_aspApplication.Options, _aspApplication);
            ui.Dock = DockStyle.Fill;
            panel1.Controls.Add(ui);
                        
        }

        private void btnTestThemeLib_Click(object sender, EventArgs e)
        {
            // Theme settings are stored in the global symbols for the page template type, so
            // without any page there is nowhere to store them.
            var globalPage = _uiProject.GlobalTemplateSymbols.Find(typeof (AspxPageTemplate));
            if (globalPage == null)
            {
                MsgService.ShowError("No pages added, please add one and try again", "no pages");
                return;
            }
            var globalBase = (GlobalBasePageTemplateSymbols) globalPage.SymbolObject;
            var themeDialog = new Themes.EldaLioThemeUI(WebApplicationConfig.Current.ThemeDirectory);
            if (themeDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Only the theme folder's name is stored, not its full path.
                globalBase.PageTheme = themeDialog.SelectedThemeResult.ThemeFileDirectory.Name;
                bool? applyResult = MsgService.AskQuestion("Do you want to apply the theme to all pages overwriting custom values you might have set?", "Set Theme");
                // Only an explicit No stops here; a null answer still applies the theme to all
                // pages.
                if (applyResult.HasValue && !applyResult.Value)
                    return;
                foreach (BaseItem item in _uiProject.Items)
                {
                    // Base page templates and error handling page templates are checked
                    // separately, and each gets the theme through its own Options.
                    if (item.ItemTemplate is BasePageTemplate)
                    {
                        var bPageTemplate = (BasePageTemplate) item.ItemTemplate;
                        bPageTemplate.Options.PageTheme = themeDialog.SelectedThemeResult.ThemeFileDirectory.Name;
                    }
                    if (item.ItemTemplate is ErrorHandlingPageTemplate)
                    {
                        var bPageTemplate = (ErrorHandlingPageTemplate)item.ItemTemplate;
                        bPageTemplate.Options.PageTheme = themeDialog.SelectedThemeResult.ThemeFileDirectory.Name;
                    }
                }

            }
            themeDialog.Dispose();

        }
    }
}
