/*
 * Holds the options a user sets for the class template and maps each one onto a named entry in the
 * template's SymbolCollection, storing every value as a string. The constructor ties the object to
 * its ClassTpl and marks which symbols need a value. The typed properties parse the stored strings
 * on read, fall back to defaults when empty, and raise PropertyChanged only when a write changes
 * the stored string. The nested PropertiesItem type does the same for one entry of the Properties
 * collection, finding its values through its parent symbol and its index.
 */
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace EldaLio.Templates.Utils {
	#region ---=== Symbols DataObject ===---

		[Group("Settings", ID="7093862d-a87d-415f-ba80-f26bfa38d715")]
		[SymbolDataObject()]
		public class ClassTplSymbols: ISymbolObject, INotifyPropertyChanged, IValidatable{
protected SymbolCollection _symbols;
protected PropertyChangedEventHandler _propertyChanged;
/// <summary>
/// Returns false unless overridden, so the global-instance check in the constructor does not throw
/// for this type itself.
/// </summary>
public virtual bool HasGlobalInstance {
	get {
		return false;
	}
}
public virtual Type GlobalInstanceType {
	get {
		return null;
	}
}
public bool IsEnabled(string pSymbolName) {
	return GetSymbol(pSymbolName).Enabled;
}
public Symbol GetSymbol(string pSymbolName) {
	return _symbols[pSymbolName];
}
public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject) {
}
/// <summary>
/// Validates a candidate value through the first SymbolAttribute on the property, inherited ones
/// included; the property must carry at least one, since indexing an empty array throws
/// IndexOutOfRangeException.
/// </summary>
public Errors Validate(System.Reflection.PropertyInfo pProperty, object pValue) {
	if (pProperty == null) {
		throw new ArgumentNullException("pProperty");
	}
	SymbolAttribute[] list = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
	SymbolAttribute attr = list[0];
	Errors err = attr.Validate(pValue);
	return err;
}
/// <summary>
/// Only NameSpace is checked here; a null or empty namespace adds one error attributed to the
/// owning template.
/// </summary>
public virtual ValidationResult Validate() {
	var err = new ValidationResult();
	if ( string.IsNullOrEmpty(this.NameSpace)) {
		err.AddError((IEntity)Template, "Template Option:[NameSpace] - 'NameSpace' is required.");
	}
	return err;
}
/// <summary>
/// Supplies no list source for any property; the null check still rejects a missing argument.
/// </summary>
public virtual IList GetDataSource(System.Reflection.PropertyInfo pProperty) {
	if (pProperty == null) {
		throw new ArgumentNullException("pProperty");
	}
	return null;
}
protected virtual void OnPropertyChanged(PropertyChangedEventArgs e){
	// The event is raised only when at least one handler is attached, since invoking a null
	// delegate would throw.
	if(_propertyChanged != null){
		_propertyChanged(this, e);
	}
}
protected virtual void OnPropertyChanged(string propertyName){
	OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
}
	/// <summary>
	/// Explicit accessors keep subscribers in the protected _propertyChanged field, which
	/// OnPropertyChanged invokes.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged
	{
	    add
	    {
		_propertyChanged += value;
	    }
	    remove
	    {
		_propertyChanged -= value;
	    }
	}
/// <summary>
/// Each name, including the per-item children of Properties such as PropertyName and Summary, is
/// looked up in the top-level symbol collection through GetSymbol, so all of them must exist there.
/// </summary>
public virtual void SetValueRequired() {
GetSymbol("NameSpace").ValueRequired = true;
GetSymbol("BaseClass").ValueRequired = false;
GetSymbol("GenConstructor").ValueRequired = false;
GetSymbol("SealedClass").ValueRequired = true;
GetSymbol("StaticClass").ValueRequired = true;
GetSymbol("AbstractClass").ValueRequired = true;
GetSymbol("SingletonPattern").ValueRequired = false;
GetSymbol("Properties").ValueRequired = false;
GetSymbol("PropertyName").ValueRequired = true;
GetSymbol("PropertyType").ValueRequired = true;
GetSymbol("HasGetter").ValueRequired = true;
GetSymbol("HasSetter").ValueRequired = true;
GetSymbol("Summary").ValueRequired = true;

}
public ClassTplSymbols() {
}

/// <summary>
/// Both arguments are required. The object attaches itself to the template before SetValueRequired
/// runs, and the global-instance check comes last, after it is already attached.
/// </summary>
public ClassTplSymbols(SymbolCollection pCollection, ClassTpl pTemplate) {
	if (pCollection == null) {
		throw new ArgumentNullException("pCollection");
	}
	if (pTemplate == null) {
		throw new ArgumentNullException("pTemplate");
	}
	_symbols = pCollection;
	_template = pTemplate;
	pTemplate.SymbolsObject = this;
	SetValueRequired();
	if(this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null) {
		throw new System.ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
	}

}
protected ClassTpl _template;
public ClassTpl Template {
get { 
	return _template;
}
}
/// <summary>
/// A null stored value reads back as an empty string, which is what Validate tests for.
/// </summary>
[StringSymbol("NameSpace", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="NameSpace", IsRequired=true)]
public string NameSpace  {
get {
if(_symbols["NameSpace"].Value == null) {
	return String.Empty;
}
return _symbols["NameSpace"].Value;
}set {
if ( value != null && value.Length > Int32.MaxValue ) {
throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");

}
// Writes and notifies only when the stored string differs, so assigning the same value twice
// raises PropertyChanged once.
if(_symbols["NameSpace"].Value != value) {
	_symbols["NameSpace"].Value = value;
	OnPropertyChanged("NameSpace");
}
}
}
[StringSymbol("BaseClass", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="Class Derived From")]
public string BaseClass  {
get {
if(_symbols["BaseClass"].Value == null) {
	return String.Empty;
}
return _symbols["BaseClass"].Value;
}set {
if ( value != null && value.Length > Int32.MaxValue ) {
throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");

}
if(_symbols["BaseClass"].Value != value) {
	_symbols["BaseClass"].Value = value;
	OnPropertyChanged("BaseClass");
}
}
}
/// <summary>
/// Unset reads as true, so a constructor is generated by default. The setter stores bool.ToString
/// output ("True" or "False"), which bool.Parse reads back; it reads value.Value, so assigning null
/// throws InvalidOperationException.
/// </summary>
[BooleanSymbol("GenConstructor", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="Generate Class Constructor")]
public bool? GenConstructor  {
get {
if(string.IsNullOrEmpty(_symbols["GenConstructor"].Value)){
return true;
}
return bool.Parse(_symbols["GenConstructor"].Value);
}set {
if(_symbols["GenConstructor"].Value != value.Value.ToString()) {
	_symbols["GenConstructor"].Value = value.Value.ToString();
	OnPropertyChanged("GenConstructor");
}
}
}
/// <summary>
/// Unset reads as false; a stored string that bool.Parse does not accept throws FormatException on
/// read.
/// </summary>
[BooleanSymbol("SealedClass", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="Class is a sealed Class", IsRequired=true, Help="Will add the sealed modifier to the class definition")]
public bool SealedClass  {
get {
if(string.IsNullOrEmpty(_symbols["SealedClass"].Value)){
return false;
}
return bool.Parse(_symbols["SealedClass"].Value);
}set {
if(_symbols["SealedClass"].Value != value.ToString()) {
	_symbols["SealedClass"].Value = value.ToString();
	OnPropertyChanged("SealedClass");
}
}
}
[BooleanSymbol("StaticClass", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="Class is a static class", IsRequired=true, Help="Will add the static modifier to the class definition")]
public bool StaticClass  {
get {
if(string.IsNullOrEmpty(_symbols["StaticClass"].Value)){
return false;
}
return bool.Parse(_symbols["StaticClass"].Value);
}set {
if(_symbols["StaticClass"].Value != value.ToString()) {
	_symbols["StaticClass"].Value = value.ToString();
	OnPropertyChanged("StaticClass");
}
}
}
[BooleanSymbol("AbstractClass", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="Class is an abstract class", IsRequired=true, Help="Will add the abstract modifier to the class definition")]
public bool AbstractClass  {
get {
if(string.IsNullOrEmpty(_symbols["AbstractClass"].Value)){
return false;
}
return bool.Parse(_symbols["AbstractClass"].Value);
}set {
if(_symbols["AbstractClass"].Value != value.ToString()) {
	_symbols["AbstractClass"].Value = value.ToString();
	OnPropertyChanged("AbstractClass");
}
}
}
/// <summary>
/// Unset reads as false, so no singleton pattern is generated unless it is chosen.
/// </summary>
[BooleanSymbol("SingletonPattern", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="Generate a singleton pattern", Help="This will generate a singleton pattern")]
public bool? SingletonPattern  {
get {
if(string.IsNullOrEmpty(_symbols["SingletonPattern"].Value)){
return false;
}
return bool.Parse(_symbols["SingletonPattern"].Value);
}set {
if(_symbols["SingletonPattern"].Value != value.Value.ToString()) {
	_symbols["SingletonPattern"].Value = value.Value.ToString();
	OnPropertyChanged("SingletonPattern");
}
}
}
	/// <summary>
	/// One entry of the Properties collection. It keeps no values of its own: each accessor finds
	/// its symbol as Parent.Children[Index] and reads or writes a named child of it, so Parent and
	/// Index must point at the matching entry.
	/// </summary>
	public  class PropertiesItem : SymbolItem, ISymbolObject, INotifyPropertyChanged, IValidatable{
/// <summary>
/// The placeholder appears only for a stored empty string, because the PropertyName getter supplies
/// a default name when the value is null.
/// </summary>
public override string ToString() {
if(string.IsNullOrEmpty(PropertyName)) {
	return "--- Unknown Value ---";
}
return PropertyName;

}
public virtual bool HasGlobalInstance {
	get {
		return false;
	}
}
public virtual Type GlobalInstanceType {
	get {
		return null;
	}
}
public bool IsEnabled(string pSymbolName) {
	return GetSymbol(pSymbolName).Enabled;
}
public Symbol GetSymbol(string pSymbolName) {
Symbol item = this.Parent.Children[this.Index];
return item.Children[pSymbolName];
}
public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject) {
}
public Errors Validate(System.Reflection.PropertyInfo pProperty, object pValue) {
	if (pProperty == null) {
		throw new ArgumentNullException("pProperty");
	}
	SymbolAttribute[] list = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
	SymbolAttribute attr = list[0];
	Errors err = attr.Validate(pValue);
	return err;
}
/// <summary>
/// No item-level rules are defined, so the result is always empty.
/// </summary>
public virtual ValidationResult Validate() {
	var err = new ValidationResult();
	return err;
}
public virtual IList GetDataSource(System.Reflection.PropertyInfo pProperty) {
	if (pProperty == null) {
		throw new ArgumentNullException("pProperty");
	}
	return null;
}
[StringSymbol("PropertyName", "", Label="Name of the Property", IsRequired=true, Help="Give a Name to the property.", ParentSymbol="Properties", HasDefaultValue=true)]
public string PropertyName  {
get {
Symbol item = this.Parent.Children[this.Index];
if(item.Children["PropertyName"].Value == null) {
	// The default name is computed, not stored. With three entries in the collection an unnamed
	// item reads as Property4, and that number shifts as entries are added or removed.
	return "Property"+ (this.Parent.Children.Count+1).ToString();
}
return item.Children["PropertyName"].Value;
}set {
if ( value != null && value.Length > Int32.MaxValue ) {
throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");

}
Symbol item = this.Parent.Children[this.Index];
if(item.Children["PropertyName"].Value != value) {
	item.Children["PropertyName"].Value = value;
	OnPropertyChanged("PropertyName");
}
}
}
[StringSymbol("PropertyType", "", Label="Type of the Property", IsRequired=true, ParentSymbol="Properties", HasDefaultValue=true)]
public string PropertyType  {
get {
Symbol item = this.Parent.Children[this.Index];
if(item.Children["PropertyType"].Value == null) {
	// An unset type reads as System.String.
	return "System.String";
}
return item.Children["PropertyType"].Value;
}set {
if ( value != null && value.Length > Int32.MaxValue ) {
throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");

}
Symbol item = this.Parent.Children[this.Index];
if(item.Children["PropertyType"].Value != value) {
	item.Children["PropertyType"].Value = value;
	OnPropertyChanged("PropertyType");
}
}
}
[BooleanSymbol("HasGetter", "", Label="Generate a getter for the property", IsRequired=true, ParentSymbol="Properties")]
public bool HasGetter  {
get {
Symbol item = this.Parent.Children[this.Index];
// HasGetter and HasSetter both read as true when unset, so each new property gets both accessors
// by default.
if(string.IsNullOrEmpty(item.Children["HasGetter"].Value)){
return true;
}
return bool.Parse(item.Children["HasGetter"].Value);
}set {
Symbol item = this.Parent.Children[this.Index];
if(item.Children["HasGetter"].Value != value.ToString()) {
	item.Children["HasGetter"].Value = value.ToString();
	OnPropertyChanged("HasGetter");
}
}
}
[BooleanSymbol("HasSetter", "", Label="Generate a setter for the property", IsRequired=true, ParentSymbol="Properties")]
public bool HasSetter  {
get {
Symbol item = this.Parent.Children[this.Index];
if(string.IsNullOrEmpty(item.Children["HasSetter"].Value)){
return true;
}
return bool.Parse(item.Children["HasSetter"].Value);
}set {
Symbol item = this.Parent.Children[this.Index];
if(item.Children["HasSetter"].Value != value.ToString()) {
	item.Children["HasSetter"].Value = value.ToString();
	OnPropertyChanged("HasSetter");
}
}
}
[StringSymbol("Summary", "", Label="Description (Summary)", IsRequired=true, Help="Give a description to this property.", ParentSymbol="Properties")]
public string Summary  {
get {
Symbol item = this.Parent.Children[this.Index];
// A null summary reads as an empty string; ClassTpl copies this value into the generated
// property's help summary.
if(item.Children["Summary"].Value == null) {
	return string.Empty;
}
return item.Children["Summary"].Value;
}set {
if ( value != null && value.Length > Int32.MaxValue ) {
throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");

}
Symbol item = this.Parent.Children[this.Index];
if(item.Children["Summary"].Value != value) {
	item.Children["Summary"].Value = value;
	OnPropertyChanged("Summary");
}
}
}
	}
private SymbolItemCollection<PropertiesItem> _Properties;
[CollectionSymbol("Properties", "7093862d-a87d-415f-ba80-f26bfa38d715", Label="Collection of Properties")]
public SymbolItemCollection<PropertiesItem> Properties  {
get {
// Created on first read over the Properties symbol and the owning template, then reused on every
// later read.
if(_Properties == null) {
	_Properties = new SymbolItemCollection<PropertiesItem>(_symbols["Properties"], Template);
}
return _Properties;
}
}
		}
	#endregion
}
