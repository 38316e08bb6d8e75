/*
 * Generates an ASP.NET page, user control or master page from a project item. The output is a
 * markup file (.aspx, .ascx or .master) and a partial code-behind class. Work runs in three phases
 * called by the base template. PreGenerate saves hand-written HTML into the item, settles the
 * default parent control and creates the two files and the ClassBuilder. Generate writes the
 * directive, the html/head/body/form skeleton and the Page_Load, Validate and OnPageValidate
 * methods. PostGenerate emits controls, Register directives and event wiring, builds the class,
 * and copies user code blocks back into the item's HTML buffers so they survive regeneration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.IO;
using EldaLio.Framework;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Design.PropertyGridHelper;
using EldaLio.Framework.Options;
using AppDomainUtils;
using EldaLio.Framework.Design;
using File = EldaLio.Framework.Templates.File;

namespace EldaLio.Templates.AspNet
{
	using Utils = EldaLio.Framework.Utils;
	/// <summary>
	/// Abstract base for page templates; derived templates supply the top control, the style sheets
	/// and the CSS class list, and may override IsMasterPage and the Gen* steps.
	/// </summary>
	public abstract class BasePageTemplate : BaseItemTemplate, IItemControlTemplate
	{
		/// <summary>
		/// Controls this template creates itself through CreateControl; removing one clears its
		/// user code blocks through the ControlRemoved handler.
		/// </summary>
		private ControlInfoCollection  _customControls ;
		private ClassBuilder _classBuilder;
		/// <summary>
		/// Stays null until CreateFiles runs in PreGenerate; code that needs the generated markup
		/// checks it to tell whether files exist yet.
		/// </summary>
		private File _aspxFile;
		/// <summary>
		/// Corrected by CheckParentControl on every read of DefaultParentControl, so a value set by
		/// hand can be replaced.
		/// </summary>
		private IControlInfo _defaultParentControl;

		/// <summary>
		/// Root block of the markup file, filled by GenAspxPage.
		/// </summary>
		private CodeBlock _aspxRootCodeBlock;
		/// <summary>
		/// Block for the top control's markup; created in GenAspxPage and given its AfterOpen and
		/// BeforeClose user blocks in PostGenerate.
		/// </summary>
		private CodeBlock _topControlCodeBlock;

		/// <summary>
		/// Set in WriteTopControlCodeBlocks to the top control's AfterOpen user block; GenControl
		/// appends converted controls here, so it must be assigned before GenControls runs.
		/// </summary>
		public CodeBlock AtForm;
		public CodeBlock AtBody;
		public CodeBlock AtHtml;
		public CodeBlock AtHead;
		/// <summary>
		/// Set in GenAspxPage to the "PrefixRegistration" user block right after the directive;
		/// Register directives are appended to it during PostGenerate.
		/// </summary>
		public CodeBlock AtRegister;
		/// <summary>
		/// The three Page_Load user blocks are set by GenPageLoad and stay null before Generate has
		/// run.
		/// </summary>
		public CodeBlock AtPageLoadPostBack;
		public CodeBlock AtPageLoadNotPostBack;
		public CodeBlock AtPageLoadEnd;

		// Available css classes from style sheets ( used to list available styles in controls' style properties )
		public abstract List<string> AvailableCssClasses {get;} 

		// Controls like Label, TextBox, etc go in this control. 
		// Generally the BodyControl
		public abstract IControlInfo TopControl {get;}

		// Stylesheets used by this page
		public abstract List<string> StyleSheets {get;}

		// Dictionary of tag prefixes used by user controls.  
		private Dictionary<BaseItem, string> _userControlTagPrefixes = new Dictionary<BaseItem,string>();
		
		/// <summary>
		/// A null item is rejected here before any other setup.
		/// </summary>
		public BasePageTemplate(BaseItem pItem) : base(pItem)
		{
			if( pItem == null )
				throw new ArgumentNullException("pItem");
			
			_customControls = new ControlInfoCollection((ITemplate)this);
			// Subscribing here means any removal from CustomControls, including RequestDelete of a
			// content control, resets that control's HTML blocks.
			_customControls.ControlRemoved += new ControlEventHandler(_customControls_ControlRemoved);
		}

		private void _customControls_ControlRemoved(object sender, ControlEventArgs e)
		{
			// Clears the removed control's user HTML so it does not reappear in the next
			// generation.
			CleanUserCodeBlocksForControl(e.Control);
		}

		/// <summary>
		/// This function resets ( cleans ) code blocks associated with the control provided.
		/// Example: If you need to Clean  "InsideOpen" and "BeforeClose" code blocks for a Table control, you'd call as:
		/// 
		/// CleanUserCodeBlocksForControl(MyTableControl);
		/// </summary>
		/// <param name="pControlInfo"></param>
		/// 
		public void CleanUserCodeBlocksForControl(IControlInfo pControlInfo) 
		{
			if( pControlInfo == null ) 
				throw new ArgumentNullException("pControlInfo");

			// Before CreateFiles there are no code blocks to reset, so returning quietly lets
			// controls be removed while the project is loading.
			if ( _aspxFile == null ) // that means it runs too early meaning at a timingg that doesn't matter anyway
				return;
			
			List<CodeBlock> _codeBlocks = GetUserCodeBlocks(pControlInfo);
			foreach (CodeBlock _codeBlock in _codeBlocks) 
			{
				_codeBlock.Clean();
			}	
		}

		/// <summary>
		/// Gets ALL UserCodeBlock associated with this IControlInfo.     
		/// </summary>
		/// <param name="pControlInfo"></param>
		/// <returns></returns>
		protected List<CodeBlock> GetUserCodeBlocks( IControlInfo pControlInfo )
		{
			if( pControlInfo == null ) 
				throw new ArgumentNullException("pControlInfo");

			// Unlike CleanUserCodeBlocksForControl, this throws when the files are missing, so
			// callers must run after CreateFiles.
			if ( _aspxFile == null )
				throw new Exception("Timing Flow Bug: Files are not yet created");


			List<CodeBlock> _userCodeBlocks = new List<CodeBlock>();
			
			// Any exception while scanning, such as a user block without a parent, is shown to the
			// user and the blocks found so far are returned instead of thrown.
			try
			{
				CodeBlock[] _codeBlocks = _aspxFile.CodeBlock.GetUserCodeBlocks();
				foreach (CodeBlock _codeBlock	in	_codeBlocks	)
				{
					// User blocks are matched by their parent block's RelatedID, because a
					// control's user blocks sit inside the block built for that control.
					if ( _codeBlock.ParentCodeBlock.RelatedID == pControlInfo.ID )
					{
						_userCodeBlocks.Add(_codeBlock);
					} 
				}
			} 
			catch (Exception ex )
			{
				Utils.MsgService.ShowError( ex, "Template Bug: The control [" + pControlInfo.Name + "] does not have an associated CodeBlock.", "CodeBlock not Found"  );
			}
			
			return _userCodeBlocks;
		}

		[Category("Generated_Code")]
		public Method Page_Load
		{
			// Exists only after GenPageLoad has run inside Generate; GenEventHandler writes
			// through this property and fails before that point.
			get { Method _method = ClassBuilder.Methods["Page_Load"]; 
				if ( _method == null ) 
				{
					throw new Exception("You are trying to use this method but it's not created yet!");
				}

				return _method;
			}
		}

        [Category("Generated_File")]
        public string PageName
        {
            // For item "Orders" on an ordinary page this yields "Orders.aspx".
            get { return GetWebPageInfo().Name; }
        }


        [Category("Generated_File")]
        public bool HasValidationTemplate
        {
            get
            {
                // True when a ValidationTemplate is among this template's children; this turns on
                // the IPageValidation interface and the Validate/OnPageValidate methods.
                TplInfo _tpl;
                _tpl = TemplateFactory.Current.FindInfo(typeof(ValidationTemplate));
                return Contains(_tpl);
            }
        }

		[PropertyOrder(1)]
		[ReadOnly(true), Category("Web Page")]
		[Description("Name of the web page.")]
		[DisplayName("Page Name")]
		public override string Name
		{
			get
			{
				// Without an item the base name is used.
				if( Item != null )
					return Item.Name;
				else
					return base.Name;
			}
		}

        public string ClassName
		{
			get
			{
				// With NameSpace "Shop.Pages" and item "Orders" the result is "Shop.Pages.Orders";
				// an empty namespace gives just "Orders". It becomes the Inherits attribute of the
				// directive.
				string _className = Options.NameSpace;
				if( !string.IsNullOrEmpty(_className) ) 
					_className += ".";

				_className += Item.Name;

				return _className;
			}
		}

		public ClassBuilder ClassBuilder
		{
			get
			{
				// Null until CreateFiles; Generate and the Gen* methods depend on it.
				return _classBuilder;
			}
		}
		
		protected override ISymbolObject CreateSymbolObject()
		{
			return new BasePageTemplateSymbols(Symbols, this);
		}
		
		[PropertyOrder(1)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public new BasePageTemplateSymbols Options 
		{ 
			// SymbolsObject is built by CreateSymbolObject, so the cast matches the type created
			// there.
			get { return (BasePageTemplateSymbols)SymbolsObject; }
		}

		public virtual bool IsUserControl
		{
			get
			{
				// Driven by the PageType option, not by the item type.
				if( Options.PageType == BasePageTemplateSymbols.PageTypeEnum.UserControl )
				{
					return true;
				}
				return false;
			}
		}

        public virtual bool IsMasterPage
        {
            get
            {
                // The base class never reports a master page; derived templates override this.
                return false;
            }
        }

        public virtual bool IsChildPage
        {
            get
            {
                // A child page is any page whose options say it uses a master page.
                return Options.UseMasterPage;
            }
        }

        [Category("Web Page")]
		public Guid MasterItemID
		{
			get
			{
				// Returns Guid.Empty when no master page is used or the web application has no
				// master item.
				if (Options.UseMasterPage == false)
					return Guid.Empty;

				UIItem _masterPageTemplate  = WebApplication.MasterPageItem;
				if( _masterPageTemplate == null )
					return Guid.Empty;

				return _masterPageTemplate.ID;
			}

		}

		public ControlInfoCollection CustomControls
		{
			get
			{
				return _customControls;
			}
		}

		public UIItem UIItem
		{
            // Assumes the item is a UIItem; the cast throws otherwise.
            get { return (UIItem)this.Item; }
        }
        
		
		public EntityList<IControlTemplate> ControlTemplates
		{
			get
			{
				// Builds a new list on each read, keeping the order of Templates.GetOrdered and
				// only the IControlTemplate entries; it is empty when there is no item.
				EntityList<IControlTemplate> _newList = new EntityList<IControlTemplate>();
				if( Item != null ) 
				{
					foreach (BaseTemplate _tmpl in Item.Templates.GetOrdered() )
					{
						if( _tmpl is IControlTemplate )
						{
							_newList.Add(_tmpl as IControlTemplate);
						}
					}
				}
				return _newList;
			}
		}

		[Browsable(false)]
		public IControlInfo DefaultParentControl
		{
			get
			{
				// Reading this can replace the parent and move child controls, since
				// CheckParentControl runs first.
				CheckParentControl();

				return _defaultParentControl;
				
			}
			// Use this method to override the default parent control
			set
			{ 
				_defaultParentControl = value ;  
			}
		}

		public WebApplication WebApplication
		{
			get
			{
				// Null when the project template is not a WebApplication.
				return Project.ProjectTemplate as WebApplication;
			}
		}

		public List<UserControlInfo> UserControls
		{
			get
			{
				// Calls CheckIntegrity on each user control as a side effect, so its
				// UserControlItem is current before tag prefixes are computed.
				List<UserControlInfo> _controls = new List<UserControlInfo>();
				UserControlInfo _uc;
				foreach(IControlInfo _child in UIItem.Controls)
				{
					if( _child is UserControlInfo )
					{
						_uc = _child as UserControlInfo;
						_uc.CheckIntegrity();
						_controls.Add(_uc);
					}
				}
				return _controls;
			}
		}
		
		/// <summary>
		/// Keeps the default parent in line with the page kind: a child page gets a Content
		/// control, anything else the top control. Turning a master-based page into a plain one
		/// moves the Content's children to TopControl and deletes the Content.
		/// </summary>
		private void CheckParentControl()
		{
			IControlInfo _oldParent = _defaultParentControl;
			
			if( IsMasterPage == false && Options.UseMasterPage == true && IsUserControl == false  )
			{
				if( _defaultParentControl == null || _defaultParentControl.GetType().IsSubclassOf(typeof(System.Web.UI.WebControls.Content)) == false)
					_defaultParentControl = CreateOrFindDefaultContent();
			}
			else if( _defaultParentControl == null || _defaultParentControl.GetType().IsSubclassOf(typeof(System.Web.UI.Page)) == false)
			{
				_defaultParentControl = this.TopControl;
			}
			
			// When the parent changed, children follow the new parent so their markup keeps its
			// place.
			if( _oldParent != null && _defaultParentControl != _oldParent)
			{
				MoveChildControls(_oldParent, _defaultParentControl );
				// An old Content control is dropped; any other old parent instead becomes the
				// container of the new one.
				if( IsContent(_oldParent) ) 
					_oldParent.RequestDelete();
				else
					_defaultParentControl.ParentControl = _oldParent;
			}

			// A leftover Content control is either emptied and deleted when no master page is
			// used, or reattached under TopControl.
			IControlInfo _contentControl = GetContentControl();
			if( _contentControl != null ) 
			{
				if( IsMasterPage == false && Options.UseMasterPage == false )
				{
					MoveChildControls(_contentControl,_defaultParentControl);
					_contentControl.RequestDelete();
				}
				else
					_contentControl.ParentControl = TopControl;
			}
		}

		// This method will move all ControlInfo items ParentItemID from pOldParent to pNewParent
		// used when adding content or master pages, so the 'old' postions of the html code are conserved.
		private static void MoveChildControls(IControlInfo pOldParent, IControlInfo pNewParent)
		{
			if( pOldParent == null ) 
				throw new ArgumentNullException("pOldParent");
			
			if( pNewParent == null ) 
				throw new ArgumentNullException("pNewParent");

			foreach(IControlInfo _control in pOldParent.AllChildControls)
			{
				_control.ParentControlID = pNewParent.ID;	
			}
		}

		/// <summary>
		/// An invalid template generates nothing. GenAspxPage runs first because it sets AtRegister
		/// and the top control block that PostGenerate fills; the ClassBuilder used below comes
		/// from CreateFiles.
		/// </summary>
		protected override void Generate()
		{
			if ( !IsValid ) 
				return;
				
			GenAspxPage();
			
            // The class is partial and named after the item, so it pairs with the markup's
            // Inherits and CodeFile attributes.
            _classBuilder.BaseClass = Options.BaseClass;
            _classBuilder.IsPartialClass = true;
			_classBuilder.Name = Item.Name;
            _classBuilder.NameSpace = Options.NameSpace;

            // The interface is added under the same conditions GenValidate uses to emit the
            // Validate method.
            if (IsUserControl == false && IsMasterPage == false && HasValidationTemplate )
                    _classBuilder.Interfaces.Add("IPageValidation");

			_classBuilder.NameSpaces.Add(new NameSpace("System", "System") ) ;
			_classBuilder.NameSpaces.Add(new NameSpace("System.Collections.Generic", "System") ) ;
			_classBuilder.NameSpaces.Add(new NameSpace("System.Web", "System.Web") ) ;
			_classBuilder.NameSpaces.Add(new NameSpace("System.Web.UI.WebControls", "System.Web") ) ;


			// Methods are added before base.Generate so base processing sees them.
			GenMethods();
			base.Generate();
		}
		
		/// <summary>
		/// Used for the BaseClass option when it is auto-calculated; master page wins over user
		/// control.
		/// </summary>
		protected virtual string GetBaseClass()
		{

			if( this.IsMasterPage == true )
				return "System.Web.UI.MasterPage";
			
			if( this.IsUserControl == true )
				return "System.Web.UI.UserControl";
			else
				return "System.Web.UI.Page";
						
		} 
		
		/// <summary>
		/// Page_Load is created first because the Page_Load property throws until it exists, and
		/// event wiring is written into it.
		/// </summary>
		protected virtual void GenMethods()
		{
			GenPageLoad();
			GenControlsEvents();
			GenValidate();
		}

		/// <summary>
		/// Runs only for ordinary pages that have a validation template.
		/// </summary>
		private void GenValidate()
		{
            if (IsUserControl == true)
                return;

            if (IsMasterPage)
                return;


            if (this.HasValidationTemplate == false)
                return;

			// Declares a PageValidate event of type PageValidationEventHandler, whose subscribers
			// return error lists.
			Event _eventValidate = new Event("PageValidate", "PageValidationEventHandler");
			ClassBuilder.Events.Add( _eventValidate );

            GenOnPageValidate();
			
			// Emits an override of Validate that sets up each validation summary, calls
			// base.Validate, collects errors through OnPageValidate and shows them when any exist.
			Method _method = new Method("Validate", "void") ;
			_method.Accessibility = Accessibility.Public ;
			_method.IsOverride = true ;
			_method.ID = "Validate";
			ClassBuilder.Methods.Add( _method );
			
			CodeBlock _code = _method.MethodSource ;

		    ValidationTemplate _validationTemplate ;

			foreach( BaseTemplate _template in Templates )
			{
				if( _template is ValidationTemplate )
				{
					_validationTemplate = _template as ValidationTemplate ;
					// One Initialize call per ValidationTemplate child, using its summary's ID.
					_code.Add( "{0}.Initialize();",_validationTemplate.ValidationSummary.ID ) ;
				}
			}

			_code.Add( "base.Validate();" ) ;
			_code.LineBreak();

			_code.Add("List<{0}> _allErrors = OnPageValidate();",this.WebApplication.ErrorClassName);
			// A user block after collection lets hand-written code change the error list before it
			// is shown.
			_code.AddUser("CustomizeErrors","Customize Errors after calling OnPageValidate") ;	
			_code.Add("if ( _allErrors.Count > 0 )");
			_code.OpenBracket();
			    _code.Add("ShowError( {0}.ErrorsToString(_allErrors) );" ,this.WebApplication.ErrorClassName);
			_code.CloseBracket();
		}

        /// <summary>
        /// The generated method calls each PageValidate subscriber separately through
        /// GetInvocationList, because invoking a multicast delegate directly returns only the last
        /// handler's result. Null or empty lists are skipped and the rest are merged; with no
        /// subscribers an empty list is returned.
        /// </summary>
        private void GenOnPageValidate()
        {
            Method _method = new Method(Accessibility.Protected, "OnPageValidate", string.Format("List<{0}>", WebApplication.ErrorClassName));
            ClassBuilder.Methods.Add(_method);

            CodeBlock _code = _method.MethodSource;

            // The emitted code reads the event through this field name.
            string _fieldName = Utils.GetFieldName("PageValidate"); ;





            _code.Add("List<{0}> _errors = new List<{0}>();", this.WebApplication.ErrorClassName);
            _code.Add("if  ( {0} != null )", _fieldName);
            _code.OpenBracket();

            _code.Add("foreach( PageValidationEventHandler _eventHandler in {0}.GetInvocationList())",_fieldName);
            _code.OpenBracket();

            _code.Add("List<{0}> _returnedErrors = _eventHandler(this,EventArgs.Empty);",this.WebApplication.ErrorClassName);
            _code.Add("if ( _returnedErrors != null && _returnedErrors.Count > 0 )"); 
            _code.OpenBracket();
            _code.Add("_errors.AddRange( _returnedErrors );");
            _code.CloseBracket();

            _code.CloseBracket();
            _code.CloseBracket();

            _code.Add("return _errors;"); 
         }


		/// <summary>
		/// Page_Load layout: an "EventHandlers" item that GenEventHandler fills, then an IsPostBack
		/// if/else with a user block in each branch, then a closing user block.
		/// </summary>
		protected virtual void GenPageLoad()
		{
			Method _method = new Method("Page_Load", "void") ;
			_method.Accessibility = Accessibility.Protected ;
			_method.Parameters.AddRange( Parameter.GetStdEventArg() ) ;
			// the events are attached first: setting the Action below binds the form and its drop-downs' data sources
			_method.MethodSource.AddItem("EventHandlers", "Generate Event Handlers").AddComment("Generate Event Handlers");
			_method.MethodSource.LineBreak();

			_method.MethodSource.Add( "if (!IsPostBack ) " ) ;
			_method.MethodSource.OpenBracket() ;
			AtPageLoadNotPostBack = _method.MethodSource.AddUser("PageLoadNotPostBack","Page Load not in PostBack");
			_method.MethodSource.CloseBracket() ;
			_method.MethodSource.Add("else" );
			_method.MethodSource.OpenBracket() ;
			AtPageLoadPostBack = _method.MethodSource.AddUser("PageLoadPostBack","Page Load inside PostBack");
			_method.MethodSource.CloseBracket() ;
			AtPageLoadEnd = _method.MethodSource.AddUser("PageLoadEnd","Page Load End");

			_classBuilder.Methods.Add( _method ) ;	
		}

		protected virtual void GenEventHandlers()
		{
			// No handlers registered on the ClassBuilder means nothing to emit.
			if( ClassBuilder.EventHandlers.Count < 1 ) 
				return;

			foreach(ClassEventHandler _eh in ClassBuilder.EventHandlers)
			{
				GenEventHandler(_eh.EventName, _eh.MethodName, _eh.ObjectName, _eh.EventHandlerClass);
			}
		}

		/// <summary>
		/// Only top-level controls are passed to GenControl here.
		/// </summary>
		protected virtual void GenControls()
		{
			List<IControlInfo> _controls = GetControls();
			foreach(IControlInfo _control in _controls)
			{
				GenControl(_control);			
			}
		}

		/// <summary>
		/// Each non-excluded control of the item adds its own events, which may register handlers
		/// on the ClassBuilder.
		/// </summary>
		protected virtual void GenControlsEvents()
		{
			foreach(IControlInfo _controlInfo in UIItem.Controls)
			{
				if( _controlInfo.Excluded == false )
				{
					_controlInfo.GenEvents();
				}
			}
		}

		/// <summary>
		/// Returns the non-excluded controls whose parent is the top control, in
		/// ChildControlsSorted order.
		/// </summary>
		protected virtual List<IControlInfo> GetControls()
		{
			List<IControlInfo> _children = new List<IControlInfo>();
			foreach (IControlInfo _control in UIItem.ChildControlsSorted)
			{
				if( _control.Excluded == false )
				{
					if( _control.ParentControlID.Equals(this.TopControl.ID) )
					{
						if( Options.UseMasterPage && IsContent(_control) == false )
						{
							// in a ParentlessContent Control, move children child controls to top control.)
							_control.ParentControlID = this.TopControl.ID;	
						}

						_children.Add(_control);
					}
				}
			}

			return _children;
		}

		/// <summary>
		/// True when the wrapped control's type is Content or derives from it; a control without an
		/// InnerControl throws.
		/// </summary>
		private static bool IsContent(IControlInfo pControlInfo)
		{
			if( pControlInfo == null )
				throw new ArgumentNullException("pControlInfo");

			if( pControlInfo.InnerControl.GetType() == typeof(System.Web.UI.WebControls.Content) )
				return true;

			if( pControlInfo.InnerControl.GetType().IsSubclassOf(typeof(System.Web.UI.WebControls.Content)) )
				return true;

			return false;
		}
			
		/// <summary>
		/// The top control's user blocks are written before GenControls so AtForm exists. Handlers
		/// are emitted before _classBuilder.Generate because they add code to Page_Load. HTML
		/// buffers are refilled last, after base.PostGenerate.
		/// </summary>
		protected override void PostGenerate()
		{
			if ( !IsValid ) 
				return;

            WriteTopControlCodeBlocks(this._topControlCodeBlock);
			GenControls();
			GenTagRegistration() ;
			GenTagRegistrationUserControls() ; 
			GenEventHandlers() ; 
			
			_classBuilder.Generate();
			
			base.PostGenerate();
			FillItemHtmlBuffers();
		}
		 

		/// <summary>
		/// Copies the user HTML blocks of every control back into the item's buffers. Buffers are
		/// cleared first unless the ASPX file is excluded from restore. With no user blocks it
		/// returns early, leaving the buffers as they are at that point.
		/// </summary>
		public void FillItemHtmlBuffers()
		{
			if( IsValid == false )
				throw new Exception("Bug: Should not call FillItemHtmlBuffers if template is invalid");

			if ( ! SkipRestoreUserCBFiles.Contains("ASPX") )
				this.UIItem.ClearHtmlBuffers();

			// Throws when no files are listed for generation.
			if ( this.FilesToGenerate.Count == 0 )
					throw new Exception("no files present");

			List<CodeBlock> _codeBlocks = GetAllUserCodeBlocks(true);

			// only update html if there's userCodeBlocks
			if( _codeBlocks.Count <= 0 )
				return;
				
            foreach (IControlInfo _control in UIItem.Controls)
			{
				FillItemHtmlBuffer( _codeBlocks, _control ) ;
			}
		}


		/// <summary>
		/// Only blocks under the control's own block whose names equal a TagPosition name are
		/// stored; others are ignored. The top control's AfterOpen and BeforeClose blocks
		/// round-trip this way into WriteTopControlCodeBlocks.
		/// </summary>
		private void FillItemHtmlBuffer(List<CodeBlock> pUserCodeBlocks, IControlInfo pControl )
		{
			if (pControl == null)
				throw new ArgumentNullException("pChildControl");

			if (pUserCodeBlocks == null)
				throw new ArgumentNullException("pUserCodeBlocks");

			foreach (CodeBlock _cb in pUserCodeBlocks)
			{
				if( _cb.ParentCodeBlock.RelatedID == pControl.ID )
				{
					if(_cb.Name.Equals(TagPosition.BeforeOpen.ToString()))
					{
						string _html = _cb.Source;
						this.UIItem.SetHtmlBeforeOpen(pControl, _html);
					}
					else if (_cb.Name.Equals(TagPosition.AfterOpen.ToString()))
					{
						string _html = _cb.Source ;
						this.UIItem.SetHtmlAfterOpen(pControl, _html);
					}
					else if (_cb.Name.Equals(TagPosition.InsideOpen.ToString()))
					{
						string _html = _cb.Source ;
						this.UIItem.SetHtmlInsideElementOpen(pControl, _html) ;
					}
					else if (_cb.Name.Equals(TagPosition.BeforeClose.ToString()))
					{
						string _html = _cb.Source ;
						this.UIItem.SetHtmlBeforeClose(pControl, _html);
					}
					else if (_cb.Name.Equals(TagPosition.AfterClose.ToString()))
					{
						string _html = _cb.Source; 
						this.UIItem.SetHtmlAfterClose(pControl, _html);
						

					}
				}
			}
		}

		/// <summary>
		/// Emits one Register directive per distinct non-"asp" tag prefix, and adds the control's
		/// namespace with its assembly to the code-behind. The first control type seen with a
		/// prefix decides that prefix's namespace and assembly.
		/// </summary>
		protected virtual void GenTagRegistration()
		{
			Dictionary<string, Type> _prefixes = new Dictionary<string, Type>();

            Type _type;
			string _tagPrefix;
			foreach (IControlInfo _info in UIItem.Controls)
			{
				if( _info is UserControlInfo )	// handled in GenTagRegistrationUserControls()
				   continue;
				
				_type = _info.InnerControl.GetType();
				_tagPrefix = TagPrefixUtil.GetTagPrefix(_type);
				
				// An empty prefix throws and stops registration.
				if( string.IsNullOrEmpty(_tagPrefix) )
					throw new Exception("Control prefix not correctly calculated");
				
				if ( _tagPrefix.Equals("asp") == false )
				{
					if ( _prefixes.ContainsKey(_tagPrefix) == false )
						_prefixes.Add(_tagPrefix, _type);
				}
			}

			string _namespace;
			string _assemblyName;
			string _copy;
			foreach (string _prefix in _prefixes.Keys)
			{
				_namespace = _prefixes[_prefix].Namespace;
				// Assembly.ToString gives the full display name, as Register's Assembly attribute
				// expects.
				_assemblyName=_prefixes[_prefix].Assembly.ToString();
				_copy = $"<%@ Register Assembly={Utils.Quote(_assemblyName)} Namespace={Utils.Quote(_namespace)} TagPrefix={Utils.Quote(_prefix)} %>" ;
				
				AtRegister.Add( _copy) ;
				
				// The namespace entry carries the assembly's short name and the folder it was
				// loaded from.
				ClassBuilder.NameSpaces.Add( new NameSpace(_namespace, _prefixes[_prefix].Assembly.GetName().Name,Path.GetDirectoryName(_prefixes[_prefix].Assembly.Location )) ) ;
			}
		}

		/// <summary>
		/// One Register directive per distinct user control item name, e.g. item "Menu" gives Src
		/// "Menu.ascx", TagName "Menu" and a prefix such as "uc1".
		/// </summary>
		protected virtual void GenTagRegistrationUserControls()
		{

			List<string> _registroUCS = new List<string>();
			foreach(var item in UserControls)
			{
				if( _registroUCS.Contains(item.UserControlItem.Name) )
					continue;

				AtRegister.Add(
					"<%@ Register Src={0} TagName={1} TagPrefix={2} %>"
					, Utils.Quote(item.UserControlItem.Name + ".ascx")
					, Utils.Quote(item.UserControlItem.Name)
					, Utils.Quote(GetTagPrefix(item))
					);

				_registroUCS.Add(item.UserControlItem.Name);
			}
		}

		/// <summary>
		/// Prefixes are cached per user control item, so every use of the same user control on this
		/// page shares one prefix.
		/// </summary>
		public string GetTagPrefix(UserControlInfo pUserControl) 
		{
			if( pUserControl == null ) 
				throw new ArgumentNullException("pUserControl");

			// Keying by UserControlItem relies on CheckIntegrity having reloaded it.
			pUserControl.CheckIntegrity(); // this will check if UserControlItemID changed and load the correct UserControl reference.
			
			if( ! _userControlTagPrefixes.ContainsKey(pUserControl.UserControlItem) )
			{
				_userControlTagPrefixes.Add(pUserControl.UserControlItem, GetUniqueControlTagPrefix());
			}

			string _tagPrefix = _userControlTagPrefixes[pUserControl.UserControlItem];

			if( string.IsNullOrEmpty(_tagPrefix) ) 
				throw new Exception("Prefix not found");

			return _tagPrefix;
		}

		/// <summary>
		/// Tries uc1 to uc99 and returns the first not already assigned; with uc1 and uc2 taken it
		/// returns uc3. Past uc99 it throws.
		/// </summary>
		private string GetUniqueControlTagPrefix() 
		{
			for( int _i = 1; _i < 100; _i++)
			{
				string _prefix = "uc" + _i;
				if( ! _userControlTagPrefixes.ContainsValue(_prefix) ) 
				{
					return _prefix;
				}
			}
			throw new Exception("could not calculate unique user control tag prefix");
		}
		
		/// <summary>
		/// Writes the markup file. For page "Orders" in "Shop.Pages" the directive starts: &lt;%@
		/// Page Language="C#" AutoEventWireup="true" CodeFile="Orders.aspx.cs"
		/// Inherits="Shop.Pages.Orders". Attributes valid for the page kind follow, then the
		/// Register block, the html/head/body/form skeleton where it applies, and the top control
		/// block.
		/// </summary>
		private void GenAspxPage() 
		{
			string _fileType;
	
			if( IsMasterPage ) 
				_fileType = "Master";
			else if ( IsUserControl )
				_fileType = "Control";
			else
					_fileType = "Page";
					  
			_aspxRootCodeBlock = _aspxFile.CodeBlock;
			// Arguments are numbered out of order: {2} is the item name and {1} the extension.
			_aspxRootCodeBlock.Add( "<%@ {0} Language=\"C#\" AutoEventWireup=\"true\" CodeFile=\"{2}.{1}.cs\" Inherits=\"{3}\" " 
				, _fileType
				, GetWebPageExtension()
				, Item.Name
				, ClassName);
			
			// following attribute is not required for master pages
			if( ! IsMasterPage ) 
			{
				// UserControls don't support this
				if( ! IsUserControl )
				{
					// Only ordinary pages get ViewStateEncryptionMode.
					_aspxRootCodeBlock.Add(" ViewStateEncryptionMode={0} " , Utils.Quote(Options.EncryptViewState.ToString() ) ) ;	
				}
				if( Options.Debug ) 
				{
					_aspxRootCodeBlock.Add(" Debug={0} " , Utils.Quote(Options.Debug.ToString() ) ) ;
				}
				if( Options.Trace ) 
				{
					_aspxRootCodeBlock.Add(" Trace={0} " ,  Utils.Quote(Options.Trace.ToString() ) ) ;
				}
			}
			// Child pages point at a fixed master file path.
			if( Options.UseMasterPage && IsUserControl == false  && IsMasterPage == false  ) 
			{
				_aspxRootCodeBlock.Add(" MasterPageFile={0} " , Utils.Quote(@"~/MasterPage.master") ) ;
			}
			if( (!IsMasterPage) && IsUserControl == false ) 
			{
				if ( ! string.IsNullOrEmpty(Options.Title) )
				{
					_aspxRootCodeBlock.Add("Title={0} " , Utils.Quote(Options.Title ) ) ;
				}
				if ( ! string.IsNullOrEmpty(Options.PageTheme) ) 
				{
					_aspxRootCodeBlock.Add("theme={0} " , Utils.Quote(Options.PageTheme ) ) ;
				}
			}
			
			_aspxRootCodeBlock.Add(" %>");
			_aspxRootCodeBlock.LineBreak();
			// AtRegister sits directly after the directive, so Register lines come before any
			// markup.
			AtRegister = _aspxRootCodeBlock.AddUser("PrefixRegistration","Control Prefix Registration");

			// User controls and child pages get no html, head or form tags; a master page or a
			// plain page does.
			if( IsMasterPage || !IsChildPage)
			{ 
				// html tags should go into any page that are not childpages
				// childpages may also be content controls which lack <html> and <head> tags.			
				if( IsUserControl == false  ) 
				{
					_aspxRootCodeBlock.Add(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
					_aspxRootCodeBlock.Add(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">") ;
					_aspxRootCodeBlock.Add(@"<html xmlns=""http://www.w3.org/1999/xhtml"" >");
					AtHtml = _aspxRootCodeBlock.AddUser("InsideHTML","Inside the HTML Tag") ;		
					
					_aspxRootCodeBlock.Add(" <head runat=\"server\">");
					_aspxRootCodeBlock.Add("  <title>{0}</title>", Options.Title);

					AtHead = _aspxRootCodeBlock.AddUser("InsideHead","Inside the Head Tag") ;		
					_aspxRootCodeBlock.Add(" </head>");
					_aspxRootCodeBlock.Add(" <body>");
					_aspxRootCodeBlock.Add("   <form id=form1 runat=\"server\" >");
				}
			}

            // The block is built from TopControl so the user blocks nested in it can be matched to
            // that control.
            this._topControlCodeBlock = new CodeBlock(TopControl);
 			this._topControlCodeBlock.Template = this;
                
			_aspxRootCodeBlock.Add(_topControlCodeBlock ) ; // TopControl Source...

            // Child pages get no "Inside TopControl" user block.
            if( ! IsChildPage )
    			_topControlCodeBlock.AddUser("Inside TopControl", "Inside Top Control"); // The ASPX user code starts here...

			// Closing tags mirror the opening condition above.
			if( IsMasterPage || !IsChildPage)
			{	
				// html tags should go into any page that are not childpages
				// childpages may also be content controls which lack <html> and <head> tags.
                if (IsUserControl == false  ) 
				{
					_aspxRootCodeBlock.Add("   </form>");
					_aspxRootCodeBlock.Add(" </body>");
					_aspxRootCodeBlock.Add("</html>");
				}
			}
		}
		
		/// <summary>
		/// Creates the top control's AfterOpen and BeforeClose user blocks and seeds them with HTML
		/// saved in the item, so content stored by FillItemHtmlBuffers is written again.
		/// </summary>
		private void WriteTopControlCodeBlocks(CodeBlock topControlCodeBlock)
		{
			if(topControlCodeBlock == null)
				throw new ArgumentNullException("_topControlCodeBlock");
			AtForm = topControlCodeBlock.AddUser(TagPosition.AfterOpen.ToString(),"After top control open element") ;			
			AtForm.Source  = UIItem.GetHtmlAfterOpen(TopControl);
			CodeBlock _before = topControlCodeBlock.AddUser(TagPosition.BeforeClose.ToString(),"Before top control close element") ;
			_before.Source = UIItem.GetHtmlBeforeClose(TopControl);
		}


		/// <summary>
		/// Converts the control to markup and appends it to AtForm, so it needs
		/// WriteTopControlCodeBlocks to have run.
		/// </summary>
		public void GenControl(IControlInfo pControl)
		{
			if( pControl == null ) 
				throw new ArgumentNullException("pControl");

			CodeBlock _code = pControl.Convert();
			AtForm.Add(_code);
		}
		
		/// <summary>
		/// Builds a handler line such as "btnSave.Click += new EventHandler(btnSave_Click);",
		/// wrapped in an if block when a condition is given. The block is named
		/// MethodName_InitHandler with priority 1000 and goes into Page_Load's "EventHandlers"
		/// item.
		/// </summary>
		public virtual void GenEventHandler(string pEventName,string pMethodName,string pObjectName,string pEventHandlerClass, string pCondition)
		{
			if( string.IsNullOrEmpty(pEventName) )
				throw new ArgumentNullException("pEventName");
			if( string.IsNullOrEmpty(pMethodName) ) 
				throw new ArgumentNullException("pMethodName");

			if( string.IsNullOrEmpty(pObjectName) ) 
				throw new ArgumentNullException("pObjectName");

			if( string.IsNullOrEmpty(pEventHandlerClass) ) 
				throw new ArgumentNullException("pEventHandlerClass");

			CodeBlock _code = new CodeBlock(pMethodName + "_InitHandler", "Initialize handler for Method " + pMethodName ) ;
			_code.Priority = 1000;

			if( string.IsNullOrEmpty(pCondition) == false ) 
			{
				_code.Add("if ( {0} )", pCondition);
				_code.OpenBracket() ; 
			}
			_code.Add("{0}.{1} += new {2}({3});",
				pObjectName,
				pEventName,
				pEventHandlerClass,
				pMethodName
				);

			if( string.IsNullOrEmpty(pCondition) == false ) 
				_code.CloseBracket() ; 
	
			
			this.Page_Load.MethodSource["EventHandlers"].Add(_code,false);
		}
		public virtual void GenEventHandler(string pEventName,string pMethodName,string pObjectName,string pEventHandlerClass)
		{
			GenEventHandler(pEventName,pMethodName,pObjectName,pEventHandlerClass,null);
		}
		
		/// <summary>
		/// Reads AtForm, so it is valid only after PostGenerate has set it.
		/// </summary>
		public string GetHtml()
		{
			return AtForm.Source ;
		}


		/// <summary>
		/// Returns the first user block of the control whose name equals the tag position, or null
		/// when none matches or scanning fails.
		/// </summary>
		public CodeBlock GetCodeBlock(IControlInfo pControlInfo, TagPosition pTagPosition)
		{
			if( pControlInfo == null ) 
				throw new ArgumentNullException("pControlInfo");

			if( pControlInfo.Excluded ) 
				throw new ArgumentOutOfRangeException("method should only be used on non-excluded controls");

			try
			{
				List<CodeBlock> _userCodeBlocks = GetAllUserCodeBlocks(false);
				foreach (CodeBlock _userCodeBlock in _userCodeBlocks)
				{
					if ( _userCodeBlock.ParentCodeBlock.RelatedID == pControlInfo.ID 
						&& _userCodeBlock.Name.Equals(pTagPosition.ToString())
						)
					{
						return _userCodeBlock ; 
					}
				}
			} 
			catch (Exception ex )
			{
				Utils.MsgService.ShowError( ex, "Template Bug: The control [" + pControlInfo.Name + "] does not have an associated CodeBlock.", "CodeBlock not Found"  );
			}
			
			return null;
		}

		
		/// <summary>
		/// The order matters: blocks excluded from restore are emptied, the remaining user HTML is
		/// saved while the previous files still exist, then base.PreGenerate runs, and only then is
		/// the parent settled and new files created. With no files yet, the save step is skipped.
		/// </summary>
		protected override void PreGenerate()
		{
			// order like this is important.
			if( IsValid == true ) 
			{
				// unfortunatly we need to clean code.
				// Acceptable side effects currently:
				// - any value of code blocks with restore is lost.
				this.CancelRestoreCodeBlock(); 
				if ( FilesToGenerate.Count != 0 )
				{
					FillItemHtmlBuffers();
				}
			}
			base.PreGenerate();
			
			if( IsValid == true ) 
			{
				CheckParentControl();
				CreateFiles();
			}
		}

		/// <summary>
		/// File IDs "ASPX" and "CodeBehind" are what SkipRestoreUserCBFiles is checked against. The
		/// code-behind is named from the markup file's full name, and the ClassBuilder writes into
		/// its code block.
		/// </summary>
		protected virtual void CreateFiles()
		{
			if( IsMasterPage) 
				_aspxFile = AddFile("ASPX", Item.Name, "ASPX file", "master", true);
			else if ( IsUserControl )
				_aspxFile = AddFile("ASPX", Item.Name, "ASCX file", "ascx", true);
			else
				_aspxFile = AddFile("ASPX", Item.Name, "ASPX file", "aspx", true);

			_aspxFile.IsResource = true;

			File _aspxCodeBehind = AddFile("CodeBehind", _aspxFile.FullFileName , "Code Behind for " + _aspxFile.FileName, "cs", true ) ;
			CodeBlock _cbForCodeBehind = CodeBlock.AddFile(_aspxCodeBehind) ;

			CodeBlock.AddFile(_aspxFile);
		
			_classBuilder = new ClassBuilder(_cbForCodeBehind) ;
		}

		/// <summary>
		/// Cleans any code not yet generated.
		/// </summary>
		private void CancelRestoreCodeBlock()
		{
			if ( FilesToGenerate.Count == 0 )
				return;

			if( IsValid == false )
				throw new Exception("Bug: Can't call CancelRestoreCodeBlock if Template is invalid");

			List<CodeBlock> _userCodeBlocks = GetAllUserCodeBlocks(true);

			foreach (IControlInfo _controlInfo in UIItem.Controls)
			{
				foreach (CodeBlock _userCodeBlock in _userCodeBlocks)
				{
					if ( _userCodeBlock.ParentCodeBlock.RelatedID == _controlInfo.ID	
						&& SkipRestoreUserCBFiles.Contains(_userCodeBlock.File.FileID)) 
					{
						_userCodeBlock.Source = System.String.Empty;
					}
				}
			}
		}
		
		/// <summary>
		///  Automatically sets ParentControlID for new control to the default parent control template
		/// </summary>
		/// <param name="pType"></param>
		/// <returns></returns>
		[Obsolete("Please use only with Typeof(IWebPageControl) - move all custom WebPageControl to IWebPageControl")]
		public ControlInfo CreateControl(Type pType)
		{
			if( pType == null ) 
				throw new ArgumentNullException("pType");

			ControlInfo _ci = new ControlInfo(this, pType);
			if ( _ci == null ) 
				throw new Exception("Control could not be created!");

			_ci.ParentControlID = this.DefaultParentControl.ID ;
			this.CustomControls.Add(_ci) ;

			return _ci;
		}
		
		/// <summary>
		///  Custom New Control inside
		/// </summary>
		/// <param name="pType"></param>
		/// <param name="pParentControl"></param>
		/// <returns></returns>
		public ControlInfo CreateControl(Type pType, IControlInfo pParentControl)
		{
			return CreateControl(pType, pParentControl, "");
		}
		
		/// <summary>
		/// pControlKey is passed as two of the ControlInfo arguments; the type is given by full
		/// name and assembly short name.
		/// </summary>
		public ControlInfo CreateControl(Type pType, IControlInfo pParentControl, string pControlKey)
		{
			if( pType == null ) 
				throw new ArgumentNullException("pType");

			if( pParentControl == null ) 
				throw new ArgumentNullException("pParentControl");

			ControlInfo _ci = new ControlInfo(this, pControlKey, pType.FullName, pType.Assembly.GetName().Name, pControlKey);
			
			if ( _ci == null ) throw new Exception("Control could not be created!");

			
			_ci.ParentControlID = pParentControl.ID ;
			this.CustomControls.Add(_ci) ;

			return _ci;
		}

		/// <summary>
		/// Skipped while the project is loading. Each auto-calculated option is filled:
		/// UseMasterPage is false for user controls, otherwise true when the application has a
		/// master item; the namespace is the application namespace plus ".Pages"; the title is the
		/// item description or else its name; the base class comes from GetBaseClass.
		/// </summary>
		public override void InitializeAutoCalculatedSymbols()
		{
			base.InitializeAutoCalculatedSymbols();
			
			if( this.Project.IsLoading == true ) 
				return;

            if (Options.UseMasterPageIsAutoCalculated)
            {
                if (IsUserControl )
                {
                    Options.UseMasterPage = false;
                }
                else
                {
                    Options.UseMasterPage = (WebApplication.MasterPageItem != null);
                }
            }

			if( Options.NameSpaceIsAutoCalculated )
				Options.NameSpace = ((BaseProjectTemplate)this.WebApplication).NameSpace + ".Pages";
			
			if( Options.TitleIsAutoCalculated)
				if( ! string.IsNullOrEmpty(this.Item.Description) ) 
 					Options.Title = this.Item.Description ;
				else
 					Options.Title = this.Item.Name ;

            if (Options.BaseClassIsAutoCalculated)
                Options.BaseClass = GetBaseClass();
			
		}

		/// <summary>
		/// Reuses an existing Content custom control, or creates one under TopControl with key
		/// "defaultcontentcontrol" bound to "ContentPlaceHolder1". The MasterItemID check is
		/// skipped during load.
		/// </summary>
		private IControlInfo CreateOrFindDefaultContent()
		{
			if( Options.UseMasterPage == false)
				throw new NotSupportedException("Content Controls are only supported for Child Pages ( pages using Master Pages..)");

			if( Project.IsLoading == false )
			{
				if( this.MasterItemID.Equals(Guid.Empty) ) 
					throw new Exception("MasterItemID needs to be set before calling this method.");
			}

			IControlInfo _contentControlInfo = GetContentControl();
			if ( _contentControlInfo != null ) 
				return _contentControlInfo;

			// so not found, then create a new one.
			_contentControlInfo = CreateControl(typeof(System.Web.UI.WebControls.Content), this.TopControl, "defaultcontentcontrol");
			_contentControlInfo.SetPropertyValue("ContentPlaceHolderID", "ContentPlaceHolder1");

			return _contentControlInfo;
		}

		/// <summary>
		/// Looks only at CustomControls and compares type names exactly, so a subclass of Content
		/// is not found here.
		/// </summary>
		private IControlInfo GetContentControl()
		{
			// when there's no master, we don't have the web Application...
			foreach (IControlInfo _ctrl in this.CustomControls)
			{
				if( _ctrl.TypeName == typeof(System.Web.UI.WebControls.Content).FullName)
				{
					return _ctrl;
				}
			}
			return null;
		}

		public string GetDefaultURL()
		{

			WebApplicationSymbols _webappSymbols = this.WebApplication.Options;
			// Each server type supplies its own port and virtual directory; any other value
			// throws.
			switch(_webappSymbols.WebServerType)
			{
				case WebApplicationSymbols.WebServerTypeEnum.Cassini:
					return GetURL("localhost",_webappSymbols.TestServerPort,_webappSymbols.TestServerVirtualDirectory);
				case WebApplicationSymbols.WebServerTypeEnum.IIS:
					return GetURL("localhost",_webappSymbols.IISPort,_webappSymbols.IISVirtualDirectory);
				default:
					throw new Exception("Unknown WebServerType = " + _webappSymbols.WebServerType);
			}
		}

		private string GetURL(string pServerName, string pPort, string pDir)
		{

			string URL = "http://" + pServerName; 

			if ( ! string.IsNullOrEmpty(pPort) ) 
				URL += ":" + pPort ;

			if ( ! string.IsNullOrEmpty(pDir) ) 
			{
				if ( pDir.StartsWith("/") == false )
					URL += "/";
				URL += pDir ;
			}

			if( URL.EndsWith("/") == false ) 
				URL += "/";


			URL += HttpUtility.UrlEncodeUnicode(GetWebPageInfo().Name);

			return URL;
		}
		
		/// <summary>
		/// Built from a relative name only, so the FileInfo resolves against the current directory.
		/// </summary>
		public FileInfo GetWebPageInfo()
		{
			FileInfo _fi = new FileInfo(this.Name + "." + GetWebPageExtension());
			return _fi;
		}

        private string GetWebPageExtension()
        {
            if (IsMasterPage)
                return "master";

            if (IsUserControl)
                return "ascx";

            return "aspx";
        }

		/// <summary>
		/// With theme "Blue" and "logo.png", the fixed form is ./App_Themes/Blue/logo.png.
		/// Otherwise the same path is returned as C# verbatim string source text: quoted and
		/// prefixed with @.
		/// </summary>
		public string GetThemedImagePath(string pImageName,bool pAsFixedString)
		{
			if( string.IsNullOrEmpty(pImageName) )
				throw new ArgumentNullException("pImageName");

			string _themeDir = this.Options.PageTheme;

			if( pAsFixedString )
			{
				return string.Format("./App_Themes/{0}/{1}", _themeDir, pImageName) ;
			}
			else
			{
				return "@" + Utils.Quote(string.Format("{0}"+_themeDir+"{1}","./App_Themes/", "/" + pImageName) );
			}
		}

		public string GetThemedImagePath(string pImageName)
		{
			return GetThemedImagePath(pImageName,false);
		}

		/// <summary>
		/// Adds a warning for an empty base class and an error when a user control is set to use a
		/// master page.
		/// </summary>
		public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
		{
			
			ValidationResult _result = base.Validate(pRecursive, pFullValidation);
			
			if( string.IsNullOrEmpty(this.Options.BaseClass) ) 
				_result.AddWarning(this, "The Page must derive from a class. Currently the base Class setting is empty" ) ; 

			if( this.Options.UseMasterPage )
			{
				if( this.Options.PageType == BasePageTemplateSymbols.PageTypeEnum.UserControl ) 
					_result.AddError(this, "The Item can't use MasterPage if it's configured to be a user control" ) ; 
			}
		
			
			return _result;
		}
	}
}
