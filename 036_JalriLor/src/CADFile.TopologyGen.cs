/*
 * Declares five opaque sequential structs whose sizes of 24, 24, 40, 16 and 4 bytes are fixed by
 * StructLayout. Each exposes one private field, which is a long in every struct except
 * MarkupSymbolHolder, where it is an int.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
unsafe struct TopologyNavigationContext
{
	private long m_data;
};

[StructLayout(LayoutKind.Sequential, Size = 24)]
unsafe struct ExchangeEntityHolder
{
	private long m_data;
};

[StructLayout(LayoutKind.Sequential, Size = 40)]
unsafe struct ExchangeSurfacePointProjectionHolder
{
	private long m_data;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
unsafe struct MapExtensionCAD
{
	private long m_data;
};

[StructLayout(LayoutKind.Sequential, Size = 4)]
unsafe struct MarkupSymbolHolder
{
	private int m_data;
};
