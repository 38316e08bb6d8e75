/*
 * Project-level extension for ASP.NET error handling that attaches only to web.config items. On
 * template initialization and before generation, unless the project is loading, it makes sure the
 * project holds an error handling page item and an item named "ErrorHandlingProvider", creating
 * either one when missing. Validation reports a missing page while the ErrorHandlingIsActive
 * option is on. Its children are whichever of the page and provider items exist.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.ComponentModel;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DML;

namespace EldaLio.Templates.AspNet {
	[Serializable]
	[Template("ErrorHandlingTemplate", "Error Handling Extension for ASP.NET Project", "ErrorHandling",
		ParentTemplate = typeof(WebApplication),
		GroupName = "Configuration",
		GroupIconResource = "EldaLio.Templates.AspNet.Images.ErrorHandlingTemplate.ico",
		SingleInstance = true,
		SymbolObjectType = typeof(ErrorHandlingTemplateSymbols))]
	public class ErrorHandlingTemplate : ExtensionTemplate {
		public ErrorHandlingTemplate() { }
		public ErrorHandlingTemplate(BaseProject pPrj)
			: base(pPrj) { }

		protected override ISymbolObject CreateSymbolObject() {
			return new ErrorHandlingTemplateSymbols(this.Symbols, this);
		}

		public ErrorHandlingTemplateSymbols Options {
			get { return this.SymbolsObject as ErrorHandlingTemplateSymbols; }
		}

		public override Type ItemExtensionType { get { return typeof(ErrorHandlingItemTemplate); } }

		/// <summary>
		/// Only items whose template is a WebConfig receive the ErrorHandlingItemTemplate
		/// extension. A null item throws.
		/// </summary>
		public override bool IncludeItem(BaseItem pItem) {
			if ( pItem == null ) {
				throw new ArgumentNullException("pItem");
			}
			if ( pItem.ItemTemplate is WebConfig ) {
				return true;
			}
			return false;
		}

		public override void InitializeTemplates() {
			base.InitializeTemplates();
			this.VerifyRequiredTemplates();
		}

		/// <summary>
		/// Does nothing while the project is loading. Otherwise it checks the page first and then
		/// the provider.
		/// </summary>
		public void VerifyRequiredTemplates() {
			if ( this.Project.IsLoading ) {
				return;
			}
			// Error Handling Page			
			this.VerifyErrorHandlingPage();
			// Error Provider
			this.VerifyErrorHandlingProvider();
		}

		protected override void PreGenerate() {
			base.PreGenerate();
			this.VerifyRequiredTemplates();
		}

		public bool HasErrorPageItem { get { return !(this.ErrorHandlingPage == null); } }
		public bool HasErrorHandlingProvider { get { return !(this.ErrorHandlingProvider == null); } }

		/// <summary>
		/// Looked up by the registered template type, so the page item's name does not matter.
		/// Yields null when no such item exists or its template is another type.
		/// </summary>
		public ErrorHandlingPageTemplate ErrorHandlingPage {
			get {
				TplInfo lTplInfo = TemplateFactory.Current.FindInfo(typeof(ErrorHandlingPageTemplate));
				BaseItem lItemFound = this.Project.Items.GetByType(lTplInfo);
				if ( lItemFound == null ) {
					return null;
				}
				return lItemFound.ItemTemplate as ErrorHandlingPageTemplate;
			}
		}

		/// <summary>
		/// Looked up by name only. A renamed provider item counts as missing, and
		/// VerifyErrorHandlingProvider then creates a new one.
		/// </summary>
		public BaseItem ErrorHandlingProvider {
			get { return this.Project.Items["ErrorHandlingProvider"]; }
		}

		/// <summary>
		/// The new item is given the exact name the ErrorHandlingProvider lookup uses, so later
		/// checks find it and do not create duplicates.
		/// </summary>
		protected virtual void VerifyErrorHandlingProvider() {
			if ( !this.HasErrorHandlingProvider ) {
				UIItem lErrorHandlingItem = (UIItem)this.Project.CreateItem(
					typeof(ErrorHandlingProviderTemplate));
				lErrorHandlingItem.Name = "ErrorHandlingProvider";
				lErrorHandlingItem.Category = "ErrorHandling";
			}
		}

		/// <summary>
		/// The page keeps its default name because it is found by type. A created item that is not
		/// a UIItem throws.
		/// </summary>
		protected virtual void VerifyErrorHandlingPage() {
			if ( !this.HasErrorPageItem ) {
				UIItem lErrorHandlingItem = this.Project.CreateItem(
					typeof(ErrorHandlingPageTemplate)) as UIItem;
				if ( lErrorHandlingItem == null ) {
					throw new Exception("Error handling page Item could not be created");
				}
			}
		}

		public override string Name {
			get { return "ErrorHandling"; }
		}

		/// <summary>
		/// The missing-page error is added even when base validation already failed.
		/// </summary>
		public override ValidationResult Validate(bool pRecursive, bool pFullValidation) {
			ValidationResult lResult = base.Validate(pRecursive, pFullValidation);

			if ( this.Options.ErrorHandlingIsActive.Value ) {
				if ( !HasErrorPageItem ) {
					lResult.AddError(this, "The ErrorHandlingPage Item has been deleted! You must have an ErrorHandlingPage item to use the ErrorHandling Template");
				}
			}
			return lResult;
		}

		/// <summary>
		/// Builds a fresh list holding the page's item and the provider item, each only if present.
		/// An empty list means neither exists.
		/// </summary>
		public override List<IEntity> GetChildren(bool pRecursive) {
			List<IEntity> lChildren = new List<IEntity>();
			if ( this.ErrorHandlingPage != null ) {
				lChildren.Add(this.ErrorHandlingPage.Item);
			}
			if ( this.ErrorHandlingProvider != null ) {
				lChildren.Add(this.ErrorHandlingProvider);
			}
			return lChildren;
		}
	}
}
