/*
 * Pairs managed PRCWalkContextM subclasses that carry an entity path string with fixed-size
 * sequential structs that each expose one private long.
 */
using System.Runtime.InteropServices;

internal class GeneratePathForEntity_PRCWalkContextM : PRCWalkContextM
{
    public string EntityPath;
};

/// <summary>
/// Size fixes this struct at 16 bytes, though its declared field covers only the first 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
unsafe struct GeneratePathForEntity_PRCWalkContext
{
	private long m_posContext;
};

internal class GetEntityByPath_PRCWalkContextM : PRCWalkContextM
{
    public string EntityPath;
};

/// <summary>
/// This struct reserves 312 bytes, and only the leading long is named.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 312)]
unsafe struct GetEntityByPath_PRCWalkContext
{
	private long m_posContext;
};

/// <summary>
/// This struct is 272 bytes, with one named long at offset zero.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 272)]
unsafe struct GetEntityByID_PRCWalkContext
{
	private long m_posContext;
};
