using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// What a property template shows or does for an action of its data source template.
	/// </summary>
	public enum PropertyAction
	{
		ShowReadonly,
		EditAble,
		Header,
		Footer,
		Filter,
		EmptyTemplate,
		Search,
		Sort,
		Insert,
		////the other names of the item template (read only): the templates make the controls of a field's item
		////template when it is asked for (the action buttons, the go-back button, the edit-in-place button)
		Details = ShowReadonly,
		View = ShowReadonly,
		InitializeControls = ShowReadonly,
		ConnectControl = ShowReadonly,
		DesignData = ShowReadonly,
		Before = ShowReadonly,
		Form = ShowReadonly,
		////and of the edit item template (save, cancel, the OK and cancel of edit in place)
		Edit = EditAble,
		Change = EditAble,
		After = EditAble,
		List = EditAble,
		BoundField = EditAble
	}

	/// <summary>
	/// The actions a generated page offers on its business objects.
	/// </summary>
	public enum GwAction
	{
		Browse,
		Change,
		Delete,
		DeleteConfirm,
		Details,
		Edit,
		Insert,
		SearchItem,
		SearchParameters,
		Select,
		Update,
		View
	}

	/// <summary>
	/// The places of a data control field (and of the controls a property template puts in them).
	/// </summary>
	public enum DotNetFieldTemplate
	{
		ItemTemplate,
		EditItemTemplate,
		HeaderTemplate,
		FooterTemplate,
		FilterItemTemplate,
		Filters,
		TemplateField,
		BoundField_Form,
		BoundField_ItemTemplate,
		Button,
		IAnchorControl,
		ImageType,
		AutoPostBack,
		Param,
		Param1,
		Position,
		////the other names of the edit item template and of the item template
		Edit = EditItemTemplate,
		View = ItemTemplate
	}

	public static class DotNetFieldTemplateUtil
	{
		private static Dictionary<string, DotNetFieldTemplate> _lookupByString;

		/// <summary>
		/// The places by their name.
		/// </summary>
		public static Dictionary<string, DotNetFieldTemplate> LookupByString
		{
			get
			{
				if (_lookupByString == null)
				{
					Dictionary<string, DotNetFieldTemplate> lookup = new Dictionary<string, DotNetFieldTemplate>();
					foreach (string name in Enum.GetNames(typeof(DotNetFieldTemplate)))
					{
						lookup[name] = (DotNetFieldTemplate)Enum.Parse(typeof(DotNetFieldTemplate), name);
					}
					_lookupByString = lookup;
				}
				return _lookupByString;
			}
		}
	}

	/// <summary>
	/// How many keys a data source template needs.
	/// </summary>
	public enum KeyRequirement
	{
		MustHave,
		Required,
		UptoOneRequired
	}

	/// <summary>
	/// How many business objects an action needs selected.
	/// </summary>
	public enum Amount
	{
		None,
		One,
		Multiple
	}

	/// <summary>
	/// How a container lays out its children.
	/// </summary>
	public enum ContainerStyle
	{
		NotSpecified,
		Block,
		Line,
		PascalCase
	}

	/// <summary>
	/// The parts of the markup of a control: the tags themselves and the places around them where designer
	/// HTML goes.
	/// </summary>
	public enum TagPosition
	{
		BeforeOpen,
		OpenTag,
		InsideElementOpen,
		InsideOpen,
		AfterOpen,
		BeforeClose,
		CloseTag,
		AfterClose
	}

	/// <summary>
	/// A template that can be run from the work bench (a page opened in the browser).
	/// </summary>
	public interface IRunnable
	{
		void Run();
	}

	/// <summary>
	/// A project template that offers a wizard to fill its project.
	/// </summary>
	public interface IWizard
	{
		UserControl GetWizardUI();
		bool WizardShouldRun { get; }
	}

	/// <summary>
	/// Makes a whole application from a database in one step.
	/// </summary>
	public interface IQuickStart
	{
		UserControl GetDesigner();
	}

	/// <summary>
	/// The template of an item.
	/// </summary>
	public interface IItemTemplate
	{
	}

	/// <summary>
	/// The template of an item whose page holds controls.
	/// </summary>
	public interface IItemControlTemplate
	{
		IControlInfo TopControl { get; }
		IControlInfo DefaultParentControl { get; }
		ClassBuilder ClassBuilder { get; }

		/// <summary>The controls the designer put on the page (not made by a template).</summary>
		ControlInfoCollection CustomControls { get; }
	}

	/// <summary>
	/// A template that puts controls on the page of its item.
	/// </summary>
	public interface IControlTemplate
	{
		Guid ID { get; }
	}

	/// <summary>
	/// A template with a place among its siblings.
	/// </summary>
	public interface IOrderedTemplate
	{
		int Order { get; set; }
	}
}

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A template bound to a data source of its item.
	/// </summary>
	public interface IDataSourceTemplate : Prj.ITemplate
	{
		DataSource DataSource { get; }
		BaseTemplate ParentTemplate { get; }
	}

	/// <summary>
	/// A data source template that shows a collection of business objects.
	/// </summary>
	public interface IDataSourceTemplateCollection : IDataSourceTemplate
	{
		/// <summary>True when the rows can be edited in place.</summary>
		bool AllowsEIP { get; }

		/// <summary>The expression of the URL of the form page for the action on the current row (null when it needs none).</summary>
		string GetFormURLCall(string pAction);
	}

	/// <summary>
	/// A data source template that holds a business object of the page.
	/// </summary>
	public interface IDataSourceBO
	{
		/// <summary>The property of the page that holds the current business object.</summary>
		string BOPropertyName { get; }
	}

	/// <summary>
	/// A template that shows one property of a data source.
	/// </summary>
	public interface IBasePropertyTemplate
	{
		string Name { get; }
		bool IsValid { get; }
		bool IsIncludedInGeneration { get; }
		string Title { get; }
		bool HasTemplateField { get; }
		System.Web.UI.WebControls.TemplateField TemplateField { get; }
		TemplateListUnOrdered TemplatesUnOrdered { get; }
		List<IControlInfo> GetControlsForAction(PropertyAction pPropertyAction);
		List<IControlInfo> GetControlsForAction(GwAction pAction);
	}

	/// <summary>
	/// A property template bound to a property of the business object.
	/// </summary>
	public interface IBoundPropertyTemplate : IBasePropertyTemplate, ISortablePropertyTemplate, ISearchableProperty
	{
		IDataProperty DataProperty { get; }
		IEnumerable<IControlInfo> GetValidators(GwAction pAction);
		bool IsVisible(GwAction pAction);
	}

	/// <summary>
	/// A property template that can be shown in a browse (grid).
	/// </summary>
	public interface IBrowsePropertyTemplate : IBasePropertyTemplate
	{
	}

	/// <summary>
	/// A property template that holds property templates of a referenced object.
	/// </summary>
	public interface INestedPropertyTemplate
	{
		BaseTemplate ParentTemplate { get; }
	}

	public interface ISortablePropertyTemplate
	{
		string Name { get; }
		bool IsSortable { get; }
		string GetSortingExpression();
		string GetSortingDirection();
	}

	/// <summary>
	/// A property a browse can search by.
	/// </summary>
	public interface ISearchableProperty
	{
		Guid ID { get; }
		string Name { get; }
		DBRepository.GwType GwType { get; }
		bool IsSearchable { get; }
	}

	/// <summary>
	/// An action (insert, change, delete...) of a data source template.
	/// </summary>
	public interface IActionTemplate
	{
		string ActionKey { get; }

		/// <summary>The case of the action in the page's ActionChanged switch.</summary>
		CodeBlock GenActionChanged();

		/// <summary>The handling of the action's command in the grid's RowCommand method.</summary>
		CodeBlock GenRowCommand(Method pRowCommandMethod);
	}

	/// <summary>
	/// A template that holds actions.
	/// </summary>
	public interface IActionContainerTemplate
	{
	}

	/// <summary>
	/// A template that holds property templates (a grid, a form).
	/// </summary>
	public interface IPropertyTemplateContainer
	{
		IControlInfo PrimaryControl { get; }

		/// <summary>The property of the primary control that holds the fields (Columns, Fields).</summary>
		string TemplateContainerProperty { get; }
	}
}
