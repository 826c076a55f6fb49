namespace UI.Interfaces
{
    /// <summary>
    /// Application and facade lifecycle events that subscribers can register for.
    /// </summary>
    public enum AppProjectEvent
    {
        ApplicationReady,
        AfterApplicationReady,
        RequestApplicationClose,
        Dispose,
        DidGenerateFacade,
        FacadeWillDie,
        AppStartup
    }
}
