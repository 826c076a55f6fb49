using GARSALIA.Core;
using System.Threading;

namespace GARSALIA.Fitting
{
  public partial class BestFitPointsToPoints
  {
    /// <summary>
    /// Maps every actual point through the transform and keeps its deviation from the nominal. One
    /// equation per weighted axis (weight times deviation), or all three when weights are ignored,
    /// in the order GetSystemSize counts them.
    /// </summary>
    public void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
    {
      var index = 0;
      foreach (var point in points)
      {
        cancelToken.ThrowIfCancellationRequested();
        point.actualXFormed = trans * point.actual;
        point.delta = point.actualXFormed - point.nominal;
        var weighted = IgnoreWeights ? point.delta : point.delta.MultiplyComponents(point.weight);
        if (IgnoreWeights || point.weight.x != 0.0)
          rhsResult[index++] = weighted.x;
        if (IgnoreWeights || point.weight.y != 0.0)
          rhsResult[index++] = weighted.y;
        if (IgnoreWeights || point.weight.z != 0.0)
          rhsResult[index++] = weighted.z;
      }
    }
  }
}
