using System;
using System.Collections.Generic;
using System.IO;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;

namespace EldaLio.Framework.Prj
{
	/// <summary>
	/// Runs the lifecycle of the templates of a project (or of some items) and writes their files.
	/// </summary>
	public static class ProjectGenerator
	{
		/// <summary>
		/// InitializeAutoCalculatedSymbols, Validate, PreGenerate, Generate and PostGenerate of every template
		/// (those that need the others' files last), then every file written under the generation directory.
		/// </summary>
		public static BuildReport Generate(BaseProject pProject, List<BaseItem> pItems, bool pWriteFiles)
		{
			if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}
			if (pWriteFiles && string.IsNullOrEmpty(pProject.GenerationDirectory))
			{
				throw new Exception("The project " + pProject.Name + " has no generation directory.");
			}
			BuildReport report = new BuildReport();
			bool allItems = pItems == null;
			if (allItems)
			{
				pItems = new List<BaseItem>(pProject.Items);
			}
			List<BaseTemplate> templates = GetTemplates(pProject, allItems ? null : pItems);
			if (pWriteFiles)
			{
				Directory.CreateDirectory(pProject.GenerationDirectory);
			}

			foreach (BaseItem item in pItems)
			{
				item.IsGenerating = true;
			}
			try
			{
				foreach (BaseTemplate template in templates)
				{
					template.InitializeAutoCalculatedSymbols();
				}
				foreach (BaseTemplate template in templates)
				{
					report.Validation.Merge(template.RunValidation());
				}
				////a template left out (a lookup of a grid without edit in place, a field not shown...) makes nothing
				templates = templates.FindAll(delegate(BaseTemplate t) { return t.IsIncludedInGeneration; });
				TemplateCollection ordered = new TemplateCollection();
				ordered.AddRange(templates);
				List<BaseTemplate> sequence = ordered.GetOrdered();
				////the fields of a form or a grid write the controls their templates hold when they are written; a
				////control that another template makes or sets up later (a lookup's drop-down, a mask) is there the
				////second time, as when a page is generated again: pages go through the steps twice
				bool hasControls = templates.Exists(delegate(BaseTemplate t) { return t is ControlTemplate; });
				for (int pass = hasControls ? 0 : 1; pass < 2; pass++)
				{
					if (pass == 1 && hasControls)
					{
						////with the templates the first pass made (the mask a field gets in PreGenerate), whose controls are
						////made first: a form's fields take in the controls of the templates below them when they are made
						List<BaseTemplate> all = GetTemplates(pProject, allItems ? null : pItems).FindAll(delegate(BaseTemplate t) { return t.IsIncludedInGeneration; });
						foreach (BaseTemplate template in all)
						{
							if (!templates.Contains(template) && template is ControlTemplate)
							{
								((ControlTemplate)template).CreateControls();
							}
						}
						templates = all;
						ordered = new TemplateCollection();
						ordered.AddRange(templates);
						sequence = ordered.GetOrdered();
					}
					foreach (BaseTemplate template in templates)
					{
						template.ResetGeneration();
						if (template is ControlTemplate)
						{
							((ControlTemplate)template).CreateControls();
						}
					}
					foreach (BaseTemplate template in sequence)
					{
						template.PreGenerate();
					}
					foreach (BaseTemplate template in sequence)
					{
						template.Generate();
					}
					foreach (BaseTemplate template in sequence)
					{
						template.PostGenerate();
					}
				}
				if (pWriteFiles)
				{
					foreach (BaseTemplate template in sequence)
					{
						foreach (Templates.File file in template.FilesToGenerate)
						{
							report.WrittenFiles.Add(file.Write(pProject.GenerationDirectory, !template.SkipRestoreUserCBFiles.Contains(file.ID)));
						}
					}
					if (pProject.ProjectTemplate is UIProjectTemplate)
					{
						((UIProjectTemplate)pProject.ProjectTemplate).OnGenerationCompleted();
					}
				}
				foreach (BaseTemplate template in templates)
				{
					template.IsDirty = false;
				}
				foreach (BaseItem item in pItems)
				{
					item.NeedsRegeneration = GenerationUpdateStatus.UpToDate;
				}
				if (pItems.Count == pProject.Items.Count)
				{
					pProject.NeedsRegenerationStatus = GenerationUpdateStatus.UpToDate;
				}
			}
			finally
			{
				foreach (BaseItem item in pItems)
				{
					item.IsGenerating = false;
				}
			}
			return report;
		}

		private static List<BaseTemplate> GetTemplates(BaseProject pProject, List<BaseItem> pItems)
		{
			if (pItems == null)
			{
				return pProject.GetAllTemplates(true);
			}
			List<BaseTemplate> templates = new List<BaseTemplate>();
			foreach (BaseItem item in pItems)
			{
				templates.AddRange(item.Templates);
			}
			return templates;
		}
	}
}
