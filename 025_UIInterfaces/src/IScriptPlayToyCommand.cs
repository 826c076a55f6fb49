/*
 * A command that plays a Toy script named by ScriptFileName.
 */
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces;

public interface IScriptPlayToyCommand : ICommandBase
{
	string ScriptFileName { get; set; }
}
