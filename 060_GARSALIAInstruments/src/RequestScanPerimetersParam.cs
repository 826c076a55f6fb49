/*
 * A concrete request parameter with no state of its own beyond what its bases handle. Its copy and
 * serializer constructors pass straight through, so it reads and writes nothing extra.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
  // Class for requesting a series of perimeter points.
  // Input: labelName
  [BlurAttribute("RequestScanPerimetersParam", 0)]
  public class RequestScanPerimetersParam : RequestParam
  {
    #region constructors/destructors

    public RequestScanPerimetersParam(string labelName) : base(labelName) {}
    public RequestScanPerimetersParam(RequestScanPerimetersParam param) : base(param) { }

    #region serialization methods

    protected RequestScanPerimetersParam(BlurSerializer s) : base(s) { }

    #endregion  // serialization methods
    #endregion  // constructors/destructors
  }
}
