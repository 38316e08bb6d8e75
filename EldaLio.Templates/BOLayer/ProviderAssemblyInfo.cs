using System;
using AppDomainUtils;

namespace EldaLio.Templates.BOLayer
{
    public class ProviderAssemblyInfo
    {
        string  _databaseName;
        string  _assemblyPartialName;

        bool _isValid;
        AssemblyInfo _assemblyInfo;
        public AssemblyInfo AssemblyInfo
        {
            get { return _assemblyInfo; }
        }

        public bool IsValid
        {
            get { return _isValid; }
        }

        public string DatabaseName
        {
            get { return _databaseName; }
        }

        public string AssemblyPartialName
        {
            get { return _assemblyPartialName; }
        }

        public ProviderAssemblyInfo(string pDatabaseName, string pPartialName)
        {
            if (string.IsNullOrEmpty(pDatabaseName))
                throw new ArgumentNullException("pDatabaseName");
            if (string.IsNullOrEmpty(pPartialName))
                throw new ArgumentNullException("pPartialName");
            
            _databaseName           = pDatabaseName;
            _assemblyPartialName    = pPartialName;
            _isValid                = SearchGACForFullName();
            
        }

        private bool SearchGACForFullName()
        {
            try
            {
                _assemblyInfo = GACInfo.Current.FindByName(_assemblyPartialName);
                return _assemblyInfo != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
