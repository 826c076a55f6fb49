/*
 * Builds a multi tolerance display factory and picks the deviation or plain builder from the kind
 * of the first factory alone, so the list must be non-empty and the kinds of the other factories
 * are not checked.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Factory.Tolerance.Helpers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public static class ToleranceDisplayMultiFactoryBuilder
    {
        public static IToleranceDisplayMultiFactory Create(IFacade facade, List<IToleranceDisplaySingleFactory> factories)
        {
            var builder = factories[0] is IToleranceDeviationDisplayFactory
                ? (IBuildToleranceDisplayFactory)BuildToleranceDeviationDisplayFactory.Instance
                : BuildToleranceDisplayFactory.Instance;

            return builder.CreateMulti(facade, factories);
        }
    }
}
