// Stand-in for ActiproSoftware UIStudio's document window: a tab page of the work bench that hosts a designer and
// tells when it is activated. Written from the callers; not Actipro's code.
using System;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Dock
{
	public class TabbedMdiWindowEventArgs : EventArgs
	{
	}

	public delegate void TabbedMdiWindowEventHandler(object sender, TabbedMdiWindowEventArgs e);

	/// <summary>
	/// A document tab: raises Activated when its tab is selected.
	/// </summary>
	public class DocumentWindow : TabPage
	{
		public DocumentWindow(string pTitle)
		{
			Text = pTitle;
		}

		public event TabbedMdiWindowEventHandler Activated;

		public void Activate()
		{
			TabControl tabs = Parent as TabControl;
			if (tabs != null)
			{
				tabs.SelectedTab = this;
			}
			if (Activated != null)
			{
				Activated(this, new TabbedMdiWindowEventArgs());
			}
		}
	}
}
