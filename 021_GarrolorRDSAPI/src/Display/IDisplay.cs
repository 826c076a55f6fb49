using System;


namespace Garrolor.RDS_API.Display
{
    /// <summary>
    /// Display commands return at once; their results come back later through these events.
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// Callbacks and events
        /// </summary>
        event RdsSimpleParamEvent<eRDSDisplayOwnership>				OnOwnershipChangedEvent;	    // callback called when the display ownership has changed

        /// <summary>
        /// Preload progress percentage, followed by OnResultPreloadEvent when the preload
        /// completes.
        /// </summary>
        event RdsSimpleParamEvent<byte> OnProgressPreloadEvent;			// sbyte percentage of preload

        event RdsSimpleResultEvent OnResultPreloadEvent; // success/failure result

        event RdsSimpleResultEvent OnResultReleaseContentEvent; // success/failure result

        event RdsSimpleResultEvent OnResultSetContentEvent; // success/failure result

        event RdsDeserializeResultEvent<Capabilities> OnResultCapabilitiesEvent;
    }

    public interface ICommands
    {
        /// <summary>
        /// Content commands are meant to be used after Register; IsRegistered reports the current
        /// state.
        /// </summary>
        void Register(string softwareName);

        void UnRegister();

        bool IsRegistered();

        /// <summary>
        /// Wrap functions for the ICommand interface inside RDSWrapperDotNet.
        /// </summary>

        eRDSReturnCode GetCapabilities();

        eRDSReturnCode Preload(string slotDirPath);

        /// <summary>
        /// Passed by in, so the content is read-only to the callee and large structs are not
        /// copied.
        /// </summary>
        eRDSReturnCode SetContent(in ScreenContent content);

        eRDSReturnCode ReleaseContent();
    }
}
