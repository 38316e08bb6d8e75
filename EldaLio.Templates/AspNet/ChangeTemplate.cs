/*
 * Change action for a data source page: it names the action "Change", reads its text, tooltip and
 * target form item from ChangeTemplateSymbols, and generates the switch case that switches a
 * single-record form into edit mode.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EldaLio.Framework;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [Template( "Change", "Change Template", "Change", SingleInstance = true, SymbolObjectType = typeof( ChangeTemplateSymbols ), ParentTemplate = typeof( IActionContainerTemplate ), DataEntityType = DataEntityType.DataSource )]
    public class ChangeTemplate : FormActionTemplate
    {
        public ChangeTemplate() {}

        public ChangeTemplate( BaseTemplate pParentTemplate )
            : base( pParentTemplate ) {}

        #region IClickTemplate Members

        protected override ISymbolObject CreateSymbolObject()
        {
            // Supplies the ChangeTemplateSymbols instance that Options reads back with an as-cast,
            // which yields null for any other symbols type.
            return new ChangeTemplateSymbols( Symbols, this );
        }
        public ChangeTemplateSymbols Options
        {
            get
            {
                return SymbolsObject as ChangeTemplateSymbols;
            }
        }
        #endregion

        #region IActionTemplate Members

        public override string ActionKey
        {
            get { return "Change"; }
        }
        public override string ActionToolTip
        {
            get { return Options.ToolTip; }
        }

        public override string ActionText
        {
            get { return Options.ActionText; }
        }
        #endregion

        #region IFormTemplate Members

        public override BaseItem FormItem
        {
            get { return Options.FormItem; }
            set { Options.FormItem=value; }
        }

        #endregion

        #region IBaseTemplate Members

        public override CodeBlock GenActionChanged( )
        {
            // "Change_Dummy" and "Change" fall into the same case; a disabled action emits a
            // NotSupportedException throw instead of edit logic, and every path ends with break.
            CodeBlock lBlock = new CodeBlock( "ChangeCase", "Change Case" );
            lBlock.Add( "case {0}:", "Change_Dummy".Quote() );
            lBlock.Add( "case {0}:", "Change".Quote() );
            if( !ActionIsEnabled)
            {
                lBlock.Add( GetNonSupportedException( "Change" ) );
            }
            else
            {
                // Only non-collection data sources get the mode switch:
                // <PrimaryControl>.ChangeMode( <FormType>Mode.Edit ), with the FormType enum name
                // prefixed to "Mode".
                if( !DataSourceTemplate.IsCollection)
                {
                    FormTemplate lFormTemplate = DataSourceTemplate as FormTemplate;
                    lBlock.Add( " {0}.ChangeMode( {1}Mode.Edit ) ;", lFormTemplate.PrimaryControl.Name ,lFormTemplate.Options.FormType.ToString() );
                }
                lBlock.AddUser( "Change", "Action Changed : Inside Change Action" );
                lBlock.AddIfNotNull( DataSourceTemplate.GenExcludeTemplateControls( GwAction.Change ) );
            }
            lBlock.Add( "break;" );
            return lBlock;
        }



        public override List<IControlInfo> GetControlsForAction( PropertyAction pPropertyAction )
        {
            // Adds nothing; the base list is returned unchanged.
            List<IControlInfo> lControlsinAction = base.GetControlsForAction( pPropertyAction );
            return lControlsinAction;
        }
        #endregion
    }
}
