/*
 * Holds the per-property settings of an ASP.NET bound-property template, each stored as a string
 * in a shared symbol collection keyed by symbol name and exposed as a typed property. The
 * constructor stores the collection and template, registers itself as the template's symbols
 * object, marks which symbols need a value, and switches FormatMask to auto-calculation.
 * SetGlobalSymbol then starts inheritance for every symbol marked IsGlobal from the same-named
 * symbol of a GlobalBoundPropertyTemplateSymbols instance. Getters fall back to defaults when the
 * stored string is missing, and setters raise a property-changed notification only when the stored
 * string actually changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Templates;
using EldaLio.Templates.Utils.NetUtils ;
using EldaLio.Framework.Generic;
using EldaLio.Templates.Utils.Schemas;
using EldaLio.Framework.Collections;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// The two Group attributes declare groups by ID, and each symbol attribute below that passes
    /// one of these IDs as its second argument is placed in Bound Properties or Visibility.
    /// </summary>
    [SymbolDataObject]
    [Group("Bound Properties", ID = "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28")]
    [Group("Visibility", ID = "ed15a885-2c6b-4e58-950e-e55592000427")]
    public class BoundPropertyTemplateSymbols : PropertyTemplateSymbols
    {
        /// <summary>
        /// Global object that the inherited symbols are linked to; null until SetGlobalSymbol or
        /// the GlobalSymbols setter assigns it.
        /// </summary>
        GlobalBoundPropertyTemplateSymbols _globalSymbols;

        /// <summary>
        /// Rejects a null property, then passes the base lookup through unchanged, so a null base
        /// result is returned as null.
        /// </summary>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            IList data = base.GetDataSource(pProperty);
            if (data != null)
                return data;

            return null;
        }


        /// <summary>
        /// Assigning through this setter only replaces the reference and starts no inheritance on
        /// any symbol, so the links between symbols are made only by SetGlobalSymbol.
        /// </summary>
        public GlobalBoundPropertyTemplateSymbols GlobalSymbols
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
        /// Always TRUE: these symbols inherit their values from a GlobalSymbols instance.
        /// </summary>
        public override bool HasGlobalInstance
        {
            get
            {
                // Because this is true, the two-argument constructor rejects any template whose
                // info declares no SymbolObjectType.
                return true; 
            }
        }
        /// <summary>
        /// Returns the Type of the object that Holds the Global Properties for this Symbol
        /// </summary>
        public override Type GlobalInstanceType
        {
            get
            {
                return typeof(GlobalBoundPropertyTemplateSymbols);
            }
        }
        
        /// <summary>
        /// Sets the GlobalPropertiesSymbols for this Symbol.
        /// </summary>
        /// <param name="pGlobalSymbolObject">GlobalPropertiesSymbols Object.</param>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            // The base runs first, then the argument is cast, so an object of another type throws
            // InvalidCastException only after the base has already handled it.
            base.SetGlobalSymbol(pGlobalSymbolObject);

            this._globalSymbols = (GlobalBoundPropertyTemplateSymbols)pGlobalSymbolObject;
            // Links exactly the nine symbols whose attributes set IsGlobal; FormatMask and the
            // four Include symbols are not linked and keep only their own values.
            GetSymbol("DisablePK").InheritanceStart(_globalSymbols.GetSymbol("DisablePK"));
            GetSymbol("UseDbRepositoryValidators").InheritanceStart(_globalSymbols.GetSymbol("UseDbRepositoryValidators"));
            GetSymbol("ErrorSymbol").InheritanceStart(_globalSymbols.GetSymbol("ErrorSymbol"));
            GetSymbol("AddDataTypeValidator").InheritanceStart(_globalSymbols.GetSymbol("AddDataTypeValidator"));
            GetSymbol("DataTypeErrorMsg").InheritanceStart(_globalSymbols.GetSymbol("DataTypeErrorMsg"));
            GetSymbol("MapListValidator").InheritanceStart(_globalSymbols.GetSymbol("MapListValidator"));
            GetSymbol("UseFormatting").InheritanceStart(_globalSymbols.GetSymbol("UseFormatting"));
            GetSymbol("UseLabelAsNonEditable").InheritanceStart(_globalSymbols.GetSymbol("UseLabelAsNonEditable"));
            GetSymbol("NullText").InheritanceStart(_globalSymbols.GetSymbol("NullText"));

        }

        /// <summary>
        /// Adds no checks of its own, so the result is whatever the base validation returns.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = base.Validate();

            return result;
        }

        /// <summary>
        /// Base requirements are applied first and then overridden for all fourteen symbols: the
        /// ten booleans are required, while ErrorSymbol, DataTypeErrorMsg, FormatMask and NullText
        /// are optional, and each of these four getters returns a fallback or null instead of
        /// failing on a missing value.
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired();
            GetSymbol("DisablePK").ValueRequired = true;
            GetSymbol("UseDbRepositoryValidators").ValueRequired = true;
            GetSymbol("ErrorSymbol").ValueRequired = false;
            GetSymbol("AddDataTypeValidator").ValueRequired = true;
            GetSymbol("DataTypeErrorMsg").ValueRequired = false;
            GetSymbol("MapListValidator").ValueRequired = true;
            GetSymbol("UseFormatting").ValueRequired = true;
            GetSymbol("FormatMask").ValueRequired = false;
            GetSymbol("UseLabelAsNonEditable").ValueRequired = true;
            GetSymbol("NullText").ValueRequired = false;
            GetSymbol("IncludeInsert").ValueRequired = true;
            GetSymbol("IncludeChange").ValueRequired = true;
            GetSymbol("IncludeDelete").ValueRequired = true;
            GetSymbol("IncludeView").ValueRequired = true;
        }
        /// <summary>
        /// Minimal constructor, used for Documentation Purposes only
        /// </summary>
        public BoundPropertyTemplateSymbols()
            : base()
        {
        }

        /// <summary>
        /// Both arguments are checked only after the base constructor has already received them.
        /// </summary>
        public BoundPropertyTemplateSymbols(SymbolCollection pCollection, BoundPropertyTemplate pTemplate)
            : base(pCollection, pTemplate)
        {
            if (pCollection == null)
                throw new ArgumentNullException("pCollection");

            if (pTemplate == null)
                throw new ArgumentNullException("pTemplate");

            this._symbols = pCollection;
            this._template = pTemplate;
            // Points the template back at this object, so the template and its symbols refer to
            // each other from here on.
            pTemplate.SymbolsObject = this;

            SetValueRequired();
            // HasGlobalInstance is always true here, so the check depends only on the template
            // info; SymbolsObject has already been set on the template when this throws.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");

            // FormatMask is the only symbol whose attribute sets IsAutoCalculated, and it is the
            // only one switched to auto-calculation here.
            this._symbols["FormatMask"].EnableAutoCalculation();
        }

        public BoundPropertyTemplate Template
        {
            get
            {
                // The cast holds for objects built with the two-argument constructor, which only
                // accepts a BoundPropertyTemplate.
                return (BoundPropertyTemplate)this._template;
            }
        }

        #region Symbol Properties

        [BooleanSymbol("DisablePK", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
            Label = "Disable if Primary Key", IsRequired = true, IsGlobal = true,
            Help = "When using Edit Mode should the Primary Key fields be considered read-only (thus disabled from editing)?"
        )]
        public bool DisablePK
        {
            get
            {
                // All boolean symbols follow this pattern: a null or empty string reads as true,
                // and anything else goes through Boolean.Parse, so stored text such as "yes"
                // throws FormatException.
                if (String.IsNullOrEmpty(_symbols["DisablePK"].Value))
                    return true;

                return Boolean.Parse(_symbols["DisablePK"].Value);
            }
            set
            {
                // The setter stores value.ToString(), which is "True" or "False", and compares
                // strings; a stored "true" differs from "True", so setting true once rewrites it
                // and raises a change.
                if (_symbols["DisablePK"].Value != value.ToString())
                {
                    _symbols["DisablePK"].Value = value.ToString();
                    OnPropertyChanged("DisablePK");
                }
            }
        }
        [BooleanSymbol("UseDbRepositoryValidators", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
            Label = "Use DbRepository Validators", IsRequired = true, IsGlobal = true,
            Help = "By default we assume that all Validations rules defined in the Database Repository should be applied to the UI , but if for some reason you would like to turn this feature OFF please uncheck this option."
        )]
        public bool UseDbRepositoryValidators
        {
            get
            {
                // Parent of ErrorSymbol: while this reads false, ErrorSymbol reads null and
                // rejects every write.
                if (String.IsNullOrEmpty(_symbols["UseDbRepositoryValidators"].Value))
                    return true;

                return Boolean.Parse(_symbols["UseDbRepositoryValidators"].Value);
            }
            set
            {
                if (_symbols["UseDbRepositoryValidators"].Value != value.ToString())
                {
                    _symbols["UseDbRepositoryValidators"].Value = value.ToString();
                    OnPropertyChanged("UseDbRepositoryValidators");
                }
            }
        }
        [StringSymbol("ErrorSymbol", "",
            Label = "Error Symbol", IsGlobal = true,
            Help = "What symbol/text should be used to alert the user that there is an error on this property.",
            ParentSymbol = "UseDbRepositoryValidators", HasDefaultValue = true
        )]
        public string ErrorSymbol
        {
            get
            {
                // Returns null whenever the parent flag is off, whatever is stored.
                if (!UseDbRepositoryValidators)
                    return null;

                // Only null falls back to "(*)"; a stored empty string is returned as it is, so an
                // empty symbol text is possible.
                if (_symbols["ErrorSymbol"].Value == null)
                    return "(*)";

                return _symbols["ErrorSymbol"].Value;
            }
            set
            {
                // Writes are refused with a plain Exception while UseDbRepositoryValidators is
                // false, so the parent flag has to be enabled before assigning.
                if (!UseDbRepositoryValidators)
                    throw new Exception("parentSymbol UseDbRepositoryValidators not enabled, no setting allowed");
                    
                if (value != null && value.Length > Int32.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
                // The != comparison on strings is ordinal, so only a real change is stored and
                // announced; assigning null stores null, which the getter turns back into "(*)".
                if (_symbols["ErrorSymbol"].Value != value)
                {
                    _symbols["ErrorSymbol"].Value = value;
                    OnPropertyChanged("ErrorSymbol");
                }
            }
        }
        [BooleanSymbol("AddDataTypeValidator", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
            Label = "Add DataType Validators", IsRequired = true, IsGlobal = true,
            Help = "If true it will add 1 extra validator to check that the input matches the Property DataType."
        )]
        public bool AddDataTypeValidator
        {
            get
            {
                // Parent of DataTypeErrorMsg, which reads null and rejects writes while this is
                // false.
                if (String.IsNullOrEmpty(_symbols["AddDataTypeValidator"].Value))
                    return true;

                return Boolean.Parse(_symbols["AddDataTypeValidator"].Value);
            }
            set
            {
                if (_symbols["AddDataTypeValidator"].Value != value.ToString())
                {
                    _symbols["AddDataTypeValidator"].Value = value.ToString();
                    OnPropertyChanged("AddDataTypeValidator");
                }
            }
        }
        [StringSymbol("DataTypeErrorMsg", "",
            Label = "DataType Mismatch Error", IsGlobal = true,
            Help = "Specify the error message to see when the typed value does not match the property DataType. This Message uses the following parameters: {0} --> Column Name , {1} --> DataType required.",
            ParentSymbol = "AddDataTypeValidator", HasDefaultValue = true
        )]
        public string DataTypeErrorMsg
        {
            get
            {
                if (!AddDataTypeValidator)
                    return null;

                // A null stored value falls back to a composite format string whose {0} takes the
                // column name and {1} the required type, giving for example "[Age] must be of type
                // Int32.".
                if (_symbols["DataTypeErrorMsg"].Value == null)
                    return @"[{0}] must be of type {1}.";

                return _symbols["DataTypeErrorMsg"].Value;
            }
            set
            {
                // Same guard as ErrorSymbol: assignment throws while AddDataTypeValidator is off.
                if (!AddDataTypeValidator)
                    throw new Exception("parentSymbol AddDataTypeValidator not enabled, no setting allowed");

                if (value != null && value.Length > Int32.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
                if (_symbols["DataTypeErrorMsg"].Value != value)
                {
                    _symbols["DataTypeErrorMsg"].Value = value;
                    OnPropertyChanged("DataTypeErrorMsg");
                }
            }
        }
        [BooleanSymbol("MapListValidator", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
            Label = "Map List Validator to DropDown", IsRequired = true, IsGlobal = true,
            Help = "If the Column contains a Validator of Type ListValidator it means it has a list of possible options. By default, this is mapped to a special dropdown control with the specified Validator options as DropDown Items. You can turn this option OFF if your Database contains invalid vales (not listed in your options) or if you just don't want to have the dropdown."
        )]
        public bool MapListValidator
        {
            get
            {
                // Reads true when unset; a stored value must parse as a boolean.
                if (String.IsNullOrEmpty(_symbols["MapListValidator"].Value))
                    return true;

                return Boolean.Parse(_symbols["MapListValidator"].Value);
            }
            set
            {
                if (_symbols["MapListValidator"].Value != value.ToString())
                {
                    _symbols["MapListValidator"].Value = value.ToString();
                    OnPropertyChanged("MapListValidator");
                }
            }
        }
        [BooleanSymbol("UseFormatting", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
            Label = "Use DbRepository Formatting", IsRequired = true, IsGlobal = true,
            Help = "If present it will use the formatting specified in the Database Repository for this Property."
        )]
        public bool UseFormatting
        {
            get
            {
                // Parent of FormatMask: while this is false, FormatMask reads null and rejects
                // writes.
                if (String.IsNullOrEmpty(_symbols["UseFormatting"].Value))
                    return true;

                return Boolean.Parse(_symbols["UseFormatting"].Value);
            }
            set
            {
                if (_symbols["UseFormatting"].Value != value.ToString())
                {
                    _symbols["UseFormatting"].Value = value.ToString();
                    OnPropertyChanged("UseFormatting");
                }
            }
        }
        [StringSymbol("FormatMask", "",
          Label = "Format Mask", IsAutoCalculated = true,
          Help = "todo : help",
          ParentSymbol = "UseFormatting"
      )]
        public string FormatMask
        {
            get
            {
                // Unlike the other string symbols, a null stored mask reads as an empty string
                // rather than a text default, and null comes back only when UseFormatting is off.
                if(!UseFormatting)
                    return null;

                if (_symbols["FormatMask"].Value == null)
                    return String.Empty;
                return _symbols["FormatMask"].Value;
            }
            set
            {
                // Assignment throws a plain Exception while UseFormatting is false.
                if (!UseFormatting)
                    throw new Exception("parentSymbol UseFormatting not enabled, no setting allowed");

                if (value != null && value.Length > Int32.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
                if (_symbols["FormatMask"].Value != value)
                {
                    _symbols["FormatMask"].Value = value;
                    OnPropertyChanged("FormatMask");
                }
            }
        }
        /// <summary>
        /// Reads and writes the FormatMask symbol's auto-calculation flag directly, with no
        /// UseFormatting guard and no property-changed notification.
        /// </summary>
        public bool FormatMaskIsAutoCalculated
        {
            get
            {
                return _symbols["FormatMask"].IsAutoCalculated;
            }
            set
            {
                _symbols["FormatMask"].IsAutoCalculated = value;
            }
        }
        [BooleanSymbol("UseLabelAsNonEditable", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
            Label = "Use Label for Non Editable", IsRequired = true, IsGlobal=true,
            Help = "By default the Template use a Label (instead of a TextBox ) for ReadOnly Actions. If you prefer to have a read-only textbox instead please turn this option OFF and a Textbox will be used instead of a Label."
        )]
        public bool UseLabelAsNonEditable
        {
            get
            {
                // Reads true when unset, like the other boolean symbols.
                if (String.IsNullOrEmpty(_symbols["UseLabelAsNonEditable"].Value))
                    return true;

                return Boolean.Parse(_symbols["UseLabelAsNonEditable"].Value);
            }
            set
            {
                if (_symbols["UseLabelAsNonEditable"].Value != value.ToString())
                {
                    _symbols["UseLabelAsNonEditable"].Value = value.ToString();
                    OnPropertyChanged("UseLabelAsNonEditable");
                }
            }
        }
        [StringSymbol("NullText", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
            Label = "Null Text", IsGlobal = true,
            Help = "This allows you to configure a value to show on the UI in case that the underlying object has a null value.",
            HasDefaultValue = true
        )]
        public string NullText
        {
            // NullText has no parent symbol, so it can always be read and written; a null stored
            // value reads as "(NULL)", while an empty one is returned empty.
            get
            {
                if (_symbols["NullText"].Value == null)
                    return @"(NULL)";
                return _symbols["NullText"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
                if (_symbols["NullText"].Value != value)
                {
                    _symbols["NullText"].Value = value;
                    OnPropertyChanged("NullText");
                }
            }
        }
        /// <summary>
        /// The four Include symbols are in the Visibility group, are not linked to the global
        /// object, and read as true until a stored value says otherwise.
        /// </summary>
        [BooleanSymbol("IncludeInsert", "ed15a885-2c6b-4e58-950e-e55592000427",
          Label = "Include on Insert", IsRequired = true,
            Help = "Should this property be included in the Insert Action?"
        )]
        public bool IncludeInsert
        {
            get
            {
                if (String.IsNullOrEmpty(_symbols["IncludeInsert"].Value))
                    return true;

                return Boolean.Parse(_symbols["IncludeInsert"].Value);
            }
            set
            {
                if (_symbols["IncludeInsert"].Value != value.ToString())
                {
                    _symbols["IncludeInsert"].Value = value.ToString();
                    OnPropertyChanged("IncludeInsert");
                }
            }
        }
        [BooleanSymbol("IncludeChange", "ed15a885-2c6b-4e58-950e-e55592000427",
            Label = "Include on Change", IsRequired = true,
            Help = "Should this property be included in the Change Action?"
        )]
        public bool IncludeChange
        {
            get
            {
                // Same parsing and default as IncludeInsert.
                if (String.IsNullOrEmpty(_symbols["IncludeChange"].Value))
                    return true;

                return Boolean.Parse(_symbols["IncludeChange"].Value);
            }
            set
            {
                if (_symbols["IncludeChange"].Value != value.ToString())
                {
                    _symbols["IncludeChange"].Value = value.ToString();
                    OnPropertyChanged("IncludeChange");
                }
            }
        }
        [BooleanSymbol("IncludeDelete", "ed15a885-2c6b-4e58-950e-e55592000427",
            Label = "Include on Delete", IsRequired = true,
            Help = "Should this property be included in the Delete Action?"
        )]
        public bool IncludeDelete
        {
            get
            {
                // Same parsing and default as IncludeInsert.
                if (String.IsNullOrEmpty(_symbols["IncludeDelete"].Value))
                    return true;

                return Boolean.Parse(_symbols["IncludeDelete"].Value);
            }
            set
            {
                if (_symbols["IncludeDelete"].Value != value.ToString())
                {
                    _symbols["IncludeDelete"].Value = value.ToString();
                    OnPropertyChanged("IncludeDelete");
                }
            }
        }
        [BooleanSymbol("IncludeView", "ed15a885-2c6b-4e58-950e-e55592000427",
            Label = "Include on View", IsRequired = true,
            Help = "Should this property be included in the View Action?"
        )]
        public bool IncludeView
        {
            get
            {
                // Same parsing and default as IncludeInsert.
                if (String.IsNullOrEmpty(_symbols["IncludeView"].Value))
                    return true;

                return Boolean.Parse(_symbols["IncludeView"].Value);
            }
            set
            {
                if (_symbols["IncludeView"].Value != value.ToString())
                {
                    _symbols["IncludeView"].Value = value.ToString();
                    OnPropertyChanged("IncludeView");
                }
            }
        }
        #endregion

    }
}
