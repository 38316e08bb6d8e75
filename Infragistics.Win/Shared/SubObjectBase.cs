using System;
using System.ComponentModel;

namespace Infragistics.Shared
{
	/// <summary>
	/// The interface the licensed Infragistics components declare. No licence check is tied to it.
	/// </summary>
	public interface IUltraLicensedComponent
	{
	}

	/// <summary>
	/// Delegate for the notification a sub-object sends when one of its properties (or one of its own sub-objects') changes.
	/// </summary>
	public delegate void SubObjectPropChangeEventHandler( PropChangeInfo propChange );

	/// <summary>
	/// Describes a property change: the object it came from, the property and the change that set it off.
	/// </summary>
	public class PropChangeInfo
	{
		private object source;
		private Enum propId;
		private PropChangeInfo trigger;

		public PropChangeInfo( object source, Enum propId, PropChangeInfo trigger )
		{
			this.source = source;
			this.propId = propId;
			this.trigger = trigger;
		}

		/// <summary>The object whose property changed.</summary>
		public object Source { get { return this.source; } }

		/// <summary>The id of the property that changed.</summary>
		public Enum PropId { get { return this.propId; } }

		/// <summary>The change of a sub-object that caused this one, or null.</summary>
		public PropChangeInfo Trigger { get { return this.trigger; } }

		/// <summary>
		/// Returns the change in the trigger chain that came from <paramref name="source"/>; with null, the original change.
		/// </summary>
		public PropChangeInfo FindTrigger( object source )
		{
			for ( PropChangeInfo info = this; info != null; info = info.trigger )
			{
				if ( source == null ? info.trigger == null : info.source == source )
					return info;
			}

			return null;
		}
	}

	/// <summary>
	/// Base of the objects that hang below a component and report their property changes to it.
	/// </summary>
	[Serializable]
	public abstract class SubObjectBase : IDisposable
	{
		[NonSerialized]
		private bool disposed;

		/// <summary>
		/// Fired when a property of this object or of one of its sub-objects changes.
		/// </summary>
		[field: NonSerialized]
		public event SubObjectPropChangeEventHandler SubObjectPropChanged;

		/// <summary>Returns true once the object has been disposed.</summary>
		[Browsable(false)]
		public bool Disposed { get { return this.disposed; } }

		/// <summary>
		/// Tells the listeners that a property changed.
		/// </summary>
		protected internal void NotifyPropChange( Enum propId, PropChangeInfo trigger )
		{
			SubObjectPropChangeEventHandler handler = this.SubObjectPropChanged;

			if ( handler != null )
				handler( new PropChangeInfo( this, propId, trigger ) );
		}

		/// <summary>
		/// Tells the listeners that a property changed.
		/// </summary>
		protected internal void NotifyPropChange( Enum propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// Handler that passes a sub-object's change on to this object's listeners.
		/// </summary>
		protected void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( propChange.PropId, propChange );
		}

		/// <summary>Releases the object.</summary>
		public void Dispose()
		{
			if ( this.disposed )
				return;

			this.OnDispose();
			this.disposed = true;
			this.SubObjectPropChanged = null;
		}

		/// <summary>Called once when the object is disposed.</summary>
		protected virtual void OnDispose()
		{
		}
	}
}
