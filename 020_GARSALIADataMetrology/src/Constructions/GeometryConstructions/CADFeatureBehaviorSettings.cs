/*
 * Holds an edge filter distance and a surface filter distance on top of the base
 * geometry-construction behavior settings. It keeps both values consistent across default
 * construction, copying, Blur serialization and SetFromOther. Serialized data is the base data
 * first, then the edge distance, then the surface distance, and the deserializing constructor
 * reads them back in that order.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using System;
using System.Linq;

namespace GARSALIA.Data.Metrology.Constructions.GeometryConstructions
{
    /// <summary>
    /// Setting of seeking behavior for CAD surface feature.
    /// </summary>
    [Blur("CADFeatureBehaviorSettings", 1)]
    public class CADFeatureBehaviorSettings : GeometryConstructionBehaviorSettings
    {
        public double EdgeFilterDistance;

        public double SurfaceFilterDistance;

        public CADFeatureBehaviorSettings()
            : base()
        {
            // Both distances start at .05 when nothing is copied or read.
            EdgeFilterDistance = .05;
            SurfaceFilterDistance = .05;
        }

        public CADFeatureBehaviorSettings(CADFeatureBehaviorSettings other)
            : base(other)
        {
            this.Set(other);
        }

        protected CADFeatureBehaviorSettings(BlurSerializer s)
            : base(s)
        {
            var schema = s.GetSavedSchema(typeof(CADFeatureBehaviorSettings));

            EdgeFilterDistance = s.ReadDouble();
            SurfaceFilterDistance = s.ReadDouble();
            
            // schema < 1 - 2018-08-21
            if (schema < 1)
            {
                // Data saved with schema 0 carries an extra unsigned long after the two distances.
                // It is clamped to int.MaxValue before it goes into MaxPointsToUse, so
                // 5,000,000,000 becomes 2,147,483,647, while 100 stays 100. Serialize no longer
                // writes this value.
                MaxPointsToUse = (int)Math.Min(int.MaxValue, s.ReadULong());
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(EdgeFilterDistance);
            s.Write(SurfaceFilterDistance);
        }

        public override void SetFromOther(ConstructionBehaviorSettings other)
        {
            base.SetFromOther(other);
            // When other is a different settings type, only the base settings are copied and both
            // distances keep their current values.
            if (!(other is CADFeatureBehaviorSettings o)) { return; }
            Set(o);
        }

        private void Set(CADFeatureBehaviorSettings other)
        {
            this.EdgeFilterDistance = other.EdgeFilterDistance;
            this.SurfaceFilterDistance = other.SurfaceFilterDistance;
        }

        public override bool CanMakeOutput(PrescribedChild chk)
        {
            // These settings never allow any prescribed child output to be made.
            return false;
        }
    }
}
