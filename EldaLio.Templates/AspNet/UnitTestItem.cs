/*
 * Generates an NUnitAsp test class for the page that the parent BasePageTemplate produces.
 * Generate checks IsGenerationActive, registers a new .cs file on the page template (optionally
 * under the global extension's SubDir), attaches a code block to it, and fills a ClassBuilder with
 * the class name, base class, imports and one TestPage method that opens the page's default URL.
 * The builder is kept in a field and emitted only in PostGenerate, so Generate must run first for
 * any code to be written.
 */
using System;
using EldaLio.Framework.Collections;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Types;
using static EldaLio.Framework.Utils;
using EldaLio.Templates.Utils;
using EldaLio.Templates.Utils.DocGenerator;
using EldaLio.Templates.Utils.Kit;
using EldaLio.Templates.Utils.Schemas;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// <para>This template adds an NUnitAsp unit test class for the Web page of a particular Table.</para>
    /// </summary>
    [Serializable()]
    [Template("UnitTestItem", "Unit Testing Extension for ASP.NET (per Item)", "UnitTestItem", ParentTemplate = typeof(BasePageTemplate), SymbolObjectType = typeof(UnitTestItemSymbols), SingleInstance = true)]
    public class UnitTestItem : ExtensionItemTemplate
    {
        /// <summary>
        /// Creates a new instance of the UnitTestItem class.
        /// </summary>
        public UnitTestItem()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="UnitTestItem"/> class.
        /// </summary>
        public UnitTestItem(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }
        /// <summary>
        /// Casts GlobalExtension to UnitTest, the type GlobalExtensionType reports; Generate and
        /// IsGenerationActive read its Options through here.
        /// </summary>
        public new UnitTest GlobalTemplate
        {
            get
            {
                return (UnitTest)GlobalExtension;
            }
        }
        public BasePageTemplate PageTemplate
        {
            get
            {
                return (BasePageTemplate)this.ParentTemplate;
            }
        }

        /// <summary>
        /// Options below returns this object through SymbolsObject, or null if the stored object is
        /// of another type.
        /// </summary>
        protected override ISymbolObject CreateSymbolObject()
        {
            return new UnitTestItemSymbols(this.Symbols, this);
        }

        public UnitTestItemSymbols Options
        {
            get
            {
                return this.SymbolsObject as UnitTestItemSymbols;
            }
        }

        public override Type GlobalExtensionType
        {
            get
            {
                return typeof(UnitTest);
            }
        }
        private ClassBuilder _ClassBuilder;
        protected override void Generate()
        {
            if (!IsGenerationActive)
                return; // done

            // An item named Customer, for example, yields the class and file name CustomerTest.
            string className = base.Item.Name + "Test";

            File pFile = PageTemplate.AddFile(
                "UnitTest",
                className,
                "Unit Testing for Table:" + base.Item.Name,
                "cs",
                true);

            // SubDir is appended to FileDir by plain string concatenation, with no separator
            // added.
            if (!string.IsNullOrEmpty(GlobalTemplate.Options.SubDir))
            {
                pFile.FileDir = pFile.FileDir + GlobalTemplate.Options.SubDir;
            }

            // The code block is assigned before the ClassBuilder is constructed over it.
            base.CodeBlock = PageTemplate.CodeBlock.AddFile(pFile);
            base.CodeBlock.Template = this;

            // Generate Class structure ( Forms , etc )
            this._ClassBuilder = new ClassBuilder(base.CodeBlock);
            this._ClassBuilder.Name = className;
            this._ClassBuilder.BaseClass = "WebFormTestCase";
            this._ClassBuilder.NameSpace = PageTemplate.Options.NameSpace + ".Tests";

            // Add attribute -> [TestFixture] -> To the Class
            this._ClassBuilder.Attributes.Add(new ClassAttribute("TestFixture"));
            
            this._ClassBuilder.NameSpaces.Add(new NameSpace("System", "System"));
            // Imports the page namespace, the parent of the test namespace set above.
            this._ClassBuilder.NameSpaces.Add(new NameSpace(PageTemplate.Options.NameSpace));

            NameSpace pNameSpaceFile = ThirdPartyUtils.NUnit.GetNameSpace_Framework();
            // ForceCopyLocal is set only on the NUnit framework reference; both NUnitAsp imports
            // use the assembly path from ThirdPartyConfig.
            pNameSpaceFile.ForceCopyLocal = true;
            this._ClassBuilder.NameSpaces.Add(pNameSpaceFile);
            this._ClassBuilder.NameSpaces.Add(new NameSpace("NUnit.Extensions.Asp", "NUnitAsp", ThirdPartyConfig.Current.NUnitAspPath));
            this._ClassBuilder.NameSpaces.Add(new NameSpace("NUnit.Extensions.Asp.AspTester", "NUnitAsp", ThirdPartyConfig.Current.NUnitAspPath));

            Method pMethod = new Method("TestPage", "void");
            pMethod.Accessibility = Accessibility.Public;

            // Add attribute -> [Test] -> To the Method
            pMethod.Attributes.Add(new ClassAttribute("Test"));
            // The default URL is quoted and put in place of {0}, so the test body passes it to
            // Browser.GetPage as a string literal.
            pMethod.MethodSource.Add("Browser.GetPage({0});",
                EldaLio.Framework.Utils.Quote(PageTemplate.GetDefaultURL())
                );
            this._ClassBuilder.Methods.Add(pMethod);

            base.Generate();
        }
        protected override void PostGenerate()
        {
            if (!IsGenerationActive)
                return; // done


            // The builder stays null until Generate gets past its activity check.
            if (_ClassBuilder != null)
            {
                _ClassBuilder.Generate();
            }
            base.PostGenerate();
        }
        /// <summary>
        /// Returns TRUE if this extension is effective (active)
        /// </summary>
        /// <returns>TRUE if this extension is effective (active)</returns>
        public bool IsGenerationActive
        {
            get
            {
                // Each check can turn generation off: an invalid template, an invalid entity, a
                // page that is a user control, or a global extension whose IsActive option is
                // false.
                if (!IsValid)
                    return false;

                if (!((Entity)base.Item).IsValid)
                    return false;

                if (PageTemplate.IsUserControl)
                    return false;

                if (PageTemplate.IsUserControl)
                    return false;

                if (!GlobalTemplate.Options.IsActive.Value)
                    return false;

                return true;
            }
        }



        public override string Name
        {
            get
            {
                return "Unit Testing";
            }
        }
    }
}
