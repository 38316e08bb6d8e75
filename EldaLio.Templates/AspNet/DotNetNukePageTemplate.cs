/*
 * Describes a DotNetNuke module template whose generated class derives from PortalModuleBase and
 * is treated as a user control. The constructor builds the top control from the item name and that
 * base type, and TopControl hands it out. Generate runs the base generation first and then adds
 * the DotNetNuke namespace to the class builder.
 */
using System;
using System.Collections.Generic;

using EldaLio.Framework;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;

namespace EldaLio.Templates.AspNet
{
    [Template("DNN Module", "DNN Module Definition", "Module", 
                SingleInstance = false,
                GroupName = "DotNetNuke",
                ParentTemplate = typeof(WebApplication),
                DesignerType = DesignerTypes.Form,
                SymbolObjectType = typeof(BasePageTemplateSymbols),
                GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico")]
    public class DotNetNukePageTemplate : BasePageTemplate
    {
        public DotNetNukePageTemplate(BaseItem pItem) : base(pItem)
        {
            // The type name passed here must match the one GetBaseClass returns, or the top
            // control and the generated class would disagree on the base type.
            _pageControl = new ControlInfo(this, Item.Name, "DotNetNuke.Entities.Modules.PortalModuleBase", "DotNetNuke.Library");
        }

        public override bool IsUserControl
        {
            get { return true; }
        }

        protected override void Generate()
        {
            base.Generate();
            // Added after base.Generate, so the namespace joins whatever the base generation
            // already put into ClassBuilder.
            ClassBuilder.NameSpaces.Add(new NameSpace("DotNetNuke", "DotNetNuke.Library"));
        }

        protected override string GetBaseClass()
        {
            return "DotNetNuke.Entities.Modules.PortalModuleBase";
        }

        public override List<string> AvailableCssClasses
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override List<string> StyleSheets
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        private IControlInfo _pageControl;
        public override IControlInfo TopControl
        {
            get { return _pageControl; }
        }
    }
}
