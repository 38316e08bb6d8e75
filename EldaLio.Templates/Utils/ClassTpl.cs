/*
 * Turns a template item into one generated C# class file. PreGenerate adds a .cs file named after
 * the item and sets up a ClassBuilder on its code block from the ClassTplSymbols options. Generate
 * then adds an optional constructor and one property per configured entry, and PostGenerate lets
 * the builder write its output. The _cBuilder field is shared by these three steps, so they must
 * run in that order.
 */
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Framework;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace EldaLio.Templates.Utils {
	/// <summary>
	/// Will build a Class 
	/// </summary>
	[System.Serializable()]
	[Template("Class", "Build a Basic Class Structure", "MyClass", GroupName="Custom Classes", GroupIconResource="EldaLio.Templates.Utils.Images.ClassTpl.ico", SymbolObjectType=typeof(ClassTplSymbols), SingleInstance=false)]
	public class ClassTpl: BaseItemTemplate{
#region ---=== Constructor ===---
public ClassTpl():base() {
}
public ClassTpl(BaseItem pItem):base(pItem) {
}
#endregion
#region ---=== Template Implementation ===---

		public ClassTplSymbols ClassOptions{
get {
// The as cast yields null when SymbolsObject holds any other type, so ClassOptions depends on
// CreateSymbolObject having run.
return SymbolsObject as ClassTplSymbols;
}
}

protected override ISymbolObject CreateSymbolObject() {
	// The ClassTplSymbols constructor stores itself as this template's SymbolsObject, which is
	// what ClassOptions reads back.
	return new ClassTplSymbols(this.Symbols, this);
}
		/// <summary>
		/// Return the UserControl that should be used as designer. 
		/// </summary>
		/// <returns></returns>
		public override UserControl GetDesigner() {
			IWorkBenchService wbsvc = EldaLio.Framework.Utils.WorkBenchService;
			return wbsvc.GetDynamicTemplateUI(this.ClassOptions, this);
		}


public override void InitializeTemplates() {
	// The class namespace starts out inherited from the parent template's NameSpace symbol, so
	// ParentTemplate must be set by this point.
	Symbols["NameSpace"].InheritanceStart(ParentTemplate.Symbols["NameSpace"]);
}

private ClassBuilder _cBuilder;
public ClassBuilder ClassBuilder {
	get {
		return _cBuilder;
	}
	set {
		_cBuilder = value;
	}
}
protected File _file;
protected override void PreGenerate() {
	base.PreGenerate();
	// Generate and PostGenerate both use _cBuilder, so the builder must be created on this block
	// here first.
	_file = AddFile("Class", Item.Name, "Class Template", "cs", true);
	CodeBlock block = this.CodeBlock.AddFile(_file);
	_cBuilder = new ClassBuilder(block);
	_cBuilder.Name = Item.Name;
	_cBuilder.NameSpace = this.ClassOptions.NameSpace;
	_cBuilder.BaseClass = this.ClassOptions.BaseClass;
	_cBuilder.IsSealed = ClassOptions.SealedClass;
	_cBuilder.IsStatic = ClassOptions.StaticClass;
	// The SingletonPattern getter always returns a value (false when unset), so reading .Value
	// here does not throw.
	_cBuilder.IsSingleton = ClassOptions.SingletonPattern.Value;
	_cBuilder.IsAbstract = ClassOptions.AbstractClass;
	_cBuilder.NameSpaces.Add(new NameSpace("System", "System"));
}

protected override void Generate() {
	base.Generate();
	// An invalid item gets no constructor or properties; the class shell set up in PreGenerate is
	// left as is.
	if( ! IsValid ) {
		return;
	}
	if (ClassOptions.GenConstructor.Value) {
		_cBuilder.Methods.Add(new Constructor());
	}
	
	foreach(ClassTplSymbols.PropertiesItem prp in ClassOptions.Properties){
		ClassProperty cprp = new ClassProperty(prp.PropertyName, prp.PropertyName, prp.PropertyType, prp.HasGetter, prp.HasSetter);
		cprp.Help.Summary = prp.Summary;
		_cBuilder.Properties.Add(cprp);
	}
}

protected override void PostGenerate() {
	this._cBuilder.Generate();
	base.PostGenerate();
	this._cBuilder.PostGenerate();
}
/// <summary>
/// Navigates to the source of the given CodeBlock location.
/// </summary>
/// <exception cref="ArgumentNullException"><paramref name="pCodeBlockLocation"/> is empty or null</exception>
public void GoToSource(string pCodeBlockLocation) {
	if ( string.IsNullOrEmpty(pCodeBlockLocation)) {
		throw new ArgumentNullException("pCodeBlockLocation");
	}
	// If no block matches the location, an error message is shown and navigation falls back to the
	// class's root block instead of failing.
	CodeBlock blk = this.ClassBuilder.CodeBlock.FindByLocation(pCodeBlockLocation);
	if ( blk == null ) {
		EldaLio.Framework.Utils.MsgService.ShowErrorFormatted("The CodeBlock Location {0} could not be found and thus can't open the Source Editor at that location.", "CodeBlock not Found", pCodeBlockLocation);
		blk = this.ClassBuilder.CodeBlock;
	}
	IWorkBenchService wbs = EldaLio.Framework.Utils.WorkBenchService;
	
	wbs.NavigateToCodeBlock(blk);
}

#endregion


		
		/// <summary>
		/// Adds the rules that are specific to this template type to the base validation.
		/// </summary>
		public override ValidationResult Validate(Boolean pRecursive, Boolean pFullValidation){
			ValidationResult err = base.Validate(pRecursive, pFullValidation);
			// Each conflicting pair adds its own error, so a class marked abstract, static and
			// sealed yields three errors.
			if (ClassOptions.AbstractClass) {
				if (ClassOptions.SealedClass) {
					err.AddError(this, "An abstract class can not be sealed");
				}
				if (ClassOptions.StaticClass) {
					err.AddError(this, "An abstract class can not be static");
				}
			}
			if (ClassOptions.StaticClass && ClassOptions.SealedClass) {
					err.AddError(this, "An class can not be static and sealed at the same time.");
			}

			return err;
		}


}
}
