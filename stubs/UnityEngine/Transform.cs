// Stand-in for Unity's Transform: a tree of objects where world = parent position + parent scale
// x local. Rotations are only stored as Euler angles and add up along the tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Vector3 _localScale = Vector3.one;
        private Quaternion _localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index) { return _children[index]; }

        public bool IsChildOf(Transform parent) { return this == parent || _parent != null && _parent.IsChildOf(parent); }

        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

        /// <summary>By default the world position, rotation and scale are kept, as in Unity.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == _parent) return;
            Vector3 position = this.position, scale = lossyScale, euler = rotation.eulerAngles;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            _parent = newParent;
            if (_parent != null) _parent._children.Add(this);
            if (worldPositionStays)
            {
                this.position = position;
                var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Divide(scale.x, parentScale.x, _localScale.x), Divide(scale.y, parentScale.y, _localScale.y), Divide(scale.z, parentScale.z, _localScale.z));
                rotation = Quaternion.Euler(euler);
            }
            if (!wasActive && gameObject.activeInHierarchy) EngineLoop.Activated(gameObject);
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

        public Vector3 position
        {
            // Unlike Unity, the parent's rotation is ignored, so the local offset is only scaled
            // and never rotated.
            get { return _parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition); }
            set
            {
                if (_parent == null) { _localPosition = value; return; }
                var offset = value - _parent.position;
                var scale = _parent.lossyScale;
                _localPosition = new Vector3(Divide(offset.x, scale.x, 0), Divide(offset.y, scale.y, 0), Divide(offset.z, scale.z, 0));
            }
        }

        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

        public Quaternion rotation
        {
            // Unity multiplies the parent and local quaternions. This stub adds their Euler angles
            // instead, which matches Unity only when all the rotations are about a single axis.
            get { return _parent == null ? _localRotation : Quaternion.Euler(_parent.rotation.eulerAngles + _localRotation.eulerAngles); }
            set { _localRotation = _parent == null ? value : Quaternion.Euler(value.eulerAngles - _parent.rotation.eulerAngles); }
        }

        /// <summary>Moves in world space (this stand-in has no rotation maths).</summary>
        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }


        private static float Divide(float value, float by, float fallback) { return by == 0 ? fallback : value / by; }
    }
}
