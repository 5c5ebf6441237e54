using System;
using System.Collections.Generic;
using System.Reflection;
using Utilities;

namespace AutoPacker {
    public class ClassificationContext {            // AutoPacker may pass to ObjectClassifierAttribute GetClassifier methods
        private byte numOltEponPorts;
        private byte numOltLnpPorts;

        public ClassificationContext(byte numOltEponPorts, byte numOltLnpPorts) {
            this.numOltLnpPorts = numOltLnpPorts;
            this.numOltEponPorts = numOltEponPorts;
        }

        public byte NumOltLnpPorts {
            get { return numOltLnpPorts; }
        }

        public byte NumOltEponPorts {
            get { return numOltEponPorts; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ClassifiedByField : Attribute {
        public Type classType;
        public string fieldName;

        public ClassifiedByField(Type type, string fieldName) {
            this.fieldName = fieldName;
            this.classType = type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ClassifiedByAttribute : Attribute {     // Used in IAutoPackable to indicate the Classes for the known message classifieds
        public Type classType;
        public ClassifiedByAttribute(Type type) {           // Used in IClassifiedPack for known types
            this.classType = type;
        }
        
    }

    public class TypeAndClassifier {

        public object classifierValue;
        public Type toType;

        public TypeAndClassifier(object classifierValue, Type toType) {
            this.classifierValue = classifierValue;
            this.toType = toType;
        }

        public override string ToString() {
            if (classifierValue != null) {
                return classifierValue.ToString();
            } else {
                return toType.Name;
            }
        }
    }

    public class ObjectClassifierAttribute : Attribute {
        public bool isDefault;
        public object classifier;

        /// <summary>
        /// Lists every class registered for the classifier attribute named by the first
        /// [ClassifiedBy] field declared directly on typeIn. The default entry, if any, comes first
        /// with a null classifier; an empty array means no such field or no registrations.
        /// </summary>
        public static TypeAndClassifier[] GetClassifiedTypesFor(Type typeIn) {
            LoadMetaData();

			Type t;
			List<TypeAndClassifier> l = new List<TypeAndClassifier>();
            FieldInfo f = null;
            FieldInfo[] fields = FieldGetter.GetFieldsInDeclareOrder(typeIn);
            for (int i = 0; i < fields.Length; i++) {
                FieldInfo fieldInfo = fields[i];
                // Inherited fields are skipped, so a subclass must declare its own [ClassifiedBy]
                // field.
                if ((fieldInfo.DeclaringType != typeIn) || (fieldInfo.GetCustomAttributes(typeof(ClassifiedByAttribute), false).Length == 0))
                    continue;
                f = fieldInfo;
                break;
            }
            if (f != null) {
                ClassifiedByAttribute cbfa = (ClassifiedByAttribute)f.GetCustomAttributes(typeof(ClassifiedByAttribute), false)[0];
                t = cbfa.classType;
                if (perTypeHash.ContainsKey(t)) {

                    if (perTypeDefaultHash.ContainsKey(t)) {
                        l.Add(new TypeAndClassifier(null, perTypeDefaultHash[t]));
                    }
                    foreach (object o in perTypeHash[t].Keys) {
                        l.Add(new TypeAndClassifier(o, perTypeHash[t][o]));
                    }
                }
            }
            return l.ToArray();
        }


        // You can mark a class with this attribute and it will setup a connection
        // from this conbstant to the class marked. Note that marking must be occur
        // inside a class you must inhereit from IClassifiedPack
        //
        // You may write a single default typename with (true) this will be used if no classifier matches it
        //
        // Note that you may also specify the classifier value via a function GetClassifier() (no args) - used instead if present
        // Add an interface IDeferredMatch if you want to save a slot for a later match (i.e. this will result in the 
        // DeferredMatch function found in this class being call)


        private static void ProcessAssembly(Assembly a) {
            try {
                // Only exported types are scanned, so a class registered through a non-public type
                // is never found.
                foreach (Type tt in a.GetExportedTypes()) {
                    object[] oa = tt.GetCustomAttributes(false);
                    foreach (object o in oa) {
                        if (o is ObjectClassifierAttribute) {
                            FixUpOne((ObjectClassifierAttribute)o, tt);
                        }
                    }
                }
            } catch (NotSupportedException) {
                // NOt all types support GetExportedTypes and throw an exception - ignore
            } catch (ReflectionTypeLoadException) {
                // An assembly with types from an assembly that is not there (WPF under Mono) - ignore
            }
        }

        /// <summary>
        /// Keyed by the concrete attribute subclass, then by classifier value, giving the message
        /// class to create.
        /// </summary>
        private static Dictionary<Type, Dictionary<object, Type>> perTypeHash = new Dictionary<Type, Dictionary<object, Type>>();
        private static Dictionary<Type, Type> perTypeDefaultHash = new Dictionary<Type, Type>();
        public static bool metaDataLoaded = false;
        private static int uid = 1;
        public static bool classDebug = false;

        private static void LoadMetaData() {
            // Both the first load and later assembly loads lock this table, so registrations do
            // not interleave.
            lock (perTypeHash) {
                if (metaDataLoaded) {
                    return;
                }
                AppDomain currentDomain = AppDomain.CurrentDomain;
                // Subscribed before the existing assemblies are scanned, so an assembly that loads
                // during the scan is still registered.
                currentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

                // Register the classifications of every assembly already loaded
                foreach (Assembly a in currentDomain.GetAssemblies()) {
                    ProcessAssembly(a);
                }
                metaDataLoaded = true;

            }
        }
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args) {
            // Update the classification hash everytime I load a new assembly
            lock (perTypeHash) {
                Assembly a = args.LoadedAssembly;
                ProcessAssembly(a);
            }
        }

        private static void FixUpOne(ObjectClassifierAttribute o, Type toClass) {
            if (o.isDefault) {
                WriteLine("Default for " + o.GetType() + " is " + toClass);
                // A later default for the same attribute type overwrites the earlier one.
                perTypeDefaultHash[o.GetType()] = toClass;
                return;
            }

            Dictionary<object, Type> realHash = perTypeHash.ContainsKey(o.GetType()) ? perTypeHash[o.GetType()] : null;
            if (realHash == null) {
                realHash = new Dictionary<object, Type>();
                perTypeHash[o.GetType()] = realHash;
                WriteLine(o.GetType() + " entered");
            }

            object val = o.classifier;
            // if the type has a GetClassifier, then call it to get optional 'per instance' classifier
            // This ata may be dynamically generated.
            MethodInfo mi = toClass.GetMethod("GetClassifier");
            if (mi != null) {
                val = mi.Invoke(null, new object[] { });
            }
            // Deferred-match entries get a unique integer key so they never collide; their real
            // match is decided later by DeferredMatch.
            if (o is IDeferredMatch) {
                val = uid++;
            }
            // A duplicate classifier replaces the earlier class without warning.
            realHash[val] = toClass;

            WriteLine("Added: " + o.GetType() + " " + val + " " + toClass);
        }
        private static void WriteLine(string s) {
            System.Diagnostics.Debug.WriteLineIf(classDebug, s);
        }
        private static void Write(string s) {
            System.Diagnostics.Debug.WriteIf(classDebug, s);
        }

        // Only sublcasses are supposed to be using us
        protected ObjectClassifierAttribute(object classifier) {
            this.classifier = classifier;
            isDefault = false;
        }
        protected ObjectClassifierAttribute() {
            isDefault = true;
        }

        /// <summary>
        /// Asks each registered class in turn through its static DeferredMatch(classifier, context)
        /// and returns the first that accepts. With no match the default is used, and a missing
        /// default throws KeyNotFoundException.
        /// </summary>
        private static Type GetDeferredClassification(Type classType, object classifier, ClassificationContext classContext) {
            foreach (Type t in perTypeHash[classType].Values) {

                MethodInfo mi = t.GetMethod("DeferredMatch");
                if (mi == null) {
                    throw new Exception("Can't find deferred match for " + t.Name);
                }

                if ((bool)mi.Invoke(null, new object[] { classifier, classContext })) {
                    return t;
                }

            }
            return perTypeDefaultHash[classType];
        }

        // Type Class can be IClassifiedPack or ClassifierAttribute or a TlvAttribute
        public static Type GetClassifiedTypeForClassifier(Type classType, object classifier, ClassificationContext classContext) {
            LoadMetaData();

            // Deferred attribute types bypass the value lookup entirely.
            if ((classType.GetInterface("IDeferredMatch") != null)) {
                return GetDeferredClassification(classType, classifier, classContext);
            }
            Dictionary<object, Type> realHash = perTypeHash.ContainsKey(classType) ? perTypeHash[classType] : null;

            Type toType;
            if (realHash == null) {
                toType = perTypeDefaultHash.ContainsKey(classType) ? perTypeDefaultHash[classType] : null;
            } else {
                // Classifier keys compare by Equals, so a boxed byte 5 does not match a boxed int
                // 5.
                toType = realHash.ContainsKey(classifier) ? realHash[classifier] : null;
                if (toType == null) {
                    // Use the 'Default' one from the list; 
                    toType = perTypeDefaultHash.ContainsKey(classType) ? perTypeDefaultHash[classType] : null;
                }
            }
            if (toType == null) {
                // If this happens you are probably trying to do a Get/Set on an tlv or complex type this is not a file
                // marked with the ObjectClassifierAttribute
                throw new Exception("Error looking up " + classType);
            }
            return toType;
        }



        // This is teh routine that actually does the work to 'classifier' a class
        // this allocates memory on teh free store so it 'could' (want to do checking)
        // run out of memery.
        public static object GetObjectForClassiferType(Type classType, object classifier, ClassificationContext classContext) {
            // A lookup failure throws inside this call, so o stays null only if that call returns
            // null.
            Type toType = GetClassifiedTypeForClassifier(classType, classifier, classContext);
            object o = null;
            if (toType != null) {
                // Only a public parameterless constructor is found; a class without one fails here
                // at run time.
                ConstructorInfo ci = toType.GetConstructor(new System.Type[] { });
                if (ci == null) {
                    throw new Exception(toType + " must have a default constructor");
                }
                o = ci.Invoke(new object[] { });
            }
            WriteLine("Lookup on " + classType + " and " + classifier + " yields " + (o != null ? o.GetType().ToString() : "null"));
            return o;

        }
        public static object GetObjectForClassifierField(ClassifiedByField byField, object classifier, ClassificationContext classContext) {
            return GetObjectForClassiferType(byField.classType, classifier, classContext);
        }

        public static object GetObjectForClassifier(ClassifiedByAttribute attr, object classifier, ClassificationContext classContext) {
            return GetObjectForClassiferType(attr.classType, classifier, classContext);
        }

    }
}
