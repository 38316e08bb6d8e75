/*
 * Describes a site theme in a form suited to XML serialization, with its author, homepage, name,
 * description, version and example images. Version is written as a "version" attribute, and each
 * example image is written as an ExampleImage element. IsValid checks every text field and every
 * image's file name and caption in a single pass. It collects a message line for each empty value
 * instead of stopping at the first one.
 */
using System.Text;
using System.Xml.Serialization;

namespace EldaLio.Templates.AspNet.Themes
{
    [System.Serializable]
    public class EldaLioTheme
    {
        private string name;
        private string author;
        private string homepage;
        private string description;
        private double _version;
        private EldaLioThemeImage[] _eldaLioThemeImages;

        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        public string Homepage
        {
            get { return homepage; }
            set { homepage = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [XmlAttribute("version")]
        public double Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlArrayItem(typeof(EldaLioThemeImage),ElementName = "ExampleImage")]
        public EldaLioThemeImage[] EldaLioThemeImages
        {
            get { return _eldaLioThemeImages; }
            set { _eldaLioThemeImages = value; }
        }

        /// <summary>
        /// Returns false when any field is empty and puts all the messages in validationErrors. For
        /// example, a null author plus an empty caption on image 0 give two lines: "author field
        /// have no value" and "caption of example image 0 field have no value".
        /// </summary>
        public bool IsValid(out string validationErrors)
        {
            StringBuilder sb = new StringBuilder();
            bool isValid = true;
            if (IsNullOrEmpty(sb, author, "author")) isValid = false;
            if (IsNullOrEmpty(sb, homepage, "homepage")) isValid = false;
            if (IsNullOrEmpty(sb, name, "name")) isValid = false;
            if (IsNullOrEmpty(sb, description, "description")) isValid = false;
            
            // The null test is part of the loop condition, so a theme without images passes this
            // part.
            for (int i = 0; _eldaLioThemeImages != null && i < _eldaLioThemeImages.Length; i++)
            {
                if (IsNullOrEmpty(sb, _eldaLioThemeImages[i].FileName, "filename of example image " + i)) isValid = false;
                if (IsNullOrEmpty(sb, _eldaLioThemeImages[i].Caption, "caption of example image " + i)) isValid = false;
            }

            validationErrors = sb.ToString();
            return isValid; 
        }

        /// <summary>
        /// Helper that appends a message for an empty value and reports whether it did, letting
        /// IsValid record a failure while still checking the remaining fields.
        /// </summary>
        private bool IsNullOrEmpty(StringBuilder valErrors, string pFieldValue, string pFieldName)
        {
            if (string.IsNullOrEmpty(pFieldValue))
            {
                valErrors.AppendLine(pFieldName + " field have no value");
                return true; 
            }
            return false;
        }
    }


    [System.Serializable]
    public class EldaLioThemeImage
    {
        private string _fileName;
        private string _caption;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
    }
}
