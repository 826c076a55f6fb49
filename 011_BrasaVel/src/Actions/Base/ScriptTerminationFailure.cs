/*
 * Pairs the exception that ended a script with the script line number where it happened, and
 * exposes a message for it.
 */
using GARSALIA.Data.Metrology;
using System;

namespace BrasaVel.Actions.Base;

public class ScriptTerminationFailure
{
    public ScriptTerminationFailure(Exception ex, int lineNumber)
    {
        ServiceException = ex;
        LineNumber = lineNumber;
    }

    public Exception ServiceException { get; }

    public int LineNumber { get; }

    public string FailureMessage
    {
        get
        {
            // A null exception gives a null message. Every other branch returns the exception's
            // Message, which for ScriptCommandException is its overridden user text.
            if(ServiceException == null)
            {
                return null;
            }
            if(ServiceException is ScriptCommandException scex)
            {
                return scex.Message;
            }
            if(ServiceException is System.Data.SyntaxErrorException syntaxError)
            {
                return syntaxError.Message;
            }

            return ServiceException.Message;
        }
    }
}
