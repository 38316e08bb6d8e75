/*
 * Collects ASP.NET generation options, copies them into a WizardConfig and runs a Wizard over the
 * UI project, writing its report to the rtf box. The constructor needs a web application whose
 * project has a database project; the pages are generated from data objects taken either from that
 * database project or from the SelectDataObjectsUI picker hosted in panel1, depending on
 * ckGenerateAll. It subscribes to ProjectBeforeClosed when construction completes and unsubscribes
 * in Dispose, so the designer closes along with its project.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using EldaLio.Framework;
using EldaLio.Framework.Rules;
using EldaLio.Framework.Extensions;
using EldaLio.Framework.TypeConverters;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;

using DbProject = EldaLio.Framework.Prj.DbProject;
using EldaLio.Templates.AspNet.Themes;

namespace EldaLio.Templates.AspNet
{
	public partial class WizardUI : UserControl
	{
		#region Constructor and Fields

		WebApplication _webApplication;
		SiteMap _navigation;
		SelectDataObjectsUI _selectDataObjectsUI; 

		/// <summary>
		/// The designer constructor
		/// </summary>
		public WizardUI()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Base Template constructor.
		/// </summary>
		public WizardUI(WebApplication pWebApplication) : this()
		{
			#region Parameter Validation
			if (pWebApplication == null) {
				throw new ArgumentNullException("pWebApplication");
			}
			// Without a database project the error is shown and the constructor stops here,
			// leaving _webApplication null and panel1 without a picker.
			if ((pWebApplication.Project as UIProject).DbProject == null) {
				MsgService.ShowError ("Before running the Wizard please select a Database Project associated " +
					"with this ASP.NET Project", "Database Project Error"); 
				return;
			}
			#endregion

			_webApplication = pWebApplication;

			// ckGenerateAll starts checked in the designer, so the picker starts disabled;
			// ckGenerateAll_CheckedChanged keeps the two in step afterwards.
			panel1.Enabled = false;
			// These are DropDownList combos with no initial selection, so index 0 sets the
			// defaults DetailsView, InLine and Below; their Text is passed on to the config at
			// finish.
			cbFormType.SelectedIndex = 0;
			BrowseActionsLocation.SelectedIndex = 0;
			FormActionsLocation.SelectedIndex = 0;

            tbtheme.Text = _webApplication.ThemeName;

            // Project reads _webApplication, so the picker can only be built after that field is
            // assigned above.
            _selectDataObjectsUI = new SelectDataObjectsUI(Project);
			_selectDataObjectsUI.Dock = DockStyle.Fill;
			panel1.Controls.Add(_selectDataObjectsUI);

			//Register to Project events so that we can finish our execution on time
			ServiceManager.Services.GetService<IProjectService>().ProjectBeforeClosed +=
				new ProjectEventHandler(Wizard_ProjectBeforeClosed);
		}

		/// <summary>
		/// Controls cleanup
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_navigation = null;
			_webApplication = null;

			// Delegates compare by target and method, so this new instance removes the handler
			// added in the constructor.
			ServiceManager.Services.GetService<IProjectService>().ProjectBeforeClosed -=
				new ProjectEventHandler(Wizard_ProjectBeforeClosed);
			if (_selectDataObjectsUI!=null)  _selectDataObjectsUI.Dispose();

			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		UIProject Project {
			get { return (UIProject)_webApplication.Project; }
		}

		#endregion

		/// <summary>
		/// Returns null when navigation is unchecked; otherwise creates the SiteMap item once and
		/// keeps returning the cached instance.
		/// </summary>
		public SiteMap Navigation {
			get {
				if (!ckNavigation.Checked) return null; 
				if (_navigation == null) {
					_navigation = (SiteMap)Project.CreateItem(typeof(SiteMap)).ItemTemplate;
				}
				return _navigation;
			}
		}

		private List<EldaLio.Framework.Templates.DataObject> GetDataObjects()
		{
			// With "generate all" checked every data object of the database project is used, and
			// any selection in the picker is ignored.
			if (ckGenerateAll.Checked) {
				return Project.DbProject.GetDataObjects();
			} else {
				return _selectDataObjectsUI.GetSelectedDataObjects();
			}			
		}		

		#region Form Event Handlers

		private void BtnFinish_Click(object sender, EventArgs e)
		{
			//check if the user selection is valid..
			if (!ValidateOptionsFinish()) return;

			ServiceManager.Services.GetService<IProcessService>().ShowWaitCursor();

			// Focuses the feedback box before progress text is appended.
			rtf.Select();
			ShowText("--- Wizard Started ---");
			WizardConfig config = new WizardConfig(GetDataObjects());
			config.AddNavigation = ckNavigation.Checked;
			config.AddUnitTest = chkUnitTest.Checked;
			config.AddSecurity = chkSecurity.Checked;
			config.EnabledPrecompilation = chkPreCompile.Checked;
			config.UseMasterPage = ckUseMasterPages.Checked;

			config.CreateForms = ckCreateForms.Checked;
			config.CreateBrowses = ckCreateBrowses.Checked;

			config.ThemeName  = tbtheme.Text;
			config.OverrideExistingItems = chkOverride.Checked;
			config.NumFormFields = (int)MaxNrFormfields.Value;
			config.NumBrowseFields = (int)MaxNrBrowsefields.Value;
			config.UseEditInplace = chkSetEIP.Checked;
			// The decimal is converted through its string form; with the 1 to 99 range and whole
			// steps, the default 3 gives "3" and then 3.
			config.UseEIPWhenFieldLessThan = int.Parse(BrwEipLessThan.Value.ToString());

			config.ResolveForeignKeys = ckResolveFK.Checked;
			config.UseBrowseLocators = chkBrowseUseLocators.Checked;
			config.FormResolveForeignKey = ckFormResolveFK.Checked;
			config.UseDropDownTemplate = chkUseDropDownTpl.Checked;
			config.FormType = cbFormType.Text;

			config.AddErrorReporting = cbAddErrorReporting.Checked;
            config.AddAjax = cbAddAjax.Checked;

			//Browse Actions Section
			config.BrowseAddInsertAction = chkBrowseInsert.Checked;
			config.BrowseAddChangeAction = chkBrowseChange.Checked;
			config.BrowseAddDeleteAction = chkBrowseDelete.Checked;
			config.BrowseAddViewAction   = chkBrowseView.Checked;
			config.BrowseAddSelectAction = chkBrowseSelect.Checked;

            // The combo texts such as "InLine" or "Above" are passed on as plain strings.
            config.BrowseActionLocation = BrowseActionsLocation.Text;
            config.FormActionLocation   = FormActionsLocation.Text;

			Wizard wizard = new Wizard(Project);
			wizard.WizardConfig = config;
			// GenProject returns the report text that is shown below.
			string s = wizard.GenProject();

            // The theme is also written into the global page template symbols when an
            // AspxPageTemplate instance exists; otherwise this step is skipped.
            GlobalTemplateInstance gti = Project.GlobalTemplateSymbols.Find(typeof(AspxPageTemplate));
            GlobalBasePageTemplateSymbols symbols = null;
            if (gti != null)
            {
                symbols = (GlobalBasePageTemplateSymbols)gti.SymbolObject;
                symbols.PageTheme = tbtheme.Text;
            }
			
			ShowText(s);
			ShowText("--- Wizard Finished ---");
			// The wait cursor is only hidden if nothing above throws.
			ServiceManager.Services.GetService<IProcessService>().HideWaitCursor();

			//if the Project Model is valid then build the project
			if (chkBuild.Checked && Project.IsValid) {				
				EldaLio.Framework.Utils.WorkBenchService.Build(Project,true);
			}
		}

		void ShowText(string pText) {
			// Each message becomes one line at the end of the feedback box.
			rtf.Text += pText + Environment.NewLine;
		}

		void Wizard_ProjectBeforeClosed(object sender, ProjectEventArgs e)
		{
			//If this event is called after the form was disposed then De-registration
			//has not been done correctly and we cannot continue
			if (IsDisposed) throw new Exception("Incorrect event de-registration, since dispose was already called");

			// Every project close raises this event, so only the close of this wizard's own
			// project closes the designer.
			if (e.Project == _webApplication.Project ) {
				ServiceManager.Services.GetService<ITplIntegrationService>().CloseDesinger(this);
			}
		}
		#endregion

		#region Control Event Handlers
		private void ckGenerateAll_CheckedChanged(object sender, EventArgs e)
		{
			panel1.Enabled = !ckGenerateAll.Checked;			
		}

		/// <summary>
		/// Enables the user to override the Field Collection/quantity that 
		/// will be used to select the lookups with.
		/// </summary>
		private void chkBrowseAddStringsAsDescription_CheckedChanged(object sender, EventArgs e)
		{
			// The manual lookup count is only editable while automatic lookup solving is off.
			BrwLookupsQuantity.Enabled = !chkBrowseAddStringsAsDescription.Checked;
		}

		private void chkPreCompile_CheckedChanged(object sender, EventArgs e)
		{ 
			ValidateOptions();
			if (!chkPreCompile.Checked) {
				MsgService.ShowWarning("Disabling PreCompilation makes each generation cycle " +
				"faster(shorter) but the EldaLio will not detect any compilation error (and you will only detect those errors " +
				"while running the pages).", "Configuration Error");
			}
		}

		private void chkUnitTest_CheckedChanged(object sender, EventArgs e)
		{
			ValidateOptions();
		}
		
		private void ValidateOptions()
		{
			// Only the combination of unit tests without pre-compilation warns; the warning never
			// blocks or changes the checkboxes.
			if (!chkPreCompile.Checked && chkUnitTest.Checked) {
				MsgService.ShowWarning("For running the Unit Tests WebBuild Template needs to have the Pre-Compilation turned ON, " +
					"Unit Testing Template will be added (and will generate the unit test classes) but will not run from the EldaLio IDE.", 
					"Configuration Error");
			}
		}

		private bool ValidateOptionsFinish()
		{
			// InLine passes without checks; Above and Below are refused unless the Select action
			// is included.
			if (BrowseActionsLocation.Text == "Above" || BrowseActionsLocation.Text == "Below") {
				if (!chkBrowseSelect.Checked) {
					MsgService.ShowWarning("Select Action needs to be present in order to be able to use the " +
						"Browse Actions Location Above or Below", "Invalid Options");
					return false;
				}
			}

			return true;
		}
		
		private void btSelectTheme_Click(object sender, EventArgs e)
		{
            EldaLioThemeUI ThemeExplorer = new EldaLioThemeUI (WebApplicationConfig.Current .ThemeDirectory);

            if (ThemeExplorer.ShowDialog(this) == DialogResult.OK)
            {
                // The theme is stored by the name of its directory, which also becomes the page
                // theme at finish.
                tbtheme.Text = ThemeExplorer.SelectedThemeResult.ThemeFileDirectory.Name;

            }
            // The dialog is disposed whether or not a theme was chosen.
            ThemeExplorer.Dispose();			
		}


		#endregion 
	}
}
