/*
 * Implements the meshing operations on top of the Reshaper library. Init activates the library
 * licence once, on a background task. The other methods hand out mesh generators and settings, or
 * run conversions and comparisons between NMesh objects, native polyhedra and point clouds. Most
 * failures come back as false, null or an unsuccessful CreateMeshResult, while
 * UseDataToConfigureSettings logs and rethrows. The licence object is static, so all instances
 * share it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.CAD;

using GARSALIA.Core;
using GARSALIA.Reshaper.Common;
using GARSALIA.Fitting.Geometry;

using valradex;
using valradex.Data.Cloud;
using valradex.Data.Surface;
using valradex.Security;
using GARSALIA.Logging;

using Strings = GARSALIA.Data.Metrology.Strings;

namespace GARSALIA.Meshing.Reshaper
{
    internal class ReshaperMeshingOperations : IMeshingOperations, IDisposable
    {
        #region License

        // CurLic must be kept in memory as long as any resource in the Reshaper assembly will be used.
        private static readonly object _locker = new object();
        
        /// <summary>
        /// Guarded by _locker. The flag is set before activation runs, so a second Init returns a
        /// completed true task at once, without waiting for the first activation.
        /// </summary>
        private bool _isInitialized;

        private static readonly MLicense CurLic = new MLicense();

        private static class ReshaperKey
        {
            public static uint[] s_RshEncodedSignature = new uint[96]; // placeholder: encoded license signature
            public static string s_RshKey = "RESHAPER_LICENSE_KEY";
        }
        #endregion
        public Task<bool> Init()
        {

            lock (_locker)
            {
               
                if (_isInitialized)
                    return Task.FromResult(true);
                _isInitialized = true;

            }
            // Activation runs on a thread-pool task, and the result is true only when
            // ActiveLicense returns OK.
            return Task.Run(() =>
            {
                char[] resKey = new char[96];
                for (var i = 0; i < 96; i++)
                    resKey[i] = ((char)~ReshaperKey.s_RshEncodedSignature[i]);
                var signature = new string(resKey);
                MEActiveLicenseReturn licResult = CurLic.ActiveLicense(ReshaperKey.s_RshKey, signature);

                // warmup the Reshaper (run a fake function to setup)
                new MGPolyhedron();
                var ret = (licResult == MEActiveLicenseReturn.OK);

                return ret;
            });
        }
        public IMeshGenerator CreateMeshGenerator()
        {
            return new MeshGenerator();
        }

        public IPreviewMeshGenerator CreatePreviewMeshGenerator(IPreviewMeshGeneratorSettings settings)
        {
            // The settings must be the concrete PreviewMeshGeneratorSettings. Any other
            // implementation throws InvalidCastException here.
            return new PreviewMeshGenerator((PreviewMeshGeneratorSettings)settings);
        }

        public IPreviewMeshGeneratorSettings CreatePreviewMeshGeneratorSettings()
        {
            return new PreviewMeshGeneratorSettings();
        }

        public IMeshGeneratorSettings CreateMeshGeneratorSettings()
        {
            return new MeshGeneratorSettings();
        }
        #region Difficult management stuff
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GridMesh");
        #endregion
        public NMesh ConvertPolyObjectToNMesh(IDisposable polyObj)
        {
            // An object that is not an IMGPolyhedron becomes null through the as cast before it is
            // converted.
            return Operations.ConvertPolyToNMesh(polyObj as valradex.Data.Surface.IMGPolyhedron, false, default);
        }

        public bool ConvertMeshToSTL(NMesh nMesh, UnitOfLength.UnitType meshUnits, UnitOfLength.UnitType exportUnits,NTransform exportFrame, string path)
        {
            bool modelExported = false;

           
            // Factor from the mesh's units to the export unit. For a millimetre mesh exported in
            // inches it is 1/25.4, so a 25.4 mm edge is written as 1.
            double toExportUnits = UnitOfLength.GetConversionFactor(meshUnits, exportUnits);
            try
            {
                // An exception during export is caught and gives false, and so does a mesh that
                // will not convert.
                modelExported = ReshaperMesh.ConvertMeshToStl(nMesh, path, toExportUnits, exportFrame);
                
            }
            catch (Exception ex)
            {
                
            }
            
            return modelExported;
        }



        /// <summary>
        /// Derives mesh settings from a point list. The library proposes grid spacings for the
        /// cloud, and the average edge length becomes three times the dx spacing, converted from
        /// metres to millimetres. Errors in the conversion or the parameter step are logged and
        /// rethrown.
        /// </summary>
        public void UseDataToConfigureSettings(List<NVector3> pts, IMeshGeneratorSettings settings)
        {
            IMGCloud cloud = null;

            try
            {
                cloud = Operations.ConvertPointListToGCloudWithExtraData(pts);
            }
            catch (Exception e)
            {
                logger.Error("Error occurred trying to convert NVector3 list to GCloud", e);
                throw;
            }

            var poly = new valradex.Data.Surface.MGPolyhedronStatic();
            var aveEdgeLength = new MTokenParam<double>();
            var GridX = new MTokenParam<double>();
            var GridY = new MTokenParam<double>();
            var dx = new MTokenParam<double>();
            var dy = new MTokenParam<double>();
            var dTemp = new MTokenParam<double>();

            try
            {
                using var pc = new MPointCloud(cloud);
                poly.GetDirect3DMeshParameters(pc, dTemp, GridX, GridY, dx, dy, aveEdgeLength);

            }
            catch (Exception e)
            {
                logger.Error("Error occurred trying to get Direct3DMeshParameters", e);
                throw;
            }

            // For example, a dx of 0.0005 m gives 0.0015 m, which is stored as 1.5 mm.
            settings.AverageEdgeLength = (dx * 3.0) * UnitOfLength.GetConversionFactor(UnitOfLength.UnitType.Meters, UnitOfLength.UnitType.Millimeters);
            // The smallest hole diameter is kept above the edge length. With 1.5 mm edges, a 1.2
            // mm hole setting becomes 1.65 mm, while a 2 mm setting is kept.
            if (settings.AverageEdgeLength >= settings.SmallestHoleDiameter)
            {
                settings.SmallestHoleDiameter = settings.AverageEdgeLength * 1.1;
            }

        }

        public IProjectableMesh CreateProjectableMesh(NMesh meshIn)
        {
             return new ProjectionMesh(meshIn);
        }

       

        public CreateMeshResult ComparePointsAndMeshMakeColorMesh(NValueMesh refMesh, IList<NVector3> points, CancellationToken cancelToken, IList<double> injectErrors=null)
        {
            // Compares the reference mesh with the points and converts the compared polyhedron
            // back into an NValueMesh. Every early exit returns the same unsuccessful result,
            // which holds an empty NValueMesh.
            bool b_injectErrors = injectErrors != null;
            CreateMeshResult createMeshResult = new CreateMeshResult { MeshResult = new NValueMesh(), Successful = false };
            if (refMesh == null)
            {
                return createMeshResult;
            }

            var inspectMeshPoly = Operations.ConvertNMeshToPoly(refMesh, new CancellationToken());

            // The reference mesh must convert to a live polyhedron with at least one triangle.
            if (inspectMeshPoly is null || inspectMeshPoly.IsDisposed || inspectMeshPoly.GetTriangleNumber() < 1)
            {
                return createMeshResult;
            }

            var inspectPointsCloud = Operations.ConvertCloudToReshaper(points);

            var inspectPointsCloudIMM = inspectPointsCloud.Convert();
            // A point cloud that is null or empty after conversion also gives the unsuccessful
            // result.
            if ((inspectPointsCloudIMM is null) || (uint)inspectPointsCloudIMM.GetNumber() < 1)
            {
                return createMeshResult;
            }
            
            if (b_injectErrors)
            {
                // Optional injected errors are attached to the cloud as score values before the
                // comparison.
                new MGCloudExt(inspectPointsCloudIMM).AddScoreValue(injectErrors);
            }
            const float maxDeviation = 9999;

            var progressCancel = new RSProgressCancelHandler(cancelToken, "Colorization");
            IMGPolyhedron inspectResult = new MGPolyhedron();
            try
            {
                // The MGPolyhedron created above is replaced when the comparison succeeds. An
                // exception is logged and gives the unsuccessful result.
                inspectResult = inspectMeshPoly.CompareInspectWithCloud(inspectPointsCloudIMM, maxDeviation,32, progressCancel.GetThermometer());
            }
            catch (Exception ex)
            {
                logger.Error($"CompareInspectWithCloud - exception caught: {ex}");
                return createMeshResult;
            }

            // A result with fewer than 5 triangles counts as a failure.
            if (inspectResult is null || inspectResult.GetTriangleNumber() < 5)
            {
                return createMeshResult;
            }

            var nMesh = Operations.ConvertPolyToNMesh(inspectResult, true, cancelToken);
            if (nMesh is null)
                return createMeshResult;

            // The cast throws if the converted mesh is not an NValueMesh.
            createMeshResult.MeshResult = (NValueMesh)nMesh;
            createMeshResult.Successful = true;
            return createMeshResult;
        }

        public NMesh MakeMeshFromCAD(CADModel cadModel, GARSALIA.Core.UnitsProfile units, double maxEdgeLength, out bool oneOrMoreFailed, CancellationToken cancelToken = default(CancellationToken))
        {
            oneOrMoreFailed = false;
            CADTessellationParams tessellation = new CADTessellationParams();
            tessellation.MaxTriangleEdgeLength = maxEdgeLength;
            GARSALIA.Core.NTransform transform = new();
            
            // The transform returned by the tessellation is discarded, so only the mesh and the
            // failure flag reach the caller.
            var returnVal = cadModel.CreateMeshFromCADTessellation(units, tessellation, true, IntPtr.Zero, out transform, true, out oneOrMoreFailed, cancelToken);

            return returnVal;
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
        }
       

        /// <summary>
        /// An explicit Dispose suppresses this finalizer, so the licence is released through a
        /// fresh MLicense only when an instance is finalized without being disposed.
        /// </summary>
        ~ReshaperMeshingOperations()
        {
            new MLicense().ReleaseLicense();
            Dispose(false);
        }
        private bool _disposed;
        /// <summary>
        /// Only the disposing path acts: it marks the object disposed and suppresses finalization.
        /// Dispose(false) from the finalizer changes nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    GC.SuppressFinalize(this); // don't need to call finalizer no more
                }
            }

        }
        #endregion
    }
}
