/*
 * Supplies a property template with no data binding, whose grid column is built only from the
 * controls placed in its item. Its TemplateField takes the header from the calculated title and
 * adds a read-only item template, plus an edit template when editing is enabled, using the base
 * class's control selection. Sorting is possible only through a sort expression entered by hand;
 * the automatic mode is rejected. Inclusion in generation and editability both come from the
 * symbol options.
 */
using System;
using EldaLio.Framework.Templates;
using EldaLio.Framework;
using System.Web.UI.WebControls;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Wizard;
using EldaLio.Framework.Wizard.Util;
using EldaLio.Framework.Prg;
using EldaLio.Framework.Helpers;
using EldaLio.Framework.Ide;
using EldaLio.Framework.Prj;
using EldaLio.Framework.DbSchema;
using EldaLio.Framework.Properties;
using EldaLio.Framework.Services;
using EldaLio.Utils.SystemCore;
using EldaLio.Framework.Db.Sql;
using EldaLio.Framework.DbProvider;
using EldaLio.Framework.Services.Caching;
using EldaLio.Framework.Services.Logging;
using System.Web.UI;
using EldaLio.Framework.Db;
using EldaLio.Framework.DbSchema.Serializers;
using EldaLio.Framework.Reports;
using EldaLio.Framework.XEngine;
using EldaLio.Framework.Templates.Validation;


namespace EldaLio.Templates.AspNet
{
    [TemplateAttribute("Empty Property", "UnBound Property Template", "UnBound",
        SingleInstance = false,
        SymbolObjectType = typeof(PropertyTemplateSymbols),
        ParentTemplate = typeof(IActionContainerTemplate),
        DataEntityType = DataEntityType.None)]
    public class EmptyPropertyTemplate : PropertyTemplate
    {
        public EmptyPropertyTemplate()
        {

        }

        public EmptyPropertyTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }

        protected override ISymbolObject CreateSymbolObject()
        {
            return new PropertyTemplateSymbols(Symbols, (PropertyTemplate)this);
        }

        public new PropertyTemplateSymbols Options
        {
            get
            {
                return SymbolsObject as PropertyTemplateSymbols;
            }
        }

        public override string GetSortingExpression()
        {
	        // Only a manually entered expression is accepted: in auto-calculated mode this throws,
	        // so callers check IsSortable first, as GetTemplateField does.
	        if (Options.SortingExpressionIsAutoCalculated)
                throw new ArgumentNullException("This Template only allows to define a sorting if you manually customize it.");

            return Options.SortingExpression;
        }

        public override bool IsSortable
        {
            get 
            {
                // True only when the expression is manual and non-empty; auto-calculated mode or a
                // blank manual expression gives false.
                if (!Options.SortingExpressionIsAutoCalculated && !string.IsNullOrEmpty(Options.SortingExpression))
                    return true;

                return false;
            }
        }
        public override bool IsBounded
        {
            get { return false; }
        }

        public override TemplateField TemplateField
        {
            get
            {
                // Insert generation is passed as false, so whether an edit template is built
                // depends on GenEditTemplate alone.
                TemplateField result = GetTemplateField(DataSourceTemplate.ShowPrompt, 
                    GenEditTemplate, false);
                return result;
            }
        }
        
        private TemplateField GetTemplateField(bool pShowPrompt, bool pGenEditTemplate,
            bool GenInsertTemplate )
        {
            // Null when the options exclude the property from generation, so no column is produced
            // for it.
            if (!HasTemplateField)
                return null;

            TemplateField result = new TemplateField();
            result.HeaderText = CalculateTitle();

            result.ItemTemplate = GetTemplate(PropertyAction.ShowReadonly, pShowPrompt);

            if (pGenEditTemplate || GenInsertTemplate)
                result.EditItemTemplate = GetTemplate(PropertyAction.EditAble, pShowPrompt);

            // The IsSortable guard ensures GetSortingExpression is only reached with a manual,
            // non-empty expression, so it never throws here.
            if (IsSortable)
                result.SortExpression = GetSortingExpression();

            return result;
        }
        public override bool GenEditTemplate
        {
            get
            {
                // Editing is offered only if the parent data source allows change or insert; past
                // that gate the IsEditable option decides.
                if (!DataSourceTemplate.AllowChange && !DataSourceTemplate.AllowInsert)
                    return false;

                return Options.IsEditable;
            }
        }

        /// <summary>
        /// Nothing to prepare: controls are taken as they already stand in the item.
        /// </summary>
        public override void InitializeControls(PropertyAction pViewPropertyAction,
            bool pShowPrompt)
        {
            
        }

        public override bool HasTemplateField
        {
            get
            {
                return Options.IsIncludedInGeneration;
            }
        }
    }
}
