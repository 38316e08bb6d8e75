using System;
using System.Web.UI.WebControls;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The navigation menu of a page (the master page): an asp:Menu fed by the site map, and the bread crumb
	/// (SiteMapPath) of the page shown.
	/// </summary>
	[Serializable]
	[Template("MenuTemplate", "Menu Template", "Menu",
		ParentTemplate = typeof(BasePageTemplate),
		SymbolObjectType = typeof(MenuTemplateSymbols),
		SingleInstance = true)]
	public class MenuTemplate : ControlTemplate
	{
		private ControlInfo _menuControl;
		private ControlInfo _siteMapDataSourceControl;
		private ControlInfo _siteMapControl;

		public MenuTemplate()
		{
		}

		public MenuTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate)
		{
		}

		protected override ISymbolObject CreateSymbolObject()
		{
			return new MenuTemplateSymbols(Symbols, this);
		}

		public MenuTemplateSymbols Options
		{
			get { return SymbolsObject as MenuTemplateSymbols; }
		}

		public override string Name
		{
			get { return "Menu"; }
		}

		/// <summary>
		/// The asp:Menu.
		/// </summary>
		public ControlInfo MenuControl
		{
			get { return _menuControl; }
		}

		/// <summary>
		/// The bread crumb (asp:SiteMapPath) of the page shown.
		/// </summary>
		public ControlInfo SiteMapControl
		{
			get { return _siteMapControl; }
		}

		/// <summary>
		/// Makes the controls at once: the master page places them right after it creates the menu.
		/// </summary>
		public override void InitializeTemplates()
		{
			base.InitializeTemplates();
			CreateControls();
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			_menuControl = CreateControl(typeof(Menu), "Menu");
			_siteMapDataSourceControl = CreateControl(typeof(SiteMapDataSource), "SiteMapDataSource");
			_siteMapControl = CreateControl(typeof(SiteMapPath), "SiteMapPath");
			((SiteMapDataSource)_siteMapDataSourceControl.InnerControl).ShowStartingNode = false;
		}

		protected override void PreGenerate()
		{
			base.PreGenerate();
			Menu menu = (Menu)_menuControl.InnerControl;
			menu.Orientation = Options.MenuType == MenuTemplateSymbols.MenuTypeEnum.Horizontal ? Orientation.Horizontal : Orientation.Vertical;
			menu.DataSourceID = Options.UseSiteMap ? _siteMapDataSourceControl.Name : string.Empty;
			_siteMapDataSourceControl.Excluded = !Options.UseSiteMap;
			_siteMapControl.Excluded = !Options.UseSiteMap;
		}
	}
}
