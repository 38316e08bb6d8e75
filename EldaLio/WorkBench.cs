using System;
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
	/// creates a BO-layer project, builds and saves the project of the tab shown.
	/// </summary>
	internal class WorkBench
	{
		private readonly TabControl _documents = new TabControl();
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
			menu.Items.Add(project);
			pMainForm.Controls.Add(_documents);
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
			DocumentWindow window = new DocumentWindow(pTemplate.Project.Name + " - " + pTemplate.Name);
			window.Tag = pTemplate;
			designer.Dock = DockStyle.Fill;
			window.Controls.Add(designer);
			_documents.TabPages.Add(window);
			window.Activate();
		}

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
				BaseTemplate template = _documents.SelectedTab == null ? null : _documents.SelectedTab.Tag as BaseTemplate;
				return template == null ? null : template.Project;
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
					project.GenerationDirectory = dialog.SelectedPath;
				}
			}
			BuildReport report = _workBench.Build(project, true);
			MessageBox.Show(report.WrittenFiles.Count + " files written." + Environment.NewLine + report.Validation, "Build " + project.Name);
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
