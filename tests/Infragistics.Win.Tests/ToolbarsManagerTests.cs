using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.IGControls;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolbars.Design;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Infragistics.Win.Tests
{
	public class ToolbarsManagerTests : IDisposable
	{
		Form form = new Form { ClientSize = new Size( 400, 300 ), StartPosition = FormStartPosition.Manual, Location = new Point( 0, 0 ) };
		UltraToolbarsManager manager = new UltraToolbarsManager();
		UltraToolbar standard;
		PopupMenuTool edit;

		public ToolbarsManagerTests()
		{
			form.Controls.Add( new TextBox { Dock = DockStyle.Fill, Multiline = true } );
			Fill( manager, form, out standard, out edit );
			form.Show();
			Application.DoEvents();
		}

		// tools New...Paste, an Edit menu of Cut, Copy, Paste, a Standard toolbar of New, Open, Save and the Edit menu
		internal static void Fill( UltraToolbarsManager target, Form host, out UltraToolbar toolbar, out PopupMenuTool menu )
		{
			target.DockWithinContainer = host;
			foreach ( string key in new[] { "New", "Open", "Save", "Cut", "Copy", "Paste" } )
				target.Tools.Add( new ButtonTool( key ) ).SharedProps.Category = key == "Cut" || key == "Copy" || key == "Paste" ? "Edit" : "File";
			menu = (PopupMenuTool)target.Tools.Add( new PopupMenuTool( "Edit" ) );
			menu.Tools.InsertToolRange( 0, new[] { "Cut", "Copy", "Paste" } );
			toolbar = target.Toolbars.Add( new UltraToolbar( "Standard" ) );
			toolbar.Tools.InsertToolRange( 0, new[] { "New", "Open", "Save", "Edit" } );
		}

		public void Dispose()
		{
			foreach ( Form open in Application.OpenForms.Cast<Form>().ToArray() )
				open.Dispose();
			manager.Dispose();
		}

		internal static string Keys( ToolsCollectionBase tools ) { return string.Join( ",", tools.Cast<ToolBase>().Select( t => t.Key ) ); }

		static Point Center( UIElement element ) { return element.Control.PointToScreen( new Point( element.Rect.X + element.Rect.Width / 2, element.Rect.Y + element.Rect.Height / 2 ) ); }

		static void MoveTo( Point screen, Action move )
		{
			Cursor.Position = screen;
			Application.DoEvents();
			move();
		}

		// runs an action on the modal dialog of type T once it is shown
		static void OnModal<T>( Action<T> action ) where T : Form
		{
			EventHandler idle = null;
			idle = delegate
			{
				T dialog = Application.OpenForms.OfType<T>().FirstOrDefault( f => f.Visible );
				if ( dialog == null )
					return;
				Application.Idle -= idle;
				action( dialog );
			};
			Application.Idle += idle;
		}

		internal static T Find<T>( Control parent, string name ) where T : Control { return (T)parent.Controls.Find( name, true )[0]; }

		[Fact]
		public void DraggingToolsWhileCustomizingMovesThemAndRemovesThemWhenDroppedOutside()
		{
			CustomizeDialog dialog = new CustomizeDialog( manager, false );
			manager.EnterCustomizeMode( dialog );

			ToolBase save = standard.Tools["Save"];
			MoveTo( Center( save.UIElement ), () => manager.BeginCustomizeToolDrag( save ) );
			Point beforeNew = standard.Tools["New"].UIElement.Control.PointToScreen( standard.Tools["New"].UIElement.Rect.Location );
			MoveTo( new Point( beforeNew.X + 3, beforeNew.Y + 5 ), manager.OnDragToolMove );
			MoveTo( new Point( beforeNew.X + 4, beforeNew.Y + 5 ), manager.OnDragToolMove );
			Assert.Same( standard.Tools["New"], manager.ToolDragPointInfo.VToolContainingInsertionPoint.Tool );
			manager.OnDragToolEnd();
			Assert.Equal( "Save,New,Open,Edit", Keys( standard.Tools ) );

			ToolBase open = standard.Tools["Open"];
			MoveTo( Center( open.UIElement ), () => manager.BeginCustomizeToolDrag( open ) );
			MoveTo( form.PointToScreen( new Point( 300, 300 ) ), manager.OnDragToolMove );
			MoveTo( form.PointToScreen( new Point( 300, 310 ) ), manager.OnDragToolMove );
			Assert.Null( manager.ToolDragPointInfo.VToolContainingInsertionPoint );
			manager.OnDragToolEnd();
			Assert.Equal( "Save,New,Edit", Keys( standard.Tools ) );
			Assert.Equal( 1, manager.Tools["Open"].SharedProps.ToolInstances.Count );
		}

		[Fact]
		public void DraggingAToolbarFloatsItAndDocksItAtTheEdgeDroppedOn()
		{
			var changes = new System.Collections.Generic.List<string>();
			manager.ToolbarModified += ( s, e ) => changes.Add( e.ChangeType.ToString() );
			ToolbarUIElement element = (ToolbarUIElement)standard.UIElement;
			Point handle = element.Control.PointToScreen( new Point( element.HandleRect.X + 2, element.HandleRect.Y + 5 ) );

			MoveTo( handle, () => manager.OnDragToolbarBegin( standard, new Point( 2, 5 ) ) );
			for ( int y = 60; y <= 200; y += 70 )
				MoveTo( form.PointToScreen( new Point( 200, y ) ), manager.OnDragToolbarMove );
			Assert.Equal( DockedPosition.Floating, standard.DockedPosition );
			FloatingToolbarWindowBase window = Application.OpenForms.OfType<FloatingToolbarWindowBase>().Single();
			Assert.True( window.Visible );

			MoveTo( form.PointToScreen( new Point( 200, 295 ) ), manager.OnDragToolbarMove );
			manager.OnDragToolbarEnd();
			Assert.Equal( DockedPosition.Bottom, standard.DockedPosition );
			Assert.False( window.Visible );
			Assert.Equal( new[] { "StartDrag", "Undocked", "Docked", "EndDrag" }, changes );
		}

		[Fact]
		public void AMenuTornAwayBecomesAFloatingToolbarOfItsTools()
		{
			( (ToolUIElement)standard.Tools["Edit"].UIElement ).ShowDropdown( false );
			PopupMenuControl popup = standard.Tools["Edit"].PopupTool is PopupMenuTool menu ? menu.MenuAgent.PopupControl : null;
			Point strip = popup.PointToScreen( new Point( 20, 4 ) );

			MoveTo( strip, () => manager.BeginTearaway( (PopupMenuTool)standard.Tools["Edit"], popup ) );
			MoveTo( new Point( strip.X + 80, strip.Y + 120 ), manager.OnDragTearawayMove );
			MoveTo( new Point( strip.X + 90, strip.Y + 130 ), manager.OnDragTearawayMove );
			manager.OnDragTearawayEnd();

			UltraToolbar tearaway = manager.Toolbars["Edit"];
			Assert.Equal( ToolbarType.DockableWindow, tearaway.ToolbarType );
			Assert.Equal( DockedPosition.Floating, tearaway.DockedPosition );
			Assert.True( tearaway.Visible );
			Assert.Equal( "Cut,Copy,Paste", Keys( tearaway.Tools ) );
			Assert.Empty( manager.PopupControls );
		}

		[Fact]
		public void TheCustomizeDialogsAddInsertCreateAndConvertTools()
		{
			CustomizeDialog dialog = new CustomizeDialog( manager, false );
			manager.EnterCustomizeMode( dialog );
			dialog.Show();
			Find<TabControl>( dialog, "tabs" ).SelectedIndex = 1;
			Application.DoEvents();

			OnModal<CustomizeDialogAddCommand>( add =>
			{
				ListBox categories = Find<ListBox>( add, "lstCategories" ), commands = Find<ListBox>( add, "lstCommands" );
				categories.SelectedIndex = categories.FindStringExact( "Edit" );
				commands.SelectedIndex = commands.FindStringExact( "Paste" );
				Find<Button>( add, "cmdOK" ).PerformClick();
			} );
			Find<Button>( dialog, "CustomizeDlg_AddCommand" ).PerformClick();
			Assert.Equal( "New,Open,Save,Edit,Paste", Keys( standard.Tools ) );

			OnModal<CustomizeDialogExistingTool>( existing =>
			{
				ListBox tools = Find<ListBox>( existing, "lstExistingTools" );
				tools.SetSelected( tools.FindStringExact( "Cut" ), true );
				tools.SetSelected( tools.FindStringExact( "Copy" ), true );
				Find<Button>( existing, "btnInsert" ).PerformClick();
				existing.Close();
			} );
			Find<Button>( dialog, "CustomizeDlg_InsertExisting" ).PerformClick();
			Assert.Equal( "New,Open,Save,Edit,Paste,Copy,Cut", Keys( standard.Tools ) );

			OnModal<CustomizeDialogNewTool>( create =>
			{
				Find<TextBox>( create, "txtToolCaption" ).Text = "Print";
				Find<Button>( create, "cmdAdd" ).PerformClick();
				create.Close();
			} );
			Find<Button>( dialog, "CustomizeDlg_NewTool" ).PerformClick();
			Assert.IsType<ButtonTool>( manager.Tools["Print"] );
			Assert.Equal( "Print", manager.Tools["Print"].SharedProps.Caption );

			ListBox commandList = Find<ListBox>( dialog, "lstCommands" );
			commandList.SelectedIndex = commandList.FindStringExact( "Cut" );
			OnModal<CustomizeDialogConvertTool>( convert =>
			{
				ComboBox types = Find<ComboBox>( convert, "cboDestinationType" );
				types.SelectedIndex = types.FindStringExact( "PopupMenuTool" );
				Find<Button>( convert, "btnOk" ).PerformClick();
			} );
			Find<Button>( dialog, "CustomizeDlg_ConvertTool" ).PerformClick();
			Assert.IsType<PopupMenuTool>( manager.Tools["Cut"] );
			Assert.IsType<PopupMenuTool>( edit.Tools[0] );
			Assert.Equal( "Cut,Copy,Paste", Keys( edit.Tools ) );
			Assert.Equal( "New,Open,Save,Edit,Paste,Copy,Cut", Keys( standard.Tools ) );
		}

		[Fact]
		public void ImportingFromASavedLayoutAddsTheCheckedToolbarsWithTheirTools()
		{
			string file = Path.GetTempFileName();
			manager.SaveAsXml( file );

			Form other = new Form();
			UltraToolbarsManager target = new UltraToolbarsManager { DockWithinContainer = other };
			target.Tools.Add( new ButtonTool( "New" ) );

			Form wizard = (Form)Activator.CreateInstance( typeof(UltraToolbarsManager).Assembly.GetType( "Infragistics.Win.UltraWinToolbars.Design.ImportToolsDialog" ),
				BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { target }, null );
			wizard.Show();
			Assert.True( (bool)wizard.GetType().GetMethod( "LoadToolInformation", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( wizard, new object[] { file } ) );
			Find<TextBox>( wizard, "txtFilename" ).Text = file;
			wizard.GetType().GetMethod( "VerifyButtons", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( wizard, null );
			Button next = Find<Button>( wizard, "buttonNext" );
			next.PerformClick();
			Find<ListView>( wizard, "lvwToolbars" ).Items[0].Checked = true;
			Application.DoEvents();
			next.PerformClick();
			next.PerformClick();
			Assert.True( Find<ListView>( wizard, "lvwTools" ).Items.Cast<ListViewItem>().Single( i => i.Text == "Save" ).Checked );
			next.PerformClick();

			Assert.Equal( "New,Open,Save,Edit", Keys( target.Toolbars["Standard"].Tools ) );
			Assert.Equal( "Cut,Copy,Paste", Keys( ( (PopupMenuTool)target.Tools["Edit"] ).Tools ) );
			Assert.True( target.Tools["New"].IsRootTool );
			File.Delete( file );
			other.Dispose();
		}
	}

	public class ToolbarsDesignerTests
	{
		[Fact]
		public void InTheDesignerTheToolbarsAreCustomizedInPlaceAndTheMenuDesignerEditsMenus()
		{
			DesignSurface surface = new DesignSurface();
			surface.BeginLoad( typeof(Form) );
			IDesignerHost host = (IDesignerHost)surface.GetService( typeof(IDesignerHost) );
			UltraToolbarsManager manager = (UltraToolbarsManager)host.CreateComponent( typeof(UltraToolbarsManager) );
			UltraToolbar toolbar;
			PopupMenuTool menu;
			ToolbarsManagerTests.Fill( manager, (Form)host.RootComponent, out toolbar, out menu );
			UltraToolbarsManagerDesigner designer = (UltraToolbarsManagerDesigner)host.GetDesigner( manager );

			designer.Verbs[0].Invoke();
			Assert.IsType<InPlaceCustomizer>( manager.CustomizeDialog );
			manager.CustomizeDialog.OnNewCustomizeToolSelected( toolbar.Tools["Open"], Point.Empty );
			Message delete = Message.Create( IntPtr.Zero, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero );
			Application.FilterMessage( ref delete );
			Assert.Equal( "New,Save,Edit", ToolbarsManagerTests.Keys( toolbar.Tools ) );

			using ( Form form = new Form() )
			{
				PopupMenuDesignerControl menuDesigner = new PopupMenuDesignerControl( manager.CustomizeDialog, manager ) { Dock = DockStyle.Fill };
				form.Controls.Add( menuDesigner );
				form.Show();
				ComboBox menus = ToolbarsManagerTests.Find<ComboBox>( menuDesigner, "cboPopupMenus" );
				menus.SelectedIndex = menus.FindStringExact( "Edit" );
				IGListBox available = ToolbarsManagerTests.Find<IGListBox>( menuDesigner, "lstAvailableTools" );
				object[] dragged = { available.Items.Cast<ToolWrapper>().Single( w => w.Tool.Key == "New" ) };
				typeof(Control).GetMethod( "OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( ToolbarsManagerTests.Find<IGListBox>( menuDesigner, "lstMenuTools" ),
					new object[] { new DragEventArgs( new DataObject( dragged ), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy ) } );
				Assert.Equal( "Cut,Copy,Paste,New", ToolbarsManagerTests.Keys( menu.Tools ) );
			}

			designer.Verbs[0].Invoke();
			Assert.False( manager.Customizing );
			surface.Dispose();
		}
	}
}
