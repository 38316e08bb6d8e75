using System;
using System.Collections.Generic;
using System.IO;
using EldaLio.Framework.Prj;

namespace EldaLio.Framework.Prj
{
	/// <summary>
	/// A template of a project, an item or another template.
	/// </summary>
	public interface ITemplate
	{
		BaseProject Project { get; }
		BaseItem Item { get; }
	}
}

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A project of user interface (a web site) built on the business objects of a DbProject.
	/// </summary>
	public class UIProject : BaseProject
	{
		private DbProject _dbProject;

		/// <summary>
		/// The business-object layer project the pages use.
		/// </summary>
		public DbProject DbProject
		{
			get { return _dbProject; }
			set
			{
				_dbProject = value;
				OnPropertyChanged("DbProject");
			}
		}

		/// <summary>
		/// The classes of the business-object layer, as data sources.
		/// </summary>
		public DataObjectList DataObjects
		{
			get { return _dbProject == null ? new DataObjectList() : _dbProject.GetDataObjects(); }
		}

		protected internal override BaseItem NewItem()
		{
			return new UIItem();
		}
	}

	/// <summary>
	/// An item of a UIProject (a page, the web.config...): the controls its templates put on its page, the HTML
	/// the designer put around them, and its data sources.
	/// </summary>
	public class UIItem : BaseItem
	{
		private readonly ControlInfoCollection _controls = new ControlInfoCollection(null);
		private readonly DataSourceList _dataSources = new DataSourceList();
		private readonly Dictionary<TagPosition, Dictionary<Guid, string>> _html = new Dictionary<TagPosition, Dictionary<Guid, string>>();
		private bool _isMain;

		public new UIProject Project
		{
			get { return (UIProject)base.Project; }
		}

		/// <summary>
		/// True for the page the site starts with.
		/// </summary>
		public bool IsMain
		{
			get { return _isMain; }
			set { _isMain = value; }
		}

		/// <summary>
		/// All controls of the item's page.
		/// </summary>
		public ControlInfoCollection Controls { get { return _controls; } }

		/// <summary>
		/// The controls by their Order.
		/// </summary>
		public List<IControlInfo> ChildControlsSorted
		{
			get
			{
				List<IControlInfo> result = new List<IControlInfo>(_controls);
				result.Sort(new ControlInfoOrderComparer());
				return result;
			}
		}

		public IControlInfo FindControl(Guid pID)
		{
			if (pID == Guid.Empty)
			{
				return null;
			}
			IControlInfo result = _controls[pID];
			if (result == null)
			{
				IItemControlTemplate page = ItemTemplate as IItemControlTemplate;
				if (page != null && page.TopControl != null && page.TopControl.ID == pID)
				{
					result = page.TopControl;
				}
			}
			return result;
		}

		/// <summary>
		/// The controls directly below pParentID, by their Order.
		/// </summary>
		public List<IControlInfo> GetChildControls(Guid pParentID)
		{
			return ChildControlsSorted.FindAll(delegate(IControlInfo c) { return c.ParentControlID == pParentID; });
		}

		internal void RemoveControl(IControlInfo pControl)
		{
			foreach (BaseTemplate template in Templates)
			{
				ControlTemplate controlTemplate = template as ControlTemplate;
				if (controlTemplate != null)
				{
					controlTemplate.Controls.Remove(pControl);
				}
			}
			foreach (IControlInfo child in GetChildControls(pControl.ID))
			{
				child.ParentControlID = pControl.ParentControlID;
			}
			_controls.Remove(pControl);
			foreach (Dictionary<Guid, string> buffer in _html.Values)
			{
				buffer.Remove(pControl.ID);
			}
		}

		/// <summary>
		/// Makes a template below pParent.
		/// </summary>
		public BaseTemplate CreateTemplate(string pTemplateFullName, BaseTemplate pParent)
		{
			return TemplateFactory.Current.CreateTemplate(pTemplateFullName, pParent, true);
		}

		#region Data sources
		public DataSourceList DataSources { get { return _dataSources; } }

		/// <summary>
		/// The data source the template is bound to.
		/// </summary>
		public DataSource GetDataSource(BaseTemplate pTemplate)
		{
			foreach (DataSource dataSource in _dataSources)
			{
				if (dataSource.Template == pTemplate || dataSource.ReferencedTemplates.Contains(pTemplate))
				{
					return dataSource;
				}
			}
			return null;
		}

		public DataSource CreateDataSource(DataObject pRootObject, bool pRootAsCollection)
		{
			return new DataSource(pRootObject.Name + "DataSource", pRootObject, pRootAsCollection, this);
		}
		#endregion

		#region HTML buffers
		private string GetHtml(TagPosition pPosition, IControlInfo pControl)
		{
			Dictionary<Guid, string> buffer;
			string html;
			if (pControl != null && _html.TryGetValue(pPosition, out buffer) && buffer.TryGetValue(pControl.ID, out html))
			{
				return html;
			}
			return string.Empty;
		}

		private void SetHtml(TagPosition pPosition, IControlInfo pControl, string pHtml)
		{
			if (pControl == null)
			{
				throw new ArgumentNullException("pControl");
			}
			Dictionary<Guid, string> buffer;
			if (!_html.TryGetValue(pPosition, out buffer))
			{
				buffer = new Dictionary<Guid, string>();
				_html.Add(pPosition, buffer);
			}
			buffer[pControl.ID] = pHtml ?? string.Empty;
		}

		public string GetHtmlBeforeOpen(IControlInfo pControl) { return GetHtml(TagPosition.BeforeOpen, pControl); }
		public string GetHtmlAfterOpen(IControlInfo pControl) { return GetHtml(TagPosition.AfterOpen, pControl); }
		public string GetHtmlInsideElementOpen(IControlInfo pControl) { return GetHtml(TagPosition.InsideElementOpen, pControl); }
		public string GetHtmlBeforeClose(IControlInfo pControl) { return GetHtml(TagPosition.BeforeClose, pControl); }
		public string GetHtmlAfterClose(IControlInfo pControl) { return GetHtml(TagPosition.AfterClose, pControl); }
		public void SetHtmlBeforeOpen(IControlInfo pControl, string pHtml) { SetHtml(TagPosition.BeforeOpen, pControl, pHtml); }
		public void SetHtmlAfterOpen(IControlInfo pControl, string pHtml) { SetHtml(TagPosition.AfterOpen, pControl, pHtml); }
		public void SetHtmlInsideElementOpen(IControlInfo pControl, string pHtml) { SetHtml(TagPosition.InsideElementOpen, pControl, pHtml); }
		public void SetHtmlBeforeClose(IControlInfo pControl, string pHtml) { SetHtml(TagPosition.BeforeClose, pControl, pHtml); }
		public void SetHtmlAfterClose(IControlInfo pControl, string pHtml) { SetHtml(TagPosition.AfterClose, pControl, pHtml); }

		public void ClearHtmlBuffers()
		{
			_html.Clear();
		}
		#endregion
	}

	/// <summary>
	/// The template of a UIProject.
	/// </summary>
	[Serializable]
	public abstract class UIProjectTemplate : BaseProjectTemplate
	{
		protected UIProjectTemplate() { }

		protected UIProjectTemplate(UIProject pProject) : base(pProject) { }

		/// <summary>
		/// Sets up a new project (its required items, the files it copies).
		/// </summary>
		public virtual void ProjectSetup()
		{
		}

		/// <summary>
		/// Called when all files of a generation are written.
		/// </summary>
		protected internal virtual void OnGenerationCompleted()
		{
		}
	}

	/// <summary>
	/// A template that puts controls on the page of its item (CreateControls, run before each generation,
	/// gets the controls it made before back by their key).
	/// </summary>
	[Serializable]
	public abstract class ControlTemplate : BaseTemplate, IControlTemplate
	{
		[NonSerialized]
		private ControlInfoCollection _controls;

		protected ControlTemplate() { }

		protected ControlTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate) { }

		/// <summary>
		/// The controls this template made.
		/// </summary>
		public ControlInfoCollection Controls
		{
			get
			{
				if (_controls == null)
				{
					_controls = new ControlInfoCollection(this);
				}
				return _controls;
			}
		}

		public UIItem UIItem { get { return Item as UIItem; } }

		/// <summary>
		/// The template of the page.
		/// </summary>
		public IItemControlTemplate PageTemplate { get { return Item == null ? null : Item.ItemTemplate as IItemControlTemplate; } }

		/// <summary>
		/// The class of the page (code behind).
		/// </summary>
		public ClassBuilder cBuilder { get { return PageTemplate == null ? null : PageTemplate.ClassBuilder; } }

		/// <summary>
		/// The main control of the template.
		/// </summary>
		public virtual IControlInfo PrimaryControl { get { return Controls.Count > 0 ? Controls[0] : null; } }

		/// <summary>
		/// Makes (or finds again) the template's controls.
		/// </summary>
		protected internal virtual void CreateControls()
		{
		}

		public ControlInfo CreateControl(Type pType, string pControlNameSuggestion)
		{
			return CreateControl(pType, pControlNameSuggestion, pControlNameSuggestion);
		}

		/// <summary>
		/// The template's control known by pControlKey: the one made before, else a new one (named after the
		/// suggestion, unique in the page) placed under AssignParentControl's parent.
		/// </summary>
		public virtual ControlInfo CreateControl(Type pType, string pControlNameSuggestion, string pControlKey)
		{
			return CreateOwnControl(pType, pControlNameSuggestion, pControlKey);
		}

		private ControlInfo CreateOwnControl(Type pType, string pControlNameSuggestion, string pControlKey)
		{
			if (pType == null)
			{
				throw new ArgumentNullException("pType");
			}
			ControlInfo control = Controls.FindByKey(pControlKey) as ControlInfo;
			if (control != null)
			{
				return control;
			}
			control = CreateControlInternal(pType, pControlNameSuggestion, pControlKey);
			control.Name = GetUniqueControlName(pControlNameSuggestion);
			AssignParentControl(control);
			Controls.Add(control);
			return control;
		}

		/// <summary>
		/// A control in the place pPositionKey of its parent (a template of a field: ItemTemplate, EditItemTemplate...),
		/// written by the field and not by the page.
		/// </summary>
		public ControlInfo CreateControl(Type pType, string pControlNameSuggestion, string pControlKey, string pPositionKey)
		{
			ControlInfo control = CreateOwnControl(pType, pControlNameSuggestion, pControlKey);
			control.PositionKey = pPositionKey;
			return control;
		}

		/// <summary>
		/// The same; pInsideTemplate (true where it is called) is what the position key says already.
		/// </summary>
		public ControlInfo CreateControl(Type pType, string pControlNameSuggestion, string pControlKey, string pPositionKey, bool pInsideTemplate)
		{
			return CreateControl(pType, pControlNameSuggestion, pControlKey, pPositionKey);
		}

		/// <summary>
		/// Binds the property of the control to the expression (written as Property='&lt;%# expression %&gt;').
		/// </summary>
		protected static void SetDataBinding(string pPropertyName, System.Web.UI.IDataBindingsAccessor pControl, string pExpression)
		{
			ClearDataBinding(pPropertyName, pControl);
			pControl.DataBindings.Add(new System.Web.UI.DataBinding(pPropertyName, typeof(string), pExpression));
		}

		protected static void ClearDataBinding(string pPropertyName, System.Web.UI.IDataBindingsAccessor pControl)
		{
			System.Web.UI.DataBinding binding = pControl.DataBindings[pPropertyName];
			if (binding != null)
			{
				pControl.DataBindings.Remove(binding);
			}
		}

		/// <summary>
		/// The handler of an event of the control in the page's class (Control_Event(object sender, EventArgs eventArgs)),
		/// wired by the On{Event} attribute of the control's tag: that also reaches a control nested in a template of
		/// another control, which the page's code can't name.
		/// </summary>
		protected Method CreateMethod(IControlInfo pControl, string pEventName, string pEventArgsName, string pEventHandlerName)
		{
			return CreateMethod(pControl, pEventName, pEventArgsName, pEventHandlerName, false);
		}

		protected Method CreateMethod(IControlInfo pControl, string pEventName, string pEventArgsName, string pEventHandlerName, bool pIsNested)
		{
			if (pControl == null)
			{
				throw new ArgumentNullException("pControl");
			}
			string name = pControl.Name + "_" + pEventName;
			Method method = cBuilder.Methods[name];
			if (method == null)
			{
				method = new Method(Accessibility.Protected, name, "void");
				method.Help.Summary = "Handles the " + pEventName + " event (" + pEventHandlerName + ") of " + pControl.Name + (pIsNested ? " in each of its containers." : ".");
				method.Parameters.Add(new Parameter("sender", "object"));
				method.Parameters.Add(new Parameter("eventArgs", pEventArgsName));
				cBuilder.Methods.Add(method);
			}
			pControl.InnerControl.SetAttribute("On" + pEventName, method.Name);
			return method;
		}

		protected virtual ControlInfo CreateControlInternal(Type pControlType, string pControlNameSuggestion, string pControlKey)
		{
			return new ControlInfo(this, pControlType, pControlKey);
		}

		/// <summary>
		/// Puts a new control under the page's default parent.
		/// </summary>
		protected virtual void AssignParentControl(IControlInfo pControl)
		{
			if (PageTemplate != null && PageTemplate.DefaultParentControl != null)
			{
				pControl.ParentControlID = PageTemplate.DefaultParentControl.ID;
			}
		}

		private string GetUniqueControlName(string pSuggestion)
		{
			string name = Utils.ValidNetID(pSuggestion);
			if (UIItem == null)
			{
				return name;
			}
			string result = name;
			for (int i = 1; UIItem.Controls.Count > 0 && new List<IControlInfo>(UIItem.Controls).Exists(delegate(IControlInfo c) { return c.Name == result; }); i++)
			{
				result = name + i;
			}
			return result;
		}

		protected internal override void Disposing()
		{
			base.Disposing();
			foreach (IControlInfo control in new List<IControlInfo>(Controls))
			{
				control.RequestDelete();
			}
		}
	}
}
