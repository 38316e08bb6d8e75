using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace ToolbarsExample
{
	/// <summary>
	/// A form with a menu bar and a toolbar of an UltraToolbarsManager; Tools > Customize... opens the customize dialog.
	/// </summary>
	public static class Program
	{
		static ToolBase AddTool( UltraToolbarsManager manager, ToolBase tool, string caption, string category, Shortcut shortcut )
		{
			tool.SharedProps.Caption = caption;
			tool.SharedProps.Category = category;
			tool.SharedProps.Shortcut = shortcut;
			return manager.Tools.Add( tool );
		}

		[STAThread]
		public static void Main( string[] args )
		{
			Application.EnableVisualStyles();

			Form form = new Form();
			form.Text = "ToolbarsExample";
			form.ClientSize = new System.Drawing.Size( 640, 420 );

			TextBox document = new TextBox();
			document.Multiline = true;
			document.Dock = DockStyle.Fill;
			form.Controls.Add( document );

			UltraToolbarsManager manager = new UltraToolbarsManager();
			manager.Style = ToolbarStyle.Office2003;
			manager.DockWithinContainer = form;

			AddTool( manager, new ButtonTool( "New" ), "&New", "File", Shortcut.CtrlN );
			AddTool( manager, new ButtonTool( "Open" ), "&Open...", "File", Shortcut.CtrlO );
			AddTool( manager, new ButtonTool( "Save" ), "&Save", "File", Shortcut.CtrlS );
			AddTool( manager, new ButtonTool( "Exit" ), "E&xit", "File", Shortcut.None );
			AddTool( manager, new ButtonTool( "Cut" ), "Cu&t", "Edit", Shortcut.CtrlX );
			AddTool( manager, new ButtonTool( "Copy" ), "&Copy", "Edit", Shortcut.CtrlC );
			AddTool( manager, new ButtonTool( "Paste" ), "&Paste", "Edit", Shortcut.CtrlV );
			AddTool( manager, new ButtonTool( "Customize" ), "&Customize...", "Tools", Shortcut.None );

			PopupMenuTool file = (PopupMenuTool)AddTool( manager, new PopupMenuTool( "FileMenu" ), "&File", "Menus", Shortcut.None );
			file.Tools.InsertToolRange( 0, new string[] { "New", "Open", "Save", "Exit" } );
			file.Tools["Exit"].InstanceProps.IsFirstInGroup = true;
			PopupMenuTool edit = (PopupMenuTool)AddTool( manager, new PopupMenuTool( "EditMenu" ), "&Edit", "Menus", Shortcut.None );
			edit.Tools.InsertToolRange( 0, new string[] { "Cut", "Copy", "Paste" } );
			PopupMenuTool tools = (PopupMenuTool)AddTool( manager, new PopupMenuTool( "ToolsMenu" ), "&Tools", "Menus", Shortcut.None );
			tools.Tools.AddTool( "Customize" );

			UltraToolbar menuBar = new UltraToolbar( "MenuBar" );
			menuBar.Text = "Menu Bar";
			menuBar.IsMainMenuBar = true;
			manager.Toolbars.Add( menuBar );
			menuBar.Tools.InsertToolRange( 0, new string[] { "FileMenu", "EditMenu", "ToolsMenu" } );

			UltraToolbar standard = new UltraToolbar( "Standard" );
			standard.Text = "Standard";
			manager.Toolbars.Add( standard );
			standard.Tools.InsertToolRange( 0, new string[] { "New", "Open", "Save", "Cut", "Copy", "Paste" } );
			standard.Tools["Cut"].InstanceProps.IsFirstInGroup = true;

			manager.ToolClick += delegate( object sender, ToolClickEventArgs e )
			{
				document.AppendText( "Clicked " + e.Tool.Key + Environment.NewLine );
				Console.WriteLine( "Clicked " + e.Tool.Key );

				if ( e.Tool.Key == "Customize" )
					manager.ShowCustomizeDialog();
				else if ( e.Tool.Key == "Exit" )
					form.Close();
			};

			manager.ToolbarModified += delegate( object sender, ToolbarModifiedEventArgs e ) { Console.WriteLine( "Toolbar " + e.Toolbar.Key + ": " + e.ChangeType + ", " + e.Toolbar.DockedPosition ); };

			// with "menu" the File menu is dropped down, with "customize" the customize dialog is opened
			if ( args.Length > 0 )
				form.Shown += delegate
				{
					if ( args[0] == "menu" )
						( (ToolUIElement)menuBar.Tools["FileMenu"].UIElement ).ShowDropdown( false );
					else
						manager.ShowCustomizeDialog();
				};

			Application.Run( form );
		}
	}
}
