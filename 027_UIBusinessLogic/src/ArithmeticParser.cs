/*
 * Parses the text by recursive descent over one shared cursor. Sum handles + and -, Product
 * handles * and /, Power handles ^, Unary handles signs and brackets, and Number reads a
 * culture-formatted literal with an optional unit. Any step that cannot continue yields null,
 * which flows up through the nullable arithmetic. ParseExpression then applies the integer and
 * sign checks to whatever is left.
 */
using System;
using System.Globalization;
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Localization;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Evaluates what the user types in a number field: + - * / ^, brackets and signs, in the
    /// current culture. For lengths and angles a number may carry a unit (10mm, 2in, 3", 45deg,
    /// 1rad); it is converted to the units of the given profile, in which the result is returned.
    /// </summary>
    public static class ArithmeticParser
    {
        /// <summary>
        /// Returns the value, or null with a message when the text is not a valid expression.
        /// </summary>
        public static double? ParseExpression(string expression, out string errorMessage, UnitType unitType, UnitsProfile unitsProfile,
            bool wantsIntegerResult = false, bool allowNegatives = true)
        {
            errorMessage = null;
            // Null text is parsed as empty; Number cannot read an empty string, so it ends in the
            // invalid-value message.
            var p = new Parser(expression ?? string.Empty, unitType, unitsProfile);
            double? value = p.ParseAll();
            // 1/0 reaches this point as infinity and 0/0 as NaN, so both are reported the same way
            // as a syntax error.
            if (value == null || double.IsNaN(value.Value) || double.IsInfinity(value.Value))
            {
                errorMessage = Strings.Invalid_value_;
                return null;
            }

            // A result within 1e-9 of a whole number counts as whole, so 3.0000000001 passes and
            // 2.5 is refused; the returned value is not rounded.
            if (wantsIntegerResult && Math.Abs(value.Value - Math.Round(value.Value)) > 1e-9)
            {
                errorMessage = PropertyStrings.Cannot_enter_a_fractional_value_;
                return null;
            }

            if (!allowNegatives && value < 0)
            {
                errorMessage = string.Format(PropertyStrings.Value_cannot_be_less_than__0_, 0);
                return null;
            }

            return value;
        }

        private sealed class Parser
        {
            private readonly string _text;
            private readonly UnitType _unitType;
            private readonly UnitsProfile _profile;
            /// <summary>
            /// The culture is captured once when the parser is built, so the separators stay fixed
            /// for the whole expression.
            /// </summary>
            private readonly NumberFormatInfo _format = CultureInfo.CurrentCulture.NumberFormat;
            /// <summary>
            /// This is the only mutable state: every method reads from this index and advances it,
            /// and nothing moves it back, so no rule backtracks.
            /// </summary>
            private int _pos;

            public Parser(string text, UnitType unitType, UnitsProfile profile)
            {
                _text = text;
                _unitType = unitType;
                _profile = profile;
            }

            public double? ParseAll()
            {
                double? v = Sum();
                SkipSpaces();
                // Any text left unread after the top-level sum makes the whole input invalid. For
                // example, in '2 3' Number reads 2 and stops, and the leftover '3' gives null.
                return _pos == _text.Length ? v : null;
            }

            private double? Sum()
            {
                double? v = Product();
                while (v != null)
                {
                    // Once a right operand returns null the sum becomes null and the loop ends, so
                    // an error anywhere stops further parsing.
                    if (Take('+')) v += Product();
                    else if (Take('-')) v -= Product();
                    else break;
                }
                return v;
            }

            private double? Product()
            {
                double? v = Power();
                while (v != null)
                {
                    if (Take('*')) v *= Power();
                    else if (Take('/')) v /= Power();
                    else break;
                }
                return v;
            }

            private double? Power()
            {
                double? v = Unary();
                if (v != null && Take('^'))
                {
                    // Power calls itself for the exponent, which makes ^ right-associative: 2^3^2
                    // is 2^(3^2) = 512, not 64.
                    double? r = Power();
                    v = r == null ? null : Math.Pow(v.Value, r.Value);
                }
                return v;
            }

            private double? Unary()
            {
                // Signs are taken before ^ is looked at, so -2^2 parses as (-2)^2 = 4. Repeated
                // signs nest, so '--3' is 3.
                if (Take('-')) return -Unary();
                if (Take('+')) return Unary();
                if (Take('('))
                {
                    double? v = Sum();
                    // A bracket without its closing partner, as in '(1+2', gives null.
                    return Take(')') ? v : null;
                }
                return Number();
            }

            private double? Number()
            {
                SkipSpaces();
                int start = _pos;
                // Digits and the culture's decimal and group separators are all consumed here;
                // TryParse below decides whether their arrangement is valid.
                while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text.IndexOf(_format.NumberDecimalSeparator, _pos, StringComparison.Ordinal) == _pos
                    || _text.IndexOf(_format.NumberGroupSeparator, _pos, StringComparison.Ordinal) == _pos))
                    _pos++;
                // An E counts as an exponent only after at least one digit and when digits follow
                // it, optionally after a sign. '1e3' reads as 1000, while in '3em' the 'em' is
                // left to be read as a unit.
                if (_pos < _text.Length && char.ToUpperInvariant(_text[_pos]) == 'E' && _pos > start)
                {
                    int e = _pos + 1;
                    if (e < _text.Length && (_text[e] == '+' || _text[e] == '-')) e++;
                    if (e < _text.Length && char.IsDigit(_text[e]))
                    {
                        _pos = e;
                        while (_pos < _text.Length && char.IsDigit(_text[_pos])) _pos++;
                    }
                }

                // The span is empty when a letter or operator stands where a number should be, so
                // parsing fails here and returns null.
                if (!double.TryParse(_text.AsSpan(start, _pos - start), NumberStyles.Float | NumberStyles.AllowThousands, _format, out double v))
                    return null;

                SkipSpaces();
                int unitStart = _pos;
                // The unit may follow after spaces, as in '10 mm'. It is any run of letters, inch
                // marks or degree signs, and it is lowercased before lookup.
                while (_pos < _text.Length && (char.IsLetter(_text[_pos]) || _text[_pos] == '"' || _text[_pos] == '°'))
                    _pos++;
                return unitStart == _pos ? v : ConvertUnit(v, _text.Substring(unitStart, _pos - unitStart).ToLowerInvariant());
            }

            private double? ConvertUnit(double v, string unit)
            {
                // A unit is accepted only when a profile is given: without one, '10mm' is invalid
                // although '10' is fine.
                if (_profile == null) return null;
                if (_unitType == UnitType.Length)
                {
                    UnitOfLength.UnitType? from = unit switch
                    {
                        "mm" => UnitOfLength.UnitType.Millimeters,
                        "cm" => UnitOfLength.UnitType.Centimeters,
                        "m" => UnitOfLength.UnitType.Meters,
                        "um" or "µm" or "micron" => UnitOfLength.UnitType.Microns,
                        "in" or "\"" or "inch" => UnitOfLength.UnitType.Inches,
                        "ft" => UnitOfLength.UnitType.Feet,
                        "mil" or "mils" => UnitOfLength.UnitType.Mils,
                        _ => null
                    };
                    // The value is converted from the typed unit into the profile's length unit;
                    // an unknown suffix gives null rather than being ignored.
                    return from == null ? null : UnitOfLength.Convert(v, from.Value, _profile.LengthUnits);
                }

                if (_unitType == UnitType.Angle)
                {
                    UnitOfAngle.UnitType? from = unit switch
                    {
                        "deg" or "°" => UnitOfAngle.UnitType.Degrees,
                        "rad" => UnitOfAngle.UnitType.Radians,
                        "mrad" => UnitOfAngle.UnitType.Milliradians,
                        _ => null
                    };
                    // Angles are multiplied by the factor between the typed unit and the profile's
                    // angle unit.
                    return from == null ? null : v * UnitOfAngle.GetConversionFactor(from.Value, _profile.AngleUnits);
                }

                // For any other unit type every suffix is rejected, so only plain numbers are
                // accepted.
                return null;
            }

            private void SkipSpaces()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
            }

            private bool Peek(char c)
            {
                SkipSpaces();
                return _pos < _text.Length && _text[_pos] == c;
            }

            private bool Take(char c)
            {
                if (!Peek(c)) return false;
                _pos++;
                return true;
            }
        }
    }
}
