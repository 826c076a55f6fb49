using System;

namespace UI.BusinessLogic.Base
{
    /// <summary>
    /// Used for directing a message to a user asynchronously from other parts of the system
    /// </summary>
    public class CommandFailureException : Exception
    {
        /// <summary>
        /// Overrides Message so the localized text given to the constructor is what the user sees.
        /// </summary>
        public override string Message { get; }

        public CommandFailureException(string localizedMessageForUser)
        {
            Message = localizedMessageForUser;
        }
    }
}
