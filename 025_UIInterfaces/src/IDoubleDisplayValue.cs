/*
 * A double-backed display value that also exposes its raw nullable display value.
 */
namespace UI.Interfaces;

public interface IDoubleDisplayValue : IDoubleBasedValue<double, double?>
{
	double? RawDisplayValue { get; }

	double GetRawDisplayValueOrZeroIfNull();
}
