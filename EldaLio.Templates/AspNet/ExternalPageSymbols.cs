/*
 * Holds the options of an external-page template. It wraps a SymbolCollection and exposes its
 * single URL symbol as a string property that raises PropertyChanged when the value changes. The
 * constructor links itself back as the template's SymbolsObject, marks URL as required and turns
 * on auto-calculation for it. Validate reports a missing URL except while the URL is
 * auto-calculated and the template is dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Generic.UIOptions;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [SymbolDataObject, Group("General", ID="b2d383ee-003c-4bcc-be0f-d557d55a795b")]
    public class ExternalPageSymbols : ISymbolObject,  INotifyPropertyChanged, IValidatable
    {
        protected SymbolCollection _symbols;
        protected PropertyChangedEventHandler _propertyChanged;
        protected ExternalPage _template;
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
                return null;
            }
        }
        /// <summary>
        /// Looks up the symbol by name in the wrapped collection and returns its Enabled flag.
        /// </summary>
        public bool IsEnabled(string pSymbolName)
        {
            return this.GetSymbol(pSymbolName).Enabled;
        }

        public Symbol GetSymbol(string pSymbolName)
        {
            return _symbols[pSymbolName];
        }

        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
        }

        /// <summary>
        /// The property must carry at least one SymbolAttribute, because only the first one found
        /// is used for validation and indexing an empty array throws.
        /// </summary>
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            SymbolAttribute[] attArr = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute att = attArr[0];

            Errors err = att.Validate(pValue);
            return err;
        }

        public virtual ValidationResult Validate()
        {
            ValidationResult vr = new ValidationResult();

            // The condition reduces to "not auto-calculated, or template not dirty"; only an
            // auto-calculated URL on a dirty template skips the required check.
            if ( ( !URLIsAutoCalculated ) || ( URLIsAutoCalculated && !this.Template.IsDirty ) )
			{
				if (string.IsNullOrEmpty(URL))
				{
					vr.AddError(Template, "Template Option:[URL] - 'External URL' is required.");
				}
			}
			
            return vr;
        }

        /// <summary>
        /// After the argument check this always returns null, so no symbol of this class offers a
        /// list of choices.
        /// </summary>
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            return null;
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Called from the constructor, so an override runs before the body of a derived
        /// constructor has run.
        /// </summary>
        public virtual void SetValueRequired()
        {
            GetSymbol("URL").ValueRequired=true;
        }

        #endregion

        public ExternalPageSymbols()
        {
        }

        public ExternalPageSymbols( SymbolCollection pCollection, ExternalPage pTemplate)
        {
            if(pCollection == null)
                throw new ArgumentNullException("pCollection");
            if(pTemplate == null)
                throw new ArgumentNullException("pTemplate");

            _symbols = pCollection;
            _template = pTemplate;
                                    
            (pTemplate as BaseTemplate).SymbolsObject = this;
            SetValueRequired();


            // HasGlobalInstance is false in this class, so this check only takes effect when an
            // override returns true.
            if (this.HasGlobalInstance && (pTemplate as BaseTemplate).TplInfo.SymbolObjectType == null)
            {
                throw new System.ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
            }

            this._symbols["URL"].EnableAutoCalculation();                      
        }

		public ExternalPage Template
		{
			get
			{
				return _template;
			}
		}

        [StringSymbol("URL", "b2d383ee-003c-4bcc-be0f-d557d55a795b", Label="External URL", IsRequired=true, IsAutoCalculated=true, Help="Reference to an External page. If is does not belong to this site, prefix with http:// example : http://www.site.example" )]
        public string URL
        {
            // A null symbol value is returned as an empty string, so callers never receive null.
            get
            { 
                if (_symbols["URL"].Value == null)
                    return string.Empty;
                else
                    return _symbols["URL"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                {
                    throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }

				// String != compares by value, so setting the same text again neither writes the
				// symbol nor raises PropertyChanged.
				if (_symbols["URL"].Value != value)
				{
					_symbols["URL"].Value = value;
					OnPropertyChanged("URL");
				}
            }
        }
        /// <summary>
        /// Reads and writes the auto-calculation flag on the underlying URL symbol; Validate
        /// depends on it.
        /// </summary>
        public bool URLIsAutoCalculated
        {
            get
            {
                return this._symbols["URL"].IsAutoCalculated;
            }
            set
            {
                this._symbols["URL"].IsAutoCalculated = value;
            }
        }
    }
}
