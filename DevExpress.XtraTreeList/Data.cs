// TreeList's data (DevExpress.XtraTreeList.Data): the rows of the bound list, read and written through their
// property descriptors; without a data source, an empty unbound list.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Data {
	public class TreeListDataHelper {
		bool posting;
		// True while an editor's value is written: the list's change events are then not a reload.
		public bool Posting {
			get { return posting; }
			set { posting = value; }
		}
	}

	public class TreeListData : IDisposable {
		TreeList treeList;
		IList list;
		PropertyDescriptorCollection properties;
		TreeListDataHelper dataHelper = new TreeListDataHelper();
		public TreeListData(TreeList treeList, IList list, PropertyDescriptorCollection properties) {
			this.treeList = treeList;
			this.list = list;
			this.properties = properties;
		}
		public TreeList TreeList { get { return treeList; } }
		public int Count { get { return list.Count; } }
		public PropertyDescriptorCollection Properties { get { return properties; } }
		public virtual bool IsUnboundMode { get { return false; } }
		public TreeListDataHelper DataHelper { get { return dataHelper; } }
		public PropertyDescriptor GetProperty(string fieldName) {
			return string.IsNullOrEmpty(fieldName) ? null : properties.Find(fieldName, true);
		}
		public object GetValue(int id, string fieldName) {
			PropertyDescriptor property = GetProperty(fieldName);
			if(property == null || id < 0 || id >= Count) return null;
			return property.GetValue(list[id]);
		}
		// Writes a value into a row, converted to the field's type; with endEdit the row's edit ends at once,
		// else when the focus leaves the node.
		public void SetValue(int id, TreeListColumn column, object value, bool endEdit) {
			PropertyDescriptor property = GetProperty(column.FieldName);
			if(property == null) throw new InvalidOperationException("The column '" + column.Caption + "' is bound to no field.");
			object converted = ConvertValue(value, property.PropertyType);
			if(converted == DBNull.Value && !typeof(DataRowView).IsAssignableFrom(property.ComponentType)
				&& (!property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null)) converted = null;
			property.SetValue(list[id], converted);
			if(endEdit) EndEdit(id);
		}
		static object ConvertValue(object value, Type type) {
			string text = value as string;
			if(text == null || type == typeof(string) || type == typeof(object)) return value;
			if(text.Length == 0) return DBNull.Value;
			return TypeDescriptor.GetConverter(Nullable.GetUnderlyingType(type) ?? type).ConvertFromString(text);
		}
		public void BeginEdit(int id) {
			IEditableObject item = list[id] as IEditableObject;
			if(item != null) item.BeginEdit();
		}
		public void EndEdit(int id) {
			if(id < 0 || id >= Count) return;
			IEditableObject item = list[id] as IEditableObject;
			if(item != null) item.EndEdit();
		}
		public virtual void Dispose() { }
	}

	public class UnboundData : TreeListData {
		public UnboundData(TreeList treeList) : base(treeList, new ArrayList(), new PropertyDescriptorCollection(null)) { }
		public override bool IsUnboundMode { get { return true; } }
		// The row shown at a visible index begins its edit.
		public void BeginDataRowEdit(int visibleIndex) {
			TreeListNode node = TreeList.GetNodeByVisibleIndex(visibleIndex);
			if(node != null) BeginEdit(node.Id);
		}
	}
}
