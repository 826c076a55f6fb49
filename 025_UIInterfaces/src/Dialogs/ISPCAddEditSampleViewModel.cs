using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs;

/// <summary>
/// Dialog that adds a new SPC sample.
/// </summary>
public interface ISPCAddEditSampleViewModel : IViewBoss
{
}
