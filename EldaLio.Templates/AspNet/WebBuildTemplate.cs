/*
 * Holds two template-side types. The first runs an optional pre-compilation of the parent web
 * project. The second exposes menu settings that are stored as strings in a shared symbol
 * collection. WebBuildTemplate builds only when its options enable pre-compilation. Build creates
 * a WebProjectBuilder, compiles, and keeps that builder so AssemblyPath and RecentBuildAvailable
 * can refer to the last build until Disposing releases it. MenuTemplateSymbols wraps the
 * SymbolCollection given by its MenuTemplate, registers itself as that template's SymbolsObject,
 * and turns typed property reads and writes into string values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using Microsoft.Build.Framework;


namespace EldaLio.Templates.AspNet
{
    [Serializable]
    [Template("WebBuild", "ASP.NET Pre-Compilation Template", "WebBuild Template", SingleInstance = true, IsRequired = false, GroupName = "Project Settings", ParentTemplate = typeof(WebApplication), GroupIconResource = "EldaLio.Templates.AspNet.Images.NameSpace.ico")]
    public class WebBuildTemplate : BaseItemTemplate, IItemTemplate, IBuildable
    {
        /// <summary>
        /// Builder from the latest Build call. It is null until Build runs with pre-compilation
        /// enabled, and Disposing sets it back to null.
        /// </summary>
        IProjectBuilder _builder;

        #region Constructors
        public WebBuildTemplate()
        { }

        public WebBuildTemplate(BaseItem pItem) : base(pItem) { }
        #endregion

        // Returns the symbol object for this temlate (the actual symbol defintion)
        protected override ISymbolObject CreateSymbolObject()
        {
            // Options reads this object back with an as-cast, so any other type returned here
            // would make Options yield null.
            return new WebBuildTemplateSymbols(base.Symbols, this);
        }

        // Convenotor accessor for the symbols options object
        public WebBuildTemplateSymbols Options
        {
            get { return this.SymbolsObject as WebBuildTemplateSymbols; }
        }

        protected override void Generate()
        {
            // An invalid template skips generation entirely instead of calling the base generator.
            if (!IsValid)
                return;

            base.Generate();
        }
        #region Build
        /// <summary>
        /// Builds the project
        /// </summary>
        /// <returns>List of errors, if there are no errors, an empty list is otherwise null is returned.</returns>
        public List<BuildEventArgs> Build()
        {
            // BuildSilent treats this null result as success, the same as an empty error list.
            if (!this.Options.IsPreCompilationEnabled)
                return null;

            // Each call replaces any earlier builder, so AssemblyPath and RecentBuildAvailable
            // reflect only this latest build.
            _builder = new WebProjectBuilder(base.Project as UIProject);

            _builder.Compile();

            return _builder.BuildResult;
        }

        public string AssemblyName
        {
            // Derived from the project name alone, so a project named Shop gives Shop.dll whether
            // or not a build has run.
            get { return ((Project)this.Project).Name + ".dll"; }
        }
        public string AssemblyPath
        {
            get
            {
                // IsBuildEnabled covers inclusion, the pre-compilation option and validity, and
                // the path then comes from the builder kept by the last Build.
                if (!this.IsBuildEnabled)
                    throw new Exception("PreCompilation is not Enabled --> there is no Assembly.");

                // Plain string concatenation with forward slashes, so a TargetDir of C:/out gives
                // C:/out/bin/App_Code.dll.
                return _builder.TargetDir + "/bin/App_Code.dll";
            }
        }
        public bool RecentBuildAvailable
        {
            // True once Build has run with pre-compilation enabled, until Disposing clears the
            // builder.
            get { return _builder != null; }
        }
        public bool BuildSilent()
        {
            List<BuildEventArgs> errors = Build();
            // Fails only when at least one error came back, so a null result (pre-compilation off)
            // and an empty list both count as success.
            if (errors != null && errors.Count > 0)
                return false;
            return true;
        }
        public bool IsDebugMode
        {
            get { return (Options.BuildMode == WebBuildTemplateSymbols.BuildModeEnum.Debug); }
        }
        public bool IsBuildEnabled
        {
            get
            {
                // Every check can veto the build, and all three must pass for a true result.
                if (!this.IsIncludedInGeneration)
                    return false;
                if (!this.Options.IsPreCompilationEnabled)
                    return false;
                if (!this.IsValid)
                    return false;
                return true;
            }
        }



        #endregion

        protected override void Disposing()
        {
            // Releases the builder before the base class disposes, and clearing the field makes
            // RecentBuildAvailable report false afterwards.
            if (_builder != null)
            {
                _builder.Dispose();
                _builder = null;
            }
            base.Disposing();
        }
     }

    /// <summary>
    /// Typed view over the menu template's symbols, where each public property reads and writes the
    /// string entry of the same name in _symbols.
    /// </summary>
    [SymbolDataObject]
    [EldaLio.Framework.Templates.Group("Menu Items", ID = "e4751e17-adde-4053-864c-75b03f1c76fe")]
    public class MenuTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        #region Enums


        public enum MenuTypeEnum { Horizontal, Vertical };


        #endregion

        #region Fields


        /// <summary>
        /// Shared with the owning template, so values written here are the ones the template sees.
        /// </summary>
        protected SymbolCollection _symbols;
        protected PropertyChangedEventHandler _propertyChanged;
        protected MenuTemplate _template;


        #endregion

        #region Virtual Methods

        public virtual bool HasGlobalInstance
        {
            get { return false; }
        }

        public virtual Type GlobalInstanceType
        {
            get { return null; }
        }


        #endregion

        #region ISymbolObject Members


        public bool IsEnabled(string pSymbolName)
        {
            // If the stored entry is not a Symbol, GetSymbol returns null and reading Enabled
            // throws.
            return GetSymbol(pSymbolName).Enabled;
        }

        public Symbol GetSymbol(string pSymbolName)
        {
            // The as-cast yields null rather than throwing when the entry has another type.
            return _symbols[pSymbolName] as Symbol;
        }
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
        }


        #endregion

        #region IValidatable Members

        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            SymbolAttribute[] attributes = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            // Uses the first SymbolAttribute found, inherited ones included, so the property must
            // carry at least one or this index throws.
            SymbolAttribute symbolAttribute = attributes[0];
            Errors errors = symbolAttribute.Validate(pValue);
            return errors;
        }
        public virtual ValidationResult Validate()
        {
            // No cross-property checks happen here, so the result is empty unless a derived class
            // overrides this.
            ValidationResult errors = new ValidationResult();
            return errors;
        }

        #endregion

        #region IListDataSource Members

        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            // No property gets a list source, but the null check still rejects a missing property.
            return null;
        }

        #endregion

        #region Events & Event Handlers

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Raises only when at least one handler has subscribed through PropertyChanged.
            if (_propertyChanged != null)
                _propertyChanged(this, e);
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // The custom accessors keep handlers in the protected field, so derived classes and
            // OnPropertyChanged share one delegate.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion

        #endregion


        public virtual void SetValueRequired()
        {
            // Depends on the collection already holding entries named UseSiteMap and MenuType.
            GetSymbol("UseSiteMap").ValueRequired = true;
            GetSymbol("MenuType").ValueRequired = true;
        }

        #region Constructors


        /// <summary>
        /// Leaves _symbols unset, so the properties below cannot be used on an instance built this
        /// way.
        /// </summary>
        public MenuTemplateSymbols()
        { }

        /// <summary>
        /// Contructs a list of symbol attribute with their respective properties.
        /// </summary>
        public MenuTemplateSymbols(SymbolCollection pCollection, MenuTemplate pTemplate)
        {
            if (pCollection == null)
                throw new ArgumentNullException("pCollection");

            if (pTemplate == null)
                throw new ArgumentNullException("pTemplate");

            this._symbols = pCollection;
            this._template = pTemplate;

            // The template is linked to this object before SetValueRequired marks the required
            // symbols.
            pTemplate.SymbolsObject = this;

            SetValueRequired();

            // HasGlobalInstance is false in this class, so this check only matters for derived
            // classes that override it.
            if (this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
                throw new ArgumentException(
                    "The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
        }
        public MenuTemplate Template  { get { return _template; } }

        #endregion

        #region Public Properties

        [BooleanSymbol("UseSiteMap", "e4751e17-adde-4053-864c-75b03f1c76fe",  Label = "Use a SiteMap", IsRequired = true)]
        public bool UseSiteMap
        {
            get
            {
                // An empty value defaults to true; any other text must parse as a bool, such as
                // "False", or bool.Parse throws.
                if (string.IsNullOrEmpty(_symbols["UseSiteMap"].Value))
                    return true;
                else
                    return bool.Parse(_symbols["UseSiteMap"].Value);
            }
            set
            {
                // Compares against "True" or "False", so writing the current value neither stores
                // anything nor raises an event.
                if (_symbols["UseSiteMap"].Value != value.ToString())
                {
                    _symbols["UseSiteMap"].Value = value.ToString();
                    OnPropertyChanged("UseSiteMap");
                }
            }
        }
        [EnumSymbol("MenuType", "e4751e17-adde-4053-864c-75b03f1c76fe", Label = "Menu type", IsRequired = true, Help = @"Sets the menu type. Can be horizontal or vertical")]
        public MenuTypeEnum MenuType
        {
            get
            {
                // An empty value defaults to Horizontal; other text goes to the case-sensitive
                // Enum.Parse, so "Vertical" works but "vertical" throws.
                if (string.IsNullOrEmpty(_symbols["MenuType"].Value))
                    return MenuTypeEnum.Horizontal;
                else
                {
                    MenuTypeEnum entity = (MenuTypeEnum)
                        Enum.Parse(typeof(MenuTypeEnum), _symbols["MenuType"].Value);
                    return entity;
                }
            }
            set
            {
                // Stores the enum name, such as "Vertical", which round-trips through the getter's
                // Enum.Parse, and unchanged values raise no event.
                if (_symbols["MenuType"].Value != Enum.GetName(typeof(MenuTypeEnum), value))
                {
                    _symbols["MenuType"].Value = Enum.GetName(typeof(MenuTypeEnum), value);
                    OnPropertyChanged("MenuType");
                }
            }
        }

        #endregion
    }
}
