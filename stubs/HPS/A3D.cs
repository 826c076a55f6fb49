// Stand-in for the HOOPS Exchange C API (A3DSDK*.h): the enums and data structs the interop code names, and the
// loader/licence/initialisation calls. There is no Exchange library behind it: loading always fails.
using System.Runtime.InteropServices;

/// <summary>Status codes of the Exchange API.</summary>
public enum A3DStatus
{
    A3D_SUCCESS = 0,
    A3D_ERROR = -1,
    A3D_INVALID_DATA = -2,
    A3D_INVALID_ENTITY_NULL = -3,
    A3D_INVALID_LICENSE = -4,
    A3D_INITIALIZE_NOT_CALLED = -5,
    A3D_LOAD_CANNOT_ACCESS_CADFILE = -6,
}

public enum A3DEEntityType
{
    kA3DTypeUnknown = -1,
    kA3DTypeAsmModelFile = 300,
    kA3DTypeAsmProductOccurrence = 301,
    kA3DTypeAsmPartDefinition = 302,
    kA3DTypeRiBrepModel = 401,
    kA3DTypeRiPolyBrepModel = 402,
    kA3DTypeTopoBrepData = 500,
    kA3DTypeTopoConnex = 501,
    kA3DTypeTopoShell = 502,
    kA3DTypeTopoFace = 503,
    kA3DTypeTopoLoop = 504,
    kA3DTypeTopoCoEdge = 505,
    kA3DTypeTopoEdge = 506,
    kMarkupAnnoSet = 700,
    kMarkupAnnoSetRelative = 701,
    kMarkupLeader = 702,
}

public enum A3DEUnits
{
    kA3DUnitsUnknown = -1,
    kA3DUnitsPoint,
    kA3DUnitsInch,
    kA3DUnitsMillimeter,
    kA3DUnitsCentimeter,
    kA3DUnitsPicas,
    kA3DUnitsFoot,
    kA3DUnitsYard,
    kA3DUnitsMeter,
    kA3DUnitsKilometer,
    kA3DUnitsMile,
    kA3DUnitsDeci,
    kA3DUnitsMicrometer,
    kA3DUnitsNanometer,
}

public enum A3DEMDGDTModifierType
{
    A3DMD_NONE,
    A3DMD_M,
    A3DMD_L,
    A3DMD_S,
    A3DMD_F,
}

/// <summary>Column-major 4x4 transform.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct A3DMatrix4x4
{
    public fixed double m_adM[16];
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
public struct A3DTopoFaceData { private long m_data; }

[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct A3DTopoShellData { private long m_data; }

[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct A3DTopoBrepDataData { private long m_data; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct A3DRiBrepModelData { private long m_data; }

[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct A3DProjectedPointCloudData { private long m_data; }

/// <summary>Loading, licensing and initialisation of the Exchange libraries.</summary>
public static class A3DSDK
{
    /// <summary>Loads the Exchange libraries from a directory; false here, as they are not present.</summary>
    public static bool A3DSDKLoadLibrary(string directory) => false;
    public static A3DStatus A3DLicPutUnifiedLicense(string license) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    public static A3DStatus A3DDllGetVersion(out int major, out int minor)
    {
        major = minor = 0;
        return A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    }
    public static A3DStatus A3DDllInitialize(int major, int minor) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
}

/// <summary>
/// The model-file, topology, tessellation and translation calls, in managed form (arrays for the
/// m_pp* members). Without the library each answers A3D_INITIALIZE_NOT_CALLED with empty outputs.
/// </summary>
public static class A3DApi
{
    private static A3DStatus NotLoaded<T>(out T value)
    {
        value = default;
        return A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    }

    public static A3DStatus A3DEntityGetType(IntPtr entity, out A3DEEntityType type) => NotLoaded(out type);
    public static bool A3DEntityIsHidden(IntPtr entity) => false;
    public static A3DStatus A3DAsmModelFileGet(IntPtr modelFile, out IntPtr[] productOccurrences) => NotLoaded(out productOccurrences);
    public static A3DStatus A3DAsmProductOccurrenceGet(IntPtr occurrence, out IntPtr part, out IntPtr[] children)
    {
        children = null;
        return NotLoaded(out part);
    }
    public static A3DStatus A3DAsmPartDefinitionGet(IntPtr part, out IntPtr[] repItems, out IntPtr[] annotations, out IntPtr[] views)
    {
        repItems = annotations = null;
        return NotLoaded(out views);
    }
    public static A3DStatus A3DRiBrepModelGet(IntPtr repItem, out IntPtr brepData) => NotLoaded(out brepData);
    public static A3DStatus A3DTopoBrepDataGet(IntPtr brepData, out IntPtr[] connexes) => NotLoaded(out connexes);
    public static A3DStatus A3DTopoConnexGet(IntPtr connex, out IntPtr[] shells) => NotLoaded(out shells);
    public static A3DStatus A3DTopoShellGet(IntPtr shell, out IntPtr[] faces) => NotLoaded(out faces);
    public static A3DStatus A3DTopoFaceGet(IntPtr face, out IntPtr[] loops) => NotLoaded(out loops);
    public static A3DStatus A3DTopoLoopGet(IntPtr loop, out IntPtr[] coEdges) => NotLoaded(out coEdges);
    public static A3DStatus A3DTopoCoEdgeGet(IntPtr coEdge, out IntPtr edge) => NotLoaded(out edge);
    public static A3DStatus A3DAsmModelFileDelete(IntPtr modelFile) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    public static A3DStatus A3DAsmModelFileExportToPrcBuffer(IntPtr modelFile, bool compressBrep, bool compressTessellation, bool removeBrep, bool removeAttributes, out byte[] buffer) => NotLoaded(out buffer);
    public static A3DStatus A3DAsmModelFileLoadFromPrcBuffer(byte[] buffer, out IntPtr modelFile) => NotLoaded(out modelFile);
    /// <summary>Writes the model in the format of the file extension (STEP, IGES, JT, ...), scaled by unitScale.</summary>
    public static A3DStatus A3DAsmModelFileExportToFile(IntPtr modelFile, string filePath, double unitScale) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    public static A3DStatus A3DAsmModelFileAddModelFile(IntPtr modelFile, IntPtr other) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    public static A3DStatus A3DSewBrep(IntPtr modelFile, double toleranceMM, bool fixNormals) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    public static A3DStatus A3DTopoFaceReverse(IntPtr face) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    public static A3DStatus A3DTopoFaceDelete(IntPtr face) => A3DStatus.A3D_INITIALIZE_NOT_CALLED;
    /// <summary>A copy of the model under a transform given as 16 column-major values.</summary>
    public static A3DStatus A3DAsmModelFileCopyTransformed(IntPtr modelFile, double[] matrix, string label, out IntPtr copy) => NotLoaded(out copy);
    /// <summary>A new model file holding copies of the given entities (faces or product occurrences).</summary>
    public static A3DStatus A3DAsmModelFileCreateFromEntities(IntPtr[] entities, out IntPtr modelFile) => NotLoaded(out modelFile);
    /// <summary>Triangles of an entity: xyz per vertex, three vertex indices per triangle.</summary>
    public static A3DStatus A3DTessellate(IntPtr entity, double chordHeight, double angleToleranceRad, double maxEdgeLength, out double[] coordinates, out int[] triangles)
    {
        coordinates = null;
        return NotLoaded(out triangles);
    }
    /// <summary>One datum of a semantic feature control frame row: its label, modifier and the next datum of a compound reference (A-B).</summary>
    public static A3DStatus A3DMDFCFRowDatumGet(IntPtr rowDatum, out string datum, out A3DEMDGDTModifierType modifier, out IntPtr next)
    {
        datum = null;
        modifier = A3DEMDGDTModifierType.A3DMD_NONE;
        return NotLoaded(out next);
    }
    /// <summary>Closest points (xyz triples) on a face or an edge, with the normals there.</summary>
    public static A3DStatus A3DComputePointsProjection(IntPtr entity, double[] points, out double[] projected, out double[] normals)
    {
        projected = null;
        return NotLoaded(out normals);
    }
}
