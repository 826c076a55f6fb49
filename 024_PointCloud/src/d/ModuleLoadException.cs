/*
 * Declares the serializable exception type for a C++ module that fails to load. Its constructors
 * only forward to System.Exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security;

namespace d
{
  [Serializable]
  internal class ModuleLoadException : System.Exception
  {
    /// <summary>
    /// Message text for a failure that follows the primary load failure;
    /// ModuleLoadExceptionHandlerException derives from this class to carry that second exception.
    /// </summary>
    public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

    protected ModuleLoadException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public ModuleLoadException(string message, System.Exception innerException)
      : base(message, innerException)
    {
    }

    public ModuleLoadException(string message)
      : base(message)
    {
    }
  }
}
