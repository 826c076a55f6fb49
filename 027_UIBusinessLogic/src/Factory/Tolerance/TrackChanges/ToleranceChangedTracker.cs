/*
 * Tracks an IHighTolerance value with EqualityComparer.Default, which uses reference equality
 * unless the tolerance type overrides Equals.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using GARSALIA.Core.Tolerance;

namespace UI.BusinessLogic.Factory.Tolerance.TrackChanges;

public class ToleranceChangedTracker : ObjectChangedTracker<IHighTolerance>
{
    public ToleranceChangedTracker(Func<IHighTolerance> getValue) 
        : base(getValue, EqualityComparer<IHighTolerance>.Default)
    {
    }
}
