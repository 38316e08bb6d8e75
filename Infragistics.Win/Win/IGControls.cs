using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.IGControls
{
	/// <summary>
	/// The button of the Infragistics dialogs.
	/// </summary>
	public class IGButton : Button
	{
	}

	/// <summary>
	/// A list box whose selected items can be dragged out (AutoDragItems) and that marks where dragged items would be
	/// dropped (DrawInsertionMark).
	/// </summary>
	public class IGListBox : ListBox
	{
		private bool autoDragItems;
		private bool drawInsertionMark;
		private int currentInsertionIndex = -1;
		private Point mouseDownPoint = Point.Empty;
		private bool dragOver;

		/// <summary>Returns or sets whether dragging the selected items starts a drag of them (as object[]).</summary>
		[DefaultValue(false)]
		public bool AutoDragItems
		{
			get { return this.autoDragItems; }
			set { this.autoDragItems = value; }
		}

		/// <summary>Returns or sets whether a line marks the insertion point while items are dragged over the list.</summary>
		[DefaultValue(false)]
		public bool DrawInsertionMark
		{
			get { return this.drawInsertionMark; }
			set { this.drawInsertionMark = value; }
		}

		/// <summary>The index the dragged items would be inserted at (-1: after the last item, or no drag).</summary>
		[Browsable(false)]
		public int CurrentInsertionIndex { get { return this.currentInsertionIndex; } }

		/// <summary>
		/// Returns the index an item dropped at the client point goes to: before the item under it, or after it when the
		/// point is in its lower half; -1 after the last item.
		/// </summary>
		public int CalculateInsertionIndex( Point clientPoint )
		{
			for ( int i = Math.Max( 0, this.TopIndex ); i < this.Items.Count; i++ )
			{
				Rectangle rect = this.GetItemRectangle( i );

				if ( clientPoint.Y < rect.Top + rect.Height / 2 )
					return i;

				if ( clientPoint.Y < rect.Bottom )
					return i + 1 < this.Items.Count ? i + 1 : -1;
			}

			return -1;
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );
			this.mouseDownPoint = e.Button == MouseButtons.Left ? e.Location : Point.Empty;
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			if ( !this.autoDragItems || this.mouseDownPoint == Point.Empty || this.SelectedItems.Count == 0 || e.Button != MouseButtons.Left )
				return;

			if ( Math.Abs( e.X - this.mouseDownPoint.X ) <= SystemInformation.DragSize.Width && Math.Abs( e.Y - this.mouseDownPoint.Y ) <= SystemInformation.DragSize.Height )
				return;

			this.mouseDownPoint = Point.Empty;
			object[] items = new object[ this.SelectedItems.Count ];
			this.SelectedItems.CopyTo( items, 0 );
			this.DoDragDrop( items, DragDropEffects.Copy | DragDropEffects.Move );
		}

		protected override void OnDragOver( DragEventArgs e )
		{
			base.OnDragOver( e );
			this.SetInsertionIndex( e.Effect != DragDropEffects.None, this.CalculateInsertionIndex( this.PointToClient( new Point( e.X, e.Y ) ) ) );
		}

		protected override void OnDragLeave( EventArgs e )
		{
			base.OnDragLeave( e );
			this.SetInsertionIndex( false, -1 );
		}

		protected override void OnDragDrop( DragEventArgs e )
		{
			base.OnDragDrop( e );
			this.SetInsertionIndex( false, -1 );
		}

		private void SetInsertionIndex( bool dragOver, int index )
		{
			if ( this.dragOver == dragOver && this.currentInsertionIndex == index )
				return;

			this.dragOver = dragOver;
			this.currentInsertionIndex = index;
			this.Invalidate();
		}

		protected override void OnDrawItem( DrawItemEventArgs e )
		{
			base.OnDrawItem( e );

			// the line above the insertion index, or below the last item when the items go to the end
			if ( this.drawInsertionMark && this.dragOver
				&& ( e.Index == this.currentInsertionIndex || this.currentInsertionIndex < 0 && e.Index == this.Items.Count - 1 ) )
			{
				int y = e.Index == this.currentInsertionIndex ? e.Bounds.Top : e.Bounds.Bottom - 1;

				using ( Pen pen = new Pen( SystemColors.WindowText, 2 ) )
					e.Graphics.DrawLine( pen, e.Bounds.Left, y, e.Bounds.Right, y );
			}
		}
	}
}

namespace Infragistics.Win.Design
{
	/// <summary>
	/// Base of the designers of the Infragistics components.
	/// </summary>
	public class UltraComponentDesigner : ComponentDesigner
	{
		/// <summary>Returns true when the component comes from a base form and may not be changed.</summary>
		public bool IsInheritedReadOnly
		{
			get { return this.InheritanceAttribute != null && this.InheritanceAttribute.InheritanceLevel == InheritanceLevel.InheritedReadOnly; }
		}
	}
}

namespace Infragistics.Shared
{
	/// <summary>
	/// A component that tells the forms designer about its changes.
	/// </summary>
	public interface IUltraComponent
	{
		/// <summary>Returns or sets whether changes are reported to the designer (off while many are made at once).</summary>
		bool DesignerChangeNotificationsEnabled { get; set; }
	}
}
