using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.CAD
{
    /// <summary> A CAD Model derived feature object. </summary>
    [BlurAttribute("CADFeature")]
    public class CADFeature : GeometryBase
    {
        /// <summary> CAD model the feature belongs to </summary>
        private CADModel _model = null;

        /// <summary> The IDs used to identify the feature </summary>
        private List<string> _featureIDs = null;

        /// <summary> CAD model the feature belongs to </summary>
        public CADModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary> The IDs used to identify the feature </summary>
        public List<string> FeatureIDs
        {
            get { return _featureIDs; }
            set { _featureIDs = value; }
        }

        // NON-STATIC METHODS

        /// <summary> Serialize  </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_model);
            s.WriteObjects(_featureIDs);
        }

        /// <summary> Deserialization constructor </summary>
        protected CADFeature(BlurSerializer s): base(s)
        {
            // Read order must match the write order in Serialize: model first, then the feature ID
            // list.
            _model = (CADModel)s.ReadObject();
            _featureIDs = s.ReadObjectList<string>();
        }

        /// <summary> Default constructor </summary>
        public CADFeature()
        { }

        /// <summary> Copy constructor </summary>
        public CADFeature(CADFeature source)
        {
            // A null source leaves the frame as set by Frame.Set(null) and the model and IDs null;
            // the ID list is copied so later edits to either list do not affect the other.
            Frame.Set(source?.Frame);
            Model = source?.Model;
            FeatureIDs = source?.FeatureIDs?.MakeCopy();
        }

        /// <summary>  Returns true if source geometry is within tolerance of this object at runtime.  This
        ///  version allows us to compare types of GDTObjectBase objects that match</summary>
        public override bool IsEqualWithinTolerance(GeometryBase geom, double linearTolerance = 1e-14, double angleToleranceDeg = 1e-14, bool treatOppositeDirectionAsEqual = false)
        {
            // Tolerances are not used here; equality depends only on the model reference and the
            // set of feature IDs.
            if (ReferenceEquals(this, geom))
            {
                return true;
            }

            CADFeature otherObj = geom as CADFeature;
            if (otherObj == null)
                return false;
            var src1 = this;

            // Model check
            if (!ReferenceEquals(src1.Model, otherObj.Model))
            {
                // Models are compared by reference, so two equal-looking copies of one model still
                // count as different.
                return false;
            }

            // Feature presence should match
            if (src1.FeatureIDs.HasElements() != otherObj.FeatureIDs.HasElements())
            {
                // A null list and an empty list both count as having no elements, so they compare
                // equal.
                return false;
            }

            // If no features, then good enough
            if (src1.FeatureIDs.HasElements())
            {
                // Feature name lengths should match
                if (src1.FeatureIDs.Count != otherObj.FeatureIDs.Count)
                {
                    return false;
                }

                // Sort the names in each list and then join them together
                var list1 = new List<string>(src1.FeatureIDs);
                // Sorting makes the comparison order-independent: {"B","A"} and {"A","B"} both
                // join to "A,B".
                list1.Sort();
                var c1 = string.Join(",", list1);

                // For the other list
                var list2 = new List<string>(otherObj.FeatureIDs);
                list2.Sort();
                var c2 = string.Join(",", list2);
                // IDs containing commas can join to the same string from different lists, for
                // example {"a,b"} and {"a","b"}.
                if (c1 != c2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary> Merge constructs if possible. </summary>
        /// <returns>  True if IsEqual </returns>
        public override bool Merge(GeometryBase other, double linearEqualityTolerance, double angleEqualityTolerance)
        {
            // Nothing is combined; merging succeeds exactly when the two features are equal.
            return IsEqualWithinTolerance(other, linearEqualityTolerance, angleEqualityTolerance);
        }

        /// <summary>  Scale self by a given scale factor </summary>
        public override void ScaleLength(double s)
        {
        }

        /// <summary>   Scale self by a given angle </summary>
        public override void ScaleAngle(double s)
        {
        }

        /// <summary> Generate a human readable string value. </summary>
        public override string ToString()
        {
            // Get all the feature names in one string
            var labelFeatureList = new List<string>();
            if (FeatureIDs != null)
            {
                labelFeatureList.AddRange(FeatureIDs);
                labelFeatureList.Sort();
            }
            // Sorted so the label is the same regardless of ID order; null IDs give an empty list.
            var featureNames = string.Join(",", labelFeatureList.ToArray());

            return $"{base.ToString()} Feature IDs: {featureNames}";
        }

        /// <summary> Returns the origin of the feature frame. </summary>
        public NVector3 GetReduciblePoint()
        {
            return GetOrigin();
        }

        /// <summary> Returns a plane located at the feature frame. </summary>
        public Plane GetPlane()
        {
            var p = new Plane();
            // The plane gets its own copy of the frame, so changing the plane does not move the
            // feature.
            p.Frame = new NTransform(Frame);
            return p;
        }

        /// <summary> Returns the axis of the feature frame. </summary>
        public NVector3 GetDirection()
        {
            return GetAxis();
        }

        /// <summary> Projects a given point onto this geometry base. </summary>
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            return null;
        }

        /// <summary> Projects a given list of points onto this geometry base in a multithreaded manner. </summary>
        public override IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, System.Threading.CancellationToken cancelToken = new System.Threading.CancellationToken())
        {
            return null;
        }

        /// <summary> This is an offsettable object</summary>
        public override OffsetHandling OffsetCompensationMethod
        {
            // Returned unchanged for every feature, whatever its IDs.
            get { return OffsetHandling.SurfaceOfRevolution; }
        }
    }
}
