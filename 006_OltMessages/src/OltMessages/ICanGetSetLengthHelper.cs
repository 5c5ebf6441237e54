/*
 * Resizes a count-prefixed array inside a message object by reflection. The count field must be
 * marked CountField in its MessageFieldAttribute and be followed directly, in declaration order,
 * by the array field it counts. SetLength writes the new count, converted to the count field's own
 * type. ResizeArray then truncates or grows the array, filling new slots of class element types
 * with freshly default-constructed objects.
 */
using System;
using System.Reflection;
using Utilities;
using AutoPacker;

namespace OltMessages
{
	public class ICanGetSetLengthHelper
	{
		private ICanGetSetLengthHelper()
		{

		}
		public static void SetLength(object o, string countFieldName, int newLength)
		{
			// This lookup finds only public fields.
			FieldInfo theCountField = o.GetType().GetField(countFieldName);

			if (theCountField == null)
			{
				throw new Exception("Could not find " + countFieldName + " in " + o);
			}
			SetLength(o, theCountField, newLength);

		}
		public static void ResizeArray(object o, FieldInfo arrayField, int newLength)
		{
			if (!arrayField.FieldType.IsArray)
			{
				throw new Exception("Expected " + arrayField.Name + " to be an array, but it wasn't");
			}
			Array currentVal = (Array)arrayField.GetValue(o);

			if (newLength < currentVal.Length)
			{
				Array newVal = Array.CreateInstance(arrayField.FieldType.GetElementType(), newLength);
				Array.Copy(currentVal, 0, newVal, 0, newVal.Length);
				arrayField.SetValue(o, newVal);
			}
			else if (newLength > currentVal.Length)
			{
				Type elementType = arrayField.FieldType.GetElementType();
				Array newVal = Array.CreateInstance(arrayField.FieldType.GetElementType(), newLength);
				Array.Copy(currentVal, 0, newVal, 0, currentVal.Length);

				// Value-type slots keep their default value. Class slots are filled so callers can
				// write into them straight away; e.g. growing from 1 to 3 invokes the constructor
				// twice.
				if (elementType.IsClass)
				{
					ConstructorInfo ci = elementType.GetConstructor(new Type[] { });

					if (null == ci)
					{
						throw new Exception(elementType.Name + " doesn't have a default constructor");
					}

					for (int i = currentVal.Length; i < newLength; i++)
					{
						newVal.SetValue(ci.Invoke(new object[] { }), i);
					}
				}
				arrayField.SetValue(o, newVal);
			}
		}

		public static void SetLength(object o, FieldInfo theCountField, int newLength)
		{
			FieldInfo[] fields = FieldGetter.GetFieldsInDeclareOrder(o.GetType());
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo fi = fields[i];

				if (fi == theCountField)
				{
					object[] attrs = fi.GetCustomAttributes(typeof(MessageFieldAttribute), true);
					if (attrs.Length == 0)
					{
						throw new Exception("Expected " + fi.Name + " to have MessageFieldAttribute");
					}
					MessageFieldAttribute mfa = (MessageFieldAttribute)attrs[0];
					if (0 == (mfa.PackAttribute & PackAttributes.CountField))
					{
						throw new Exception("Expected " + fi.Name + " to be CountField");
					}
					if (i + 1 >= fields.Length)
					{
						throw new Exception("Didn't find array field following " + fi.Name + " because there was no subsequent field");
					}
					// Pairing is purely positional: whatever field is declared next is treated as
					// the array, and ResizeArray throws if it is not an array.
					FieldInfo arrayField = fields[i + 1];

					//Update the count
					fi.SetValue(o, Convert.ChangeType(newLength, fi.FieldType));

					//Update the array
					ResizeArray(o, arrayField, newLength);
					return;
				}

			}
			throw new Exception("Did not find " + theCountField.Name + " in " + o);
		}


	}
}
