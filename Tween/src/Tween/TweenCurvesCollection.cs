/*
 * Unity asset holding a list of tagged animation curves, loaded lazily from Resources and cached
 * in a static field. EaseCurve finds curves by tag through FindItem. The other members edit the
 * serialized list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Tween curve collection class
    /// <para></para>
    /// This class is usual Unity ScriptableObject. Please place it in "Assets/Resources" folder,
    /// and name it "TweenCurvesCollection".
    /// </summary>
    public class TweenCurvesCollection : ScriptableObject
    {
        /// <summary>
        /// Cached after the first successful load; while the asset is missing, Load is retried on
        /// each Instance read.
        /// </summary>
        private static TweenCurvesCollection _instance = null;

        private const string ASSET_PATH = "TweenCurvesCollection";

        /// <summary>
        /// The list is serialized with the asset but hidden from the default inspector, so items
        /// are changed through this class's methods.
        /// </summary>
        [SerializeField, HideInInspector]
        List<TweenCurvesCollectionItem> _items = new List<TweenCurvesCollectionItem>();

        public static TweenCurvesCollection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load<TweenCurvesCollection>(ASSET_PATH);
                }
                return _instance;
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Null items are dropped so that FindItem can read Tag without a null check; duplicate
        /// tags are accepted.
        /// </summary>
        public void Add(TweenCurvesCollectionItem item)
        {
            if (item == null) return;
            _items.Add(item);
        }

        public bool Remove(TweenCurvesCollectionItem item)
        {
            return _items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            // RemoveAt and the indexer throw ArgumentOutOfRangeException for an index outside
            // 0..Count-1.
            _items.RemoveAt(index);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public TweenCurvesCollectionItem this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>
        /// Searches in list order, so with duplicate tags the earliest item wins; a null tag
        /// matches an item whose Tag is null.
        /// </summary>
        public TweenCurvesCollectionItem FindItem(string tag)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (String.Equals(_items[i].Tag, tag))
                {
                    return _items[i];
                }
            }
            return null;
        }
    }
}
