/*
 * Builds single tolerance-display factories from a facade, a tolerance provider and a double
 * display factory; CreateMulti combines a list of those results for a facade.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance.Helpers;

public interface IBuildToleranceDisplayFactory
{
    IToleranceDisplaySingleFactory Create(IFacade facade, ISetToleranceProvider toleranceProvider, IDoubleDisplayTolFactory displayFactory);
    IToleranceDisplayMultiFactory CreateMulti(IFacade facade, List<IToleranceDisplaySingleFactory> factories);
}
