/*
 * Declares one parameterless Register method, with no return value, for implementers.
 */
namespace UI.Settings.Base;

public interface IRegisterWithInjectionService
{
    void Register();
}
