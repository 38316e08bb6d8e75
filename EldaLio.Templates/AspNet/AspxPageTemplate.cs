/*
 * Represents a generated ASPX page in the project and lets it be launched from the designer. The
 * constructor creates the root page control that the designer treats as the top control. Run first
 * brings the item's generated output up to date and writes it to disk. Unless the page is a master
 * page or a user control, it then starts the web application's web server and opens the page's URL
 * in the system browser. CSS class names are gathered from the page's style sheet texts.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils ;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using File = System.IO.File;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// SingleInstance is false, so a web application can hold any number of these pages.
    /// </summary>
    [Template("ASPX Page", "ASPX Page Template", "Page"
       , SingleInstance = false
       , GroupName = "Pages"
       , GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico"
       , DesignerType = DesignerTypes.FormDesigner
       , SymbolObjectType = typeof(BasePageTemplateSymbols)
       , ParentTemplate = typeof(WebApplication))]
  public class AspxPageTemplate : BasePageTemplate, IRunnable
    {
        /// <summary>
        /// Root control of the page's design tree. It is built once in the constructor from the
        /// item name with System.Web.UI.Page as its type, and returned by TopControl.
        /// </summary>
        private IControlInfo _pageControl ;
        #region initializing
        public AspxPageTemplate(BaseItem pItem)
            : base(pItem)
        {
            _pageControl = new ControlInfo(this, Item.Name, "System.Web.UI.Page", "System.Web");
        }

        #endregion

        
        /// <summary>
        /// Collects distinct class names from every style sheet text. A line such as ".Title1 {
        /// color: red }" yields "Title1", and a name found again in a later sheet or line is added
        /// only once.
        /// </summary>
        public override List<string> AvailableCssClasses
        {
            get
            {

                List<string> availableCssClasses = new List<string>();
                //all css classes - as they appear on the page
                string classPattern = @"^\.(.*?)\s.*?$";
                // Multiline makes ^ and $ match at each line, so each selector line that starts
                // with a dot is matched on its own.
                Regex myRegex = new Regex(classPattern, RegexOptions.Multiline);
                
                foreach (string s  in StyleSheets)
                {
                    MatchCollection matches = myRegex.Matches(s);
                    foreach (Match m in matches)
                    {
                        string scssClass = m.Groups[1].Value;
                        if (!availableCssClasses.Contains(scssClass))
                        {
                            availableCssClasses.Add(scssClass);                        
                        }
                    }
                }
                return availableCssClasses;
            }
        }

        /// <summary>
        /// A new empty list is returned on each call, so the loop in AvailableCssClasses finds
        /// nothing unless a subclass supplies style sheets.
        /// </summary>
        public override List<string> StyleSheets
        {
            get {
                List<string> styleSheets = new List<string>(); 
                return styleSheets; 
            }
        }

        public override IControlInfo TopControl
        {
            get { return _pageControl; }
        }

        #region IRunnable Members

        public void Run()
        {

            // Regenerates only when the item is out of date, so the files written next reflect the
            // current design.
            if (Item.NeedsRegeneration != GenerationUpdateStatus.UpToDate)
            {
                Item.Generate();
            }

            Item.GenerateFiles(false, false);

            if (!(IsMasterPage || IsUserControl))
            {
                WebApplication web = (WebApplication)Project.ProjectTemplate;
                //try to start a webserver for the current web site
                bool started = web.StartWebserver();

                // Returns silently when the server could not be started, without opening a
                // browser.
                if (!started)
                {
                    return;
                }

                // The name is joined directly onto GenerationDirectory, so that path has to end
                // with a directory separator.
                string TargetFile = Item.Project.GenerationDirectory + Item.Name + ".aspx";
                // The file exists only after the project has been built, which is why the warning
                // suggests building.
                if (!File.Exists(TargetFile))
                {
                    MsgService.ShowWarning("Item cannot be run (You might need to build the project)" + Environment.NewLine +
                        "The File: " + TargetFile +
                        " could not be found", "Run error");
                    return;
                }
                else
                {
                    // Mono's shell execute hands no URL on to the desktop ("Cannot find the specified file"): xdg-open does
                    if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", GetDefaultURL());
                    else Process.Start(GetDefaultURL());
                }
            }
            else
            {
                // Master pages and user controls cannot be requested on their own, so they get a
                // warning instead of a browser launch.
                MsgService.ShowWarning("Item cannot be run (it might be a masterpage or a usercontrol", "Run Error");
            }
        }
        #endregion
    }
}
