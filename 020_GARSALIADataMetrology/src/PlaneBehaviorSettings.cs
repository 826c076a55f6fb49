/*
 * Holds the options PlaneBehavior reads while building a plane: the planar settings, the offset
 * distance, the bisector choice, the fit algorithm and the object axis used as the normal. It also
 * installs plane-specific cloud extraction settings. The copy constructor, SetFromOther and the
 * serializing pair keep all of these fields in step.
 */
using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("PlaneBehaviorSettings", 1)]
    public class PlaneBehaviorSettings : GeometryConstructionBehaviorSettings
    {
        public GeometryPlanarSettings Planar = null;
        public double PlaneOffset = 0.5;
        public bool OppositeBisectorPlane = false;
        public PlaneFit.FitType DesiredFitAlgorithm = default(PlaneFit.FitType);
        public NVector3.Component FromObjectAxis = NVector3.Component.Z;

        public PlaneBehaviorSettings() : base()
        {
            CloudExtractionSettings = new PlaneCloudExtractionSettings();
            Planar = new GeometryPlanarSettings();
        }

        public PlaneBehaviorSettings(PlaneBehaviorSettings other) : base(other)
        {
            Set(other);
        }

        /// <summary>
        /// Reads in the same order Serialize writes. Data saved with schema 0 holds no axis value
        /// and gets Z; Serialize always writes the axis.
        /// </summary>
        protected PlaneBehaviorSettings(BlurSerializer s) : base(s)
        {
            var schema = s.GetSavedSchema(typeof(PlaneBehaviorSettings));
            Planar = (GeometryPlanarSettings)s.ReadObject();
            PlaneOffset = s.ReadDouble();
            OppositeBisectorPlane = s.ReadBool();
            DesiredFitAlgorithm = s.Read<PlaneFit.FitType>();
            FromObjectAxis = schema > 0 ? FromObjectAxis = s.Read<NVector3.Component>() : NVector3.Component.Z;
        }
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Planar);
            s.Write(PlaneOffset);
            s.Write(OppositeBisectorPlane);
            s.Write<PlaneFit.FitType>(DesiredFitAlgorithm);
            s.Write<NVector3.Component>(FromObjectAxis);
        }
        /// <summary>
        /// Base fields are always copied. Plane fields are copied only when other is a
        /// PlaneBehaviorSettings; otherwise they keep their values.
        /// </summary>
        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);
            if (other is not PlaneBehaviorSettings o)
            {
                return;
            }
            Set(o);
        }

        void Set(PlaneBehaviorSettings other)
        {
            // Throws a NullReferenceException if other.Planar is null.
            Planar = other.Planar.MakeCopy();
            PlaneOffset = other.PlaneOffset;
            OppositeBisectorPlane = other.OppositeBisectorPlane;
            DesiredFitAlgorithm = other.DesiredFitAlgorithm;
            FromObjectAxis = other.FromObjectAxis;
        }
    }
}
