/*
 * Adds a drift check to each cycle that computed successfully. It best-fits the cycle's
 * nominal/actual pairs, first rigidly and then with scale allowed to vary. Both sets of fit
 * statistics and the fitted scale factor are stored on the cycle.
 */
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("DriftCheck", 0)]
public class DriftCheck : PointGroupMeasurement
{
    public DriftCheck()
        : base()
    {
    }

    public override string DescriptiveName
    {
        get
        {
            return Strings.Drift_Check;
        }
    }

    #region Serialization

    protected DriftCheck(BlurSerializer s) : base(s)
    {
    }

    public override bool ComputeCycleEx(PointGroupMeasurementCycle cycle)
    {
        // Results are cleared first, so a cycle that fails below keeps nulls and a zero scale
        // factor rather than stale values. With fewer than three pairs no fit is attempted.
        cycle.BestFittedCycleResults = null;
        cycle.BestFittedScaleFreeCycleResults = null;
        cycle.BestFittedScaleFreeScaleFactor = 0;

        if (cycle.DataPairs == null || cycle.DataPairs.Count < 3)
            return false;

        BestFitPointsToPoints bf = new BestFitPointsToPoints();
        foreach (PointGroupMeasurementCycle.CyclePair pair in cycle.DataPairs)
        {
            bf.points.Add(new BestFitPoint() { name = pair.name, nominal = pair.nominal, actual = pair.actual });
        }

        if (!bf.Guess())
            return false;

        if (!bf.RunFit(new CancellationToken()))
            return false;

        cycle.BestFittedCycleResults = bf.GetStatistics(false);

        // Try a scale factor fit.
        bf.varyScale = true;
        // If this second fit fails, false is returned, but the rigid results stored above remain
        // on the cycle.
        if (!bf.RunFit(new CancellationToken()))
            return false;

        cycle.BestFittedScaleFreeScaleFactor = ((NTransform)bf.trans).GetScale();
        cycle.BestFittedScaleFreeCycleResults = bf.GetStatistics(false);

        return true;
    }
    #endregion
}
