using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A piece of markup.
	/// </summary>
	public class Fragment
	{
		private string _html;

		public Fragment(string pHtml)
		{
			_html = pHtml ?? string.Empty;
		}

		public virtual string Html
		{
			get { return _html; }
			set { _html = value ?? string.Empty; }
		}

		public override string ToString()
		{
			return Html;
		}
	}

	/// <summary>
	/// A named place in markup where the designer's HTML goes (the tag positions of a control).
	/// </summary>
	public class UCPlaceHolderFragment : Fragment
	{
		public UCPlaceHolderFragment(string pName) : base(string.Empty)
		{
			Name = pName;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// The markup of a block.
	/// </summary>
	public class CodeBlockFragment : Fragment
	{
		private readonly CodeBlock _codeBlock;

		public CodeBlockFragment(CodeBlock pCodeBlock) : base(null)
		{
			if (pCodeBlock == null)
			{
				throw new ArgumentNullException("pCodeBlock");
			}
			_codeBlock = pCodeBlock;
		}

		public CodeBlock CodeBlock { get { return _codeBlock; } }

		public override string Html
		{
			get { return _codeBlock.GetText(false); }
			set { throw new NotSupportedException("The markup of a block is generated"); }
		}
	}

	/// <summary>
	/// The markup of a control as plain HTML.
	/// </summary>
	public static class FragmentConverter
	{
		public static string GetHtml(IControlInfo pControl)
		{
			if (pControl == null)
			{
				throw new ArgumentNullException("pControl");
			}
			return pControl.Convert().GetText(false).Trim();
		}
	}

	/// <summary>
	/// Cuts the markup of a control into fragments, with place holders at the tag positions of its main tag.
	/// </summary>
	public class TagParseService
	{
		private readonly string _html;
		private readonly List<Fragment> _fragments = new List<Fragment>();

		public TagParseService(string pHtml)
		{
			_html = pHtml ?? string.Empty;
			_fragments.Add(new Fragment(_html));
		}

		public List<Fragment> Fragments { get { return _fragments; } }

		/// <summary>
		/// Puts a place holder for each tag position around and inside the main tag of the control.
		/// </summary>
		public void InjectMainTagPlaceHolders(IControlInfo pControl)
		{
			if (pControl == null)
			{
				throw new ArgumentNullException("pControl");
			}
			Match open = new Regex("<([A-Za-z0-9_]+:[A-Za-z0-9_]+)\\b[^>]*?\\bID=\"" + Regex.Escape(pControl.Name) + "\"[^>]*?(/?)>", RegexOptions.Singleline).Match(_html);
			if (!open.Success)
			{
				throw new Exception("The markup holds no tag of the control " + pControl.Name);
			}
			string tag = open.Groups[1].Value;
			bool selfClosing = open.Groups[2].Value == "/";
			int tagEnd = open.Index + open.Length;
			int closeStart = tagEnd;
			int closeEnd = tagEnd;
			if (!selfClosing)
			{
				string close = "</" + tag + ">";
				closeStart = _html.LastIndexOf(close, StringComparison.Ordinal);
				if (closeStart < tagEnd)
				{
					throw new Exception("The tag of the control " + pControl.Name + " is not closed");
				}
				closeEnd = closeStart + close.Length;
			}
			int insideEnd = open.Index + open.Length - (selfClosing ? 2 : 1);

			_fragments.Clear();
			_fragments.Add(new Fragment(_html.Substring(0, open.Index)));
			_fragments.Add(new UCPlaceHolderFragment(TagPosition.BeforeOpen.ToString()));
			_fragments.Add(new Fragment(_html.Substring(open.Index, insideEnd - open.Index)));
			_fragments.Add(new UCPlaceHolderFragment(TagPosition.InsideElementOpen.ToString()));
			_fragments.Add(new Fragment(_html.Substring(insideEnd, tagEnd - insideEnd)));
			_fragments.Add(new UCPlaceHolderFragment(TagPosition.AfterOpen.ToString()));
			_fragments.Add(new Fragment(_html.Substring(tagEnd, closeStart - tagEnd)));
			_fragments.Add(new UCPlaceHolderFragment(TagPosition.BeforeClose.ToString()));
			_fragments.Add(new Fragment(_html.Substring(closeStart, closeEnd - closeStart)));
			_fragments.Add(new UCPlaceHolderFragment(TagPosition.AfterClose.ToString()));
			_fragments.Add(new Fragment(_html.Substring(closeEnd)));
		}

		public UCPlaceHolderFragment FindFragment(string pName)
		{
			foreach (Fragment fragment in _fragments)
			{
				UCPlaceHolderFragment placeHolder = fragment as UCPlaceHolderFragment;
				if (placeHolder != null && placeHolder.Name == pName)
				{
					return placeHolder;
				}
			}
			return null;
		}
	}
}
