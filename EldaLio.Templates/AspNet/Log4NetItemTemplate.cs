/*
 * Adds log4net setup to a web application as an extension template whose global counterpart is
 * Log4NetTemplate. At generation it writes into its parent template. Under a WebConfig parent it
 * adds section declarations, then nhibernate and log4net configuration blocks; the file, append,
 * date-pattern and static-name settings come from the global template's options. Under a
 * GlobalAsax parent it adds the log4net configurator call to application start. Nothing is written
 * unless the template, its item and its inclusion in generation all pass, and Log4NetIsActive is
 * true.
 */
using System;
using EldaLio.Framework;
using EldaLio.Framework.Designer;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Serialization;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;

namespace EldaLio.Templates.AspNet {
	[Serializable]
	[Template("Log4Net", "Log4Net Tempaltes", "Log4Net", SymbolObjectType=typeof(Log4NetItemTemplateSymbols), SingleInstance=true)]
	public class Log4NetItemTemplate : ExtensionItemTemplate {

		#region ------------ CONSTRUCTORS ------------
		public Log4NetItemTemplate() { }

		public Log4NetItemTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate){ }
        #endregion

        #region ------------ PROPERTIES ------------
        /// <summary>
        /// A fixed name, independent of the item.
        /// </summary>
        public override string Name {
            get { return "Log4Net"; }
        }

        protected override ISymbolObject CreateSymbolObject() {
            return new Log4NetItemTemplateSymbols(this.Symbols, this);
        }
        /// <summary>
        /// Casts SymbolsObject with as, so this yields null if the symbols object is of another
        /// type.
        /// </summary>
        public new Log4NetItemTemplateSymbols Options {
            get { return this.SymbolsObject as Log4NetItemTemplateSymbols; }
        }
		#endregion

		#region ------------ METHODS ------------
		public override Type GlobalExtensionType { get { return typeof(Log4NetTemplate); } }
        protected override void Generate() {
            // Three early exits keep an invalid or excluded template from writing anything into
            // its parent.
            if (!IsValid) return;
            if (!Item.IsValid) return;
            if (!IsIncludedInGeneration) return;
            bool? lIsActive = Options.Log4NetIsActive;
            // The non-short-circuit & evaluates both sides; lIsActive.Value throws
            // InvalidOperationException if the option has no value.
            if (lIsActive.Value & this.ParentTemplate is WebConfig) {
                // The cast expects the global extension to be a Log4NetTemplate, the type
                // GlobalExtensionType names.
                Log4NetTemplate lGlobalTemplate = (Log4NetTemplate)this.GlobalExtension;
                WebConfig lParentT = (WebConfig)this.ParentTemplate;
                // Section declarations go to AtConfigSections, while the section bodies go after
                // the opening configuration tag; the declared names must match the nhibernate and
                // log4net elements written below.
                lParentT.AtConfigSections.Add("<section name=\"nhibernate\" type=\"System.Configuration.NameValueSectionHandler, System, Version=2.0.0.0,Culture=neutral,PublicKeyToken=b77a5c561934e089\" />");
                lParentT.AtConfigSections.Add("<section name=\"log4net\" type=\"log4net.Config.Log4NetConfigurationSectionHandler,log4net\" />");
                lParentT.AfteropeningconfigurationTag.Add("<nhibernate>");
                lParentT.AfteropeningconfigurationTag.Add("<!-- Put your nhibernate configuration here -->");
                lParentT.AfteropeningconfigurationTag.Add("\t\t<add key=\"hibernate.show_sql\" value=\"true\" />");
                // AddUser takes a region name and a description; placed before the closing
                // nhibernate tag, whatever it emits lands inside that element.
                lParentT.AfteropeningconfigurationTag.AddUser("AtNHibernateConfig", "In NHibernate config tag in web.config");
                lParentT.AfteropeningconfigurationTag.Add("</nhibernate>");
                lParentT.AfteropeningconfigurationTag.Add("<!-- This section contains the log4net configuration settings -->");
                lParentT.AfteropeningconfigurationTag.Add("<log4net debug=\"true\">");
                lParentT.AfteropeningconfigurationTag.Add("<!-- Define some output appenders -->");
                lParentT.AfteropeningconfigurationTag.Add("\t\t<appender name=\"trace\" type=\"log4net.Appender.TraceAppender, log4net\">");
                lParentT.AfteropeningconfigurationTag.Add("<layout type=\"log4net.Layout.PatternLayout,log4net\">");
                lParentT.AfteropeningconfigurationTag.Add("<param name=\"ConversionPattern\" value=\"%d [%t] %-5p %c [%x] &amp;lt;%P{user}&amp;gt; - %m%n\" />");
                lParentT.AfteropeningconfigurationTag.Add("</layout>");
                lParentT.AfteropeningconfigurationTag.Add("</appender>");
                lParentT.AfteropeningconfigurationTag.Add("<appender name=\"rollingFile\" type=\"log4net.Appender.RollingFileAppender,log4net\" >");
                // Global option values are concatenated into attribute values as they are;
                // booleans are lowercased, e.g. True becomes "true" to match the lowercase boolean
                // values used in the config.
                lParentT.AfteropeningconfigurationTag.Add("<param name=\"File\" value=\"" + lGlobalTemplate.Options.LogFilename + "\" />");
                lParentT.AfteropeningconfigurationTag.Add("<param name=\"AppendToFile\" value=\"" + lGlobalTemplate.Options.AppendToFile.Value.ToString().ToLower() + "\" />");
                lParentT.AfteropeningconfigurationTag.Add("<param name=\"RollingStyle\" value=\"Date\" />");
                lParentT.AfteropeningconfigurationTag.Add("<param name=\"DatePattern\" value=\"" + lGlobalTemplate.Options.Dateformat + "\" />");
                lParentT.AfteropeningconfigurationTag.Add("<param name=\"StaticLogFileName\" value=\"" + lGlobalTemplate.Options.StaticLogFilename.Value.ToString().ToLower() + "\" />");
                // A second named region, placed among the rollingFile appender's parameters before
                // its layout.
                lParentT.AfteropeningconfigurationTag.AddUser("Log4NetParams", "Log4Net parameters");
                lParentT.AfteropeningconfigurationTag.Add("<layout type=\"log4net.Layout.PatternLayout,log4net\">");
                lParentT.AfteropeningconfigurationTag.Add("<param name=\"ConversionPattern\" value=\"%d [%t] %-5p %c [%x] &amp;lt;%X{user}&amp;gt; - %m%n\" />");
                lParentT.AfteropeningconfigurationTag.Add("</layout>");
                lParentT.AfteropeningconfigurationTag.Add("</appender>");
                lParentT.AfteropeningconfigurationTag.Add("<!-- Setup the root category, add the appenders and set the default priority -->");
                lParentT.AfteropeningconfigurationTag.Add("<root>");
                // The root logger uses priority INFO and the rollingFile appender.
                lParentT.AfteropeningconfigurationTag.Add("<priority value=\"INFO\" />");
                lParentT.AfteropeningconfigurationTag.Add("<appender-ref ref=\"rollingFile\" />");
                lParentT.AfteropeningconfigurationTag.Add("</root>");
                lParentT.AfteropeningconfigurationTag.Add("</log4net>");
            }
            // For a GlobalAsax parent, only one line is needed: XmlConfigurator.Configure() with
            // no arguments reads the log4net section from the application's configuration file at
            // start-up.
            if (Options.Log4NetIsActive.Value & this.ParentTemplate is GlobalAsax) {
                GlobalAsax lParentT = (GlobalAsax)this.ParentTemplate;
                lParentT.AtApplicationStart.Add("log4net.Config.XmlConfigurator.Configure();");
            }
        }

		#endregion
	}
}
