/*
 * Static helpers for newline handling in byte buffers and memory streams, text formatting, hex
 * conversion and printing, relative paths, bounded number parsing and wildcard matching.
 * StringToByteArray and WriteBytes turn hex text into bytes and back, as Oui does. Parse and
 * MaxValueForBits give ValidatedTextBox its range checks.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Reflection;

namespace Utilities {
public static class util {

	/// <summary>
	/// Calls the handler once per line ending. A CR LF or LF CR pair counts once, but two equal
	/// characters count twice, so "a\r\nb\n" and "\r\r" each raise two events.
	/// </summary>
	public static void SignalEventForNewLines(byte[] s, EventHandler e, object sender) {
		for (int i = 0; i < s.Length; i++) {
			if (s[i] == '\n' || s[i] == '\r') {
				if (i+1 < s.Length && (s[i+1] == '\n' || s[i+1] == '\r') && s[i] != s[i+1]) {
					i++;
				}
				e(sender, EventArgs.Empty);
			}
		}
	}


	/// <summary>
	/// Returns the first line without its terminator, then shifts the remaining bytes to the front
	/// and shortens the stream. "ab\r\ncd" returns "ab" and leaves "cd" with length 2. With no
	/// terminator it returns null and leaves the data in place.
	/// </summary>
	public static string ReadLineFrom(MemoryStream ms) {
		ms.Position = 0;
		byte[] buff = ms.GetBuffer();
		int nextlineLast = -1;
		int endOfLine = 0;
		for (int nextlinefirst = 0; nextlinefirst < buff.Length && nextlinefirst < ms.Length; nextlinefirst++) {
			if (buff[nextlinefirst] == '\n' || buff[nextlinefirst] == '\r') {
				endOfLine = nextlinefirst;
				nextlineLast = nextlinefirst + 1;
				if (nextlinefirst + 1 < buff.Length && nextlinefirst + 1 < ms.Length && (buff[nextlinefirst + 1] == '\n' || buff[nextlinefirst + 1] == '\r') && buff[nextlinefirst] != buff[nextlinefirst + 1]) {
					nextlineLast = nextlinefirst + 2;
				}
				break;
			}
		}
		if (nextlineLast == -1) return null;
		string val = Encoding.ASCII.GetString(buff, 0, endOfLine);
		ms.Position = nextlineLast;
		Array.Copy(ms.GetBuffer(), ms.Position, ms.GetBuffer(), 0, ms.Length - ms.Position);
		ms.SetLength(ms.Length - ms.Position);
		return val;
	}


#region String manipulations

	/// <summary>
	/// Puts a space before every capital except the first: "MacAddress" becomes "Mac Address", and
	/// "IPAddr" becomes "I P Addr".
	/// </summary>
	public static string SpaceOnCaps(string inStr) {
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < inStr.Length; i++) {
			if (char.IsUpper(inStr, i) && i != 0) {
				sb.Append(" ");
			}
			sb.Append(inStr[i]);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Words equal to a listed acronym in any case are written in its caps, and the other words get
	/// a capital first letter; "llidValue" becomes "LLID Value".
	/// </summary>
	public static string SpaceOnCapsAndCapAcros(string inStr) {

		string spaceOnCaps = SpaceOnCaps(inStr);

		string[] words = spaceOnCaps.Split(' ');

		string[] allCapAcryonyms = {"EPON", "ONU", "OLT", "IGMP", "LLID", "MAC", "OUI", "IP", "ID", "U8", "U16", "U32",
						"U64", "S16"};

		foreach (string cap in allCapAcryonyms) {
			for (int i = 0; i < words.Length; i++) {
				if (words[i].ToUpper() == cap) {
					words[i] = cap;
				}
				if (words[i].Length > 0) {
					words[i] = char.ToUpper(words[i][0]) + words[i].Substring(1);
				}
			}
		}
		return string.Join(" ", words);
	}

	// takes something like "a5:de" and makes an array 0xA5, 0xDE
	public static byte[] StringToByteArray(string txt) {
		ArrayList chars = new ArrayList();
		txt = txt.ToUpper();
		for (int i = 0; i < txt.Length; i++) {
			switch (txt[i]) {
				case '0':
					chars.Add((byte)0x00);
					break;
				case '1':
					chars.Add((byte)0x01);
					break;
				case '2':
					chars.Add((byte)0x02);
					break;
				case '3':
					chars.Add((byte)0x03);
					break;
				case '4':
					chars.Add((byte)0x04);
					break;
				case '5':
					chars.Add((byte)0x05);
					break;
				case '6':
					chars.Add((byte)0x06);
					break;
				case '7':
					chars.Add((byte)0x07);
					break;
				case '8':
					chars.Add((byte)0x08);
					break;
				case '9':
					chars.Add((byte)0x09);
					break;
				case 'A':
					chars.Add((byte)0x0A);
					break;
				case 'B':
					chars.Add((byte)0x0B);
					break;
				case 'C':
					chars.Add((byte)0x0C);
					break;
				case 'D':
					chars.Add((byte)0x0D);
					break;
				case 'E':
					chars.Add((byte)0x0E);
					break;
				case 'F':
					chars.Add((byte)0x0F);
					break;

			}
		}

		ArrayList ret = new ArrayList();
		// Non-hex characters such as ':' were skipped above. An odd digit count is padded with a
		// low nibble of 0, so "abc" gives AB C0, and empty input gives an empty array.
		if (chars.Count % 2 == 1) chars.Add((byte)0);
		for (int i = 0; i < chars.Count; i += 2) {
			byte a = (byte)chars[i];
			byte b = (byte)chars[i + 1];

			ret.Add((byte)((a << 4) | b));
		}

		return (byte[])ret.ToArray(typeof(byte));
	}

	/// <summary>
	/// Prints each value most significant byte first, as two hex digits and a space per byte:
	/// 0x0102030405060708 gives "01 02 03 04 05 06 07 08 ".
	/// </summary>
	public static string WriteBytes(ulong[] ulngs) {
		string s = "";
		foreach (ulong u in ulngs) {
			for (int i = 0; i < 8; i++) {
				s += WriteBytes(new byte[] { (byte)(u >> ((7 - i) * 8)) });
			}
		}
		return s;
	}

	/// <summary>
	/// Line breaks become word breaks, and a new line starts when a word plus its space would pass
	/// cols. With cols 10, "aaaa bbbb cccc" fills 5, then 10, then puts cccc on a new line. Every
	/// word, including the last, is followed by a space.
	/// </summary>
	public static string WordWrap(string source, int cols) {
		source = source.Replace("\r\n", "\n").Replace("\n\r", "\n").Replace("\r", "\n");
		StringBuilder sb = new StringBuilder();
		int lenSoFar = 0;
		foreach (string s in source.Split(new char[]{' ', '\n'})) {
			if (lenSoFar + s.Length + 1 > cols) {
				sb.Append(Environment.NewLine);
				sb.Append(s + " ");
				lenSoFar = s.Length + 1;
			} else {
				sb.Append(s + " ");
				lenSoFar += s.Length + 1; // len of s plus the space.
			}
		}
		return sb.ToString();
	}
	
	public static string WriteBytes(byte[] bytes) {
		return WriteValueTypeArray(bytes);
	}

	// We should be given an array of value types that all have a "ToString(string s)" method that
	//    can take a format string ("X3") to print event they are. 
	//   It will throw an exception if it doesn't find that the value type we're passed in has 
    //    a "ToString(string s)" method so that it knows how to print the specified value type.
	public static string WriteValueTypeArray(System.Array a) {
		if (a == null) return "";
		StringBuilder sb = new StringBuilder();

		Type t = a.GetType();
		Type et = t.GetElementType();

		if (!et.IsValueType) { throw new Exception("I can only print value types"); }
		MethodInfo toString = et.GetMethod("ToString", new Type[] {typeof(string)});
		if (toString == null) { throw new Exception("Couldn't find .ToString(string s) in " + et); }

		if (et.IsEnum) {
			string format = format = "X" + (Marshal.SizeOf(Enum.GetUnderlyingType(et))*2);
			sb.Append("Width " + format);
			for (int i = 0; i < a.Length; i++) {
				object o = a.GetValue(i);
				sb.Append(o.ToString() + " ");
			}
		} else {
			// Two hex digits per byte of the element type: byte uses X2 and ushort X4, and each
			// value is followed by a space.
			string format = "X" + (Marshal.SizeOf(et)*2);
			for (int i = 0; i < a.Length; i++) {
				object o = a.GetValue(i);
				sb.Append(toString.Invoke(o, new object[] {format}) + " ");
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// On the same root, climbs dir one parent at a time, adding ".." and a separator each time,
	/// until pFileName starts with it, then appends the rest. C:\a\b\f.txt from C:\a\c gives
	/// ..\b\f.txt.
	/// </summary>
	public static string GetRelativePath(string pFileName, string pDir) {
		DirectoryInfo dir = new DirectoryInfo(pDir);
		FileInfo info = new FileInfo(pFileName);

		if (info.Directory.Root.Name != dir.Root.Name) { // Not in the same drive
			return info.FullName; // Need an absolute path
		}

		StringBuilder pathStr = new StringBuilder();
		while (!StartsWithDir(pFileName, dir.FullName)) {
			pathStr.Append(".." + Path.DirectorySeparatorChar);
			dir = dir.Parent;
		}

		string fileStr = pFileName.Substring(dir.FullName.Length);
		if (fileStr[0] == Path.DirectorySeparatorChar) { fileStr = fileStr.Substring(1); }

		pathStr.Append(fileStr);

		return pathStr.ToString();
	}

	private static bool StartsWithDir(string pFileName, string pDirName) {
		// The trailing separator stops C:\ab from matching C:\abc\f; the test ignores case.
		string dirName = pDirName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return pFileName.ToLower().StartsWith(dirName.ToLower());
	}

#endregion

#region Parse to/from hex/decimal & wildcard compare	
	/// <summary>
	/// Sets the low pBits bits: 8 gives 255, 64 or more gives ulong.MaxValue, and zero or less
	/// gives 0.
	/// </summary>
	public static ulong MaxValueForBits(int pBits) {
		ulong val = 0;
		for (int i = 0; i < pBits; i++) {
			val = val << 1;
			val++;
		}
		return val;
	}
	/// <summary>
	/// Blank or whitespace text counts as 0. Hex text takes no 0x prefix, so "ff" gives 255.
	/// ulong.Parse throws on malformed or too large input.
	/// </summary>
	public static ulong Parse(string pString, bool pHex) {
		pString = pString.Trim();
		if (pString == "") return 0;
		if (pHex) {
			return ulong.Parse(pString, NumberStyles.HexNumber);
		} else {
			return ulong.Parse(pString);
		}
	}
	public static ulong Parse(string pString, bool pHex, ulong pMin, ulong pMax) {
		ulong val = Parse(pString, pHex);
		// Both bounds are inclusive; an out-of-range value throws FormatException, the same type
		// as malformed text.
		if (val < pMin || val > pMax) throw new FormatException("Number is outside bounds.");
		return val;
	}

	/// <summary>
	/// Recursive match in which '?' takes one character and '*' takes any run, including an empty
	/// one; other characters compare exactly. An empty string matches only a pattern made entirely
	/// of '*'.
	/// </summary>
	public static bool WildcardCompare(string pWild, string pString) {
		if (pWild.Length == 0) {
			return pString.Length == 0;
		} else if (pString.Length == 0) {
			return pWild.TrimStart('*').Length == 0;
		}
      
		// For "a*c" against "abbc", 'a' matches, then '*' tries the 'c' at index 3, and "c"
		// matches "c".
		switch (pWild[0]) {
			case '?' :
				return WildcardCompare(pWild.Substring(1), pString.Substring(1));
			case '*' :
				if (pWild.Length == 1) {
					return true;
				}
				// A wildcard after '*' gives no character to search for, so every suffix,
				// including the empty one, is tried.
				if (pWild[1] == '?' || pWild[1] == '*') {
					for (int index = 0; index <= pString.Length; index++) {
						if (WildcardCompare(pWild.Substring(1), pString.Substring(index))) {
							return true;
						}
					}
					return false;
				}
				// For a literal next pattern character, only the positions where it occurs are
				// tried as the end of the '*' run.
				for (int index = pString.IndexOf(pWild[1]); index >= 0;index = pString.IndexOf(pWild[1], index+1)) {
					if (WildcardCompare(pWild.Substring(1), pString.Substring(index))) {
						return true;
					}
				}
				return false;
			default:
				if (pWild[0] != pString[0]) {
					return false;
				}
				return WildcardCompare(pWild.Substring(1), pString.Substring(1));
		}
	}

	public static bool WildcardCompare(string pWild, string pString, bool pCaseSensitive) {
		if (!pCaseSensitive) {
			pWild = pWild.ToLower();
			pString = pString.ToLower();
		}
		return WildcardCompare(pWild, pString);
	}

#endregion
}
}
