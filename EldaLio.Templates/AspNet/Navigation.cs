/*
 * Single-instance project extension under a WebApplication. It decides which project items receive
 * a NavigationItem extension and makes sure a site map item exists. After base initialization,
 * VerifyRequiredTemplates creates an item named "SiteMap" when the GenSiteMap option is on, the
 * project is not loading and no item has that name. GenFinishCall builds a code block that calls
 * NavigationManager.Current.Finish() after a user hook.
 */
using System;
using System.CodeDom;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Models;
using EldaLio.Framework;

namespace EldaLio.Templates.AspNet
{
	[Template("Navigation", 
	          "Navigation Extension for ASP.NET Project",
	          "Navigation",
	          SymbolObjectType = typeof(NavigationSymbols),
	          SingleInstance = true,
	          GroupName="Navigation",
	          ParentTemplate=typeof(WebApplication),
			  GroupIconResource = "EldaLio.Templates.BOLayer.Images.Navigation.ico")]
	[Serializable()]
    public class Navigation : ExtensionTemplate
    {
        #region Constructors

        public Navigation()

        {
		}
		
        public Navigation(BaseProject pPrj):base(pPrj)
		{
		}
		#endregion


		#region Overrides
		protected override ISymbolObject CreateSymbolObject()
		{
			return new NavigationSymbols(this.Symbols, this);
		}

		public new NavigationSymbols Options 
		{
			get {return this.SymbolsObject as NavigationSymbols;}
		}

		#endregion
		
		#region Public Methods
		public override Type ItemExtensionType 
		{
			get
			{
				return typeof (NavigationItem);
			}
		}
		
		/// <summary>
		/// Tests run in order, and the master-page test comes first. A master page is therefore
		/// excluded even if its template would also pass a later test. Items matching none of the
		/// three types are excluded.
		/// </summary>
		public override bool IncludeItem(BaseItem pItem)
		{
			if (pItem == null)
			{
			   throw new ArgumentNullException("pItem");
			}

			if (pItem.ItemTemplate is AspxMasterPageTemplate)
			{
				return false;
			}
			
			if (pItem.ItemTemplate is BasePageTemplate)
			{
				return true;
			}

			if (pItem.ItemTemplate is ExternalPage)
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// The required-template check runs after base initialization has finished.
		/// </summary>
		public override void InitializeTemplates()
		{
			base.InitializeTemplates();
            VerifyRequiredTemplates();
		}

		private string SiteMapName
		{
			get 
			{
				return "SiteMap";
			}
		}
		
		/// <summary>
		/// Looks the item up by the fixed "SiteMap" name. VerifyRequiredTemplates treats a null
		/// result as meaning no site map exists yet.
		/// </summary>
		public BaseItem SiteMapItem
		{
			get 
			{
				return this.Project.Items[this.SiteMapName];
			}
		}
		
		/// <summary>
		/// Skipped while the project is loading. The name check stops a second site map being
		/// created when an item named "SiteMap" already exists.
		/// </summary>
		protected virtual void VerifyRequiredTemplates()
		{
			if(!this.Project.IsLoading && this.Options.GenSiteMap && this.SiteMapItem == null)
			{
				BaseItem lItem = this.Project.CreateItem(typeof(SiteMap));
				lItem.Name = this.SiteMapName;
				lItem.Category = "Navigation";
			}
		}
		#endregion		
		#region Public Class Properties
        public override string Name
	    {
			get
			{
	        	return "Navigation";
			}
	        
	    }
	 	#endregion
          #region Generation Code
		 
		 /// <summary>
		 /// Static, so it needs no Navigation instance. The user section "BeforeFinish" is emitted
		 /// before the Finish call.
		 /// </summary>
		 public static CodeBlock GenFinishCall()
		 {
			CodeBlock lCode = new CodeBlock("Finish","Navigation Manager Finish Action");
			lCode.AddComment("Return to previous URL");
			lCode.AddUser ("BeforeFinish", "Before Navigation Manager finish is called"); 
			lCode.Add ("NavigationManager.Current.Finish();");
			
			return lCode;
		 }
		#endregion
    }   	
}
