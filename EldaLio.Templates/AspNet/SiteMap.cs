/*
 * Builds an ASP.NET sitemap XML file from the items of the project's Navigation template. Generate
 * calls GenerateSiteMap only when the IsActive option is set. That method refills the shared
 * _navigationitems list and writes ungrouped items directly under a root node labelled
 * RootItemLabel. It then walks the entries from GetGroups, opening and closing nested group nodes
 * as the slash-separated group path changes from one entry to the next. GetItemsInGroups supplies
 * each group's items sorted by OrderNro, and user insertion points are added inside group and item
 * nodes and before the root node closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;


using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Generic;
using EldaLio.Templates.AspNet.Designer;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    /// <summary>
    /// Registers the template as a single-instance child of a WebApplication, shown under the
    /// Configuration group.
    /// </summary>
    [Serializable()]
    [Template(
        "SiteMap"
        , "ASP.NET 2.0 SiteMap"
        , "SiteMap"
        , ParentTemplate = typeof(WebApplication)
        , SingleInstance = true
        , GroupName = "Configuration"
        , SymbolObjectType = typeof(NavigationSymbols)
        , GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico")]
    public class SiteMap : BaseItemTemplate
    {
        /// <summary>
        /// Sitemap output file, created anew on each GenerateSiteMap call.
        /// </summary>
        private File _fSiteMap;
        /// <summary>
        /// Only set by the UIItem constructor; GenerateSiteMap reads RootItemLabel from it.
        /// </summary>
        private SiteMapSymbols _options;
        /// <summary>
        /// Filled only by GetNavigationItems, so it stays empty until a sitemap has been generated.
        /// </summary>
        private List<NavigationItem> _navigationitems = new List<NavigationItem>();

        public SiteMap() { }
        /// <summary>
        /// Forcing regeneration means a new instance is generated on its first pass.
        /// </summary>
        public SiteMap(UIItem pItem) : base(pItem)
        {
            this._options = new SiteMapSymbols(this.Symbols, this);
            Item.NeedsRegeneration = GenerationUpdateStatus.Forced;
        }

        /// <summary>
        /// Produces a SiteMapSymbols bound to this template's Symbols, the type that Options casts
        /// SymbolsObject to.
        /// </summary>
        protected override ISymbolObject CreateSymbolObject()
        {
            return new SiteMapSymbols(this.Symbols, this);
        }


        /// <summary>
        /// Returns null if SymbolsObject is not a SiteMapSymbols.
        /// </summary>
        public SiteMapSymbols Options { get { return SymbolsObject as SiteMapSymbols; } }

        /// <summary>
        /// The XML is written in strict open/close order into one code block, so every siteMapNode
        /// opened here or in GenGroupSiteMapNode must be matched by exactly one closing tag later
        /// in this method.
        /// </summary>
        private void GenerateSiteMap()
        {
            _fSiteMap = AddFile("SiteMap", "Web", "SiteMap SiteMap", "sitemap",false);

            CodeBlock cBlock = this.CodeBlock.AddFile(_fSiteMap);
            
            //Add Root element definition
            cBlock.Add("<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + Environment.NewLine);
            cBlock.Add("<siteMap xmlns=\"http://schemas.microsoft.com/AspNet/SiteMap-File-1.0\" >");
           
            //Get List of Navigation items
            GetNavigationItems();

            // With zero or one navigation item, the file holds only an empty siteMap element and
            // no root node.
            if (this._navigationitems.Count <= 1) { cBlock.Add("</siteMap>");  return; }

            // Segments of the previous group path; the close and open loops compare the current
            // path against it.
            String[] myArrayGroupsPrevious = new string[0];
            // Items of a full group name are written only when it differs from the previous
            // entry's. This matters because GetGroups emits one entry per segment, all sharing the
            // same full name.
            string oldFullGroupname = @"$$$//";
            // Only used to skip the closing pass on the first group.
            int intCounter = 0;

            //Default: Create the first siteMapNode
            GenGroupSiteMapNode(cBlock, _options.RootItemLabel);

            //Items with no group are top node items, right below the first siteMapNode
            List<NavigationItem> topItems = this._navigationitems.FindAll(delegate(NavigationItem pItem) { return pItem.Options.IsIncluded && string.IsNullOrEmpty(pItem.Options.Group); });
            // Top items appear in ascending OrderNro order.
            topItems.Sort(new NavigationOrderComparer());
            foreach (NavigationItem item in topItems)
            {
                cBlock.Add(GenSiteMapNode(item, true));
            }

            //iterate through group value structure
            foreach (GroupStructure groupvalue in GetGroups())
            {
                intCounter = intCounter + 1;

                // Trace output only; it does not affect the generated XML.
                Trace.WriteLine("SiteMap. FullGroupName:["+groupvalue.FullGroupName+"] GroupName:[" + groupvalue.GroupName + "]");

                //Check whether there is a change in the lower most defined node and whether this is part of older property.
                if (intCounter != 1)
                {
                    // Closes tags from the deepest previous level upward. A level is closed if it
                    // is deeper than the current path, or if the paths differ at or above it.
                    // Example: previous ["A","B"] and current ["A","C"]: j=1 differs and closes B,
                    // while j=0 matches and keeps A open.
                    for (int j = myArrayGroupsPrevious.Length - 1; j >= 0; j--)
                    {
                        //close node tag for previous menuItem gorup parnet, when number of items are not granny than 
                        //previous menuItem group so need to close the no more needed node tag
                        if (j > (groupvalue.GroupItems.Length - 1))
                        {
                            // The previous path is deeper than the current one, so this level no
                            // longer exists.
                            cBlock.Add("</siteMapNode>");
                        }
                        else
                        {
                            Trace.WriteLine("groupitem: " + WriteItems(groupvalue.GroupItems) + " Previous" + WriteItems(myArrayGroupsPrevious));

                            // Empty segments such as the middle of "A//C" never had a node opened,
                            // so no close is written for them.
                            if (PathDiffers(groupvalue.GroupItems, myArrayGroupsPrevious, j) && !string.IsNullOrEmpty(groupvalue.GroupItems[j]) && !string.IsNullOrEmpty(myArrayGroupsPrevious[j]))
                            {
                                cBlock.Add("</siteMapNode>");
                            }
                        }
                    }
                }
                //Create a new SiteMap Node for only those Group folders that are not set in the lowermost part of the property
                for (int i = 0; i <= (groupvalue.GroupItems.Length - 1); i++)
                {
                    //If this is a group that is not in the lower parent level
                    if (((i > (myArrayGroupsPrevious.Length - 1)) || PathDiffers(groupvalue.GroupItems, myArrayGroupsPrevious, i)))
                    {
                        //Check whether the folder group is defined, in cases when say two folders
                        //are defined in the Group structure one and 3 then the "2" folders in the
                        //array is empty. 
                        if (!String.IsNullOrEmpty(groupvalue.GroupItems[i]))
                        {

                            //Else create a Group siteMapNide for the community/somethingelse start tag
                            GenGroupSiteMapNode(cBlock, groupvalue.GroupItems[i]);
                        }
                    }                 
                }

                // For a path like "A/B", the entry for segment B repeats the same full name and so
                // adds no duplicate items.
                if (groupvalue.FullGroupName != oldFullGroupname)
                {
                    //Generate Items in this section in ordered way.
                    foreach (NavigationItem item in GetItemsInGroups(groupvalue))
                    {
                        // GetItemsInGroups returns excluded items too, and GenSiteMapNode throws
                        // for them, so this filter is required.
                        if (item.Options.IsIncluded)
                        {
                            cBlock.Add(GenSiteMapNode(item, true));
                        }
                    }
                }

                //Store previous values
                oldFullGroupname=groupvalue.FullGroupName;
                // Keeps a reference to the segment array that the next iteration compares against.
                myArrayGroupsPrevious = groupvalue.GroupItems;
            }

            //close last node tag
            //close all sitemapnode tags
            for (int i = (myArrayGroupsPrevious.Length - 1); i >= 0; i--)
            {
                // Closes every level of the last group path; when there were no groups the array
                // is empty and nothing is closed here.
                cBlock.Add("</siteMapNode>");
            }

            //INSERTION POINT
            cBlock.AddUser("BeforeEndTopSideMapNode", "Before the End of topsidemapnode");

            //Close first siteMapNode Tag
            cBlock.Add("</siteMapNode>");

            //close the tag
            cBlock.Add("</siteMap>");
        }

        /// <summary>
        /// Returns one GroupStructure per distinct pair of segment and full path among the
        /// included, grouped items. Example: Group "A/B" yields entries named A and B, both with
        /// FullGroupName "A/B" and GroupItems ["A","B"]. A second item in "A/B" adds nothing.
        /// </summary>
        private List<GroupStructure> GetGroups()
        {
            List<GroupStructure> groupvalues = new List<GroupStructure>();

            foreach (NavigationItem item in this._navigationitems)
            {   
                if (item.Options.IsIncluded && !string.IsNullOrEmpty(item.Options.Group))
                {
                    String[] groupvalue = new String[10];
                    groupvalue = item.Options.Group.Split('/');
                    for (int i = 0; i < groupvalue.Length; i++)
                    {
                        bool exists = false;
                        foreach (GroupStructure itemgroup in groupvalues)
                        {
                            // An entry counts as existing only if both the segment and the whole
                            // path match, so "A" in "A/B" and "A" in "A/C" are separate entries.
                            exists = itemgroup.GroupName == groupvalue[i] && itemgroup.FullGroupName == item.Options.Group;
                            if (exists)
                            {
                                break;
                            }
                        }
                        if (!exists)
                        {
                            GroupStructure newvalues = new GroupStructure();
                            newvalues.FullGroupName = item.Options.Group;
                            newvalues.GroupName = groupvalue[i];
                            newvalues.GroupItems = new string[10];
                            newvalues.GroupItems = groupvalue;
                            groupvalues.Add(newvalues);
                        }
                    }
                }
            }

            //Change/Set the groups ordering based on the options set
            foreach (SiteMapSymbols.MenuGroupOrderItem target in Options.MenuGroupOrder)
            {
                // GroupStructure is a value type, so the updated copy must be stored back into the
                // list. Here it is removed and re-appended with its new OrderNo.
                for (int i = 0; i < groupvalues.Count - 1; i++)
                {
                    if (groupvalues[i].GroupName == target.GroupOption)
                    {
                        GroupStructure value = groupvalues[i];
                        value.OrderNo = target.OrderNo;
                        groupvalues.RemoveAt(i);
                        groupvalues.Add(value);
                    }
                }
            } //end foreach

            //Finally order the Groups based on the OrderNo
            groupvalues.Sort(SortByGroupOrderNo());
            // Entries not named in MenuGroupOrder keep OrderNo 0.
            return groupvalues;
        }

        /// <summary>
        /// Matches items by exact full group path, so items in "A" are not returned for "A/B".
        /// Inclusion is left for the caller to check.
        /// </summary>
        private List<NavigationItem> GetItemsInGroups(GroupStructure pGroupStructure)
        {
            if (String.IsNullOrEmpty(pGroupStructure.FullGroupName)) { throw new System.ArgumentNullException("pGroupStructure --> FullGroupName is null"); }

            List<NavigationItem> items= new List<NavigationItem>();

            foreach (NavigationItem item in this._navigationitems)
            {
                if (item.Options.Group == pGroupStructure.FullGroupName)
                {
                    items.Add(item);
            }

            }
            // Ascending OrderNro, using the same comparer as the top-level items.
            items.Sort(new NavigationOrderComparer());
            return items;

        }

        /// <summary>
        /// Builds a comparer over the OrderNo property descriptor in ascending direction, which is
        /// why OrderNo is a property and not a field.
        /// </summary>
        private static IComparer<GroupStructure> SortByGroupOrderNo()
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(GroupStructure));
            PropertyDescriptor prop = props["OrderNo"];

            PropertyComparer<GroupStructure> comparer =
                new PropertyComparer<GroupStructure>(prop,
                                                    ListSortDirection.Ascending);
            return comparer;
        }

       /// <summary>
       /// Writes only the opening tag; the caller's close loops in GenerateSiteMap write the
       /// matching end tag.
       /// </summary>
       protected virtual void GenGroupSiteMapNode(CodeBlock pCodeblock, String pGroupName)
        {
            if (pCodeblock == null) { throw new System.ArgumentNullException("pCodeblock"); }
            if (String.IsNullOrEmpty(pGroupName)) { throw new System.ArgumentNullException("pGroupName"); }
            
            pCodeblock.Add("<siteMapNode title={0} >", Utils.Quote(pGroupName));
            //Insertion Point
            pCodeblock.AddUser("InsideTagGroup_" + pGroupName, "Inside the XML Tag");
        }
        
        /// <summary>
        /// Builds the node in a separate code block named by the menu text, which the caller
        /// appends to the file block.
        /// </summary>
        protected virtual CodeBlock GenSiteMapNode(NavigationItem pMenuItem, bool pCloseTheTag)
        {
            if (pMenuItem == null) throw new ArgumentNullException("pMenuItem");
            // Callers must filter out excluded items before calling.
            if (!pMenuItem.Options.IsIncluded) throw new ArgumentException("pMenuItem is not included.");
            if (String.IsNullOrEmpty(pMenuItem.Options.MenuText)) throw new ArgumentException("Menu Item must have text");
            
             
            // The block is named by MenuText, so two items with the same text produce blocks with
            // the same name.
            CodeBlock c = new CodeBlock(this, pMenuItem.Options.MenuText, "Generates a SiteNode for " + pMenuItem.Options.MenuText);

            
            //Open an XmlTag   
            c.Add("<siteMapNode url={0} title={1} ",
                GetURL(pMenuItem),
                Utils.Quote(pMenuItem.Options.MenuText)
                );
            //If Description Exists....
            if (!String.IsNullOrEmpty(pMenuItem.Options.Help)) { c.Add(" description={0}", Utils.Quote(pMenuItem.Options.Help)); }

            //If Image URL Exists....
            if (!String.IsNullOrEmpty(pMenuItem.Options.ImageName)) { c.Add(" imageName={0}", Utils.Quote(pMenuItem.Options.ImageName)); }

           //Tag Close
            c.Add(">");
           
            //INSERTION POINT
            c.AddUser("InsideTag", "Inside the XML Tag for " + pMenuItem.Options.MenuText);

            //If this is a item then close the menu item tag because it will not
            //have any childs or siblings
            if(pCloseTheTag)
                {
                // When pCloseTheTag is false the node stays open and the caller must close it;
                // GenerateSiteMap always passes true.
                c.Add("</siteMapNode>");

                //INSERTION POINT
                c.AddUser("After", "After the XML Tag for " + pMenuItem.Options.MenuText);
                }

            return c;
        }

        /// <summary>
        /// Returns an already quoted attribute value: the configured URL for ExternalPage parents,
        /// otherwise the parent item name plus ".aspx", e.g. Home becomes "Home.aspx".
        /// </summary>
        private static string GetURL(NavigationItem pMenuItem)
        {
            //If the parenttemplate is a external page , then build the URL a bit differently
            if (pMenuItem.ParentTemplate is ExternalPage)
            {
                ExternalPage extPageTemplate = (ExternalPage)pMenuItem.ParentTemplate;
                return Utils.Quote(extPageTemplate.Options.URL);
            }

            //Build a standard webpage link
            return Utils.Quote(pMenuItem.ParentTemplate.Item.Name + ".aspx");
        }

        /// <summary>
        /// The base generation runs whether or not the sitemap is active.
        /// </summary>
        protected override void Generate()
        {
            if (Options.IsActive.Value)
            {
                GenerateSiteMap();
            }

            base.Generate();
        }

        #region Designers

        /// <summary>
        /// Opens a modal designer on the live item list and the MenuGroupOrder collection; the list
        /// reflects the most recent generation.
        /// </summary>
        public void RunMenuEditor()
        {
            TreeCustomDesigner cdg = new TreeCustomDesigner();
            cdg.InitDesigner(this._navigationitems, this.Options.MenuGroupOrder);
            cdg.ShowDialog();
        }
        #endregion

        /// <summary>
        /// One segment of one group path, carrying its full path, the split segments and its sort
        /// order.
        /// </summary>
        private struct GroupStructure
        {
            private String _groupname;
            private String _fullGroupName;
            private int _orderno;
            
            public string GroupName
            { 
                get { return _groupname;}
                set { _groupname = value; }
            }
            
            public string FullGroupName
            {
                get { return _fullGroupName;}
                set { _fullGroupName = value; }
            }
            public int OrderNo
            {
                get { return _orderno; }
                set { _orderno = value; }
            }
            
            /// <summary>
            /// Holds the Split result shared by every entry created from the same item.
            /// </summary>
            public String[] GroupItems;
        };

        private class NavigationOrderComparer : IComparer<NavigationItem>
        {
            #region IComparer<NavigationItem> Members

            /// <summary>
            /// Orders navigation items by ascending OrderNro.
            /// </summary>
            public int Compare(NavigationItem x, NavigationItem y)
            {
                return (x.Options.OrderNro.CompareTo(y.Options.OrderNro));
            }

            #endregion
        }

        /// <summary>
        /// Concatenates segments without a separator for trace output, e.g. ["A","B"] gives "AB".
        /// </summary>
        private static String WriteItems(String[] pItems)
        {
            string str = "";
            for (int i = 0; i <= pItems.Length - 1; i++)
            {
                str += pItems[i];
            }
            return str;
        }

        /// <summary>
        /// Returns true if any segment at index 0 through pUpTo differs, using ordinal string
        /// equality. Both arrays must have more than pUpTo elements, and the callers in
        /// GenerateSiteMap check the lengths before calling.
        /// </summary>
        private static bool PathDiffers(String[] pCurrent, String[] pPrevious, int pUpTo)
        {
            for (int k = 0; k <= pUpTo; k++)
            {
                if (pCurrent[k] != pPrevious[k]) return true;
            }
            return false;
        }

    /// <summary>
    /// Clears first so repeated generations do not duplicate items. If no Navigation template
    /// exists the list stays empty, and the sitemap gets no nodes.
    /// </summary>
    private void GetNavigationItems()
    {
        this._navigationitems.Clear();
        Navigation navigationTemplate = (Navigation)Project.Templates["Navigation"];
        if (navigationTemplate == null) return;
        foreach (IExtensionItemTemplate iit in navigationTemplate.ItemInstances)
        {
            // Throws InvalidCastException if an instance is not a NavigationItem.
            NavigationItem mit = (NavigationItem)iit;
            this._navigationitems.Add(mit);
            
        }
    }

   }
}
