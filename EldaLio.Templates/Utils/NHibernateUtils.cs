/*
 * Helpers that locate NHibernate and NUnit installation folders and translate data-source relation
 * types into NHibernate join-type source text. DefaultPath and NUnitDefaultPath read
 * ThirdPartyConfig and return null when the folder is absent, while GetNHibernatePath builds a
 * path from the ProgramFiles environment variable and only warns when it is missing.
 */
using System;
using System.IO;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.DBRepository;
using System.Xml.Serialization;
using System.Xml.Schema;
using EldaLio.Framework.Templates;


namespace EldaLio.Templates.Utils
{
    public class NHibernateUtils
    {
        public static string GetNHibernatePath()
        {
            //
            // Get the Windows XP specific program files directory name, \Program Files\
            //
            string lPath = Environment.GetEnvironmentVariable("ProgramFiles") + @"\NHibernate\";
            // The path is returned even when missing; the user only gets a warning.
            if (Directory.Exists(lPath) == false)
            {
                MsgService.ShowWarning(string.Format("The default NHibernate Directory [{0}] does not exist. Normally, this directory is automatically created by the installer so please review why it's not correct.", lPath), "Directory not found");
            }
            return lPath;
        }



        public static string DefaultPath()
        {
            string lPath = ThirdPartyConfig.Current.NHibernatePath;
            // The separator is appended first so DefaultBinPath can concatenate "bin" directly,
            // e.g. "C:\NH" becomes "C:\NH\".
            if (lPath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
                lPath += Path.DirectorySeparatorChar;
            if (Directory.Exists(lPath) == false)
            {
                lPath = null;
            }
            return lPath;
        }
        public static string DefaultBinPath()
        {
            // A null DefaultPath concatenates as empty, giving just "bin" plus a separator.
            return DefaultPath() + "bin" + Path.DirectorySeparatorChar;
        }

        public static string NUnitDefaultPath()
        {
            string lPath = ThirdPartyConfig.Current.NUnitPath;
            // No separator is added here, unlike DefaultPath.
            if (Directory.Exists(lPath) == false)
            {
                lPath = null;
            }
            return lPath;
        }

        /// <summary>
        /// Returns the JoinType member as source text for generated code rather than an enum value;
        /// CustomSQL and unknown values throw.
        /// </summary>
        public static string CnvLinkType(EldaLio.Framework.DBRepository.DSRelationType pDSRelationType)
        {
            switch (pDSRelationType)
            {
                case DSRelationType.Inner:
                    return "NHibernate.SqlCommand.JoinType.InnerJoin";
                case DSRelationType.Left:
                    return "NHibernate.SqlCommand.JoinType.LeftOuterJoin";
                case DSRelationType.Right:
                    return "NHibernate.SqlCommand.JoinType.RightOuterJoin";
                case DSRelationType.Full:
                    return "NHibernate.SqlCommand.JoinType.FullJoin";
                case DSRelationType.CustomSQL:
                    throw new Exception("CustomSQL is not supported in NHibernate Templates");

                default:
                    throw new NotImplementedException("Unknown DataSource Relation Type. pDSRelationType= " + pDSRelationType);

            }
        }


    }


}
