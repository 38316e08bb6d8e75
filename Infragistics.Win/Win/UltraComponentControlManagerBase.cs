using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Infragistics.Shared;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo( "Infragistics.Win.Tests" )]

namespace Infragistics.Win
{
	/// <summary>
	/// How translucent drawing is used by a component.
	/// </summary>
	public enum AlphaBlendMode
	{
		/// <summary>Translucency is used where the system supports it.</summary>
		Optimized,
		/// <summary>Everything is drawn opaque.</summary>
		Disabled,
	}

	/// <summary>
	/// Base of the non-visual components that create and manage controls on a host (dock manager, toolbars manager).
	/// </summary>
	public abstract class UltraComponentControlManagerBase : Component
	{
		#region Member Variables

		private bool visible = true;
		private bool enabled = true;
		private int updateCount;
		private bool supportThemes = true;
		private AlphaBlendMode alphaBlendMode = AlphaBlendMode.Optimized;
		private bool flatMode;
		private Cursor cursor;

		#endregion //Member Variables

		/// <summary>
		/// Fired when a property of the component changes.
		/// </summary>
		public event SubObjectPropChangeEventHandler PropertyChanged;

		#region Properties

		/// <summary>
		/// Returns or sets whether the controls managed by the component are visible.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if ( this.visible == value )
					return;

				this.visible = value;
				this.ChangeControlsVisibleState();
			}
		}

		/// <summary>
		/// Returns or sets whether the controls managed by the component are enabled.
		/// </summary>
		[DefaultValue(true)]
		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if ( this.enabled == value )
					return;

				this.enabled = value;
				this.ChangeControlsEnabledState();
			}
		}

		/// <summary>
		/// Returns or sets whether the elements are drawn with the system theme where one is available.
		/// </summary>
		[DefaultValue(true)]
		public bool SupportThemes
		{
			get { return this.supportThemes; }
			set
			{
				if ( this.supportThemes == value )
					return;

				this.supportThemes = value;
				this.DirtyChildElements();
			}
		}

		/// <summary>
		/// Returns or sets how translucency is used.
		/// </summary>
		[DefaultValue(AlphaBlendMode.Optimized)]
		public AlphaBlendMode AlphaBlendMode
		{
			get { return this.alphaBlendMode; }
			set { this.alphaBlendMode = value; }
		}

		/// <summary>
		/// Returns or sets whether the elements are drawn flat (buttons without 3D borders).
		/// </summary>
		[DefaultValue(false)]
		public bool FlatMode
		{
			get { return this.flatMode; }
			set
			{
				if ( this.flatMode == value )
					return;

				this.flatMode = value;
				this.DirtyChildElements();
			}
		}

		/// <summary>
		/// Returns or sets the cursor shown over the managed controls; null for their own.
		/// </summary>
		[DefaultValue(null)]
		public Cursor Cursor
		{
			get { return this.cursor; }
			set { this.cursor = value; }
		}

		/// <summary>
		/// Returns true between BeginUpdate and the matching EndUpdate.
		/// </summary>
		[Browsable(false)]
		public bool IsUpdating
		{
			get { return this.updateCount > 0; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Holds back painting of the managed controls until EndUpdate.
		/// </summary>
		public void BeginUpdate()
		{
			this.updateCount++;
		}

		/// <summary>
		/// Ends a BeginUpdate; the last one repaints the managed controls.
		/// </summary>
		public void EndUpdate()
		{
			if ( this.updateCount > 0 && --this.updateCount == 0 )
				this.InvalidateControls();
		}

		/// <summary>
		/// Raises PropertyChanged for a property of the component.
		/// </summary>
		protected void NotifyPropChange( Enum propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// Raises PropertyChanged for a property of the component, set off by a sub-object's change.
		/// </summary>
		protected void NotifyPropChange( Enum propId, PropChangeInfo trigger )
		{
			SubObjectPropChangeEventHandler handler = this.PropertyChanged;

			if ( handler != null )
				handler( new PropChangeInfo( this, propId, trigger ) );
		}

		/// <summary>
		/// Tells the forms designer, when there is one and the component has not turned that off, that the component
		/// changed so that it is saved again.
		/// </summary>
		protected void NotifyDesignEnvironmentOfChange()
		{
			if ( this is IUltraComponent && !( (IUltraComponent)this ).DesignerChangeNotificationsEnabled )
				return;

			IComponentChangeService changeService = this.GetService( typeof(IComponentChangeService) ) as IComponentChangeService;

			if ( changeService != null )
				changeService.OnComponentChanged( this, null, null, null );
		}

		/// <summary>
		/// Returns true when the component comes from a base form in the designer.
		/// </summary>
		protected bool IsInheritedDesignComponent( IComponent component )
		{
			if ( component == null || component.Site == null || !component.Site.DesignMode )
				return false;

			InheritanceAttribute inheritance = (InheritanceAttribute)TypeDescriptor.GetAttributes( component )[ typeof(InheritanceAttribute) ];

			return inheritance != null && inheritance.InheritanceLevel != InheritanceLevel.NotInherited;
		}

		/// <summary>
		/// Moves a control to another parent.
		/// </summary>
		protected void ReparentControl( Control control, Control parent )
		{
			if ( control != null && control.Parent != parent )
				control.Parent = parent;
		}

		/// <summary>
		/// Takes a managed control off its parent and disposes it.
		/// </summary>
		protected void DestroyControl( Control control )
		{
			if ( control == null || control.IsDisposed )
				return;

			control.Parent = null;
			control.Dispose();
		}

		/// <summary>Shows or hides the managed controls after Visible changed.</summary>
		protected abstract void ChangeControlsVisibleState();

		/// <summary>Enables or disables the managed controls after Enabled changed.</summary>
		protected abstract void ChangeControlsEnabledState();

		/// <summary>Makes the managed controls rebuild their elements.</summary>
		protected abstract void DirtyChildElements();

		/// <summary>Repaints the managed controls.</summary>
		protected abstract void InvalidateControls();

		#endregion //Methods
	}
}
