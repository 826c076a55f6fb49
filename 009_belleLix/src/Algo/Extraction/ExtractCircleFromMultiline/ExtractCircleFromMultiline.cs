using System.Linq;
using valradex;
using valradex.Point;
using valradex.Data.Feature;
using valradex.Data.Line;

namespace belleLix.Algo.Extraction.ExtractCircleFromMultiline
{
  /// <summary>
  /// Input for fitting a circle on a multiline; SeedPoint only approximates the center.
  /// </summary>
  public class Input
  {
    public IMMultiline Multiline; ///< [in] Polyline from which to extract a circle.
    public MGPointT<double> SeedPoint; ///< [in] Approximative location of the circle center.
  };

  public class Output
  {
    public IMFCircle Circle; ///< [out] Extracted circle.
  };
}
