/*
 * Builds the text of an NHibernate hbm.xml mapping for one table template. The constructor
 * registers the output file and keeps its root code block; Generate then fills two items under it:
 * the XML declaration, and the hibernate-mapping element holding one class element. Inside the
 * class, Generate calls the key, timestamp, column and relation writers in that order, and each
 * appends its own code blocks to the shared parent block. Every writer reads table metadata and
 * options from the same template, so the constructor must run before Generate.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DBRepository;
using def = EldaLio.Framework.Defaults;
using System.Web;
using EldaLio.Framework.ExceptionHandling;

namespace EldaLio.Templates.BOLayer
{
    using Utils = EldaLio.Framework.Utils;
    /// <summary>
    /// Generates the NHibernate XML mapping file for a table template.
    /// </summary>
    public class NHibernateXML
    {
        /// <summary>
        /// Source of the table, options, naming helpers and BO layer lookups for every method; set
        /// once by the constructor and never null afterwards.
        /// </summary>
        private TableTemplateTpl _tpl;
        private string _className;
        /// <summary>
        /// File-level block returned by AddFile; Generate adds both of its items here, so nothing
        /// can be emitted before the constructor has created it.
        /// </summary>
        private CodeBlock _rootCodeBlock;
        /// <summary>
        /// Registers a file named after the class with a ".hbm" name and "xml" extension, under the
        /// BO layer's XML subdirectory, and flags it as a resource.
        /// </summary>
        public NHibernateXML(TableTemplateTpl pTemplate)
        {
            if (pTemplate == null)
                throw new ArgumentNullException("pTemplate");
            _tpl = pTemplate;
            _className = _tpl.ClassName;
            File lFile = _tpl.AddFile("XML", _className + ".hbm", "XML ORM Mapper for Table:" + _className, "xml", false);
            // The subdirectory is appended to the directory AddFile assigned, so it ends up
            // relative to the file's default location.
            lFile.FileDir += pTemplate.BoLayerTpl.Options.XMLSubDir;
            lFile.IsResource = true;
            _rootCodeBlock = _tpl.CodeBlock.AddFile(lFile);

        }

        /// <summary>
        /// Writes the whole mapping; the call order inside the class element puts the id (or
        /// composite-id) first, then the timestamp, then properties, then associations, which is
        /// the element order NHibernate's mapping schema expects.
        /// </summary>
        public void Generate()
        {
            // read the XML tag
            CodeBlock lXmlTag = _rootCodeBlock.AddItem("XmlTag", "Define XMLTag", 100,false);
            // A newly added item is expected to be empty; existing source here means the
            // declaration was already written, and the method stops instead of writing a second
            // one.
            if (lXmlTag.Source.Length > 0)
                throw new Exception("This can not happen!");
            lXmlTag.Add("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            // Inside the xmlTag we have our inner code block
            CodeBlock lInsideXmlTag = _rootCodeBlock.AddItem("InsideXMLTag", "Inside XML Tag", 200, false);

            // The hibernate-mapping and class start tags are built from several Add fragments and
            // stay open until the ">" added below, so the conditional attributes and the user
            // section can still land inside the class tag.
            lInsideXmlTag.Add("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-{0}\" ", _tpl.BoLayerTpl.GetXmlVersion());
            // The namespace and assembly attributes let NHibernate resolve the unqualified class
            // names used throughout the mapping.
            lInsideXmlTag.Add(" namespace={0} ", Utils.Quote(_tpl.NameSpace));
            lInsideXmlTag.Add(" assembly={0} >", Utils.Quote(_tpl.Project.Name));
            lInsideXmlTag.Add("<class name={0} ", Utils.Quote(_className));
            // Only the non-default value is written; a mutable template leaves the attribute out.
            if (!_tpl.IsMutable)
                lInsideXmlTag.Add(" mutable=\"false\" ");
            // GetTableName returns the name already HTML-encoded and quoted, so it is appended as
            // is.
            lInsideXmlTag.Add(" table={0} ", GetTableName(_tpl.Table));
            
            // Calling Value on a null nullable throws InvalidOperationException, so both
            // DynamicUpdate and DynamicInsert must be set before Generate runs.
            bool? lDynamicUpdate = _tpl.Options.DynamicUpdate;
            if (lDynamicUpdate.Value)
                lInsideXmlTag.Add(" dynamic-update=\"true\" ");
            if (_tpl.Options.DynamicInsert.Value)
                lInsideXmlTag.Add(" dynamic-insert=\"true\" ");

            
            // This user section sits before the closing ">" of the class start tag, so whatever it
            // holds is placed among the tag's attributes.
            lInsideXmlTag.AddUser("InsideXMLClass", "Inside the XML Class Tag");
            lInsideXmlTag.Add(">");

            {
                lInsideXmlTag.AddUser("Class", "Inside Class Tag");

                // Must come first inside the class element; the other writers assume the key has
                // already been mapped.
                GenPrimaryKey(lInsideXmlTag);
                lInsideXmlTag.AddUser("AfterID", "After ID (Identity) Tag ");
                // Writes the timestamp element, which follows the id; GenColumns later skips the
                // same audit column so it is not mapped twice.
                GenConcurrency(lInsideXmlTag);
                
                GenColumns(lInsideXmlTag);

                lInsideXmlTag.AddUser("BeforeRelations", "Before Relations");
                GenRelations(lInsideXmlTag);

                lInsideXmlTag.AddUser("BeforeClosingClass", "Before closing Class");
                lInsideXmlTag.Add("</class>");
                lInsideXmlTag.AddUser("AfterClass", "After closing class tag");

            }
            // close the hibernate-mapping tag
            lInsideXmlTag.Add("</hibernate-mapping>");
        }
        /// <summary>
        /// Returns without output unless GenerateRelations is set; parent associations are written
        /// before child ones, each under its own option flag.
        /// </summary>
        private void GenRelations(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");
            if (!_tpl.Options.GenerateRelations.Value)
                return;

            // relations
            if (_tpl.Options.GenParentRelations)
                GenParentRels(pParentCodeBlock);
            if (_tpl.Options.GenChildsRelations)
                GenChildRels(pParentCodeBlock);
        }
        /// <summary>
        /// Walks ParentRelations by index; the symbol item at the same index carries the mapping
        /// choices (IsMapped, PropertyName, Cascade) for that relation.
        /// </summary>
        private void GenParentRels(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");
            for (int i = 0; i < _tpl.Options.ParentRelations.Count; i++)
            {

                TableTemplateTplSymbols.ParentRelationsItem lSymItem =
                    (TableTemplateTplSymbols.ParentRelationsItem)_tpl.Options.ParentRelations.GetSymbolItemFor(i);
                if (!lSymItem.IsMapped)
                    continue;
                Relation lRelation = _tpl.Options.ParentRelations[i];
                // Views the relation from this table, so RelatedTable is the parent side.
                TableRelation lTableRelation = lRelation.GetTableRelation(_tpl.Table);

                BaseItem lRelatedBaseItem = _tpl.BoLayerTpl.FindItem(lTableRelation.RelatedTable, false);
                // A parent table that has no item in the BO layer has no class to point at, so the
                // relation is skipped without error.
                if (lRelatedBaseItem == null)
                    continue;
                string lRelatedClassName = Utils.GetClassName(lRelatedBaseItem.Name);

                if (_tpl.IsOneToOne(lTableRelation))
                {
                    // The empty property-ref makes GenOneToOne leave out the property-ref
                    // attribute.
                    pParentCodeBlock.AddIfNotNull(GenOneToOne(lSymItem.PropertyName, lRelatedClassName, string.Empty));
                }
                else
                {                    
                    // GenManyToOne can return null (an unmapped item), so AddIfNotNull is used.
                    pParentCodeBlock.AddIfNotNull(GenManyToOne(lSymItem, lTableRelation, lRelatedClassName));
                }
            }

        }

        /// <summary>
        /// Both overloads convert their enum to its name and pass it through the string overload,
        /// returning the NHibernate cascade value already quoted.
        /// </summary>
        private static string CnvCascade(TableTemplateTplSymbols.ChildRelationsItem.CascadeEnum pCascade)
        {
            return Utils.Quote(CnvCascade(pCascade.ToString()));
        }
        private static string CnvCascade(TableTemplateTplSymbols.ParentRelationsItem.CascadeEnum pCascade)
        {
            return Utils.Quote(CnvCascade(pCascade.ToString()));
        }
        

        /// <summary>
        /// Turns cascade names without hyphens into NHibernate's hyphenated literals, for example
        /// "saveupdate" into "save-update". The comparison is exact and case-sensitive, so any
        /// other value, such as "all", is returned unchanged.
        /// </summary>
        private static string CnvCascade(string pValue)
        {
            if (pValue == "saveupdate")
                return "save-update";
            if (pValue == "alldeleteorphan")
                return "all-delete-orphan";
            if (pValue == "deleteorphan")
                return "delete-orphan";
            return pValue;
            
        }

       
        /// <summary>
        /// Writes one association per mapped child relation: a one-to-one element, or an inverse
        /// bag with a one-to-many element. Unmapped items and related tables with no BO item are
        /// skipped.
        /// </summary>
        private void GenChildRels(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");

            for (int i = 0; i < _tpl.Options.ChildRelations.Count; i++)
            {
                TableTemplateTplSymbols.ChildRelationsItem lSymItem =
                    (TableTemplateTplSymbols.ChildRelationsItem)_tpl.Options.ChildRelations.GetSymbolItemFor(i);

                if (!lSymItem.IsMapped)
                    continue;
                Relation lRelation = _tpl.Options.ChildRelations[i];
                TableRelation lTableRelation = lRelation.GetTableRelation(_tpl.Table);

                BaseItem lRelatedBaseItem = _tpl.BoLayerTpl.FindItem(lTableRelation.RelatedTable, false);
                if (lRelatedBaseItem == null) // table is view for horizontalClass
                    continue;

                string lRelatedClassName = Utils.GetClassName(lRelatedBaseItem.Name);

                // A table whose primary key is itself a foreign key may not own child relations;
                // the generation stops with a message naming the relation to remove.
                if (_tpl.Table.PrimaryKey != null)
                {
                    if (_tpl.Table.PrimaryKey.IsForeign(true, true, null))
                    {
                        throw new ArgumentNullException("Model Error: You can not have childs relations from Table : " + _tpl.Table.Name + 
                            " since it's Primary Key is a Foreign Primary Key. " + System.Environment.NewLine + "Solution: Remove this relation " +
                            lRelation.Name );
                    }
                }
                CodeBlock lRelationCB;

                if (lSymItem.IsOneToOne.Value)
                {
                    // A one-to-one supports only a single-column relation; the property-ref comes
                    // from GetOneToOnePropertyRef, which is empty when the child side relates
                    // through its primary key.
                    if (lTableRelation.TableColumns.Count > 1)
                        throw new Exception("Composite Keys are not supported under this Mapping");
                    lRelationCB = GenOneToOne(lSymItem.PropertyName, lRelatedClassName, GetOneToOnePropertyRef(lTableRelation));
                    pParentCodeBlock.AddIfNotNull(lRelationCB);
                }
                else
                {
                    // A bag is keyed on this table's primary key, so relations based on other
                    // columns are rejected with an exception.
                    if (!lTableRelation.IsBaseOnPrimary)
                        throw new Exception("Child Collections can not be Generated UNLESS the Relation is based on the Primary Key. This is an NHibernate restriction.");
                    lRelationCB = new CodeBlock(lSymItem.PropertyName);
                    lRelationCB.Add("<bag name={0}", Utils.Quote(lSymItem.PropertyName));
                    lRelationCB.Add(" cascade={0}", CnvCascade(lSymItem.Cascade));

                    if (lSymItem.LazyLoading.Value)
                        lRelationCB.Add(" lazy=\"true\"");

                    // With inverse="true", NHibernate leaves maintaining the foreign key to the
                    // child's own many-to-one mapping rather than to this collection.
                    lRelationCB.Add(" inverse={0} >", Utils.Quote("true"));
                    lRelationCB.Add("<key>");
                    // The bag key lists the child table's foreign-key columns, one column element
                    // each, in the relation's column order.
                    foreach (Column lColumn in lTableRelation.RelatedTableColumns)
                    {
                        lRelationCB.Add(" <column name= {0} />", ColumnName(lColumn));
                    }
                    lRelationCB.Add("</key>");
                    lRelationCB.Add("<one-to-many class={0} />", Utils.Quote(lRelatedClassName));
                    // The user section is named after the related class plus "Bag", which keeps it
                    // distinct for each related class.
                    lRelationCB.AddUser(lRelatedClassName + "Bag", "Inside Bag for Child Relation" + lRelatedClassName);
                    lRelationCB.Add("</bag>");
                    // The bag block is always built on this path, so a plain Add is enough.
                    pParentCodeBlock.Add(lRelationCB);
                }

                    

               
            }
        }

        /// <summary>
        /// Finds the property-ref for a child one-to-one. If the child's key is a primary key, the
        /// two rows share a key and an empty string (no property-ref) is returned. Otherwise it
        /// returns the property name that the BO layer maps to the single related column, and
        /// throws if none is found.
        /// </summary>
        private string GetOneToOnePropertyRef(TableRelation pTableRelation)
        {
            if (pTableRelation == null)
                throw new ArgumentNullException("pTableRelation");
            if (pTableRelation.RelatedTableColumns.Count > 1)
                throw new Exception("OneToOne Relations can't be composite. This is an NHibernate restriction.");

            Key lKey = pTableRelation.GetChildKey();
            if (lKey != null && lKey.IsPrimary)
                return string.Empty;

            Column lColumns = pTableRelation.RelatedTableColumns[0];
            string lPropertyName = _tpl.BoLayerTpl.GetPropertyName(lColumns);

            if (lPropertyName == null)
                throw new Exception(string.Format("Property could not be found for POCO=[{0}] , using Column=[{1}] ",
                    _tpl.Name,
                    lColumns.Name));

            return lPropertyName;

        }

        /// <summary>
        /// Builds a one-to-one element with a user section named after the class; an empty
        /// property-ref leaves that attribute out, while an empty property or class name throws.
        /// </summary>
        private static CodeBlock GenOneToOne(string pPropertyName, string pClassName, string pPropertyRef)
        {
            if (String.IsNullOrEmpty(pPropertyName))
                throw new ArgumentNullException("pPropertyName");
            if (String.IsNullOrEmpty(pClassName))
                throw new ArgumentNullException("pClassName");

            CodeBlock lCodeBlock = new CodeBlock("OneToOne" + pPropertyName, "One to One Relation");
            lCodeBlock.Add("<one-to-one");
            lCodeBlock.Add(" name={0} ", Utils.Quote(pPropertyName));
            lCodeBlock.Add(" class={0} ", Utils.Quote(pClassName));
            if (!String.IsNullOrEmpty(pPropertyRef))
                lCodeBlock.Add(" property-ref={0} ", Utils.Quote(pPropertyRef));

            lCodeBlock.Add(">");
            lCodeBlock.AddUser(pClassName, "Inside One-One Relation");
            lCodeBlock.Add("</one-to-one>");

            return lCodeBlock;
        }
       
        /// <summary>
        /// Chooses how the key is mapped. No primary key: every eligible column becomes part of a
        /// composite-id. Exactly one column: a simple id. More than one: a composite-id, so a key
        /// on (OrderId, LineNo) goes to PKComposite. A key with zero columns is rejected.
        /// </summary>
        private void GenPrimaryKey(CodeBlock pParentCodeBlock)
        {
            // generate table PrimaryKey
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");

            // Composite inputted id   
            if (_tpl.Table.PrimaryKey == null)
            {
                PKCompositeSimulated(pParentCodeBlock);
                return;
            }

            if (_tpl.Table.PrimaryKey.Columns.Count == 0)
                throw new Exception("The Primary Key has no columns (invalid)");
            if (_tpl.Table.PrimaryKey.Columns.Count > 1)
                PKComposite(pParentCodeBlock);
            else
                PKSimple(pParentCodeBlock);


        }
        /// <summary>
        /// Emits the id element for a single-column key, including its generator: foreign when the
        /// column is also a foreign key, sequence when a sequence name is set, otherwise native or
        /// assigned.
        /// </summary>
        private void PKSimple(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");
            if (_tpl.Table.PrimaryKey.Columns.Count > 1)
                throw new Exception("You should have called PKComposite instead of this method!!. ");

            Column lColumn = _tpl.Table.PrimaryKey.Columns[0].Column;
            // there is one key column, we need to find out if its a simple element
            CheckValidDataType(lColumn);

            // Yields "native" for auto-number columns and "assigned" for all others.
            string lGenClass = GetGeneratorClass(lColumn);

            CodeBlock lPrimaryKey = new CodeBlock(lColumn, "PrimaryKey", "Primary Key");
            // The id name comes from Utils.GetPropertyName on the column name, not from the
            // template's property lookup used for plain columns.
            lPrimaryKey.Add("<id name=" + Utils.Quote(Utils.GetPropertyName(lColumn.Name)));
            // Identity columns get the field access strategy, so NHibernate writes the
            // database-generated value without using the property.
            if (lColumn.IsAutoNumber.Value 
                && lColumn.AutoNumberType.Value == AutoNumberType.Identity)
                lPrimaryKey.Add(" access={0} ", Utils.Quote(NHibernate.GetFieldAccess()));

            lPrimaryKey.Add(" column=" + ColumnName(lColumn));
            lPrimaryKey.Add(" type=" + Utils.Quote(lColumn.DotNetType.FullName));
            // Because the generator is only "native" or "assigned", unsaved-value is added only
            // for auto-number keys. An int column with no initial value gets "-2147483648", and a
            // null result leaves the attribute out.
            if (lGenClass !="assigned")
            {
                string lUnSavedValue = GetUnSavedValue(lColumn);
                if (!string.IsNullOrEmpty(lUnSavedValue))
                    lPrimaryKey.Add(" unsaved-value=" + Utils.Quote(lUnSavedValue));
            }
            lPrimaryKey.AddUser(lColumn.Name, "Inside Tag for Column : " + lColumn.Name);
            // Closes the id start tag after the user section, so custom attributes stay inside the
            // tag.
            lPrimaryKey.Add("    >");
            // A key that is also a foreign key takes its value from the associated parent object.
            // This requires exactly one relation from the column to this table and a parent with a
            // non-composite primary key, and both are checked before the generator is written.
            if (_tpl.BoLayerTpl.IsForeign(lColumn))
            {
                List<TableRelation> lTableRelation = lColumn.GetRelations(_tpl.Table);
                if (lTableRelation.Count > 1)
                    throw new Exception("Bug: Please check your DbRepository relations. A Column can not be part of 2 different relations to the same table(parent). Column:" + lColumn);

                BaseTable lRelatedBaseTable = lTableRelation[0].RelatedTable;
                // The property parameter of the foreign generator is the related BO item's name.
                string lPropertyName = _tpl.BoLayerTpl.FindItem(lRelatedBaseTable, false).Name;
                if (lRelatedBaseTable.PrimaryKey != null && lRelatedBaseTable.PrimaryKey.Columns.Count > 1)
                {
                    string lErrorMsg = String.Format("Column '{0}' is incorrectly defined since it is the Primary key for Table '{1}' but at the same time part of a many:1 to a composite key in Table {2}. Please fix your database repository", lColumn.Name, lColumn.Table.Name, lRelatedBaseTable.Name);
                    throw new Exception(lErrorMsg);
                }

                lPrimaryKey.Add("<generator class=\"foreign\" >", Utils.Quote(lGenClass));
                lPrimaryKey.Add("<param name=\"property\">{0}</param>", lPropertyName);
                lPrimaryKey.Add("</generator>");
            }
            else
                if (!string.IsNullOrEmpty(_tpl.Options.SequenceName))
            {
                // A sequence generator is used only when the key is not foreign and a sequence
                // name is configured.
                lPrimaryKey.Add("<generator class=\"sequence\">");
                lPrimaryKey.Add("  <param name=\"sequence\">{0}</param>", _tpl.Options.SequenceName);
                lPrimaryKey.Add("</generator>");
            }
            else
                lPrimaryKey.Add("<generator class={0} />", Utils.Quote(lGenClass));

            lPrimaryKey.Add("</id> ");

            pParentCodeBlock.Add(lPrimaryKey);



        }

        /// <summary>
        /// Decides the unsaved-value of a generated id. A non-empty initial value on the column
        /// wins; numeric columns otherwise fall back to their type's minimum; any other column
        /// returns null, so no attribute is written. The method is virtual, so subclasses can
        /// change this choice.
        /// </summary>
        protected virtual string GetUnSavedValue(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");

            if (!string.IsNullOrEmpty(pColumn.InitialValue.Value))
                return pColumn.InitialValue.Value;
            if (pColumn.GwType.Value == GwType.Numeric)
                return GetUnSavedValueForType(pColumn.DotNetType);
            return null;
        }
        /// <summary>
        /// Maps a numeric CLR type to its MinValue as text, for example long to
        /// "-9223372036854775808". ToString uses the current culture, so the decimal separator in
        /// the Single and Double values follows it. Numeric types that are not listed throw
        /// NotSupportedException.
        /// </summary>
        private static string GetUnSavedValueForType(Type pDotNetType)
        {
            if (pDotNetType == typeof(byte))
                return byte.MinValue.ToString();
            else if (pDotNetType == typeof(short))
                return short.MinValue.ToString();
            else if (pDotNetType == typeof(int))
                return int.MinValue.ToString();
            else if (pDotNetType == typeof(long))
                return long.MinValue.ToString();
            else if (pDotNetType == typeof(Decimal))
                return Decimal.MinValue.ToString();
            else if (pDotNetType == typeof(Single))
                return Single.MinValue.ToString();
            else if (pDotNetType == typeof(Double))
                return Double.MinValue.ToString();
            else if (pDotNetType == typeof(float))
                return float.MinValue.ToString();
            
            throw new NotSupportedException("Type:" + pDotNetType +
                " not supported in method GetUnSavedValueForType");
            
        }
        /// <summary>
        /// Rejects key columns of binary or unsupported type; the exception names the column and
        /// its table.
        /// </summary>
        private static void CheckValidDataType(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");
            if (pColumn.GwType.Value == GwType.Binary)
            {
                string lMsg = string.Format("Binary Column ({0}) found in Primary Key of Table {1}.",
                    pColumn.Name, pColumn.Table.Name);
                throw new Exception(lMsg);
            }
            else if (pColumn.GwType.Value == GwType.Unsupported)
            {
                string lMsg = string.Format("Unsupported DataType for Column ({0}) found in Primary Key of Table {1}.",
                    pColumn.Name, pColumn.Table.Name);
                throw new Exception(lMsg);
            }

        }

        /// <summary>
        /// Writes a composite-id with unsaved-value="any". Unless SimplifiedParentProperty is set,
        /// key columns that are also foreign keys are mapped through key-many-to-one elements and
        /// left out of the key-property list. For a key (OrderId foreign, LineNo), that gives one
        /// key-many-to-one for the order plus a key-property for LineNo.
        /// </summary>
        private void PKComposite(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");

            CodeBlock lCompositeID = new CodeBlock(_tpl.Table.PrimaryKey, "PrimaryKey", "Primary Key");
            lCompositeID.Add("<composite-id unsaved-value=\"any\"");
            lCompositeID.AddUser("InsideCompositeID", "Inside the Composite-ID Tag");
            lCompositeID.Add(" >");

            if (!_tpl.Options.SimplifiedParentProperty)
            {
                List<TableRelation> lRelations = _tpl.Table.PrimaryKey.GetTableRelations();
                // create the key-many-to-one id if mapping is needed
                if (lRelations.Count > 0)
                    lCompositeID.AddIfNotNull(GenKeyManyToOne(lRelations));
            }

            foreach (KeyColumn lKeyColumn in _tpl.Table.PrimaryKey.Columns)
            {
                // With SimplifiedParentProperty every key column becomes a plain key-property;
                // otherwise only non-foreign columns do, because the foreign ones were covered
                // above.
                if (_tpl.Options.SimplifiedParentProperty || !_tpl.BoLayerTpl.IsForeign(lKeyColumn.Column))
                {
                    CheckValidDataType(lKeyColumn.Column);
                    lCompositeID.Add(GenKeyProperty(lKeyColumn.Column));
                }
            }


            lCompositeID.Add("</composite-id> ");
            pParentCodeBlock.Add(lCompositeID);
        }

        /// <summary>
        /// Builds a many-to-one for a mapped parent relation, or returns null when the item is
        /// unmapped. Relations not based on the parent's primary key need a property-ref to the
        /// single related column's property, and composite ones are rejected. The method is
        /// virtual, so subclasses can change the emitted element.
        /// </summary>
        protected virtual CodeBlock GenManyToOne(TableTemplateTplSymbols.ParentRelationsItem pRelationItem,
            TableRelation pTableRelation,
            string pRelatedClassName)
        {
            if (pRelationItem == null)
                throw new ArgumentNullException("pRelationItem");
            if (!pRelationItem.IsMapped)
                return null;

            Relation lRelation = pTableRelation.Relation;
            CodeBlock lCodeBlock = new CodeBlock(lRelation, "Many:1",
                "Parent Many:1 Relationship with Table " + pTableRelation.RelatedTable.Name);
            lCodeBlock.Add("<many-to-one");
            lCodeBlock.Add(" name={0} ", Utils.Quote(pRelationItem.PropertyName));
            lCodeBlock.Add(" class={0} ", Utils.Quote(pRelatedClassName));

            if (!pTableRelation.IsBaseOnPrimary)
            {
                // add to properties the name of the property which refers to 
                // the column
                if (pTableRelation.TableColumns.Count > 1)
                    throw new Exception("NHibernate does not support relations based on Non-PK Composites");
                Column lColumnProperty = pTableRelation.RelatedTableColumns[0];
                string lPropertyName = _tpl.BoLayerTpl.GetPropertyName(lColumnProperty);
                lCodeBlock.Add(" property-ref={0} ", Utils.Quote(lPropertyName));
            }

            lCodeBlock.Add(" cascade={0} ", CnvCascade(pRelationItem.Cascade));
            lCodeBlock.Add(" outer-join={0} ", Utils.Quote(pRelationItem.OuterJoin.Value.ToString()));

            // A relation marked updatable whose own columns include a primary key column is
            // rejected before the insert and update flags are written.
            if (pRelationItem.IsUpdatable && IsContainedInPK(pTableRelation.TableColumns))
                throw new Exception("You can not mark as updatable a Relation whose columns are part of the PK!");
            // The bool names are lowercased, so the attributes read "true" or "false".
            lCodeBlock.Add(" insert={0} ", Utils.Quote(pRelationItem.AllowInsert.ToString().ToLower()));
            lCodeBlock.Add(" update={0} ", Utils.Quote(pRelationItem.AllowUpdate.ToString().ToLower()));
            if (pRelationItem.NotFoundBehaviour == TableTemplateTplSymbols.ParentRelationsItem.NotFoundBehaviourEnum.Ignore)
                lCodeBlock.Add(" not-found={0} ", Utils.Quote("ignore"));
            lCodeBlock.Add(">");

            Key lRelatedParentKey = pTableRelation.GetParentKey();
            if (lRelatedParentKey == null)
                throw new Exception("The Related Parent Key could not be found");
            // Column elements follow the parent key's columns in the order GetSorted returns; for
            // each parent key column the relation supplies its paired column, whose name is
            // written.
            foreach (KeyColumn lKeyColumn in lRelatedParentKey.Columns.GetSorted())
            {
                Column lRelatedColumn = pTableRelation.Relation.GetRelatedColumn(lKeyColumn.Column);

                lCodeBlock.Add("<column name={0} />", ColumnName(lRelatedColumn));
            }

            lCodeBlock.AddUser(pRelatedClassName, "Inside Many-One Relation");
            lCodeBlock.Add("</many-to-one>");

            return lCodeBlock;

        }

        /// <summary>
        /// Returns true as soon as any column is flagged as a primary key; an empty list returns
        /// false.
        /// </summary>
        private static bool IsContainedInPK(ColumnList pColumns)
        {
            if (pColumns == null)
                throw new ArgumentNullException("pColumns");
            foreach (Column lColumn in pColumns)
            {
                if (lColumn.IsPrimaryKey)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Used when the table has no primary key. Every column that is not excluded, binary or
        /// unsupported becomes a key-property, so the whole row acts as the identifier. GenColumns
        /// returns early in this case, so these columns are not mapped again as properties.
        /// </summary>
        private void PKCompositeSimulated(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");

            CodeBlock lCompositeID = new CodeBlock(_tpl.Table, "PrimaryKey", "Primary Key");
            lCompositeID.Add("<composite-id ");
            lCompositeID.AddUser("InsideCompositeID", "Inside the Composite-ID Tag");
            lCompositeID.Add(" >");

            foreach (Column lColumn in _tpl.Table.Columns)
            {
                if (lColumn.IsExcluded.Value)
                    continue;
                if (lColumn.GwType.Value == GwType.Binary)
                    continue;
                if (lColumn.GwType.Value == GwType.Unsupported)
                    continue;
                lCompositeID.Add(GenKeyProperty(lColumn));
            }

            lCompositeID.Add("</composite-id> ");
            pParentCodeBlock.Add(lCompositeID);
        }


        /// <summary>
        /// Wraps GenStandardColumn's attributes in a key-property element.
        /// </summary>
        private CodeBlock GenKeyProperty(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");

            CodeBlock lKeyProperty = new CodeBlock(pColumn, "Key-Property ", "Key-Property");
            lKeyProperty.Add("<key-property ");
            GenStandardColumn(pColumn, lKeyProperty);

            lKeyProperty.Add(">");
            lKeyProperty.Add("</key-property>");
            return lKeyProperty;
        }
        /// <summary>
        /// Appends the attributes of an element already opened by the caller, who adds the closing
        /// markup afterwards.
        /// </summary>
        private void GenStandardColumn(Column pColumn, CodeBlock pCodeBlock)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");
            // precondition is the tag, and the row are open
            // this block adds in between

            if (pColumn.IsPrimaryKey || _tpl.Options.SimplifiedParentProperty)
                pCodeBlock.Add("name={0}", Utils.Quote(Utils.GetPropertyName(pColumn.Name)));
            else
                pCodeBlock.Add("name=" + Utils.Quote(_tpl.GetPropertyName(pColumn)));

            // add column if not in view
            if (!(_tpl.Table is CustomView)
                && pColumn.ColumnType == Framework.DBRepository.ColumnType.NotSpecified)
                pCodeBlock.Add("column=" + ColumnName(pColumn));

            if (pColumn.ColumnType == Framework.DBRepository.ColumnType.Computed)
                pCodeBlock.Add("formula=" + Utils.Quote(pColumn.DbName));

            // && binds tighter than ||, so field access applies to identity auto-number columns
            // and to every computed column.
            if (pColumn.IsAutoNumber.Value 
                && pColumn.AutoNumberType.Value == AutoNumberType.Identity
                || pColumn.ColumnType == Framework.DBRepository.ColumnType.Computed) 
                pCodeBlock.Add(" access={0} ", Utils.Quote(NHibernate.GetFieldAccess()));


            bool? lGenXMLType = _tpl.Options.GenXMLType;
            // Calling Value throws if GenXMLType is null, so the option must be set.
            if (lGenXMLType.Value)
            {
                pCodeBlock.Add("type=" + GetType(pColumn));
                // Length is written only for variable-length columns with a positive length:
                // varchar(50) gives length="50", while a fixed-length char(10) gets none.
                if (_tpl.Options.GenXMLLength.Value
                    && pColumn.HasDataLength
                    && !pColumn.IsFixedLength)
                {
                    int? lLen = pColumn.DataLength.Value;
                    if (lLen.Value > 0)
                        pCodeBlock.Add("length=" + Utils.Quote(pColumn.DataLength.Value.ToString()));
                }
                
            }
            

            // The user section comes last, after every generated attribute.
            pCodeBlock.AddUser("InsideProperty", "Inside XML Property");

        }
        /// <summary>
        /// Picks the type attribute, and later checks override earlier ones. A nullable column
        /// whose nullable type is listed in HasCustomType uses that type's ToString, so int?
        /// becomes "System.Nullable`1[System.Int32]"; otherwise the CLR FullName is used. Binary
        /// columns become "BinaryBlob", and TimeSpan columns on a MySql database use a TimeSpan
        /// type from the template's namespace and project assembly. The result is quoted.
        /// </summary>
        private string GetType(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentException("Column can not be null!");

            string lType;
            if (pColumn.IsNullable.Value && HasCustomType(pColumn.DotNetNullableType))
                lType = pColumn.DotNetNullableType.ToString();
            else
                lType = pColumn.DotNetType.FullName;

            if (pColumn.GwType.Value == GwType.Binary)
                lType = "BinaryBlob";

            if (pColumn.Table.DataStore.Database.Name == "MySql"
                && pColumn.DotNetType == typeof(TimeSpan))
                lType = _tpl.NameSpace + ".TimeSpan," + _tpl.Project.Name;

            // the type is based on the CLR types
            return Utils.Quote(lType);
        }

        /// <summary>
        /// Returns true only for the nullable value types listed below, which GetType then writes
        /// by their nullable type name; any other type returns false.
        /// </summary>
        public bool HasCustomType(Type pType)
        {
            if (pType == null)
                throw new ArgumentNullException("pType");

            if (pType == typeof(DateTime?))
                return true;
            if (pType == typeof(bool?))
                return true;
            if (pType == typeof(byte?))
                return true;
            if (pType == typeof(short?))
                return true;
            if (pType == typeof(int?))
                return true;
            if (pType == typeof(long?))
                return true;
            if (pType == typeof(decimal?))
                return true;
            if (pType == typeof(Single?))
                return true;
            if (pType == typeof(float?))
                return true;
            if (pType == typeof(double?))
                return true;
            if (pType == typeof(Guid?))
                return true;
            return false;
            
        }

        
        /// <summary>
        /// Writes a timestamp element only when optimistic concurrency is on, the table has a
        /// primary key and an audit column is configured; if any is missing, nothing is emitted.
        /// </summary>
        private void GenConcurrency(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");
            // concurrency pay attention if its not on because 
            // you are missing it in the class
            if (!_tpl.Options.UseOptimisticConcurrency)
                return;
            if (_tpl.Table.PrimaryKey == null) // AUDIT columns requires a primary Key
                return;
            Column lColumn = _tpl.Options.AuditColumn;
            if (lColumn == null)
                return;

            CodeBlock lRow = new CodeBlock(lColumn, "Column", "XML Tag for Concurrency" + lColumn.Name);
            lRow.Add("<timestamp column={0} name={1} ", ColumnName(lColumn), Utils.Quote(Utils.GetPropertyName(lColumn.Name)));
            lRow.AddUser("InsideTimeStamp", "Inside Timestamp");
            lRow.Add("/>");

            pParentCodeBlock.Add(lRow);
        }
        /// <summary>
        /// Writes a property element for each remaining database column. Key columns are skipped
        /// because the id covers them, and binary columns unless UseBLOBs is set. Foreign-key
        /// columns are skipped unless SimplifiedParentProperty is set, and the audit column is
        /// skipped because the timestamp covers it. With no primary key it returns at once, since
        /// PKCompositeSimulated has already mapped the columns.
        /// </summary>
        private void GenColumns(CodeBlock pParentCodeBlock)
        {
            if (pParentCodeBlock == null)
                throw new ArgumentNullException("pParentCodeBlock");
            if (_tpl.Table.PrimaryKey == null)
                return;

            Column lAuditColumn = _tpl.Options.AuditColumn;

            foreach (Column lColumn in _tpl.Table.DbColumns)
            {
                if (lColumn.IsPrimaryKey)
                    continue;

                if (!_tpl.Options.UseBLOBs.Value && lColumn.GwType.Value == GwType.Binary)
                    continue;

                if (!_tpl.Options.SimplifiedParentProperty)
                {
                    if (_tpl.BoLayerTpl.IsForeign(lColumn))
                        continue;
                }

                if (lAuditColumn != null && lColumn == lAuditColumn)
                    continue;


                CodeBlock lRow = new CodeBlock(lColumn, "Column", "XML Tag for Column" + lColumn.Name);
                lRow.Add("<property");
                GenStandardColumn(lColumn, lRow);

                // ExcludeFromInsert and ExcludeFromUpdate become insert="false" and
                // update="false", which keeps the column out of the SQL NHibernate generates for
                // those statements.
                if (lColumn.ExcludeFromInsert.Value)
                    lRow.Add(" insert=\"false\" ");
                if (lColumn.ExcludeFromUpdate.Value)
                    lRow.Add(" update=\"false\" ");
                    
                lRow.Add("    >");
                lRow.Add("</property>");

                pParentCodeBlock.Add(lRow);
            }

        }
        /// <summary>
        /// Only for primary key columns, which it checks first: an auto-number column yields
        /// "native", and any other yields "assigned".
        /// </summary>
        private static string GetGeneratorClass(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentException("Column can not be null");

            if (!pColumn.IsPrimaryKey)
                throw new ArgumentException("Column must be part of the Primary Key in order to be used as a Generator");

            if (pColumn.IsAutoNumber.Value)
                return "native";
            else
                return "assigned";
        }

        /// <summary>
        /// Table instances use their database name, with the owner only if IncludeOwnerInDbName is
        /// set; other kinds of table use Name. HTML encoding keeps characters such as &amp; or &lt;
        /// from breaking the attribute, so "A&amp;B" is written as "A&amp;amp;B", and the result is
        /// quoted.
        /// </summary>
        public string GetTableName(BaseTable pBaseTable)
        {
            if (pBaseTable == null)
                throw new ArgumentNullException("pBaseTable");

            string lTableName ;

            if (pBaseTable is Table)
                lTableName = (pBaseTable as Table).GetDbName(_tpl.Options.IncludeOwnerInDbName);
            else
                lTableName = pBaseTable.Name;

            lTableName = HttpUtility.HtmlEncode(lTableName);
            
            return Utils.Quote(lTableName);
        }

        /// <summary>
        /// With UseQuotesInColumnNames the DbName is wrapped in backticks, which NHibernate
        /// replaces with the dialect's identifier quotes; Order becomes "`Order`". The method is
        /// virtual, so subclasses can change the naming.
        /// </summary>
        protected virtual string ColumnName(Column pColumn)
        {
            if (pColumn == null)
                throw new ArgumentNullException("pColumn");

            if (_tpl.Options.UseQuotesInColumnNames)
                return Utils.Quote("`" + pColumn.DbName + "`");
            else
                return Utils.Quote(pColumn.DbName);
            
        }

        #region Key Many to One
        /// <summary>
        /// Emits one key-many-to-one per foreign relation of the primary key, or null if none is
        /// left. It first removes from the list it is given any relation whose parent has no BO
        /// item or is excluded from compilation.
        /// </summary>
        private CodeBlock GenKeyManyToOne(List<TableRelation> pRelations)
        {
            if (pRelations == null)
                return null;
            if (pRelations.Count == 0)
                return null;
            // remove relations whose related item is missing or excluded
            
            for (int i = pRelations.Count - 1; i >= 0; i--)
            {
                TableRelation lTableRelation = pRelations[i];
                BaseItem lRelatedBaseItem = _tpl.BoLayerTpl.FindItem(lTableRelation.RelatedTable, false);
                if (lRelatedBaseItem == null || lRelatedBaseItem.IsExcludedFromCompilation)
                    pRelations.RemoveAt(i);
            }
            if (pRelations.Count == 0) 
                return null;

            CodeBlock lCodeBlock = new CodeBlock("key-many-to-one", "Generate key-many-to-one section");
            foreach (TableRelation lRelation in pRelations)
            {
                BaseTable lRelatedTable = lRelation.RelatedTable;
                // the related key
                if (lRelatedTable.PrimaryKey == null)
                    throw new Exception("A key-many-to-one can only be applied against a Table with Primary Key!. Relation = " + lRelation.ToString());

                // Each remaining relation needs a parent relation item for its property name; a
                // missing item stops the generation.
                TableTemplateTplSymbols.ParentRelationsItem lRelationItem = _tpl.GetParentRelItem(lRelation.Relation);
                if (lRelationItem == null)
                    throw new Exception("Relation Item not found, probably this Relation should not have been added to pRelations");
                    
                // put it into a code block
                lCodeBlock.Add("<key-many-to-one name={0} > ", Utils.Quote(lRelationItem.PropertyName));
                // map all the columns in the related->table mapping to the related table key 
                for (int i = 0; i < lRelatedTable.PrimaryKey.Columns.Count; i++)
                {
                    KeyColumn lRelatedKeyColumn = lRelatedTable.PrimaryKey.Columns[i];
                    Column lRelatedTablePkColumn = lRelatedKeyColumn.Column;
                    // Columns are paired by index: the i-th primary key column of the parent is
                    // matched with the i-th column of the relation in this table, so the
                    // relation's columns must follow the parent key's column order.
                    Column lColumnInThisTable = lRelation.TableColumns[i];
                    if (lColumnInThisTable == null)
                        throw new Exception("A key-many-to-one MUST be mapped using a Relation to the Primary Key. PK Column " +
                            lRelatedTablePkColumn.Name + " not found in Child Table");

                    lCodeBlock.Add("<column name={0} /> " ,ColumnName(lColumnInThisTable));
                }

                lCodeBlock.Add("</key-many-to-one>");
            }

            return lCodeBlock;
        }


        #endregion
    }
}
