// Stand-in for how Unity creates components and copies prefabs: RequireComponent, and copies of a
// prefab's object tree with its components (every prefab here is a blank placeholder, so there are
// no field values to copy).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        /// <summary>Creates the component (and the ones it requires) without sending messages.</summary>
        internal static Component Attach(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(require.m_Type1) == null) go.AddComponent(require.m_Type1);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            go._components.Add(component);
            return component;
        }

        internal static GameObject Clone(GameObject original)
        {
            var clone = CopyTree(original, null);
            clone.name = original.name + "(Clone)";
            clone._active = original._active;
            if (clone.activeInHierarchy) EngineLoop.Activated(clone);
            return clone;
        }

        private static GameObject CopyTree(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            // The copy's root stays inactive until its tree is built, so no Awake runs early.
            copy._active = parent != null && original._active;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original._components.Where(c => !(c is Transform)))
            {
                if (copy.GetComponent(component.GetType()) == null) Attach(copy, component.GetType());
            }
            foreach (Transform child in original.transform) CopyTree(child.gameObject, copy.transform);
            return copy;
        }
    }
}
