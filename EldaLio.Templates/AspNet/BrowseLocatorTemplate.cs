/*
 * Generates an ASP.NET search box for a parent browse template: a label, a text box and a link,
 * image or plain button, with the button kind taken from the ControlType option. The work runs in
 * phases. CreateControls builds the three control descriptions. PreGenerate fills in their texts.
 * Generate emits a public Get{Browse}LocatorFilter method returning an NHibernate ICriterion, plus
 * a click handler and code added to the browse's filtering and sorting blocks. PostGenerate may
 * add a line break after the button. The emitted filter switches on the grid's current sort
 * expression, so a search applies only to the column currently sorted on, and per-column
 * ColumnLocator rules override type-based defaults.
 */
using System;

using EldaLio.Framework;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DBRepository;
using EldaLio.Templates.Utils;


using System.Web.UI;
using System.Web.UI.WebControls;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// The attribute allows several instances, but IsValidContext at the bottom of the class
    /// refuses a second locator under the same browse.
    /// </summary>
    [Template("BrowseLocator", "Browse Locator Template", 
               "BrowseLocator", SymbolObjectType = typeof(BrowseLocatorTemplateSymbols),
               SingleInstance = false, ParentTemplate = typeof(BrowseTemplate) )]
	public class BrowseLocatorTemplate : ControlTemplate
	{
		public BrowseLocatorTemplate()
		{
		}

		/// <summary>
		/// Passes the owning browse to the base constructor; the Browse property below reads the
		/// parent back through ParentTemplate.
		/// </summary>
		public BrowseLocatorTemplate( BrowseTemplate pBrowse)
            : base( pBrowse )
		{
		}

        /// <summary>
        /// Holds the description of the search button. Its concrete control type is picked by
        /// GetLocatorControlType during CreateControls, so it stays null until that method has run.
        /// </summary>
        private ControlInfo _locButtonInfo;
        /// <summary>
        /// Hides the base property with a cast to BasePageTemplate; SetButtonText needs it for the
        /// themed image path, and the cast throws if the page template is of another type.
        /// </summary>
        public new BasePageTemplate PageTemplate { get { return (BasePageTemplate)base.PageTemplate; } }
        private ControlInfo _locEntryInfo;
        private ControlInfo _locLabelInfo;

        /// <summary>
        /// An Order of -1 means the control has no position yet, and only then do the defaults 1, 2
        /// and 3 place the label, text box and button in that sequence. A position that is already
        /// set is kept.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            _locLabelInfo = CreateControl(typeof(Label), "SearchLabel");
            if (_locLabelInfo.Order == -1)
                _locLabelInfo.Order = 1;

            // Text is excluded on the label, the text box and non-image buttons; ConfigureLocator
            // assigns these texts from the options instead.
            _locLabelInfo.ExcludeProperty("Text");

            _locEntryInfo = CreateControl(typeof(TextBox), "SearchText");
            if (_locEntryInfo.Order == -1) 
                _locEntryInfo.Order = 2;

            _locEntryInfo.ExcludeProperty("Text");

            // Throws NotSupportedException for an unknown ControlType value, which aborts control
            // creation before the button exists.
            Type LocatorControlType = GetLocatorControlType();
            _locButtonInfo = CreateControl(LocatorControlType, "SearchBtn");            
            if (_locButtonInfo.Order == -1) 
                _locButtonInfo.Order = 3;

            // An image button shows its caption through AlternateText (see SetButtonText), so Text
            // stays included only for that type.
            if ( LocatorControlType != typeof(ImageButton) )
            {
                _locButtonInfo.ExcludeProperty("Text");
            }

            // LinkButton, ImageButton and Button all implement IButtonControl. Turning off
            // CausesValidation keeps a search click from firing the page's validators.
            IButtonControl btn = _locButtonInfo.InnerControl as IButtonControl;
            if ( btn != null)
                btn.CausesValidation = false;
        }

        /// <summary>
        /// Maps the ControlType option to a Web control type: Hyperlink gives LinkButton, Image
        /// gives ImageButton, Button gives Button.
        /// </summary>
        private Type GetLocatorControlType()
        {
            switch (Options.ControlType)
            {
                case BrowseLocatorTemplateSymbols.ControlTypeEnum.Hyperlink:
                    return typeof(LinkButton); 
                case BrowseLocatorTemplateSymbols.ControlTypeEnum.Image:
                    return typeof(ImageButton); 
                case BrowseLocatorTemplateSymbols.ControlTypeEnum.Button:
                    return typeof(Button); 
                default:
                    throw new NotSupportedException("Control Type :" + Options.ControlType + " not found"); 
            }

        }

        /// <summary>
        /// Name of the local variable that holds the ICriterion in the emitted filter method and in
        /// the filter code produced by GetNHibernateExpression.
        /// </summary>
        public string FilterField
        {
            get { return Framework.Utils.GetFieldName("filter"); }
        }

        /// <summary>
        /// Name of the local variable in the emitted filter method that holds the grid's
        /// SortExpression used by the switch.
        /// </summary>
        public string CurrentSortField
        {
            get { return Framework.Utils.GetFieldName("currentSort"); }
        }

        /// <summary>
        /// Returns null when the parent is not a BrowseTemplate. The generation steps below
        /// dereference it without a check, so they rely on IsValidContext having been satisfied.
        /// </summary>
        public BrowseTemplate Browse
        {
            get
            {
                return (this.ParentTemplate as BrowseTemplate);
            }
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new BrowseLocatorTemplateSymbols(Symbols, this);
        }

        public BrowseLocatorTemplateSymbols Options
        {
            get
            {
                return SymbolsObject as BrowseLocatorTemplateSymbols;
            }
        }

        /// <summary>
        /// Texts are configured after base pre-generation, once CreateControls has produced the
        /// label, text box and button.
        /// </summary>
        protected override void PreGenerate()
        {
            base.PreGenerate();
            ConfigureLocator();
        }

        /// <summary>
        /// An invalid template emits nothing: no filter method, no click handler and no changes to
        /// the browse's code blocks.
        /// </summary>
        protected override void Generate()
        {
            if (!IsValid)
                return;

           GenLocatorMethods();
           base.Generate();
        }

        /// <summary>
        /// Adds a &lt;BR&gt; after the button's closing tag only when AddExtraBreak is on and
        /// HtmlBetween has no "&lt;BR" in any letter case. For example, an HtmlBetween of
        /// "&lt;br/&gt;" matches, so no second break is written. Any HTML already after the close
        /// tag is kept behind the new break.
        /// </summary>
        protected override void PostGenerate()
        {
            base.PostGenerate();
            
            if (Options.AddExtraBreak && _locButtonInfo.HtmlBetween.IndexOf("<BR", StringComparison.InvariantCultureIgnoreCase) <= -1)
            {
                string prevCloseHtml = UIItem.GetHtmlAfterClose(_locButtonInfo);
                UIItem.SetHtmlAfterClose(_locButtonInfo, "<BR>" + prevCloseHtml);
            }
        }

        /// <summary>
        /// The namespace reference makes ICriterion resolvable in the generated page. For a browse
        /// named Orders, the method is GetOrdersLocatorFilter, and the filtering block calls it
        /// under the same name.
        /// </summary>
        private void GenLocatorMethods()
        {
            cBuilder.NameSpaces.Add(new NameSpace("NHibernate.Expression", "NHibernate", NHibernateUtils.DefaultBinPath()));

            string methodName = string.Format("Get{0}LocatorFilter", Browse.Name);
            cBuilder.Methods.Add( GetLocatorFilterDataSource(methodName) );

            //Adding the locator button click
            Method LocatorButtonMethod = CreateMethod(_locButtonInfo, "Click", "EventArgs", "EventHandler");
            // The click handler only rebinds the browse's primary control, so the next data fetch
            // runs the filtering code added below with the current search text.
            LocatorButtonMethod.MethodSource.Add("{0}.DataBind();", Browse.PrimaryControl.Name);

            //*Modifying the data source filtering
            CodeBlock filteringSource = Browse.AtDataSourceFiltering;

            // The local variable is named after the table. When the locator method returns null
            // (empty box, unmatched column or parse error), nothing is added to the browse's
            // filter list.
            string filterMethodName = Framework.Utils.GetFieldName(Browse.DataSource.Table.Name) + "LocatorFilter";
            filteringSource.Add(" ICriterion {0} = this.Get{1}LocatorFilter();", filterMethodName, Browse.Name);
            filteringSource.Add("if ( {0} != null ) ", filterMethodName);
            filteringSource.OpenBracket();
            filteringSource.Add("{0}.Add({1});", Browse.FiltersField, filterMethodName);
            filteringSource.CloseBracket();
            filteringSource.LineBreak();

            //*Modifying the OnDataSourceSorting
            if (Browse.Options.UseSorting)
            {
                Browse.AtDataSourceSorting.LineBreak();
                Browse.AtDataSourceSorting.AddComment("Clears the Search TextBox when Browse Sorts");
                Browse.AtDataSourceSorting.Add("{0}.Text = string.Empty;", _locEntryInfo.InnerControl.ID);
            }
        }

        /// <summary>
        /// Returns null when the control is not a Label or has not been created yet.
        /// </summary>
        private Label LocLabel
        {
            get { return _locLabelInfo.InnerControl as Label; }
        }
        
        private TextBox LocEntryBox
        {
            get { return _locEntryInfo.InnerControl as TextBox; }
        }

        /// <summary>
        /// The label shows BtnLabel. SetButtonText is called first with BtnLabel and then with
        /// BtnText, so BtnText is what the button ends up with. The text box starts empty.
        /// </summary>
        private void ConfigureLocator()
        {
            LocLabel.Text = Options.BtnLabel;

            SetButtonText(Options.BtnLabel);

            LocEntryBox.Text = string.Empty;
            SetButtonText(Options.BtnText);
        }

        /// <summary>
        /// For an image button, the caption goes to AlternateText and the picture is the themed
        /// search.gif; the Image cast works because ImageButton derives from Image. An unmatched
        /// ControlType leaves the button unchanged.
        /// </summary>
        private void SetButtonText(string pBtnText)
        {
            switch (Options.ControlType)
            {
                case BrowseLocatorTemplateSymbols.ControlTypeEnum.Hyperlink:
                    LinkButton lb = _locButtonInfo.InnerControl as LinkButton;
                    lb.Text = pBtnText;
                    break;
                case BrowseLocatorTemplateSymbols.ControlTypeEnum.Image:
                    Image img = _locButtonInfo.InnerControl as Image;
                    img.ImageUrl = PageTemplate.GetThemedImagePath("search.gif");
                    img.AlternateText = pBtnText;
                    break;
                case BrowseLocatorTemplateSymbols.ControlTypeEnum.Button:
                    Button btn = _locButtonInfo.InnerControl as Button;
                    btn.Text = pBtnText;
                    break;
            }
        }

        /// <summary>
        /// Emits a method that reads the primary control's SortExpression and returns null at once
        /// when the search box is empty. Otherwise it switches on the sort expression and returns
        /// the criterion built for the matching column. A FormatException from parsing the text
        /// (for example "abc" typed for a numeric column) is caught: the method shows
        /// FormatExceptionErrorMsg, clears the box and returns the criterion as it stood.
        /// </summary>
        protected virtual Method GetLocatorFilterDataSource(string pMethodName)
        {
            if (string.IsNullOrEmpty(pMethodName))
                throw new ArgumentNullException("pMethodName");

            Method met = new Method(Accessibility.Public, pMethodName, "ICriterion");

            met.MethodSource.Add("string {0} = {1}.SortExpression;", this.CurrentSortField, this.Browse.PrimaryControl.Name);
            met.MethodSource.Add("ICriterion {0} = null;", this.FilterField);
            met.MethodSource.AddComment("If there is no text in the search box --> return");
            met.MethodSource.Add("if (string.IsNullOrEmpty(this.{0}.Text)) return {1};", LocEntryBox.ID, FilterField);
            met.MethodSource.LineBreak();
            met.MethodSource.Add("try ");
            met.MethodSource.OpenBracket();

            met.MethodSource.Add("switch({0})", CurrentSortField);
            met.MethodSource.OpenBracket();
            // A property gets a case only if it passes all of these: included in generation,
            // valid, sortable and searchable. Every other property falls through to default and
            // produces no filter.
            foreach (IBasePropertyTemplate Iproptemplate in Browse.PropertyTemplates)
            {
                if (Iproptemplate.IsIncludedInGeneration && Iproptemplate.IsValid)
				{ 
                    if (Iproptemplate is ISortablePropertyTemplate )
                    {
                        ISortablePropertyTemplate sortablePT = Iproptemplate as ISortablePropertyTemplate;
                        if (sortablePT.IsSortable)
                        {
                            if (Iproptemplate is ISearchableProperty)
                            {
                                ISearchableProperty syncBrowse = Iproptemplate as ISearchableProperty;
                                if (syncBrowse.IsSearchable)
                                {
                                    // The case label is the property's sorting expression, so it
                                    // has to match the SortExpression value the grid reports for
                                    // that column.
                                    met.MethodSource.Add("case \"{0}\":", sortablePT.GetSortingExpression());
                                    met.MethodSource.Add( GetFilterExpression(syncBrowse, LocEntryBox) );
                                    met.MethodSource.Add("break;");
                                }
                            }

                        }
                    }
                }
            }

            met.MethodSource.Add("default:");
            met.MethodSource.Add("{0} = null;", FilterField);
            met.MethodSource.Add("break;");

            met.MethodSource.CloseBracket();
            met.MethodSource.CloseBracket();

            met.MethodSource.Add("catch ( System.FormatException)");
            met.MethodSource.OpenBracket();
            met.MethodSource.Add("ShowError({0});", Framework.Utils.Quote(Options.FormatExceptionErrorMsg));
            met.MethodSource.Add("{0}.Text = string.Empty;", LocEntryBox.ID);
            met.MethodSource.CloseBracket();

            met.MethodSource.Add("return {0};", FilterField);
            return met;
        }

        /// <summary>
        /// Data type support is checked before any per-column rule. An unsupported type, or a rule
        /// with LocatorDisabled, yields emitted code that nulls the filter and throws when it runs,
        /// rather than stopping generation. With no rule, the search type comes from GetSearchType,
        /// strings take DefaultCaseSensitive and every other type is case-sensitive.
        /// </summary>
        protected virtual CodeBlock GetFilterExpression(ISearchableProperty pPropertyTemplate, Control pSearchTxtBox)
        {
            if (pPropertyTemplate == null)
                throw new ArgumentNullException("pPropertyTemplate");

            if (!pPropertyTemplate.IsSearchable)
                throw new ArgumentException("This method should not be called since the property does not allow searches!");


            BrowseLocatorTemplateSymbols.ColumnLocatorItem.SearchTypeEnum SearchType;
            bool caseSensitive;
            
            GwType dataType = pPropertyTemplate.GwType;
            

            BrowseLocatorTemplateSymbols.ColumnLocatorItem item = GetLocatorRule(pPropertyTemplate);

            if (!SupportsSearch(dataType))
            {
                CodeBlock warningSource = new CodeBlock("LocatorNotSupported", "Locator explicity Disabled");
                warningSource.Template = this;
                warningSource.Add("{0} = null;", FilterField);
                warningSource.Add("throw new Exception(\"The DataType {0} is not supported.\" );", dataType.ToString());
                return warningSource;
            }
            

            if (item == null)
            {
                SearchType = GetSearchType(dataType);
                if (dataType == GwType.String)
                    caseSensitive = Options.DefaultCaseSensitive;
                else
                    caseSensitive = true;
            }
            else
            {
                if (item.LocatorDisabled)
                { 
                    CodeBlock warningSource = new CodeBlock("LocatorDisabled", "Locator explicity Disabled");
                    warningSource.Template = this;
                    warningSource.Add("{0} = null;", FilterField);
                    warningSource.Add("throw new Exception(\"this column does not allow search \" );");
                    return warningSource; 
                }

                SearchType = item.SearchType;
                caseSensitive = item.CaseSensitive;
            }

            // A case-insensitive setting on any non-string type stops generation with an exception
            // here.
            if (dataType != GwType.String && caseSensitive == false)
                throw new Exception("Template Check : Only Strings can be Case Sensitive");

            Type propType;

            // Bound properties use the real CLR type of their data property as the parse target;
            // the others fall back to the .NET type mapped from GwType.
            if (pPropertyTemplate is IBoundPropertyTemplate)
                propType = (pPropertyTemplate as IBoundPropertyTemplate).DataProperty.PropertyType;
            else
                propType = pPropertyTemplate.GwType.ToDotNetType();

            CodeBlock expTest = GetNHibernateExpression(pPropertyTemplate.Name, SearchType, caseSensitive, propType);

            return expTest;
        }

        /// <summary>
        /// Only Unsupported and Binary are rejected; every other GwType may be searched.
        /// </summary>
        protected virtual bool SupportsSearch(GwType pGwType)
        { 
            if ( pGwType == GwType.Unsupported )
                return false;

            if (pGwType == GwType.Binary)
                return false;

            return true;
        }

        /// <summary>
        /// The Filters helper assigns to the existing FilterField variable instead of declaring a
        /// new one, so the emitted case sets the variable the locator method returns. The compared
        /// value is the parse expression of the search box text.
        /// </summary>
        protected virtual CodeBlock GetNHibernateExpression(string pFilterName, BrowseLocatorTemplateSymbols.ColumnLocatorItem.SearchTypeEnum pSearchType, bool pCaseSensitive, Type pPropertyType)
        {
            if (pPropertyType == null)
                throw new ArgumentNullException("pDataProperty");

            Filters f = new Filters(this);
            f.Name = pFilterName;
            f.CreateNewFilterInstance = false;
            f.FilterName = FilterField;
            f.CaseSensitive = pCaseSensitive;
            f.PropertyName = pFilterName;
            f.SearchType = f.GetSearchType(pSearchType.ToString());
            f.PropertyType = pPropertyType;
            f.PropertyValue = GetParseExpression(pPropertyType);
            f.ApplyIfNull = true;

            CodeBlock cb = f.GenCodeBlock();

            return cb;
        }

        /// <summary>
        /// Builds "&lt;text box ID&gt;.Text" and hands it to the shared utility, which wraps it in
        /// a conversion to pType.
        /// </summary>
        protected virtual string GetParseExpression(Type pType)
        {
            if (pType == null)
                throw new ArgumentNullException("pType");

            string textExpression = string.Format("{0}.Text", LocEntryBox.ID);
            return Framework.Utils.GetParseExpression(pType, textExpression);
        }

        /// <summary>
        /// Searches ColumnLocator linearly for the property's ID and uses the position it counted
        /// to fetch the matching symbol item. If several entries share the ID, the first one wins;
        /// no match returns null, and GetFilterExpression then uses the defaults.
        /// </summary>
        private BrowseLocatorTemplateSymbols.ColumnLocatorItem GetLocatorRule(ISearchableProperty pPropertyTemplate)
        {
            if (pPropertyTemplate == null)
                throw new ArgumentNullException("pPropertyTemplate");

            int counter = 0;

            foreach (ISearchableProperty nextPropertyInfo in Options.ColumnLocator)
            {
                if (nextPropertyInfo.ID == pPropertyTemplate.ID)
                {
                    BrowseLocatorTemplateSymbols.ColumnLocatorItem syncBrowseItem =
                        Options.ColumnLocator.GetSymbolItemFor(counter) as BrowseLocatorTemplateSymbols.ColumnLocatorItem;

                    return syncBrowseItem;
                }
                    
                counter++;
            }

            return null;
        }

        /// <summary>
        /// Strings default to Contains; Numeric, Boolean and Guid default to Equals; every other
        /// supported type defaults to Greaterthan. Unsupported types throw here, so callers check
        /// SupportsSearch first.
        /// </summary>
        protected virtual BrowseLocatorTemplateSymbols.ColumnLocatorItem.SearchTypeEnum GetSearchType(GwType pType)
        {
            if (!SupportsSearch(pType))
                throw new ArgumentException(pType + " does not support searching , thus the call to GetSearchType should be avoided.");

            if  (pType == GwType.String )
                return BrowseLocatorTemplateSymbols.ColumnLocatorItem.SearchTypeEnum.Contains;

            if  ((pType == GwType.Numeric) 
                    || (pType == GwType.Boolean) 
                    || (pType == GwType.Guid)
                )
                return BrowseLocatorTemplateSymbols.ColumnLocatorItem.SearchTypeEnum.Equals;
            
            return BrowseLocatorTemplateSymbols.ColumnLocatorItem.SearchTypeEnum.Greaterthan;
        }

        /// <summary>
        /// Accepts only a BrowseTemplate that does not yet contain a BrowseLocatorTemplate, which
        /// limits each browse to one locator.
        /// </summary>
        public static bool IsValidContext(BaseTemplate pTemplate)
        {
            if (pTemplate == null)
                return false;

            BrowseTemplate brow = pTemplate as BrowseTemplate;
            if (brow == null)
                return false;

            bool found = brow.TemplatesUnOrdered.FindByType(typeof(BrowseLocatorTemplate));
            if (found)
                return false; //Already in the context we do not need another one

            return true;
        }
	}
}
