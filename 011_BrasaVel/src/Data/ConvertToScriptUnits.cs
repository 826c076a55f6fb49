/*
 * Wraps a caller-supplied length conversion function for the display interface. A missing value
 * becomes an empty string or null, and any other value is passed through the function.
 */
using UI.Interfaces.UI;

namespace BrasaVel.Data
{
	public class ConvertToScriptUnits : IConvertDoubleToDisplayString
	{
		private readonly Func<double, double> _convertScriptLengthValue;

		public ConvertToScriptUnits(Func<double, double> convertScriptLengthValue)
		{
			_convertScriptLengthValue = convertScriptLengthValue;
		}

		public string ConvertValueToDisplay(double? value)
		{
			if (!value.HasValue)
				return string.Empty;

			// The converted number is formatted with the default double ToString, so it uses the
			// current culture and applies no rounding.
			return _convertScriptLengthValue(value.Value).ToString();
		}

		public double? ConvertValueToDisplayUnit(double? value)
		{
			if (!value.HasValue)
				return null;
			return _convertScriptLengthValue(value.Value);
		}
	}
}
