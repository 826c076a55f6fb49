using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Base;

public class WindowParameters
{
    /// <summary>
    /// By default the window closes when its project facade is replaced.
    /// </summary>
    public WindowParameters(System.Action onClose = null,
        bool modal = false, IGarsaliaWindow parent = null, bool useDefaultParent = true,
        bool forceCloseOnNewFacade = true)
    {
        OnClose = onClose;
        Modal = modal;
        Parent = parent;
        UseDefaultParent = useDefaultParent;
        ForceCloseOnNewFacade = forceCloseOnNewFacade;
    }

    public System.Action OnClose { get; }
    public bool Modal { get; }
    public IGarsaliaWindow Parent { get; }
    public bool UseDefaultParent { get; }
    public bool ForceCloseOnNewFacade { get; }
}
