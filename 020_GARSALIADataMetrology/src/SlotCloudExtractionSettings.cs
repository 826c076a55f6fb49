/*
 * Holds the parameters a SlotExtraction uses to find a slot in a point cloud: the extraction
 * method, noise filtering, use of boundary points, and radial and depth offsets and band widths. A
 * default instance is registered in the static factory-defaults list. In automatic mode the
 * extractor gets that instance's values with the method forced to SlotExtractionAuto; otherwise
 * this instance's own fields are sent. Profile equality compares a different set of fields
 * depending on the chosen method. Serialization is versioned: schema 2 data contains both
 * booleans, schema 1 lacks UseBoundaryPoints, and schema 0 lacks both.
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
    [Blur("SlotCloudExtractionSettings", 2)]
    public class SlotCloudExtractionSettings : BaseGeometryConstructionCloudExtractionSettings<SlotCloudExtractionSettings>
    {
        #region Static Constructor

        /// <summary>
        /// Runs once, before first use. It adds a default-valued instance to the factory defaults,
        /// and automatic mode reads index 0 of that list.
        /// </summary>
        static SlotCloudExtractionSettings()
        {
            _factoryDefaults.Add(new SlotCloudExtractionSettings());
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The defaults are a 0.1 depth offset, a 0.4 depth band, a 0.1 radial offset, a 0.1 radial
        /// band, the cylindric method, and both flags off.
        /// </summary>
        public SlotCloudExtractionSettings()
        {
            NoiseFilter = false;
            UseBoundaryPoints = false;
            DepthOffset = .1;
            DepthBandwith = .4;
            RadialOffset = .1;
            RadialBandwith = .1;
            DesiredExtractionMethod = SlotExtraction.SlotExtractionMethod.SlotExtractionCylindric;
        }

        /// <summary>
        /// The base copy constructor calls Apply, which copies the base fields and the slot fields.
        /// </summary>
        public SlotCloudExtractionSettings(SlotCloudExtractionSettings other)
            : base(other)
        {
        }

        #endregion

        #region Public Properties

        public bool NoiseFilter;
        public bool UseBoundaryPoints;
        public double RadialOffset;
        public double RadialBandwith;
        public double DepthOffset;
        public double DepthBandwith;
        public SlotExtraction.SlotExtractionMethod DesiredExtractionMethod = SlotExtraction.SlotExtractionMethod.SlotExtractionCylindric;

        #endregion

        #region Public Methods

        /// <summary>
        /// The base part is copied first. If toCopy is null or another type, the seven slot fields
        /// keep their current values.
        /// </summary>
        public override void Apply(ISettingsProfile toCopy)
        {
            base.Apply(toCopy);
            SlotCloudExtractionSettings otherSettings = toCopy as SlotCloudExtractionSettings;
            if (otherSettings == null)
            {
                return;
            }
            NoiseFilter = otherSettings.NoiseFilter;
            UseBoundaryPoints = otherSettings.UseBoundaryPoints;
            RadialBandwith = otherSettings.RadialBandwith;
            RadialOffset = otherSettings.RadialOffset;
            DepthBandwith = otherSettings.DepthBandwith;
            DepthOffset = otherSettings.DepthOffset;
            DesiredExtractionMethod = otherSettings.DesiredExtractionMethod;
        }

        /// <summary>
        /// Checks run in order. A base mismatch or a different type means false. Automatic means
        /// equal. Different methods mean false. SPLINE compares no numbers. Every other method
        /// compares the radial values; OBB then also compares the two flags, and the remaining
        /// methods compare the depth values. For example, two cylindric profiles that differ only
        /// in NoiseFilter compare equal.
        /// </summary>
        public override bool IsProfileEqual(ISettingsProfile value)
        {
            if (!base.IsProfileEqual(value) || !(value is SlotCloudExtractionSettings toCompare))
                return false;

            if (Automatic)
            {
                return true;
            }

            if (DesiredExtractionMethod != toCompare.DesiredExtractionMethod)
            {
                return false;
            }

            if (DesiredExtractionMethod == SlotExtraction.SlotExtractionMethod.SlotExtractionSPLINE)
            {
                return true;
            }

            if (!RadialBandwith.IsEqualWithinTolerance(toCompare.RadialBandwith) ||
                !RadialOffset.IsEqualWithinTolerance(toCompare.RadialOffset))
            {
                return false;
            }

            if (DesiredExtractionMethod == SlotExtraction.SlotExtractionMethod.SlotExtractionOBB)
            {
                return NoiseFilter == toCompare.NoiseFilter &&
                       UseBoundaryPoints == toCompare.UseBoundaryPoints;
            }

            return DepthBandwith.IsEqualWithinTolerance(toCompare.DepthBandwith) &&
                   DepthOffset.IsEqualWithinTolerance(toCompare.DepthOffset);
        }

        public override void ApplyToExtractionClassParameters(GeometryExtraction extractor)
        {
            base.ApplyToExtractionClassParameters(extractor);
            if (extractor is SlotExtraction slotExtractor)
            {
                // Automatic mode sends SlotExtractionAuto as the method, not the default
                // instance's cylindric method. The other six values come from the registered
                // default.
                if (Automatic)
                {
                    var defaultSettings = (SlotCloudExtractionSettings)_factoryDefaults[0];
                    slotExtractor.desiredExtractionMethod = SlotExtraction.SlotExtractionMethod.SlotExtractionAuto;
                    slotExtractor.NoiseFilter = defaultSettings.NoiseFilter;
                    slotExtractor.UseBoundaryPoints = defaultSettings.UseBoundaryPoints;
                    slotExtractor.radialOffset = defaultSettings.RadialOffset;
                    slotExtractor.radialBandWidth = defaultSettings.RadialBandwith;
                    slotExtractor.depthOffset = defaultSettings.DepthOffset;
                    slotExtractor.depthBandWidth = defaultSettings.DepthBandwith;

                    return;
                }
                slotExtractor.desiredExtractionMethod = DesiredExtractionMethod;
                slotExtractor.NoiseFilter = NoiseFilter;
                slotExtractor.UseBoundaryPoints = UseBoundaryPoints;
                slotExtractor.radialOffset = RadialOffset;
                slotExtractor.radialBandWidth = RadialBandwith;
                slotExtractor.depthOffset = DepthOffset;
                slotExtractor.depthBandWidth = DepthBandwith;
            }
        }

        /// <summary>
        /// The booleans are written first because the reading constructor reads them first, each
        /// gated by schema. The doubles and the method follow in a fixed order.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(NoiseFilter);
            s.Write(UseBoundaryPoints);
            s.Write(RadialOffset);
            s.Write(RadialBandwith);
            s.Write(DepthOffset);
            s.Write(DepthBandwith);
            s.Write(DesiredExtractionMethod);
        }


        #endregion

        #region Protected Constructors

        /// <summary>
        /// Required constructor for IBlurrable
        /// </summary>
        protected SlotCloudExtractionSettings(BlurSerializer s)
            : base(s)
        {
            // The parameterless constructor does not run for loaded data. A field that the saved
            // schema lacks therefore keeps the C# default, so NoiseFilter and UseBoundaryPoints
            // stay false for schema 0 data.
            int savedSchema = s.GetSavedSchema<SlotCloudExtractionSettings>(this);
            if (savedSchema >= 1)
            {
                NoiseFilter = s.ReadBool();
            }

            if (savedSchema >= 2)
            {
                UseBoundaryPoints = s.ReadBool();
            }

            // These five values are read for every schema, in the order Serialize writes them
            // after the booleans.
            RadialOffset = s.ReadDouble();
            RadialBandwith = s.ReadDouble();
            DepthOffset = s.ReadDouble();
            DepthBandwith = s.ReadDouble();
            DesiredExtractionMethod = s.Read<SlotExtraction.SlotExtractionMethod>();
        }



        #endregion

    }

}
