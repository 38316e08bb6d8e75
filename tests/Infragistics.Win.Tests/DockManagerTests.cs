using System;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Xunit;

namespace Infragistics.Win.Tests
{
	public class DockManagerTests : IDisposable
	{
		Form form = new Form();
		UltraDockManager manager = new UltraDockManager();
		DockAreaPane left = new DockAreaPane( DockedLocation.DockedLeft, "left" );
		DockableControlPane tree, list, text;

		public DockManagerTests()
		{
			form.ClientSize = new Size( 600, 400 );
			form.Controls.Add( new TextBox { Name = "document", Dock = DockStyle.Fill, Multiline = true } );
			tree = new DockableControlPane( "tree", "Tree", new TreeView { Name = "tree" } );
			list = new DockableControlPane( "list", "List", new ListBox { Name = "list" } );
			text = new DockableControlPane( "text", "Text", new TextBox { Name = "text" } );
			manager.HostControl = form;
			left.Panes.Add( tree );
			left.Panes.Add( list );
			left.Panes.Add( text );
			manager.DockAreas.Add( left );
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
			manager.Dispose();
		}

		static void Mouse( Control control, string method, int x, int y )
		{
			control.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null )
				.Invoke( control, new object[] { new MouseEventArgs( MouseButtons.Left, 1, x, y, 0 ) } );
		}

		[Fact]
		public void DockedPanesShowTheirControlsInADockingAreaAtTheEdge()
		{
			WindowDockingArea area = left.Container;
			Assert.Same( form, area.Parent );
			Assert.Equal( DockStyle.Left, area.Dock );
			Assert.True( area.Visible );
			Assert.Equal( new[] { "tree", "list", "text" }, new[] { tree, list, text }.Select( p => p.Control.Parent == p.Container && p.Container.Parent == area ? p.Key : null ) );
			Assert.Equal( 0, form.Controls["document"].Left - area.Right );
		}

		[Fact]
		public void FloatingAndDockingAgainMovesThePaneBetweenWindowAndEdge()
		{
			list.Float();
			Assert.Equal( DockedState.Floating, list.DockedState );
			FloatingWindowContainer window = (FloatingWindowContainer)list.Container.Parent.Parent;
			Assert.True( window.Visible );
			Assert.Same( left, list.ParentDocked );
			Assert.DoesNotContain( list, left.Panes.Cast<DockablePaneBase>() );

			list.Dock();
			Assert.Equal( DockedState.Docked, list.DockedState );
			Assert.Same( left.Container, list.Container.Parent );
			Assert.False( window.Visible );
		}

		[Fact]
		public void AnUnpinnedPaneHidesBehindATabAndFliesOutWhenActivated()
		{
			tree.Pinned = false;
			list.Pinned = false;
			text.Pinned = false;
			UnpinnedTabArea tabs = (UnpinnedTabArea)list.Container.Parent.Parent.Controls.OfType<UnpinnedTabArea>().Single( t => t.Side == DockedSide.Left );
			Assert.True( tabs.Visible );
			Assert.Equal( new[] { tree, list, text }, tabs.TabGroups.Cast<DockableControlPane>() );
			Assert.False( left.Container.Visible );
			Assert.Same( manager.AutoHideControl, list.Container.Parent );

			list.Activate();
			Assert.Same( list, manager.AutoHideControl.FlyoutPane );
			Assert.True( manager.AutoHideControl.Visible && list.Container.Visible && !tree.Container.Visible );
			Assert.Same( list, manager.ActivePane );

			list.Pinned = true;
			Assert.Null( manager.AutoHideControl.FlyoutPane );
			Assert.Same( left.Container, list.Container.Parent );
			Assert.True( left.Container.Visible );
			Assert.Equal( 2, tabs.TabGroups.Count );
		}

		[Fact]
		public void AnMdiChildPaneGetsItsOwnChildFormWhichClosesThePane()
		{
			form.IsMdiContainer = true;
			text.IsMdiChild = true;
			MdiChildFormBase child = (MdiChildFormBase)text.Container.Parent;
			Assert.Same( form, child.MdiParent );
			Assert.True( child.Visible );

			child.Close();
			Assert.True( text.Closed );
			Assert.False( child.Visible );

			text.Show();
			text.IsMdiChild = false;
			Assert.Same( left.Container, text.Container.Parent );
			Assert.True( child.IsDisposed );
		}

		[Fact]
		public void ClosingTheActivePaneActivatesTheNextVisibleOne()
		{
			list.Activate();
			text.Close();
			Assert.Same( list, manager.ActivePane );
			list.Close();
			Assert.Same( tree, manager.ActivePane );
			Assert.False( list.Container.Visible );
			tree.Close();
			Assert.Null( manager.ActivePane );
			Assert.False( left.Container.Visible );

			tree.Show();
			tree.Activate();
			left.Close();
			Assert.True( tree.IsAncestorClosed );
			Assert.Null( manager.ActivePane );
		}

		[Fact]
		public void TheLayoutIsSavedAndLoadedBackAsBinaryAndXml()
		{
			string file = Path.GetTempFileName();
			File.WriteAllBytes( file, new byte[ 200000 ] );
			manager.WindowStyle = WindowStyle.Office2003;
			manager.CaptionButtonAlignment = CaptionButtonAlignment.Near;
			list.Pinned = false;
			text.Float();
			tree.Close();

			foreach ( bool xml in new[] { false, true } )
			{
				if ( xml )
					manager.SaveAsXML( file );
				else
					manager.SaveAsBinary( file );

				Assert.True( new FileInfo( file ).Length < 100000 );

				manager.WindowStyle = WindowStyle.VC6;
				manager.CaptionButtonAlignment = CaptionButtonAlignment.Far;
				list.Pinned = true;
				text.Dock();
				tree.Show();

				if ( xml )
					manager.LoadFromXML( file );
				else
					manager.LoadFromBinary( file );

				DockableControlPane loadedList = manager.ControlPanes["list"], loadedText = manager.ControlPanes["text"], loadedTree = manager.ControlPanes["tree"];
				Assert.Equal( WindowStyle.Office2003, manager.WindowStyle );
				Assert.Equal( CaptionButtonAlignment.Near, manager.CaptionButtonAlignment );
				Assert.True( loadedList.IsUnpinned && loadedList.Container.Parent == manager.AutoHideControl );
				Assert.Same( form.Controls["list"] ?? loadedList.Control, loadedList.Control );
				Assert.Equal( DockedState.Floating, loadedText.DockedState );
				Assert.True( loadedText.Container.Parent.Parent is FloatingWindowContainer );
				Assert.True( loadedTree.Closed );
				Assert.Equal( 3, manager.ControlPanes.Count );
				list = loadedList; text = loadedText; tree = loadedTree;
			}

			File.Delete( file );
		}

		[Fact]
		public void DraggingACaptionShowsTheDragWindowAndDocksAtTheEdgeDroppedOn()
		{
			manager.DragWindowColor = Color.Red;
			manager.DragWindowOpacity = 0.3;
			DockableWindow window = list.Container;
			Mouse( window, "OnMouseDown", 20, 5 );
			Point inWindow = window.PointToClient( form.PointToScreen( new Point( 300, 395 ) ) );
			Mouse( window, "OnMouseMove", inWindow.X, inWindow.Y );

			Form dragWindow = Application.OpenForms.Cast<Form>().Single( f => f.FormBorderStyle == FormBorderStyle.None );
			Assert.Equal( Color.Red, dragWindow.BackColor );
			Assert.Equal( form.RectangleToScreen( form.ClientRectangle ).Bottom, dragWindow.Bounds.Bottom );

			Mouse( window, "OnMouseUp", inWindow.X, inWindow.Y );
			Assert.Equal( DockedLocation.DockedBottom, list.DockAreaPane.DockedLocation );
			Assert.Equal( DockStyle.Bottom, list.DockAreaPane.Container.Dock );
			Assert.True( dragWindow.IsDisposed );
		}

		[Fact]
		public void DraggingAFloatingPaneMovesItsWindowWhereTheDragWindowShowedIt()
		{
			list.Float();
			DockableWindow window = list.Container;
			window.FindForm().Location = form.PointToScreen( new Point( 400, 100 ) );
			Mouse( window, "OnMouseDown", 20, 5 );
			Point inForm = window.PointToClient( form.PointToScreen( new Point( 300, 200 ) ) );
			Mouse( window, "OnMouseMove", inForm.X, inForm.Y );

			// Mono gives a mouse up left of the window the y -1
			Mouse( window, "OnMouseUp", inForm.X, -1 );
			Assert.Equal( DockedState.Floating, list.DockedState );
			Assert.Equal( form.PointToScreen( new Point( 280, 190 ) ), window.FindForm().Location );
		}

		[Fact]
		public void TheCaptionIsDrawnInTheStyleAndAlignmentSet()
		{
			DockableWindow window = list.Container;
			Func<string> captionRow = () =>
			{
				using ( Bitmap bitmap = new Bitmap( window.Width, window.Height ) )
				{
					window.DrawToBitmap( bitmap, new Rectangle( Point.Empty, bitmap.Size ) );
					return string.Join( ",", Enumerable.Range( 0, bitmap.Width ).Select( x => bitmap.GetPixel( x, 9 ).ToArgb() ) );
				}
			};
			string row = captionRow();
			manager.WindowStyle = WindowStyle.Office2003;
			Assert.NotEqual( row, row = captionRow() );
			manager.CaptionButtonAlignment = CaptionButtonAlignment.Near;
			Assert.NotEqual( row, row = captionRow() );
			manager.CaptionButtonStyle = UIElementButtonStyle.Button;
			Assert.NotEqual( row, captionRow() );
		}

		[Serializable]
		public class Saved { public int Value = 7; }

		class OldAssemblyNames : SerializationBinder
		{
			public override void BindToName( Type type, out string assemblyName, out string typeName )
			{
				assemblyName = type == typeof(UnpinnedTabAreaInfo) ? "Infragistics.Win.UltraWinExplorerBar.v4.3, Version=4.3.20043.27, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb" : null;
				typeName = null;
			}

			public override Type BindToType( string assemblyName, string typeName ) { return null; }
		}

		[Fact]
		public void TheExplorerBarBinderReadsLayoutsSavedUnderAnOldAssemblyName()
		{
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter { Binder = new OldAssemblyNames() }.Serialize( stream, new object[] { new UnpinnedTabAreaInfo( DockedSide.Top, new[] { "a" } ), new Saved() } );

			stream.Position = 0;
			Assert.ThrowsAny<Exception>( () => new BinaryFormatter().Deserialize( stream ) );

			stream.Position = 0;
			object[] read = (object[])new BinaryFormatter { Binder = new Infragistics.Win.UltraWinExplorerBar.Serialization.Binder() }.Deserialize( stream );
			Assert.Equal( DockedSide.Top, ( (UnpinnedTabAreaInfo)read[0] ).TabAreaSide );
			Assert.Equal( 7, ( (Saved)read[1] ).Value );
		}
	}
}
