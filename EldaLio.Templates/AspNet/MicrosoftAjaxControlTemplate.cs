/*
 * Sets up the ASP.NET AJAX plumbing for one page: a ScriptManager, plus an UpdatePanel into which
 * the page's GridView, DetailsView and FormView controls are moved. It depends on a
 * MicrosoftAjaxItemTemplate on the same item, which it checks for at construction and lists as a
 * reference. CreateControls builds the two controls and re-parents the data controls. Delete
 * undoes that re-parenting, when the item is in normal status, by returning those controls to the
 * panel's parent. UpdatePanel creation is routed to UpdatePanelControl, which wraps the panel's
 * content in ContentTemplate tags.
 */
using System;
using EldaLio.Framework;
using EldaLio.Framework.Base;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Xml;
using EldaLio.Framework.Prj;
using EldaLio.Framework.DBRepository.DotNet;
using EldaLio.Framework.DBRepository;

using System.Xml.Serialization;
using System.CodeDom.Compiler;

using System.Web.UI.WebControls;
using System.Web.UI;
using AjaxControlToolkit;

namespace EldaLio.Templates.AspNet
{
    [Serializable]
    [TemplateAttribute("MicrosoftAjaxControlTemplate",
           "Microsoft Ajax Control Template for ASP.NET Project",
           "Microsoft Ajax Control Template",
           ParentTemplate = typeof(AspxPageTemplate),
           SymbolObjectType=typeof(MicrosoftAjaxControlTemplateSymbols),
           SingleInstance=true)]
    public class MicrosoftAjaxControlTemplate : ControlTemplate
    {
        private ControlInfo _scriptManagerControl;
        private ControlInfo _updatePanelControl;
        /// <summary>
        /// Guards CreateControls against re-entry; it is cleared in the finally block, so a later
        /// call can run even after an exception.
        /// </summary>
        private Boolean _creating = false;
        
        public MicrosoftAjaxControlTemplate()
            : base()
        {

        }

        /// <summary>
        /// Throws if the item has no MicrosoftAjaxItemTemplate yet, so that template must be
        /// created before this one.
        /// </summary>
        public MicrosoftAjaxControlTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
            // Check that extension template exists
            GetItemExtensionTemplate();
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new MicrosoftAjaxControlTemplateSymbols(this.Symbols, this);
        }

        /// <summary>
        /// Skips generation for an invalid template or an invalid item.
        /// </summary>
        protected override void Generate()
        {
            if (!this.IsValid)
                return;
            if (!this.Item.IsValid)
                return;
            base.Generate();
        }

        protected override void CreateControls()
        {
            if (_creating)
                throw new Exception("cannot be called twice");
            _creating = true;

            try
            {
                base.CreateControls();

                // Master pages get no ScriptManager or UpdatePanel from this template; only the
                // base controls are created for them.
                if (Item.ItemTemplate is AspxMasterPageTemplate)
                    return;

                // Only zero or two controls are accepted at this point; after the ScriptManager
                // and UpdatePanel are created, exactly two must exist.
                if (this.Controls.Count == 1 ||
                    this.Controls.Count > 2)
                    throw new Exception("integrity exception");

                // Create the ScriptManager
                _scriptManagerControl = base.CreateControl(typeof(ScriptManager), "scriptManager");
                // Order 0 places the ScriptManager first, ahead of the panel and its contents.
                _scriptManagerControl.Order = 0;

                // Create the UpdatePanel and move GridView and DetailsView controls into it
                _updatePanelControl = base.CreateControl(typeof(UpdatePanel), "MicrosoftAjaxItemUpdatePanel");

                if (this.Controls.Count != 2)
                    throw new Exception("integrity exception");

                // An Order of -1 marks the panel as not yet placed, so it takes the position of
                // the first data control found; for example, a GridView at order 3 gives the panel
                // order 3. With no data control, the panel falls back to the ScriptManager's order
                // plus one, which is 1.
                foreach (ControlInfo childControl in (this.Item as UIItem).Controls)
                {
                    if ((childControl.InnerControl is GridView) ||
                        (childControl.InnerControl is DetailsView) ||
                        (childControl.InnerControl is FormView))
                    {
                        // Set the order of the update panel the to the child (if hasn't been set yet)
                        if (_updatePanelControl.Order == -1)
                            _updatePanelControl.Order = childControl.Order;

                        // Move the GrifView, DetailsView or FormView into the UpdatePanel by changing the
                        // ParentControl of the Control
                        childControl.ParentControl = _updatePanelControl;
                    }                
                }

                // Set the order of the Update Panel to the item right after the ScriptManager
                if (_updatePanelControl.Order == -1)
                    _updatePanelControl.Order = _scriptManagerControl.Order + 1;

                return;
            }
            finally
            {
                _creating = false;
            }
        }

        public MicrosoftAjaxControlTemplateSymbols Options
        {
            get
            {
                return this.SymbolsObject as MicrosoftAjaxControlTemplateSymbols;
            }
        }

        /// <summary>
        /// Requests for an UpdatePanel produce an UpdatePanelControl, which adds the
        /// ContentTemplate tags, and the name suggestion is not passed to it. All other types go to
        /// the base factory.
        /// </summary>
        protected override ControlInfo CreateControlInternal(Type pControlType, string pControlNameSuggestion, string pControlKey)
        {
            if (pControlType.Equals(typeof(UpdatePanel)))
            {
                return new UpdatePanelControl(this, pControlKey);
            }
            return base.CreateControlInternal(pControlType, pControlNameSuggestion, pControlKey);
        }

        /// <summary>
        /// Adds a reference to the item's MicrosoftAjaxItemTemplate, throwing if that template is
        /// no longer there.
        /// </summary>
        public override ReferenceInfoCollection GetReferenced()
        {
            ReferenceInfoCollection refs = base.GetReferenced();

            MicrosoftAjaxItemTemplate templt = GetItemExtensionTemplate();

            EntityReferenceInfo extTemplate = new EntityReferenceInfo(
                this,
                templt,
                new ReferenceInfo(true));

            refs.Add(extTemplate);
            return refs;
        }

        /// <summary>
        /// Returns the first MicrosoftAjaxItemTemplate among the item's templates and throws when
        /// there is none.
        /// </summary>
        private MicrosoftAjaxItemTemplate GetItemExtensionTemplate()
        {
            foreach (BaseTemplate template in this.Item.Templates)
            {
                if (template is MicrosoftAjaxItemTemplate)
                {
                    return (MicrosoftAjaxItemTemplate)template;
                }
            }
            throw new Exception("MicrosoftAjaxItemTemplate template not found, the Extension Template is required.");
        }

        /// <summary>
        /// Children are restored only while the item is in normal status, and this happens before
        /// the base deletion runs.
        /// </summary>
        public override void Delete()
        {
            if (this.Item.EntityStatus == EntityStatus.Normal)
            {
                ResetControlParents();
            }
            base.Delete();
        }

        /// <summary>
        /// Each control inside the panel takes the panel's parent, parent ID and order, which
        /// undoes the move made in CreateControls. Nothing happens when this instance never created
        /// the panel or has no options object.
        /// </summary>
        private void ResetControlParents()
        {
            if (this.Item.EntityStatus!=EntityStatus.Normal)
                throw new Exception("This should only be called when the Item is in normal status");

            if (this.Options != null && 
                _updatePanelControl != null &&
                _updatePanelControl.AllChildControls != null)
            {
                foreach (ControlInfo childControl in _updatePanelControl.AllChildControls)
                {
                    // Reset all controls to their original parent
                    childControl.ParentControl = _updatePanelControl.ParentControl;
                    childControl.ParentControlID = _updatePanelControl.ParentControlID;
                    childControl.Order = _updatePanelControl.Order;   
                }
            }
        }

        /// <summary>
        /// Drops the references to the two created controls after base disposal.
        /// </summary>
        protected override void Disposing()
        {
            base.Disposing();
            if (_scriptManagerControl != null)
                _scriptManagerControl = null;
            if (_updatePanelControl != null)
                _updatePanelControl = null;
        }

        /// <summary>
        /// Allowed only under an AspxPageTemplate in a project that has the global
        /// MicrosoftAjaxTemplate.
        /// </summary>
        public static Boolean IsValidContext(BaseTemplate pTemplate)
        {
            if (pTemplate == null)
                return false;

            AspxPageTemplate aspxTemplate = pTemplate as AspxPageTemplate;
            if (aspxTemplate == null)
                return false;

            Boolean hasMicrosoftAjaxExtension = (pTemplate.Project.Templates.FindByType(typeof(MicrosoftAjaxTemplate)) != null);
            if (!hasMicrosoftAjaxExtension)
                return false;
            
            return true;
        }
    }
}
