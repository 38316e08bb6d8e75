/*
 * Produces the page that shows a logged application error to the user. At design time it places a
 * title label, an error image and the lbError label. At generation time it hides the page from
 * navigation and adds page-load code that sets lbError from a generated ReadErrorFile method. That
 * method reads the log file named by the ErrorID query value from the application's Logs folder.
 * Validation requires the project to also contain the ErrorHandlingTemplate extension, which is
 * looked up on each access rather than cached.
 */
using System;
using EldaLio.Framework;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using System.Web.UI.WebControls;

using static EldaLio.Framework.Utils;
using EldaLio.Templates.Utils;


namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    /// <summary>
    /// SingleInstance is true, so a web application holds at most one error page.
    /// </summary>
    [Template("ErrorHandler Page", "ASPX for Error Handling", "ErrorHandler"
        , SingleInstance = true
        , SymbolObjectType =typeof(ErrorHandlingPageTemplateSymbols)
        , ParentTemplate = typeof(WebApplication)
        , DesignerType = DesignerTypes.FormDesigner
        , GroupName = "Configuration"
        , GroupIconResource = "EldaLio.Templates.AspNet.Images.ErrorHandlingTemplate.ico")]
    public class ErrorHandlingPageTemplate : AspxPageTemplate
    {
        public ErrorHandlingPageTemplate(BaseItem pItem)
            : base(pItem)
        {
        }

        #region responsibilities

        /// <summary>
        /// Typed view of the symbols object, which CreateSymbolObject creates as
        /// ErrorHandlingPageTemplateSymbols, so the cast holds.
        /// </summary>
        public ErrorHandlingPageTemplateSymbols Options
        {
            get { return (ErrorHandlingPageTemplateSymbols)SymbolsObject; }
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new ErrorHandlingPageTemplateSymbols(this.Symbols, this);
        }

        /// <summary>
        /// Finds the project's ErrorHandlingTemplate instance through its registered template info.
        /// The result is null when the project has none, and Validate reports that case.
        /// </summary>
        private ErrorHandlingTemplate ErrorHandlingTemplate
        {
            get
            {
                TplInfo si = TemplateFactory.Current.FindInfo(typeof(ErrorHandlingTemplate));
                BaseTemplate pt = (BaseTemplate)Project.Templates.FindByTplType(si);
                if (pt == null)
                {
                    return null;
                }
                else
                {
                    return (ErrorHandlingTemplate)pt;
                }
            }
        } 

        #endregion

        /// <summary>
        /// Fixed name regardless of the item's own name, consistent with the single-instance
        /// setting.
        /// </summary>
        public override string Name
        {
            get { return "ErrorHandlingPage"; }
        }

        #region Generation

        protected override void Generate()
        {
            base.Generate();
            // Runs before the validity check, so the page is kept out of the menu even when
            // generation stops early.
            ExcludeFromMenu();

            if(!IsValid)
                return;

            AtPageLoadNotPostBack.AddComment("Loading the Exception from File");
            // lbError is the label created in CreateInitialDesign; renaming that control breaks
            // this generated line.
            AtPageLoadNotPostBack.Add("lbError.Text = ReadErrorFile();");
            ClassBuilder.Methods.Add(ReadErrorFile());
        }

        /// <summary>
        /// Builds the source of a generated string method and runs nothing at design time. In the
        /// generated code, the {0} placeholders are filled with the value returned by Utils.Quote.
        /// </summary>
        private Method ReadErrorFile()
        {
            Method readErrorFileMethod = new Method("ReadErrorFile", "string");


            CodeBlock source = readErrorFileMethod.MethodSource;
            source.LineBreak();
            source.AddComment("Check the Directory");
            source.Add("string _dirInfo = HttpContext.Current.ApplicationInstance.Request.PhysicalApplicationPath + @{0} ;",Utils.Quote(@"Logs\"));
            source.Add("if (!System.IO.Directory.Exists(_dirInfo))");
            source.OpenBracket();
            source.Add("throw new Exception({0} + _dirInfo); ", Utils.Quote("The Error Log Directory was not found. Expected Value="));
            source.CloseBracket();
            source.LineBreak();
            source.AddComment("Check the File");
            // With ErrorID "abc.txt", the path resolves to the application path plus Logs\abc.txt.
            // GetFullPath collapses any ".." segments before the prefix check that follows.
            source.Add("string _errorFile = System.IO.Path.GetFullPath(_dirInfo + Request.QueryString[\"ErrorID\"]);");
            // The case-insensitive prefix test rejects an ErrorID that resolves outside the Logs
            // folder, such as "..\web.config", as well as a file that does not exist.
            source.Add("if (!_errorFile.StartsWith(System.IO.Path.GetFullPath(_dirInfo), StringComparison.OrdinalIgnoreCase) || !System.IO.File.Exists(_errorFile))");
            source.OpenBracket();
            source.Add("throw new Exception({0} + _errorFile );" , Utils.Quote("The Error File was not found. Expected Value="));
            source.CloseBracket();
            source.LineBreak();
            // The content is HTML-encoded before the optional replacement below. Swapping the
            // order would escape the inserted <BR> tags as well.
            source.Add("string _errorFileContent = System.Web.HttpUtility.HtmlEncode(System.IO.File.ReadAllText(_errorFile));");
            if (Options.ChangeNewLinesIntoBreaks)
            {
                source.AddComment("Example of Customizing the content of the Error Log File. (Template Option ChangeNewLinesIntoBreaks is ON)");
                source.Add("_errorFileContent = _errorFileContent.Replace(Environment.NewLine, \"<BR>\");");
            }
            // Adds a user code block named CustomizeErrorText just before the return, so
            // customizations see the final text.
            source.AddUser("CustomizeErrorText", "You can use this User CB to customize the content of the error msg");
            source.Add("return _errorFileContent;");
            
            return readErrorFileMethod;
        }


        #endregion

        #region initializing templates

        public override void InitializeTemplates()
        {
            base.InitializeTemplates();

            CreateInitialDesign();
        }

        private void CreateInitialDesign()
        {
            // Controls are created only for a new item. Skipping this while a project loads avoids
            // adding a second set beside the saved design.
            if(Project.IsLoading)
                return;

            ControlInfo title = CreateControl(typeof(Label));
            title.Name = "lbTitle";
            title.SetPropertyValue("CssClass", "Title1");
            title.SetPropertyValue("Text", "An Application Error occured.");
            // The Order values 1 to 3 set the top-to-bottom layout: title, image, then error text.
            title.Order = 1;

            ControlInfo errorImage = CreateControl(typeof(Image));
            ((System.Web.UI.WebControls.Image)errorImage.InnerControl).ImageUrl =  GetThemedImagePath("Error.gif", true);
            errorImage.Order = 2;

            ControlInfo content = CreateControl(typeof(Label));
            content.SetPropertyValue("CssClass", "Code");
            content.Name = "lbError";
            content.Order = 3;
        }
        #endregion

        #region Helpers

        private void ExcludeFromMenu()
        {
            // An item without a Navigation template is left unchanged.
            NavigationItem item = (NavigationItem)Item.Templates["Navigation"];
            if (item != null)
            {
                item.Options.IsIncluded = false; 
            }
        }

        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult validationResult = base.Validate (pRecursive, pFullValidation);
            if (ErrorHandlingTemplate == null)
            {
                // The error is added to the base result, so errors from the base validation are
                // kept.
                validationResult.AddError(this , "The Error Handling Page can't work without the Error Handling Project Extension Template. Remove this Item (if you want to have Error Handling add the Extension Template instead");
            }
            return validationResult;
        } 
        #endregion
    }


}
