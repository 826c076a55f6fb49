/*
 * Picks the display factory for a double criterion by what it represents: length or angle, with
 * any other kind throwing NotImplementedException.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.DoubleDisplayProp;

public static class DoubleDisplayFactoryBuilder
{
    public static IDoubleDisplayFactory CreateFactory(IFacade facade, ICriteriaDouble criteriaDouble, Func<IFacade, IMultiPanel> getMultiPanel) =>
        criteriaDouble.IsRepresenting switch
        {
            CriteriaIsRepresenting.Length => new LengthDisplayFactory(facade, getMultiPanel),
            CriteriaIsRepresenting.Angle => new AngleDisplayFactory(facade, getMultiPanel),
            _ => throw new NotImplementedException()
        };
}
