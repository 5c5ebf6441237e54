using System;
using System.Collections;
using System.Reflection;

using AutoPacker;
using Utilities;

namespace MeldeRo
{
    /// <summary>
    /// Class to store target class and value of classification field
    /// </summary>
    public class TypeAndTkMessageClassifier
    {
        /// <summary>
        /// The classifier attribute that registered t, which carries the message id and the message
        /// type mask.
        /// </summary>
        public TkMessageClassifierAttribute c;

        public Type t;

        public override string ToString()
        {
            // Gives a readable display name for the type, with spaces inserted at its capital
            // letters.
            return util.SpaceOnCaps(t.Name);
        }

        public TypeAndTkMessageClassifier(TkMessageClassifierAttribute c, Type t)
        {
            this.c = c;
            this.t = t;
        }
    }

	/// <summary>
	///  Tk receiver message index attribute.
    ///  
    ///  The constructor connects a message id and the message type with the class
    ///  that the attribute is attached to.  The AutoPacker object will use this
    ///  information to automatically decode arriving messages.
    ///  
    ///  ClassifiedByFieldAttribute is the opposite of this attribute.
	///  
	///  Tk* message parameter types must use this attribute to declare all concrete message types.
	/// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TkMessageClassifierAttribute : Attribute
    {
        // ---------------------------------------------------------------------------
        // Limitations of this technique:
        // 1. Only the main TK header will be classified by the message id, since all
        //    body parts are optional
        // 2. The TkMessage class must have all fields listed
        // ---------------------------------------------------------------------------

        /// <summary>
        /// Message type ("at home" type, not specialized type)
        /// </summary>
        public UInt16 msgId;

        /// <summary>
        /// Is this class used in requests, notifications, responses, etc.  Bitmask.
        /// </summary>
        public MessageTypes assocType;


        /// <summary>
        /// This table stores, for each message with a TK header, the classifier and
        /// specialized type
        /// </summary>
        static Hashtable byMsgId = new Hashtable();

        /// <summary>
        /// Set of every classified type; only the keys are used, and the value is always true.
        /// </summary>
        static Hashtable allTypes = new Hashtable();


        /// <summary>
        /// Use reflection to navigate through the hierarchy to find the type of the
        /// real Message Id field
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static Type FindIdType(Type t)
        {
            // SendingUtil is used here only to list the fields of t, base class first.
            SendingUtil su = new SendingUtil(null);

            // is TkMessage base?  use the union
            FieldInfo[] fi = su.GetFieldsInInheritanceOrder(t);
            foreach (FieldInfo i in fi)
            {
                Object[] attrs = i.GetCustomAttributes(typeof(MessageFieldAttribute), true);
                if (attrs.Length > 0)
                {
                    MessageFieldAttribute a = (MessageFieldAttribute)attrs[0];
                    // The first field whose pack attribute has this bit set decides the key type;
                    // if no field has it, t itself is the key.
                    if ((a.PackAttribute & (PackAttributes)32768) != 0)
                    {
                        return i.FieldType;
                    }
                }
            }

            // otherwise, use standard message decoding                
            return t;
        }


        /// <summary>
        /// Look through a type for classification attributes
        /// </summary>
        /// <param name="t"></param>
        private static void FixUpOne(TkMessageClassifierAttribute o, Type t)
        {
            // Each message id maps to an inner table keyed by id type, so one id can resolve to
            // several concrete types.
            Hashtable h = (Hashtable)byMsgId[o.msgId];

            if (h == null)
            {
                h = new Hashtable();
            }

            Type idType = FindIdType(t);
            TypeAndTkMessageClassifier tt = new TypeAndTkMessageClassifier(o, t);
            // A second class with the same id and id type overwrites the earlier entry, so only
            // the last one registered remains.
            h[idType] = tt;

            byMsgId[o.msgId] = h;

            allTypes[t] = true;
        }


        static bool metaDataLoaded = false;

        private static void ProcessAssembly(Assembly a)
        {
            try
            {
                Type[] types = a.GetExportedTypes();
                foreach (Type t in types)
                {
                    // Inherited attributes are excluded, so a subclass is registered only through
                    // the attributes declared on it.
                    Object[] attrs = t.GetCustomAttributes(typeof(TkMessageClassifierAttribute), false);
                    foreach (TkMessageClassifierAttribute o in attrs)
                    {
                        FixUpOne(o, t);
                    }
                }
            }
            catch (NotSupportedException)
            {
                // dynamic type, ignore
            }
            catch (ReflectionTypeLoadException)
            {
                // An assembly with types from an assembly that is not there (WPF under Mono) - ignore
            }
        }

        /// <summary>
        /// Not locked; two threads calling at once could both subscribe to the event and both scan
        /// the assemblies.
        /// </summary>
        static void LoadMetaData()
        {
            if (metaDataLoaded)
                return;

            // The handler is subscribed before the scan so that assemblies loaded during the scan
            // are also registered.
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

            // Loop over all previously loaded asemblies
            Assembly a;
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly ldA in loadedAssemblies)
            {
                a = ldA;
                ProcessAssembly(a);
            }

            // Set only after the scan, so a call made during the scan will start loading again.
            metaDataLoaded = true;
        }


        /// <summary>
        /// Called when a new assembly is loaded into our assembly domain
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        static void CurrentDomain_AssemblyLoad(Object sender, AssemblyLoadEventArgs args)
        {
            // There may be a new MeldeRo message that we didn't know of before
            //  (Note that this can include references to MeldeRo.dll that were loaded
            //  from the OLTApplication, TestApplication, etc. directory, in addition to
            //  normal library loads.)
            ProcessAssembly(args.LoadedAssembly);
        }


        /// <summary>
        /// Get all referenced Tk* classes, both parents and leaves
        /// </summary>
        /// <returns></returns>
        public static Type[] GetAllClassifiedTypes()
        {
            // Loads lazily on first use; the result is a snapshot and will not include types from
            // assemblies loaded later.
            if (!metaDataLoaded)
                LoadMetaData();
            ArrayList al = new ArrayList(allTypes.Keys);
            return (Type[])al.ToArray(typeof(Type));
        }


        /// <summary>
        /// Get a symbol which represents all concrete types that are associated with a
        /// particular message id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static TypeAndTkMessageClassifier[] GetTypesClassifiedByMsgId(ushort id)
        {
            if (!metaDataLoaded)
                LoadMetaData();
            // An id with no registered classes gives an empty array rather than null.
            if (byMsgId[id] != null)
            {
                Hashtable msgh = (Hashtable)byMsgId[id];
                ArrayList al = new ArrayList(msgh.Values);
                return (TypeAndTkMessageClassifier[])al.ToArray(typeof(TypeAndTkMessageClassifier));
            }
            else
            {
                return new TypeAndTkMessageClassifier[0];
            }
        }


        /// <summary>
        /// Declare a message classifier with a certain id number and the intended use
        /// </summary>
        /// <param name="msgId"></param>
        public TkMessageClassifierAttribute(UInt16 msgId, MessageTypes assocType)
        {
            this.assocType = assocType;
            this.msgId = msgId;
        }

        /// <summary>
        /// Declare a classifier with no associated message id (useful for including stuff in the union, and automatically
        /// setting the message id)
        /// </summary>
        public TkMessageClassifierAttribute()
        {
            // nothing for now
        }
    }
}
