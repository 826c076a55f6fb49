using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using System.Collections;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Result of gathering exportable points: point toys keyed to their exportable source, plus
    /// cloud points and per-point attributes that run parallel to the cloud points.
    /// </summary>
    public class ExportedPointsInfo
    {
        public ExportedPointsInfo( Dictionary<PointToy, IExportablePoints> ptDict, List<NVector3> cldPts, 
                                    List<NVector3f> cldDirs, List<byte> intensities, List<byte> qualities, 
                                    List<double> errors, BitArray boundaryPtFlags )
        {
            PtDict = ptDict;
            CldPts = cldPts;
            CldDirs = cldDirs;
            Intensities = intensities;
            Qualities = qualities;
            Errors = errors;
            BoundaryPointFlags = boundaryPtFlags;
        }

        public Dictionary<PointToy, IExportablePoints>? PtDict { get; }

        public List<NVector3>? CldPts { get; }

        public List<NVector3f>? CldDirs { get; set; }

        /// <summary>
        /// Set where <see cref="CldDirs"/> were reversed for export, so the point toys' normals are
        /// written reversed too.
        /// </summary>
        public bool DirectionsReversed { get; set; }

        public List<byte>? Intensities { get; set; }

        public List<byte>? Qualities { get; set; }

        public List<double>? Errors { get; set; }

        /// <summary>
        /// Since these are in the same order as <see cref="CldPts"/>, they can be mapped the same way as most (all?) other cloud attributes of a cloud.
        /// </summary>
        public BitArray? BoundaryPointFlags { get; set; }

        /// <summary>
        /// This is a count of the points.
        /// </summary>
        /// <remarks>
        /// This used to be count of all the cloud  and point toy values, but when we allow for surfacing just some of them,
        /// that doesn't represent a count of the points of which this is just a part of.
        /// </remarks>
        public int GetPointCount()
        {
            // When point toys are present, their count wins and cloud points are not added in, so
            // a mixed set reports only the toy count.
            return PtDict != null ? PtDict.Count : CldPts?.Count ?? 0;
        }

        #region static methods

        /// <summary>
        /// Attribute lists are kept only while every contributing toy supplies them; once one toy
        /// lacks an attribute, nothing more is added to it and no list is returned for it, so a
        /// returned list never falls short of the points. Directions alone come back on with the
        /// next toy that has cloud points, after a point toy's invalid normal (its row writes that
        /// normal), never after a toy whose cloud points had no directions.
        /// </summary>
        public static ExportedPointsInfo GetPointsAndDirectionsForExport( IEnumerable<Toy> sourceToys )
        {
            Dictionary<PointToy, IExportablePoints?> pointToys = [];
            List<NVector3> cldPts = [];
            List<NVector3f> cldDirs = [];
            List<byte> intensities = [];
            List<byte> qualities = [];
            List<double> errors = [];
            // Starts with zero bits so that the first concatenation copies nothing from it.
            BitArray boundaryPtFlags = new( 0 );
            var keepCldDirs = true;
            var cldDirsMissing = false;
            var keepIntensities = true;
            var keepQualities = true;
            var keepErrors = true;
            var keepBoundaryPtFlags = true;
            foreach (var toy in sourceToys)
            {

                if (toy is IExportablePoints ptSet)
                {
                    var resultPtSet = ptSet.GetDataForExport();
                    //  if the point cloud values contain the clouds we have, 
                    var ptDict = resultPtSet.PtDict;
                    if (ptDict != null)
                    {
                        //  remove the duplicates.
                        if (ptDict.Keys.Any( pk => pointToys.ContainsKey( pk ) ))
                            foreach (var pk in ptDict.Keys.Where( pk => pointToys.ContainsKey( pk ) ).ToList())
                                _ = ptDict.Remove( pk );
                        if (ptDict.Any())
                            _ = pointToys.AddRange( ptDict );
                        // A single point toy with an invalid normal turns off directions for this
                        // toy's points.
                        if (ptDict.Any( ptToy => !ptToy.Key.Normal.IsValid() ))
                            //  if the exporter wants directions, we will be supplying directions - but we only want to add these directions
                            //  if the cloud points are valid.
                            keepCldDirs = false;
                    }
                    //  sometimes the cloud contains nothing but we add the values to avoid null value checks later.
                    var resultCldPts = resultPtSet.CldPts;
                    if (resultCldPts != null)
                    {
                        cldPts.AddRange( resultCldPts );
                        // Cloud points re-enable directions after an invalid normal; directions
                        // for the cloud come from CldDirs, not from toy normals.
                        if (!keepCldDirs && !cldDirsMissing)
                            keepCldDirs = true;//  we have cloud points, so allow this on the next one
                    }
                    if (keepCldDirs)
                        if (resultCldPts == null && !ptDict.HasElements())
                            keepCldDirs = false;
                        else if (resultPtSet.CldDirs != null)
                            if (resultCldPts.HasElements())
                                if (resultCldPts.Count == resultPtSet.CldDirs.Count)
                                    cldDirs.AddRange( resultPtSet.CldDirs );
                                else
                                    resultCldPts.ForEach( cldPt => cldDirs.Add( NVector3f.Invalid ) );
                            else if ((ptDict?.Count ?? 0) == resultPtSet.CldDirs.Count)
                                cldDirs.AddRange( resultPtSet.CldDirs );
                            else
                                ptDict.Keys.ToList().ForEach( pk => cldDirs.Add( NVector3f.Invalid ) );
                        else
                        {
                            keepCldDirs = false;
                            // Cloud points without directions keep directions off for good.
                            cldDirsMissing = resultCldPts.HasElements();
                        }
                    if (keepIntensities)
                        if (resultPtSet.Intensities == null)
                            keepIntensities = false;
                        else
                            intensities.AddRange( resultPtSet.Intensities );
                    if (keepQualities)
                        if (resultPtSet.Qualities == null)
                            keepQualities = false;
                        else
                            qualities.AddRange( resultPtSet.Qualities );
                    if (keepErrors)
                        if (resultPtSet.Errors == null)
                            keepErrors = false;
                        else
                            errors.AddRange( resultPtSet.Errors );
                    // The flags are concatenated by copying into a new array sized to the old
                    // count plus the new count; for example 3 earlier flags and 2 new ones give 5,
                    // with the new ones at indices 3 and 4.
                    if (keepBoundaryPtFlags)
                    {
                        //  BitArray bools count points in index order, so we always concatenate them.
                        if (resultPtSet.BoundaryPointFlags != null)
                        {
                            var bitArray = new BitArray( boundaryPtFlags.Count + resultPtSet.BoundaryPointFlags.Count );
                            int k = 0;
                            for (; k < boundaryPtFlags.Count; k++)
                                bitArray[k] = boundaryPtFlags[k];
                            for (int k2 = 0; k2 < resultPtSet.BoundaryPointFlags.Count; k2++)
                                bitArray[k++] = resultPtSet.BoundaryPointFlags[k2];
                            boundaryPtFlags = bitArray;
                        }
                        else
                            //  we will report this back out so the caller can determine what to export.
                            keepBoundaryPtFlags = false;
                    }
                }
                else
                if (toy is PhysicalToy physicalToy && physicalToy.Valid
                    //  we can then get a reducible point and a direction
                    && toy is IPointReducible pointReducible)
                {
                    var direction = NVector3.Invalid;
                    if (toy is IDirection hasDirection)
                        direction = hasDirection.GetDirection();
                    if (!direction.IsValid())
                        //  Normal export is not valid
                        keepCldDirs = false;
                    // A single reduced point carries no intensity, quality, error or boundary
                    // flag, so all four are dropped for the whole export.
                    keepBoundaryPtFlags = keepErrors = keepQualities = keepIntensities = false;
                    //  make sure we're not duplicating.
                    if (toy is PointToy pointToy)
                        _ = pointToys.TryAdd( pointToy, null );
                    else
                    {
                        var reduciblePoint = pointReducible.GetReduciblePoint();
                        var newPointToy = new PointToy() { Name = toy.Name, Point = reduciblePoint, Normal = direction };
                        pointToys.Add( newPointToy, null );
                    }
                }
            }
            // Empty collections, and attributes a toy lacked, are returned as null, so callers can
            // treat null as "nothing to export" for each attribute.
            var exportedPointToys = pointToys.Any() ? pointToys : null;
            var exportedCldPts = cldPts.Any() ? cldPts : null;
            var exportedCldDirs = keepCldDirs && cldDirs.Any() ? cldDirs : null;
            var exportedIntensities = keepIntensities && intensities.Any() ? intensities : null;
            var exportedQualities = keepQualities && qualities.Any() ? qualities : null;
            var exportedErrors = keepErrors && errors.Any() ? errors : null;
            BitArray resultFlags = keepBoundaryPtFlags && boundaryPtFlags.Length>0 ? boundaryPtFlags : null;
            return new( exportedPointToys, exportedCldPts, exportedCldDirs, exportedIntensities, exportedQualities, exportedErrors, resultFlags );
        }

        #endregion static methods
    }
}
