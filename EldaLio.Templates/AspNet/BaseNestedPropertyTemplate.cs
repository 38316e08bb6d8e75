/*
 * Base for nested property templates: it looks for its data source among the templates in its own
 * TemplatesUnOrdered collection, and it always reports itself as not sortable.
 */
using System.CodeDom;
using System.CodeDom.Compiler;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Database;
using EldaLio.Framework.Database.Schema;
using EldaLio.Framework.Prj;
using EldaLio.Templates.Utils;

namespace EldaLio.Templates.AspNet
{
    public abstract class BaseNestedPropertyTemplate : BoundPropertyTemplate, INestedPropertyTemplate
	{
		public BaseNestedPropertyTemplate() : base() { }
		public BaseNestedPropertyTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate) { }

        /*
         * The Template that the Control is Bounded to
         * */
        public IDataSourceTemplate NestedDataSourceTemplate
        {
            get
            {
				// Returns the first template in this collection that implements
				// IDataSourceTemplate. When there is no such template, or the collection is empty,
				// the result is null.
				foreach (BaseTemplate t in this.TemplatesUnOrdered)
				{
					if (t is IDataSourceTemplate)
						return t as IDataSourceTemplate;
				}

				return null;
            }
        }

        public override bool IsSortable
        {
            get { return false; }
        }
	}
}
