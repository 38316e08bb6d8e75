/*
 * Generates the C# source of an HTTP module class that hooks the application's Error event and
 * records the server's last error. Generate builds the class in a fixed order: namespace imports
 * chosen by the options, a timestamp field, Init to subscribe the handler, then the OnError body.
 * That body first declares shared locals such as ctx, _exception and _message, which the later
 * database, text file, event log and email blocks reference by name. It then clears the error and
 * can redirect. Validate checks the same Options that Generate reads and reports errors and
 * warnings for inconsistent settings.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Prj.Renderers;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Templates.Renderers;

namespace EldaLio.Templates.AspNet {
	using Utils = EldaLio.Framework.Utils;
	/// <summary>
	/// Generate the code for implementing a basic Errorhandling Provider Class
	/// </summary>
	[Template("ErrorHandlingProvider","Generate the code for implementing a basic Errorhandling Provider Class","ErrorHandlingProvider", SingleInstance = true,  
		 ParentTemplate = typeof(ErrorHandlingTemplate),
		 GroupName = "ErrorHandling"
		 ,SymbolObjectType = typeof(ErrorHandlingProviderTemplateSymbols), GroupIconResource = "EldaLio.Templates.AspNet.Images.ErrorHandlingTemplate.ico"
	)]
	public class ErrorHandlingProviderTemplate : AspNetClass {
		public ErrorHandlingProviderTemplate() {
		}
		public ErrorHandlingProviderTemplate(BaseItem pItem) : base(pItem) {
		}
		/// <summary>
		/// Wraps this template's Symbols in the typed symbol object; Options casts SymbolsObject
		/// back to this type.
		/// </summary>
		protected override ISymbolObject CreateSymbolObject() {
			return new ErrorHandlingProviderTemplateSymbols(this.Symbols,this);
		}
		
		/// <summary>
		/// Access to the Template Options
		/// </summary>
		public ErrorHandlingProviderTemplateSymbols Options { 
			get {
					// The as-cast yields null when SymbolsObject is not an
					// ErrorHandlingProviderTemplateSymbols.
					return this.SymbolsObject as ErrorHandlingProviderTemplateSymbols;
   			}
		}
		public DataPropertyList LoggingObjectProperties {
			get {
				// With no logging object chosen, returns a new empty list instead of null, so
				// callers can enumerate without a check.
				if (Options.LoggingObject == null ) {
					return new DataPropertyList();
				}
				else
				{
					return Options.LoggingObject.DataProperties;
				}
			}
		}
		
		protected override void PreGenerate() {
			base.PreGenerate();
			// Assigned after the base call, so any namespace set there is replaced before Generate
			// runs.
			this.ClassBuilder.NameSpace = "EldaLio.ErrorHandling";
		}
		
		#region Properties
		
		private BaseItem ErrorHandlingPage
		{
			get {
				// Finds the project item built from the error page template; a null result
				// disables the redirect in Generate.
				TplInfo _info = TemplateFactory.Current.FindInfo(typeof(ErrorHandlingPageTemplate));
				BaseItem _item = this.Project.Items.GetByType(_info);
				if ( _item == null) {
					return null;
				}
				return _item;
			}
		}
		
		private ErrorHandlingTemplate ErrorHandlingTemplate
		{
			get {
				// Finds the parent error handling template in the project; Validate reports an
				// error when this is null.
				TplInfo _info = TemplateFactory.Current.FindInfo(typeof(ErrorHandlingTemplate));
				BaseTemplate _template = this.Project.Templates.FindByTplType(_info);
				if ( _template == null) {
					return null;
				}
				return (ErrorHandlingTemplate)_template;
			}
		}
		#endregion
		protected override void Generate() {
			base.Generate();
			// IHttpModule requires Init(HttpApplication) and Dispose(), both of which are added
			// below.
			this.ClassBuilder.Interfaces.Add( "IHttpModule");
			
			// Requires the project to be a UIProject with a DbProject. Its project template
			// namespace is imported so the generated code can name the logging object and its
			// factory without qualification.
			string _projNameSpace = ((BaseProjectTemplate)(
						this.Project as UIProject
					).DbProject.ProjectTemplate).NameSpace;
		
			this.ClassBuilder.NameSpaces.Add(new NameSpace( _projNameSpace));
			
			this.ClassBuilder.NameSpaces.Add(new NameSpace("System"));
			this.ClassBuilder.NameSpaces.Add(new NameSpace("System.Web"));
			this.ClassBuilder.NameSpaces.Add(new NameSpace("System.Diagnostics"));
			
			// Only the optional features add imports. System.Web.Mail is for the email block, and
			// System.IO is for StreamWriter and Directory in the text log and GetErrorFileName.
			if ( Options.EmailException.Value ) {
				this.ClassBuilder.NameSpaces.Add(new NameSpace("System.Web.Mail"));
			}
			if ( Options.LogTotextFile.Value ) {
				this.ClassBuilder.NameSpaces.Add(new NameSpace("System.IO"));
			}
			// Generated field holding the error time. It starts at DateTime.Now, OnError resets
			// it, and GetErrorID formats it, so the log file name and the redirect ErrorID come
			// from one timestamp.
			ClassObject _exObject = new ClassObject( "ExceptionOcurred", "DateTime");
			_exObject.DefaultValue = "DateTime.Now";
			this.ClassBuilder.Objects.Add( 
				_exObject
			);
			#region Init Method
			
			List<Parameter> _colParams = new List<Parameter>();
			
			Parameter _appParam = new Parameter("Appl","System.Web.HttpApplication");
			_colParams.Add( _appParam);
			
			Method _method = new Method(Accessibility.Public,"Init", "void", _colParams);
			this.ClassBuilder.Methods.Add(_method);
			// Builds the subscription from the parameter's own name, so the generated line always
			// matches the Init signature.
			_method.MethodSource.Add( _appParam.Name + ".Error += new System.EventHandler (OnError);");

			#endregion
			
			#region OnError handler
			
			List<Parameter> _handlerParams = new List<Parameter>();
			
			_handlerParams.Add( new Parameter( "obj", "object"));
			_handlerParams.Add( new Parameter("EventArgs","EventArgs"));
			Method _handlerMethod = new Method(Accessibility.Public,"OnError","void", _handlerParams);
			this.ClassBuilder.Methods.Add( _handlerMethod);
			// Dispose is generated with an empty body only to satisfy IHttpModule.
			this.ClassBuilder.Methods.Add( new Method(Accessibility.Public , "Dispose", "void"));
			
			CodeBlock _handlerSource = _handlerMethod.MethodSource;
			
			// These locals must come before every logging and email block, because those blocks
			// use them by name.
			_handlerSource.Add( "HttpContext ctx = HttpContext.Current;");
			_handlerSource.Add( _exObject.Name + " = DateTime.Now;");
			_handlerSource.Add( "Exception _exception = ctx.Server.GetLastError();");
			_handlerSource.Add( "string _uRL = ctx.Request.Url.ToString();");
			_handlerSource.Add( "string _source= _exception.Source;");
			// Prefers the inner exception's message. For example, an HttpUnhandledException that
			// wraps a page error logs the wrapped error's message.
			_handlerSource.Add( "string _message=(_exception.InnerException != null) ? _exception.InnerException.Message : _exception.Message;");
			
			_handlerSource.Add( "string _stacktrace=_exception.StackTrace;");
			_handlerSource.Add( "string _referer = String.Empty;");
			_handlerSource.Add( "string _targetsite = _exception.TargetSite.ToString();");
			// The referer stays String.Empty when the request has no HTTP_REFERER header.
			_handlerSource.Add( "if (ctx.Request.ServerVariables[\"HTTP_REFERER\"] != null)");
			_handlerSource.OpenBracket();
				_handlerSource.Add( "_referer = ctx.Request.ServerVariables[\"HTTP_REFERER\"].ToString();");
			_handlerSource.CloseBracket();
			// _form exists only when IncludeViewState is set. The database and text blocks test
			// the same flag before using _form, which keeps the generated code compilable.
			if ( Options.IncludeViewState ) {
				_handlerSource.Add ( "string _form =");
				_handlerSource.Add( "(ctx.Request.Form != null) ? ctx.Request.Form.ToString() : String.Empty;");
			}
			// Named block placed after all shared locals are assigned and before any logging is
			// emitted.
			_handlerSource.Add((new CodeBlock("AfterGeneralSettings","After general settings",100,1,true)));
			// Logging blocks are appended in this order (database, text file, event log) to the
			// same method body.
			if ( Options.LogToDatabase.Value ) {
				HandleDataBaseLogging( _handlerMethod);
			}
			if( Options.LogTotextFile.Value ) {
				HandleTextfileLogging( _handlerMethod);
			}
			if ( Options.LogToEventLog.Value ) {
				HandleEventLogging( _handlerMethod);
			}
			// Placed after all logging, so GetLastError has already been read. Clearing stops
			// ASP.NET's default error handling for this request.
			_handlerSource.Add( "ctx.Server.ClearError ();");
			
			if ( Options.EmailException.Value ) {
				_handlerSource.AddIfNotNull( HandleEmail());
			}
			// Redirects only when an error page item exists, the redirect option is on and text
			// logging is on. For a page named ErrorPage the target is "ErrorPage.aspx?ErrorID=" +
			// GetErrorID(), the same name as the log file.
			if ( ErrorHandlingPage != null && Options.RedirectToErrorPage.Value && Options.LogTotextFile.Value)  {
				
				_handlerSource.Add((new CodeBlock("BeforeRedirect","Before redirect",100,1,true)));
				_handlerSource.Add ( "ctx.Response.Redirect({0}{1});",
					Utils.Quote( this.ErrorHandlingPage.Name + ".aspx?ErrorID="),"+ GetErrorID()");
			}
			
			#endregion
			// GetErrorID looks up ExceptionOcurred in ClassBuilder.Objects, so that field must
			// already be added, as it is above.
			this.ClassBuilder.Methods.Add( GetErrorID());
			this.ClassBuilder.Methods.Add( GetErrorFileName());
			
		}
		
		#region Logging
		
		/// <summary>
		/// Emits a try block that fills a business object and inserts it through its factory. Each
		/// property is assigned only when Options maps one to it. A missing LoggingObject throws
		/// here, and Validate reports it as an error first.
		/// </summary>
		private void HandleDataBaseLogging( Method pMethod) {
			if ( pMethod == null) {
				throw new ArgumentNullException( "pMethod");
			}
			CodeBlock _handlerSource = pMethod.MethodSource;
			if ( Options.LoggingObject == null ) {
				throw new Exception( "Logging Object can't be null, should be validated");
			}
			_handlerSource.AddComment( "Save with help of BO item:");
			
			_handlerSource.Add( "try");
			_handlerSource.OpenBracket();
			
			// The factory class name is the logging object's name plus "Factory"; for example,
			// ErrorLog gives ErrorLogFactory.
			_handlerSource.Add( "{0} _fac = new {0}();",Options.LoggingObject.Name + "Factory" );
			
			_handlerSource.Add( "  " + 
				Options.LoggingObject.Name 
				+ " _boLogitem = new "
				+ Options.LoggingObject.Name + "();");
				
			if( Options.PropertyQuerystring != null) {
				_handlerSource.Add( "_boLogitem." + Options.PropertyQuerystring.PropertyName 
					+ "=(ctx.Request.QueryString !=null)?ctx.Request.QueryString.ToString():String.Empty;"
				);
			}
			
			if ( Options.PropertyExceptionMessage != null) {
				_handlerSource.Add( "_boLogitem." + Options.PropertyExceptionMessage.PropertyName + "=_message;");
			}
				
			// Also requires IncludeViewState, because _form is declared only in that case.
			if( Options.PropertyForm != null && Options.IncludeViewState) {
					_handlerSource.Add( "_boLogitem." + Options.PropertyForm.PropertyName + "=_form;");
			}
			if( Options.PropertyLogDateTime != null) {
					_handlerSource.Add( "_boLogitem." + Options.PropertyLogDateTime.PropertyName + "=System.DateTime.Now;");
			}
			if( Options.PropertyReferer != null) {
					_handlerSource.Add( "_boLogitem." + Options.PropertyReferer.PropertyName + "=_referer;");
			}
			if( Options.PropertySource != null) {
					_handlerSource.Add( "_boLogitem." + Options.PropertySource.PropertyName + "=_source;");
			}
			if( Options.PropertyStacktrace != null) {
					_handlerSource.Add( "_boLogitem." + Options.PropertyStacktrace.PropertyName + "=_stacktrace;");
			}
			if( Options.PropertyTargetsite != null) {
					_handlerSource.Add( "_boLogitem." + Options.PropertyTargetsite.PropertyName + "=_targetsite;");
			}

			_handlerSource.Add((new CodeBlock("BeforeWritingDbLog","Before writing db log",100,1,true)));
			_handlerSource.Add( "_fac.Insert(_boLogitem);");
			_handlerSource.CloseBracket();
			// An exception from the insert is caught, so a failed database write does not stop the
			// text, event log and email steps that follow. The catch body is a user block.
			_handlerSource.Add( "catch (Exception ex)");
			_handlerSource.OpenBracket();
			_handlerSource.AddUser("CatchException","Catch in case of exception");
			_handlerSource.CloseBracket();
			
			_handlerSource.Add((new CodeBlock("AfterWritingDbLog","After writing database log",100,1,true)));
			
		}
		/// <summary>
		/// Writes one "Name=value" line per field to the path from the generated GetErrorFileName.
		/// QueryString, Message, DateTime, Referer, Source, Stacktrace and TargetSite are always
		/// written, and Form only with IncludeViewState.
		/// </summary>
		private void HandleTextfileLogging( Method pMethod) {
			if ( pMethod == null) {
				throw new ArgumentNullException( "pMethod");
			}
			CodeBlock _handlerSource = pMethod.MethodSource;
			
			_handlerSource.Add("TextWriter _tw = new StreamWriter(GetErrorFileName());");
			
			_handlerSource.Add((new CodeBlock("BeforeWritingTextLog","Before writing text log",100,1,true)));
			
			_handlerSource.Add("_tw.WriteLine(\"QueryString=\""
				+ " + (ctx.Request.QueryString !=null?ctx.Request.QueryString.ToString():String.Empty));" );
			
			_handlerSource.LineBreak();
			_handlerSource.Add("_tw.WriteLine(\"Message=\" + _message);");
			_handlerSource.LineBreak();
			
			if ( Options.IncludeViewState ) {
				_handlerSource.Add("_tw.WriteLine(\"Form=\" + _form);");
				_handlerSource.LineBreak();
			}
			
				_handlerSource.Add("_tw.WriteLine(\"DateTime=\" + System.DateTime.Now.ToString());");
			_handlerSource.LineBreak();
			
				_handlerSource.Add("_tw.WriteLine(\"Referer=\" + _referer);");
			_handlerSource.LineBreak();
			
				_handlerSource.Add("_tw.WriteLine(\"Source=\" + _source);");
			_handlerSource.LineBreak();
			
				_handlerSource.Add("_tw.WriteLine(\"Stacktrace=\"+_stacktrace);");
			_handlerSource.LineBreak(2);
			
				_handlerSource.Add("_tw.WriteLine(\"TargetSite=\"+_targetsite);");
			
			_handlerSource.Add((new CodeBlock("AfterWritingTextLog","After writing text log",100,1,true)));
			
			// Closing comes after the AfterWritingTextLog block, so code placed there can still
			// write to _tw.
			pMethod.MethodSource.Add(  "_tw.Close();");
		}
		
		private void HandleEventLogging( Method pMethod) {
			if ( pMethod == null) {
				throw new ArgumentNullException( "pMethod");
			}
			pMethod.MethodSource.AddComment( @"You have to set the userName in the processModel section in machine.config (%windir%\Microsoft.NET\Framework\v1.0.3705\CONFIG) to SYSTEM, otherwise you have no permission to access the event log.");
			pMethod.MethodSource.Add( "string EventLogName=\" + @\";");
			// The event source is created when missing; then the full exception ToString() is
			// written as an Error entry.
			pMethod.MethodSource.Add( "if (!EventLog.Exists(EventLogName))");
			pMethod.MethodSource.Add(  "EventLog.CreateEventSource(EventLogName, EventLogName);");
			pMethod.MethodSource.Add( "EventLog _log = new EventLog();");
			
			pMethod.MethodSource.Add( "_log.Source = EventLogName;");
			pMethod.MethodSource.Add((new CodeBlock("BeforeWritingEventLog","After writing event log",100,1,true)));
			
			pMethod.MethodSource.Add( "_log.WriteEntry(_exception.ToString(), EventLogEntryType.Error);");
			
			pMethod.MethodSource.Add((new CodeBlock("AfterWritingEventLog","After writing event log",100,1,true)));
		}
		/// <summary>
		/// Returns a standalone block that Generate adds after ClearError; it reads the _message,
		/// _stacktrace and _source locals. Option strings are quoted into literals. Validate warns
		/// on an empty sender, SMTP server or subject, but does not check EmailAddresses.
		/// </summary>
		private CodeBlock HandleEmail() {
			CodeBlock _codeBlock = new CodeBlock( "Email","Email Error handling" );
			
			_codeBlock.Add("MailMessage _mail = new MailMessage();");
			// The body is the message, a blank line, the stack trace, a blank line, then the
			// source.
			_codeBlock.Add( "string _errorMessage = _message + \"\\n\\n\"" 
				+   " + \"Stacktrace:\" + _stacktrace"
				+   " + \"\\n\\n\""
				+   " + \"Source:\" + _source;");
			
			_codeBlock.Add ( "_mail.To = {0};",Utils.Quote( Options.EmailAddresses));
			_codeBlock.Add ( "_mail.Subject = {0};",Utils.Quote(Options.EmailSubject));
			_codeBlock.Add( "_mail.Priority = MailPriority.High;");
			_codeBlock.Add( "_mail.BodyFormat = MailFormat.Text;");
			_codeBlock.Add( "_mail.Body = _errorMessage;");
			
			_codeBlock.Add ( "_mail.From = {0};",	Utils.Quote(Options.EmailFromUser));
			
			_codeBlock.LineBreak();
			
			_codeBlock.Add ( "SmtpMail.SmtpServer ={0};",Utils.Quote(Options.EmailSmtpServer));
			
			_codeBlock.AddUser("BeforeSendingMail","Before sending Mail");
			
			_codeBlock.Add( "SmtpMail.Send(_mail);");
			
			_codeBlock.AddUser("AfterSendingMail","After Sending Mail");
			
			return _codeBlock;
		}
		#endregion
		
		#region Validate
		
		/// <summary>
		/// Errors are raised for a missing parent template and for database logging without a
		/// logging object. Warnings cover incomplete email settings and a redirect without text
		/// file logging.
		/// </summary>
		public override ValidationResult Validate(bool pRecursive, bool pFullValidation) {
			ValidationResult _result = base.Validate(pRecursive, pFullValidation);
			if ( this.ErrorHandlingTemplate == null) {
				_result.AddError( this, "The Error Handling Provider can't work without the Error Handling Project Extension Template. Remove this Item (if you want to have Error Handling add the Extension Template instead");
			}
			if ( Options.EmailException.Value) {
				if (String.IsNullOrEmpty( Options.EmailFromUser)) {
					_result.AddWarning( this, @"The exception needs to be emailed, but you did not specify a Fromuser");
				}
				if (String.IsNullOrEmpty( Options.EmailSmtpServer)) {
					_result.AddWarning( this, @"The exception needs to be emailed, but you did not specify a SMTP server");
				}
				if (String.IsNullOrEmpty( Options.EmailSubject)) {
					_result.AddWarning( this, @"The exception needs to be emailed, but you did not specify a subject");
				}
			}
			if ( Options.RedirectToErrorPage.Value) {
				if (!Options.LogTotextFile.Value) {
				_result.AddWarning( this, @"When Redirecting to a Custom Error Page you need to also have the Log to Text File option turned ON");
				}
			}
			if ( Options.LogToDatabase.Value && Options.LoggingObject == null ) {
				_result.AddError( this, "The Logging object is not selected, invalid template configuration.");
			}
			return _result;
		}
		#endregion
		
		#region Method
		/// <summary>
		/// Builds the log path as the application's physical path plus Logs\ plus GetErrorID(),
		/// creating the folder when missing. For example, an application at C:\site\ gives
		/// C:\site\Logs\Error_yyyyMMdd_HHmmss.txt.
		/// </summary>
		private Method GetErrorFileName() {
			Method _method = new Method( "GetErrorFileName","string");
			_method.Help.Summary = "Returns the Directory where the Logs files should be created";
			
			// The @ makes the quoted literal verbatim, so its trailing backslash is not read as an
			// escape in the generated code.
			_method.MethodSource.Add( "string _dirInfo = HttpContext.Current.ApplicationInstance.Request.PhysicalApplicationPath + @{0};", Utils.Quote( "Logs\\" ));
			
			CodeBlock _codeBlock = _method.MethodSource;
			
			_codeBlock.AddUser("DirInfo","Customize the Directory");
			_codeBlock.Add("if (!Directory.Exists(_dirInfo))");
			_codeBlock.OpenBracket();
				_codeBlock.Add( " Directory.CreateDirectory(_dirInfo);");
			_codeBlock.CloseBracket();
			_method.MethodSource.Add( "return _dirInfo + GetErrorID();");
			
			return _method;
			
		}
		private Method GetErrorID() {
			Method _method = new Method("GetErrorID", "string");
			_method.Help.Summary = "Returns a unique identifier for the Exception";
			// The timestamp has one-second precision, so two errors in the same second produce the
			// same ID and file name.
			_method.MethodSource.Add ( "return \"Error_\" + {0}.ToString(\"yyyyMMdd_HHmmss\") + \".txt\";",this.ClassBuilder.Objects["ExceptionOcurred"].Name);
			return _method;
		}
		#endregion
	}
}
