/*
 * Pairs a theme with the directory that holds its files, exposing both through read-only
 * properties that are set once in the constructor.
 */
using System;
using System.IO;

namespace EldaLio.Templates.AspNet.Themes
{
    public class EldaLioThemeResult
    {
        private EldaLioTheme eldaLioTheme;

        public EldaLioTheme EldaLioTheme
        {
            get { return eldaLioTheme; }
        }
        private DirectoryInfo themeFileDirectory;

        public DirectoryInfo ThemeFileDirectory
        {
            get { return themeFileDirectory; }
        }
        /// <summary>
        /// Checks the directory before the theme, so when both arguments are null the exception
        /// names pThemeFileDirectory.
        /// </summary>
        public EldaLioThemeResult(EldaLioTheme pEldaLioTheme, DirectoryInfo pThemeFileDirectory)
        {
            if (pThemeFileDirectory == null)
                throw new ArgumentNullException("pThemeFileDirectory");
            if (pEldaLioTheme == null)
                throw new ArgumentNullException("pEldaLioTheme");
            eldaLioTheme = pEldaLioTheme;
            themeFileDirectory = pThemeFileDirectory;
        }
    }
}
