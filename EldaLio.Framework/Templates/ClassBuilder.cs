using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EldaLio.Framework.Prj;

namespace EldaLio.Framework.Templates
{
	public enum Accessibility
	{
		Public,
		Protected,
		Private,
		Internal,
		ProtectedInternal
	}

	/// <summary>
	/// The documentation comment of a generated member.
	/// </summary>
	[Serializable]
	public class MemberHelp
	{
		public string Summary { get; set; }
		public string Remarks { get; set; }

		internal void Render(CodeBlock pBlock)
		{
			if (!string.IsNullOrEmpty(Summary))
			{
				pBlock.Add("/// <summary>");
				pBlock.Add("/// " + Summary.Replace(Environment.NewLine, Environment.NewLine + "/// "));
				pBlock.Add("/// </summary>");
			}
			if (!string.IsNullOrEmpty(Remarks))
			{
				pBlock.Add("/// <remarks>" + Remarks + "</remarks>");
			}
		}
	}

	/// <summary>
	/// An attribute put on a generated class or member, with named parameters.
	/// </summary>
	public class ClassAttribute
	{
		private string _name;
		private Dictionary<string, string> _parameters = new Dictionary<string, string>();

		public ClassAttribute(string pName)
		{
			_name = pName;
		}

		public string Name { get { return _name; } }
		public Dictionary<string, string> Parameters { get { return _parameters; } }

		public override string ToString()
		{
			if (_parameters.Count == 0)
			{
				return "[" + _name + "]";
			}
			List<string> args = new List<string>();
			foreach (KeyValuePair<string, string> p in _parameters)
			{
				args.Add(p.Key + " = " + p.Value);
			}
			return "[" + _name + "(" + string.Join(", ", args.ToArray()) + ")]";
		}
	}

	/// <summary>
	/// A namespace a generated class uses, with the assembly that holds it (a path for one outside the GAC).
	/// </summary>
	public class NameSpace
	{
		public NameSpace(string pName) : this(pName, null, null) { }

		public NameSpace(string pName, string pAssemblyName) : this(pName, pAssemblyName, null) { }

		public NameSpace(string pName, string pAssemblyName, string pAssemblyPath)
		{
			Name = pName;
			AssemblyName = pAssemblyName;
			AssemblyPath = pAssemblyPath;
		}

		public string Name { get; set; }
		public string AssemblyName { get; set; }
		public string AssemblyPath { get; set; }
		public bool ForceCopyLocal { get; set; }
	}

	public class NameSpaceCollection : Collection<NameSpace>
	{
		protected override void InsertItem(int pIndex, NameSpace pItem)
		{
			foreach (NameSpace ns in this)
			{
				if (ns.Name == pItem.Name)
				{
					return;
				}
			}
			base.InsertItem(pIndex, pItem);
		}
	}

	/// <summary>
	/// The fields of a class (or locals of a method) by name.
	/// </summary>
	public class ClassObjectCollection : List<ClassObject>
	{
		public ClassObject this[string pName]
		{
			get { return Find(delegate(ClassObject o) { return o.Name == pName || o.Name == Utils.GetFieldName(pName); }); }
		}

		/// <summary>
		/// Adds the object unless one of its name is there: the one kept is returned.
		/// </summary>
		public ClassObject TryAdd(ClassObject pObject)
		{
			ClassObject existing = this[pObject.Name];
			if (existing != null)
			{
				return existing;
			}
			Add(pObject);
			return pObject;
		}
	}

	/// <summary>
	/// A field of a generated class, or a local variable of a method.
	/// </summary>
	public class ClassObject
	{
		private string _name;
		private MemberHelp _help = new MemberHelp();
		private List<string> _parameters = new List<string>();
		private List<ClassAttribute> _attributes = new List<ClassAttribute>();

		public ClassObject(string pName) : this(pName, pName) { }

		public ClassObject(string pName, string pNetType) : this(pName, pNetType, false, Accessibility.Private) { }

		public ClassObject(string pName, string pNetType, bool pCreateInstance) : this(pName, pNetType, pCreateInstance, Accessibility.Private) { }

		public ClassObject(string pName, string pNetType, bool pCreateInstance, Accessibility pAccessibility)
		{
			_name = Utils.GetFieldName(pName);
			NetType = pNetType;
			CreateInstance = pCreateInstance;
			Accessibility = pAccessibility;
		}

		/// <summary>
		/// The name of the field in the code.
		/// </summary>
		public string Name { get { return _name; } }
		public string NetType { get; set; }
		public bool CreateInstance { get; set; }
		public Accessibility Accessibility { get; set; }
		public bool IsStatic { get; set; }
		public bool IsConstant { get; set; }
		public string DefaultValue { get; set; }
		public MemberHelp Help { get { return _help; } }
		public List<string> Parameters { get { return _parameters; } }
		public List<ClassAttribute> Attributes { get { return _attributes; } }

		/// <summary>
		/// The declaration; pIsLocal for a variable of a method.
		/// </summary>
		public string Generate(bool pIsLocal)
		{
			string declaration = pIsLocal ? string.Empty : Utils.GetAccessibility(Accessibility) + " ";
			if (IsConstant)
			{
				declaration += "const ";
			}
			else if (IsStatic && !pIsLocal)
			{
				declaration += "static ";
			}
			declaration += NetType + " " + _name;
			if (!string.IsNullOrEmpty(DefaultValue))
			{
				declaration += " = " + DefaultValue;
			}
			else if ((CreateInstance || _parameters.Count > 0) && !IsMadeByConstructors(pIsLocal))
			{
				declaration += Creation;
			}
			return declaration + ";";
		}

		/// <summary>
		/// A field made with arguments is made by the constructors: its arguments may name the instance (this),
		/// which an initializer can't.
		/// </summary>
		internal bool IsMadeByConstructors(bool pIsLocal)
		{
			return !pIsLocal && !IsStatic && string.IsNullOrEmpty(DefaultValue) && _parameters.Count > 0;
		}

		internal string Creation
		{
			get { return " = new " + NetType + "(" + string.Join(", ", _parameters.ToArray()) + ")"; }
		}

		/// <summary>
		/// The declaration of a variable of a method (the templates write their locals with it).
		/// </summary>
		public string Generate()
		{
			return Generate(true);
		}
	}

	/// <summary>
	/// A parameter of a generated method.
	/// </summary>
	public class Parameter
	{
		public Parameter(string pName, string pNetType)
		{
			Name = Utils.GetParameterName(pName);
			NetType = pNetType;
		}

		/// <summary>
		/// A parameter that the method checks for null (pIsRequired).
		/// </summary>
		public Parameter(string pName, string pNetType, bool pIsRequired) : this(pName, pNetType)
		{
			IsRequired = pIsRequired;
		}

		/// <summary>
		/// A parameter for an entity (a column, a template...): named after it; a template also gives its type.
		/// </summary>
		public Parameter(object pEntity)
		{
			if (pEntity == null)
			{
				throw new ArgumentNullException("pEntity");
			}
			RelatedEntity = pEntity;
			string name = pEntity is BaseTemplate ? ((BaseTemplate)pEntity).Name : Utils.GetEntityName(pEntity);
			Name = Utils.GetParameterName(name);
			if (pEntity is BaseTemplate)
			{
				NetType = name;
			}
		}

		public string Name { get; set; }
		public string NetType { get; set; }
		public string Help { get; set; }
		public bool IsRequired { get; set; }
		public object RelatedEntity { get; set; }

		/// <summary>
		/// The EventArgs parameter of an event handler.
		/// </summary>
		/// <summary>
		/// The parameters of a standard event handler: (object sender, EventArgs e).
		/// </summary>
		public static List<Parameter> GetStdEventArg()
		{
			Parameter sender = new Parameter("sender", "object");
			sender.Name = "sender";
			Parameter parameter = new Parameter("e", "EventArgs");
			parameter.Name = "e";
			return new List<Parameter>(new Parameter[] { sender, parameter });
		}

		public override string ToString()
		{
			return NetType + " " + Name;
		}
	}

	/// <summary>
	/// A method of a generated class; its body is MethodSource.
	/// </summary>
	public class Method
	{
		private string _name;
		private string _methodKey;
		private MemberHelp _help = new MemberHelp();
		private CodeBlock _methodSource;
		private List<Parameter> _parameters = new List<Parameter>();
		private List<ClassAttribute> _attributes = new List<ClassAttribute>();
		private ClassObjectCollection _objects = new ClassObjectCollection();

		public Method(string pName, string pNetType) : this(Accessibility.Public, pName, pNetType) { }

		/// <summary>
		/// A method of the template in the page's class: named after the template (Template_Name), void, protected.
		/// </summary>
		public Method(BaseTemplate pTemplate, string pName) : this(Accessibility.Protected, pTemplate.Name + "_" + pName, "void") { }

		public Method(Accessibility pAccessibility, string pName, string pNetType, List<Parameter> pParameters) : this(pAccessibility, pName, pNetType)
		{
			_parameters.AddRange(pParameters);
		}

		public Method(Accessibility pAccessibility, string pName, string pNetType)
		{
			_name = pName;
			NetType = pNetType;
			Accessibility = pAccessibility;
			IsImplemented = true;
			_methodSource = new CodeBlock(pName, "Body of " + pName);
		}

		public string Name { get { return _name; } set { _name = value; } }
		public string NetType { get; set; }
		public Accessibility Accessibility { get; set; }
		public bool IsStatic { get; set; }
		public bool IsVirtual { get; set; }
		public bool IsOverride { get; set; }
		public bool IsAbstract { get; set; }
		public bool IsImplemented { get; set; }
		public string HelpReturn { get; set; }
		public string ID { get; set; }

		/// <summary>
		/// An implementation of an abstract method: throws NotImplementedException while no template fills it.
		/// </summary>
		public bool ThrowWhenEmpty { get; set; }
		public MemberHelp Help { get { return _help; } }
		public CodeBlock MethodSource { get { return _methodSource; } }
		public List<Parameter> Parameters { get { return _parameters; } }
		public List<ClassAttribute> Attributes { get { return _attributes; } }
		public ClassObjectCollection Objects { get { return _objects; } }

		/// <summary>
		/// Tells overloads apart (the name by default).
		/// </summary>
		public string MethodKey
		{
			get { return _methodKey ?? _name; }
			set { _methodKey = value; }
		}

		protected virtual string GetDeclaration(ClassBuilder pClass)
		{
			string modifiers = Utils.GetAccessibility(Accessibility);
			if (IsStatic)
			{
				modifiers += " static";
			}
			if (IsAbstract)
			{
				modifiers += " abstract";
			}
			else if (IsOverride)
			{
				modifiers += " override";
			}
			else if (IsVirtual)
			{
				modifiers += " virtual";
			}
			return modifiers + " " + NetType + " " + _name;
		}

		internal void Render(CodeBlock pBlock, ClassBuilder pClass)
		{
			_help.Render(pBlock);
			foreach (Parameter parameter in _parameters)
			{
				if (!string.IsNullOrEmpty(parameter.Help))
				{
					pBlock.Add("/// <param name=\"{0}\">{1}</param>", parameter.Name, parameter.Help);
				}
			}
			if (!string.IsNullOrEmpty(HelpReturn))
			{
				pBlock.Add("/// <returns>" + HelpReturn + "</returns>");
			}
			foreach (ClassAttribute attribute in _attributes)
			{
				pBlock.Add(attribute.ToString());
			}
			List<string> parameters = _parameters.ConvertAll(delegate(Parameter p) { return p.ToString(); });
			string declaration = GetDeclaration(pClass) + "(" + string.Join(", ", parameters.ToArray()) + ")";
			if (IsAbstract)
			{
				pBlock.Add(declaration + ";");
				return;
			}
			pBlock.Add(declaration);
			pBlock.OpenBracket();
			foreach (Parameter parameter in _parameters)
			{
				if (parameter.IsRequired)
				{
					pBlock.Add("if ({0} == null) throw new ArgumentNullException(\"{0}\");", parameter.Name);
				}
			}
			foreach (ClassObject field in this is Constructor && !IsStatic ? pClass.Objects : new ClassObjectCollection())
			{
				if (field.IsMadeByConstructors(false))
				{
					pBlock.Add(field.Name + field.Creation + ";");
				}
			}
			foreach (ClassObject local in _objects)
			{
				pBlock.Add(local.Generate(true));
			}
			if (ThrowWhenEmpty && _methodSource.IsEmpty)
			{
				pBlock.Add("throw new NotImplementedException();");
			}
			pBlock.Add(_methodSource);
			pBlock.CloseBracket();
		}
	}

	/// <summary>
	/// A constructor of a generated class.
	/// </summary>
	public class Constructor : Method
	{
		public Constructor() : base(Accessibility.Public, "Constructor", null)
		{
		}

		protected override string GetDeclaration(ClassBuilder pClass)
		{
			return (IsStatic ? "static" : Utils.GetAccessibility(Accessibility)) + " " + pClass.Name;
		}
	}

	/// <summary>
	/// A property of a generated class with its private field; the getter and setter may get extra code.
	/// </summary>
	public class ClassProperty
	{
		private string _id;
		private string _name;
		private MemberHelp _help = new MemberHelp();
		private List<ClassAttribute> _attributes = new List<ClassAttribute>();
		private CodeBlock _setterCodeWhenChanged = new CodeBlock("SetterWhenChanged", "Setter code when the value changed");

		public ClassProperty(string pID, string pName, string pNetType) : this(pID, pName, pNetType, true, true) { }

		public ClassProperty(string pID, string pName, string pNetType, bool pHasGetter, bool pHasSetter)
		{
			_id = pID;
			_name = pName;
			NetType = pNetType;
			HasGetter = pHasGetter;
			HasSetter = pHasSetter;
			HasPrivateField = true;
			Accessibility = Accessibility.Public;
		}

		/// <summary>
		/// A property for an entity (a column, a relation): named and identified after it.
		/// </summary>
		public ClassProperty(object pEntity, string pNetType)
			: this(Utils.GetEntityID(pEntity).ToString(), Utils.GetPropertyName(Utils.GetEntityName(pEntity)), pNetType)
		{
			RelatedEntity = pEntity;
		}

		public string ID { get { return _id; } }
		public string Name { get { return _name; } set { _name = value; } }
		public string NetType { get; set; }
		public Accessibility Accessibility { get; set; }
		public bool HasGetter { get; set; }
		public bool HasSetter { get; set; }
		public bool HasPrivateField { get; set; }
		public bool IsVirtual { get; set; }
		public bool IsStatic { get; set; }
		public bool IsOverride { get; set; }
		public bool RaisePropertyChanged { get; set; }
		public string GetterCode { get; set; }
		public string SetterCode { get; set; }
		public string InitialValue { get; set; }
		public object RelatedEntity { get; set; }
		public MemberHelp Help { get { return _help; } }
		public List<ClassAttribute> Attributes { get { return _attributes; } }
		public CodeBlock SetterCodeWhenChanged { get { return _setterCodeWhenChanged; } }

		public string FieldName
		{
			get { return Utils.GetFieldName(_name); }
		}

		public bool IsNullable
		{
			get { return NetType != null && (NetType.EndsWith("?") || NetType.StartsWith("System.Nullable")); }
		}

		/// <summary>
		/// The expression of the property's value (.Value of a nullable).
		/// </summary>
		public string GetValueExpression()
		{
			return IsNullable ? _name + ".Value" : _name;
		}

		internal void RenderField(CodeBlock pBlock)
		{
			if (!HasPrivateField)
			{
				return;
			}
			pBlock.Add("private {0}{1} {2}{3};", IsStatic ? "static " : string.Empty, NetType, FieldName,
				string.IsNullOrEmpty(InitialValue) ? string.Empty : " = " + InitialValue);
		}

		internal void Render(CodeBlock pBlock)
		{
			_help.Render(pBlock);
			foreach (ClassAttribute attribute in _attributes)
			{
				pBlock.Add(attribute.ToString());
			}
			string modifiers = Utils.GetAccessibility(Accessibility);
			if (IsStatic)
			{
				modifiers += " static";
			}
			if (IsOverride)
			{
				modifiers += " override";
			}
			else if (IsVirtual && !IsStatic)
			{
				modifiers += " virtual";
			}
			pBlock.Add("{0} {1} {2}", modifiers, NetType, _name);
			pBlock.OpenBracket();
			if (HasGetter)
			{
				pBlock.Add("get");
				pBlock.OpenBracket();
				if (!string.IsNullOrEmpty(GetterCode))
				{
					pBlock.Add(GetterCode);
				}
				if (HasPrivateField)
				{
					pBlock.Add("return {0};", FieldName);
				}
				pBlock.CloseBracket();
			}
			if (HasSetter)
			{
				pBlock.Add("set");
				pBlock.OpenBracket();
				if (!string.IsNullOrEmpty(SetterCode))
				{
					pBlock.Add(SetterCode);
				}
				if (HasPrivateField)
				{
					if (RaisePropertyChanged || !_setterCodeWhenChanged.IsEmpty)
					{
						pBlock.Add("if ({0} != value)", FieldName);
						pBlock.OpenBracket();
						pBlock.Add("{0} = value;", FieldName);
						pBlock.Add(_setterCodeWhenChanged);
						if (RaisePropertyChanged)
						{
							pBlock.Add("OnPropertyChanged(\"{0}\");", _name);
						}
						pBlock.CloseBracket();
					}
					else
					{
						pBlock.Add("{0} = value;", FieldName);
					}
				}
				pBlock.CloseBracket();
			}
			pBlock.CloseBracket();
		}
	}

	/// <summary>
	/// An event of a generated class, with its field.
	/// </summary>
	public class Event
	{
		public Event(string pName, string pNetType)
		{
			Name = pName;
			NetType = pNetType;
		}

		public string Name { get; private set; }
		public string NetType { get; private set; }

		internal void Render(CodeBlock pBlock)
		{
			string field = Utils.GetFieldName(Name);
			pBlock.Add("public event {0} {1}", NetType, Name);
			pBlock.OpenBracket();
			pBlock.Add("add { {0} += value; }", field);
			pBlock.Add("remove { {0} -= value; }", field);
			pBlock.CloseBracket();
		}
	}

	/// <summary>
	/// A method of the class attached to an event of one of its objects (ObjectName.EventName += new EventHandlerClass(MethodName)).
	/// </summary>
	public class ClassEventHandler
	{
		public ClassEventHandler(string pObjectName, string pEventName, string pEventHandlerClass, string pMethodName)
		{
			EventName = pEventName;
			MethodName = pMethodName;
			ObjectName = pObjectName;
			EventHandlerClass = pEventHandlerClass;
		}

		public string EventName { get; private set; }
		public string MethodName { get; private set; }
		public string ObjectName { get; private set; }
		public string EventHandlerClass { get; private set; }
	}

	public class MethodCollection : List<Method>
	{
		/// <summary>
		/// The method of that key (its name unless set).
		/// </summary>
		public Method this[string pMethodKey]
		{
			get { return Find(delegate(Method m) { return m.MethodKey == pMethodKey; }); }
		}
	}

	public class ClassPropertyCollection : List<ClassProperty>
	{
		/// <summary>
		/// The property of the entity with this ID.
		/// </summary>
		public ClassProperty this[Guid pID]
		{
			get { return Find(delegate(ClassProperty p) { return p.ID == pID.ToString(); }); }
		}

		/// <summary>
		/// The property of this name.
		/// </summary>
		public ClassProperty this[string pName]
		{
			get { return Find(delegate(ClassProperty p) { return p.Name == pName; }); }
		}
	}

	/// <summary>
	/// Builds a C# class (namespaces, attributes, fields, properties, constructors and methods) and renders it
	/// into a CodeBlock, with a user block in the class body.
	/// </summary>
	public class ClassBuilder
	{
		private CodeBlock _codeBlock;
		private MemberHelp _help = new MemberHelp();
		private List<ClassAttribute> _attributes = new List<ClassAttribute>();
		private NameSpaceCollection _nameSpaces = new NameSpaceCollection();
		private List<string> _interfaces = new List<string>();
		private ClassObjectCollection _objects = new ClassObjectCollection();
		private ClassPropertyCollection _properties = new ClassPropertyCollection();
		private MethodCollection _methods = new MethodCollection();
		private List<Event> _events = new List<Event>();
		private List<ClassEventHandler> _eventHandlers = new List<ClassEventHandler>();
		private CodeBlock _atEnd = new CodeBlock("AtEnd", "End of the class");

		public ClassBuilder(CodeBlock pCodeBlock)
		{
			if (pCodeBlock == null)
			{
				throw new ArgumentNullException("pCodeBlock");
			}
			_codeBlock = pCodeBlock;
		}

		public CodeBlock CodeBlock { get { return _codeBlock; } }
		public string Name { get; set; }
		public string NameSpace { get; set; }
		public string BaseClass { get; set; }

		/// <summary>
		/// Derives the class from the abstract type and adds an override of each of its abstract properties and
		/// methods (a second overload of a name is found as Name2, a third as Name3..., in the order of their parameter
		/// types' names: the order reflection gives differs between runtimes).
		/// </summary>
		public void ImplementAbstract(Type pBaseType)
		{
			if (pBaseType == null)
			{
				throw new ArgumentNullException("pBaseType");
			}
			BaseClass = TypeUtils.GetTypeName(pBaseType);
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			foreach (System.Reflection.PropertyInfo property in pBaseType.GetProperties(flags))
			{
				System.Reflection.MethodInfo getter = property.GetGetMethod(true);
				System.Reflection.MethodInfo setter = property.GetSetMethod(true);
				if (!(getter != null && getter.IsAbstract || setter != null && setter.IsAbstract) || _properties[property.Name] != null)
				{
					continue;
				}
				ClassProperty implementation = new ClassProperty(property.Name, property.Name, TypeUtils.GetTypeName(property.PropertyType), getter != null, setter != null);
				implementation.IsOverride = true;
				implementation.Accessibility = (getter ?? setter).IsPublic ? Accessibility.Public : Accessibility.Protected;
				_properties.Add(implementation);
			}
			List<System.Reflection.MethodInfo> methods = new List<System.Reflection.MethodInfo>(pBaseType.GetMethods(flags));
			methods.Sort((a, b) => string.CompareOrdinal(a.Name + a, b.Name + b)); // GetUser(System.Object, ...) before GetUser(System.String, ...)
			foreach (System.Reflection.MethodInfo method in methods)
			{
				if (!method.IsAbstract || method.IsSpecialName)
				{
					continue;
				}
				Method implementation = new Method(method.IsPublic ? Accessibility.Public : Accessibility.Protected, method.Name,
					method.ReturnType == typeof(void) ? "void" : TypeUtils.GetTypeName(method.ReturnType));
				implementation.IsOverride = true;
				implementation.ThrowWhenEmpty = true;
				foreach (System.Reflection.ParameterInfo parameter in method.GetParameters())
				{
					Type type = parameter.ParameterType.IsByRef ? parameter.ParameterType.GetElementType() : parameter.ParameterType;
					string prefix = parameter.ParameterType.IsByRef ? (parameter.IsOut ? "out " : "ref ") : string.Empty;
					implementation.Parameters.Add(new Parameter(parameter.Name, prefix + TypeUtils.GetTypeName(type)));
				}
				int overload = 1;
				while (_methods[implementation.MethodKey] != null)
				{
					implementation.MethodKey = method.Name + (++overload);
				}
				_methods.Add(implementation);
			}
		}
		public bool IsSealed { get; set; }
		public bool IsStatic { get; set; }
		public bool IsAbstract { get; set; }
		public bool IsPartialClass { get; set; }
		public bool IsSingleton { get; set; }
		public MemberHelp Help { get { return _help; } }
		public List<ClassAttribute> Attributes { get { return _attributes; } }
		public NameSpaceCollection NameSpaces { get { return _nameSpaces; } }
		public List<string> Interfaces { get { return _interfaces; } }
		public ClassObjectCollection Objects { get { return _objects; } }
		public ClassPropertyCollection Properties { get { return _properties; } }
		public MethodCollection Methods { get { return _methods; } }
		public List<Event> Events { get { return _events; } }

		/// <summary>
		/// The handlers the class attaches to events of its objects (the page wires them).
		/// </summary>
		public List<ClassEventHandler> EventHandlers { get { return _eventHandlers; } }
		public CodeBlock AtEnd { get { return _atEnd; } }

		/// <summary>
		/// True if a member of that name exists already.
		/// </summary>
		public bool CheckDuplicateMember(string pName)
		{
			return CheckDuplicateMember(pName, Guid.Empty);
		}

		/// <summary>
		/// True if a member of that name exists already, other than the property of the entity pID.
		/// </summary>
		public bool CheckDuplicateMember(string pName, Guid pID)
		{
			if (_properties.Exists(delegate(ClassProperty p) { return p.Name == pName && p.ID != pID.ToString(); }))
			{
				return true;
			}
			if (_methods.Exists(delegate(Method m) { return m.Name == pName && !(m is Constructor); }))
			{
				return true;
			}
			return _objects.Exists(delegate(ClassObject o) { return o.Name == pName; });
		}

		/// <summary>
		/// Renders the class into the CodeBlock, and adds the assemblies of its namespaces to the project.
		/// </summary>
		public void Generate()
		{
			if (string.IsNullOrEmpty(Name))
			{
				throw new Exception("The class has no name");
			}
			AddReferences();
			CodeBlock cb = _codeBlock;
			foreach (NameSpace ns in _nameSpaces)
			{
				cb.Add("using {0};", ns.Name);
			}
			cb.LineBreak();
			bool hasNameSpace = !string.IsNullOrEmpty(NameSpace);
			if (hasNameSpace)
			{
				cb.OpenNameSpace(NameSpace);
			}
			_help.Render(cb);
			foreach (ClassAttribute attribute in _attributes)
			{
				cb.Add(attribute.ToString());
			}
			string modifiers = "public";
			if (IsStatic)
			{
				modifiers += " static";
			}
			else if (IsAbstract)
			{
				modifiers += " abstract";
			}
			else if (IsSealed)
			{
				modifiers += " sealed";
			}
			if (IsPartialClass)
			{
				modifiers += " partial";
			}
			List<string> bases = new List<string>();
			if (!string.IsNullOrEmpty(BaseClass))
			{
				bases.Add(BaseClass);
			}
			foreach (string i in _interfaces)
			{
				if (!bases.Contains(i))
				{
					bases.Add(i);
				}
			}
			cb.Add("{0} class {1}{2}", modifiers, Name, bases.Count > 0 ? " : " + string.Join(", ", bases.ToArray()) : string.Empty);
			cb.OpenBracket();

			cb.Add("#region Fields");
			if (IsSingleton)
			{
				cb.Add("private static readonly {0} _instance = new {0}();", Name);
			}
			foreach (ClassObject field in _objects)
			{
				field.Help.Render(cb);
				foreach (ClassAttribute attribute in field.Attributes)
				{
					cb.Add(attribute.ToString());
				}
				cb.Add(field.Generate(false));
			}
			foreach (ClassProperty property in _properties)
			{
				property.RenderField(cb);
			}
			foreach (Event classEvent in _events)
			{
				cb.Add("private {0} {1};", classEvent.NetType, Utils.GetFieldName(classEvent.Name));
			}
			cb.Add("#endregion");
			cb.LineBreak();

			if (IsSingleton)
			{
				cb.Add("public static {0} Instance { get { return _instance; } }", Name);
				cb.LineBreak();
			}
			foreach (Method method in _methods)
			{
				if (method is Constructor)
				{
					method.Render(cb, this);
					cb.LineBreak();
				}
			}
			////the fields made with arguments need a constructor that makes them
			if (!_methods.Exists(delegate(Method m) { return m is Constructor && !m.IsStatic; }) && _objects.Exists(delegate(ClassObject f) { return f.IsMadeByConstructors(false); }))
			{
				new Constructor().Render(cb, this);
				cb.LineBreak();
			}
			foreach (Event classEvent in _events)
			{
				classEvent.Render(cb);
				cb.LineBreak();
			}
			foreach (ClassProperty property in _properties)
			{
				property.Render(cb);
				cb.LineBreak();
			}
			foreach (Method method in _methods)
			{
				if (!(method is Constructor))
				{
					method.Render(cb, this);
					cb.LineBreak();
				}
			}
			cb.Add(_atEnd);
			cb.AddUser("ClassBody", "Members of your own");
			cb.CloseBracket();
			if (hasNameSpace)
			{
				cb.CloseNameSpace();
			}
		}

		/// <summary>
		/// Called after Generate, once the template's other blocks are complete.
		/// </summary>
		public void PostGenerate()
		{
		}

		private void AddReferences()
		{
			BaseTemplate template = _codeBlock.Template;
			if (template == null || template.Project == null)
			{
				return;
			}
			foreach (NameSpace ns in _nameSpaces)
			{
				if (!string.IsNullOrEmpty(ns.AssemblyName))
				{
					template.Project.References.AddAssembly(ns.AssemblyName, ns.AssemblyPath, ns.ForceCopyLocal || !IsRuntimeAssembly(ns.AssemblyPath));
				}
			}
		}

		/// <summary>
		/// True for an assembly of the runtime (its folders and its GAC, or none given); the others (the product's
		/// web controls, a vendor's) are copied beside the generated code.
		/// </summary>
		private static bool IsRuntimeAssembly(string pDirectory)
		{
			string runtime = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory().TrimEnd(System.IO.Path.DirectorySeparatorChar)));
			return string.IsNullOrEmpty(pDirectory) || System.IO.Path.GetFullPath(pDirectory).StartsWith(runtime, StringComparison.OrdinalIgnoreCase);
		}
	}
}
