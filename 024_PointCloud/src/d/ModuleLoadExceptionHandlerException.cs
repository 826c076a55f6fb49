/*
 * Carries two exceptions from a failed module load: the primary one as InnerException and a later
 * nested one in its own field. ToString prints both in labelled start and end sections.
 * GetObjectData and the protected constructor store and restore the nested exception under the key
 * NestedException, so the two key spellings must stay equal.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

namespace d
{
  [Serializable]
  internal class ModuleLoadExceptionHandlerException : ModuleLoadException
  {
    private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
    private System.Exception nestedException;

    protected ModuleLoadExceptionHandlerException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
      // nameof(NestedException) yields the string NestedException, the same key GetObjectData
      // writes. Renaming the property changes this key, so the literal in GetObjectData would have
      // to change with it.
      this.NestedException = (System.Exception) info.GetValue(nameof (NestedException), typeof (System.Exception));
    }

    public ModuleLoadExceptionHandlerException(
      string message,
      System.Exception innerException,
      System.Exception nestedException)
      : base(message, innerException)
    {
      this.nestedException = nestedException;
    }

    public System.Exception NestedException
    {
      get => this.nestedException;
      set => this.nestedException = value;
    }

    public override string ToString()
    {
      // A null inner or nested exception becomes an empty string, so the section markers still
      // print. For example, with no nested exception the text between its start and end lines is
      // empty.
      string s1 = this.InnerException != null ? this.InnerException.ToString() : string.Empty;
      string s3 = this.NestedException != null ? this.NestedException.ToString() : string.Empty;
      // The placeholders take, in order, the runtime type, the message, the primary exception text
      // and the nested exception text.
      return string.Format("\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n", new object[4]
      {
        (object) this.GetType(),
        Message == null ? (object) string.Empty : (object) Message,
        (object) (s1 ?? string.Empty),
        (object) (s3 ?? string.Empty)
      });
    }

    [SecurityCritical]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      System.Exception nestedException = this.NestedException;
      Type type = typeof (System.Exception);
      info.AddValue("NestedException", (object) nestedException, type);
    }
  }
}
