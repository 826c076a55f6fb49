/*
 * Defines the int-backed PRC entity type codes and two opaque structs of 8 and 32 bytes, each with
 * one private long.
 */
using System.Runtime.InteropServices;

internal enum PRCEntityType : int
{
	Invalid = 0,
	ModelFile = 1,
	ProductOccurrence = 2,
	PartDefinition = 3,
	Annotation = 4,
	View = 5,
	RepItem = 6,
	TopoBody = 7,
	TopoConnex = 8,
	TopoShell = 9,
	TopoFace = 10,
	TopoLoop = 11,
	TopoCoEdge = 12,
	TopoEdge = 13,
	/// <summary>
	/// At 14, one above TopoEdge, this equals the number of codes from 0 through 13, Invalid
	/// included.
	/// </summary>
	MaxEntityTypeValue = 14,
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
unsafe struct PRCWalkContext
{
	private long m_data;
};

[StructLayout(LayoutKind.Sequential, Size = 32)]
unsafe struct GenerateUniqueIDsForCAD_PRCWalkContext
{
	private long m_posContext;
};
