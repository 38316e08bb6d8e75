using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraTreeList;

namespace TreeListExample {
	// A form with a TreeList over a small self-referencing table of departments: the tree comes from ID / ParentID.
	// Click a header to sort, the +/- boxes (or + and -) to expand, a focused cell (or F2) to edit; Enter posts.
	class MainForm : Form {
		TreeList _treeList = new TreeList();
		DataTable _table = new DataTable("Departments");
		Label _status = new Label();

		public MainForm() {
			Text = "TreeList example";
			ClientSize = new Size(560, 340);
			_table.Columns.Add("ID", typeof(int));
			_table.Columns.Add("ParentID", typeof(int));
			_table.Columns.Add("Department", typeof(string));
			_table.Columns.Add("Budget", typeof(decimal));
			_table.Columns.Add("Location", typeof(string));
			AddRow(1, null, "Corporate Headquarters", 1000000m, "Monterey");
			AddRow(2, 1, "Sales and Marketing", 2000000m, "San Francisco");
			AddRow(3, 2, "Field Office: Canada", 500000m, "Toronto");
			AddRow(4, 2, "Field Office: East Coast", 500000m, "Boston");
			AddRow(5, 1, "Engineering", 1100000m, "Monterey");
			AddRow(6, 5, "Software Products Div.", 1200000m, "Monterey");
			AddRow(7, 6, "Quality Assurance", 300000m, "Monterey");
			AddRow(8, 6, "Customer Support", 380000m, "Monterey");
			AddRow(9, 5, "Consumer Electronics Div.", 1150000m, "Burlington, VT");
			AddRow(10, 1, "Finance", 400000m, "Monterey");

			_treeList.Dock = DockStyle.Fill;
			_treeList.DataSource = _table;
			_treeList.FocusedNodeChanged += delegate { ShowFocused(); };
			_treeList.CellValueChanged += delegate(object sender, CellValueChangedEventArgs e) {
				_status.Text = string.Format("Posted {0} = {1}", e.Column.FieldName, e.Value);
			};

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			AddButton(buttons, "Expand all", delegate { ExpandAll(_treeList.Nodes); });
			AddButton(buttons, "Columns...", delegate { _treeList.ColumnsCustomization(); });
			AddButton(buttons, "About", delegate { TreeList.About(); });
			_status.AutoSize = true;
			_status.Margin = new Padding(8, 8, 0, 0);
			buttons.Controls.Add(_status);
			Controls.Add(_treeList);
			Controls.Add(buttons);
			Load += delegate {
				ExpandAll(_treeList.Nodes);
				_treeList.Columns["Budget"].SortOrder = ColumnSortOrder.Descending;
				_treeList.FocusedNode = _treeList.Nodes[0].Nodes[0];
				ShowFocused();
			};
		}
		void AddRow(int pId, object pParentId, string pName, decimal pBudget, string pLocation) {
			_table.Rows.Add(pId, pParentId ?? DBNull.Value, pName, pBudget, pLocation);
		}
		static void AddButton(Control pParent, string pText, EventHandler pClick) {
			Button button = new Button();
			button.Text = pText;
			button.AutoSize = true;
			button.Click += pClick;
			pParent.Controls.Add(button);
		}
		static void ExpandAll(DevExpress.XtraTreeList.Nodes.TreeListNodes pNodes) {
			foreach(DevExpress.XtraTreeList.Nodes.TreeListNode node in pNodes) {
				node.Expanded = true;
				ExpandAll(node.Nodes);
			}
		}
		void ShowFocused() {
			if(_treeList.FocusedNode != null) _status.Text = "Focused: " + _treeList.FocusedNode.GetValue("Department");
		}

		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
