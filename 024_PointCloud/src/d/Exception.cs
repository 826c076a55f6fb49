/*
 * Defines an internal serializable exception named Exception inside namespace d, which is why
 * System.Exception is written out in full. Each constructor forwards directly to the base.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace d
{
  [Serializable]
  internal class Exception : System.Exception
  {
    protected Exception(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public Exception(string message, System.Exception innerException)
      : base(message, innerException)
    {
    }

    public Exception(string message)
      : base(message)
    {
    }
  }
}
