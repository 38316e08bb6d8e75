// The XtraEditors base of TreeList: the editor container it derives from, the in-place text editor, the helper
// that shows and hides that editor, repository items, scroll bars and error info. Written from TreeList's callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors {
	// A control that hosts in-place editors; between BeginInit and EndInit it is loading.
	public class EditorContainer : Control, ISupportInitialize {
		EditorContainerHelper editorHelper;
		int lockInit;
		public EditorContainer() {
			editorHelper = CreateHelper();
		}
		protected virtual EditorContainerHelper CreateHelper() {
			return new EditorContainerHelper(this);
		}
		protected internal EditorContainerHelper EditorHelper { get { return editorHelper; } }
		protected internal bool IsLoading { get { return lockInit != 0; } }
		public virtual void BeginInit() {
			lockInit++;
		}
		public virtual void EndInit() {
			if(--lockInit == 0) OnEndInit();
		}
		protected virtual void OnEndInit() { }
	}

	// The in-place editor: a text box whose EditValue keeps its type until the user types.
	public class BaseEdit : TextBox {
		object editValue;
		bool isModified;
		int lockText;
		public event ChangingEventHandler EditValueChanging;
		public event EventHandler Modified;
		public BaseEdit() {
			BorderStyle = System.Windows.Forms.BorderStyle.None;
			AutoSize = false;
		}
		public object EditValue {
			get { return editValue; }
			set { SetEditValue(value, true); }
		}
		public bool IsModified {
			get { return isModified; }
			set { isModified = value; }
		}
		public bool EditorContainsFocus { get { return ContainsFocus; } }
		static string GetText(object value) {
			return value == null || value is DBNull ? string.Empty : value.ToString();
		}
		void SetEditValue(object value, bool updateText) {
			if(object.Equals(editValue, value)) return;
			ChangingEventArgs e = new ChangingEventArgs(editValue, value);
			if(EditValueChanging != null) EditValueChanging(this, e);
			if(!e.Cancel) editValue = value;
			if(updateText || e.Cancel) {
				lockText++;
				Text = GetText(editValue);
				lockText--;
			}
			if(e.Cancel) return;
			isModified = true;
			if(Modified != null) Modified(this, EventArgs.Empty);
		}
		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			if(lockText == 0) SetEditValue(Text, false);
		}
	}

	public class VScrollBar : System.Windows.Forms.VScrollBar {
		UserLookAndFeel lookAndFeel = new UserLookAndFeel();
		public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
	}
	public class HScrollBar : System.Windows.Forms.HScrollBar {
		UserLookAndFeel lookAndFeel = new UserLookAndFeel();
		public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
	}
}

namespace DevExpress.XtraEditors.Container {
	using DevExpress.XtraEditors.Repository;

	public class UpdateEditorInfoArgs : EventArgs {
		bool readOnly;
		Rectangle bounds;
		AppearanceObject appearance;
		object editValue;
		UserLookAndFeel lookAndFeel;
		string errorIconText;
		public UpdateEditorInfoArgs(bool readOnly, Rectangle bounds, AppearanceObject appearance, object editValue,
			UserLookAndFeel lookAndFeel, string errorIconText) {
			this.readOnly = readOnly;
			this.bounds = bounds;
			this.appearance = appearance;
			this.editValue = editValue;
			this.lookAndFeel = lookAndFeel;
			this.errorIconText = errorIconText;
		}
		public bool ReadOnly { get { return readOnly; } }
		public Rectangle Bounds { get { return bounds; } }
		public AppearanceObject Appearance { get { return appearance; } }
		public object EditValue { get { return editValue; } }
		public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
		public string ErrorIconText { get { return errorIconText; } }
	}

	// Creates, places, focuses and removes the active in-place editor of a container.
	public class EditorContainerHelper {
		EditorContainer owner;
		BaseEdit activeEditor;
		int internalFocusLock;
		public EditorContainerHelper(EditorContainer owner) {
			this.owner = owner;
		}
		public EditorContainer Owner { get { return owner; } }
		public BaseEdit ActiveEditor { get { return activeEditor; } }
		// Not zero while the helper itself moves the focus.
		public int InternalFocusLock { get { return internalFocusLock; } }
		public virtual void ActivateEditor(RepositoryItem item, UpdateEditorInfoArgs args) {
			BaseEdit editor = item.CreateEditor();
			editor.Bounds = args.Bounds;
			editor.ReadOnly = args.ReadOnly;
			if(!args.Appearance.BackColor.IsEmpty) editor.BackColor = args.Appearance.BackColor;
			if(!args.Appearance.ForeColor.IsEmpty) editor.ForeColor = args.Appearance.ForeColor;
			if(args.Appearance.Font != null) editor.Font = args.Appearance.Font;
			HorzAlignment align = args.Appearance.HAlignment;
			editor.TextAlign = align == HorzAlignment.Far ? HorizontalAlignment.Right :
				align == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
			editor.EditValue = args.EditValue;
			editor.IsModified = false;
			activeEditor = editor;
			SubscribeEditor(editor, true);
			internalFocusLock++;
			try {
				owner.Controls.Add(editor);
				editor.Focus();
				editor.SelectAll();
			}
			finally {
				internalFocusLock--;
			}
		}
		public virtual void DeactivateEditor(bool setFocus) {
			BaseEdit editor = activeEditor;
			if(editor == null) return;
			SubscribeEditor(editor, false);
			activeEditor = null;
			internalFocusLock++;
			try {
				if(setFocus) owner.Focus();
				owner.Controls.Remove(editor);
				editor.Dispose();
			}
			finally {
				internalFocusLock--;
			}
		}
		protected virtual void SubscribeEditor(BaseEdit editor, bool subscribe) { }
		// No validation rule is set on the editors here: an active editor's value is valid.
		public virtual bool ValidateEditor() {
			return ActiveEditor != null;
		}
		public virtual void OnInvalidValueException(Exception exception, object value) {
			MessageBox.Show(owner, exception.Message, "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}

namespace DevExpress.XtraEditors.Repository {
	// The settings of an in-place editor kind; it creates the editor.
	public class RepositoryItem {
		AppearanceObject appearance = new AppearanceObject();
		bool readOnly;
		public AppearanceObject Appearance { get { return appearance; } }
		public bool ReadOnly {
			get { return readOnly; }
			set { readOnly = value; }
		}
		public virtual BaseEdit CreateEditor() {
			return new BaseEdit();
		}
	}
}

namespace DevExpress.XtraEditors.ViewInfo {
	// What a cell shows: its value, as text, and an error.
	public class BaseEditViewInfo {
		object editValue;
		string errorIconText = string.Empty;
		public object EditValue {
			get { return editValue; }
			set { editValue = value; }
		}
		public string DisplayText { get { return editValue == null || editValue is DBNull ? string.Empty : editValue.ToString(); } }
		public string ErrorIconText {
			get { return errorIconText; }
			set { errorIconText = value; }
		}
	}
}

namespace DevExpress.XtraEditors.Controls {
	public enum BorderStyles { Default }

	public class ChangingEventArgs : CancelEventArgs {
		object oldValue, newValue;
		public ChangingEventArgs(object oldValue, object newValue) {
			this.oldValue = oldValue;
			this.newValue = newValue;
		}
		public object OldValue { get { return oldValue; } }
		public object NewValue { get { return newValue; } }
	}
	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

	public class EditorValueException : Exception {
		public EditorValueException(Exception innerException, string message) : base(message, innerException) { }
	}

	public enum ExceptionMode { DisplayError, NoAction }
	public class InvalidValueExceptionEventArgs : EventArgs {
		Exception exception;
		object value;
		ExceptionMode exceptionMode = ExceptionMode.DisplayError;
		public InvalidValueExceptionEventArgs(Exception exception, object value) {
			this.exception = exception;
			this.value = value;
		}
		public Exception Exception { get { return exception; } }
		public object Value { get { return value; } }
		public ExceptionMode ExceptionMode {
			get { return exceptionMode; }
			set { exceptionMode = value; }
		}
	}
	public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
}

namespace DevExpress.XtraEditors.Scrolling { }

namespace DevExpress.XtraEditors.DXErrorProvider {
	// Errors of a control's values, by key.
	public class ErrorInfo : Hashtable {
		public event EventHandler Changed;
		public void ClearErrors() {
			if(Count == 0) return;
			Clear();
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
	}
}
