/*
 * Configures one MStripeFilter from a StripeFilterConfiguration and runs scanlines through it one
 * at a time. FilterScanline copies the points and scanner direction into an MStripeData and
 * filters them into a second MStripeData. It then flattens the output packets into one list,
 * recording where packets meet. Dispose releases the wrapped filter.
 */
using GARSALIA.Core;
using valradex;
using valradex.Point;
using valradex.Scanner;
using valradex.Math;

namespace GARSALIA.CloudOperations.Reshaper;

/// <summary>
/// Implementation of IStripeFilter interface using Reshaper library
/// </summary>
public class StripeFilter : IStripeFilter, IDisposable
{
    private readonly MStripeFilter _filter;
    private bool _disposed;

    public StripeFilter(ICloudOperations.StripeFilterConfiguration config)
    {
        _filter = new MStripeFilter();
        // Only four settings come from the configuration, and the rest are fixed here for every
        // preset. The angle is converted as (90 - AngleFilter) × π/180, so 60 becomes 30 degrees,
        // about 0.524 radians.
        _filter.Init(
            config.HoleSize,
            5, // MinimumHoleSize
            0.0, // ScannerDepth
            (90 - config.AngleFilter) * (Math.PI / 180), // Convert from degree to radiant
            0.25 / 25.4, // MinimumPartialScanlineSize
            config.MaxDeviation,
            config.MaxPointSpacing,
            11, // MaximumPartialScanlineSize
            1.0 / 25.4,
            0.0,
            applyMaxPointSpacingOnStripeBounds: false
        );
    }

    public List<NVector3> FilterScanline(List<NVector3> pts, NVector3 scannerDirection, out HashSet<int> boundaryIndices)
    {
        using MStripeData inputData = new MStripeData();
        inputData.SetNumberOfPoints((uint)pts.Count, 1);
        inputData.SetSensorDirection(new MGVectorT<double>(scannerDirection.x, scannerDirection.y, scannerDirection.z));

        // Set points
        for (int j = 0; j < pts.Count; j++)
        {
            var pt = pts[j];
            inputData.SetPoint((uint)j, new MGPointT<double>(pt.x, pt.y, pt.z));
        }

        using MStripeData outputData = new MStripeData();
        // Both MStripeData objects are disposed when the method returns, so each output point is
        // copied into a new NVector3 below.
        _filter.FilterStripe(inputData, outputData);

        // Get output
        var filteredPts = new List<NVector3>((int)outputData.GetNumberOfPoints());
        boundaryIndices = [];

        uint numPackets = outputData.GetNumberOfPackets();
        if (numPackets == 0)
            return filteredPts;

        uint lastPacketIndex = numPackets - 1;
        for (uint i = 0; i <= lastPacketIndex; i++)
        {
            var packet = outputData.GetPacket(i);
            // Empty packets are skipped, but the boundary test uses the packet index i, so a
            // packet next to an empty one still marks its edge points.
            if ((uint)packet.Count == 0)
                continue;

            uint lastIndexInPacket = (uint)packet.Count - 1;
            for (uint j = 0; j <= lastIndexInPacket; j++)
            {
                var pt = packet[(MULongIndex)j];
                filteredPts.Add(new NVector3(pt.X, pt.Y, pt.Z));

                // Marks the first point of every packet after the first and the last point of
                // every packet before the last. For example, packets of 3 and 2 points give
                // indices 0 to 4 with boundaries {2, 3}, while a single packet gives none.
                if ((j == 0 && i > 0) || (j == lastIndexInPacket && i < lastPacketIndex))
                {
                    boundaryIndices.Add(filteredPts.Count - 1);
                }
            }
        }

        return filteredPts;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        // A second call returns here, so the filter is disposed at most once. With disposing
        // false, it is only marked as disposed.
        if (_disposed) return;
        _disposed = true;

        if (!disposing) return;
        _filter.Dispose();
    }
}
