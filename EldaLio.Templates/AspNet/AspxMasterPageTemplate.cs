/*
 * Builds a web application's master page, whose top control is a System.Web.UI.MasterPage. When a
 * new template is initialized outside project loading, it lays out a default page: a horizontal
 * menu, a logo image, two title labels, a site-map breadcrumb and a content placeholder. The
 * layout relies on HTML fragments attached before and after each control and on Order values 1 to
 * 6, so the div and table tags only nest correctly when the controls render in that order. Before
 * each generation the logo is found by its key, and its image URL is refreshed from the project
 * logo option.
 */
using System;
using System.ComponentModel;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using static EldaLio.Framework.Utils;
using EldaLio.Templates.AspNet;
using System.Web.UI.WebControls;

namespace EldaLio.Templates.AspNet {
	[Template("ASPX Master Page", "ASPX Master Page Template", "MasterPage", SingleInstance = false,
		SymbolObjectType = typeof(BasePageTemplateSymbols), ParentTemplate = typeof(WebApplication),
        DesignerType = DesignerTypes.WebForms, GroupName = "Configuration", GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico")]
	public class AspxMasterPageTemplate: AspxPageTemplate {

        /// <summary>
        /// The key given to the logo Image in CreateInitialDesign; PreGenerate and UpdateLogoPath
        /// both find or check the logo by this value.
        /// </summary>
        private const string LOGO_CONTROLKEY = "masterLogo";


        #region --------------- CONSTRUCTORS -----------------
        public AspxMasterPageTemplate(BaseItem pItem)
            : base(pItem) {
            // The top control is created once per instance from the item name, as a
            // System.Web.UI.MasterPage from the System.Web assembly.
            _topControl = new ControlInfo(this, Item.Name, "System.Web.UI.MasterPage", "System.Web");
        }
        #endregion

        #region --------------- PROPERTIES ------------------
        public override bool IsMasterPage { get { return true; } }
        public override bool IsChildPage { get { return false; } }

        IControlInfo _topControl;
        public override IControlInfo TopControl { get { return _topControl; } }
        #endregion

        #region --------------- METHODS ---------------------
        protected override void Generate() {
            base.Generate();
            // This runs after base generation, so the IE conditional CSS is appended to the head
            // after whatever the base added there.
            this.AtHead.Add(Properties.Resource.IEConditionalCSS);
        }

        public override void InitializeTemplates() {
            base.InitializeTemplates();
            // The default design is built only after the base has initialized its templates.
            CreateInitialDesign();
        }
        protected override void PreGenerate() {
            base.PreGenerate();
            // Only the first control with the logo key is updated, and the loop then stops; if no
            // such control exists, nothing changes.
            foreach (IControlInfo lLogoControl in this.CustomControls) {
                if (lLogoControl.ControlKey == LOGO_CONTROLKEY) {
                    UpdateLogoPath(lLogoControl);
                    break;
                }
            }
        }
        private void UpdateLogoPath(IControlInfo pLogoControl) {
            if(pLogoControl == null) { 
                throw new ArgumentNullException("pLogoControl");
            }
            if (pLogoControl.ControlKey != LOGO_CONTROLKEY) {
                throw new ArgumentOutOfRangeException();
            }
            // Resolves the project logo option to a themed image path and stores it as ImageUrl,
            // so a changed logo option shows up at the next generation.
            string fullPath = this.GetThemedImagePath(this.WebApplication.Options.ProjectLogo, true);
            pLogoControl.SetPropertyValue("ImageUrl", fullPath);
        }

        private void CreateInitialDesign() {
            // While the project is loading, no default controls are created.
            if (this.Project.IsLoading) return;
            this.Category = "Configuration";
            // The menu is created as a child template, initialized and added before its controls
            // are reordered, so its menu (Order 1) and site map (Order 5) interleave with this
            // page's own controls.
            global::EldaLio.Templates.AspNet.MenuTemplate lMenu = (MenuTemplate)TemplateFactory.Current.CreateTemplate(typeof(MenuTemplate).FullName, this, true);
            lMenu.InitializeTemplates();
            this.Templates.Add(lMenu);
            lMenu.SiteMapControl.Order = 5;
            lMenu.MenuControl.Order = 1;
            lMenu.Options.MenuType = MenuTemplateSymbols.MenuTypeEnum.Horizontal;
            UIItem.SetHtmlBeforeOpen(lMenu.MenuControl, "<div class=\"NavBarTop\">");

            ControlInfo lImgCtrl = this.CreateControl(typeof(Image), DefaultParentControl, LOGO_CONTROLKEY);
            this.UpdateLogoPath(lImgCtrl);
            lImgCtrl.Order = 2;

            ControlInfo lLabelTitle1 = this.CreateControl(typeof(Label));
            lLabelTitle1.SetPropertyValue("CssClass", "Title1");
            lLabelTitle1.SetPropertyValue("Text", "Welcome to EldaLio ASP.NET 2.0 Templates");
            lLabelTitle1.Order = 3;

            // The fragments chain across controls: the menu opens NavBarTop, the logo closes it
            // and opens NavBarTitle with a paragraph and h2, title 1 sits in the h2, and title 2
            // closes both and opens NavBarBreadCrumb, where the site map renders.
            UIItem.SetHtmlBeforeOpen(lImgCtrl, "</div><div class=\"NavBarTitle\"><P><h2>");
            UIItem.SetHtmlAfterClose(lImgCtrl, "&nbsp;");

            ControlInfo lLabelTitle2 = this.CreateControl(typeof(Label));
            lLabelTitle2.SetPropertyValue("CssClass", "Title2");
            lLabelTitle2.SetPropertyValue("Text", "Project : " + Project.Name);
            lLabelTitle2.Order = 4;
            UIItem.SetHtmlBeforeOpen(lLabelTitle2, "</h2><BR />");
            UIItem.SetHtmlAfterClose(lLabelTitle2, "</P></div><div class=\"NavBarBreadCrumb\"><P>");

            // After the breadcrumb, the site map opens a full-width table row that the content
            // placeholder's td fragments complete and close.
            UIItem.SetHtmlAfterClose(lMenu.SiteMapControl, "</P></div><table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"5\" cellspacing=\"0\"><tr>");

            ControlInfo lContentArea = this.CreateControl(typeof(ContentPlaceHolder));
            // Content pages target a placeholder by its ID, so renaming this changes the ID they
            // must use.
            lContentArea.Name = "ContentPlaceHolder1";
            lContentArea.Order = 6;
            UIItem.SetHtmlBeforeOpen(lContentArea, "<td class=\"ContentArea\">");
            UIItem.SetHtmlAfterClose(lContentArea, "</td></tr></table>");
        }
		#endregion
	}
}
