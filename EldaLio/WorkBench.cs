using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;

namespace EldaLio
{
	/// <summary>
	/// The main window's documents: each designer a template hands out is shown in a document tab; the Project menu
	/// creates a BO-layer project, builds, saves and runs the project of the tab shown. The list on the left holds the
	/// designers of the templates the TemplateFactory found: the quick starts, a new project of each project
	/// template and the wizard of each project template that has one; a double click shows the one chosen.
	/// </summary>
	internal class WorkBench
	{
		private readonly TabControl _documents = new TabControl();
		private readonly ListBox _designers = new ListBox();
		private readonly IWorkBenchService _workBench;

		public WorkBench(Form pMainForm, IWorkBenchService pWorkBench)
		{
			_workBench = pWorkBench;
			WorkBenchService service = pWorkBench as WorkBenchService;
			if (service != null)
			{
				service.DesignerRequested += delegate(object sender, EventArgs e)
				{
					BaseTemplate template = sender as BaseTemplate;
					if (template != null)
					{
						ShowDesigner(template);
					}
					DataStore dataStore = sender as DataStore;
					if (dataStore != null)
					{
						ShowDesigner(dataStore.Name, new DataStoreUI(dataStore), null);
					}
				};
			}
			_documents.Dock = DockStyle.Fill;
			_documents.SelectedIndexChanged += delegate
			{
				DocumentWindow window = _documents.SelectedTab as DocumentWindow;
				if (window != null)
				{
					window.Activate();
				}
			};
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem project = new ToolStripMenuItem("&Project");
			project.DropDownItems.Add("New &BO-Layer Project", null, delegate { NewProject("EldaLio.Templates.BOLayer.BOLayerTpl"); });
			project.DropDownItems.Add("&Build", null, delegate { Build(); });
			project.DropDownItems.Add("&Save...", null, delegate { Save(); });
			project.DropDownItems.Add("&Run", null, delegate { Run(); });
			menu.Items.Add(project);
			_designers.Dock = DockStyle.Left;
			_designers.Width = 270;
			_designers.DisplayMember = "Text";
			AddDesigners();
			_designers.DoubleClick += delegate { ShowSelectedDesigner(); };
			_designers.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				{
					ShowSelectedDesigner();
				}
			};
			pMainForm.Controls.Add(_documents);
			pMainForm.Controls.Add(_designers);
			pMainForm.Controls.Add(menu);
			pMainForm.MainMenuStrip = menu;
		}

		/// <summary>
		/// Creates a project of the template and shows its designer.
		/// </summary>
		public BaseProject NewProject(string pTemplateName)
		{
			TplInfo info = TemplateFactory.Current.FindInfo(pTemplateName);
			BaseProject project = _workBench.ProjectService.CreateNewProject(info.ChainInfo);
			ShowDesigner(project.ProjectTemplate);
			return project;
		}

		public void ShowDesigner(BaseTemplate pTemplate)
		{
			UserControl designer = pTemplate.GetDesigner();
			if (designer == null)
			{
				return;
			}
			ShowDesigner(pTemplate.Project.Name + " - " + pTemplate.Name, designer, pTemplate.Project);
		}

		/// <summary>
		/// Shows the designer in a new document tab, which belongs to the project (if any).
		/// </summary>
		public void ShowDesigner(string pTitle, UserControl pDesigner, BaseProject pProject)
		{
			DocumentWindow window = new DocumentWindow(pTitle);
			window.Tag = pProject;
			pDesigner.Dock = DockStyle.Fill;
			window.Controls.Add(pDesigner);
			_documents.TabPages.Add(window);
			_documents.SelectedTab = window;
			window.Activate();
		}

		#region Designers of the templates

		/// <summary>An entry of the designers list: its text, and what shows the designer.</summary>
		private class DesignerEntry
		{
			public DesignerEntry(string pText, MethodInvoker pShow)
			{
				Text = pText;
				Show = pShow;
			}

			public string Text { get; private set; }
			public MethodInvoker Show { get; private set; }
		}

		private void AddDesigners()
		{
			foreach (TplInfo info in TemplateFactory.Current.QuickStarts)
			{
				TplInfo quickStart = info;
				_designers.Items.Add(new DesignerEntry(quickStart.DisplayName + ": " + quickStart.Description, delegate
				{
					IQuickStart starter = (IQuickStart)Activator.CreateInstance(quickStart.TemplateType);
					ShowDesigner(quickStart.DisplayName, starter.GetDesigner(), null);
				}));
			}
			List<TplInfo> projectTemplates = new List<TplInfo>();
			foreach (TplInfo info in TemplateFactory.Current.Templates)
			{
				if (typeof(BaseProjectTemplate).IsAssignableFrom(info.TemplateType) && !info.TemplateType.IsAbstract)
				{
					projectTemplates.Add(info);
				}
			}
			projectTemplates.Sort(delegate(TplInfo x, TplInfo y) { return string.Compare(x.Description, y.Description, StringComparison.Ordinal); });
			foreach (TplInfo info in projectTemplates)
			{
				string name = info.Name;
				_designers.Items.Add(new DesignerEntry("New project: " + info.Description, delegate { NewProject(name); }));
			}
			foreach (TplInfo info in projectTemplates)
			{
				if (typeof(IWizard).IsAssignableFrom(info.TemplateType))
				{
					TplInfo wizard = info;
					_designers.Items.Add(new DesignerEntry("Wizard: " + info.Description, delegate { ShowWizard(wizard); }));
				}
			}
		}

		private void ShowSelectedDesigner()
		{
			DesignerEntry entry = _designers.SelectedItem as DesignerEntry;
			if (entry == null)
			{
				return;
			}
			try
			{
				entry.Show();
			}
			catch (Exception ex)
			{
				EldaLio.Framework.Utils.MsgService.ShowException(ex, "The designer could not be shown.", entry.Text);
			}
		}

		/// <summary>
		/// Shows the wizard of the project of the tab shown or else of the last project made from the template.
		/// </summary>
		private void ShowWizard(TplInfo pInfo)
		{
			BaseProject project = CurrentProject;
			if (project == null || project.ProjectTemplate.GetType() != pInfo.TemplateType)
			{
				project = null;
				foreach (BaseProject open in _workBench.ProjectService.Projects)
				{
					if (open.ProjectTemplate.GetType() == pInfo.TemplateType)
					{
						project = open;
					}
				}
			}
			if (project == null)
			{
				EldaLio.Framework.Utils.MsgService.ShowError("Create a project of the template '" + pInfo.Description + "' first.", "Wizard");
				return;
			}
			UserControl wizard = ((IWizard)project.ProjectTemplate).GetWizardUI();
			if (wizard != null)
			{
				ShowDesigner(project.Name + " - Wizard", wizard, project);
			}
		}

		#endregion

		/// <summary>
		/// True while a document shows a designer of the type.
		/// </summary>
		public bool IsDesignerOpened(Type pDesignerType)
		{
			foreach (TabPage page in _documents.TabPages)
			{
				foreach (Control control in page.Controls)
				{
					if (pDesignerType.IsInstanceOfType(control))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Closes the document that shows the designer.
		/// </summary>
		public void CloseDesigner(UserControl pDesigner)
		{
			foreach (TabPage page in _documents.TabPages)
			{
				if (page.Controls.Contains(pDesigner))
				{
					_documents.TabPages.Remove(page);
					page.Dispose();
					return;
				}
			}
		}

		private BaseProject CurrentProject
		{
			get
			{
				return _documents.SelectedTab == null ? null : _documents.SelectedTab.Tag as BaseProject;
			}
		}

		private void Build()
		{
			BaseProject project = CurrentProject;
			if (project == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(project.GenerationDirectory))
			{
				using (FolderBrowserDialog dialog = new FolderBrowserDialog())
				{
					if (dialog.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					// the templates append their file names to the generation directory
					project.GenerationDirectory = dialog.SelectedPath + System.IO.Path.DirectorySeparatorChar;
				}
			}
			BuildReport report = _workBench.Build(project, true);
			MessageBox.Show(report.WrittenFiles.Count + " files written." + Environment.NewLine + report.Validation, "Build " + project.Name);
		}

		/// <summary>
		/// Runs the project of the tab shown when its template can (a web site: regenerates its main page, starts
		/// the web server and opens the page in the browser), or else the last such project made (QuickStart's site).
		/// </summary>
		private void Run()
		{
			BaseProject project = CurrentProject;
			IRunnable runnable = project == null ? null : project.ProjectTemplate as IRunnable;
			if (runnable == null)
			{
				foreach (BaseProject open in _workBench.ProjectService.Projects)
				{
					runnable = open.ProjectTemplate as IRunnable ?? runnable;
				}
			}
			if (runnable != null)
			{
				runnable.Run();
			}
		}

		private void Save()
		{
			BaseProject project = CurrentProject;
			if (project == null)
			{
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "EldaLio project (*.gwapp)|*.gwapp";
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					_workBench.ProjectService.SaveProject(project, dialog.FileName);
				}
			}
		}
	}

	/// <summary>
	/// The dialogs the templates open: choosing tables of a data store.
	/// </summary>
	internal class TplIntegrationService : ITplIntegrationService
	{
		/// <summary>The documents of the main window.</summary>
		public WorkBench WorkBench { get; set; }

		public bool IsDocControlOpened(Type pDesignerType)
		{
			return WorkBench != null && WorkBench.IsDesignerOpened(pDesignerType);
		}

		public void CloseDesinger(UserControl pDesigner)
		{
			if (WorkBench != null)
			{
				WorkBench.CloseDesigner(pDesigner);
			}
		}

		public Collection<BaseTable> ShowSelectTableDialog(DataStore pDataStore, Collection<BaseTable> pSelectedTables)
		{
			Collection<BaseTable> result = new Collection<BaseTable>();
			using (Form dialog = new Form())
			{
				dialog.Text = "Select Tables of " + pDataStore.Name;
				dialog.Size = new Size(360, 420);
				CheckedListBox tables = new CheckedListBox();
				tables.Dock = DockStyle.Fill;
				tables.CheckOnClick = true;
				foreach (Table table in pDataStore.Tables)
				{
					tables.Items.Add(table, pSelectedTables.Contains(table));
				}
				Button ok = new Button();
				ok.Text = "OK";
				ok.Dock = DockStyle.Bottom;
				ok.DialogResult = DialogResult.OK;
				dialog.Controls.Add(tables);
				dialog.Controls.Add(ok);
				dialog.AcceptButton = ok;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					foreach (BaseTable table in tables.CheckedItems)
					{
						result.Add(table);
					}
				}
			}
			return result;
		}
	}
}
