// DevExpress.LookAndFeel as TreeList uses it: a look-and-feel with a style that children inherit from a parent.
using System;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel {
	public enum LookAndFeelStyle { Flat, Style3D }

	public interface ISupportLookAndFeel {
		bool IgnoreChildren { get; }
	}

	public class UserLookAndFeel : IDisposable {
		LookAndFeelStyle style = LookAndFeelStyle.Style3D;
		bool useDefault = true;
		UserLookAndFeel parentLookAndFeel;
		public event EventHandler StyleChanged;
		// The style set here, or while none is set, the parent's.
		public LookAndFeelStyle ActiveStyle {
			get { return useDefault && ParentLookAndFeel != null ? ParentLookAndFeel.ActiveStyle : style; }
		}
		public LookAndFeelStyle Style {
			get { return style; }
			set {
				style = value;
				useDefault = false;
				OnStyleChanged(this, EventArgs.Empty);
			}
		}
		public UserLookAndFeel ParentLookAndFeel {
			get { return parentLookAndFeel; }
			set {
				if(parentLookAndFeel == value) return;
				if(parentLookAndFeel != null) parentLookAndFeel.StyleChanged -= new EventHandler(OnStyleChanged);
				parentLookAndFeel = value;
				if(parentLookAndFeel != null) parentLookAndFeel.StyleChanged += new EventHandler(OnStyleChanged);
				OnStyleChanged(this, EventArgs.Empty);
			}
		}
		public bool ShouldSerialize() {
			return !useDefault;
		}
		protected virtual void OnStyleChanged(object sender, EventArgs e) {
			if(StyleChanged != null) StyleChanged(this, EventArgs.Empty);
		}
		public virtual void Dispose() {
			ParentLookAndFeel = null;
			StyleChanged = null;
		}
	}
}

namespace DevExpress.LookAndFeel.Helpers {
	// The look-and-feel of a control: a change repaints it.
	public class ControlUserLookAndFeel : UserLookAndFeel {
		Control owner;
		public ControlUserLookAndFeel(Control owner) {
			this.owner = owner;
		}
		protected override void OnStyleChanged(object sender, EventArgs e) {
			base.OnStyleChanged(sender, e);
			owner.Invalidate();
		}
	}
	// The look-and-feel handed to the elements a control embeds (scroll bars, editors).
	public class EmbeddedLookAndFeel : UserLookAndFeel { }
}
