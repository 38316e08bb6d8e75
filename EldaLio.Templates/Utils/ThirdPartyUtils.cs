/*
 * Lazily loads the NUnit path from ThirdPartyConfig on first use and builds NameSpace descriptors
 * for the NUnit Framework and Core assemblies pointing at that folder. Initialize throws on a
 * null, empty or missing path, so every accessor raises an exception until the configuration is
 * corrected, and loading is retried on each call.
 */
using System;
using EldaLio.Framework.Templates;
using System.IO;

namespace EldaLio.Templates.Utils
{
    public class ThirdPartyUtils
    {
        public class NUnit
        {
            private static string _path;
            private static bool _isValid;

            private static void Initialize()
            {
                _path = global::ThirdPartyConfig.Current.NUnitPath;
                if (String.IsNullOrEmpty(_path))
                {
                    throw new Exception("Configuration is missing NUnitPath (currently null");
                }
                if (!Directory.Exists(_path))
                {
                    throw new Exception("NUnit Configuration: NUnitPath refers to non existing path:" + _path);
                }
                // Set only after both checks pass, so a failed load is retried on the next call.
                _isValid = true;
            }


            public static string GetDefaultPath()
            {
                CheckStatus();
                return _path;

            }

            public static NameSpace GetNameSpace_Framework()
            {
                CheckStatus();
                // The name is passed twice with the NUnit folder as location.
                return new NameSpace("NUnit.Framework", "NUnit.Framework", GetDefaultPath() );
            }

            private static void CheckStatus()
            {

                if (!_isValid)
                    Initialize();

                if ( !_isValid)
                {
                    throw new Exception("NUnit Class is invalid, please fix configuration error and try again. Current path=" + _path);
                }
            }

            public static NameSpace GetNameSpace_Core()
            {
                CheckStatus();
                return new NameSpace("NUnit.Core", "NUnit.Core", GetDefaultPath());
            }
        }
    }
}
