// Stand-in for the Unity engine's Instantiate (UnityEngine): copies an object tree with its components and
// serialized fields, pointing references into the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Clone<T>(T original, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            Engine.BeginLoad();
            try
            {
                copy = CopyTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                }
                copy.name = source.name + "(Clone)";
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                Engine.EndLoad();
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeField = source.activeField;
            copy.hideFlags = source.hideFlags;
            if (parent != null) copy.transform.SetParentKeepingLocal(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component added = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            foreach (Component c in copy.components)
            {
                if (!(c is Transform)) Engine.Added(c);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
            && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f) && TryCopy(f.GetValue(source), map, out object value)) f.SetValue(target, value);
                }
            }
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object mapped)) copy = mapped;
                return true;
            }
            // Arrays, arrays of arrays included, are copied item by item here; Unity's serializer
            // skips jagged arrays, so in its copies such fields keep their initial value.
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryCopy(array.GetValue(i), map, out object item)) return false;
                    result.SetValue(item, i);
                }
                copy = result;
                return true;
            }
            Type valueType = value.GetType();
            if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList result = (IList)Activator.CreateInstance(valueType);
                foreach (object item in (IList)value)
                {
                    if (!TryCopy(item, map, out object itemCopy)) return false;
                    result.Add(itemCopy);
                }
                copy = result;
                return true;
            }
            if ((valueType.Attributes & TypeAttributes.Serializable) != 0)
            {
                copy = Activator.CreateInstance(valueType);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }
    }
}
