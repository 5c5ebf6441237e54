/*
 * Application exception that carries only a message string and adds no members.
 */
using System;

namespace AutoPacker
{
	public class UnableToPackException : System.ApplicationException
	{
		public UnableToPackException(string s)
			: base(s)
		{}
	}
}
