using System;
using System.IO;
using System.Windows.Forms;

namespace EldaLio.Framework
{
	/// <summary>
	/// The workbench's help: a designer asks for a topic by its keyword, which opens the help file (EldaLio.chm,
	/// beside the program) at that keyword through the system's help viewer.
	/// </summary>
	public static class GwHelp
	{
		public static string HelpFile
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EldaLio.chm"); }
		}

		public static void ShowHelp(Control pParent, string pKeyword)
		{
			Help.ShowHelp(pParent, HelpFile, HelpNavigator.KeywordIndex, pKeyword);
		}
	}
}

// The namespace that the Sybase connection builder imports; nothing it uses is in it.
namespace EldaLio.Framework.GenericProperties { internal class NamespaceMarker { } }
