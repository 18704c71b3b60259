/*
 * Wraps a List of nodes and caches two Transform arrays built from it: the control path, with
 * every node's transform in list order, and the line renderer path, with only the nodes flagged
 * isPartOfLineRenderPath. Each mutating method changes the backing list, sets the dirty flag and
 * refreshes the cached count. The path getters and settingsList rebuild both arrays only while the
 * flag is set, then clear it. Enumeration, search and indexing read the backing list directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using UnityEngine;
using UnityEngine.Events;

namespace RouteCreator
{
    public class CircuitLineNodeCustomList<T> : ICustomArrayProvidable1, IEnumerable<T> where T : INodeType
    {
        /// <summary>
        /// The public getter hands out the backing list itself, so changes made through it set
        /// neither the dirty flag nor the cached count.
        /// </summary>
        public List<T> _list { get; private set; }
        /// <summary>
        /// Cached size of the backing list, refreshed by updateNodeCount after each mutating
        /// method.
        /// </summary>
        private int _nodeCount;

        /// <summary>
        /// Set by mutations so that the next read of a path or of the settings rebuilds the cached
        /// arrays.
        /// </summary>
        private bool _isDirty;

        public int nodeCount
        {
            get { return _nodeCount; }
        }

        private FreeRouteNode.Settings[] _freeRouteNodeSettings;

        private Transform[] _controlPath;
        private Transform[] _lineRendererPath;

        public bool isPartOfLineRenderPath { get; }

        public CircuitLineNodeCustomList()
        {
            _list = new List<T>();
            // The list was just created empty, so this count is zero. Because the dirty flag stays
            // false, the getters return this empty control path and a null line renderer path
            // until the first mutation.
            var renderPathNodes = _list.Where(nodes => nodes.isPartOfLineRenderPath);
            _controlPath = new Transform[Enumerable.Count(renderPathNodes)];
        }

        public CircuitLineNodeCustomList(List<T> listArgument)
        {
            // The caller's list becomes the backing store and is not copied. Marking it dirty
            // makes the first path read build both arrays.
            _list = listArgument;
            _isDirty = true;
            updateNodeCount();
        }

        private void updateNodeCount()
        {
            _nodeCount = _list.Count();
        }

        public void Add(T item)
        {
            _list.Add(item);
            _isDirty = true;
            updateNodeCount();
        }

        public void Remove(T item)
        {
            _list.Remove(item);
            _isDirty = true;
            updateNodeCount();
        }

        public void RemoveAt(int i)
        {
            _list.RemoveAt(i);
            _isDirty = true;
            updateNodeCount();
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        public int Count()
        {
            return _list.Count();
        }

        public T this[int index]
        {
            get { return _list[index]; }
            set { _list[index] = value; }
        }

        public void Clear()
        {
            _list.Clear();
            _isDirty = true;
            updateNodeCount();
        }

        /// <summary>
        /// Swaps in the given list as the backing store. Later changes the caller makes to that
        /// list show up here but do not set the dirty flag.
        /// </summary>
        public void update(List<T> list)
        {
            _list = list;
            _isDirty = true;
            updateNodeCount();
        }

        public void RemoveAll(Predicate<T> predicate)
        {
            _list.RemoveAll(predicate);
            _isDirty = true;
            updateNodeCount();
        }

        public T Find(Predicate<T> predicate)
        {
            return _list.Find(predicate);
        }

        public void Insert(int index, T item)
        {
            // Nodes added through Insert also mark the list dirty whenever they raise
            // onNodeToRendererPathEvent, so a later change to a node's render-path flag rebuilds
            // the arrays.
            item.onNodeToRendererPathEvent += setDirty;
            _list.Insert(index, item);
            _isDirty = true;
            updateNodeCount();
        }

        public void ForEach(Action<T> action)
        {
            _list.ForEach(action);
        }

        /// <summary>
        /// Returns true as soon as one node is kept out of the renderer path. An empty list gives
        /// false.
        /// </summary>
        public bool nodesInserted()
        {
            return _list.Count(node => !node.isPartOfLineRenderPath) > 0;
        }

        public void setDirty()
        {
            _isDirty = true;
        }

        /// <summary>
        /// Example: nodes A (flag true), B (false) and C (true) give a control path of [A, B, C]
        /// and a line renderer path of [A, C].
        /// </summary>
        private void UpdateArrays()
        {
            _controlPath = new Transform[_list.Count()];

            _controlPath = _list.Select(node => node.transform).ToArray();

            _lineRendererPath = new Transform[_list.Where(node => node.isPartOfLineRenderPath).Count()];

            _lineRendererPath = _list.Where(node => node.isPartOfLineRenderPath).Select(node => node.transform).ToArray();
        }

        private Transform[] getControlPath()
        {
            // Either getter rebuilds both arrays, so reading one after a mutation also brings the
            // other up to date.
            if(_isDirty)
            {
                UpdateArrays();
                _isDirty = false;
            }
            return _controlPath;
        }

        public Transform[] controlPath
        {
            get { return getControlPath(); }
        }

        private Transform[] getLineRendererPath()
        {
            if (_isDirty)
            {
                UpdateArrays();
                _isDirty = false;
            }
            return _lineRendererPath;
        }

        public Transform[] lineRendererPath
        {
            get { return getLineRendererPath(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Refreshes the cached arrays if they are dirty, then projects each node's settings in
        /// list order into a new list on every call.
        /// </summary>
        public List<Settings> settingsList()
        {
            if (_isDirty)
            {
                UpdateArrays();
                _isDirty = false;
            }
            return _list.Select(item => item.settings).ToList();
        }
    }

}
