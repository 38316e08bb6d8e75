/*
 * Exposes the settings of a browse page template as typed properties, each backed by a string
 * entry in a shared SymbolCollection keyed by the symbol's name. Getters parse the stored string
 * and fall back to a fixed default when nothing usable is stored. Setters format the value back to
 * a string and raise OnPropertyChanged only when the stored text actually changes. Many symbols
 * name a ParentSymbol, and both accessors check the parent first: a disabled parent makes the
 * getter return false or null and the setter throw. The two-argument constructor links the object
 * to its template and sets the required flags, and SetGlobalSymbol then pairs each global-capable
 * symbol with the same-named symbol of a GlobalBrowseTemplateSymbols instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Generic.Configuration;


namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Each group ID reappears as the second argument of some symbol attributes below. UseSorting
    /// and UsePaging carry the DataSource Actions ID, while ErrorHeaderTitle, ShowCaption and
    /// NoRowsText carry the UI ID. Every other symbol passes an empty string there.
    /// </summary>
    [Group("UI", ID = "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e")]
    [Group("DataSource Actions", ID = "75d8b84f-f2d1-4689-a495-a5102a106cc2")]
    [SymbolDataObject]
    public class BrowseTemplateSymbols : DataSourceTemplateSymbols
    {
        /// <summary>
        /// Rejects a null property before delegating to the base. Whatever list the base produces,
        /// null included, is handed back unchanged.
        /// </summary>
        public override IList GetDataSource(System.Reflection.PropertyInfo pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }
            IList result = base.GetDataSource(pProperty);
            if (result == null)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Typed reference to the global counterpart. Assigning it through the GlobalSymbols setter
        /// only stores the reference; the per-symbol inheritance links are made only in
        /// SetGlobalSymbol.
        /// </summary>
        private GlobalBrowseTemplateSymbols _globalSymbols;
        public GlobalBrowseTemplateSymbols GlobalSymbols
        {
            get
            {
                return _globalSymbols;
            }
            set
            {
                _globalSymbols = value;
            }
        }

        /// <summary>
        /// Always true, so the two-argument constructor always runs its SymbolObjectType check
        /// against the template.
        /// </summary>
        public override bool HasGlobalInstance
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Names the type expected as the global counterpart; SetGlobalSymbol casts its argument to
        /// this same type.
        /// </summary>
        public override Type GlobalInstanceType
        {
            get
            {
                return typeof(GlobalBrowseTemplateSymbols);
            }
        }

        /// <summary>
        /// Runs the base handling before the cast, so an argument of another ISymbolObject type
        /// fails with InvalidCastException only after the base call has completed. The typed
        /// reference is stored before the linking lines below, which read it.
        /// </summary>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol(pGlobalSymbolObject);
            _globalSymbols = (GlobalBrowseTemplateSymbols)pGlobalSymbolObject;
            // Each of the 22 symbols whose attribute sets IsGlobal = true is passed, by name, the
            // global object's symbol of the same name through InheritanceStart. IsPagerText,
            // IsPagerImage, IsPagerShowingPageLinks, ShowCaption and BrowseCaption are not global
            // and get no link. A symbol newly marked IsGlobal is linked only if a matching line is
            // added to this list.
            GetSymbol("UseSorting").InheritanceStart(_globalSymbols.GetSymbol("UseSorting"));
            GetSymbol("UseSortingImages").InheritanceStart(_globalSymbols.GetSymbol("UseSortingImages"));
            GetSymbol("UseSortingText").InheritanceStart(_globalSymbols.GetSymbol("UseSortingText"));
            GetSymbol("SortingAscText").InheritanceStart(_globalSymbols.GetSymbol("SortingAscText"));
            GetSymbol("SortingDescText").InheritanceStart(_globalSymbols.GetSymbol("SortingDescText"));
            GetSymbol("UsePaging").InheritanceStart(_globalSymbols.GetSymbol("UsePaging"));
            GetSymbol("PageSize").InheritanceStart(_globalSymbols.GetSymbol("PageSize"));
            GetSymbol("GenPager").InheritanceStart(_globalSymbols.GetSymbol("GenPager"));
            GetSymbol("PagerType").InheritanceStart(_globalSymbols.GetSymbol("PagerType"));
            GetSymbol("PagerMode").InheritanceStart(_globalSymbols.GetSymbol("PagerMode"));
            GetSymbol("PagerLocation").InheritanceStart(_globalSymbols.GetSymbol("PagerLocation"));
            GetSymbol("PagerFirstPageText").InheritanceStart(_globalSymbols.GetSymbol("PagerFirstPageText"));
            GetSymbol("PagerNextPageText").InheritanceStart(_globalSymbols.GetSymbol("PagerNextPageText"));
            GetSymbol("PagerPreviousPageText").InheritanceStart(_globalSymbols.GetSymbol("PagerPreviousPageText"));
            GetSymbol("PagerLastPageText").InheritanceStart(_globalSymbols.GetSymbol("PagerLastPageText"));
            GetSymbol("PagerFirstPageImageUrl").InheritanceStart(_globalSymbols.GetSymbol("PagerFirstPageImageUrl"));
            GetSymbol("PagerNextPageImageUrl").InheritanceStart(_globalSymbols.GetSymbol("PagerNextPageImageUrl"));
            GetSymbol("PagerPreviousPageImageUrl").InheritanceStart(_globalSymbols.GetSymbol("PagerPreviousPageImageUrl"));
            GetSymbol("PagerLastPageImageUrl").InheritanceStart(_globalSymbols.GetSymbol("PagerLastPageImageUrl"));
            GetSymbol("PagerButtonCount").InheritanceStart(_globalSymbols.GetSymbol("PagerButtonCount"));
            GetSymbol("ErrorHeaderTitle").InheritanceStart(_globalSymbols.GetSymbol("ErrorHeaderTitle"));
            GetSymbol("NoRowsText").InheritanceStart(_globalSymbols.GetSymbol("NoRowsText"));
        }

        /// <summary>
        /// Adds no checks of its own; the result is exactly what the base validation returns.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult res = base.Validate();
            return res;
        }

        /// <summary>
        /// Calls the base first, then sets the ValueRequired flag on each of the 27 symbols
        /// declared in this class. The 13 set to true are exactly those whose attribute says
        /// IsRequired = true. Keep this list and the attributes in step when either changes.
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired();
            GetSymbol("UseSorting").ValueRequired = true;
            GetSymbol("UseSortingImages").ValueRequired = true;
            GetSymbol("UseSortingText").ValueRequired = true;
            GetSymbol("SortingAscText").ValueRequired = true;
            GetSymbol("SortingDescText").ValueRequired = true;
            GetSymbol("UsePaging").ValueRequired = true;
            // PageSize is optional even though its parent UsePaging is required; an unset value
            // falls back to 10 in its getter.
            GetSymbol("PageSize").ValueRequired = false;
            GetSymbol("GenPager").ValueRequired = true;
            GetSymbol("PagerType").ValueRequired = true;
            GetSymbol("PagerMode").ValueRequired = true;
            GetSymbol("PagerLocation").ValueRequired = true;
            // The three Logical symbols are marked required although they have no setter; their
            // values come entirely from GenPager, PagerType and PagerMode.
            GetSymbol("IsPagerText").ValueRequired = true;
            GetSymbol("PagerFirstPageText").ValueRequired = false;
            GetSymbol("PagerNextPageText").ValueRequired = false;
            GetSymbol("PagerPreviousPageText").ValueRequired = false;
            GetSymbol("PagerLastPageText").ValueRequired = false;
            GetSymbol("IsPagerImage").ValueRequired = true;
            GetSymbol("PagerFirstPageImageUrl").ValueRequired = false;
            GetSymbol("PagerNextPageImageUrl").ValueRequired = false;
            GetSymbol("PagerPreviousPageImageUrl").ValueRequired = false;
            GetSymbol("PagerLastPageImageUrl").ValueRequired = false;
            GetSymbol("IsPagerShowingPageLinks").ValueRequired = true;
            GetSymbol("PagerButtonCount").ValueRequired = false;
            GetSymbol("ErrorHeaderTitle").ValueRequired = false;
            GetSymbol("ShowCaption").ValueRequired = false;
            GetSymbol("BrowseCaption").ValueRequired = false;
            GetSymbol("NoRowsText").ValueRequired = false;
        }

        /// <summary>
        /// Leaves the symbol collection and template as the base provides them and does not call
        /// SetValueRequired. Every property reads through _symbols, so that collection must be in
        /// place before any property is used.
        /// </summary>
        public BrowseTemplateSymbols()
        {
        }

        /// <summary>
        /// The null checks in the body run only after the base constructor has already received
        /// both arguments.
        /// </summary>
        public BrowseTemplateSymbols(SymbolCollection pCollection, BrowseTemplate pTemplate):base(pCollection, pTemplate)
        {
            if (pCollection == null)
            {
                throw new ArgumentNullException("pCollection");
            }
            if (pTemplate == null)
            {
                throw new ArgumentNullException("pTemplate");
            }

            // Stores the same two arguments that were handed to the base constructor; the Template
            // property and every symbol property read them.
            _symbols = pCollection;
            _template = pTemplate;
            // Links the template back to this object, so template and symbols reference each
            // other.
            pTemplate.SymbolsObject = this;
            // SetValueRequired runs only after the collection and template are stored and the
            // back-link is set.
            SetValueRequired();
            // Because HasGlobalInstance is true here, a template whose TplInfo gives no
            // SymbolObjectType is always rejected with ArgumentException. The rejection comes
            // after SetValueRequired has already run.
            if (HasGlobalInstance)
            {
                if (pTemplate.TplInfo.SymbolObjectType == null)
                {
                    throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
                }
            }
        }

        /// <summary>
        /// Hides the base Template with a BrowseTemplate-typed view of the same _template field.
        /// The cast holds for instances built by the two-argument constructor, which accepts only a
        /// BrowseTemplate.
        /// </summary>
        public new BrowseTemplate Template
        {
            get {
                return (BrowseTemplate)_template;
            }
        }
        /// <summary>
        /// Root of the sorting branch: UseSortingImages and UseSortingText read it before their own
        /// stored value, and the two indicator texts read it through UseSortingText. A null or
        /// empty stored value means true. Any other value goes through bool.Parse, which accepts
        /// True or False in any letter case and throws FormatException on other text.
        /// </summary>
        [BooleanSymbol("UseSorting", "75d8b84f-f2d1-4689-a495-a5102a106cc2", Label = "Enable Sorting", IsRequired = true, IsGlobal = true)]
        public bool UseSorting
        {
            get
            {
                // The collection key must match the name given in the attribute; the same literal
                // is used in the getter, the setter and the change notification.
                if (string.IsNullOrEmpty(_symbols["UseSorting"].Value))
                {
                    return true;
                }
                return bool.Parse(_symbols["UseSorting"].Value);
            }
            set
            {
                // bool.ToString yields True or False. A stored lowercase true therefore counts as
                // different: it is rewritten as True and raises OnPropertyChanged although the
                // logical value is unchanged.
                if (_symbols["UseSorting"].Value != value.ToString())
                {
                    _symbols["UseSorting"].Value = value.ToString();
                    OnPropertyChanged("UseSorting");
                }
            }
        }

        /// <summary>
        /// Defaults to true when sorting is on and nothing is stored. With UseSorting stored as
        /// False and this symbol stored as True, the getter returns false.
        /// </summary>
        [BooleanSymbol("UseSortingImages", "", Label = "Use images as sorting Indicators", IsRequired = true, IsGlobal = true, ParentSymbol = "UseSorting")]
        public bool UseSortingImages
        {
            get
            {
                // The parent check comes before the stored value is read. While sorting is off, a
                // stored value is ignored rather than parsed, so even unparsable text causes no
                // error.
                if (UseSorting == false)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(_symbols["UseSortingImages"].Value))
                {
                    return true;
                }
                return bool.Parse(_symbols["UseSortingImages"].Value);
            }
            set
            {
                // Writes are refused with a plain Exception while UseSorting is false, so the
                // parent must be enabled before this is assigned. Every setter below that has a
                // ParentSymbol follows the same parent-first rule.
                if (UseSorting == false)
                {
                    throw new Exception("parentSymbol UseSorting not enabled, no setting allowed");
                }
                if (_symbols["UseSortingImages"].Value != value.ToString())
                {
                    _symbols["UseSortingImages"].Value = value.ToString();
                    OnPropertyChanged("UseSortingImages");
                }
            }
        }

        /// <summary>
        /// Unlike UseSortingImages, this defaults to false when unset. A fresh collection therefore
        /// sorts with image indicators, no text indicators, and SortingAscText and SortingDescText
        /// both read as null.
        /// </summary>
        [BooleanSymbol("UseSortingText", "", Label = "Use Texts as sorting Indicators", IsRequired = true, IsGlobal = true, ParentSymbol = "UseSorting")]
        public bool UseSortingText
        {
            get
            {
                if (UseSorting == false)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(_symbols["UseSortingText"].Value))
                {
                    return false;
                }
                return bool.Parse(_symbols["UseSortingText"].Value);
            }
            set
            {
                if (UseSorting == false)
                {
                    throw new Exception("parentSymbol UseSorting not enabled, no setting allowed");
                }
                if (_symbols["UseSortingText"].Value != value.ToString())
                {
                    _symbols["UseSortingText"].Value = value.ToString();
                    OnPropertyChanged("UseSortingText");
                }
            }
        }

        /// <summary>
        /// Only null in the collection counts as unset and yields (+). An empty stored string is
        /// returned as empty, unlike the boolean getters, which treat empty as unset. The parent
        /// chain is UseSortingText then UseSorting, so either being false makes this null.
        /// </summary>
        [StringSymbol("SortingAscText", "", Label = "Ascending Sort Indicator", IsRequired = true, IsGlobal = true, Help = "Defines the Ascending Action text", ParentSymbol = "UseSortingText", HasDefaultValue = true)]
        public string SortingAscText
        {
            get
            {
                if (UseSortingText == false)
                {
                    return null;
                }
                if (_symbols["SortingAscText"].Value == null)
                {
                    return "(+)";
                }
                return _symbols["SortingAscText"].Value;
            }
            set
            {
                // UseSortingText is false whenever UseSorting is false, so this single check
                // enforces both parents. Assigning null stores null, which the getter reads back
                // as the (+) default.
                if (UseSortingText == false)
                {
                    throw new Exception("parentSymbol UseSortingText not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                // String inequality in C# compares content, so assigning the same text again
                // raises no change notification.
                if (_symbols["SortingAscText"].Value != value)
                {
                    _symbols["SortingAscText"].Value = value;
                    OnPropertyChanged("SortingAscText");
                }
            }
        }

        /// <summary>
        /// Follows SortingAscText, with (-) as the default for a null stored value and the same
        /// two-level parent chain.
        /// </summary>
        [StringSymbol("SortingDescText", "", Label = "Descending Sort Indicator", IsRequired = true, IsGlobal = true, Help = "Defines the descending indicator", ParentSymbol = "UseSortingText", HasDefaultValue = true)]
        public string SortingDescText
        {
            get
            {
                if (UseSortingText == false)
                {
                    return null;
                }
                if (_symbols["SortingDescText"].Value == null)
                {
                    return "(-)";
                }
                return _symbols["SortingDescText"].Value;
            }
            set
            {
                if (UseSortingText == false)
                {
                    throw new Exception("parentSymbol UseSortingText not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["SortingDescText"].Value != value)
                {
                    _symbols["SortingDescText"].Value = value;
                    OnPropertyChanged("SortingDescText");
                }
            }
        }

        /// <summary>
        /// Root of the paging branch. PageSize and GenPager depend on it directly, and the pager
        /// type, mode, location, captions, image URLs and button count depend on it through
        /// GenPager. Unset means true, so paging is on for a fresh collection.
        /// </summary>
        [BooleanSymbol("UsePaging", "75d8b84f-f2d1-4689-a495-a5102a106cc2", Label = "Enable Paging", IsRequired = true, IsGlobal = true)]
        public bool UsePaging
        {
            get
            {
                if (string.IsNullOrEmpty(_symbols["UsePaging"].Value))
                {
                    return true;
                }
                return bool.Parse(_symbols["UsePaging"].Value);
            }
            set
            {
                if (_symbols["UsePaging"].Value != value.ToString())
                {
                    _symbols["UsePaging"].Value = value.ToString();
                    OnPropertyChanged("UsePaging");
                }
            }
        }

        /// <summary>
        /// Nullable only to signal a disabled parent. It reads null when UsePaging is false, and 10
        /// when nothing or an empty string is stored. Otherwise it is int.Parse of the stored text:
        /// stored 25 gives 25, while non-numeric or out-of-range text throws.
        /// </summary>
        [NumericSymbol("PageSize", "", Label = "Amount of Rows (Page Size)", IsGlobal = true, Help = "Allows you to configure how many rows should be shown in the GridView.", ParentSymbol = "UsePaging", MinValue = 1)]
        public int? PageSize
        {
            get
            {
                if (UsePaging == false)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(_symbols["PageSize"].Value))
                {
                    return 10;
                }
                return int.Parse(_symbols["PageSize"].Value);
            }
            set
            {
                if (UsePaging == false)
                {
                    throw new Exception("parentSymbol UsePaging not enabled, no setting allowed");
                }
                // Values below 1 are rejected with ArgumentException, matching MinValue = 1 on the
                // attribute. For example, 0 throws and 25 is stored as the text 25.
                if (value != null && value < 1)
                {
                    throw new ArgumentException("The value is less than the maximum allowed size = 1");
                }
                if (_symbols["PageSize"].Value != value.Value.ToString())
                {
                    _symbols["PageSize"].Value = value.Value.ToString();
                    OnPropertyChanged("PageSize");
                }
            }
        }

        /// <summary>
        /// Gate for every pager setting. It reads true when paging is on and nothing is stored, and
        /// false whenever UsePaging is false, whatever is stored.
        /// </summary>
        [BooleanSymbol("GenPager", "", Label = "Generate Pager", IsRequired = true, IsGlobal = true, ParentSymbol = "UsePaging")]
        public bool GenPager
        {
            get
            {
                if (UsePaging == false)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(_symbols["GenPager"].Value))
                {
                    return true;
                }
                return bool.Parse(_symbols["GenPager"].Value);
            }
            set
            {
                if (UsePaging == false)
                {
                    throw new Exception("parentSymbol UsePaging not enabled, no setting allowed");
                }
                if (_symbols["GenPager"].Value != value.ToString())
                {
                    _symbols["GenPager"].Value = value.ToString();
                    OnPropertyChanged("GenPager");
                }
            }
        }

        /// <summary>
        /// Stored by member name, written with Enum.GetName and read with Enum.Parse. Renaming a
        /// member stops text stored under the old name from parsing.
        /// </summary>
        public enum PagerTypeEnum
        {
            Images,
            Text
        }

        /// <summary>
        /// Whether GenPager is on or off, the getter returns the stored type, with Images when
        /// nothing or an empty string is stored. Enum.Parse here is case-sensitive, accepts a
        /// numeric string such as 1 (which maps to Text), and throws ArgumentException on an
        /// unknown name.
        /// </summary>
        [EnumSymbol("PagerType", "", Label = "Pager Type", IsRequired = true, IsGlobal = true, Help = "Should the page use Images or Text?", ParentSymbol = "GenPager")]
        public PagerTypeEnum PagerType
        {
            get
            {
                if (GenPager == false)
                {
                    if (string.IsNullOrEmpty(_symbols["PagerType"].Value))
                    {
                        return PagerTypeEnum.Images;
                    }
                    PagerTypeEnum result = (PagerTypeEnum)System.Enum.Parse(typeof(PagerTypeEnum), _symbols["PagerType"].Value);
                    return result;
                }
                else
                {
                    if (string.IsNullOrEmpty(_symbols["PagerType"].Value))
                    {
                        return PagerTypeEnum.Images;
                    }
                    PagerTypeEnum result = (PagerTypeEnum)System.Enum.Parse(typeof(PagerTypeEnum), _symbols["PagerType"].Value);
                    return result;
                }
            }
            set
            {
                // Only writes depend on GenPager. Reading works even when the pager is off, so a
                // stored type survives turning the pager off and on again.
                if (GenPager == false)
                {
                    throw new Exception("parentSymbol GenPager not enabled, no setting allowed");
                }
                // Compares and stores the member name, so assigning the current type again raises
                // no change notification.
                if (_symbols["PagerType"].Value != System.Enum.GetName(typeof(PagerTypeEnum), value))
                {
                    _symbols["PagerType"].Value = System.Enum.GetName(typeof(PagerTypeEnum), value);
                    OnPropertyChanged("PagerType");
                }
            }
        }

        /// <summary>
        /// IsPagerShowingPageLinks counts only Numeric and NumericFirstLast as modes with
        /// page-number links. A new numeric-style member would not enable PagerButtonCount unless
        /// it is added to that check.
        /// </summary>
        public enum PagerModeEnum
        {
            NextPrevious,
            Numeric,
            NextPreviousFirstLast,
            NumericFirstLast
        }

        /// <summary>
        /// Like PagerType, it reports the stored value whatever GenPager is, defaulting to
        /// NextPreviousFirstLast when unset or empty.
        /// </summary>
        [EnumSymbol("PagerMode", "", Label = "Pager Mode", IsRequired = true, IsGlobal = true, Help = "Should the page use Images or Text?", ParentSymbol = "GenPager")]
        public PagerModeEnum PagerMode
        {
            get
            {
                if (GenPager == false)
                {
                    if (string.IsNullOrEmpty(_symbols["PagerMode"].Value))
                    {
                        return PagerModeEnum.NextPreviousFirstLast;
                    }
                    PagerModeEnum result = (PagerModeEnum)System.Enum.Parse(typeof(PagerModeEnum), _symbols["PagerMode"].Value);
                    return result;
                }
                else
                {
                    if (string.IsNullOrEmpty(_symbols["PagerMode"].Value))
                    {
                        return PagerModeEnum.NextPreviousFirstLast;
                    }
                    PagerModeEnum result = (PagerModeEnum)System.Enum.Parse(typeof(PagerModeEnum), _symbols["PagerMode"].Value);
                    return result;
                }
            }
            set
            {
                // Writes need GenPager on, which in turn needs UsePaging on.
                if (GenPager == false)
                {
                    throw new Exception("parentSymbol GenPager not enabled, no setting allowed");
                }
                if (_symbols["PagerMode"].Value != System.Enum.GetName(typeof(PagerModeEnum), value))
                {
                    _symbols["PagerMode"].Value = System.Enum.GetName(typeof(PagerModeEnum), value);
                    OnPropertyChanged("PagerMode");
                }
            }
        }

        /// <summary>
        /// Stored by member name like the other pager enums.
        /// </summary>
        public enum PagerLocationEnum
        {
            TopAndBottom,
            Top,
            Bottom
        }

        /// <summary>
        /// Defaults to TopAndBottom when unset or empty and is readable whatever GenPager is;
        /// nothing else in this class reads it.
        /// </summary>
        [EnumSymbol("PagerLocation", "", Label = "Pager Locatoin", IsRequired = true, IsGlobal = true, Help = "Where should the Page be placed?", ParentSymbol = "GenPager")]
        public PagerLocationEnum PagerLocation
        {
            get
            {
                if (GenPager == false)
                {
                    if (string.IsNullOrEmpty(_symbols["PagerLocation"].Value))
                    {
                        return PagerLocationEnum.TopAndBottom;
                    }
                    PagerLocationEnum result = (PagerLocationEnum)System.Enum.Parse(typeof(PagerLocationEnum), _symbols["PagerLocation"].Value);
                    return result;
                }
                else
                {
                    if (string.IsNullOrEmpty(_symbols["PagerLocation"].Value))
                    {
                        return PagerLocationEnum.TopAndBottom;
                    }
                    PagerLocationEnum result = (PagerLocationEnum)System.Enum.Parse(typeof(PagerLocationEnum), _symbols["PagerLocation"].Value);
                    return result;
                }
            }
            set
            {
                if (GenPager == false)
                {
                    throw new Exception("parentSymbol GenPager not enabled, no setting allowed");
                }
                if (_symbols["PagerLocation"].Value != System.Enum.GetName(typeof(PagerLocationEnum), value))
                {
                    _symbols["PagerLocation"].Value = System.Enum.GetName(typeof(PagerLocationEnum), value);
                    OnPropertyChanged("PagerLocation");
                }
            }
        }

        /// <summary>
        /// Read-only tri-state used as a parent switch. It is true only when GenPager is on and
        /// PagerType is Text, and null in every other case rather than false, because the caption
        /// accessors below test for null. With paging on, GenPager unset and PagerType Text it
        /// gives true; switching PagerType to Images gives null.
        /// </summary>
        [LogicalSymbol("IsPagerText", "", Label = "Is the Pager using Text Mode", IsRequired = true, ParentSymbol = "GenPager")]
        public bool? IsPagerText
        {
            get
            {
                if (GenPager == false)
                {
                    return null;
                }
                if (PagerType == PagerTypeEnum.Text)
                {
                    return true;
                }
                return null;
            }
        }

        /// <summary>
        /// Null unless IsPagerText is true. Otherwise it returns the stored text, or 1st when
        /// nothing is stored; an empty stored string comes back as empty.
        /// </summary>
        [StringSymbol("PagerFirstPageText", "", Label = "First Page Text", IsGlobal = true, Help = "Text to navigate to the first page", ParentSymbol = "IsPagerText", HasDefaultValue = true)]
        public string PagerFirstPageText
        {
            get
            {
                if (IsPagerText == null)
                {
                    return null;
                }
                if (_symbols["PagerFirstPageText"].Value == null)
                {
                    return "1st";
                }
                return _symbols["PagerFirstPageText"].Value;
            }
            set
            {
                // Assigning needs GenPager on and PagerType set to Text first, since IsPagerText
                // is null for Images and whenever the pager is off.
                if (IsPagerText == null)
                {
                    throw new Exception("parentSymbol IsPagerText not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerFirstPageText"].Value != value)
                {
                    _symbols["PagerFirstPageText"].Value = value;
                    OnPropertyChanged("PagerFirstPageText");
                }
            }
        }

        /// <summary>
        /// Defaults to Next when nothing is stored, under the same IsPagerText gate as the other
        /// text captions.
        /// </summary>
        [StringSymbol("PagerNextPageText", "", Label = "First Page Text", IsGlobal = true, Help = "Text to navigate to the NEXT page", ParentSymbol = "IsPagerText", HasDefaultValue = true)]
        public string PagerNextPageText
        {
            get
            {
                if (IsPagerText == null)
                {
                    return null;
                }
                if (_symbols["PagerNextPageText"].Value == null)
                {
                    return "Next";
                }
                return _symbols["PagerNextPageText"].Value;
            }
            set
            {
                if (IsPagerText == null)
                {
                    throw new Exception("parentSymbol IsPagerText not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerNextPageText"].Value != value)
                {
                    _symbols["PagerNextPageText"].Value = value;
                    OnPropertyChanged("PagerNextPageText");
                }
            }
        }

        /// <summary>
        /// Defaults to Previous when nothing is stored, and is null whenever the pager is off or
        /// image-based.
        /// </summary>
        [StringSymbol("PagerPreviousPageText", "", Label = "Previous Page Text", IsGlobal = true, Help = "Text to navigate to the Previous page", ParentSymbol = "IsPagerText", HasDefaultValue = true)]
        public string PagerPreviousPageText
        {
            get
            {
                if (IsPagerText == null)
                {
                    return null;
                }
                if (_symbols["PagerPreviousPageText"].Value == null)
                {
                    return "Previous";
                }
                return _symbols["PagerPreviousPageText"].Value;
            }
            set
            {
                if (IsPagerText == null)
                {
                    throw new Exception("parentSymbol IsPagerText not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerPreviousPageText"].Value != value)
                {
                    _symbols["PagerPreviousPageText"].Value = value;
                    OnPropertyChanged("PagerPreviousPageText");
                }
            }
        }

        /// <summary>
        /// Defaults to Last when nothing is stored. Of the text captions, only this one and
        /// PagerFirstPageText have a global counterpart only if linked above, and all four are.
        /// </summary>
        [StringSymbol("PagerLastPageText", "", Label = "Last Page Text", IsGlobal = true, Help = "Text to navigate to the Last page", ParentSymbol = "IsPagerText", HasDefaultValue = true)]
        public string PagerLastPageText
        {
            get
            {
                if (IsPagerText == null)
                {
                    return null;
                }
                if (_symbols["PagerLastPageText"].Value == null)
                {
                    return "Last";
                }
                return _symbols["PagerLastPageText"].Value;
            }
            set
            {
                if (IsPagerText == null)
                {
                    throw new Exception("parentSymbol IsPagerText not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerLastPageText"].Value != value)
                {
                    _symbols["PagerLastPageText"].Value = value;
                    OnPropertyChanged("PagerLastPageText");
                }
            }
        }

        /// <summary>
        /// Counterpart of IsPagerText: true only when GenPager is on and PagerType is Images, else
        /// null. Because PagerType defaults to Images, a fresh collection makes this true, so the
        /// image URL getters return their defaults while the text captions return null.
        /// </summary>
        [LogicalSymbol("IsPagerImage", "", Label = "Is the Pager using Images", IsRequired = true, ParentSymbol = "GenPager")]
        public bool? IsPagerImage
        {
            get
            {
                if (GenPager == false)
                {
                    return null;
                }
                if (PagerType == PagerTypeEnum.Images)
                {
                    return true;
                }
                return null;
            }
        }

        /// <summary>
        /// Null unless IsPagerImage is true. Otherwise it returns the stored URL, or the bare file
        /// name PagerFirst.gif, with no path, when nothing is stored.
        /// </summary>
        [StringSymbol("PagerFirstPageImageUrl", "", Label = "First Page Image URL", IsGlobal = true, Help = "ImageUrl to navigate to the first page", ParentSymbol = "IsPagerImage", HasDefaultValue = true)]
        public string PagerFirstPageImageUrl
        {
            get
            {
                if (IsPagerImage == null)
                {
                    return null;
                }
                if (_symbols["PagerFirstPageImageUrl"].Value == null)
                {
                    return "PagerFirst.gif";
                }
                return _symbols["PagerFirstPageImageUrl"].Value;
            }
            set
            {
                // Assigning needs the pager on and PagerType set to Images; with the Text type,
                // IsPagerImage is null and this throws.
                if (IsPagerImage == null)
                {
                    throw new Exception("parentSymbol IsPagerImage not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerFirstPageImageUrl"].Value != value)
                {
                    _symbols["PagerFirstPageImageUrl"].Value = value;
                    OnPropertyChanged("PagerFirstPageImageUrl");
                }
            }
        }

        /// <summary>
        /// Defaults to PagerNext.gif when nothing is stored, under the same IsPagerImage gate.
        /// </summary>
        [StringSymbol("PagerNextPageImageUrl", "", Label = "First Page ImageUrl", IsGlobal = true, Help = "ImageUrl to navigate to the NEXT page", ParentSymbol = "IsPagerImage", HasDefaultValue = true)]
        public string PagerNextPageImageUrl
        {
            get
            {
                if (IsPagerImage == null)
                {
                    return null;
                }
                if (_symbols["PagerNextPageImageUrl"].Value == null)
                {
                    return "PagerNext.gif";
                }
                return _symbols["PagerNextPageImageUrl"].Value;
            }
            set
            {
                if (IsPagerImage == null)
                {
                    throw new Exception("parentSymbol IsPagerImage not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerNextPageImageUrl"].Value != value)
                {
                    _symbols["PagerNextPageImageUrl"].Value = value;
                    OnPropertyChanged("PagerNextPageImageUrl");
                }
            }
        }

        /// <summary>
        /// Defaults to PagerPrevious.gif when nothing is stored; an empty stored string is returned
        /// as empty, not replaced by the default.
        /// </summary>
        [StringSymbol("PagerPreviousPageImageUrl", "", Label = "Previous Page ImageUrl", IsGlobal = true, Help = "ImageUrl to navigate to the Previous page", ParentSymbol = "IsPagerImage", HasDefaultValue = true)]
        public string PagerPreviousPageImageUrl
        {
            get
            {
                if (IsPagerImage == null)
                {
                    return null;
                }
                if (_symbols["PagerPreviousPageImageUrl"].Value == null)
                {
                    return "PagerPrevious.gif";
                }
                return _symbols["PagerPreviousPageImageUrl"].Value;
            }
            set
            {
                if (IsPagerImage == null)
                {
                    throw new Exception("parentSymbol IsPagerImage not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerPreviousPageImageUrl"].Value != value)
                {
                    _symbols["PagerPreviousPageImageUrl"].Value = value;
                    OnPropertyChanged("PagerPreviousPageImageUrl");
                }
            }
        }

        /// <summary>
        /// Defaults to PagerLast.gif when nothing is stored, and is null whenever the pager is off
        /// or text-based.
        /// </summary>
        [StringSymbol("PagerLastPageImageUrl", "", Label = "Last Page ImageUrl", IsGlobal = true, Help = "ImageUrl to navigate to the Previous page", ParentSymbol = "IsPagerImage", HasDefaultValue = true)]
        public string PagerLastPageImageUrl
        {
            get
            {
                if (IsPagerImage == null)
                {
                    return null;
                }
                if (_symbols["PagerLastPageImageUrl"].Value == null)
                {
                    return "PagerLast.gif";
                }
                return _symbols["PagerLastPageImageUrl"].Value;
            }
            set
            {
                if (IsPagerImage == null)
                {
                    throw new Exception("parentSymbol IsPagerImage not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["PagerLastPageImageUrl"].Value != value)
                {
                    _symbols["PagerLastPageImageUrl"].Value = value;
                    OnPropertyChanged("PagerLastPageImageUrl");
                }
            }
        }

        /// <summary>
        /// True when GenPager is on and PagerMode is Numeric or NumericFirstLast, and null
        /// otherwise. With the default mode NextPreviousFirstLast it is null, so PagerButtonCount
        /// reads null until a numeric mode is chosen.
        /// </summary>
        [LogicalSymbol("IsPagerShowingPageLinks", "", Label = "Is the Pager using Images", IsRequired = true, ParentSymbol = "GenPager")]
        public bool? IsPagerShowingPageLinks
        {
            get
            {
                if (GenPager == false)
                {
                    return null;
                }
                if (PagerMode == PagerModeEnum.Numeric || PagerMode == PagerModeEnum.NumericFirstLast)
                {
                    return true;
                }
                return null;
            }
        }

        /// <summary>
        /// Null when the pager shows no page-number links. Otherwise it reads 10 when nothing or an
        /// empty string is stored, else int.Parse of the stored text.
        /// </summary>
        [NumericSymbol("PagerButtonCount", "", Label = "Amount of Page # to show", IsGlobal = true, Help = "This value allows to configure how many hyperlinks with the page number should be showned.", ParentSymbol = "IsPagerShowingPageLinks", MinValue = 1)]
        public int? PagerButtonCount
        {
            get
            {
                if (IsPagerShowingPageLinks == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(_symbols["PagerButtonCount"].Value))
                {
                    return 10;
                }
                return int.Parse(_symbols["PagerButtonCount"].Value);
            }
            set
            {
                // Assigning needs three conditions: paging on, GenPager on, and a numeric
                // PagerMode.
                if (IsPagerShowingPageLinks == null)
                {
                    throw new Exception("parentSymbol IsPagerShowingPageLinks not enabled, no setting allowed");
                }
                // Values under 1 are rejected, mirroring MinValue = 1 on the attribute.
                if (value != null && value < 1)
                {
                    throw new ArgumentException("The value is less than the maximum allowed size = 1");
                }
                if (_symbols["PagerButtonCount"].Value != value.Value.ToString())
                {
                    _symbols["PagerButtonCount"].Value = value.Value.ToString();
                    OnPropertyChanged("PagerButtonCount");
                }
            }
        }

        /// <summary>
        /// Has no parent, so it is always readable and writable. Only null in the collection falls
        /// back to the built-in title; an empty stored string is kept as empty.
        /// </summary>
        [StringSymbol("ErrorHeaderTitle", "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e", Label = "Title for Error Summary", IsGlobal = true, Help = "This text is used in all Pages as a title to indicate that the information trying to be updated is not valid.", HasDefaultValue = true)]
        public string ErrorHeaderTitle
        {
            get
            {
                if (_symbols["ErrorHeaderTitle"].Value == null)
                {
                    return "The following errors where found:";
                }
                return _symbols["ErrorHeaderTitle"].Value;
            }
            set
            {
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["ErrorHeaderTitle"].Value != value)
                {
                    _symbols["ErrorHeaderTitle"].Value = value;
                    OnPropertyChanged("ErrorHeaderTitle");
                }
            }
        }

        /// <summary>
        /// Not global, so SetGlobalSymbol leaves it unlinked. The getter never returns null: an
        /// unset or empty value gives false, otherwise bool.Parse of the stored text.
        /// </summary>
        [BooleanSymbol("ShowCaption", "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e", Label = "Show a Title")]
        public bool? ShowCaption
        {
            get
            {
                if (string.IsNullOrEmpty(_symbols["ShowCaption"].Value))
                {
                    return false;
                }
                return bool.Parse(_symbols["ShowCaption"].Value);
            }
            set
            {
                // Stores the value formatted as True or False and notifies only when the stored
                // text changes.
                if (_symbols["ShowCaption"].Value != value.Value.ToString())
                {
                    _symbols["ShowCaption"].Value = value.Value.ToString();
                    OnPropertyChanged("ShowCaption");
                }
            }
        }

        /// <summary>
        /// Null while ShowCaption is false. Once it is true, an unset caption reads as an empty
        /// string rather than null, so callers can tell a disabled caption (null) from an enabled
        /// but blank one (empty).
        /// </summary>
        [StringSymbol("BrowseCaption", "", Label = "Title", ParentSymbol = "ShowCaption")]
        public string BrowseCaption
        {
            get
            {
                if (ShowCaption == null || ShowCaption.Value == false)
                {
                    return null;
                }
                if (_symbols["BrowseCaption"].Value == null)
                {
                    return string.Empty;
                }
                return _symbols["BrowseCaption"].Value;
            }
            set
            {
                // ShowCaption must be set true before a caption can be assigned; otherwise a plain
                // Exception is thrown.
                if (ShowCaption == null || ShowCaption.Value == false)
                {
                    throw new Exception("parentSymbol ShowCaption not enabled, no setting allowed");
                }
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["BrowseCaption"].Value != value)
                {
                    _symbols["BrowseCaption"].Value = value;
                    OnPropertyChanged("BrowseCaption");
                }
            }
        }

        /// <summary>
        /// Global, parentless and optional, like ErrorHeaderTitle. A null stored value yields the
        /// built-in message, and any other stored string, empty included, is returned unchanged.
        /// </summary>
        [StringSymbol("NoRowsText", "7bc1edcf-089c-49c3-9a2c-7bf990c83b0e", Label = "Empty Browse (No Rows) Text", IsGlobal = true, Help = "Allows you to configure what's shown to the user in the page when the Browse contains no found records. This could apply because there are no rows found or because the selection/filter criteria does not match any record.", HasDefaultValue = true)]
        public string NoRowsText
        {
            get
            {
                if (_symbols["NoRowsText"].Value == null)
                {
                    return "No rows found.";
                }
                return _symbols["NoRowsText"].Value;
            }
            set
            {
                // Has no parent check, so it can be assigned in any state, including while paging
                // and sorting are off.
                if (value != null && value.Length > int.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }
                if (_symbols["NoRowsText"].Value != value)
                {
                    _symbols["NoRowsText"].Value = value;
                    OnPropertyChanged("NoRowsText");
                }
            }
        }
    }
}
