/*
 * Produces angle display values for callers that work through IDoubleDisplayFactory. Single values
 * and unit conversions go through the facade's building converter. CreateMultiDisplayValue merges
 * existing angle values into one multi-value editor, which can open a panel supplied by the
 * injected callback. Created values get the facade through a lambda that reads this factory's
 * field.
 */
namespace UI.BusinessLogic.Factory.DoubleDisplay;

using DisplayProperties;
using Interfaces;
using Interfaces.Data;
using Interfaces.UI;

public class AngleDisplayFactory : IDoubleDisplayFactory
{
    private readonly IFacade _facade;
    private readonly Func<IFacade, IMultiPanel> _getMultiPanel;

    public AngleDisplayFactory(IFacade facade, Func<IFacade, IMultiPanel> getMultiPanel)
    {
        _facade = facade;
        _getMultiPanel = getMultiPanel;
    }

    public string ConvertValueToDisplay(double? value)
    {
        return _facade.Building.Converter.ToDisplayAngle(value).DisplayValue;
    }

    public IDoubleDisplayValue CreateDisplayProperty(
       Func<string> label,
       bool isReadOnly)
    {
        return new AngleValue(() => _facade, label, DisplayPropertyTooltip.None, isReadOnly);
    }

    public IDoubleDisplayValue CreateMultiDisplayValue(IEnumerable<IDoubleDisplayValue> displayProperties)
    {
        return CreateMultiAngleValue(displayProperties, _getMultiPanel, _facade);
    }

    public double? ConvertValueToDisplayUnit(double? value)
    {
        return _facade.Building.Converter.ToDisplayAngle(value).Value;
    }

    public static IDoubleDisplayValue CreateMultiAngleValue(IEnumerable<IDoubleDisplayValue> displayProperties, Func<IFacade, IMultiPanel> getMultiPanel,
        IFacade facade)
    {
        // The list is built once so both lists hold the same items in the same order; Cast throws
        // InvalidCastException if any entry is not an AngleValue.
        var lengthProperties = displayProperties.ToList();
        var lengthValues = lengthProperties.Cast<AngleValue>().ToList();

        // The merged value is visible or enabled only when every member is. A member without a
        // check counts as true, so an empty list yields true for both.
        return new MultiAngleValue(facade, lengthValues, lengthProperties, () => getMultiPanel(facade))
        {
            VisibilityCheck = () => lengthValues.All(l => l.VisibilityCheck?.Invoke() ?? true),
            EnabledCheck = () => lengthValues.All(l => l.EnabledCheck?.Invoke() ?? true),
        };
    }
}
