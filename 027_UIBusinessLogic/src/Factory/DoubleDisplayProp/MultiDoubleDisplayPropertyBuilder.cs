/*
 * Builds one multi display value over a list of double display values, choosing angle, length or
 * percentage by the type of the first element.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;

namespace UI.BusinessLogic.Factory.DoubleDisplayProp;

public static class MultiDoubleDisplayPropertyBuilder
{
    public static IDoubleDisplayValue CreateMulti(List<IDoubleDisplayValue> displayProperties, Func<IMultiPanel> getMultiPanel)
    {
        // An empty list throws ArgumentOutOfRangeException from the indexer, and a first element
        // of another type falls through to the throw below.
        switch (displayProperties[0])
        {
            case AngleValue:
                {
                    var angleTargets = displayProperties.OfType<AngleValue>().ToList();
                    // Mixed lists yield null rather than throwing: for [AngleValue, LengthValue],
                    // OfType keeps 1 of the 2 items.
                    if(angleTargets.Count != displayProperties.Count) { return null;}
                    // The facade comes from the first target, and both the typed list and the
                    // original list are passed on.
                    return new MultiAngleValue(angleTargets[0].Facade(), angleTargets, displayProperties, getMultiPanel);
                }

            case LengthValue:
                {
                    var lengthTargets = displayProperties.OfType<LengthValue>().ToList();
                    if(lengthTargets.Count != displayProperties.Count) {  return null;}
                    return new MultiLengthValue(lengthTargets[0].Facade(), lengthTargets, displayProperties, getMultiPanel);
                }

            case PercentageValue:
                {
                    var percentageTargets = displayProperties.OfType<PercentageValue>().ToList();
                    if (percentageTargets.Count != displayProperties.Count)
                    {
                        return null;
                    }
                    return new MultiPercentageValue(percentageTargets[0].Facade(), percentageTargets, displayProperties, getMultiPanel);
                }
        }

        throw new ArgumentOutOfRangeException("first");
    }
}
