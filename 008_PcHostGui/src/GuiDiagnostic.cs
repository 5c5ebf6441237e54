/*
 * Runs reflection checks over the public types of the assembly that defines Templates.Template and
 * writes each problem it finds to the console. RunFullDiagnostic runs two independent passes. The
 * first reports concrete IExtensibleObject types that have no public parameterless constructor.
 * The second walks the public instance members of concrete DeviceTemplate types and checks the
 * type of each saved or loaded member against the supported kinds. Member types that are
 * themselves IExtensibleObject are walked the same way, recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Utilities;
using Utilities.ExtensibleObject;

namespace PcHostGui
{
	public static class GuiDiagnostic
	{
		/// <summary>
		/// Runs a full rundown of diagnostics to check for errors in PcHostGui.
		/// </summary>
		public static void RunFullDiagnostic()
		{
			CheckForProperConstructors();
			CheckForUsingExtensibleObjects();
		}

		private static void CheckForProperConstructors()
		{
			Assembly firstPassExecutingAssembly = Assembly.GetAssembly(typeof(Templates.Template));
			Type[] emptyTypes = new Type[0];
			
			foreach (Type type in firstPassExecutingAssembly.GetExportedTypes())
			{
				if (type.IsAbstract == true)
					continue;
				if (typeof(IExtensibleObject).IsAssignableFrom(type) == false)
					continue;

				// An empty type array asks for a public instance constructor with no parameters,
				// and only concrete IExtensibleObject types reach this check.
				ConstructorInfo info = type.GetConstructor(emptyTypes);
				if (info == null)
				{
					Console.WriteLine("Type missing constructor: {0}", type.FullName);
				}
			}
		}
		private static void CheckForUsingExtensibleObjects()
		{
			Assembly firstPassExecutingAssembly = Assembly.GetAssembly(typeof(Templates.Template));

			foreach (Type type in firstPassExecutingAssembly.GetExportedTypes())
			{
				if (type.IsAbstract == true)
					continue;
				if (typeof(Templates.DeviceTemplate).IsAssignableFrom(type) == false)
					continue;
				CheckForUsingExtensibleObjects(type);
			}
		}
		private static void CheckForUsingExtensibleObjects(Type type)
		{
			var members = MemberGetter.GetMembersInDeclareOrder(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField | BindingFlags.SetField);

			foreach (MemberInfo info in members)
			{
				PropertyInfo prop = info as PropertyInfo;
				// Only properties that have both a getter and a setter and no index parameters,
				// and fields that are not readonly, go on to the extensibility check.
				if (prop != null)
				{
					// Skip indexers
					if (prop.GetIndexParameters().Length > 0)
						continue;

					// Skip non-reads and non-writes
					if (prop.CanRead == false || prop.CanWrite == false)
						continue;
				}
				else
				{
					FieldInfo field = info as FieldInfo;
					if (field != null)
					{
						// Skip readonlys
						if (field.IsInitOnly == true)
							continue;
					}
				}

				if (FieldIsExtensible(info))
				{
					Type memberType = ExtensibleObject.GetMemberType(info);
					if (IsValidFieldType(memberType) == false)
					{
						Console.WriteLine("Type cannot be saved! {0}.{1} [{2}]", type.Name, info.Name, memberType.Name);
					}
					if (typeof(IExtensibleObject).IsAssignableFrom(memberType))
						CheckForUsingExtensibleObjects(memberType);
				}
			}
		}
		private static bool FieldIsExtensible(MemberInfo info)
		{
			object[] infos = info.GetCustomAttributes(typeof(ExtensibleFieldAttribute), false);
			if (infos.Length > 0)
			{
				ExtensibleFieldAttribute efa = (ExtensibleFieldAttribute)infos[0];
				// A member without ExtensibleFieldAttribute counts as extensible. With the
				// attribute, it counts only if at least one of the four load/save flags is set, so
				// an attribute carrying none of them makes the member be skipped.
				return ((efa.Behaviors & (ExtensibleFieldFlags.ForbidLoad | ExtensibleFieldFlags.ForbidSave | ExtensibleFieldFlags.UpdateLoad | ExtensibleFieldFlags.UpdateSave)) != 0);
			}
			return true;
		}
		private static bool IsValidFieldType(Type type)
		{
			// Primitives are supported
			if (type.IsPrimitive == true)
				return true;

			// Enums are supported
			if (type.IsEnum == true)
				return true;

			// String is supported
			if (type == typeof(string))
				return true;

			// Nullables are supported
			if (type.IsGenericType == true && type.GetGenericTypeDefinition() == typeof(Nullable<>))
				return IsValidFieldType(type.GetGenericArguments()[0]);

			if (typeof(IExtensibleObject).IsAssignableFrom(type) == true)
			{
				// If the type has an empty constructor, then we also can support this type
				return type.GetConstructor(new Type[] { }) != null;
			}

			// A list qualifies when it implements IList, has exactly one generic argument and has
			// a public parameterless constructor. List<Foo> is then valid only if Foo is valid.
			if (IsProperList(type))
			{
				if (type.GetConstructor(new Type[] { }) != null)
				{
					return IsValidFieldType(type.GetGenericArguments()[0]);
				}
				return false;
			}

			// Anything else that can be parsed needs to be supported too
			MethodInfo parse = GetParseMethod(type);
			if (parse != null)
				return true;

			return false;
		}
		private static MethodInfo GetParseMethod(Type type)
		{
			return type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
		}
		private static bool IsProperList(Type type)
		{
			return typeof(IList).IsAssignableFrom(type) && type.IsGenericType && type.GetGenericArguments().Length == 1;
		}
	}
}
