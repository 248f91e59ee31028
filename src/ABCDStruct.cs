/*
 * Holds four unsigned 32-bit fields, A through D, as one value type.
 */
using UnityEngine;

struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
