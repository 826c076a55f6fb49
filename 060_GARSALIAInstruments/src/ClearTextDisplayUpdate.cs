/*
 * Declares an output action named "WristDisplay-ClearText" that has no parameters of its own, and
 * its reading and copy constructors defer entirely to the base action.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1510:Use ArgumentNullException throw helper")]
[Blur("ClearTextDisplayUpdate")]
public class ClearTextDisplayUpdate : InstrumentAction, IUiDisplayUpdate
{
    protected ClearTextDisplayUpdate(BlurSerializer s) : base(s)
    {
    }

    public ClearTextDisplayUpdate() : base(AcType.OUTPUT)
    {
        name = "WristDisplay-ClearText";
    }

    public ClearTextDisplayUpdate(ClearTextDisplayUpdate src) : base(src)
    {
    }
}
