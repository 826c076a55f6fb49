using UI.Interfaces.Data;

namespace UI.WpfCore.ViewModels
{
    /// <summary>
    /// One step of the exception-hunting loop; its result is empty on success and holds the failure text otherwise.
    /// </summary>
    public interface ILoopOperation
    {
        string Name { get; }

        bool RunningOperation { get; }

        Task<string> RunOperation(IFacade facade, int msDelay);
    }
}
