/*
 * Imports a list of cloud results as one imported cloud, rather than one cubby per result as the
 * shared loop in ImportServiceBase does. Each position is converted to building length units and
 * moved by the import frame. Each direction is rotated only, optionally reversed, and normalized.
 * The other optional channels are copied into index-matched lists. CreateCubbies creates the
 * destination cloud, so it must run before the gathered CloudData is handed to AddDataInWorld.
 */
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace GARSALIA.Data.Metrology.Import.ImportServices
{
    public class CloudImportService : ImportServiceBase<CloudImportResult>
    {
        /// <summary>
        /// The name prefix is the source name of the current import, so it is valid only after
        /// ImportData has started.
        /// </summary>
        public override string DefaultNamePrefix => _sourceName;
        /// <summary>
        /// Assigned by CreateCubbies and written by ImportData, which ties the two calls to that
        /// order.
        /// </summary>
        private Cloud _destinationCloud;

        private string _sourceName;

        public CloudImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override List<Cubby> ImportData(MetrologyBuilding building, NTransform importFrame, ImportResults dataToImport, ImportTargetOptions targetOptions, Cubby? parent = null, bool addUnderNode = false)
        {
            _sourceName = dataToImport.SourceName;
            // The first entry decides which optional channels exist for all points; an empty
            // result list imports nothing.
            var original = dataToImport.Results.OfType<CloudImportResult>().ToList();
            if (original.Count == 0)
                return [];

            double lengthConversionFactor = UnitOfLength.GetConversionFactor(dataToImport.FileUnits.LengthUnits, building.Converter.BuildingUnits.LengthUnits);

            // Positions get the full transform, including translation, after unit conversion.
            var points = GarsaliaParallelProcessing.ParallelizeOperation(original, original =>
                importFrame * original.Point.Convert(dataToImport.FileUnits.LengthUnits, building.Converter.BuildingUnits.LengthUnits));

            List<NVector3f> directions = null;
            if (original.First().HasDirection)
            {
                // Directions are vectors, so only the frame's rotation applies. With
                // ReverseDirections the rotated vector is flipped before normalizing.
                directions = GarsaliaParallelProcessing.ParallelizeOperation(original, original =>
                {
                    if (targetOptions.ReverseDirections)
                        return importFrame.MultiplyRot(original.Direction).Reverse().Normalize();
                    return importFrame.MultiplyRot(original.Direction).Normalize();
                });
            }
            List<byte> intensities = null;
            if (original.First().HasIntensity)
            {
                // Per-point intensity bytes are recorded under the HasColors flag below.
                intensities = GarsaliaParallelProcessing.ParallelizeOperation(original, (imp) => imp.Intensity);
            }
            List<double> errors = null;
            if (original.First().HasError)
            {
                errors = GarsaliaParallelProcessing.ParallelizeOperation(original, (imp) => imp.Error);
            }
            List<byte> qualities = null;
            if (original.First().HasQuality)
            {
                qualities = GarsaliaParallelProcessing.ParallelizeOperation(original, (imp) => imp.Quality);
            }
            List<bool> shouldConnect = null;
            // Boundary flags become an index set. For example, flags [false, true, true] give
            // edges {1, 2}, which are indices into the same source list the points came from.
            if (original.First().HasBoundaries)
                shouldConnect = GarsaliaParallelProcessing.ParallelizeOperation(original, (imp) => imp.IsBoundary);

            HashSet<int> edges = null;
            if (shouldConnect != null)
            {
                edges = [];
                for (int i = 0; i < shouldConnect.Count; i++)
                {
                    if (shouldConnect[i])
                        edges.Add(i);
                }
            }


            // Each flag is set exactly when the matching channel list was built.
            CloudMetadata metadata = 0;
            if (directions != null)
                metadata |= CloudMetadata.HasNormals;
            if (intensities != null)
                metadata |= CloudMetadata.HasColors;
            if (errors != null)
                metadata |= CloudMetadata.HasErrors;
            if (qualities != null)
                metadata |= CloudMetadata.HasQualities;
            if (edges != null)
                metadata |= CloudMetadata.HasEdges;


            // everything from the first point should be the same as all the others (except the actual data)
            // Create the cubbies using this single point
            var cubbies = CreateCubbies(original.First(), building, importFrame, dataToImport.FileUnits, dataToImport.ImportType, targetOptions, null);

            // Channels the first entry lacks stay null here.
            CloudData cloudData = new CloudData(points, directions, errors, edges, intensities, qualities);
            // This needs _destinationCloud, which is only assigned inside the CreateCubbies call
            // just above.
            _destinationCloud.AddDataInWorld(cloudData);

            // Progress is reported once, as complete, after all the data has been handed over.
            _updateProgress?.UpdateProgress(100, 100);
            return cubbies;
        }
        /// <summary>
        /// Ignores the result and name it is given. It adds one cloud named after the source
        /// directly under the building's data node, marks it dirty for the compute engine, and
        /// returns it as the single cubby.
        /// </summary>
        protected override List<Cubby> CreateCubbies(CloudImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string? name)
        {
            List<Cubby> cubbies = [];
            // add a node
            var cloudParent = building.AddCloud(building.DataNode, _sourceName, CloudType.Imported);
            cubbies.Add(cloudParent);

            // Kept in the field so ImportData can pour the point data into this same cloud.
            _destinationCloud = (Cloud)cloudParent.GetToy();
            if (targetOptions.ImportAsMeasurements)
            {
                _destinationCloud.SetContributor(targetOptions.MeasurementInstrument);
            }
            building.ComputeEngine.MarkDirty(cloudParent);
            return cubbies;
        }
    }
}
