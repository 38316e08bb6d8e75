/*
 * Generates security output for one project item: role checks in page code, or authentication,
 * authorization and provider sections in web.config, depending on which template is its parent.
 * Generate first requires the template and item to be valid and both the global SecurityTemplate
 * and this item to have security switched on, then dispatches on the parent type. For a page, each
 * active rule in Options.SecRules becomes an if-block in the page's not-postback load code, with
 * its condition from GetCondition and its body from GetAction. For web.config, the global options
 * decide which provider registrations are written, and GetSpecialLocations visits every project
 * item to add a public location block for each active public page. Validate reports incomplete
 * rules and warns when rules are combined with the DemoMode implementation type.
 */
using EldaLio.Framework;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using System;
using Microsoft.Build.Framework;

namespace EldaLio.Templates.AspNet
{
	using Utils = EldaLio.Framework.Utils;

	/// <summary>
	/// Item Level template for Security Options
	/// </summary>
    [Serializable]
    [Template("AspNetSecurity", "Security Templates", "Security",
    ParentTemplate=typeof(BasePageTemplate),
    SymbolObjectType=typeof(EldaLio.Templates.AspNet.SecurityItemTemplateSymbols),
	SingleInstance = true)]
	public class SecurityItemTemplate : EldaLio.Framework.Templates.ExtensionItemTemplate
	{
		/// <summary>
		/// User-editable code regions captured while the web.config sections are built. They stay
		/// null until GenWebConfigSection has run, and the AtAuthentication and AtAuthorization
		/// properties expose them.
		/// </summary>
		private CodeBlock	_atAuthentication=null;
		private CodeBlock	_atAuthorization=null;

		#region Constructor
        //Do not remove constructor or change parameters list
		public SecurityItemTemplate()
		{
		}

		public SecurityItemTemplate(BaseTemplate pParentTemplate):base(pParentTemplate)
		{
		}
		#endregion
    
        #region Overloaded Methods
        public override string Name
        {
            get 
            {
                // A fixed display name, whatever item or parent the template is attached to.
                return "Security"; 
            }
        }


		public SecurityTemplate GlobalTemplate
		{
			// A hard cast: a global extension of another type throws InvalidCastException, while a
			// null extension comes back as null, which IsIncludedInGeneration checks for.
			get { return (SecurityTemplate) GlobalExtension; }
		}

        public BasePageTemplate PageTemplate
        {
            get
            {
                // Only page parents qualify; when the parent is WebConfig, this getter throws, so
                // code on the web.config path must not read it.
                if(! (this.ParentTemplate is BasePageTemplate) )
                    throw new Exception("You can only use the PageTemplate if the Parent is a page");

                return (BasePageTemplate)this.ParentTemplate;
            }
        }

        /// <summary>
        /// Creates Symbol object.
        /// </summary>
        /// <returns></returns>
        protected override ISymbolObject CreateSymbolObject() 
        {
            // Binds the symbol wrapper to this template's symbol collection; Options reads the
            // result back through SymbolsObject.
            return new SecurityItemTemplateSymbols(this.Symbols, this);
        }

		public SecurityItemTemplateSymbols Options
		{
			get 
			{
				// Uses as, so this yields null rather than throwing when SymbolsObject holds
				// another type.
				return this.SymbolsObject as SecurityItemTemplateSymbols;
			}
		}

        /// <summary>
        /// Gets the Type of the Global Extension
        /// </summary>
        /// <value></value>
        public override Type GlobalExtensionType
        {
            get
            {
                // Must agree with the cast in GlobalTemplate, or that property would throw.
                return typeof(SecurityTemplate);
            }
        }

		/// <summary>
		/// Check if the item template will be included in the generation.
		/// </summary>
		public override bool IsIncludedInGeneration
		{
			get
			{
                // The global switch is checked first. If it is off, or there is no global
                // template, no item is generated, whatever its own setting.
                if(this.GlobalTemplate == null || ! this.GlobalTemplate.Options.SecurityIsActive.Value)
                    return false;

				// Only when both switches are on does the base class's own inclusion rule decide.
				if( ! this.Options.SecurityIsActive)
					return false;
                else
                    return base.IsIncludedInGeneration;
			}
		}

        /// <summary>
        /// Overloaded the BaseTemplate.Generate method
        /// </summary>
        protected override void Generate()
        {
            // Three guards, in order: template validity, item validity, then the combined security
            // switches. Any failure ends generation without output.
            if (! IsValid )
                return;

            if (! Item.IsValid)
                return;

			if ( ! this.IsIncludedInGeneration )
				return;

			
			// Generating Security Template for WebConfig Document
			if(this.ParentTemplate is WebConfig)
			{
				// WebConfig is tested before BasePageTemplate, and each branch returns, so
				// base.Generate runs only for parents that are neither.
				GenWebConfigSection(this.ParentTemplate as WebConfig);
                return;
			}

            // Generating Security Template for Page Document
            if(this.ParentTemplate is BasePageTemplate)
            {
                GenPageSecurity(this.ParentTemplate as BasePageTemplate);
                return;
            }


            // Last we call the base template
  		    base.Generate();
		
        }

        /// <summary>
        /// Rules that are inactive make GetSecurityRule return null, which AddIfNotNull skips. So
        /// only active rules add code, in the order of SecRules.
        /// </summary>
        private void GenPageSecurity(BasePageTemplate pPageTemplate)
        {
            if(pPageTemplate == null)
                throw new ArgumentNullException("pPageTemplate");

            // Generate has already returned when this switch is off, so this note is written only
            // when the method is reached some other way.
            if(! this.Options.SecurityIsActive)
            {
                this.PageTemplate.AtPageLoadNotPostBack.AddComment("Security was explicity disabled for this Item");
            }

            foreach(SecurityItemTemplateSymbols.SecRulesItem vSecRule in this.Options.SecRules)
            {
                // Writes through this.PageTemplate, which is the same parent object as
                // pPageTemplate.
                this.PageTemplate.AtPageLoadNotPostBack.AddIfNotNull(GetSecurityRule(vSecRule));
            }

        }

        #region GetSecurityRule
        /// <summary>
        /// Builds one generated block of the form: a comment, if(condition) { user region; action
        /// }, then a line break. It returns null for an inactive rule, so callers can drop it with
        /// AddIfNotNull.
        /// </summary>
        protected virtual CodeBlock GetSecurityRule(SecurityItemTemplateSymbols.SecRulesItem pSecurityRule)
        {
            if(pSecurityRule == null)
                throw new ArgumentNullException("pSecurityRule");

            if(! pSecurityRule.IsRuleActive)
                return null;

            // The block's Guid comes from the rule's Index, which gives each rule its own block
            // identity.
            CodeBlock codeBlock = new CodeBlock(new Guid(pSecurityRule.Index), "SecurityRule", "Security Rule : " + pSecurityRule);
            codeBlock.Template = this;

            codeBlock.AddComment("Security Template. Rule:"+ pSecurityRule);

            // When the condition is true, the action runs. So for Deny rules it fires on
            // membership in a listed role, and for Allow rules on membership in none of them.
            codeBlock.Add("if({0})", GetCondition(pSecurityRule));
            codeBlock.OpenBracket();
            // A user region inside the if-block, where hand-written code can sit before the
            // generated action.
            codeBlock.AddUser("InsideRule", "Inside Security Rule" + pSecurityRule);
            
            codeBlock.AddIfNotNull(GetAction(pSecurityRule));
            
            codeBlock.CloseBracket();
            codeBlock.LineBreak();

            return codeBlock;
        }

        /// <summary>
        /// Returns an empty string when the rule uses neither static nor dynamic roles. Validate
        /// reports that case as an error.
        /// </summary>
        protected string GetCondition(SecurityItemTemplateSymbols.SecRulesItem pSecurityRule)
        {
            if(pSecurityRule == null)
                throw new ArgumentNullException("pSecurityRule");

            string result = string.Empty;

            if(pSecurityRule.UseStaticRoles)
            {
                // Roles come from one comma-separated string. Each piece is passed to Utils.Quote
                // exactly as split, so spaces after a comma stay part of the name.
                string[] roles = pSecurityRule.Roles.Split(new char[]{','});

                if(roles.Length == 0)
                    throw new Exception("Invalid Security Rule: You need to specify at least 1 role");

                switch(pSecurityRule.RuleAccessType)
                {
                    // Deny joins the role tests with ||. For Roles "Admin,Editor" this gives
                    // User.IsInRole(Admin) || User.IsInRole(Editor), with each name quoted by
                    // Utils.Quote.
                    case SecurityItemTemplateSymbols.SecRulesItem.RuleAccessTypeEnum.Deny:
                        for(int i=0; i < roles.Length; i++)
                        {
                            if (i > 0)
                                result += " || ";

                            result += string.Format("User.IsInRole({0})", Utils.Quote(roles[i]));
                        }
                        break;
                    case SecurityItemTemplateSymbols.SecRulesItem.RuleAccessTypeEnum.Allow:
                        // Allow negates the same OR chain. For "Admin,Editor" this gives !(
                        // User.IsInRole(Admin) || User.IsInRole(Editor) ), so the action runs for
                        // users in neither role.
                        result ="!( ";
                        for(int i=0; i < roles.Length; i++)
                        {
                            if (i > 0)
                                result += " || ";

                            result += string.Format("User.IsInRole({0})", Utils.Quote(roles[i]));
                        }
                        result +=" )";
                        break;
                }
            }

            if(pSecurityRule.UseDynamicRoles)
            {
                // With no control, this is null, and string.Format writes null as an empty string,
                // so the call gets only the item name.
                string vControlName = (pSecurityRule.Control == null) ? null :  "," + Utils.Quote(pSecurityRule.Control.Name);

                // Dynamic roles replace any static condition built above, because result is
                // assigned, not appended.
                result = string.Format(" AspNet.Security.EldaLioMemberShipProvider.CheckAccess( {0} {1})", Utils.Quote(this.Item.Name), vControlName);
 
            }

            return result;
        }

        protected virtual CodeBlock GetAction(SecurityItemTemplateSymbols.SecRulesItem pSecurityRule)
        {
            if (pSecurityRule == null)
                throw new ArgumentNullException("pSecurityRule");

            CodeBlock codeBlock = new CodeBlock("SecurityAction", "Security Rule : " + pSecurityRule);
            codeBlock.Template = this;

            // Item rules throw in the generated page, Template rules hide every control of the
            // chosen control template, and Control rules hide one control. Any other rule type
            // throws while generating.
            switch(pSecurityRule.RuleType)
            {
                case SecurityItemTemplateSymbols.SecRulesItem.RuleTypeEnum.Item:
                    codeBlock.Add("throw new Exception({0});", Utils.Quote("Security Exception"));
                    break;
                
                case SecurityItemTemplateSymbols.SecRulesItem.RuleTypeEnum.Template:

                    // TemplateToHide must be a ControlTemplate; anything else, including null, is
                    // stopped by the check below.
                    ControlTemplate vTemplate = pSecurityRule.TemplateToHide as ControlTemplate;
    
                    // Just to make sure that cast worked
                    if (vTemplate == null)
                        throw new Exception("Template Bug : The Selected Template MUST be a Control Template.");

                    // Adds one hiding line per control, in the order of vTemplate.Controls.
                    foreach(IControlInfo vControl in vTemplate.Controls)
                    {
                        codeBlock.Add( this.GetControlDisabled(vControl) );
                    }
                    break;
                case SecurityItemTemplateSymbols.SecRulesItem.RuleTypeEnum.Control:
                    codeBlock.Add(this.GetControlDisabled(pSecurityRule.Control));
                    break;
                default:
                    throw new NotImplementedException("Unknown Rule Type : BETA3 Rule Type Control");
            }

            return codeBlock;
        }

        private string GetControlDisabled(IControlInfo pControlToDisable)
        {
            if (pControlToDisable == null)
                throw new ArgumentNullException("pControlToDisable");

            // The line uses the control's Name as its identifier: a control named btnSave gives
            // btnSave.Visible = false;.
            return string.Format("{0}.Visible = false;", pControlToDisable.Name);
        }

        #endregion
        #region GenWebConfigSection

        /// <summary>
        /// Gets the <AuthorizationBlock />
        /// </summary>
        public CodeBlock AtAuthorization
		{
			// Holds the user region from the most recent GetAuthorizationSection call made on this
			// instance; it is null before any call.
			get{return this._atAuthorization;}set{_atAuthorization=value;}
		}

        /// <summary>
        /// Gets the <AuthenticationBlock /> 
        /// </summary>
        public CodeBlock AtAuthentication
		{
			get
			{

                // Throws unless the parent is WebConfig, even when the field has already been set.
                if(!(this.ParentTemplate is WebConfig))
                    throw new Exception("You can only use At Authentication when you are inside a WebConfig Project Item");

                return this._atAuthentication;

			}
		
		}

		
		/// <summary>
		/// Generates WebConfigSecurity specific Items
		/// </summary>
		/// <param name="pWebConfig"></param>
		private void GenWebConfigSection(WebConfig pWebConfig)
		{
			// Sections are added to AtSystemWeb in a fixed order: membership provider, role
			// provider, authentication, then authorization.
			if(pWebConfig == null)
				throw new ArgumentNullException("pWebConfig");


			// Each provider registration and the authentication section assign _atAuthentication.
			// Because GetAuthenticationSection runs after them, it decides what AtAuthentication
			// holds.
			if(this.GlobalTemplate.Options.OverrideMemberShipProvider)
			{
				pWebConfig.AtSystemWeb.AddIfNotNull( GetMemberShipProviderRegistration() );
			}

			if(this.GlobalTemplate.Options.OverrideRoleProvider)
			{
				pWebConfig.AtSystemWeb.AddIfNotNull( GetRoleProviderRegistration() );
			}

            pWebConfig.AtSystemWeb.AddIfNotNull(GetAuthenticationSection());
			// The site-wide authorization rule follows the global SecurityType.
			pWebConfig.AtSystemWeb.AddIfNotNull(GetAuthorizationSection(this.GlobalTemplate.Options.SecurityType));

            // The location blocks go before the closing configuration tag, outside system.web.
            pWebConfig.BeforeConfigurationClosingTag.AddIfNotNull( GetSpecialLocations() );

		}

        /// <summary>
        /// Runs on the web.config item's instance, but reads the options of every other item's
        /// SecurityItemTemplate in the project.
        /// </summary>
        protected virtual CodeBlock GetSpecialLocations()
        {

            CodeBlock codeBlock = new CodeBlock("Locations", "Authorization Special locations(Security Templates)");
            codeBlock.Template = this;

            foreach(BaseItem vBaseItem in this.Project.Items)
            {
                // Items without a SecurityItemTemplate, or with security switched off for the
                // item, are skipped.
                SecurityItemTemplate vSecurityItemTemplate = vBaseItem.Templates.FindByType(typeof(SecurityItemTemplate)) as SecurityItemTemplate;

                if(vSecurityItemTemplate == null || ! vSecurityItemTemplate.Options.SecurityIsActive)
                    continue;

                // Only public pages get a location block. The precondition in GetSpecialLocation
                // matches this filter.
                if(vSecurityItemTemplate.Options.PublicPage)
                {
                    codeBlock.AddIfNotNull(vSecurityItemTemplate.GetSpecialLocation());
                }
            }

            return codeBlock;
        }

        public virtual CodeBlock GetSpecialLocation()
        {

            // Both checks throw: this needs a public page option, and PageTemplate itself throws
            // when the parent is not a page.
            if(! this.Options.PublicPage)
                throw new Exception("Method should not be called if it's not a public page");

            if(this.PageTemplate == null)
                throw new Exception(" Page Template is required");


            CodeBlock codeBlock = new CodeBlock(this, "Special Location", "Special location for page");

            // The path is the page's PageName. The block wraps a system.web element that holds an
            // authorization section forced to Public.
            codeBlock.Add("<location path={0}>", Utils.Quote(this.PageTemplate.PageName));
            codeBlock.Add(" <system.web>");
            // Public writes allow users="?", which in ASP.NET lets anonymous users reach this path
            // even when the site-wide rule denies them.
            codeBlock.AddIfNotNull(this.GetAuthorizationSection(SecurityTemplateSymbols.SecurityTypeEnum.Public));
            codeBlock.Add(" </system.web>");
            codeBlock.Add("</location >");

            return codeBlock;
        }


        /// <summary>
        /// Gets the Authentication Section for web.config
        /// </summary>
        /// <returns></returns>
        protected virtual CodeBlock GetAuthenticationSection()
        {
            CodeBlock codeBlock = new CodeBlock("Authentication", "Authentication CodeBlock (Security Templates)");
            codeBlock.Template = this;

            // Gives <authentication mode=... >, with the mode text taken from
            // SecurityModel.ToString().
            codeBlock.Add("<authentication ");
            codeBlock.Add(" mode={0}", Utils.Quote(this.GlobalTemplate.Options.SecurityModel.ToString()));
			
			// The user region sits between the opening tag's attributes and its closing angle
			// bracket, so custom attributes can be added there.
			this._atAuthentication = codeBlock.AddUser("InsideAuthentication", "Inside Authentication Tag");

            codeBlock.Add(" >");
            // The main item gives the default URL only when its template is a BasePageTemplate;
            // otherwise vMainPage is null and defaultUrl is left out.
            BasePageTemplate vMainPage = this.Project.MainItem() == null ? null : this.Project.MainItem().ItemTemplate as BasePageTemplate;
            // A forms element is written only when the global template has a login item. For a
            // login page Login.aspx and main page Default.aspx, this gives forms
            // loginUrl=Login.aspx defaultUrl=Default.aspx, each quoted by Utils.Quote.
            if (this.GlobalTemplate.HasLoginItem)
                codeBlock.Add("<forms loginUrl={0}{1} />", Utils.Quote(((BasePageTemplate)this.GlobalTemplate.LoginItem.ItemTemplate).PageName), vMainPage == null ? "" : " defaultUrl=" + Utils.Quote(vMainPage.PageName));
            codeBlock.Add("</authentication>");

            return codeBlock;
        }


        /// <summary>
        /// Gets the Authorization Section for web.config
        /// </summary>
		/// <param name="pSecurityType"></param>
        /// <returns></returns>
		protected virtual CodeBlock GetAuthorizationSection(SecurityTemplateSymbols.SecurityTypeEnum pSecurityType)
        {
			
			// Also called from GetSpecialLocation, so each call replaces _atAuthorization with the
			// new block's user region.
			CodeBlock codeBlock = new CodeBlock("Authorization", "Authorization CodeBlock (Security Templates)");

			codeBlock.Add("<authorization ");
			
			// As in the authentication block, the user region sits inside the opening tag, before
			// its closing angle bracket.
			this._atAuthorization = codeBlock.AddUser("Custom Authorization", "Inside Authentication Tag for Custom Authorization settings");

			codeBlock.Add(" >");

			switch(pSecurityType)
			{
				case SecurityTemplateSymbols.SecurityTypeEnum.Private:
					// "?" is ASP.NET's token for anonymous users. Private denies them, so login is
					// required everywhere not covered by a location block.
					codeBlock.Add("<deny users=\"?\" />");
					break;
				case SecurityTemplateSymbols.SecurityTypeEnum.Public:
					// Any SecurityType other than Private or Public writes an authorization
					// element with no allow or deny rule.
					codeBlock.Add("<allow users=\"?\" />");
					break;
			}
			codeBlock.Add("</authorization>");

			
			return codeBlock;
        }

		protected virtual CodeBlock GetMemberShipProviderRegistration()
		{
			// Repeats the caller's check, so the method returns null on its own when the override
			// is off.
			if(! this.GlobalTemplate.Options.OverrideMemberShipProvider)
				return null;

			string vProviderName   = "EldaLioMemberShipProvider";
			string vProviderType = vProviderName;
			// The provider type is the web application's namespace plus
			// .Security.EldaLioMemberShipProvider, quoted. For namespace Shop this is
			// Shop.Security.EldaLioMemberShipProvider.
			vProviderType = Utils.Quote( (this.Project.ProjectTemplate as WebApplication).NameSpace +".Security."+vProviderType);

			CodeBlock vCodeBlock = new CodeBlock(vProviderName, "Security Template "+vProviderName);
			vCodeBlock.Template = this;

			vCodeBlock.Add("<membership defaultProvider={0} >", Utils.Quote(vProviderName));
			vCodeBlock.AddUser("InsideMemberShip", "Inside MemberShip Tag");
			vCodeBlock.Add("<providers> ");


			// The membership provider is registered with applicationName "/".
			vCodeBlock.Add(" <add name={0} type={1} applicationName={2} />", Utils.Quote(vProviderName), vProviderType, Utils.Quote("/"));

			this._atAuthentication = vCodeBlock.AddUser("InsideProviders", "Inside Providers Tag");

			vCodeBlock.Add("</providers>");
			vCodeBlock.Add("</membership>");

            return vCodeBlock;
		}

		protected virtual CodeBlock GetRoleProviderRegistration()
		{
            if(! this.GlobalTemplate.Options.OverrideRoleProvider)
                return null;

            // Built like the membership registration, but under roleManager with enabled="true".
            string vProviderName = "EldaLioRoleProvider";
            string vProviderType = vProviderName;
            vProviderType = Utils.Quote( (this.Project.ProjectTemplate as WebApplication).NameSpace +".Security."+vProviderType);

            CodeBlock vCodeBlock = new CodeBlock(vProviderName, "Security Template "+vProviderName);
            vCodeBlock.Template = this;
            vCodeBlock.Add("<roleManager enabled={0} defaultProvider={1} >", Utils.Quote("true"), Utils.Quote(vProviderName));
            vCodeBlock.AddUser("InsideRoleManager", "Inside Role Manager Tag");
            vCodeBlock.Add("<providers> ");

            // Unlike the membership provider, the role provider's applicationName is the project
            // name.
            vCodeBlock.Add(" <add name={0} type={1} applicationName={2} />", Utils.Quote(vProviderName), vProviderType, Utils.Quote(this.Project.Name));

            this._atAuthentication = vCodeBlock.AddUser("InsideProviders", "Inside Providers Tag");

            vCodeBlock.Add("</providers>");
            vCodeBlock.Add("</roleManager>");

            return vCodeBlock;

		}

		#endregion

        /// <summary>
        /// Symbol Validation Overloaded method:
        /// 1. Business Rules must be sepcified
        /// 2. At least on role must be defined!
        /// 
		/// Responsible for Item Level validation.
		/// </summary>
		/// <param name="pRecursive"></param>
		/// <param name="pFullValidation"></param>
        /// <returns></returns>

        public override ValidationResult Validate( bool pRecursive, bool pFullValidation)
        {
            // Base validation runs first, and its result collects the errors and warnings added
            // here.
            ValidationResult vResult = base.Validate(pRecursive,pFullValidation);

			// Rules are not checked at all when the item's security is switched off.
			if(! this.Options.SecurityIsActive)
				return vResult;

            // Set on each pass of the loop, so it is true whenever SecRules holds at least one
            // rule, whatever that rule's state.
            bool vHasActiveRules = false;

            // Validation 1: Actual Validation
            foreach(SecurityItemTemplateSymbols.SecRulesItem vSecRule in this.Options.SecRules)
            {
                // A rule with neither role source would get an empty condition from GetCondition,
                // so this is an error rather than a warning.
                if(! vSecRule.UseStaticRoles && ! vSecRule.UseDynamicRoles)
                {
                    vResult.AddError(this, "Security Rule is incomplete. The Rule should use or DYNAMIC or STATIC roles but currently both are disabled for Rule :" + vSecRule);
                }

                // OK a least 1 rule is active
                vHasActiveRules = true;

                // Missing targets for Template and Control rules are only warnings here, but
                // generation throws for them in GetAction.
                switch(vSecRule.RuleType)
                {
                    case SecurityItemTemplateSymbols.SecRulesItem.RuleTypeEnum.Template:
                        if(vSecRule.TemplateToHide == null)
                            vResult.AddWarning(this, "Security Rule is incomplete. A Template must be selected for Rule " + vSecRule);
                        break;
                    case SecurityItemTemplateSymbols.SecRulesItem.RuleTypeEnum.Control:
                        if(vSecRule.Control == null)
                            vResult.AddWarning(this, "Security Rule is incomplete. A Control must be selected for Rule " + vSecRule);
                        break;
                    case SecurityItemTemplateSymbols.SecRulesItem.RuleTypeEnum.Item:
                        break;
                }
            }

            // Rules combined with DemoMode mean a WARNING, since DemoMode defines no roles
            if(vHasActiveRules && this.GlobalTemplate.Options.ImplementationType == SecurityTemplateSymbols.ImplementationTypeEnum.DemoMode)
            {
                vResult.AddWarning(this, "Security Rule won't work since DemoMode does not define any roles." +
                                        Environment.NewLine + "Please change to Security Extension Template to use another Implemenation Type." +
                                        Environment.NewLine + "(Example: BOLayer or Custom).");
            }


            return vResult;
        }

		#endregion
	}

    
}
