using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A piece of generated text: lines (with format arguments), brackets that indent, and named sub-blocks.
	/// A user block (AddUser) is a named region whose text the user may edit in the written file: it is kept
	/// when the file is generated again.
	/// </summary>
	public class CodeBlock
	{
		#region Parts
		private class Line
		{
			public string Text;
			public int Indent;
			public bool IsComment;
		}

		private class ChildPart
		{
			public CodeBlock Block;
			public int Indent;
		}
		#endregion

		private static readonly Regex _formatItem = new Regex(@"\{\{|\}\}|\{(\d+)\}");

		private string _name;
		private string _description;
		private int _priority;
		private bool _isUserCodeBlock;
		private object _relatedEntity;
		private Guid _relatedID;
		private object _owner;
		private CodeBlock _parentCodeBlock;
		private BaseTemplate _template;
		private File _file;
		private int _indent;
		private List<object> _parts = new List<object>();
		private CodeBlockCollection _codeBlocks = new CodeBlockCollection();

		#region Constructors
		public CodeBlock(string pName) : this(pName, pName)
		{
		}

		public CodeBlock(string pName, string pDescription)
		{
			_name = pName;
			_description = pDescription;
		}

		/// <summary>
		/// A block generated for an entity (a column, a relation, a template...) or for the entity with this Guid.
		/// </summary>
		public CodeBlock(object pRelatedEntity, string pName, string pDescription) : this(pName, pDescription)
		{
			if (pRelatedEntity is Guid)
			{
				_relatedID = (Guid)pRelatedEntity;
			}
			else
			{
				_relatedEntity = pRelatedEntity;
				_template = pRelatedEntity as BaseTemplate;
			}
		}

		/// <summary>
		/// The block of a control's markup (related to the control's ID).
		/// </summary>
		public CodeBlock(IControlInfo pControl) : this(pControl.Name, "Control " + pControl.Name)
		{
			_relatedID = pControl.ID;
		}

		public CodeBlock(string pName, string pDescription, int pPriority, int pIndent, bool pIsUserCodeBlock) : this(pName, pDescription)
		{
			_priority = pPriority;
			_indent = pIndent;
			_isUserCodeBlock = pIsUserCodeBlock;
		}
		#endregion

		#region Properties
		public string Name { get { return _name; } set { _name = value; } }
		public string Description { get { return _description; } set { _description = value; } }
		public int Priority { get { return _priority; } set { _priority = value; } }
		public bool IsUserCodeBlock { get { return _isUserCodeBlock; } set { _isUserCodeBlock = value; } }
		public object RelatedEntity { get { return _relatedEntity; } set { _relatedEntity = value; } }
		public Guid RelatedID { get { return _relatedID; } set { _relatedID = value; } }
		public object Owner { get { return _owner; } set { _owner = value; } }
		public CodeBlock ParentCodeBlock { get { return _parentCodeBlock; } }

		/// <summary>
		/// The template that generates this block (inherited from the parent block when not set).
		/// </summary>
		public BaseTemplate Template
		{
			get
			{
				if (_template == null && _parentCodeBlock != null)
				{
					return _parentCodeBlock.Template;
				}
				return _template;
			}
			set { _template = value; }
		}

		/// <summary>
		/// The file this block is written to.
		/// </summary>
		public File File
		{
			get
			{
				if (_file == null && _parentCodeBlock != null)
				{
					return _parentCodeBlock.File;
				}
				return _file;
			}
		}

		/// <summary>
		/// The direct sub-blocks, in order.
		/// </summary>
		public CodeBlockCollection CodeBlocks { get { return _codeBlocks; } }

		/// <summary>
		/// The first sub-block (at any depth) of that name.
		/// </summary>
		public CodeBlock this[string pName]
		{
			get
			{
				foreach (CodeBlock child in _codeBlocks)
				{
					if (child.Name == pName)
					{
						return child;
					}
				}
				foreach (CodeBlock child in _codeBlocks)
				{
					CodeBlock found = child[pName];
					if (found != null)
					{
						return found;
					}
				}
				return null;
			}
		}

		public bool IsEmpty { get { return _parts.Count == 0; } }

		/// <summary>
		/// The text of the block (C# comments for its user blocks unless it belongs to a file).
		/// </summary>
		public string Source
		{
			get { return GetText(true); }
			set
			{
				Clean();
				if (!string.IsNullOrEmpty(value))
				{
					AddLine(value.TrimEnd('\r', '\n'), false);
				}
			}
		}

		/// <summary>
		/// The text of the block, with or without the markers of its user blocks.
		/// </summary>
		public string GetText(bool pWithUserMarkers)
		{
			File file = File;
			RenderContext context = new RenderContext(file != null ? file.FileExtension : "cs", null);
			context.WithUserMarkers = pWithUserMarkers;
			Render(context, 0, GetLocation());
			return context.Text.ToString();
		}
		#endregion

		#region Adding text
		/// <summary>
		/// Adds a line; {0}, {1}... are replaced by the arguments, other braces are left as they are.
		/// </summary>
		public void Add(string pText, params object[] pArgs)
		{
			if (pArgs != null && pArgs.Length > 0)
			{
				pText = _formatItem.Replace(pText ?? string.Empty, delegate(Match pMatch)
				{
					if (!pMatch.Groups[1].Success)
					{
						// an escaped brace, as string.Format reads it
						return pMatch.Value.Substring(1);
					}
					int index = int.Parse(pMatch.Groups[1].Value);
					return index < pArgs.Length ? Convert.ToString(pArgs[index]) : pMatch.Value;
				});
			}
			AddLine(pText, false);
		}

		public void Add(CodeBlock pCodeBlock)
		{
			if (pCodeBlock == null)
			{
				throw new ArgumentNullException("pCodeBlock");
			}
			InsertChild(pCodeBlock);
		}

		/// <summary>
		/// Adds the block; pReplace first takes away a sub-block of the same name.
		/// </summary>
		public void Add(CodeBlock pCodeBlock, bool pReplace)
		{
			if (pReplace && pCodeBlock != null)
			{
				CodeBlock existing = _codeBlocks[pCodeBlock.Name];
				if (existing != null)
				{
					Remove(existing);
				}
			}
			Add(pCodeBlock);
		}

		public void AddIfNotNull(CodeBlock pCodeBlock)
		{
			if (pCodeBlock != null)
			{
				Add(pCodeBlock);
			}
		}

		public void AddComment(string pComment)
		{
			AddLine(pComment, true);
		}

		public void OpenBracket()
		{
			AddLine("{", false);
			_indent++;
		}

		public void CloseBracket()
		{
			if (_indent > 0)
			{
				_indent--;
			}
			AddLine("}", false);
		}

		public void LineBreak()
		{
			AddLine(string.Empty, false);
		}

		public void LineBreak(int pLines)
		{
			for (int i = 0; i < pLines; i++)
			{
				LineBreak();
			}
		}

		public void LineBreak(FileTemplateLineBreak pLineBreak)
		{
			LineBreak((int)pLineBreak);
		}

		public void OpenNameSpace(string pNameSpace)
		{
			Add("namespace {0}", pNameSpace);
			OpenBracket();
		}

		public void CloseNameSpace()
		{
			CloseBracket();
		}

		/// <summary>
		/// Adds a region that the user may edit in the written file; returns it so that a default text can be put in.
		/// </summary>
		public CodeBlock AddUser(string pName, string pDescription)
		{
			CodeBlock user = new CodeBlock(pName, pDescription);
			user._isUserCodeBlock = true;
			InsertChild(user);
			return user;
		}

		public CodeBlock AddItem(string pName, string pDescription)
		{
			return AddItem(pName, pDescription, 0, false);
		}

		public CodeBlock AddItem(int pPriority, string pName, string pDescription)
		{
			return AddItem(pName, pDescription, pPriority, false);
		}

		/// <summary>
		/// Adds a named sub-block; a block with a priority is placed before its sibling blocks of higher priority.
		/// </summary>
		public CodeBlock AddItem(string pName, string pDescription, int pPriority, bool pIsUserCodeBlock)
		{
			CodeBlock item = new CodeBlock(pName, pDescription);
			item._priority = pPriority;
			item._isUserCodeBlock = pIsUserCodeBlock;
			InsertChild(item);
			return item;
		}

		/// <summary>
		/// Adds the block that holds the text of a file.
		/// </summary>
		public CodeBlock AddFile(File pFile)
		{
			if (pFile == null)
			{
				throw new ArgumentNullException("pFile");
			}
			CodeBlock fileBlock = new CodeBlock(pFile.FileName, pFile.Description);
			fileBlock._file = pFile;
			pFile.CodeBlock = fileBlock;
			InsertChild(fileBlock);
			return fileBlock;
		}

		/// <summary>
		/// Removes all text and sub-blocks.
		/// </summary>
		public void Clean()
		{
			_parts.Clear();
			_codeBlocks.Clear();
			_indent = 0;
		}

		private void AddLine(string pText, bool pIsComment)
		{
			Line line = new Line();
			line.Text = pText ?? string.Empty;
			line.Indent = _indent;
			line.IsComment = pIsComment;
			_parts.Add(line);
		}

		private void InsertChild(CodeBlock pBlock)
		{
			if (pBlock._parentCodeBlock != null)
			{
				pBlock._parentCodeBlock.Remove(pBlock);
			}
			pBlock._parentCodeBlock = this;
			ChildPart part = new ChildPart();
			part.Block = pBlock;
			part.Indent = _indent;

			int position = _parts.Count;
			if (pBlock._priority != 0)
			{
				for (int i = 0; i < _parts.Count; i++)
				{
					ChildPart sibling = _parts[i] as ChildPart;
					if (sibling != null && sibling.Block._priority > pBlock._priority)
					{
						position = i;
						break;
					}
				}
			}
			_parts.Insert(position, part);
			_codeBlocks.Clear();
			foreach (object p in _parts)
			{
				if (p is ChildPart)
				{
					_codeBlocks.Add(((ChildPart)p).Block);
				}
			}
		}

		internal void Remove(CodeBlock pBlock)
		{
			_parts.RemoveAll(delegate(object p) { return p is ChildPart && ((ChildPart)p).Block == pBlock; });
			_codeBlocks.Remove(pBlock);
			pBlock._parentCodeBlock = null;
		}
		#endregion

		#region User blocks
		/// <summary>
		/// The user blocks of this block and its sub-blocks.
		/// </summary>
		public CodeBlock[] GetUserCodeBlocks()
		{
			List<CodeBlock> result = new List<CodeBlock>();
			foreach (CodeBlock child in _codeBlocks)
			{
				if (child._isUserCodeBlock)
				{
					result.Add(child);
				}
				result.AddRange(child.GetUserCodeBlocks());
			}
			return result.ToArray();
		}

		/// <summary>
		/// The path of names from the file's block (or the root) to this block.
		/// </summary>
		public string GetLocation()
		{
			if (_file != null || _parentCodeBlock == null)
			{
				return Key;
			}
			return _parentCodeBlock.GetLocation() + "/" + Key;
		}

		/// <summary>
		/// Finds a sub-block by the location GetLocation gives.
		/// </summary>
		public CodeBlock FindByLocation(string pLocation)
		{
			if (string.IsNullOrEmpty(pLocation))
			{
				throw new ArgumentNullException("pLocation");
			}
			if (GetLocation() == pLocation)
			{
				return this;
			}
			foreach (CodeBlock child in _codeBlocks)
			{
				CodeBlock found = child.FindByLocation(pLocation);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private string Key
		{
			get
			{
				string key = (_name ?? string.Empty).Replace("/", "_").Replace("]", ")");
				if (_relatedID != Guid.Empty)
				{
					key += "(" + _relatedID + ")";
				}
				else if (_relatedEntity != null && !(_relatedEntity is BaseTemplate))
				{
					key += "(" + _relatedEntity + ")";
				}
				return key;
			}
		}
		#endregion

		#region Rendering
		/// <summary>
		/// The state of one rendering: the text so far, the comment style of the file and the user code found in
		/// the file written before (by location).
		/// </summary>
		internal class RenderContext
		{
			public StringBuilder Text = new StringBuilder();
			public string CommentStart;
			public string CommentEnd;
			public bool IsXml;
			public bool WithUserMarkers = true;
			public Dictionary<string, string> UserCode;
			public Dictionary<string, int> Locations = new Dictionary<string, int>();

			public RenderContext(string pExtension, Dictionary<string, string> pUserCode)
			{
				string extension = (pExtension ?? string.Empty).ToLowerInvariant();
				if (extension == "cs" || extension == "js")
				{
					CommentStart = "// ";
					CommentEnd = string.Empty;
				}
				else if (extension == "aspx" || extension == "ascx" || extension == "master" || extension == "asax")
				{
					CommentStart = "<%-- ";
					CommentEnd = " --%>";
					IsXml = true;
				}
				else if (extension == "css")
				{
					CommentStart = "/* ";
					CommentEnd = " */";
				}
				else
				{
					CommentStart = "<!-- ";
					CommentEnd = " -->";
					IsXml = true;
				}
				UserCode = pUserCode ?? new Dictionary<string, string>();
			}

			public void AppendLine(int pIndent, string pText)
			{
				foreach (string line in pText.Replace("\r\n", "\n").Split('\n'))
				{
					if (line.Trim().Length > 0)
					{
						Text.Append('\t', pIndent);
					}
					Text.Append(line.TrimEnd()).Append(Environment.NewLine);
				}
			}

			/// <summary>
			/// A comment can not stand inside an XML tag.
			/// </summary>
			public bool InsideTag
			{
				get
				{
					if (!IsXml)
					{
						return false;
					}
					string text = Text.ToString();
					return text.LastIndexOf('<') > text.LastIndexOf('>');
				}
			}
		}

		internal const string UserBegin = "#UserCode Begin [";
		internal const string UserEnd = "#UserCode End [";

		internal void Render(RenderContext pContext, int pIndent, string pLocation)
		{
			foreach (object part in _parts)
			{
				Line line = part as Line;
				if (line != null)
				{
					if (line.IsComment)
					{
						pContext.AppendLine(pIndent + line.Indent, pContext.CommentStart + line.Text + pContext.CommentEnd);
					}
					else
					{
						pContext.AppendLine(pIndent + line.Indent, line.Text);
					}
					continue;
				}

				ChildPart child = (ChildPart)part;
				CodeBlock block = child.Block;
				string location = pLocation + "/" + block.Key;
				int count;
				pContext.Locations.TryGetValue(location, out count);
				pContext.Locations[location] = count + 1;
				if (count > 0)
				{
					location += "#" + count;
				}

				int indent = pIndent + child.Indent;
				if (block._isUserCodeBlock && pContext.WithUserMarkers && !pContext.InsideTag)
				{
					pContext.AppendLine(indent, pContext.CommentStart + UserBegin + location + "] " + block._description + pContext.CommentEnd);
					string userCode;
					////what the templates put in a user block is written again (an extension added later shows), the
					////text of a block they leave empty is the user's
					if (block.IsEmpty && pContext.UserCode.TryGetValue(location, out userCode))
					{
						pContext.Text.Append(userCode);
					}
					else
					{
						block.Render(pContext, indent, location);
					}
					pContext.AppendLine(indent, pContext.CommentStart + UserEnd + location + "]" + pContext.CommentEnd);
				}
				else
				{
					block.Render(pContext, indent, location);
				}
			}
		}

		/// <summary>
		/// Reads the user blocks of a written file: the text between their markers, by location.
		/// </summary>
		internal static Dictionary<string, string> ReadUserCode(string pText)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			string[] lines = pText.Replace("\r\n", "\n").Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				int begin = lines[i].IndexOf(UserBegin, StringComparison.Ordinal);
				if (begin < 0)
				{
					continue;
				}
				int start = begin + UserBegin.Length;
				int close = lines[i].IndexOf(']', start);
				if (close < 0)
				{
					continue;
				}
				string location = lines[i].Substring(start, close - start);
				string endMarker = UserEnd + location + "]";
				StringBuilder code = new StringBuilder();
				int j = i + 1;
				while (j < lines.Length && lines[j].IndexOf(endMarker, StringComparison.Ordinal) < 0)
				{
					code.Append(lines[j]).Append(Environment.NewLine);
					j++;
				}
				if (j < lines.Length && !result.ContainsKey(location))
				{
					result.Add(location, code.ToString());
				}
			}
			return result;
		}
		#endregion

		public override string ToString()
		{
			return _name;
		}
	}

	public enum FileTemplateLineBreak
	{
		Single = 1,
		Double = 2
	}

	/// <summary>
	/// Blocks of C# statements that templates fill: try/catch, foreach.
	/// </summary>
	public static class CodeBlockHelper
	{
		/// <summary>
		/// try { InsideTry } catch (Exception ex) { InsideGenericCatch } finally { InsideFinally }: the catch when
		/// pGenericCatch, the finally when pFinally, the exception variable ex when pExceptionVariable.
		/// </summary>
		public static CodeBlock TryCatch(bool pGenericCatch, bool pFinally, bool pExceptionVariable)
		{
			CodeBlock block = new CodeBlock("TryCatch", "try / catch");
			block.Add("try");
			block.OpenBracket();
			block.AddItem("InsideTry", "Inside the try");
			block.CloseBracket();
			if (pGenericCatch)
			{
				block.Add(pExceptionVariable ? "catch (Exception ex)" : "catch (Exception)");
				block.OpenBracket();
				block.AddItem("InsideGenericCatch", "Inside the catch");
				block.CloseBracket();
			}
			if (pFinally)
			{
				block.Add("finally");
				block.OpenBracket();
				block.AddItem("InsideFinally", "Inside the finally");
				block.CloseBracket();
			}
			return block;
		}

		/// <summary>
		/// foreach (pItemType pItemName in pCollection) { ForEachItem }.
		/// </summary>
		public static CodeBlock ForEach(string pCollection, string pItemType, string pItemName)
		{
			CodeBlock block = new CodeBlock("ForEach", "foreach over " + pCollection);
			block.Add("foreach ({0} {1} in {2})", pItemType, pItemName, pCollection);
			block.OpenBracket();
			block.AddItem("ForEachItem", "Inside the foreach");
			block.CloseBracket();
			return block;
		}

		/// <summary>
		/// foreach over the collection with an item named after its type.
		/// </summary>
		public static CodeBlock ForEach(string pCollection, string pItemType)
		{
			return ForEach(pCollection, pItemType, Utils.GetFieldName(pItemType.Substring(pItemType.LastIndexOf('.') + 1)));
		}
	}

	/// <summary>
	/// The sub-blocks of a block, by position or by name.
	/// </summary>
	public class CodeBlockCollection : List<CodeBlock>
	{
		public CodeBlock this[string pName]
		{
			get { return Find(delegate(CodeBlock b) { return b.Name == pName; }); }
		}
	}
}
