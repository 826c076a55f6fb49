/*
 * An abstract base for request parameters that adds nothing to InstrumentActionParameter, and its
 * three constructors pass the label, source or serializer straight through to the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
  [BlurAttribute("RequestParam", 0)]
  // ReSharper disable once InconsistentNaming
  public abstract class RequestParam : InstrumentActionParameter
  {
    protected RequestParam(string labelName) : base(labelName) { }
    protected RequestParam(RequestParam param) : base(param) { }

    #region serialization methods

    protected RequestParam(BlurSerializer s) : base(s)  {}

    #endregion  // serialization methods
  }
}
