/*
 * An editable double-like value. User edits become commands through OnUserChanged or
 * CommandWhenChanged, and MinValue and MaxValue hold its limits.
 */
using UI.Interfaces.Commands.Base;


namespace UI.Interfaces;

public interface IEditDoubleDataValue<TBldg, TBldgNullable> : IHaveDataSource<TBldgNullable>, ITextEntryValue
{
	TBldg BuildingValue { get; }
	new Func<ICommandBase?> OnUserChanged { get; set; }
	Func<TBldg, ICommandBase>? CommandWhenChanged { get; set; }
	bool HasFocus { get; set; }
	TBldg? MinValue { get; set; }
	TBldg? MaxValue { get; set; }
}
