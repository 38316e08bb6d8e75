/*
 * Adds three NHibernate driver settings to the generic app-config symbol object, stored in the
 * same SymbolCollection. The constructor passes the collection and template to the base, then sets
 * the shared fields itself, registers this object as the template's SymbolsObject, calls
 * SetValueRequired and turns on auto-calculation for the three driver symbols. GenDriverAssembly
 * is a boolean that defaults to true. While it is false, the two driver-name strings read as null
 * and reject writes. Each driver symbol has a companion property exposing its IsAutoCalculated
 * flag.
 */
namespace EldaLio.Templates.Utils
{
    using EldaLio.Framework.Templates;
    using EldaLio.Framework.Generic;
    using System;
    using System.Reflection;
    using System.Collections;

    [Group("NHibernate", ID = "0ff944b3-8c8b-4662-ad0b-b4a2503e2fc6")]
    [SymbolDataObject()]
    public class NHibernateAppConfigSymbols : AppConfigSymbols
    {
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            // A null property throws here before the base lookup runs.
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }
            IList l = base.GetDataSource(pProperty);
            if (l != null) { return l; }
            return null;
        }

        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol(pGlobalSymbolObject);
        }

        public override ValidationResult Validate()
        {
            ValidationResult res = base.Validate();
            return res;
        }

        /// <summary>
        /// The base requirements apply first. All three driver symbols are then required, so these
        /// names must exist in the collection.
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired();
            base.GetSymbol("GenDriverAssembly").ValueRequired = true;
            base.GetSymbol("ClientDriverPartialName").ValueRequired = true;
            base.GetSymbol("ClientDriverFullName").ValueRequired = true;
        }

        public NHibernateAppConfigSymbols() : base() { }

        public NHibernateAppConfigSymbols(SymbolCollection pCollection, NHibernateAppConfig pTemplate) : base(pCollection, (AppConfig)pTemplate)
        {
            // The constructor initializer has already run base(...), so a null argument reaches
            // the base constructor before these checks.
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }
            this._symbols = pCollection;
            this._template = pTemplate;
            pTemplate.SymbolsObject = this;
            this.SetValueRequired();
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null) { throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal."); }
            // These calls match IsAutoCalculated = true on the three symbols' attributes.
            this._symbols["GenDriverAssembly"].EnableAutoCalculation();
            this._symbols["ClientDriverPartialName"].EnableAutoCalculation();
            this._symbols["ClientDriverFullName"].EnableAutoCalculation();

        }

        /// <summary>
        /// Hides the base Template to return the NHibernate-specific type.
        /// </summary>
        public new NHibernateAppConfig Template { get { return (NHibernateAppConfig)this._template; } }

        [BooleanSymbol("GenDriverAssembly", "0ff944b3-8c8b-4662-ad0b-b4a2503e2fc6",
            Label = "Generate ADO.NET Driver Assembly Information",
            IsRequired = true,
            IsAutoCalculated = true,
            Help = "NHibernate 1.2 loads the required ADO.NET providers (assemblies) using full assembly names, since this depends on each configuration")]
        public bool GenDriverAssembly
        {
            get
            {
                // A missing or empty value reads as true, the same default as IsActive in the
                // unit-test symbols.
                if (string.IsNullOrEmpty(_symbols["GenDriverAssembly"].Value)) { return true; }
                return Boolean.Parse(_symbols["GenDriverAssembly"].Value);
            }
            set
            {
                // value.ToString() gives "True" or "False", so a stored "true" is rewritten once
                // and raises the change.
                if (_symbols["GenDriverAssembly"].Value != value.ToString())
                {
                    _symbols["GenDriverAssembly"].Value = value.ToString();
                    OnPropertyChanged("GenDriverAssembly");
                }
            }
        }

        /// <summary>
        /// Reads and writes the flag on the symbol itself rather than its value, so toggling it
        /// raises no PropertyChanged.
        /// </summary>
        public bool GenDriverAssemblyIsAutoCalculated
        {
            get { return _symbols["GenDriverAssembly"].IsAutoCalculated; }
            set { _symbols["GenDriverAssembly"].IsAutoCalculated = value; }
        }

        [StringSymbol("ClientDriverPartialName", "",
            Label = "Driver(Assembly) Partial Name",
            IsRequired = true,
            IsAutoCalculated = true,
            Help = "The partial name of the Assembly (Example: Oracle.DataAccess)",
            ParentSymbol = "GenDriverAssembly")]
        public string ClientDriverPartialName
        {
            get
            {
                // Null means the option is off, while empty means it is on but unset. For example,
                // with GenDriverAssembly true and no stored value, this returns "".
                if (!GenDriverAssembly) { return null; }
                if (_symbols["ClientDriverPartialName"].Value == null) { return string.Empty; }
                return _symbols["ClientDriverPartialName"].Value;
            }
            set
            {
                // Set GenDriverAssembly to true before assigning a driver name, or this throws.
                if (!GenDriverAssembly) { throw new Exception("parentSymbol GenDriverAssembly not enabled, no setting allowed"); }
                if ((value != null) && (value.Length > Int32.MaxValue)) { throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString()); }
                // Plain string comparison, so reassigning the same text raises no change.
                if (_symbols["ClientDriverPartialName"].Value != value)
                {
                    _symbols["ClientDriverPartialName"].Value = value;
                    OnPropertyChanged("ClientDriverPartialName");
                }
            }
        }

        public bool ClientDriverPartialNameIsAutoCalculated
        {
            get { return _symbols["ClientDriverPartialName"].IsAutoCalculated; }
            set { _symbols["ClientDriverPartialName"].IsAutoCalculated = value; }
        }

        [StringSymbol("ClientDriverFullName", "",
            Label = "Driver(Assembly) Full Name",
            IsRequired = true,
            IsAutoCalculated = true,
            Help = "The fullName name of the Assembly (Example: Oracle.DataAccess,Version=2.102.2.20,Culture=neutral,PublicKeyToken=89b483f429c47342)",
            ParentSymbol = "GenDriverAssembly")]
        public string ClientDriverFullName
        {
            get
            {
                // Same three-way result as ClientDriverPartialName: null when off, empty when
                // unset, otherwise the stored text.
                if (!GenDriverAssembly) { return null; }
                if (_symbols["ClientDriverFullName"].Value == null) { return string.Empty; }
                return _symbols["ClientDriverFullName"].Value;
            }
            set
            {
                // The same gate as the partial name applies, so both names depend on
                // GenDriverAssembly.
                if (!GenDriverAssembly) { throw new Exception("parentSymbol GenDriverAssembly not enabled, no setting allowed"); }
                if ((value != null) && (value.Length > Int32.MaxValue)) { throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString()); }
                if (_symbols["ClientDriverFullName"].Value != value)
                {
                    _symbols["ClientDriverFullName"].Value = value;
                    OnPropertyChanged("ClientDriverFullName");
                }
            }
        }

        /// <summary>
        /// Paired with ClientDriverFullName in the same way as the other two driver symbols.
        /// </summary>
        public bool ClientDriverFullNameIsAutoCalculated
        {
            get { return _symbols["ClientDriverFullName"].IsAutoCalculated; }
            set { _symbols["ClientDriverFullName"].IsAutoCalculated = value; }
        }
    }
}
