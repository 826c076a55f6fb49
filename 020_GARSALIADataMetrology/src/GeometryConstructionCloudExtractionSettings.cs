/*
 * Holds a settings profile for extracting geometry from a point cloud: an automatic flag, a
 * tolerance, an edge filter distance and a maximum point count. The generic base keeps the fields,
 * copying, comparison and versioned serialization. The concrete class only fixes TSettings and
 * registers its factory default in a static constructor. Apply and IsProfileEqual copy profiles
 * and match them against FactoryDefaults[0], and ApplyToExtractionClassParameters pushes the
 * tolerance into a GeometryExtraction.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("BaseGeometryConstructionCloudExtractionsSettings", serializerSchema: 0)]
    public abstract class BaseGeometryConstructionCloudExtractionSettings<TSettings> :
        SettingsProfile<TSettings>,
        IBaseGeometryConstructionCloudExtractionSettings
        where TSettings : class, IBaseGeometryConstructionCloudExtractionSettings
    {
        public bool Automatic {get;set;}
        public double Tolerance {get;set;}
        public double EdgeFilterDistance {get;set;}
        public int MaxPointCount {get;set;}

        /// <summary>
        /// Only the tolerance is written to the extractor here; derived classes can override this
        /// to push more fields.
        /// </summary>
        public virtual void ApplyToExtractionClassParameters(GeometryExtraction extractor)
        {
            extractor.ExtractionTolerance = this.Tolerance;
        }

        /// <summary>
        /// Empty hook that derived classes may override to read back extractor results.
        /// </summary>
        public virtual void ReviewExtractionClassResults(GeometryExtraction extractor)
        {
        }

        public virtual void SetTolerance(double extractionTolerance)
        {
            this.Tolerance = extractionTolerance;
        }

        /// <summary>
        /// Factory-default values are automatic on, tolerance 0.01, edge filter distance 0.05 and
        /// at most 10000 points.
        /// </summary>
        protected BaseGeometryConstructionCloudExtractionSettings()
            : base(SettingsProfileRole.FactoryDefault)
        {
            this.Automatic = true;
            this.Tolerance = 0.01;
            this.EdgeFilterDistance = 0.05;
            this.MaxPointCount = 10000;
        }

        /// <summary>
        /// The argument is cast to TSettings, so passing an object of another type throws
        /// InvalidCastException.
        /// </summary>
        protected BaseGeometryConstructionCloudExtractionSettings(IBaseGeometryConstructionCloudExtractionSettings other)
            : base((TSettings)other)
        {
        }

        /// <summary>
        /// Field order must match the reading constructor: base data, then Automatic, Tolerance,
        /// EdgeFilterDistance and MaxPointCount, with no extra double before EdgeFilterDistance.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(this.Automatic);
            s.Write(this.Tolerance);
            s.Write(this.EdgeFilterDistance);
            s.Write(this.MaxPointCount);
        }

        protected BaseGeometryConstructionCloudExtractionSettings(BlurSerializer s)
            : base(s)
        {
            this.Automatic = s.ReadBool();
            this.Tolerance = s.ReadDouble();
            
            // A saved schema of -1 for this type sends reading down the legacy path, where the
            // child class's saved schema decides which fields follow.
            int schema = s.GetSavedSchema(this);

            bool oldSchema0 = false;
            bool oldSchema1 = false;

            if (schema == -1)
            {
                // Old child class... check the child class's schema
                var childClassSchema = s.GetSavedSchema(typeof(GeometryConstructionCloudExtractionSettings));
                // Child schema 0 sets both flags, schema 1 sets only oldSchema1, and schema 2 or
                // higher sets neither, giving the current layout.
                oldSchema0 = childClassSchema < 1;
                oldSchema1 = childClassSchema < 2;

                // In legacy data the profile role is rebuilt by comparing the loaded values with
                // the factory default.
                this.ProfileRole = IsProfileEqual(FactoryDefaults[0]) ? SettingsProfileRole.FactoryDefault : SettingsProfileRole.Custom;
            }

            // oldSchema0 takes priority over oldSchema1, so schema-0 data reads nothing more and
            // takes both values from the factory default. The derived class's static constructor
            // has added that default before any instance is built.
            if (oldSchema0)
            {
                // These were not serialized in schema 0.
                this.EdgeFilterDistance = ((IBaseGeometryConstructionCloudExtractionSettings)FactoryDefaults[0]).EdgeFilterDistance;
                this.MaxPointCount = ((IBaseGeometryConstructionCloudExtractionSettings)this.FactoryDefaults[0]).MaxPointCount;
            }
            else
            {
                if (oldSchema1)
                {
                    // Schema-1 data holds one extra double ahead of EdgeFilterDistance, which is
                    // read and dropped to keep the stream aligned. For example, child schema 1
                    // reads Automatic, Tolerance, the dropped double, EdgeFilterDistance and
                    // MaxPointCount.
                    s.ReadDouble();
                }

                this.EdgeFilterDistance = s.ReadDouble();
                this.MaxPointCount = s.ReadInt();
            }
        }

        /// <summary>
        /// Each closed generic type of the base has its own static list, and the concrete class
        /// fills it with one default instance.
        /// </summary>
        protected static List<ISettingsProfile> _factoryDefaults = new List<ISettingsProfile>();
        public override IReadOnlyList<ISettingsProfile> FactoryDefaults
        {
            get { return _factoryDefaults; }
        }

        public override void Apply(ISettingsProfile value)
        {
            base.Apply(value);

            // A value implementing the interface gets all four fields copied; any other profile
            // only goes through base.Apply.
            var vSecond = value as IBaseGeometryConstructionCloudExtractionSettings;
            if (vSecond != null)
            {
                this.Automatic = vSecond.Automatic;
                this.Tolerance = vSecond.Tolerance;
                this.EdgeFilterDistance = vSecond.EdgeFilterDistance;
                this.MaxPointCount = vSecond.MaxPointCount;
            }
        }
        public override bool IsProfileEqual(ISettingsProfile value)
        {
            var vSecond = value as IBaseGeometryConstructionCloudExtractionSettings;
            if (vSecond == null)
            {
                return false;
            }
            // Doubles are compared with IsEqualWithinTolerance, and the flag and point count
            // exactly; a profile of another type never matches.
            return
                this.Tolerance.IsEqualWithinTolerance(vSecond.Tolerance) &&
                this.Automatic == vSecond.Automatic &&
                this.EdgeFilterDistance.IsEqualWithinTolerance(vSecond.EdgeFilterDistance) &&
                this.MaxPointCount == vSecond.MaxPointCount;
        }
    }

    [Blur("GeometryConstructionCloudExtractionSettings", serializerSchema: 2)]
    public class GeometryConstructionCloudExtractionSettings :
        BaseGeometryConstructionCloudExtractionSettings<GeometryConstructionCloudExtractionSettings>
    {
        public GeometryConstructionCloudExtractionSettings()
            : base()
        {
        }

        public GeometryConstructionCloudExtractionSettings(GeometryConstructionCloudExtractionSettings other)
            : base(other)
        {
        }

        protected GeometryConstructionCloudExtractionSettings(BlurSerializer s)
            : base(s)
        {
        }

        /// <summary>
        /// C# runs this before the first instance is created, including one created through the
        /// reading constructor, so FactoryDefaults[0] exists when legacy data is read.
        /// </summary>
        static GeometryConstructionCloudExtractionSettings()
        {
            _factoryDefaults.Add(new GeometryConstructionCloudExtractionSettings());
        }
    }
}
