/*
 * Builds an ASP.NET MembershipProvider subclass through ClassBuilder, driven by the options in
 * SecurityOptions and SecurityTemplate. Generate runs the base generation, forces validation and
 * stops if invalid. It then adds the abstract MembershipProvider members, fixes their
 * configuration defaults and fills the bodies for the selected implementation type: demo
 * credentials, the BO layer, or nothing for Custom. On the BO path, the emitted methods call each
 * other by name: GetUser, DeleteUser, UpdateUser and the reverse ConvertUser go through GetBOUser,
 * and CheckAccess goes through the static GetRoles. Validate reports the missing or inconsistent
 * options that this path reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using System.Reflection;
using System.Collections.ObjectModel;

namespace EldaLio.Templates.AspNet
{
	using Utils = EldaLio.Framework.Utils;
	using EldaLio.Framework.DBRepository;
	/// <summary>
	/// Class which overloads a BaseVersion Provider Template Class.
	/// </summary>
	[Framework.Templates.Template( "SecurityBaseProvider", 
		"Generate the code for implementing a basic Security Provider Class",
		"MemberShipProvider",
		GroupName = "Security" , 
		GroupIconResource = "EldaLio.Templates.AspNet.Images.Security.ico",
		SymbolObjectType = typeof(SecurityMemberShipProviderTemplateSymbols) ,
		SingleInstance = true
		)]
	public class SecurityMemberShipProviderTemplate : SecurityBaseProvider
	{
		#region Constructors

		public SecurityMemberShipProviderTemplate()
		{
		}

		public SecurityMemberShipProviderTemplate( BaseItem pItem) : base(pItem)
		{
		}
		#endregion 


		#region Session Template Template Specific DataProperties
		/// <summary>
		/// Gives the data properties of the selected security-items object, or a fresh empty list
		/// when none is selected, so callers never receive null.
		/// </summary>
		public DataPropertyList SecItemsDataProperties
		{
			get
			{
				if( SecurityOptions.SecItemsObject == null)
				{
					return new DataPropertyList();
				}
				else
				{
					return SecurityOptions.SecItemsObject.DataProperties;
				}
			}
		}

		/// <summary>
		/// Keeps only the object-reference properties of the security-items object that are
		/// collections; the list is empty when no object is selected or none of its references is a
		/// collection.
		/// </summary>
		public DataPropertyList SecItemsCollectionDataProperties
		{
			get
			{
				DataPropertyList _CheckBoxDataProperties = new DataPropertyList();

				if( SecurityOptions.SecItemsObject == null)
				{
					return _CheckBoxDataProperties;
				}
				else
				{
					foreach( DataPropertyObjectReference _Prop in  SecurityOptions.SecItemsObject.ObjectProperties )
					{
						if( _Prop.IsCollection )
						{
							_CheckBoxDataProperties.Add( _Prop );
						}
					}
				}
				return _CheckBoxDataProperties;
			}
		}

		/// <summary>
		/// Gives the data properties of the object that the roles-collection property points to, or
		/// an empty list when that property is not set.
		/// </summary>
		public DataPropertyList SecNestedRoleDataProperties
		{
			get
			{
				if( SecurityOptions.PropertyRolesCollection == null)
				{
					return new DataPropertyList();
				}

				// The roles-collection option is read as an object reference, and the properties
				// come from its referenced object.
				return ( SecurityOptions.PropertyRolesCollection as DataPropertyObjectReference)
					.ReferencedObject.DataProperties;
			}
		}
		#endregion 

		#region "Generate"
		protected override void Generate()
		{
			// Base generation runs first, so the changes below are applied on top of its output.
			base.Generate();

			// forces the validation 
			EntityValidator.ForceValidation( true , true);

			// When validation fails, generation stops here and only the base output remains.
			if (!IsValid)
				return;

			// The emitted code uses MembershipUser, MembershipCreateStatus and
			// MembershipUserCollection, which need this namespace.
			this.ClassBuilder.NameSpaces.Add( new NameSpace("System.Web.Security","System.Web") );
			// Every later lookup by name, such as Properties["PasswordFormat"] or
			// Methods["ValidateUser"], depends on the members this call adds for
			// MembershipProvider.
			this.ClassBuilder.ImplementAbstract( typeof(System.Web.Security.MembershipProvider )); 

			// Password retrieval and reset are both fixed to a getter that returns false, with no
			// backing field.
			ConfigToFalse( this.ClassBuilder.Properties["EnablePasswordRetrieval"]);
			ConfigToFalse(this.ClassBuilder.Properties["EnablePasswordReset"]);

			// InitialValue is emitted as a C# expression, so these strings are literals such as
			// false or 3, not quoted text.
			this.ClassBuilder.Properties["RequiresQuestionAndAnswer"].InitialValue = "false";
			this.ClassBuilder.Properties["MaxInvalidPasswordAttempts"].InitialValue = "3";
			this.ClassBuilder.Properties["PasswordAttemptWindow"].InitialValue = "10";
			// The boolean text is lowered to form a C# literal; for example, True becomes true.
			this.ClassBuilder.Properties["RequiresUniqueEmail"].InitialValue = this.SecurityOptions.EmailIsUnique.ToString().ToLower();

			// The format is emitted as an enum member expression rather than a string.
			this.ClassBuilder.Properties["PasswordFormat"].InitialValue = "MembershipPasswordFormat.Clear";
			
			this.ClassBuilder.Properties["MinRequiredPasswordLength"].InitialValue = "6";
			this.ClassBuilder.Properties["MinRequiredNonAlphanumericCharacters"].InitialValue = "0";
			// The literal null is emitted, so the generated provider exposes no strength
			// expression.
			this.ClassBuilder.Properties["PasswordStrengthRegularExpression"].InitialValue = "null";


			// The implementation type is read from the security template's options, not from this
			// template's own symbols.
			switch( this.SecurityTemplate.Options.ImplementationType)
			{
				case SecurityTemplateSymbols.ImplementationTypeEnum.DemoMode :
					DemoImplementation();
					break;
					
				case SecurityTemplateSymbols.ImplementationTypeEnum.UsingBOLayer :
					BOLayerImplementation();
					break;
					
				case SecurityTemplateSymbols.ImplementationTypeEnum.Custom :
					// Custom leaves the method bodies as ImplementAbstract produced them.
					break;

				default :
					// An implementation type with no case here stops generation with an exception.
					throw new ArgumentOutOfRangeException( "Unknown Implementation Type:" + this.SecurityTemplate.Options.ImplementationType ); 
			}
		}


		protected virtual void DemoImplementation()
		{
			// GetPassword returns the constant demo for every user.
			Method mthGetPass = this.ClassBuilder.Methods["GetPassword"];
			mthGetPass.MethodSource.Add("return \"demo\";");

			Method mthValidateUser = this.ClassBuilder.Methods["ValidateUser"];
			// Emits a single line that returns true only when both the user name and the password
			// equal demo; any other pair falls through to return false.
			mthValidateUser.MethodSource.Add( "if ( " + Utils.GetParameterName("username") + ".Equals(\"demo\") && " + 
				Utils.GetParameterName("password") + ".Equals(\"demo\")) return true;");

			mthValidateUser.MethodSource.Add( "return false;");
		}


		/// <summary>
		/// Writes ValidateUser against the BO layer and then adds the BO-backed helpers and
		/// provider overrides.
		/// </summary>
		protected virtual void BOLayerImplementation()
		{
			this.ClassBuilder.NameSpaces.Add( new NameSpace("System.Collections.Generic","System"));
			// Imports the database project's namespace so that the emitted BO types resolve.
			this.ClassBuilder.NameSpaces.Add( new NameSpace( UIProject.DbProject.ProjectTemplate.NameSpace ));

			Method mthValidateUser = this.ClassBuilder.Methods["ValidateUser"];
			CodeBlock cnt = mthValidateUser.MethodSource;

			// The BOHelper supplies the generated variable names (BOInstance, FactoryInstance,
			// CollectionInstance) that the format strings below refer to.
			BOHelper bo = new BOHelper( SecurityOptions.UsersObject );

			cnt.AddIfNotNull( bo.GenBOInstance());
			cnt.AddIfNotNull( bo.GenFactoryInstance() );
			// Filters the users by the user-ID property, using the first ValidateUser parameter
			// (the user name).
			cnt.AddIfNotNull( bo.GenAddFilter( SecurityOptions.PropertyUserID  , mthValidateUser.Parameters[0].Name ));
			cnt.AddIfNotNull( bo.GenGetAll());
			cnt.LineBreak();

			// The emitted check rejects the login unless exactly one user matches, so both no
			// match and duplicates return false.
			cnt.Add("if ({0}.Count != 1) return false;" , bo.CollectionInstance);

			// This check runs after part of ValidateUser has been emitted, and throwing here
			// aborts generation.
			if( SecurityOptions.PropertyPassword == null)
			{
				throw new Exception("Password property not configured");
			}

			string _IgnoreCaseCompare;

			// For case-insensitive matching, both sides of the comparison get a .ToLower() call.
			if( SecurityOptions.IsCaseSensitive.Value)
			{
				_IgnoreCaseCompare = string.Empty;
			}
			else
			{
				_IgnoreCaseCompare = ".ToLower()";
			}
			// For example, with collection _list, password property Pwd and parameter password,
			// case-insensitive matching emits if (
			// _list[0].Pwd.ToString().ToLower().Trim().Equals(password.ToLower()) ) {, which trims
			// only the stored value; the doubled brace becomes a literal brace that is closed
			// below.
			cnt.Add( "if ( {0}[0].{1}.Trim().Equals({2}) ) {{" , 
					bo.CollectionInstance , 
					SecurityOptions.PropertyPassword.Name + ".ToString()" + _IgnoreCaseCompare , 
					mthValidateUser.Parameters[1].Name + _IgnoreCaseCompare );

			// Named user sections are placed around the success return.
			cnt.AddUser( "BeforeReturnTrue" , "");

			cnt.Add("return true;");

			cnt.AddUser( "AfterReturnTrue" , "");


			cnt.Add("}" );

			cnt.Add("return false;");
			
			
			// Dynamic roles add two CheckAccess and two GetRoles methods, each pair with and
			// without a control name.
			if (this.SecurityOptions.SupportDynamicRoles)
			{
			    this.GenCheckAccess();
			    this.GenGetRoles();
			}
			
			// CreateUser gets a body only when account creation is enabled in the security
			// template.
			if (this.SecurityTemplate.Options.SupportCreateAccount)
				GenCreateUser();

			// The emitted GetUser, GetAllUsers, CreateUser and reverse ConvertUser code calls
			// ConvertUser and GetBOUser by name; these helpers are added unconditionally on this
			// path so that those calls resolve.
			GenConvertUser();
			GenConvertUserBack();

			GenGetAllUsers();

			GenGetUser();

			GenGetBOUser();

			GenDeleteUser();

			GenUpdateUser();

		}



		
		#region UserFunctionsImplementation
		/// <summary>
		/// Generate and append the Update user to Membership provider
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenUpdateUser()
		{
			// The emitted code reloads the stored BO user by the incoming user's UserName and
			// passes that object to the factory's Save.
			Method _Method = this.ClassBuilder.Methods[ "UpdateUser"];

			_Method.Help.Summary = "Method that Updates a single user account.";


			CodeBlock _Src = _Method.MethodSource;

			_Method.Parameters[0].IsRequired = true;

			BOHelper _BO = new BOHelper( this.SecurityOptions.UsersObject );

			// The first parameter is the MembershipUser being updated, and only its UserName is
			// read.
			_Src.Add( "{0} _user = GetBOUser({1}.UserName);" , SecurityOptions.UsersObject.Name , _Method.Parameters[0].Name);
			_Src.LineBreak();
			
			_Src.AddComment( "Use the BO-Layer to Save this Object instance");
			_Src.Add( _BO.GenFactoryInstance( ));

			_Src.Add( "{0}.Save(_user);", _BO.FactoryInstance );


			return _Method;
		}


		/// <summary>
		/// Generate and append the Delete User to membership provider
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenDeleteUser()
		{
			// The emitted body runs inside a try block; any exception it catches returns false,
			// and otherwise execution falls through to return true.
			Method _Method = this.ClassBuilder.Methods[ "DeleteUser"];

			_Method.Help.Summary = "Method that Deletes a single user account.";


			CodeBlock _Src = _Method.MethodSource;

			_Method.Parameters[0].IsRequired = true;


			// Only the InsideTry and InsideGenericCatch sections of this block are filled below.
			CodeBlock _Try = CodeBlockHelper.TryCatch( true , false , false );
			_Src.AddIfNotNull(_Try);	
			_Src.LineBreak();


			CodeBlock _InsideTry = _Try["InsideTry"];

			BOHelper _BO = new BOHelper( this.SecurityOptions.UsersObject );

			_InsideTry.Add( _BO.GenFactoryInstance( ));
			// The first DeleteUser parameter (the user name) is passed to GetBOUser to find the
			// object to delete.
			_InsideTry.Add( "{0} _user = GetBOUser({1});" , SecurityOptions.UsersObject.Name ,_Method.Parameters[0].Name);
			_InsideTry.Add( "{0}.Delete(_user);" , _BO.FactoryInstance);


			CodeBlock _InsideCatch = _Try["InsideGenericCatch"];

			_InsideCatch.Add( "return false;");

			_Src.LineBreak();
			_Src.Add( "return true;");

			return _Method;
		}

		/// <summary>
		/// Generate and append the BO helper method GetBOUser method to the Membership Provider 
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenGetBOUser()
		{
			// Adds a helper that returns the users BO type for a user name, so each lookup by user
			// name shares one filter.
			Method _Method = new Method( "GetBOUser" , SecurityOptions.UsersObject.Name );
			
			_Method.Help.Summary = "Given a UserName it finds that User Account using the BO-Layer.";

			_Method.Parameters.Add( new Parameter("UserName" , "string" ) );

			this.ClassBuilder.Methods.Add( _Method );

			CodeBlock _Src = _Method.MethodSource;

			BOHelper _BO = new BOHelper( this.SecurityOptions.UsersObject );

			_Src.Add( _BO.GenFactoryInstance());
			// Filters on the user-ID property using the UserName parameter.
			_Src.Add( _BO.GenAddFilter( this.SecurityOptions.PropertyUserID , _Method.Parameters[0].Name ));
			_Src.Add( _BO.GenGetAll() );
			_Src.LineBreak();

			_Src.AddComment( "Check for >1 result");
			// The emitted rules are that more than one match throws, none returns null, and
			// exactly one returns that object.
			_Src.Add( "if({0}.Count > 1 ) throw new Exception(\"Duplicated Accounts found for UserName:\" + {1});" , _BO.CollectionInstance , _Method.Parameters[0].Name );
			_Src.LineBreak();

			_Src.Add( "if({0}.Count < 1 ) return null;" , _BO.CollectionInstance );
			_Src.LineBreak();

			_Src.Add( "return {0}[0];" , _BO.CollectionInstance );

			return _Method;
		}

		/// <summary>
		/// Generate and override the GetUser method to the Membership Provider 
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenGetUser()
		{
			// Fills the method stored under the key GetUser2, whose first parameter is passed to
			// GetBOUser as the user name.
			Method _Method = this.ClassBuilder.Methods["GetUser2"];

			_Method.Help.Summary = "Method that fetches a single user account.";

			CodeBlock _Src = _Method.MethodSource;

			_Src.Add( "{0} _user = GetBOUser({1});" , SecurityOptions.UsersObject.Name , _Method.Parameters[0].Name);
			// An unknown user yields null instead of a converted MembershipUser.
			_Src.Add( "if (_user == null) return null;");
			_Src.AddUser( "BeforeReturn" , "Before returning the Fetched User"  );
			_Src.Add( "return this.ConvertUser(_user);");

			return _Method;
		}


		/// <summary>
		/// Generate and append the GetAllUsers method to the Membership Provider 
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenGetAllUsers()
		{
			// The emitted method converts every user returned by the BO layer, without using the
			// first two parameters.
			Method _Method = this.ClassBuilder.Methods["GetAllUsers"];

			_Method.Help.Summary = "Method to retrieve all Valid Users";

			CodeBlock _Src = _Method.MethodSource;

			BOHelper _BO = new BOHelper( this.SecurityOptions.UsersObject );

			_Src.LineBreak();
			_Src.Add( "MembershipUserCollection _collection = new MembershipUserCollection();");
			_Src.LineBreak();

			_Src.AddComment( "Fetch using the BO-Layer all Users");	
			_Src.AddIfNotNull( _BO.GenFactoryInstance() );

			CodeBlock _ForEach = _BO.GenGetAllForEach();

			_Src.AddIfNotNull( _ForEach );

			// Each item of the generated loop is converted through ConvertUser and added to the
			// result collection.
			_ForEach["ForEach"]["ForEachItem"].Add("_collection.Add( this.ConvertUser({0} ) );" , _BO.BOInstance );
			

			// The third parameter receives the count of all converted users.
			_Src.Add( "{0} = _collection.Count;" , _Method.Parameters[2].Name );
			_Src.Add( "return _collection;");

			return _Method;
		}


		/// <summary>
		/// Generate the ConvertUser method for converting from a BO Layer User to a MemberShip User
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenConvertUser()
		{
			// The emitted MembershipUser takes its name from the user-ID property's ToString. Its
			// key, email, question and comment are null, it is approved and not locked out, and
			// all its dates are DateTime.MinValue.
			Method _Method = new Method("ConvertUser" , "MembershipUser" );
			_Method.Help.Summary = "Method that Takes a BO Layer user object and converts it into a MemberShip user (required by the provider model).";

			this.ClassBuilder.Methods.Add( _Method);

			// The parameter is named after the users BO type as well as being of that type.
			Parameter _Parameter = new Parameter( this.SecurityOptions.UsersObject.Name , this.SecurityOptions.UsersObject.Name, true);
			_Method.Parameters.Add( _Parameter);

			_Method.MethodSource.Add( "MembershipUser _user = new MembershipUser( \"EldaLioMemberShipProvider\" , {0}.{1}.ToString() , null, null, null, null, true, false, DateTime.MinValue , DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);" ,
				_Parameter.Name , this.SecurityOptions.PropertyUserID.Name );

			_Method.MethodSource.AddUser( "MemberShipUser" , "Before returning MemberShip user" );
			
			_Method.MethodSource.Add("return _user;");

			return _Method;
		}

		
		/// <summary>
		/// Generate the ConvertUserBack user method for converting from a MemberShipUser to a BO Layer user
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenConvertUserBack()
		{
			// Creates the reverse overload, which has the same name as the other ConvertUser but
			// takes a MembershipUser and returns the users BO type.
			Method _Method = new Method("ConvertUser" , this.SecurityOptions.UsersObject.Name );
			_Method.Help.Summary = "Method that Takes a BO Layer user object and converts it into a MemberShip user (required by the provider model).";

			Parameter _Parameter = new Parameter( "MembershipUser" , "MembershipUser" , true);
			_Method.Parameters.Add( _Parameter);


			// Uses a key that differs from ConvertUser, so both overloads can sit in the class's
			// method collection.
			_Method.MethodKey = "ConvertUserBack";

			this.ClassBuilder.Methods.Add( _Method );


			CodeBlock _Src = _Method.MethodSource;

			// Starts from the stored BO user found by the MembershipUser's UserName, rather than
			// from a new object.
			_Src.Add( "{0} _user = GetBOUser({1}.UserName);" , this.SecurityOptions.UsersObject.Name , _Method.Parameters[0].Name);
			_Src.LineBreak();



			// Email is the only value copied back, and only when an email property is configured.
			if( SecurityOptions.PropertyEmail != null)
			{
				_Src.Add( "_user.{0} = {1}.{2};" , 
					SecurityOptions.PropertyEmail.Name ,_Method.Parameters[0].Name
					, "Email");
			}



			_Method.MethodSource.AddUser( "MemberShipUser" , "Before returning MemberShip user" );
			
			_Method.MethodSource.Add("return _user;");



			return _Method;
		}


		/// <summary>
		/// Generate and Appends CreateUser method to the Membership provider 
		/// </summary>
		/// <returns></returns>
		protected virtual Method GenCreateUser()
		{
			// The parameter indexes follow MembershipProvider.CreateUser: 0 is the user name, 1
			// the password, 2 the email and 7 the out status.
			Method _CreateUser = ClassBuilder.Methods[ "CreateUser"];
			_CreateUser.Help.Summary = "Method to create a new User Account";

			CodeBlock _Src = _CreateUser.MethodSource;

			string _paramUserName = _CreateUser.Parameters[0].Name;
			string _paramPassword = _CreateUser.Parameters[1].Name;
			string _paramEMail = _CreateUser.Parameters[2].Name;
			string _paramCreationStatus = _CreateUser.Parameters[7].Name;

			// An empty user name or password sets the matching status and returns null before any
			// BO work; the doubled braces become literal braces in the output.
			_Src.Add("if (string.IsNullOrEmpty({0})) {{ {1} = MembershipCreateStatus.InvalidUserName; return null; }}" , _paramUserName , _paramCreationStatus );
			_Src.Add("if (string.IsNullOrEmpty({0})) {{ {1} = MembershipCreateStatus.InvalidPassword; return null; }}" , _paramPassword , _paramCreationStatus );
			_Src.LineBreak();

			BOHelper _BO = new BOHelper( this.SecurityOptions.UsersObject);

			_Src.AddIfNotNull( _BO.GenBOInstance() );

			// GetParseExpression turns the string parameter into an expression of the property's
			// own type.
			_Src.Add( "{0}.{1} = {2};" , _BO.BOInstance , this.SecurityOptions.PropertyUserID.Name , 
				Utils.GetParseExpression( this.SecurityOptions.PropertyUserID.PropertyType , _paramUserName) );
			
			_Src.Add( "{0}.{1} = {2};" , _BO.BOInstance , this.SecurityOptions.PropertyPassword.Name  , 
				Utils.GetParseExpression( this.SecurityOptions.PropertyPassword.PropertyType , _paramPassword) );
			
			// When no email property is configured, a comment is emitted instead of an assignment.
			if( SecurityOptions.PropertyEmail == null)
			{
				_Src.AddComment( "e-mail Property was not selected in the Template Options");
			}
			else
			{
				_Src.Add( "{0}.{1} = {2};" , _BO.BOInstance ,  this.SecurityOptions.PropertyEmail.Name , _paramEMail  );
			}

			_Src.LineBreak();

			CodeBlock _Try = CodeBlockHelper.TryCatch( true , false , false );
			if( _Try != null)
			{
				_Src.AddIfNotNull(_Try);	

				CodeBlock _InsideTry = _Try["InsideTry"];
				_InsideTry.AddIfNotNull( _BO.GenFactoryInstance() );
				_InsideTry.Add( "{0}.Insert({1});" , _BO.FactoryInstance  , _BO.BOInstance);


				CodeBlock _InsideCatch = _Try["InsideGenericCatch"];

				// A failed insert reports ProviderError and returns null.
				_InsideCatch.Add( "{0} = MembershipCreateStatus.ProviderError;", _paramCreationStatus);
				_InsideCatch.Add( "return null;" , _paramCreationStatus);
			}
		
			_Src.LineBreak();
			// Reaching this point means the insert succeeded, so the new BO instance is converted
			// and returned.
			_Src.Add( "{0} = MembershipCreateStatus.Success;" , _paramCreationStatus);
			_Src.Add( "return this.ConvertUser({0});" , _BO.BOInstance);


			return _CreateUser;
		}

		#endregion




		/// <summary>
		/// Adds two CheckAccess overloads under separate keys: one that takes a control name and
		/// one for the whole project item.
		/// </summary>
		private void GenCheckAccess()
		{
			Method _CheckAccessForControl = GetCheckAccess(true);
			_CheckAccessForControl.MethodKey = "GetAccessForControl";
			ClassBuilder.Methods.Add( _CheckAccessForControl);

			Method _CheckAccessForItem = GetCheckAccess(false);
			_CheckAccessForItem.MethodKey = "GetAccessForItem";
			ClassBuilder.Methods.Add( _CheckAccessForItem );
		}
		/// <summary>
		/// Adds the two matching GetRoles overloads under separate keys.
		/// </summary>
		private void GenGetRoles()
		{
			Method _GetRolesForControl = GetBasicGetRoles( true);
			_GetRolesForControl.MethodKey = "GetRolesForControl";
			ClassBuilder.Methods.Add( _GetRolesForControl);

			Method _GetRolesForItem = GetBasicGetRoles( false);
			_GetRolesForItem.MethodKey = "GetRolesForItem";
			ClassBuilder.Methods.Add( _GetRolesForItem );
		}

		/// <summary>
		/// Generate the method to return a list of Roles for a Control or for a Save Content Panel. 
		/// </summary>
		/// <param name="pUseControlName"></param>
		/// <returns></returns>
		protected virtual Method GetBasicGetRoles( bool pUseControlName )
		{
			// The emitted static method returns role names. When security items are not BO-backed,
			// it only returns the empty list.
			Method _GetRoles = new Method("GetRoles" , "IEnumerable<string>" );
			_GetRoles.IsStatic = true;

			_GetRoles.Parameters.Add( new Parameter("ProjectItemName" , "string" , true ) );

			if (pUseControlName)
			    _GetRoles.Parameters.Add( new Parameter("ControlName" , "string" , true ) );

			CodeBlock _Src = _GetRoles.MethodSource;
			
			ClassObject _ResultRoles = new ClassObject( "roles" , "List<string>" , true);
			_GetRoles.Objects.Add( _ResultRoles );
			
			if( SecurityOptions.UseBOSecItem )
			{
				BOHelper _BO = new BOHelper( SecurityOptions.SecItemsObject );
				
				_Src.AddIfNotNull( _BO.GenFactoryInstance());

				_Src.AddIfNotNull( _BO.GenAddFilter( SecurityOptions.PropertyProjectItemName , _GetRoles.Parameters[0].Name) );
				
			    // Without a control name, the filter asks for a null control ID, so only the
			    // item-level security entry matches.
			    if (pUseControlName)
				    _Src.AddIfNotNull( _BO.GenAddFilter( SecurityOptions.PropertyControlID , _GetRoles.Parameters[1].Name));
				else
				    _Src.AddIfNotNull( _BO.GenAddNullFilter(SecurityOptions.PropertyControlID));

				_Src.AddIfNotNull( _BO.GenGetAll());
				
				_Src.AddComment("Check that filter returns only 1 object");
				// More than one matching security item throws, and none returns the empty list.
				_Src.Add( "if ({0}.Count > 1) throw new Exception(\"The GetAll returned more than one object and the Templates expects only 1.\");" , _BO.CollectionInstance);
				_Src.LineBreak();
				
				_Src.AddComment("If no role found returns empty list");
				_Src.Add( "if ({0}.Count < 1)  return {1};" , _BO.CollectionInstance, _ResultRoles.Name);
				_Src.LineBreak();

				_Src.Add( "{0} {1} = {2}[0];" , _BO.BOClassName , _BO.BOInstance , _BO.CollectionInstance );
				// For example, for item Orders and control btnSave, the emitted loop walks the
				// roles collection of the one matching security item and adds each role's ID to
				// the result.
				_Src.Add( "foreach( {0} {1} in {2}.{3})" , SecurityOptions.PropertyRolesCollection.PropertyTypeName , "_role"  , _BO.BOInstance ,  this.SecurityOptions.PropertyRolesCollection.Name);
				
				_Src.OpenBracket();
				_Src.Add( "{0}.Add({1}.{2});" , _ResultRoles.Name , "_role" , SecurityOptions.PropertyRoleID.Name ); 
				_Src.CloseBracket();
				_Src.LineBreak();

				_Src.LineBreak();
			}

			_Src.Add( "return {0};" , _ResultRoles.Name);

			return _GetRoles;
		}

		
		protected virtual Method GetCheckAccess( bool pUseControlName )
		{
			// The emitted method returns true as soon as the current HTTP user is in any role from
			// GetRoles, and false when the list is empty or nothing matches.
			Method _CheckAccess = new Method("CheckAccess" , "bool");
			_CheckAccess.Accessibility = Accessibility.Protected;
			_CheckAccess.IsStatic = true;

			_CheckAccess.Parameters.Add( new Parameter("ProjectItemName" , "string" , true ) );

			if (pUseControlName)
				_CheckAccess.Parameters.Add( new Parameter("ControlName" , "string" , true ) );

			CodeBlock _Src = _CheckAccess.MethodSource;
			
			// Passes its own parameters through; for example, ProjectItemName and ControlName
			// produce GetRoles(ProjectItemName , ControlName), which matches the overload that
			// takes a control name.
			_Src.Add( "foreach (string _role in GetRoles({0}) )" , GetParameters( _CheckAccess.Parameters) );
			_Src.OpenBracket();
			_Src.Add( "if ( System.Web.HttpContext.Current.User.IsInRole(_role) ) return true;");
			_Src.CloseBracket();
			
			_Src.Add("return false;");

			return _CheckAccess;
		}


		/// <summary>
		/// Joins the parameter names with " , ". An empty list gives an empty string, and null
		/// throws.
		/// </summary>
		private string GetParameters( IList<Parameter> pParameters )
		{
			if( pParameters == null)
			{
				throw new ArgumentNullException("pParameters");
			}

			string _Parameters = string.Empty;
			for(int i=0; i<pParameters.Count ; i++)
			{
				Parameter _Param = pParameters[i];

				if( i>0)
				{
					_Parameters += " , ";
				}
				_Parameters += _Param.Name;
			}
			return _Parameters;
		}



		/// <summary>
		/// Helper method to configure external classproperties to the value: return false;
		/// </summary>
		/// <param name="pClassProperty"></param>
		private void ConfigToFalse( ClassProperty pClassProperty)
		{
			// Removes the backing field and makes the getter body a constant return false.
			pClassProperty.HasPrivateField = false;
			pClassProperty.GetterCode = "return false;";
		}
		#endregion 



		/// <summary>
		/// Strongly typed Symbols
		/// </summary>
		public new SecurityMemberShipProviderTemplateSymbols SecurityOptions
		{
			get
			{
				// Any symbols object of another type, including null, is replaced by a typed
				// wrapper, so the cast below always succeeds.
				if(!(SymbolsObject is SecurityMemberShipProviderTemplateSymbols))
					SymbolsObject = new SecurityMemberShipProviderTemplateSymbols(Symbols , this);

				return (SecurityMemberShipProviderTemplateSymbols)SymbolsObject;
			}
		}

		/// <summary>
		/// Gives the users object's data properties, or an empty list when no users object is
		/// selected.
		/// </summary>
		public DataPropertyList UsersObjectDataProperties
		{
			get
			{
				if(this.SecurityOptions.UsersObject == null)
					return new DataPropertyList();
				else
					return this.SecurityOptions.UsersObject.DataProperties;
			}
		}

		public override EldaLio.Framework.Generic.ValidationResult Validate(bool pRecursive, bool pFullValidation)
		{
			ValidationResult _Result =  base.Validate(pRecursive, pFullValidation);

			// Returns the base result as it stands when it is already invalid, so the checks below
			// only add to a valid base result.
			if( !_Result.IsValid)
				return _Result;


            // An error is reported while the security template has provider overriding turned off.
            if (!this.SecurityTemplate.Options.OverrideMemberShipProvider)
            {
                _Result.AddError(
					this,
					"Please remove this Project Item since it has been turned OFF in the Security Template configuration.");
			} 
							

			// The user-object checks run only when IsImplementationBOLayer has a value.
			if( this.SecurityOptions.IsImplementationBOLayer.HasValue )
			{
				if( this.SecurityOptions.UsersObject == null)
				{
					_Result.AddError( this , "Template Option Missing: Select the User BO.");
				}
				else
				{
					// The table is looked up by the users object's table ID, and the primary-key
					// check is skipped when no table is found.
					BaseTable _UserTable = UIProject.DbProject.DbRepository.Tables[ this.SecurityOptions.UsersObject.DataStoreTableId];

					if( _UserTable != null && _UserTable.PrimaryKey == null)
					{
						_Result.AddError( this , "Invalid Template Option: [UsersObject] must have Primary Key");
					}

					if (this.SecurityOptions.PropertyUserID == null)
					{
						_Result.AddError( this, "Template Option Missing: Select a valid Property which contains the UserID");
					}

					if ( this.SecurityOptions.PropertyPassword == null)
					{
						_Result.AddError( this, "Template Option Missing: Select a valid Property which contains the Password");
					}

					// An email property, when selected, must have the string type.
					if ( this.SecurityOptions.PropertyEmail != null && this.SecurityOptions.PropertyEmail.PropertyType != typeof(string) )
					{
						_Result.AddError( this , "Template Option Incorrect: Password property must be a string property. Currently you selected :"
							+ this.SecurityOptions.PropertyEmail.Name + 
							" with Type:" + this.SecurityOptions.PropertyEmail.PropertyTypeName);
					}
				}
			
				// The security-item options are checked only when security items come from a BO.
				if (this.SecurityOptions.UseBOSecItem )
				{
					if (this.SecurityOptions.SecItemsObject == null)
					{
						_Result.AddError( this, "The SecItemsObject can not be null. Please Select a Valid Option or otherwise turn OFF Dynamic Roles Template Feature.");
					}
					else
					{
						if (this.SecurityOptions.PropertyProjectItemName == null)
						{
							_Result.AddError( this, "Property ProjectItemName can not be null. Please Select a Valid Option or otherwise turn OFF Dynamic Roles Template Feature.");
						}

						if (this.SecurityOptions.PropertyControlID == null)
						{
							_Result.AddError( this, "Property PropertyControlID can not be null. Please Select a Valid Option or otherwise turn OFF Dynamic Roles Template Feature.");
						}

                        // The role-ID option is checked only once a roles collection has been
                        // selected.
                        if (this.SecurityOptions.PropertyRolesCollection == null)
						{
							_Result.AddError( this, "Template Option Missing: Select a valid Property which contains the Collection of Roles.");
						}
						else if (this.SecurityOptions.PropertyRoleID == null)
						{
							_Result.AddError( this, "Template Option Missing: Select a valid Property which contains the Role ID.");
						}
					}
				}
			}

			return _Result;
		}
	}//end
}
