using System;
using EldaLio.Framework.Templates;
using EldaLio.Templates.BOLayer;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The options of the App_Code helpers of a web site (WebUtils).
	/// </summary>
	[SymbolDataObject]
	[Group("Utils", ID = "a1b7c0de-5d3e-4a8f-9b61-2c7e5f0d4a01")]
	public class WebUtilsSymbols : BOLayerSymbolsBase
	{
		private const string UtilsGroup = "a1b7c0de-5d3e-4a8f-9b61-2c7e5f0d4a01";

		public WebUtilsSymbols()
		{
		}

		public WebUtilsSymbols(SymbolCollection pCollection, WebUtils pTemplate)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_symbols = pCollection;
			Template = pTemplate;
			pTemplate.SymbolsObject = this;
		}

		[BooleanSymbol("GenNavigationManager", UtilsGroup, Label = "Generate the Navigation Manager", IsRequired = true, Help = "Writes App_Code/NavigationManager.cs, which returns a form to the page that opened it.")]
		public bool GenNavigationManager
		{
			get { return GetBool("GenNavigationManager", true); }
			set { SetValue("GenNavigationManager", value); }
		}

		[BooleanSymbol("ChecksURLParameters", UtilsGroup, Label = "Check the URL parameters", Help = "A URL parameter that names no property of the object raises an error (else it is ignored).")]
		public bool ChecksURLParameters
		{
			get { return GetBool("ChecksURLParameters", false); }
			set { SetValue("ChecksURLParameters", value); }
		}
	}

	/// <summary>
	/// The options of the unit test class of one page (none of its own: the UnitTest extension holds them).
	/// </summary>
	[SymbolDataObject]
	public class UnitTestItemSymbols : BOLayerSymbolsBase
	{
		public UnitTestItemSymbols()
		{
		}

		public UnitTestItemSymbols(SymbolCollection pCollection, UnitTestItem pTemplate)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_symbols = pCollection;
			Template = pTemplate;
			pTemplate.SymbolsObject = this;
		}
	}
}
