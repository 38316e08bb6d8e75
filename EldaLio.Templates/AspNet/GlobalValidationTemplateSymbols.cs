/*
 * Holds one global validation option, whether to generate a validation summary, and implements the
 * symbol object, change notification and validation interfaces directly instead of inheriting
 * them. The flag is kept as text in a symbol collection: a null or empty value reads as true, and
 * anything else is parsed with bool.Parse. Symbols are read by name through GetSymbol. The
 * single-property Validate checks a value against the property's first SymbolAttribute, while the
 * parameterless Validate returns an empty result and GetDataSource is not supported.
 * HasGlobalInstance is false and GlobalInstanceType is null, and SetGlobalSymbol does nothing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet 
{
    /// <summary>
    /// Summary description for GlobalValidationTemplateSymbols.
    /// </summary>
    [SymbolDataObject, Group("Basic Options", ID="ae92b193-2099-416f-8895-d2a4ece36061")]
    public class GlobalValidationTemplateSymbols : ISymbolObject , INotifyPropertyChanged , IValidatable
    {
        protected SymbolCollection _symbols;

        [BooleanSymbol("GenValidationSummary", "ae92b193-2099-416f-8895-d2a4ece36061", Label = "Use Validation Summary", IsRequired = true, Help = "TODO : WRITE HELP"), ]
        public bool GenValidationSummary
        {
            get
            {
                // Null or empty means true, so the summary is on by default.
                if  ((string.IsNullOrEmpty(_symbols["GenValidationSummary"].Value)))
                {
                    {
                        return true;
                    }
                }
                // bool.Parse accepts 'True' or 'False' in any letter case and throws
                // FormatException for any other text.
                return bool.Parse(_symbols["GenValidationSummary"].Value);
            }

            set
            {
                // value.ToString() yields 'True' or 'False', which the getter parses back.
                if  (_symbols["GenValidationSummary"].Value != value.ToString())
                {
                    {
                        _symbols["GenValidationSummary"].Value = value.ToString();
                        OnPropertyChanged("GenValidationSummary");
                    }
                }
            }
        }

        public virtual bool HasGlobalInstance
        {
            get
            {
                return false;
            }
        }

        public virtual Type GlobalInstanceType
        {
            get
            {
                return null ;
            }
        }

        public bool IsEnabled(string pSymbolName)
        {
            return GetSymbol(pSymbolName).Enabled ;

        }
        
        /// <summary>
        /// Looks the symbol up in the collection by name; only the parameter constructor sets that
        /// collection, so after the default constructor it is null.
        /// </summary>
        public Symbol GetSymbol(String pSymbolName)
        {
            return _symbols[pSymbolName] ;
        }

        public GlobalValidationTemplateSymbols()
        : base()
        {
        }

        public GlobalValidationTemplateSymbols(SymbolCollection pCollection)
        : base()
        {
            if ((pCollection == null))
            {
                {
                    throw new ArgumentNullException("pCollection");
                }
            }

            _symbols = pCollection;
        }

        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
        }

        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if ((pProperty == null))
            {
                {
                    throw new ArgumentNullException("pProperty");
                }
            }

            // Reads attributes including inherited ones; the first one decides the check, and a
            // property with none makes symbolAtts[0] throw IndexOutOfRangeException.
            SymbolAttribute[] symbolAtts = (SymbolAttribute[]) pProperty.GetCustomAttributes(typeof(SymbolAttribute), true) ;
            SymbolAttribute symbolAtt = symbolAtts[0] ;

            Errors symbolErrors = symbolAtt.Validate(pValue) ;

            return symbolErrors ;
        }

        public virtual ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            return result;
        }
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
        	if ((pProperty == null))
            {
                {
                    throw new ArgumentNullException("pProperty");
                }
            }
        	throw new NotSupportedException();
	   }

        protected PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        protected virtual void OnPropertyChanged(String propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The explicit accessors keep the handlers in _propertyChanged, which OnPropertyChanged
        /// invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        public virtual void SetValueRequired()
        {
            GetSymbol("GenValidationSummary").ValueRequired = true;
        }

    }
}
