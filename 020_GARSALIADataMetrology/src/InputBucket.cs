using GARSALIA.Core;
using GARSALIA.Data.Framework;

using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// The input bucket is a node type that can hold many different input types.
    /// It is the default way that we store CAD, meshes, points, and even lists of points,
    /// so that working with the playlist and combining inputs can be done in a predictable manner.
    /// </summary>
    [Blur("InputBucket", 0)]
    public class InputBucket : MetrologyBuildingToy, IMeasurementTarget, IDrillableContainer, IExportablePoints
    {
        #region Constructors

        public InputBucket() : base()
        {
        }

        #endregion Constructors

        #region Serialization

        protected InputBucket(BlurSerializer s) : base(s) { }

        #endregion Serialization

        #region IMeasurementTarget Implementation

        /// <summary>
        /// Returns the measurement target reference.
        /// </summary>
        public MetrologyBuildingToy GetMeasurementTarget()
        {
            return this;
        }

        public HashSet<MetrologyBuildingToy> GetMeasuredToys()
        {
            return GetMeasuredToysInternal();
        }

        public bool CanUseTargets => true;
        public bool CanUseClouds => true;
        public bool SinglePointMeasurement => false;

        /// <summary>
        /// A parent delete pending overrides the check, so nested buckets go along with their
        /// parent.
        /// </summary>
        public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false)
        {
            // We are only deletable when we are a child of an input bucket.
            if (!isParentDeletePending && GetFirstHolderOfMe().ChildTag != PrescribedChild.PlaylistInputNodes)
                return DeleteQueryResultType.NotDeletable;

            return DeleteQueryResultType.Deleteable;
        }

        public int GetMeasurementCount()
        {
            return GetChildToysOfTypeAndDrillContainers<TargetToy>().Count;
        }

        #endregion IMeasurementTarget Implementation

        #region Create/Destroy

        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            // Any prescribed child requested here is a new nested InputBucket, whatever the tag.
            return AddPrescribedChild(new InputBucket(), pc, true);
        }

        #endregion Create/Destroy

        #region Prescribed Child Strings

        /// <summary>
        /// Overridden from Toy.CS.
        /// Gets a default name for this type of ToyCubby according to the ToyCubby PrescribedChildEnumType.
        /// </summary>
        /// <param name="pc">The ToyCubby prescribed child enumeration value to get the name of.</param>
        /// <returns>The PrescribedChild's default name.</returns>
        public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.OutputOrCad: return Strings.CAD_or_Mesh;
                case PrescribedChild.Measurements: return Strings.Measurements;
                default: return base.GetDefaultNameForPrescribedChild(pc);
            }
        }

        #endregion Prescribed Child Strings

        #region Copy and Duplicate

        public override bool CanBeDuplicatedByUser => false;
        public override bool CanBeDuplicatedAsChild => true;

        #endregion

        /// <summary>
        /// Checks for any invalid physical inputs.
        /// This function will scan all of the physical inputs
        /// to any measurement step and return true if there
        /// are any invalid physicals.
        /// </summary>
        /// <param name="inputToys">Optional pre-computed children, if null - will compute the children</param>
        /// <returns>True if there are invalid physical inputs.</returns>
        public bool AreAnyPhysicalInputsInvalid(IEnumerable<PhysicalToy> inputToys = null)
        {
            if (inputToys == null)
                inputToys = GetChildToysAndDrillContainers().OfType<PhysicalToy>();

            return inputToys.Any(physicalToy => !physicalToy.Valid);
        }

        public static HashSet<MeshToy> GetMeshesForAnalysis(ICollection<GARSALIA.Data.Framework.Toy> inputToys)
        {
            var meshToysForAnalysis = new HashSet<MeshToy>(inputToys.OfType<MeshToy>());
            // The hash set removes duplicates when a mesh is listed directly and also produced by
            // a MeshMaker.
            meshToysForAnalysis.UnionWith(inputToys.OfType<MeshMaker>().Select(mm => mm.GetMesh()));
            return meshToysForAnalysis;
        }

        #region IExportablePoints Members
        public ExportedPointsInfo GetDataForExport()
        {
            var inputToys = GetChildToysAndDrillContainers();
            System.Collections.Generic.Dictionary<PointToy, IExportablePoints> ptDict;
            var cldPtsFlattened = new List<NVector3>();
            var cldDirFlattened = new List<NVector3f>();
            var cldIntFlattened = new List<byte>();
            var cldQualFlattened = new List<byte>();
            var cldErrFlattened = new List<double>();
            var cldBoundMerged = new List<bool>();
            // Invalid points are dropped before export; each kept point maps to this bucket as its
            // source.
            var ptsToExport = DataExtractionHelpers.ExtractPointsOrReduciblePoints(inputToys.OfType<PhysicalToy>()).Where(pt => pt.Valid).ToList();
            ptDict = ptsToExport.ToDictionary(pt => pt, _ => (IExportablePoints)this);

            // Get point cloud points. 
            var ecpToys = inputToys.GetSpecificToys<IExportablePoints>();

            foreach (var ecpToy in ecpToys)
            {
                // Skip GeometryConstruction and PointGroup toys because we want to handle constructed toys seperate from points in the InputBucket. 
                if (ecpToy is GeometryConstruction || ecpToy is PointGroupToy) continue;
                var ptsInfo = ecpToy.GetDataForExport();

                if (ptsInfo.PtDict != null)
                {
                    // Points from child sources are added with their own source mapping; a point
                    // also exported by this bucket would be a duplicate key.
                    ptDict.AddRange(ptsInfo.PtDict);
                }

                if (ptsInfo.CldPts != null)
                {
                    cldPtsFlattened.AddRange(ptsInfo.CldPts);

                    // A per-point channel stays in the export only if every cloud provides it;
                    // once one cloud lacks it the list becomes null and later clouds skip it, so
                    // channels always line up with the points.
                    if (ptsInfo.CldDirs != null)
                        cldDirFlattened?.AddRange(ptsInfo.CldDirs);
                    else
                        cldDirFlattened = null;

                    if (ptsInfo.Intensities != null)
                        cldIntFlattened?.AddRange(ptsInfo.Intensities);
                    else
                        cldIntFlattened = null;

                    if (ptsInfo.Qualities != null)
                        cldQualFlattened?.AddRange(ptsInfo.Qualities);
                    else
                        cldQualFlattened = null;

                    if (ptsInfo.Errors != null)
                        cldErrFlattened?.AddRange(ptsInfo.Errors);
                    else
                        cldErrFlattened = null;

                    if (ptsInfo.BoundaryPointFlags == null)
                        cldBoundMerged = null;
                    else if (cldBoundMerged != null)
                    {
                        for (int i = 0; i < ptsInfo.BoundaryPointFlags.Count; i++)
                        {
                            cldBoundMerged.Add(ptsInfo.BoundaryPointFlags[i]);
                        }
                    }
                }
            }

            // Empty results are returned as null rather than empty lists, and without cloud points
            // every cloud channel is null too.
            if (!ptDict.Any()) ptDict = null;
            if (!cldPtsFlattened.Any())
            {
                cldPtsFlattened = null;
                cldDirFlattened = null;
                cldIntFlattened = null;
                cldErrFlattened = null;
                cldQualFlattened = null;
                cldBoundMerged = null;
            }
            BitArray cldBoundPacked = null;
            if (cldBoundMerged != null)
                cldBoundPacked = new BitArray(cldBoundMerged.ToArray());
            return new ExportedPointsInfo(ptDict, cldPtsFlattened, cldDirFlattened, cldIntFlattened, cldQualFlattened, cldErrFlattened, cldBoundPacked);
        }

        public bool HoldsInputsOrOutputs => true;
        #endregion
    }
}
