using System;
using System.Drawing;

namespace Infragistics.Win
{
	/// <summary>
	/// The colours of a Microsoft look (Office 2003, Visual Studio 2005) used to draw captions and dock areas.
	/// </summary>
	public class MicrosoftColorTable
	{
		private Color[] colors;

		internal MicrosoftColorTable( params Color[] colors )
		{
			this.colors = colors;
		}

		/// <summary>Start colour of an inactive tool window caption.</summary>
		public Color ToolWindowCaptionInactiveLight { get { return this.colors[0]; } }

		/// <summary>End colour of an inactive tool window caption.</summary>
		public Color ToolWindowCaptionInactiveDark { get { return this.colors[1]; } }

		/// <summary>Start colour of the active tool window caption.</summary>
		public Color ToolWindowCaptionActiveLight { get { return this.colors[2]; } }

		/// <summary>End colour of the active tool window caption.</summary>
		public Color ToolWindowCaptionActiveDark { get { return this.colors[3]; } }

		/// <summary>Background of the dock and tab areas.</summary>
		public Color DockAreaBackground { get { return this.colors[4]; } }
	}

	/// <summary>
	/// The Office 2003 colours.
	/// </summary>
	public sealed class Office2003ColorTable
	{
		private Office2003ColorTable()
		{
		}

		/// <summary>The colour table.</summary>
		public static readonly MicrosoftColorTable Colors = new MicrosoftColorTable(
			Color.FromArgb( 227, 239, 255 ), Color.FromArgb( 123, 164, 224 ),
			Color.FromArgb( 255, 242, 200 ), Color.FromArgb( 255, 180, 90 ),
			Color.FromArgb( 195, 218, 249 ) );
	}

	/// <summary>
	/// The Visual Studio 2005 colours.
	/// </summary>
	public sealed class VisualStudio2005ColorTable
	{
		private VisualStudio2005ColorTable()
		{
		}

		/// <summary>The colour table.</summary>
		public static readonly MicrosoftColorTable Colors = new MicrosoftColorTable(
			Color.FromArgb( 220, 218, 205 ), Color.FromArgb( 204, 199, 186 ),
			Color.FromArgb( 59, 128, 237 ), Color.FromArgb( 49, 106, 197 ),
			Color.FromArgb( 236, 233, 216 ) );
	}
}
