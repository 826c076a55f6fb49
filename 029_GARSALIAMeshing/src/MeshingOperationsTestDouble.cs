/*
 * Implements the meshing operations with fixed answers and no real work. Init completes with true
 * and conversion to STL returns false. The CAD mesh comes back empty with no failures reported,
 * and the color mesh comparison reports success with an empty mesh. Several members return null,
 * so callers using this double must handle null meshes, preview generators and projectable meshes.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;

namespace GARSALIA.Meshing
{
    class MeshingOperationsTestDouble
        : IMeshingOperations
    {
        public Task<bool> Init()
            => (Task.Run(() => { return (true); }));

        public bool ConvertMeshToSTL(NMesh nMesh, UnitType meshUnits, UnitType exportUnits, NTransform exportFrame, string path)
            => (false);

        public IMeshGenerator CreateMeshGenerator()
            => (new TestGenerator());

        public IProjectableMesh CreateProjectableMesh(NMesh meshIn)
            => (null);

        public NMesh ConvertPolyObjectToNMesh(IDisposable polyObj)
            => (null);

        /// <summary>
        /// Sets oneOrMoreFailed to false and returns a new NMesh without reading cadModel or
        /// checking cancelToken.
        /// </summary>
        public NMesh MakeMeshFromCAD(CADModel cadModel, UnitsProfile units, double maxEdgeLength, out bool oneOrMoreFailed, CancellationToken cancelToken= default)
        {
            oneOrMoreFailed = false;
            return (new NMesh());
        }

        public IPreviewMeshGenerator CreatePreviewMeshGenerator(IPreviewMeshGeneratorSettings settings)
            => (null);

        public IPreviewMeshGeneratorSettings CreatePreviewMeshGeneratorSettings()
            => (new PreviewMeshSettingsTestDouble());

        public IMeshGeneratorSettings CreateMeshGeneratorSettings()
            => (new MeshGeneratorSettingsTestDouble());

        /// <summary>
        /// Ignores pts and sets only AverageEdgeLength, to (0.5 × 0.9842519685039370) / 2.5 ≈
        /// 0.19685; a null settings throws NullReferenceException.
        /// </summary>
        public void UseDataToConfigureSettings(List<NVector3> pts, IMeshGeneratorSettings settings)
        {
            settings.AverageEdgeLength = ((.5*.9842519685039370)/2.5);
        }
        public CreateMeshResult ComparePointsAndMeshMakeColorMesh(NValueMesh refMesh, IList<NVector3> points, CancellationToken cancelToken, IList<double> injectErrors = null)
        {
            return (new CreateMeshResult() { MeshResult = new NValueMesh(), Successful = true });
        }

        public void Dispose()
        { }
    }
}
