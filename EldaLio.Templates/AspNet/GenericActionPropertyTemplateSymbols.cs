/*
 * Holds the options of a generic action column. It extends the base action symbols with four
 * string symbols: ActionKey, ActionText, HeaderText and ToolTip. Each property reads its symbol
 * with null mapped to an empty string, and writes only when the value changes, raising
 * PropertyChanged. SetValueRequired marks ActionKey and ActionText as required and explicitly
 * leaves HeaderText and ToolTip optional. Validate adds errors for the two required values on top
 * of the base result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Generic.UIOptions;
using EldaLio.Framework.Templates;
using EldaLio.Templates.Utils;

namespace EldaLio.Templates.AspNet
{
    [SymbolDataObject, Group("Action", ID="31e6daa0-14a0-4fdf-9dda-42e5b611e085")]
    public class GenericActionPropertyTemplateSymbols : BaseActionPropertyTemplateSymbols
    {
        /// <summary>
        /// Defers fully to the base class; this class adds no lists of its own, so anything the
        /// base does not supply comes back as null.
        /// </summary>
        public override System.Collections.IList GetDataSource(PropertyInfo pProperty)
        {
            if(pProperty == null )
                throw new ArgumentNullException("pProperty");

            IList il = base.GetDataSource (pProperty);
            if(il != null)
                return il;
            

            return null;
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol (pGlobalSymbolObject);
        }

        /// <summary>
        /// Errors are appended to the base result, so one call reports base problems together with
        /// a missing ActionKey or ActionText. Empty and null values both count as missing.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult vr = base.Validate ();

            if (string.IsNullOrEmpty(ActionKey))
            {
                vr.AddError(Template, "Template Option:[ActionKey] - 'Action ID' is required.");
            }

            if (string.IsNullOrEmpty(ActionText))
            {
                vr.AddError(Template, "Template Option:[ActionText] - 'Text for Action' is required.");
            }

            return vr;
        }

        /// <summary>
        /// The base requirements are applied first; HeaderText and ToolTip are then set to not
        /// required explicitly, overriding any earlier setting for them.
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired ();
            GetSymbol("ActionKey").ValueRequired = true;
            GetSymbol("ActionText").ValueRequired = true;
            GetSymbol("HeaderText").ValueRequired = false;
            GetSymbol("ToolTip").ValueRequired = false;
        }

        public GenericActionPropertyTemplateSymbols()
        {
        }

        /// <summary>
        /// The base constructor receives the arguments before these null checks run. The body then
        /// stores the collection and template again, registers this object as the template's
        /// SymbolsObject and reapplies SetValueRequired.
        /// </summary>
        public GenericActionPropertyTemplateSymbols( SymbolCollection pCollection, GenericActionPropertyTemplate pTemplate ) : base(pCollection, pTemplate)
        {
            if(pCollection == null)
                throw new ArgumentNullException("pCollection");
            if(pTemplate == null)
                throw new ArgumentNullException("pTemplate");

            _symbols = pCollection;
            _template = pTemplate;
                                    
            pTemplate.SymbolsObject = this;
            SetValueRequired();

            // The check only takes effect when HasGlobalInstance is true for this type.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
            {
                throw new System.ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
            }
        }

		/// <summary>
		/// Casts the stored template back to its concrete type; the constructor stores a
		/// GenericActionPropertyTemplate, so the cast holds for objects built through it.
		/// </summary>
		public GenericActionPropertyTemplate Template
		{
			get
			{
				return (GenericActionPropertyTemplate)_template;
			}
		}

        [StringSymbol("ActionKey", "31e6daa0-14a0-4fdf-9dda-42e5b611e085", Label="Action ID", IsRequired=true, Help="Defines the Action ID" )]
        public string ActionKey
        {
            // A null symbol value is returned as an empty string, which is what Validate's
            // IsNullOrEmpty check sees.
            get
            { 
                if (_symbols["ActionKey"].Value == null)
                    return string.Empty;
                else
                    return _symbols["ActionKey"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                {
                    throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }

				// A value-equal assignment is ignored, so repeated sets raise no PropertyChanged.
				if (_symbols["ActionKey"].Value != value)
				{
					_symbols["ActionKey"].Value = value;
					OnPropertyChanged("ActionKey");
				}
            }
        }

        [StringSymbol("ActionText", "31e6daa0-14a0-4fdf-9dda-42e5b611e085", Label="Text for Action", IsRequired=true, Help="Defines the Action Text" )]
        public string ActionText
        {
            get
            { 
                if (_symbols["ActionText"].Value == null)
                    return string.Empty;
                else
                    return _symbols["ActionText"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                {
                    throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }

				if (_symbols["ActionText"].Value != value)
				{
					_symbols["ActionText"].Value = value;
					OnPropertyChanged("ActionText");
				}
            }
        }

        [StringSymbol("HeaderText", "31e6daa0-14a0-4fdf-9dda-42e5b611e085", Label="Text for Header Action", Help="Defines the Header Action Text" )]
        public string HeaderText
        {
            // Optional symbol; an unset header text reads as an empty string.
            get
            { 
                if (_symbols["HeaderText"].Value == null)
                    return string.Empty;
                else
                    return _symbols["HeaderText"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                {
                    throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }

				if (_symbols["HeaderText"].Value != value)
				{
					_symbols["HeaderText"].Value = value;
					OnPropertyChanged("HeaderText");
				}
            }
        }

        [StringSymbol("ToolTip", "31e6daa0-14a0-4fdf-9dda-42e5b611e085", Label="Action ToolTip", Help="Defines a small help tooltip for the Action." )]
        public string ToolTip
        {
            // Optional symbol; an unset tooltip reads as an empty string.
            get
            { 
                if (_symbols["ToolTip"].Value == null)
                    return string.Empty;
                else
                    return _symbols["ToolTip"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                {
                    throw new System.ArgumentException("The value is greater than the maximum allowed size = 2147483647");
                }

				// Like the other setters, the symbol is written and the change raised only when
				// the text actually differs.
				if (_symbols["ToolTip"].Value != value)
				{
					_symbols["ToolTip"].Value = value;
					OnPropertyChanged("ToolTip");
				}
            }
        }
  }
}
