/*
 * A CommandFailureException for script parse failures, passing its user message to the base.
 */
#region

using UI.BusinessLogic.Base;

#endregion

namespace BrasaVel.Actions.Base;

public class ScriptingParseError: CommandFailureException
{
    #region Public Methods

    public ScriptingParseError(string localizedMessageForUser) : base(localizedMessageForUser)
    {
    }

    #endregion
}
