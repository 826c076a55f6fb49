/*
 * Lists application and project events as eight distinct values. The later names are aliases that
 * share those values, so comparing or keying on an alias is the same as using the event it equals.
 */
namespace UI.Interfaces
{
    public enum AppProjectEvent
    {
        ApplicationReady,
        AfterApplicationReady,
        RequestApplicationClose,
        Dispose,
        DidGenerateFacade,
        FacadeWillDie,
        AppStartup,
        AutoRecalculate,
        // Names the raisers and the listeners use for the events above.
        Load = ApplicationReady,
        Initialized = AfterApplicationReady,
        CloseApplication = RequestApplicationClose,
        ApplicationIsClosing = RequestApplicationClose,
        ApplicationClosing = RequestApplicationClose,
        FacadeCreatedNoFile = DidGenerateFacade,
        DidGenerateProject = DidGenerateFacade,
        FacadeClosed = FacadeWillDie,
        FacadeIsDying = FacadeWillDie,
        OnFacadeDieEvent = FacadeWillDie,
        /// <summary>
        /// Five names, including SwitchedToFacade and FacadeClosed, all equal FacadeWillDie, so
        /// handlers for any of them all run together.
        /// </summary>
        SwitchedToFacade = FacadeWillDie
    }
}
