namespace UI.Interfaces.Commands;

public interface IScriptOutputLogger
{
	/// <summary>
	/// In most cases this will just log the commands being generated.
	/// In some cases, this can be used to generate a log message that is wrapped by the Logger's command.
	/// </summary>
	void Log(string message);

	/// <summary>
	/// Handles script output like an exception
	/// </summary>
	void Error(string message, Exception ex);

	/// <summary>
	/// Receiver may be null, so callers must check it before passing output on.
	/// </summary>
	ISupportScriptOutput? Receiver { get; set; }
}
