/*
 * Picks the single or the multi nominally-defined factory according to the runtime kind of the
 * tolerance display factory, and returns false with a null result when the kind is neither or the
 * matching CanCreate rejects it.
 */
using UI.Interfaces;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public static class NominallyDefinedToleranceFactoryBuilder
    {
        public static bool CanCreateNominallyDefinedFactory(IToleranceDisplayFactory tolDisplayFactory,
            out INominallyDefinedToleranceDisplayPropsFactory nominallyDefinedDisplayFactory)
        {
            nominallyDefinedDisplayFactory = null;
            switch (tolDisplayFactory)
            {
                case IToleranceDisplaySingleFactory dispSingle when
                    NominallyDefinedToleranceDisplayPropsFactory.CanCreate(dispSingle,
                        out var outNominalFactory):
                    nominallyDefinedDisplayFactory = outNominalFactory;
                    return true;
                // The multi CanCreate writes straight into the out parameter and leaves it null on
                // failure.
                case IToleranceDisplayMultiFactory dispMulti when
                    NominallyDefinedToleranceDisplayPropsMultiFactory.CanCreate(dispMulti,
                        out nominallyDefinedDisplayFactory):
                    return true;
                default:
                    return false;
            }
        }
    }
}
