/*
 * An instrument model data type that adds nothing to InstrumentModelData and only passes the
 * serializer to its base.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
  [BlurAttribute("CADInstrumentModelData", 0)]
  public class CADInstrumentModelData : InstrumentModelData
  {
    public CADInstrumentModelData() { }


    #region serialization methods

    protected CADInstrumentModelData(BlurSerializer s) : base(s)
    { }

    #endregion  // serialization methods
  }
}
