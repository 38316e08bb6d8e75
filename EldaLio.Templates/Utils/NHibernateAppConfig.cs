/*
 * Application-configuration template for NHibernate projects that can emit an assemblyBinding
 * block mapping a client driver's partial assembly name to its full name.
 * InitializeAutoCalculatedSymbols copies GenDriverAssembly and the driver names from the
 * BOLayerTpl's DatabaseHelper into the options when those are auto-calculated. Generate appends
 * the binding block to the Runtime code block. Validate checks that the options agree with what
 * the DatabaseHelper requires. All three go through the BoLayerTpl property, which is null unless
 * the project template is a BOLayerTpl.
 */
using System;
using System.Xml.Serialization;

using EldaLio.Framework;
using EldaLio.Framework.Xml;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Generic;
using EldaLio.Templates.BOLayer;

namespace EldaLio.Templates.Utils
{
	/// <summary>
	/// NHibernateAppConfig Template
	/// </summary>
	[Serializable, Template("NHibernateAppConfig", "Application configuration Template for NHibernate", "AppConfig", GroupName="Project Settings", GroupIconResource="EldaLio.Templates.Utils.Images.NameSpace.ico",  SingleInstance = true, IsRequired = false,
	ParentTemplate = typeof(EldaLio.Templates.BOLayer.BOLayerTpl) )]
	public class NHibernateAppConfig : AppConfig
	{

        public NHibernateAppConfig(){}

       /// <summary>
       /// Rejects any item whose project is not a DbProject by throwing a plain Exception; the base
       /// constructor has already run by then.
       /// </summary>
       public NHibernateAppConfig(BaseItem pItem):base(pItem)
	{
		if (!(pItem.Project is DbProject))
		{
			throw new Exception("Invalid Project: This Template can only be used in a DbProject (Example : NHibernate Templates)");
		}	
	}
	
        protected override ISymbolObject CreateSymbolObject()
        {
            return new NHibernateAppConfigSymbols(Symbols, this);
        }

        public NHibernateAppConfigSymbols Options
        {
            get { return SymbolsObject as NHibernateAppConfigSymbols; }
           	}

  
            /// <summary>
            /// Runs the base initialization first, then does nothing if there is no BOLayerTpl or
            /// DatabaseHelper. GenDriverAssembly is refreshed before it is read, so with
            /// auto-calculation on, its value comes from RequiresDriverAssembly. The driver names
            /// are copied only when ProviderAssemblyInfo exists and reports IsValid, and each name
            /// only if its own auto-calculation flag is set.
            /// </summary>
            public override void InitializeAutoCalculatedSymbols()
            {
                base.InitializeAutoCalculatedSymbols();

                if(BoLayerTpl == null ) 
                    return;

                if (BoLayerTpl.DatabaseHelper == null)
		        return;

                if (Options.GenDriverAssemblyIsAutoCalculated)
                {
                    Options.GenDriverAssembly = BoLayerTpl.DatabaseHelper.RequiresDriverAssembly;
                
                }

                if (Options.GenDriverAssembly)
                {
                    ProviderAssemblyInfo assemblyInfo = BoLayerTpl.DatabaseHelper.ProviderAssemblyInfo;

                    if ((assemblyInfo != null)  && (assemblyInfo.IsValid))
                    {
                         
                        if (Options.ClientDriverPartialNameIsAutoCalculated)
                        {
                            Options.ClientDriverPartialName = assemblyInfo.AssemblyPartialName;
                           
                        }

                        if (Options.ClientDriverFullNameIsAutoCalculated)
                        {
                            Options.ClientDriverFullName = assemblyInfo.AssemblyInfo.FullyQualifiedName;
                           
                        }		
                    }
                }

            }

	     /// <summary>
	     /// Uses as, so a project whose template is not a BOLayerTpl yields null instead of
	     /// throwing.
	     /// </summary>
	     protected BOLayerTpl BoLayerTpl
	{
		get
		{ 
			return this.Project.ProjectTemplate as BOLayerTpl;
		}	
	}


	/// <summary>
	/// Runs the base generation first and adds nothing when the template is not valid. The binding
	/// block goes into the Runtime section of the first child code block, and a missing section
	/// throws.
	/// </summary>
	protected override void Generate()
	{
		base.Generate();			

		if (! this.IsValid)
			return;	

		if (this.Options.GenDriverAssembly)
		{
			CodeBlock runtimeSection = this.CodeBlock.CodeBlocks[0]["Runtime"];

			if(runtimeSection == null)
				throw new Exception("bug: AppConfig Runtime codeblock not found");

					// The message is shown without returning. GetAssemblyBindingTag then rejects
					// an empty partial name with ArgumentNullException.
					if (string.IsNullOrEmpty(this.Options.ClientDriverPartialName))
					{
						EldaLio.Framework.Utils.MsgService.ShowErrorFormatted("Driver Assembly could not be found for provider [{0}]. Check EldaLio WebSite (www.vendor.example/Documentation) for requirements."
							, "Requirements Error", this.BoLayerTpl.DataStore.Database.Provider.Name);
					}

						
			runtimeSection.AddIfNotNull(this.GetAssemblyBindingTag(Options.ClientDriverPartialName, Options.ClientDriverFullName));										
			
		}
	}

	/// <summary>
	/// Both names must be non-empty. Builds six lines: the opening assemblyBinding element in the
	/// asm.v1 namespace, a qualifyAssembly element whose partialName and fullName attributes hold
	/// the names passed through Quote, and the two closing tags.
	/// </summary>
	protected virtual CodeBlock GetAssemblyBindingTag(string pPartialName, string pFullName)
	{
		if (string.IsNullOrEmpty(pPartialName))
			throw new ArgumentNullException("pPartialName");

		if (string.IsNullOrEmpty(pFullName))
			throw new ArgumentNullException("pFullName");
		
		CodeBlock bindingTagCb = new CodeBlock("AssemblyTag", "Assembly Binding Tag");

		bindingTagCb.Add("<assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\">");
		bindingTagCb.Add("  <qualifyAssembly ");
		bindingTagCb.Add("     partialName={0} ", EldaLio.Framework.Utils.Quote(pPartialName)); 
		bindingTagCb.Add("     fullName={0} >", EldaLio.Framework.Utils.Quote(pFullName)); 
		bindingTagCb.Add("  </qualifyAssembly>");
		bindingTagCb.Add("</assemblyBinding>");
		
		return bindingTagCb;
	}


        /// <summary>
        /// Returns the base result unchanged if it already has errors, and stops after the first
        /// error when BoLayerTpl or its DatabaseHelper is missing. The option checks run only when
        /// BoLayerTpl is valid. The driver names are required only when Item.NeedsRegeneration is
        /// 0, and when both names are set, a missing ProviderAssemblyInfo is only a warning.
        /// </summary>
        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {

            ValidationResult result = base.Validate(pRecursive, pFullValidation);

            if (!result.IsValid)
                return result;

            if (BoLayerTpl == null)	
            {
                result.AddError(this, "Invalid Project: This Template can only be used in a DbProject (Example : NHibernate Templates)");
                return result;
            }	

            if (BoLayerTpl.DatabaseHelper == null)
            {
                result.AddError(this, "DatabaseHelper was not created (currently is null).");
                return result;
            }

            if (BoLayerTpl.IsValid)
            {
                if (BoLayerTpl.DatabaseHelper != null)
                {
                    if (BoLayerTpl.DatabaseHelper.RequiresDriverAssembly && !Options.GenDriverAssembly)
                    {
                        result.AddError(this, string.Format("When using NHibernate 1.2 and Database [{0}] you must use the option GenDriverAssembly to generate correct Assembly information to load the required client/provider assemblies.", BoLayerTpl.DataStore.Database.Name));
                    }

                    if (Options.GenDriverAssembly) 
                    {
                        if (this.Item.NeedsRegeneration == 0)
                        {
                            if (string.IsNullOrEmpty(Options.ClientDriverPartialName))
                            {
                                result.AddError(this, "Driver Partial Name is required when assembly information needs to be generated ");					
                            }

                            if (string.IsNullOrEmpty(Options.ClientDriverFullName))
                            {
                                result.AddError(this, "Driver Full Name is required when assembly information needs to be generated ");					
                            }
				
                        }

                        if (!string.IsNullOrEmpty(Options.ClientDriverPartialName) && !string.IsNullOrEmpty(Options.ClientDriverFullName))
                        {
                            if (BoLayerTpl.DatabaseHelper.ProviderAssemblyInfo == null)
                            {
                                result.AddWarning(this, string.Format("The ProviderAssemblyInfo for DataBase [{0}] was not found."
                                    , BoLayerTpl.DataStore.Database.Name));
                            }
                        }
                    }

                }
            }
            return result;

            	
        }
	}
}
