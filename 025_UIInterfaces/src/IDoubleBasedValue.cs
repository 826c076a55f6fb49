/*
 * An editable double value over a type and its nullable form, for example double and double?.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface IDoubleBasedValue<TBldg, TBldgNullable> : IEditDoubleDataValue<TBldg, TBldgNullable>, ITextEntryValue, IHaveDataSource<TBldgNullable>
{
	string InvalidValueText { get; }
	string WatermarkText { get; }
	bool RepresentsDifferentValues { get; }
}
