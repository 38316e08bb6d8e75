/*
 * Edit-in-place action template used under a browse. It emits the "Edit" case of the generated
 * action-changed switch and a row-command handler that switches the entity's data source to
 * "Change". When the template is placed inline inside a browse, it creates the action control
 * before the property and OK/Cancel buttons after it. Validation rejects its use inside a form.
 * Texts and tooltips come from the EditTemplateSymbols instance returned by CreateSymbolObject and
 * exposed through Options.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet {
	using Utils = EldaLio.Framework.Utils;
	// Entities
	// Properties
	// Actions :Edit (EIP)
	[Template("Edit", "Edit EIP Change Template", "Edit",
		ParentTemplate = typeof(BrowseTemplate),
		SingleInstance = true,
		DataEntityType = DataEntityType.BrowseFormProperty,
		SymbolObjectType = typeof(EditTemplateSymbols))]

	public class EditTemplate : BaseActionPropertyTemplate {
		public EditTemplate() { }
		public EditTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate) { }

		protected override ISymbolObject CreateSymbolObject() {
			return new EditTemplateSymbols(this.Symbols, this);
		}

		public EditTemplateSymbols Options {
			get { return this.SymbolsObject as EditTemplateSymbols; }
		}

		public override string ActionKey { get { return "Edit"; } }
		public override string ActionToolTip { get { return this.Options.ToolTip; } }
		public override string ActionText { get { return this.Options.ActionText; } }

		/// <summary>
		/// Builds the inline Update button. An Order of -1 means none was set, so it defaults to
		/// 10, and any order already present is kept. The inner control is cast to both
		/// IButtonControl and WebControl, so the anchor control kind must implement both.
		/// </summary>
		protected virtual ControlInfo GetOkControl() {
			ControlInfo lControl = this.CreateActionControl("BtnOK", DotNetFieldTemplate.IAnchorControl);
			if ( lControl.Order == -1 ) {
				lControl.Order = 10;
			}
			IButtonControl lAnchor = (IButtonControl)lControl.InnerControl;
			lAnchor.CommandName = "Update";
			lAnchor.Text = this.Options.OkText;
			(lControl.InnerControl as WebControl).ToolTip = this.Options.OkTooltip;
			if ( lControl.InnerControl is System.Web.UI.WebControls.ImageButton ) {
				(lControl.InnerControl as System.Web.UI.WebControls.ImageButton).ImageUrl = PageTemplate.GetThemedImagePath("ok.gif", true);
			}
			return lControl;
		}

		/// <summary>
		/// Same pattern as the OK button, with default order 20 so Cancel follows OK when neither
		/// order was set.
		/// </summary>
		protected virtual ControlInfo GetCancelControl() {
			ControlInfo lControl = this.CreateActionControl("BtnCancel", DotNetFieldTemplate.IAnchorControl);
			if ( lControl.Order == -1 ) {
				lControl.Order = 20;
			}
			IButtonControl lAnchor = (IButtonControl)lControl.InnerControl;
			// Turning off validation lets Cancel post back even while the row's validators would
			// fail.
			lAnchor.CausesValidation = false;
			lAnchor.CommandName = "Cancel";
			lAnchor.Text = this.Options.CancelText;
			(lControl.InnerControl as WebControl).ToolTip = this.Options.CancelTooltip;
			if ( lControl.InnerControl is System.Web.UI.WebControls.ImageButton ) {
				(lControl.InnerControl as System.Web.UI.WebControls.ImageButton).ImageUrl = PageTemplate.GetThemedImagePath("cancel.gif", true);
			}
			return lControl;
		}

		/// <summary>
		/// Emits `case "Edit": ... break;`. When the action is disabled, the body is the
		/// not-supported exception code. Otherwise it holds a user code region plus the data
		/// source's control-exclusion code for Edit, if any.
		/// </summary>
		public override CodeBlock GenActionChanged() {
			CodeBlock lBlock = new CodeBlock("EditCase", "Edit Case");
			lBlock.Add("case {0}:", Utils.Quote("Edit"));
			if ( !this.ActionIsEnabled ) {
				lBlock.Add(this.GetNonSupportedException("Edit"));
			} else {
				lBlock.AddUser("Edit", "Action Edit : Inside Edit Action");
				lBlock.AddIfNotNull(this.DataSourceTemplate.GenExcludeTemplateControls(GwAction.Edit));
			}
			lBlock.Add("break;");
			return lBlock;
		}

		/// <summary>
		/// Returns null when the action is disabled, so no row-command code is emitted. The
		/// generated check reads CommandName from the row-command method's second parameter. For an
		/// entity named Orders, it emits `Orders_ActionChanged ("Change");`.
		/// </summary>
		public override CodeBlock GenRowCommand(Method pRowCommand) {
			if ( !this.ActionIsEnabled ) {
				return null;
			}
			CodeBlock lBlock = new CodeBlock("EditRowCommand", "Row Command for Edit Action");
			lBlock.Add("if ( {0}.CommandName == \"Edit\" ) ", pRowCommand.Parameters[1].Name);
			lBlock.OpenBracket();
			lBlock.Add("{0}_ActionChanged (\"Change\");", ((Entity)this.DataSourceTemplate).Name);
			lBlock.AddUser("InsideEIP", "Inside EIP Action");
			lBlock.CloseBracket();
			return lBlock;
		}

		/// <summary>
		/// Outside a browse, only the base initialization runs. Inline placement creates the Edit
		/// action control in the Before pass and the OK/Cancel pair in the After pass. Other
		/// placements add no controls here.
		/// </summary>
		public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt) {
			base.InitializeControls(pPropertyAction, pShowPrompt);
			if ( !this.IsInsideBrowse ) {
				return;
			}
			// Location Here
			switch ( this.GetLocationUI_Browse )
				{
				case BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine:
					if ( pPropertyAction == PropertyAction.Before ) {
						this.GetActionControl();
					}
					if ( pPropertyAction == PropertyAction.After ) {
						this.GetOkControl();
						this.GetCancelControl();
					}
					break;
				default:
					break;
				}
		}

		public override List<IControlInfo> GetControlsForAction(PropertyAction pPropertyAction) {
			List<IControlInfo> lControls = base.GetControlsForAction(pPropertyAction);
			return lControls;
		}

		/// <summary>
		/// Base errors are returned immediately, so the form check only runs on an otherwise valid
		/// template.
		/// </summary>
		public override ValidationResult Validate(bool pRecursive,bool pFullValidation) {
			ValidationResult lResult = base.Validate(pRecursive,pFullValidation);
			if ( !lResult.IsValid ) {
				return lResult;
			}

			if ( this.IsInsideForm ) {
				lResult.AddError(this, "Edit (EIP) Action should only be used inside a Collection DataSource Template (Ex.Browse) but no in Forms");
			}
			return lResult;
		}
				
	}
}
