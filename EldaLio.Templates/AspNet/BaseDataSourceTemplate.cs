using System;
using System.ComponentModel;
using EldaLio.Framework;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using System.Web.UI.WebControls;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Helpers;
namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Base class for BaseTemplates that will also need to generate methods to retrieve or change value, 
    /// namely are PropertyTemplates and ReferenceTemplates.
    /// The base interface descibes the required interface for genalizing retrieving and changing the value 
    /// of either a single or a multiple attribute.
    /// The interface is defined on the root entityBaseTemplate.
    /// When a concrete template defines a new interface field (like a reference template can add a foreign 
    /// key) it must redefine its own interface.
    /// </summary>
    public abstract class BaseDataSourceTemplate : ControlTemplate, IDataSourceTemplate
    {
        public BaseDataSourceTemplate()
        {

        }

        public BaseDataSourceTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate)
        {

        }

        #region public properties
        public new BasePageTemplate PageTemplate { get { return (BasePageTemplate)base.PageTemplate; } }

        /// <summary>
        /// In this project all templates are template containers 
        /// (can have siblings of the same type).
        /// This correspodence must be changed in a template by template basis,
        /// it's not a general rule
        /// </summary>
        public virtual bool IsTemplateContainer
        {
            get { return true; }
        }

        public bool IsNested
        {
            get
            {
                if (ParentTemplate == null)
                    return false;
                else
                    return ParentTemplate is INestedPropertyTemplate;
            }
        }

        public override bool IsIncludedInGeneration
        {
            get
            {
                if (IsNested)
                    return ParentTemplate.IsIncludedInGeneration;
                else
                    return base.IsIncludedInGeneration;
            }
        }


        public abstract KeyRequirement KeyRequirement { get; }

        public virtual bool EnableDataSourceConfiguration
        {
            get { return true; }
        }

        /// <summary>
        /// The datasource this template is bound to in its item
        /// </summary>
        public DataSource DataSource
        {
            get
            {
                if (UIItem == null)
                    return null;

                return UIItem.GetDataSource(this);
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// When a datasource is changed this method is called to update the values of the properties
        /// </summary>
        public virtual void DataSourceChanged()
        {

        }

        /// <summary>
        /// Helper method to get a propertyaction from a GwAction
        /// </summary>
        /// <param name="pAction"></param>
        /// <returns></returns>
        public static PropertyAction GetPropertyAction(GwAction pAction)
        {
            switch (pAction)
            {
                case GwAction.View:
                case GwAction.Details:
                    return PropertyAction.ShowReadonly;
                case GwAction.Change:
                case GwAction.Edit:
                case GwAction.Update:
                    return PropertyAction.EditAble;
                case GwAction.Insert:
                    return PropertyAction.EditAble;
                case GwAction.Delete:
                case GwAction.DeleteConfirm:
                    return PropertyAction.ShowReadonly;
                case GwAction.SearchItem:
                    return PropertyAction.ShowReadonly;
                case GwAction.SearchParameters:
                    return PropertyAction.ShowReadonly;
                default:
                    throw new NotImplementedException("Unknown Action = " + pAction);
            }
        }

        public override ReferenceInfoCollection GetReferenced()
        {
            ReferenceInfoCollection result = base.GetReferenced();


            if (DataSource == null)
                return result;

            IDataEntity referencedObject = DataSource.GetDataEntity(this);

            if (referencedObject == null)
                return result;

            IDataProperty property = referencedObject as IDataProperty;
            if (property != null && property.IsVirtual)
                return result;

            UIProject project = Project as UIProject;
            IEntity dataEntity = project.DbProject.DbRepository.FindEntity(referencedObject.ID);
            if (dataEntity == null) throw new Exception("Entity not found");
            result.Add(new EntityReferenceInfo(this, dataEntity, new ReferenceInfo(true)));
            result.Add(new EntityReferenceInfo(this, referencedObject.Template, new ReferenceInfo(true)));

            return result;
        }

        /// <summary>
        /// Create a datasource to be used this property template. To be used 
        /// by the designer when associating datasource to property.
        /// </summary>
        /// <param name="pDataObject">Select a dataObject. It can be either a persisent object or as collection. which are members in the DataSource tree</param>
        /// <returns>A new DataSource.</returns>
        public DataSource CreateDataSource(DataObject pDataObject)
        {
            if (Item == null) throw new ArgumentNullException("The template must be already added to an item");
            if (pDataObject == null) throw new ArgumentNullException("pDataObject");

            DataSource ds = new DataSource(pDataObject, true, Item as UIItem);

            ds.SetTemplate(new string[] { pDataObject.Name }, this);

            return ds;
        }

        #endregion

        #region Duplicate

        protected override void PreDuplicateInitialize(BaseTemplate pNewTemplate,DuplicationContext pDuplicationContext)
        {
            if (pNewTemplate == null) throw new ArgumentNullException("pNewTemplate");
            if (pDuplicationContext == null) throw new ArgumentNullException("pDuplicationContext");

            BaseDataSourceTemplate newPropTemplate = (BaseDataSourceTemplate)(object)pNewTemplate;

            //if we are duplication to another item
            if (DataSource != null && pNewTemplate.Item != Item)
            {
                UIItem copyItem = pNewTemplate.Item as UIItem;

                DataSource ds;
                //if I'm the owner of the datasource i add a new datasource to the new item
                if (DataSource.Template == this)
                {
                    ds = copyItem.CreateDataSource(DataSource.RootObject, DataSource.RootAsCollection);
                    ds.Name = DataSource.Name;
                }
                else //if I"m not the onwer of the datasource i may belong to some tree
                {
                    //if the owner of the datasource is in some tree the we add to all the trees
                    if (DataSource.ReferencedTemplates.Contains(Owner))
                    {
                        //it's important our owner is a datasourcetemplate because we need to touch the datasource
                        IDataSourceTemplate ownerDataSourceTemplate = newPropTemplate.Owner as IDataSourceTemplate;
                        if (ownerDataSourceTemplate == null) throw new Exception("expected datasourcetemplate");

                        ds = ownerDataSourceTemplate.DataSource;
                    }
                    else//nowhere
                    {
                        throw new NotSupportedException();
                    }
                }


                ds.NotifyChanges = false;
                //we call it because here we really need it, after all we get this path from the old datasource
                //and we need to create the new datasource to point to the new tree
                ds.SetTemplate(DataSource.FindTemplatePath(this).Split('.'), newPropTemplate);
                ds.NotifyChanges = true;
            }
            else
            {
                //changing all the paths
                DataSource ds = DataSource;
                if (ds != null)
                {
                    string templatePath = ds.FindTemplatePath(this);
                    ds.SetTemplate(templatePath.Split('.'), newPropTemplate);
                }
            }
        }
        #endregion

    }

}
