/*
 * An exception whose overridden Message is the user-facing text from its constructor, along with a
 * Failure or Error level. That text is what LogScriptingError and ScriptTerminationFailure report.
 */
using System;

namespace BrasaVel.Actions.Base;

public class ScriptCommandException: Exception
{
    #region Public Properties

    public override string Message { get; }

    public string CommandDescription { get; }

    public enum ScriptCommandExceptionErrorLevel
    {
        Failure,
        Error
    }

    public ScriptCommandExceptionErrorLevel ExceptionErrorLevel { get; }

    #endregion

    #region Public Methods

    public ScriptCommandException(string localizedMessageForUser,
        ScriptCommandExceptionErrorLevel errorLevel = ScriptCommandExceptionErrorLevel.Failure)
    {
        Message = localizedMessageForUser;
        ExceptionErrorLevel = errorLevel;
    }

    #endregion
}
