/*
 * Is told the validation exception count when it changes.
 */
namespace UI.Interfaces;

public interface IValidationExceptionHandler
{
    void ValidationExceptionsChanged(int count);
}
