/*
 * Generates an App.config file for a project item. Generate writes the XML skeleton line by line
 * into a code block and places named user regions at fixed points between the lines. It emits an
 * appSettings section with one add element per configured pair only when the GenAppSettings option
 * is on. Options come from the AppConfigSymbols object that CreateSymbolObject builds over the
 * template's symbols.
 */
using System;

using EldaLio.Framework;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.Utils
{
	/// <summary>
	/// AppConfig File generator ITemplate implementation
	/// </summary>
	[Serializable]
	[Template("AppConfig", "Application configuration Template", "AppConfig", IsRequired=false, SingleInstance=true, GroupName="Project Settings", GroupIconResource="EldaLio.Templates.Utils.Images.NameSpace.ico")]
	public class AppConfig : BaseItemTemplate
	{
		#region File & Folder declarations
		private File _fAppConfig;
		#endregion

		#region Constructors

		public AppConfig()
		{
		}
		
		public AppConfig(EldaLio.Framework.Prj.BaseItem pItem) : base(pItem)
		{
		}
		#endregion
				
		#region Template Methods

		protected override ISymbolObject CreateSymbolObject()
		{
			// The AppConfigSymbols constructor assigns itself to SymbolsObject, which is what
			// Options later reads.
			return new AppConfigSymbols(Symbols, this);
		}
		
		public AppConfigSymbols Options
		{
			// The as cast yields null if SymbolsObject holds another type.
			get {return SymbolsObject as AppConfigSymbols;}
		}
		
		protected override void Generate()
		{
			base.Generate();
			// Nothing is emitted when base validation fails.
			if(!IsValid)return;
			
			_fAppConfig = this.AddFile("App", "App", "Ms Build XML Project File", "config", true);
			
			CodeBlock Block = CodeBlock.AddFile(_fAppConfig);
			Block.Add("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
			Block.AddUser("Open", "Open XML configuration");
			Block.Add("<configuration>");
			Block.AddUser("Configuration", "Inside configuration tag");
			// This check also guards the loop, because Options.AppSettings returns null whenever
			// GenAppSettings is false.
			if(Options.GenAppSettings)
			{
				Block.Add("<appSettings>");
				Block.AddUser("AppSettingsStart", "Open AppSettings Section");
				foreach(AppConfigSymbols.AppSettingsItem item in Options.AppSettings)
				{
					// Key and value pass through Quote, so for example a key of Timeout and a
					// value of 30 become an add element with both attributes quoted.
					Block.Add("<add key={0} value={1} />",
					          EldaLio.Framework.Utils.Quote(item.Key),
					          EldaLio.Framework.Utils.Quote(item.Value)
					         );
				}
				Block.AddUser("AppSettingsEnd", "Close AppSettings Section");
				Block.Add("</appSettings>");
			}
			Block.Add("  <runtime>");
			Block.AddUser("Runtime", "Inside RunTime tag");
			Block.Add("  </runtime>");
			Block.AddUser("ConfigurationEnd", "Before closing configuration tag");
			Block.Add("</configuration>");
			Block.AddUser("End", "After closing configuration tag");
		}
		#endregion
	}
}
