/*
 * Application exception that carries only a message string and adds no members.
 */
using System;

namespace AutoPacker
{
	public class UnpackedIDWithWrongIdentifier : System.ApplicationException
	{
		public UnpackedIDWithWrongIdentifier(string s)
			: base(s)
		{}		
	}
}
