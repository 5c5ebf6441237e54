/*
 * Three-byte identifier that can be packed to and unpacked from binary streams. It is built from a
 * reader or a hex string, or left as three zero bytes. Equality compares the bytes, and the hash
 * comes from the hex text.
 */
using System;
using System.IO;

namespace Utilities {
public class Oui : IPackable {
	public byte[] ouiBytes = new byte[3];	

	public Oui(BinaryReader br) {
		ouiBytes = br.ReadBytes(3);
	}
	public Oui() {}		
	public static Oui Telbezo { get { return new Oui("111111"); } }
	public static Oui Beltara { get { return new Oui("000db6"); } }
	public static Oui Default { get { return new Oui(); } }

	/// <summary>
	/// Strips "0x" and spaces, so "0x00 0x0d 0xb6" gives 00 0D B6. Any other character is skipped
	/// by StringToByteArray, and any result that is not three bytes after padding throws.
	/// </summary>
	public Oui(string bytes) {
		bytes = bytes.Replace("0x", "");
		while (bytes.IndexOf(" ") != -1) {
			bytes = bytes.Replace(" ", "");
		}
		ouiBytes = util.StringToByteArray(bytes);
		if (ouiBytes.Length != 3) {
			throw new Exception("Must specify 3 bytes for OUI, you gave " + bytes);
		}
	}

	public override string ToString() {
		return util.WriteBytes(ouiBytes);
	}
	
	public void Pack(BinaryWriter b) {
		b.Write(ouiBytes);
	}
	
	public void Unpack(BinaryReader b) {
		ouiBytes = b.ReadBytes(3);
	}

	public static bool operator==(Oui a, Oui b) {
		return !(b!=a); 
	}
	/// <summary>
	/// Both operators route here; the casts to object compare references, so the null checks do not
	/// call these operators again.
	/// </summary>
	public static bool operator!=(Oui a, Oui b) {

		if ((object)a == null && (object)b == null) { return false; }
		if ((object)a == null || (object)b == null) { return true; }
	
		return !a.Equals(b);
	}
	public override bool Equals(object obj) {
		if (!(obj is Oui)) return false;
		Oui o = ((Oui)obj);
		for (int i = 0; i < ouiBytes.Length; i++) {
			if (ouiBytes[i] != o.ouiBytes[i]) { return false; }
		}
		return true;
	}
	public override int GetHashCode() {
		return this.ToString().GetHashCode(); 
	}

}
}
