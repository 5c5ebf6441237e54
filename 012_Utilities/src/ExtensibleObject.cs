/*
 * Copies an object's state through reflection. The stored state is the public instance fields that
 * are not readonly, plus the public read/write, non-indexed properties. MemberGetter lists these
 * members from the root base class down, in declaration order within each class. Clone creates a
 * new instance of the runtime type and sets each stored member on it. Members that are themselves
 * extensible objects, and generic lists, are copied deeply through CopyValue; anything else is
 * shared by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Utilities.ExtensibleObject
{
	/// <summary>An object whose public read/write fields and properties are its stored state (saved, loaded, cloned).</summary>
	public interface IExtensibleObject
	{
		object Clone();
	}

	[Flags]
	public enum ExtensibleFieldFlags
	{
		None = 0,
		ForbidLoad = 1,
		ForbidSave = 2,
		UpdateLoad = 4,
		UpdateSave = 8,
	}

	/// <summary>Marks how a member of an IExtensibleObject takes part in saving and loading.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class ExtensibleFieldAttribute : Attribute
	{
		public ExtensibleFieldFlags Behaviors { get; set; }
		public ExtensibleFieldAttribute() { }
		public ExtensibleFieldAttribute(ExtensibleFieldFlags behaviors) { Behaviors = behaviors; }
	}

	public static class MemberGetter
	{
		/// <summary>Fields and properties in the order they are declared, base class members first.</summary>
		public static List<MemberInfo> GetMembersInDeclareOrder(Type type, BindingFlags flags)
		{
			var chain = new List<Type>();
			// The loop walks up through the base types, inserting each at the front, so the chain
			// runs from the root base class down to the given type.
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				chain.Insert(0, t);
			var ret = new List<MemberInfo>();
			foreach (Type t in chain)
				ret.AddRange(t.GetMembers(flags | BindingFlags.DeclaredOnly)
					.Where(m => m is FieldInfo || m is PropertyInfo)
					.OrderBy(m => m.MetadataToken));
			return ret;
		}
	}

	/// <summary>Base of extensible objects: Clone copies every stored member, deep for extensible members and lists.</summary>
	public class ExtensibleObject : IExtensibleObject
	{
		public static Type GetMemberType(MemberInfo info)
		{
			return info is FieldInfo ? ((FieldInfo)info).FieldType : ((PropertyInfo)info).PropertyType;
		}

		static object GetValue(MemberInfo info, object obj)
		{
			return info is FieldInfo ? ((FieldInfo)info).GetValue(obj) : ((PropertyInfo)info).GetValue(obj, null);
		}

		static void SetValue(MemberInfo info, object obj, object value)
		{
			if (info is FieldInfo)
				((FieldInfo)info).SetValue(obj, value);
			else
				((PropertyInfo)info).SetValue(obj, value, null);
		}

		static bool IsStored(MemberInfo info)
		{
			var prop = info as PropertyInfo;
			if (prop != null)
				return prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0 && prop.GetSetMethod() != null;
			// Readonly fields are skipped, because Clone could not set them on the copy.
			return !((FieldInfo)info).IsInitOnly;
		}

		static object CopyValue(object value)
		{
			// A nested extensible object is cloned through its own Clone, which may be overridden.
			if (value is IExtensibleObject)
				return ((IExtensibleObject)value).Clone();
			var list = value as IList;
			// A generic list with a parameterless constructor is rebuilt as a new list of the same
			// type, with each element copied recursively and nulls kept. Arrays are not generic
			// types, so they are returned as they are and shared with the copy.
			if (list != null && value.GetType().IsGenericType && value.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in list)
					copy.Add(o == null ? null : CopyValue(o));
				return copy;
			}
			return value;
		}

		public virtual object Clone()
		{
			// Passing true allows a non-public parameterless constructor. Anything the constructor
			// initialises is then overwritten by the copied members.
			object copy = Activator.CreateInstance(GetType(), true);
			foreach (MemberInfo info in MemberGetter.GetMembersInDeclareOrder(GetType(), BindingFlags.Instance | BindingFlags.Public))
			{
				if (!IsStored(info))
					continue;
				object value = GetValue(info, this);
				SetValue(info, copy, value == null ? null : CopyValue(value));
			}
			return copy;
		}
	}
}
