using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.DBRepository.Validations;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Templates.AspNet;
using EldaLio.Templates.BOLayer;
using Npgsql;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// A wizard-generated site served by the Cassini stand-in: a lesson inserted and changed through its form and deleted
	/// through its browse, as a browser posts them back (with the view state), read back from PostgreSQL. The lesson's key
	/// is typed: the form of a change hides it (and its validators) besides its drop-downs.
	/// </summary>
	public class FormRunTests : IDisposable
	{
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();
		private readonly Browser _browser = new Browser();
		private readonly NpgsqlConnection _db = new NpgsqlConnection(new SettingsManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgres.settings.xml")).GetValue("Database.Postgres.ConnectionString", null));
		private const string ErrorShown = "ValidationSummary\"[^>]*>\\s*<ul>";
		private WebApplication _site;
		private string _url;

		[Fact]
		public void FormInsertsAndChangesBrowseDeletes()
		{
			_db.Open();
			new NpgsqlCommand("SET search_path TO gw_bolayer; INSERT INTO tutor (name) VALUES ('Ann'), ('Bob'); INSERT INTO venue (name) VALUES ('Hall'); ALTER TABLE lesson ALTER lesson_id DROP DEFAULT;", _db).ExecuteNonQuery();
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			WebApplicationConfig.Current.ThemeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Distrib", "Themes");
			WebApplicationConfig.Current.CassiniPath = AppDomain.CurrentDomain.BaseDirectory;
			MicrosoftAjaxTemplateConfig.Current.AjaxPath = AppDomain.CurrentDomain.BaseDirectory;
			((BOLayerTpl)_bo.Project.ProjectTemplate).Options.DataStore.Database.Provider.ConnectionString += ";Search Path=gw_bolayer";
			((TableTemplateTpl)_bo.Project.Items["lesson"].ItemTemplate).Table.Columns["lesson_id"].IsAutoNumber.LocalValue = false;
			_bo.WorkBench.Build(_bo.Project, true);
			_bo.WorkBench.ProjectService.SaveProject(_bo.Project, Path.Combine(_bo.Project.GenerationDirectory, "Shop.gwapp"));
			UIProject web = (UIProject)_bo.WorkBench.ProjectService.CreateNewProject(TemplateFactory.Current.FindInfo(typeof(WebApplication)).ChainInfo);
			web.DbProject = _bo.Project;
			web.GenerationDirectory = Path.Combine(_bo.Project.GenerationDirectory, "..", "Web") + Path.DirectorySeparatorChar;
			// the form's date in the pop-up picker with a masked edit, the browse's with a calendar
			DataObjectList objects = _bo.Project.GetDataObjects();
			Column held = objects.Find(o => o.Name == "Lesson").DataProperties["Held"].Column;
			held.Validations.Add(new WebMaskValidation(held, "99/99/9999"));
			Assert.Equal("", new Wizard(web) { WizardConfig = new WizardConfig(objects) { AddUnitTest = false, AddAjax = true } }.GenProject());
			((DateTimePropertyTemplate)web.Items["LessonBrowse"].Templates.FindByType(typeof(DateTimePropertyTemplate))).Options.Technique = DateTimePropertyTemplateSymbols.TechniqueEnum.Calendar;
			// the users of the BO layer are the tutors, their names the passwords and their only role
			((SecurityTemplate)web.Templates["Security"]).Options.ImplementationType = SecurityTemplateSymbols.ImplementationTypeEnum.UsingBOLayer;
			DataObject tutor = web.DataObjects.Find(o => o.Name == "Tutor");
			SecurityMemberShipProviderTemplateSymbols users = ((SecurityMemberShipProviderTemplate)web.GetItems(typeof(SecurityMemberShipProviderTemplate))[0].ItemTemplate).SecurityOptions;
			users.UsersObject = tutor;
			users.PropertyUserID = users.PropertyPassword = tutor.DataProperties["Name"];
			SecurityRoleProviderTemplateSymbols roles = ((SecurityRoleProviderTemplate)web.GetItems(typeof(SecurityRoleProviderTemplate))[0].ItemTemplate).Options;
			roles.RolesObject = roles.RolesUsersObject = tutor;
			roles.PropertyRoleID = roles.PropertyUserID = roles.PropertyUserRoleID = tutor.DataProperties["Name"];
			BuildReport report = _bo.WorkBench.Build(web, true);
			Assert.True(report.Validation.IsValid, report.Validation.ToString());
			_site = (WebApplication)web.ProjectTemplate;
			_site.Options.TestServerPort = RunSiteTests.FreePort();
			_site.Options.TestServerVirtualDirectory = "/Shop";
			_url = "http://localhost:" + _site.Options.TestServerPort + "/Shop/";
			Assert.True(_site.StartWebserver());
			// the pages are private: the login page until a tutor logs in with the password the BO layer holds
			Assert.Contains("LoginButton", _browser.DownloadString(_url + "Default.aspx"));
			Post("Login.aspx", "UserName", "Ann", "Password", "Bob", "LoginButton", "Log In");
			Assert.Contains("LoginButton", _browser.DownloadString(_url + "Default.aspx"));
			Post("Login.aspx", "UserName", "Ann", "Password", "Ann", "LoginButton", "Log In");
			Assert.DoesNotContain("LoginButton", _browser.DownloadString(_url + "Default.aspx"));

			// a tutor is required: the business object refuses the form without one
			Assert.Contains("The value of tutor_id is not valid (Required).", Post("LessonForm.aspx?Action=Insert", "CalendarPopup", "2024-06-08", "DropDown", int.MinValue.ToString(), "BtnUpdate", null));
			Assert.Equal("", Lessons());
			// insert: the empty form, the key, Bob, a date and the hall (the second drop-down of the form), OK
			Assert.DoesNotMatch(ErrorShown, Post("LessonForm.aspx?Action=Insert", "lesson_idTextBox", "7", "CalendarPopup", "2024-06-08", "DropDown", "2", "DropDown1", "1", "BtnUpdate", null));
			Assert.Equal("7|2|2024-06-08|1", Lessons());
			// change: Ann and another date
			Assert.DoesNotMatch(ErrorShown, Post("LessonForm.aspx?Action=Change&lesson_id=7", "CalendarPopup", "2024-07-09", "DropDown", "1", "BtnUpdate", null));
			Assert.Equal("7|1|2024-07-09|1", Lessons());
			// the images of the form's Cancel and the browse's row edit, whose names differ only in case (a 404 throws)
			_browser.DownloadData(_url + "App_Themes/EldaLioTheme/Cancel.gif");
			_browser.DownloadData(_url + "App_Themes/EldaLioTheme/cancel.gif");
			// delete: the row's button in the browse
			Post("LessonBrowse.aspx", "BtnDelete", null);
			Assert.Equal("", Lessons());
		}

		/// <summary>
		/// Gets the page, then posts it back with its hidden fields (view state), the fields given (by the end of
		/// their names) and a click on the image button given with a null value; returns the answer (a page's error
		/// is an answer 500, which the client throws).
		/// </summary>
		private string Post(string pPage, params string[] pFields)
		{
			string page = _browser.DownloadString(_url + pPage);
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"(?<name>[^\"]+)\" id=\"[^\"]*\" value=\"(?<value>[^\"]*)\""))
			{
				form[hidden.Groups["name"].Value] = WebUtility.HtmlDecode(hidden.Groups["value"].Value);
			}
			for (int i = 0; i < pFields.Length; i += 2)
			{
				string name = Regex.Match(page, "name=\"([^\"]*\\$" + pFields[i] + ")\"").Groups[1].Value;
				if (pFields[i + 1] == null)
				{
					form[name + ".x"] = form[name + ".y"] = "1";
				}
				else
				{
					form[name] = pFields[i + 1];
				}
			}
			_browser.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
			return _browser.UploadString(_url + pPage, string.Join("&", form.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
		}

		private string Lessons()
		{
			return (string)new NpgsqlCommand("SELECT coalesce(string_agg(lesson_id || '|' || tutor_id || '|' || held || '|' || venue_id, ','), '') FROM lesson", _db).ExecuteScalar();
		}

		/// <summary>
		/// A client that keeps its cookies (the session's, the login's).
		/// </summary>
		private class Browser : WebClient
		{
			private readonly CookieContainer _cookies = new CookieContainer();

			protected override WebRequest GetWebRequest(Uri pAddress)
			{
				HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(pAddress);
				request.CookieContainer = _cookies;
				return request;
			}
		}

		public void Dispose()
		{
			if (_site != null)
			{
				_site.StopWebServer();
			}
			_db.Dispose();
			_bo.Dispose();
		}
	}
}
