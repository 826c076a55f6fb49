using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

public partial class PointGroupMeasurementCycle
{
    /// <summary>
    /// Pairs each touchstone point with this cycle's measured point of the same name, and fills the result items
    /// (one per touchstone), the measured pairs, the coverage, the error set and its statistics. False when no
    /// touchstone point was measured.
    /// </summary>
    public bool ComputeCycle(List<IPointReducible> touchstonePoints)
    {
        var measured = GetSpecificChildToysAndDrillContainersOrdered<IPointReducible>()
            .Where(p => p is Toy && (p is not PhysicalToy phys || phys.Valid))
            .GroupBy(p => ((Toy)p).Name).ToDictionary(g => g.Key ?? string.Empty, g => g.First());
        cycleResultItems = new GarsaliaThreadSafeList<PointGroupMeasurementResultItem>();
        dataPairs = new List<CyclePair>();
        cycleErrorSet = new ErrorSet();
        foreach (IPointReducible touchstone in touchstonePoints ?? new List<IPointReducible>())
        {
            string name = (touchstone as Toy)?.Name ?? string.Empty;
            measured.TryGetValue(name, out IPointReducible actual);
            NVector3 nominal = touchstone.GetReduciblePoint();
            NVector3 delta = actual != null ? actual.GetReduciblePoint() - nominal : NVector3.Invalid;
            cycleResultItems.Add(new PointGroupMeasurementResultItem { Nominal = touchstone, Actual = actual, Delta = delta });
            if (actual == null || !delta.IsValid())
                continue;
            dataPairs.Add(new CyclePair { name = name, nominal = nominal, actual = actual.GetReduciblePoint() });
            cycleErrorSet.ErrorList.Add(new ErrorItemVec { Name = name, Value = delta.Length(), Delta = delta, SourceEntity = actual });
        }
        coveragePercent = cycleResultItems.Count == 0 ? 0 : 100.0 * dataPairs.Count / cycleResultItems.Count;
        cycleResults = cycleErrorSet.ComputeStatistics();
        return dataPairs.Count > 0;
    }
}
