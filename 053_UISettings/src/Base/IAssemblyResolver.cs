/*
 * Declares a contract exposing a single settable ExitOnError flag.
 */
namespace UI.Settings.Base;

public interface IAssemblyResolver
{
    bool ExitOnError { get; set; }
}
