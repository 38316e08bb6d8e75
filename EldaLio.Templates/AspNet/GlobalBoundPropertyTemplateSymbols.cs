/*
 * Holds project-wide default settings for bound properties. Each setting lives as a string in the
 * shared _symbols collection, keyed by symbol name. Boolean getters treat an empty value as their
 * default and parse anything else. Text getters return fallback text for null and return null when
 * their parent boolean is off, and their setters throw in that state. Every setter raises
 * OnPropertyChanged only when the stored string actually changes.
 */
using System;
using System.Collections;
using System.Reflection;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using System.Collections.Generic;

namespace EldaLio.Templates.AspNet
{

#pragma warning disable 1591
    #region  Symbols
    [GroupAttribute("Bound Properties", ID = "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28")]
    [GroupAttribute("Visibility", ID = "ed15a885-2c6b-4e58-950e-e55592000427")]
    [SymbolDataObject()]
    public class GlobalBoundPropertyTemplateSymbols : GlobalPropertyTemplateSymbols
    {
        #region Inherit

        /// <summary>
        /// A non-null property always ends in NotSupportedException, so this class offers no list
        /// of choices for any symbol.
        /// </summary>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            throw new NotSupportedException();
        }

        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol(pGlobalSymbolObject);
        }

        public override ValidationResult Validate()
        {
            ValidationResult lBase = base.Validate();
            return lBase;
        }

        /// <summary>
        /// The base runs first, so the flags set here override any the base set for the same names.
        /// Boolean switches are marked required, while free-text symbols such as ErrorSymbol,
        /// DataTypeErrorMsg, FormatMask and NullText may stay empty.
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

        #endregion


        public GlobalBoundPropertyTemplateSymbols()
        {
        }

        /// <summary>
        /// Keeps the collection in _symbols, which every accessor below indexes by symbol name.
        /// </summary>
        public GlobalBoundPropertyTemplateSymbols(SymbolCollection pCollection)
            : base(pCollection)
        {
            if(pCollection == null)
                throw new ArgumentNullException("pCollection");
            _symbols = pCollection;
        }
       
        /// <summary>
        /// The group string matches the ID of the "Bound Properties" group attribute on this class.
        /// </summary>
        [BooleanSymbol("DisablePK", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
           Label = "Disable if Primary Key",
           IsRequired = true,
           Help = "When using Edit Mode should the Primary Key fields be considered read-only (thus disabled from editing)?")]
        public bool DisablePK {
           get {
              // Null or empty means true. Otherwise bool.Parse accepts "True" or "false" in any
              // case and throws FormatException for other text.
              if (string.IsNullOrEmpty(_symbols["DisablePK"].Value)) return true;
              return bool.Parse(_symbols["DisablePK"].Value); }
           set {
              // Compares against value.ToString(), which is "True" or "False". A stored "true"
              // therefore differs from true, gets rewritten as "True", and raises a change event.
              if (_symbols["DisablePK"].Value != value.ToString())
              {
                 _symbols["DisablePK"].Value = value.ToString();
                 OnPropertyChanged("DisablePK");
              }
           }
        }

        [BooleanSymbol("UseDbRepositoryValidators", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
           Label = "Use DbRepository Validators",
           IsRequired = true,
           Help = "By default we assume that all Validations rules defined in the Database Repository should be applied to the UI , but if for some reason you would like to turn this feature OFF please uncheck this option.")]
        public bool UseDbRepositoryValidators {
           get {
              // Defaults to true like DisablePK, so repository validators apply until this is
              // explicitly set to false.
              if (string.IsNullOrEmpty(_symbols["UseDbRepositoryValidators"].Value)) return true;
              return bool.Parse(_symbols["UseDbRepositoryValidators"].Value); }
           set {
              if (_symbols["UseDbRepositoryValidators"].Value != value.ToString()) {
                  _symbols["UseDbRepositoryValidators"].Value = value.ToString();
                  OnPropertyChanged("UseDbRepositoryValidators");
              }}
        }

        /// <summary>
        /// Child of UseDbRepositoryValidators. Its value only matters while that switch is on.
        /// </summary>
        [StringSymbol("ErrorSymbol", "", HasDefaultValue=true,
           Label="Error Symbol",
           Help="What symbol/text should be used to alert the user that there is an error on this property.", 
           ParentSymbol="UseDbRepositoryValidators")]
        public string ErrorSymbol
        {
            get {
               // The parent gate is checked before the stored value, so a saved symbol is hidden
               // while validators are off.
               if(!UseDbRepositoryValidators)
                  return null;
               // Only null falls back to "(*)". A stored empty string is returned as is, which
               // lets the error marker be blank.
               if(_symbols["ErrorSymbol"].Value == null)
                   return "(*)";
               return _symbols["ErrorSymbol"].Value; }
            set {
               // Callers must turn UseDbRepositoryValidators on before assigning this, or the
               // setter throws.
               if (!UseDbRepositoryValidators)
                   throw new Exception("parentSymbol UseDbRepositoryValidators not enabled, no setting allowed");
               if (value != null && value.Length > int.MaxValue)
                   throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
               // An ordinary string comparison, so going from null to "" still counts as a change
               // and raises the event.
               if (_symbols["ErrorSymbol"].Value != value) {
                   _symbols["ErrorSymbol"].Value = value;
                   OnPropertyChanged("ErrorSymbol");
               }}
        }

        [BooleanSymbol("AddDataTypeValidator", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
           Label = "Add DataType Validators",
           IsRequired = true,
           Help = "If true it will add 1 extra validator to check that the input matches the Property DataType.")]
        public bool AddDataTypeValidator {
            get {
               // Empty means true, so the extra data-type validator is added by default.
               if (string.IsNullOrEmpty(_symbols["AddDataTypeValidator"].Value)) return true;
               return bool.Parse(_symbols["AddDataTypeValidator"].Value); }
            set {
               if (_symbols["AddDataTypeValidator"].Value != value.ToString())
               {
                   _symbols["AddDataTypeValidator"].Value = value.ToString();
                   OnPropertyChanged("AddDataTypeValidator");
               }
            }
        }

        [StringSymbol("DataTypeErrorMsg", "", HasDefaultValue=true,
           Label="DataType Mismatch Error",
           Help="Specify the error message to see when the typed value does not match the property DataType. This Message uses the following parameters: {0} --> Column Name , {1} --> DataType required.", 
           ParentSymbol="AddDataTypeValidator")]
        public string DataTypeErrorMsg
        {
            get {
               // Null whenever AddDataTypeValidator is off, whatever text is stored.
               if (!AddDataTypeValidator)
                  return null;
               // Per the help text, {0} is the column name and {1} the required type. With "Age"
               // and "Int32", the default reads "[Age] must be of type Int32.".
               if (_symbols["DataTypeErrorMsg"].Value == null)
                   return "[{0}] must be of type {1}.";
               return _symbols["DataTypeErrorMsg"].Value; }
            set {
               // AddDataTypeValidator must be on before this can be set.
               if (!AddDataTypeValidator)
                   throw new Exception("parentSymbol AddDataTypeValidator not enabled, no setting allowed");
               if (value != null && value.Length > int.MaxValue)
                   throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
               if (_symbols["DataTypeErrorMsg"].Value != value) {
                   _symbols["DataTypeErrorMsg"].Value = value;
                   OnPropertyChanged("DataTypeErrorMsg");
               }}
        }

        [BooleanSymbol("MapListValidator", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
           Label = "Map List Validator to DropDown",
           IsRequired = true,
           Help = "If the Column contains a Validator of Type ListValidator it means it has a list of possible options. By default, this is mapped to a special dropdown control with the specified Validator options as DropDown Items. You can turn this option OFF if your Database contains invalid vales (not listed in your options) or if you just don't want to have the dropdown.")]
        public bool MapListValidator {
            get {
               // Defaults to true, so list validators map to a dropdown unless this is stored as
               // "False".
               if (string.IsNullOrEmpty(_symbols["MapListValidator"].Value)) return true;
               return bool.Parse(_symbols["MapListValidator"].Value); }
            set {
               if (_symbols["MapListValidator"].Value != value.ToString())
               {
                   _symbols["MapListValidator"].Value = value.ToString();
                   OnPropertyChanged("MapListValidator");
               }
            }
        }

        [BooleanSymbol("UseFormatting", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
           Label = "Use DbRepository Formatting",
           IsRequired = true,
           Help = "If present it will use the formatting specified in the Database Repository for this Property.")]
        public bool UseFormatting {
            get {
               // Same empty-means-true rule, so repository formatting is used by default.
               if (string.IsNullOrEmpty(_symbols["UseFormatting"].Value)) return true;
               return bool.Parse(_symbols["UseFormatting"].Value); }
            set {
               if (_symbols["UseFormatting"].Value != value.ToString())
               {
                   _symbols["UseFormatting"].Value = value.ToString();
                   OnPropertyChanged("UseFormatting");
               }
            }
        }

 
        [BooleanSymbol("UseLabelAsNonEditable", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28",
           Label = "Use Label for Non Editable",
           IsRequired = true,
           Help = "By default the Template use a Label (instead of a TextBox ) for ReadOnly Actions. If you prefer to have a read-only textbox instead please turn this option OFF and a Textbox will be used instead of a Label.")]
        public bool UseLabelAsNonEditable {
           get {
              // Empty means true, so read-only actions get a Label unless this is stored as
              // "False".
              if (string.IsNullOrEmpty(_symbols["UseLabelAsNonEditable"].Value)) return true;
              return bool.Parse(_symbols["UseLabelAsNonEditable"].Value); }
           set {
              if (_symbols["UseLabelAsNonEditable"].Value != value.ToString())
              {
                  _symbols["UseLabelAsNonEditable"].Value = value.ToString();
                  OnPropertyChanged("UseLabelAsNonEditable");
              }
           }
        }

        [StringSymbol("NullText", "d7f2d331-9b0d-418e-b4ac-b85d0c2e0a28", HasDefaultValue = true,
           Label = "Null Text",
           Help = "This allows you to configure a value to show on the UI in case that the underlying object has a null value.")]
        public string NullText
        {
            get {
               // Unlike the other text symbols this has no parent switch, so it can always be read
               // and set. Only null maps to "(NULL)".
               if (_symbols["NullText"].Value == null)
                   return "(NULL)";
               return _symbols["NullText"].Value; }
            set {
               if (value != null && value.Length > int.MaxValue)
                   throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
               if (_symbols["NullText"].Value != value) {
                   _symbols["NullText"].Value = value;
                   OnPropertyChanged("NullText");
               }}
        }
    }
    #endregion
}
