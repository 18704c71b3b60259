/*
 * Wraps a list of FreeRouteNode objects and lazily builds three arrays from it: every node's
 * transform, the transforms of nodes flagged as part of the line-renderer path, and every node's
 * settings. Each method that changes the list marks the arrays dirty and refreshes the cached
 * count. The first read of controlPath, lineRendererPath or nodeSettings after that rebuilds all
 * three arrays and clears the flag. Nodes added through Insert also mark the arrays dirty when
 * they raise their renderer-path event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RouteCreator
{
    public class CustomList<T> : ICustomArrayProvidable, IEnumerable<FreeRouteNode>
    {
        /// <summary>
        /// The list-taking constructor and update keep the caller's instance, so edits made to that
        /// list directly skip the dirty flag and leave the cached count unchanged.
        /// </summary>
        public List<FreeRouteNode> _list { get; private set; }

        private int _nodeCount;
        /// <summary>
        /// One flag is shared by all three arrays, so reading any one of them after a change
        /// rebuilds the other two as well.
        /// </summary>
        private bool _isDirty = false;

        /// <summary>
        /// Cached value, refreshed on construction and by every method that changes the list.
        /// </summary>
        public int nodeCount => _nodeCount;

        private FreeRouteNode.Settings[] _freeRouteNodeSettings;

        private Transform[] _controlPath;

        private Transform[] _lineRendererPath;

        public CustomList()
        {
            _list = new List<FreeRouteNode>();

            // The list was just created, so this array has zero length.
            _controlPath = new Transform[_list.Where(nodes => nodes.isPartOfLineRenderPath).Count()];
        }

        /// <summary>
        /// The caller's list is kept by reference, and the caches are marked dirty so they are
        /// built on first read.
        /// </summary>
        public CustomList(List<FreeRouteNode> listArgument)
        {
            _list = listArgument;
            _isDirty = true;
            updateNodeCount();
        }

        private void updateNodeCount()
        {
            _nodeCount = _list.Count();
        }

        public void Add(FreeRouteNode item)
        {
            _list.Add(item);
            _isDirty = true;
            updateNodeCount();
        }

        public void Remove(FreeRouteNode item)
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

        public bool Contains(FreeRouteNode item)
        {
            return _list.Contains(item);
        }

        public int Count()
        {
            return _list.Count;
        }

        #region IEnumerable Members
        public IEnumerator<FreeRouteNode> GetEnumerator()
        {
            // The cast boxes List<T>'s struct enumerator, and iteration runs straight over the
            // wrapped list.
            return (IEnumerator<FreeRouteNode>)_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        public FreeRouteNode this[int index]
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

        public void update(List<FreeRouteNode> list)
        {
            _list = list;
            _isDirty = true;
            updateNodeCount();
        }

        public void RemoveAll(Predicate<FreeRouteNode> predicate)
        {
            _list.RemoveAll(predicate);
            _isDirty = true;
            updateNodeCount();
        }

        public FreeRouteNode Find(Predicate<FreeRouteNode> predicate)
        {
            return _list.Find(predicate);
        }

        public void Insert(int index, FreeRouteNode item)
        {
            // The subscription lets this node mark the arrays stale whenever it raises its
            // renderer-path event, not only when the list itself changes.
            item.onNodeToRendererPathEvent += setDirty;
            _list.Insert(index, item);
            _isDirty = true;
            updateNodeCount();
        }

        public void ForEach(Action<FreeRouteNode> action)
        {
            _list.ForEach(action);
        }

        public bool nodesInserted()
        {
            // True when at least one node is not flagged as part of the line-renderer path; an
            // empty list gives false.
            return _list.Where(node => node.isPartOfLineRenderPath == false).Count() > 0;
        }

        public void setDirty()
        {
            _isDirty = true;
        }

        /// <summary>
        /// Both paths keep list order. For nodes A (flagged), B (not flagged) and C (flagged),
        /// controlPath is [A, B, C] and lineRendererPath is [A, C].
        /// </summary>
        private void UpdateArrays()
        {
            _controlPath = new Transform[_list.Count()];
            _controlPath = _list.Select(node => node.transform).ToArray();

            _lineRendererPath = new Transform[_list.Where(nodes => nodes.isPartOfLineRenderPath).Count()];
            _lineRendererPath = _list.Where(node => node.isPartOfLineRenderPath).Select(node => node.transform).ToArray();

            _freeRouteNodeSettings = new FreeRouteNode.Settings[_list.Count];

            _freeRouteNodeSettings = _list.Select(node => node.settings).ToArray<FreeRouteNode.Settings>();
        }

        private Transform[] getControlPath()
        {
            // The flag is cleared only after the rebuild, so the other two getters then return the
            // arrays built here without rebuilding.
            if (_isDirty)
            {
                UpdateArrays();
                _isDirty = false;
            }
            return _controlPath;
        }

        public Transform[] controlPath
        {
            get
            {
                return getControlPath();
            }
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
            get
            {
                return getLineRendererPath();
            }
        }

        private IEnumerable<FreeRouteNode.Settings> getNodeSettingsArray()
        {
            if (_isDirty)
            {
                UpdateArrays();
                _isDirty = false;
            }

            return _freeRouteNodeSettings.AsEnumerable();
        }

        public IEnumerable<FreeRouteNode.Settings> nodeSettings
        {
            get
            {
                return getNodeSettingsArray();
            }
            set
            {
                // Assigning replaces the cached settings but leaves the dirty flag alone, so a
                // pending or later list change rebuilds them from the nodes on the next read.
                _freeRouteNodeSettings = new FreeRouteNode.Settings[value.Count()];
                _freeRouteNodeSettings = value.ToArray();
            }
        }
    }
}
