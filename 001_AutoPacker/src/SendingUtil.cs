/*
 * Serializes objects to a BinaryWriter and rebuilds them from a BinaryReader by walking their
 * fields through reflection, base-class fields first. Packing runs AutoPack to PackFieldSet to
 * WriteField, and WriteField recurses into nested objects and arrays. Unpacking runs AutoUnpack or
 * AutoUnpackByClassification to UnpackNextField, then ReadField, ReadFieldByClass and
 * ReadClassType, which recurse the same way. Field attributes choose which fields take part for a
 * message type, write or read array length prefixes, size arrays from count fields and cap a
 * record at a length read from the stream. During unpacking a classifier can replace the object
 * being filled with a derived instance, copying the fields already read and going on with the
 * derived type's fields, using the ClassificationContext given to the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.IO;

namespace AutoPacker {
	using Utilities;
	/// <summary>
	/// This class is used to automatically pack/unpack class types by using reflection.
	/// </summary>
	public class SendingUtil {
		//during an unpack (IE only), it is sometimes going to be useful to know the 
		//context, which in this case is a ClassificationContext to be 
		//passed into the classifier methods for data video services
		private ClassificationContext classContext;
		/// <summary>
		/// Read-only access to the context, which is fixed at construction and is passed to the
		/// ObjectClassifierAttribute lookups in InheritIfNeeded and ReadField and to any DoSubtract
		/// method.
		/// </summary>
		public ClassificationContext ClassificationContext {
			get {
				return classContext;
			}
		}
		//This constructor could be used if the ClassificationContext is required, IE in IE
		public SendingUtil( ClassificationContext classContext ) {
			this.classContext = classContext;
		}

		/// <summary>
		/// Writes at most the first 1000 fields with DefaultAction, in FieldGetter order, with no
		/// attribute filtering.
		/// </summary>
		public void WritePublicFields( object m, BinaryWriter b ) {
			WritePublicFields( m, b, 1000, MessageTypes.DefaultAction );
		}

		/// <summary>
		/// Pack a set of fields
		/// </summary>
		private void PackFieldSet( FieldInfo[] fields, object m, BinaryWriter b, MessageTypes packOn ) {
			Type t = m.GetType();
			// Flag bits outside OnlyPack are cleared here, and this reduced value is also what
			// WriteField passes down to nested objects.
			packOn &= MessageTypes.OnlyPack;//that part of it aside from the flags

			//this is only necessary for IE, where we won't pack fields that we are reading from!
			for ( int curFi = 0; curFi < fields.Length; curFi++ ) {
				FieldInfo fi = fields[ curFi ];
				PackAttributes packOnThis = (PackAttributes)8318;
				// With DefaultAction no attribute is consulted and every field keeps the fixed
				// flag value above; otherwise a field without MessageFieldAttribute is skipped and
				// the attribute's flags are used.
				if ( packOn != MessageTypes.DefaultAction ) {
					object[] msgs = fi.GetCustomAttributes( typeof( MessageFieldAttribute ), true );
					if ( msgs.Length == 0 )
						continue;//nope
					packOnThis = ( (MessageFieldAttribute) msgs[ 0 ] ).PackAttribute;
				}
				// A field is packed only when its flags and the packing type share at least one
				// bit; otherwise nothing at all is written for it.
				if ( ( (int)packOnThis & (int)packOn ) == 0 )
					continue;
				// A label whose classifier is deferred (an OLT port) is sent as the type a reply's unpack
				// classifies it to, so the reply's id equals the request's.
				object lbl = fi.GetValue( m );
				// Looks only among fields declared by the label's own runtime type, not inherited
				// ones, for the first one carrying ClassifiedByAttribute; a null label skips this
				// step.
				FieldInfo byFi = lbl == null ? null : Array.Find( lbl.GetType().GetFields(), f => f.DeclaringType == lbl.GetType() && f.IsDefined( typeof( ClassifiedByAttribute ), false ) );
				// Only the attribute's classType decides here: if it implements IDeferredMatch,
				// the label is reclassified before it is written.
				if ( byFi != null && typeof( IDeferredMatch ).IsAssignableFrom( ( (ClassifiedByAttribute)byFi.GetCustomAttributes( typeof( ClassifiedByAttribute ), false )[ 0 ] ).classType ) ) {
					ArrayList baseTypes = new ArrayList();
					// InheritIfNeeded builds the descendant that the classifier picks, copies the
					// label's fields into it and puts it in lbl; the base-type list it fills is
					// not used here.
					InheritIfNeeded( new StringBuilder(), byFi, ref lbl, ref baseTypes );
					// The descendant is stored back into m, so the caller's object keeps the
					// reclassified label after packing.
					fi.SetValue( m, lbl );
				}

				//special packing cases where we write out a length before each array

				if ( ( packOnThis & PackAttributes.Uint8CountPrior ) != 0 ) {
					// At most one length prefix is written: the byte flag wins over the 16-bit
					// one, which wins over the 32-bit one. The field must hold a non-null array.
					// The casts keep only the low bits in an unchecked context, so a 300-element
					// array under Uint8CountPrior is prefixed with 44.
					Array v = (Array) fi.GetValue( m );
					b.Write( (byte) v.Length );
				} else if ( ( packOnThis & PackAttributes.Uint16CountPrior ) != 0 ) {
					Array v = (Array) fi.GetValue( m );
					b.Write( (ushort) v.Length );
				} else if ( ( packOnThis & PackAttributes.Uint32CountPrior ) != 0 ) {
					Array v = (Array) fi.GetValue( m );
					b.Write( (uint) v.Length );
				}

				// A count field is checked against the array in the very next field, so the count
				// must be declared directly before its array. A mismatch throws before the count
				// is written. Both branches then write the field in the same way.
				if ( ( packOnThis & PackAttributes.IsCountField ) != 0 ) {
					//write out the length of this array, which must be the next field
					if ( curFi + 1 >= fields.Length )
						throw new Exception( "Expected array field following " + fi.Name );
					FieldInfo arrFi = fields[ curFi + 1 ];
					if ( !arrFi.FieldType.IsArray ) {
						throw new Exception( "Expected " + arrFi.FieldType + " to be array!  for field " + arrFi.Name + " prev field is " + fi.Name );
					}
					Array arr = (Array) arrFi.GetValue( m );
					int countShouldWriteAs = Convert.ToInt32( fi.GetValue( m ) );
					if ( arr.Length != countShouldWriteAs )
						throw new Exception( "Count " + fi.Name + " had value " + countShouldWriteAs + " did not equal array length for" + arrFi.Name + " = " + arr.Length  );
					WriteField( m, fi, b, packOn );
				} else {
					WriteField( m, fi, b, packOn );
				}
			}
		}

		public void AutoPack( object m, BinaryWriter b, MessageTypes msgType ) {
			// Fields are packed base class first, the same order AutoUnpack reads them back in.
			FieldInfo[] fields = GetFieldsInInheritanceOrder( m.GetType() );
			PackFieldSet( fields, m, b, msgType );
		}
		
		/// <summary>
		/// Get the fields in inheritance order - base class first, then derived classes
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public FieldInfo[] GetFieldsInInheritanceOrder( Type t ) {
			ArrayList fieldsInc = new ArrayList();
			
			FieldInfo[] fieldSetAll = FieldGetter.GetFieldsInDeclareOrder( t );
			ArrayList baseTypes = new ArrayList();
			// Collects the type and each of its bases up to but not including object, then
			// reverses them. For C deriving from B deriving from A the list is A, B, C, so A's
			// fields come first.
			ConstructBaseTypesListForType( null, t, typeof( object ), ref baseTypes );
			for ( int b = 0; b < baseTypes.Count; b++ ) {
				// Each pass keeps only the fields declared by exactly that type, in the order
				// FieldGetter returned them.
				FieldInfo[] fieldSet = ConstructFieldSetForIndClass( null, (Type)baseTypes[ b ], fieldSetAll );
				fieldsInc.AddRange( fieldSet );
			}
			return (FieldInfo[])fieldsInc.ToArray( typeof(FieldInfo)  );
		}

		public void WriteField( object m, FieldInfo fi, BinaryWriter b, MessageTypes type ) {
			WriteField( fi.GetValue( m ), b, type );
		}

		/// <summary>
		/// fieldValue must be non-null, since its runtime type picks the encoding. Arrays are
		/// written element by element with no length of their own, so any length must come from a
		/// prefix or count field written earlier.
		/// </summary>
		public void WriteField( object fieldValue, BinaryWriter b, MessageTypes type ) {
			// Write overloads are looked up on the writer's runtime type, so public Write methods
			// that a BinaryWriter subclass adds are found too.
			Type bt = b.GetType();
			if ( fieldValue.GetType().IsArray ) {
				if ( fieldValue.GetType().GetArrayRank() != 1 )
					throw new Exception( "Don't know how to pack " + fieldValue.GetType() + " due to multiple dimensions" );
				// Class elements use the first matching interface, checked by name: IPackable,
				// then TkPackOverride, then IAutoPackable. Elements with none of these are
				// auto-packed recursively. Each element is cast and called, so none may be null.
				if ( fieldValue.GetType().GetElementType().IsClass ) {
					if ( fieldValue.GetType().GetElementType().GetInterface( "IPackable" ) != null ) {
						Array fv = (Array) fieldValue;
						foreach ( object curObj in fv ) {
							IPackable unp = (IPackable)curObj;
							unp.Pack( b );
						}
					} else if ( fieldValue.GetType().GetElementType().GetInterface( "TkPackOverride" ) != null ) {
						Array fv = (Array) fieldValue;
						foreach ( object curObj in fv ) {
							TkPackOverride unp = (TkPackOverride)curObj;
							unp.Pack( this, b, type );
						}
					} else if ( fieldValue.GetType().GetElementType().GetInterface( "IAutoPackable" ) != null ) {
						Array fv = (Array)fieldValue;
						foreach ( object curObj in fv ) {
							IAutoPackable autoPk = (IAutoPackable)curObj;
							autoPk.Pack( b, type );
						}
					} else {
						Array fv = (Array)fieldValue;
						foreach ( object curObj in fv ) {
							AutoPack( curObj, b, type );
						}
					}
				} else if ( fieldValue.GetType().GetElementType().IsEnum ) {
					// Enum elements go through the Write overload for the enum's underlying type;
					// an enum based on byte uses Write(byte).
					Type t = Enum.GetUnderlyingType( fieldValue.GetType().GetElementType() );
					MethodInfo meth = bt.GetMethod( "Write", new Type[ 1 ] { t } );
					if ( meth == null ) {
						throw new Exception( "Don't know how to pack " + fieldValue.GetType() );
					}
					object parms = fieldValue;
					Array fv = (Array)fieldValue;
					foreach ( object curVal in fv )
						meth.Invoke( b, new object[]{ curVal } );
				} else {
					// Other value-type elements need a Write overload that takes exactly the
					// element type, such as Write(int) for int[]. Without one, the whole array is
					// refused before anything is written.
					MethodInfo meth = bt.GetMethod( "Write", new Type[1]{fieldValue.GetType().GetElementType()});
					if ( meth == null ) {
						throw new Exception( "Don't know how to pack " + fieldValue.GetType() );
					}
					object parms = fieldValue;
					Array fv = (Array)fieldValue;
					foreach ( object curVal in fv )
						meth.Invoke( b, new object[] { curVal } );
				}
			} else {
				// Single values: plain value types use their exact Write overload, and enums use
				// the overload for their underlying type.
				if ( fieldValue.GetType().IsValueType && !fieldValue.GetType().IsEnum ) {
					MethodInfo meth = bt.GetMethod( "Write", new Type[] { fieldValue.GetType() } );
					if ( meth == null ) {
						throw new Exception( "Don't know how to pack " + fieldValue.GetType() );
					}
					meth.Invoke( b, new object[] { fieldValue } );
				} else if ( fieldValue.GetType().IsValueType && fieldValue.GetType().IsEnum ) {
					Type t = Enum.GetUnderlyingType( fieldValue.GetType() );
					MethodInfo meth = bt.GetMethod( "Write", new Type[] { t } );

					if ( meth == null ) {
						throw new Exception( "Don't know how to pack " + fieldValue.GetType() );
					}
					object parms = fieldValue;
					meth.Invoke( b, new object[] { parms } );
				} else if ( fieldValue.GetType().IsClass ) {
					MethodInfo m;
					// For a class value the first public Pack method found decides:
					// Pack(BinaryWriter), then Pack(BinaryWriter, MessageTypes), then
					// Pack(SendingUtil, BinaryWriter, MessageTypes). A class with none of them is
					// auto-packed field by field, which comes back through this method for each
					// field.
					if ( ( m = fieldValue.GetType().GetMethod( "Pack", new Type[] { typeof( BinaryWriter ) } ) ) != null ) {
						m.Invoke( fieldValue, new object[] { b } );
					} else if ( ( m = fieldValue.GetType().GetMethod( "Pack", new Type[] { typeof( BinaryWriter ), typeof( MessageTypes ) } ) ) != null ) {
						m.Invoke( fieldValue, new object[] { b, type } );
					} else if ( ( m = fieldValue.GetType().GetMethod( "Pack", new Type[] { typeof( SendingUtil ), typeof( BinaryWriter ), typeof( MessageTypes ) } ) ) != null ) {
						m.Invoke( fieldValue, new object[] { this, b, type } );
					} else {
						AutoPack( fieldValue, b, type );
					}
				} else {
					throw new Exception( "Unexpected occurance in writepublicfields" );
				}
			}
		}

		public void AutoUnpack( object m, BinaryReader b, MessageTypes type, MessageTypes mask ) {
			// Unpacks fields 0 up to 2000 of the base-first field list into the existing object m.
			AutoUnpack( m, b, type, 0, 2000, mask );
		}

		public void CopyClassAncestorToDescendent( object ancestor, object descendent ) {
			CopyClassAncestorToDescendent( null, ancestor, descendent );
		}

		/// <summary>
		/// Copies each field FieldGetter returns for the ancestor's runtime type onto descendent,
		/// which must be that type or derive from it for SetValue to accept the fields. The first
		/// failing field stops the copy with a CouldNotUnpackException naming it. The optional log
		/// gets each copied field's name and ends with a newline even on failure.
		/// </summary>
		private void CopyClassAncestorToDescendent( StringBuilder exceptionInfo, object ancestor, object descendent ) {
			if ( exceptionInfo != null )
				exceptionInfo.Append( "Copy ancestor to descendent " + ancestor.GetType().Name + " to " + descendent.GetType().Name + "\nCopy: " );
			try {
				
				FieldInfo[] infPass2 = FieldGetter.GetFieldsInDeclareOrder( ancestor.GetType() );
				for ( int f = 0; f < infPass2.Length; f++ ) {
					FieldInfo curFi = infPass2[ f ];
					try {
						object v = curFi.GetValue( ancestor );
						if ( exceptionInfo != null ) 
							exceptionInfo.Append( " " + curFi.Name );
						curFi.SetValue( descendent, v );
					} catch ( Exception e ) {
						throw new CouldNotUnpackException( "Copying ancestor " + ancestor.GetType().Name 
							+ " to descendent " + descendent.GetType().Name 
							+ " error when copying field " + curFi.Name + " exception " + e.Message + " occured" );
					}
				}
			} finally {
				if ( exceptionInfo != null ) {
					exceptionInfo.Append( "\n" );
				}
			}

		}

		/// <summary>
		/// Fills baseTypes with curBase and its ancestors down to, but excluding, possibleBase,
		/// then reverses it so the type nearest possibleBase comes first and curBase last. With
		/// possibleBase A and curBase C deriving from B deriving from A, the result is B, C.
		/// Reaching object without meeting possibleBase throws, unless possibleBase is object.
		/// Earlier contents are discarded.
		/// </summary>
		private void ConstructBaseTypesListForType( StringBuilder exceptionInfo, Type curBase, Type possibleBase, ref ArrayList baseTypes ) {
			baseTypes.Clear();
			string Eh;
			do {

				baseTypes.Add( curBase );
				if ( exceptionInfo != null ) {
					exceptionInfo.Append( "Found basetype " + curBase + "\n" );
				}
				curBase = curBase.BaseType;
				if ( curBase == typeof( object ) && possibleBase != typeof( object ) ) {
					Eh = "The new type " + curBase.Name + " must derive from the base type " + possibleBase;
					foreach ( Type bt in baseTypes ) {
						Eh += "\nBaseType " + bt.Name;
					}
					if ( exceptionInfo != null ) {
						exceptionInfo.Append( Eh );
					}
					throw new CouldNotUnpackException( Eh );
				}
			} while ( curBase != possibleBase );
			baseTypes.Reverse();
		}

		/// <summary>
		/// Acts only on a field with exactly one ClassifiedByAttribute declared on it directly. The
		/// field's current value and the context go to ObjectClassifierAttribute to get a new
		/// object, which must derive from toUnpack's type. Fields read so far are copied onto it, a
		/// public DoSubtract on it is called with the context if present, and it replaces toUnpack.
		/// exceptionInfo must not be null here.
		/// </summary>
		public bool InheritIfNeeded( StringBuilder exceptionInfo, FieldInfo curFi, ref object toUnpack, ref ArrayList baseTypes ) {
			object[] tryGetClassAttr;
			if ( (tryGetClassAttr = curFi.GetCustomAttributes( typeof( ClassifiedByAttribute ), false )).Length == 1 ) {
				ClassifiedByAttribute classifyIt = (ClassifiedByAttribute)tryGetClassAttr[ 0 ];
				object classified = ObjectClassifierAttribute.GetObjectForClassifier( classifyIt, curFi.GetValue( toUnpack ), classContext );
				exceptionInfo.Append( "Switch from " + toUnpack.GetType().Name + " to " + classified.GetType().Name + "\n" );
				ConstructBaseTypesListForType( exceptionInfo, classified.GetType(), toUnpack.GetType(), ref baseTypes );
				CopyClassAncestorToDescendent( exceptionInfo, toUnpack, classified );
				if ( classified.GetType().GetMethod( "DoSubtract" ) != null ) {
					classified.GetType().GetMethod( "DoSubtract" ).Invoke( classified, new object[] { classContext } );
				}
				toUnpack = classified;
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// A field with ClassifyStopIfErrorAttribute names a public method on the object being
		/// unpacked. The method must exist and return bool, and it is called with no arguments once
		/// the field is read; true reports the record as an error. Fields without the attribute
		/// never report one.
		/// </summary>
		private bool CheckForErrorAtField( FieldInfo curFi, object toUnpack ) {
			object[] tryFindReturnMethodAttribute;
			if ( ( tryFindReturnMethodAttribute = curFi.GetCustomAttributes( typeof( ClassifyStopIfErrorAttribute ), true ) ).Length > 0 ) {
				ClassifyStopIfErrorAttribute s = (ClassifyStopIfErrorAttribute)tryFindReturnMethodAttribute[ 0 ];
				MethodInfo isErr = toUnpack.GetType().GetMethod( s.func );
				if ( isErr == null )
					throw new CouldNotUnpackException( "Expected to find " + s.func + " in " + toUnpack.GetType().Name );
				if ( isErr.ReturnType != typeof( bool ) ) {
					throw new CouldNotUnpackException( "Expected bool return for " + s.func + " in " + toUnpack.GetType().Name );
				}
				bool result = (bool)isErr.Invoke( toUnpack, new object[ 0 ] );
				return result;
			}
			return false;
		}

		/// <summary>
		/// Unpack a FieldInfo set for an indivisual class
		/// </summary>
		private bool UnpackFieldSet( StringBuilder exceptionInfo, FieldInfo[] fields, ref object toUnpack, BinaryReader b, MessageTypes msgType, ref ArrayList baseTypes, ref int notToExceed, ref bool isErrored, MessageTypes mask ) {
			// Reads each field of one type's set into toUnpack. An error field stops the set at
			// once, sets isErrored and returns false, so no switch is reported. After each field a
			// classifier may swap toUnpack for a derived object, and later fields are read into
			// that object. The return value says whether any swap happened. UnpackNextField's stop
			// signal is ignored, so a skipped field does not end the set.
			bool switched = false;
			for ( int curFi = 0; curFi < fields.Length; curFi++ ) {
				FieldInfo fi = fields[ curFi ];
				exceptionInfo.Append( "Unpack " + fi.Name );
				UnpackNextField( exceptionInfo, fields, ref curFi, toUnpack, b, msgType, ref notToExceed, mask );
				exceptionInfo.Append( " got " + fi.GetValue( toUnpack ) + "\n" );
				if ( CheckForErrorAtField( fi, toUnpack ) ) {
					exceptionInfo.Append( "Found error at field " + fi.Name );
					isErrored = true;
					return false;//don't do any other nonsense, this is an err context.
				}
				if ( InheritIfNeeded( exceptionInfo, fi, ref toUnpack, ref baseTypes ) ) {
					switched = true;
				}
			}
			return switched;
		}

		/// <summary>
		/// Get the fields declared for a base class - only these fields!
		/// </summary>
		private FieldInfo[] ConstructFieldSetForIndClass( StringBuilder exceptionInfo, Type baseType, FieldInfo[] fields ) {
			// Keeps input order and drops every field whose declaring type is not exactly
			// baseType, so inherited fields are left to the pass for their own declaring type.
			ArrayList fieldsInc = new ArrayList();

			if ( exceptionInfo != null )
				exceptionInfo.Append( "Process declType " + baseType + " FieldSet: " );
			for ( int i = 0; i < fields.Length; i++ ) {
				if ( fields[ i ].DeclaringType != baseType ) {
					continue;
				}
				if ( exceptionInfo != null )
					exceptionInfo.Append( fields[ i ].Name + " " );
				fieldsInc.Add( fields[ i ] );
			}
			if ( exceptionInfo != null )
				exceptionInfo.Append( "\n" );
			return (FieldInfo[])fieldsInc.ToArray( typeof( FieldInfo ) );
		}

		private object ConstructUsingDefaultConstructor( Type t ) {
			// Only a public instance constructor with no parameters qualifies; without one,
			// unpacking by classification cannot start.
			ConstructorInfo constructor = t.GetConstructor( new Type[ 0 ] );
			if ( constructor == null ) {
				throw new Exception( "There is no default constructor" );
			}
			return constructor.Invoke( new object[ 0 ] );
		}

		public object AutoUnpackByClassification( Type autoPackBase, BinaryReader b, MessageTypes msgType, MessageTypes mask ) {
			// Starts a fresh unpack that default-constructs autoPackBase and owns its own log, so
			// any failure comes back as one CouldNotUnpackException carrying the whole event
			// series.
			return AutoUnpackByClassification( null, autoPackBase, b, msgType, mask );
		}
		public object AutoUnpackByClassification( object outObj, BinaryReader b, MessageTypes msgType, MessageTypes mask ) {
			// Fills the given object instead of constructing one.
			return AutoUnpackByClassification( outObj, null, outObj.GetType(), b, msgType, mask );
		}

		private object AutoUnpackByClassification( StringBuilder exceptionInfo, Type autoPackBase, BinaryReader b, MessageTypes msgType, MessageTypes mask ) {
			return AutoUnpackByClassification( (object)null, exceptionInfo, autoPackBase, b, msgType, mask );
		}

		/// <summary>
		/// Autounpack an arbitrary class using the classification that can be
		/// switch the class.
		/// </summary>
		private object AutoUnpackByClassification( object constructed, StringBuilder exceptionInfo, Type autoPackBase, BinaryReader b, MessageTypes msgType, MessageTypes mask ) {
			
			// Whichever call creates the log owns it. Only that call wraps a failure with the log
			// text; nested calls append to the log and rethrow.
			bool ownsExceptionInfo = false;
			if ( exceptionInfo == null ) {
				ownsExceptionInfo = true;
				exceptionInfo = new StringBuilder();
			}
			object toUnpack = null;
			exceptionInfo.Append( "Entered: AutoUnpackByClassification" );
			try {
				if ( constructed == null ) {
					exceptionInfo.Append( "Default construct " + autoPackBase.Name + "\n" );
					toUnpack = ConstructUsingDefaultConstructor( autoPackBase );
				} else {
					toUnpack = constructed;
				}
				bool notToExceedUsed = false;
				ArrayList baseTypes = new ArrayList();
				// The pass list starts with just the runtime type, so before any switch only the
				// fields that type declares itself take part.
				baseTypes.Add( toUnpack.GetType() );
				FieldInfo[] fieldSetAll = GetFieldsInInheritanceOrder( toUnpack.GetType() );
				//baseTypes is guaranteed to have one element at this point, so I duplicated that logic...
				bool switched = false;
				// Each pass unpacks the fields declared by one type in the list. A switch replaces
				// the list with the types from just below the old type down to the new one, base
				// first, refreshes the field list and restarts at index 0. Starting as A and
				// switching to C, which derives from B deriving from A, the next passes read B's
				// fields, then C's.
				for ( int b2 = 0; b2 < baseTypes.Count; ) {
					int notToExceed = int.MaxValue;
					FieldInfo[] fieldSet = ConstructFieldSetForIndClass( exceptionInfo, (Type)baseTypes[ b2 ], fieldSetAll );
					// The ref flag here receives UnpackFieldSet's error indication, not its switch
					// result. Once it is set, it blocks the substream step and the leftover-byte
					// check below.
					if ( UnpackFieldSet( exceptionInfo, fieldSet, ref toUnpack, b, msgType, ref baseTypes, ref notToExceed, ref switched, mask ) ) {
						fieldSetAll = FieldGetter.GetFieldsInDeclareOrder( toUnpack.GetType() );
						b2 = 0;//start again...
					} else {
						b2++;
					}
					if ( notToExceed != int.MaxValue && !switched ) {//catches the null case which should never happen
						// When a field in this pass set a length limit, the bytes up to that
						// absolute position are taken out, and later passes read from a new reader
						// of the same runtime type over just those bytes. With the reader at 10
						// and a limit of 35, 25 bytes are taken. The reader type needs a Stream
						// constructor, and only one such limit is allowed per object.
						byte[] allBytes = b.ReadBytes( (int)( notToExceed - b.BaseStream.Position ) );
						exceptionInfo.Append( "Create substream len " + allBytes.Length );
						b = (BinaryReader)b.GetType().GetConstructor( new Type[ 1 ] { typeof( Stream ) } ).Invoke( new object[ 1 ] { new MemoryStream( allBytes ) } );
						if ( notToExceedUsed == true ) {
							throw new Exception( "logic error in not to exceed" );
						}
						notToExceedUsed = true;
					}
				}
				// With a limit in force, the substream must be used up exactly; bytes left over
				// mean the fields did not fill the declared length, and the unpack fails.
				if ( notToExceedUsed && !switched ) {
					if ( b.BaseStream.Length != b.BaseStream.Position ) {
						string MessageIn = "Not to exceed, entire TLV not read, bytes left over " + ( b.BaseStream.Length - b.BaseStream.Position );
						throw new Exception( MessageIn );
					}
				}
				return toUnpack;
			} catch ( Exception e ) {
				if ( ownsExceptionInfo ) {//this is my local copy of exceptionInfo, so it must be sent out by exception
					//though we add the stack trace just for formatting sake
					throw new CouldNotUnpackException( e.Message + "\nCould not unpack, event series:\n" + exceptionInfo.ToString() + "\n" + e.StackTrace, e );
				} else {//we are not at the top so add to exception info and keep passing
					exceptionInfo.Append( "EX: " + e.Message );
					throw e;
				}
			}
		}

		/// <summary>
		/// Unpack a range of the public fields from a binary stream into
		/// an in-memory object.
		/// </summary>
		/// <param name="m">The instance </param>
		/// <param name="b"></param>
		/// <param name="type">The type of packing operation to perform (Unpack)</param>
		/// <param name="lowIdx"></param>
		/// <param name="hiIdx"></param>
		/// <param name="mask"></param>
		public void AutoUnpack( object m, BinaryReader b, MessageTypes msgType, int lowIdx, int hiIdx, MessageTypes mask ) {
			// Fields are taken base class first, and only indexes from lowIdx up to but not
			// including hiIdx are read, into m itself. One length limit is shared across the
			// range, so a TLV length field bounds the continued arrays read after it. The loop
			// ends early when a MessageContinueOnlyIfDataLeft test finds too little data, leaving
			// later fields untouched.
			Type t = m.GetType();
			int notToExcedeIidx = int.MaxValue;
			FieldInfo[] fields = GetFieldsInInheritanceOrder( t );

			for ( int curFi = lowIdx; curFi < fields.Length && curFi < hiIdx; curFi++ ) {
				if ( UnpackNextField( new StringBuilder(), fields, ref curFi, m, b, msgType, ref notToExcedeIidx, mask ) ) {
					return;
				}
			}
		}

		/// <summary>
		/// Returns true only when a MessageContinueOnlyIfDataLeftAttribute finds fewer bytes left
		/// than it needs, which tells AutoUnpack to stop. With HowMuchLeft 4 and 3 bytes left,
		/// nothing is read and true is returned; with exactly 4 left, the field is read. That test
		/// uses the stream length, so it needs a seekable stream.
		/// </summary>
		private bool UnpackNextField( StringBuilder exceptionInfo, FieldInfo[] fields, ref int x, object m, BinaryReader b, MessageTypes msgType, ref int notToExeed, MessageTypes mask ) {
			FieldInfo curFi = fields[ x ];
			object[] checkMessageContinueOnly = curFi.GetCustomAttributes( typeof( MessageContinueOnlyIfDataLeftAttribute ), true );
			if ( checkMessageContinueOnly.Length == 1 ) {
				MessageContinueOnlyIfDataLeftAttribute dataLeft = (MessageContinueOnlyIfDataLeftAttribute)checkMessageContinueOnly[ 0 ];
				if ( b.BaseStream.Length - b.BaseStream.Position < (long)dataLeft.HowMuchLeft ) {
					return true;//don't do anything...
				}
			}
			// The mask is applied before anything else. With DefaultAction the field's flags
			// default to both mask groups and no attribute is needed; otherwise a field without
			// MessageFieldAttribute is skipped and false is returned, so reading goes on.
			msgType &= mask;
			PackAttributes fieldAttributes = PackAttributes.TkUnpackMask | PackAttributes.TkPackMask;
			if ( msgType != MessageTypes.DefaultAction ) {
				object[] msgs = curFi.GetCustomAttributes( typeof( MessageFieldAttribute ), true );
				if ( msgs.Length == 0 ) {
					return false; ;//nope
				}
				fieldAttributes = ( (MessageFieldAttribute) msgs[ 0 ] ).PackAttribute;
			}
			// Nothing is read unless the masked message type shares a bit with the field's flags.
			if ( ( (int)msgType & (int)fieldAttributes ) != 0 ) {//if its ok to pack this field
				// A length prefix in the stream sizes a new array for this field after a check
				// against the bytes left. Its elements are then read by whichever branch below
				// applies, normally the plain read at the end, which takes its count from this
				// array.
				if ( ( fieldAttributes & PackAttributes.Uint8CountPrior ) != 0 ) {
					byte leng = b.ReadByte();
					CheckArrayLengthAgainstStream( b, leng, curFi.Name );
					Array arry = Array.CreateInstance( curFi.FieldType.GetElementType(), leng );
					curFi.SetValue( m, arry );
				} else if ( ( fieldAttributes & PackAttributes.Uint16CountPrior ) != 0 ) {
					ushort leng = b.ReadUInt16();
					CheckArrayLengthAgainstStream( b, leng, curFi.Name );
					Array arry = Array.CreateInstance( curFi.FieldType.GetElementType(), leng );
					curFi.SetValue( m, arry );
				} else if ( ( fieldAttributes & PackAttributes.Uint32CountPrior ) != 0 ) {
					uint leng = b.ReadUInt32();
					CheckArrayLengthAgainstStream( b, leng, curFi.Name );
					Array arry = Array.CreateInstance( curFi.FieldType.GetElementType(), leng );
					curFi.SetValue( m, arry );
				}
				// The field is read again and must equal the value already in the object, which
				// must be non-null; a different value throws UnpackedIDWithWrongIdentifier. With
				// AutonomousFlag set, the field falls through to the branches below instead.
				if ( ( fieldAttributes & PackAttributes.UnpackIdEveryTime ) != 0 && ( msgType & MessageTypes.AutonomousFlag ) == 0 ) {
					object os = curFi.GetValue( m );
					ReadField( exceptionInfo, m, b, curFi, msgType, mask );
					if ( !( os.Equals( curFi.GetValue( m ) ) ) ) {
						throw new UnpackedIDWithWrongIdentifier( m + " had " + curFi.Name + " was = " + os + " is now " + curFi.GetValue( m ) );
					}
				} else if ( ( fieldAttributes & PackAttributes.IsCountField ) != 0 ) {
					//this means the next element stored in the writer is an array length
					//that will determine the size of the next array
					ReadField( exceptionInfo, m, b, curFi, msgType, mask );//update it
					// After the count is read, HandleCountField sizes the array in the next field.
					// x is not advanced, so that array's elements are read when the loop reaches
					// it.
					if ( x + 1 >= fields.Length ) {
						throw new CouldNotUnpackException( "Not enough fields for IsCountField after " + curFi.Name );
					}
					HandleCountField( curFi, fields[ x + 1 ], ref x, m, b, msgType, mask );
				} else if ( curFi.GetCustomAttributes( typeof( CountFieldPriorAttribute ), true ).Length != 0 ) {
					// Here the array names its count field, which must be a public field of m that
					// has already been read. The array is sized from it and read in the same call.
					object[] countFieldPrior = curFi.GetCustomAttributes( typeof( CountFieldPriorAttribute ), true );
					CountFieldPriorAttribute countFP = (CountFieldPriorAttribute)countFieldPrior[ 0 ];
					FieldInfo countFi = m.GetType().GetField( countFP.fieldName );
					HandleCountField( countFi, curFi, ref x, m, b, msgType, mask );

					ReadField( exceptionInfo, m, b, curFi, msgType, mask );
				} else if ( ( fieldAttributes & PackAttributes.ContinuedArray ) != 0 ) {
					// A continued array has no count. Elements are read one at a time through a
					// one-slot array, so the normal array reading applies, until the stream ends
					// or the position reaches the length limit. With a limit of 35 and 4-byte
					// elements starting at 23, three elements are read.
					FieldInfo arrField = fields[ x ];
					if ( !arrField.FieldType.IsArray ) {
						throw new Exception( "Expected " + arrField.Name + " to be array!" );
					}
					ArrayList readIn = new ArrayList();
					while ( b.BaseStream.Position < b.BaseStream.Length && b.BaseStream.Position < notToExeed ) {
						Array oneSlot = Array.CreateInstance( arrField.FieldType.GetElementType(), 1 );
						arrField.SetValue( m, oneSlot );
						ReadField( exceptionInfo, m, b, curFi, msgType, mask );
						readIn.Add( ( (Array)arrField.GetValue( m ) ).GetValue( 0 ) );
					}
					arrField.SetValue( m, readIn.ToArray( arrField.FieldType.GetElementType() ) );
				} else {
					ReadField( exceptionInfo, m, b, curFi, msgType, mask );//unpack a normal field
				}
				// The limit is an absolute stream position and replaces any earlier one;
				// Convert.ToInt32 lets any integral length type serve.
				if ( curFi.GetCustomAttributes( typeof( FieldIsTlvLengthAttribute ), true ).Length != 0 ) {
					FieldIsTlvLengthAttribute attr = ( (FieldIsTlvLengthAttribute) curFi.GetCustomAttributes( typeof( FieldIsTlvLengthAttribute ), true )[ 0 ] );
					int val = Convert.ToInt32( curFi.GetValue( m ) );
					// The special value means the record holds no bytes; otherwise the limit is
					// the position after the length field plus the adjustment plus the length.
					// Example: position 10, adjustment 0, length 25 gives a limit of 35.
					if ( val == attr.specialVal ) {
						//no data follows
						notToExeed = (int)b.BaseStream.Position + attr.modifyBy;
					} else {
						notToExeed = (int)b.BaseStream.Position + attr.modifyBy + val;
					}
				}

			}
			return false;
		}

		private void HandleCountField( FieldInfo fi, FieldInfo arrField, ref int x, object m, BinaryReader b, MessageTypes msgType, MessageTypes mask ) {
			// Sizes arrField from the count held in fi. A CountFieldExtendedAttribute on the count
			// field adjusts the length first, and one on the array field adjusts the result again.
			// The array is created with default elements, which ReadField later fills using its
			// length. A length larger than the bytes left throws before anything is allocated.
			int length = Convert.ToInt32( fi.GetValue( m ) );
			object[] fCheckExtended = fi.GetCustomAttributes( typeof( CountFieldExtendedAttribute ), true );
			if ( fCheckExtended.Length == 1 ) {
				length = ( (CountFieldExtendedAttribute)fCheckExtended[ 0 ] ).PeformModify( length );
			}
			fCheckExtended = arrField.GetCustomAttributes( typeof( CountFieldExtendedAttribute ), true );
			if ( fCheckExtended.Length == 1 ) {
				length = ( (CountFieldExtendedAttribute)fCheckExtended[ 0 ] ).PeformModify( length );
			}
			if ( !arrField.FieldType.IsArray ) {
				throw new CouldNotUnpackException( "Expected " + arrField.Name + " to be array!" );
			}
			CheckArrayLengthAgainstStream( b, length, arrField.Name );
			Array ael = Array.CreateInstance( arrField.FieldType.GetElementType(), length );
			arrField.SetValue( m, ael );
		}

		/// <summary>
		/// An array read from the stream cannot hold more elements than there are bytes left to read
		/// </summary>
		private static void CheckArrayLengthAgainstStream( BinaryReader b, long length, string fieldName ) {
			Stream s = b.BaseStream;
			// The check treats each element as taking at least one byte; a length of 200 with 150
			// bytes left throws. Non-seekable streams have no known length and are not checked.
			if ( s.CanSeek && length > s.Length - s.Position ) {
				throw new CouldNotUnpackException( "Array length " + length + " for " + fieldName + " exceeds the " + ( s.Length - s.Position ) + " bytes left in the stream" );
			}
		}

		public void WritePublicFields( object m, BinaryWriter b, int numToWrite ) {
			WritePublicFields( m, b, numToWrite, MessageTypes.DefaultAction );
		}
		public void WritePublicFields( object m, BinaryWriter b, int numToWrite, MessageTypes msgType ) {

			// Unlike AutoPack, this neither puts base classes first nor consults field attributes.
			// A count of 0 writes nothing, and a negative count never matches, so every field is
			// written.
			Type t = m.GetType();
			Type bt = b.GetType();
			int i = 0;
			foreach ( FieldInfo fi in FieldGetter.GetFieldsInDeclareOrder( t ) ) {
				if ( i++ == numToWrite ) {
					//we have written the number desired now stop				
					return;
				}
				WriteField( m, fi, b, msgType );
			}
		}
		public void ReadPublicFields( object m, BinaryReader b ) {
			// Reads at most 1000 fields, matching the WritePublicFields default.
			ReadPublicFields( m, b, 1000 );
		}

		//ReadClassType was previously a read class and readfield was multipurpose
		//they now share some code, but it is better seperated

		private object ReadClassType( StringBuilder exceptionInfo, Type t, object oldValue, BinaryReader b, MessageTypes msgType, MessageTypes mask ) {
			// Builds a value of type t by trying, in order: a constructor taking BinaryReader;
			// then, on oldValue or a default-constructed instance, the Unpack of the first
			// interface the type has among IPackable, TkUnpackOverride and IAutoPackable, with
			// IUsesClassifier handed to classification instead; then a static Get method named
			// after the type; last, plain or classifier-driven field unpacking. With no instance
			// and no earlier match, it throws.
			string idontunderstand = "";
			ConstructorInfo translate;
			MethodInfo getter;

			//1. binary reader constructor
			if ( ( translate = t.GetConstructor( new Type[] { typeof( BinaryReader ) } ) ) != null ) {
				return translate.Invoke( new object[] { b } );
			} else {
				idontunderstand += "No BinaryReader constructor! ";
			}
			//2. Default constructor
			object constructed = null;
			// An existing field value is filled in place, so any of its fields not read from the
			// stream keep their values.
			if ( oldValue != null ) {
				constructed = oldValue;
			} else {
				if ( ( translate = t.GetConstructor( new Type[] { } ) ) != null ) {
					constructed = translate.Invoke( new object[] { } );
				} else {
					idontunderstand += "No default constructor! ";
				}
			}

			if ( t.GetInterface( "IPackable" ) != null ) {
				if ( constructed != null ) {
					( (IPackable)constructed ).Unpack( b );
					return constructed;
				}
			} else if ( t.GetInterface( "TkUnpackOverride" ) != null ) {
				if ( constructed != null ) {
					( (TkUnpackOverride)constructed ).Unpack( this, b, msgType, mask );
					return constructed;
				}
			} else if ( t.GetInterface( "IUsesClassifier" ) != null ) {
				// This path builds its own object from t, ignoring any prepared instance, and
				// shares the caller's log, so failures inside add to the same event series.
				return AutoUnpackByClassification( exceptionInfo, t, b, msgType, mask );
			} else if ( t.GetInterface( "IAutoPackable" ) != null ) {
				if ( constructed != null ) {
					( (IAutoPackable)constructed ).Unpack( b, msgType, mask );
					return constructed;
				}
			} else {
				idontunderstand += "No IPackable interface! ";
			}

			//3. Try static Get method
			if ( ( getter = t.GetMethod( "Get" + t.Name, new Type[] { typeof( BinaryReader ) } ) ) != null ) {
				// For a type named Header this looks for a public GetHeader(BinaryReader); it is
				// invoked without a target, so it must be static.
				return getter.Invoke( null, new object[] { b } );
			} else {
				idontunderstand += "No static Get" + t.Name;
			}
			//all we are left with is to construct it and do it manually when its a class
			//I think this is dangerous as its the default when none else worked...

			if ( constructed != null ) {
				// If ObjectClassifierAttribute reports classified types for the type, a new object
				// is unpacked by classification and the prepared instance is dropped; otherwise
				// the instance is filled by AutoUnpack.
				if ( ObjectClassifierAttribute.GetClassifiedTypesFor( constructed.GetType() ).Length != 0 ) {
					return AutoUnpackByClassification( constructed.GetType(), b, msgType, mask );
				} else {
					AutoUnpack( constructed, b, msgType, mask );
					return constructed;
				}
			} else {
				throw new Exception( "Could not unpack " + t.Name );
			}
		}
		public static Hashtable readLookup = Hashtable.Synchronized( new Hashtable() );

		//helper method that handles enums as well
		private object ReadValueType( Type typeIn, BinaryReader b ) {
			Type t;
			if ( typeIn.IsEnum ) {
				t = Enum.GetUnderlyingType( typeIn );
			} else {
				t = typeIn;
			}
			// Reader methods are cached per type in a synchronized table shared by all instances;
			// the parameterless BinaryReader method named Read plus the type name is used.
			MethodInfo getter = (MethodInfo)readLookup[ t ];
			if ( getter == null ) {
				MethodInfo[] avail = typeof( BinaryReader ).GetMethods();
				for ( int curMethod = 0; curMethod < avail.Length; curMethod++ ) {
					MethodInfo test = avail[ curMethod ];
					// Int32 matches ReadInt32 and UInt16 matches ReadUInt16; a type with no such
					// reader method, such as a user struct, ends in the error below.
					if ( test.ReturnType == t && test.GetParameters().Length == 0 && test.Name == "Read" + t.Name ) {
						getter = test;
						readLookup[ t ] = getter;
						break;
					}
				}
			}
			if ( getter == null ) {
				throw new CouldNotUnpackException( "Unable to unpack " + t.Name );
			}
			try {
				// Enums are read as their underlying type and turned back into the enum with
				// Enum.ToObject.
				if ( typeIn.IsEnum ) {
					return Enum.ToObject( typeIn, getter.Invoke( b, new object[]{} ) );
				}
				return getter.Invoke( b, new object[] { } );
			} catch ( Exception e ) {
				// Reflection wraps a reader failure such as end of stream in
				// TargetInvocationException; its inner exception is kept as the cause.
				throw new CouldNotUnpackException( "Couldn't unpack " + t.Name + " " + e.Message, e.InnerException );
			}
		}
		public void ReadPublicFields( object m, BinaryReader b, int numToRead ) {
			ReadPublicFields( m, b, numToRead, MessageTypes.DefaultAction, MessageTypes.OnlyUnpack );
		}

		/// <summary>
		/// Reads fields in FieldGetter order straight into m, stopping after numToRead of them. No
		/// pack flags, count fields or switching of m apply here, only the per-field classification
		/// in ReadField.
		/// </summary>
		public void ReadPublicFields( object m, BinaryReader b, int numToRead, MessageTypes msgType, MessageTypes mask ) {
			Type t = m.GetType();
			Type bt = b.GetType();
			int i = 0;
			foreach ( FieldInfo fi in FieldGetter.GetFieldsInDeclareOrder( t ) ) {
				if ( i++ == numToRead ) {
					//we have read the number desired now stop				
					return;
				}
				ReadField( new StringBuilder(), m, b, fi, msgType, mask );
			}
		}

		/// <summary>
		/// This is complex - as ie might have classified by field or something
		/// </summary>
		private void ReadField( StringBuilder exceptionInfo, object m, BinaryReader b, FieldInfo fi, MessageTypes msgType, MessageTypes mask ) {
			// A field with ClassifiedByField gets its object from the classifier applied to the
			// current value of another public field of m, which must be read earlier, and
			// ReadClassType fills that object. Other fields go through ReadFieldByClass with their
			// current value, so pre-sized arrays and existing objects are reused. Any failure is
			// rethrown as a CouldNotUnpackException naming the field, its type and its class,
			// without the original as inner exception.
			try {
				if ( fi.GetCustomAttributes( typeof( ClassifiedByField ), true ).Length != 0 ) {
					ClassifiedByField classify = (ClassifiedByField)fi.GetCustomAttributes( typeof( ClassifiedByField ), true )[ 0 ];
					if ( exceptionInfo != null )
						exceptionInfo.Append( "Attempting to classify " + fi.Name + " using field " + classify.fieldName + "\n" );
					FieldInfo classifyBy = m.GetType().GetField( classify.fieldName );
					if ( classifyBy == null ) {
						string err = "Could not find classifier field " + classify.fieldName + " in " + m.GetType().Name;
						if ( exceptionInfo != null ) {
							exceptionInfo.Append( err + "\n" );
						}
						throw new CouldNotUnpackException( err );
					}
					object classifier = ObjectClassifierAttribute.GetObjectForClassifierField( classify, classifyBy.GetValue( m ), classContext );
					classifier = ReadClassType( exceptionInfo, classifier.GetType(), classifier, b, msgType, mask );
					fi.SetValue( m, classifier );
				} else {
					fi.SetValue( m, ReadFieldByClass( exceptionInfo, fi.FieldType, fi.GetValue( m ), b, msgType, mask ) );
				}
			} catch ( Exception e ) {
				throw new CouldNotUnpackException( "When unpacking field " + fi.Name + " of type " + fi.FieldType + " in class " + fi.DeclaringType.Name + " encountered error " + e.Message + "\n" + ( e.StackTrace ) );
			}
		}

		//helper method that handles enums as well
		public object ReadFieldByClass( StringBuilder exceptionInfo, Type fieldType, object oldValue, BinaryReader b, MessageTypes msgType, MessageTypes mask ) {
			// The underlying value is turned into text and parsed back, so a byte 3 becomes the
			// enum value 3 even if no member declares it.
			if ( fieldType.IsEnum ) {
				Type t = Enum.GetUnderlyingType( fieldType );
				object val = ReadValueType( t, b );
				string eh = val.ToString();
				return Enum.Parse( fieldType, eh );
			} else if ( fieldType.IsValueType ) {
				return ReadValueType( fieldType, b );
			} else if ( fieldType.IsArray ) {
				// Arrays are not sized here: oldValue must already be an array sized by a count
				// field or prefix, and its length sets how many elements are read. Class elements
				// are built fresh with no previous value.
				if ( fieldType.GetArrayRank() != 1 ) {
					throw new CouldNotUnpackException( "Don't know how to unpack " + fieldType + " due to multiple dimensions" );
				}
				if ( fieldType.GetElementType().IsClass ) {
					Array ret = Array.CreateInstance( fieldType.GetElementType(), ( (Array)oldValue ).Length );
					for ( int a = 0; a < ret.Length; a++ ) {
						ret.SetValue( ReadClassType( exceptionInfo, fieldType.GetElementType(), null, b, msgType, mask ), a );
					}
					return ret;
				} else {
					Array ret = Array.CreateInstance( fieldType.GetElementType(), ( (Array)oldValue ).Length );
					for ( int a = 0; a < ret.Length; a++ ) {
						ret.SetValue( ReadValueType( fieldType.GetElementType(), b ), a );
					}
					return ret;
				}
			} else if ( fieldType.IsClass ) {
				// Other classes, including an existing value to refill, go to ReadClassType.
				return ReadClassType( exceptionInfo, fieldType, oldValue, b, msgType, mask );
			} else {
				//I don't know how to unpack this - maybe err, or try to get fields and do stuff with that?
				throw new CouldNotUnpackException( "Unknown field type " + fieldType );
			}

		}
    }
}
