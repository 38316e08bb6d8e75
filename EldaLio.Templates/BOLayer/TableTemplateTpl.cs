/*
 * Generates a C# entity class for one database table or view, together with its NHibernate
 * mapping, collection, factory and optional DataSet. A ClassBuilder is created in PreGenerate,
 * filled in Generate, and written out in PostGenerate, which then checks the mapping XML against a
 * configured XSD. Before members are emitted, RelationsInit rebuilds the parent and child relation
 * lists kept in the template options and fills each mapped relation's property name, cascade mode
 * and not-found behaviour. GenTable emits constructors, column properties, relation properties, a
 * virtual key, hash and equality overrides, validation methods and lifecycle hooks, and later
 * steps look up properties that earlier steps added. Validate reports structural problems and can
 * unmap relations whose related table is no longer in the project.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.DBRepository.Validations;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Xml;
using FrameworkUtils = EldaLio.Framework.Utils;
using AssemblyListValidatorWrongValueAction = EldaLio.Templates.BOLayer.TableTemplateTplSymbols.ListValidatorWrongValueActionEnum;
using AssemblyReplacementType = EldaLio.Templates.BOLayer.TableTemplateTpl.ReplacementType;

namespace EldaLio.Templates.BOLayer
{
    #region TableTemplate
    /// <summary>
    /// The attribute registers the template as a child of BOLayerTpl and allows many instances, one
    /// per mapped table. It also names TableTemplateTplSymbols as the options type, which
    /// CreateSymbolObject instantiates and Options exposes.
    /// </summary>
    [Serializable]
    [Template("Table Template", "Table Template", "TableObject",
        ParentTemplate = typeof (BOLayerTpl), SingleInstance = false,
        GroupName = "DB Objects", GroupIconResource = "EldaLio.Templates.BOLayer.Images.Class.ico",
        SymbolObjectType = typeof (TableTemplateTplSymbols))
    ]
    public class TableTemplateTpl : DbItemTemplate, IClassTemplate
    {
        /// <summary>
        /// Builder for the generated class. It stays null until PreGenerate runs on a valid
        /// template, so FindProperty and all Gen* methods must run after that point.
        /// GetPropertyName(TableRelation, ...) and GetUniqueName check it for null because
        /// RelationsInit can call them before any generation has happened.
        /// </summary>
        private ClassBuilder _cBuilder;
        /// <summary>
        /// Child relations whose foreign key does not reference the primary key. RelationsInit
        /// resets the list whenever it gets past its regeneration check. AddNotSupportedChild fills
        /// it, and Validate_NotMappedChilds turns each entry into a warning.
        /// </summary>
        private List<TableRelation> _notMappedRelations = new List<TableRelation>();

        #region Constructors

        public TableTemplateTpl()
        {
        }

        /// <summary>
        /// Binds the template to its database item. The mapped table itself is read and written
        /// through Options.Table, not through this argument.
        /// </summary>
        public TableTemplateTpl(DbItem pItem)
            :
                base(pItem)
        {
        }

        #endregion

        #region Properties

        public string ClassName
        {
            // Item is cast to Entity, so an Item of any other type throws InvalidCastException
            // here. FactoryClassName, DataSetClassName and CollectionClassName all append a fixed
            // suffix to this result; for example, "Factory" is appended for the factory class.
            get { return FrameworkUtils.GetClassName(((Entity) Item).Name); }
        }

        public string FactoryClassName
        {
            get { return ClassName + "Factory"; }
        }

        public string FactoryInstance
        {
            // Field-style name derived from the factory class name by FrameworkUtils.GetFieldName,
            // for generated code that holds a factory instance.
            get { return FrameworkUtils.GetFieldName(FactoryClassName); }
        }

        public string DataSetClassName
        {
            get { return ClassName + "DataSet"; }
        }

        public string CollectionClassName
        {
            get { return ClassName + "Collection"; }
        }

        public string CollectionInstance
        {
            get { return FrameworkUtils.GetFieldName(ClassName + "Collection"); }
        }

        public BaseTable Table
        {
            get
            {
                // Returns null while the symbol object has not been created yet, so Table can be
                // read safely during early initialisation.
                if (Options == null)
                {
                    return null;
                }

                return Options.Table;
            }
            set
            {
                // Writes only when the value differs, so assigning the same table again leaves the
                // options object untouched.
                if (Options.Table != value)
                {
                    Options.Table = value;
                }
            }
        }

        public EntityBindingListView<Relation> OneToMany
        {
            // Both relation views return null when no table is bound, so callers must test for
            // null before iterating.
            get { return Table == null ? null : Table.GetRelations(RelationCardinality.OneToMany); }
        }

        public EntityBindingListView<Relation> ManyToOne
        {
            get { return Table == null ? null : Table.GetRelations(RelationCardinality.ManyToOne); }
        }

        public BOLayerTpl BoLayerTpl
        {
            // The parent layer template. Code in this class uses it for project-wide lookups
            // (FindItem, FindTableTemplate, IsForeign, GetName) and for shared options such as the
            // XSD path and NHibernate version.
            get { return Options.ParentTemplate; }
        }

        public string NameSpace
        {
            get
            {
                string xString = Options.ParentTemplate.Options.NameSpace;
                // The namespace comes from the parent layer's options. An empty value throws, so
                // no class is generated without a namespace.
                if (string.IsNullOrEmpty(xString))
                {
                    throw new Exception("NameSpace Symbol has not value! (and was a required symbol)");
                }
                return xString;
            }
        }

        public ClassBuilder ClassBuilder
        {
            // Same instance as _cBuilder, exposed so that code holding this template can read the
            // builder. It is null before PreGenerate.
            get { return _cBuilder; }
        }

        /// <summary>
        /// Determines if the Item is Mutable. This means that it's not only used for reporting purpouses.
        /// </summary>
        /// <remarks>This is calculated based on the underlying DataBasae structure. Example: The TableItem
        /// does not have a Primary Key, it will probably be treated as a Read-Only Mode.
        /// </remarks>
        public bool IsMutable
        {
            get
            {
                // Decision order: no primary key gives false, then View or CustomView gives false,
                // otherwise true. Table must be non-null because PrimaryKey is read first.
                // Example: a view that reports a key is still not mutable.
                if (Table.PrimaryKey == null)
                {
                    return false;
                }
                if (Table is View || Table is CustomView)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Determines if the Items, when deleting the parent, it may cascade automatically.
        /// </summary>
        /// <remarks>If Options.UseOptimisticConcurrency then this Property returns
        /// IsOptimisticConcurrencyValid.</remarks>
        public bool IsCascadable
        {
            get
            {
                // Example: a mutable table with an auto-numbered key returns true. A natural key
                // with optimistic concurrency off returns false. A natural key with concurrency on
                // returns true only when IsOptimisticConcurrencyValid passes. RelationsInit reads
                // this value on the related template to choose the cascade mode.
                if (!IsMutable)
                {
                    return false;
                }
                if (Table.PrimaryKey.IsAutoNumbered)
                {
                    return true;
                }
                if (Options.UseOptimisticConcurrency)
                {
                    if (!IsOptimisticConcurrencyValid)
                    {
                        return false;
                    }
                    return true;
                    }
                return false;
            }
        }

        /// <summary>
        /// Determines if the template Optimisitc Control then it returns of the current Table has the correct structure.
        /// </summary>
        /// <remarks>NOTE: Returns always true if the Option is not being uses.
        /// </remarks>
        private bool IsOptimisticConcurrencyValid
        {
            get
            {
                // Running with the option off always reports valid, so IsCascadable can rely on
                // this even when concurrency is not used.
                if (!Options.UseOptimisticConcurrency)
                {
                    return true;
                }

                // Reuses Validate_Concurrency with a throwaway result. Valid means that method
                // added no error; with the base implementation this means AuditColumn is set.
                ValidationResult xResult = new ValidationResult();
                Validate_Concurrency(xResult);
                return xResult.IsValid;
            }
        }

        #endregion

        #region Method Events

        protected override ISymbolObject CreateSymbolObject()
        {
            // Called by the base class when it needs the symbol object. Options below casts that
            // object, so Options is null if the base holds a different type.
            return new TableTemplateTplSymbols(Symbols, this);
        }

        public TableTemplateTplSymbols Options
        {
            get { return SymbolsObject as TableTemplateTplSymbols; }
        }

        #endregion

        #region Initialization

        public override void InitializeTemplates()
        {
            // Child templates are initialised by the base first. Relation lists are rebuilt only
            // when a table is bound, because RelationsInit throws without one.
            base.InitializeTemplates();

            if (Table != null)
            {
                RelationsInit();
            }
        }

        #endregion

        #region Pre/Post Functions

        public override void InitializeAutoCalculatedSymbols()
        {
            base.InitializeAutoCalculatedSymbols();

            // While the project is loading the method returns right after the base call, so option
            // values read from the project keep their stored values until a later call.
            if (((BaseProject) Project).IsLoading)
            {
                return;
            }

            if (Options.UseQuotesInColumnNamesIsAutoCalculated)
            {
                // Quoting is decided from the database name only when the option is marked
                // auto-calculated; a user-set value is left alone.
                Options.UseQuotesInColumnNames = CheckSupportsQuotesInXml();
            }

            if (Options.GenConstructorForPKIsAutoCalculated)
            {
                // Without a table the previous value stays. With one, the key constructor is
                // enabled exactly when a primary key exists.
                if (Table != null)
                {
                    Options.GenConstructorForPK = (Table.PrimaryKey != null);
                }
            }
        }

        /// <summary>
        /// Checks whether quoted column names can be used in the mapping XML for the current database.
        /// </summary>
        /// <returns></returns>
        private bool CheckSupportsQuotesInXml()
        {
            // The parent layer's data-store database name is compared against one literal. That
            // database gets false and every other database gets true.
            string name = BoLayerTpl.Options.DataStore.Database.Name;

            if (name == "Sybase")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// After the Generate method is called, generate the class and validate the mapping XML.
        /// </summary>
        protected override void PostGenerate()
        {
            // PreGenerate creates _cBuilder only for valid templates, so an invalid one returns
            // here before touching the builder.
            if (!IsValid)
            {
                return;
            }

            // The class source is rendered before the base post-processing runs. The XML check
            // runs last, on the file registered under the ID "XML".
            _cBuilder.Generate();
            base.PostGenerate();

            if (BoLayerTpl.Options.ValidateXML.Value)
            {
                ValidateXML(FilesToGenerate.GetByID("XML").Source);
            }
        }

        private void ValidateXML(string pXMLCode)
        {
            // The option is checked again so the method behaves the same when called from
            // elsewhere.
            if (!BoLayerTpl.Options.ValidateXML.Value)
            {
                return;
            }

            // Empty XML throws. A missing XSD only shows a warning and skips validation, so
            // generation still succeeds.
            if (string.IsNullOrEmpty(pXMLCode))
            {
                throw new ArgumentNullException();
            }

            string xXsdPath = BoLayerTpl.Options.XSDPath;
            if (!System.IO.File.Exists(xXsdPath))
            {
                FrameworkUtils.MsgService.ShowWarningFormatted(string.Format("The Configured XSD  Path is not correct. Current Value {0} does not exist!!", xXsdPath), "");
                return;
            }

            string xXsd = System.IO.File.ReadAllText(xXsdPath);
            // The expected target namespace is the NHibernate mapping URN with the version string
            // returned by the parent layer template appended.
            XmlValidatorService xValidator = new XmlValidatorService(pXMLCode, xXsd, "urn:nhibernate-mapping-" + BoLayerTpl.GetXmlVersion());
            string[] xErrors = xValidator.ValidateXML();
            // Any schema error produces one error message naming the class. The individual error
            // texts in xErrors are not shown.
            if (xErrors.Length > 0)
            {
                FrameworkUtils.MsgService.ShowErrorFormatted("The Item {0} generates an invalid XML according to the Schema.", "XML Error", ClassName);
            }
        }

        /// <summary>
        /// Before the Generate method is called, create the Files.
        /// </summary>
        /// <returns></returns>
        protected override void PreGenerate()
        {
            // Base preparation always runs. The POCO file and the builder are created only when
            // the template is valid.
            base.PreGenerate();

            if (!IsValid)
            {
                return;
            }

            // The file takes the class name and a "cs" extension. The configured class
            // subdirectory is appended to the directory the base assigned.
            File xClass = AddFile("POCO", ClassName, "DB Mapper for Table:" + Table.Name, "cs", true);
            xClass.FileDir += BoLayerTpl.Options.ClassSubDir;

            // The builder writes into the code block attached to this file, which is how every
            // member added later ends up in the POCO source.
            CodeBlock xClassCB = CodeBlock.AddFile(xClass);
            _cBuilder = new ClassBuilder(xClassCB);
        }

        #endregion

        #region Relations Initialization

        private bool RelationCanBeAdded(Relation pRelation)
        {
            // Null throws. Otherwise the related table must belong to a layer item that exists and
            // is not excluded from generation, and CheckRelationMapped must report no error. That
            // means the parent side sits on a unique key and the related table is mapped.
            if (pRelation == null)
            {
                throw new ArgumentNullException("pRelation");
            }

            TableRelation xTableRelation = pRelation.GetTableRelation(Table);
            BaseItem xRelatedItem = BoLayerTpl.FindItem(xTableRelation.RelatedTable, false);
            if (xRelatedItem == null || xRelatedItem.IsExcludedFromGeneration)
            {
                return false;
            }

            ValidationResult xResult = new ValidationResult();
            CheckRelationMapped(pRelation, xResult);
            return xResult.IsValid;
        }

        public void RelationsInit()
        {
            // RelationsInit needs a bound table. It is called from InitializeTemplates,
            // GetReferenced, Generate and FindPropertyName, and each of these either checks the
            // table or runs only on valid templates.
            if (Table == null)
            {
                throw new Exception("This method can't be called without having a Table");
            }

            // Work is done only when the item is flagged for regeneration. Repeated calls in the
            // same state are cheap and leave user edits alone.
            if (Item.NeedsRegeneration != GenerationUpdateStatus.Yes)
            {
                return;
            }

            // The list is reset before the GenerateRelations check, so turning relations off also
            // drops warnings recorded by an earlier run.
            _notMappedRelations = new List<TableRelation>();

            if (!Options.GenerateRelations.Value)
            {
                return;
            }

            if (Options.GenChildsRelations)
            {
                // The child list is cleared and refilled from the table's current relations. The
                // Contains check keeps a relation from being added twice if the table yields it
                // more than once.
                Options.ChildRelations.Clear();
                foreach (TableRelation xTableRel in Table.ChildRelations)
                {
                    if (!RelationCanBeAdded(xTableRel.Relation))
                    {
                        continue;
                    }

                    if (!Options.ChildRelations.Contains(xTableRel.Relation))
                    {
                        Options.ChildRelations.Add(xTableRel.Relation);
                    }

                    // Settings are looked up by the relation's position in the options list, so
                    // the item only exists once the relation has been added above.
                    TableTemplateTplSymbols.ChildRelationsItem xRelItem = GetChildRelItem(xTableRel.Relation);
                    // A child collection needs the foreign key to reference the primary key.
                    // Otherwise the relation is recorded for a warning and forced unmapped, and
                    // the unmapped check below then skips it.
                    if (!xTableRel.IsBaseOnPrimary)
                    {
                        AddNotSupportedChild(xTableRel);
                        if (xRelItem.IsMapped)
                        {
                            xRelItem.IsMapped = false;
                        }
                    }

                    if (!xRelItem.IsMapped)
                    {
                        continue;
                    }

                    // Child side: all-delete-orphan when the child table's own template reports
                    // IsCascadable, otherwise none. Only auto-calculated cascade values are
                    // overwritten.
                    if (xRelItem.CascadeIsAutoCalculated)
                    {
                        TableTemplateTpl xRelTpl = BoLayerTpl.FindTableTemplate(xTableRel.RelatedTable);
                        if (xRelTpl.IsCascadable)
                        {
                            xRelItem.Cascade = TableTemplateTplSymbols.ChildRelationsItem.CascadeEnum.alldeleteorphan;
                        }
                        else
                        {
                            xRelItem.Cascade = TableTemplateTplSymbols.ChildRelationsItem.CascadeEnum.none;
                        }
                    }

                    if (xRelItem.PropertyNameIsAutoCalculated)
                    {
                        // The auto name is built from the related item name, with "Child" appended
                        // on a clash, and is made unique against this relation's Index. See
                        // GetPropertyName(TableRelation, string, string).
                        xRelItem.PropertyName = GetPropertyName(xTableRel, "Child", xRelItem.Index);
                    }
                }
            }

            if (Options.GenParentRelations)
            {
                // Parent relations are not checked against the primary key. Only mapped ones
                // receive names, cascade and not-found settings.
                Options.ParentRelations.Clear();
                foreach (TableRelation xTableRel in Table.ParentRelations)
                {
                    if (!RelationCanBeAdded(xTableRel.Relation))
                    {
                        continue;
                    }

                    if (!Options.ParentRelations.Contains(xTableRel.Relation))
                    {
                        Options.ParentRelations.Add(xTableRel.Relation);
                    }

                    TableTemplateTplSymbols.ParentRelationsItem xRelItem = GetParentRelItem(xTableRel.Relation);
                    if (!xRelItem.IsMapped)
                    {
                        continue;
                    }

                    if (xRelItem.PropertyNameIsAutoCalculated)
                    {
                        // "Parent" is the clash suffix here. The name is assigned before cascade,
                        // which is the reverse of the child loop's order.
                        xRelItem.PropertyName = GetPropertyName(xTableRel, "Parent", xRelItem.Index);
                    }

                    if (xRelItem.CascadeIsAutoCalculated)
                    {
                        TableTemplateTpl xRelTpl = BoLayerTpl.FindTableTemplate(xTableRel.RelatedTable);
                        if (xRelTpl == null)
                        {
                            // A related table with no template throws here. The child loop above
                            // reads the same lookup without this check.
                            throw new Exception("Related Table tpl could not be found, the relation should not be mapped");
                        }

                        if (xRelTpl.IsCascadable)
                        {
                            // Parent side: save-update when the parent table's template can
                            // cascade, otherwise none.
                            xRelItem.Cascade = TableTemplateTplSymbols.ParentRelationsItem.CascadeEnum.saveupdate;
                        }
                        else
                        {
                            xRelItem.Cascade = TableTemplateTplSymbols.ParentRelationsItem.CascadeEnum.none;
                        }
                    }

                    if (xRelItem.NotFoundBehaviourIsAutoCalculated)
                    {
                        // Ignore is chosen only under the OneDotTwo NHibernate setting for a
                        // multi-column key that contains a nullable column; every other case gets
                        // Exception. Example: a two-column key with one nullable column under that
                        // version gives Ignore, while a single nullable column gives Exception.
                        if (BoLayerTpl.Options.NHibernateVersion == BOLayerTplSymbols.NHibernateVersionEnum.OneDotTwo
                            && xTableRel.TableColumns.Count > 1
                            && xTableRel.TableColumns.ContainsNullableColumn)
                        {
                            xRelItem.NotFoundBehaviour = TableTemplateTplSymbols.ParentRelationsItem.NotFoundBehaviourEnum.Ignore;
                        }
                        else
                        {
                            xRelItem.NotFoundBehaviour = TableTemplateTplSymbols.ParentRelationsItem.NotFoundBehaviourEnum.Exception;
                        }
                    }
                }
            }
        }

        private void AddNotSupportedChild(TableRelation pTableRelation)
        {
            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }

            // The relation is stored, and the entity flagged as changed, only when the warning
            // option is on. The relation is unmapped by the caller either way.
            if (Options.ShowWarningForFkNotUsingPK)
            {
                _notMappedRelations.Add(pTableRelation);
                SetEntityChanged();
            }
        }

        private string GetUniqueName(string pName, string pIndex)
        {
            if (string.IsNullOrEmpty(pName))
            {
                throw new ArgumentNullException("pName");
            }

            if (string.IsNullOrEmpty(pIndex))
            {
                throw new ArgumentNullException("pIndex");
            }

            string xName = pName;
            // Tries the base name first, then the base name with 1, 2 and so on appended. A name
            // is accepted when no other parent or child relation uses it and the builder, if
            // present, has no member with that name other than the one tied to this Guid. Example:
            // if "Customer" is taken, "Customer1" is tried next. After "Customer19" fails the loop
            // throws, so at most 20 names are tested. pIndex must parse as a Guid.
            for (int i = 1; i < 21; i++)
            {
                if (!NameExistsInParentRels(xName, pIndex)
                    && !NameExistsInChildRels(xName, pIndex)
                    && (ClassBuilder == null || !ClassBuilder.CheckDuplicateMember(xName, new Guid(pIndex))))
                {
                    break;
                }

                xName = pName + i;
                if (i == 20)
                {
                    throw new Exception("After 20 times, the name is still not unique!");
                }
            }
            return xName;
        }

        private bool NameExistsInParentRels(string pName, string pIndex)
        {
            if (string.IsNullOrEmpty(pName))
            {
                throw new ArgumentNullException("pName");
            }

            if (string.IsNullOrEmpty(pIndex))
            {
                throw new ArgumentNullException("pIndex");
            }

            // With parent relations switched off their names cannot clash, so the check reports
            // false.
            if (!Options.GenParentRelations)
            {
                return false;
            }

            foreach (Relation xRel in Options.ParentRelations)
            {
                TableTemplateTplSymbols.ParentRelationsItem xRelItem = GetParentRelItem(xRel);
                // Only a different relation (a different Index) counts as a clash, so a relation
                // never conflicts with the name it already holds.
                if (xRelItem.PropertyName == pName && xRelItem.Index != pIndex)
                {
                    return true;
                }
            }
            return false;
        }

        private bool NameExistsInChildRels(string pName, string pIndex)
        {
            if (string.IsNullOrEmpty(pName))
            {
                throw new ArgumentNullException("pName");
            }

            if (string.IsNullOrEmpty(pIndex))
            {
                throw new ArgumentNullException("pIndex");
            }

            // Same rule as NameExistsInParentRels, applied to the child relation settings.
            if (!Options.GenChildsRelations)
            {
                return false;
            }

            foreach (Relation xRel in Options.ChildRelations)
            {
                TableTemplateTplSymbols.ChildRelationsItem xRelItem = GetChildRelItem(xRel);
                if (xRelItem.PropertyName == pName && xRelItem.Index != pIndex)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Reference Info

        public override ReferenceInfoCollection GetReferenced()
        {
            // Relations are refreshed first so the reference list reflects current mappings.
            if (Table != null)
            {
                RelationsInit();
            }

            ReferenceInfoCollection xRef = base.GetReferenced();

            if (Table == null)
            {
                return xRef;
            }

            // The bound table is added with a true flag. Items reached through mapped relations
            // are added with a false flag and a description, skipping the item itself and anything
            // the collection already reports as contained.
            EntityReferenceInfo xReferenced = new EntityReferenceInfo(this, Table, new ReferenceInfo(true));
            if (!xRef.Contains(xReferenced))
            {
                xRef.Add(xReferenced);
            }

            List<BaseItem> xItem = GetUsedProjectItems();
            foreach (BaseItem xItemToRef in xItem)
            {
                if (xItemToRef == Item)
                {
                    continue;
                }

                ReferenceInfo xReferenceInfo = new ReferenceInfo(false);
                xReferenceInfo.Description = "Used as a mapped Relationship";
                EntityReferenceInfo xInfo = new EntityReferenceInfo(this, xItemToRef, xReferenceInfo);
                if (!xRef.Contains(xInfo))
                {
                    xRef.Add(xInfo);
                }
            }

            return xRef;
        }

        /// <summary>
        /// Determine which Project BaseItem are used by the current Item (Native BaseItem Implementatio)
        /// </summary>
        /// <returns>null if error->no project item could be referenced</returns>
        private List<BaseItem> GetUsedProjectItems()
        {
            List<BaseItem> xItems = new List<BaseItem>();

            // Callers must test Table first; GetReferenced does.
            if (Table == null)
            {
                throw new ArgumentNullException("Should not be used for Items with Table == null, fix caller.");
            }

            // Gathers items on the far side of mapped parent and child relations that exist in the
            // layer and are not excluded from generation. An item reached by several relations is
            // added once per relation.
            if (Options.ParentRelations != null)
            {
                foreach (Relation xRel in Options.ParentRelations)
                {
                    TableTemplateTplSymbols.ParentRelationsItem xRelItem = GetParentRelItem(xRel);

                    if (!xRelItem.IsMapped)
                    {
                        continue;
                    }


                    TableRelation xTableRel = xRel.GetTableRelation(Table);
                    BaseItem xRefItem = BoLayerTpl.FindItem(xTableRel.RelatedTable, false);
                    if (xRefItem != null)
                    {
                        if (!xRefItem.IsExcludedFromGeneration)
                        {
                            xItems.Add(xRefItem);
                        }
                    }
                }
            }

            if (Options.ChildRelations != null)
            {
                foreach (Relation xRel in Options.ChildRelations)
                {
                    TableTemplateTplSymbols.ChildRelationsItem xRelItem = GetChildRelItem(xRel);

                    if (!xRelItem.IsMapped)
                    {
                        continue;
                    }


                    TableRelation xTableRel = xRel.GetTableRelation(Table);
                    BaseItem xRefItem = BoLayerTpl.FindItem(xTableRel.RelatedTable, false);
                    if (xRefItem != null)
                    {
                        if (!xRefItem.IsExcludedFromGeneration)
                        {
                            xItems.Add(xRefItem);
                        }
                    }
                }
            }

            return xItems;
        }

        #endregion

        #region Generation

        #region Class POCO

        /// <summary>
        /// Generates the POCO class, its mapping, collection, factory and (optionally) DataSet.
        /// </summary>
        protected override void Generate()
        {
            if (!IsValid)
            {
                // Invalid templates generate nothing. RelationsInit runs again here because the
                // relation settings decide which members are emitted below.
                return;
            }
            RelationsInit();

            // Class shell: the name, the namespace from the parent layer, the base class from
            // options, a Serializable attribute and two using directives.
            _cBuilder.Name = ClassName;
            _cBuilder.NameSpace = NameSpace;
            _cBuilder.BaseClass = Options.PocoBaseClass;
            _cBuilder.Attributes.Add(new ClassAttribute("Serializable"));

            _cBuilder.NameSpaces.Add(new NameSpace("System", "System"));
            _cBuilder.NameSpaces.Add(new NameSpace("System.Collections.Generic", "System"));

            // The helper is constructed with the builder and not referenced again in this method.
            IPropertyChanged xIPropertyChanged = new IPropertyChanged(_cBuilder);
            if (xIPropertyChanged == null)
            {
                throw new Exception("IProperty changed could not be created");
            }


            // All class members are added to the builder before the mapping, collection and
            // factory helpers are constructed with this template.
            GenTable();

            NHibernateXML generateMap = new NHibernateXML(this);
            generateMap.Generate();

            NHibernateCollection xNHCG = new NHibernateCollection(this);

            NHibernateFactory xNFG = new NHibernateFactory(this);
            xNFG.Generate();

            if (Options.GenDataSet.Value)
            {
                // When the DataSet option is on, the DataSet helper is constructed with this
                // template and the collection helper instance.
                NHibernateDataSet xNDS = new NHibernateDataSet(this, xNHCG);
            }

            // The base generation step runs after every helper has been constructed.
            base.Generate();
        }

        #endregion

        #endregion

        #region Table Generation

        protected void GenTable()
        {
            // Order matters. Column properties must exist before GenVirtualPK, because
            // FindProperty returns null for a missing column and that throws. GenParentRelation
            // rewrites getters of column properties, creating any that are missing through
            // GetProperty. Lifecycle hooks come last and their generated code calls IsValid.
            _cBuilder.Attributes.Add(GetIsDataSourceEntity());
            _cBuilder.Interfaces.Add("INotifyPropertyChanged");
            GenConstructors();
            GenColumns();
            GenRelations();
            GenVirtualPK();
            GenOverrides();

            // Generated IsValid is true when Validate returns an empty list. Validate is public
            // virtual and takes its body from GenValidate, which also adds one method per
            // supported rule.
            if (Options.GenValidation.Value)
            {
                ClassProperty xIsValid = new ClassProperty("IsValid", "IsValid", "System.Boolean");
                xIsValid.Help.Summary = "Is this object Valid? ";
                xIsValid.Help.Remarks =
                    "This is achieved by counting how many errors are returned from the Validate() method. If no errors are found then it's valid.";
                xIsValid.IsVirtual = true;
                xIsValid.HasSetter = false;
                xIsValid.HasPrivateField = false;
                xIsValid.GetterCode =
                    "List<Error> _errors = this.Validate(); if ( _errors.Count > 0 ) return false; else return true;";
                xIsValid.Attributes.Add(new ClassAttribute("Bindable(false)"));
                _cBuilder.Properties.Add(xIsValid);

                Method xValidate = new Method("Validate", "List<Error>");
                xValidate.IsVirtual = true;
                xValidate.Accessibility = Accessibility.Public;
                xValidate.Help.Summary = "Validates the object returning a list of errors if the validation fails.";
                xValidate.Help.Remarks = "You can use the provided User CodeBlocks to add your own validations.";
                xValidate.HelpReturn =
                    "Returns the List of Errors found during the Validation. If no errors are found null is returned.";
                _cBuilder.Methods.Add(xValidate);
                xValidate.MethodSource.Add(GenValidate());
            }

            GenILifeCycle();
        }

        private void GenVirtualPK()
        {
            // Emitted only for tables that have a key and the IsVirtualPK option. The result is a
            // read-only string property with no backing field.
            if (Options.Table.PrimaryKey == null || !Options.IsVirtualPK)
            {
                return;
            }
                ClassProperty xVirtualPK = new ClassProperty("VirtualPk", "VirtualPk", "System.String");
                xVirtualPK.IsVirtual = true;
                xVirtualPK.Accessibility = Accessibility.Public;
                xVirtualPK.Help.Summary =
                    "Property that simulates a unique PK by concatenating all the Pk properties";
                xVirtualPK.HasSetter = false;
                xVirtualPK.HasPrivateField = false;
                xVirtualPK.GetterCode = GetVirtualPKExpression().Source;
                _cBuilder.Properties.Add(xVirtualPK);
            }

        private CodeBlock GetVirtualPKExpression()
        {
            CodeBlock xCB = new CodeBlock("VirtualPK", "Virtual PK");
            // Generated getter concatenates each key property's ToString in sorted key order with
            // "^" between values. Reference-typed values are skipped when null. Example: key
            // (OrderId=5, Line=2) gives "5^2".
            xCB.Add("string _retValue = string.Empty;");
            xCB.LineBreak();

            foreach (KeyColumn xKeyColumn in Table.PrimaryKey.Columns.GetSorted())
            {
                // A binary key column throws unless BLOB support is on. Validate reports the same
                // condition earlier as an error.
                if (xKeyColumn.Column.GwType.Value == GwType.Binary)
                {
                    if (!Options.UseBLOBs.Value)
                    {
                        throw new Exception("This Table [" + ((Entity) Table).Name + "] has a binary in the PK and you have turned OFF BLOB support (default == off) . Please turn if ON and regenerate.");
                    }
                }

                // A separator is written before every key column whose OrderNro is above 1.
                if (xKeyColumn.OrderNro > 1)
                {
                    xCB.Add("_retValue += {0};", FrameworkUtils.Quote("^"));
                }

                // The property must already exist from GenColumns. A missing one throws rather
                // than emitting a reference to an unknown member.
                ClassProperty xProperty = FindProperty(xKeyColumn.Column);
                if (xProperty == null)
                {
                    throw new Exception("Property not found for Column:" + xKeyColumn.Column);
                }

                if (xKeyColumn.Column.DotNetType.IsValueType)
                {
                    xCB.Add("_retValue += {0}.ToString();", xProperty.Name);
                }
                else
                {
                    xCB.Add("if ( {0} != null ) _retValue += {0}.ToString();", xProperty.Name);
                }
                xCB.LineBreak();
            }
            xCB.Add("return _retValue;");
            return xCB;
        }

        public ClassProperty FindProperty(Column pColumn)
        {
            // Looks up by the column's ID. The result is null when GetProperty has not created
            // that property yet, and the method throws if called before PreGenerate.
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            if (_cBuilder == null)
            {
                throw new Exception("Called too early");
            }

            return _cBuilder.Properties[pColumn.ID];
        }

        private void GenILifeCycle()
        {
            // Adds NHibernate.Classic.ILifecycle only when the option is on and the table has a
            // key. OnSave and OnUpdate veto invalid objects, OnDelete always accepts, and OnLoad
            // is an empty void method with an Object parameter.
            if (!Options.GenILifeCycle.Value)
            {
                return;
            }

            if (Table.PrimaryKey == null)
            {
                return;
            }

            _cBuilder.Interfaces.Add("NHibernate.Classic.ILifecycle");

            Method onUpdate = AddLifeCycleMethod("OnUpdate");
            onUpdate.MethodSource.Add(GenValidateVeto(true));

            Method onSave = AddLifeCycleMethod("OnSave");
            onSave.MethodSource.Add(GenValidateVeto(true));

            Method onDelete = AddLifeCycleMethod("OnDelete");
            onDelete.MethodSource.Add(GenValidateVeto(false));

            Method onLoad = AddLifeCycleMethod("OnLoad");
            onLoad.NetType = "void";
            onLoad.IsImplemented = true;
            onLoad.Parameters.Add(new Parameter("Object", "Object"));
            onLoad.MethodSource.Add("return;");
        }

        private static CodeBlock GenValidateVeto(bool pValidate)
        {
            // With pValidate the code block gets an if(!IsValid) section that returns Veto after a
            // user code block. Every path that reaches the end passes another user block and
            // returns NoVeto.
            CodeBlock xCB = new CodeBlock("Validate");
            if (pValidate)
            {
                xCB.Add("if(!IsValid)");
                xCB.OpenBracket();
                xCB.AddUser("BeforeVeting", "Before veting the Action, object not valid");
                xCB.Add("return NHibernate.Classic.LifecycleVeto.Veto;");
                xCB.CloseBracket();
            }
            xCB.AddUser("BeforeAcceptingAction", "Before returning NoVeto, object is already valid");
            xCB.Add(" return NHibernate.Classic.LifecycleVeto.NoVeto;");
            return xCB;
        }

        private Method AddLifeCycleMethod(string pMethodName)
        {
            if (string.IsNullOrEmpty(pMethodName))
            {
                throw new ArgumentNullException("pMethodName");
            }

            // Each hook is a public method returning LifecycleVeto with an ISession parameter.
            // IsImplemented is false, and OnLoad sets it to true after changing its signature.
            Method xValidate = new Method(pMethodName, "NHibernate.Classic.LifecycleVeto");
            xValidate.Accessibility = Accessibility.Public;
            xValidate.Parameters.Add(new Parameter("Session", "NHibernate.ISession"));
            xValidate.IsImplemented = false;
            _cBuilder.Methods.Add(xValidate);
            return xValidate;
        }

        private void GenConstructors()
        {
            // Default constructor: auto-number fields are set to NHibernate.GetInitValue for the
            // column. With ListValidatorInitializeField, a column is set to its list validator's
            // default item. Nullable columns get this only with the EvenForNullable option, and
            // columns without a validator or a default are left alone. String defaults are quoted.
            Constructor xConstructor = new Constructor();
            xConstructor.Help.Summary = "Create a new " + _cBuilder.Name + " object. ";

            foreach (Column xColumn in Table.Columns)
            {
                if (xColumn.IsAutoNumber.Value)
                {
                    xConstructor.MethodSource.Add("{0} = {1};", FrameworkUtils.GetFieldName(xColumn.Name), NHibernate.GetInitValue(xColumn));
                    continue;
                }

                if (!Options.ListValidatorInitializeField)
                {
                    continue;
                }
                if (xColumn.IsNullable.Value)
                {
                    if (xColumn.IsNullable.Value)
                    {
                        if (!Options.ListValidatorInitializeFieldEvenForNullable)
                        {
                            continue;
                        }
                    }
                }

                ValidationListItem xDefaultListItem = null;
                ListValidation xListValidation = xColumn.Validations.GetByType(typeof(ListValidation), false) as ListValidation;
                if (xListValidation != null)
                {
                    xDefaultListItem = xListValidation.GetDefaultListItem();
                }
                
                if (xDefaultListItem == null)
                {
                    continue;
                }

                string xValue = xColumn.GwType.Value == GwType.String ? FrameworkUtils.Quote(xDefaultListItem.Value) : xDefaultListItem.Value;

                xConstructor.MethodSource.AddComment("Added initial value based on List Validator (Template Option [ListValidatorInitializeField])");
                xConstructor.MethodSource.Add("{0} = {1};", FrameworkUtils.GetFieldName(xColumn.Name), xValue);

            }

            _cBuilder.Methods.Add(xConstructor);


            // Key constructor: emitted only when the option is on, a key exists and it is not
            // auto-numbered. Outside simplified mode, a key column that is also a foreign key
            // cancels the whole constructor; in that mode GenParentRelation can remove the setter
            // and field of such columns.
            if (Options.GenConstructorForPK.Value)
            {
                if (Table.PrimaryKey != null)
                {
                    if (!Table.PrimaryKey.IsAutoNumbered)
                    {
                        Constructor xConstructorForPK = new Constructor();
                        xConstructorForPK.MethodKey = "PKConstructor";
                        bool xCreateConstructor = true;
                        foreach (KeyColumn xKeyCol in Table.PrimaryKey.Columns.GetSorted())
                        {
                            if (!Options.SimplifiedParentProperty)
                            {
                                bool xIsForeign = BoLayerTpl.IsForeign(xKeyCol.Column);
                                if (xIsForeign)
                                {
                                    xCreateConstructor = false;
                                    break;
                                }
                            }

                            string xKeyColName = xKeyCol.Column.Name;

                            Parameter xParameter = new Parameter(xKeyColName, xKeyCol.Column.DotNetType.FullName);
                            xParameter.RelatedEntity = xKeyCol.Column;
                            xConstructorForPK.Parameters.Add(xParameter);
                            xConstructorForPK.MethodSource.Add("{0} = {1} ;", FrameworkUtils.GetFieldName(xKeyCol.Column.Name), xParameter.Name);
                        }
                        // The count is zero only for a key with no columns. The foreign-key flag
                        // can still suppress a non-empty constructor.
                        if (xConstructorForPK.Parameters.Count > 0)
                        {
                            if (xCreateConstructor)
                            {
                                _cBuilder.Methods.Add(xConstructorForPK);
                            }
                        }
                    }
                }
            }

            // A CustomView gets a constructor taking every column. It assigns through property
            // names rather than fields, and parameter types come from NHibernate.GetDataType.
            if (Table is CustomView)
            {
                CustomView xCustomView = (Table as CustomView);
                Constructor xConstructorForCustomView = new Constructor();
                xConstructorForCustomView.MethodKey = "CustomView";
                foreach (Column xColumn in xCustomView.Columns)
                {
                    string xColumnName = NHibernate.GetParameterName(xColumn.Name);

                    Parameter xParameter = new Parameter(xColumnName, NHibernate.GetDataType(xColumn));
                    xConstructorForCustomView.Parameters.Add(xParameter);
                    xConstructorForCustomView.MethodSource.Add("{0} = {1} ;", FrameworkUtils.GetPropertyName(xColumn.Name),
                                                           xParameter.Name);
                }
                _cBuilder.Methods.Add(xConstructorForCustomView);
            }

            if (Options.GenConstructorForAllProperties.Value)
            {
                // All-properties constructor: skipped for a CustomView and when
                // CanCreateConstructorForProperties finds no usable non-key column. Key columns
                // are still included as parameters. Excluded columns, binaries without BLOB
                // support and, outside simplified mode, foreign columns are left out.
                if (!(Table is CustomView))
                {
                    if (CanCreateConstructorForProperties(Table))
                    {
                        Constructor xConstructorForProperties = new Constructor();
                        xConstructorForProperties.MethodKey = "ConstructorProperties";
                        xConstructorForProperties.Help.Summary = "Create a new " + _cBuilder.Name + " object using all it's non properties. ";
                        
                        foreach (Column xColumn in Table.DbColumns)
                        {
                            if (!CheckColumn(xColumn))
                            {
                                continue;
                            }

                            if (!Options.SimplifiedParentProperty)
                            {
                                if (BoLayerTpl.IsForeign(xColumn))
                                {
                                    continue;
                                }
                            }
                            Parameter xParameter = new Parameter(xColumn);
                            xParameter.NetType = xColumn.DotNetType.FullName;
                            xConstructorForProperties.Parameters.Add(xParameter);
                            xConstructorForProperties.MethodSource.Add("{0} = {1};",
                                                          FrameworkUtils.GetFieldName(xColumn.Name), xParameter.Name);
                        }
                        _cBuilder.Methods.Add(xConstructorForProperties);
                    }
                }
            }
        }

        private bool CanCreateConstructorForProperties(BaseTable pTable)
        {
            // Returns true at the first column that passes CheckColumn and is not part of the key.
            // A table whose usable columns are all key columns, or that has none, gets false.
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }
            foreach (Column xColumn in pTable.DbColumns)
            {
                if (CheckColumn(xColumn) == false)
                {
                    continue;
                }

                if (xColumn.IsPrimaryKey)
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        private void GenOverrides()
        {
            ColumnList xColumns = new ColumnList();

            // A single-column key gets no overrides. A composite key hashes its key columns, and a
            // table without a key hashes every column.
            if (Table.PrimaryKey != null)
            {
                if (!Table.PrimaryKey.IsComposite)
                {
                    return;
                }
                foreach (KeyColumn xColumn in Table.PrimaryKey.Columns)
                {
                    xColumns.Add(xColumn.Column);
                }
            }
            else
            {
                xColumns.AddRange(Table.Columns);
            }

            GenGetHashCode(xColumns);
            GenEquals();
        }

        /// <summary>
        /// Special considerarion must be given for GetHashCode. The hash code should never change, therefore
        /// the mutable columns can either not be included or only use the Primary Key members.
        /// </summary>
        private void GenGetHashCode(ColumnList pColumns)
        {
            // Throws on null or on an empty list. Callers must not pass a table without columns.
            if (pColumns == null)
            {
                throw new ArgumentNullException("pColumns");
            }

            if (pColumns.Count == 0)
            {
                throw new ArgumentException("Columns can not be empty. You need to avoid calling this method if the BaseTable has no columns..");
            }

            Method xGetHashCode = new Method("GetHashCode", "int");
            xGetHashCode.Accessibility = Accessibility.Public;
            xGetHashCode.IsOverride = true;

            // Generated code appends each column's string form to one string and returns that
            // string's hash. Example: A=7 and B="x" build "7x".
            xGetHashCode.MethodSource.Add("string _hash = String.Empty; ");

            foreach (Column xColumn in pColumns)
            {
                // Excluded, unsupported and binary columns are skipped. If every column is
                // skipped, the generated hash is that of an empty string.
                if (xColumn.IsExcluded.Value)
                {
                    continue;
                }
                if (xColumn.IsUnSupportedType)
                {
                    continue;
                }
                if (xColumn.GwType.Value == GwType.Binary)
                {
                    continue;
                }
                
                xGetHashCode.MethodSource.Add(GenHashForColumn(xColumn));
            }

            xGetHashCode.MethodSource.Add("return _hash.GetHashCode(); ");
            _cBuilder.Methods.Add(xGetHashCode);
        }

        private string GenHashForColumn(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            string hashSource, propExpr, addHashCode;

            // Foreign columns outside simplified mode are hashed through the path GetPropertyName
            // returns, with GetHashCode() appended. Other columns use the column property
            // directly.
            bool isForeign = BoLayerTpl.IsForeign(pColumn);

            if (Options.SimplifiedParentProperty)
            {
                isForeign = false;
            }


            if (isForeign)
            {
                propExpr = String.Format("{0}", this.GetPropertyName(pColumn));
                hashSource = String.Format("{0}.GetHashCode()", propExpr);
            }
            else
            {
                propExpr = String.Format("{0}", FrameworkUtils.GetPropertyName(pColumn.Name));
                hashSource = propExpr;
            }

            // Value types are appended unconditionally. Reference types are appended only when the
            // expression is not null.
            if (pColumn.DotNetType.IsValueType)
            {
                addHashCode = String.Format("_hash += {0}.ToString();", hashSource);
            }
            else
            {
                addHashCode = String.Format("if ( {0} != null ) _hash += {1}.ToString();", propExpr, hashSource);
            }

            return addHashCode;
        }

        private void GenEquals()
        {
            // Generated Equals casts the argument to the class and returns false when the cast
            // gives null. Otherwise it compares GetHashCode results, so equality follows the
            // generated hash exactly.
            Method xEquals = new Method("Equals", "bool");
            xEquals.Accessibility = Accessibility.Public;
            xEquals.IsOverride = true;
            Parameter xPObj = new Parameter("Object", "object");
            xEquals.Parameters.Add(xPObj);

            xEquals.MethodSource.Add("{0} _new{0} = ({1} as {0}); ",  ClassName, xPObj.Name);

            xEquals.MethodSource.Add("if (_new{0} == null ) return false; ",  ClassName);

            xEquals.MethodSource.Add("if (_new{0}.GetHashCode() == this.GetHashCode() ) return true; ",   ClassName);

            xEquals.MethodSource.Add("return false; ");

            _cBuilder.Methods.Add(xEquals);
        }

        private void GenRelations()
        {
            // Both sides are generated only when GenerateRelations is on, and each side also has
            // its own switch, checked inside GenChildRelations and GenParentRelations.
            if (!Options.GenerateRelations.Value)
            {
                return;
            }

            GenChildRelations();
            GenParentRelations();
        }

        private void GenChildRelations()
        {
            if (!Options.GenChildsRelations)
            {
                return;
            }

            for (int i = 0; i < Options.ChildRelations.Count; i++)
            {
                // Settings are read by position. GenChildRelation skips unmapped items itself, so
                // no filtering is needed here.
                TableTemplateTplSymbols.ChildRelationsItem xChildRel = (TableTemplateTplSymbols.ChildRelationsItem)Options.ChildRelations.GetSymbolItemFor(i);

                this.GenChildRelation(xChildRel);
            }
        }

        private void GenParentRelations()
        {
            if (!Options.GenParentRelations)
            {
                return;
            }


            for (int i = 0; i < Options.ParentRelations.Count; i++)
            {
                TableTemplateTplSymbols.ParentRelationsItem xRel = (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(i);
                // Only mapped parent relations are emitted. GenParentRelation checks this again.
                if (xRel.IsMapped)
                {
                    GenParentRelation(xRel);
                }
            }
        }

        public List<TableTemplateTplSymbols.ParentRelationsItem> GetParentRelationsItems(bool pExcludeNotMapped)
        {
            // With pExcludeNotMapped false every parent settings item is returned, and with true
            // only the mapped ones.
            List<TableTemplateTplSymbols.ParentRelationsItem> xRetItems = new List<TableTemplateTplSymbols.ParentRelationsItem>();

            for (int i = 0; i < Options.ParentRelations.Count; i++)
            {
                TableTemplateTplSymbols.ParentRelationsItem xRel = (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(i);
                if (pExcludeNotMapped == false || xRel.IsMapped)
                {
                    xRetItems.Add(xRel);
                }
            }
            return xRetItems;

        }

        public List<TableTemplateTplSymbols.ChildRelationsItem> GetChildRelationsItems(bool pExcludeNotMapped)
        {
            // Same filter as GetParentRelationsItems, applied to child settings.
            List<TableTemplateTplSymbols.ChildRelationsItem> xRetItems = new List<TableTemplateTplSymbols.ChildRelationsItem>();

            for (int i = 0; i < Options.ChildRelations.Count; i++)
            {
                TableTemplateTplSymbols.ChildRelationsItem xRel = (TableTemplateTplSymbols.ChildRelationsItem)Options.ChildRelations.GetSymbolItemFor(i);
                if (pExcludeNotMapped == false || xRel.IsMapped)
                {
                    xRetItems.Add(xRel);
                }
            }
            return xRetItems;

        }

        private void GenColumns()
        {
            // For each usable column the property is created or reused. A null result throws.
            foreach (Column xColumn in Table.DbColumns)
            {
                if (!CheckColumn(xColumn))
                {
                    continue;
                }

                ClassProperty xProperty = GetProperty(xColumn);
                if (xProperty == null)
                {
                    throw new Exception("Column could not be generated. Name:" + xColumn.Name);
                }

                Property xCustomProp = xColumn.CustomProperties["IsFileReference"];

                // The IsFileReference custom property is compared case-insensitively with "true".
                // When it matches and BLOB properties are on, a companion byte-array property is
                // added.
                if (xCustomProp != null && xCustomProp.Value.ToLower() == "true")
                {
                    if (Options.CreateBlobProperties != false)
                    {
                        GetBlobProperty(xProperty);
                    }
                }

                // With the option on, a column that has a list validator also gets a read-only
                // label property.
                if (Options.ListValidatorAddProperty)
                {
                    ListValidation xListValidation = xColumn.Validations.GetByType(typeof(ListValidation), false) as ListValidation;
                    if (xListValidation != null)
                    {
                        CreateListValidatorProperty(xListValidation, xProperty);
                    }
                }
                
            }
        }

        private ClassProperty CreateListValidatorProperty(ListValidation pListValidator, ClassProperty pParentProperty)
        {
            if (pListValidator == null)
            {
                throw new ArgumentNullException("pListValidator");
            }
            // Throws unless the validator is enabled and valid, the parent property is given and
            // the postfix is non-empty. An empty postfix would give the label property the same
            // name as the column property.
            if (pListValidator.Enabled  == false)
            {
                throw new ArgumentOutOfRangeException("pListValidator is not enabled");
            }

            if (pListValidator.IsValid == false)
            {
                throw new ArgumentOutOfRangeException("pListValidator is not valid");
            }

            if (pParentProperty == null)
            {
                throw new ArgumentNullException("pParentProperty");
            }

            if (string.IsNullOrEmpty(Options.ListValidatorPropertyPostFix))
            {
                throw new Exception("You need to have a postfix otherwise the property name will be the same as the column property");
            }


            // The label property reuses the parent's ID and name with the postfix appended. It is
            // a read-only string with no field, and its getter comes from GetListValidatorCode.
            ClassProperty xListValidatorProperty = new ClassProperty(pParentProperty.ID + Options.ListValidatorPropertyPostFix, pParentProperty.Name + Options.ListValidatorPropertyPostFix, "System.String");
            xListValidatorProperty.IsVirtual = true;
            xListValidatorProperty.HasSetter = false;
            CodeBlock xGetter = GetListValidatorCode(pListValidator, pParentProperty);

            xListValidatorProperty.GetterCode = xGetter.Source;
            xListValidatorProperty.HasPrivateField = false;
            xListValidatorProperty.Help.Summary = "This property contains a calculated, bindable value of a List Validator. Normally, the list validator maps a value into a better/nicer desription. If you do not want this property to be generated you can turn it OFF by using the Template Options.";
            xListValidatorProperty.Help.Remarks = "Auto-Generated Property (from ListValidator)";
            _cBuilder.Properties.Add(xListValidatorProperty);
            return xListValidatorProperty;
        }

        protected virtual CodeBlock GetListValidatorCode(ListValidation pListValidator, ClassProperty pParentProperty)
        {
            // The getter reads the parent's field directly, so a property without a field throws
            // here.
            if (!pParentProperty.HasPrivateField)
            {
                throw new ArgumentException("The Parent porperty must have a field, currently the property has no field");
            }

            Type xNetType = TypeUtils.GetType(pParentProperty.NetType);
            bool xDataIsString = xNetType.Equals(typeof(string));

            CodeBlock xCB = new CodeBlock(pListValidator, "ListValidation", "List Validation Items");
            xCB.AddComment("This code is generated based on the Database Repository , List Validation Items");

            // List comparisons run only when the field is not null, and the first equal value
            // returns its label. Example: a field holding "A" with list item A→"Active" returns
            // "Active". Values and labels are quoted when the property type is string.
            xCB.Add("if ( !({0}) )", FrameworkUtils.GetNullExpression(xNetType, pParentProperty.FieldName));
            xCB.OpenBracket();
            foreach (ValidationListItem xValue in pListValidator.ListValues)
            {
                xCB.Add("if ( {0}.Equals({1})) return {2};", pParentProperty.FieldName, 
                    xDataIsString ? FrameworkUtils.Quote(xValue.Value) : xValue.Value, 
                    xDataIsString ? FrameworkUtils.Quote(xValue.Label) : xValue.Label);
            }
            xCB.CloseBracket();

            // Code after the null block handles null or unlisted values: a user block, then the
            // configured action.
            xCB.AddUser("BeforeAction", "Before invalid value action");

            // The four actions are: throw an exception naming the property, return "Invalid
            // Value", return the raw field, or return the default item's label. Any other option
            // value throws at generation time.
            if (Options.ListValidatorWrongValueAction == AssemblyListValidatorWrongValueAction.ReturnException)
            {
                string xErrorMsg = string.Format("Property =[{0}] does not contain a valid value (List Validator)", pParentProperty.Name);
                xCB.Add("throw new Exception({0});", FrameworkUtils.Quote(xErrorMsg));
            }
            else if (Options.ListValidatorWrongValueAction == AssemblyListValidatorWrongValueAction.ReturnInvalidText)
            {
                string xInvalidValue = "Invalid Value";
                xCB.Add("return {0};", FrameworkUtils.Quote(xInvalidValue));
            }
            else if (Options.ListValidatorWrongValueAction == AssemblyListValidatorWrongValueAction.ReturnOriginalValue)
            {
                xCB.Add("return {0};", pParentProperty.FieldName);
            }
            else if (Options.ListValidatorWrongValueAction == AssemblyListValidatorWrongValueAction.ReturnDefaultValue)
            {
                // ReturnDefaultValue needs a default item at generation time. If none exists the
                // error is raised here, not in the generated code.
                ValidationListItem xDefaultValue = pListValidator.GetDefaultListItem();
                if (xDefaultValue == null)
                {
                    throw new Exception("You have Selected to return the Default value but this validator has no default value");
                }
                xCB.Add("return {0};", xDataIsString ? FrameworkUtils.Quote(xDefaultValue.Label) : xDefaultValue.Label);
            }
            else
            {
                throw new Exception("Unknow action type=" + Options.ListValidatorWrongValueAction);
            }

            return xCB;
        }
        public bool CheckColumn(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            // Used as the common filter for columns, constructors and validations. A column is
            // usable unless it is excluded, or binary while BLOB support is off.
            if (pColumn.IsExcluded.Value)
            {
                return false;
            }

            if (!Options.UseBLOBs.Value)
            {
                if (pColumn.GwType.Value == GwType.Binary)
                {
                    return false;
                }
            }
            return true;
        }

        private void GenExtendedDateTime(ClassProperty pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            // Adds _Date and _Time string companions to a DateTime property. Each gets the same
            // getter logic with a different formatting method.
            ClassProperty xDateTimeProperty = new ClassProperty(pProperty.ID + "_Date", pProperty.Name + "_Date", "System.String");
            xDateTimeProperty.IsVirtual = true;
            bool xHasSetter = true;


            // Outside simplified mode a foreign-key column makes both companions read-only,
            // matching the read-only handling of foreign columns in GenParentRelation.
            if (!Options.SimplifiedParentProperty)
            {
                Column xColumn = pProperty.RelatedEntity as Column;
                if (BoLayerTpl.IsForeign(xColumn))
                {
                    xHasSetter = false;
                }
            }


            if (xHasSetter)
            {
                xDateTimeProperty.SetterCode = GenExtDateTimeSetterForDate(pProperty);
            }
            else
            {
                xDateTimeProperty.HasSetter = false;
            }

            xDateTimeProperty.GetterCode = GenExtDateTimeGetter(pProperty, "ToShortDateString");
            xDateTimeProperty.HasPrivateField = false;
            xDateTimeProperty.Help.Summary = "This property contains a calculated, bindable value of the DATE part of a DateTime property. If you want to only work with the DATE and ignore the underlying TIME component then you could use this property.";
            xDateTimeProperty.Help.Remarks = "Auto-Generated Property";
            _cBuilder.Properties.Add(xDateTimeProperty);


            ClassProperty xTimeProperty = new ClassProperty(pProperty.ID + "_Time", pProperty.Name + "_Time", "System.String");
            xTimeProperty.IsVirtual = true;
            if (xHasSetter)
            {
                xTimeProperty.SetterCode = GenExtDateTimeSetterForTime(pProperty);
            }
            else
            {
                xTimeProperty.HasSetter = false;
            }
            xTimeProperty.GetterCode = GenExtDateTimeGetter(pProperty, "ToShortTimeString");
            xTimeProperty.HasPrivateField = false;
            xTimeProperty.Help.Summary = "This property contains a calculated, bindable value of the TIME part of a DateTime property. If you want to only work with the TIME and ignore the underlying DATE component then you could use this property.";
            xTimeProperty.Help.Remarks = "Auto-Generated Property";
            _cBuilder.Properties.Add(xTimeProperty);
        }

        private static string GenExtDateTimeGetter(ClassProperty pProperty, string pMethod)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            if (string.IsNullOrEmpty(pMethod))
            {
                throw new ArgumentNullException("pMethod");
            }

            // Generated getter returns empty when a nullable value has no value, or when the value
            // formats the same as DateTime.MinValue with the given method; otherwise it returns
            // the formatted part. Placeholders are substituted at the end, so the code text can be
            // written once for both methods.
            bool xIsNullable = pProperty.IsNullable;
            string xCodeSeg = xIsNullable ? " !%pPropertyName%.HasValue" : "%pPropertyName%.%pMethod%() == System.DateTime.MinValue.%pMethod%()";

            string xRetCode = "if ( " + xCodeSeg + " ) " + Environment.NewLine;
            xRetCode += "{ " + Environment.NewLine;
            xRetCode += " return String.Empty;" + Environment.NewLine;
            xRetCode += "} " + Environment.NewLine;
            xRetCode += "else " + Environment.NewLine;
            xRetCode += "{ " + Environment.NewLine;

            if (xIsNullable)
            {
                xRetCode += "if ( %pPropertyName%.Value.%pMethod%() == System.DateTime.MinValue.%pMethod%() ) " + Environment.NewLine;
                xRetCode += " return String.Empty;" + Environment.NewLine;
                xRetCode += "else  " + Environment.NewLine;
                xRetCode += " return %pPropertyName%.Value.%pMethod%();" + Environment.NewLine;
            }
            else
            {
                xRetCode += " return %pPropertyName%.%pMethod%();" + Environment.NewLine;
            }

            xRetCode += "} " + Environment.NewLine;



            xRetCode = xRetCode.Replace("%pPropertyName%", pProperty.Name);
            xRetCode = xRetCode.Replace("%pMethod%", pMethod);


            return xRetCode;
        }

        private static string GenExtDateTimeSetterForDate(ClassProperty pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            // Date setter, where _Time is the sibling property. Both parts empty gives null or
            // MinValue. Date empty with time set combines MinValue's date with the current time.
            // Date set with time empty combines the new date with MinValue's long time. Both set
            // combines the new date with the current time formatted HH:mm:ss.fff.
            string xValueTime = pProperty.GetValueExpression() + ".ToString(\"HH:mm:ss.fff\")";
            string xMinTime = "System.DateTime.MinValue.ToShortDateString()";

            string xSetter = "if ( string.IsNullOrEmpty( value ) )  " + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " if (string.IsNullOrEmpty(%pPropertyName%_Time)) ";
            xSetter += "{" + Environment.NewLine + Environment.NewLine;
            if (pProperty.IsNullable)
            {
                xSetter += "%pPropertyName% = null;" + Environment.NewLine;
            }
            else
            {
                xSetter += "%pPropertyName% = System.DateTime.MinValue;" + Environment.NewLine;
            }


            xSetter += "}" + Environment.NewLine;
            xSetter += " else" + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " %pPropertyName% = " + GenConvert(xMinTime, xValueTime) + ";" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += " else" + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " if (string.IsNullOrEmpty(%pPropertyName%_Time)) " + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " %pPropertyName% = " + GenConvert("value", "System.DateTime.MinValue.ToLongTimeString()") + ";" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += " else" + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " %pPropertyName% = " + GenConvert("value", xValueTime) + ";" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;




            xSetter = xSetter.Replace("%pPropertyName%", pProperty.Name);

            return xSetter;
        }

        private static string GenExtDateTimeSetterForTime(ClassProperty pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            // Time setter mirrors the date setter. Both parts empty gives null or MinValue. Time
            // empty with date set keeps the current date with MinValue's long time. Time set with
            // date empty combines MinValue's date with the new time. Both set combines the _Date
            // text with the new time.
            string xValueDate = pProperty.GetValueExpression() + ".ToShortDateString()";

            string xSetter = "if ( string.IsNullOrEmpty( value ) )  " + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " if (string.IsNullOrEmpty(%pPropertyName%_Date)) " + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            if (pProperty.IsNullable)
            {
                xSetter += "%pPropertyName% = null;" + Environment.NewLine;
            }
            else
            {
                xSetter += "%pPropertyName% = System.DateTime.MinValue;" + Environment.NewLine;
            }


            xSetter += "}" + Environment.NewLine;
            xSetter += " else" + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " %pPropertyName% = " + GenConvert(xValueDate, "System.DateTime.MinValue.ToLongTimeString()") + ";" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += " else" + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " if (string.IsNullOrEmpty(%pPropertyName%_Date)) " + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " %pPropertyName% = " + GenConvert("System.DateTime.MinValue.ToShortDateString()", "value") + ";" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += " else" + Environment.NewLine;
            xSetter += "{" + Environment.NewLine;
            xSetter += " %pPropertyName% = " + GenConvert(pProperty.Name + "_Date", "value") + ";" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;
            xSetter += "}" + Environment.NewLine;




            xSetter = xSetter.Replace("%pPropertyName%", pProperty.Name);

            return xSetter;
        }

        private static string GenConvert(string pDateValue, string pTimeValue)
        {
            if (string.IsNullOrEmpty(pDateValue))
            {
                throw new ArgumentNullException("pDateValue");
            }

            if (string.IsNullOrEmpty(pTimeValue))
            {
                throw new ArgumentNullException("pTimeValue");
            }

            // Emits Convert.ToDateTime over " " + date + " " + time, so parsing follows the
            // culture of the process running the generated code. Empty arguments throw.
            return string.Format("Convert.ToDateTime( \" \" + {0} + \" \" + {1} ) ", pDateValue,
                                  pTimeValue);
        }

        private static void SetHelp(ClassProperty pProperty, Entity pEntity)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            if (pEntity == null)
            {
                throw new ArgumentNullException("pEntity");
            }

            // Description is appended to Summary, but non-empty Comments then replace Summary
            // entirely. HelpInfo's description is appended to Remarks. Example: Description "D"
            // and Comments "C" leave Summary as "C".
            if (!string.IsNullOrEmpty(pEntity.Description))
            {
                pProperty.Help.Summary += pEntity.Description;
            }
            if (!string.IsNullOrEmpty(pEntity.Comments))
            {
                pProperty.Help.Summary = pEntity.Comments;
            }
            if (!string.IsNullOrEmpty(pEntity.HelpInfo.Description))
            {
                pProperty.Help.Remarks += pEntity.HelpInfo.Description;
            }
        }

        /// <summary>
        /// Relations mapped as childs of this POCO.
        /// </summary>
        [IgnoreEntityPropertyAttribute]
        public List<Relation> MappedChildRels
        {
            get
            {
                // Returns mapped child relations whose status is DevTime. The list is empty when
                // relations or child relations are switched off. MappedParentRels below applies
                // the same filter to parent relations.
                List<Relation> xRetRetions = new List<Relation>();
                if (Options.GenerateRelations.Value)
                {
                    if (Options.GenChildsRelations)
                    {
                        for (int i = 0; i < Options.ChildRelations.Count; i++)
                        {
                            TableTemplateTplSymbols.ChildRelationsItem xChildRel = (TableTemplateTplSymbols.ChildRelationsItem)Options.ChildRelations.GetSymbolItemFor(i);
                            if (!xChildRel.IsMapped)
                            {
                                continue;
                            }
                            Relation xRel = Options.ChildRelations[i];
                            if (xRel == null)
                            {
                                continue;
                            }
                            if (xRel.EntityStatus == EntityStatus.DevTime)
                            {
                                xRetRetions.Add(xRel);
                            }
                        }
                    }
                }
                return xRetRetions;
            }
        }

        /// <summary>
        /// Relations mapped as parents of this POCO.
        /// </summary>
        [IgnoreEntityPropertyAttribute]
        public List<Relation> MappedParentRels
        {
            get
            {
                List<Relation> xRetRetions = new List<Relation>();
                if (Options.GenerateRelations.Value)
                {
                    if (Options.GenParentRelations)
                    {
                        for (int i = 0; i < Options.ParentRelations.Count; i++)
                        {
                            Relation xRel = Options.ParentRelations[i];
                            TableTemplateTplSymbols.ParentRelationsItem xRelItem = (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(i);
                            if (xRelItem.IsMapped == false)
                            {
                                continue;
                            }
                            if (xRel==null)
                            {
                                continue;
                            }
                            if (xRel.EntityStatus == EntityStatus.DevTime)
                            {
                                xRetRetions.Add(xRel);
                            }
                        }
                    }
                }
                return xRetRetions;
            }
        }

        protected void GenParentRelation(TableTemplateTplSymbols.ParentRelationsItem pParentRel)
        {
            // Null throws ArgumentException. Unmapped settings are ignored.
            if (pParentRel == null)
            {
                throw new ArgumentException("Relation can not be null!");
            }

            if (!pParentRel.IsMapped)
            {
                return;
            }

            Relation xRelation = GetRelation(pParentRel);
            TableRelation xTableRelation = xRelation.GetTableRelation(Table);

            // No property is emitted when the related item is missing, or excluded from generation
            // or from compilation.
            BaseItem xTemplateItem = BoLayerTpl.FindItem(xTableRelation.RelatedTable, false);
            if (xTemplateItem == null)
            {
                return;
            }

            if (xTemplateItem.IsExcludedFromGeneration || xTemplateItem.IsExcludedFromCompilation)
            {
                return;
            }
            string xType = FrameworkUtils.GetClassName(xTemplateItem.Name);
            ClassProperty xProperty = new ClassProperty(xRelation, xType);


            // An auto-calculated name is used as stored. A user-entered name is normalised through
            // FrameworkUtils.GetPropertyName.
            xProperty.Name = pParentRel.PropertyNameIsAutoCalculated ? pParentRel.PropertyName : FrameworkUtils.GetPropertyName(pParentRel.PropertyName);

            
            xProperty.Help.Summary = "Generated from Relation " + xRelation.Name;
            // The relation attribute carries the relation's Guid, and the property is virtual.
            xProperty.Attributes.Add(GetRelationAttribute(xRelation));
            xProperty.IsVirtual = true;
            _cBuilder.Properties.Add(xProperty);

            if (Options.SimplifiedParentProperty)
            {
                // Simplified mode keeps FK fields and setters. Non-key FK columns get a getter
                // that copies the key from the parent object. Synchronization code is added when
                // such a column, or a column of a composite key, takes part.
                bool xNewKeyProperties = false;
                foreach (Column xColumn in xTableRelation.TableColumns)
                {
                    
                    if (xColumn.IsPrimaryKey || Options.SimplifiedParentProperty)
                    {
                        ClassProperty xProp = GetProperty(xColumn);
                        if (xProp == null)
                        {
                            throw new Exception("Column was not generated. Template Bug.");
                        }

                        if (xColumn.IsPrimaryKey)
                        {
                            if (xColumn.Table.PrimaryKey.IsComposite)
                            {
                                xNewKeyProperties = true;
                            }
                        }
                        else
                        {
                            xNewKeyProperties = true;

                            Column xRelColumn = xTableRelation.Relation.GetRelatedColumn(xColumn);
                            xProp.GetterCode = GetFKGetter(xProperty.Name, xColumn, xRelColumn, false).Source;
                        }
                    }
                }
                if (xNewKeyProperties)
                {
                    GenSynchronizationCode(xProperty, xTableRelation);
                }
            }
            else
            {
                // Full mode: foreign columns lose their setter and field unless the relation is
                // one-to-one. Each column's getter reads through the parent object, and returns
                // the minimum value when no field backs it and the parent is null.
                foreach (Column xColumn in xTableRelation.TableColumns)
                {
                    ClassProperty xProp = GetProperty(xColumn);
                    if (xProp == null)
                    {
                        throw new Exception("Column was not generated. Template Bug.");
                    }

                    bool xForeign = BoLayerTpl.IsForeign(xColumn);
                    if (xForeign)
                    {
                        if (IsOneToOne(xTableRelation)== false)
                        {
                            xProp.HasSetter = false;
                            xProp.HasPrivateField = false;
                        }
                    }

                    Column xRelFKColumn = xTableRelation.Relation.GetRelatedColumn(xColumn);
                    bool xReturnNullValue = !xProp.HasPrivateField;
                    xProp.GetterCode = GetFKGetter(xProperty.Name, xColumn, xRelFKColumn, xReturnNullValue).Source;
                }
            }
        }

        private Relation GetRelation(TableTemplateTplSymbols.ParentRelationsItem pParentRel)
        {
            if (pParentRel == null)
            {
                throw new ArgumentNullException("pParentRel");
            }
            
            // Matches Relation.ID against the settings item's Index parsed as a Guid. Returns null
            // when no parent relation matches.
            foreach (Relation xRelation in Options.ParentRelations)
            {
                if (xRelation.ID == new Guid(pParentRel.Index))
                {
                    return xRelation;
                }                
            }
            return null;
        }


        /// <summary>
        /// This method will generate code to synchronize the FKs with the Object. The getter will not be
        /// used to fetch the Related Entity. It will fetch it whenever it's needed.
        /// </summary>
        protected virtual void GenSynchronizationCode(ClassProperty pProperty, TableRelation pTableRelation)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }


            CodeBlock xGetter = new CodeBlock(this, "Synchronization", "Synchronization ,Fetch on Related Entity");

            // Extends the parent property: the getter fetches the parent lazily from FK field
            // values, and the setter copies the parent's key into the FK fields.
            TableTemplateTpl xRelTpl = BoLayerTpl.FindTableTemplate(pTableRelation.RelatedTable);

            Key xRelatedKey = pTableRelation.GetParentKey();
            
            // The parent side must be a unique key. A primary key uses the factory's Fetch; any
            // other key uses FetchBy followed by the key name.
            if ( xRelatedKey == null || xRelatedKey.IsUnique == false)
            {
                string xStrRelatedKey = "No Related Key Found";
                if (xRelatedKey != null)
                {
                    xStrRelatedKey = xRelatedKey.Name;
                }
                string xErrorMsg = string.Format("The Relation [{0}] is based on non-unique key [{1}].", pTableRelation.Name, xStrRelatedKey);
                throw new Exception(xErrorMsg);
            }
            

            string xFactoryMethod;

            if (xRelatedKey.IsPrimary)
            {
                xFactoryMethod = "Fetch";
            }
            else
            {
                xFactoryMethod = "FetchBy" + xRelatedKey.Name;
            }


            string xCallParams = string.Empty;
            string xConditionRight = string.Empty;
            string xConditionLeft = string.Empty;
            string xConditionSameObject = string.Empty; // same reference, do not requied new fetch

            int xFieldNro = 0;
            // For each FK column, four fragments grow, joined by " || ": the factory call
            // parameters, an "FK is empty" test, a "cached parent equals the minimum" test and a
            // "cached parent missing or different" test.
            foreach (Column xSourceColumn in pTableRelation.TableColumns)
            {
                if (!string.IsNullOrEmpty(xCallParams))
                {
                    xCallParams += ",";
                }
                xCallParams += GetFieldValue(xSourceColumn, "Value");
                if (xFieldNro > 0)
                {
                    xConditionRight += " || ";
                    xConditionSameObject += " || ";
                }
                xConditionRight += GetRequiredExpression(xSourceColumn, AssemblyReplacementType.UseFieldName);
                Column xDestinationColumn = xSourceColumn.GetRelatedColumn(pTableRelation.RelatedTable);
                // A non-nullable destination has no null, so its minimum value also counts as
                // empty. Example: an int key that is 0 or Int32.MinValue does not trigger a fetch.
                if (!xDestinationColumn.IsNullable.Value)
                {
                    xConditionRight += " || ";

                    xConditionRight += string.Format("{0}.Equals({1})",
                                                     GetFieldValue(xSourceColumn, "Value"),
                                                     GetMinExpression(xDestinationColumn));
                }

                xConditionSameObject += string.Format("{0}.{1}.Equals({2})",
                                                      pProperty.FieldName,
                                                      FrameworkUtils.GetPropertyName(xDestinationColumn.Name),
                                                      GetMinExpression(xSourceColumn));

                // Setter code runs when the value changes. A null parent writes the minimum into
                // the FK field; otherwise the parent's property is copied with any needed cast.
                pProperty.SetterCodeWhenChanged.Add("if ( {0}==null ) {1} = {3}; else {1} = {4}{0}.{2}; ", "value",
                                                 FrameworkUtils.GetFieldName(xSourceColumn.Name),
                                                 FrameworkUtils.GetPropertyName(xDestinationColumn.Name),
                                                 GetMinExpression(xSourceColumn),
                                                 FrameworkUtils.GetCast(xSourceColumn, xDestinationColumn)
                                                 );

                if (xFieldNro > 0)
                {
                    xConditionLeft += " || ";
                }
                xConditionLeft += string.Format(" ({1} == null || {0} != {1}.{2}) ",
                                                GetFieldValue(xSourceColumn, "Value"),
                                                pProperty.FieldName, 
                                                FrameworkUtils.GetPropertyName(xDestinationColumn.Name)
                    );

                xFieldNro++;
            }

            // Generated getter: when the cached parent is missing or out of sync, an empty FK
            // drops a cache that matches the minimum; otherwise a new parent is fetched with the
            // FK values. Example: FK 42 with a cached parent whose key is 7 triggers a fetch of
            // 42.
            xGetter.Add("if ( {0} ) ", xConditionLeft);
            xGetter.OpenBracket();
            xGetter.Add("if ( {0} ) ", xConditionRight);
            xGetter.OpenBracket();
            xGetter.Add("if ( {0} != null && ( {1} ) )", pProperty.FieldName, xConditionSameObject);
            xGetter.OpenBracket();
            xGetter.Add("  {0} = null;", pProperty.FieldName);
            xGetter.CloseBracket();
            xGetter.CloseBracket();
            xGetter.Add("else");
            xGetter.OpenBracket();
            xGetter.Add("  {0} = (new {1}()).{2}({3});", pProperty.FieldName,
                                                     xRelTpl.FactoryClassName,
                                                     xFactoryMethod,
                                                     xCallParams);
            xGetter.CloseBracket();
            xGetter.CloseBracket();

            pProperty.GetterCode += xGetter.Source;
        }

        private static string GetFieldValue(Column pColumn, string pPropertyModifier )
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            string xField = FrameworkUtils.GetFieldName(pColumn.Name);
            if (!string.IsNullOrEmpty(pPropertyModifier))
            {
                // The modifier, such as ".Value", is appended only when the column is nullable and
                // its GwType's IsNullable() returns false.
                if (!pColumn.GwType.Value.IsNullable())
                {
                    if (pColumn.IsNullable.Value)
                    {
                        xField += "." + pPropertyModifier;
                    }
                }
            }
            return xField;
        }

        protected virtual CodeBlock GetFKGetter(string pObjectName, Column pColumn, Column pRelatedColumn, bool pReturnNullValue)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            if (string.IsNullOrEmpty(pObjectName))
            {
                throw new ArgumentNullException("pObjectName");
            }

            if (pRelatedColumn == null)
            {
                throw new ArgumentNullException("pRelatedColumn");
            }

            // GetCast supplies any cast needed between the local and related column types.
            string xRelatedPropertyName = FrameworkUtils.GetPropertyName(pRelatedColumn.Name);

            CodeBlock xCB = new CodeBlock(this, "FetchRelated", "Fetch on Related Entity");
            xCB.Add("if ( {0} != null ) ", pObjectName);
            xCB.OpenBracket();
            // Simplified mode assigns the FK field from the parent's property when the parent is
            // set, and the rest of the getter follows. Full mode returns that property directly
            // instead.
            if (Options.SimplifiedParentProperty)
            {
                xCB.Add("{0} = {3}{1}.{2};", FrameworkUtils.GetFieldName(pColumn.Name), pObjectName,
                        xRelatedPropertyName, FrameworkUtils.GetCast(pColumn, pRelatedColumn));
            }
            else
            {
                xCB.Add("return {0}{1}.{2};", FrameworkUtils.GetCast(pColumn, pRelatedColumn), pObjectName,
                        xRelatedPropertyName);
            }
            xCB.CloseBracket();

            if (!Options.SimplifiedParentProperty)
            {
                // With pReturnNullValue, full mode adds an else branch that returns the minimum
                // value when the parent is null.
                if (pReturnNullValue)
                {
                    xCB.Add("else");
                    xCB.OpenBracket();
                    xCB.Add("return {0};", GetMinExpression(pColumn));
                    xCB.CloseBracket();
                }
            }

            return xCB;
        }

        protected virtual ClassProperty GetProperty(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            if (pColumn.IsExcluded.Value)
            {
                throw new ArgumentNullException("Column is excluded. GetProperty should not be called.");
            }

            // Returns the property already registered for the column's ID, which makes repeated
            // calls from GenColumns and GenParentRelation share one member.
            ClassProperty xProperty = _cBuilder.Properties[pColumn.ID];
            if (xProperty != null)
            {
                return xProperty;
            }

            xProperty = new ClassProperty(pColumn, NHibernate.GetDataType(pColumn));
            // A name already used by another class member throws rather than producing a duplicate
            // member.
            if (_cBuilder.CheckDuplicateMember(xProperty.Name))
            {
                throw new Exception("There is already another class member with this Name:" + xProperty.Name);
            }

            // The string getter returns TrimEnd of non-empty values. The length check in the
            // setter throws OverflowException when the trimmed value exceeds DataLength. Example:
            // with a limit of 10, an 11-letter value plus trailing spaces throws.
            if (Options.TrimString.Value && pColumn.GwType.Value == GwType.String)
            {
                xProperty.GetterCode = string.Format("if ( !string.IsNullOrEmpty({0})) return {0}.TrimEnd();", xProperty.FieldName);
            }

            if (Options.ValidateDbLength.Value && pColumn.HasDataLength)
            {
                string xErrorMsg = FrameworkUtils.Quote(string.Format("The Column '{0}' has a limit of '{1}' characters.", pColumn.Name, pColumn.DataLength.Value));
                xProperty.SetterCode = string.Format("if ( !string.IsNullOrEmpty(value) && value.TrimEnd().Length > {0} ) throw new OverflowException({1});", pColumn.DataLength.Value, xErrorMsg);
            }

            xProperty.IsVirtual = true;

            // The initial value is quoted for strings and emitted raw for other types.
            if (!string.IsNullOrEmpty(pColumn.InitialValue.Value))
            {
                if (pColumn.GwType.Value == GwType.String)
                {
                    xProperty.InitialValue = FrameworkUtils.Quote(pColumn.InitialValue.Value);
                }
                else
                {
                    xProperty.InitialValue = pColumn.InitialValue.Value;
                }
            }

            if (Options.GenPropertyChanged.Value)
            {
                xProperty.RaisePropertyChanged = true;
            }

            // For tables (not custom views), identity columns are read-only unless
            // AutoNumberedHasSetter is set, and an identity inside a composite key throws.
            // Computed columns are always read-only.
            if (!(Table is CustomView))
            {
                if (pColumn.IsAutoNumber.Value && pColumn.AutoNumberType.Value == AutoNumberType.TableIdentity)
                {
                    if (!Options.AutoNumberedHasSetter.Value)
                    {
                        Key xPK = Table.PrimaryKey;
                        if (xPK != null && xPK.IsComposite && xPK.GetColumns().Contains(pColumn))
                        {
                            throw new Exception("Identities inside a Composite Primary Key are not supported. Table:" + Table.Name + " Column (Identity): " + pColumn.Name);
                        }
                        xProperty.HasSetter = false;
                    }
                }

                if (pColumn.ColumnType == ColumnType.Computed)
                {
                    xProperty.HasSetter = false;
                }
            }

            SetHelp(xProperty, pColumn);

            // DateTime columns get their _Date and _Time companions here, before the property
            // itself is registered.
            if (pColumn.GwType.Value == GwType.DateTime)
            {
                if (Options.ExtendedDateTime.Value)
                {
                    GenExtendedDateTime(xProperty);
                }
            }

            _cBuilder.Properties.Add(xProperty);
            return xProperty;
        }

        /// <summary>
        /// Builds a read-only byte[] property named after the column property plus the configured
        /// suffix, whose getter calls Utils.ReadFile with the column property. An existing property
        /// with that name is reused. Throws when BLOB properties are off or the suffix is empty.
        /// </summary>
        protected virtual ClassProperty GetBlobProperty(ClassProperty pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            if (!Options.CreateBlobProperties)
            {
                throw new ArgumentNullException("Method should not be called.");
            }

            if (string.IsNullOrEmpty(Options.BLOBPropertySubFix))
            {
                throw new ArgumentNullException("Validation should catch this case");
            }

            string xBlobName = pProperty.Name + Options.BLOBPropertySubFix;
            ClassProperty xBlobProperty = _cBuilder.Properties[xBlobName];
            if (xBlobProperty != null)
            {
                return xBlobProperty;
            }

            xBlobProperty = new ClassProperty(pProperty.ID, xBlobName, "byte[]", true, false);
            xBlobProperty.HasPrivateField = false;
            xBlobProperty.GetterCode = string.Format("return Utils.ReadFile({0});", pProperty.Name);
            xBlobProperty.IsVirtual = true;

            if (_cBuilder.CheckDuplicateMember(xBlobProperty.Name))
            {
                throw new Exception("There is already another class member with this Name:" + xBlobProperty.Name);
            }

            _cBuilder.Properties.Add(xBlobProperty);
            return xBlobProperty;
        }

        protected void GenChildRelation(TableTemplateTplSymbols.ChildRelationsItem pChildRel)
        {
            if (pChildRel == null)
            {
                throw new ArgumentNullException("pChildRel");
            }

            if (!pChildRel.IsMapped)
            {
                return;
            }

            Relation xRelation = null;
            // The relation is located by matching its ID with the settings item's Index parsed as
            // a Guid.
            foreach (Relation xRel in Options.ChildRelations)
            {
                if (xRel.ID == new Guid(pChildRel.Index))
                {
                    xRelation = xRel;
                    break;
                }
            }


            TableRelation xTableRelation = xRelation.GetTableRelation(Table);



            BaseItem xRelatedItem = BoLayerTpl.FindItem(xTableRelation.RelatedTable, false);
            // A related item excluded from compilation causes a warning, and the relation is
            // unmapped here, so the next run skips it.
            if (xRelatedItem.IsExcludedFromCompilation)
            {
                FrameworkUtils.MsgService.ShowWarningFormatted(@"Item '{0}' has been excluded but it was still used from Item '{1}' .The template , to fix this situation, has automatically turned OFF the mapping of this relation '{2}'.", "Template Changed", FrameworkUtils.GetClassName(xRelatedItem.Name), ClassName, xRelation.Name);
                
                pChildRel.IsMapped  = false;
                return ;
            }
            
            BaseItem xRelItem = BoLayerTpl.FindItem(xTableRelation.RelatedTable, false);
            if (xRelItem == null)
            {
                throw new Exception("Related project item not found");
            }

            string xRelatedTypeName = FrameworkUtils.GetClassName(xRelItem.Name);

            // One-to-one relations use the related class as the property type. One-to-many
            // relations use IList of it, with a getter that creates an empty List on first access.
            if (pChildRel.IsOneToOne.Value == false)
            {
                xRelatedTypeName = "IList<" + xRelatedTypeName + ">";
            }

            string xRelatedBORef = BoLayerTpl.GetName(xTableRelation.RelatedTable);
            string xParentPropertyName = FrameworkUtils.GetPropertyName(pChildRel.PropertyName);

            ClassProperty xChilds = new ClassProperty(xRelation, xRelatedTypeName);
            xChilds.Name = xParentPropertyName;
            xChilds.Help.Remarks = "This has been automatically being generated because of the mapped 1:Many Relation ";

            xChilds.IsVirtual = true;

            if (pChildRel.IsOneToOne.Value == false)
            {
                xChilds.Help.Summary = "Collection of " + xRelatedBORef + ".";


                xChilds.GetterCode += string.Format(" if ({0} == null) {0} = new List<{1}>();",
                                             FrameworkUtils.GetFieldName(xParentPropertyName), xRelatedBORef) + Environment.NewLine;
            }


            
            if (pChildRel.IsOneToOne.Value == false)
            {
                // Collection properties also get an attribute naming the element type through the
                // namespace-qualified class name.
                xChilds.Attributes.Add(GetCollectionOfAttribute(NameSpace + "." + xRelatedBORef, xRelation));
            }

            _cBuilder.Properties.Add(xChilds);

            // Only one-to-many relations get Add and Delete helper methods named after the
            // relation's property name.
            if (pChildRel.IsOneToOne.Value == false)
            {
                GenChildAdd(pChildRel.PropertyName, xRelatedBORef, xTableRelation);

                GenChildRemove(pChildRel.PropertyName, xRelatedBORef, xTableRelation);
            }
        }

        protected virtual void GenChildRemove(string pChildClass, string pRelatedType, TableRelation pTableRelation)
        {
            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }

            if (string.IsNullOrEmpty(pChildClass))
            {
                throw new ArgumentNullException("pChildClass");
            }

            if (string.IsNullOrEmpty(pRelatedType))
            {
                throw new ArgumentNullException("pRelatedType");
            }

            // Generates a public virtual Delete method that takes the child as a required
            // parameter; its body comes from GenDeleteChild.
            Method xMethod = new Method("Delete" + pChildClass, "void");
            xMethod.Help.Summary = string.Format(
                "Delete an existing {0} object + remove the association it with this instance as it's parent. This method makes easier to add new children and ensures you do not forget to related them correctly.",
                pRelatedType);
            xMethod.Accessibility = Accessibility.Public;
            xMethod.IsVirtual = true;

            Parameter xParam = new Parameter(pRelatedType, pRelatedType);
            xParam.RelatedEntity = pTableRelation;
            xParam.Help = string.Format("The {0} object to be removed from this objects collection.", pRelatedType);
            xParam.IsRequired = true;


            xMethod.Parameters.Add(xParam);

            _cBuilder.Methods.Add(xMethod);
            xMethod.MethodSource.Add(GenDeleteChild(pTableRelation));
        }

        private void GenChildAdd(string pChildClass, string pRelatedType, TableRelation pTableRelation)
        {
            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }

            if (string.IsNullOrEmpty(pChildClass))
            {
                throw new ArgumentNullException("pChildClass");
            }

            if (string.IsNullOrEmpty(pRelatedType))
            {
                throw new ArgumentNullException("pRelatedType");
            }

            // Same shape as GenChildRemove, generating an Add method whose body comes from
            // GetAddNewChild.
            Method xMethod = new Method("Add" + pChildClass, "void");
            xMethod.Help.Summary = string.Format(
                "Add a new {0} object and automatically associate it with this instance as it's parent. This method makes easier to add new children and ensures you do not forget to related them correctly.",
                pRelatedType);
            xMethod.Accessibility = Accessibility.Public;
            xMethod.IsVirtual = true;

            Parameter xParam = new Parameter(pRelatedType, pRelatedType);
            xParam.RelatedEntity = pTableRelation;
            xParam.Help = string.Format("An {0} object to be added to this objects collection.", pRelatedType);
            xParam.IsRequired = true;

            xMethod.Parameters.Add(xParam);

            _cBuilder.Methods.Add(xMethod);
            xMethod.MethodSource.Add(GetAddNewChild(pTableRelation));
        }

        private static ClassAttribute GetCollectionOfAttribute(string pRelatedEntity, Relation pRelation)
        {
            if (string.IsNullOrEmpty(pRelatedEntity))
            {
                throw new ArgumentNullException("pRelatedEntity");
            }

            if (pRelation == null)
            {
                throw new ArgumentNullException("pRelation");
            }

            // The relation attribute gets an extra CollectionOfType parameter holding a typeof
            // over the full element type name.
            ClassAttribute xResult = GetRelationAttribute(pRelation);
            xResult.Parameters.Add("CollectionOfType", "typeof(" + pRelatedEntity + ")");

            return xResult;
        }

        private static ClassAttribute GetRelationAttribute(Relation pRelation)
        {
            if (pRelation == null)
            {
                throw new ArgumentNullException( "pRelation");
            }

            // The attribute holds the relation's Guid as a quoted string, identifying the relation
            // behind a generated member.
            ClassAttribute xRetValue = new ClassAttribute("EldaLioAttribute");
            xRetValue.Parameters.Add("RelationID", FrameworkUtils.Quote(pRelation.ID.ToString()));
            return xRetValue;
        }

        private static ClassAttribute GetIsDataSourceEntity()
        {
            // Marks the generated class with an IsDataSourceEntity flag set to true.
            ClassAttribute xRetValue = new ClassAttribute("EldaLioAttribute");
            xRetValue.Parameters.Add("IsDataSourceEntity",  "true");
            return xRetValue;
        }

        private CodeBlock GetAddNewChild(TableRelation pTableRel)
        {
            if (pTableRel == null)
            {
                throw new ArgumentNullException("pTableRel");
            }

            if (pTableRel.RelatedTable == null)
            {
                throw new ArgumentException("pTableRel");
            }
            string xBOName = BoLayerTpl.GetName(pTableRel.RelatedTable);
            string xParamName = FrameworkUtils.GetParameterName(xBOName);

            string xErrorStrToCheck = xParamName + " failed on the Validate() method.";

            CodeBlock xCollection = new CodeBlock("AddNewChild", string.Format("Add new Child {0} Method", xBOName));

            // The collection name comes from this template's child settings, and the
            // back-reference name from the child template's parent settings.
            string xChildProperty = FindPropertyName(pTableRel.Relation, false, true);

            TableTemplateTpl xChildTpl = BoLayerTpl.FindTableTemplate(pTableRel.RelatedTable);
            string xParentPropertyName = xChildTpl.FindPropertyName(pTableRel.Relation, true, false); // get the Many:1 POCO Property
            // Generated Add sets the child's parent property to this, when the child maps the
            // relation as a parent. It throws with the validation errors when the child template
            // generates validation and the child is invalid, then adds the child to the
            // collection.
            if (!string.IsNullOrEmpty(xParentPropertyName))
            {
                xCollection.AddComment("Set the Parent Property");
                xCollection.Add("{0}.{1} = this;",xParamName, xParentPropertyName);
            }

            if (xChildTpl.Options.GenValidation.Value)
            {
                xCollection.Add("if (!{0}.IsValid) { throw new Exception(\"{1}\" + Error.ErrorsToString( {0}.Validate() ) ); }",xParamName, xErrorStrToCheck);
            }

            xCollection.Add("{0}.Add({1});", xChildProperty, xParamName);
            return xCollection;
        }

        private CodeBlock GenDeleteChild(TableRelation pTableRel)
        {
            if (pTableRel == null)
            {
                throw new ArgumentNullException("pTableRel");
            }

            if (pTableRel.RelatedTable == null)
            {
                throw new ArgumentException("pTableRel");
            }


            string xBOName = BoLayerTpl.GetName(pTableRel.RelatedTable);
            string xParamName = FrameworkUtils.GetParameterName(xBOName);

            CodeBlock xCollection = new CodeBlock("RemoveChild", string.Format("Remove existing Child {0} Method", xBOName));

            string xChildProperty = FindPropertyName(pTableRel.Relation, false, true);

            TableTemplateTpl xChildTpl = BoLayerTpl.FindTableTemplate(pTableRel.RelatedTable);
            string xParentPropertyName = xChildTpl.FindPropertyName(pTableRel.Relation, true, false); // get the Many:1 POCO Property

            // Generated Delete removes the child from the collection first, then clears the
            // child's parent reference when that relation is mapped on the child.
            xCollection.Add("{0}.Remove({1});", xChildProperty, xParamName);

            if (!string.IsNullOrEmpty(xParentPropertyName))
            {
                xCollection.AddComment("Remove the Association with the Parent object");
                xCollection.Add("{0}.{1} = null;", xParamName, xParentPropertyName);
            }

            return xCollection;
        }

        /// <summary>
        /// Generate code for the Validation.
        /// </summary>
        /// <returns></returns>
        protected CodeBlock GenValidate()
        {
            // Builds the body of the generated Validate. Each qualifying repository validation
            // becomes a call to its own generated method, and a non-null Error result is
            // collected.
            CodeBlock xCB = new CodeBlock("Validation", "Adds Validation Code");
            xCB.Add("List<Error> _errors = new List<Error>();");
            xCB.AddUser("ValidateCustomErrors", "Inside Validate Method - Create Custom Errors");
            if (Options.GenDbRepValidations.Value)
            {
                bool xErrorDeclaredInMethod = false;
                foreach (EldaLio.Framework.DBRepository.Validations.Validation xValidation in Table.Validations)
                {
                    // A validation is skipped when it is disabled, invalid, of an unsupported
                    // type, on an unusable column or on an auto-number column.
                    if (xValidation.Enabled == false)
                    {
                        continue;
                    }

                    if (xValidation.IsValid == false)
                    {
                        continue;
                    }

                    if (ValidationTypeSupported(xValidation.GetType()) == false)
                    {
                        continue;
                    }

                    if (CheckColumn(xValidation.Column) == false)
                    {
                        continue;
                    }

                    if (xValidation.Column.IsAutoNumber.Value)
                    {
                        continue;
                    }

                    // A required rule on a non-nullable boolean is skipped, because
                    // GetReqExpression throws for that combination.
                    if (xValidation is EldaLio.Framework.DBRepository.Validations.RequiredValidation)
                    {
                        if (!xValidation.Column.IsNullable.Value)
                        {
                            if (xValidation.Column.GwType.Value == GwType.Boolean)
                            {
                                continue;
                            }                            
                        }
                    }

                    // "Error _error;" is emitted once, before the first call. A table with no
                    // qualifying rule leaves it undeclared.
                    if (!xErrorDeclaredInMethod)
                    {
                        xCB.Add("Error _error;");
                        xCB.AddUser("ValidateCustomAfterErrorDeclared", "Inside Validate Method - After _error declared");
                        xErrorDeclaredInMethod = true;
                    }

                    xCB.AddComment("Call Validator " + xValidation.Name + " for Column : " + xValidation.Column + "(Type:" + xValidation + ")");
                    xCB.Add("_error = this.{0}() ;", xValidation.GetMethodName());
                    xCB.Add(" if ( _error != null ) { _errors.Add(_error); }");
                    GenValidateRule(xValidation);
                }

                // Key validation is appended only for keys that are not auto-numbered, and only
                // with GenPKValidation.
                if (Table.PrimaryKey != null)
                {
                    if (Table.PrimaryKey.IsAutoNumbered == false)
                    {
                        if (Options.GenPKValidation)
                        {
                            xCB.Add(GenValidatePK());
                        }
                    }
                }
            }
            xCB.AddUser("ValidateCustomBeforeErrorReturn", "Inside Validate Method - Before _errors return");
            xCB.Add("return _errors;");
            return xCB;
        }

        private static bool ValidationTypeSupported(Type pType)
        {
            if (pType == null)
            {
                throw new ArgumentNullException("pType");
            }

            // WebMaskValidation is the only type rejected here.
            if (pType == typeof (WebMaskValidation))
            {
                return false;
            }
            return true;
        }

        private CodeBlock GenValidatePK()
        {
            // Throws for an auto-numbered key. GenValidate only calls this for other keys.
            if (Table.PrimaryKey.IsAutoNumbered)
            {
                throw new Exception("It's not correct to generate a Validation for a PK that is autonumber.");
            }


            CodeBlock xCB = new CodeBlock("PKValidation", "Primary Key Validations");

            xCB.LineBreak();
            xCB.AddComment("Primary Key Validation (Template Option)");
            // Each key column gets a required check, except auto-numbered columns and non-nullable
            // booleans, which get an explanatory comment instead.
            foreach (KeyColumn xKeyColumn in Table.PrimaryKey.Columns)
            {
                if (xKeyColumn.Column.IsAutoNumber.Value)
                {
                    xCB.AddComment("Column " + xKeyColumn.Column.Name + " skipped because it's autonumbered.");
                }
                else if (xKeyColumn.Column.GwType.Value == GwType.Boolean && !xKeyColumn.Column.IsNullable.Value)
                {
                    xCB.AddComment("Column " + xKeyColumn.Column.Name + " skipped because it non-nullable boolean.");
                }
                else
                {
                    xCB.Add(GenValidatePKColumn(xKeyColumn.Column));
                }
            }
            xCB.LineBreak();
            return xCB;
        }

        private CodeBlock GenValidatePKColumn(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            CodeBlock xCB = new CodeBlock(pColumn, "PKValidation", "Validation of Primary Key");
            // Quote wraps the message template, and string.Format then inserts the column name
            // into the quoted text.
            string xErrorMsg = string.Format(FrameworkUtils.Quote("The PK Column ({0}) can not be null!. "), pColumn.Name);

            // The condition uses the property form of GetRequiredExpression and adds to the
            // _errors list that the surrounding Validate code declares.
            xCB.Add("if ( {0} ) ", GetRequiredExpression(pColumn));
            xCB.OpenBracket();
            xCB.Add("   _errors.Add( new Error( {0} ) );", xErrorMsg);
            xCB.CloseBracket(); //End if

            return xCB;
        }

        protected virtual void GenValidateRule(EldaLio.Framework.DBRepository.Validations.Validation pValidation)
        {
            if (pValidation == null)
            {
                throw new ArgumentNullException("pValidation");
            }
            // Disabled validations throw. Dispatch goes by runtime type to the typed overloads
            // below.
            if (pValidation.Enabled == false)
            {
                throw new ArgumentNullException("pValidation is not enabled. This method should not be called for Disabled validation.");
            }

            if (pValidation is EldaLio.Framework.DBRepository.Validations.RequiredValidation)
            {
                GenValidateRule((EldaLio.Framework.DBRepository.Validations.RequiredValidation) pValidation);
                return;
            }
            if (pValidation is EldaLio.Framework.DBRepository.Validations.RegExValidation)
            {
                GenValidateRule((EldaLio.Framework.DBRepository.Validations.RegExValidation) pValidation);
                return;
            }
            if (pValidation is EldaLio.Framework.DBRepository.Validations.RangeValidation)
            {
                GenValidateRule((EldaLio.Framework.DBRepository.Validations.RangeValidation) pValidation);
                return;
            }
            if (pValidation is EldaLio.Framework.DBRepository.Validations.ListValidation)
            {
                GenValidateRule((EldaLio.Framework.DBRepository.Validations.ListValidation) pValidation);
                return;
            }
            // EmailValidation is cast to RegExValidation and generated by the regular-expression
            // overload.
            if (pValidation is EldaLio.Framework.DBRepository.Validations.EmailValidation)
            {
                GenValidateRule((EldaLio.Framework.DBRepository.Validations.RegExValidation) pValidation);
                return;
            }
            // Any other validation type throws at generation time.
            throw new Exception("Validator " + pValidation.GetType() + " not yet implemented");
        }

        /// <summary>
        /// This mathod will generate a method that will perfom the Required Validation for the pValidation param.
        /// </summary>
        /// <param name="pValidation"></param>
        public void GenValidateRule(EldaLio.Framework.DBRepository.Validations.RequiredValidation pValidation)
        {
            if (pValidation == null)
            {
                throw new ArgumentNullException("pValidation");
            }
            // Validations on excluded columns throw, because those columns have no property.
            if (pValidation.Column.IsExcluded.Value)
            {
                throw new Exception("Validation with Excluded Column.");
            }


            Method xMethod = new Method(Accessibility.Public, pValidation.GetMethodName(), "Error");
            xMethod.Help.Summary = "Validation Method";
            xMethod.Help.Remarks = "This method was automatically generated based on the DataBase Repository Validations for the Column : " + pValidation.Column.Name;

            xMethod.IsVirtual = true;
            _cBuilder.Methods.Add(xMethod);
            CodeBlock xCodeBlock = xMethod.MethodSource;
            // The generated method returns an Error when the required expression is true,
            // otherwise null.
            xCodeBlock.Add("if ( {0} ) ", GetRequiredExpression(pValidation.Column, AssemblyReplacementType.UsePropertyName));
            xCodeBlock.OpenBracket(); // if
            GenError(pValidation, xCodeBlock);
            xCodeBlock.CloseBracket(); // if (x>0)
            xCodeBlock.Add(" return null;");
        }

        /// <summary>
        /// This mathod will generate a method that will perfom the Range Validation for the pValidation param.
        /// </summary>
        /// <param name="pValidation"></param>
        public void GenValidateRule(EldaLio.Framework.DBRepository.Validations.RangeValidation pValidation)
        {
            if (pValidation == null)
            {
                throw new ArgumentNullException("pValidation");
            }
            Method xMethod = new Method(Accessibility.Public, pValidation.GetMethodName(), "Error");
            xMethod.IsVirtual = true;
            xMethod.Help.Summary = "Validation Method";
            xMethod.Help.Remarks = "This method was automatically generated based on the DataBase Repository Validations for the Column : " + pValidation.Column.Name;
            _cBuilder.Methods.Add(xMethod);
            bool xIsString = pValidation.Column.GwType.Value == GwType.String;

            CodeBlock xCodeBlock = xMethod.MethodSource;
            // Each range becomes its own check that returns an Error, so the value must lie inside
            // every range. Example: with ranges 1..10 and 5..20, 7 passes and 3 fails the second
            // range. String bounds are quoted, and the comparisons use CompareTo.
            foreach (ValidationRange xRange in pValidation.Ranges)
            {
                string xLeft = xIsString ? FrameworkUtils.Quote(xRange.From) : xRange.From;
                string xRight = xIsString ? FrameworkUtils.Quote(xRange.To) : xRange.To;


                string xCondition = string.Format("{0}.CompareTo({1}) >= 0  && {0}.CompareTo({2}) <= 0 ", FrameworkUtils.GetValueExpression(pValidation.Column), xLeft,
                                                  xRight);
                xCodeBlock.Add("if ( !({0}) ) ", xCondition); xCodeBlock.OpenBracket(); // if
                GenError(pValidation, xCodeBlock);
                xCodeBlock.CloseBracket(); // if (x>0)
            }
            xCodeBlock.Add(" return null;");
        }

        /// <summary>
        /// This mathod will generate a method that will perfom the List Validation for the pValidation param.
        /// </summary>
        /// <param name="pValidation"></param>
        public void GenValidateRule(EldaLio.Framework.DBRepository.Validations.ListValidation pValidation)
        {
            if (pValidation == null)
            {
                throw new ArgumentNullException("pValidation");
            }

            Method xMethod = new Method(Accessibility.Public, pValidation.GetMethodName(), "Error");
            xMethod.IsVirtual = true;
            _cBuilder.Methods.Add(xMethod);
            CodeBlock xCodeBlock = xMethod.MethodSource;

            bool xIsString = pValidation.Column.GwType.Value == GwType.String;

            // A nullable string column accepts an empty value before any list comparison.
            if (xIsString && pValidation.Column.IsNullable.Value)
            {
                xCodeBlock.Add("if ( string.IsNullOrEmpty(this.{0})) return null;", FrameworkUtils.GetPropertyName(pValidation.Column.Name));
            }

            // Any equal list value returns null; falling through returns the error.
            foreach (ValidationListItem xRange in pValidation.ListValues)
            {
                string xValue = xRange.GetValue();
                if (xIsString)
                {
                    xValue = FrameworkUtils.Quote(xValue);
                }
                xCodeBlock.Add("if ( {0}.Equals({1}) ) return null;", FrameworkUtils.GetPropertyName(pValidation.Column.Name), xValue);
            }
            GenError(pValidation, xCodeBlock);
        }

        /// <summary>
        /// This mathod will generate a method that will perfom the Regular Expression Validation for the pValidation param.
        /// </summary>
        /// <param name="pValidation"></param>
        public void GenValidateRule(EldaLio.Framework.DBRepository.Validations.RegExValidation pValidation)
        {
            if (pValidation == null)
            {
                throw new ArgumentNullException("pValidation");
            }
            Method xMethod = new Method(Accessibility.Public, pValidation.GetMethodName(), "Error");
            xMethod.IsVirtual = true;
            _cBuilder.Methods.Add(xMethod);
            CodeBlock xCodeBlock = xMethod.MethodSource;

            // An empty value is accepted. The pattern is embedded as a verbatim string, and a
            // successful Regex.Match returns null.
            xCodeBlock.Add("if ( string.IsNullOrEmpty( this.{0} )) return null;", FrameworkUtils.GetPropertyName(pValidation.Column.Name));

            xCodeBlock.Add("if ( System.Text.RegularExpressions.Regex.Match(this.{0} , @{1}).Success ) return null;",
                           FrameworkUtils.GetPropertyName(pValidation.Column.Name), FrameworkUtils.Quote(pValidation.Expression));
            GenError(pValidation, xCodeBlock);
        }

        private static void GenError(EldaLio.Framework.DBRepository.Validations.Validation pValidation, CodeBlock pCB)
        {
            if (pValidation == null)
            {
                throw new ArgumentNullException("pValidation");
            }

            if (pCB == null)
            {
                throw new ArgumentNullException("pCB");
            }

            // Emits creation of the Error with the single-line message, a user block, then the
            // return.
            pCB.Add(" Error _error = new Error();");
            pCB.Add(" _error.ErrorMessage = {0} ;", FrameworkUtils.Quote(pValidation.ErrorMsgSingleLine));
            pCB.AddUser("Returning Error", "Validation Failed / Before Returning the Error");

            pCB.Add(" return _error;");
        }

        #endregion

        #region Template Info

        public override System.Windows.Forms.UserControl GetDesigner()
        {
            // The designer UI is built dynamically from the options object and this template.
            return FrameworkUtils.WorkBenchService.GetDynamicTemplateUI(Options, this);
        }

        public override EldaLio.Framework.Generic.ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult xResult = new ValidationResult();

            // Items excluded from generation are not checked at all.
            if (base.Item.IsExcludedFromGeneration)
            {
                return xResult;
            }

            if (Table == null)
            {
                xResult.AddError(this, "The Table is currently null!");
                return xResult;
            }

            // An invalid table returns the table's own validation result, and no template checks
            // run.
            if (Table.IsValid == false)
            {
                xResult.Merge(this.Table.EntityValidator.ValidationResult);
                return xResult;
            }

            // Views may lack a key. Other tables need the AllowNonPK setting to skip this error.
            if (!(Table is View))
            {
                if (Table.PrimaryKey == null)
                {
                    if (!BOLayerTplConfig.Current.AllowNonPK.Value)
                    {
                        xResult.AddError(this, "This Table (" + Table.Name +
                                               ") has NO PRIMARY KEY and the Templates where configured not to allow this case.");
                    }
                }
            }

            foreach (Column xColumn in Table.Columns)
            {
                if (xColumn.IsExcluded.Value)
                {
                    continue;
                }

                string xColFieldName = FrameworkUtils.GetFieldName(xColumn.Name);
                string xColPropName = FrameworkUtils.GetPropertyName(xColumn.Name);

                // A column whose derived field or property name equals the class name is an error,
                // because the generated member would collide with the class name.
                if (xColFieldName.Equals(ClassName))
                {
                    xResult.AddError(Table, "This Table Template  [" + Item.Name +
                                            " ] has a Field name (based on column name) which collides with the Item/Table Name. Fix: Follow help link.",
                                     this.GetHelpForTopic("NamingCollision"));
                }
                if (xColPropName.Equals(ClassName))
                {
                    xResult.AddError(Table, "This Table Template  [" + Item.Name +
                                            " ] has a Property name (based on column name) which collides with the Item/Table Name. Fix: Follow help link.",
                                     this.GetHelpForTopic("NamingCollision"));
                }

                if (xColumn.IsPrimaryKey)
                {
                    if (xColumn.GwType.Value == GwType.Binary)
                    {
                        if (Options.UseBLOBs.Value != true)
                        {
                            xResult.AddError(this, "This Table [" + Table.Name + "] has a binary in the PK and you have turned OFF BLOB support (default == off) . Please turn if ON and regenerate.");
                        }
                    }
                }

                ValidateColumn(xColumn, xResult);
            }

            // The ILifecycle and key-constructor options both need a primary key.
            if (Options.GenILifeCycle.Value)
            {
                if (Table.PrimaryKey == null)
                {
                    xResult.AddError(this, "ILifeCycle can only apply to an Entity with Primary Key. Table: " + Table);
                    
                }
            }

            if (Options.GenConstructorForPK.Value)
            {
                if (Table.PrimaryKey == null)
                {
                    xResult.AddError(this, "Generate constructor for PK can only be used when there is a Primary Key. ");
                }
            }


            // Every table a CustomView uses must be mapped in the layer. CheckTableMapped may
            // unmap relations as a side effect.
            if (Table is CustomView)
            {
                CustomView xCustomView = (Table as CustomView);
                foreach (BaseTable xTable in xCustomView.UsedTables)
                {
                    CheckTableMapped(xTable, xResult);
                }                
            }

            // Warns when mapped parent relations exist, the cascade warning is on and this class
            // cannot cascade.
            if (Options.GenParentRelations && this.MappedParentRels.Count > 0 && Options.ShowWarningForCascade && !IsCascadable)
            {
                xResult.AddWarning(this, "[Identity Error] This POCO can't be used in cascading operation.", this.GetHelpForTopic("POCO_cant_be_used_in_cascading"));
            }


            foreach (Relation xRelation in MappedChildRels)
            {
                if (xRelation.IsValid == false)
                {
                    xResult.AddError(xRelation, "This Relation '" + xRelation.Name +
                                                " is invalid, cannot map invalid relations");
                    continue;
                }

                CheckRelationMapped(xRelation, xResult);
                TableTemplateTplSymbols.ChildRelationsItem xRelItem = GetChildRelItem(xRelation);
                if (xRelItem == null)
                {
                    throw new Exception("Relation Item was not found on Template symbols. Possible threading issue?");
                }

                TableRelation xTableRelation = xRelation.GetTableRelation(Table);
                if (xRelItem.IsMapped)
                {
                    if (xRelItem.IsOneToOne.Value)
                    {
                        // A one-to-one mapping over a composite relation is an error.
                        if (xTableRelation.RelatedTableColumns.Count > 1)
                        {
                            xResult.AddError(xRelation, "Relation '" + xRelation.Name + " cannot be treated as a one-to-one since it's a composite Relation (more than 1 column ) and this is not allowed in NHibernate. Please go to the Mapped relation and uncheck the 'One-To-One' Template option. This Relation was mapped under property Name:" + xRelItem.PropertyName);
                        }
                    }
                }
            }

            foreach (Relation xRelation in MappedParentRels)
            {
                if (!xRelation.IsValid)
                {
                    xResult.AddError(xRelation, "This Relation '" + xRelation.Name + " is invalid, cannot map invalid relations");
                    continue;
                }

                // A mapped parent relation with more than one free element is an error.
                if (FreeElements(xRelation.GetTableRelation(Table)) > 1)
                {
                    xResult.AddError(xRelation, "This Relation '" + xRelation.Name + "' contains more than 1 Free Element. This is currently not supported by the Templates.");
                }

                CheckRelationMapped(xRelation, xResult);
            }

            if (BoLayerTpl.Options.ValidateXML.Value && System.IO.File.Exists(BoLayerTpl.Options.XSDPath) == false)
            {
                xResult.AddError(this, "XSD File not found File: " + Environment.NewLine + BoLayerTpl.Options.XSDPath);
            }

            // Concurrency and not-mapped-child checks run last. The latter reads the list filled
            // by the most recent RelationsInit.
            Validate_Concurrency(xResult);
            Validate_NotMappedChilds(xResult);
            return xResult;
        }

        private void Validate_NotMappedChilds(ValidationResult pResult)
        {
            // Returns without warnings when nothing was recorded or the warning option is off.
            if (_notMappedRelations.Count == 0)
            {
                return;
            }

            if (Options.ShowWarningForFkNotUsingPK == false)
            {
                return;
            }

            foreach (TableRelation xRel in _notMappedRelations)
            {
                string xError = string.Format("Child Collection ({0}) can not be Generated because the Relation is not based on the Primary Key of Table ({1}). This is an NHibernate restriction.", xRel.RelatedTable.Name, xRel.Table.Name);
                xError += Environment.NewLine + "Executed Action : The Relation has been unmapped to avoid invalid model.";
                pResult.AddWarning(this, xError, "nhibernate_restriction_child");
            }
        }

        protected virtual void Validate_Concurrency(ValidationResult pResult)
        {
            if (pResult == null)
            {
                throw new ArgumentNullException("pResult");
            }

            // With optimistic concurrency on, an unset audit column is an error.
            // IsOptimisticConcurrencyValid relies on this.
            if (Options.UseOptimisticConcurrency
                && Options.AuditColumn == null)
            {
                pResult.AddError(this, "Audit Column is missing (empty)");
            }
        }

        /// <summary>
        /// Use whenever this template needs to request the creation/autoadding of an Audit column.
        /// This will automatically create the column and add it to the current Table (only if isn't already linked 
        /// to the current Table. The code need to check for it.
        /// </summary>
        public void RequestCreatingColumn()
        {
            // When an item service is available the column is added through the action service.
            // Otherwise it is added to the table directly, and the table must become its owner or
            // the method throws.
            IActionService xActionService = ServiceManager.Services.GetService<IActionService>();
            IActionItemService xActionItemService = ServiceManager.Services.GetService<IActionItemService>();
            Column AuditColumn = CreateAuditColumn();
            if (xActionItemService != null)
            {
                xActionService.AddActionItem(xActionItemService.CreateColumn(this.Table, AuditColumn));    
            }
            else
            {
                Table.Columns.Add(AuditColumn);
                if (AuditColumn.Owner != Table)
                {
                    throw new Exception("Table should be the owner");
                }
            }
        }

        private Column CreateAuditColumn()
        {
            // The name comes from the parent layer options and defaults to "Audit". The column
            // type is DateTime.
            string xColumnName = BoLayerTpl.Options.AuditColumnName;
            if (string.IsNullOrEmpty(xColumnName))
            {
                xColumnName = "Audit";
            }

            Column AuditColumn = new Column(xColumnName);
            AuditColumn.GwType.LocalValue = GwType.DateTime;
            AuditColumn.HelpInfo.Description = "Automatically added by NHibernate Templates.";
            
            return AuditColumn;
        }

        protected virtual void ValidateColumn(Column pColumn, ValidationResult pResult)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");    
            }
            if (pResult == null)
            {
                throw new ArgumentNullException("pResult");
                
            }

            // A table-identity column inside a composite key is an error, and GetProperty throws
            // for the same case.
            if (pColumn.IsAutoNumber.Value)
            {
                if (pColumn.AutoNumberType.Value == AutoNumberType.TableIdentity)
                {
                    Key xPK = Table.PrimaryKey;
                    if (xPK != null && xPK.IsComposite && xPK.GetColumns().Contains(pColumn))
                    {
                        pResult.AddError(this,
                                         string.Format(
                                             "Identities inside a Composite Primary Key are not supported. Table:{0}, Column (Identity):{1} " ,
                                             Table.Name, pColumn.Name), this.GetHelpForTopic("identities_inside_a_composite_"));
                    }
                }
            }
        }

        public TableTemplateTplSymbols.ChildRelationsItem GetChildRelItem(Relation pRelation)
        {
            if (pRelation == null)
            {
                throw new ArgumentNullException("pRelation");
            }

            // Returns null when the relation is not in the child list.
            int xIndex = Options.ChildRelations.IndexOf(pRelation);
            if (xIndex < 0)
            {
                return null;
            }
            return (TableTemplateTplSymbols.ChildRelationsItem)Options.ChildRelations.GetSymbolItemFor(xIndex);
        }

        public TableTemplateTplSymbols.ParentRelationsItem GetParentRelItem(Relation pRelation)
        {
            if (pRelation == null)
            {
                throw new ArgumentNullException("pRelation");
            }

            // IndexOf's result is passed to GetSymbolItemFor unchanged, so what an absent relation
            // yields depends on that method.
            int xIndex = Options.ParentRelations.IndexOf(pRelation);
            return (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(xIndex);
        }

        private int FreeElements(TableRelation pTableRelation )
        {
            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }

            int xRetValue = 0;
            // Counts the relation's columns that IsFreeElement accepts. Validate rejects a count
            // above one.
            foreach (Column xColumn in pTableRelation.TableColumns)
            {
                if (IsFreeElement(xColumn, pTableRelation))
                {
                    xRetValue++;
                }                
            }
            return xRetValue;
        }

        /// <summary>
        /// A Free Element is one that is not part of a key constraint.
        /// </summary>
        /// <param name="pColumn"></param>
        /// <param name="pTableRelation"> </param>
        /// <returns></returns>
        private static bool IsFreeElement(Column pColumn, TableRelation pTableRelation)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }

            // A key column is never free, and a column used by at most one relation is never free.
            if (pColumn.IsPrimaryKey)
            {
                return false;
            }

            List<TableRelation> xRelations = pColumn.GetRelations();
            if (xRelations.Count <= 1)
            {
                return false;
            }

            // Otherwise the result is whether the given relation extends the relation with the
            // fewest columns among those using the column.
            TableRelation xCoreRelation = GetCoreRelation(xRelations);

            return IsExtensionOf(pTableRelation, xCoreRelation);
            
        }

        private static bool IsExtensionOf(TableRelation pSourceRelation, TableRelation pTargetRelation)
        {
            if (pSourceRelation == null)
            {
                throw new ArgumentNullException("pSourceRelation");
            }

            if (pTargetRelation == null)
            {
                throw new ArgumentNullException("pTargetRelation");
            }

            // False when the source has more columns than the target. Otherwise columns are
            // compared position by position over the target's column count.
            if (pSourceRelation.TableColumns.Count > pTargetRelation.TableColumns.Count)
            {
                return false;
            }

            for (int i = 0; i < pTargetRelation.TableColumns.Count; i++)
            {
                if (pSourceRelation.TableColumns[i] != pTargetRelation.TableColumns[i])
                {
                    return false;
                }
                
            }
            return true;
        }

        private static TableRelation GetCoreRelation(List<TableRelation> pRelations)
        {
            if (pRelations == null)
            {
                throw new ArgumentNullException("pRelations");
            }
            if (pRelations.Count == 0)
            {
                throw new ArgumentException("Can not be cero.");
            }
            if (pRelations.Count == 1)
            {
                return pRelations[0];
            }

            // Picks the relation with the fewest columns, the earliest one on ties. An empty list
            // throws, and a single relation is returned directly.
            TableRelation xRetValue = pRelations[0];

            foreach (TableRelation xRelation in pRelations)
            {
                if (xRelation.TableColumns.Count < xRetValue.TableColumns.Count)
                {
                    xRetValue = xRelation;
                }
            }
            return xRetValue;
        }

        /// <summary>
        /// This is a private method, it should not be used directly from the acutal code
        /// because it has security checks based on the Item state.
        /// </summary>
        /// <param name="pRelation"></param>
        /// <param name="pInfo"></param>
        private void CheckRelationMapped(Relation pRelation, ValidationResult pInfo)
        {
            if (pRelation == null)
            {
                throw new ArgumentNullException("pRelation");
            }

            TableRelation xTableRelation = pRelation.GetTableRelation(Table);
            // The parent side must rest on a key, and that key must be unique; either failure adds
            // an error. The related table must then be mapped.
            Key xParentKey = xTableRelation.GetParentKey();
            if (xParentKey == null)
            {
                pInfo.AddError(this, "Incorrect Relationship. The parent side of the Relation is not based on a Key (key must also be unique or PK). Relation:" + xTableRelation);
            }
            else
            {
                if (!xParentKey.IsUnique)
                {
                    pInfo.AddError(this, "Incorrect Relationship. The parent side of the Relation is not based on an unique Key. Relation:" + xTableRelation);
                }
            }
            CheckTableMapped(xTableRelation.RelatedTable, pInfo);
        }

        private void CheckTableMapped(BaseTable pTable, ValidationResult pResult)
        {
            // Non-required form: a missing table is an error only when its relations cannot all be
            // unmapped.
            string xErrorMessage = string.Format("Table: {0} was not found in the project and it's needed because it's used by the Template. (a) Add again this BO Item  ..or.. (b) Remove the already mapped Relation.   ", pTable);
            CheckTableMapped(pTable, pResult, xErrorMessage, false);
        }

        private void CheckTableMapped(BaseTable pTable, ValidationResult pResult, string pErrorMessage, bool pIsRequired)
        {
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }
            if (string.IsNullOrEmpty(pErrorMessage))
            {
                throw new ArgumentNullException("pErrorMessage");
            }
            // When no layer item maps the table, all relations with it are unmapped first. An
            // error is added when some relation could not be unmapped, or when pIsRequired is set.
            BaseItem xItem = BoLayerTpl.FindItem(pTable, false);
            if (xItem == null)
            {
                if (RemoveRelationWithTable(pTable) == false || pIsRequired)
                {
                    pResult.AddError(this, pErrorMessage);
                }
            }
        }

        private bool RemoveRelationWithTable(BaseTable pTable)
        {
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }

            // Stops at the first relation that cannot be unmapped. A table with no relations to
            // pTable returns true.
            foreach (TableRelation xTableRelation in Table.GetRelationsWith(pTable))
            {
                if (RemoveRelation(xTableRelation) == false)
                {
                    return false;
                }
            }
            return true;
        }

        private bool RemoveRelation(TableRelation pTableRelation)
        {
            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }

            // One-to-many relations are looked up in the child list and many-to-one relations in
            // the parent list. A relation absent from its list returns false, and any other
            // cardinality throws NotSupportedException.
            switch (pTableRelation.Cardinality)
            {
                case RelationCardinality.OneToMany:
                {
                    int xPos = Options.ChildRelations.IndexOf(pTableRelation.Relation);
                    if (xPos < 0)
                    {
                        return false;
                    }
                    TableTemplateTplSymbols.ChildRelationsItem xChildRel = (TableTemplateTplSymbols.ChildRelationsItem)Options.ChildRelations.GetSymbolItemFor(xPos);
                    xChildRel.IsMapped = false;
                    break;
                }
                case RelationCardinality.ManyToOne:
                {
                    int xPos = Options.ParentRelations.IndexOf(pTableRelation.Relation);
                    if (xPos < 0)
                    {
                        return false;
                    }
                    TableTemplateTplSymbols.ParentRelationsItem xParentRel = (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(xPos);
                    xParentRel.IsMapped = false;
                    break;
                }
                default:
                    throw new NotSupportedException();
                    
            }
            return true;
        }
        #endregion

        public override string Name
        {
            get
            {
                // Once an item is bound, the template's display name is the generated class name.
                if (Item != null)
                {
                    return ClassName;
                }

                return base.Name;
            }
        }

        /// <summary>
        /// Finds the property name of a mapped relation by searching the parent and/or child relations.
        /// </summary>
        /// <param name="pRelation"></param>
        /// <param name="pSearchParentRelations"></param>
        /// <param name="pSearchChildRelations"></param>
        /// <returns></returns>
        public string FindPropertyName(Relation pRelation, bool pSearchParentRelations, bool pSearchChildRelations)
        {
            if (pRelation == null)
            {
                throw new ArgumentNullException("pRelation");
            }

            if (pSearchParentRelations == false && pSearchChildRelations == false)
            {
                throw new ArgumentException("At least one search parameter needs to be set to true. Invalid Usage/Call");
            }

            // Relations are refreshed first, unless the item is already generating, so names are
            // current when called from another template.
            if (this.Item.IsGenerating == false && Item.NeedsRegeneration == GenerationUpdateStatus.Yes)
            {
                RelationsInit();
            }


            // Parent settings are searched before child settings. An auto-calculated name is
            // returned as stored, a user-entered name is normalised, and an empty user name or no
            // match returns null.
            if (pSearchParentRelations)
            {
                for (int i = 0; i < Options.ParentRelations.Count; i++)
                {
                    TableTemplateTplSymbols.ParentRelationsItem xRelItem = (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(i);
                    Relation xRelation = Options.ParentRelations[i];
                    if (xRelation == pRelation)
                    {
                        if (xRelItem.PropertyNameIsAutoCalculated)
                        {
                            return xRelItem.PropertyName;
                        }

                        string xPropName = xRelItem.PropertyName;
                        if (string.IsNullOrEmpty(xPropName))
                        {
                            return null;
                        }
                        return FrameworkUtils.GetPropertyName(xPropName);
                    }
                }
            }
            
            if (pSearchChildRelations)
            {
                for (int i = 0; i < Options.ChildRelations.Count; i++)
                {
                    TableTemplateTplSymbols.ChildRelationsItem xRelItem = (TableTemplateTplSymbols.ChildRelationsItem)Options.ChildRelations.GetSymbolItemFor(i);
                    Relation xRelation = Options.ChildRelations[i];
                    if (xRelation == pRelation)
                    {
                        if (xRelItem.PropertyNameIsAutoCalculated)
                        {
                            return xRelItem.PropertyName;
                        }

                        string xPropName = xRelItem.PropertyName;
                        if (string.IsNullOrEmpty(xPropName))
                        {
                            return null;
                        }
                        return FrameworkUtils.GetPropertyName(xPropName);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calculate the Property Name that can be used for a given column.
        /// 
        /// For non FK columns, the property name is the same as the column name.
        /// For FK columns, the property name will be calculated base on the Mapped multiple
        /// ParentRelation. If there is more than 1 , then the method fails.
        /// 
        /// This method should only be used for One table. If you expect a FK to be 
        /// imported to more than one table then you have to calculate the property name
        /// for each table template and then use the Column.Tag values.
        /// </summary>
        /// <param name="pColumn"></param>
        /// <returns></returns>
        public string GetPropertyName(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            // The column must belong to this template's table, otherwise the method throws.
            if (pColumn.Table != this.Table)
            {
                throw new ArgumentNullException("This method should only be used for Column in Table:" + Table.Name);
            }

            // Non-foreign columns, and all columns in simplified mode, use the plain column
            // property name.
            if (!BoLayerTpl.IsForeign(pColumn))
            {
                return FrameworkUtils.GetPropertyName(pColumn.Name);
            }

            if (pColumn.Table == this.Table)
            {
                if (Options.SimplifiedParentProperty)
                {
                    return FrameworkUtils.GetPropertyName(pColumn.Name);
                }
            }

            int xFoundRefCount = 0;
            string xParentRelMethodName = string.Empty;
            // Scans mapped parent relations that contain the column and whose related column lies
            // in the related table. A related item excluded from compilation falls back to the
            // plain name.
            foreach (TableRelation xTableRel in Table.ParentRelations)
            {
                if (!xTableRel.TableColumns.Contains(pColumn))
                {
                    continue;
                }

                
                int xIndex = Options.ParentRelations.IndexOf(xTableRel.Relation);
                if (xIndex < 0)
                {
                    continue;
                }
                TableTemplateTplSymbols.ParentRelationsItem xParentRelItem = (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(xIndex);

                if (!xParentRelItem.IsMapped)
                {
                    continue;
                }

                Column xColumnRef = pColumn.GetRelatedColumn(xTableRel.RelatedTable);
                if (xColumnRef.Table != xTableRel.RelatedTable)
                {
                    continue;
                }

                BaseItem xItem = BoLayerTpl.FindItem(xTableRel.RelatedTable, false);
                if (xItem.IsExcludedFromCompilation)
                {
                    return FrameworkUtils.GetPropertyName(pColumn.Name);
                }


                xParentRelMethodName = xParentRelItem.PropertyName;
                xFoundRefCount++;
                // When the related column is a key column, the result is the relation property
                // plus the key property, returned at the first match. Example: the result has the
                // form RelationProperty.KeyProperty.
                if (!xColumnRef.IsPrimaryKey)
                {
                    continue;
                }

                return xParentRelMethodName + "." + FrameworkUtils.GetPropertyName(xColumnRef.Name);
            }

            // Otherwise more than one matching relation throws, and exactly one returns the
            // relation property name. No match throws.
            if (xFoundRefCount > 1)
            {
                throw new Exception(string.Format("This column {0} is part of two parent relations and that's not supported. Check the Many:1 Relations for Table {1} and make sure they follow this rule.", pColumn.Name, pColumn.Table.Name));
            }

            if (xFoundRefCount == 1)
            {
                return xParentRelMethodName;
            }

            throw new Exception("This should never happen, or a property is a simple property or it's part of a foreign key.");
        }

        public string GetPropertyName(TableRelation pTableRelation, string pPostFix, string pGUID)
        {
            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }

            if (string.IsNullOrEmpty(pPostFix))
            {
                throw new ArgumentNullException("pPostFix");
            }

            if (string.IsNullOrEmpty(pGUID))
            {
                throw new ArgumentNullException("pGUID");
            }

            // The base name is the related item's name. A clash occurs when it equals this class
            // name, when a non-excluded column has that name, when a builder property with that
            // name belongs to another relation, or when the relation is self-referencing.
            BaseItem xItem = BoLayerTpl.FindItem(pTableRelation.RelatedTable, false);
            if (xItem == null)
            {
                throw new Exception(string.Format("Item not found", new object[0]));
            }

            string xName = xItem.Name;
            bool xConflict = false;

            if (FrameworkUtils.GetClassName(((Entity) Item).Name) == xName)
            {
                xConflict = true;
            }
            else
            {
                Column xCol = Table.Columns[xName, false];
                if (xCol != null && !xCol.IsExcluded.Value)
                {
                    xConflict = true;
                }
                else
                {
                    if (_cBuilder != null)
                    {
                        ClassProperty xProp = _cBuilder.Properties[xName];
                        if (xProp != null)
                        {
                            if (xProp.RelatedEntity != pTableRelation.Relation)
                            {
                                xConflict = true;
                            }
                        }
                    }

                    if (pTableRelation.RelatedTable == pTableRelation.Table)
                    {
                        xConflict = true;
                    }
                }
            }

            // On a clash the postfix is appended before normalising. Example: a self-referencing
            // relation in the child loop gets the item name plus "Child", then the name is made
            // unique against pGUID.
            if (xConflict)
            {
                xName = xName + pPostFix;
            }


            xName = FrameworkUtils.GetPropertyName(xName);
            xName = GetUniqueName(xName, pGUID);
            return xName;
        }

        /// <summary>
        /// Calculate the FUll Property name that is used to access a property. Example:
        /// a FK relation, where there is a 1:Many from Table FK_Table->PK_Table , will return
        /// the -> FK_TableRel.PK_Table.PK_TableId . 
        /// </summary>
        /// <param name="pColumn"></param>
        /// <returns></returns>
        public string GetFullPropertyName(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            // Simplified mode, custom views and non-foreign columns return the plain property
            // name.
            if (Options.SimplifiedParentProperty || Table is CustomView || !BoLayerTpl.IsForeign(pColumn))
            {
                return FrameworkUtils.GetPropertyName(pColumn.Name);
            }

            // More than one mapped parent relation using the column throws. The result chains
            // GetPropertyName with the full name of the related column, recursing while that
            // column is itself foreign.
            List<TableTemplateTplSymbols.ParentRelationsItem> xRelations = GetRelations(pColumn, true);
            if (xRelations.Count > 1)
            {
                throw new Exception("This is not allowed. You can not have more than 1 Mapped Parent Relation using the same Column : " + pColumn.Name);
            }

            Relation xRel = this.GetRelation(xRelations[0]);
            TableRelation xTableRel = xRel.GetTableRelation(Table);
            Column xRelatedColumn = pColumn.GetRelatedColumn(xTableRel.RelatedTable);
            return this.GetPropertyName(pColumn) + "." + GetFullPropertyName(xRelatedColumn);
        }

        private List<TableTemplateTplSymbols.ParentRelationsItem> GetRelations(Column pColumn, bool pExcludeNotMapped)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            List<TableTemplateTplSymbols.ParentRelationsItem> xRetItems = new List<TableTemplateTplSymbols.ParentRelationsItem>();
            // Returns mapped parent settings whose relation maps the column to a related column.
            for (int i = 0; i < Options.ParentRelations.Count; i++)
            {
                TableTemplateTplSymbols.ParentRelationsItem xRel = (TableTemplateTplSymbols.ParentRelationsItem)Options.ParentRelations.GetSymbolItemFor(i);
                if (xRel.IsMapped == false)
                {
                    continue;
                }

                Relation xRelation = Options.ParentRelations[i];
                Column xCol = xRelation.GetRelatedColumn(pColumn);
                if (xCol == null)
                {
                    continue;
                }

                xRetItems.Add(xRel);
            }
            return xRetItems;
        }

        public override bool IsMapping(BaseTable pTable)
        {
            if (pTable == null)
            {
                throw new ArgumentNullException("pTable");
            }
            // True only for this template's own table.
            if (pTable == Table)
            {
                return true;
            }
            return false;
        }

        public override bool RequiredByParent
        {
            // Always reports being required by the parent template.
            get { return true; }
        }

        public virtual string GetMinExpression(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            // Nullable columns give "null", strings give "string.Empty" and Guid gives
            // "Guid.Empty". Any other type gives its type name plus ".MinValue"; for example,
            // System.Int32 gives "System.Int32.MinValue".
            if (pColumn.IsNullable.Value)
            {
                return "null";
            }
            else
            {
                if (pColumn.DotNetType == typeof(string))
                {
                    return "string.Empty";
                }
                else
                {
                    if (pColumn.DotNetType == typeof(Guid))
                    {
                        return "Guid.Empty";
                    }
                    else
                    {
                        return pColumn.DotNetType + ".MinValue";
                    }
                }
            }
        }

        protected string GetReqExpression(Column pColumn)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            // Returns a format string with {0} as the placeholder. A foreign non-key column
            // outside simplified mode tests its parent object for null.
            if (Options.SimplifiedParentProperty == false && pColumn.IsPrimaryKey == false)
            {
                if (BoLayerTpl.IsForeign(pColumn))
                {
                    return " {0} == null ";
                }
            }

            string xConditionCode;
            // Strings test IsNullOrEmpty, and nullable non-binary columns test HasValue.
            // Non-nullable numerics test for 0, and DateTime and Guid test for their minimum or
            // empty value. Binaries test for null or zero length, and any other type throws.
            if (pColumn.GwType.Value == GwType.String)
            {
                xConditionCode = "String.IsNullOrEmpty({0})";
            }
            else
            {
                if (pColumn.IsNullable.Value && pColumn.GwType.Value != GwType.Binary)
                {
                    xConditionCode = "!{0}.HasValue";
                }
                else
                {
                    if (pColumn.GwType.Value == GwType.Numeric)
                    {
                        xConditionCode = " {0}.Equals(0) ";
                    }
                    else
                    {
                        if (pColumn.GwType.Value == GwType.Boolean)
                        {
                            if (pColumn.IsNullable.Value)
                            {
                                xConditionCode = "!{0}.HasValue";
                            }
                            else
                            {
                                throw new Exception("A Non Nullable Boolean can not be required");
                            }
                        }
                        else
                        {
                            if (pColumn.GwType.Value == GwType.DateTime)
                            {
                                if (pColumn.IsNullable.Value)
                                {
                                    xConditionCode = "!{0}.HasValue || {0}.Equals(DateTime.MinValue)";
                                }
                                else
                                {
                                    xConditionCode = "{0}.Equals(DateTime.MinValue) ";
                                }
                            }
                            else
                            {
                                if (pColumn.GwType.Value == GwType.Guid)
                                {
                                    if (pColumn.IsNullable.Value)
                                    {
                                        xConditionCode = "!{0}.HasValue || {0}.Equals(Guid.Empty)";
                                    }
                                    else
                                    {
                                        xConditionCode = "{0}.Equals(Guid.Empty) ";
                                    }
                                }
                                else
                                {
                                    if (pColumn.GwType.Value == GwType.Binary)
                                    {
                                        xConditionCode = "{0} == null || {0}.Length.Equals(0) ";
                                    }
                                    else
                                    {
                                        throw new Exception("DataType not yet ready for Required Validator. DataType = " +
                                                            pColumn.GwType.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return xConditionCode;
        }

        public string GetRequiredExpression(Column pColumn)
        {
            // Defaults to the property form of the expression.
            return GetRequiredExpression(pColumn, AssemblyReplacementType.UsePropertyName);
        }

        public string GetRequiredExpression(Column pColumn, AssemblyReplacementType pReplacementType)
        {
            if (pColumn == null)
            {
                throw new ArgumentNullException("pColumn");
            }

            string xCondition = GetReqExpression(pColumn);
            // UseFieldName fills in the field name, UsePropertyName fills in the first segment of
            // GetPropertyName, and None returns the raw format string.
            switch (pReplacementType)
            {
                case AssemblyReplacementType.UseFieldName:
                    return string.Format(xCondition, FrameworkUtils.GetFieldName(pColumn.Name));
                case AssemblyReplacementType.UsePropertyName:
                    return string.Format(xCondition, GetPropertyName(pColumn).Split('.')[0]); // a foreign key's parent object (not Parent.Key)
                case AssemblyReplacementType.None:
                    return xCondition;
                default:
                    {
                        throw new ArgumentException(string.Format("Replacement Type = {0} not found", pReplacementType));
                    }
            }
        }


        /// <summary>
        /// The Audit Column(s) is a DateTime column that is NOT part of the FK or PK relations. 
        /// </summary>
        public EntityCollection<Column> AuditColumns
        {
            get
            {
                EntityCollection<Column> xRetValues = new EntityCollection<Column>();

                // DateTime columns that are neither key nor foreign columns. These are the
                // candidates for the audit column.
                foreach (Column xColumn in Table.DbColumns)
                {
                    if (xColumn.GwType.Value != GwType.DateTime)
                    {
                        continue;
                    }

                    if (xColumn.IsPrimaryKey)
                    {
                        continue;
                    }

                    if (xColumn.IsForeign)
                    {
                        continue;
                    }
                    xRetValues.Add(xColumn);
                }
                return xRetValues;
            }
        }

        public void CreateNewAuditColumn()
        {
            // Runs only after the user confirms, because the database needs the new column added
            // by hand. It then adds the column, enables optimistic concurrency and sets the audit
            // column.
            if (! FrameworkUtils.MsgService.AskCancelableQuestion("This action will modify your EldaLio DataSource, you will need to add manually this new column in your Database. Do you want to continue?", "User confirmation").Value) 
            { 
                return; 
            }

            Column xColumn = CreateAuditColumn();
            Table.Columns.Add(xColumn);
            Options.UseOptimisticConcurrency = true;
            Options.AuditColumn = xColumn;
            if (Options.AuditColumn != xColumn)
            {
                throw new Exception("Setting the audit column failed");
            }
        }

        public bool IsOneToOne(TableRelation pTableRelation)
        {
            if (pTableRelation == null)
            {
                throw new ArgumentNullException("pTableRelation");
            }
            // One-to-one requires a key and a relation that is not self-referencing. The relation
            // must have exactly as many columns as the key and contain every key column. Example:
            // key (A,B) with relation columns (A,B) gives true, and with (A) gives false.
            if (Table.PrimaryKey == null)
            {
                return false;
            }

            if (pTableRelation.Relation.IsSelfReferencing)
            {
                return false;
            }

            if (pTableRelation.TableColumns.Count != Table.PrimaryKey.Columns.Count)
            {
                return false;
            }

            bool xResult = pTableRelation.ContainsColumns(Table.PrimaryKey.GetColumns());
            return xResult;
        }

        public bool IsRelationMapped(Relation pRelation, bool pSearchInParents, bool pSearchInChilds)
        {
            if (pRelation == null)
            {
                throw new ArgumentNullException("pRelation");
            }

            // Searching child relations throws NotImplementedException.
            if (pSearchInChilds)
            {
                throw new NotImplementedException("TODO");
            }

            // For parent relations, a missing or unmapped settings item returns false. The method
            // returns true when the parent search is not requested.
            if (pSearchInParents)
            {
                TableTemplateTplSymbols.ParentRelationsItem xRel = GetParentRelItem(pRelation);
                if (xRel == null)
                {
                    return false;
                }

                if (!xRel.IsMapped)
                {
                    return false;
                }
            }

            return true;
        }

        #region Nested type: ReplacementType

        /// <summary>
        /// Selects what GetRequiredExpression substitutes for {0}: the field name, the property
        /// name, or nothing.
        /// </summary>
        public enum ReplacementType
        {
            UseFieldName,
            UsePropertyName,
            None
        }

        #endregion
    }

    #endregion
}
