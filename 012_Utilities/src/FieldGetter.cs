/*
 * Caches the field arrays returned by reflection so each type, or each type and binding-flag pair,
 * is looked up only once. Later calls return the same array instance, so callers share it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Utilities
{
    public static class FieldGetter
    {
        /// <summary>
        /// Cache for the overload that takes binding flags, keyed on a Pair of type and flags.
        /// </summary>
        private static Dictionary<Pair<Type, BindingFlags>, FieldInfo[]> allTypes=new Dictionary<Pair<Type,BindingFlags>,FieldInfo[]>();
        /// <summary>
        /// Cache for the overload without flags, keyed on the type alone.
        /// </summary>
        private static Dictionary<Type, FieldInfo[]> defaultBind = new Dictionary<Type, FieldInfo[]>();
        public static FieldInfo[] GetFieldsInDeclareOrder(Type t, BindingFlags b)
        {
            Pair<Type, BindingFlags> p = new Pair<Type, BindingFlags>(t, b);
            FieldInfo[] f;

            if (allTypes.ContainsKey(p))
            {
                f = allTypes[p];
            }
            else
            {
                // A full collection and finalizer wait run only on a cache miss, before the first
                // reflection call for that key.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                f = t.GetFields(b);
                allTypes[p] = f;
            }

            return f;
        }

        public static FieldInfo[] GetFieldsInDeclareOrder(Type t)
        {
            FieldInfo[] f;

            if (defaultBind.ContainsKey(t))
            {
                f = defaultBind[t];
            }
            else
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();

                f = t.GetFields();
                defaultBind[t] = f;
            }

            return f;
        }
    }
}
