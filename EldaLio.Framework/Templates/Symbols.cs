using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// The typed view of a template's symbols (its options): the generated *Symbols classes.
	/// </summary>
	public interface ISymbolObject
	{
		bool HasGlobalInstance { get; }

		Type GlobalInstanceType { get; }

		bool IsEnabled(string pSymbolName);

		Symbol GetSymbol(string pSymbolName);

		void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject);
	}

	/// <summary>
	/// Options kept for the whole program in an XML file of its own (Configuration folder beside the program).
	/// </summary>
	public interface ISymbolConfiguration
	{
		string Name { get; }

		void Load();

		void Save();
	}

	/// <summary>
	/// One option of a template, kept as a string. A symbol can inherit its value from another one
	/// (a global option, or another option of the same template) until it gets a value of its own.
	/// </summary>
	[Serializable]
	public class Symbol
	{
		private string _name;
		private string _value;
		private bool _inherit;
		private bool _isAutoCalculated;
		private bool _valueRequired;
		private bool _enabled = true;
		private SymbolCollection _children = new SymbolCollection();
		[NonSerialized]
		private Symbol _inheritFrom;

		public Symbol()
		{
		}

		public Symbol(string pName)
		{
			_name = pName;
		}

		public event EventHandler ValueChanged;

		[XmlAttribute("name")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// The value of the symbol: its own one, or the one it inherits.
		/// </summary>
		[XmlIgnore]
		public string Value
		{
			get
			{
				if (Inherit)
				{
					return _inheritFrom.Value;
				}
				return _value;
			}
			set
			{
				if (Inherit && value == _inheritFrom.Value)
				{
					return;
				}
				_inherit = false;
				if (_value != value)
				{
					_value = value;
					OnValueChanged();
				}
			}
		}

		/// <summary>
		/// The value held by this symbol itself (what is saved).
		/// </summary>
		[XmlAttribute("value")]
		public string LocalValue
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// True while the value comes from the symbol given to InheritanceStart.
		/// </summary>
		[XmlAttribute("inherit"), DefaultValue(false)]
		public bool Inherit
		{
			get { return _inherit && _inheritFrom != null; }
			set { _inherit = value; }
		}

		[XmlAttribute("auto"), DefaultValue(false)]
		public bool IsAutoCalculated
		{
			get { return _isAutoCalculated; }
			set { _isAutoCalculated = value; }
		}

		[XmlIgnore]
		public bool ValueRequired
		{
			get { return _valueRequired; }
			set { _valueRequired = value; }
		}

		[XmlIgnore]
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public SymbolCollection Children
		{
			get { return _children; }
			set { _children = value ?? new SymbolCollection(); }
		}

		[XmlIgnore]
		public Symbol InheritedFrom
		{
			get { return _inheritFrom; }
		}

		/// <summary>
		/// The symbol takes the value of pSymbol as long as it has none of its own.
		/// </summary>
		public void InheritanceStart(Symbol pSymbol)
		{
			if (pSymbol == null)
			{
				throw new ArgumentNullException("pSymbol");
			}
			if (pSymbol == this)
			{
				throw new ArgumentException("A symbol can not inherit from itself");
			}
			_inheritFrom = pSymbol;
			if (_value == null)
			{
				_inherit = true;
			}
			pSymbol.ValueChanged += delegate { if (Inherit) OnValueChanged(); };
		}

		public void InheritanceStop()
		{
			if (Inherit)
			{
				_value = _inheritFrom.Value;
			}
			_inherit = false;
		}

		/// <summary>
		/// Marks the symbol as calculated by the template, as long as the user did not give a value.
		/// </summary>
		public void EnableAutoCalculation()
		{
			if (_value == null)
			{
				_isAutoCalculated = true;
			}
		}

		protected virtual void OnValueChanged()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, EventArgs.Empty);
			}
		}

		public override string ToString()
		{
			return _name + "=" + Value;
		}
	}

	/// <summary>
	/// Symbols by name (created on first use) or by position; saved and loaded with the XmlSerializer.
	/// </summary>
	[Serializable]
	public class SymbolCollection : Collection<Symbol>
	{
		public Symbol this[string pName]
		{
			get
			{
				if (string.IsNullOrEmpty(pName))
				{
					throw new ArgumentNullException("pName");
				}
				foreach (Symbol symbol in this)
				{
					if (symbol.Name == pName)
					{
						return symbol;
					}
				}
				Symbol newSymbol = new Symbol(pName);
				Add(newSymbol);
				return newSymbol;
			}
		}

		public bool Contains(string pName)
		{
			foreach (Symbol symbol in this)
			{
				if (symbol.Name == pName)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The typed view of one child of a collection symbol (Parent.Children[Index]; Index is the child's name).
	/// </summary>
	public class SymbolItem : INotifyPropertyChanged
	{
		private Symbol _parent;
		private string _index;
		private BaseTemplate _template;

		public event PropertyChangedEventHandler PropertyChanged;

		public Symbol Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public string Index
		{
			get { return _index; }
			set { _index = value; }
		}

		public BaseTemplate Template
		{
			get { return _template; }
			set { _template = value; }
		}

		protected virtual void OnPropertyChanged(string pPropertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(pPropertyName));
			}
		}
	}

	/// <summary>
	/// The children of a collection symbol, each seen through a SymbolItem of type T.
	/// </summary>
	public class SymbolItemCollection<T> : IEnumerable<T> where T : SymbolItem, new()
	{
		private Symbol _symbol;
		private BaseTemplate _template;

		public SymbolItemCollection(Symbol pSymbol, BaseTemplate pTemplate)
		{
			if (pSymbol == null)
			{
				throw new ArgumentNullException("pSymbol");
			}
			_symbol = pSymbol;
			_template = pTemplate;
		}

		public int Count
		{
			get { return _symbol.Children.Count; }
		}

		public BaseTemplate Template
		{
			get { return _template; }
		}

		public T this[int pIndex]
		{
			get
			{
				T item = new T();
				item.Parent = _symbol;
				item.Index = _symbol.Children[pIndex].Name;
				item.Template = _template;
				return item;
			}
		}

		public T Add()
		{
			_symbol.Children.Add(new Symbol(Guid.NewGuid().ToString()));
			return this[_symbol.Children.Count - 1];
		}

		public void RemoveAt(int pIndex)
		{
			_symbol.Children.RemoveAt(pIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// A list of entities kept in a collection symbol by their key (the child symbol's value), each child
	/// holding the options of that entity, seen through a SymbolItem of the given type.
	/// </summary>
	public class SymbolEntityCollection<T> : IEnumerable<T> where T : class
	{
		private Symbol _symbol;
		private BaseTemplate _template;
		private Type _itemType;
		private Converter<string, T> _find;
		private Converter<T, string> _key;
		private Dictionary<string, Symbol> _cleared = new Dictionary<string, Symbol>();

		public SymbolEntityCollection(Symbol pSymbol, BaseTemplate pTemplate, Type pItemType, Converter<string, T> pFind, Converter<T, string> pKey)
		{
			if (pSymbol == null)
			{
				throw new ArgumentNullException("pSymbol");
			}
			_symbol = pSymbol;
			_template = pTemplate;
			_itemType = pItemType;
			_find = pFind;
			_key = pKey;
		}

		public int Count
		{
			get { return _symbol.Children.Count; }
		}

		public T this[int pIndex]
		{
			get { return _find(_symbol.Children[pIndex].Value); }
		}

		public SymbolItem GetSymbolItemFor(int pIndex)
		{
			if (pIndex < 0 || pIndex >= Count)
			{
				return null;
			}
			SymbolItem item = (SymbolItem)Activator.CreateInstance(_itemType);
			item.Parent = _symbol;
			item.Index = _symbol.Children[pIndex].Name;
			item.Template = _template;
			return item;
		}

		public int IndexOf(T pEntity)
		{
			string key = _key(pEntity);
			for (int i = 0; i < Count; i++)
			{
				if (_symbol.Children[i].Value == key)
				{
					return i;
				}
			}
			return -1;
		}

		public bool Contains(T pEntity)
		{
			return IndexOf(pEntity) >= 0;
		}

		/// <summary>
		/// Adds the entity; an entity removed by Clear gets its options back.
		/// </summary>
		public void Add(T pEntity)
		{
			string key = _key(pEntity);
			Symbol child;
			if (!_cleared.TryGetValue(key, out child))
			{
				child = new Symbol(key);
				child.Value = key;
			}
			_symbol.Children.Add(child);
		}

		public void Clear()
		{
			foreach (Symbol child in _symbol.Children)
			{
				_cleared[child.Value] = child;
			}
			_symbol.Children.Clear();
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
