// Stand-in for Unity's Instantiate, written for this project; not Unity's source. It copies a GameObject
// tree ("X(Clone)"), and references into the copied tree are pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            Engine.Deferred(() =>
            {
                root = CopyTree(srcRoot, map);
                root.name = srcRoot.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                foreach (var pair in map)
                    if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            });
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            var t = go.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)c.ShallowCopy();
                if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; mb.onEnableCalled = false; }
                copy.Attach(go);
                map[c] = copy;
                Engine.ComponentAdded(copy);
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var type = target.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    var v = f.GetValue(target);
                    var nv = Copy(v, map, 0);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            // Values nested more than four levels deep stay shared with the original; Unity's
            // serializer copies nesting down to ten levels.
            if (v == null || depth > 4) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            if (v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(Copy(item, map, depth + 1));
                return list;
            }
            if (type.IsClass && type.IsSerializable && !(v is Delegate))
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                // Every field is copied, private ones included, where Unity's copy carries only
                // the fields it serializes.
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Copy(f.GetValue(copy), map, depth + 1));
                return copy;
            }
            // Other objects, such as dictionaries or non-serializable classes, stay shared between
            // original and copy; Unity doesn't copy such fields.
            return v;
        }
    }
}
