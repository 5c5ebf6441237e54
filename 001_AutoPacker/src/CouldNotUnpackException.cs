/*
 * Application exception that takes a message and optionally wraps an inner exception.
 */
using System;

namespace AutoPacker
{
	public class CouldNotUnpackException : System.ApplicationException
	{
		public CouldNotUnpackException(string s, Exception inner)
			: base(s, inner)
		{}

		public CouldNotUnpackException(string s)
			: base(s)
		{ }		
	}
}
