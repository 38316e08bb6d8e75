using System;
using System.Windows.Forms;

namespace EldaLio
{
	/// <summary>
	/// The start of the EldaLio workbench: opens the main window.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new Form { Text = "EldaLio" });
		}
	}
}
