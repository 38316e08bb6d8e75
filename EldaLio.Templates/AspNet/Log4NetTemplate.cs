using System;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Templates.Utils;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The log4net extension of a web project: its Log4NetItemTemplate writes the log4net section of web.config
	/// and the call to configure log4net at the start of the application (Global.asax).
	/// </summary>
	[Serializable]
	[Template("Log4NetTemplate", "Log4Net Extension for ASP.NET Project", "Log4Net",
		ParentTemplate = typeof(WebApplication),
		SymbolObjectType = typeof(Log4NetTemplateSymbols),
		GroupName = "Configuration",
		GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico",
		SingleInstance = true)]
	public class Log4NetTemplate : ExtensionTemplate
	{
		public Log4NetTemplate()
		{
		}

		public Log4NetTemplate(BaseProject pProject) : base(pProject)
		{
		}

		protected override ISymbolObject CreateSymbolObject()
		{
			return new Log4NetTemplateSymbols(Symbols, this);
		}

		public Log4NetTemplateSymbols Options
		{
			get { return SymbolsObject as Log4NetTemplateSymbols; }
		}

		public override string Name
		{
			get { return "Log4Net"; }
		}

		/// <summary>
		/// log4net comes with NHibernate: its assembly is copied from NHibernate's bin folder to the site's bin,
		/// where Global.asax finds it.
		/// </summary>
		public override void InitializeTemplates()
		{
			base.InitializeTemplates();
			Project.References.AddAssembly("log4net", NHibernateUtils.DefaultBinPath(), true);
		}

		public override Type ItemExtensionType
		{
			get { return typeof(Log4NetItemTemplate); }
		}

		public override bool IncludeItem(BaseItem pItem)
		{
			if (pItem == null)
			{
				throw new ArgumentNullException("pItem");
			}
			return pItem.ItemTemplate is WebConfig || pItem.ItemTemplate is GlobalAsax;
		}
	}
}
