/*
 * Finds the provider assembly entry whose database name matches the database of a BOLayerTpl's
 * data store. The constructor needs a template that already has a data store. The provider table
 * is built on first use of ProvidersInfo. ProviderAssemblyInfo then scans that table by
 * case-insensitive name and caches the match, and RequiresDriverAssembly reports whether a match
 * exists.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework.Database;
using EldaLio.Framework.Data;
using EldaLio.Framework.Exceptions;
using EldaLio.Framework.Generic;

namespace EldaLio.Templates.BOLayer
{
    public class DatabaseHelper
    {
        BOLayerTpl _boLayerTpl;
        /// <summary>
        /// Cached result of the ProviderAssemblyInfo getter. It stays null when no entry matches,
        /// so in that case the scan runs again on every access.
        /// </summary>
        ProviderAssemblyInfo _providerAssemblyInfo;
        
        /// <summary>
        /// Starts empty so that the first read of ProvidersInfo calls FillProvidersInfo.
        /// </summary>
        List<ProviderAssemblyInfo> _providersInfo = new List<ProviderAssemblyInfo>();

        /// <exception cref="ArgumentNullException">
        /// Parameter <paramref name="pBoLayerTpl">pBoLayerTpl</paramref> is null.
        /// </exception>
        public DatabaseHelper(BOLayerTpl pBoLayerTpl)
        {
            if (pBoLayerTpl == null)
                throw new ArgumentNullException("pBoLayerTpl");
            if (pBoLayerTpl.Options.DataStore == null)
                throw new ArgumentNullException("DatabaseHelper created too early. There is not datastore assigned to the BoLayerTpl.");
            _boLayerTpl = pBoLayerTpl;
        }

        protected List<ProviderAssemblyInfo> ProvidersInfo
        {
            get
            {
                if ((_providersInfo == null) || (_providersInfo.Count == 0))
                {
                    _providersInfo = FillProvidersInfo();
                }
                return _providersInfo;
            }
        }

        /// <summary>
        /// Builds a fixed table of eight database names paired with assembly partial names. Each
        /// ProviderAssemblyInfo constructor searches GACInfo for its assembly. An entry whose
        /// assembly is not found is still added, with IsValid false. An override can supply another
        /// table.
        /// </summary>
        protected virtual List<ProviderAssemblyInfo> FillProvidersInfo()
        {
            _providersInfo = new List<ProviderAssemblyInfo>();
            _providersInfo.Add(new ProviderAssemblyInfo("Oracle", "Oracle.DataAccess"));
            _providersInfo.Add(new ProviderAssemblyInfo("MySQL", "MySql.Data"));
            _providersInfo.Add(new ProviderAssemblyInfo("Firebird", "FirebirdSql.Data.FirebirdClient"));
            _providersInfo.Add(new ProviderAssemblyInfo("ASA", "iAnywhere.Data.AsaClient"));
            _providersInfo.Add(new ProviderAssemblyInfo("Sybase", "Sybase.Data.AseClient"));
            _providersInfo.Add(new ProviderAssemblyInfo("Postgres", "Npgsql"));
            _providersInfo.Add(new ProviderAssemblyInfo("Cache", "InterSystems.Data.CacheClient"));
            _providersInfo.Add(new ProviderAssemblyInfo("DB2", "IBM.Data.DB2"));
            return _providersInfo;
        }

        public virtual ProviderAssemblyInfo ProviderAssemblyInfo
        {
            get
            {
                if (_boLayerTpl.IsDeleted)
                    throw new Exception("Database Helper working with deleted datastore.");

                if (_boLayerTpl.Options.DataStore == null)
                    throw new Exception("Database Helper does not have a Datastore. ");

                // The loop does not stop at the first hit, so if names repeat, the last matching
                // entry is kept. IsValid is not checked, so an entry is returned even when its
                // assembly was not found.
                if (_providerAssemblyInfo == null)
                {
                    foreach (ProviderAssemblyInfo pas in ProvidersInfo)
                    {
                        if (pas.DatabaseName.Equals(_boLayerTpl.Options.DataStore.Database.Name, StringComparison.InvariantCultureIgnoreCase ))
                        {
                            _providerAssemblyInfo = pas;
                        }
                    }
                }
                return _providerAssemblyInfo;
            }
        }

        public bool RequiresDriverAssembly
        {
            get
            {
                // Returns false early in these cases. Otherwise the getter's IsDeleted and data
                // store checks can still throw.
                if (_boLayerTpl == null || _boLayerTpl.DataStore == null)
                    return false;

                bool RequiresDriverAssembly = !(this.ProviderAssemblyInfo == null);
                return RequiresDriverAssembly;
            }
        }

        protected IDatabase Database
        {
            get { return _boLayerTpl.Options.DataStore.Database; }
        }
    }

}
