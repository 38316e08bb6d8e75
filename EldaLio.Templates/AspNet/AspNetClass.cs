/*
 * Generates an ASP.NET class by running the ClassTpl base generation and then moving the output
 * file into an App_Code subfolder. The attribute registers it under "Custom Classes" and allows
 * several instances.
 */
using EldaLio.Templates.Utils;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;

namespace EldaLio.Templates.AspNet
{
   [Template("WebClass", "ASP.NET class", "MyClass", GroupName="Custom Classes",
      GroupIconResource = "EldaLio.Templates.AspNet.Images.AspNetClass.ico",
       SymbolObjectType = typeof(ClassTplSymbols), SingleInstance = false)]
    public class AspNetClass : ClassTpl
    {
        #region Constructors

        public AspNetClass() { }

        public AspNetClass(BaseItem pItem)
            : base(pItem)
        {
        }

        #endregion

        #region Properties

        public UIProject UIProject
        {
            // Returns null, rather than throwing, when the project is not a UIProject.
            get { return Project as UIProject; }
        }

        #endregion

        #region Public Methods

        protected override void Generate()
        {
            base.Generate();

            // This must run after base.Generate so the subfolder is appended to whatever directory
            // the base generation set. For example, "Web\" becomes "Web\App_Code\".
            _file.FileDir += "App_Code\\";
        }
    #endregion
    }
}
