using System;
using System.Collections.Generic;
using System.IO;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// Members of templates that the UI (web) templates use.
	/// </summary>
	public abstract partial class BaseTemplate
	{
		private string _category;

		/// <summary>
		/// The group the designers show the template's item in.
		/// </summary>
		public string Category
		{
			get { return _category ?? (TplInfo == null ? null : TplInfo.GroupName); }
			set { _category = value; }
		}

		public virtual string Description
		{
			get { return TplInfo == null ? null : TplInfo.Description; }
		}

		/// <summary>
		/// True when a child template is made by the template of pInfo.
		/// </summary>
		public bool Contains(TplInfo pInfo)
		{
			return _templates.Exists(delegate(BaseTemplate t) { return t.GetType() == pInfo.TemplateType; });
		}

		/// <summary>
		/// True when the template is this one or one below it.
		/// </summary>
		public bool HasChildOrEquals(BaseTemplate pTemplate)
		{
			for (BaseTemplate template = pTemplate; template != null; template = template._parentTemplate)
			{
				if (template == this)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The template this one belongs to: its parent, else its item's template.
		/// </summary>
		public BaseTemplate Owner
		{
			get { return _parentTemplate ?? (_item != null && _item.ItemTemplate != this ? _item.ItemTemplate : null); }
		}

		/// <summary>
		/// The child templates in the order they were added (a copy: templates may be deleted while it is walked).
		/// </summary>
		public TemplateListUnOrdered TemplatesUnOrdered
		{
			get { return new TemplateListUnOrdered(_templates); }
		}

		/// <summary>
		/// The assembly files the generated project needs beside its references.
		/// </summary>
		public virtual List<FileInfo> GetRequiredAssemblies()
		{
			return new List<FileInfo>();
		}

		/// <summary>
		/// The entities (templates) below this one.
		/// </summary>
		public virtual List<IEntity> GetChildren(bool pRecursive)
		{
			List<IEntity> result = new List<IEntity>();
			foreach (BaseTemplate child in _templates)
			{
				IEntity entity = child as IEntity;
				if (entity != null)
				{
					result.Add(entity);
				}
				if (pRecursive)
				{
					result.AddRange(child.GetChildren(true));
				}
			}
			return result;
		}

		/// <summary>
		/// Takes the template (and those below it) away from its parent.
		/// </summary>
		public virtual void Delete()
		{
			foreach (BaseTemplate child in new List<BaseTemplate>(_templates))
			{
				child.Delete();
			}
			BaseTemplate parent = _parentTemplate ?? (_item != null && _item.ItemTemplate != this ? _item.ItemTemplate : null);
			if (parent != null)
			{
				parent.Templates.Remove(this);
			}
			else if (_project != null)
			{
				_project.Templates.Remove(this);
			}
			Dispose();
		}

		/// <summary>
		/// Lets a template set up its copy (made for another item or parent) before the copy is initialized.
		/// </summary>
		protected virtual void PreDuplicateInitialize(BaseTemplate pNewTemplate, DuplicationContext pDuplicationContext)
		{
		}
	}

	/// <summary>
	/// A list of templates in the order they were added.
	/// </summary>
	public class TemplateListUnOrdered : List<BaseTemplate>
	{
		public TemplateListUnOrdered(IEnumerable<BaseTemplate> pTemplates) : base(pTemplates)
		{
		}

		/// <summary>
		/// True when a template of the type (or derived from it) is in the list.
		/// </summary>
		public bool FindByType(Type pType)
		{
			return Exists(delegate(BaseTemplate t) { return pType.IsInstanceOfType(t); });
		}
	}

	/// <summary>
	/// What a duplication of templates copies to: the item and parent of the copies.
	/// </summary>
	public class DuplicationContext
	{
		public DuplicationContext(Prj.BaseItem pTargetItem, BaseTemplate pTargetParent)
		{
			TargetItem = pTargetItem;
			TargetParent = pTargetParent;
		}

		public Prj.BaseItem TargetItem { get; private set; }
		public BaseTemplate TargetParent { get; private set; }
	}
}
