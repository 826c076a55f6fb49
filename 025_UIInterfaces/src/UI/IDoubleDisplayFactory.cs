/*
 * Declares factories for double display values: a single property built from a label delegate and
 * a read-only flag, or one combining several properties. The tolerance variant adds a tolerance
 * label and a symmetric display property.
 */
using System.Collections.Generic;

namespace UI.Interfaces.UI;

public interface IDoubleDisplayFactory : IConvertDoubleToDisplayString
{
    IDoubleDisplayValue CreateDisplayProperty(Func<string> label, bool isReadOnly);
    IDoubleDisplayValue CreateMultiDisplayValue(IEnumerable<IDoubleDisplayValue> displayProperties);
}

public interface IDoubleDisplayTolFactory : IDoubleDisplayFactory, IConvertDoubleToDisplayString
{
    string GetToleranceLabel();
    IDoubleDisplayValue CreateSymmetricDisplayProperty(Func<string> label, bool isReadOnly);
}
