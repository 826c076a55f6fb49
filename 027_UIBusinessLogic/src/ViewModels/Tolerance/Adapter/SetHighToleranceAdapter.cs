/*
 * Wraps an ISetHighTolerance so it can be handed out as an ISetToleranceProvider; GetTolerance
 * returns the same instance given to the constructor.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Tolerance.Adapter
{
    public class SetHighToleranceAdapter : ISetToleranceProvider
    {
        private readonly ISetHighTolerance _highTolerance;

        public SetHighToleranceAdapter(ISetHighTolerance highTolerance)
        {
            _highTolerance = highTolerance;
        }

        public ISetHighTolerance GetTolerance()
        {
            return _highTolerance;
        }
    }
}
