using System;
using System.IO;
using System.Text;

namespace UI.Scripting.Services
{
  /// <summary>
  /// Write-only stream for the Python engine's standard output and error: the bytes are decoded
  /// with the writer's encoding and passed on to the text writer.
  /// </summary>
  internal class PythonTextStreamWriter : Stream
  {
    private readonly TextWriter _writer;
    private readonly Decoder _decoder;

    public PythonTextStreamWriter(TextWriter writer)
    {
      _writer = writer;
      _decoder = writer.Encoding.GetDecoder();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      var chars = new char[_decoder.GetCharCount(buffer, offset, count)];
      _decoder.GetChars(buffer, offset, count, chars, 0);
      _writer.Write(chars);
    }

    public override void Flush() => _writer.Flush();

    public override bool CanRead => false;
    public override bool CanSeek => false;
    public override bool CanWrite => true;
    public override long Length => throw new NotSupportedException();
    public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
    public override void SetLength(long value) => throw new NotSupportedException();
  }
}
