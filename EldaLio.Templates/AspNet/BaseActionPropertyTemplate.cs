/*
 * Base for generator templates that add one action control (link, image button or button) to a
 * data source page. The control can sit inside a form, in each row of a browse grid, or above or
 * below the grid. Subclasses supply the action key, text, tooltip and the generated case and
 * row-command code. This class turns the Options symbols into a configured control.
 * GetActionControl builds it through CreateActionControl, which takes the control type from
 * ActionColumnType, the field template from the page context, and the parent and order from the
 * browse location. Helpers emit C# snippets for unsupported actions and form URLs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [Template("BaseAction Property", "Base Action Property Template", "Action", SingleInstance = false, SymbolObjectType = typeof(BaseActionPropertyTemplateSymbols), ParentTemplate = typeof(DataSourceTemplate), DataEntityType = DataEntityType.DataSourceAndTable)]
    public abstract class BaseActionPropertyTemplate : EmptyPropertyTemplate, IActionTemplate
    {
        public abstract string ActionToolTip { get; }
        public abstract string ActionText { get; }
        /// <summary>
        /// Subclasses return the generated switch case that runs when the page's action changes;
        /// ChangeTemplate's version emits case labels and ends with break.
        /// </summary>
        public abstract CodeBlock GenActionChanged();
        /// <summary>
        /// Returns code for the grid's row command handler, or null when there is nothing to add
        /// (see FormActionTemplate).
        /// </summary>
        public abstract CodeBlock GenRowCommand( Method pRowCommandMethod );

        #region Constructors

        public BaseActionPropertyTemplate()
        { }

        public BaseActionPropertyTemplate( BaseTemplate pParentTemplate )
            : base( pParentTemplate ) {}

        #endregion

        #region Public Methods

        /// <summary>
        /// With auto-calculated titles the title is overwritten on every call: ActionText when
        /// UseActionTextAsTitleForBrowse is set, otherwise an empty string; a manual title is
        /// returned as stored.
        /// </summary>
        protected override string CalculateTitle()
        {
            if( Options. TitleIsAutoCalculated ) 
            {
                if(Options.UseActionTextAsTitleForBrowse)
                {
                    Options.Title = ActionText;
                }
                else
                {
                    Options.Title = string.Empty;
                }
               
            }
            return Options.Title;
        }
        /// <summary>
        /// Action columns hold buttons rather than data, so they are never offered for sorting.
        /// </summary>
        public override bool IsSortable
        {
            get { return false;}
        }

        /// <summary>
        /// Number of selected objects the action needs; with the default of One, FormActionTemplate
        /// emits a null check on the selected object and builds the URL from it, while None gives a
        /// fixed URL.
        /// </summary>
        public virtual Amount RequiredSelectedBO
        {
            get
            {
                return Amount.One;
            }
        }
        #endregion

        #region Abstract

        /// <summary>
        /// Used for the control key ("Btn" + key), the CommandName, the image file name and the
        /// generated case and command checks; ChangeTemplate returns "Change".
        /// </summary>
        public abstract string ActionKey { get; }
        #endregion

        //==================================================================
        //============================================= Out of Generic Stuff
        //==================================================================

        #region Action Properties


        public override bool HasTemplateField
        {
            get
            {
                // In a browse with the action placed above or below the grid, the control sits
                // outside the grid rather than in a column, so no template field is produced;
                // otherwise a field exists only when the template is included and the action
                // enabled.
                if( IsInsideBrowse &&  GetLocationUI_Browse!= BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine )
                {
                    return false;
                }
                return Options.IsIncludedInGeneration && ActionIsEnabled;
            }
        }
        public BaseActionPropertyTemplateSymbols Options
        {
            get
            {
                // A direct cast, so it throws InvalidCastException if SymbolsObject is of an
                // unrelated type.
                return ( BaseActionPropertyTemplateSymbols ) SymbolsObject;
            }
        }

        #endregion

        #region Action Control
        public override void InitializeControls( PropertyAction pViewPropertyAction, bool pShowPrompt )
        {
            // On the InitializeControls action the action control is built before the base
            // initialization runs.
            if( pViewPropertyAction == PropertyAction.InitializeControls )
            {
                GetActionControl();
            }
            base.InitializeControls( pViewPropertyAction, pShowPrompt );
        }
        public virtual ControlInfo GetActionControl()
        {
            // Builds the control keyed "Btn" + ActionKey, e.g. "BtnChange"; a null result throws
            // before any property is set.
            ControlInfo ctlControl = CreateActionControl( "Btn" + ActionKey );

            if( ctlControl == null )
            {
                throw new ArgumentNullException( "Control could not be created for Action:" + ActionKey );
            }
            // The cast relies on every type from GetActionColumnControlType implementing
            // IButtonControl, which LinkButton, ImageButton and Button do; CommandName is what
            // generated handlers compare against.
            IButtonControl lIButtonControl = ( IButtonControl ) ctlControl.InnerControl;
            lIButtonControl.CommandName = ActionKey;
            lIButtonControl.Text = ActionText;
            ( ctlControl.InnerControl as WebControl ).ToolTip = ActionToolTip;

            // Only image buttons get an image: ActionKey + ".gif" resolved through the page theme,
            // e.g. "Change.gif".
            if( ctlControl.InnerControl is ImageButton )
            {
                ( ctlControl.InnerControl as ImageButton ).ImageUrl = PageTemplate.GetThemedImagePath( ActionKey + ".gif", true );
            }
            return ctlControl;
        }

        /// <summary>
        /// Defaults to inclusion in generation; it gates HasTemplateField here and the generated
        /// code and validation in FormActionTemplate.
        /// </summary>
        public virtual bool ActionIsEnabled
        {
            get
            {
                return IsIncludedInGeneration;
            }
        }
        #endregion

        #region Control creation

        protected ControlInfo CreateActionControl( string pControlKey )
        {
            if( String.IsNullOrEmpty( pControlKey ) )
            {
                throw new ArgumentNullException( "pControlKey" );
            }

            DotNetFieldTemplate lDotNetTemplateField = GetDotNetFieldTemplate();

            return CreateActionControl( pControlKey, lDotNetTemplateField );
        }

        protected ControlInfo CreateActionControl( string pControlKey, DotNetFieldTemplate pDotNetTemplateField )
        {
            if( string.IsNullOrEmpty( pControlKey ) )
            {
                throw new ArgumentNullException( "pControlKey" );
            }

            // The control type follows ActionColumnType (Hyperlink gives LinkButton, Image gives
            // ImageButton, Button gives Button), and the key is passed as both of the control's
            // name arguments.
            ControlInfo ctl = CreateControl( GetActionColumnControlType(), pControlKey, pControlKey, pDotNetTemplateField.ToString(), true );

            // Above/Below placement in a browse detaches the control from the grid: it moves under
            // the page's default parent with no position key, is not excluded, and is ordered next
            // to the grid. Inline or form placement keeps it under the data source's primary
            // control.
            if( IsInsideBrowse && GetLocationUI_Browse != BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine )
            {
                ctl.PositionKey = "";
                ctl.ParentControl = PageTemplate.DefaultParentControl;
                ctl.Excluded = false;
                SetOrder( ctl );
            }
            else
            {
                ctl.ParentControl = DataSourceTemplate.PrimaryControl;
            }

            return ctl;
        }

        /// <summary>
        /// Overridable source of the browse placement; CreateActionControl, HasTemplateField and
        /// SetOrder read it, while GetDotNetFieldTemplate reads Options.LocationUI_Browse directly.
        /// </summary>
        protected virtual BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum GetLocationUI_Browse
        {
            get
            {
                return Options.LocationUI_Browse;
            }
        }

        /// <summary>
        /// Positions a control next to the data source's primary control by Order, only when Order
        /// is still -1. Example: primary Order 5 gives 4 for Above and 6 for Below; InLine leaves
        /// the order alone and any other value throws.
        /// </summary>
        private void SetOrder( ControlInfo pControlInfo )
        {
            if( pControlInfo == null )
            {
                throw new ArgumentNullException( "pControlInfo" );
            }

            if( pControlInfo.IsInsideTemplate )
            {
                throw new Exception( "This needs only to be used for control that are outside the container" );
            }

            // CreateActionControl clears PositionKey before calling, so this early return only
            // applies to other callers.
            if( !String.IsNullOrEmpty( pControlInfo.PositionKey ) )
            {
                return; // not used if PositionKey specified
            }

            switch( GetLocationUI_Browse )
            {
                case BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.Above:
                    if( pControlInfo.Order == -1 )
                    {
                        pControlInfo.Order = DataSourceTemplate.PrimaryControl.Order - 1;
                    }
                    break;
                case BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.Below:
                    if( pControlInfo.Order == -1 )
                    {
                        pControlInfo.Order = DataSourceTemplate.PrimaryControl.Order + 1;
                    }
                    break;
                case BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine:
                    break;
                default:
                    throw new Exception( "Unknown Location:" + Options.LocationUI_Browse );

            }
        }

        /// <summary>
        /// Form pages and inline browse actions use BoundField_Form; browse actions above or below
        /// the grid use BoundField_ItemTemplate, which makes FormActionTemplate.GenRowCommand
        /// return null. Any other parent throws NotSupportedException.
        /// </summary>
        protected virtual DotNetFieldTemplate GetDotNetFieldTemplate()
        {
            if( IsInsideForm )
            {
                return DotNetFieldTemplate.BoundField_Form;
            }
            if( IsInsideBrowse )
            {
                if( Options.LocationUI_Browse == BaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine )
                {
                    return DotNetFieldTemplate.BoundField_Form;
                }
                else
                {
                    return DotNetFieldTemplate.BoundField_ItemTemplate;
                }
            }
            throw new NotSupportedException();
        }

        protected virtual Type GetActionColumnControlType()
        {
            switch( Options.ActionColumnType )
            {
                case BaseActionPropertyTemplateSymbols.ActionColumnTypeEnum.Hyperlink:
                    return typeof( LinkButton );
                case BaseActionPropertyTemplateSymbols.ActionColumnTypeEnum.Image:
                    return typeof( ImageButton );
                case BaseActionPropertyTemplateSymbols.ActionColumnTypeEnum.Button:
                    return typeof( Button );
                default:
                    throw new Exception( "Template Bug. Case " + Options.ActionColumnType + " not covered" );
            }
        }

        #endregion

        #region Misc
        protected virtual string GetNonSupportedException( string pActionName, string pAction )
        {
            if( string.IsNullOrEmpty( pAction ) )
            {
                throw new ArgumentNullException( "pAction" );
            }
            if( string.IsNullOrEmpty( pActionName ) )
            {
                throw new ArgumentNullException( "pActionName" );
            }

            // Emits one generated guard statement. Example: pActionName "action" and pAction
            // "Delete" give if ( action == "Delete" ) followed by the throw from the one-argument
            // overload.
            return String.Format( "if ( {0} == {1} ) {2} ;", pActionName, pAction.Quote(), GetNonSupportedException( pAction ) );
        }

        protected virtual string GetNonSupportedException( string pAction )
        {
            if( string.IsNullOrEmpty( pAction ) )
            {
                throw new ArgumentNullException( "pAction" );
            }

            // ActionNonSupportedMsg is a format string whose {0} receives the action name; the
            // result is quoted so it becomes a literal inside the generated throw.
            string msg = String.Format( DataSourceTemplate.Options.ActionNonSupportedMsg, pAction ).Quote();
            return String.Format( "throw new NotSupportedException({0});", msg );
        }

        /// <summary>
        /// Builds a relative page URL from the item's name. Example: item "OrderForm" and action
        /// "Change" give OrderForm.aspx?Action=Change; a null item yields the literal "Unknown"
        /// instead of throwing.
        /// </summary>
        protected static string GetFormURL( string pAction, BaseItem pItem )
        {
            if( string.IsNullOrEmpty( pAction ) )
            {
                throw new ArgumentNullException( "pAction" );
            }

            if( pItem == null )
            {
                return "Unknown";
            }
            string url = pItem.Name + ".aspx?Action=" + pAction;
            return url;
        }

        protected TemplateBuilder GetBasicTemplate( ControlInfo pControl )
        {
            if( pControl == null )
            {
                throw new ArgumentNullException( "pControl" );
            }
            // Starts from the data source template's empty template and sets the control's
            // converted source as the tag's inner text.
            var lTemplate = DataSourceTemplate.GetEmptyTemplate();
            var code = pControl.Convert();
            lTemplate.SetTagInnerText( code.Source );
            return lTemplate;
        }
        #endregion
    }

}
