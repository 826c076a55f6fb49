using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands;

public interface IScriptCommandTranslator
{
	/// <summary>
	/// Only cmd is required; the script type, key and values are optional hints.
	/// </summary>
	IScriptingCommand GetScriptingCommand(ICommandBase cmd, Type? knownScriptType = null, string? scriptKey = null, Dictionary<string, object>? scriptValues = null);
}

public interface IScriptingCommand
{
	/// <summary>
	/// May return null when no command can be built from this entry.
	/// </summary>
	ICommandBase? GetCommandFromThis();

	void SetThisFromCommand(ICommandBase cmd, Dictionary<string, object>? cmdValues = null);

	/// <summary>
	/// The Set is a command that knows how to create a command and return it.
	/// This is done so that the log command can tell you what procedure was used to 
	/// create the command and what parameters were used.
	/// </summary>
	IScriptingCommand? MappedSetCommand { get; set; }

	bool CommandResult { get; set; }

	/// <summary>
	/// Flag that marks this entry to be passed over.
	/// </summary>
	bool IgnoreCommand { get; set; }
}

public interface IScriptingCommandRunner
{
	void RunSync(ICommandBase command);
	Task RunScriptCmdSync(IScriptingCommand scriptCommand);
}
