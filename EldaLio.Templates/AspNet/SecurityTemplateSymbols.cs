/*
 * Presents the settings of a security template as typed properties backed by a shared symbol
 * collection that is keyed by symbol name. Each getter reads the string Value of its symbol, falls
 * back to a fixed default when it is null or empty, and otherwise parses it as a bool or an enum
 * name. Each setter writes the string form only when it differs from the stored string and then
 * raises PropertyChanged with the same name. The two-argument constructor binds the collection and
 * the template, registers itself on the template and marks which symbols need values. Per-property
 * validation goes through the property's first SymbolAttribute, and the two action methods forward
 * to the template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// The Group ID is repeated as the second argument of most symbol attributes below.
    /// CreateWebPage and the two action symbols pass an empty string there instead.
    /// </summary>
    [SymbolDataObject()]
    [Group("General", ID="ecd383c2-fe84-4ed5-9059-ace517dc8b45")]
    public class SecurityTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        /// <summary>
        /// All three enums are stored by member name through Enum.GetName and read back with
        /// Enum.Parse. Renaming a member therefore makes previously stored values fail to parse
        /// with ArgumentException.
        /// </summary>
        public enum SecurityModelEnum
        {
            Forms,
            Windows,
            None
        }
        public enum SecurityTypeEnum
        {
            Private,
            Public
        }

        public enum ImplementationTypeEnum
        {
            DemoMode,
            UsingBOLayer,
            Custom
        }

        /// <summary>
        /// This field is assigned only by the two-argument constructor. After the parameterless
        /// constructor it stays null, so GetSymbol and every symbol property would fail with
        /// NullReferenceException.
        /// </summary>
        protected SymbolCollection _symbols;

        /// <summary>
        /// This is the backing delegate for the explicit PropertyChanged accessors, and
        /// OnPropertyChanged invokes it.
        /// </summary>
        protected PropertyChangedEventHandler _propertyChanged;

        protected SecurityTemplate _template;

        /// <summary>
        /// A derived class that returns true here makes the constructor require that
        /// TplInfo.SymbolObjectType is set. Because the constructor calls this virtual member, the
        /// override runs before the derived constructor body.
        /// </summary>
        public virtual bool HasGlobalInstance
        {
            get { return false; }
        }


        public virtual Type GlobalInstanceType
        {
            get
            {
                return null;
            }            
        }
      
        /// <summary>
        /// Reads the Enabled flag of the named symbol through GetSymbol, which is a direct indexer
        /// lookup on the collection.
        /// </summary>
        public bool IsEnabled(string pSymbolName)
        {
            return this.GetSymbol(pSymbolName).Enabled;
        }

        public Symbol GetSymbol(string pSymbolName)
        {
            return _symbols[pSymbolName];
        }        

        /// <summary>
        /// This is an empty hook here, so calling it on this class has no effect.
        /// </summary>
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
        }

        /// <summary>
        /// Throws for a null property, then asks the first SymbolAttribute found on the property
        /// (inherited ones included) to validate the value. If the property carries no such
        /// attribute, indexing element 0 of the empty array throws IndexOutOfRangeException.
        /// </summary>
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }
            SymbolAttribute[] lSymbolAttribute = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute lSymbol = lSymbolAttribute[0];

            Errors lErrors = lSymbol.Validate(pValue);


            return lErrors;
        }

        /// <summary>
        /// Returns a new, empty ValidationResult, so at this level the object as a whole is never
        /// reported invalid.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult lValidationResult = new ValidationResult();
            
            return lValidationResult;
        }

        /// <summary>
        /// Rejects a null property, then returns null for every property, so no list of choices is
        /// offered from this class.
        /// </summary>
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }            
            return null;
        }
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> containing event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the delegate is null, and raising the event is skipped.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }
        /// <summary>
        /// Callers pass the same string that serves as the symbol key, so listeners see the
        /// property name and the symbol name as one value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Explicit accessors keep the handlers in _propertyChanged rather than in a
        /// compiler-generated field.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion
        /// <summary>
        /// Runs from the constructor once _symbols is set. Every name here must resolve in the
        /// collection. SecurityIsActive and the two GoTo action symbols are the ones marked as not
        /// required. A derived override runs before the derived constructor body has executed.
        /// </summary>
        public virtual void SetValueRequired()
        {
            this.GetSymbol("SecurityIsActive").ValueRequired = false;
            this.GetSymbol("SecurityModel").ValueRequired = true;
            this.GetSymbol("CreateLoginItem").ValueRequired = true;            
            this.GetSymbol("SupportCreateAccount").ValueRequired = true;
            this.GetSymbol("CreateWebPage").ValueRequired = true;
            this.GetSymbol("SecurityType").ValueRequired = true;            
            this.GetSymbol("ImplementationType").ValueRequired = true;

            this.GetSymbol("OverrideRoleProvider").ValueRequired = true;
            this.GetSymbol("GoToRoleProvider").ValueRequired = false;
            
            this.GetSymbol("OverrideMemberShipProvider").ValueRequired = true;
            this.GetSymbol("GoToMemberShipProvider").ValueRequired = false;
        }
        /// <summary>
        /// Leaves _symbols and _template null, so only members that touch neither of them are
        /// usable on such an instance.
        /// </summary>
        public SecurityTemplateSymbols()
        {


        }

        /// <summary>
        /// The order matters: arguments are checked, the fields are stored, the template is pointed
        /// back at this object, and required flags are applied. The global-instance check comes
        /// last, so the template already holds this reference even when that check throws.
        /// </summary>
        public SecurityTemplateSymbols(SymbolCollection pCollection, SecurityTemplate pTemplate)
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
            
            // Gives the template a way back to these settings. The object stays registered on the
            // template.
            pTemplate.SymbolsObject = this;
            
            // Must follow the assignment of _symbols, because SetValueRequired looks up each
            // symbol by name.
            SetValueRequired();
            
            // This only fires when HasGlobalInstance is overridden to return true, since it
            // returns false in this class.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
            {
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
            }

        }

        public SecurityTemplate Template
        {
            get { return _template; }
        }

        /// <summary>
        /// Declared as bool? but the getter never returns null: an empty value reads as true.
        /// Assigning null makes the setter throw InvalidOperationException on value.Value.
        /// </summary>
        [BooleanSymbol("SecurityIsActive",
                       "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                       Label = "Activate Security",
                       Help = "This option allows you to enable/disable the Security Template. This option is quite handy since it avoid ALL security code without removing the security rules or any other security meta-data.")]
        public bool? SecurityIsActive
        {
            get
            {
                if (String.IsNullOrEmpty(_symbols["SecurityIsActive"].Value))
                {
                    return true;
                }
                // Boolean.Parse ignores case, so "true" and "True" both read as true. Any other
                // text throws FormatException.
                return Boolean.Parse(_symbols["SecurityIsActive"].Value);
            }
            set
            {
                // The check compares strings exactly. If "true" is stored and true is assigned,
                // "True" differs from "true", so the value is rewritten and the event is raised
                // even though the bool is unchanged.
                if (_symbols["SecurityIsActive"].Value != value.Value.ToString())
                {
                    _symbols["SecurityIsActive"].Value = value.Value.ToString();
                    this.OnPropertyChanged("SecurityIsActive");
                }
            }
        }
      
        [EnumSymbol("SecurityModel",
                    "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                   Label = "Security Model",
                   IsRequired = true,
                   Help = "Define what security Model should be used. The default value Forms is the most common model for Web Applications (thus recommended).")]
        public SecurityModelEnum SecurityModel
        {
            get
            {
                // An empty or null value reads as Forms.
                if (String.IsNullOrEmpty(_symbols["SecurityModel"].Value))
                {
                    return SecurityModelEnum.Forms;
                }
                // Enum.Parse matches names by case and also accepts numeric strings, so a stored
                // "1" reads as Windows.
                SecurityModelEnum lReturn = (SecurityModelEnum)Enum.Parse(typeof(SecurityModelEnum), _symbols["SecurityModel"].Value);
                return lReturn;

            }
            set
            {
                // For a value that is not a defined member, Enum.GetName returns null. That null
                // is then stored, and the getter reads it back as Forms.
                if (_symbols["SecurityModel"].Value != Enum.GetName(typeof(SecurityModelEnum), value))
                {
                    _symbols["SecurityModel"].Value = Enum.GetName(typeof(SecurityModelEnum), value);
                    this.OnPropertyChanged("SecurityModel");
                }
            }
        }

        [BooleanSymbol("CreateLoginItem",
                       "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                       Label = "Create a Login Item",
                       IsRequired=true,
                       Help = "Should this Template automatically check and create a Login Project Item.")]
        public bool CreateLoginItem
        {
            get
            {
                // An empty value defaults to true.
                if (String.IsNullOrEmpty(_symbols["CreateLoginItem"].Value))
                {
                    return true;
                }
                return Boolean.Parse(_symbols["CreateLoginItem"].Value);
            }
            set
            {
                if (_symbols["CreateLoginItem"].Value != value.ToString())
                {
                    _symbols["CreateLoginItem"].Value = value.ToString();
                    this.OnPropertyChanged("CreateLoginItem");
                }
            }
        }

        [BooleanSymbol("SupportCreateAccount",
                 "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                 Label = "Support Account Creation",
                 IsRequired = true,
                 Help = "This option allows you to specify if the Security Template should implement the Create Account Feature. When this option is turned ON the Security Template extend the MemberShip provider.")]
        public bool SupportCreateAccount
        {
            get
            {
                // An empty value defaults to true. This property is the parent of CreateWebPage,
                // and switching it off hides that setting.
                if (String.IsNullOrEmpty(_symbols["SupportCreateAccount"].Value))
                {
                    return true;
                }
                return Boolean.Parse(_symbols["SupportCreateAccount"].Value);
            }
            set
            {
                if (_symbols["SupportCreateAccount"].Value != value.ToString())
                {
                    _symbols["SupportCreateAccount"].Value = value.ToString();
                    this.OnPropertyChanged("SupportCreateAccount");
                }
            }
        }

        [BooleanSymbol("CreateWebPage",
                        "",
                        Label = "Create Account WebPage",
                        IsRequired = true,
                        ParentSymbol = "SupportCreateAccount",
                        Help="If this option it's turned ON it will automatically check and Add if not present a Web Page called AccountCreation with the necesary information to be able to create a new account.")]
        public bool CreateWebPage
        {
            get
            {
                // Returns false whenever SupportCreateAccount is off, whatever is stored. For
                // example, a stored "True" with the parent off reads as false, and it reads as
                // true again once the parent is turned back on.
                if (!this.SupportCreateAccount)
                {
                    return false;
                }
                if (String.IsNullOrEmpty(_symbols["CreateWebPage"].Value))
                {
                    return true;
                }
                return Boolean.Parse(_symbols["CreateWebPage"].Value);
            }
            set
            {
                // Assigning while the parent is off throws. When both settings change together,
                // SupportCreateAccount must be set to true first.
                if (!this.SupportCreateAccount)
                {
                    throw new Exception("parentSymbol SupportCreateAccount not enabled, no setting allowed");
                }
                if (_symbols["CreateWebPage"].Value != value.ToString())
                {
                    _symbols["CreateWebPage"].Value = value.ToString();
                    this.OnPropertyChanged("CreateWebPage");
                }
            }
        }

        [EnumSymbol("SecurityType",
                    "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                   Label = "Security Type",
                   IsRequired = true,
                   Help = "Allows you to configure how secure should be the WebSite. Private means that only Members of your website can view it's content. Public : Everybody can see it. Mixed  : Allows both cases, having some private pages and the rest public. ")]
        public SecurityTypeEnum SecurityType
        {
            get
            {
                // An empty value reads as Private.
                if (String.IsNullOrEmpty(_symbols["SecurityType"].Value))
                {
                    return SecurityTypeEnum.Private;
                }
                // Only Private and Public exist, so any other stored name makes Enum.Parse throw
                // ArgumentException.
                SecurityTypeEnum lReturn = (SecurityTypeEnum)Enum.Parse(typeof(SecurityTypeEnum), _symbols["SecurityType"].Value);
                return lReturn;

            }
            set
            {
                if (_symbols["SecurityType"].Value != Enum.GetName(typeof(SecurityTypeEnum), value))
                {
                    _symbols["SecurityType"].Value = Enum.GetName(typeof(SecurityTypeEnum), value);
                    this.OnPropertyChanged("SecurityType");
                }
            }
        }

        [EnumSymbol("ImplementationType",
                     "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                     Label = "Implementation Type",
                     IsRequired = true,
                     Help = "Define what implementation type should be generated")]
        public ImplementationTypeEnum ImplementationType
        {
            get
            {
                // An empty value reads as DemoMode.
                if (String.IsNullOrEmpty(_symbols["ImplementationType"].Value))
                {
                    return ImplementationTypeEnum.DemoMode;
                }
                ImplementationTypeEnum lReturn = (ImplementationTypeEnum)Enum.Parse(typeof(ImplementationTypeEnum), _symbols["ImplementationType"].Value);
                return lReturn;


            }
            set
            {
                if (_symbols["ImplementationType"].Value != Enum.GetName(typeof(ImplementationTypeEnum), value))
                {
                    _symbols["ImplementationType"].Value = Enum.GetName(typeof(ImplementationTypeEnum), value);
                    this.OnPropertyChanged("ImplementationType");
                }
            }
        }

        [BooleanSymbol("OverrideRoleProvider",
                       "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                       Label = "Implement Custom Role Provider",
                       IsRequired = true,
                       Help = "This option allows you to specify from where the roles for each user are taken from.")]
        public bool OverrideRoleProvider
        {
            get
            {
                // An empty value defaults to true. This property is the parent symbol of the
                // GoToRoleProvider action.
                if (String.IsNullOrEmpty(_symbols["OverrideRoleProvider"].Value))
                {
                    return true;
                }
                return Boolean.Parse(_symbols["OverrideRoleProvider"].Value);
            }
            set
            {
                if (_symbols["OverrideRoleProvider"].Value != value.ToString())
                {
                    _symbols["OverrideRoleProvider"].Value = value.ToString();
                    this.OnPropertyChanged("OverrideRoleProvider");
                }
            }
        }

        [ActionSymbol("GoToRoleProvider",
                      "",
                     Label = "Go to Role Provider",
                     ParentSymbol = "OverrideRoleProvider",
                     Help="Click on the Link to be able to open the Role Provider Project Item.")]
        public void GoToRoleProvider()
        {
            // Forwards to the template given at construction. After the parameterless constructor
            // the Template property is null.
            Template.GoToRoleProvider();
        }

        [BooleanSymbol("OverrideMemberShipProvider",
                        "ecd383c2-fe84-4ed5-9059-ace517dc8b45",
                      Label = "Implement Custom MemberShip Provider",
                      IsRequired = true,
                      Help = "Allows to configure how you determine if a User is a member and what permission does he have.")]
        public bool OverrideMemberShipProvider
        {
            get
            {
                // An empty value defaults to true. This property is the parent symbol of the
                // GoToMemberShipProvider action.
                if (String.IsNullOrEmpty(_symbols["OverrideMemberShipProvider"].Value))
                {
                    return true;
                }
                return Boolean.Parse(_symbols["OverrideMemberShipProvider"].Value);
            }
            set
            {
                if (_symbols["OverrideMemberShipProvider"].Value != value.ToString())
                {
                    _symbols["OverrideMemberShipProvider"].Value = value.ToString();
                    this.OnPropertyChanged("OverrideMemberShipProvider");
                }
            }
        }

        [ActionSymbol("GoToMemberShipProvider",
                      "",
                     Label = "Go to MemberShip Provider",
                     ParentSymbol = "OverrideMemberShipProvider",
                     Help="Click on the Link to be able to automatically open the MemberShip Project Item.")]
        public void GoToMemberShipProvider()
        {
            // Forwards to the template given at construction, in the same way as GoToRoleProvider.
            Template.GoToMemberShipProvider();
        }
    }
}
