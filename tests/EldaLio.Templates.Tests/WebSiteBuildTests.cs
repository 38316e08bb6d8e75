using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Templates.AspNet;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// Builds the web site of a generated and built BO project (see BOLayerGenerationTests): a master page and two pages.
	/// </summary>
	public class WebSiteBuildTests : IDisposable
	{
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();
		private readonly UIProject _web;

		public WebSiteBuildTests()
		{
			WebApplicationConfig.Current.ThemeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Distrib", "Themes");
			_bo.WorkBench.Build(_bo.Project, true);
			_bo.WorkBench.ProjectService.SaveProject(_bo.Project, Path.Combine(_bo.Project.GenerationDirectory, "Shop.gwapp"));
			_web = (UIProject)_bo.WorkBench.ProjectService.CreateNewProject(TemplateFactory.Current.FindInfo(typeof(WebApplication)).ChainInfo);
			_web.DbProject = _bo.Project;
			_web.GenerationDirectory = Path.Combine(_bo.Project.GenerationDirectory, "..", "Web") + Path.DirectorySeparatorChar;
			_web.CreateExtensionTemplate(TemplateFactory.Current.FindInfo(typeof(Navigation)));
			_web.CreateItem(typeof(AspxMasterPageTemplate));
			foreach (string name in new[] { "Default", "About" })
			{
				BaseItem page = _web.CreateItem(typeof(AspxPageTemplate));
				page.Name = name;
				((BasePageTemplate)page.ItemTemplate).Options.UseMasterPage = true;
			}
		}

		[Fact]
		public void BuildWritesConfigPagesNavigationThemeAndTheBOAssembly()
		{
			// a page whose menu item has no group is a top node item
			foreach (NavigationItem item in ((Navigation)_web.Templates["Navigation"]).ItemInstances)
			{
				if (item.ParentTemplate.Item.Name == "About")
				{
					item.Options.GroupIsAutoCalculated = false;
					item.Options.Group = "";
				}
			}

			BuildReport report = _bo.WorkBench.Build(_web, true);

			Assert.True(report.Validation.IsValid, report.Validation.ToString());
			new XmlDocument().Load(Path.Combine(_web.GenerationDirectory, "Web.config"));
			XmlDocument siteMap = new XmlDocument();
			siteMap.Load(Path.Combine(_web.GenerationDirectory, "Web.sitemap"));
			Assert.Equal(2, siteMap.SelectNodes("//*[@url]").Count);
			Assert.Equal("About.aspx", ((XmlElement)Assert.Single(siteMap.SelectNodes("/*/*/*[@url]").Cast<XmlNode>())).GetAttribute("url"));
			Assert.Contains("Application_EndRequest", Read("Global.asax"));
			Assert.Contains("class NavigationManager", Read("App_Code/NavigationManager.cs"));
			Assert.Contains("class WebUtils", Read("App_Code/WebUtils.cs"));
			string master = Read("MasterPage.master");
			Assert.Contains("<asp:ContentPlaceHolder ID=\"ContentPlaceHolder1\"", master);
			Assert.Contains("<asp:Menu ID=\"Menu\"", master);
			Assert.Contains("<asp:Label ID=\"Label1\"", master);
			foreach (string name in new[] { "Default", "About" })
			{
				string aspx = Read(name + ".aspx");
				Match page = Regex.Match(aspx, "^<%@ Page [^%]*CodeFile=\"(?<code>[^\"]+)\" Inherits=\"WebProject\\.Pages\\.(?<class>\\w+)\"[^%]*MasterPageFile=\"~/MasterPage.master\"[^%]*%>");
				Assert.True(page.Success, aspx);
				Assert.Contains("partial class " + page.Groups["class"].Value, Read(page.Groups["code"].Value));
				// the markup after the directive, without the server comments, is well-formed
				XmlDocument markup = new XmlDocument();
				markup.LoadXml("<page xmlns:asp=\"asp\">" + Regex.Replace(aspx.Substring(page.Length), "<%--.*?--%>", "", RegexOptions.Singleline) + "</page>");
				Assert.Equal("ContentPlaceHolder1", ((XmlElement)markup.DocumentElement.FirstChild).GetAttribute("ContentPlaceHolderID"));
			}
			Assert.Contains("<Name>EldaLioTheme</Name>", Read("App_Themes/EldaLioTheme/eldaliotheme.xml"));
			Assert.True(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "App_Themes", "EldaLioTheme", "logo.gif")));
			Assert.Contains("NHibernate.Dialect.PostgreSQLDialect", Read("hibernate.config"));
			Assert.True(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "bin", "Shop.dll")));
			Assert.True(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "bin", "NHibernate.dll")));
		}

		[Fact]
		public void BOAssemblyNotBuiltIsReportedAndThePagesAreStillWritten()
		{
			System.IO.File.Delete(_bo.Project.GetBuildItem().AssemblyPath);
			string error = null;
			try
			{
				_bo.WorkBench.Build(_web, true);
			}
			catch (Exception e)
			{
				// the test's message service throws the first message shown
				error = e.Message;
			}

			Assert.Contains("Make Sure that the DbProject is compiled", error);
			ServiceManager.Services.AddService<IMsgService>(new SilentMsgService());
			_bo.WorkBench.Build(_web, true);
			Assert.True(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "Default.aspx")));
			Assert.False(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "bin", "Shop.dll")));
		}

		private string Read(string pRelativePath)
		{
			return System.IO.File.ReadAllText(Path.Combine(_web.GenerationDirectory, pRelativePath));
		}

		public void Dispose()
		{
			_bo.Dispose();
		}

		private class SilentMsgService : IMsgService
		{
			public bool AskQuestion(string pMessage, string pCaption) { return true; }
			public bool? AskCancelableQuestion(string pMessage, string pCaption) { return true; }
			public void ShowError(string pMessage, string pCaption) { }
			public void ShowError(Exception pException, string pMessage, string pCaption) { }
			public void ShowException(Exception pException, string pMessage, string pCaption) { }
			public void ShowWarning(string pMessage, string pCaption) { }
		}
	}
}
