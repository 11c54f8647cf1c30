// Stand-in for how Unity creates components and copies prefabs: RequireComponent, copying of
// serialized fields with references inside the copied tree pointed at their copies.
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
            var map = new Dictionary<Object, Object>();
            var clone = CopyTree(original, null, map);
            clone.name = original.name + "(Clone)";
            clone._active = original._active;
            foreach (var pair in map)
            {
                if (pair.Key is Component source && !(source is Transform)) CopyFields(source, (Component)pair.Value, map);
            }
            if (clone.activeInHierarchy) EngineLoop.Activated(clone);
            return clone;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            // The copy's root stays inactive until every field is copied, so no Awake runs early.
            copy._active = parent != null && original._active;
            map[original] = copy;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original.transform] = copy.transform;
            foreach (var component in original._components.Where(c => !(c is Transform)))
            {
                map[component] = copy.GetComponent(component.GetType()) ?? Attach(copy, component.GetType());
            }
            foreach (Transform child in original.transform) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Public and [SerializeField] fields are copied, as Unity serializes them.</summary>
        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    var value = field.GetValue(source);
                    Object mapped;
                    if (value is Object reference && map.TryGetValue(reference, out mapped)) value = mapped;
                    field.SetValue(target, value);
                }
            }
        }
    }
}
