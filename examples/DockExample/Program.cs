using System;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;

namespace DockExample
{
	/// <summary>
	/// A form with two docked panes, the second auto-hidden, whose layout is saved to and reloaded from a file.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main( string[] args )
		{
			Application.EnableVisualStyles();

			string layoutFile = Path.Combine( Path.GetTempPath(), "DockExample.layout.xml" );

			Form form = new Form();
			form.Text = "DockExample";
			form.ClientSize = new System.Drawing.Size( 760, 520 );

			RichTextBox editor = new RichTextBox();
			editor.Dock = DockStyle.Fill;
			editor.Text = "The document.\n\nDrag a caption to an edge or away to float it; double-click it to float or dock it again; "
				+ "the pin button auto-hides a pane, its tab brings it back.";
			form.Controls.Add( editor );

			TreeView tree = new TreeView();
			tree.Name = "solution";
			tree.Nodes.Add( "Solution" ).Nodes.AddRange( new TreeNode[] { new TreeNode( "Program.cs" ), new TreeNode( "Form.cs" ) } );
			tree.ExpandAll();

			ListBox output = new ListBox();
			output.Name = "output";

			UltraDockManager dockManager = new UltraDockManager();
			dockManager.WindowStyle = WindowStyle.VisualStudio2005;
			dockManager.HostControl = form;

			DockAreaPane left = new DockAreaPane( DockedLocation.DockedLeft, "left" );
			left.Panes.Add( new DockableControlPane( "solution", "Solution Explorer", tree ) );
			dockManager.DockAreas.Add( left );

			DockAreaPane bottom = new DockAreaPane( DockedLocation.DockedBottom, "bottom" );
			bottom.Size = new System.Drawing.Size( 200, 140 );
			DockableControlPane outputPane = new DockableControlPane( "output", "Output", output );
			bottom.Panes.Add( outputPane );
			dockManager.DockAreas.Add( bottom );
			outputPane.Pinned = false;

			// save the layout, then load it back: the panes keep their places
			dockManager.SaveAsXML( layoutFile );
			dockManager.LoadFromXML( layoutFile );

			foreach ( DockableControlPane pane in dockManager.ControlPanes )
			{
				output.Items.Add( string.Format( "{0}: {1} {2}", pane.Text, pane.DockAreaPane.DockedLocation, pane.IsUnpinned ? "(auto-hide)" : "" ) );
				Console.WriteLine( output.Items[ output.Items.Count - 1 ] );
			}

			Console.WriteLine( "layout saved to and reloaded from " + layoutFile );

			// with an argument the flyout of the auto-hidden pane is shown
			if ( args.Length > 0 )
				form.Shown += delegate { dockManager.ControlPanes[ "output" ].Activate(); };

			Application.Run( form );
		}
	}
}
