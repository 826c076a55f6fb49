/*
 * Produces length display values for callers that work through IDoubleDisplayFactory, converting
 * through the facade's building converter. It can merge existing length values into one
 * multi-value editor whose panel comes from an optional callback. Created values get the facade
 * through a lambda that reads this factory's field.
 */
namespace UI.BusinessLogic.Factory.DoubleDisplay;

using DisplayProperties;
using Interfaces;
using Interfaces.Data;
using Interfaces.UI;

public class LengthDisplayFactory : IDoubleDisplayFactory
{
    private readonly IFacade _facade;
    private readonly Func<IFacade, IMultiPanel> _getMultiPanel;

    /// <summary>
    /// getMultiPanel may be omitted. It is only invoked when the merged value asks for its panel,
    /// not when the factory or the merged value is built.
    /// </summary>
    public LengthDisplayFactory(IFacade facade, Func<IFacade, IMultiPanel> getMultiPanel = null)
    {
        _facade = facade;
        _getMultiPanel = getMultiPanel;
    }

    public string ConvertValueToDisplay(double? value)
    {
        return _facade.Building.Converter.ToDisplay(value).DisplayValue;
    }

    public double? ConvertValueToDisplayUnit(double? value)
    {
        return _facade.Building.Converter.ToDisplay(value).Value;
    }

    public IDoubleDisplayValue CreateDisplayProperty(
       Func<string> label,
       bool isReadOnly)
    {
        return new LengthValue(() => _facade, label, DisplayPropertyTooltip.None, isReadOnly);
    }

    public IDoubleDisplayValue CreateMultiDisplayValue(IEnumerable<IDoubleDisplayValue> displayProperties)
    {
        return CreateMultiLengthValue(displayProperties, _getMultiPanel, _facade);
    }

    public static IDoubleDisplayValue CreateMultiLengthValue(IEnumerable<IDoubleDisplayValue> displayProperties, Func<IFacade, IMultiPanel> getMultiPanel, IFacade facade)
    {
        // The list is built once so both lists share the same items; Cast throws
        // InvalidCastException if any entry is not a LengthValue.
        var lengthProperties = displayProperties.ToList();
        var lengthValues = lengthProperties.Cast<LengthValue>().ToList();

        // The merged value is visible or enabled only when all members are. A member without a
        // check counts as true, and an empty list gives true.
        return new MultiLengthValue(facade, lengthValues, lengthProperties, () => getMultiPanel(facade))
        {
            VisibilityCheck = () => lengthValues.All(l => l.VisibilityCheck?.Invoke() ?? true),
            EnabledCheck = () => lengthValues.All(l => l.EnabledCheck?.Invoke() ?? true),
        };
    }
}
