/*
 * Represents a CAD feature through its CAD toy: projection calls go to GetCADToy, and geometry and
 * nominal size are taken from that toy's model. Only the base fields and the transform are
 * serialized. Schema 0 data also held a list of CADElementPath objects, which the deserializing
 * constructor reads before the transform and passes to SetCadModelInfo. Building from a CADFeature
 * wraps its model in a new CADToy, using the feature IDs as paths. GetNominalValue is the largest
 * bounding-box dimension over all enumerated paths, or null.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using System.Threading;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology
{
    [Blur("CADFeatureToy", 1)]
    public class CADFeatureToy : PhysicalToy, IProjectionTarget,  INominalValueProvider
    {
        

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(this.Transform);
           
        }

        public override NTransform Transform  { get; set; } = new NTransform();

        protected CADFeatureToy(BlurSerializer s) : base(s)
        {
            //Backwards compatible Serialize to capture the CADPaths in the proper data model. 
            if (s.GetSavedSchema<CADFeatureToy>(this) < 1)
            {
                // In schema 0 data these paths come before the transform, so they must be read
                // first to keep the stream aligned.
                List<string> listOfPaths = s.ReadObjectList<CADElementPath>().Select(p => p.Path).ToList();
                SetCadModelInfo(this.GetCADToy(), listOfPaths);
            }
            this.Transform = (NTransform)s.ReadObject();

        }




        #region Constructors
        public CADFeatureToy()
            : base()
        {
        }
        public CADFeatureToy(CADFeatureToy source)
            : base()
        {
            Set(source);
        }
        public CADFeatureToy(GARSALIA.CAD.CADFeature source)
            : this()
        {            
            Set(source);
        }
        
        
        void Set(GARSALIA.CAD.CADFeature source)
        {
            // A new CADToy wraps the feature's model, and SetCadModelInfo links it using the
            // feature IDs as paths.
            var cad2 = new CADToy(source.Model);            
            SetCadModelInfo(cad2, source.FeatureIDs);

        }

        #endregion


        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            // Returns null when there is no CAD toy; otherwise the CAD toy does the projection.
            return GetCADToy()?.ProjectPoint(measuredPt, measuredDirPartToInst);
        }

        public override IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, CancellationToken cancelToken = new CancellationToken())
        {
            //Defer to the downward inheritence
            return GetCADToy()?.ProjectPoints(measuredPts, measuredDirsPartToInst, cancelToken);
        }


        public OffsetHandling OffsetCompensationMethod => OffsetHandling.ProjectOnly;

        public override GeometryBase GetGeometry()
        {
            var uProf = new UnitsProfile();
            GeometryBase geoResult = null;
            var model = GetCADToy()?.Model;
            if (model == null) return null;
            model.EnumerateCADPaths(out List<string> allpaths, out Dictionary<string, int> dict, true);
            // First throws when no paths were enumerated. Only the first path is used for
            // extraction.
            string finalPath = allpaths.First(); // assume all are from the same file
            var res = model.ExtractGeometryFromCAD(uProf, NVector3.Invalid, finalPath, true);

            // Returns null when extraction finds no geometry.
            if (res.GotGeometry)
            {
                geoResult = res.SelectionGeometry;
            }

            return geoResult;
        }

        public double? GetNominalValue()
        {
            return FindLargestBoundingBoxLength();
        }
        /// <summary>
        /// If we wanted a nongeometric nominal we would have to pull it from the CAD file itself. This is likely not something we need at this time.
        /// </summary>
        double? FindLargestBoundingBoxLength()
        {
            var model = GetCADToy()?.Model;
            if (model == null) return null;
            model.EnumerateCADPaths(out List<string> allpaths, out Dictionary<string, int> dict, true);
            if (allpaths == null) return null;

            BoundingBox bbox;
            // Gathers the points of every path into one box. Returns null when CanCreate reports
            // that no box can be built.
            if (BoundingBox.CanCreate(allpaths.Select(model.GetPoints).ToList(), out bbox))
            {
                //doesn't currently account for rotation.
                return bbox.GetLargestDimension();
            }
            else
            {
                return null;
            }
        }

    }
}
