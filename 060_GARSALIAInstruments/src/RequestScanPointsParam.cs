using GARSALIA.Core;

namespace GARSALIA.Instruments
{
  /// <summary>
  /// Request scan points class for specifying a number of measurement points
  /// </summary>
  [BlurAttribute("RequestScanPointsParam", 0)]
  public class RequestScanPointsParam : RequestParam
  {
    #region constructors/destructors

    public RequestScanPointsParam(string labelName) : base(labelName) {}
    public RequestScanPointsParam(RequestScanPointsParam param) : base(param) { }

    #region serialization methods

    protected RequestScanPointsParam(BlurSerializer s) : base(s) { }

    #endregion  // serialization methods
    #endregion  // constructors/destructors
  }
}
