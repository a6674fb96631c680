/*
 * Declares enums for JSON value kinds and numeric storage widths. IntegerSize is implicitly
 * numbered and lists the unsigned width before the signed one at each size, so UInt64 is 0 and
 * Int8 is 7.
 */
using System;
using UnityEngine;

namespace YMMJSONUtils
{
	public enum JObjectKind { Object, Array, String, Number, Boolean, Null }

	public enum FloatSize { Double, Single }

	public enum IntegerSize
	{
		UInt64, Int64,
		UInt32, Int32,
		UInt16, Int16,
		UInt8, Int8
	}

}
