/*
 * Captures script output as a TextWriter and appends each written character, except '\0', to the
 * current Receiver's ExecutionOutput. Log and Error also send their text to the application
 * logger.
 */
using System;
using System.Composition;
using System.IO;
using System.Text;
using GARSALIA.Logging;
using UI.Interfaces.Commands;

namespace UI.Scripting.Models
{
  [Export(typeof(IScriptOutputLogger))]
  internal class ScriptOutputWriter : TextWriter, IScriptOutputLogger
  {
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ScriptOutputWriter");

    public ISupportScriptOutput Receiver { get; set; }

    public override void Write(char value)
    {
      base.Write(value);

      //Append the character to the receiver's execution output
      if (Receiver != null && !value.Equals('\0'))
      {
        // The string grows one character per call, so a Receiver set partway through only sees
        // text written after that point.
        Receiver.ExecutionOutput += value;
      }
    }

    public override Encoding Encoding => Encoding.UTF8;

    public void Log(string message)
    {
      logger.Debug(message);
      // The base TextWriter sends string writes through the overridden Write(char), so logged
      // lines also reach the Receiver.
      base.Write(message + Environment.NewLine);
    }

    public void Error(string message, Exception ex)
    {
      logger.Error(message, ex);
      base.Write($"{message}\n{ex.Message}\n{ex.StackTrace}\n");
    }
  }
}
