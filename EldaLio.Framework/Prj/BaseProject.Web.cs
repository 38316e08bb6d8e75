using System;
using System.Collections.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Framework.Prj
{
	/// <summary>
	/// Members of projects that the UI (web) templates use.
	/// </summary>
	public partial class BaseProject
	{
		/// <summary>
		/// The file the project was saved to (FileName).
		/// </summary>
		public string FileLocation
		{
			get { return FileName; }
		}

		/// <summary>
		/// True while an item of the project is being generated.
		/// </summary>
		public bool IsGenerating
		{
			get
			{
				foreach (BaseItem item in Items)
				{
					if (item.IsGenerating)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The templates of the project made by the template of pInfo.
		/// </summary>
		public List<BaseTemplate> GetTemplates(TplInfo pInfo)
		{
			return GetAllTemplates(true).FindAll(delegate(BaseTemplate t) { return t.GetType() == pInfo.TemplateType; });
		}

		/// <summary>
		/// The item the project starts with: the first one included in the generation that can be run.
		/// </summary>
		public BaseItem MainItem()
		{
			foreach (BaseItem item in Items)
			{
				UIItem uiItem = item as UIItem;
				if (uiItem != null && uiItem.IsMain && !item.IsExcludedFromGeneration)
				{
					return item;
				}
			}
			foreach (BaseItem item in Items)
			{
				if (!item.IsExcludedFromGeneration && item.ItemTemplate is IRunnable)
				{
					return item;
				}
			}
			return null;
		}
	}

	public class ProjectEventArgs : EventArgs
	{
		public ProjectEventArgs(BaseProject pProject)
		{
			Project = pProject;
		}

		public BaseProject Project { get; private set; }
	}

	public delegate void ProjectEventHandler(object sender, ProjectEventArgs e);
}
