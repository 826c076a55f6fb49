/*
 * Application-level operations: shutting down, finding the first window of a type, and stopping
 * the current thread.
 */
using System.Threading.Tasks;
using UI.Interfaces.UI;

namespace UI.Interfaces
{
    public interface IApplicationHelper
    {
        Task KillApplication();

        TWindowType FirstWindowOfType<TWindowType>() where TWindowType : class, IGarsaliaWindow;
        void ShutdownCurrentThread();
    }
}
