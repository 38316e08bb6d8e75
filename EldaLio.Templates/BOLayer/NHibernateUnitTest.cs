/*
 * Adds a unit-testing extension to the BOLayerTpl project template that applies to items built
 * from TableTemplateTpl and can launch the NUnit GUI on the project's compiled assembly. RunTests
 * works through a chain of checks and stops at the first failure with a message box. Only when
 * every check passes does it start the NUnit process.
 */
using System.IO;
using System.Xml.Serialization;
using System;

using EldaLio.Framework;
using EldaLio.Framework.Xml;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using EldaLio.Templates.Utils;
using static EldaLio.Templates.Utils.ThirdPartyUtils;

namespace EldaLio.Templates.BOLayer
{
	/// <summary>
	/// Template NHibernateUnitTest
	/// </summary>
	[Serializable, Template("NHibernateUnitTest", "Unit Testing Extension for NHibernate", "UnitTesting", GroupName="Base Classes", GroupIconResource="EldaLio.Templates.BOLayer.Images.NameSpace.ico",  SingleInstance = true, ParentTemplate = typeof(BOLayerTpl) )]
	public class NHibernateUnitTest : ExtensionTemplate, ITesteable
	{
		public NHibernateUnitTest() {}

		public NHibernateUnitTest(BaseProject pPrj):base(pPrj) {}

		override public Type ItemExtensionType
		{
			get { return typeof(NHibernateUnitTestItem);}
		}

		/// <summary>
		/// Accepts an item only when its ItemTemplate is a TableTemplateTpl, derived types included
		/// since is also matches subclasses. A null item throws.
		/// </summary>
		public override bool IncludeItem(BaseItem pItem)
		{
            if(pItem == null) throw new ArgumentNullException("pItem");

			if (pItem.ItemTemplate is TableTemplateTpl)
			{
				return true;			
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// Passes this template's Symbols, so the options object works on the template's own symbol
		/// collection.
		/// </summary>
		protected override ISymbolObject CreateSymbolObject()
		{
			return new NHibernateUnitTestSymbols(Symbols, this);
		}

		public NHibernateUnitTestSymbols Options
		{
			get { return SymbolsObject as NHibernateUnitTestSymbols; }
		}

		public override string Name
		{
			get {return "Unit Testing";}
		}


        /// <summary>
        /// The checks run in this order: the project's regeneration status must not be above zero,
        /// nunit-gui.exe must exist under NUnit's default path, the project must have a build item,
        /// and that item's AssemblyPath must be non-empty and exist on disk.
        /// </summary>
        public void RunTests()
        {
            if (Project.NeedsRegenerationStatus>0)
            {
                EldaLio.Framework.Utils.MsgService.ShowWarning("The Project needs to be generated before running the tests. Please do a Project Build Before executing the Tests."
                    , "Test Run Error");
                return;
            }

            String nunitGuiPath = NUnit.GetDefaultPath() + @"\nunit-gui.exe";

            if (!System.IO.File.Exists(nunitGuiPath))
            {
                EldaLio.Framework.Utils.MsgService.ShowError(String.Format("The NUnit GUI could not be found (Calculated Value: {0}) . Make sure that NUnit is correctly configured and installed under Program Files.", nunitGuiPath), "File not found");
                return;
            } 
          
             IBuildable item = Project.GetBuildItem();
             if (item == null)
             {
                  EldaLio.Framework.Utils.MsgService.ShowError("The Project did not contained any IBuildable Item.", "IBuildable not found");
                  return;
             }           

            String assembly =  item.AssemblyPath;

            if (string.IsNullOrEmpty(assembly))
            {
                EldaLio.Framework.Utils.MsgService.ShowError("The TargetAssembly was null or empty.. (make sure dll is compiled)", "TargetAssembly not found");
                return;
            } 

            if (!System.IO.File.Exists(assembly))
            {
                EldaLio.Framework.Utils.MsgService.ShowError(String.Format("The TargetAssembly {0} could not be found. ", assembly), "DLL not found");					
                return;
            } 

            // Both paths are passed through Quote. The NUnit process is started directly rather
            // than through the shell, and the method does not wait for it to finish.
            System.Diagnostics.ProcessStartInfo pi = new System.Diagnostics.ProcessStartInfo(EldaLio.Framework.Utils.Quote(nunitGuiPath),  EldaLio.Framework.Utils.Quote(assembly));
            pi.UseShellExecute =false;
            System.Diagnostics.Process.Start(pi);									

        }

	}
}
