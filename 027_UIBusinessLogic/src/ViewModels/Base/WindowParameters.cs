/*
 * Carries the options a ViewBoss uses to show its window. All of them are fixed by the constructor
 * except the four settable layout flags at the end.
 */
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Base;

public class WindowParameters
{
    public WindowParameters(System.Action onClose = null,
        bool modal = false, IGarsaliaWindow parent = null, bool useDefaultParent = true,
        bool forceCloseOnNewFacade = true, bool showClose = false, bool dimBehindWindow = false,
        bool clearErrorsActionOnClose = true, bool isRapidCloseWindow = false, string key = null,
        bool forOneInstance = false, bool maximizeOnX = false, bool maximizeOnY = false)
    {
        Key = key;
        ForOneInstance = forOneInstance;
        MaximizeOnX = maximizeOnX;
        MaximizeOnY = maximizeOnY;
        ShowClose = showClose;
        DimBehindWindow = dimBehindWindow;
        ClearErrorsActionOnClose = clearErrorsActionOnClose;
        IsRapidCloseWindow = isRapidCloseWindow;
        OnClose = onClose;
        // ViewBoss awaits the service's ShowDialog when this is true. Otherwise it shows the
        // window and waits for the close callback, which then calls OnClose.
        Modal = modal;
        Parent = parent;
        UseDefaultParent = useDefaultParent;
        // Defaults to true, so a ViewBoss given parameters force-closes when its facade is
        // reported dying, unless this is passed as false.
        ForceCloseOnNewFacade = forceCloseOnNewFacade;
    }

    public System.Action OnClose { get; }
    public bool Modal { get; }
    public IGarsaliaWindow Parent { get; }
    public bool UseDefaultParent { get; }
    public bool ForceCloseOnNewFacade { get; }
    public bool ShowClose { get; }
    public bool DimBehindWindow { get; }
    public bool ClearErrorsActionOnClose { get; }
    public bool IsRapidCloseWindow { get; }
    public string Key { get; }
    public bool ForOneInstance { get; }
    public bool MaximizeOnX { get; }
    public bool MaximizeOnY { get; }
    public bool IsResizable { get; set; }
    public bool CanMaximize { get; set; }
    public bool AllowOutOfBoundsMoves { get; set; }
    public bool SizeToContent { get; set; }
}
