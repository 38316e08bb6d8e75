using System;
using System.ComponentModel;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;

namespace EldaLio.Templates.AspNet
{
	[Serializable]
	[Template("AspNetNavigation", "Navigation Extension Templates", "Navigation",
		ParentTemplate = typeof(BasePageTemplate), SymbolObjectType = typeof(NavigationItemSymbols), SingleInstance = true)]
	public class NavigationItem : ExtensionItemTemplate
	{
		#region Constructors
		public NavigationItem() { }
		public NavigationItem(BaseTemplate pParentTemplate) : base(pParentTemplate) {}
		#endregion

		public override string Name
		{
			get {return "Navigation";}
		}

		public Navigation Navigation
		{
			get { return (Navigation)GlobalExtension; }
		}

		private SiteMap SiteMap
		{
			get 
			{
				if (Navigation == null)
					return null;

				return Navigation.SiteMapItem.ItemTemplate as SiteMap;
			}
		}

		/// <summary>
		/// Returns the instance of the NavigationItemSymbols for this template.
		/// </summary>
		/// <returns>NavigationItemSymbols</returns>
		protected override ISymbolObject CreateSymbolObject()
		{
			return new NavigationItemSymbols(Symbols, this);
		}

		/// <summary>
		/// Access to symbols in Typesafe way.
		/// </summary>
		public NavigationItemSymbols Options
		{
			get
			{
				return SymbolsObject as NavigationItemSymbols;
			}
		}

		#region Initialization
		public override void InitializeTemplates()
		{
			//Logic to Click Add to Navigation (defined in Navigation Template).
			if ((!Project.IsLoading) && (Navigation != null))
			{
				Options.OrderNro = Navigation.Options.LastOrderNo.Value;
				Navigation.Options.LastOrderNo = Navigation.Options.LastOrderNo.Value + 10;

				//Fix Category
				if (string.IsNullOrEmpty(Options.Group) && Options.GroupIsAutoCalculated)
					Options.Group = "Pages";
			}

			//See if user changed the OrderNro.
			Options.PropertyChanged +=new PropertyChangedEventHandler(_symbols_PropertyChanged);
		}

		/// <summary>
		/// Detect if the ONLY user made a change here, so that we need to regenerate the page.
		/// Not back-forward, etc.
		/// </summary>
		void _symbols_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (base.EntityStatus != EntityStatus.Undefined)
				return;

			if (SiteMap == null)
				return;
				
			SiteMap.Item.NeedsRegeneration = GenerationUpdateStatus.Required;
		}
		#endregion

		/// <summary>
		/// When the user wants to create a new Global Extension, give him the option of choosing the type.
		/// </summary>
		public override Type GlobalExtensionType
		{
			get
			{
				return typeof(Navigation);
			}
		}

		protected override  void Generate()
		{            
			if (!IsValid)
				return;

			if (!Item.IsValid)
				return;

			if (Navigation == null || !Navigation.Options.IsActive)
				return;

			if (ParentTemplate is BasePageTemplate)
			{
				GenPageNavigation(ParentTemplate as BasePageTemplate);
				return;
			}

			base.Generate();
		}

		private void GenPageNavigation(BasePageTemplate pPageTemplate)
		{
			if (pPageTemplate == null)
				throw new ArgumentNullException("pPageTemplate");

			if (Options.IsIncluded && Item.IsExcludedFromCompilation)
				Options.IsIncluded = false;
		}


		public override void InitializeAutoCalculatedSymbols()
		{
			base.InitializeAutoCalculatedSymbols();

			if (Options.IsIncluded)
			{
				if (Options.MenuTextIsAutoCalculated)
				{
					if (ParentTemplate is ExternalPage)
					{
						ExternalPage vExternal = ParentTemplate as ExternalPage;
						Options.MenuText = vExternal.Item.Name;
					}
					else
					{
						//Set the Value of the Parent Template Page Title as default (Could Be empty)
						BasePageTemplate vRef = (BasePageTemplate)ParentTemplate;
						if (!string.IsNullOrEmpty(vRef.Options.Title))
							Options.MenuText = vRef.Options.Title;
						else
						{
							if (vRef.Item.Name == "Default")
								Options.MenuText = "Home";
							else
								Options.MenuText = vRef.Item.Name;
						}
					}
				}

				if (Options.StyleIsAutoCalculated)
					Options.Style = base.Item.Category;

				if (Options.HelpIsAutoCalculated)
				{
					if (!string.IsNullOrEmpty(base.Item.HelpInfo.ToolTip))
						Options.Help = base.Item.HelpInfo.ToolTip;
					else
						Options.Help = base.Item.Description;
				}

				if (Options.GroupIsAutoCalculated)
				{
					//Set the Calculate for the group = Item.Category
					if (!string.IsNullOrEmpty(base.Item.Category))
						Options.Group = base.Item.Category;
					
					//or the default
					if (string.IsNullOrEmpty(Options.Group))
						Options.Group = "Default";
				}
			}
		}
	}
}
