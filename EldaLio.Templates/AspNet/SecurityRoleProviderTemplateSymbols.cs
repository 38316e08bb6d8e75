/*
 * Symbol object for the security role provider template: it offers the selection lists, required
 * flags and typed properties through which a user picks the roles class and the ID properties for
 * roles and users. The constructor stores the symbol collection and template, registers itself as
 * the template's SymbolsObject, then marks the required symbols. Each entity property stores the
 * chosen object's ID as a GUID string in the symbol collection and turns it back into an object
 * through the project's DataObjects or the template's column lists. All of them are gated by
 * IsImplementationBOLayer, which has a value only when the global security template uses the
 * BOLayer implementation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Templates.Utils;
using EldaLio.Framework;

namespace EldaLio.Templates.AspNet
{

    [SymbolDataObject, Group("General", ID="3b44dc45-c198-4a4e-9f14-3e8fb8f110d9")]
    public class SecurityRoleProviderTemplateSymbols : ClassTplSymbols
    {
        /// <summary>
        /// Matches on the exact property name and returns the same list the matching XxxDataSource
        /// property and getter use, so the choices offered and the later GUID lookup refer to one
        /// collection. Unknown names fall back to the base class, and null means no list.
        /// </summary>
        public override System.Collections.IList GetDataSource(System.Reflection.PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            // Exctract the DataObjects & DataProperties
            if (pProperty.Name == "RolesObject")
                return ((UIProject) this.Template.Item.Project ).DataObjects;
            // Role IDs are chosen only from the template's RolesObjectUniqueColumns.
            if (pProperty.Name == "PropertyRoleID")
                return this.Template.RolesObjectUniqueColumns;
            if (pProperty.Name == "RolesUsersObject")
                return ((UIProject) this.Template.Item.Project ).DataObjects;
            // Both user-side properties draw from UserRolesObjectDataProperties.
            if (pProperty.Name == "PropertyUserID")
                return this.Template.UserRolesObjectDataProperties;
            if (pProperty.Name == "PropertyUserRoleID")
                return this.Template.UserRolesObjectDataProperties;




            // Fallback to Class Symbols
            System.Collections.IList nativeDataSource = base.GetDataSource(pProperty);
            if (nativeDataSource != null)
                return nativeDataSource;

            //OK we didn't find a datasource for this property
            return null;

        }


        /// <summary>
        /// Receives a self defined object that are used as Global (across all codeblocks in the same template)
        /// and can be used as a place to store/extract the global info 
        /// </summary>
        /// <param name="pGlobalSymbolObject"></param>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            // Adds nothing to the base behaviour.
            base.SetGlobalSymbol(pGlobalSymbolObject);
        }

        /// <summary>
        /// Helper method: Symbol Validation Overloaded method:
        /// </summary>
        public override ValidationResult Validate()
        {
            // Adds no checks beyond the base validation.
            ValidationResult vResult = base.Validate();
            return vResult;
        }		

        /// <summary>
        /// Set properties required
        /// </summary> 
        public override void SetValueRequired()
        {            
            base.SetValueRequired(); // Always required before doing anything!!!

        	
        	// Auth Info
        	base.GetSymbol("IsImplementationBOLayer").ValueRequired=true;
        	
        	// The six symbols marked below are the BOLayer gate and the five entity choices that
        	// depend on it.
        	base.GetSymbol("RolesObject").ValueRequired=true;
        	base.GetSymbol("PropertyRoleID").ValueRequired=true;
        	
        	base.GetSymbol("RolesUsersObject").ValueRequired=true;
        	base.GetSymbol("PropertyUserID").ValueRequired=true;	
        	base.GetSymbol("PropertyUserRoleID").ValueRequired=true;	
        	
        }
    

		#region Constructor
		/// <summary>
		/// Leaves the collection and template unset, so the Template-based properties cannot be
		/// used on an instance made this way.
		/// </summary>
		public SecurityRoleProviderTemplateSymbols() : base(){ }

		/// <param name="pCollection"></param>
		/// <param name="pTemplate"></param>
		public SecurityRoleProviderTemplateSymbols(SymbolCollection pCollection, SecurityRoleProviderTemplate pTemplate) : base(pCollection, pTemplate)
		{
			// Check for null
			if(pCollection == null)
				throw new ArgumentNullException("pCollection");

			// Both arguments are required, because every property below reads _symbols or
			// _template.
			if(pTemplate==null)
				throw new ArgumentNullException("pTemplate");

			this._symbols  = pCollection;
			this._template = pTemplate;

            // this is required to enable the SetValueRequired and set the correct value for the symbols/properties
            pTemplate.SymbolsObject = this;
            SetValueRequired();

            // A globally shared symbol object needs the template's SymbolObjectType attribute, so
            // the constructor throws when it is missing.
            if(this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
		}
		#endregion

        #region Public Properties

		/// <summary>
		/// Gets the template for this SymbolObject ("Class Behind")
		/// </summary>
		public SecurityRoleProviderTemplate Template
		{
			// A hard cast of the stored template. The constructor only accepts a
			// SecurityRoleProviderTemplate, so this holds for instances built with it.
			get{ return (SecurityRoleProviderTemplate)this._template;}
		}


        		
        // Authorization Info
        [LogicalSymbol("IsImplementationBOLayer", "3b44dc45-c198-4a4e-9f14-3e8fb8f110d9", Label="Is this a BOLayer Membership Implementation?", IsRequired=true)]
        public Nullable<Boolean> IsImplementationBOLayer
        {
            get
            { 
                // Returns true only for the UsingBOLayer implementation type; otherwise it returns
                // null, never false. The child symbols test HasValue, so any other implementation
                // type, or no security template, turns them off.
                if(Template.SecurityTemplate != null && Template.SecurityTemplate.Options.ImplementationType == SecurityTemplateSymbols.ImplementationTypeEnum.UsingBOLayer)

                    return true;

                else
                    return null;
            }
        }

        
        /// <summary>
        /// Listed under IsImplementationBOLayer as its parent symbol; the getter and setter enforce
        /// that dependency in code.
        /// </summary>
        [EntitySymbol("RolesObject", "", Label="Roles Class", IsRequired=true, Help="Select the class that contains the Roles.", ParentSymbol="IsImplementationBOLayer")]
        public DataObject RolesObject
        {
             get
             {
                if (! IsImplementationBOLayer.HasValue)
                	return null;
                
                // An empty stored value means nothing has been chosen yet, and gives null rather
                // than a failed Guid parse.
                if ( string.IsNullOrEmpty(this._symbols["RolesObject"].Value))
                	return null;
                
                // The stored text is the GUID written by the setter through value.ID.ToString(),
                // and it is parsed back to index the project's DataObjects.
                return  (( UIProject) this.Template.Item.Project ).DataObjects[new Guid(this._symbols["RolesObject"].Value)];
                 
             }
             set
    		 {
    		 	// Writing while the gate is off throws, unlike the getter, which returns null.
    		 	if (! IsImplementationBOLayer.HasValue)
	                    throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed");
    		 	
    		 	// The ID text is written and OnPropertyChanged raised only when the ID differs, so
    		 	// setting the same object again fires no event.
    		 	if (this._symbols["RolesObject"].Value != value.ID.ToString())
    		 	{
    		 		this._symbols["RolesObject"].Value = value.ID.ToString();
    		 		OnPropertyChanged("RolesObject");
    		 	}
    		 }
        }
        /// <summary>
        /// The same list that GetDataSource returns for RolesObject.
        /// </summary>
        public IList<DataObject> RolesObjectDataSource
        {
            get
            {
                return (( UIProject) this.Template.Item.Project ).DataObjects;
            }
        }
        
        [EntitySymbol("PropertyRoleID", "", Label="Property RoleID", IsRequired=true, Help="Select the Property that indentifies the Role. This must come from a unique property (so primary key or unique key must be available on this property)", ParentSymbol="IsImplementationBOLayer")]
        public IDataProperty PropertyRoleID
        {
             get
             {
                if (! IsImplementationBOLayer.HasValue)
                	return null;
                
                if ( string.IsNullOrEmpty(this._symbols["PropertyRoleID"].Value))
                	return null;
                
                // Looked up in RolesObjectUniqueColumns rather than in all properties, which keeps
                // the role ID limited to unique columns.
                return this.Template.RolesObjectUniqueColumns[new Guid(this._symbols["PropertyRoleID"].Value)];
                 
             }
             set
    		 {
    		 	if (! IsImplementationBOLayer.HasValue)
	                    throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed");
    		 	
    		 	// Same store-and-notify rule as RolesObject: the stored text changes and the event
    		 	// fires only when the ID differs.
    		 	if (this._symbols["PropertyRoleID"].Value != value.ID.ToString())
    		 	{
    		 		this._symbols["PropertyRoleID"].Value = value.ID.ToString();
    		 		OnPropertyChanged("PropertyRoleID");
    		 	}
    		 }
        }
        /// <summary>
        /// The same list GetDataSource returns for PropertyRoleID.
        /// </summary>
        public IList<IDataProperty> PropertyRoleIDDataSource
        {
            get
            {
                return this.Template.RolesObjectUniqueColumns;
            }
        }
        [EntitySymbol("RolesUsersObject", "", Label="Roles+Users Class", IsRequired=true, Help="Here you need to select the class that will contain your roles information.", ParentSymbol="IsImplementationBOLayer")]
        public DataObject RolesUsersObject
        {
             get
             {
                if (! IsImplementationBOLayer.HasValue)
                	return null;
                
                if ( string.IsNullOrEmpty(this._symbols["RolesUsersObject"].Value))
                	return null;
                
                // Resolved against the project's DataObjects, the same way as RolesObject, but
                // from its own stored symbol.
                return  (( UIProject) this.Template.Item.Project ).DataObjects[new Guid(this._symbols["RolesUsersObject"].Value)];
                 
             }
             set
    		 {
    		 	if (! IsImplementationBOLayer.HasValue)
	                    throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed");
    		 	
    		 	// Stores the chosen object's ID text and raises OnPropertyChanged only on a
    		 	// change.
    		 	if (this._symbols["RolesUsersObject"].Value != value.ID.ToString())
    		 	{
    		 		this._symbols["RolesUsersObject"].Value = value.ID.ToString();
    		 		OnPropertyChanged("RolesUsersObject");
    		 	}
    		 }
        }
        /// <summary>
        /// The same list GetDataSource returns for RolesUsersObject.
        /// </summary>
        public IList<DataObject> RolesUsersObjectDataSource
        {
            get
            {
                return (( UIProject) this.Template.Item.Project ).DataObjects;
            }
        }
        
        [EntitySymbol("PropertyUserID", "", Label="User ID property (username)", IsRequired=true, Help="Select the property that indentifies a user in your database", ParentSymbol="IsImplementationBOLayer")]
        public IDataProperty PropertyUserID
        {
             get
             {
                if (! IsImplementationBOLayer.HasValue)
                	return null;
                
                if ( string.IsNullOrEmpty(this._symbols["PropertyUserID"].Value))
                	return null;
                
                // Resolved against UserRolesObjectDataProperties, the list that also backs
                // PropertyUserRoleID.
                return this.Template.UserRolesObjectDataProperties[new Guid(this._symbols["PropertyUserID"].Value)];
                 
             }
             set
    		 {
    		 	if (! IsImplementationBOLayer.HasValue)
	                    throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed");
    		 	
    		 	// Same gate and change check as the other entity setters.
    		 	if (this._symbols["PropertyUserID"].Value != value.ID.ToString())
    		 	{
    		 		this._symbols["PropertyUserID"].Value = value.ID.ToString();
    		 		OnPropertyChanged("PropertyUserID");
    		 	}
    		 }
        }
        /// <summary>
        /// The same list GetDataSource returns for PropertyUserID.
        /// </summary>
        public IList<IDataProperty> PropertyUserIDDataSource
        {
            get
            {
                return this.Template.UserRolesObjectDataProperties;
            }
        }
        [EntitySymbol("PropertyUserRoleID", "", Label="Property RoleID", IsRequired=true, Help="Property that contains the Role", ParentSymbol="IsImplementationBOLayer")]
        public IDataProperty PropertyUserRoleID
        {
             get
             {
                if (! IsImplementationBOLayer.HasValue)
                	return null;
                
                if ( string.IsNullOrEmpty(this._symbols["PropertyUserRoleID"].Value))
                	return null;
                
                // Uses the same user-roles property list as PropertyUserID, so both may point at
                // properties of one class.
                return this.Template.UserRolesObjectDataProperties[new Guid(this._symbols["PropertyUserRoleID"].Value)];
                 
             }
             set
    		 {
    		 	if (! IsImplementationBOLayer.HasValue)
	                    throw new Exception("parentSymbol IsImplementationBOLayer not enabled, no setting allowed");
    		 	
    		 	// Writes the new ID text and raises the event only when the ID differs from the
    		 	// stored one.
    		 	if (this._symbols["PropertyUserRoleID"].Value != value.ID.ToString())
    		 	{
    		 		this._symbols["PropertyUserRoleID"].Value = value.ID.ToString();
    		 		OnPropertyChanged("PropertyUserRoleID");
    		 	}
    		 }
        }
        public IList<IDataProperty> PropertyUserRoleIDDataSource
        {
            get
            {
                // The same list GetDataSource returns for PropertyUserRoleID.
                return this.Template.UserRolesObjectDataProperties;
            }
        }
        #endregion
    }
}
