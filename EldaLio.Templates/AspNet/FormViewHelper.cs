/*
 * Builds the ASP.NET FormView that is the primary control of a FormTemplate and fills its item and
 * edit templates with generated control markup. The constructor places the FormView in the
 * template's controls as the primary control. ConfigureForm then sets caption, paging and data
 * binding, and CreateFormFields builds the read-only item template and, for writable forms, the
 * edit template. Both template builders and GetCodeBlock share one path: filter the property
 * templates, gather their controls for a PropertyAction plus the custom controls placed in the
 * matching template, sort them and convert each into a CodeBlock. The table-layout check runs at
 * most once per action.
 */
using System;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Represents the form we generate for record details purpouses
    /// </summary>
    public class FormViewHelper : IFormHelper
    {

        #region Fields
        /// <summary>
        /// Template that owns this helper; it supplies the options, data source, property templates
        /// and control collection used throughout.
        /// </summary>
        private FormTemplate _formTemplate;
        /// <summary>
        /// Wrapper around the FormView; created once in CreateFormControl and reused by every later
        /// call.
        /// </summary>
        private ControlInfo _formInfo;
        /// <summary>
        /// Actions for which CheckIfTableWrapperMustBeApplied has finished; only the presence of a
        /// key is checked, and the stored value is always false.
        /// </summary>
        System.Collections.Generic.Dictionary<PropertyAction, bool> _ShouldCheckForTableWrapper = new System.Collections.Generic.Dictionary<PropertyAction, bool>();
        #endregion

        #region Methods
        /// <summary>
        /// Constructor. Create instance of FormViewHelper object using FormTemplate instance.
        /// </summary>
        /// <param name="pFormTemplate">instance of FormTemplate class</param>
        public FormViewHelper(FormTemplate pFormTemplate)
        {
            if (pFormTemplate == null) throw new ArgumentNullException("pFormTemplate");
            _formTemplate = pFormTemplate;
            // Runs here so the FormView is already registered as the primary control before any
            // member reads Form, which casts _formInfo's inner control.
            this.CreateFormControl();
        }

        #endregion
        #region Properties
        public bool ShowPrompt
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Same FormView as the private Form property, read through _formInfo, which the
        /// constructor fills.
        /// </summary>
        public System.Web.UI.WebControls.WebControl FormControl
        {
            get { return Form; }
        }
        #endregion


        #region IFormHelper Members
        /// <summary>
        /// Get the Template of the Form.
        /// </summary>
        public FormTemplateSymbols.FormTypeEnum FormType
        {
            get
            {
                return FormTemplateSymbols.FormTypeEnum.FormView;
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Shortcut to the Form template Options
        /// </summary>
        private FormTemplateSymbols Options
        {
            get { return _formTemplate.Options; }
        }
        /// <summary>
        /// Creates the Form and set its Name
        /// </summary>
        /// <returns>The Generated Control</returns>

        public ControlInfo CreateFormControl()
        {
            // Later calls skip creation and only re-establish the FormView's place in the controls
            // collection.
            if (_formInfo == null)
            {
                _formInfo = _formTemplate.CreateControl(typeof(System.Web.UI.WebControls.FormView),"FormView");
            }


            // If another control holds the primary slot, the FormView replaces it; otherwise the
            // FormView is appended only when absent, so a second call adds no duplicate.
            IControlInfo oldPrimary = _formTemplate.PrimaryControl;
            if (oldPrimary != null && oldPrimary != _formInfo)
            {
                _formTemplate.Controls.Replace(oldPrimary, _formInfo);
            }
            else if (!_formTemplate.Controls.Contains(_formInfo))
            {
                _formTemplate.Controls.Add(_formInfo);
            }

            // After the replace or add, the template must report the FormView as its primary
            // control, or generation stops with an exception.
            if (_formTemplate.PrimaryControl != _formInfo)
            {
                throw new Exception("The Replace did not worked correctly");
            }

            // Of the FormView's own properties, only DefaultMode is kept for output; all others
            // are excluded.
            _formInfo.ExcludeAllControlProperties();
            _formInfo.IncludeProperty("DefaultMode");

            return _formInfo;
        }

        /// <summary>
        /// The cast holds because _formInfo was created with typeof(FormView).
        /// </summary>
        private System.Web.UI.WebControls.FormView Form
        {
            get { return (System.Web.UI.WebControls.FormView)_formInfo.InnerControl; }
        }

        /// <summary>
        /// Configure the Form
        /// </summary>

        public virtual void ConfigureForm()
        {
            Form.AllowPaging = false;
            //Its the caption of the Form. By default it is set to the name of the Object but we override it with the Text in the 'Form Title' Symbol
            Form.Caption = Options.FormTitle;

            // Binding is set only when a data source exists: the FormView takes the
            // ObjectDataSource by ID, and its DataKeyNames come from the table's primary key
            // columns.
            if (_formTemplate.DataSource != null)
            {
                Form.DataSourceID = _formTemplate.ObjectDataSource.ID;
                Form.DataKeyNames = _formTemplate.GetDataKeyNames(_formTemplate.DataSource.Table.PrimaryKey);
            }

        }

        #region CreateFormFields and related methods

        /// <summary>
        /// Create the FormFields inside the Form for all the Rules included with InList Type and that are not marked as Special
        /// </summary>
        public void CreateFormFields()
        {
            // Templates can't be built while the project is still loading.
            if (_formTemplate.Project.IsLoading)
                throw new Exception("This method should not be called during project load");

            // The Details template is always built; the Edit template only when the form is not
            // read-only, so a read-only form has no EditItemTemplate.
            Form.ItemTemplate = this.GetTemplatePerAction(PropertyAction.Details);

            if (!_formTemplate.IsReadOnly)
                Form.EditItemTemplate = this.GetTemplatePerAction(PropertyAction.Edit);
        }

        /// <summary>
        /// Instantiates a TemplateBuilder in the FormView and gathers eligible property templates,
        /// keeping those with no controls. It may lay their controls out as a table, then sets the
        /// builder's inner text to the generated source.
        /// </summary>
        protected virtual System.Web.UI.TemplateBuilder GetTemplatePerAction(PropertyAction pAction)
        {
            System.Web.UI.TemplateBuilder tplBuilder = new System.Web.UI.TemplateBuilder();
            tplBuilder.InstantiateIn(Form);

            System.Collections.Generic.List<IBasePropertyTemplate> templates = GetPropertyTemplates(pAction, false);
            // Runs before the controls are converted, so any table layout it applies is part of
            // the source below.
            CheckIfTableWrapperMustBeApplied(templates, pAction);

            CodeBlock block = GetCodeblockForAction(pAction, templates);
            tplBuilder.SetTagInnerText(block.Source);

            return tplBuilder;
        }

        /// <summary>
        /// Works only when the item's file template has files to generate and DesignWithTables is
        /// on. If any non-excluded control has HTML before or after it, no table is built and that
        /// HTML is left alone. Otherwise each property template with controls for the action
        /// becomes one table row.
        /// </summary>
        private void CheckIfTableWrapperMustBeApplied(System.Collections.Generic.List<IBasePropertyTemplate> pPropertyTemplates, PropertyAction pAction)
        {
            if (pPropertyTemplates == null) throw new ArgumentNullException("pPropertyTemplates");
            if (_ShouldCheckForTableWrapper.ContainsKey(pAction)) //Its already done for the Grid. No need to do it again
                return;

            UIItem uiItem = (UIItem)_formTemplate.Item;				

            bool usedByDetailsForm = ((FileTemplate)_formTemplate.Item.ItemTemplate).FilesToGenerate.Count > 0;
            // These early returns leave the action unmarked, so the check repeats on the next call
            // for it.
            if (!usedByDetailsForm)
                return;


            if (Options.DesignWithTables)
            {
                System.Collections.Generic.List<IControlInfo> controls = new System.Collections.Generic.List<IControlInfo>();
                foreach (IBasePropertyTemplate tpl in pPropertyTemplates)
                {
                    controls.AddRange(tpl.GetControlsForAction(pAction));
                }
                bool someoneContainsHTML = false;
                // Example: with three controls, where the second is excluded and the third has
                // HTML after close, the loop skips the second, stops at the third, and no table is
                // built.
                foreach (IControlInfo c in controls)
                {
                    if (!c.Excluded)
                        if (!string.IsNullOrEmpty(uiItem.GetHtmlBeforeOpen(c)) || !string.IsNullOrEmpty(uiItem.GetHtmlAfterClose(c)))
                        {
                            someoneContainsHTML = true;
                            break;
                        }
                }
                if (!someoneContainsHTML)
                {
                    HtmlTableBuilder htmlTable = new HtmlTableBuilder();
                    foreach (IBasePropertyTemplate tpl in pPropertyTemplates)
                    {
                        System.Collections.Generic.List<IControlInfo> ctlForAction = tpl.GetControlsForAction(pAction);
                        // Templates with no controls for this action add no row.
                        if (ctlForAction.Count > 0) htmlTable.AddRow(ctlForAction);
                    }

                    htmlTable.ApplyHtml();
                }
            }

            // Marks the action as handled whether or not a table was built.
            _ShouldCheckForTableWrapper[pAction] = false;
        }



        /// <summary>
        /// Copies the property templates and removes action templates, those not included in
        /// generation and invalid ones. With pExcludeTplWithNoControls it also drops those with no
        /// controls for the action. Walking backwards keeps RemoveAt from shifting entries not yet
        /// visited.
        /// </summary>
        private System.Collections.Generic.List<IBasePropertyTemplate> GetPropertyTemplates(PropertyAction pAction, bool pExcludeTplWithNoControls)
        {
            System.Collections.Generic.List<IBasePropertyTemplate> templates = new System.Collections.Generic.List<IBasePropertyTemplate>(_formTemplate.PropertyTemplates);

            for (int i = templates.Count - 1; i >= 0; i--)
            {
                IBasePropertyTemplate tpl = templates[i];

                if (tpl is IActionTemplate ||
                    !tpl.IsIncludedInGeneration ||
                    !tpl.IsValid ||
                    ((pExcludeTplWithNoControls) && tpl.GetControlsForAction(pAction).Count == 0))
                {
                    templates.RemoveAt(i);
                }

            }

            return templates;
        }

        /// <summary>
        /// Adds custom controls whose parent is the primary control and whose PositionKey equals
        /// the template position's name, for example "EditItemTemplate" for Edit. The list is then
        /// sorted with ControlInfoOrderComparer, and each converted control is added to the block,
        /// skipping null results.
        /// </summary>
        private CodeBlock GetCodeblockForAction(PropertyAction pAction, System.Collections.Generic.List<IBasePropertyTemplate> pPropertyTemplates)
        {
            if (pPropertyTemplates == null) throw new ArgumentNullException("pPropertyTemplates");
            System.Collections.Generic.List<IControlInfo> fieldControls = new System.Collections.Generic.List<IControlInfo>();
            // The foreach casts each entry to PropertyTemplate, so every item in the list must be
            // one.
            foreach (PropertyTemplate tpl in pPropertyTemplates)
            {
                fieldControls.AddRange(tpl.GetControlsForAction(pAction));
            }

            IItemControlTemplate itemTemplate = (IItemControlTemplate)_formTemplate.UIItem.ItemTemplate;


            DotNetFieldTemplate dotNetTemplate = GetDotNetTemplatePosition(pAction);
            foreach (IControlInfo c in itemTemplate.CustomControls)
            {
                if (c.ParentControl == _formTemplate.PrimaryControl && dotNetTemplate.ToString() == c.PositionKey)
                {
                    fieldControls.Add(c);
                }
            }
            fieldControls.Sort(new ControlInfoOrderComparer());

            // The block name is the position plus "Controls", for example "ItemTemplateControls"
            // for Details.
            CodeBlock block = new CodeBlock(dotNetTemplate + "Controls", "Controls inside Template");
            foreach (IControlInfo c in fieldControls)
            {
                block.AddIfNotNull(c.Convert());
            }
            return block;
        }
        #endregion

        /// <summary>
        /// Maps Details to ItemTemplate and Edit to EditItemTemplate; any other action throws.
        /// GetAction does the reverse mapping.
        /// </summary>
        public DotNetFieldTemplate GetDotNetTemplatePosition(PropertyAction pPropertyAction)
        {
            switch (pPropertyAction)
            {
                case PropertyAction.Details:
                    return DotNetFieldTemplate.ItemTemplate;
                case PropertyAction.Edit:
                    return DotNetFieldTemplate.EditItemTemplate;
                default:
                    throw new NotImplementedException();
            }
        }

        public virtual void AddTemplateField(System.Web.UI.WebControls.TemplateField pTemplateField)
        {
            if (pTemplateField == null)
            {
                return;
            }

            if (pTemplateField.ItemTemplate != null)
            {
                pTemplateField.ItemTemplate.InstantiateIn(Form);
            }

            throw new NotImplementedException("TODO : Template field !");
        }

        public void PostGenerate()
        {

        }

        #endregion



        #region IFormHelper Members
        /// <summary>
        /// Produces the same control code as the FormView templates, but only for ItemTemplate or
        /// EditItemTemplate. Filters throws ArgumentOutOfRangeException, and other positions throw
        /// NotSupportedException from GetAction. Unlike GetTemplatePerAction, it skips the
        /// table-layout check.
        /// </summary>
        public CodeBlockFragment GetCodeBlock(DotNetFieldTemplate pTemplate)
        {
            if (pTemplate == DotNetFieldTemplate.Filters) throw new ArgumentOutOfRangeException("pTemplate");
            
            PropertyAction action = GetAction(pTemplate);
            System.Collections.Generic.List<IBasePropertyTemplate> templates = GetPropertyTemplates(action, false);

            CodeBlock block = GetCodeblockForAction(action, templates);
            if (block == null)
            {
                throw new Exception("CodeBlock could not be created");
            }
            return new CodeBlockFragment(block);
        }

        private PropertyAction GetAction(DotNetFieldTemplate templatePosition)
        {
            switch (templatePosition)
            {
                case DotNetFieldTemplate.EditItemTemplate:
                    return PropertyAction.Edit;

                case DotNetFieldTemplate.ItemTemplate:
                    return PropertyAction.Details;                    
                
                default:
                    throw new System.NotSupportedException();
            }
        }
        #endregion
    }

}
