// Stand-in for ActiproSoftware SyntaxEditor's C# parser (the .NET language add-on): parses a C# file into the code
// tree of SyntaxEditorAst.cs, classes with their properties and attributes. The parsing is handed on to Roslyn
// (Microsoft.CodeAnalysis.CSharp); this file only builds the tree's nodes from Roslyn's syntax. Not Actipro's code.
using System;
using System.Collections;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast
{
	/// <summary>
	/// A parsed C# file: its classes (nested ones included) and the syntax errors found.
	/// </summary>
	public class CompilationUnit : AstNodeBase
	{
		private readonly ArrayList _types = new ArrayList();
		private readonly ArrayList _syntaxErrors = new ArrayList();

		public IList Types { get { return _types; } }

		/// <summary>
		/// The syntax errors, as text with their line.
		/// </summary>
		public IList SyntaxErrors { get { return _syntaxErrors; } }

		/// <summary>
		/// Parses the C# text of the file pFileName.
		/// </summary>
		public static CompilationUnit ParseCSharp(string pFileName, string pText)
		{
			SyntaxTree tree = CSharpSyntaxTree.ParseText(pText, path: pFileName);
			CompilationUnit unit = new CompilationUnit();
			unit.DisplayText = pFileName;
			foreach (Diagnostic diagnostic in tree.GetDiagnostics())
			{
				if (diagnostic.Severity == DiagnosticSeverity.Error)
				{
					unit._syntaxErrors.Add(diagnostic.ToString());
				}
			}
			foreach (ClassDeclarationSyntax syntax in tree.GetRoot().DescendantNodes().OfType<ClassDeclarationSyntax>())
			{
				unit._types.Add(CreateClass(syntax));
			}
			return unit;
		}

		private static ClassDeclaration CreateClass(ClassDeclarationSyntax pSyntax)
		{
			ClassDeclaration result = new ClassDeclaration();
			result.DisplayText = pSyntax.Identifier.ValueText;
			result.FullName = result.DisplayText;
			for (SyntaxNode parent = pSyntax.Parent; parent != null; parent = parent.Parent)
			{
				if (parent is BaseTypeDeclarationSyntax)
				{
					result.FullName = ((BaseTypeDeclarationSyntax)parent).Identifier.ValueText + "." + result.FullName;
				}
				else if (parent is NamespaceDeclarationSyntax)
				{
					result.FullName = ((NamespaceDeclarationSyntax)parent).Name.ToString() + "." + result.FullName;
				}
			}
			AddAttributeSections(result, pSyntax.AttributeLists);
			foreach (MemberDeclarationSyntax member in pSyntax.Members)
			{
				PropertyDeclarationSyntax property = member as PropertyDeclarationSyntax;
				if (property != null)
				{
					result.Members.Add(CreateProperty(property));
				}
			}
			return result;
		}

		private static PropertyDeclaration CreateProperty(PropertyDeclarationSyntax pSyntax)
		{
			PropertyDeclaration result = new PropertyDeclaration();
			result.DisplayText = pSyntax.Identifier.ValueText;
			result.ReturnType = CreateTypeReference(pSyntax.Type);
			if (pSyntax.ExpressionBody != null)
			{
				result.GetAccessor = new AccessorDeclaration();
			}
			if (pSyntax.AccessorList != null)
			{
				foreach (AccessorDeclarationSyntax accessor in pSyntax.AccessorList.Accessors)
				{
					AccessorDeclaration declaration = new AccessorDeclaration();
					declaration.DisplayText = accessor.Keyword.ValueText;
					if (accessor.Keyword.IsKind(SyntaxKind.GetKeyword))
					{
						result.GetAccessor = declaration;
					}
					else if (accessor.Keyword.IsKind(SyntaxKind.SetKeyword))
					{
						result.SetAccessor = declaration;
					}
				}
			}
			AddAttributeSections(result, pSyntax.AttributeLists);
			return result;
		}

		/// <summary>
		/// The type as written; an array's element type with its ranks.
		/// </summary>
		private static TypeReference CreateTypeReference(TypeSyntax pSyntax)
		{
			ArrayTypeSyntax array = pSyntax as ArrayTypeSyntax;
			if (array == null)
			{
				return new TypeReference(pSyntax.ToString());
			}
			TypeReference result = new TypeReference(array.ElementType.ToString());
			result.ArrayRanks = new int[array.RankSpecifiers.Count];
			for (int i = 0; i < result.ArrayRanks.Length; i++)
			{
				result.ArrayRanks[i] = array.RankSpecifiers[i].Rank;
			}
			return result;
		}

		private static void AddAttributeSections(TypeMemberDeclaration pDeclaration, SyntaxList<AttributeListSyntax> pLists)
		{
			foreach (AttributeListSyntax list in pLists)
			{
				AttributeSection section = new AttributeSection();
				section.DisplayText = list.ToString();
				foreach (AttributeSyntax syntax in list.Attributes)
				{
					Attribute attribute = new Attribute(new TypeReference(syntax.Name.ToString()));
					if (syntax.ArgumentList != null)
					{
						foreach (AttributeArgumentSyntax argument in syntax.ArgumentList.Arguments)
						{
							string name = argument.NameEquals != null ? argument.NameEquals.Name.Identifier.ValueText
								: argument.NameColon != null ? argument.NameColon.Name.Identifier.ValueText : null;
							attribute.Arguments.Add(new AttributeArgument(name, CreateExpression(argument.Expression)));
						}
					}
					section.Attributes.Add(attribute);
				}
				pDeclaration.AttributeSections.Add(section);
			}
		}

		/// <summary>
		/// A literal or a typeof; null for the other expressions (the tree has no node for them).
		/// </summary>
		private static Expression CreateExpression(ExpressionSyntax pSyntax)
		{
			TypeOfExpressionSyntax typeOf = pSyntax as TypeOfExpressionSyntax;
			if (typeOf != null)
			{
				return new TypeOfExpression(CreateTypeReference(typeOf.Type));
			}
			LiteralExpressionSyntax literal = pSyntax as LiteralExpressionSyntax;
			if (literal == null)
			{
				return null;
			}
			LiteralType type;
			switch (literal.Kind())
			{
				case SyntaxKind.StringLiteralExpression:
					type = LiteralType.String;
					break;
				case SyntaxKind.NumericLiteralExpression:
					type = LiteralType.Number;
					break;
				case SyntaxKind.TrueLiteralExpression:
					type = LiteralType.True;
					break;
				case SyntaxKind.FalseLiteralExpression:
					type = LiteralType.False;
					break;
				case SyntaxKind.CharacterLiteralExpression:
					type = LiteralType.Character;
					break;
				default:
					type = LiteralType.Null;
					break;
			}
			return new LiteralExpression(type, literal.Token.Text);
		}
	}
}
