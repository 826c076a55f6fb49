/*
 * Models how uncertain an instrument's measurement is, as a per-axis vector in the instrument's
 * frame, and builds such a model from comma-separated text. The base ParseFromString tries the
 * volumetric format, then the spherical one, and returns the first that parses. The volumetric
 * model gives the same value on all three axes, while the spherical model grows its XY and Z
 * values linearly with distance from the instrument. Both store lengths in meters and write and
 * read their fields through Blur serialization in a fixed order.
 */
using GARSALIA.Core;
using System.Globalization;

namespace GARSALIA.Fitting
{
    public abstract class NetworkAlignmentUncertaintyProfile
    {
        /// <summary>
        /// If any of the components are NaN, they will not be evaluated.
        /// </summary>
        /// <param name="measuredPtInInstrument">The measured point in the reference frame of the instrument doing the measuring.</param>
        /// <returns>A vector of the components, in the reference frame of the instrument.</returns>
        public abstract NVector3 GetUncertaintyComponentsInMeasurementFrame(NVector3 measuredPtInInstrument);

        public static NetworkAlignmentUncertaintyProfile? ParseFromString(string profileString)
        {
            if (profileString == null)
                return null;

            // Each parser checks for its own exact, case-sensitive keyword in the first field, so
            // a text matches at most one of them.
            var volumetric = NetworkAlignmentUncertaintyProfileVolumetric.ParseFromString(profileString);
            if (volumetric != null)
                return volumetric;

            var spherical = NetworkAlignmentUncertaintyProfileSpherical.ParseFromString(profileString);
            if (spherical != null)
                return spherical;

            return null;
        }
    }

    [Blur("NetworkAlignmentUncertaintyProfileVolumetric", 0)]
    public class NetworkAlignmentUncertaintyProfileVolumetric : NetworkAlignmentUncertaintyProfile, IBlurSerializable
    {
        #region Static profiles

        /// <summary>
        /// Stored in meters; the default is 0.038 mm converted.
        /// </summary>
        public double VolumetricUncertainty = 0.038.Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);

        public NetworkAlignmentUncertaintyProfileVolumetric()
        {

        }

        #endregion

        #region Blur IO

        public void Serialize(BlurSerializer s)
        {
            // Writes the single value that the protected constructor reads back, so the two must
            // stay in step.
            s.Write(VolumetricUncertainty);

        }
        protected NetworkAlignmentUncertaintyProfileVolumetric(BlurSerializer s)
        {
            VolumetricUncertainty = s.ReadDouble();
        }

        #endregion

        #region Measured uncertainty - Uncertainty of the measurement instrument

        public override NVector3 GetUncertaintyComponentsInMeasurementFrame(NVector3 measuredPtInInstrument)
        {
            // The same value on every axis, whatever the point's position.
            return new NVector3(VolumetricUncertainty);
        }

        #endregion

        public override string ToString()
        {
            return $"Volumetric Uncertainty: {VolumetricUncertainty}";
        }

        // "Volumetric,0,0.038"
        public static NetworkAlignmentUncertaintyProfileVolumetric? ParseFromString(string profileString)
        {
            if (profileString == null)
                return null;

            string[] parts = profileString.Split(',');

            // Needs the keyword, a second field and a value; "Volumetric,0" alone is rejected.
            if (parts.Length < 3)
                return null;

            int n = 0;

            if (parts[n++] != "Volumetric")
                return null;

            // The second field must be the integer 0; any other value, or text that isn't an
            // integer, rejects the string.
            if (!int.TryParse(parts[n++], out int prop1) || prop1 != 0)
                return null;

            // Parsing uses the invariant culture, so the decimal separator is a point. Fields
            // after the third are ignored.
            if (double.TryParse(parts[n], CultureInfo.InvariantCulture, out double val))
            {
                // The value in the text is in millimeters, like the default above.
                return new NetworkAlignmentUncertaintyProfileVolumetric() { VolumetricUncertainty = val.Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters) };
            }

            return null;
        }
    }

    [Blur("NetworkAlignmentUncertaintyProfileSpherical", 0)]
    public class NetworkAlignmentUncertaintyProfileSpherical : NetworkAlignmentUncertaintyProfile, IBlurSerializable
    {
        #region Static profiles

        /// <summary>
        /// Static terms are stored in meters, with defaults of 10 and 15 microns; the ppm terms are
        /// plain factors per million of distance.
        /// </summary>
        public double ZUncertaintyStatic = 10.0.Convert(UnitOfLength.UnitType.Microns, UnitOfLength.UnitType.Meters);
        public double ZUncertaintyPpm;
        public double XYUncertaintyStatic = 15.0.Convert(UnitOfLength.UnitType.Microns, UnitOfLength.UnitType.Meters);
        public double XYUncertaintyPpmBasedOnZDist = 6.0;

        public NetworkAlignmentUncertaintyProfileSpherical()
        {

        }

        #endregion

        #region Blur IO

        public void Serialize(BlurSerializer s)
        {
            // Field order here must match the protected constructor: Z static, Z ppm, XY static,
            // XY ppm.
            s.Write(ZUncertaintyStatic);
            s.Write(ZUncertaintyPpm);
            s.Write(XYUncertaintyStatic);
            s.Write(XYUncertaintyPpmBasedOnZDist);
        }
        protected NetworkAlignmentUncertaintyProfileSpherical(BlurSerializer s)
        {
            ZUncertaintyStatic = s.ReadDouble();
            ZUncertaintyPpm = s.ReadDouble();
            XYUncertaintyStatic = s.ReadDouble();
            XYUncertaintyPpmBasedOnZDist = s.ReadDouble();
        }

        #endregion

        #region Measured uncertainty - Uncertainty of the measurement instrument

        public override NVector3 GetUncertaintyComponentsInMeasurementFrame(NVector3 measuredPtInInstrument)
        {
            // Distance is the length of the point in the instrument frame, that is, its distance
            // from the instrument origin. With the defaults, a point 10 m away gives XY = 15e-6 +
            // 6/1e6 × 10 = 75e-6 m and Z = 10e-6 + 0 = 10e-6 m.
            var dist = measuredPtInInstrument.Length();
            var xyUncertainty = XYUncertaintyStatic + (XYUncertaintyPpmBasedOnZDist / 1e6 * dist);
            var zUncertainty = ZUncertaintyStatic + (ZUncertaintyPpm / 1e6 * dist);
            return new NVector3(xyUncertainty, xyUncertainty, zUncertainty);
        }

        #endregion

        public override string ToString()
        {
            return $"Spherical Uncertainty: Z Static {ZUncertaintyStatic}, Z ppm {ZUncertaintyPpm}, XY Static {XYUncertaintyStatic}, XY ppm dist {XYUncertaintyPpmBasedOnZDist}";
        }

        // "Spherical,0,10,0,15,6.0"
        public static NetworkAlignmentUncertaintyProfileSpherical? ParseFromString(string profileString)
        {
            if (profileString == null)
                return null;

            string[] parts = profileString.Split(',');

            // Six fields are needed; anything after the sixth is ignored.
            if (parts.Length < 6)
                return null;

            int n = 0;

            if (parts[n++] != "Spherical")
                return null;

            // As in the volumetric format, the second field must be the integer 0.
            if (!int.TryParse(parts[n++], out int prop1) || prop1 != 0)
                return null;

            // All four numbers use the invariant culture, so the decimal separator is a point; one
            // bad number rejects the whole text.
            if (!double.TryParse(parts[n++], CultureInfo.InvariantCulture, out double val1) ||
                !double.TryParse(parts[n++], CultureInfo.InvariantCulture, out double val2) ||
                !double.TryParse(parts[n++], CultureInfo.InvariantCulture, out double val3) ||
                !double.TryParse(parts[n], CultureInfo.InvariantCulture, out double val4))
            {
                return null;
            }

            // Example: "Spherical,0,10,0,15,6.0" gives a Z static of 10 µm and an XY static of 15
            // µm, both converted to meters, while the ppm values 0 and 6.0 are kept as written.
            return new NetworkAlignmentUncertaintyProfileSpherical() { ZUncertaintyStatic = val1.Convert(UnitOfLength.UnitType.Microns, UnitOfLength.UnitType.Meters), ZUncertaintyPpm = val2, XYUncertaintyStatic = val3.Convert(UnitOfLength.UnitType.Microns, UnitOfLength.UnitType.Meters), XYUncertaintyPpmBasedOnZDist = val4 };
        }
    }
}
