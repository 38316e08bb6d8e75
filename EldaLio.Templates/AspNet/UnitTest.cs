using System;
using System.Diagnostics;
using System.IO;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The unit testing extension of a web project: an NUnitAsp test class for every page (UnitTestItem), run with
	/// the NUnit console of the NUnit path (Third Party configuration).
	/// </summary>
	[Serializable]
	[Template("UnitTest", "Unit Testing Extension for ASP.NET Project", "UnitTest",
		ParentTemplate = typeof(WebApplication),
		SymbolObjectType = typeof(UnitTestSymbols),
		GroupName = "Configuration",
		GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico",
		SingleInstance = true)]
	public class UnitTest : ExtensionTemplate
	{
		public UnitTest()
		{
		}

		public UnitTest(BaseProject pProject) : base(pProject)
		{
		}

		protected override ISymbolObject CreateSymbolObject()
		{
			return new UnitTestSymbols(Symbols, this);
		}

		public UnitTestSymbols Options
		{
			get { return SymbolsObject as UnitTestSymbols; }
		}

		public override string Name
		{
			get { return "UnitTest"; }
		}

		public override Type ItemExtensionType
		{
			get { return typeof(UnitTestItem); }
		}

		public override bool IncludeItem(BaseItem pItem)
		{
			if (pItem == null)
			{
				throw new ArgumentNullException("pItem");
			}
			BasePageTemplate page = pItem.ItemTemplate as BasePageTemplate;
			return page != null && !page.IsUserControl && !page.IsMasterPage;
		}

		/// <summary>
		/// Runs the tests of the pre-compiled site (bin/App_Code.dll of the pre-compilation's target) with the NUnit console.
		/// </summary>
		public void RunTests()
		{
			string assembly = Path.Combine(Path.Combine(new WebProjectBuilder((UIProject)Project).TargetDir, "bin"), "App_Code.dll");
			if (!System.IO.File.Exists(assembly))
			{
				throw new FileNotFoundException("Build the web project with pre-compilation first: the tests are compiled into App_Code.dll.", assembly);
			}
			string console = Path.Combine(Path.Combine(ThirdPartyConfig.Current.NUnitPath, "bin"), "nunit-console.exe");
			Process.Start(console, "\"" + assembly + "\"");
		}
	}
}
