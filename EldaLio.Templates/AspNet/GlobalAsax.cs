/*
 * Generates the Global.asax file for a web application as a resource. It contains a server script
 * block with a user section, Application_Start, and Application_EndRequest. EndRequest closes and
 * removes an NHibernate session kept in HttpContext.Items under a generated constant key. The At*
 * properties hand the user code blocks created by Generate to other templates, and reading them
 * before Generate runs throws.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework;
using System.Xml.Serialization;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    /// <summary>
    /// One instance per WebApplication, listed in the Configuration group.
    /// </summary>
    [Serializable]
    [Template("Global.asax", 
        "Global Application Events", 
        "GlobalAsax",
        ParentTemplate = typeof(WebApplication),
        SingleInstance = true,
        GroupName = "Configuration",
        SymbolObjectType = typeof(GlobalAsaxSymbols),
        GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico")]
    public class GlobalAsax : BaseItemTemplate
	{
        #region  Methods

        #region Generate

        /// <summary>
        /// The getter throws until Generate has assigned the block; the setter is not checked.
        /// </summary>
        [XmlIgnore]
        public CodeBlock AtApplicationEndRequest
        {
            get
            {
                if(ApplicationEndRequest==null)
                    throw new Exception("Generate Method was not called yet and therefore you can not use the CodeBlock yet");
                return ApplicationEndRequest;
            }
            set { ApplicationEndRequest = value; }
        }

        [XmlIgnore]
        public CodeBlock AtApplicationStart
        {
            get
            {
                if(ApplicationStart==null)
                    throw new Exception("Generate Method was not called yet and therefore you can not use the CodeBlock yet");
                return ApplicationStart;
            }
            set { ApplicationStart = value; }
        }
        [XmlIgnore]
        public CodeBlock AtScripts
        {
            get
            {
                if(Scripts==null)
                    throw new Exception("Generate Method was not called yet and therefore you can not use the CodeBlock yet");
                return Scripts;
            }
            set { Scripts = value; }
        }

        #region Fields

        /// <summary>
        /// Filled by Generate with the user blocks that the At* properties expose.
        /// </summary>
        private CodeBlock Scripts;
        private CodeBlock ApplicationStart;
        private CodeBlock ApplicationEndRequest;
        private File _fConfig;
        #endregion

        #region Ctor

        public GlobalAsax()
        {
        }

        public GlobalAsax(UIItem pItem)
            : base(pItem)
        {
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new GlobalAsaxSymbols(base.Symbols, this);
        }


        #region Options

        public new GlobalAsaxSymbols Options
        {
            get { return SymbolsObject as GlobalAsaxSymbols; }
        }


        #endregion

        /// <summary>
        /// The same generated name is used both to declare the constant and to look up the Items
        /// entry, so they always match.
        /// </summary>
        private string FieldSessionKey
        {
            get { return Utils.GetFieldName("sessionKey"); }
        }
        private string FieldSession
        {
            get { return Utils.GetFieldName("session"); }
        }

        #endregion


        #endregion
        protected override void Generate()
        {
            _fConfig = AddFile("GlobalAsax", "Global", "Global Project Configuration/Events", "asax",false);
            _fConfig.IsResource = true;

            // Create the Global.asax File
            CodeBlock _controls = CodeBlock.AddFile(_fConfig);
            _controls.Add("<%@ Application Language=\"C#\" %>");
            _controls.Add("<script runat=\"server\">");
            // User code goes at the top of the script block, before the event methods.
            Scripts = _controls.AddUser("InsideScripts", "Inside Global.asax Scripts");
            _controls.LineBreak();

            _controls.Add("void Application_Start(Object sender, EventArgs e) ");
            _controls.OpenBracket();
            ApplicationStart = _controls.AddUser("ApplicationStart", "Inside Global.asax Application Start Event");
            _controls.CloseBracket();
            _controls.LineBreak();
            // Declares in the generated script the key string "NHibernate" that EndRequest uses
            // for HttpContext.Items.
            _controls.Add(" private const string {0} = \"NHibernate\"; ",FieldSessionKey);
            _controls.LineBreak();
            _controls.Add("void Application_EndRequest(Object sender, EventArgs e) ");
            _controls.OpenBracket();

            // User EndRequest code runs before the session is closed.
            ApplicationEndRequest = _controls.AddUser("ApplicationEndRequest", "Inside Global.asax Application EndRequest Event");
            
            // The session is closed only if the key is present, and then removed so the entry does
            // not remain in Items.
            _controls.Add("if( HttpContext.Current.Items.Contains({0}) )", FieldSessionKey);
            _controls.OpenBracket();
            _controls.Add("NHibernate.ISession {0} = (NHibernate.ISession)HttpContext.Current.Items[{1}];", FieldSession, FieldSessionKey);
            _controls.Add("{0}.Close();", FieldSession);
            _controls.Add("HttpContext.Current.Items.Remove({0});", FieldSessionKey);
            _controls.CloseBracket();
            _controls.CloseBracket();
            _controls.LineBreak(FileTemplateLineBreak.Double);
            _controls.Add("</script>");
            // The base generation runs after the file's content has been fully built.
            base.Generate();
        }
        #endregion

    }
}
