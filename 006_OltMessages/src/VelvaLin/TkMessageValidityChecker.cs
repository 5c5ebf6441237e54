/*
 * Checks message classes by reflection and returns graded findings on how they are declared for
 * the packing framework. Check runs three passes, on class attributes, on message fields and on
 * generated-code limits, and each pass appends Result objects to one shared list. The field pass
 * recurses through field types and list element types into nested classes and enums. The instance
 * keeps a map from each pair of message ID and ID field type to the first class that claimed it,
 * so reusing one checker over many types, for example those from GetAllTkMessageTypes, finds
 * collisions between classes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AutoPacker;
using MeldeRo;
using Utilities;

namespace VelvaLin
{
	public class TkMessageValidityChecker 
	{
		/// <summary>
		/// One finding: how serious it is, a text meant to follow the type name, and the type it
		/// concerns.
		/// </summary>
		public class Result
		{
			private Severities _severity;
			private string _problem;
			private Type _offendingClass;

			public Severities Severity   { get { return _severity; } }
			public string     Problem    { get { return _problem; } }
			public Type       OffendingClass { get { return _offendingClass; } }

			public Result (Severities severity, string problem, Type offendingClass)
			{
				_severity = severity;
				_problem = problem;
				_offendingClass = offendingClass;
			}
		}

		/// <summary>
		/// The declared order Low, Medium, High is what the minimum-severity filter compares.
		/// </summary>
		public enum Severities {Low, Medium, High};

		/// <summary>
		/// Dictionary key; Equals and GetHashCode compare by value, so pairs built from different
		/// attributes match.
		/// </summary>
		private class MsgIdAndIdType
		{
			public ushort  MsgId;
			public Type    IdType;

			public MsgIdAndIdType(ushort msgId, Type idType)
			{
				MsgId  = msgId;
				IdType = idType;
			}

			public override bool Equals(object obj)
			{
				MsgIdAndIdType o = obj as MsgIdAndIdType;
				if(o == null)
				{
					return false;
				}
				else
				{
					return ((MsgId == o.MsgId) && (IdType == o.IdType));
				}
			}

			/// <summary>
			/// A null IdType hashes by the ID alone, which agrees with Equals treating two null
			/// types as equal.
			/// </summary>
			public override int GetHashCode()
			{
				if(IdType == null)
				{
					return MsgId.GetHashCode();
				}
				return MsgId.GetHashCode() ^ IdType.FullName.GetHashCode();
			}
		}

		public TkMessageValidityChecker()
		{
			_msgIdAndIdTypeToClass = new Dictionary<MsgIdAndIdType,Type>();
		}

		/// <summary>
		/// A null or wrong type gets a single High result and no other checks, since the later
		/// passes need a message class.
		/// </summary>
		public Result[] Check(Type tkMessageType)
		{
			if(tkMessageType == null)
			{
				return new Result[] { new Result(Severities.High, "cannot be null", tkMessageType)	} ;
			}
			// IsSubclassOf is false for the base classes themselves, so TkMessage and
			// TkAutonomousMessage are rejected too.
			if(tkMessageType.IsSubclassOf(typeof(VelvaLin.TkMessage)) == false  && 
                tkMessageType.IsSubclassOf(typeof(VelvaLin.TkAutonomousMessage)) == false)
			{
				return new Result[] { new Result(Severities.High, "must be a subclass of TkMessage or TkAutonomousMessage", tkMessageType) };
			}

			List<Result> results = new List<Result>();

			CheckMessageClass(tkMessageType, results);
			CheckMessageFields(tkMessageType, results);
			CheckCSpecificProblems(tkMessageType, results);

			return results.ToArray();
		}

		/// <summary>
		/// Example: with minSeverity Medium, Medium and High results are kept and Low ones are
		/// dropped.
		/// </summary>
		public Result[] Check(Type tkMessageType, Severities minSeverity)
		{
			List<Result> lst = new List<Result>();

			foreach(Result r in Check(tkMessageType))
			{
				if(r.Severity >= minSeverity)
				{
					lst.Add(r);
				}
			}

			return lst.ToArray();
		}

		/// <summary>
		/// Only exported types of the assembly that holds TkMessage are scanned, and only
		/// subclasses of TkMessage are kept.
		/// </summary>
		public static Type[] GetAllTkMessageTypes()
		{
			Assembly a = Assembly.GetAssembly(typeof(TkMessage));

			List<Type> list = new List<Type>();

			foreach(Type t in a.GetExportedTypes())
			{
				if(t.IsSubclassOf(typeof(TkMessage)))
				{
					list.Add(t);
				}
			}

			return list.ToArray();
		}

		private void CheckMessageClass(Type tkMessageType, List<Result> lst)
		{
			// The ID field type is part of the collision key below and also decides the autonomous
			// check.
			Type idType = FindIdType(tkMessageType); //	returns null if no ID found!
			string idTypeStr = (idType == null) ? "<none>" : idType.Name;

			object[] attrs = tkMessageType.GetCustomAttributes(typeof(TkMessageClassifierAttribute), false);
			if(attrs.Length == 0)
			{
				lst.Add(new Result(Severities.High, "not classified by any message ID", tkMessageType));
			}
			else
			{
				List<ushort> ids = new List<ushort>();
				List<MessageTypes> msgTypes = new List<MessageTypes>();

				foreach(TkMessageClassifierAttribute m in attrs)
				{
					// Duplicates inside one class are found by keeping every ID and type seen so
					// far in local lists.
					if(ids.Contains(m.msgId))	// try to classify for the same ID more than once?!
					{
						lst.Add(new Result(Severities.Medium, "classified by message ID " + m.msgId + " more than once", tkMessageType));
					}
					else
					{
						ids.Add(m.msgId);
					}

					if(msgTypes.Contains(m.assocType))
					{
						lst.Add(new Result(Severities.Medium, "classified as a " + m.assocType + " more than once", tkMessageType));
					}
					else
					{
						msgTypes.Add(m.assocType);
					}

					// The first class to claim a pair keeps it; each later class with the same
					// pair gets a Medium result naming that first class.
					MsgIdAndIdType msgAndIdType = new MsgIdAndIdType(m.msgId, idType);
					if(_msgIdAndIdTypeToClass.ContainsKey(msgAndIdType))
					{
						Type otherMsgType = _msgIdAndIdTypeToClass[msgAndIdType];
						lst.Add(new Result(Severities.Medium, 
							"classified by message ID " + m.msgId + " and ID field type " + idTypeStr + ", but message " + otherMsgType.Name + " was already classified by that combination", tkMessageType));
					}
					else
					{
						_msgIdAndIdTypeToClass[msgAndIdType] = tkMessageType;
					}
				}
			}
		
			object[] commentAtts = tkMessageType.GetCustomAttributes(typeof(CommentAttribute), false);
			if(commentAtts.Length == 0)
			{
				lst.Add(new Result(Severities.Low, "has no comment field", tkMessageType));
			}
			else if(commentAtts.Length > 1)
			{
				lst.Add(new Result(Severities.Low, "has more than one comment field", tkMessageType));
			}


			// Autonomous classes need IDs of at least 0x8000 and the Autonomous type; for example
			// 0x8003 passes and 0x42 gives a High result.
			if(tkMessageType.IsSubclassOf(typeof(VelvaLin.TkAutonomousMessage)))
			{
				if(idType != null)
				{
					lst.Add(new Result(Severities.Low, "has an ID field but is an autonomous message", tkMessageType));
				}
				foreach(TkMessageClassifierAttribute attr in attrs)
				{
					if(attr.msgId < 0x8000)
					{
						lst.Add(new Result(Severities.High, "is an autonomous message with ID < 0x8000", tkMessageType));
					}
					if(attr.assocType != MessageTypes.Autonomous)
					{
						lst.Add(new Result(Severities.High, "is an autonomous message, but is classified as a " + attr.assocType, tkMessageType));
					}
				}
			}
            else // Not tkAutonomousMessage 
			{
				// The mirror rule: IDs of 0x8000 and above, or the Autonomous type, give High
				// results on ordinary messages.
				foreach(TkMessageClassifierAttribute attr in attrs)
				{
					if(attr.msgId >= 0x8000)
					{
						lst.Add(new Result(Severities.High, "is a non-autonomous message with ID >= 0x8000", tkMessageType));
					}
					if(attr.assocType == MessageTypes.Autonomous)
					{
						lst.Add(new Result(Severities.High, "is a non-autonomous message, but is classified as a "+attr.assocType, tkMessageType));
					}
				}
			}
		}

		private void CheckMessageFields(Type classType, List<Result> lst)
		{
			// A class that cannot be built is reported once, and its fields are still checked.
			object sampleObj = DefaultConstruct(classType);
			if(sampleObj == null)
			{
				lst.Add(new Result(Severities.High, "no default constructor", classType));
			}
			
			int nFields = 0;

			// SendingUtil is used only to list the fields in inheritance order, the order in which
			// they are packed.
			FieldInfo[] fields = new SendingUtil(null).GetFieldsInInheritanceOrder(classType);
			foreach(FieldInfo f in fields)
			{
				object[] messageFieldAttributes = f.GetCustomAttributes(typeof(MessageFieldAttribute), false);
				if(messageFieldAttributes.Length > 0)
				{
					// Only the first MessageField attribute is used for the flag tests below.
					MessageFieldAttribute mfa = (MessageFieldAttribute)messageFieldAttributes[0];
					nFields++;

					// if not public or is static
					if(f.IsPublic == false || f.IsStatic == true)
					{
						lst.Add(new Result(Severities.Medium, "field "+f.Name+" is a message field, but is either static or not public", classType));
					}
					// more than one PackAttributes
					if(messageFieldAttributes.Length > 1)
					{
						lst.Add(new Result(Severities.Low, "field "+f.Name+" has more than one message field attribute", classType));
					}
					// in case of using old style TkCountField
					if((mfa.PackAttribute & PackAttributes.CountField) != 0)
					{
						lst.Add(new Result(Severities.Low, "field "+f.Name+" uses old-style CountField", classType));
					}
					// if the PackAttributes indicate that it is never packed or unpacked
					if(((int)mfa.PackAttribute & 0x7FFE) == 0)
					{
						lst.Add(new Result(Severities.Low, "field "+f.Name+" is never packed or unpacked", classType));
					}

					// If the field is a TkList, the message must be sample constructible
					if(IsTkList(f.FieldType))
					{
						if(sampleObj == null)
						{
							lst.Add(new Result(Severities.Medium, "field "+f.Name+" is a TkList but wasn't constructed properly (was null)", classType));
						}
					}

					if(f.GetCustomAttributes(typeof(TkMaxLengthAttribute), false).Length > 0)
					{
						// A field carrying the attribute passes if its type, or a generic base of
						// it, is TkVariableList.
						if(IsGenericSubClass(f.FieldType, typeof(TkVariableList<>)) == false)
						{
							lst.Add(new Result(Severities.Medium, "field " + f.Name + " has a TkMaxLengthAttribute but isn't a TkVariableList", classType));
						}
					}

					if(f.GetCustomAttributes(typeof(TkFixedLengthAttribute), false).Length > 0)
					{
						// A TkFixedLengthAttribute placed on a non-generic field type is
						// reported as well.
						if(!f.FieldType.IsGenericType || (f.FieldType.GetGenericTypeDefinition() != typeof(TkFixedList<>)))
						{
							// Unlike the check above, only the exact generic definition
							// TkFixedList counts, not a subclass of it.
							lst.Add(new Result(Severities.Medium, "field " + f.Name + " has a TkFixedLengthAttribute but isn't a TkFixedList", classType));
						}
					}
				} // end if packable

				// This comment check runs on every field, including those without a MessageField
				// attribute.
				object[] commentAtts = f.GetCustomAttributes(typeof(CommentAttribute), false);
				if(commentAtts.Length == 0)
				{
					lst.Add(new Result(Severities.Low, "field " + f.Name + " has no comment field", classType));
				}
				else if(commentAtts.Length > 1)
				{
					lst.Add(new Result(Severities.Low, "field " + f.Name + " has more than one comment field", classType));
				}

				// Every field type is checked in turn, and classes among them lead back into
				// CheckMessageFields.
				CheckNonMessageClass(f.FieldType, lst);
			}

			// The count only matters for nested classes; a top-level message with no fields gives
			// no result.
			if(!(classType.IsSubclassOf(typeof(VelvaLin.TkMessage)) || classType.IsSubclassOf(typeof(VelvaLin.TkAutonomousMessage))))
			{
				if(nFields == 0)
				{
					lst.Add(new Result(Severities.Medium, "has no message fields", classType));
				}
			}
		}

		/// <summary>
		/// Checks a field's type: a list is replaced by its element type, an enum is checked for
		/// comments and then replaced by its underlying type, and a class is checked recursively.
		/// </summary>
		private void CheckNonMessageClass(Type classType, List<Result> lst)
		{
			// unwrap any TkLists
			Type t = (IsTkList(classType)) ? GetTkElementType(classType) : classType;
			if(t.IsEnum) // if it's an enum
			{
				object[] commentAtts = t.GetCustomAttributes(typeof(CommentAttribute), false);
				if(commentAtts.Length == 0)
				{
					lst.Add(new Result(Severities.Low, "has no comment field", t));
				}
				else if(commentAtts.Length > 1)
				{
					lst.Add(new Result(Severities.Low, "has more than one comment field", t));
				}

				foreach(string enumName in Enum.GetNames(t))
				{
					FieldInfo f = t.GetField(enumName);

					object[] commentAttsForEnum = f.GetCustomAttributes(typeof(CommentAttribute), false);
					if(commentAttsForEnum.Length == 0)
					{
						lst.Add(new Result(Severities.Low, "field " + f.Name + " has no comment field", t));
					}
					else if(commentAttsForEnum.Length > 1)
					{
						lst.Add(new Result(Severities.Low, "field " + f.Name + " has more than one comment field", t));
					}
				}

				// change our type to the base type of the enum
				t = Enum.GetUnderlyingType(t);
			}

			// Example: an enum backed by int lands here as int and gets a Medium result, while one
			// backed by byte or ushort passes.
			if(t.IsValueType)
			{
				if((t == typeof(float))   || (t == typeof(double)) || (t == typeof(decimal)) ||
				   (t == typeof(sbyte))   || (t == typeof(int))    || (t == typeof(long)))
				{
					// sbyte because it's unusual
					// int, long because they introduce byte-order problems

					lst.Add(new Result(Severities.Medium, "type cannot be packed or unpacked", t));
				}
			}
			else if(t.IsClass)
			{
				object[] commentAtts = t.GetCustomAttributes(typeof(CommentAttribute), false);
				if(commentAtts.Length == 0)
				{
					lst.Add(new Result(Severities.Low, "has no comment field", t));
				}
				else if(commentAtts.Length > 1)
				{
					lst.Add(new Result(Severities.Low, "has more than one comment field", t));
				}

				CheckMessageFields(t, lst);
			}
			else
			{
				lst.Add(new Result(Severities.Medium, "type not recognized", classType));	
			}
		}

		private void CheckCSpecificProblems(Type tkMessageType, List<Result> lst)
		{
			// The count is taken even when the class opts out of code generation; it is only used
			// if code is generated.
			int nestedListsWithNoMax = CountNestedListsWithNoMax(tkMessageType);
			bool needsGeneratedCode = true;
			object[] generatedAttrs = tkMessageType.GetCustomAttributes(typeof(GeneratedCodeAttribute), false);
			if(generatedAttrs.Length > 0)
			{
				if(((GeneratedCodeAttribute)generatedAttrs[0]).Behavior == CodeGenerationBehavior.DontGenerate)
				{
					needsGeneratedCode = false;
				}
			}
			if (needsGeneratedCode)
            {
				// A single unbounded nested list is allowed; two or more give a result.
				if(nestedListsWithNoMax > 1)
				{
					lst.Add(new Result(Severities.Medium, "has more than one limitless nested list", tkMessageType));
				}

                System.Collections.Generic.List<System.Type> classType = new System.Collections.Generic.List<Type>();
                FindOutOfNamspaceClasses(tkMessageType, classType);
                foreach (Type t in classType)
                {
                    lst.Add(new Result(Severities.Medium, "is not in the VelvaLin namespace!", t));

                }

 			}
		}

		/// <summary>
		/// Collects the types reached through message fields whose namespace lies outside VelvaLin;
		/// a type outside is added and not searched further.
		/// </summary>
		private static void FindOutOfNamspaceClasses(System.Type parentClass, System.Collections.Generic.List<Type> list)
        {
            if (IsTkList(parentClass))
            {
                FindOutOfNamspaceClasses(GetTkElementType(parentClass), list);
            }
            else if (parentClass.IsEnum || parentClass.IsClass)
            {
                // Both the exact "VelvaLin" namespace and child namespaces are accepted. A type
                // with no namespace makes StartsWith throw here.
                if (("VelvaLin" != parentClass.Namespace) && (parentClass.Namespace.StartsWith("VelvaLin.")) == false)
                {
                    list.Add(parentClass);

                }
                else
                {
                    // Only fields with a MessageField attribute are followed, unlike the field
                    // pass, which looks at every field.
                    foreach (System.Reflection.FieldInfo f in new SendingUtil(null).GetFieldsInInheritanceOrder(parentClass))
                    {
                        object[] messageFieldAttributes = f.GetCustomAttributes(typeof(MessageFieldAttribute), false);
                        if (messageFieldAttributes.Length > 0)
                        {
                            FindOutOfNamspaceClasses(f.FieldType, list);
                        }
                    }
                }
            }

        }

		/// <summary>
		/// Walks up the base types while each is generic; the first type that is not generic ends
		/// the search with false.
		/// </summary>
		private static bool IsGenericSubClass(Type decendant, Type ancestor)
		{
			if(decendant.IsGenericType)
			{
				if(decendant.GetGenericTypeDefinition() == ancestor)
				{
					return true;
				}
				// Example: TkVariableList<byte> checked against TkList<> moves to its base type
				// and is tested again there.
				return IsGenericSubClass(decendant.BaseType, ancestor);
			}
			else
			{
				return false;
			}
		}

		private static bool IsTkList(Type t)
		{
			return IsGenericSubClass(t, typeof(VelvaLin.TkList<>));
		}

		/// <summary>
		/// The element type is taken as the first generic argument of the list type itself.
		/// </summary>
		private static Type GetTkElementType(Type t)
		{
			return t.GetGenericArguments()[0];
		}

		/// <summary>
		/// Counts TkVariableList fields with no TkMaxLength attribute, descending through list
		/// element types and nested classes. Example: one unbounded list of a class that holds
		/// another unbounded list gives 2.
		/// </summary>
		private static int CountNestedListsWithNoMax(Type classType)
		{
			int count = 0;

			FieldInfo[] fields = new SendingUtil(null).GetFieldsInInheritanceOrder(classType);
			foreach(FieldInfo f in fields)
			{
				object[] messageFieldAttributes = f.GetCustomAttributes(typeof(MessageFieldAttribute), false);
				if(messageFieldAttributes.Length > 0)
				{
					MessageFieldAttribute mfa = (MessageFieldAttribute)messageFieldAttributes[0];
					Type t = f.FieldType;
					if(IsTkList(t))
					{
						if(IsGenericSubClass(t, typeof(TkVariableList<>)))
						{
							if(f.GetCustomAttributes(typeof(TkMaxLengthAttribute), false).Length == 0)
							{
								count++;
							}
						}
						t = GetTkElementType(t);
					}
					// Recurses into the element type or the field type; simple types have no
					// message fields and add 0.
					count += CountNestedListsWithNoMax(t);
				}
			}
			return count;
		}

		/// <summary>
		/// Any failure in construction, such as a missing public parameterless constructor, comes
		/// back as null.
		/// </summary>
		private object DefaultConstruct(Type toConstruct)
		{
			try
			{
				return Activator.CreateInstance(toConstruct);
			}
			catch
			{
				return null;
			}
		}

		// returns null if none found
		private static Type FindIdType(Type tkMessageType)
		{
			FieldInfo[] fields = new SendingUtil(null).GetFieldsInInheritanceOrder(tkMessageType);
			foreach(FieldInfo f in fields)
			{
				object[] messageFieldAttributes = f.GetCustomAttributes(typeof(MessageFieldAttribute), false);
				foreach(MessageFieldAttribute m in messageFieldAttributes)
				{
					if((m.PackAttribute & PackAttributes.Id) != 0)
					{
						return f.FieldType;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Filled across calls to Check and never cleared, so results depend on the order in which
		/// types are checked.
		/// </summary>
		private Dictionary<MsgIdAndIdType, Type> _msgIdAndIdTypeToClass;
	}

}
