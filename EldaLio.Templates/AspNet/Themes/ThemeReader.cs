/*
 * Finds theme definition files under a base folder and its subfolders, reads each one as an
 * EldaLioTheme, and returns the ones that pass validation. Each result is paired with the folder
 * its file came from. A file that fails to read or validate is reported through MsgService and
 * skipped, so one bad file does not stop the scan. A base folder that does not exist is reported,
 * and null is returned instead of an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using static EldaLio.Framework.Utils;

namespace EldaLio.Templates.AspNet.Themes
{
    /// <summary>
    /// A named list type for the themes found by GetThemes.
    /// </summary>
    public class ThemeResults : List<EldaLioThemeResult>
    {
    }

    public class ThemeReader
    {
        private const string ELDALIO_THEME_FILENAME = "eldaliotheme.xml";

        public ThemeResults GetThemes(string pBaseDirectory)
        {
            if (string.IsNullOrEmpty(pBaseDirectory)) throw new ArgumentNullException("pBaseDirectory");
            if (!Directory.Exists(pBaseDirectory))
            {
                MsgService.ShowError(pBaseDirectory + " does not exist", "GetTheme");
                return null;
            }

            DirectoryInfo di = new DirectoryInfo(pBaseDirectory);
            // Matches the file name at any depth, for example base\Blue\eldaliotheme.xml and
            // base\a\b\eldaliotheme.xml.
            FileInfo[] files = di.GetFiles(ELDALIO_THEME_FILENAME, SearchOption.AllDirectories);

            ThemeResults results = new ThemeResults();
            EldaLioThemeResult result;

            foreach (FileInfo file in files)
            {
                if (TryReadEldaLioTheme(file, out result))
                {
                    results.Add(result);
                }
            }

            return results;
        }

        /// <summary>
        /// Follows the Try pattern: it returns false with a null result, rather than throwing, when
        /// the file cannot be read or is not valid.
        /// </summary>
        private bool TryReadEldaLioTheme(FileInfo pEldaLioThemeFile, out EldaLioThemeResult pEldaLioThemeResult)
        {
            if (pEldaLioThemeFile == null) throw new ArgumentNullException("pEldaLioThemeFile");

            Stream stream = null;

            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(EldaLioTheme));
                stream = File.OpenRead(pEldaLioThemeFile.FullName);
                EldaLioTheme theme = ser.Deserialize(stream) as EldaLioTheme;
                string valMsg;
                // A failed validation is turned into an exception so that the same catch block
                // reports and rejects it.
                if (!theme.IsValid(out valMsg))
                    throw new Exception("theme file not valid, validation errors: " + Environment.NewLine + valMsg);

                pEldaLioThemeResult = new EldaLioThemeResult(theme, pEldaLioThemeFile.Directory);
            }
            catch (Exception ex)
            {
                MsgService.ShowError(ex, "error reading theme file " + pEldaLioThemeFile, "Theme File error");
                pEldaLioThemeResult = null;
                return false;
            }
            finally
            {
                // The file stream is closed on success and on failure.
                if (stream != null)
                    stream.Close();
            }

            // return true if we haven't returned false before
            return true;
        }
    }
}
