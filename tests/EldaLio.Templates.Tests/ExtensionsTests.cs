using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.DBRepository.Validations;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Templates.AspNet;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// Builds the web site of a generated BO project with every project extension switched on (see WebSiteBuildTests).
	/// </summary>
	public class ExtensionsTests : IDisposable
	{
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();
		private readonly UIProject _web;

		public ExtensionsTests()
		{
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			WebApplicationConfig.Current.ThemeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Distrib", "Themes");
			MicrosoftAjaxTemplateConfig.Current.AjaxPath = AppDomain.CurrentDomain.BaseDirectory;
			ThirdPartyConfig.Current.NUnitAspPath = AppDomain.CurrentDomain.BaseDirectory;
			_bo.WorkBench.Build(_bo.Project, true);
			_bo.WorkBench.ProjectService.SaveProject(_bo.Project, Path.Combine(_bo.Project.GenerationDirectory, "Shop.gwapp"));
			_web = (UIProject)_bo.WorkBench.ProjectService.CreateNewProject(TemplateFactory.Current.FindInfo(typeof(WebApplication)).ChainInfo);
			_web.DbProject = _bo.Project;
			_web.GenerationDirectory = Path.Combine(_bo.Project.GenerationDirectory, "..", "Web") + Path.DirectorySeparatorChar;
			DataObjectList objects = _bo.Project.GetDataObjects();
			Column held = objects.Find(o => o.Name == "Lesson").DataProperties["Held"].Column;
			held.Validations.Add(new WebMaskValidation(held, "99/99/9999"));
			// navigation, unit tests and security are on by default
			Assert.Equal("", new Wizard(_web) { WizardConfig = new WizardConfig(objects) { AddAjax = true, AddErrorReporting = true, EnabledPrecompilation = true } }.GenProject());
			// the date fields as text boxes with a calendar (the masked edit needs a text box)
			foreach (string page in new[] { "LessonForm", "LessonBrowse" })
			{
				((DateTimePropertyTemplate)_web.Items[page].Templates.FindByType(typeof(DateTimePropertyTemplate))).Options.Technique = DateTimePropertyTemplateSymbols.TechniqueEnum.Calendar;
			}
			_web.CreateItem(typeof(DotNetNukePageTemplate)).Name = "Module";
			SecurityItemTemplateSymbols.SecRulesItem rule = ((SecurityItemTemplate)_web.Items["Default"].Templates.FindByType(typeof(SecurityItemTemplate))).Options.SecRules.Add();
			rule.RuleAccessType = SecurityItemTemplateSymbols.SecRulesItem.RuleAccessTypeEnum.Allow;
			rule.UseStaticRoles = true;
			rule.Roles = "Admin";
			rule = ((SecurityItemTemplate)_web.Items["TutorBrowse"].Templates.FindByType(typeof(SecurityItemTemplate))).Options.SecRules.Add();
			rule.RuleAccessType = SecurityItemTemplateSymbols.SecRulesItem.RuleAccessTypeEnum.Deny;
			rule.UseStaticRoles = true;
			rule.Roles = "Guest,Trainee";
		}

		[Fact]
		public void BuildWritesTheOutputOfEachExtension()
		{
			_bo.WorkBench.Build(_web, true);
			// the masked edit, which the field gets during the build, is written by the first one
			Assert.Matches("<ajaxToolkit:MaskedEditExtender ID=\"maskedEditExtender\" [^>]*Mask=\"99/99/9999\" MaskType=\"Date\" [^>]*TargetControlID=\"heldTextBox\"", Read("LessonForm.aspx"));
			// an extension added to a site built before
			_web.CreateExtensionTemplate(TemplateFactory.Current.FindInfo(typeof(Log4NetTemplate)));
			BuildReport report = _bo.WorkBench.Build(_web, true);

			Assert.True(report.Validation.IsValid, report.Validation.ToString());
			// App_Code (the providers, the error module, the test classes) pre-compiled
			Assert.True(report.Compiled, string.Join(Environment.NewLine, report.BuildResult.ConvertAll(e => e.Message)));
			// into the pre-compiled site beside it: in the site's bin its classes would be there twice (CS0433)
			Assert.True(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "..", "PrecompiledWeb", "Web", "bin", "App_Code.dll")));
			Assert.False(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "bin", "App_Code.dll")));
			XmlDocument config = new XmlDocument();
			config.Load(Path.Combine(_web.GenerationDirectory, "Web.config"));
			// security: login and account pages, both providers registered, pages closed to anonymous users, a page rule
			Assert.Contains("<asp:Login ID=\"Login1\"", Read("Login.aspx"));
			Assert.Contains("<asp:CreateUserWizard ", Read("CreateAccount.aspx"));
			Assert.Contains("class EldaLioMemberShipProvider : System.Web.Security.MembershipProvider", Read("App_Code/EldaLioMemberShipProvider.cs"));
			Assert.Contains("class EldaLioRoleProvider : System.Web.Security.RoleProvider", Read("App_Code/EldaLioRoleProvider.cs"));
			Assert.Equal("WebProject.Security.EldaLioMemberShipProvider", Value(config, "system.web/membership/providers/add/@type"));
			Assert.Equal("WebProject.Security.EldaLioRoleProvider", Value(config, "system.web/roleManager/providers/add/@type"));
			Assert.Equal("Login.aspx", Value(config, "system.web/authentication/forms/@loginUrl"));
			Assert.Equal("Default.aspx", Value(config, "system.web/authentication/forms/@defaultUrl"));
			Assert.Equal("?", Value(config, "system.web/authorization/deny/@users"));
			Assert.Contains("if(!( User.IsInRole(\"Admin\") ))", Read("Default.aspx.cs"));
			Assert.Contains("if(User.IsInRole(\"Guest\") || User.IsInRole(\"Trainee\"))", Read("TutorBrowse.aspx.cs"));
			// error handling: the page, the provider and its httpModule
			Assert.Contains("lbError.Text = ReadErrorFile();", Read("ErrorHandler.aspx.cs"));
			Assert.Contains("return \"Error_\" + _exceptionOcurred.ToString(", Read("App_Code/ErrorHandlingProvider.cs"));
			Assert.Equal("EldaLio.ErrorHandling.ErrorHandlingProvider,App_Code", Value(config, "system.web/httpModules/add[@name='ErrorHandlingProvider']/@type"));
			// log4net
			Assert.Equal("log4net.Config.Log4NetConfigurationSectionHandler,log4net", Value(config, "configSections/section[@name='log4net']/@type"));
			Assert.Equal("Log.txt", Value(config, "log4net/appender[@name='rollingFile']/param[@name='File']/@value"));
			Assert.Contains("log4net.Config.XmlConfigurator.Configure();", Read("Global.asax"));
			Assert.True(System.IO.File.Exists(Path.Combine(_web.GenerationDirectory, "bin", "log4net.dll")));
			// unit tests: a test class for each page, none for the master page and the module
			string[] pages = { "Default", "Login", "CreateAccount", "ErrorHandler", "LessonForm", "LessonBrowse", "TutorForm", "TutorBrowse", "VenueForm", "VenueBrowse" };
			foreach (string page in pages)
			{
				Assert.Contains("public class " + page + "Test : WebFormTestCase", Read("App_Code/" + page + "Test.cs"));
			}
			Assert.Equal(pages.Length, Directory.GetFiles(Path.Combine(_web.GenerationDirectory, "App_Code"), "*Test.cs").Length);
			// DotNetNuke module
			Assert.StartsWith("<%@ Control Language=\"C#\"", Read("Module.ascx"));
			Assert.Contains("partial class Module : DotNetNuke.Entities.Modules.PortalModuleBase", Read("Module.ascx.cs"));
			// Microsoft Ajax
			Assert.Equal("System.Web.Handlers.ScriptModule, System.Web.Extensions, Version=1.0.61025.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", Value(config, "system.web/httpModules/add[@name='ScriptModule']/@type"));
			string browse = Regex.Replace(Read("LessonBrowse.aspx"), "<%--.*?--%>\\s*", "");
			Assert.Contains("<asp:ScriptManager ID=\"scriptManager\"", browse);
			Assert.Matches("(?s)<asp:UpdatePanel [^>]*>\\s*<ContentTemplate>\\s*<asp:GridView ID=\"Browse\".*</asp:GridView>\\s*</ContentTemplate>\\s*</asp:UpdatePanel>", browse);
		}

		private static string Value(XmlDocument pConfig, string pPath)
		{
			XmlNode node = pConfig.SelectSingleNode("/configuration/" + pPath);
			return node == null ? null : node.Value;
		}

		private string Read(string pRelativePath)
		{
			return System.IO.File.ReadAllText(Path.Combine(_web.GenerationDirectory, pRelativePath));
		}

		public void Dispose()
		{
			_bo.Dispose();
		}
	}
}
