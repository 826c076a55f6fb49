/*
 * Remembers, for each dynamic data item, whether it was expanded; an item that was never saved
 * reports collapsed.
 */
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Spreadsheet
{
	public class DynamicFieldExpandedStateManager
	{
		private readonly Dictionary<IDynamicData, bool> _expandedStates = new();

		public void SaveExpandedState(IDynamicData item, bool isExpanded) => _expandedStates[item] = isExpanded;

		public bool GetExpandedState(IDynamicData item) => _expandedStates.TryGetValue(item, out var state) && state;
	}
}
