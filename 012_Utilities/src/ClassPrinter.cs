namespace Utilities
{
    ///<summary>
    /// Class containing helper methods for printing class information.
    ///</summary>
    public static class ClassPrinter
    {
        ///<summary>
        /// WriteObject prints all the parent classes recursively all the way to the base object class.
        ///</summary>
        ///<param name="o"> The object that you want to print. </param>
        ///<returns> The string representation of the object. </returns>
        public static string WriteObject(object o)
        {
            return WriteObject(o, "   ", 0);
        }

        /// <summary>
        /// Zero or negative num gives an empty string; three spaces with num 2 gives six spaces.
        /// </summary>
        private static string MulString(string s, int num)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < num; i++)
            {
                sb.Append(s);
            }

            return sb.ToString();
        }

        ///<summary>
        /// WriteObject prints all the parent classes recursively all the way to the base object class.
        ///</summary>
        ///<param name="o"> The object that you want to print. </param>
        ///<returns> The string representation of the object. </returns>
        public static string WriteObject(object o, string indent, int curIndentTimes)
        {
            if (o == null) { return "NULL"; }

            System.Collections.ArrayList typeList = new System.Collections.ArrayList();

            System.Type curType = o.GetType();
            // System.Object itself is never listed, so a plain object gives an empty string; for a
            // struct, System.ValueType appears as a header with no fields.
            while (curType != typeof(object))
            {
                typeList.Add(curType);
                curType = curType.BaseType;
            }

            // Types were collected from the runtime type upward, so reversing puts the most basic
            // class first and the runtime type last.
            typeList.Reverse();

            System.Text.StringBuilder retSB = new System.Text.StringBuilder();

            foreach (System.Type type in typeList)
            {
                retSB.Append(ClassPrinter.MulString(indent, curIndentTimes) + type.Name + ":\n");
                retSB.Append(WriteObject(o, type, indent, curIndentTimes));
            }

            return retSB.ToString();
        }

        private static string WriteObject(object o, System.Type baseType, string indent, int curIndentTimes)
        {
            System.Type type = o.GetType();
            string ret = "";

            string curIndent = ClassPrinter.MulString(indent, curIndentTimes);

            System.Reflection.FieldInfo[] fields = FieldGetter.GetFieldsInDeclareOrder(type);
            foreach (System.Reflection.FieldInfo field in fields)
            {
                // The field list spans the whole hierarchy; keeping only fields declared by
                // baseType prints each field once, under its declaring class header.
                if (field.DeclaringType != baseType) { continue; }

                // Arrays of reference-type elements are expanded element by element one indent
                // level deeper; a null element prints as NULL.
                if (field.FieldType.IsArray &&
                    field.FieldType.GetElementType().IsClass)
                {
                    System.Array arr = (System.Array)field.GetValue(o);
                    if (arr != null)
                    {
                        for (int i = 0; i < arr.Length; ++i)
                        {
                            ret += "Element " + i + "\n" + ClassPrinter.WriteObject(arr.GetValue(i), indent, curIndentTimes + 1) + "\n";
                        }
                    }
                }
                else
                {
                    if (field.GetValue(o) != null)
                    {
                        // Name and value are each left-aligned in 25 columns, e.g. a field named
                        // count gets 20 trailing spaces.
                        ret += string.Format(curIndent + "{0,-25} {1,-25}\n", field.Name, TypeToString(field.GetValue(o)));
                    }
                    else
                    {
                        ret += string.Format(curIndent + "{0,-25} {1,-25}\n", field.Name, "null");
                    }
                }
            }

            return ret;
        }

        private static string TypeToString(object type)
        {
            // ToString on an array yields only its type name, so value-type arrays go through
            // util.WriteValueTypeArray instead.
            if (type.GetType().IsArray && type.GetType().GetElementType().IsValueType)
            {
                return util.WriteValueTypeArray((System.Array)type);
            }
            else
            {
                return type.ToString();
            }
        }
    }
}
