/*
 * Declares an incremental generator that is fed point batches with scanner direction and position
 * and yields rough or latest meshes, plus an enum of settings influence.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing;

public interface IPreviewMeshGenerator
{
	void DefineNewStitchingSize(int size);

	bool AddPointsToMesh(IList<NVector3> pts, NVector3 scannerDir, NVector3 instPos, List<NVector4>? clippingInfo = null, CancellationToken cancelToken = default);

    NMesh? GetRoughNMeshFromGridTable(CancellationToken cancelToken);

    IDisposable? GetMostRecentMeshFromGridTable();

    void CompleteScanPass(CancellationToken cancelToken = default);
}

/// <summary>
/// The values are implicit: LiveMesh is 0, RawMesh 1 and Meshing 2, and Initial and Stitching both
/// equal LiveMesh.
/// </summary>
[Flags]
public enum PreviewMeshSettingInfluence
{
    LiveMesh,
    RawMesh,
    Meshing,
    // The stitching overlap: it changes the live generators only.
    Initial = LiveMesh,
    Stitching = LiveMesh
}
