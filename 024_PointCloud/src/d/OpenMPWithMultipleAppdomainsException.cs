/*
 * Declares a serializable exception with only a parameterless constructor and a serialization
 * constructor, so it carries no custom message or inner exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace d
{
  [Serializable]
  internal class OpenMPWithMultipleAppdomainsException : System.Exception
  {
    public OpenMPWithMultipleAppdomainsException()
    {
    }

    protected OpenMPWithMultipleAppdomainsException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
