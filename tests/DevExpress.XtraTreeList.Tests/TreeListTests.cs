using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace DevExpress.XtraTreeList.Tests
{
	// Each test shows a form with a TreeList bound to a self-referencing table (under xvfb-run).
	public class TreeListTests : IDisposable
	{
		// Sends keys and mouse clicks the way the control receives them.
		class InputTreeList : TreeList
		{
			public void Key(Keys pKey) { OnKeyDown(new KeyEventArgs(pKey)); }
			public void Click(Point pPoint)
			{
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, pPoint.X, pPoint.Y, 0);
				OnMouseDown(e);
				OnMouseUp(e);
			}
			public void ClickHeader(string pFieldName)
			{
				Rectangle bounds = ViewInfo.ColumnsInfo[Columns[pFieldName]].Bounds;
				Click(new Point(bounds.X + 5, bounds.Y + 5));
			}
		}

		Form _form = new Form();
		InputTreeList _tree = new InputTreeList();
		DataTable _table = new DataTable();

		public TreeListTests()
		{
			_table.Columns.Add("ID", typeof(int));
			_table.Columns.Add("ParentID", typeof(int));
			_table.Columns.Add("Name", typeof(string));
			_table.Columns.Add("Budget", typeof(decimal));
			_table.Rows.Add(1, DBNull.Value, "Head office", 10m);
			_table.Rows.Add(2, 1, "Sales", 30m);
			_table.Rows.Add(3, 2, "Canada", 5m);
			_table.Rows.Add(4, 1, "Engineering", 20m);
			_table.Rows.Add(5, 99, "Orphan", 1m);
			_tree.SetBounds(0, 0, 300, 200);
			_form.ClientSize = new Size(300, 200);
			_form.Controls.Add(_tree);
		}

		void Show(object pDataSource)
		{
			_tree.DataSource = pDataSource;
			_form.Show();
			Application.DoEvents();
		}

		string Name(TreeListNode pNode) { return (string)pNode.GetValue("Name"); }

		public void Dispose()
		{
			_form.Dispose();
		}

		[Fact]
		public void TableBecomesTreeByKeyParentAndRootValue()
		{
			Show(_table);

			Assert.Equal(new[] { "Head office", "Orphan" }, _tree.Nodes.Cast<TreeListNode>().Select(Name));
			TreeListNode head = _tree.Nodes[0];
			Assert.Equal(new[] { "Sales", "Engineering" }, head.Nodes.Cast<TreeListNode>().Select(Name));
			Assert.Equal("Canada", Name(head.Nodes[0].Nodes[0]));
			Assert.Equal(2, head.Nodes[0].Nodes[0].Level);
			Assert.Equal(5, _tree.AllNodesCount);
			Assert.Equal(2, _tree.VisibleNodesCount);
			Assert.Equal(new[] { "Name", "Budget" }, _tree.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Select(c => c.FieldName));

			// A row added to the table joins its parent; expanded nodes stay expanded.
			head.Expanded = true;
			_table.Rows.Add(6, 4, "Robots", 3m);
			Assert.True(_tree.Nodes[0].Expanded);
			Assert.Equal("Robots", Name(_tree.Nodes[0].Nodes[1].Nodes[0]));

			// Rows whose parent is RootValue are roots, even when a row has that key.
			_tree.RootValue = 1;
			_tree.KeyFieldName = "ID";
			_tree.ParentFieldName = "Budget";
			_tree.ParentFieldName = "ParentID";
			Assert.Equal(new[] { "Head office", "Sales", "Engineering", "Orphan" }, _tree.Nodes.Cast<TreeListNode>().Select(Name));
		}

		[Fact]
		public void FocusMovesWithKeysExpandingAndCollapsing()
		{
			Show(_table);
			CurrencyManager manager = (CurrencyManager)_form.BindingContext[_table];
			Assert.Equal("Head office", Name(_tree.FocusedNode));

			_tree.Key(Keys.Down);
			Assert.Equal("Orphan", Name(_tree.FocusedNode));
			Assert.Equal(4, manager.Position);

			_tree.Nodes[0].Expanded = true;
			Assert.Equal(4, _tree.VisibleNodesCount);
			Assert.Equal("Orphan", Name(_tree.FocusedNode));
			_tree.Key(Keys.Up);
			Assert.Equal("Engineering", Name(_tree.FocusedNode));

			// Focusing a hidden node expands its parents; collapsing them moves the focus up to the collapsed node.
			_tree.FocusedNode = _tree.Nodes[0].Nodes[0].Nodes[0];
			Assert.True(_tree.Nodes[0].Nodes[0].Expanded);
			Assert.Equal(2, manager.Position);
			_tree.Nodes[0].Expanded = false;
			Assert.Equal("Head office", Name(_tree.FocusedNode));
			Assert.Equal(2, _tree.VisibleNodesCount);

			// The data's position moves the focus too; the button of a node toggles it.
			manager.Position = 3;
			Assert.Equal("Engineering", Name(_tree.FocusedNode));
			Application.DoEvents();
			_tree.Nodes[0].Nodes[0].Expanded = false;
			Rectangle button = ((DevExpress.XtraTreeList.ViewInfo.RowInfo)_tree.ViewInfo.RowsInfo.Rows[1]).ButtonBounds;
			_tree.Click(new Point(button.X + 4, button.Y + 4));
			Assert.True(_tree.Nodes[0].Nodes[0].Expanded);
			Assert.Equal("Sales", Name(_tree.FocusedNode));
		}

		[Fact]
		public void HeaderClickSortsEachLevel()
		{
			Show(_table);
			_tree.Nodes[0].Expanded = true;
			_tree.FocusedNode = _tree.Nodes[0].Nodes[1];

			_tree.ClickHeader("Name");
			Assert.Equal(ColumnSortOrder.Ascending, _tree.Columns["Name"].SortOrder);
			Assert.Equal(new[] { "Engineering", "Sales" }, _tree.Nodes[0].Nodes.Cast<TreeListNode>().Select(Name));
			Assert.Equal("Engineering", Name(_tree.FocusedNode));
			Assert.Equal(1, _tree.ViewInfo.RowsInfo.Rows.IndexOf(_tree.ViewInfo.RowsInfo.Rows.Cast<DevExpress.XtraTreeList.ViewInfo.RowInfo>().First(r => r.Node == _tree.FocusedNode)));

			_tree.ClickHeader("Budget");
			_tree.ClickHeader("Budget");
			Assert.Equal(ColumnSortOrder.None, _tree.Columns["Name"].SortOrder);
			Assert.Equal(ColumnSortOrder.Descending, _tree.Columns["Budget"].SortOrder);
			Assert.Equal(new[] { "Head office", "Orphan" }, _tree.Nodes.Cast<TreeListNode>().Select(Name));
			Assert.Equal(new[] { "Sales", "Engineering" }, _tree.Nodes[0].Nodes.Cast<TreeListNode>().Select(Name));

			_tree.Columns["Budget"].SortOrder = ColumnSortOrder.None;
			Assert.Equal(new[] { "Sales", "Engineering" }, _tree.Nodes[0].Nodes.Cast<TreeListNode>().Select(Name));
			Assert.Equal(0, _tree.SortedColumnCount);
		}

		[Fact]
		public void EditorPostsToTheTableAndRejectsInvalidValues()
		{
			Show(_table);
			_tree.Nodes[0].Expanded = true;
			_tree.FocusedNode = _tree.Nodes[0].Nodes[1];
			_tree.FocusedColumn = _tree.Columns["Budget"];
			CellValueChangedEventArgs changed = null;
			_tree.CellValueChanged += delegate(object sender, CellValueChangedEventArgs e) { changed = e; };

			_tree.Key(Keys.F2);
			Assert.NotNull(_tree.ActiveEditor);
			Assert.Equal(20m, _tree.EditingValue);
			_tree.ActiveEditor.Text = "42.5";
			_tree.CloseEditor();
			Assert.Null(_tree.ActiveEditor);
			Assert.Equal(42.5m, _table.Rows[3]["Budget"]);
			Assert.Equal("Engineering", Name(changed.Node));
			_tree.Key(Keys.Down);
			Assert.Equal("Orphan", Name(_tree.FocusedNode));
			Assert.True(_tree.Nodes[0].Expanded);
			Assert.False(_table.Rows[3].HasVersion(DataRowVersion.Proposed));
			_tree.FocusedNode = _tree.Nodes[0].Nodes[1];

			// An invalid value reaches the InvalidValueException event and leaves the row as it was.
			InvalidValueExceptionEventArgs invalid = null;
			_tree.InvalidValueException += delegate(object sender, InvalidValueExceptionEventArgs e) { invalid = e; e.ExceptionMode = ExceptionMode.NoAction; };
			_tree.ShowEditor();
			_tree.EditingValue = "abc";
			_tree.PostEditor();
			Assert.Equal("abc", invalid.Value);
			Assert.Equal(42.5m, _table.Rows[3]["Budget"]);

			// Escape drops the editor's value; a read-only column opens no editor.
			_tree.ActiveEditor.Text = "7";
			_tree.HideEditor();
			Assert.Equal(42.5m, _table.Rows[3]["Budget"]);
			_tree.Columns["Budget"].OptionsColumn.AllowEdit = false;
			_tree.ShowEditor();
			Assert.Null(_tree.ActiveEditor);
		}

		[Fact]
		public void FocusScrollsTheViewAndScrollBarMovesIt()
		{
			for(int n = 10; n < 60; n++) _table.Rows.Add(n, DBNull.Value, "Row " + n, n);
			Show(_table);
			VScrollBar scrollBar = _tree.Controls.OfType<VScrollBar>().Single();
			Assert.True(scrollBar.Visible);

			_tree.Key(Keys.End | Keys.Control);
			_tree.Key(Keys.End);
			Assert.Equal("Row 59", Name(_tree.FocusedNode));
			Assert.Equal(_tree.VisibleNodesCount - _tree.ViewInfo.VisibleRowCount, _tree.TopVisibleNodeIndex);
			Assert.Equal(_tree.FocusedNode, ((DevExpress.XtraTreeList.ViewInfo.RowInfo)_tree.ViewInfo.RowsInfo.Rows[_tree.ViewInfo.VisibleRowCount - 1]).Node);

			scrollBar.Value = 3;
			Assert.Equal(3, _tree.TopVisibleNodeIndex);
			Assert.Equal(_tree.GetNodeByVisibleIndex(3), _tree.TopVisibleNode);
			int page = _tree.ViewInfo.VisibleRowCount, index = _tree.VisibleNodesCount - 1 - page;
			_tree.Key(Keys.PageUp);
			Assert.Equal(index, _tree.GetVisibleIndexByNode(_tree.FocusedNode));
			Assert.Equal(index - page + 1, _tree.TopVisibleNodeIndex);
		}

		[Fact]
		public void CustomizationFormShowsAndHidesColumns()
		{
			Show(_table);
			_tree.ColumnsCustomization();
			var form = _tree.CustomizationForm;
			Assert.True(form.Visible);
			Assert.Equal(new object[] { "Name", "Budget" }, form.ColumnList.Items.Cast<object>().ToArray());

			form.ColumnList.SetItemChecked(0, false);
			Assert.False(_tree.Columns["Name"].Visible);
			Assert.Equal(1, _tree.VisibleColumnCount);
			_tree.Columns["Name"].Visible = true;
			Assert.True(form.ColumnList.GetItemChecked(0));

			form.Close();
			Assert.Null(_tree.CustomizationForm);
			Assert.Equal(form.Bounds, _tree.CustomizationFormBounds);
		}

		[Fact]
		public void LicenceNagAndAboutShowWithoutBlocking()
		{
			Show(_table);
			Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.Text == "DXperience");
			TreeList.About();
			Form about = Application.OpenForms.Cast<Form>().Last();
			Assert.Equal("About DevExpress.XtraTreeList", about.Text);
			about.Close();
		}
	}
}
