/*
 * Generates a foreign-key lookup property by handing its UI to a nested DropDownTemplate, which it
 * reuses from its children or creates. DataSourceChanged, PreGenerate and the lazy
 * DropDownTemplate getter all go through CheckDropDownTemplate. That method makes sure the
 * dropdown exists, then AutoCalculatedOptions walks the foreign key's related properties to choose
 * the source and target properties and the dropdown's DataValueField, and the validators are
 * synced last. PreGenerate binds the dropdown's SelectedValue, and Generate adds nested-lookup
 * filters, an optional null item and a refresh line. The source and target properties are shared
 * state that only AutoCalculatedOptions fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using EldaLio.Framework;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.DBRepository.Validations;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Web.Controls;
using System.Web.UI.WebControls;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    [TemplateAttribute("LookupProperty", "Lookup Property Template", "LookupColumn", SingleInstance = false,
                       ParentTemplate = typeof (DataSourceTemplate), DataEntityType = DataEntityType.ForeignKeyColumn,
                       SymbolObjectType = typeof(LookupPropertyTemplateSymbols))]
    public class LookupPropertyTemplate : BaseNestedPropertyTemplate
    {
        #region Ctor.
        public LookupPropertyTemplate() { }

        public LookupPropertyTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate) { }
        #endregion
                
        protected override ISymbolObject CreateSymbolObject()
        {
            return new LookupPropertyTemplateSymbols(Symbols, this);
        }

        #region Symbol Properties

        public LookupPropertyTemplateSymbols Options
        {
            get { return SymbolsObject as LookupPropertyTemplateSymbols; }
        }

        #endregion

        #region LookupProperties

        /// <summary>
        /// Cached nested dropdown, which stays null until CheckDropDownTemplate runs while this
        /// template is valid.
        /// </summary>
        private DropDownTemplate _dropDownTpl;
        /// <summary>
        /// Both are set only by AutoCalculatedOptions; the target is null when the lookup chain
        /// falls back to the referenced object's VirtualPk.
        /// </summary>
        private IDataProperty _sourceProperty;
        private IDataProperty _targetProperty;

        public IDataProperty TargetDataProperty
        {
            get { return _targetProperty; }
        }
        public IDataProperty SourceDataProperty
        {
            get { return _sourceProperty; }
        }

        public DropDownTemplate DropDownTemplate
        {
            get
            {
                // Lazy creation: if IsValid is false, CheckDropDownTemplate returns early and this
                // getter still returns null.
                if (_dropDownTpl == null)
                    CheckDropDownTemplate();

                return _dropDownTpl;
            }
        }

        /// <summary>
        /// I assume this is the foreign key n the model.
        /// </summary>
        public DataPropertyObjectReference DataObjectReference
        {
            // Null when DataProperty is not an object reference; AutoCalculatedOptions then leaves
            // the source and target properties unset.
            get { return DataProperty as DataPropertyObjectReference; }
        }


        /// <summary>
        /// Returns true if exists a Lookup Template associated with this DataProperty.
        /// </summary>
        /// <param name="pDataProperty"></param>
        /// <returns></returns>
        private bool IsPropertyAnotherLookup(IDataProperty pDataProperty)
        {
            if (pDataProperty == null)
                throw new ArgumentNullException("pDataProperty");

            LookupPropertyTemplate lookupTpl = GetLookupTemplate(pDataProperty);
            return !(lookupTpl == null);
        }


        /// <summary>
        /// Returns the associated Lookup Template of the passes pDataProperty
        /// </summary>
        private LookupPropertyTemplate GetLookupTemplate(IDataProperty pDataProperty)
        {
            if (pDataProperty == null)
                throw new ArgumentNullException("pDataProperty");

            // Only other lookups that are included in generation and valid count, and the first
            // whose TargetDataProperty is the same instance is returned.
            foreach (IBasePropertyTemplate propertyTemplate in DataSourceTemplate.PropertyTemplatesUnOrdered)
            {
                if (propertyTemplate is LookupPropertyTemplate
                    && propertyTemplate != this
                    && propertyTemplate.IsIncludedInGeneration
                    && propertyTemplate.IsValid)
                {
                    LookupPropertyTemplate lookupTpl = propertyTemplate as LookupPropertyTemplate;
                    if (lookupTpl.TargetDataProperty == pDataProperty) 
                        return lookupTpl;
                }
            }
            return null;
        }
        #endregion

        #region Inherited

        public override bool IsSortable
        {
            get { return false; }
        }

        public override bool IsVisible(GwAction pAction)
        {
            // A lookup is never shown for insert or delete actions, whatever the base class
            // decides.
            if (pAction == GwAction.Insert || pAction == GwAction.Delete)
                return false;

            // On update it is hidden when its target column is a primary key and the DisablePK
            // option is on.
            if (pAction == GwAction.Update && TargetDataProperty != null)
                    if (TargetDataProperty.Column.IsPrimaryKey
                        && Options.DisablePK)
                    return false;

            return base.IsVisible(pAction);
        }

        public override bool IsIncludedInGeneration
        {
            get
            {
                // Excluded only when the parent is a data source collection that does not allow
                // EIP; any other parent keeps it included.
                if (ParentTemplate is IDataSourceTemplateCollection)
                {
                    IDataSourceTemplateCollection parent = ParentTemplate as IDataSourceTemplateCollection;
                    if (parent.AllowsEIP == false) 
                        return false;
                }
                return true;
            }
        }

        #endregion

        public override void DataSourceChanged()
        {
            CheckDropDownTemplate();
        }

        private void CheckDropDownTemplate()
        {
            // This method must first be called by ProjectWizard GetReferenced indirectly when
            // For the first time is created the template since Template Wizard generates
            // Both Script and UI automatically.
            
            // If template can not be validated, because it has not a reference to a valid DataSource
            // or because referenced DataSourceTemplate can not be validated, then just exit since
            // DropDownTemplate can only be created if this template is valid.
            if (IsValid == false) return;

            // An existing child dropdown is reused first, so repeated calls do not create
            // duplicates; otherwise the factory creates one under this template and builds its
            // data source from the foreign-key reference.
            _dropDownTpl = GetDropDownTemplate();
            if (_dropDownTpl == null)
            {
                _dropDownTpl = (DropDownTemplate)TemplateFactory.Current.Create(typeof(DropDownTemplate), this);
                _dropDownTpl.CreateDataSource(DataProperty as DataPropertyObjectReference, DataProperty);
            }
            // Order matters: AutoCalculatedOptions writes into _dropDownTpl, and ValidatorsCheck
            // throws if it is still null.
            AutoCalculatedOptions();
            ValidatorsCheck();
        }

        private void ValidatorsCheck()
        {
            if (_dropDownTpl == null)
                throw new Exception("dropDownTpl is null");

            if (_dropDownTpl.PrimaryControl == null)
                return;

            if (TargetDataProperty == null)
                return;

            Column column = TargetDataProperty.Column;
            if (column == null)
                throw new Exception("_column is null");

            // With repository validators on, the column's validations are attached to the
            // dropdown's inner control; with them off, existing validators are removed.
            if (Options.UseDbRepositoryValidators)
            {
                if (column.Validations.Count > 0)
                    ValidatorsCreate(column, _dropDownTpl.PrimaryControl.InnerControl);
            }
            else
                ValidatorsDelete(true, false);

        }

        private DropDownTemplate GetDropDownTemplate()
        {
            // Returns the first DropDownTemplate among the children, or null.
            foreach (BaseTemplate template in TemplatesUnOrdered)
                if (template is DropDownTemplate) return template as DropDownTemplate;

            return null;
        }


        protected override void InitializeControls(PropertyAction pAction, Column pColumn, bool pShowPrompt)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");

            // This template does not have its own controls...
            // We calculate the Primary Control in order to use this control in the OnInit method.

            DropDownTemplate.PrimaryControl.ParentControl = DataSourceTemplate.PrimaryControl;

            if (pAction == PropertyAction.Edit 
                && Options.LookupTechnique == LookupPropertyTemplateSymbols.LookupTechniqueEnum.DropDown)
            {
                // Order -1 is replaced with a default (25 for the dropdown, 10 for the prompt
                // label below), so an order that was set explicitly is kept.
                if (DropDownTemplate.PrimaryControl.Order == -1) 
                    DropDownTemplate.PrimaryControl.Order = 25;

                DropDownTemplate.PrimaryControl.PositionKey = GetDotNetTemplatePosition(pAction).ToString();
            }

            if (pShowPrompt)
            {
                ControlInfo ciLabel = CreateControl(typeof(Label), pColumn.Name + "Prompt", "Prompt", DotNetFieldTemplate.Position.ToString());
                    
                if (ciLabel.Order == -1) ciLabel.Order = 10;

                var label = (Label)ciLabel.InnerControl;
                label.Text = CalculateTitle();
                label.ToolTip = pColumn.HelpInfo.ToolTip;
            }
        }

        public override bool GenEditTemplate
        {
            get { return true; }
        }

        protected override void PreGenerate()
        {
            // The dropdown and its options are recalculated before base.PreGenerate so that base
            // preparation sees current values.
            if (IsIncludedInGeneration)
            {
                CheckDropDownTemplate();

                if (_dropDownTpl != null)
                    AutoCalculatedOptions();
            }

            base.PreGenerate();

            if (!IsValid) return;

            if (IsIncludedInGeneration)
            {
                // Two-way binding is used only when a target property exists, because
                // EvalExpression throws for two-way multi-level paths.
                if (TargetDataProperty != null)
                    SetDataBinding("SelectedValue", DropDownTemplate.PrimaryControl.InnerControl, true);
                else
                    SetDataBinding("SelectedValue", DropDownTemplate.PrimaryControl.InnerControl, false);
            }
        }

        /// <summary>
        /// Example: with related properties [A, B] and source list [a, b], the target is B. When A
        /// is another lookup's target, the loop pairs by index and stops at B with source b, so the
        /// lookup is nested. When A is not, the source becomes the referenced object's VirtualPk,
        /// the target is cleared and the lookup is not nested. A single related property gives
        /// source a with no nesting.
        /// </summary>
        private void AutoCalculatedOptions()
        {
            // Reset before the early return, so the flag is false even when there is no object
            // reference.
            _dropDownTpl.Options.DataValueFieldIsAutoCalculated = false;

            if (DataObjectReference == null)
                return;

            List<IDataProperty> nestedLookups = UIItem.Project.DbProject.GetRelatedProperties(DataObjectReference, true);
            if (nestedLookups.Count < 1)
                throw new Exception("The Foreign Key Property can not be found");

            List<IDataProperty> targetLooksups = UIItem.Project.DbProject.GetRelatedProperties(DataObjectReference, false);
            if (targetLooksups.Count < 1)
                throw new Exception("The Foreign Key Property (source) can not be found");

                                                                 
            // When inside an EIP DataSource, you cannot use /*ClassName*/.ID because its not implemented
            // If EIP.SourceDataObjectsDictio does not include that DOB, you get a comipler exception, so
            // in that special case we use directly the FK: EgCountry_ID in EgCityEIP.
            
            _targetProperty = nestedLookups[nestedLookups.Count - 1];
            if (nestedLookups.Count <= 1)
            {
                Options.IsNestedLookup = false;
                _sourceProperty = targetLooksups[0];
            }
            else
            {
                Options.IsNestedLookup = true;
                _sourceProperty = targetLooksups[0];
                for (int i = 0; i < nestedLookups.Count; i++)
                {
                    IDataProperty iProp = nestedLookups[i];
                    // The two lists are read at the same index, so each related property is paired
                    // with the source entry at its position.
                    _sourceProperty = targetLooksups[i];
                    if (iProp == _targetProperty)
                        break;
                    if (!IsPropertyAnotherLookup(iProp))
                    {
                        Options.IsNestedLookup = false;
                        _sourceProperty = DataObjectReference.ReferencedObject.SimpleProperties["VirtualPk"];
                        _targetProperty = null;
                        break;
                    }
                }
            }
            // The DataValueField always ends up as the chosen source property, and a null result
            // aborts generation with an exception.
            _dropDownTpl.Options.DataValueField = _sourceProperty;

            if (_dropDownTpl.Options.DataValueField == null)
                throw new Exception("Error calculating the DataValue!");
        }


        protected override string EvalExpression(Control pControl, bool pTwoWayBinding, bool pIgnoreFormatMask)
        {
            if (pControl == null)
                throw new ArgumentNullException("pControl");

            // Example: a target named CountryId with two-way binding gives Bind around the quoted
            // name, or Eval for one-way. Without a target, the path is DataProperty name plus "."
            // plus source name, and only Eval is allowed.
            string wrapper = (pTwoWayBinding) ? "Bind" : "Eval";

            string param;
            if (TargetDataProperty != null)
                param = Utils.Quote(TargetDataProperty.Name);
            else
            {
                param = Utils.Quote(DataProperty.Name + "." + SourceDataProperty.Name);
                if (pTwoWayBinding)
                    throw new Exception("Template Error: Multi-Level expressions are not supported in Bind , so call the method with false in pTwoWayBinding");
            }
            string expression = string.Format("{0}({1})", wrapper, param);
            return expression;
        }

        protected override void Generate()
        {
            // LookupPropertyTemplate only uses two attributes of base: LabelSuffix (to disable suffix)
            // and LabelTextValue, remaining ignored.

            if (!IsValid) return;

            base.Generate();

            // Nested lookups add equality filters to the dropdown tied to the earlier levels of
            // the chain.
            if (Options.IsNestedLookup)
            {
                // If _nestedLookup , then generate at RefreshXXX method the code that enables/disables the control.
                GenNestedLookupFilter();
            }


            // Existing items are cleared and a single null item is added, whose value is the
            // target property's null representation, or a placeholder when there is no target.
            if (DropDownTemplate.Options.AddNullOption)
            {
                var listControl = DropDownTemplate.PrimaryControl.InnerControl as DropDownList;
                listControl.Items.Clear();
                string repl = "$$$ReplaceMeByNull$$$";
                if (TargetDataProperty != null)
                    repl = Utils.GetNullValue(TargetDataProperty);
                
                ListItem li = new ListItem(DropDownTemplate.Options.AddNullOptionText, repl);
                listControl.Items.Add(li);

            }
            
            #region Refreshing Lookup Object.

            // Lookup Refreshing must be just after the assignment of the SelectedValue of the DropDown.
            // But since the codeBlock where lookup generates is shared for AtOnInit and AtRow, are 
            // Two different code blocks, we don't known which DataSourceProperty we hav
            // (maybe LookupPopertyTemplate does not belongs to the DataProperties of current DataSourceTemplate).
            
            if (Options.Refresh && DataSourceTemplate.IsCollection == false && DataSourceTemplate.IsReadOnly == false)
            {
                CodeBlock cb = DataSourceTemplate.AtRefresh;
                cb.LineBreak();
                cb.AddComment("Lookup Template : Move Selected Object to the current BO.");
                cb.Add("{0}.{1} = {2};", DataSourceTemplate.BOPropertyName, Name, DropDownTemplate.BOProperty.Name);
                cb.LineBreak();
            }
            #endregion
        }

        /// <summary>
        /// Related properties are processed in order, each as a (target, source) pair, until the
        /// lookup's own target is reached. Every earlier pair produces an equality filter that is
        /// applied even when its value is null, and the filter is passed to
        /// DropDownTemplate.GenFilter. The temporary root symbol only serves as the filters'
        /// parent.
        /// </summary>
        private void GenNestedLookupFilter()
        {
            Symbol root = new Symbol("tmp");

            IEnumerable<KeyValuePair<IDataProperty, IDataProperty>> analyzedProperties = UIItem.Project.DbProject.GetRelatedProperties(DataObjectReference);

            foreach (KeyValuePair<IDataProperty, IDataProperty> iProp in analyzedProperties)
            {
                IDataProperty targetProp = iProp.Key;
                IDataProperty sourceProp = iProp.Value;

                if (targetProp == TargetDataProperty)
                    break;
                
                DataSourceTemplateSymbols.FiltersItem filter = new DataSourceTemplateSymbols.FiltersItem();
                // A new Guid makes each generated filter's index unique.
                filter.Index = Guid.NewGuid().ToString();
                filter.Parent = root;


                filter.FilterType = DataSourceTemplateSymbols.FiltersItem.FilterTypeEnum.Simple;
                filter.SearchType = DataSourceTemplateSymbols.FiltersItem.SearchTypeEnum.Equals;
                filter.SetParentCollection(DropDownTemplate.Options.Filters);
                filter.FilterApplyIfNull = true;
                filter.FilterName = "AutoNestedFilter_" + targetProp.Name;
                // Example: BOPropertyName City and targetProp CountryId give the value
                // "@City.CountryId" and the name "AutoNestedFilter_CountryId".
                filter.FilterValue = "@" + DataSourceTemplate.BOPropertyName + "." + targetProp.Name;
                filter.FilterProperty = sourceProp;

                if (filter.FilterProperty == null) throw new Exception("Setter did not work");

                DropDownTemplate.GenFilter(filter);
            }
            
        }

        public override ReferenceInfoCollection GetReferenced()
        {
            ReferenceInfoCollection refs = base.GetReferenced();

            // Reading DropDownTemplate may run CheckDropDownTemplate and create the nested
            // dropdown as a side effect.
            if (DropDownTemplate != null)
            {
                // Tipo DataSource-DataSource. Hay dependencia de que DropDownTemplate este totalmente disponible para poder generar el script de LookupProperty.
                ReferenceInfo refInfo = new ReferenceInfo(true);
                refInfo.Description = "Using Dropdown as nested template.";
                refs.Add(new EntityReferenceInfo(this, DropDownTemplate, refInfo));
            }
                

            return refs;
        }
    }
}
