// TreeList's nodes (DevExpress.XtraTreeList.Nodes) and their iterator (.Nodes.Operations). A node stands for the row
// of the data with the same index (its Id); its values are read from the TreeList's data.
using System;
using System.Collections;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes {
	public class TreeListNode {
		int id;
		TreeListNodes owner, nodes;
		bool expanded;
		internal TreeListNode(int id, TreeListNodes owner) {
			this.id = id;
			this.owner = owner;
			this.nodes = new TreeListNodes(owner.TreeList, this);
		}
		public int Id { get { return id; } }
		public TreeList TreeList { get { return owner.TreeList; } }
		public TreeListNodes Owner { get { return owner; } }
		public TreeListNode ParentNode { get { return owner.ParentNode; } }
		public TreeListNodes Nodes { get { return nodes; } }
		public bool HasChildren { get { return nodes.Count > 0; } }
		public int Level {
			get {
				int level = 0;
				for(TreeListNode parent = ParentNode; parent != null; parent = parent.ParentNode) level++;
				return level;
			}
		}
		public bool Expanded {
			get { return expanded; }
			set { TreeList.SetNodeExpanded(this, value); }
		}
		internal void SetExpanded(bool value) {
			expanded = value;
		}
		// The value of a column (or of a field, by name) in the node's row.
		public object GetValue(object column) {
			TreeListColumn treeListColumn = column as TreeListColumn;
			return TreeList.Data.GetValue(id, treeListColumn != null ? treeListColumn.FieldName : Convert.ToString(column));
		}
	}

	public class TreeListNodes : IEnumerable {
		TreeList treeList;
		TreeListNode parentNode;
		ArrayList list = new ArrayList();
		public TreeListNodes(TreeList treeList) : this(treeList, null) { }
		internal TreeListNodes(TreeList treeList, TreeListNode parentNode) {
			this.treeList = treeList;
			this.parentNode = parentNode;
		}
		public TreeList TreeList { get { return treeList; } }
		public TreeListNode ParentNode { get { return parentNode; } }
		public int Count { get { return list.Count; } }
		public TreeListNode this[int index] { get { return (TreeListNode)list[index]; } }
		public int IndexOf(TreeListNode node) {
			return list.IndexOf(node);
		}
		public IEnumerator GetEnumerator() {
			return list.GetEnumerator();
		}
		internal TreeListNode Add(int id) {
			TreeListNode node = new TreeListNode(id, this);
			list.Add(node);
			return node;
		}
		internal void Clear() {
			list.Clear();
		}
		internal void Sort(IComparer comparer) {
			list.Sort(comparer);
			foreach(TreeListNode node in list) node.Nodes.Sort(comparer);
		}
	}
}

namespace DevExpress.XtraTreeList.Nodes.Operations {
	public class TreeListNodesIterator {
		TreeList treeList;
		public TreeListNodesIterator(TreeList treeList) {
			this.treeList = treeList;
		}
		// The nodes in the order they are shown; with visibleOnly, without the children of collapsed nodes.
		public ArrayList GetNodes(bool visibleOnly) {
			ArrayList result = new ArrayList();
			AddNodes(treeList.Nodes, visibleOnly, result);
			return result;
		}
		void AddNodes(TreeListNodes nodes, bool visibleOnly, ArrayList result) {
			foreach(TreeListNode node in nodes) {
				result.Add(node);
				if(node.Expanded || !visibleOnly) AddNodes(node.Nodes, visibleOnly, result);
			}
		}
	}

	// Copies of nodes kept while nodes are dragged with copying.
	public class CloneInfoCollection : ArrayList { }
}
