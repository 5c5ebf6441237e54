/*
 * Bit flags describing a load; the two values can be combined.
 */
using System;

namespace Utilities
{

	[Flags]
	public enum LoadFlags
	{
		Compressed	  = 0x00000001,
		IgnoreLoadInfo = 0x00000002
	}
}
