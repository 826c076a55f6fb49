/*
 * Declares the cloud-operation contract: four named stripe filter presets, noise reduction over a
 * point list with progress reporting, three edge point searches, and a factory for disposable
 * stripe filters that work on one scanline at a time. StripeFilterConfiguration is a mutable
 * holder of four doubles. It can be copied, written to and read back from a BlurSerializer, and
 * compared by value. A configuration, such as one from a preset getter, is passed to
 * CreateStripeFilter. The resulting IStripeFilter returns the filtered points and hands back a set
 * of indices through its out parameter.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.CAD;

namespace GARSALIA.CloudOperations;

public interface ICloudOperations
{
    #region StripeFiler
    [Blur("StripeFilterConfiguration", 0)]
    public class StripeFilterConfiguration : IBlurSerializable, IEquatable<StripeFilterConfiguration>
    {
        /// <summary>
        /// Setters are public, so instances are mutable. Equals and GetHashCode read these values,
        /// so changing one after using the object as a dictionary key or set element makes it
        /// unfindable.
        /// </summary>
        public double MaxDeviation { get; set; }
        public double MaxPointSpacing { get; set; }
        public double HoleSize { get; set; }
        public double AngleFilter { get; set; }

        public StripeFilterConfiguration(double maxDev, double maxSpacing, double holeSize, double angFilter)
        {
            MaxDeviation = maxDev;
            MaxPointSpacing = maxSpacing;
            HoleSize = holeSize;
            AngleFilter = angFilter;
        }

        /// <summary>
        /// Copies the four values. A null other throws NullReferenceException when its properties
        /// are read.
        /// </summary>
        public StripeFilterConfiguration(StripeFilterConfiguration other)
            : this(other.MaxDeviation, other.MaxPointSpacing, other.HoleSize, other.AngleFilter)
        {
        }

        /// <summary>
        /// Must read the four doubles in exactly the order Serialize writes them: MaxDeviation,
        /// MaxPointSpacing, HoleSize, AngleFilter. Reordering or adding a field on one side only
        /// misreads stored data.
        /// </summary>
        protected StripeFilterConfiguration(BlurSerializer s)
        {
            MaxDeviation = s.ReadDouble();
            MaxPointSpacing = s.ReadDouble();
            HoleSize = s.ReadDouble();
            AngleFilter = s.ReadDouble();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(MaxDeviation);
            s.Write(MaxPointSpacing);
            s.Write(HoleSize);
            s.Write(AngleFilter);
        }

        public bool Equals(StripeFilterConfiguration? other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // double.Equals treats NaN as equal to NaN, unlike ==, so two configurations with NaN
            // in the same field still compare equal.
            return
                MaxDeviation.Equals(other.MaxDeviation) &&
                MaxPointSpacing.Equals(other.MaxPointSpacing) &&
                HoleSize.Equals(other.HoleSize) &&
                AngleFilter.Equals(other.AngleFilter);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Through this overload, objects of different runtime types never compare equal, even
            // with matching values.
            if (obj.GetType() != GetType())
                return false;

            return Equals((StripeFilterConfiguration)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same four fields Equals compares, so equal configurations give equal hash
            // codes. HashCode.Combine is seeded per process, so the value must not be persisted or
            // compared across runs.
            return HashCode.Combine(
                MaxDeviation,
                MaxPointSpacing,
                HoleSize,
                AngleFilter);
        }
    }

    #endregion

    StripeFilterConfiguration GetHighDensityStripeFilterConfiguration();
    StripeFilterConfiguration GetSlowAndDetailedStripeFilterConfiguration();
    StripeFilterConfiguration GetFastSmoothedStripeFilterConfiguration();
    StripeFilterConfiguration GetNormalStripeFilterConfiguration();

    List<int> CloudNoiseReduction(uint noiseThreshold, IList<NVector3> cloudPoints, GeneralProgressDelegate generalProgressDelegate);


    /// <summary>
    /// Invalid is the first member, so default(EdgePointMethod) is Invalid.
    /// </summary>
    public enum EdgePointMethod
    {
        Invalid,
        BH,
        BK,
        Default
    }

    /// <summary>
    /// The three searches differ in their reference: points with per-point cloudDirs, a mesh, or
    /// none. Only the two with a reference have a measured surface point output.
    /// </summary>
    bool FindEdgePointFromCloud(IList<NVector3> cloudPoints, IList<NVector3f> cloudDirs, CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod,
        string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint);
    bool FindEdgePointFromMesh(NMesh referenceMesh, CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod,
        string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint);

    bool FindEdgePointNoReference(CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal);

    IStripeFilter CreateStripeFilter(StripeFilterConfiguration config);
}


/// <summary>
/// Derives from IDisposable, so filters from CreateStripeFilter should be disposed by whoever
/// requests them.
/// </summary>
public interface IStripeFilter : IDisposable
{
    /// <summary>
    /// Stripe filter a scanline of points
    /// </summary>
    List<NVector3> FilterScanline(List<NVector3> pts, NVector3 scannerDirection, out HashSet<int> boundaryIndices);
}
