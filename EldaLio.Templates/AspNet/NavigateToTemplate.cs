using System;
using System.Web.UI.WebControls;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// A link on a page to another page of the project (with optional query string parameters) or to an external URL.
	/// </summary>
	[Serializable]
	[Template("NavigateTo", "Navigate To Template", "NavigateTo",
		ParentTemplate = typeof(BasePageTemplate),
		SymbolObjectType = typeof(NavigateToTemplateSymbols),
		SingleInstance = false)]
	public class NavigateToTemplate : ControlTemplate
	{
		private ControlInfo _linkControl;

		public NavigateToTemplate()
		{
		}

		public NavigateToTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate)
		{
		}

		protected override ISymbolObject CreateSymbolObject()
		{
			return new NavigateToTemplateSymbols(Symbols, this);
		}

		public NavigateToTemplateSymbols Options
		{
			get { return SymbolsObject as NavigateToTemplateSymbols; }
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			_linkControl = CreateControl(typeof(HyperLink), "NavigateTo");
		}

		/// <summary>
		/// The URL the link goes to.
		/// </summary>
		public string NavigateUrl
		{
			get
			{
				if (Options.IsExternalURL)
				{
					return Options.ExternalURL;
				}
				if (Options.ItemToGo == null)
				{
					return null;
				}
				string url = "~/" + Options.ItemToGo.Name + ".aspx";
				if (!string.IsNullOrEmpty(Options.Parameters))
				{
					url += "?" + Options.Parameters.TrimStart('?');
				}
				return url;
			}
		}

		protected override void PreGenerate()
		{
			base.PreGenerate();
			HyperLink link = (HyperLink)_linkControl.InnerControl;
			link.NavigateUrl = NavigateUrl;
			if (string.IsNullOrEmpty(link.Text))
			{
				link.Text = Options.IsExternalURL ? Options.ExternalURL : Options.ItemToGo == null ? Name : Options.ItemToGo.Name;
			}
		}

		public override EldaLio.Framework.Generic.ValidationResult Validate(bool pRecursive, bool pFullValidation)
		{
			EldaLio.Framework.Generic.ValidationResult result = base.Validate(pRecursive, pFullValidation);
			if (string.IsNullOrEmpty(NavigateUrl))
			{
				result.AddError(this, "Choose the item or the external URL to navigate to.");
			}
			return result;
		}
	}
}
