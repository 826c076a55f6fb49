/*
 * Turns a failed command's exception into text for the user. Known exception types map to
 * localized strings, and a CommandFailureException supplies its own message. Anything else falls
 * back to a generic failure text that names the command and is logged as an error.
 */
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using CommandFailureException = UI.BusinessLogic.Base.CommandFailureException;

namespace UI.BusinessLogic
{
    public static class MapCommandExceptionToUserMessage
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MapCommandExceptionToUserErrorMessage");
        
        public static string GetErrorMessage(ICommandBase cmd)
        {
            string message = GetLocalizedException(cmd?.LastException);
            if (message != null)
            {
                return message;
            }
            else
            {
                // Reached when the exception is unmapped, cancellation included; expects cmd and
                // its LastException to be non-null.
                logger.Error($"No proper interpretation for error in {cmd.Description}. exception: {cmd.LastException.Message}");
                return $"{CommandStrings.Command_Failure}: {cmd.Description}, (2177.3)";
            }
        }

        public static string GetLocalizedException(Exception cmdLastException)
        {
            // Cases are tested in order, so an exception matching several cases gets the first; a
            // null exception matches no type pattern and returns null.
            switch (cmdLastException)
            {
                case CircularDependencyException _:
                    return CommandStrings.Circular_Dependency_Error_;
                case DuplicateToySibling _:
                    return CommandStrings.Duplicate_item_blocked_;
                case AncestorMovedToDescendent _:
                    return CommandStrings.Invalid_Move_or_Copy_Operation_;
                case PrescribedChildMoved _:
                    return CommandStrings.ChildCannotBeMoved;
                case LockedToyMoved _:
                    return CommandStrings.Locked_objects_cannot_be_moved_;
                case CommandFailureException cmdException:
                    return cmdException.Message;
                case OperationCanceledException _:
                    return null; // If the command was canceled by the user just return and do not bother with an error message...
                default:
                    return null;
            }
        }
    }
}
