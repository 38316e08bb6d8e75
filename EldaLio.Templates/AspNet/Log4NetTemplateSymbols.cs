/*
 * Exposes a Log4Net template's five options as typed properties over a shared SymbolCollection, in
 * which every value is stored as a string under its symbol name. The constructor links this object
 * to its template and marks which symbols need values. Getters parse the stored strings and fill
 * in defaults, while setters write strings back and raise PropertyChanged only when the text
 * differs. Validate either checks one property through its SymbolAttribute or checks the whole
 * object for empty required strings, reporting errors against the template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Utility;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Every symbol attribute below carries this same ID string, placing all five options in this
    /// group.
    /// </summary>
    [GroupAttribute("General", ID = "3bd58ee8-3ff7-42c8-847d-599b3477cda4")]
    [SymbolDataObjectAttribute]
    public class Log4NetTemplateSymbols
        : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        #region Declarations

        /// <summary>
        /// Holds the stored text of every option; each getter, setter and GetSymbol call reads it
        /// by symbol name, so all options share this one store.
        /// </summary>
        protected SymbolCollection _symbols;
        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event below.
        /// </summary>
        protected PropertyChangedEventHandler _propertyChanged;
        protected Log4NetTemplate _template;

        #endregion
        #region Constructor(s)

        /// <summary>
        /// Leaves _symbols and _template null, so the option properties, GetSymbol and
        /// SetValueRequired fail on an instance built this way.
        /// </summary>
        public Log4NetTemplateSymbols()
        {
        }

        public Log4NetTemplateSymbols(SymbolCollection pCollection, Log4NetTemplate pTemplate)
        {
            if (pCollection == null)
            {
                throw new ArgumentNullException("pCollection");
            }
            if (pTemplate == null)
            {
                throw new ArgumentNullException("pTemplate");
            }

            _symbols = pCollection;
            _template = pTemplate;

            // The template gets its back-link before the global-instance check, so the link stays
            // in place even if that check throws. SetValueRequired is virtual, so a subclass
            // override runs here, before the subclass's own constructor body.
            pTemplate.SymbolsObject = this;
            // Set Symbol objects based on this Symbol class
            SetValueRequired();

            // HasGlobalInstance is false in this class, so this check only matters for subclasses
            // that override it; those also need a SymbolObjectType on the template info.
            if (this.HasGlobalInstance)
            {
                if (pTemplate.TplInfo.SymbolObjectType == null)
                {
                    throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
                }
            }
        }
        #endregion
        #region Property Definitions

        public Log4NetTemplate Template
        {
            get { return this._template; }
        }

        [BooleanSymbolAttribute("Log4NetIsActive", "3bd58ee8-3ff7-42c8-847d-599b3477cda4",
                                Label = "Activate Log4Net Logging",
                                Help = "This option allows you to enable/disable the Log4Net Template.")]
        public System.Boolean? Log4NetIsActive
        {
            get
            {
                // Null or empty text means the option was never set, so it reads as true; other
                // text goes through Boolean.Parse, which accepts "True" or "False" in any letter
                // case and throws FormatException on anything else.
                if (string.IsNullOrEmpty(_symbols["Log4NetIsActive"].Value))
                {
                    return true;
                }
                else
                {
                    return System.Boolean.Parse(this._symbols["Log4NetIsActive"].Value);
                }
            }
            set
            {
                // A null value is stored as an empty string, which the getter then reads back as
                // true. Comparing first keeps PropertyChanged quiet when nothing changes, e.g.
                // setting true over a stored "True".
                if (this._symbols["Log4NetIsActive"].Value != (value.HasValue ? value.Value.ToString() : string.Empty))
                {
                    this._symbols["Log4NetIsActive"].Value = value.HasValue ? value.Value.ToString() : string.Empty;
                    this.OnPropertyChanged("Log4NetIsActive");
                }
            }
        }

        [StringSymbolAttribute("LogFilename", "3bd58ee8-3ff7-42c8-847d-599b3477cda4",
                       Label = "Log filename",
                       IsRequired = true,
                       Help = "The file name to log to",
                       HasDefaultValue = true)]
        public System.String LogFilename
        {
            get
            {
                // Only null falls back to "Log.txt"; an empty string is returned as is, which
                // Validate then reports as missing.
                if (_symbols["LogFilename"].Value == null)
                {
                    return "Log.txt";
                }
                else
                {
                    return _symbols["LogFilename"].Value;
                }
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
                }
                // Strings compare by value, so the event fires only when the text actually
                // changes.
                if (_symbols["LogFilename"].Value != value)
                {
                    _symbols["LogFilename"].Value = value;
                    this.OnPropertyChanged("LogFilename");
                }
            }
        }
        [StringSymbolAttribute("Dateformat", "3bd58ee8-3ff7-42c8-847d-599b3477cda4",
                      Label = "Date Format",
                      IsRequired = true,
                      Help = "The date format for the loglines",
                      HasDefaultValue = true)]
        public System.String Dateformat
        {
            get
            {
                // Same rule as LogFilename: only null gets the "yyyy.MM.dd" default, and an empty
                // string passes through.
                if (_symbols["Dateformat"].Value == null)
                {
                    return "yyyy.MM.dd";
                }
                else
                {
                    return _symbols["Dateformat"].Value;
                }
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                {
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
                }
                if (_symbols["Dateformat"].Value != value)
                {
                    _symbols["Dateformat"].Value = value;
                    this.OnPropertyChanged("Dateformat");
                }

            }
        }

        [BooleanSymbolAttribute("AppendToFile", "3bd58ee8-3ff7-42c8-847d-599b3477cda4",
                                Label = "Append to file",
                                Help = "Append to the file")]

        public System.Boolean? AppendToFile
        {
            get
            {
                // Same defaulting as Log4NetIsActive: an unset or empty value reads as true.
                if (string.IsNullOrEmpty(_symbols["AppendToFile"].Value))
                {
                    return true;
                }
                else
                {
                    return System.Boolean.Parse(this._symbols["AppendToFile"].Value);
                }
            }
            set
            {
                if (this._symbols["AppendToFile"].Value != value.Value.ToString())
                {
                    this._symbols["AppendToFile"].Value = value.Value.ToString();
                    this.OnPropertyChanged("AppendToFile");
                }
            }
        }

        [BooleanSymbolAttribute("StaticLogFilename", "3bd58ee8-3ff7-42c8-847d-599b3477cda4",
                                Label = "Static log file name",
                                Help = "By default file.log is always the current file. Optionally file.log.yyyy-mm-dd for current formatted datePattern can by the currently logging file (or file.log.curSizeRollBackup or even file.log.yyyy-mm-dd.curSizeRollBackup).This will make time based rollovers with a large number of backups much faster as the appender it won't have to rename all the backups! Append to the file")]
        public System.Boolean? StaticLogFilename
        {
            get
            {
                // An unset or empty value reads as true; stored text must parse as a Boolean.
                if (string.IsNullOrEmpty(_symbols["StaticLogFilename"].Value))
                {
                    return true;
                }
                else
                {
                    return System.Boolean.Parse(this._symbols["StaticLogFilename"].Value);
                }
            }
            set
            {
                if (this._symbols["StaticLogFilename"].Value != value.Value.ToString())
                {
                    this._symbols["StaticLogFilename"].Value = value.Value.ToString();
                    this.OnPropertyChanged("StaticLogFilename");
                }
            }
        }

        #endregion

        #region ISymbolObject Members

        /// <summary>
        /// A subclass that returns true here must make sure the template names a SymbolObjectType,
        /// or the constructor throws.
        /// </summary>
        public virtual bool HasGlobalInstance
        {
            get { return false;  }
        }
        public virtual System.Type GlobalInstanceType
        {
            get { return null; }
        }

        /// <summary>
        /// Reads the Enabled flag of the named symbol from the shared collection.
        /// </summary>
        public bool IsEnabled(string pSymbolName)
        {
            return this.GetSymbol(pSymbolName).Enabled;
        }
        public Symbol GetSymbol(string pSymbolName)
        {
            return this._symbols[pSymbolName];
        }
        /// <summary>
        /// Does nothing here; subclasses can override it to receive the global symbol object.
        /// </summary>
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
        }
        #endregion
        #region IValidateable Members

        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }
            // Takes the first SymbolAttribute on the property, inherited ones included, and lets
            // it validate the value; the property must carry one for atts[0] to exist.
            SymbolAttribute[] atts = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute sa = atts[0];
            Errors errors = sa.Validate(pValue);
            return errors;
        }

        /// <summary>
        /// Because the getters swap null for defaults, only an explicitly stored empty string fails
        /// these checks; e.g. LogFilename set to "" adds one error, while leaving it null adds
        /// none.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();

            // Validation messages
            if (string.IsNullOrEmpty(this.LogFilename))
            {
                result.AddError(this.Template, "Template Option:[LogFilename] - 'Log filename' is required.");
            }
            if (string.IsNullOrEmpty(this.Dateformat))
            {
                result.AddError(this.Template, "Template Option:[Dateformat] - 'Date Format' is required.");
            }

            return result;
        }

        #endregion
        #region ISymbolObject Members

        /// <summary>
        /// None of these options is backed by a list, so no data source is returned, but a null
        /// property is still rejected.
        /// </summary>
        public virtual System.Collections.IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }
            return null;
        }
        #endregion
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Invokes the subscribers with this object as sender; when there are none, nothing
        /// happens.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanged(e);
        }

        /// <summary>
        /// The explicit accessors keep subscribers in _propertyChanged, the field that
        /// OnPropertyChanged invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += (PropertyChangedEventHandler)value;
            }
            remove
            {
                _propertyChanged -= (PropertyChangedEventHandler)value;
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// These flags match the IsRequired settings on the attributes: only LogFilename and
        /// Dateformat need values.
        /// </summary>
        public virtual void SetValueRequired()
        {

            this.GetSymbol("Log4NetIsActive").ValueRequired = false;
            this.GetSymbol("LogFilename").ValueRequired = true;
            this.GetSymbol("Dateformat").ValueRequired = true;
            this.GetSymbol("AppendToFile").ValueRequired = false;
            this.GetSymbol("StaticLogFilename").ValueRequired = false;
        }
        #endregion

    }
}
