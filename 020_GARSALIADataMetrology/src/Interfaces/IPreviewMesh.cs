using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Data.Metrology.Interfaces;

/// <summary>
/// Feeds scan chunks into a quick preview mesh, marks scan passes complete, and rebuilds the mesh
/// from cloud data under a cancellation token, with flags for whether to create or rebuild it.
/// </summary>
public interface IPreviewMesh
{
    MeshToy GetQuickMesh();

    /// <summary>
    /// meltaRio is passed as it stands, with the instrument position; the cloud is optional.
    /// </summary>
    void AddDataToPreviewMesh(List<ScanChunk> meltaRio, NScalingTransform instPosition, Cloud associatedCloud = null);

    void CompleteScanPass(Cloud associatedCloud = null);

    bool RebuildPreviewMeshFromCloudData(CancellationToken cancelToken = default, bool userRequested = false, bool settingsChanged = false, bool hasClippingChanged = false);

    bool CreatePreviewMesh { get; set; }

    bool CanRebuildPreviewMesh { get; }
}
