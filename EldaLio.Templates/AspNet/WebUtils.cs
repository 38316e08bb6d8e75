/*
 * Code-generation template that produces one utility class per WebApplication, plus supporting
 * files placed in App_Code. PreGenerate creates the WebUtils file and a ClassBuilder named after
 * the item. It adds the NavigationManager file when the options enable it, and it always writes
 * the IPageValidation interface file. Generate then adds the static SetValue and FindColumnIndex
 * methods to that builder, and PostGenerate emits the builder's class. The builder created in
 * PreGenerate is shared state that the later phases depend on, so the three phases must run in
 * that order.
 */
using System;
using System.ComponentModel;

using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Generic;

using EldaLio.Templates.AspNet.Properties;

namespace EldaLio.Templates.AspNet
{
    using Utils = EldaLio.Framework.Utils;
    [Serializable()]
    [Template(
        "WebUtils"
        , "ASP.NET Utils Class"
        , "WebUtils"
        , ParentTemplate = typeof(WebApplication)
        , SingleInstance = true
        , GroupName = "Configuration"
        , SymbolObjectType = typeof(WebUtilsSymbols)
        , GroupIconResource = "EldaLio.Templates.AspNet.Images.Folder.ico")]
    public class WebUtils : BaseItemTemplate
    {
        /// <summary>
        /// Set in PreGenerate and used by Generate and PostGenerate.
        /// </summary>
        private File _fUtils;
        private ClassBuilder _cBuilder;
        public WebUtils() { }
        public WebUtils(UIItem pItem) : base(pItem) { }

        /// <summary>
        /// Options object built over this template's Symbols.
        /// </summary>
        protected override ISymbolObject CreateSymbolObject()
        {
            return new WebUtilsSymbols(this.Symbols, this);            
        }

        /// <summary>
        /// as-cast, so it yields null if the symbols object is of another type.
        /// </summary>
        public WebUtilsSymbols Options { get { return SymbolsObject as WebUtilsSymbols; } }

        
        /// <summary>
        /// Owning WebApplication reached through the UIProject. It supplies ErrorClassName for the
        /// generated delegate.
        /// </summary>
        private WebApplication WebApplication { get { return (Project as UIProject).ProjectTemplate as WebApplication; } }

        protected override void PreGenerate()
        {
 	        base.PreGenerate();
            _fUtils = AddFile("WebUtils", "WebUtils", "Global Utils Class", "cs", false);
            _fUtils.IsResource = true;

            // Places the output under App_Code\ beneath the file's default directory.
            _fUtils.FileDir = _fUtils.FileDir + "App_Code\\";

            CodeBlock cBlock = this.CodeBlock.AddFile(_fUtils);
            _cBuilder = new ClassBuilder(cBlock);
           
           // The class name comes from the item name, not from a fixed string.
           _cBuilder.Name = Item.Name;
	       _cBuilder.NameSpaces.Add(new NameSpace("System","System"));

            
            if (this.Options.GenNavigationManager) GenerateNavigationManagerClass();
           
            GenerateIPageValidator();
        }

        private void GenerateIPageValidator()
        {
            File fIPageValidation = AddFile("IPageValidation","IPageValidation","Page Validator Interface","cs",false);
            fIPageValidation.IsResource = true;

            fIPageValidation.FileDir = fIPageValidation.FileDir + "App_Code\\";

            CodeBlock code = this.CodeBlock.AddFile(fIPageValidation);
            
            code.Add("using System; ");
            code.Add("using System.Web.UI.WebControls;");	
            code.Add("using System.Collections.Generic;");	
            code.LineBreak();
            // {0} is replaced by the application's error class, so the generated handler returns a
            // list of that type.
            code.Add("public delegate List<{0}> PageValidationEventHandler(object sender, EventArgs e);",this.WebApplication.ErrorClassName);
            code.LineBreak();
            code.Add("public interface IPageValidation");
            code.Add("{");
            code.Add("   event PageValidationEventHandler PageValidate;");
            code.Add("}");
        }

        protected override void Generate()
        {
            // Both methods are added to the builder before base.Generate runs; PostGenerate writes
            // them out.
            GenSetValue();
            
            GenFindColumnIndex();

            base.Generate();
        }

        protected override void PostGenerate()
        {
 	         // Writes the builder's class, including the methods added during Generate, into the
 	         // file's code block.
 	         _cBuilder.Generate();
            base.PostGenerate();
        }

        virtual protected void GenSetValue()
        {

            Method m;
            m = new Method(Accessibility.Public, "SetValue", "void");
            m.IsStatic = true;
            m.Parameters.Add(new Parameter("Object", "object") {IsRequired=true});
            m.Parameters.Add(new Parameter("Key", "string"){ IsRequired = true});
            m.Parameters.Add(new Parameter("Value", "object"));
            String _prop;
            _prop = Utils.GetFieldName("prop");
            // Generated code looks the property up by name through TypeDescriptor; the lookup
            // yields null for an unknown name.
            m.MethodSource.Add("System.ComponentModel.PropertyDescriptor {0} = System.ComponentModel.TypeDescriptor.GetProperties({1})[{2}];", _prop, m.Parameters[0].Name, m.Parameters[1].Name);
               
                // With ChecksURLParameters on, an unknown property throws
                // ArgumentOutOfRangeException and a read-only one throws ArgumentException. With
                // it off, an unknown property just returns.
                if(Options.ChecksURLParameters)
                    {
                            m.MethodSource.Add("if ( {0} == null ) throw new ArgumentOutOfRangeException(\"Property does not exist : \" + {1} );", _prop, m.Parameters[1].Name);
                            m.MethodSource.Add("if ( {0}.IsReadOnly ) throw new ArgumentException(\"The Property \" + {1} + \" is read only. You should not change it's value\");", _prop, m.Parameters[1].Name);
                    }
                    else
                    {
                            m.MethodSource.Add("if ( {0} == null ) return;", _prop);
                    }

                m.MethodSource.AddComment("Do not try to bind read only properties.");
                // In the checking branch a read-only property has already thrown, so this return
                // only takes effect in the lenient branch.
                m.MethodSource.Add("if ({0}.IsReadOnly) return;",_prop);
                String _value;
                _value = Utils.GetFieldName("value");
                m.MethodSource.Add("Object {0} = {1};", _value, m.Parameters[2].Name);
                // A null Value is assigned as null. Otherwise it goes through its string form and
                // the property's converter: for example 5 for an int property becomes "5" and then
                // 5.
                m.MethodSource.Add("if ({0} != null)", m.Parameters[2].Name);
                m.MethodSource.OpenBracket();
                m.MethodSource.Add("{0} = {1}.Converter.ConvertFromString({2}.ToString());", _value, _prop, m.Parameters[2].Name);
                m.MethodSource.CloseBracket();
                m.MethodSource.Add("{0}.SetValue({1}, {2});", _prop, m.Parameters[0].Name, _value);

            _cBuilder.Methods.Add(m);

        }


        virtual protected void GenFindColumnIndex()
        {

            // Namespace added here because the generated method uses GridView and
            // DataControlField.
            _cBuilder.NameSpaces.Add(new NameSpace("System.Web.UI.WebControls", "System.Web"));
            Method m;
            m = new Method(Accessibility.Public, "FindColumnIndex", "int");
            m.IsStatic = true;
            m.Parameters.Add(new Parameter("Control", "GridView", true));
            m.Parameters.Add(new Parameter("SortExpression", "string", true));
            String _index;
            _index = Utils.GetFieldName("index");
            // Generated code returns the zero-based index of the first column whose SortExpression
            // matches, or -1 if none does. For example, with columns sorted by "Name" and "Date",
            // passing "Date" returns 1.
            m.MethodSource.Add("int {0}=0;", _index);
            m.MethodSource.Add("foreach (DataControlField _dcf in {0}.Columns)", m.Parameters[0].Name);
            m.MethodSource.OpenBracket();
            m.MethodSource.Add("if (_dcf.SortExpression == {0}) return {1};", m.Parameters[1].Name,_index);
            m.MethodSource.Add("{0}++;",_index);
            m.MethodSource.CloseBracket();
            m.MethodSource.AddComment("Column not found , return -1 ");
            m.MethodSource.Add("return -1;");
            _cBuilder.Methods.Add(m);
        
        }

        private void GenerateNavigationManagerClass()
        {
            File fNavigation = AddFile("NavManager", "NavigationManager", "EldaLio Navigation Manager", "cs",true);
            
            fNavigation.FileDir = fNavigation.FileDir + "App_Code\\";

            CodeBlock code = this.CodeBlock.AddFile(fNavigation);
            
            // The whole class text is copied from the NavigationManager resource.
            code.Add(Resource.NavigationManager);
        }

    }
}
