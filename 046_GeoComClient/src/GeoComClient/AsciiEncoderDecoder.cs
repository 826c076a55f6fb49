/*
 * Builds and parses the text form of GeoCom packet headers, and passes argument payloads to a
 * TypeConverter. EncodeHeader writes a '%'-prefixed header from the packet type, the function id
 * and the next transaction id, with an optional CRC-16. DecodeHeader walks a received header byte
 * by byte, moves the caller's index to the first argument byte and returns a result code. A
 * checksum field seen by DecodeHeader sets useCrc16, and nothing in this class clears it, so every
 * later EncodeHeader call on the instance appends a CRC. The shared ITransactionId is advanced on
 * encode, set from decoded requests and compared against decoded replies.
 */
using System;
using System.Linq;
using System.Text;

namespace GeoComClient
{
    internal class AsciiEncoderDecoder : EncoderDecoderBase, IEncoderDecoder
    {
        private readonly PacketType packetType;
        private readonly ITransactionId transactionId;
        private readonly TypeConverter converter;

        /// <summary>
        /// DecodeHeader sets this when a header carries a checksum field, and EncodeHeader reads
        /// it.
        /// </summary>
        private bool useCrc16;

        public AsciiEncoderDecoder(PacketType packetType, ITransactionId transactionId)
        {
            this.packetType = packetType;
            this.transactionId = transactionId;
            this.converter = new TypeConverter();
        }

        public byte[] EncodeHeader(RpcId geoComFunctionId, byte[] argumentBuffer)
        {
            // Replies carry 0 here in place of the function id and put the id at the end instead.
            // Example: a request for function id 5 with next transaction id 2 starts "%Q52".
            string output = "%" + ((this.packetType == PacketType.Request) ? "Q" : "P") + ((this.packetType == PacketType.Reply) ? 0 : Convert.ToInt32(geoComFunctionId)) + this.transactionId.IncrementId(this.packetType);

            if (this.useCrc16)
            {
                byte[] headerBytes = Encoding.ASCII.GetBytes(output);
                // The CRC covers the header text built so far and then continues over the argument
                // bytes, seeded with the header's CRC. A null argumentBuffer, which
                // EncodeArguments returns for a null argument, leaves only the header in it.
                ushort crc = ChecksumHelper.Crc16(headerBytes, 0, headerBytes.Length, 0);
                if (argumentBuffer != null)
                {
                    crc = ChecksumHelper.Crc16(argumentBuffer, 0, argumentBuffer.Length, crc);
                }

                // Zero-padded to five digits, which fits any ushort up to 65535.
                output += string.Format("{0:00000}", crc);
            }

            if (this.packetType != PacketType.Reply)
            {
                output += "%";
            }
            else
            {
                // Replies end with the function id as four digits instead of the closing '%'; for
                // example, 5 becomes "0005".
                output += string.Format("{0:0000}", Convert.ToInt32(geoComFunctionId));
            }

            return Encoding.ASCII.GetBytes(output);
        }

        /// <summary>
        /// Example: "%R1P,0,3:0,…" read from index 0 gives return code 0, transaction 3 and no
        /// checksum, then reply code 0. The trailing comma is skipped, which leaves headerLength at
        /// 11, the first argument byte.
        /// </summary>
        public ReturnCode<int> DecodeHeader(byte[] header, ref int headerLength, PacketType packetType)
        {
            // The byte at the caller's starting index is skipped unread.
            ++headerLength;
            // A byte 78 or 84 (ASCII 'N' or 'T') here marks a prefix, which is skipped up to and
            // past the next '%' (37). Running off the end of the buffer yields NotGeoCom.
            if (header[headerLength] == 78)
            {
                while (header[headerLength++] != 37)
                {
                    if (headerLength >= header.Length)
                    {
                        return ReturnCode<int>.Create(ReturnType.NotGeoCom);
                    }
                }
            }

            if (header[headerLength] == 84)
            {
                while (header[headerLength++] != 37)
                {
                    if (headerLength >= header.Length)
                    {
                        return ReturnCode<int>.Create(ReturnType.NotGeoCom);
                    }
                }
            }

            // The fixed bytes 'R' (82) and '1' (49) must follow. A wrong first byte gives
            // WrongFormat and a wrong second byte gives VersionMismatch.
            if (header[headerLength++] != 82)
            {
                return ReturnCode<int>.Create(ReturnType.WrongFormat);
            }

            if (header[headerLength++] != 49)
            {
                return ReturnCode<int>.Create(ReturnType.VersionMismatch);
            }

            // Any byte other than 'Q' (81) counts as a reply. The type must match the one the
            // caller expects, and a comma (44) must follow.
            PacketType readType = (header[headerLength++] == 81) ? PacketType.Request : PacketType.Reply;
            if (readType != packetType)
            {
                return ReturnCode<int>.Create(ReturnType.VersionMismatch);
            }

            if (header[headerLength++] != 44)
            {
                return ReturnCode<int>.Create(ReturnType.VersionMismatch);
            }

            // The first number is the return code. An optional comma-led transaction number and an
            // optional comma-led CRC may follow before the colon (58).
            int returnCode = this.WordFormAlgorithm(header, ref headerLength);
            byte transactionNumber = 0;
            if (header[headerLength] == 44)
            {
                ++headerLength;
                transactionNumber = (byte)this.WordFormAlgorithm(header, ref headerLength);
                if (header[headerLength] == 44)
                {
                    // Seeing a checksum switches this instance to CRC mode for all later
                    // EncodeHeader calls.
                    this.useCrc16 = true;

                    ++headerLength;
                    byte[] checksumDigits = header.Skip(headerLength).TakeWhile(delegate (byte p) { return char.IsDigit(Convert.ToChar(p)); }).ToArray();
                    headerLength += checksumDigits.Length;
                    // Only decimal digits are taken, and a value above 65535 makes
                    // Convert.ToUInt16 throw OverflowException.
                    ushort responceChecksum = Convert.ToUInt16(Encoding.ASCII.GetString(checksumDigits));

                    int checkSumsEndIdx = headerLength;

                    ushort calculatedChecksum = 0;
                    // Each Crc16 result seeds the next call and ends in calculatedChecksum for the
                    // comparison.
                    calculatedChecksum = ChecksumHelper.Crc16(header, 0, header.Length, calculatedChecksum);
                    calculatedChecksum = ChecksumHelper.Crc16(header, checkSumsEndIdx, header.Length - checkSumsEndIdx, calculatedChecksum);

                    // A mismatch returns ChecksumError before the colon is checked.
                    if (responceChecksum != calculatedChecksum)
                    {
                        return ReturnCode<int>.Create(ReturnType.ChecksumError);
                    }
                }
            }

            if (header[headerLength++] != 58)
            {
                return ReturnCode<int>.Create(ReturnType.WrongFormat);
            }

            if (packetType == PacketType.Reply)
            {
                // For replies, a second number follows the colon. It replaces returnCode only when
                // the header's return code is 0, and a comma after it is skipped.
                short rc = this.WordFormAlgorithm(header, ref headerLength);
                if (returnCode == 0)
                {
                    returnCode = rc;
                }

                if (header[headerLength] == 44)
                {
                    ++headerLength;
                }

                // Codes from GRC_COM to GRC_COM_CONS_REQ (3072 to 3107) are returned before the
                // transaction check, so such a reply is reported even if its transaction number
                // differs.
                if (returnCode >= GRC_COM && returnCode <= GRC_COM_CONS_REQ)
                {
                    return ReturnCode<int>.Create(returnCode);
                }

                // A transaction number of 0, which is also the value when none was sent, is
                // accepted for any current id.
                if (transactionNumber != this.transactionId.Id && transactionNumber != 0)
                {
                    return ReturnCode<int>.Create(ReturnType.TransactionIdMismatch);
                }
            }
            else
            {
                // For requests, the received number, or 0 if absent, is stored as the shared
                // current id.
                this.transactionId.SetId(transactionNumber);
            }

            return ReturnCode<int>.Create(returnCode);
        }

        /// <summary>
        /// Reads the run of ASCII digits starting at x, advances x past them and parses the run as
        /// a short. A minus sign is not part of the run, and a value above 32767 makes
        /// Convert.ToInt16 throw OverflowException.
        /// </summary>
        private short WordFormAlgorithm(byte[] o, ref int x)
        {
            byte[] buffer = o.Skip(x).TakeWhile(delegate (byte p) { return char.IsDigit(Convert.ToChar(p)); }).ToArray();

            string str = Encoding.ASCII.GetString(buffer);
            x += buffer.Count();
            return Convert.ToInt16(str);
        }

        public byte[] EncodeArguments<T>(T argumentToEncode)
        {
            // Returning null lets EncodeHeader leave the arguments out of the CRC.
            if (argumentToEncode == null)
            {
                return null;
            }

            return this.converter.Encode(argumentToEncode);
        }

        public ReturnCode<S> DecodeArguments<S>(byte[] argumentsToDecode)
        {
            // Inside this generic method, the call binds at compile time to Create(T), so even
            // when S is int the decoded number is stored as Value.
            S t = converter.Decode<S>(argumentsToDecode);
            return ReturnCode<S>.Create(t);
        }
    }
}
