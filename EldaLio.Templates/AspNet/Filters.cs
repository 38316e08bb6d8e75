/*
 * Generates the source text of one NHibernate criterion filter as a CodeBlock for the owning
 * template. A caller sets Name, FilterName, PropertyName, PropertyValue and SearchType
 * (GetSearchType turns a text name into the enum) and then calls GenCodeBlock. GenCodeBlock wraps
 * the criterion in optional guards and picks GetFilterLike or GetBasicFilter by search type. Both
 * helpers read the same instance settings, and the negated search types flip
 * CreateNewFilterInstance around the helper call, so these settings are shared state for one
 * generation pass. Every block produced carries the owner template and the name Filter_ plus Name.
 */
using System;
using WEB = System.Web;
using EldaLio.Framework.Templates;
using EldaLio.Framework;
using EldaLio.Framework.Xml;
using System.Windows.Forms;
using static EldaLio.Framework.Utils;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    public class Filters 
    {
	  /// <summary>
	  /// Owner template, assigned to the Template of every CodeBlock this class builds; the
	  /// constructor rejects null.
	  /// </summary>
	  private BaseTemplate _ownerTemplate;
        /// <summary>
        /// When true, generated code declares the variable named by FilterName; when false it only
        /// assigns to a variable declared elsewhere.
        /// </summary>
        private bool _createNewFilterInstance = true;
        /// <summary>
        /// When false, GenCodeBlock wraps the criterion in an if that skips it for a null value.
        /// </summary>
        private bool _applyIfNull = false;
        /// <summary>
        /// When false, an IgnoreCase() call is emitted after the criterion is created.
        /// </summary>
        private bool _caseSensitive = true;	  

        private SearchType _searchType;
        private string _filterName;
        private string _propertyName;
        private string _propertyValue;
        private string _name;
        private string _filterCondition;
        private Type _propertyType;        

        #region Properties
        
        public Filters(BaseTemplate pOwnerTemplate)
        {
            if (pOwnerTemplate == null)
            {
                throw new ArgumentNullException("pOwnerTemplate");
            }
            _ownerTemplate = pOwnerTemplate;
        }  

        /// <summary>
        /// Type of the filtered value; it drives the null expression and the DateTime adjustment in
        /// AdaptValue. GenCodeBlock replaces null with typeof(object) and keeps that value.
        /// </summary>
        public System.Type PropertyType
        {
            get { return _propertyType; }
            set { _propertyType = value; }
        }

        /// <summary>
        /// C# condition text pasted verbatim into an if around the whole filter; null or empty
        /// emits no guard.
        /// </summary>
        public string FilterCondition
        {
            get { return _filterCondition; }
            set { _filterCondition = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool ApplyIfNull
        {
            get { return _applyIfNull; }
            set { _applyIfNull = value; }
        }

        public bool CreateNewFilterInstance
        {
            get { return _createNewFilterInstance; }
            set { _createNewFilterInstance = value; }
        }       

        public SearchType SearchType
        {
            get { return _searchType; }
            set { _searchType = value; }
        }

        #endregion                    
       
        public string FilterName
        {
            get { return _filterName; }
            set { _filterName = value; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        /// <summary>
        /// Expression text rather than a literal value: it is pasted as the constructor argument of
        /// the generated criterion and is also used to build the null test.
        /// </summary>
        public string PropertyValue
        {
            get { return _propertyValue; }
            set { _propertyValue = value; }
        }

        public bool CaseSensitive
        {
            get { return _caseSensitive; }
            set { _caseSensitive = value; }
        }

        /// <summary>
        /// Maps a search type name to the enum while ignoring case and surrounding spaces, so "
        /// GreaterThan " gives SearchType.GreaterThan. It only returns the value and does not set
        /// SearchType. Null or empty input throws ArgumentNullException, and any other unknown name
        /// throws Exception.
        /// </summary>
        public SearchType GetSearchType(string pSearchType)
        {
            if (string.IsNullOrEmpty(pSearchType))
            {
                throw new ArgumentNullException("pSearchType");
            }

            switch (pSearchType.Trim().ToLower())
            {
                case "contains": return SearchType.Contains;
                case "differentthan": return SearchType.Differentthan;
                case "doesnotcontain": return SearchType.Doesnotcontain;
                case "endswith": return SearchType.EndsWith;
                case "equals": return SearchType.Equals; 
                case "greaterthan": return SearchType.GreaterThan;
                case "greaterorequalsthan": return SearchType.GreaterOrEqualsThan;
                case "lessthan": return SearchType.Lessthan;
                case "lessorequalsthan": return SearchType.LessOrEqualsThan;
                case "startswith": return SearchType.StartsWith;
                default:
                    throw new Exception("Unknown Search Type : " + pSearchType);
            }
        }

	  /// <summary>
	  /// Shared by the outer block and the blocks from both helpers, so all parts of one filter
	  /// carry the same name; Name "Age" gives "Filter_Age".
	  /// </summary>
	  protected string CodeBlockName
	  {
		 get { return "Filter_" + this.Name; }
	  }

        /// <summary>
        /// Checks that the four name settings are filled, then emits in order: the user section
        /// BeforeCriteria, an optional if for FilterCondition, an optional not-null guard with the
        /// user section CriteriaNotNullStart, the criterion, the user section AfterCriteria and the
        /// closing brackets. AfterCriteria therefore sits inside any guards that were opened, while
        /// BeforeCriteria is outside them.
        /// </summary>
        public virtual CodeBlock GenCodeBlock()
        {            
            if (string.IsNullOrEmpty(Name))
            {
                throw new ArgumentException("Bug: Name never configured");
            }

            if (string.IsNullOrEmpty(FilterName))
            {
                throw new ArgumentException("Bug: FilterName never configured");
            }

            if ( string.IsNullOrEmpty(PropertyName) )
            {
                throw new ArgumentException("Bug: PropertyName never configured");
            }

            if ( string.IsNullOrEmpty(PropertyValue))
            {
                throw new ArgumentException("Bug: PropertyValue never configured");
            }

            CodeBlock result = new CodeBlock(CodeBlockName, "NHibernate Filter Expression");
            result.Template = _ownerTemplate;

		  result.AddUser("BeforeCriteria", "Before creating the Filter Criteria");

            if (!string.IsNullOrEmpty(this.FilterCondition))
            {
                result.AddComment("Filter was defined with the following Condition:" + this.FilterCondition);
                result.Add("if ( {0} ) ", this.FilterCondition);
                result.OpenBracket();
            }

            // The guard test is negated, so the generated body runs only when the expression from
            // GetNullExpression is false for PropertyValue; an empty result throws instead of
            // emitting an empty if.
            if (!this.ApplyIfNull)
            {
                // Side effect: a missing type is stored as object, so later calls and AdaptValue
                // see object too.
                if (this.PropertyType == null)
                {
                    this.PropertyType = typeof(Object);
                }

                string nullExpression = EldaLio.Framework.Utils.GetNullExpression(this.PropertyType, this.PropertyValue);
                if (string.IsNullOrEmpty(nullExpression))
                {
                    throw new Exception("Null Expression was not correctly calculated");
                }
                result.Add("if ( !({0}) ) ", nullExpression);
                result.OpenBracket();
			 result.AddUser("CriteriaNotNullStart", "Before creating the Filter Criteria");
            }

            switch (this.SearchType)
            {
                case EldaLio.Templates.AspNet.SearchType.Contains:
                    {                        
                        result.Add(GetFilterLike("MatchMode.Anywhere"));
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.StartsWith:
                    {
                        result.Add(GetFilterLike("MatchMode.Start"));
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.EndsWith:
                    {
                        result.Add(GetFilterLike("MatchMode.End"));
                        break;
                    }                
                case EldaLio.Templates.AspNet.SearchType.Equals:
                    {
                        result.Add(this.GetBasicFilter("EqExpression"));
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.Differentthan:
                    {
                        // A negation needs two statements on one variable. The helper is called
                        // with CreateNewFilterInstance forced to false so it emits only an
                        // assignment, and then the setting is restored. When the setting was true,
                        // the variable is first declared as ICriterion, a type that holds both the
                        // EqExpression and the NotExpression that replaces it. For FilterName f
                        // the result is: ICriterion f; f = new EqExpression(...); f = new
                        // NotExpression( f );
                        bool createNew = this.CreateNewFilterInstance;
                        this.CreateNewFilterInstance = false;
                        CodeBlock filter = this.GetBasicFilter("EqExpression");
                        this.CreateNewFilterInstance = createNew;
                        if (createNew)
                        {
                            result.Add("ICriterion {0};", this.FilterName);
                        }
                        filter.Add("{0} = new NotExpression( {0} );", this.FilterName);
                        result.Add(filter);
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.Doesnotcontain:
                    {
                        // Same pattern as Differentthan, negating a LikeExpression built with
                        // MatchMode.Anywhere.
                        bool createNew = this.CreateNewFilterInstance;
                        this.CreateNewFilterInstance = false;
                        CodeBlock filter = this.GetFilterLike("MatchMode.Anywhere");
                        this.CreateNewFilterInstance = createNew;
                        if (createNew)
                        {
                            result.Add("ICriterion {0};", this.FilterName);
                        }
                        filter.Add("{0} = new NotExpression( {0} );", this.FilterName);
                        result.Add(filter);
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.GreaterThan:
                    {
                        result.Add(this.GetBasicFilter("GtExpression"));
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.Lessthan:
                    {
                        result.Add(this.GetBasicFilter("LtExpression"));
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.GreaterOrEqualsThan:
                    {
                        result.Add(this.GetBasicFilter("GeExpression"));
                        break;
                    }
                case EldaLio.Templates.AspNet.SearchType.LessOrEqualsThan:
                    {
                        result.Add(this.GetBasicFilter("LeExpression"));
                        break;
                    }

                // Reached for any enum value without a case above, so a new SearchType member
                // needs its own case here.
                default:
                    throw new Exception("Unknown Search Type :" + this.SearchType);            
            }

		  result.AddUser("AfterCriteria", "After creating the Filter Criteria");

            // Brackets close in reverse order of opening, and each test mirrors the one that
            // opened its bracket; changing one condition without the other unbalances the
            // generated braces.
            if (!this.ApplyIfNull)
            {
                result.CloseBracket();
            }
            if (!string.IsNullOrEmpty(this.FilterCondition))
            {
                result.CloseBracket();
            }            
            return result;
        }

        /// <summary>
        /// Emits a LikeExpression on the property with the given MatchMode text, declaring the
        /// variable when CreateNewFilterInstance is true and only assigning otherwise. For
        /// FilterName f, value txtName.Text and MatchMode.Start the line is: LikeExpression f = new
        /// LikeExpression( Utils.Quote(PropertyName), txtName.Text , MatchMode.Start );.
        /// PropertyValue does not pass through AdaptValue here.
        /// </summary>
        public virtual CodeBlock GetFilterLike(string pMatchMode)
        {
            if (string.IsNullOrEmpty(pMatchMode))
            {
                throw new ArgumentNullException("pMatchMode");
            }

            CodeBlock filter = new CodeBlock(CodeBlockName, "NHibernate Filter Expression");
            filter.Template = this._ownerTemplate;
            if (this.CreateNewFilterInstance)
            {
                filter.Add("LikeExpression {3} = new LikeExpression( {0}, {1} , {2} );", Utils.Quote(this.PropertyName), this.PropertyValue, pMatchMode, this.FilterName);
            }
            else
            {
                filter.Add("{3} = new LikeExpression( {0}, {1} , {2} );", Utils.Quote(this.PropertyName), this.PropertyValue, pMatchMode, this.FilterName);                
            }

            // The variable is cast because, for negated searches, GenCodeBlock declares it as
            // ICriterion. This line comes before the NotExpression line that GenCodeBlock appends,
            // so the variable still holds the LikeExpression.
            if (!this.CaseSensitive)
            {
                filter.Add("({0} as LikeExpression).IgnoreCase();",this.FilterName);
            }
            return filter;            
        }

        /// <summary>
        /// Emits a comparison criterion of the class named in pCriteriaClass, such as EqExpression
        /// or GtExpression, with the value passed through AdaptValue. With CreateNewFilterInstance
        /// true and FilterName f the line is: GtExpression f = new GtExpression (quoted property,
        /// v); otherwise it is: f = new GtExpression(quoted property, v);
        /// </summary>
        protected virtual CodeBlock GetBasicFilter(string pCriteriaClass)
        {
            if (string.IsNullOrEmpty(pCriteriaClass))
            {
                throw new ArgumentNullException("pCriteriaClass");
            }

            CodeBlock filter = new CodeBlock(CodeBlockName, "Defines a Criteria of Type: " + pCriteriaClass + ", for the property:" + this.PropertyName);
            filter.Template = this._ownerTemplate;

            string expression; 
            if (this.CreateNewFilterInstance)
            {
                expression = string.Format("{0} {1} = new {0} ",pCriteriaClass, this.FilterName);               
            }
            else
            {
                expression = string.Format("{0} = new {1}",this.FilterName,pCriteriaClass);
            }

            expression += string.Format("({0}, {1});", Utils.Quote(this.PropertyName), this.AdaptValue(this.PropertyValue));
            filter.Add(expression);

            if (!this.CaseSensitive)
            {
                filter.Add("({1} as {0}).IgnoreCase();", pCriteriaClass, this.FilterName);
            }

            return filter;
        }

        /// <summary>
        /// Only for DateTime properties with SearchType GreaterThan does the value expression get
        /// .AddSeconds(-1), so dtFrom becomes dtFrom.AddSeconds(-1) and the generated test compares
        /// against a moment one second earlier. Every other case, including GreaterOrEqualsThan,
        /// passes the text through unchanged.
        /// </summary>
        private string AdaptValue(string pValue)
        {
            if ((this.PropertyType == typeof(System.DateTime)) && (this.SearchType == EldaLio.Templates.AspNet.SearchType.GreaterThan))
            {
                return pValue + ".AddSeconds(-1)";
            }
            return pValue;
        }
    }
}
