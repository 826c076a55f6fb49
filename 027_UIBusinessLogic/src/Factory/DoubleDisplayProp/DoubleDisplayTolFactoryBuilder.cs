/*
 * Chooses the length or angle tolerance display factory, either from what a double criterion
 * represents or from the unit kind of a tolerance type.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.Factory.DoubleDisplay.Tolerance;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.DoubleDisplayProp;

public static class DoubleDisplayTolFactoryBuilder
{
    /// <summary>
    /// Kinds other than length and angle throw NotImplementedException.
    /// </summary>
    public static IDoubleDisplayTolFactory CreateFactory(IFacade facade, ICriteriaDouble criteriaDouble, Func<IFacade, IMultiPanel> getMultiPanel) =>
        criteriaDouble.IsRepresenting switch
        {
            CriteriaIsRepresenting.Length => new LengthToleranceDisplayFactory(facade, getMultiPanel),
            CriteriaIsRepresenting.Angle => new AngleToleranceDisplayFactory(facade, getMultiPanel),
            _ => throw new NotImplementedException()
        };

    /// <summary>
    /// Has no throwing path: tolerance types using angular units get the angle factory, and all
    /// others get the length factory.
    /// </summary>
    public static IDoubleDisplayTolFactory CreateDoubleDisplayFactory(IFacade facade, ToleranceType toleranceType,
        Func<IFacade, IMultiPanel> getMultiPanel) =>
        toleranceType.UsesAngularUnits() ? new AngleToleranceDisplayFactory(facade, getMultiPanel) : new LengthToleranceDisplayFactory(facade, getMultiPanel);
}
