/*
 * A text-entry value backed by an int building value.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface IIntDisplayValue : ITextEntryValue
{
	int BuildingValue { get; } 
}
