/*
 * Exposes a unit-testing template's settings as typed properties, stored as strings in a shared
 * SymbolCollection keyed by symbol name. The two-argument constructor stores the collection and
 * template, registers this object as the template's SymbolsObject, then marks which symbols need
 * values. Getters read and parse the stored text. Setters write text back and raise
 * PropertyChanged only when the text changes. SubDir is gated by IsActive: it reads as null and
 * refuses writes unless IsActive is true.
 */
namespace EldaLio.Templates.BOLayer
{
    using EldaLio.Framework.Templates;
    using EldaLio.Framework.Generic;
    using System;
    using System.Reflection;
    using System.Collections;
    using System.ComponentModel;

    [Group("UnitTesting", ID = "edac8535-0332-4916-8f89-94d35fca0c5b", IsVisible=true)]
    [SymbolDataObject()]
    public class NHibernateUnitTestSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        /// <summary>
        /// Every typed property reads and writes through this collection. Only the two-argument
        /// constructor sets it, so after the default constructor any property or GetSymbol call
        /// throws NullReferenceException.
        /// </summary>
        protected SymbolCollection _symbols;
        protected NHibernateUnitTest _template;

        public virtual bool HasGlobalInstance { get { return false; } }

        public virtual Type GlobalInstanceType { get { return null; } }

        public bool IsEnabled(string pSymbolName) { return this.GetSymbol(pSymbolName).Enabled; }

        public Symbol GetSymbol(string pSymbolName) { return _symbols[pSymbolName]; }

        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject) { }

        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }
            // Precondition: the property must carry a SymbolAttribute, inherited ones included.
            // Only the first one found is used, and with none, attributes[0] throws
            // IndexOutOfRangeException.
            SymbolAttribute[] attributes = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute s = attributes[0];
            Errors e = s.Validate(pValue);
            return e;
        }

        public virtual ValidationResult Validate()
        {
            // No symbol is checked here; subclasses override this to add rules.
            ValidationResult vr = new ValidationResult();
            return vr;
        }

        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }
            return null;
        }

        /// <summary>
        /// Backing delegate for the explicit event accessors below, so that subclasses can raise
        /// the event through OnPropertyChanged.
        /// </summary>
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

        /// <summary>
        /// The constructor calls this. IsActive and RunTests may stay empty, while SubDir must have
        /// a value.
        /// </summary>
        public virtual void SetValueRequired()
        {
            this.GetSymbol("IsActive").ValueRequired = false;
            this.GetSymbol("RunTests").ValueRequired = false;
            this.GetSymbol("SubDir").ValueRequired = true;
        }

        public NHibernateUnitTestSymbols() { }

        public NHibernateUnitTestSymbols(SymbolCollection pCollection, NHibernateUnitTest pTemplate)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }
            // These fields must be set before SetValueRequired runs, because GetSymbol indexes
            // _symbols.
            this._symbols = pCollection;
            this._template = pTemplate;
            pTemplate.SymbolsObject = this;
            this.SetValueRequired();
            // HasGlobalInstance is false here, so this check only fires in subclasses that
            // override it.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null) { throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal."); }
}

        public NHibernateUnitTest Template { get { return (NHibernateUnitTest)this._template; } }

        public BOLayerTpl ParentTemplate { get { return (BOLayerTpl)this._template.ParentTemplate; } }

        [BooleanSymbol("IsActive", "edac8535-0332-4916-8f89-94d35fca0c5b",
            Label = "Activated")]
        public bool? IsActive
        {
            get
            {
                // A missing or empty value reads as true, so a new symbol set starts activated.
                // Any other text must be parseable by Boolean.Parse or a FormatException follows.
                if (string.IsNullOrEmpty(_symbols["IsActive"].Value)) { return true; }
                return Boolean.Parse(_symbols["IsActive"].Value);
            }
            set
            {
                // Assigning null throws InvalidOperationException from value.Value. bool.ToString
                // yields "True" or "False", so a stored "true" differs textually: it is rewritten
                // once and the change is raised.
                if (_symbols["IsActive"].Value != value.Value.ToString())
                {
                    _symbols["IsActive"].Value = value.Value.ToString();
                    OnPropertyChanged("IsActive");
                }
            }
        }

        [ActionSymbol("RunTests", "",
            Label = "Runs the Tests",
            Help = "Click on the Button to be able to run the Tests.",
            ParentSymbol = "IsActive")]
        public void RunTests()
        {
            this.Template.RunTests();
        }

        [StringSymbol("SubDir", "",
            Label = "Place the Test Files in SubDirectory",
            IsRequired = true,
            Help = "Allows to configure if the Generated Test Class should go into a separate directory (default = yes) or if they should be generated in the root Generation Directory.",
            ParentSymbol = "IsActive",
            HasDefaultValue = true)]
        public string SubDir
        {
            get
            {
                // The IsActive getter never returns null, so this reduces to IsActive being false.
                if ((!IsActive.HasValue) || (!(IsActive.Value == true))) { return null; }
                // Only null falls back to the ".\Tests\" default; an empty string is returned
                // unchanged.
                if (_symbols["SubDir"].Value == null) { return ".\\Tests\\"; }
                return _symbols["SubDir"].Value;
            }
            set
            {
                // Set IsActive to true before assigning SubDir, or this throws.
                if ((!IsActive.HasValue) || (!(IsActive.Value == true))) { throw new Exception("parentSymbol IsActive not enabled, no setting allowed"); }
                if ((value != null) && (value.Length > Int32.MaxValue)) { throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString()); }
                if (_symbols["SubDir"].Value != value)
                {
                    _symbols["SubDir"].Value = value;
                    OnPropertyChanged("SubDir");
                }
            }
        }
    }
}
