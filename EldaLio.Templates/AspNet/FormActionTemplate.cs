/*
 * Base for actions that open a separate form page, typically from a browse grid. Before
 * generation, InitializeTemplates fills a missing FormItem with the form of a FormTemplate on the
 * same root data object. Generate builds the action control and, in a browse, emits a protected
 * GetFormURL_<key> method. When the control is outside a template, Generate also appends redirect
 * code to its Command handler; controls inside a grid row instead rely on GenRowCommand and a
 * data-bound CommandArgument. Validate reports missing form items, tables without a primary key
 * and browses without selection support.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using Parameter = EldaLio.Framework.Templates.Parameter;

namespace EldaLio.Templates.AspNet
{
    public abstract class FormActionTemplate : BaseActionPropertyTemplate
    {
        /// <summary>
        /// Target form page; it may be filled automatically by InitializeTemplates or GenGetFormURL
        /// when unset.
        /// </summary>
        public abstract BaseItem FormItem { get; set; }

        public FormActionTemplate() {}

        public FormActionTemplate( BaseTemplate pParentTemplate )
            : base( pParentTemplate ) {}

        public override void InitializeTemplates()
        {
            // No lookup happens while the project is loading; otherwise a browse action with no
            // FormItem takes the first matching form, and a failed search leaves it null for
            // Validate to report.
            if( !Project.IsLoading )
            {
                if( FormItemIsRequired && FormItem == null )
                {
                    BaseItem lFound = FindFormItem();
                    if( lFound != null )
                    {
                        FormItem = lFound;
                    }
                }
            }
            base.InitializeTemplates();
        }

        /// <summary>
        /// Scans every FormTemplate in the project and returns the item of the first whose data
        /// source has the same RootObject as this one's, or null; calling it from a form parent or
        /// without a data source throws.
        /// </summary>
        private BaseItem FindFormItem()
        {
            if( IsInsideForm )
            {
                throw new Exception( "The FindForm Item is meant to be used when the Parent is a Browse Template " );
            }
            if( DataSourceTemplate.DataSource == null )
            {
                throw new Exception( "datasource expected" );
            }
            TplInfo info = TemplateFactory.Current.FindInfo( typeof( FormTemplate ) );

            if( info == null )
            {
                throw new Exception( "FormTemplate not found in Template factory" );
            }
            foreach( FormTemplate lform in Project.GetTemplates( info ) )
            {
                if( lform.DataSource.RootObject == DataSourceTemplate.DataSource.RootObject )
                {
                    return lform.Item;
                }
            }
            return null;
        }

        public virtual bool FormItemIsRequired
        {
            get
            {
                // Only browse parents require a form page, which drives URL method generation,
                // redirects and validation warnings.
                if( IsInsideBrowse )
                {
                    return true;
                }
                return false;
            }

        }
        /// <summary>
        /// Lets subclasses turn off binding the per-row CommandArgument to the form URL.
        /// </summary>
        public virtual bool UseCommandArgument
        {
            get
            {
                return true;
            }
        }

        public override ControlInfo GetActionControl()
        {
            ControlInfo ctlActionControl = base.GetActionControl();
            IButtonControl lButtonControl = ( IButtonControl ) ctlActionControl.InnerControl;
            // Outside a grid template, no argument is bound and the Command event is enabled for a
            // generated handler. Inside a template the event is disabled; for browse actions
            // needing a form, CommandArgument is bound to the collection's GetFormURL call for
            // this action so each row carries its URL. In the other inside-template cases any
            // existing binding is cleared.
            if( !ctlActionControl.IsInsideTemplate )
            {
                lButtonControl.CommandArgument = null;
                ctlActionControl.SetEventEnabled( "Command", true );
            }
            else
            {
                ctlActionControl.SetEventEnabled( "Command", false );
                if( IsInsideBrowse && FormItemIsRequired && UseCommandArgument )
                {
                    IDataSourceTemplateCollection lCollection =
                                            DataSourceTemplate as IDataSourceTemplateCollection;
                    SetDataBinding( "CommandArgument", lButtonControl as IDataBindingsAccessor, lCollection.GetFormURLCall( ActionKey) );
                }
                else
                {
                    ClearDataBinding( "CommandArgument", lButtonControl as IDataBindingsAccessor );
                }
            }
            return ctlActionControl;
        }

        protected override void Generate()
        {
            // Invalid templates generate nothing, not even base output.
            if( !IsValid )
            {
                return;
            }
            base.Generate();
            ControlInfo ctlControl = GetActionControl();

            if( IsInsideBrowse && FormItemIsRequired )
            {
                // The URL method is what the row binding and the One-selection command code call.
                GenGetFormURL();
            }
            if( !ctlControl.IsInsideTemplate )
            {
                Method lCommandMethod = ctlControl.GetEvent( "Command" );
                // If the handler doesn't exist yet, the control's events are generated once and
                // the lookup repeated; a second miss throws.
                if( lCommandMethod == null )
                {
                    ctlControl.GenEvents();
                    lCommandMethod = ctlControl.GetEvent( "Command" );
                    if( lCommandMethod == null )
                    {
                        throw new Exception( "Method could not be found. generate again" );
                    }
                }
                // The action's block is appended after whatever the handler already contains.
                lCommandMethod.MethodSource.Add( GetGenCommand( lCommandMethod ) );
            }
        }

        //============================================================
        //============================================Command Action
        //============================================================

        protected virtual CodeBlock GetGenCommand( Method pCommandMethod )
        {
            if( pCommandMethod == null )
            {
                throw new ArgumentNullException( "pCommandMethod" );
            }

            // The generated block is one if-statement keyed on the second handler parameter's
            // CommandName. Example for "Change" with one required selection: if ( e.CommandName ==
            // "Change" ) { user code; null check on the BO property with ShowError and return;
            // data source hook; remember current URL; _url = <DataSource>_GetFormURL_Change(<BO
            // property>); user code; Response.Redirect(_url); }.
            CodeBlock cBlock = new CodeBlock( ActionKey, "Inside Command for Action" + ActionKey );

            cBlock.Add( "if ( {0}.CommandName == {1} ) ", pCommandMethod.Parameters[1].Name, ActionKey.Quote() );
            cBlock.OpenBracket();

            cBlock.AddUser( ActionKey, "Command for Action " + ActionKey );

            if( RequiredSelectedBO == Amount.One )
            {
                cBlock.LineBreak();
                cBlock.AddComment( "Check that there is a selected object/row" );
                cBlock.Add( "if( {0} == null )", DataSourceTemplate.BOPropertyName );
                cBlock.OpenBracket();
                cBlock.Add( "ShowError({0});", Options.MsgNotSelected.Quote() );
                cBlock.Add( "return;" );
                cBlock.CloseBracket();

                AddObjectDataSourceAction( cBlock, ActionKey );
            }
            if( FormItemIsRequired )
            {
                cBlock.Add( "NavigationManager.Current.Add( Request.Url.ToString() ); " );
                string lURLCall = string.Empty;
                // With no selection the URL is a fixed literal from GetFormURL, e.g.
                // "OrderForm.aspx?Action=Insert"; with one it calls the generated URL method on
                // the selected object; multiple selection throws at generation time.
                switch( RequiredSelectedBO )
                {
                    case Amount.None:
                        lURLCall = BaseActionPropertyTemplate.GetFormURL( ActionKey, FormItem ).Quote();
                        break;
                    case Amount.One:
                        lURLCall = string.Format( "{0}_GetFormURL_{1}({2})", DataSourceTemplate.Name, ActionKey, DataSourceTemplate.BOPropertyName );
                        break;
                    case Amount.Multiple:
                        throw new Exception( "Multiple Selection not supported" );
                }
                cBlock.Add( "string _url = {0};", lURLCall );
                cBlock.AddUser( "AdaptURL", "Adapt the URL Command for Action " + ActionKey );
                cBlock.Add( "Response.Redirect(_url);" );
            }

            cBlock.CloseBracket();
            return cBlock;
        }
        /// <summary>
        /// Empty hook called right after the selected-object check in the generated command;
        /// subclasses can add data source code there.
        /// </summary>
        protected virtual void AddObjectDataSourceAction(CodeBlock pCodeBlock, string pActionKey)
        {
            
        }

        //============================================================
        //============================================ GetFormURL
        //============================================================
        protected virtual void GenGetFormURL()
        {
            // Disabled actions get no URL method.
            if( !ActionIsEnabled)
            {
                return;
            }

            if( !FormItemIsRequired )
            {
                throw new Exception( "Method GetFormURL can't be created when the form is not required" );
            }

            // The generated method takes the selected business object (parameter named after the
            // table, typed by the BO class) and returns the form URL as a string.
            Method lCommandMethod = new Method( DataSourceTemplate, "GetFormURL_" + ActionKey );
            lCommandMethod.Accessibility = Accessibility.Protected; // the data bindings of the page call it
            lCommandMethod.NetType = "string";

            DataSource lBO = DataSourceTemplate.DataSource;

            Parameter lBOParam = new Parameter( lBO.Table.Name, DataSourceTemplate.BOClassName, true );

            lCommandMethod.Parameters.Add( lBOParam );

            if( FormItem == null )
            {
                // If no form set,then try to locate one.
                BaseItem lFoundForm = FindFormItem();
                if( lFoundForm != null )
                {
                    FormItem = lFoundForm;
                }
            }

            // With no form found, the method is still generated but throws at run time, matching
            // the warning Validate adds.
            if( FormItem == null )
            {
                lCommandMethod.MethodSource.Add( "throw new Exception(\"Template option FormItem not set , please check template warnings\");" );
            }
            else
            {
                lCommandMethod.MethodSource.Add( DataSourceTemplate.GetFormURL( ActionKey, true, FormItem, lBOParam.Name ) );
                lCommandMethod.MethodSource.Add( "return _url;" );
            }

            cBuilder.Methods.Add( lCommandMethod );
        }

        //============================================================
        //===================================================Row Command
        //============================================================

        public override CodeBlock GenRowCommand( Method pRowCommandMethod )
        {
            // Nothing is emitted when the action is disabled or sits above or below a browse grid
            // (BoundField_ItemTemplate), since CreateActionControl then places the control outside
            // the grid rows.
            if( !ActionIsEnabled )
            {
                return null;
            }
            if( GetDotNetFieldTemplate() == DotNetFieldTemplate.BoundField_ItemTemplate )
            {
                return null;
            }

            CodeBlock cBlock = new CodeBlock( "RowCommand" + ActionKey, "Row Command for Action" + ActionKey );

            cBlock.Add( "if ( {0}.CommandName == {1} ) ", pRowCommandMethod.Parameters[1].Name, ActionKey.Quote() );
            cBlock.OpenBracket();
            cBlock.AddUser( "RowCommand" + ActionKey, "Row Command for Action " + ActionKey );
            if( FormItemIsRequired )
            {
                cBlock.Add( "NavigationManager.Current.Add( Request.Url.ToString() ); " );
                // The redirect target comes from GetURL, by default the row's CommandArgument that
                // GetActionControl binds to the form URL.
                cBlock.Add( "string _url = {0};", GetURL( pRowCommandMethod ) );
                cBlock.AddUser( "URL" + ActionKey, "Row Command for Action " + ActionKey );
                cBlock.Add( "Response.Redirect(_url);" );
            }
            cBlock.CloseBracket();
            return cBlock;
        }

        protected virtual string GetURL( Method pRowCommandMethod )
        {
            // The default reads CommandArgument from the row command handler's second parameter;
            // overrides can build the URL another way.
            return string.Format( "{0}.CommandArgument.ToString()", pRowCommandMethod.Parameters[1].Name );
        }

        //============================================================
        //================================================== Validation
        //============================================================

        public override ValidationResult Validate( bool pRecursive, bool pFullValidation )
        {
            // Adds to the base result only for enabled actions: a missing FormItem is a warning
            // when required, a set FormItem on a table without a primary key is an error, and
            // non-Insert browse actions placed above or below the grid warn when the data source
            // doesn't allow select.
            ValidationResult lresult = base.Validate( pRecursive, pFullValidation );
            if( ActionIsEnabled )
            {
                if( FormItem == null )
                {
                    if( FormItemIsRequired )
                    {
                        lresult.AddWarning( this, "A Form Page is required but no Form Item has been configured. Please Edit the Template to assign a Form Item or remove this Action (" + ActionKey + ")." );
                    }
                }
                else if( DataSourceTemplate.DataSource.Table != null && DataSourceTemplate.DataSource.Table.PrimaryKey == null )
                {
                    lresult.AddError( this, "Form Actions can not be used for Tables without Primary Key (PK is required)." );
                }
                if( IsInsideBrowse && ActionKey != "Insert" && Options.LocationUI_Browse != BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine )
                {
                    if( !DataSourceTemplate.AllowSelect )
                    {
                        lresult.AddWarning( this, string.Format( "The Parent DataSource Template {0} does not include a Select Template and that's needed for the {1} Template to be able to work in mode {2}."
                            , DataSourceTemplate.Name, this.Name, Options.LocationUI_Browse ) );

                    }
                }
            }
            return lresult;
        }
        #region IActionControlsHolder Members

        public override void InitializeControls( PropertyAction pPropertyAction, bool pShowPrompt )
        {
            // Unlike BaseActionPropertyTemplate's override, this one does not call
            // base.InitializeControls; it only builds the action control.
            if( pPropertyAction == PropertyAction.InitializeControls )
            {
                GetActionControl();
            }
        }
        #endregion
    }
}
