using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs;

/// <summary>
/// Dialog that lists, edits and deletes the SPC samples.
/// </summary>
public interface ISPCManageSamplesViewModel : IViewBoss
{
}
