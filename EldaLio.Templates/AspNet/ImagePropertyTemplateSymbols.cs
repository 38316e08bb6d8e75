/*
 * Holds the image options for one ImagePropertyTemplate, extending the bound-property symbols. The
 * constructor registers the object as the template's SymbolsObject and marks required symbols.
 * HasGlobalInstance and GlobalInstanceType declare a GlobalImagePropertyTemplateSymbols companion,
 * which SetGlobalSymbol stores and uses as the inheritance source for the three IsGlobal symbols.
 * Width and Height exist only while Resize is on, and TempDirectoryName only while IsFromBlob has
 * a value, which in turn follows Technique.
 */
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using System;
using System.Collections;
using System.Reflection;

namespace EldaLio.Templates.AspNet
{

#pragma warning disable 1591
    #region  Symbols
    [GroupAttribute("Image Options", ID = "75623329-012a-4e96-944e-34a8b5c30355")]
	[SymbolDataObject()]
	public class ImagePropertyTemplateSymbols : BoundPropertyTemplateSymbols
	{
      public enum ImageFileTypeEnum
      {
         Jpeg,Gif
      }
		/// <summary>
		/// FromBLOB is the only member, so it is both the default and the only technique that
		/// parses by name.
		/// </summary>
		public enum TechniqueEnum
		{
			FromBLOB
		}


        #region Inherit

        /// <summary>
        /// Passes through the base result. A null from the base yields null, meaning no list of
        /// choices.
        /// </summary>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            IList lResult = base.GetDataSource(pProperty);
            if (lResult != null)
                return lResult;

            return null;
        }

        
        /// <summary>
        /// Null until SetGlobalSymbol or the GlobalSymbols setter assigns it.
        /// </summary>
        private GlobalImagePropertyTemplateSymbols _globalSymbols;

        public GlobalImagePropertyTemplateSymbols GlobalSymbols
        {
           get { return _globalSymbols;}
           set {_globalSymbols = value;}
        }
        public override bool HasGlobalInstance
        {
           get { return true; }
        }

        public override Type GlobalInstanceType
        {
           get { return typeof(GlobalImagePropertyTemplateSymbols); }
        }

        /// <summary>
        /// The base runs first. The cast throws InvalidCastException for any other symbol object
        /// type. Exactly the three symbols marked IsGlobal start inheriting from the matching
        /// global symbols.
        /// </summary>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
           base.SetGlobalSymbol(pGlobalSymbolObject);
           _globalSymbols = (GlobalImagePropertyTemplateSymbols)pGlobalSymbolObject;
           GetSymbol("ImageFileType").InheritanceStart( _globalSymbols.GetSymbol("ImageFileType") );
           GetSymbol("Resize").InheritanceStart( _globalSymbols.GetSymbol("Resize") );
           GetSymbol("AllowUpload").InheritanceStart( _globalSymbols.GetSymbol("AllowUpload") );
        }

        public override ValidationResult Validate()
        {
            ValidationResult lBase = base.Validate();
            return lBase;
        }

        /// <summary>
        /// The base flags run first. The list matches GlobalImagePropertyTemplateSymbols so both
        /// levels agree on required image symbols.
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired();
            GetSymbol("Technique").ValueRequired = true;
            GetSymbol("IsFromBlob").ValueRequired = true;
            GetSymbol("TempDirectoryName").ValueRequired = false;
            GetSymbol("ImageFileType").ValueRequired = true;
            GetSymbol("Resize").ValueRequired = true;
            GetSymbol("Width").ValueRequired = false;
            GetSymbol("Height").ValueRequired = false;
            GetSymbol("AllowUpload").ValueRequired = true;
        }

        #endregion

      
        public ImagePropertyTemplateSymbols()
		{
		}

        /// <summary>
        /// The order matters. The collection and template are stored before SetValueRequired calls
        /// GetSymbol, and the template points at this object before the final check.
        /// HasGlobalInstance is always true here, so a template whose attribute lacks
        /// SymbolObjectType always makes the constructor throw.
        /// </summary>
        public ImagePropertyTemplateSymbols(SymbolCollection pCollection, ImagePropertyTemplate pTemplate)
            : base(pCollection, pTemplate)
		{
			if(pCollection == null)
				throw new ArgumentNullException("pCollection");
			if(pTemplate == null)
				throw new ArgumentNullException("pTemplate");
			_symbols = pCollection;
			_template = pTemplate;
			pTemplate.SymbolsObject = this;
			
			SetValueRequired();

			if(HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
		}
		
		/// <summary>
		/// Casts the stored _template back to the image template type passed to the constructor.
		/// </summary>
		public ImagePropertyTemplate Template { get { return (ImagePropertyTemplate) _template; }}

      [EnumSymbol("Technique", "75623329-012a-4e96-944e-34a8b5c30355",
         Label = "Image Retrieval Technique",
         IsRequired = true,
         Help = "Allows you to specify what technique is used to retrieve the image.")]
      public TechniqueEnum Technique
      {
         get
         {
            // Empty means FromBLOB. Other text goes through a case-sensitive Enum.Parse.
            if (string.IsNullOrEmpty(_symbols["Technique"].Value))
               return TechniqueEnum.FromBLOB;
            TechniqueEnum lValue = (TechniqueEnum)Enum.Parse(typeof(TechniqueEnum), _symbols["Technique"].Value);
            return lValue;
         }
         set
         {
            if (_symbols["Technique"].Value != Enum.GetName(typeof(TechniqueEnum), value))
            {
               _symbols["Technique"].Value = Enum.GetName(typeof(TechniqueEnum), value);
               OnPropertyChanged("Technique");
            }
         }
      }



      [LogicalSymbol("IsFromBlob", "75623329-012a-4e96-944e-34a8b5c30355",
         Label="From Blob", IsRequired=true,Help = "From Blob options")]
      public bool? IsFromBlob
      {
         get
         {
            // Never returns false. It is true for FromBLOB and null for anything else, which is
            // the state that disables TempDirectoryName.
            if (Technique == TechniqueEnum.FromBLOB)
               return true;
            return null;
         }
      }

      [StringSymbol("TempDirectoryName", "", HasDefaultValue=true,
         Label="Directory Name",
         Help="Please specify the name of the Temporary directory to store the generated images", 
         ParentSymbol="IsFromBlob")]
      public string TempDirectoryName
      {
         get {
            // Null whenever IsFromBlob has no value. A stored null falls back to "Images/", while
            // an empty string is returned as is.
            if (!IsFromBlob.HasValue)
               return null;
            if (_symbols["TempDirectoryName"].Value == null)
               return "Images/";
            return _symbols["TempDirectoryName"].Value; }
         set {
            // Setting is refused unless Technique yields FromBLOB.
            if (!IsFromBlob.HasValue)
               throw new Exception("parentSymbol IsFromBlob not enabled, no setting allowed");
            if (value != null && value.Length > int.MaxValue)
               throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
            if (_symbols["TempDirectoryName"].Value != value) {
                _symbols["TempDirectoryName"].Value = value;
                OnPropertyChanged("TempDirectoryName");
            }}
      }

      [EnumSymbol("ImageFileType", "75623329-012a-4e96-944e-34a8b5c30355",
         Label = "Image File Type:",
         IsRequired = true, IsGlobal = true,
         Help = "TODO")]
      public ImageFileTypeEnum ImageFileType
      {
         get
         {
            if (string.IsNullOrEmpty(_symbols["ImageFileType"].Value))
               return ImageFileTypeEnum.Jpeg;
            ImageFileTypeEnum lValue = (ImageFileTypeEnum)Enum.Parse(typeof(ImageFileTypeEnum), _symbols["ImageFileType"].Value);
            return lValue;
         }
         set
         {
            if (_symbols["ImageFileType"].Value != Enum.GetName(typeof(ImageFileTypeEnum), value))
            {
               _symbols["ImageFileType"].Value = Enum.GetName(typeof(ImageFileTypeEnum), value);
               OnPropertyChanged("ImageFileType");
            }
         }
      }  

      [BooleanSymbol("Resize", "75623329-012a-4e96-944e-34a8b5c30355", 
         Label="Resize Image", 
         IsRequired=true, 
         IsGlobal = true, 
         Help="Should the image be resized before display?")]
      public bool Resize {
         get {
            // Empty means true, which also keeps Width and Height active by default.
            if (string.IsNullOrEmpty(_symbols["Resize"].Value)) return true;
            return bool.Parse(_symbols["Resize"].Value); }
         set {
            if (_symbols["Resize"].Value != value.ToString()) {
                _symbols["Resize"].Value = value.ToString();
                OnPropertyChanged("Resize");
            }}
      }

      /// <summary>
      /// MinValue and MaxValue bound the setter below to the range 16 through 99999.
      /// </summary>
      [NumericSymbol("Width", "", 
         Label = "Image Width",
         ParentSymbol="Resize", 
         MinValue=16, MaxValue=99999)]
      public int? Width
      {
         get
         {
            // With Resize off the width reads as null, whatever is stored.
            if (!Resize)
               return null;
            // An empty value gives 100. Any other text goes to int.Parse, which throws on
            // non-numeric input.
            if (string.IsNullOrEmpty(_symbols["Width"].Value))
               return 100;
            return int.Parse(_symbols["Width"].Value);
         }
         set
         {
            if(!Resize)
               throw new Exception("parentSymbol Resize not enabled, no setting allowed");
            // Out-of-range values throw: 10 fails the lower check, while 16 is stored as "16".
            // Assigning null stores null, which then reads back as 100.
            if (value.HasValue && value.Value > 99999)
                throw new ArgumentException("The value is greater than the maximum allowed value = " + 99999);
            if (value.HasValue && value.Value < 16)
                throw new ArgumentException("The value is less than the maximum allowed size = " + 16);
            if (_symbols["Width"].Value != (value.HasValue ? value.Value.ToString() : null))
            {
               _symbols["Width"].Value = value.HasValue ? value.Value.ToString() : null;
               OnPropertyChanged("Width");
            }
         }
      }



      [NumericSymbol("Height", "", 
         Label = "Image Height",
         ParentSymbol="Resize", 
         MinValue=16, MaxValue=99999)]
      public int? Height
      {
         get
         {
            // Follows the same rules as Width: null with Resize off, 100 when empty, otherwise
            // parsed.
            if (!Resize)
               return null;
            if (string.IsNullOrEmpty(_symbols["Height"].Value))
               return 100;
            return int.Parse(_symbols["Height"].Value);
         }
         set
         {
            if(!Resize)
               throw new Exception("parentSymbol Resize not enabled, no setting allowed");
            // Accepts 16 to 99999. Null clears the stored value, and the getter then reports 100.
            if (value.HasValue && value.Value > 99999)
                throw new ArgumentException("The value is greater than the maximum allowed value = " + 99999);
            if (value.HasValue && value.Value < 16)
                throw new ArgumentException("The value is less than the maximum allowed size = " + 16);
            if (_symbols["Height"].Value != (value.HasValue ? value.Value.ToString() : null))
            {
               _symbols["Height"].Value = value.HasValue ? value.Value.ToString() : null;
               OnPropertyChanged("Height");
            }
         }
      }

      [BooleanSymbol("AllowUpload", "75623329-012a-4e96-944e-34a8b5c30355", Label = "Allow File Upload", 
         Help="Allow to do a File Upload when the Template uses Edit Mode? (change)",
         IsRequired=true, IsGlobal = true)]
      public bool AllowUpload
      {
         get
         {
            // Empty means false, matching the global default, so per-property upload is off until
            // it is set to "True".
            if (string.IsNullOrEmpty(_symbols["AllowUpload"].Value)) return false;
            return bool.Parse(_symbols["AllowUpload"].Value);
         }
         set
         {
            if (_symbols["AllowUpload"].Value != value.ToString())
            {
                _symbols["AllowUpload"].Value = value.ToString();
                OnPropertyChanged("AllowUpload");
            }
         }
      }
	}
	#endregion
}
