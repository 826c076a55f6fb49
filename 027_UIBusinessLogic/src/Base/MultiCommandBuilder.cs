/*
 * Merges several commands into one by reflection. If every command has the first one's runtime
 * type, it builds a List of that exact type and passes it to that type's constructor. Any failure
 * makes CanCreate return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Commands.Base;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Base
{
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    public sealed class CoalescingCostructorAttribute : Attribute
    {
        public CoalescingCostructorAttribute()
        {
        }
    }

    /// <summary>
    /// Creates a multi-command from a list of commands of the same type by calling
    /// the constructor of that type that takes a list of such commands.
    /// </summary>
    public static class MultiCommandBuilder
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MultiCommandBuilder");

        public static bool CanCreate<TCmd>(List<TCmd> commands, out ICommandBase coalescedMultiCommand) where TCmd : class, ICommandBase
        {
            // Indexing element 0 throws on an empty list. The first element's runtime type is the
            // type every other command must match.
            var commandType = commands[0].GetType();
            var commandsHaveSameType = commands.Skip(1).All(cmd => cmd.GetType() == commandType);

            coalescedMultiCommand = null;
            if (commandsHaveSameType && HasCoalescingCtor(commands, out coalescedMultiCommand, commandType))
            {
                return true;
            }

            return false;
        }

        private static bool HasCoalescingCtor<TCmd>(List<TCmd> commands, out ICommandBase coalescedMultiCommand,
            Type commandType) where TCmd : class, ICommandBase
        {
            coalescedMultiCommand = null;
            try
            {
                // A list of the exact runtime type is built because the constructor lookup matches
                // the argument's real type, not List<TCmd>.
                var castedTypes = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(commandType));
                commands.ForEach(cmd => castedTypes.Add(cmd));
                // The list goes in as one constructor argument. Example: three commands of the
                // same type become one instance built from a three-item list of that type.
                coalescedMultiCommand =
                    (TCmd) Activator.CreateInstance(commandType, castedTypes);

                return true;
            }
            catch
            {
                // Covers a missing constructor or a throwing one. The out value stays null because
                // the assignment never completes.
                return false;
            }
        }
    }
}
