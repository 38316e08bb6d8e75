/*
 * Makes sure a web application project holds the items its security setup needs: a Login page, a
 * CreateAccount page and role and membership provider items. It finds each of them by a fixed name
 * in Project.Items. The checks run from InitializeTemplates, unless the project is loading, and
 * again from PreGenerate. Any item that is missing is created there, provided the matching option
 * allows it. The items that exist are then reported by GetReferenced and checked by Validate.
 * Whether dynamic roles are supported is read from the template of the membership provider item.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using EldaLio.Framework.Generic;
using EldaLio.Framework.JSProj;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Templates.BOLayer;
using EldaLio.Framework.Data;
using EldaLio.Framework.DB;
using EldaLio.Framework;

namespace EldaLio.Templates.AspNet
{
    #region Definition
    [Serializable]
    [Template("SecurityTemplate", "Security Extension for ASP.NET Project", "Security", SymbolObjectType = typeof(SecurityTemplateSymbols),
        GroupIconResource = "EldaLio.Templates.BOLayer.Images.Security.ico",
        SingleInstance = true, GroupName = "Security", ParentTemplate = typeof(WebApplication))]
    public class SecurityTemplate : ExtensionTemplate
    {
        # region Constructors

        /// <summary>
        /// Default constructor should be available for the Framework, to create a template instance so that it can access
        /// the properties related to the template itself.
        /// </summary>
        public SecurityTemplate() : base() { }

        /// <summary>
        /// Constructor should always be used for the items that are created inside the project. The constructor 
        /// takes the BaseProject instance as parameter. This will enable us to relate the template with the project.
        /// </summary>
        /// <param name="pPrj"></param>
        public SecurityTemplate(BaseProject pPrj)
            : base(pPrj) { }

        #endregion

        #region Options

        /// <summary>
        /// Indicates if this instance support Dynamic Roles loading. 
        /// <para />
        /// </summary>
        /// <value><c>true</c> if [support dynamic roles]; otherwise, <c>false</c>.</value>
        public Boolean SupportDynamicRoles
        {
            get
            {
                // The provider is looked up by its fixed name, so this gives false when no item
                // has that name or when its template is not a SecurityMemberShipProviderTemplate.
                BaseItem provider = MemberShipProvider;
                SecurityMemberShipProviderTemplate s = provider == null ? null : provider.ItemTemplate as SecurityMemberShipProviderTemplate;
                return s != null && s.SecurityOptions.SupportDynamicRoles;
            }
        }


        protected override ISymbolObject CreateSymbolObject()
        {
            return new SecurityTemplateSymbols(Symbols, this);
        }

        public SecurityTemplateSymbols Options
        {
            get { return SymbolsObject as SecurityTemplateSymbols; }
        }

        public override Type ItemExtensionType
        {
            get { return typeof(SecurityItemTemplate); }
        }

        /// <summary>
        /// Only page templates (anything deriving from BasePageTemplate) and the WebConfig item
        /// take the security extension; every other item is left out.
        /// </summary>
        public override bool IncludeItem(BaseItem pItem)
        {
            if (pItem == null) throw new ArgumentNullException("pItem");
            if (pItem.ItemTemplate is BasePageTemplate) return true;
            if (pItem.ItemTemplate is WebConfig) return true;
            return false;
        }

        #endregion

        #region Initialization

        public override void InitializeTemplates()
        {
            base.InitializeTemplates();
            // Items are not created while the project is loading; PreGenerate repeats the check,
            // so missing items still appear before generation.
            if (!Project.IsLoading)
                VerifyRequiredTemplates();
        }

        private void VerifyRequiredTemplates()
        {
            // Each Verify method creates an item only when the lookup under its fixed name finds
            // nothing, so running them twice adds no duplicates.
            VerifyLoginItem();
            VerifyAccountCreation();
            VerifyProviders();
        }

        protected override void PreGenerate()
        {
            base.PreGenerate();
            VerifyRequiredTemplates();
        }

        #endregion

        #region Project Links
        public Boolean HasLoginItem
        {
            get { return LoginItem != null; }
        }
        /// <summary>
        /// The key "Login" must match the name given in VerifyLoginItem. If either one is renamed,
        /// the page is never found, and a new one is created on every verification.
        /// </summary>
        public BaseItem LoginItem
        {
            get { return Project.Items["Login"]; }
        }
        /// <summary>
        /// Looked up under "CreateAccount", the same name VerifyAccountCreation assigns to the page
        /// it creates.
        /// </summary>
        public BaseItem AccountCreationItem
        {
            get { return Project.Items["CreateAccount"]; }
        }
        public Boolean HasAccountCreationItem
        {
            get { return AccountCreationItem != null; }
        }

        /// <summary>
        /// The keys here and in MemberShipProvider must match the names assigned in
        /// VerifyProviders, or the provider items are never found.
        /// </summary>
        public BaseItem RoleProvider
        {
            get { return Project.Items["EldaLioRoleProvider"]; }
        }

        public BaseItem MemberShipProvider
        {
            get { return Project.Items["EldaLioMemberShipProvider"]; }
        }
        #endregion

        #region Account Creation
        protected virtual void VerifyAccountCreation()
        {
            // The account page is created only when both SupportCreateAccount and CreateWebPage
            // are set; if either is false, nothing is created.
            if (!this.Options.SupportCreateAccount) return;
            if (!Options.CreateWebPage) return;
            if (!HasAccountCreationItem)
            {
                // A new ASPX page is created, named, put in the Security category and given a
                // CreateUserWizard control; if the control is not created, an exception is thrown.
                UIItem item = (UIItem)Project.CreateItem(typeof(AspxPageTemplate));
                item.Name = "CreateAccount";
                item.Category = "Security";
                IControlInfo _LoginControl = ((item.ItemTemplate as AspxPageTemplate).CreateControl(typeof(CreateUserWizard)));
                if (_LoginControl == null) throw new Exception("Control was not created");
            }
        }
        #endregion

        #region Login Item specifics...

        protected virtual void VerifyLoginItem()
        {
            // Creation depends on CreateLoginItem, but Validate reports a missing Login item
            // whatever that option says.
            if (!HasLoginItem && Options.CreateLoginItem)
            {
                // Create new Login Item
                UIItem p = (UIItem)Project.CreateItem(typeof(AspxPageTemplate));
                p.Name = "Login";
                p.Category = "Security";
                // The page gets a standard ASP.NET Login control; if CreateControl returns null,
                // an exception is thrown.
                IControlInfo _LoginControl = ((p.ItemTemplate as AspxPageTemplate).CreateControl(typeof(Login)));
                if (_LoginControl == null) throw new Exception("Login Control was not created");
            }
        }
        #endregion

        #region Providers...

        protected virtual void VerifyProviders()
        {
            // Each provider is handled on its own: it is created only when its override option is
            // on and no item with its fixed name exists yet.
            if (this.Options.OverrideRoleProvider)
            {
                // Create new RoleProvider
                if (this.RoleProvider == null)
                {
                    BaseItem item = Project.CreateItem(typeof(SecurityRoleProviderTemplate));
                    item.Name = "EldaLioRoleProvider";
                    item.Category = "Security";
                }
            }

            if (this.Options.OverrideMemberShipProvider)
            {
                // Create new MemberShipProvider
                if (this.MemberShipProvider == null)
                {
                    BaseItem item = Project.CreateItem(typeof(SecurityMemberShipProviderTemplate));
                    item.Name = "EldaLioMemberShipProvider";
                    item.Category = "Security";
                }
            }
        }
        #endregion

        public override String Name
        {
            get { return "Security"; }
        }

        #region Implementations

        /// <summary>
        /// A reference is added for each of the four security items that currently exists, so the
        /// list grows with the number of items present, from zero to four.
        /// </summary>
        public override ReferenceInfoCollection GetReferenced()
        {
            ReferenceInfoCollection _Reference = base.GetReferenced();

            if (RoleProvider != null)
                _Reference.Add(new EntityReferenceInfo(this, RoleProvider, new ReferenceInfo(false)));

            if (MemberShipProvider != null)
                _Reference.Add(new EntityReferenceInfo(this, MemberShipProvider, new ReferenceInfo(false)));

            if (HasAccountCreationItem)
                _Reference.Add(new EntityReferenceInfo( this, AccountCreationItem, new ReferenceInfo(false)));

            if (HasLoginItem)
                _Reference.Add(new EntityReferenceInfo(this, LoginItem, new ReferenceInfo(false)));

            return _Reference;
        }
        #endregion

        #region Navigation

        public void GoToRoleProvider()
        {
            base.GoToProjectItem(RoleProvider);
        }

        public void GoToMemberShipProvider()
        {
            base.GoToProjectItem(MemberShipProvider);
        }
        #endregion

        #region IEntity Validation

        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult r = base.Validate(pRecursive, pFullValidation);

            // When security is switched off, only the base validation result is returned, and none
            // of the security checks below run.
            if (Options.SecurityIsActive.Value == false)
            {
                return r;
            }
            // With the override on, a missing provider item becomes an error; a provider that
            // exists is force-validated recursively and in full, and its result is merged into
            // this one.
            if (this.Options.OverrideRoleProvider)
            {
                if (RoleProvider == null)
                    r.AddError(this, "Role Provider item could not be found inside the Project.");
                else
                    r.Merge(RoleProvider.EntityValidator.ForceValidation(true, true));
            }
            if (this.Options.OverrideMemberShipProvider)
            {
                if (MemberShipProvider == null)
                    r.AddError(this, "MemberShip Provider item could not be found inside the Project.");
                else
                    r.Merge(MemberShipProvider.EntityValidator.ForceValidation(true, true));
            }
            // The Login item is required whenever security is active, even if it was never created
            // because CreateLoginItem was off.
            if (!HasLoginItem)
            {
                r.AddError(this, "The Login Item has been deleted! You must have a Login item to use the Security Template");
            }
            return r;
        }
        #endregion

    }
    #endregion
}
