/*
 * Holds what mesh sampling uses. Input carries the mesh, a sampling distance, a vertex flag
 * defaulting to true, a SamplingMode, a normals flag, an optional point cap and a progress
 * delegate.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.MeshToolbox.SampleMesh
{
    public class Input
    {
        public valradex.Data.Surface.IMMesh MeshToSample;
        public double SamplingDistance;
        /// Default value = true
        public bool SampleVertices = true;
        public SamplingMode Mode;
        public bool NormalsExtraData;
        /// <summary>
        /// This cap starts null, so no limit is set unless the caller assigns one.
        /// </summary>
        public ulong? MaxPoints = null;
        public valradex.ProgressDelegate ipThermo = null;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
