/*
 * Holds project-wide image defaults on top of the bound-property defaults, under the "Image
 * Options" group. ImagePropertyTemplateSymbols links its own ImageFileType, Resize and AllowUpload
 * symbols to this object in SetGlobalSymbol. Values are strings in _symbols: the file type is
 * stored as an enum name, and the booleans use the same empty-means-default parsing as the base
 * class.
 */
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using System.Collections;
using System.Reflection;
using System;

namespace EldaLio.Templates.AspNet
{

#pragma warning disable 1591
    #region  Symbols
    [GroupAttribute("Image Options", ID = "75623329-012a-4e96-944e-34a8b5c30355")]
    [SymbolDataObject()]
    public class GlobalImagePropertyTemplateSymbols : GlobalBoundPropertyTemplateSymbols
    {
        /// <summary>
        /// Stored in the symbol as the member name text, for example "Gif".
        /// </summary>
        public enum ImageFileTypeEnum
        {
            Jpeg, Gif
        }

        #region Inherit

        /// <summary>
        /// Any non-null property leads to NotSupportedException, which repeats the base behaviour.
        /// </summary>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            throw new NotSupportedException();
        }

        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol(pGlobalSymbolObject);
        }

        public override ValidationResult Validate()
        {
            ValidationResult lBase = base.Validate();
            return lBase;
        }

        /// <summary>
        /// Marks the same symbol names as ImagePropertyTemplateSymbols.SetValueRequired, after the
        /// bound-property flags set by the base.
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

        public GlobalImagePropertyTemplateSymbols()
        {
        }
        
        /// <summary>
        /// The collection is stored in _symbols, which every image accessor reads.
        /// </summary>
        public GlobalImagePropertyTemplateSymbols(SymbolCollection pCollection)
            : base(pCollection)
        {			if(pCollection == null)
				throw new ArgumentNullException("pCollection");
			_symbols = pCollection;
		}

        [EnumSymbol("ImageFileType", "75623329-012a-4e96-944e-34a8b5c30355",
           Label = "Image File Type:",
           IsRequired = true,
           Help = "TODO")]
        public ImageFileTypeEnum ImageFileType
        {
            get
            {
                // Empty means Jpeg. Enum.Parse is case-sensitive here, so "Gif" parses but "gif"
                // throws ArgumentException.
                if (string.IsNullOrEmpty(_symbols["ImageFileType"].Value))
                    return ImageFileTypeEnum.Jpeg;
                ImageFileTypeEnum lValue = (ImageFileTypeEnum)Enum.Parse(typeof(ImageFileTypeEnum), _symbols["ImageFileType"].Value);
                return lValue;
            }
            set
            {
                // Enum.GetName returns null for an undefined enum value. Such a value is stored as
                // null and reads back as Jpeg.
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
           Help="Should the image be resized before display?")]
        public bool Resize {
            get {
                // Empty means true, so images are resized by default.
                if (string.IsNullOrEmpty(_symbols["Resize"].Value)) return true;
                return bool.Parse(_symbols["Resize"].Value); }
            set {
                if (_symbols["Resize"].Value != value.ToString()) {
                    _symbols["Resize"].Value = value.ToString();
                    OnPropertyChanged("Resize");
                }}
        }

        [BooleanSymbol("AllowUpload", "75623329-012a-4e96-944e-34a8b5c30355", Label = "Allow File Upload", 
           Help="Allow to do a File Upload when the Template uses Edit Mode? (change)",
           IsRequired=true)]
        public bool AllowUpload
        {
            get
            {
                // The only image switch here whose empty value means false, so uploads stay off
                // until explicitly enabled.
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
