/*
 * Declares 24-byte and 32-byte sequential structs, each with a single private long as its only
 * field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
unsafe struct GetModelUnits_PRCWalkContext
{
	private long m_psUnits;
};

[StructLayout(LayoutKind.Sequential, Size = 32)]
unsafe struct GetGDT_PRCWalkContext
{
	private long m_posContext;
};
