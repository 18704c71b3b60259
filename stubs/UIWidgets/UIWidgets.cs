// Stand-in for UIWidgets: the observable list and the list views the editor's tables show their items in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ObservableList<T> : List<T>
    {
        public ObservableList()
        {
        }

        public ObservableList(bool observeItems)
        {
        }

        public ObservableList(IEnumerable<T> items, bool observeItems = true) : base(items)
        {
        }

        /// <summary>
        /// Raised when an item is added or removed.
        /// </summary>
        public event Action OnChange = delegate { };

        public new void Add(T item)
        {
            base.Add(item);
            OnChange();
        }

        public new void AddRange(IEnumerable<T> items)
        {
            base.AddRange(items);
            OnChange();
        }

        public new bool Remove(T item)
        {
            bool removed = base.Remove(item);
            OnChange();
            return removed;
        }

        public new void Clear()
        {
            base.Clear();
            OnChange();
        }
    }

    public class ListViewBase : MonoBehaviour
    {
        public int SelectedIndex { get; protected set; } = -1;
    }

    /// <summary>
    /// A row of a list view, owned by it.
    /// </summary>
    public class ListViewItem : MonoBehaviour
    {
        public ListViewBase Owner;
        public int Index;
    }

    /// <summary>
    /// A list view showing each item of its data source as a row with a text, kept as the data
    /// source changes; selecting a row raises OnSelect with its index.
    /// </summary>
    public class ListViewCustom<TItem> : ListViewBase
    {
        public UnityEngine.Events.UnityEvent<int, ListViewItem> OnSelect = new UnityEngine.Events.UnityEvent<int, ListViewItem>();
        public UnityEngine.Events.UnityEvent<int, ListViewItem> OnDeselect = new UnityEngine.Events.UnityEvent<int, ListViewItem>();

        private ObservableList<TItem> _dataSource = new ObservableList<TItem>();
        private readonly List<ListViewItem> _rows = new List<ListViewItem>();

        public ObservableList<TItem> DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource.OnChange -= UpdateItems;
                _dataSource = value;
                _dataSource.OnChange += UpdateItems;
                UpdateItems();
            }
        }

        public void Select(int index)
        {
            if (SelectedIndex >= 0 && SelectedIndex < _rows.Count)
            {
                OnDeselect.Invoke(SelectedIndex, _rows[SelectedIndex]);
            }
            SelectedIndex = index;
            OnSelect.Invoke(index, _rows[index]);
        }

        public void UpdateItems()
        {
            for (int i = 0; i < _dataSource.Count; i++)
            {
                if (i == _rows.Count)
                {
                    var row = new GameObject(name + "Item" + i);
                    row.transform.SetParent(transform, false);
                    row.AddComponent<Text>();
                    var item = row.AddComponent<ListViewItem>();
                    item.Owner = this;
                    item.Index = i;
                    int index = i;
                    row.AddComponent<Button>().onClick.AddListener(() => Select(index));
                    _rows.Add(item);
                }
                _rows[i].gameObject.SetActive(true);
                _rows[i].GetComponent<Text>().text = ItemText(_dataSource[i]);
            }
            for (int i = _dataSource.Count; i < _rows.Count; i++)
            {
                _rows[i].gameObject.SetActive(false);
            }
        }

        protected virtual string ItemText(TItem item)
        {
            return item.ToString();
        }
    }
}
