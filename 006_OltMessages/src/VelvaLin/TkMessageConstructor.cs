/*
 * Fills in the public instance fields of a message or auto-constructed object that hold a class
 * type and are still null, creating Tk lists and nested objects so they can be written into at
 * once. Both public entry points do the same work.
 */
using System;
using System.Reflection;
using Utilities;

namespace VelvaLin
{
    /// <summary>
    /// Called from the TkMessageBase and TkAutoConstruct constructors: creates the Tk list fields
    /// (a TkFixedList sized by its [TkFixedLength]) and the nested class fields left null.
    /// </summary>
    public static class TkMessageConstructor
    {
        public static void Construct(TkMessageBase msg)
        {
            CreateFields(msg);
        }

        public static void ConstructClass(TkAutoConstruct obj)
        {
            CreateFields(obj);
        }

        private static void CreateFields(object o)
        {
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (!t.IsClass || t.IsAbstract || t.IsArray || t == typeof(string) || f.GetValue(o) != null)
                    continue;
                if (IsGeneric(t, typeof(TkFixedList<>)))
                {
                    object[] len = f.GetCustomAttributes(typeof(TkFixedLengthAttribute), true);
                    // A missing TkFixedLength gives length 0, which makes an empty list;
                    // [TkFixedLength(4)] on a TkFixedList<byte> yields four zero bytes.
                    f.SetValue(o, Activator.CreateInstance(t, len.Length == 0 ? 0 : ((TkFixedLengthAttribute)len[0]).Length));
                }
                else if ((IsGeneric(t, typeof(TkList<>)) || typeof(TkAutoConstruct).IsAssignableFrom(t)
                    || f.IsDefined(typeof(MessageFieldAttribute), true)) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    f.SetValue(o, Activator.CreateInstance(t));
                }
            }
        }

        /// <summary>
        /// Walks the base types, so TkCountListU16&lt;uint&gt; matches TkList&lt;&gt;.
        /// </summary>
        private static bool IsGeneric(Type t, Type generic)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == generic)
                    return true;
            return false;
        }
    }
}
