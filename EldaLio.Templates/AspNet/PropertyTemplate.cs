/*
 * Base for templates that turn a property's designer controls into ASP.NET grid or form markup.
 * GetControlsForAction is the central filter: it maps an action to a .NET template position,
 * checks that the position is enabled, lets the subclass prepare its controls, then collects
 * matching controls from the item in comparer order. GetTemplate, GenCodeBlock, GetValidators and
 * GetTemplatePropertyAsFragments all build on that list, producing HTML, code blocks, validators
 * or placeholder-filled fragments. Title, sort direction, style and inclusion settings are read
 * from the symbol options, and some getters write a default back into them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Properties;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Prg;
using EldaLio.Framework.Services;
using EldaLio.Framework.Ide;
using EldaLio.Utils.SystemCore;
using EldaLio.Framework.Adapters.In;
using EldaLio.Framework.Templates;
using System.Collections;
using EldaLio.Framework;
using System.Web.UI.WebControls;
using System.Web.UI;
using EldaLio.Framework.Helpers;
using EldaLio.Framework.Templates.Validation;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Base class for all the property templates that will generate code to retrieve and update 
    /// or just a pice of code in the spot.
    /// </summary>
    public abstract class PropertyTemplate : BaseDataSourceTemplate, IOrderedTemplate, IBrowsePropertyTemplate
    {
        #region Constructors
        /// <summary>
        /// Default c'tor for deserialization
        /// </summary>
        protected PropertyTemplate()
        {

        }

        /// <summary>
        /// Construct a new instance
        /// </summary>
        /// <param name="pParentTemplate">parent</param>
        public PropertyTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }
        #endregion

        override public bool IsIncludedInGeneration
        {
            get
            {
                // Inclusion comes only from the options, even for a nested template, so the
                // parent's inclusion is not consulted here.
                return Options.IsIncludedInGeneration;
            }
        }

        /// <summary>
        /// True when the property is bound to data
        /// </summary>
        public abstract bool IsBounded { get; }

        /// <summary>
        /// Prepare the controls of the property for the given action
        /// </summary>
        public abstract void InitializeControls(PropertyAction pViewPropertyAction, bool pShowPrompt);

        # region Title


        /// <summary>
        /// Title of the property for properties such as in a grid.
        /// </summary>
        public string Title
        {
            get
            {
                return Options.Title;
            }
        }

        /// <summary>
        /// Calculate the title depending on the Options.TitleIsAutoCalculated property
        /// </summary>
        /// <returns>The title</returns>
        protected virtual string CalculateTitle()
        {
            // In auto mode the template's Name is written into Options.Title before being
            // returned, so the stored title follows the name on every call.
            if (Options.TitleIsAutoCalculated)
                Options.Title = Name;

            return Options.Title;
        }

        # endregion

        #region InsideForm/Browse

        public bool IsInsideForm
        {
            get
            {
                // Defined as the negation of IsInsideBrowse, so exactly one of the two is true for
                // any parent.
                return  !IsInsideBrowse; 
            }
        }

        /// <summary>
        /// Return true when the Parent is a collection
        /// </summary>
        public bool IsInsideBrowse
        {
            get
            {
                // A parent implementing IDataSourceTemplateCollection means browse; anything else,
                // including a null parent, counts as a form.
                return this.ParentTemplate is IDataSourceTemplateCollection;
            }
        }

        public PropertyTemplateSymbols Options
        {
            // Direct cast: throws InvalidCastException if the symbols object is another type,
            // unlike the as-cast in EmptyPropertyTemplate.Options.
            get { return (PropertyTemplateSymbols)SymbolsObject; }
        }

        public DataSourceTemplate DataSourceTemplate
        {
            get {
                // Looks at the parent first, then the grandparent, so a property one container
                // below the data source template still finds it; deeper ancestors are not searched
                // and give null.
                DataSourceTemplate result = ParentTemplate as DataSourceTemplate;
                if (result != null)
                    return result;

                if (ParentTemplate.ParentTemplate != null)
                    result = ParentTemplate.ParentTemplate as DataSourceTemplate;

                return result;
            }
        }
        #endregion


        #region Ordering

        int _order;
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        public abstract bool IsSortable { get; }
        public abstract string GetSortingExpression();

        public virtual string GetSortingDirection()
        {
            // Checks the options flag rather than the IsSortable property, so a subclass's own
            // IsSortable logic does not affect this check.
            if (!Options.IsSortable)
                throw new Exception("Sorting Directoin can't be called when IsSortable is turned OFF");

            // In auto mode Ascending is written back into the options before conversion.
            if (Options.SortDirectionIsAutoCalculated)
                Options.SortDirection = PropertyTemplateSymbols.SortDirectionEnum.Ascending;

            return CnvSortDirection(Options.SortDirection);
        }

        protected string CnvSortDirection(PropertyTemplateSymbols.SortDirectionEnum pDirection)
        {
            // Returns C# source text for generated code, e.g. Descending becomes the string
            // "SortDirection.Descending"; any other value throws.
            switch (pDirection)
            {
                case PropertyTemplateSymbols.SortDirectionEnum.Ascending:
                    return "SortDirection.Ascending";
                case PropertyTemplateSymbols.SortDirectionEnum.Descending:
                    return "SortDirection.Descending";
                default:
                    throw new Exception("Direction " + pDirection + " not found");
            }
        }

        #endregion

        # region Templates

        public abstract bool HasTemplateField { get; }

        /// <summary>
        /// Name of the method that generates the TemplateField
        /// </summary>
        public string TemplateFieldName
        {
            get
            {
                return "TemplateField";
            }
        }

        public abstract TemplateField TemplateField { get; }

        public abstract bool GenEditTemplate { get; }


        public LinkedList<Fragment> GetTemplatePropertyAsFragments(DotNetFieldTemplate pDotNetTemplateName)
        {
            LinkedList<Fragment> result = new LinkedList<Fragment>();
            // An EditItemTemplate request yields an empty list when this template generates no
            // edit template; other positions go on.
            if (!GenEditTemplate && pDotNetTemplateName == DotNetFieldTemplate.EditItemTemplate)
                return result;

            // Positions with no mapped action, such as FilterItemTemplate, return an empty list.
            PropertyAction? propertyAction = GetAction(pDotNetTemplateName);
            if (propertyAction == null)
                return result;

            List<IControlInfo> controlList = GetControlsForAction(propertyAction.Value);
            foreach (IControlInfo control in controlList)
            {
                // HTML is taken without the before/after wrappers because those are injected below
                // as separate placeholder fragments.
                TagParseService tps = new TagParseService(GetHtml(control, false));
                tps.InjectMainTagPlaceHolders(control);

                UCPlaceHolderFragment beforeOpen = tps.FindFragment(TagPosition.BeforeOpen.ToString());
                UCPlaceHolderFragment afterOpen = tps.FindFragment(TagPosition.AfterOpen.ToString());
                UCPlaceHolderFragment insideElementOpen = tps.FindFragment(TagPosition.InsideElementOpen.ToString());
                UCPlaceHolderFragment beforeClose = tps.FindFragment(TagPosition.BeforeClose.ToString());
                UCPlaceHolderFragment afterClose = tps.FindFragment(TagPosition.AfterClose.ToString());
                // All five placeholders must exist after injection; if any is missing the whole
                // call throws rather than returning partial fragments.
                if (beforeOpen == null || afterOpen == null || insideElementOpen == null
                    || beforeClose == null || afterClose == null)
                    throw new Exception("parsing of control failed");

                // Each placeholder receives the item's HTML for that tag position, so the fragment
                // list rebuilds the full control markup in order.
                beforeOpen.Html = UIItem.GetHtmlBeforeOpen(control);
                afterOpen.Html = UIItem.GetHtmlAfterOpen(control);
                insideElementOpen.Html = UIItem.GetHtmlInsideElementOpen(control);
                beforeClose.Html = UIItem.GetHtmlBeforeClose(control);
                afterClose.Html = UIItem.GetHtmlAfterClose(control);

                // Fragments of successive controls are appended in the sorted control order,
                // giving one flat list.
                foreach (Fragment r in tps.Fragments)
                {
                    result.AddLast(r);
                }
            }

            return result;
        }

        private PropertyAction? GetAction(DotNetFieldTemplate templatePosition)
        {
            // Several positions share one action, so the mapping is not reversible:
            // GetDotNetTemplatePosition(EditAble) gives back EditItemTemplate only.
            switch (templatePosition)
            {
                case DotNetFieldTemplate.EditItemTemplate:
                case DotNetFieldTemplate.TemplateField: // save
                case DotNetFieldTemplate.Button: // cancel
                    return PropertyAction.EditAble;
                case DotNetFieldTemplate.ItemTemplate:
                case DotNetFieldTemplate.BoundField_Form: // the actions in a form or a grid's row
                case DotNetFieldTemplate.ImageType: // go back
                    return PropertyAction.ShowReadonly;
                case DotNetFieldTemplate.HeaderTemplate:
                    return PropertyAction.Header;
                case DotNetFieldTemplate.FooterTemplate:
                    return PropertyAction.Footer;
                default:
                    // Unmapped positions, FilterItemTemplate among them, give null, which callers
                    // treat as not enabled or not matching.
                    return null;
            }
        }

        /// <summary>
        /// Either generated items with the give action, or return an enumeration of empty strings.
        /// </summary>
        /// <param name="pAction">pAction used for selection the containing items.</param>
        /// <returns>Either items or an array of empty strings</returns>
        public List<IControlInfo> GetControlsForAction(GwAction pAction)
        {
            // Maps through the base GetPropertyAction, e.g. GwAction.Insert becomes EditAble and
            // GwAction.Delete becomes ShowReadonly; unknown actions throw.
            return GetControlsForAction(GetPropertyAction(pAction));
        }

        /// <summary>
        /// Either generated items with the give propertyAction, or return an empty enumeration.
        /// </summary>
        /// <param name="pAction">PropertyAction used for selection the containing items.</param>
        /// <returns>Either items or an array of empty strings</returns>
        public virtual List<IControlInfo> GetControlsForAction(PropertyAction pPropertyAction)
        {
            // Every early exit returns a fresh empty list, never null, so callers can iterate
            // without a null check.
            if (!IsIncludedInGeneration)
                return new List<IControlInfo>();

            // && binds tighter than ||: EmptyTemplate always returns empty, Filter only when
            // bound. An unbound Filter request still ends empty, since FilterItemTemplate has no
            // action and IsDotNetTemplateEnabled rejects it.
            if (IsBounded && pPropertyAction == PropertyAction.Filter || pPropertyAction == PropertyAction.EmptyTemplate)
                return new List<IControlInfo>();


            // Actions other than the five handled by GetDotNetTemplatePosition throw
            // NotImplementedException here.
            DotNetFieldTemplate dotNetTemplatePosition = GetDotNetTemplatePosition(pPropertyAction);
            if (!IsDotNetTemplateEnabled(dotNetTemplatePosition))
                return new List<IControlInfo>();


            // Runs before UIItem.Controls is scanned, so whatever the subclass sets up for this
            // action is seen by the scan.
            InitializeControls(pPropertyAction, this.DataSourceTemplate.ShowPrompt);

            //1.- create a list with controls
            List<IControlInfo> controls = new List<IControlInfo>();
            foreach (IControlInfo ci in UIItem.Controls)
                AddControl(controls, ci, pPropertyAction);

            // Sorted with ControlInfoOrderComparer so the output order does not follow the order
            // in which the item stores its controls.
            controls.Sort(new ControlInfoOrderComparer());

            return controls;
        }

        private void AddControl(List<IControlInfo> pControls, IControlInfo pControlInfo, PropertyAction pPropertyAction)
        {
            if (pControlInfo == null)
                throw new ArgumentNullException("pControlInfo");

            // Filters in sequence: the position key must map to this action, and the control must
            // not be excluded, not be a filter-row control and not be listed already.
            if (!HasAction(pControlInfo.PositionKey, pPropertyAction))
                return;

            if (pControlInfo.Excluded)
                return;

            if (pControlInfo.PositionKey == DotNetFieldTemplate.FilterItemTemplate.ToString())
                return;

            if (pControls.Contains(pControlInfo))
                return;

            // Kept only if its parent control is the data source template's primary control and
            // HasChildOrEquals accepts its owner template; failing either test drops it.
            bool isAttachedToPrimariKey = pControlInfo.ParentControlID ==
                this.DataSourceTemplate.PrimaryControl.ID;
            if (!isAttachedToPrimariKey || !HasChildOrEquals(pControlInfo.OwnerTemplate))
                return;

            pControls.Add(pControlInfo);
        }

        private bool HasAction(string pTemplatePosition, PropertyAction pPropertyAction)
        {
            // Empty keys and keys unknown to DotNetFieldTemplateUtil.LookupByString count as
            // having no action. Example: a key mapped to ItemTemplate gives ShowReadonly, so it
            // matches only a ShowReadonly request.
            if (string.IsNullOrEmpty(pTemplatePosition))
                return false;

            if (!DotNetFieldTemplateUtil.LookupByString.ContainsKey(pTemplatePosition))
                return false;

            DotNetFieldTemplate templatePosition = DotNetFieldTemplateUtil.LookupByString[pTemplatePosition];

            PropertyAction? propertyAction = GetAction(templatePosition);
            if (propertyAction == null)
                return false;

            if (propertyAction.Value != pPropertyAction)
                return false;

            return true;
        }

        public DotNetFieldTemplate GetDotNetTemplatePosition(PropertyAction pPropertyAction)
        {
            // Reverse of GetAction for the five actions handled here; any other value throws.
            switch (pPropertyAction)
            {
                case PropertyAction.ShowReadonly:
                    return DotNetFieldTemplate.ItemTemplate;
                case PropertyAction.EditAble:
                    return DotNetFieldTemplate.EditItemTemplate;
                case PropertyAction.Footer:
                    return DotNetFieldTemplate.FooterTemplate;
                case PropertyAction.Header:
                    return DotNetFieldTemplate.HeaderTemplate;
                case PropertyAction.Filter:
                    return DotNetFieldTemplate.FilterItemTemplate;
                default:
                    throw new NotImplementedException();
            }
        }

        public virtual bool IsDotNetTemplateEnabled(DotNetFieldTemplate pDotNetTemplate)
        {
            // Enabled requires a mapped action, inclusion in the options, no EditAble on a
            // read-only data source, and neither Header nor Footer; so only read-only positions
            // and, when the source is writable, edit positions pass.
            PropertyAction? action = GetAction(pDotNetTemplate);
            if (action == null)
                return false;

            if (!Options.IsIncludedInGeneration)
                return false;

            if (action.Value == PropertyAction.EditAble
                && this.DataSourceTemplate.IsReadOnly)
                return false;
            if (action.Value == PropertyAction.Header)
                return false;
            if (action.Value == PropertyAction.Footer)
                return false;

            return true;
        }

        public virtual IEnumerable<IControlInfo> GetValidators(GwAction pAction)
        {
            List<IControlInfo> result = new List<IControlInfo>();
            foreach (IControlInfo customControl in GetControlsForAction(pAction))
            {
                if (customControl.Excluded)
                    continue;

                // Keeps only controls whose inner control derives from ASP.NET's BaseValidator.
                if (customControl.InnerControl is BaseValidator)
                    result.Add(customControl);
            }

            return result;
        }

        # region Template Creation

        /// <summary>
        /// create a new template
        /// </summary>
        /// <param name="pAction">pAction used to select relevant items from UIITem.</param>
        /// <param name="pShowPrompt">indicate if control should show prompt when empty</param>
        /// <returns>constructed template</returns>
        protected virtual TemplateBuilder GetTemplate(PropertyAction pAction, bool pShowPrompt)
        {
            TemplateBuilder templateBuilder = new TemplateBuilder();

            StringBuilder sb = new StringBuilder(" ");// 1 space so that at design time the property is visible


            // Each control is wrapped with the item's before-open and after-close HTML, unlike the
            // fragment path, and appended after the leading space.
            List<IControlInfo> controls = GetControlsForAction(pAction);
            foreach (IControlInfo control in controls)
            {
                string html = GetHtml(control, true);
                sb.Append(html);
            }

            templateBuilder.SetTagInnerText(sb.ToString());
            return templateBuilder;
        }

        #endregion // Template Creation

        #endregion // Template

        #region Presentation


        /// <summary>
        /// Generates an HTML that will be inlined in the page.
        /// </summary>
        /// <param name="pAction">GwAction of for selection to and from HTML Controls.</param>
        /// <param name="pShowPrompt">indicate if control should show prompt when empty</param>
        /// <returns>Generated html</returns>
        public virtual CodeBlock GetHTML(PropertyAction pAction, bool pShowPrompt)
        {
            // pShowPrompt is not used; the block depends only on the action.
            return GenCodeBlock(pAction);
        }

        private string GetHtml(IControlInfo pCustomControl, bool withHtmlBeforeAndAfter)
        {
            if (pCustomControl == null)
                throw new ArgumentNullException("pCustomControl");

            string html = FragmentConverter.GetHtml(pCustomControl);
            // Wrappers are added only on request; the fragment path passes false because it fills
            // those positions itself.
            if (withHtmlBeforeAndAfter)
                html = UIItem.GetHtmlBeforeOpen(pCustomControl) + html + UIItem.GetHtmlAfterClose(pCustomControl);

            // The $$$ReplaceMeByNull$$$ marker is removed so it never appears in the returned
            // HTML.
            if (html.Contains("$$$ReplaceMeByNull$$$"))
                html = html.Replace("$$$ReplaceMeByNull$$$", "");

            return html;
        }

        protected virtual CodeBlock GenCodeBlock(PropertyAction pPropertyAction)
        {
            CodeBlock block = new CodeBlock("Controls", "Controls inside Template");
            foreach (IControlInfo cer in GetControlsForAction(pPropertyAction))
            {
                // Excluded controls are skipped, and conversions that return null are dropped by
                // AddIfNotNull.
                if (!cer.Excluded)
                    block.AddIfNotNull(cer.Convert());
            }

            return block;
        }

        #endregion // Presentation

        #region Validation

        public override KeyRequirement KeyRequirement
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        #endregion

        /// <summary>
        /// Configure the Item Stylesheet
        /// </summary>
        /// <param name="pTemplateField">pTemplateField to which to apply style</param>
        protected virtual void ConfigureItemStlye(TemplateField pTemplateField)
        {
            // Returns before the null check when item style is off, so a null field only throws
            // when styling is enabled.
            if (!Options.GenItemStyle)
                return;

            if (pTemplateField == null)
                throw new ArgumentNullException("pTemplateField");

            // Only collection data sources get styling; otherwise the field is left unchanged.
            if (!DataSourceTemplate.IsCollection)
                return;

            pTemplateField.ItemStyle.VerticalAlign = GetVerticalAllignment();
            pTemplateField.ItemStyle.HorizontalAlign = GetHorizontalAllignment();
            pTemplateField.ItemStyle.Wrap = Options.Wrap;

            // Header and footer copy the item's alignment so the whole column is aligned the same
            // way.
            pTemplateField.HeaderStyle.VerticalAlign = pTemplateField.ItemStyle.VerticalAlign;
            pTemplateField.FooterStyle.VerticalAlign = pTemplateField.ItemStyle.VerticalAlign;
            pTemplateField.HeaderStyle.HorizontalAlign = pTemplateField.ItemStyle.HorizontalAlign;
            pTemplateField.FooterStyle.HorizontalAlign = pTemplateField.ItemStyle.HorizontalAlign;
        }


        private VerticalAlign GetVerticalAllignment()
        {
            // Matches on the option value's name, e.g. a value named Middle gives
            // VerticalAlign.Middle; any other name throws ArgumentOutOfRangeException.
            switch (Options.StyleVerticalAllign.ToString())
            {
                case "Middle":
                    return VerticalAlign.Middle;
                case "Bottom":
                    return VerticalAlign.Bottom;
                case "Top":
                    return VerticalAlign.Top;
                case "NotSet":
                    return VerticalAlign.NotSet;
                default:
                    throw new ArgumentOutOfRangeException("Unknown Value : " + Options.StyleVerticalAllign);
            }
        }

        private HorizontalAlign GetHorizontalAllignment()
        {
            // Same name-based matching as the vertical case, over Center, Justify, Left, Right and
            // NotSet.
            switch (Options.StyleHorizontalAllign.ToString())
            {
                case "Center":
                    return HorizontalAlign.Center;
                case "Justify":
                    return HorizontalAlign.Justify;
                case "Left":
                    return HorizontalAlign.Left;
                case "Right":
                    return HorizontalAlign.Right;
                case "NotSet":
                    return HorizontalAlign.NotSet;
                default:
                    throw new ArgumentOutOfRangeException("Unknown Value : " + Options.StyleHorizontalAllign);
            }
        }

        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult result = base.Validate(pRecursive, pFullValidation);

            // Adds a warning, not an error, when manual sorting is chosen but the expression is
            // blank.
            if (IsSortable && !Options.SortingExpressionIsAutoCalculated
                && string.IsNullOrEmpty(Options.SortingExpression))
                result.AddWarning(this, "The Sort Expression is empty. If you want the property not to be sortable use the IsSortable checkbox in the Templates.");
            return result;
        }
    }
}
