/*
 * Adds a Delete action to an action container template. The action's key is "Delete", and its
 * text, tooltip and form item are read from its options. Code is generated in three pieces: a
 * client-side confirm on the action control, a "Delete" case for the action-changed switch, and a
 * call to the data source's Delete method. A form is required only when the options ask for one.
 * Inside a form in Filter mode, the delete control is excluded.
 */
using System;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DBRepository;
using static EldaLio.Framework.Utils;
using System.Web.UI.WebControls;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    [Template("Delete", "Delete Template", "Delete", SingleInstance = true,
        SymbolObjectType = typeof(DeleteTemplateSymbols),
        ParentTemplate = typeof(IActionContainerTemplate),
        DataEntityType = DataEntityType.DataSource)]
    public class DeleteTemplate : FormActionTemplate
    {
        public DeleteTemplate()
        {
        }

        public DeleteTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new DeleteTemplateSymbols(Symbols, this);
        }

        public DeleteTemplateSymbols Options
        {
            get { return SymbolsObject as DeleteTemplateSymbols; }
        }

        #region IAction Members
        public override string ActionKey
        {
            get { return "Delete"; }
        }

        public override string ActionToolTip
        {
            get
            {
                return Options.ToolTip;
            }
        }

        public override string ActionText
        {
            get
            {
                return Options.ActionText;
            }
        }

        /// <summary>
        /// The form item is stored in the options and not on the template, so it is saved along
        /// with the other symbols.
        /// </summary>
        public override BaseItem FormItem
        {
            get { return Options.FormItem; }
            set { Options.FormItem = value; }
        }

        public override bool FormItemIsRequired
        {
            // A form item is required only when deleting goes through a form.
            get { return Options.UseFormToDelete; }
        }

        #endregion


        #region ActionElement code Generation
        public override ControlInfo GetActionControl()
        {
            ControlInfo ci = base.GetActionControl();
            WebControl control = (WebControl)ci.InnerControl;
            // When the confirmation message is turned off, GetDeleteJavascript returns null and
            // this call receives null for OnClientClick.
            ServerControlUtils.SetServerControlProperty(control, "OnClientClick", GetDeleteJavascript());
            return ci;
        }

        protected virtual string GetDeleteJavascript()
        {
            if (!Options.ShowDeleteConfirmationMsg)
                return null;

            // JavaScriptStringEncode escapes quotes and backslashes, so a message such as "Delete
            // Bob's row?" stays inside the single-quoted literal. Returning the confirm result
            // lets Cancel stop the click.
            return string.Format("return confirm('{0}');",System.Web.HttpUtility.JavaScriptStringEncode(Options.DeleteConfirmationMessage) );
        }

        public override CodeBlock GenActionChanged()
        {
            CodeBlock code = new CodeBlock("DeleteCase", "Delete Case");
            // Starts with case "Delete":. A disabled action gets a not-supported exception as its
            // body, and an enabled one gets a user code region and the code that excludes controls
            // for the delete action. Both end with break;.
            code.Add("case {0}:", Utils.Quote("Delete"));
            if (!ActionIsEnabled)
            {
                code.Add(GetNonSupportedException("Delete"));
            }
            else
            {
                code.AddUser("Delete", "Action Changed : Inside Delete Action");
                code.AddIfNotNull(DataSourceTemplate.GenExcludeTemplateControls(GwAction.Delete));
            }
            code.Add("break;");
            return code;
        }
        #endregion

        public override void InitializeControls(PropertyAction pPropertyAction, bool pShowPrompt)
        {
            base.InitializeControls(pPropertyAction, pShowPrompt);
            // A delete control in a form that is showing filter fields is marked as excluded and
            // is not shown.
            if ((pPropertyAction == PropertyAction.Filter) && (IsInsideForm))
            {
                ControlInfo ci = GetActionControl();
                ci.Excluded = true;
            }
        }

        protected override void AddObjectDataSourceAction(CodeBlock pCodeBlock, string pActionKey)
        {
            #region Input Validation
            if (pCodeBlock == null)
                throw new ArgumentNullException("pCodeBlock");

            if (String.IsNullOrEmpty(pActionKey))
                throw new ArgumentNullException("pActionKey");
            #endregion

            // Calls for other action keys leave the block unchanged. For a data source whose ID is
            // "odsOrders", this writes "odsOrders.Delete();".
            if (pActionKey != ActionKey)
                return;

            string objectDataSource = DataSourceTemplate.ObjectDataSource.ID;

            pCodeBlock.Add(objectDataSource + ".Delete();");
        }
    }
}
