using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Templates.AspNet;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// The web project made from the WebApplication template, as QuickStart makes it.
	/// </summary>
	public class WebProjectTests
	{
		[Fact]
		public void NewWebProjectHoldsItsFixedItemsAndAsksForABOProject()
		{
			UIProject project = (UIProject)new ProjectService().CreateNewProject(TemplateFactory.Current.FindInfo(typeof(WebApplication)).ChainInfo);

			Assert.NotNull(project.Items["WebConfig"].ItemTemplate as WebConfig);
			Assert.NotNull(project.Items["GlobalAsax"].ItemTemplate as GlobalAsax);
			// its validation asks whether the project is valid, which asks the template again
			Assert.False(project.ProjectTemplate.IsValid);
			Assert.Contains("BO-Layer Project", project.ProjectTemplate.ValidationResult.ToString());
		}
	}
}
