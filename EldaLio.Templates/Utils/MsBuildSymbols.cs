/*
 * Holds build options as strings in the template's SymbolCollection, attached to its MsBuild
 * template by the constructor, which also marks the required symbols. Each typed property parses
 * its string on read, uses a default when it is empty, and notifies listeners only when a write
 * changes the stored text. It adds an enum-valued build mode and a numeric warning level limited
 * to 0 through 5, and its own Validate adds no object-level rules.
 */
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace EldaLio.Templates.Utils {
	#region ---=== Symbols DataObject ===---

		[Group("Settings", ID="055f5ae8-be28-43c4-adfe-b2125bd0e891")]
		[SymbolDataObject()]
		public class MsBuildSymbols: ISymbolObject, INotifyPropertyChanged, IValidatable{
protected SymbolCollection _symbols;
protected PropertyChangedEventHandler _propertyChanged;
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
/// The property must carry at least one SymbolAttribute; the first one found decides the errors for
/// the value.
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
protected virtual void OnPropertyChanged(PropertyChangedEventArgs e){
	if(_propertyChanged != null){
		_propertyChanged(this, e);
	}
}
protected virtual void OnPropertyChanged(string propertyName){
	OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
}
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
public virtual void SetValueRequired() {
// Only BuildMode is required; the other four symbols are optional.
GetSymbol("BuildMode").ValueRequired = true;
GetSymbol("Optimize").ValueRequired = false;
GetSymbol("Obfuscate").ValueRequired = false;
GetSymbol("WarningsAsErrors").ValueRequired = false;
GetSymbol("WarningLevel").ValueRequired = false;

}
public MsBuildSymbols() {
}

/// <summary>
/// Attaches itself as the template's SymbolsObject before marking required symbols; the global
/// check only matters for overriding types, since HasGlobalInstance is false here.
/// </summary>
public MsBuildSymbols(SymbolCollection pCollection, MsBuild pTemplate) {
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
protected MsBuild _template;
public MsBuild Template {
get { 
	return _template;
}
}

/// <summary>
/// The member names are what the symbol stores, so renaming one makes previously stored values fail
/// Enum.Parse.
/// </summary>
public enum BuildModeEnum {
			Debug,
			Release
}

[EnumSymbol("BuildMode", "055f5ae8-be28-43c4-adfe-b2125bd0e891", Label="Build Mode", IsRequired=true)]
public BuildModeEnum BuildMode  {
get {
// Unset reads as Debug.
if(string.IsNullOrEmpty(_symbols["BuildMode"].Value)){
return BuildModeEnum.Debug;
}
// Enum.Parse here is case-sensitive and throws ArgumentException for a name that is not a member
// of BuildModeEnum.
BuildModeEnum ret = (BuildModeEnum)Enum.Parse(typeof(BuildModeEnum), _symbols["BuildMode"].Value);
return ret;
}set {
// Stores the member name, for example "Release", not its numeric value.
if(_symbols["BuildMode"].Value != Enum.GetName(typeof(BuildModeEnum), value)) {
	_symbols["BuildMode"].Value = Enum.GetName(typeof(BuildModeEnum), value);
	OnPropertyChanged("BuildMode");
}
}
}
[BooleanSymbol("Optimize", "055f5ae8-be28-43c4-adfe-b2125bd0e891", Label="Optimize")]
public bool? Optimize  {
get {
// Unset boolean build flags read as false; stored "True"/"False" text is parsed with bool.Parse.
if(string.IsNullOrEmpty(_symbols["Optimize"].Value)){
return false;
}
return bool.Parse(_symbols["Optimize"].Value);
}set {
if(_symbols["Optimize"].Value != value.Value.ToString()) {
	_symbols["Optimize"].Value = value.Value.ToString();
	OnPropertyChanged("Optimize");
}
}
}
[BooleanSymbol("Obfuscate", "055f5ae8-be28-43c4-adfe-b2125bd0e891", Label="Obfuscate")]
public bool? Obfuscate  {
get {
if(string.IsNullOrEmpty(_symbols["Obfuscate"].Value)){
return false;
}
return bool.Parse(_symbols["Obfuscate"].Value);
}set {
if(_symbols["Obfuscate"].Value != value.Value.ToString()) {
	_symbols["Obfuscate"].Value = value.Value.ToString();
	OnPropertyChanged("Obfuscate");
}
}
}
[BooleanSymbol("WarningsAsErrors", "055f5ae8-be28-43c4-adfe-b2125bd0e891", Label="Treat Warnings as Error", Help="Specify how to trear warnings during building process (compile)")]
public bool? WarningsAsErrors  {
get {
if(string.IsNullOrEmpty(_symbols["WarningsAsErrors"].Value)){
return false;
}
return bool.Parse(_symbols["WarningsAsErrors"].Value);
}set {
if(_symbols["WarningsAsErrors"].Value != value.Value.ToString()) {
	_symbols["WarningsAsErrors"].Value = value.Value.ToString();
	OnPropertyChanged("WarningsAsErrors");
}
}
}
/// <summary>
/// The attribute's 0 to 5 range matches the setter's checks; an unset level reads as 0.
/// </summary>
[NumericSymbol("WarningLevel", "055f5ae8-be28-43c4-adfe-b2125bd0e891", Label="Warning Level", MinValue=0d, MaxValue=5d)]
public int? WarningLevel  {
get {
if(string.IsNullOrEmpty(_symbols["WarningLevel"].Value)){
return 0;
}
return int.Parse(_symbols["WarningLevel"].Value);
}set {
// Comparisons with a null int? are false. A value of 7 fails this check and -1 fails the next one,
// while null passes both and reaches value.Value below, which throws InvalidOperationException.
if ( value > 5 && value.HasValue) {
throw new ArgumentException("The value is greater than the maximum allowed value = 5");

}
if ( value < 0 && value.HasValue) {
throw new ArgumentException("The value is less than the maximum allowed size = 0");

}
// Stores the number as text, for example 4 as "4", which int.Parse reads back.
if(_symbols["WarningLevel"].Value != value.Value.ToString()) {
	_symbols["WarningLevel"].Value = value.Value.ToString();
	OnPropertyChanged("WarningLevel");
}
}
}
		}
	#endregion
}
