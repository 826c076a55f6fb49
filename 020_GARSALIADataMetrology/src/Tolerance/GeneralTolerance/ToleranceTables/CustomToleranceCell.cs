/*
 * Holds one cell of a user-defined tolerance row, a class label paired with an optional value.
 * BlurSerializer writes the value first and the label second, and the reading constructor must
 * keep that order.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    public class CustomToleranceCell : IBlurSerializable
    {
        public double? Value { get; set; }
        public string ToleranceClass { get; }

        public CustomToleranceCell(string toleranceClass, double? value)
        {
            ToleranceClass = toleranceClass;
            Value = value;
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write<double?>(Value);
            s.Write(ToleranceClass);
        }

        protected CustomToleranceCell(BlurSerializer s)
        {
            Value = s.ReadNullable<double>();
            ToleranceClass = s.ReadString();
        }
    }
}
