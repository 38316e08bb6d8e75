using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;
using DataObject = EldaLio.Framework.Templates.DataObject;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The list of the data objects of the BO project of a web project, each with a check box: the wizard
	/// generates the pages of the data objects checked.
	/// </summary>
	public class SelectDataObjectsUI : UserControl
	{
		private CheckedListBox _list;

		public SelectDataObjectsUI(UIProject pProject)
		{
			if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}
			_list = new CheckedListBox();
			_list.Dock = DockStyle.Fill;
			_list.CheckOnClick = true;
			_list.Sorted = true;
			if (pProject.DbProject != null)
			{
				foreach (DataObject dataObject in pProject.DbProject.GetDataObjects())
				{
					_list.Items.Add(dataObject);
				}
			}
			Controls.Add(_list);
		}

		public List<DataObject> GetSelectedDataObjects()
		{
			List<DataObject> result = new List<DataObject>();
			foreach (DataObject dataObject in _list.CheckedItems)
			{
				result.Add(dataObject);
			}
			return result;
		}
	}
}

namespace EldaLio.Templates.AspNet.Themes
{
	/// <summary>
	/// Shows the themes found under a folder (one EldaLioThemeResultUI each); choosing one closes the dialog with OK.
	/// </summary>
	public class EldaLioThemeUI : Form
	{
		private EldaLioThemeResult _selectedThemeResult;

		public EldaLioThemeUI(string pThemeDirectory)
		{
			if (string.IsNullOrEmpty(pThemeDirectory))
			{
				throw new ArgumentNullException("pThemeDirectory");
			}
			Text = "Select a Theme";
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(560, 480);

			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.AutoScroll = true;
			panel.FlowDirection = FlowDirection.TopDown;
			panel.WrapContents = false;
			ThemeResults themes = new ThemeReader().GetThemes(pThemeDirectory);
			if (themes != null)
			{
				foreach (EldaLioThemeResult theme in themes)
				{
					EldaLioThemeResultUI themeUI = new EldaLioThemeResultUI(theme);
					themeUI.Selected += delegate(object sender, ThemeSelectionEventArgs e)
					{
						_selectedThemeResult = e.EldaLioThemeResult;
						DialogResult = DialogResult.OK;
					};
					panel.Controls.Add(themeUI);
				}
			}

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Dock = DockStyle.Bottom;
			CancelButton = cancel;

			Controls.Add(panel);
			Controls.Add(cancel);
		}

		/// <summary>
		/// The theme chosen (null when the dialog was cancelled).
		/// </summary>
		public EldaLioThemeResult SelectedThemeResult
		{
			get { return _selectedThemeResult; }
		}
	}
}

namespace EldaLio.Templates.AspNet.Designer
{
	/// <summary>
	/// Orders the menu groups of the site map: the groups (with the pages of each) in a tree, moved up and down;
	/// OK writes their order into the MenuGroupOrder option.
	/// </summary>
	public class TreeCustomDesigner : Form
	{
		private TreeView _tree;
		private SymbolItemCollection<SiteMapSymbols.MenuGroupOrderItem> _groupOrder;

		public TreeCustomDesigner()
		{
			Text = "Menu Groups Order";
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(400, 420);

			_tree = new TreeView();
			_tree.Dock = DockStyle.Fill;
			_tree.HideSelection = false;

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			buttons.Controls.Add(NewButton("Up", delegate { MoveGroup(-1); }));
			buttons.Controls.Add(NewButton("Down", delegate { MoveGroup(1); }));
			Button ok = NewButton("OK", delegate { SaveOrder(); });
			ok.DialogResult = DialogResult.OK;
			Button cancel = NewButton("Cancel", null);
			cancel.DialogResult = DialogResult.Cancel;
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;

			Controls.Add(_tree);
			Controls.Add(buttons);
		}

		private static Button NewButton(string pText, EventHandler pClick)
		{
			Button button = new Button();
			button.Text = pText;
			if (pClick != null)
			{
				button.Click += pClick;
			}
			return button;
		}

		/// <summary>
		/// Fills the tree: the groups of the items (in the order of pGroupOrder first), each with its items.
		/// </summary>
		public void InitDesigner(List<NavigationItem> pItems, SymbolItemCollection<SiteMapSymbols.MenuGroupOrderItem> pGroupOrder)
		{
			if (pItems == null)
			{
				throw new ArgumentNullException("pItems");
			}
			if (pGroupOrder == null)
			{
				throw new ArgumentNullException("pGroupOrder");
			}
			_groupOrder = pGroupOrder;
			_tree.Nodes.Clear();
			List<SiteMapSymbols.MenuGroupOrderItem> ordered = new List<SiteMapSymbols.MenuGroupOrderItem>(pGroupOrder);
			ordered.Sort(delegate(SiteMapSymbols.MenuGroupOrderItem x, SiteMapSymbols.MenuGroupOrderItem y) { return x.OrderNo.CompareTo(y.OrderNo); });
			foreach (SiteMapSymbols.MenuGroupOrderItem group in ordered)
			{
				GetGroupNode(group.GroupOption);
			}
			foreach (NavigationItem item in pItems)
			{
				if (item.Options.IsIncluded && !string.IsNullOrEmpty(item.Options.Group))
				{
					GetGroupNode(item.Options.Group.Split('/')[0]).Nodes.Add(item.Options.MenuText);
				}
			}
			_tree.ExpandAll();
		}

		private TreeNode GetGroupNode(string pGroup)
		{
			foreach (TreeNode node in _tree.Nodes)
			{
				if (node.Text == pGroup)
				{
					return node;
				}
			}
			return _tree.Nodes.Add(pGroup);
		}

		private void MoveGroup(int pOffset)
		{
			TreeNode node = _tree.SelectedNode;
			if (node == null)
			{
				return;
			}
			while (node.Parent != null)
			{
				node = node.Parent;
			}
			int index = node.Index + pOffset;
			if (index < 0 || index >= _tree.Nodes.Count)
			{
				return;
			}
			_tree.Nodes.Remove(node);
			_tree.Nodes.Insert(index, node);
			_tree.SelectedNode = node;
		}

		private void SaveOrder()
		{
			while (_groupOrder.Count > 0)
			{
				_groupOrder.RemoveAt(0);
			}
			foreach (TreeNode node in _tree.Nodes)
			{
				SiteMapSymbols.MenuGroupOrderItem item = _groupOrder.Add();
				item.GroupOption = node.Text;
				item.OrderNo = node.Index;
			}
		}
	}
}
