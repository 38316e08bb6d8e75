/*
 * Holds the settings of a wizard that generates ASP.NET pages from a list of DataObject items, as
 * plain fields with pass-through properties and defaults set where they are declared. Most flags
 * start true, while precompilation, error reporting and Ajax start false. The only logic turns the
 * two action-location strings into template enums. SetGlobalActionLocation parses them on every
 * call, so BrowseActionLocation and FormActionLocation must hold accepted values before it runs,
 * and a bad value is only reported then, as NotSupportedException.
 */
using System;
using static EldaLio.Framework.Utils;
using System.Collections.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    public class WizardConfig
    {
        /// <summary>
        /// The null check exists only here; the DataObjects setter stores whatever it is given,
        /// null included.
        /// </summary>
        public WizardConfig(List<DataObject> pDataObjects)
        {
            if(pDataObjects == null)
                throw new ArgumentNullException("pDataObjects");
            _dataObjects = pDataObjects;
        }

        /// <summary>
        /// Holds the caller's list by reference, so items the caller adds or removes later also
        /// appear in this config.
        /// </summary>
        private List<DataObject> _dataObjects;

        // Pages
        private bool _addNavigation = true;
        private bool _addUnitTest = true;
        private bool _addSecurity = true;        
        private bool _addDefaultPage = true;
        private bool _useMasterPage = true;

        // Object generation
        private bool _overrideExistingItems = true;
        private bool _createForms = true;
        private bool _createBrowses = true;
        
        // Options
        private bool _useEditInplace = true;
	    /// <summary>
	    /// These option flags all default true, so a caller switches features off rather than on.
	    /// </summary>
	    private bool _resolvePrimaryKeys = true;
	    private bool _useBrowseLocators = true;
	    private bool _formResolveForeignKey = true;
	    private bool _resolveForeignKeys = true;
	    private bool _useDropDownTemplate = true;

        // Actions
        private string _formType = "DetailsView";

        // Theme
        private string _themeName = "EldaLioTheme";
        private bool _stringAsDescriptionForBrowse = true;

        private int _lookupQuantity = 2;

        /// <summary>
        /// Left unassigned, so it starts false, as do _addErrorReporting and _addAjax below, unlike
        /// the flags above.
        /// </summary>
        private bool _enabledPrecompilation;

        private bool _addErrorReporting;

        private bool _addAjax;

        public bool AddAjax
        {
            get { return _addAjax; }
            set { _addAjax = value; }
        }


        // Browse Actions
        private bool _browseAddInsertAction = true;
        private bool _browseAddChangeAction = true;
        private bool _browseAddDeleteAction = true;
        private bool _browseAddViewAction = true;
        private bool _browseAddSelectAction = true;

        /// <summary>
        /// Starts at 999; the NumBrowseFields setter, like NumFormFields and
        /// UseEIPWhenFieldLessThan, accepts any int with no range check.
        /// </summary>
        private int _numBrowseFields = 999;

        public int NumBrowseFields
        {
            get { return _numBrowseFields; }
            set { _numBrowseFields = value; }
        }

        private int _numFormFields = 999;

        public int NumFormFields
        {
            get { return _numFormFields; }
            set { _numFormFields = value; }
        }

        /// <summary>
        /// Parsed by GetBrowseLocation, which accepts above, inline and below in any letter case,
        /// so the default Inline maps to InLine.
        /// </summary>
        private string _browseActionLocation = "Inline";

        /// <summary>
        /// Parsed by GetFormLocation, which accepts only above and below; a value such as Inline,
        /// valid for browses, throws there.
        /// </summary>
        private string _formActionLocation = "Below";

        private int _useEIPWhenFieldLessThan = 3;

        public int UseEIPWhenFieldLessThan
        {
            get { return _useEIPWhenFieldLessThan; }
            set { _useEIPWhenFieldLessThan = value; }
        }        

        

        

        /// <summary>
        /// Reads the property, strips only trailing whitespace, then lowercases: "Below  " gives
        /// Below, but " Below" with a leading space falls to the default and throws. A null value
        /// throws NullReferenceException from TrimEnd before the switch is reached.
        /// </summary>
        private GlobalBaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum GetBrowseLocation()
        {
            switch (BrowseActionLocation.TrimEnd().ToLower())
            {
                case "above":
                    return GlobalBaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.Above;
                case "inline":
                    return GlobalBaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.InLine;
                case "below":
                    return GlobalBaseActionPropertyTemplateSymbols.LocationUI_BrowseEnum.Below;
                default:
                    throw new NotSupportedException("The Browse Location " + BrowseActionLocation + "is unknown");
            }
        }

        /// <summary>
        /// Reads the field directly and trims both ends, so " above " gives Above; unlike
        /// GetBrowseLocation, leading spaces are accepted here. A null value throws
        /// NullReferenceException from Trim.
        /// </summary>
        private FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum GetFormLocation()
        {
            switch (_formActionLocation.Trim().ToLower())
            {
                case "above":
                    return FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum.Above;
                case "below":
                    return FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum.Below;
                default:
                    throw new NotSupportedException("The Form Location " + FormActionLocation + "is unknown");
            }
        }

        /// <summary>
        /// Collection templates get the browse location written to pOptions; every other template
        /// is cast with as to FormTemplate, whose FormActions options receive the form location. A
        /// template that is neither makes the cast null, so the property access throws
        /// NullReferenceException. Either parse can throw NotSupportedException if the matching
        /// string is not accepted.
        /// </summary>
        public void SetGlobalActionLocation(GlobalBaseActionPropertyTemplateSymbols pOptions, DataSourceTemplate pDataSourceTemplate)
        {
            if (pDataSourceTemplate is IDataSourceTemplateCollection)
            {
                // Assigns only when the stored value differs, calling GetBrowseLocation again for
                // the assignment, so the string is parsed twice on a change.
                if(pOptions.LocationUI_Browse != GetBrowseLocation())
                    pOptions.LocationUI_Browse = GetBrowseLocation();
            }
            else
            {
                FormTemplate entityCollectionFormTemplate = pDataSourceTemplate as FormTemplate;
                // FormActions and its Options must be non-null on the form template, since the
                // chain is dereferenced without checks.
                if (entityCollectionFormTemplate.FormActions.Options.FormActionsLocationUI != GetFormLocation())
                    entityCollectionFormTemplate.FormActions.Options.FormActionsLocationUI = GetFormLocation();            
            }
        }

        /// <summary>
        /// The setter does no validation; a bad string is only caught when SetGlobalActionLocation
        /// parses it.
        /// </summary>
        public string BrowseActionLocation
        {
            get { return _browseActionLocation; }
            set { _browseActionLocation = value; }
        }

        public string FormActionLocation
        {
            get { return _formActionLocation; }
            set { _formActionLocation = value; }
        }

        /// <summary>
        /// Defaults to EldaLioTheme; this class does not check the name against any existing theme.
        /// </summary>
        public string ThemeName
        {
            get { return _themeName; }
            set { _themeName = value; }
        }

        public bool BrowseAddInsertAction
        {
            get { return _browseAddInsertAction; }
            set { _browseAddInsertAction = value; }
        }

        public bool BrowseAddChangeAction
        {
            get { return _browseAddChangeAction; }
            set { _browseAddChangeAction = value; }
        }

        public bool BrowseAddDeleteAction
        {
            get { return _browseAddDeleteAction; }
            set { _browseAddDeleteAction = value; }
        }

        public bool BrowseAddViewAction
        {
            get { return _browseAddViewAction; }
            set { _browseAddViewAction = value; }
        }

        public bool BrowseAddSelectAction
        {
            get { return _browseAddSelectAction; }
            set { _browseAddSelectAction = value; }
        }

        public bool StringAsDescriptionForBrowse
        {
            get { return _stringAsDescriptionForBrowse; }
            set { _stringAsDescriptionForBrowse = value; }
        }

        public int LookupQuantity
        {
            get { return _lookupQuantity; }
            set { _lookupQuantity = value; }
        }

        public string FormType
        {
            get { return _formType; }
            set { _formType = value; }
        }


        /// <summary>
        /// Replacing the list here bypasses the constructor's null check, so null can be stored.
        /// </summary>
        public List<EldaLio.Framework.Templates.DataObject> DataObjects
        {
            get { return _dataObjects; }
            set { _dataObjects = value; }
        }

        public bool AddNavigation
        {
            get { return _addNavigation; }
            set { _addNavigation = value; }
        }

        public bool AddUnitTest
        {
            get { return _addUnitTest; }
            set { _addUnitTest = value; }
        }

        public bool AddSecurity
        {
            get { return _addSecurity; }
            set { _addSecurity = value; }
        }

        public bool EnabledPrecompilation
        {
            get { return _enabledPrecompilation; }
            set { _enabledPrecompilation = value; }
        }

        public bool UseMasterPage
        {
            get { return _useMasterPage; }
            set { _useMasterPage = value; }
        }

        public bool OverrideExistingItems
        {
            get { return _overrideExistingItems; }
            set { _overrideExistingItems = value; }
        }

        public bool CreateForms
        {
            get { return _createForms; }
            set { _createForms = value; }
        }

        public bool CreateBrowses
        {
            get { return _createBrowses; }
            set { _createBrowses = value; }
        }

        public bool UseEditInplace
        {
            get { return _useEditInplace; }
            set { _useEditInplace = value; }
        }

        public bool ResolvePrimaryKeys
        {
            get { return _resolvePrimaryKeys; }
            set { _resolvePrimaryKeys = value; }
        }

        public bool UseBrowseLocators
        {
            get { return _useBrowseLocators; }
            set { _useBrowseLocators = value; }
        }

        public bool FormResolveForeignKey
        {
            get { return _formResolveForeignKey; }
            set { _formResolveForeignKey = value; }
        }

        public bool ResolveForeignKeys
        {
            get { return _resolveForeignKeys; }
            set { _resolveForeignKeys = value; }
        }

        public bool UseDropDownTemplate
        {
            get { return _useDropDownTemplate; }
            set { _useDropDownTemplate = value; }
        }


        public bool AddErrorReporting
        {
            get { return _addErrorReporting; }
            set { _addErrorReporting = value; }
        }

        public bool AddDefaultPage
        {
            get { return _addDefaultPage; }
            set { _addDefaultPage = value; }
        }
    }
}
