/*
 * Generates a System.Web.Security.RoleProvider subclass for the security configuration. Generate
 * forces validation first, then has the class builder implement RoleProvider's abstract members.
 * Only when the security template's implementation type is UsingBOLayer does it fill seven method
 * bodies with code that goes through business-object factories. These use a roles object and a
 * user-role link object, with the role ID, user ID and user-role ID properties chosen in Options.
 * DemoMode and Custom keep the stubs, and any other type throws. Validate rejects the item when
 * the role provider is off in the security template or, for the BO layer, when the link object or
 * a required property is missing.
 */
using System;
using System.Collections.Generic;

using EldaLio.Templates.AspNet;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Serialization;
using EldaLio.Framework.Templates;
using System.Web.Security;
using EldaLio.Framework.Templates.DBObjectTemplate;

namespace EldaLio.Templates.AspNet {
    using Utils = EldaLio.Framework.Utils;
    [Template("SecurityBaseRoleProvider", "Generate the code for implementing a basic Security Role Provider",
        "RoleProvider", GroupName = "Security", GroupIconResource="EldaLio.Templates.AspNet.Images.Security.ico",
        SymbolObjectType = typeof(SecurityRoleProviderTemplateSymbols), SingleInstance = true)]
    public class SecurityRoleProviderTemplate : SecurityBaseProvider{
        #region --------------- CONSTRUCTORS --------------
        public SecurityRoleProviderTemplate() : base() { }
        public SecurityRoleProviderTemplate(BaseItem pItem) : base(pItem) { }

        #endregion

        #region ------------------ PROPERTIES ------------------
        protected override ISymbolObject CreateSymbolObject() {
            return new SecurityRoleProviderTemplateSymbols(this.Symbols, this);
        }
        public new SecurityRoleProviderTemplateSymbols Options {
            get { return this.SymbolsObject as SecurityRoleProviderTemplateSymbols; }
        }

        /// <summary>
        /// Returns a new empty list rather than null when no user-role object is selected, so
        /// callers can iterate without a null check; RolesObjectDataProperties does the same.
        /// </summary>
        public DataPropertyList UserRolesObjectDataProperties {
            get {
                if (Options.RolesUsersObject == null) return new DataPropertyList();
                return Options.RolesUsersObject.DataProperties;
            }
        }

        public DataPropertyList RolesObjectDataProperties {
            get {
                if (Options.RolesObject == null) return new DataPropertyList();
                return Options.RolesObject.DataProperties;
            }
        }
        /// <summary>
        /// Keeps role properties that are plain DataProperty instances with a unique column; e.g.
        /// with Id (unique), Name (unique) and Description, it returns Id and Name. Properties
        /// without a column are skipped.
        /// </summary>
        public DataPropertyList RolesObjectUniqueColumns {
            get {
                if(Options.RolesObject == null) return new DataPropertyList();
                DataPropertyList lUnique = new DataPropertyList();
                foreach(IDataProperty lProp in Options.RolesObject.DataProperties) {
                    if ((lProp is DataProperty) && lProp.Column != null && lProp.Column.IsUnique) {
                        lUnique.Add(lProp);
                    }
                }
                return lUnique;
            }
        }
        #endregion

        #region -------------------- METHODS ------------------
        protected override void Generate() {
            base.Generate();

            //Validate
            this.EntityValidator.ForceValidation(true, true);
            // Validation is forced before this check. If errors remain, no provider code is
            // emitted, although base.Generate has already run.
            if (!IsValid) return;


            // Creates the RoleProvider abstract members as stubs; the Gen methods look them up by
            // name in ClassBuilder.Methods, so this must run before BOLayerImplementation.
            ClassBuilder.ImplementAbstract(typeof(RoleProvider));
            switch (SecurityTemplate.Options.ImplementationType) {
                case SecurityTemplateSymbols.ImplementationTypeEnum.UsingBOLayer:
                    BOLayerImplementation();
                    break;
                case SecurityTemplateSymbols.ImplementationTypeEnum.DemoMode:
                case SecurityTemplateSymbols.ImplementationTypeEnum.Custom:
                    break;
                default:
                    // Any implementation type other than the three handled above throws, naming
                    // the value.
                    throw new Exception("Unknown Implementation Type = " + SecurityTemplate.Options.ImplementationType);
            }
        }
        protected virtual void BOLayerImplementation() {
            ClassBuilder.NameSpaces.Add(new NameSpace("System.Collections.Generic","System"));
            // List<string> in the generated bodies needs System.Collections.Generic, and the DB
            // project's namespace makes its BO and factory types resolve.
            ClassBuilder.NameSpaces.Add(new NameSpace(UIProject.DbProject.ProjectTemplate.NameSpace));

            // Each call fills the body of one of the stub methods created by ImplementAbstract.
            GenGetAllRoles();
            
            GenGetRolesForUser();

            GenCreateRole();

            GenDeleteRole();

            GenRoleExists();
            
            GenGetUsersInRole();
            
            GenIsUserInRole();
        }
        #region ----------------- Generator Methods ------------------
        protected virtual Method GenIsUserInRole() {
            Method lM = ClassBuilder.Methods["IsUserInRole"];
            CodeBlock lB = lM.MethodSource;
            // The generated IsUserInRole calls the generated GetRolesForUser with parameter 0, the
            // username. It then compares each role with parameter 1, the role name, by string
            // equality, so it returns the same roles that GetRolesForUser would list.
            lB.Add("string[] _roles = GetRolesForUser({0});", lM.Parameters[0].Name);
            CodeBlock lInternalForEach = CodeBlockHelper.ForEach("_roles", "string", "_role");
            lInternalForEach["ForEachItem"].Add("if ({0} == _role) return true;", lM.Parameters[1].Name);
            lB.Add(lInternalForEach);
            lB.Add("return false;");
            return lM;
        }
        protected virtual Method GenGetUsersInRole() {
            Method lM = ClassBuilder.Methods["GetUsersInRole"];

            CodeBlock lB = lM.MethodSource;
            // Uses the user-role link object: it filters on PropertyUserRoleID, with the role name
            // converted by the parse expression for that property's type. It then collects each
            // match's PropertyUserID as a string.
            BOHelper lBOH = new BOHelper(this.Options.RolesUsersObject);
            
            lB.Add("List<string> _users = new List<string>();");
            lB.AddIfNotNull(lBOH.GenFactoryInstance());
            lB.AddIfNotNull(lBOH.GenAddFilter(Options.PropertyUserRoleID, Utils.GetParseExpression(Options.PropertyUserRoleID.PropertyType, lM.Parameters[0].Name)));
            CodeBlock lForEach = lBOH.GenGetAllForEach();
            lB.AddIfNotNull(lForEach);
            lForEach["ForEach"]["ForEachItem"].Add(" _users.Add({0}.{1}.ToString());", lBOH.BOInstance, Options.PropertyUserID.Name);
            lB.Add("return _users.ToArray();");
            return lM;

        }
        protected virtual Method GenRoleExists() {
            Method lM = ClassBuilder.Methods["RoleExists"];

            CodeBlock lB = lM.MethodSource;
            BOHelper lBOH = new BOHelper(this.Options.RolesObject);
            // The generated lookup runs inside a try whose generic catch returns false, so any
            // exception makes RoleExists report false.
            CodeBlock lTry = CodeBlockHelper.TryCatch(true, false, false);
            lB.AddIfNotNull(lTry);
            CodeBlock lBTry = lTry["InsideTry"];
            lBTry.AddIfNotNull(lBOH.GenFactoryInstance());


            string lP0Name = Utils.GetParseExpression(Options.PropertyRoleID.PropertyType, lM.Parameters[0].Name);



            // A primary-key role ID is fetched directly. Otherwise the code filters on the role
            // ID, loads the matches, takes the first, and returns false when that is null.
            if (Options.PropertyRoleID.Column.IsPrimaryKey) {
                lBTry.Add("{0}.Fetch({1});", lBOH.FactoryInstance, lP0Name);
            } else {
                lBTry.AddIfNotNull(lBOH.GenAddFilter(Options.PropertyRoleID, lP0Name));
                lBTry.AddIfNotNull(lBOH.GenGetAll());
                lBTry.Add("{0} {1} = {2}[0];", lBOH.BOClassName, lBOH.BOInstance, lBOH.CollectionInstance);
                lBTry.Add("if ( {0} == null ) return false; ", lBOH.BOInstance);
            }
            lTry["InsideGenericCatch"].Add("return false;");
            lB.Add("return true;");
            return lM;
        
        }
        protected virtual Method GenDeleteRole() {
            Method lM = ClassBuilder.Methods["DeleteRole"];

            CodeBlock lB = lM.MethodSource;
            BOHelper lBOH = new BOHelper(this.Options.RolesObject);
            CodeBlock lTry = CodeBlockHelper.TryCatch(true, false, false);
            lB.AddIfNotNull(lTry);
            CodeBlock lBTry = lTry["InsideTry"];
            lBTry.AddIfNotNull(lBOH.GenFactoryInstance());

            string lP0Name = Utils.GetParseExpression(Options.PropertyRoleID.PropertyType, lM.Parameters[0].Name);

            // Same split as RoleExists: delete by key, or find the first match and delete that
            // object. No match throws inside the try, and the catch turns that into false.
            if (Options.PropertyRoleID.Column.IsPrimaryKey) {
                lBTry.Add("{0}.Delete({1});", lBOH.FactoryInstance, lP0Name);
            } else {
                lBTry.AddIfNotNull(lBOH.GenAddFilter(Options.PropertyRoleID, lP0Name));
                lBTry.AddIfNotNull(lBOH.GenGetAll());
                lBTry.Add("{0} {1} = {2}[0];", lBOH.BOClassName, lBOH.BOInstance, lBOH.CollectionInstance);
                lBTry.Add("if ( {0} == null ) throw new Exception({1});", lBOH.BOInstance, Utils.Quote("Role Object could not be found."));
                lBTry.Add("{0}.Delete({1});", lBOH.FactoryInstance, lBOH.BOInstance);
            }
            lTry["InsideGenericCatch"].Add("return false;");
            lB.Add("return true;");
            return lM;
        }

        protected virtual Method GenCreateRole() {
            Method lM = ClassBuilder.Methods["CreateRole"];

            CodeBlock lB = lM.MethodSource;
            BOHelper lBOH = new BOHelper(this.Options.RolesObject);
            // Sets only the role ID, converted from the role name, on a new BO and inserts it;
            // this is why Validate rejects an auto-numbered RoleID. There is no try here, so
            // insert errors reach the generated provider's caller.
            lB.AddIfNotNull(lBOH.GenBOInstance());
            lB.Add("{0}.{1} = {2};", lBOH.BOInstance, Options.PropertyRoleID.Name, Utils.GetParseExpression(Options.PropertyRoleID.PropertyType, lM.Parameters[0].Name));
            lB.AddIfNotNull(lBOH.GenFactoryInstance());
            lB.Add("{0}.Insert({1});", lBOH.FactoryInstance, lBOH.BOInstance);
            return lM;
        }
        protected virtual Method GenGetRolesForUser() {
            Method lM = ClassBuilder.Methods["GetRolesForUser"];

            CodeBlock lB = lM.MethodSource;
            BOHelper lBOH = new BOHelper(this.Options.RolesUsersObject);
            lB.Add("List<string> _roles = new List<string>();");
            lB.AddIfNotNull(lBOH.GenFactoryInstance());
            // Filters the link object on PropertyUserID with the username parameter, then returns
            // each match's user-role ID as a string; e.g. two link rows with role IDs 1 and 3 give
            // {"1", "3"}.
            lB.AddIfNotNull(lBOH.GenAddFilter(Options.PropertyUserID, lM.Parameters[0].Name));
            CodeBlock lForEach = lBOH.GenGetAllForEach();
            lB.AddIfNotNull(lForEach);
            lForEach["ForEach"]["ForEachItem"].Add("_roles.Add({0}.{1}.ToString());", lBOH.BOInstance, Options.PropertyUserRoleID.Name);
            lB.Add(" return _roles.ToArray();");
            return lM;
        }
        protected virtual Method GenGetAllRoles() {
            Method lM = ClassBuilder.Methods["GetAllRoles"];

            CodeBlock lB = lM.MethodSource;
            BOHelper lBOH = new BOHelper(this.Options.RolesObject);

            lB.Add("List<string> _allRoles = new List<string>();");
            lB.AddIfNotNull(lBOH.GenFactoryInstance());
            CodeBlock lForEach = lBOH.GenGetAllForEach();
            lB.AddIfNotNull(lForEach);
            // No filter is added, so every role row contributes its role ID as a string.
            lForEach["ForEach"]["ForEachItem"].Add("_allRoles.Add({0}.{1}.ToString());"
                , lBOH.BOInstance
            , Options.PropertyRoleID.Name);
            lB.Add("return _allRoles.ToArray();");
            return lM;
        }
        #endregion

        #endregion

        #region ------------------ VALIDATIONS ------------------
        //Check for required fields
        //Check for each required field, values of having Columns and not being Calculated.
        public override ValidationResult Validate(bool pRecursive, bool pFullValidation) {
            ValidationResult lResult = base.Validate(pRecursive, pFullValidation);
            // If the base result is invalid, it is returned at once and the security checks below
            // are skipped.
            if (!lResult.IsValid) return lResult;
            // The item is reported as an error while the security template has
            // OverrideRoleProvider switched off.
            if (!this.SecurityTemplate.Options.OverrideRoleProvider) {
                lResult.AddError(this, "Please remove this Item since it has been turned OFF in the Security Template configuration.");
            }
            if (this.SecurityTemplate.Options.ImplementationType == SecurityTemplateSymbols.ImplementationTypeEnum.UsingBOLayer) {
                // For the BO layer, a missing link object is reported on its own; the property
                // checks run only once it is selected.
                if (this.Options.RolesUsersObject == null) {
                    lResult.AddError(this, "You should select a User+Role BO Class.");
                } else{
                    // An auto-numbered RoleID column is rejected because the generated CreateRole
                    // assigns the role ID. IsAutoNumber.Value is read only when a column is
                    // present.
                    if (Options.PropertyRoleID == null) lResult.AddError(this, "You should select a valid Property which contains the RoleID");
                    else if (Options.PropertyRoleID.Column != null && Options.PropertyRoleID.Column.IsAutoNumber.Value) lResult.AddError(this, "The RoleID can not be an Auto Numbered column. The provider needs to be able to SET it;s value and auto-numbered do not have a setter.");
                    if (Options.PropertyUserID == null) lResult.AddError(this, "You should select a valid Property which contains the UserID");
                    if (Options.PropertyUserRoleID == null) lResult.AddError(this, "You should select a valid Property which contains the RoleID");
                    
                }
            }
            return lResult;
        }
        #endregion
    }
}
