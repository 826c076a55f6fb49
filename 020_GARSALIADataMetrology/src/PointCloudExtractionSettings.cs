/*
 * Holds the capture-zone settings for extracting a point from a cloud (radius, length, and a
 * spherical or cylindric shape) and copies them onto a PointExtraction. A static constructor adds
 * a default instance to the factory-defaults list. When Automatic is set,
 * ApplyToExtractionClassParameters reads that list's first entry instead of this instance's
 * fields. Apply, IsProfileEqual, Serialize and the reading constructor each handle the same three
 * fields, so a new field has to go into all four, and Serialize and the reading constructor must
 * keep the same order.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Logging;
using GARSALIA.Fitting;
using GARSALIA.CloudOperations;
using GARSALIA.Optimization;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("PointCloudExtractionSettings", 0)]
    public class PointCloudExtractionSettings : BaseGeometryConstructionCloudExtractionSettings<PointCloudExtractionSettings>
    {
        #region Static Constructor

        /// <summary>
        /// Runs once, before the type is first used. It appends an instance built by the
        /// parameterless constructor to the factory defaults, and automatic mode later reads index
        /// 0 of that list.
        /// </summary>
        static PointCloudExtractionSettings()
        {
            _factoryDefaults.Add(new PointCloudExtractionSettings());
        }

        #endregion
        #region Constructors

        /// <summary>
        /// The defaults are a 0.2 capture length, a 0.1 capture radius and a spherical zone. The
        /// factory default registered above gets exactly these values.
        /// </summary>
        public PointCloudExtractionSettings()
        {
            ExtractionLength = .2;
            ExtractionRadius = .1;
            ExtractionMode = ExtractionMethods.Spherical;
        }

        public PointCloudExtractionSettings(PointCloudExtractionSettings other)
            : base(other)
        {
        }

        /// <summary>
        /// Cylindrical has the same underlying value as Cylindric, so the equality test against
        /// Cylindric in ApplyToExtractionClassParameters holds for either name.
        /// </summary>
        public enum ExtractionMethods
        {
            Spherical,
            Cylindric,
            // The point panels' name for the cylindric zone.
            Cylindrical = Cylindric
        }

        #endregion

        #region Public Properties

        public ExtractionMethods ExtractionMode;
        public double ExtractionRadius;
        public double ExtractionLength;

        #endregion

        #region Public Methods

        /// <summary>
        /// The base part is always copied first. If toCopy is null or another settings type, the
        /// `as` cast yields null, and the three point fields keep their current values.
        /// </summary>
        public override void Apply(ISettingsProfile toCopy)
        {
            base.Apply(toCopy);
            PointCloudExtractionSettings otherSettings = toCopy as PointCloudExtractionSettings;
            if (otherSettings == null)
            {
                return;
            }
            ExtractionLength = otherSettings.ExtractionLength;
            ExtractionRadius = otherSettings.ExtractionRadius;
            ExtractionMode = otherSettings.ExtractionMode;
        }

        /// <summary>
        /// Returns false when value is not a PointCloudExtractionSettings. With Automatic set, only
        /// the base comparison counts, because automatic mode sends factory defaults to the
        /// extractor and ignores these fields. The doubles are compared within tolerance, not
        /// exactly.
        /// </summary>
        public override bool IsProfileEqual(ISettingsProfile value)
        {
            var toCompare = value as PointCloudExtractionSettings;
            return base.IsProfileEqual(value) && toCompare != null && (Automatic || (ExtractionLength.IsEqualWithinTolerance(toCompare.ExtractionLength) &&
                   ExtractionRadius.IsEqualWithinTolerance(toCompare.ExtractionRadius) &&
                   ExtractionMode == toCompare.ExtractionMode));
        }

        /// <summary>
        /// The tolerance becomes the capture radius, and length and mode stay as they were. For
        /// example, SetTolerance(0.05) leaves ExtractionRadius at 0.05.
        /// </summary>
        public override void SetTolerance(double extractionTolerance)
        {
            base.SetTolerance(extractionTolerance);
            ExtractionRadius = extractionTolerance;
        }

        /// <summary>
        /// Only a PointExtraction receives the point fields; any other extractor gets just the base
        /// parameters. The enum is reduced to a boolean, so cylindricZone is true for Cylindric (or
        /// its alias Cylindrical) and false for Spherical.
        /// </summary>
        public override void ApplyToExtractionClassParameters(GeometryExtraction extractor)
        {
            base.ApplyToExtractionClassParameters(extractor);
            if (extractor is PointExtraction pointExtractor)
            {
                if (Automatic)
                {
                    var defaultSettings = (PointCloudExtractionSettings)FactoryDefaults[0];
                    pointExtractor.captureRadius = defaultSettings.ExtractionRadius;
                    pointExtractor.cylindricZone = defaultSettings.ExtractionMode == ExtractionMethods.Cylindric;
                    pointExtractor.captureLength = defaultSettings.ExtractionLength;
                    return;
                }
                pointExtractor.captureRadius = ExtractionRadius;
                pointExtractor.cylindricZone = ExtractionMode == ExtractionMethods.Cylindric;
                pointExtractor.captureLength = ExtractionLength;
            }
        }

        /// <summary>
        /// The write order is mode, radius, length, and the reading constructor must read them back
        /// in this same order.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(ExtractionMode);
            s.Write(ExtractionRadius);
            s.Write(ExtractionLength);
        }

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Required constructor for IBlurrable
        /// </summary>
        protected PointCloudExtractionSettings(BlurSerializer s)
            : base(s)
        {

            // There is no schema check, so every saved stream has to contain all three values, in
            // the order Serialize writes them.
            ExtractionMode = s.Read<ExtractionMethods>();
            ExtractionRadius = s.ReadDouble();
            ExtractionLength = s.ReadDouble();

        }



        #endregion

    }

}
