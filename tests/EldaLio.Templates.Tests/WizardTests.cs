using System;
using System.IO;
using System.Text.RegularExpressions;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Templates.AspNet;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// The ASP.NET wizard on a built BO project of three tables (lesson refers to tutor and venue), then the web project's build.
	/// </summary>
	public class WizardTests : IDisposable
	{
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();

		[Fact]
		public void WizardMakesABrowseAndAFormOfEachTable()
		{
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			WebApplicationConfig.Current.ThemeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Distrib", "Themes");
			((EldaLio.Templates.BOLayer.TableTemplateTpl)_bo.Project.Items["tutor"].ItemTemplate).Options.UseBLOBs = true; // maps the photo
			_bo.WorkBench.Build(_bo.Project, true);
			_bo.WorkBench.ProjectService.SaveProject(_bo.Project, Path.Combine(_bo.Project.GenerationDirectory, "Shop.gwapp"));
			UIProject web = (UIProject)_bo.WorkBench.ProjectService.CreateNewProject(TemplateFactory.Current.FindInfo(typeof(WebApplication)).ChainInfo);
			web.DbProject = _bo.Project;
			web.GenerationDirectory = Path.Combine(_bo.Project.GenerationDirectory, "..", "Web") + Path.DirectorySeparatorChar;

			Assert.Equal("", new Wizard(web) { WizardConfig = new WizardConfig(_bo.Project.GetDataObjects()) }.GenProject());
			BuildReport report = _bo.WorkBench.Build(web, true);

			Assert.True(report.Validation.IsValid, report.Validation.ToString());
			Func<string, string> read = delegate(string pFile) { return Regex.Replace(System.IO.File.ReadAllText(Path.Combine(web.GenerationDirectory, pFile)), "<%--.*?--%>|// #UserCode.*", ""); };
			// the browse: a paged, sorted grid of the columns (the tutor's name through the reference), a button per action
			string browse = read("LessonBrowse.aspx");
			Assert.Matches("<asp:GridView ID=\"Browse\" runat=\"server\" AllowPaging=\"True\" AllowSorting=\"True\" AutoGenerateColumns=\"False\" DataKeyNames=\"lesson_id\"", browse);
			Assert.Matches("(?s)HeaderText=\"Lesson Id\" SortExpression=\"Lesson_id\">.*HeaderText=\"Held\" SortExpression=\"Held\">.*HeaderText=\"Tutor Name\" SortExpression=\"Tutor.Name\"", browse);
			Assert.Contains("<asp:ImageButton ID=\"BtnChange\" runat=\"server\" CommandName=\"Change\"", browse);
			Assert.Matches("if \\( pEventArgs.CommandName == \"Change\" \\)\\s*\\{\\s*NavigationManager.Current.Add\\( Request.Url.ToString\\(\\) \\);\\s*string _url = pEventArgs.CommandArgument.ToString\\(\\);\\s*Response.Redirect\\(_url\\);", read("LessonBrowse.aspx.cs"));
			// the form: the foreign key as a drop-down of the tutors, required; the date with its picker
			string form = read("LessonForm.aspx");
			Match lookup = Regex.Match(form, "<asp:DropDownList ID=\"DropDown\" [^>]*DataTextField=\"Name\" DataValueField=\"Id\" DataSourceID=\"(?<source>\\w+)\" [^>]*SelectedValue='<%# Bind\\(\"Tutor_id\"\\) %>'");
			Assert.True(lookup.Success, form);
			Assert.Matches("<asp:ObjectDataSource ID=\"" + lookup.Groups["source"].Value + "\" runat=\"server\" [^>]*SelectMethod=\"GetAll\" TypeName=\"Shop.TutorFactory\"", form);
			Assert.Contains("<asp:RequiredFieldValidator ID=\"Tutor_ReqVal\" runat=\"server\" ControlToValidate=\"DropDown\"", form);
			Assert.Contains("<GMDatePicker:GMDatePicker ID=\"CalendarPopup\" runat=\"server\" InitialValueMode=\"CurrentDate\" DateString='<%# Bind(\"Held_Date\") %>'", form);
			// its code calls the BO layer: Change puts it in edit mode, the object is fetched by its key
			string code = read("LessonForm.aspx.cs");
			Assert.Matches("case \"Change\":\\s*FormLesson.ChangeMode\\( DetailsViewMode.Edit \\) ;", code);
			Assert.Contains("Shop.Lesson _lessonFormBO = _lessonFactory.Fetch(_lesson_id);", code);
			Assert.True(System.IO.File.Exists(Path.Combine(web.GenerationDirectory, "bin", "EldaLio.Web.dll")));
			// a BLOB (tutor's photo) is shown as an image
			Assert.Contains("ImageUrl='<%# GetImageTutor_Photo ( Container.DataItem as Shop.Tutor ) %>'", read("TutorForm.aspx"));
		}

		public void Dispose()
		{
			_bo.Dispose();
		}
	}
}
