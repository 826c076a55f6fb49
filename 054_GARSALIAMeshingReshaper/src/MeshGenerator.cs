/*
 * Builds a triangle mesh from a millimetre point cloud through an external meshing service.
 * CreateGeneralMesh writes the settings to a temporary config file, converts the points and
 * directions to metres, runs the service, and converts the service's mesh back to millimetres as
 * an NMesh. Failure comes back as a null result with a message in reasonForFailure rather than an
 * exception. The finally block disposes the native cloud and mesh and deletes the config file
 * whichever way the try block exits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using valradex.Data.Cloud;
using valradex.Data.Surface;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using GARSALIA.Reshaper.Common;
using belleLix.MeshingService;
using MeshingServiceExecutor = belleLix.MeshingService.MeshingServiceExecutor;

namespace GARSALIA.Meshing.Reshaper
{
    internal class MeshGenerator : IMeshGenerator
    {
        #region Fields

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GridMesh");

        #endregion

        #region Public API

        public NMesh CreateGeneralMesh(List<NVector3> pointsIn, List<NVector3f> directions, IMeshGeneratorSettings settings, ref string reasonForFailure, CancellationToken cancelToken)
        {
            IMPointCloud cloud = null;
            IMGPolyhedron mesh = null;
            // The settings file is written before the try so that the finally block can delete it.
            // The factor passed is millimetres to metres, the same one used for the cloud below.
            var configPath = settings.WriteSettingsFile(UnitOfLength.GetConversionFactor(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters));

            try
            {
                cloud = Operations.ConvertCloudToReshaper(pointsIn, directions, UnitOfLength.GetConversionFactor(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters));

                // With fewer than 20 points the call stops here as insufficient data, and the
                // service is never called.
                if ((uint)cloud.GetPointCount() < 20u)
                {
                    reasonForFailure = Strings.Insufficient_Data;
                    return null;
                }

                try
                {
                    // The handler's thermometer becomes the service's progress bar, which links
                    // the cancellation token to the service run.
                    var cancelHandler = new RSProgressCancelHandler(cancelToken, "Direct3DMesh", 10, true);
                    {

                        var input = new MeshingServiceExecutor.Input
                        {
                            ConfigFilePath = configPath,
                            ProgressBar = cancelHandler.GetThermometer()
                        };

                        var inOut = new MeshingServiceExecutor.InOut
                        {
                            CloudToMesh = cloud
                        };

                        MeshingServiceExecutor.Result result = MMeshingServiceExecutor.Compute(input, inOut);

                        if (result.ExitCode != MeshingServiceExecutor.ExitCode.Success)
                        {
                            reasonForFailure = Strings.Mesh_algorithm_failed;
                            return null;
                        }

                        // The mesh is assigned to the outer variable so the finally block disposes
                        // it, even if the conversion below fails.
                        mesh = new MGPolyhedron(result.Output.CreatedMesh.Convert());
                    }
                }

                catch (Exception e)
                {
                    logger.Error($"CAUGHT: Direct3DMesh: {e}");
                    reasonForFailure = Strings.Mesh_algorithm_failed;
                    return null;
                }

                // The output is scaled back from metres to millimetres. A null conversion result
                // still reports a failure message.
                var newMesh = Operations.ConvertPolyToNMesh(mesh, false, cancelToken, UnitOfLength.GetConversionFactor(UnitOfLength.UnitType.Meters, UnitOfLength.UnitType.Millimeters));

                if (newMesh is null)
                    reasonForFailure = Strings.Mesh_algorithm_failed;
                return newMesh;
            }
            finally
            {
                ((IDisposable)cloud)?.Dispose();             
                ((IDisposable)mesh)?.Dispose();  
               
                try
                {                    
                    File.Delete(configPath);
                }
                catch { } // delete the temporary file we no longer need             
            }
        }

        #endregion
    }
}
