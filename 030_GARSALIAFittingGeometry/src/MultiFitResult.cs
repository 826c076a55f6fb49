/*
 * Pairs a fitted geometry with its maximum error and orders results by that error, so an ascending
 * sort lists the best fit first and null lowest.
 */
namespace GARSALIA.Fitting.Geometry;

using GARSALIA.Geometry;
using System;

public class MultiFitResult : IComparable<MultiFitResult>
{
    public GeometryBase fittedGeometry;
    public double maxError;

    public int CompareTo(MultiFitResult? other)
    {
        if (this == other)
        {
            return 0;
        }

        if (other is null)
        {
            return 1;
        }

        return maxError.CompareTo(other.maxError);
    }
}
