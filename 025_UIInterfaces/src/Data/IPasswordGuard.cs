/*
 * A password guard with enabled and authenticated state, password checks and a way to set the
 * password.
 */
namespace UI.Interfaces.Data;

public interface IPasswordGuard {
    bool Enabled { get; }
    bool Authenticated { get; }
    bool Validate(string pwd);
    bool IsPasswordCorrect(string pwd);
    void SetPassword(string pwd);
}
