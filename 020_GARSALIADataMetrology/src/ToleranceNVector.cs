using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

/// <summary>
///     A class used to provide tolerance where a measured result's accuracy is dependent on the direction of the measurement.
/// </summary>
[Blur("ToleranceNVector", 0)]
public class ToleranceNVector : IBlurSerializable
{
    /// <summary>
    /// Field order here must match the read order in the deserializing constructor: X, Y, Z, then
    /// magnitude.
    /// </summary>
    public new void Serialize(BlurSerializer s)
    {
        s.Write(XTol);
        s.Write(YTol);
        s.Write(ZTol);
        s.Write(MagTol);
    }

    /// <summary>
    ///     X Axis Component Tolerance
    /// </summary>
    public ISetToleranceDeviation XTol { get; set; } = new SetToleranceDeviation(0, 0, false, false);

    /// <summary>
    ///     Y Axis Component Tolerance
    /// </summary>
    public ISetToleranceDeviation YTol { get; set; } = new SetToleranceDeviation(0, 0, false, false);

    /// <summary>
    ///     Z Axis Component Tolerance
    /// </summary>
    public ISetToleranceDeviation ZTol { get; set; } = new SetToleranceDeviation(0, 0, false, false);

    /// <summary>
    ///     Magnitude Tolerance
    /// </summary>
    public ISetToleranceDeviation MagTol { get; set; } = new SetToleranceDeviation(0, 0, false, false);


    /// <summary>
    /// Reads the four components in the same order Serialize writes them; reordering either side
    /// corrupts saved files.
    /// </summary>
    protected ToleranceNVector(BlurSerializer s)
    {
        XTol = (ISetToleranceDeviation)s.ReadObject();
        YTol = (ISetToleranceDeviation)s.ReadObject();
        ZTol = (ISetToleranceDeviation)s.ReadObject();
        MagTol = (ISetToleranceDeviation)s.ReadObject();
    }

    /// <summary>
    ///     Constructor.
    /// </summary>
    public ToleranceNVector()
    {
    }

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="uniformTol">A uniform tolerance used for all of the components (i.e. X, Y, Z and magnitude).</param>
    public ToleranceNVector(double uniformTol)
    {
        // Each component starts as a zero, inactive deviation, so this sets every limit to plus or
        // minus the same value.
        XTol.SetSymmetric(uniformTol);
        YTol.SetSymmetric(uniformTol);
        ZTol.SetSymmetric(uniformTol);
        MagTol.SetSymmetric(uniformTol);
    }

    /// <summary>
    ///     Copy constructor.
    /// </summary>
    public ToleranceNVector(ToleranceNVector source)
    {
        // Copies component values into the instances created by the field initializers rather than
        // sharing the source's objects.
        Set(source);
    }

    /// <summary>
    ///     Copies the values from the source Tolerance into this instance.
    /// </summary>
    /// <param name="source">Tolerance to replicate into destination.</param>
    public void Set(ToleranceNVector source)
    {
        XTol.Set(source.XTol);
        YTol.Set(source.YTol);
        ZTol.Set(source.ZTol);
        MagTol.Set(source.MagTol);
    }

    /// <summary>
    /// True if any one of the four components is active; all four inactive means the tolerance
    /// imposes no check.
    /// </summary>
    public bool IsActive()
    {
        if (XTol.IsActive()) return true;
        if (YTol.IsActive()) return true;
        if (ZTol.IsActive()) return true;
        if (MagTol.IsActive()) return true;
        return false;
    }

    /// <summary>
    ///     Do the test results fall outside this tolerance?
    /// </summary>
    /// <param name="test">Test result (a vector in most cases).</param>
    /// <param name="testMag">Test result magnitude...optional.</param>
    /// <param name="results">Results by tolerance component.</param>
    /// <param name="amtOut">Amount out of tolerance if it isn't inside</param>
    public bool IsOutsideTolerance(NVector3 test, double? testMag, out TolResult[] results, out double[] amtOut)
    {
        // Index 0 to 2 hold X, Y and Z, index 3 holds magnitude; callers rely on this fixed
        // layout.
        results = new TolResult[4];
        amtOut = new double[4];
        results[0] = XTol.IsOutsideTolerance(test.x, ref amtOut[0]);
        results[1] = YTol.IsOutsideTolerance(test.y, ref amtOut[1]);
        results[2] = ZTol.IsOutsideTolerance(test.z, ref amtOut[2]);
        // A supplied magnitude overrides the computed vector length, so a caller can test a
        // magnitude that differs from the vector's own.
        results[3] = MagTol.IsOutsideTolerance(testMag ?? test.Length(), ref amtOut[3]);
        // Any component outside the tolerance, in either direction, makes the whole result
        // outside.
        return results.Any(tolResult => tolResult != TolResult.INSIDE);
    }


    /// <summary>
    ///     Scales the High and Low Tolerances by a multiplier.
    /// </summary>
    /// <param name="s">Scale factor.</param>
    public void Scale(double s)
    {
        ToleranceExtensions.Scale(XTol, s);
        ToleranceExtensions.Scale(YTol, s);
        ToleranceExtensions.Scale(ZTol, s);
        ToleranceExtensions.Scale(MagTol, s);
    }

    /// <summary>
    ///     Converts tolerance from a particular unit into another.
    /// </summary>
    /// <param name="from">Present Units.</param>
    /// <param name="to">Units in which the values will be in.</param>
    /// <returns>Tolerance in new units.</returns>
    public ToleranceNVector Convert(UnitOfLength.UnitType from, UnitOfLength.UnitType to)
    {
        // Always returns a copy, even when the units match, so callers never scale this instance.
        var result = new ToleranceNVector(this);
        if (from == to) return result;

        // For example, converting from millimetres to inches gives a factor of about 0.03937, so a
        // 2.54 limit becomes 0.1.
        var f = UnitOfLength.GetConversionFactor(from, to);
        result.Scale(f);
        return result;
    }

    /// <summary>
    /// Only the length units of the profiles matter; other units in them are ignored.
    /// </summary>
    public ToleranceNVector Convert(UnitsProfile from, UnitsProfile to)
    {
        return Convert(from.LengthUnits, to.LengthUnits);
    }
}
