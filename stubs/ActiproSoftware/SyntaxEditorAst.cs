// Stand-in for ActiproSoftware SyntaxEditor's .NET code tree (the parts the templates read): type, member and
// attribute declarations as a parser of the generated C# fills them. Written from the callers; not Actipro's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>
	/// A node of the code tree; DisplayText is its name as shown.
	/// </summary>
	public abstract class AstNodeBase
	{
		public string DisplayText { get; set; }

		public override string ToString()
		{
			return DisplayText;
		}
	}
}

namespace ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast
{
	public class TypeReference : AstNodeBase
	{
		public TypeReference(string pName)
		{
			Name = pName;
			DisplayText = pName;
		}

		public string Name { get; set; }

		/// <summary>
		/// The ranks of an array type (null when not an array).
		/// </summary>
		public int[] ArrayRanks { get; set; }
	}

	public abstract class Expression : AstNodeBase
	{
	}

	public enum LiteralType
	{
		String,
		Number,
		True,
		False,
		Null,
		Character
	}

	public class LiteralExpression : Expression
	{
		public LiteralExpression(LiteralType pType, string pValue)
		{
			LiteralType = pType;
			LiteralValue = pValue;
			DisplayText = pValue;
		}

		public LiteralType LiteralType { get; set; }

		/// <summary>
		/// The literal as written (a string with its quotes).
		/// </summary>
		public string LiteralValue { get; set; }
	}

	public class TypeOfExpression : Expression
	{
		public TypeOfExpression(TypeReference pTypeReference)
		{
			TypeReference = pTypeReference;
			DisplayText = "typeof(" + pTypeReference.Name + ")";
		}

		public TypeReference TypeReference { get; set; }
	}

	public class AttributeArgument : AstNodeBase
	{
		public AttributeArgument(string pName, Expression pExpression)
		{
			Name = pName;
			Expression = pExpression;
			DisplayText = pName;
		}

		/// <summary>
		/// The name of a named argument (null for a positional one).
		/// </summary>
		public string Name { get; set; }
		public Expression Expression { get; set; }
	}

	public class Attribute : AstNodeBase
	{
		private readonly ArrayList _arguments = new ArrayList();

		public Attribute(TypeReference pAttributeType)
		{
			AttributeType = pAttributeType;
			DisplayText = pAttributeType.Name;
		}

		public TypeReference AttributeType { get; set; }
		public IList Arguments { get { return _arguments; } }
	}

	public class AttributeSection : AstNodeBase
	{
		private readonly ArrayList _attributes = new ArrayList();

		public IList Attributes { get { return _attributes; } }
	}

	public abstract class TypeMemberDeclaration : AstNodeBase
	{
		private readonly ArrayList _attributeSections = new ArrayList();

		public IList AttributeSections { get { return _attributeSections; } }
	}

	/// <summary>
	/// A get or set accessor of a property.
	/// </summary>
	public class AccessorDeclaration : AstNodeBase
	{
	}

	public class PropertyDeclaration : TypeMemberDeclaration
	{
		public TypeReference ReturnType { get; set; }
		public AccessorDeclaration GetAccessor { get; set; }
		public AccessorDeclaration SetAccessor { get; set; }
	}

	public abstract class TypeDeclaration : TypeMemberDeclaration
	{
		private readonly ArrayList _members = new ArrayList();

		public string FullName { get; set; }
		public IList Members { get { return _members; } }
	}

	public class ClassDeclaration : TypeDeclaration
	{
	}
}
