/*
 * Holds the settings of the membership-provider template as typed properties stored in the
 * string-valued symbol collection `_symbols`, keyed by symbol name. Each getter parses its stored
 * string: booleans with `bool.Parse`, and chosen entities or properties as a GUID looked up in a
 * project or template list. Each setter writes the string form back and raises `OnPropertyChanged`
 * only when that string differs. Properties form parent chains through `ParentSymbol`: when the
 * parent is off, a getter returns null or false and a setter throws. `GetDataSource` and the
 * `*DataSource` properties supply the lists a user picks from, `SetValueRequired` marks which
 * symbols need a value, and the constructor links this object to its template before calling
 * `SetValueRequired`.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

using EldaLio.Templates.Utils;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// These two group IDs are the values passed as the second argument of the symbol attributes
    /// below. `GenMemberShipProvider` and `IsImplementationBOLayer` pass the General ID,
    /// `SupportDynamicRoles` passes the Dynamic Roles ID, and every other symbol passes an empty
    /// string.
    /// </summary>
    [GroupAttribute("General", ID = "ff113b71-44fd-4baf-ac0a-d40bd433159d")]
    [GroupAttribute("Dynamic Roles", ID = "9caed9ab-a6b4-4270-89da-b9f2a5931b6e")]
    [SymbolDataObjectAttribute()]
    public class SecurityMemberShipProviderTemplateSymbols : ClassTplSymbols
    {
        #region " "(Default) DataSource - Implementation"

        /// <summary>
        /// Returns the candidate list for a selectable property by matching its name. Each branch
        /// passes the same list, with the same `GetAll` arguments, as the matching getter uses for
        /// its GUID lookup. A chosen item therefore resolves in the same list it was picked from.
        /// For example, `PropertyUserID` uses `GetAll(false, true, true, false)` in both places,
        /// while `PropertyPassword` uses `GetAll(false, false, true, false)`.
        /// </summary>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            // The `Name` checks below dereference the argument, so a null argument is rejected up
            // front.
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }

            // Names are compared with exact, case-sensitive string equality. Any name not listed
            // here falls through to the base class.
            if (pProperty.Name == "UsersObject")
            { return (IList)(this.Template.Item.Project as UIProject).DataObjects; }
            else if (pProperty.Name == "PropertyUserID")
            { return (IList)this.Template.UsersObjectDataProperties.GetAll(false, true, true, false); }
            else if (pProperty.Name == "PropertyPassword")
            { return (IList)this.Template.UsersObjectDataProperties.GetAll(false, false, true, false); }
            else if (pProperty.Name == "PropertyEmail")
            { return (IList)this.Template.UsersObjectDataProperties; }

            else if (pProperty.Name == "SecItemsObject")
            { return (IList)(this.Template.Project as UIProject).DataObjects; }

            else if (pProperty.Name == "PropertyProjectItemName")
            { return (IList)this.Template.SecItemsDataProperties; }

            else if (pProperty.Name == "PropertyControlID")
            { return (IList)this.Template.SecItemsDataProperties; }

            else if (pProperty.Name == "PropertyRolesCollection")
            { return (IList)this.Template.SecItemsCollectionDataProperties; }
            else if (pProperty.Name == "PropertyRoleID")
            { return (IList)this.Template.SecNestedRoleDataProperties; }

            // Names not handled above get whatever the base class returns, which may be null.
            IList result = base.GetDataSource(pProperty);
            if (result != null) { return result; }
            return null;
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol(pGlobalSymbolObject);
        }

        /// <summary>
        /// No template-specific checks are added; the base result is returned unchanged.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = base.Validate();
            return result;
        }

        /// <summary>
        /// The base call runs first, so the assignments below are the final word for the symbols
        /// they name. Each `ValueRequired` flag matches the getter's default: symbols with a usable
        /// default or an optional meaning are not required.
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired();

            // An empty stored value already reads as true in the getter, so no explicit value is
            // needed.
            this.GetSymbol("GenMemberShipProvider").ValueRequired = false;

            this.GetSymbol("IsImplementationBOLayer").ValueRequired = true;
            this.GetSymbol("UsersObject").ValueRequired = true;
            this.GetSymbol("PropertyUserID").ValueRequired = true;
            this.GetSymbol("PropertyPassword").ValueRequired = true;
            // The email property is optional. Leaving it empty makes `HasEmail` null, which in
            // turn turns off `EmailIsUnique`.
            this.GetSymbol("PropertyEmail").ValueRequired = false;

            this.GetSymbol("HasEmail").ValueRequired = true;
            this.GetSymbol("EmailIsUnique").ValueRequired = true;
            // An empty value reads as true, so case sensitivity stays on unless it is turned off
            // explicitly.
            this.GetSymbol("IsCaseSensitive").ValueRequired = false;

            this.GetSymbol("SupportDynamicRoles").ValueRequired = true;
            this.GetSymbol("UseBOSecItem").ValueRequired = true;
            this.GetSymbol("SecItemsObject").ValueRequired = true;
            this.GetSymbol("PropertyProjectItemName").ValueRequired = true;
            this.GetSymbol("PropertyControlID").ValueRequired = true;
            this.GetSymbol("PropertyRolesCollection").ValueRequired = true;
            this.GetSymbol("PropertyRoleID").ValueRequired = true;

            // An action symbol stores no value, so none is required.
            this.GetSymbol("GoToDynamicRolesSource").ValueRequired = false;
        }
        #endregion

        #region " "Constructors"

        /// <summary>
        /// Unlike the two-argument constructor, this one assigns neither `_symbols` nor
        /// `_template`.
        /// </summary>
        public SecurityMemberShipProviderTemplateSymbols() : base() { }

        /// <summary>
        /// The order of the steps matters. The fields are assigned before `SetValueRequired`,
        /// because that method reaches symbols through `GetSymbol`. The global-instance check comes
        /// last.
        /// </summary>
        public SecurityMemberShipProviderTemplateSymbols(SymbolCollection pCollection, SecurityMemberShipProviderTemplate pTemplate)
            : base(pCollection, pTemplate)
        {
            // These checks run only after the base constructor has already received the arguments.
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }

            // Every property in this class reads `_symbols` and reaches the template through
            // `_template`, so both fields must be set before any property is used.
            this._symbols = pCollection;
            this._template = pTemplate;

            // Links the template back to this object, so the template reaches the same settings
            // instance.
            pTemplate.SymbolsObject = this;

            // Flags the required symbols now that both fields are in place.
            SetValueRequired();

            // A template used as a global instance must declare `SymbolObjectType`, otherwise
            // construction fails with an `ArgumentException`.
            if (this.HasGlobalInstance)
            { if (pTemplate.TplInfo.SymbolObjectType == null) { throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal."); } }
        }
        #endregion

        #region " "Convenience Methods"

        /// <summary>
        /// Hides the base `Template` with the concrete type by casting `_template`. The
        /// two-argument constructor stores a `SecurityMemberShipProviderTemplate`, so the cast
        /// holds for objects built that way.
        /// </summary>
        public new SecurityMemberShipProviderTemplate Template { get { return (SecurityMemberShipProviderTemplate)this._template; } }
        #endregion

        #region " "General"

        /// <summary>
        /// Turns generation of this output on or off. It has no parent symbol, so it is always
        /// readable and settable.
        /// </summary>
        [BooleanSymbolAttribute("GenMemberShipProvider", "ff113b71-44fd-4baf-ac0a-d40bd433159d", Label = "Generates the Custom MemberShip Provider", Help = "Allows to Enable/Disable the Generation of this File.")]
        public bool? GenMemberShipProvider
        {
            get
            {
                // An empty stored value means enabled. Otherwise `bool.Parse` accepts "True" or
                // "False" in any case, which is what the setter writes, and throws
                // `FormatException` on any other text.
                if (string.IsNullOrEmpty(this._symbols["GenMemberShipProvider"].Value)) { return true; }
                else { return bool.Parse(this._symbols["GenMemberShipProvider"].Value); }
            }
            set
            {
                // `value.Value` throws `InvalidOperationException` when given null, so this symbol
                // cannot be cleared through the setter. The comparison is on strings, so a stored
                // "true" against a written "True" counts as a change.
                if (this._symbols["GenMemberShipProvider"].Value != value.Value.ToString())
                {
                    this._symbols["GenMemberShipProvider"].Value = value.Value.ToString();
                    this.OnPropertyChanged("GenMemberShipProvider");
                }
            }
        }

        /// <summary>
        /// Read-only and derived, never stored. It is true when the security template exists and
        /// uses `ImplementationTypeEnum.UsingBOLayer`, and null otherwise, never false. Child
        /// symbols test `HasValue` on it to decide whether they are active.
        /// </summary>
        [LogicalSymbolAttribute("IsImplementationBOLayer", "ff113b71-44fd-4baf-ac0a-d40bd433159d", Label = "Is this a BOLayer Membership Implementation?", IsRequired = true)]
        public bool? IsImplementationBOLayer
        {
            get { if (this.Template.SecurityTemplate != null && this.Template.SecurityTemplate.Options.ImplementationType == SecurityTemplateSymbols.ImplementationTypeEnum.UsingBOLayer) { return true; } else { return null; } }
        }
        /// <summary>
        /// The user class, stored as the GUID of a `DataObject` in the project's `DataObjects`. It
        /// is active only while `IsImplementationBOLayer` has a value.
        /// </summary>
        [EntitySymbolAttribute("UsersObject", "", Label = "User Class", IsRequired = true, Help = "Here you need to select the class that will contain your user/login information.", ParentSymbol = "IsImplementationBOLayer")]
        public DataObject UsersObject
        {
            get
            {
                // With the parent inactive, any stored value is ignored and null is returned.
                if (!this.IsImplementationBOLayer.HasValue) { return null; }

                // The stored string must be a valid GUID: `new Guid` throws `FormatException`
                // otherwise. The GUID then indexes `DataObjects` through `Template.Item.Project`.
                if (string.IsNullOrEmpty(this._symbols["UsersObject"].Value)) { return null; }
                else { return (this.Template.Item.Project as UIProject).DataObjects[new Guid(this._symbols["UsersObject"].Value)]; }
            }
            set
            {
                // Writing while the parent is inactive throws a plain `Exception` instead of being
                // silently ignored.
                if (!this.IsImplementationBOLayer.HasValue) { throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed"); }

                // The stored value is `value.ID` as a string, so passing null throws before
                // anything changes. The change event fires only when the ID string actually
                // differs.
                if (this._symbols["UsersObject"].Value != value.ID.ToString())
                {
                    this._symbols["UsersObject"].Value = value.ID.ToString();
                    this.OnPropertyChanged("UsersObject");
                }
            }
        }
        /// <summary>
        /// The same list that `GetDataSource` returns for `UsersObject`.
        /// </summary>
        public IList<DataObject> UsersObjectDataSource
        { get { return (this.Template.Item.Project as UIProject).DataObjects; } }

        /// <summary>
        /// The property that identifies a user, stored as a GUID. It is looked up in
        /// `UsersObjectDataProperties` filtered with `GetAll(false, true, true, false)`.
        /// </summary>
        [EntitySymbolAttribute("PropertyUserID", "", Label = "User ID Property ", IsRequired = true, Help = "Select the property that indentifies a user in your database, this must come from a unique property (so primary key or unique key must be available on this property)", ParentSymbol = "IsImplementationBOLayer")]
        public IDataProperty PropertyUserID
        {
            get
            {
                if (!this.IsImplementationBOLayer.HasValue) { return null; }

                // Read and write follow the same pattern as `UsersObject`: gated on
                // `IsImplementationBOLayer`, null when empty, otherwise a GUID lookup in the
                // filtered list.
                if (string.IsNullOrEmpty(this._symbols["PropertyUserID"].Value)) { return null; }
                else { return this.Template.UsersObjectDataProperties.GetAll(false, true, true, false)[new Guid(this._symbols["PropertyUserID"].Value)]; }
            }
            set
            {
                if (!this.IsImplementationBOLayer.HasValue) { throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed"); }

                if (this._symbols["PropertyUserID"].Value != value.ID.ToString())
                {
                    this._symbols["PropertyUserID"].Value = value.ID.ToString();
                    this.OnPropertyChanged("PropertyUserID");
                }
            }
        }
        /// <summary>
        /// Built with the same `GetAll` arguments as the getter, so every listed entry can be
        /// resolved again by its GUID.
        /// </summary>
        public IList<IDataProperty> PropertyUserIDDataSource
        { get { return this.Template.UsersObjectDataProperties.GetAll(false, true, true, false); } }

        /// <summary>
        /// Differs from `PropertyUserID` only in its list, which comes from `GetAll(false, false,
        /// true, false)`.
        /// </summary>
        [EntitySymbolAttribute("PropertyPassword", "", Label = "Property Password", IsRequired = true, Help = "Select the Password Property", ParentSymbol = "IsImplementationBOLayer")]
        public IDataProperty PropertyPassword
        {
            get
            {
                if (!this.IsImplementationBOLayer.HasValue) { return null; }

                if (string.IsNullOrEmpty(this._symbols["PropertyPassword"].Value)) { return null; }
                else { return this.Template.UsersObjectDataProperties.GetAll(false, false, true, false)[new Guid(this._symbols["PropertyPassword"].Value)]; }
            }
            set
            {
                if (!this.IsImplementationBOLayer.HasValue) { throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed"); }

                if (this._symbols["PropertyPassword"].Value != value.ID.ToString())
                {
                    this._symbols["PropertyPassword"].Value = value.ID.ToString();
                    this.OnPropertyChanged("PropertyPassword");
                }
            }
        }
        /// <summary>
        /// Matches the getter's `GetAll(false, false, true, false)` filter.
        /// </summary>
        public IList<IDataProperty> PropertyPasswordDataSource
        { get { return this.Template.UsersObjectDataProperties.GetAll(false, false, true, false); } }

        /// <summary>
        /// Optional. Unlike the user ID and password, it is looked up in the unfiltered
        /// `UsersObjectDataProperties`.
        /// </summary>
        [EntitySymbolAttribute("PropertyEmail", "", Label = "Property Email", Help = "Select the Property that contains the email address. This Property is not required and if it's left empty it means that it should not be used inside the Templates.", ParentSymbol = "IsImplementationBOLayer")]
        public IDataProperty PropertyEmail
        {
            get
            {
                if (!this.IsImplementationBOLayer.HasValue) { return null; }

                if (string.IsNullOrEmpty(this._symbols["PropertyEmail"].Value)) { return null; }
                else { return this.Template.UsersObjectDataProperties[new Guid(this._symbols["PropertyEmail"].Value)]; }
            }
            set
            {
                if (!this.IsImplementationBOLayer.HasValue) { throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed"); }

                if (this._symbols["PropertyEmail"].Value != value.ID.ToString())
                {
                    this._symbols["PropertyEmail"].Value = value.ID.ToString();
                    this.OnPropertyChanged("PropertyEmail");
                }
            }
        }
        /// <summary>
        /// The full, unfiltered property list of the user class.
        /// </summary>
        public IList<IDataProperty> PropertyEmailDataSource
        { get { return this.Template.UsersObjectDataProperties; } }

        /// <summary>
        /// Read-only and derived. It is true only when the BO-layer parent is active and an email
        /// property is chosen, and null otherwise.
        /// </summary>
        [LogicalSymbolAttribute("HasEmail", "", Label = "Is this a BOLayer Membership Implementation?", IsRequired = true, ParentSymbol = "IsImplementationBOLayer")]
        public bool? HasEmail
        {
            get
            {
                if (!this.IsImplementationBOLayer.HasValue) { return null; }
                // Goes through the `PropertyEmail` getter, so it also returns null when the stored
                // email GUID is empty.
                if (this.PropertyEmail != null) { return true; }
                else { return null; }
            }
        }

        /// <summary>
        /// Parented on `HasEmail`, so it applies only when an email property is chosen.
        /// </summary>
        [BooleanSymbolAttribute("EmailIsUnique", "", Label = "Should the e-mail be unique ?", IsRequired = true, Help = "You can use this option for force the provider to validate that the emails entered are unique.", ParentSymbol = "HasEmail")]
        public bool EmailIsUnique
        {
            get
            {
                // Returns false without an email property, even if true was stored earlier.
                if (!this.HasEmail.HasValue) { return false; }
                // The default is true: with an email property chosen and nothing stored, emails
                // must be unique.
                if (string.IsNullOrEmpty(this._symbols["EmailIsUnique"].Value)) { return true; }
                else { return bool.Parse(this._symbols["EmailIsUnique"].Value); }
            }
            set
            {
                if (!this.HasEmail.HasValue) { throw new Exception("parentSymbol HasEmail not enabled, no setting allowed"); }

                if (this._symbols["EmailIsUnique"].Value != value.ToString())
                {
                    this._symbols["EmailIsUnique"].Value = value.ToString();
                    this.OnPropertyChanged("EmailIsUnique");
                }
            }
        }

        /// <summary>
        /// Nullable because it reads as null when the BO-layer parent is inactive.
        /// </summary>
        [BooleanSymbolAttribute("IsCaseSensitive", "", Label = "Password Case-Sensitive", Help = "By default passwords are case sensitive but you can use this option to turn it OFF.", ParentSymbol = "IsImplementationBOLayer")]
        public bool? IsCaseSensitive
        {
            get
            {
                if (!this.IsImplementationBOLayer.HasValue) { return null; }

                // Empty means case-sensitive, matching the default the help text describes.
                if (string.IsNullOrEmpty(this._symbols["IsCaseSensitive"].Value)) { return true; }
                else { return bool.Parse(this._symbols["IsCaseSensitive"].Value); }
            }
            set
            {
                if (!this.IsImplementationBOLayer.HasValue) { throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed"); }

                // As with `GenMemberShipProvider`, a null value throws in `value.Value`.
                if (this._symbols["IsCaseSensitive"].Value != value.Value.ToString())
                {
                    this._symbols["IsCaseSensitive"].Value = value.Value.ToString();
                    this.OnPropertyChanged("IsCaseSensitive");
                }
            }
        }
        #endregion

        #region " "Dynamic Roles"

        /// <summary>
        /// Root of the dynamic-roles chain: `SupportDynamicRoles`, then `UseBOSecItem`, then the
        /// security-item class and its properties. It has no parent and defaults to false when
        /// empty.
        /// </summary>
        [BooleanSymbolAttribute("SupportDynamicRoles", "9caed9ab-a6b4-4270-89da-b9f2a5931b6e", Label = "Support Dynamic Roles", IsRequired = true, Help = "Dynamic Roles allows you to access the BO-Layer(and thus the Database) to determine what Roles are required for a certain Project Item (WebPage). When using Static Roles this list of Roles is determine by developer and dynamic modes allow more flexibility in the Security Mapping. ")]
        public bool SupportDynamicRoles
        {
            get
            {
                if (string.IsNullOrEmpty(this._symbols["SupportDynamicRoles"].Value)) { return false; }
                else { return bool.Parse(this._symbols["SupportDynamicRoles"].Value); }
            }
            set
            {
                if (this._symbols["SupportDynamicRoles"].Value != value.ToString())
                {
                    this._symbols["SupportDynamicRoles"].Value = value.ToString();
                    this.OnPropertyChanged("SupportDynamicRoles");
                }
            }
        }

        /// <summary>
        /// Requires `SupportDynamicRoles`. Defaults to false, so the security-item symbols stay
        /// inactive until this is set to true explicitly.
        /// </summary>
        [BooleanSymbolAttribute("UseBOSecItem", "", Label = "Dynamic Roles : Use BO-Layer", IsRequired = true, Help = "If you have a Database Table that contains the information about the Dynamic Role model, then use this option to be able to specify which POCO class from the BO-Layer maps to that Table.  ", ParentSymbol = "SupportDynamicRoles")]
        public bool UseBOSecItem
        {
            get
            {
                // With dynamic roles off, this reads false whatever is stored.
                if (!this.SupportDynamicRoles) { return false; }

                if (string.IsNullOrEmpty(this._symbols["UseBOSecItem"].Value)) { return false; }
                else { return bool.Parse(this._symbols["UseBOSecItem"].Value); }
            }
            set
            {
                if (!this.SupportDynamicRoles) { throw new Exception("parentSymbol SupportDynamicRoles not enabled, no setting allowed"); }

                if (this._symbols["UseBOSecItem"].Value != value.ToString())
                {
                    this._symbols["UseBOSecItem"].Value = value.ToString();
                    this.OnPropertyChanged("UseBOSecItem");
                }
            }
        }
        /// <summary>
        /// Resolved through `Template.Project` rather than `Template.Item.Project`.
        /// `SecItemsObjectDataSource` and `GetDataSource` use the same path, so selection and
        /// lookup agree.
        /// </summary>
        [EntitySymbolAttribute("SecItemsObject", "", Label = "Security Items Class", IsRequired = true, Help = "Choose a BO-Layer class that contains", ParentSymbol = "UseBOSecItem")]
        public DataObject SecItemsObject
        {
            get
            {
                // Every symbol below depends on `UseBOSecItem` being true, not only on dynamic
                // roles being on.
                if (!this.UseBOSecItem) { return null; }

                if (string.IsNullOrEmpty(this._symbols["SecItemsObject"].Value)) { return null; }
                else { return (this.Template.Project as UIProject).DataObjects[new Guid(this._symbols["SecItemsObject"].Value)]; }
            }
            set
            {
                if (!this.UseBOSecItem) { throw new Exception("parentSymbol UseBOSecItem not enabled, no setting allowed"); }

                if (this._symbols["SecItemsObject"].Value != value.ID.ToString())
                {
                    this._symbols["SecItemsObject"].Value = value.ID.ToString();
                    this.OnPropertyChanged("SecItemsObject");
                }
            }
        }
        public IList<DataObject> SecItemsObjectDataSource
        { get { return (this.Template.Project as UIProject).DataObjects; } }

        /// <summary>
        /// Looked up in `SecItemsDataProperties`. `PropertyControlID` uses the same list.
        /// </summary>
        [EntitySymbolAttribute("PropertyProjectItemName", "", Label = "Property Project Item Name", IsRequired = true, Help = "Select the Property that indentifies the Web Page (Project Item) Name.", ParentSymbol = "UseBOSecItem")]
        public IDataProperty PropertyProjectItemName
        {
            get
            {
                if (!this.UseBOSecItem) { return null; }

                if (string.IsNullOrEmpty(this._symbols["PropertyProjectItemName"].Value)) { return null; }
                else { return this.Template.SecItemsDataProperties[new Guid(this._symbols["PropertyProjectItemName"].Value)]; }
            }
            set
            {
                if (!this.UseBOSecItem) { throw new Exception("parentSymbol UseBOSecItem not enabled, no setting allowed"); }

                if (this._symbols["PropertyProjectItemName"].Value != value.ID.ToString())
                {
                    this._symbols["PropertyProjectItemName"].Value = value.ID.ToString();
                    this.OnPropertyChanged("PropertyProjectItemName");
                }
            }
        }
        public IList<IDataProperty> PropertyProjectItemNameDataSource
        { get { return this.Template.SecItemsDataProperties; } }

        /// <summary>
        /// Shares its candidate list with `PropertyProjectItemName`, so both pickers offer the same
        /// properties.
        /// </summary>
        [EntitySymbolAttribute("PropertyControlID", "", Label = "Property Control ID", IsRequired = true, Help = "Select the Property that contains the Control Name. Please note that ", ParentSymbol = "UseBOSecItem")]
        public IDataProperty PropertyControlID
        {
            get
            {
                if (!this.UseBOSecItem) { return null; }

                if (string.IsNullOrEmpty(this._symbols["PropertyControlID"].Value)) { return null; }
                else { return this.Template.SecItemsDataProperties[new Guid(this._symbols["PropertyControlID"].Value)]; }
            }
            set
            {
                if (!this.UseBOSecItem) { throw new Exception("parentSymbol UseBOSecItem not enabled, no setting allowed"); }

                if (this._symbols["PropertyControlID"].Value != value.ID.ToString())
                {
                    this._symbols["PropertyControlID"].Value = value.ID.ToString();
                    this.OnPropertyChanged("PropertyControlID");
                }
            }
        }
        public IList<IDataProperty> PropertyControlIDDataSource
        { get { return this.Template.SecItemsDataProperties; } }

        /// <summary>
        /// Its list is `SecItemsCollectionDataProperties`, separate from the list used for the
        /// item-name and control-ID properties.
        /// </summary>
        [EntitySymbolAttribute("PropertyRolesCollection", "", Label = "Property with Roles", IsRequired = true, Help = "Select the Property that contains the Roles (Collection). Please notice that only Collection Properties will appear.", ParentSymbol = "UseBOSecItem")]
        public IDataProperty PropertyRolesCollection
        {
            get
            {
                if (!this.UseBOSecItem) { return null; }

                if (string.IsNullOrEmpty(this._symbols["PropertyRolesCollection"].Value)) { return null; }
                else { return this.Template.SecItemsCollectionDataProperties[new Guid(this._symbols["PropertyRolesCollection"].Value)]; }
            }
            set
            {
                if (!this.UseBOSecItem) { throw new Exception("parentSymbol UseBOSecItem not enabled, no setting allowed"); }

                if (this._symbols["PropertyRolesCollection"].Value != value.ID.ToString())
                {
                    this._symbols["PropertyRolesCollection"].Value = value.ID.ToString();
                    this.OnPropertyChanged("PropertyRolesCollection");
                }
            }
        }
        public IList<IDataProperty> PropertyRolesCollectionDataSource
        { get { return this.Template.SecItemsCollectionDataProperties; } }

        /// <summary>
        /// Looked up in `SecNestedRoleDataProperties`, the template's list for the nested role
        /// items.
        /// </summary>
        [EntitySymbolAttribute("PropertyRoleID", "", Label = "Property RoleID ", IsRequired = true, Help = "Select the property (from the nested collection) that contains the RoleID", ParentSymbol = "UseBOSecItem")]
        public IDataProperty PropertyRoleID
        {
            get
            {
                if (!this.UseBOSecItem) { return null; }

                if (string.IsNullOrEmpty(this._symbols["PropertyRoleID"].Value)) { return null; }
                else { return this.Template.SecNestedRoleDataProperties[new Guid(this._symbols["PropertyRoleID"].Value)]; }
            }
            set
            {
                if (!this.UseBOSecItem) { throw new Exception("parentSymbol UseBOSecItem not enabled, no setting allowed"); }

                if (this._symbols["PropertyRoleID"].Value != value.ID.ToString())
                {
                    this._symbols["PropertyRoleID"].Value = value.ID.ToString();
                    this.OnPropertyChanged("PropertyRoleID");
                }
            }
        }
        public IList<IDataProperty> PropertyRoleIDDataSource
        { get { return this.Template.SecNestedRoleDataProperties; } }

        /// <summary>
        /// An action rather than a stored value: it asks the template to open the source section
        /// keyed "DynamicRoles". It is grouped under `SupportDynamicRoles`.
        /// </summary>
        [ActionSymbolAttribute("GoToDynamicRolesSource", "", Label = "Go to Dynamic Roles", Help = "Click on the Link to be able to implement the needed code for retrieving the Dynamic Roles.", ParentSymbol = "SupportDynamicRoles")]
        public void GoToDynamicRolesSource()
        {
            this.Template.GoToSource("DynamicRoles");
        }

        #endregion
    }
}
