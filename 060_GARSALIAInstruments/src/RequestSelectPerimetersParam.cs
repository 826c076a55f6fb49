/*
 * A concrete request parameter registered under its own BlurAttribute name with schema 0. It adds
 * no fields, so copying and serialization depend entirely on RequestParam and the classes below
 * it.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
  // Measurement parameter used to request selected perimeters from the instrument
  // Input: labelName
  [BlurAttribute("RequestSelectPerimetersParam", 0)]
  public class RequestSelectPerimetersParam : RequestParam
  {
    #region constructors/destructors

    public RequestSelectPerimetersParam(string labelName) : base(labelName) {}
    public RequestSelectPerimetersParam(RequestSelectPerimetersParam param) : base(param) { }

    #region serialization methods

    protected RequestSelectPerimetersParam(BlurSerializer s) : base(s) { }

    #endregion  // serialization methods
    #endregion  // constructors/destructors
  }
}
