/*
 * Frames outgoing requests and parses replies. Each Encode call builds a header and optional
 * argument bytes with a binary or ASCII IEncoderDecoder, then EncodeFinish escapes the bytes and
 * adds the terminator. On receipt, ReceiveResult collects raw bytes up to a terminator. Decode
 * then reverses the escaping, finds the body start byte, picks a codec from that byte and parses
 * the header and any arguments. Every built frame and every decoded buffer is logged, and every
 * codec created gets the same TransactionId instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Logger;
using System.Runtime.CompilerServices;


namespace GeoComClient
{
	internal sealed class EncoderDecoder
	{
		private const string LogSeparator = "<unreadable>";

		private const string LogSeparatorReplacement = "<unreadable>";

		private const string LogPrefix = "<unreadable>";

		/// <summary>
		/// The mode fixed here decides codec choice, body-start bytes, framing and log format for
		/// the life of the instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EncoderDecoder(bool isBinary)
		{
			this._logger = new GeoComLogger();
			this.currentTransactionId = new TransactionId();
			this.IsBinaryEncoding = isBinary;
		}

		/// <summary>
		/// Each call makes a fresh codec but passes the shared currentTransactionId, so transaction
		/// state carries across all frames this instance builds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IEncoderDecoder CreateEncoder(bool isbinary)
		{
			if (isbinary)
			{
				return new BinaryEncoderDecoder(PacketType.Request, this.currentTransactionId);
			}
			return new AsciiEncoderDecoder(PacketType.Request, this.currentTransactionId);
		}
		
		/// <summary>
		/// Raw text command: only ASCII-encoded and framed, with no header.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] Encode(string inArg)
		{
			byte[] asciiBytes = Encoding.ASCII.GetBytes(inArg);
			byte[] frame = this.EncodeFinish(asciiBytes).ToArray<byte>();
			this.LogBytes(frame);
			return frame;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] Encode<T>(RpcId rpcId, T inArg)
		{
			IEncoderDecoder encoderDecoder = this.CreateEncoder(this.IsBinaryEncoding);
			byte[] param = null;
			// A null argument yields no parameter bytes; the header is built with null and the
			// concatenation substitutes an empty array.
			if (inArg != null)
			{
				param = encoderDecoder.EncodeArguments<T>(inArg);
			}
			byte[] header = encoderDecoder.EncodeHeader(rpcId, param);
			byte[] frame = this.EncodeFinish(header.Concat(param ?? new byte[0]).ToArray<byte>());
			this.LogBytes(frame);
			return frame;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] Encode(RpcId rpcId)
		{
			IEncoderDecoder encoderDecoder = this.CreateEncoder(this.IsBinaryEncoding);
			byte[] header = encoderDecoder.EncodeHeader(rpcId, null);
			byte[] frame = this.EncodeFinish(header);
			this.LogBytes(frame);
			return frame;
		}

		
		/// <summary>
		/// Returns the index of the first body-start byte: '@' or '!' in binary mode, '%' in ASCII
		/// mode; e.g. ASCII "AB%C" gives 2. It returns buffer.Length when none is found, which both
		/// Decode methods check first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetBodySize(byte[] buffer)
		{
			int i = 0;
			while (i < buffer.Length)
			{
				byte b = buffer[i];
				bool isBodyStart;
				if (this.IsBinaryEncoding)
				{
					isBodyStart = (b == 64 || b == 33);
				}
				else
				{
					isBodyStart = (b == 37);
				}
				if (isBodyStart)
				{
					return i;
				}
				i++;
			}
			return i;
		}
		
		/// <summary>
		/// '!' selects the binary codec, '%' the ASCII one; any other byte, including the binary
		/// '@', gives null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IEncoderDecoder CreateDecoder(byte extSymbol)
		{
			byte nSymbol = extSymbol;
			if (nSymbol == 33)
			{
				return this.CreateEncoder(true);
			}
			if (nSymbol != 37)
			{
				return null;
			}
			return this.CreateEncoder(false);
		}

		
		/// <summary>
		/// DecodeHeader reads from bodySize and advances it past the header. If bytes remain, their
		/// decoded arguments carry the header's Result. A header filling the buffer gives
		/// IPC_NO_SERVER, and a missing start byte gives TMC_INVALID_SPOOLER_OPERATION.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReturnCode<T> Decode<T>(byte[] buffer)
		{
			buffer = this.DecodeEscapeCharacters(buffer);
			this.LogBytes(buffer);
			int bodySize = this.GetBodySize(buffer);
			if (bodySize == buffer.Length)
			{
				return ReturnCode<T>.Create(ResultCodes.TMC_INVALID_SPOOLER_OPERATION);
			}
			IEncoderDecoder encoderDecoder = this.CreateDecoder(buffer[bodySize]);
			if (encoderDecoder == null)
			{
				return ReturnCode<T>.Create(ResultCodes.TMC_NO_ERROR);
			}
			ReturnCode<int> returnCode = encoderDecoder.DecodeHeader(buffer, ref bodySize, PacketType.Reply);
			if (buffer.Length != bodySize)
			{
				ReturnCode<T> returnCode2 = encoderDecoder.DecodeArguments<T>(buffer.Skip(bodySize).ToArray<byte>());
				returnCode2.Result = returnCode.Result;
				return returnCode2;
			}
			return ReturnCode<T>.Create(ResultCodes.IPC_NO_SERVER);
		}
		
		/// <summary>
		/// Same steps as Decode&lt;T&gt; but returns only the header result: 5 when no start byte
		/// is found, 0 when the start byte has no codec.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Decode(byte[] buffer)
		{
			buffer = this.DecodeEscapeCharacters(buffer);
			this.LogBytes(buffer);
			int bodySize = this.GetBodySize(buffer);
			if (bodySize == buffer.Length)
			{
				return 5;
			}
			IEncoderDecoder encoderDecoder = this.CreateDecoder(buffer[bodySize]);
			if (encoderDecoder == null)
			{
				return 0;
			}
			ReturnCode<int> returnCode = encoderDecoder.DecodeHeader(buffer, ref bodySize, PacketType.Reply);
			return returnCode.Result;
		}

		/// <summary>
		/// Undoes EncodeFinish in place, compacting toward the front: DD DD becomes DD and DD 02
		/// becomes 0D. The first unescaped CR is overwritten with 0 and ends decoding, leaving
		/// later bytes in the array; e.g. 41 DD 02 0D 0A becomes 41 0D 00 0D 0A. LF bytes before
		/// any output are dropped, and a leading binary '@' returns at once. An escape followed by
		/// any other byte returns null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] DecodeEscapeCharacters(byte[] buffer)
		{
			bool escaped = false;
			int readIndex = 0;
			int writeIndex = 0;
			while (readIndex < buffer.Length)
			{
				char c = (char)buffer[readIndex++];
				if (escaped)
				{
					if (c == '\u00DD')
					{
						buffer[writeIndex] = 221;
					}
					else if (c == '\u0002')
					{
						buffer[writeIndex] = 13;
					}
					else
					{
						buffer[writeIndex] = (byte)c;
						return null;
					}
					writeIndex++;
					escaped = false;
				}
				else if (c == '\u00DD')
				{
					escaped = true;
				}
				else if (c == '\r')
				{
					buffer[writeIndex] = 0;
					return buffer;
				}
				else if (writeIndex != 0)
				{
					buffer[writeIndex++] = (byte)c;
				}
				else if (c != '\n')
				{
					buffer[writeIndex++] = (byte)c;
					if (c == '@' && this.IsBinaryEncoding)
					{
						return buffer;
					}
				}
			}
			return buffer;
		}

		/// <summary>
		/// ASCII mode trims trailing LF, CR and NUL; binary mode takes BitConverter's hyphenated
		/// hex, replaces the separator, inserts the prefix and lowercases.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetLogString(byte[] bytesToSend)
		{
			if (!this.IsBinaryEncoding)
			{
				return Encoding.ASCII.GetString(bytesToSend).TrimEnd(new char[] { '\n', '\r', '\0' });
			}
			return BitConverter.ToString(bytesToSend).Replace(LogSeparator, LogSeparatorReplacement).Insert(0, LogPrefix).ToLower();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LogBytes(byte[] bytesToLog)
		{
			string logString = this.GetLogString(bytesToLog);
			this._logger.Info(logString);
		}

		/// <summary>
		/// Escapes DD as DD DD and CR as DD 02, so a bare CR appears only as the terminator, then
		/// appends CR LF; e.g. 41 0D gives 41 DD 02 0D 0A. The 16384 limit applies to the unescaped
		/// input. A binary frame starting with '@' gets no terminator.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] EncodeFinish(byte[] envelope)
		{
			List<byte> list = new List<byte>();
			if (envelope.Length > 16384)
			{
				return null;
			}
			for (int i = 0; i < envelope.Length; i++)
			{
				byte b = envelope[i];
				char c = (char)b;
				if (c == '\u00DD')
				{
					list.Add(221);
					list.Add(221);
				}
				else if (c == '\r')
				{
					list.Add(221);
					list.Add(2);
				}
				else
				{
					list.Add(b);
				}
			}
			if (envelope.Length != 0 && envelope[0] == 64 && this.IsBinaryEncoding)
			{
				return list.ToArray();
			}
			list.Add(13);
			list.Add(10);
			return list.ToArray();
		}
		
		/// <summary>
		/// The whole array is converted, so the 0 at the terminator and any bytes after it are
		/// included.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string DecodeCustomCommand(byte[] buffer)
		{
			byte[] bytes = this.DecodeEscapeCharacters(buffer);
			this.LogBytes(bytes);
			return Encoding.ASCII.GetString(bytes);
		}

		/// <summary>
		/// Pulls bytes until a CR is stored or 16384 are held, keeping the CR for
		/// DecodeEscapeCharacters. LF bytes before the first stored byte are discarded, and in
		/// binary mode a first byte of '@' ends reception at once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ReceiveResult(Func<byte> receiver)
		{
			List<byte> list = new List<byte>();
			byte b;
			do
			{
				b = receiver();
				if (list.Count != 0 || b != 10)
				{
					list.Add(b);
					if (list.Count == 1 && b == 64 && this.IsBinaryEncoding)
					{
						break;
					}
				}
			}
			while (list.Count < 16384 && b != 13);
			return list.ToArray();
		}

		public readonly bool IsBinaryEncoding;

		private readonly TransactionId currentTransactionId;

		private readonly ILogger _logger;
	}
}
