/*
 * Describes a pane by its type, an optional identifier and an optional view model, all fixed at
 * construction. A static check returns true for six listed pane types.
 */
namespace UI.Interfaces.Managers
{
	public class PaneInfo
	{
		public static bool IsTransient(PaneType paneType) => paneType == PaneType.CrossSection || paneType == PaneType.WatchWindow || paneType == PaneType.Level || paneType == PaneType.CloudToCloud || paneType == PaneType.CloudToCAD || paneType == PaneType.CriteriaWindow;

		public PaneInfo( PaneType paneType, object uniqueIdentifier = null, IGarsaliaViewModel viewModel = null)
		{
			PaneType = paneType;
			UniqueIdentifier = uniqueIdentifier;
			ViewModel = viewModel;
		}

		public PaneType PaneType { get; }
		public IGarsaliaViewModel ViewModel { get; }
		public object UniqueIdentifier { get; }
	}
}
