/*
 * Generates code for a byte-array database column shown as an image on an ASP.NET page. Generate
 * adds, after the base output, optional upload handling and a GetImage method. The upload code
 * saves a posted file to a per-session temp path on postback; on refresh it copies the file's
 * bytes into the business object's property and deletes the file. The GetImage method, called by
 * the binding expression that EvalExpression returns, writes the decoded or fallback image to disk
 * under a name built from the row's key values and returns that name. When uploads are on,
 * GetControlsForAction must run for the View action before Generate, because GenUpload reads the
 * control info that only that call assigns.
 */
namespace EldaLio.Templates.AspNet
{
	using Utils = EldaLio.Framework.Utils;
	using System;
	using System.Collections.Generic;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	using EldaLio.Framework;
	using EldaLio.Framework.DBRepository;
	using EldaLio.Framework.Generic;
	using EldaLio.Framework.Templates;
	using Parameter = EldaLio.Framework.Templates.Parameter;

	[Template(
		"Image Property",
		"Image Property Template",
		"DataTimeProp",
		SymbolObjectType	=	typeof( ImagePropertyTemplateSymbols ),
		ParentTemplate		=	typeof( DataSourceTemplate ),
		SingleInstance		=	false,
		DataEntityType		=	DataEntityType.DataColumn,
		DataPropertyType	=	typeof(byte[])
		)]
	public class ImagePropertyTemplate : BoundPropertyTemplate, IBrowsePropertyTemplate
	{
		/// <summary>
		/// FileUpload control info, assigned lazily by GetControlsForAction for the View action;
		/// GenUpload reads its Name, so it must be set before generation whenever AllowUpload is
		/// on.
		/// </summary>
		private IControlInfo _fileUpLoadInfo;

		public ImagePropertyTemplate() : base()
		{
		}

		public ImagePropertyTemplate( BaseTemplate pParentTemplate ) : base ( pParentTemplate )
		{
		}

		protected override ISymbolObject CreateSymbolObject()
		{
			return new ImagePropertyTemplateSymbols(this.Symbols,this);
		}
		
		/// <summary>
		/// Hides the base Options with the typed symbols; the as-cast yields null if SymbolsObject
		/// holds another type.
		/// </summary>
		public new ImagePropertyTemplateSymbols Options
		{
			get { return ( this.SymbolsObject as ImagePropertyTemplateSymbols ); }
		}
		/// <summary>
		/// Name of the generated image method with dots turned into underscores, e.g. a FullName of
		/// "Orders.Picture" gives "GetImageOrders_Picture".
		/// </summary>
		public string GetImageMethodName
		{
			get
			{
				return "GetImage"+FullName.Replace('.','_');
			}
		}
		protected override void Generate()
		{
			base.Generate ();

			// Upload handling is optional, but the read method is always emitted; any technique
			// other than FromBLOB stops generation with an exception.
			if ( Options.AllowUpload ) GenUpload();

			//Gen Read From DataBase and Write to Database
			if ( Options.Technique == ImagePropertyTemplateSymbols.TechniqueEnum.FromBLOB )
				cBuilder.Methods.Add ( GenFromBlob() );
			else
				throw new Exception("Unknown : "+Options.Technique );
		}
		protected virtual void GenUpload()
		{
			// Getter-only property in the generated class with no backing field, so the path is
			// computed on each use; the session ID in it keeps concurrent users from overwriting
			// each other's uploads.
			ClassProperty _tempFile = new ClassProperty(this,"string");
			_tempFile.Name += "TempFile";
			_tempFile.HasSetter  = false;
			_tempFile.HasPrivateField = false;
			_tempFile.GetterCode = string.Format("return HttpContext.Current.ApplicationInstance.Request.MapPath(@\"Images\\Temp_{0}_\" + HttpContext.Current.Session.SessionID); ",DataSourceTemplate.BOPropertyName);
			this.cBuilder.Properties.Add(_tempFile);

			// On postback the upload is saved to the temp path; the control is looked up inside
			// the primary control's inner control, and the null check covers the case where it is
			// not found there.
			CodeBlock block  = PageTemplate.AtPageLoadPostBack ;
			string fName = Utils.GetFieldName ( this._fileUpLoadInfo.Name );
			block.Add ("FileUpload {0} = (FileUpload){1}.FindControl({2});", fName,DataSourceTemplate.PrimaryControl.InnerControl.ID,Utils.Quote ( this._fileUpLoadInfo.Name ) );
			block.Add ("if ( {0} != null && {0}.HasFile )", fName );
			block.OpenBracket();
			block.Add ("{0}.PostedFile.SaveAs({1});", fName, _tempFile.Name );
			block.CloseBracket();


			// On refresh the temp file, if present, replaces the business object's byte property
			// and is then deleted, so one upload is applied only once.
			block = DataSourceTemplate.AtRefresh;
			block.AddComment("--- Image Property Template ---");
			block.Add("if (System.IO.File.Exists({0}))",_tempFile.Name);
			block.OpenBracket();
			block.Add("{0}.{1} = System.IO.File.ReadAllBytes({2});",DataSourceTemplate.BOProperty.Name,DataProperty.Name,_tempFile.Name);
			block.Add(" System.IO.File.Delete({0});",_tempFile.Name);
			block.CloseBracket();
		}

		/// <summary>
		/// Builds the method the image binding calls. The generated code builds _fileName in order:
		/// the optional temp directory; then either the runtime type name plus each primary-key
		/// value, or "NotFound" plus _width_height when resizing; then the extension. For example,
		/// directory "Temp/", type Customer, key 5 and png give "Temp/Customer5.png". Bytes that
		/// fail to decode raise ArgumentException and fall back to the themed not-found image,
		/// still saved under the key-based name.
		/// </summary>
		protected virtual Method GenFromBlob()
		{
			Method aMethod = new Method(this.GetImageMethodName,"string");
			aMethod.Accessibility = Accessibility.Protected; // the image's data binding calls it
			aMethod.Help.Summary = "Given a " + DataSource.RootObject.Name + " Object it returns the best matching image (thumbnail)" ;
			aMethod.Help.Remarks = "If the BLOB Property is empty it will return a default empty image";

			Parameter dataItem = new Parameter("DataItem",this.DataSource.RootObject.FullName);
			aMethod.Parameters.Add(dataItem);

			CodeBlock block = aMethod.MethodSource;
			// The lowercased enum name serves as the file extension and, capitalized in the Save
			// call below, as the ImageFormat member name, so it must match a
			// System.Drawing.Imaging.ImageFormat property.
			string extension = this.Options.ImageFileType.ToString().ToLower();
			block.Add("string _fileName = string.Empty;");
			if ( ! string.IsNullOrEmpty ( this.Options.TempDirectoryName ) ){
				block.Add("_fileName += {0};",Utils.Quote( Options.TempDirectoryName ));
			}
			block.Add("System.Drawing.Image _image = null;");
			block.Add("if ( {0} != null && {0}.{1} != null  ) ",dataItem.Name,Name);
			block.OpenBracket();
			  block.Add("_fileName += {0}.GetType().Name;",dataItem.Name);
			  // Relies on the table's primary key, which Validate checks; the key values make each
			  // row's cached file name distinct.
			  foreach ( KeyColumn key in DataSource.Table.PrimaryKey.Columns)
				  block.Add("_fileName += {0}.{1}.ToString() ; ",dataItem.Name,Utils.GetPropertyName( key.Column.Name) );
			  block.Add("System.IO.MemoryStream _ms = new System.IO.MemoryStream("+dataItem.Name+".{0});",Name);
			  block.AddUser("MemoryStream","After creating Memory Stream");
			  block.Add("try");
			  block.OpenBracket();
				block.Add("_image = System.Drawing.Image.FromStream(_ms);");
			  block.CloseBracket();
			  block.Add("catch ( ArgumentException )");
			  block.OpenBracket();
				block.Add(" _image = null;");
			  block.CloseBracket();
			block.CloseBracket();
			block.Add("else");
			block.OpenBracket();
			  block.Add("_fileName += {0};",Utils.Quote("NotFound"));
			  if ( Options.Resize )
			  {
				block.AddComment("Resize Option : Change fileName to correctly use cached images of same size");
				block.Add("_fileName += {0};",Utils.Quote("_"+Options.Width));
				block.Add("_fileName += {0};",Utils.Quote("_"+Options.Height));
			  }
			block.CloseBracket();
			block.Add("_fileName += {0};",Utils.Quote("."+extension));
			block.AddComment("If Image is still null --> create not found image");
			block.Add("if (_image == null)");
			block.OpenBracket();
			string notFoundFile = PageTemplate.GetThemedImagePath("NotValidImage.gif", false);
			block.Add("string _notFoundFile = {0};",notFoundFile);
			block.Add("_image = System.Drawing.Image.FromFile(HttpContext.Current.Request.MapPath(_notFoundFile));");
			block.CloseBracket();
			if ( Options.Resize )
			{
				block.LineBreak();
				block.AddComment("Resize Option Enabled");
				// Makes sure the class has the Abort callback before the GetThumbnailImage call
				// that references it is emitted.
				GenAbortMethod();
				block.Add("_image = _image.GetThumbnailImage({0}, {1}, new System.Drawing.Image.GetThumbnailImageAbort(Abort), IntPtr.Zero);",Options.Width,Options.Height);
				block.LineBreak();
			}
			block.AddUser("BeforeSavingImage","Before saving the image");
			block.Add("_image.Save(  HttpContext.Current.Request.MapPath(_fileName), System.Drawing.Imaging.ImageFormat.{0});",Utils.Capitalize( extension ) );
			block.Add("return _fileName;");

			return aMethod;
		}

		/// <summary>
		/// Finds the Abort method in the class builder by name or adds it, so every image template
		/// generating into that class shares it; each call makes it public and appends a "return
		/// false;" line to its body.
		/// </summary>
		private void GenAbortMethod()
		{
			if ( ! Options.Resize ) throw new Exception ("GenAbort should only be used when Resize is turned ON");
			Method aMethod = this.cBuilder.Methods["Abort"];
			if ( aMethod == null )
			{
				aMethod = new Method("Abort","bool");
				this.cBuilder.Methods.Add(aMethod);
			}
			aMethod.Accessibility = Accessibility.Public;
			aMethod.MethodSource.Add("return false;" );
		}
		/// <summary>
		/// Binds the control to the generated method with the current row cast to the root type,
		/// e.g. "GetImageX ( Container.DataItem as Ns.Customer )"; a row of another type arrives as
		/// null and gets the not-found image.
		/// </summary>
		protected override string EvalExpression( System.Web.UI.Control pControl, bool pTwoWayBinding, bool pIgnoreFormatMask )
		{
			string expression = string.Format("{0} ( Container.DataItem as {1} )",
				this.GetImageMethodName,DataSource.RootObject.FullName);
			return expression;
		}

		/// <summary>
		/// Image columns cannot be sorted, so no sorting expression is offered and IsSortable
		/// reports false.
		/// </summary>
		public override string GetSortingExpression()
		{
			return null;
		}
		public override bool IsSortable 
		{ 
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Adds a FileUpload control when uploads are allowed; the control created here is not
		/// stored in _fileUpLoadInfo.
		/// </summary>
		protected override void CreateControls()
		{
			base.CreateControls ();

			if ( Options.AllowUpload )
				CreateControl(typeof(FileUpload),"FileUpLoad","FileUpLoad",DotNetFieldTemplate.Param1.ToString());
		}
		/// <summary>
		/// Creates the FileUpload at most once, on the first View request with uploads enabled, and
		/// keeps it for GenUpload.
		/// </summary>
		public override List<IControlInfo> GetControlsForAction(PropertyAction pPropertyAction )
		{
			if ( pPropertyAction == PropertyAction.View && this.Options.AllowUpload && this._fileUpLoadInfo == null )
				_fileUpLoadInfo = this.CreateControl(typeof(FileUpload),"FileUpLoad","FileUpLoad",DotNetFieldTemplate.Param1.ToString());

			return base.GetControlsForAction (pPropertyAction);
		}

		/// <summary>
		/// Base errors return at once. Otherwise a BLOB image needs a primary key for its file
		/// names. IsFromBlob is nullable and read through .Value, so it must hold a value here.
		/// </summary>
		public override ValidationResult Validate(bool pRecursive,bool pFullValidation)
		{
			ValidationResult result = base.Validate(pRecursive,pFullValidation);
			if ( ! result.IsValid ) return result;
		
			if (Options.IsFromBlob.Value && DataSource.Table.PrimaryKey == null )
			{
				result.AddError(this,string.Format("The Image Template requires a Primary Key on Table [{0}]",DataSource.Table.Name));
			}

			return result;
		}
	}
}
