using GARSALIA.Core;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using GARSALIA.CAD;

namespace GARSALIA.Meshing;

/// <summary>
/// Disposable, so the holder must dispose it; Init is asynchronous and returns whether setup
/// succeeded.
/// </summary>
public interface IMeshingOperations : IDisposable
{
    Task<bool> Init();

    /// <summary>
    /// Writes the mesh, given in meshUnits and placed in the world, as STL in exportUnits relative
    /// to exportFrame (whose translation is in meshUnits too).
    /// </summary>
    bool ConvertMeshToSTL(NMesh nMesh, UnitType meshUnits, UnitType exportUnits, NTransform exportFrame, string path);

    /// <summary>
    /// Takes the polygon object as a plain IDisposable, so its concrete type is not checked at
    /// compile time.
    /// </summary>
    NMesh ConvertPolyObjectToNMesh(IDisposable polyObj);

    IMeshGenerator CreateMeshGenerator();
    IProjectableMesh CreateProjectableMesh(NMesh meshIn);
    /// <summary>
    /// injectErrors defaults to null; when given, it is passed in with the points to the
    /// comparison.
    /// </summary>
    CreateMeshResult ComparePointsAndMeshMakeColorMesh(
            NValueMesh refMesh,
            IList<NVector3> points,
            CancellationToken cancelToken,
            IList<double>? injectErrors = null);

    /// <summary>
    /// oneOrMoreFailed reports partial failure, so a mesh can come back even when some CAD parts
    /// did not convert.
    /// </summary>
    NMesh MakeMeshFromCAD(CADModel cadModel, UnitsProfile units, double maxEdgeLength, out bool oneOrMoreFailed, CancellationToken cancelToken = default);

    IPreviewMeshGenerator CreatePreviewMeshGenerator(IPreviewMeshGeneratorSettings settings);

    IPreviewMeshGeneratorSettings CreatePreviewMeshGeneratorSettings();

    IMeshGeneratorSettings CreateMeshGeneratorSettings();

    /// <summary>
    /// Adjusts the given settings in place from the point data.
    /// </summary>
    void UseDataToConfigureSettings(List<NVector3> pts, IMeshGeneratorSettings settings);
}
