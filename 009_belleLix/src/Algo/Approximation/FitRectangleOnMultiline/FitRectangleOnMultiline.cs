using valradex;
using valradex.Data.Feature;
using valradex.Data.Line;

namespace belleLix.Algo.Approximation.FitRectangleOnMultiline
{
  /// <summary>
  /// Fits a rectangle on a multiline; the result is returned as a square slot feature.
  /// </summary>
  public class Input
  {
    public IMMultiline Line; ///< Multiline to approximate with a rectangle.
  }

  public class Output
  {
    public IMFSquareSlot Rectangle;  ///< Resulting rectangle.
  }
}
