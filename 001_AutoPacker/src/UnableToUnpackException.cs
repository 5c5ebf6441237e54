/*
 * Application exception that carries only a message string and adds no members.
 */
using System;

namespace AutoPacker
{
	public class UnableToUnpackException : System.ApplicationException
	{
		public UnableToUnpackException(string s)
			: base(s)
		{ }

	}
}
