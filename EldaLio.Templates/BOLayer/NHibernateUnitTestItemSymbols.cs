/*
 * Exposes the unit-test generation options of an NHibernateUnitTestItem template as typed
 * properties over a SymbolCollection of strings. A matching global class carries the same eight
 * options. Each getter parses its symbol's string and falls back to a default when the string is
 * empty. Each setter writes the ToString text and raises PropertyChanged only when that text
 * changes. The per-item constructor attaches itself to the template and marks the required
 * symbols. SetGlobalSymbol then links each per-item symbol to its global namesake, and CheckRows
 * depends on TestGetAll being true.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Xml.Serialization;
using EldaLio.Framework.Database;

namespace EldaLio.Templates.BOLayer
{
    /// <summary>
    /// Per-item option set. HasGlobalInstance is true and GlobalInstanceType names the global
    /// class, so the constructor rejects a template with no SymbolObjectType.
    /// </summary>
    [SymbolDataObject()]
    [Group("UnitTesting", ID = "a86d3889-f95f-4af1-acd1-215ed2ccd746")]
    public class NHibernateUnitTestItemSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        /// <summary>
        /// Backing store for every option, indexed by the symbol names used in the attributes
        /// below. Only the two-argument constructor sets it.
        /// </summary>
        protected   SymbolCollection                _symbols;
        private     GlobalNHibernateUnitTestItemSymbols _globalSymbols;
        #region ISymbolObject Members
        public GlobalNHibernateUnitTestItemSymbols GlobalSymbols
        {
            get { return _globalSymbols; }
            set { _globalSymbols = value; }
        }

        public virtual bool HasGlobalInstance
        {
            get { return true; }
        }

        public virtual Type GlobalInstanceType
        {
            get { return typeof(GlobalNHibernateUnitTestItemSymbols); }
        }

        public bool IsEnabled(string pSymbolName)
        {
            return GetSymbol(pSymbolName).Enabled;
        }

        public Symbol GetSymbol(string pSymbolName)
        {
            return _symbols[pSymbolName];
        }

        /// <summary>
        /// The argument must be a GlobalNHibernateUnitTestItemSymbols, or the cast throws
        /// InvalidCastException. Each of the eight per-item symbols is given its same-named global
        /// symbol through InheritanceStart. An option added to this class needs a line here and a
        /// property in the global class, or it takes part in no such link.
        /// </summary>
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            _globalSymbols	= (GlobalNHibernateUnitTestItemSymbols)pGlobalSymbolObject;
                GetSymbol("TestGetAll").InheritanceStart(_globalSymbols.GetSymbol("TestGetAll"));                                			
                GetSymbol("CheckRows").InheritanceStart(_globalSymbols.GetSymbol("CheckRows"));                                			
                GetSymbol("TestFetch").InheritanceStart(_globalSymbols.GetSymbol("TestFetch"));                                			
                GetSymbol("TestDataSet").InheritanceStart(_globalSymbols.GetSymbol("TestDataSet"));                                			
                GetSymbol("TestSave").InheritanceStart(_globalSymbols.GetSymbol("TestSave"));                                			
                GetSymbol("MaxAmountToFetch").InheritanceStart(_globalSymbols.GetSymbol("MaxAmountToFetch"));                                			
                GetSymbol("TestFetchParents").InheritanceStart(_globalSymbols.GetSymbol("TestFetchParents"));                                			
                GetSymbol("TestFetchChilds").InheritanceStart(_globalSymbols.GetSymbol("TestFetchChilds"));                                			
                }

        /// <summary>
        /// Checks a candidate value against the first SymbolAttribute on the property, with
        /// inherited attributes included in the search. The property must carry at least one such
        /// attribute; otherwise symattribs[0] throws IndexOutOfRangeException.
        /// </summary>
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            SymbolAttribute[] symattribs = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute attrib = symattribs[0];

            Errors errors = attrib.Validate(pValue);
            return errors;
        }

        /// <summary>
        /// Has no object-level rules: it returns a new ValidationResult without reading any option.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult res = new ValidationResult();
            return res;
        }


        /// <summary>
        /// No option here offers a list of choices, so after the null check the result is null.
        /// </summary>
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            return null;
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Keeps the subscriber list out of serialized output, so a deserialized instance starts
        /// with no handlers attached.
        /// </summary>
        [NonSerialized, XmlIgnore]
        protected PropertyChangedEventHandler _propertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, e);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The explicit accessors route subscriptions to the non-serialized field above, which
        /// OnPropertyChanged invokes only when it is not null.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion

        /// <summary>
        /// Only TestFetchParents and TestFetchChilds require a value. This matches the IsRequired
        /// flag on their attributes and their non-nullable bool type; the other six options are
        /// optional.
        /// </summary>
        public virtual void SetValueRequired()
        {
            GetSymbol("TestGetAll").ValueRequired = false;
            GetSymbol("CheckRows").ValueRequired = false;
            GetSymbol("TestFetch").ValueRequired = false;
            GetSymbol("TestDataSet").ValueRequired = false;
            GetSymbol("TestSave").ValueRequired = false;
            GetSymbol("MaxAmountToFetch").ValueRequired = false;
            GetSymbol("TestFetchParents").ValueRequired = true;
            GetSymbol("TestFetchChilds").ValueRequired = true;
        }

        /// <summary>
        /// Leaves _symbols and _template null. On an instance built this way, every symbol-backed
        /// member throws NullReferenceException.
        /// </summary>
        public NHibernateUnitTestItemSymbols()
        {
        }

        /// <summary>
        /// Order matters: _symbols must be set before SetValueRequired, which looks symbols up in
        /// it. The template receives this object as its SymbolsObject before the SymbolObjectType
        /// check runs. Because HasGlobalInstance is true, a template without a SymbolObjectType
        /// ends in ArgumentException.
        /// </summary>
        public NHibernateUnitTestItemSymbols(SymbolCollection pCollection,NHibernateUnitTestItem pTemplate)
        {
            if (pCollection == null)
                throw new ArgumentNullException("pCollection");
            if (pTemplate == null)
                throw new ArgumentNullException("pTemplate");

            _symbols    = pCollection;
            _template = pTemplate;
            pTemplate.SymbolsObject = this;
            SetValueRequired();

            if (this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
        }


        protected   NHibernateUnitTestItem _template;
        public      NHibernateUnitTestItem Template
        {
            get { return _template; }
        }

        

        /// <summary>
        /// Casts the template's parent, so a parent of any other type throws InvalidCastException.
        /// </summary>
        public TableTemplateTpl ParentTemplate
        {
            get { return (TableTemplateTpl)_template.ParentTemplate; }
        }
        [BooleanSymbol("TestGetAll", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate GetAll Test"
		, IsGlobal = true
        , Help = "This Test will retrieve ALL Records. If you have a very big table it is suggested that you turn OFF the tests."
        )]
        public bool? TestGetAll
        {
            // An empty stored string means the option was never set, so it reads as true.
            // Otherwise the text is parsed, and text other than True or False (in any letter case)
            // throws FormatException.
            get { 
		if (string.IsNullOrEmpty(_symbols["TestGetAll"].Value))
                   return true;
                return bool.Parse(_symbols["TestGetAll"].Value); 
            }
            set
            {
                // Reads value.Value, so assigning null throws InvalidOperationException. The text
                // is compared first, so assigning true when "True" is stored raises no
                // PropertyChanged.
                if (_symbols["TestGetAll"].Value != value.Value.ToString())
                {
                    _symbols["TestGetAll"].Value = value.Value.ToString();
                    OnPropertyChanged("TestGetAll");
                }
            }
        }
        [BooleanSymbol("CheckRows", ""
		, Label="Checks Rows > 0"
		, IsGlobal = true
        , Help = "Use this option to configure if the test will check that the fetched collection contains at least 1 record. Note: If your test is failing and you do not have records in this table it is better to turn this option OFF."
        , ParentSymbol="TestGetAll")]
        public bool? CheckRows
        {
            get {
                // CheckRows only has meaning under TestGetAll. While the parent is off, the getter
                // returns null whatever is stored. For example, TestGetAll holding "False" gives
                // null even if CheckRows holds "True".
                if (TestGetAll == null || !TestGetAll.Value)
                    return null;
		if (string.IsNullOrEmpty(_symbols["CheckRows"].Value))
                   return true;
                return bool.Parse(_symbols["CheckRows"].Value); 
            }
            set
            {
                // Writes are refused with a plain Exception while TestGetAll is false or null, so
                // the parent has to be enabled before CheckRows can change.
                if (TestGetAll == null || !TestGetAll.Value)
                    throw new Exception("parentSymbol TestGetAll not enabled, no setting allowed");
                if (_symbols["CheckRows"].Value != value.Value.ToString())
                {
                    _symbols["CheckRows"].Value = value.Value.ToString();
                    OnPropertyChanged("CheckRows");
                }
            }
        }
        [BooleanSymbol("TestFetch", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate a simple Fetch"
		, IsGlobal = true
        , Help = "Based on a predefined value that you give to the template it will do a simple PK Fetch"
        )]
        public bool? TestFetch
        {
            get { 
		// Same pattern as TestGetAll: an unset value reads as true and stored text goes through
		// bool.Parse.
		if (string.IsNullOrEmpty(_symbols["TestFetch"].Value))
                   return true;
                return bool.Parse(_symbols["TestFetch"].Value); 
            }
            set
            {
                if (_symbols["TestFetch"].Value != value.Value.ToString())
                {
                    _symbols["TestFetch"].Value = value.Value.ToString();
                    OnPropertyChanged("TestFetch");
                }
            }
        }
        [BooleanSymbol("TestDataSet", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate a simple test for the DataSet Feature."
		, IsGlobal = true
        , Help = "TODO : HELP"
        )]
        public bool? TestDataSet
        {
            get { 
		// Unset reads as true; the setter stores value.Value.ToString(), so null cannot be
		// assigned.
		if (string.IsNullOrEmpty(_symbols["TestDataSet"].Value))
                   return true;
                return bool.Parse(_symbols["TestDataSet"].Value); 
            }
            set
            {
                if (_symbols["TestDataSet"].Value != value.Value.ToString())
                {
                    _symbols["TestDataSet"].Value = value.Value.ToString();
                    OnPropertyChanged("TestDataSet");
                }
            }
        }
        [BooleanSymbol("TestSave", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate a Save Test"
		, IsGlobal = true
        , Help = "Gets the first object , changes some value (not pk) , and then saves it, fetchs it again, tests that the value was saved, restores the original value, saves again."
        )]
        public bool? TestSave
        {
            get { 
		// Unlike the other boolean options, an unset TestSave reads as false.
		if (string.IsNullOrEmpty(_symbols["TestSave"].Value))
                   return false;
                return bool.Parse(_symbols["TestSave"].Value); 
            }
            set
            {
                if (_symbols["TestSave"].Value != value.Value.ToString())
                {
                    _symbols["TestSave"].Value = value.Value.ToString();
                    OnPropertyChanged("TestSave");
                }
            }
        }
        [NumericSymbol("MaxAmountToFetch", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Amount of Objects to Fetch (Max)"
		, IsGlobal = true
        , Help = "Defines a maximum amount of objects to be fetched."
        )]
        public int? MaxAmountToFetch
        {
            get { 
		// An unset limit reads as 100. int.Parse throws FormatException on non-numeric text and
		// OverflowException on text beyond the int range.
		if (string.IsNullOrEmpty(_symbols["MaxAmountToFetch"].Value))
                   return 100;
                return int.Parse(_symbols["MaxAmountToFetch"].Value); 
            }
            set
            {
                // The limit is stored as the int's text, so 250 becomes "250" and a later read
                // parses it back to 250.
                if (_symbols["MaxAmountToFetch"].Value != value.Value.ToString())
                {
                    _symbols["MaxAmountToFetch"].Value = value.Value.ToString();
                    OnPropertyChanged("MaxAmountToFetch");
                }
            }
        }
        /// <summary>
        /// A non-nullable bool marked IsRequired, matching ValueRequired = true in
        /// SetValueRequired.
        /// </summary>
        [BooleanSymbol("TestFetchParents", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Test Access to Parent objects"
		, IsRequired = true
		, IsGlobal = true
        )]
        public bool TestFetchParents
        {
            get { 
		if (string.IsNullOrEmpty(_symbols["TestFetchParents"].Value))
                   return true;
                return bool.Parse(_symbols["TestFetchParents"].Value); 
            }
            set
            {
                // A plain bool, so value.ToString() needs no null handling and always stores
                // "True" or "False".
                if (_symbols["TestFetchParents"].Value != value.ToString())
                {
                    _symbols["TestFetchParents"].Value = value.ToString();
                    OnPropertyChanged("TestFetchParents");
                }
            }
        }
        [BooleanSymbol("TestFetchChilds", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Test Access to Childs (Collections)"
		, IsRequired = true
		, IsGlobal = true
        )]
        public bool TestFetchChilds
        {
            get { 
		// Same default-true parsing as TestFetchParents: unset text reads as true.
		if (string.IsNullOrEmpty(_symbols["TestFetchChilds"].Value))
                   return true;
                return bool.Parse(_symbols["TestFetchChilds"].Value); 
            }
            set
            {
                if (_symbols["TestFetchChilds"].Value != value.ToString())
                {
                    _symbols["TestFetchChilds"].Value = value.ToString();
                    OnPropertyChanged("TestFetchChilds");
                }
            }
        }
        
    }

    /// <summary>
    /// Global counterpart holding the same eight options. It has no global instance of its own, and
    /// its symbol attributes omit IsGlobal.
    /// </summary>
    [SymbolDataObject()]
    [Group("UnitTesting", ID = "a86d3889-f95f-4af1-acd1-215ed2ccd746")]
    public class GlobalNHibernateUnitTestItemSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        /// <summary>
        /// Set only by the one-argument constructor; the parameterless constructor leaves it null.
        /// </summary>
        protected   SymbolCollection                _symbols;
        #region ISymbolObject Members
        /// <summary>
        /// False and a null GlobalInstanceType end the chain: nothing sits above this object.
        /// </summary>
        public virtual bool HasGlobalInstance
        {
            get { return false; }
        }

        public virtual Type GlobalInstanceType
        {
            get { return null; }
        }

        public bool IsEnabled(string pSymbolName)
        {
            return GetSymbol(pSymbolName).Enabled;
        }

        public Symbol GetSymbol(string pSymbolName)
        {
            return _symbols[pSymbolName];
        }

        /// <summary>
        /// There is no higher level to link to, so the call does nothing.
        /// </summary>
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
        }

        /// <summary>
        /// Same lookup as the per-item class: the property needs at least one SymbolAttribute, or
        /// symattribs[0] throws IndexOutOfRangeException.
        /// </summary>
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            SymbolAttribute[] symattribs = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute attrib = symattribs[0];

            Errors errors = attrib.Validate(pValue);
            return errors;
        }

        public virtual ValidationResult Validate()
        {
            ValidationResult res = new ValidationResult();
            return res;
        }


        /// <summary>
        /// Unlike the per-item class, which returns null, this throws NotSupportedException for any
        /// non-null property.
        /// </summary>
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            throw new System.NotSupportedException();
        }
        #endregion

        #region INotifyPropertyChanged Members
        [NonSerialized, XmlIgnore]
        protected PropertyChangedEventHandler _propertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, e);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion

        /// <summary>
        /// Same required pattern as the per-item class. The one-argument constructor here does not
        /// call it.
        /// </summary>
        public virtual void SetValueRequired()
        {
            GetSymbol("TestGetAll").ValueRequired = false;
            GetSymbol("CheckRows").ValueRequired = false;
            GetSymbol("TestFetch").ValueRequired = false;
            GetSymbol("TestDataSet").ValueRequired = false;
            GetSymbol("TestSave").ValueRequired = false;
            GetSymbol("MaxAmountToFetch").ValueRequired = false;
            GetSymbol("TestFetchParents").ValueRequired = true;
            GetSymbol("TestFetchChilds").ValueRequired = true;
        }

        public GlobalNHibernateUnitTestItemSymbols()
        {
        }

        /// <summary>
        /// Only stores the collection: there is no template link and no SetValueRequired call.
        /// </summary>
        public GlobalNHibernateUnitTestItemSymbols(SymbolCollection pCollection)
        {
            if (pCollection == null)
                throw new ArgumentNullException("pCollection");

            _symbols    = pCollection;
        }

        

        
        [BooleanSymbol("TestGetAll", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate GetAll Test"
        , Help = "This Test will retrieve ALL Records. If you have a very big table it is suggested that you turn OFF the tests."
        )]
        public bool? TestGetAll
        {
            get { 
		// Unset text reads as true, the same default as the per-item TestGetAll.
		if (string.IsNullOrEmpty(_symbols["TestGetAll"].Value))
                   return true;
                return bool.Parse(_symbols["TestGetAll"].Value); 
            }
            set
            {
                if (_symbols["TestGetAll"].Value != value.Value.ToString())
                {
                    _symbols["TestGetAll"].Value = value.Value.ToString();
                    OnPropertyChanged("TestGetAll");
                }
            }
        }
        [BooleanSymbol("CheckRows", ""
		, Label="Checks Rows > 0"
        , Help = "Use this option to configure if the test will check that the fetched collection contains at least 1 record. Note: If your test is failing and you do not have records in this table it is better to turn this option OFF."
        , ParentSymbol="TestGetAll")]
        public bool? CheckRows
        {
            get {
                // Same parent rule as the per-item CheckRows: the getter returns null while this
                // object's TestGetAll is off.
                if (TestGetAll == null || !TestGetAll.Value)
                    return null;
		if (string.IsNullOrEmpty(_symbols["CheckRows"].Value))
                   return true;
                return bool.Parse(_symbols["CheckRows"].Value); 
            }
            set
            {
                // Refuses writes with a plain Exception unless this object's TestGetAll is true.
                if (TestGetAll == null || !TestGetAll.Value)
                    throw new Exception("parentSymbol TestGetAll not enabled, no setting allowed");
                if (_symbols["CheckRows"].Value != value.Value.ToString())
                {
                    _symbols["CheckRows"].Value = value.Value.ToString();
                    OnPropertyChanged("CheckRows");
                }
            }
        }
        [BooleanSymbol("TestFetch", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate a simple Fetch"
        , Help = "Based on a predefined value that you give to the template it will do a simple PK Fetch"
        )]
        public bool? TestFetch
        {
            get { 
		if (string.IsNullOrEmpty(_symbols["TestFetch"].Value))
                   return true;
                return bool.Parse(_symbols["TestFetch"].Value); 
            }
            set
            {
                if (_symbols["TestFetch"].Value != value.Value.ToString())
                {
                    _symbols["TestFetch"].Value = value.Value.ToString();
                    OnPropertyChanged("TestFetch");
                }
            }
        }
        [BooleanSymbol("TestDataSet", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate a simple test for the DataSet Feature."
        , Help = "TODO : HELP"
        )]
        public bool? TestDataSet
        {
            get { 
		if (string.IsNullOrEmpty(_symbols["TestDataSet"].Value))
                   return true;
                return bool.Parse(_symbols["TestDataSet"].Value); 
            }
            set
            {
                if (_symbols["TestDataSet"].Value != value.Value.ToString())
                {
                    _symbols["TestDataSet"].Value = value.Value.ToString();
                    OnPropertyChanged("TestDataSet");
                }
            }
        }
        [BooleanSymbol("TestSave", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Generate a Save Test"
        , Help = "Gets the first object , changes some value (not pk) , and then saves it, fetchs it again, tests that the value was saved, restores the original value, saves again."
        )]
        public bool? TestSave
        {
            get { 
		// Reads as false when unset, as in the per-item class.
		if (string.IsNullOrEmpty(_symbols["TestSave"].Value))
                   return false;
                return bool.Parse(_symbols["TestSave"].Value); 
            }
            set
            {
                if (_symbols["TestSave"].Value != value.Value.ToString())
                {
                    _symbols["TestSave"].Value = value.Value.ToString();
                    OnPropertyChanged("TestSave");
                }
            }
        }
        [NumericSymbol("MaxAmountToFetch", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Amount of Objects to Fetch (Max)"
        , Help = "Defines a maximum amount of objects to be fetched."
        )]
        public int? MaxAmountToFetch
        {
            get { 
		// Reads as 100 when unset; other text goes through int.Parse and can throw FormatException
		// or OverflowException.
		if (string.IsNullOrEmpty(_symbols["MaxAmountToFetch"].Value))
                   return 100;
                return int.Parse(_symbols["MaxAmountToFetch"].Value); 
            }
            set
            {
                if (_symbols["MaxAmountToFetch"].Value != value.Value.ToString())
                {
                    _symbols["MaxAmountToFetch"].Value = value.Value.ToString();
                    OnPropertyChanged("MaxAmountToFetch");
                }
            }
        }
        [BooleanSymbol("TestFetchParents", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Test Access to Parent objects"
		, IsRequired = true
        )]
        public bool TestFetchParents
        {
            get { 
		if (string.IsNullOrEmpty(_symbols["TestFetchParents"].Value))
                   return true;
                return bool.Parse(_symbols["TestFetchParents"].Value); 
            }
            set
            {
                // Compares the "True" or "False" text so that an unchanged value raises no
                // PropertyChanged.
                if (_symbols["TestFetchParents"].Value != value.ToString())
                {
                    _symbols["TestFetchParents"].Value = value.ToString();
                    OnPropertyChanged("TestFetchParents");
                }
            }
        }
        [BooleanSymbol("TestFetchChilds", "a86d3889-f95f-4af1-acd1-215ed2ccd746"
		, Label="Test Access to Childs (Collections)"
		, IsRequired = true
        )]
        public bool TestFetchChilds
        {
            get { 
		if (string.IsNullOrEmpty(_symbols["TestFetchChilds"].Value))
                   return true;
                return bool.Parse(_symbols["TestFetchChilds"].Value); 
            }
            set
            {
                // Same change check as TestFetchParents; only a different text is written and
                // announced.
                if (_symbols["TestFetchChilds"].Value != value.ToString())
                {
                    _symbols["TestFetchChilds"].Value = value.ToString();
                    OnPropertyChanged("TestFetchChilds");
                }
            }
        }
        
    }

}
