/*
 * Turns the public instance fields and properties marked with AutoSaveAttribute into a tree of
 * SimpleXml nodes by reflection, and writes such a tree back onto the same members. Saving starts
 * at the template itself and recurses: null becomes a value node holding the NULL marker, a List<>
 * becomes a container whose children are named 1, 2, 3 in list order, a string, enum or type with
 * a public static Parse(string) becomes a value node holding ToString(), and anything else becomes
 * a container of its own marked members. Loading matches nodes to members by name and parses or
 * rebuilds each value, so a round trip needs ToString output that Parse accepts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PcHostGui.Templates
{
    /// <summary>
    /// Contains the structure and methods to facilitate the serialization of simple object trees
    /// </summary>
    public abstract class AutoSaveTemplate : Template
    {
        /// <summary>
        /// Marker stored for a null value; ParseType checks for it before any type test, so a
        /// string member whose text is exactly NULL also loads back as null.
        /// </summary>
        const string NULL_STRING = "NULL";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pName">The name of the template</param>
        /// <param name="pParent">The parent template</param>
        public AutoSaveTemplate(string pName, Template pParent)
            : base(pName, pParent)
        {
        }

        public AutoSaveTemplate(string pName)
            : base(pName)
        {
        }

        /// <summary>
        /// Decides whether a value is written as a single text node rather than a container; the
        /// test matches the one in ParseType, so whatever is saved as text can be read back the
        /// same way.
        /// </summary>
        static bool CanParseType(Type type)
        {
            if (type == typeof(string) || type.IsEnum)
                return true;

            // Notice! Nullable<> types don't work!
            MethodInfo parseMeth = type.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(string) }, null);
            return (parseMeth == null) ? false : true;
        }

        /// <summary>
        /// Converts saved text to the member's type: string is returned as is, enums go through
        /// Enum.Parse, other types through their public static Parse(string), and a type with none
        /// of these yields null; an exception thrown by Parse reaches the caller wrapped in a
        /// TargetInvocationException by MethodInfo.Invoke.
        /// </summary>
        static object ParseType(string toParse, Type type)
        {
            if (toParse == NULL_STRING)
                return null;
            if (type == typeof(string))
                return toParse;
            if (type.IsEnum)
                return Enum.Parse(type, toParse);

            // Notice! Nullable<> types don't work!
            MethodInfo parseMeth = type.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(string) }, null);
            if (parseMeth != null)
                return parseMeth.Invoke(null, new object[] { toParse });

            return null;
        }

        /// <summary>
        /// Only the exact generic List&lt;T&gt; counts; arrays, other collections and non-generic
        /// types derived from List&lt;T&gt; are treated as ordinary objects.
        /// </summary>
        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        static Type GetListElementType(Type listType)
        {
            return listType.GetGenericArguments()[0];
        }

        /// <summary>
        /// Returns null for anything that is not a List&lt;T&gt;, which is how GetXmlSettings tells
        /// lists from other objects.
        /// </summary>
        static System.Collections.IEnumerator GetListEnumerator(object couldBeList)
        {
            Type type = couldBeList.GetType();
            if (IsList(type))
                return ((System.Collections.IEnumerable)couldBeList).GetEnumerator();
            return null;
        }

        /// <summary>
        /// Returns a list of SimpleXmlSerializable objects by which this template's state can be serialized.
        /// </summary>
        /// <returns>The list of settings.</returns>
        protected override SimpleXmlNodeList GetXmlSettings()
        {
            // Serializes the template as an ordinary object under a throwaway name, then returns
            // only that container's children so each marked member becomes a top-level settings
            // node.
            SimpleXmlContainerNode result = GetXmlSettings("N/A", this) as SimpleXmlContainerNode;
            if (result == null)
                return null;
            return result.Children;
        }

        static SimpleXmlNode GetXmlSettings(string name, object obj)
        {
            if (obj == null)
                return new SimpleXmlValueNode(name, NULL_STRING);

            System.Collections.IEnumerator enumerator = GetListEnumerator(obj);
            if (enumerator != null)
            {
                // Example: a List<ushort> member Vlans holding 5 and 7 becomes container Vlans
                // with value nodes 1 = 5 and 2 = 7; loading ignores these child names and keeps
                // node order.
                SimpleXmlContainerNode result = new SimpleXmlContainerNode(name);
                int count = 1;
                enumerator.Reset();
                while (enumerator.MoveNext())
                {
                    result.Children.Add(GetXmlSettings(count.ToString(), enumerator.Current));
                    count++;
                }
                return result;
            }
            else if (CanParseType(obj.GetType()))
            {
                return new SimpleXmlValueNode(name, obj.ToString());
            }
            else
            {
                SimpleXmlContainerNode result = new SimpleXmlContainerNode(name);
                // Members without AutoSaveAttribute, methods included, are skipped; inherited
                // public members are visited as well.
                foreach (MemberInfo inf in obj.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
                {
                    object[] attributes = inf.GetCustomAttributes(typeof(AutoSaveAttribute), false);
                    if (attributes.Length <= 0)
                        continue;

                    // A property without a getter yields null here and is saved as the NULL
                    // marker.
                    object rawValue = GetValue(inf, obj);
                    result.Children.Add(GetXmlSettings(inf.Name, rawValue));
                }
                return result;
            }
        }

        /// <summary>
        /// Again matching the serialization process, sets the state information with a list of serialized save state objects.
        /// </summary>
        /// <param name="pSettings">The list of settings.</param>
        protected override void SetXmlSettings(SimpleXmlNodeList pSettings)
        {
            // Each top-level node is matched to a member of this template by name, mirroring the
            // list GetXmlSettings returns.
            foreach (SimpleXmlNode node in pSettings)
            {
                SetXmlSettings(this, node);
            }
        }

        static void SetXmlSettings(object parent, SimpleXmlNode node)
        {
            // Nodes whose name matches no public member are ignored; when several members share
            // the name, the first one returned is used.
            MemberInfo[] infos = parent.GetType().GetMember(node.Name);
            if (infos == null || infos.Length == 0)
                return;
            MemberInfo inf = infos[0];
            Type valueType = GetValueType(inf);

            if (node is SimpleXmlValueNode)
            {
                object[] attributes = inf.GetCustomAttributes(typeof(AutoSaveAttribute), false);
                if (attributes.Length <= 0)
                    return;

                // Value nodes are written only to members that carry AutoSaveAttribute.
                SetValue(inf, parent, ParseType(((SimpleXmlValueNode)node).Value, GetValueType(inf)));
            }
            else if (node is SimpleXmlContainerNode)
            {
                // A list member is replaced by a new list built from the nodes: value children are
                // parsed as the element type, and container children become new elements created
                // with a parameterless constructor and filled recursively.
                if (IsList(valueType))
                {
                    System.Collections.IList list = Activator.CreateInstance(valueType) as System.Collections.IList;
                    Type listType = GetListElementType(valueType);

                    foreach (SimpleXmlNode iterNode in ((SimpleXmlContainerNode)node).Children)
                    {
                        SimpleXmlNode element = iterNode;
                        if (element is SimpleXmlValueNode)
                        {
                            object newObj = ParseType(((SimpleXmlValueNode)element).Value, listType);
                            list.Add(newObj);
                        }
                        else if (element is SimpleXmlContainerNode)
                        {
                            object newObj = Activator.CreateInstance(listType);
                            foreach (SimpleXmlNode childNode in ((SimpleXmlContainerNode)element).Children)
                            {
                                SetXmlSettings(newObj, childNode);
                            }
                            list.Add(newObj);
                        }
                    }
                    SetValue(inf, parent, list);
                }
                else
                {
                    // A non-list container creates a fresh instance of the member's declared type,
                    // fills its members from the child nodes and assigns it, replacing the
                    // existing object rather than updating it.
                    object newObj = null;
                    try
                    {
                        newObj = Activator.CreateInstance(valueType);
                    }
                    catch (Exception ex)
                    {
                        ex.GetType();
                    }
                    
                    foreach (SimpleXmlNode iterNode in ((SimpleXmlContainerNode)node).Children)
                    {
                        SimpleXmlNode childNode = iterNode;
                        SetXmlSettings(newObj, childNode);
                    }
                    SetValue(inf, parent, newObj);
                }
            }
        }

        static object GetValue(MemberInfo pInf, object pTarget)
        {
            if (pInf is PropertyInfo && ((PropertyInfo)pInf).CanRead)
                return ((PropertyInfo)pInf).GetValue(pTarget, new object[] { });
            else if (pInf is FieldInfo)
                return ((FieldInfo)pInf).GetValue(pTarget);
            return null;
        }

        /// <summary>
        /// Writes a field or writable property; a read-only property is left unchanged without
        /// error.
        /// </summary>
        static void SetValue(MemberInfo pInf, object pTarget, object pVal)
        {
            if (pInf is PropertyInfo && ((PropertyInfo)pInf).CanWrite)
                ((PropertyInfo)pInf).SetValue(pTarget, pVal, new object[] { });
            else if (pInf is FieldInfo)
                ((FieldInfo)pInf).SetValue(pTarget, pVal);
        }

        static Type GetValueType(MemberInfo pInf)
        {
            if (pInf is PropertyInfo)
                return ((PropertyInfo)pInf).PropertyType;
            else if (pInf is FieldInfo)
                return ((FieldInfo)pInf).FieldType;
            return null;
        }
    }
}
