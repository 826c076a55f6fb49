/*
 * Builds and parses the binary form of GeoCom packet headers. A header is a 0x21 byte, a flags
 * byte, three optional address bytes, a two-byte big-endian code and an optional one-byte
 * checksum. The flags byte packs addressing (0x80), checksum (0x40) and reply direction (0x20),
 * requires bits 0x18 to be clear and keeps a 3-bit transaction id in its low bits. Decoding a
 * request records its flags in Addressing and Checksum, which EncodeHeader on the same instance
 * then uses. The shared ITransactionId is advanced on encode and checked against decoded replies.
 */
using System;
using System.Collections.Generic;

namespace GeoComClient
{
    internal class BinaryEncoderDecoder : EncoderDecoderBase, IEncoderDecoder
    {
        private readonly PacketType packetType;
        private readonly ITransactionId transactionId;
        private readonly TypeConverter converter;

        public BinaryEncoderDecoder(PacketType packetType, ITransactionId transactionId)
        {
            this.packetType = packetType;
            this.transactionId = transactionId;
            this.converter = new TypeConverter();
        }

        public bool Checksum { get; private set; }

        public bool Addressing { get; private set; }

        public byte[] EncodeArguments<T>(T argumentToEncode)
        {
            return this.converter.Encode(argumentToEncode);
        }

        public ReturnCode<S> DecodeArguments<S>(byte[] toDecode)
        {
            return ReturnCode<S>.Create(this.converter.Decode<S>(toDecode));
        }

        public ReturnCode<int> DecodeHeader(byte[] header, ref int headerLength, PacketType packetType)
        {
            // offset keeps the start index for the checksum check. The byte at that index is
            // skipped, and the next byte is the flags byte.
            int offset = headerLength;
            ++headerLength;
            byte first = header[headerLength++];
            // Example: flags 0x65 mean checksum on, reply direction, bits 0x18 clear, transaction
            // id 5 and no addressing.
            bool withAddressing = (first & 0x80) > 0;
            bool withChecksum = (first & 0x40) > 0;

            PacketType packageDirection = (first & 0x20) > 0 ? PacketType.Reply : PacketType.Request;
            if ((first & 0x18) != 0)
            {
                // Nonzero version bits reset the transaction id to 0 as well as returning
                // VersionMismatch.
                this.transactionId.SetId(0);
                return ReturnCode<int>.Create(ReturnType.VersionMismatch);
            }

            byte transId = (byte)(first & 0x07);
            if (packageDirection != packetType)
            {
                return ReturnCode<int>.Create(ReturnType.WrongFormat);
            }

            if (withAddressing)
            {
                // The three address bytes are skipped unread.
                headerLength += 3;
            }

            byte highByte = header[headerLength++];
            byte lowByte = header[headerLength++];

            // The code is read high byte first; for example, bytes 0x0C and 0x00 give 3072.
            ushort rc = (ushort)(highByte << 8 | lowByte);

            // The checksum is checked before the direction-specific branch, so a failed check
            // leaves Addressing, Checksum and the transaction id unchanged.
            if (withChecksum)
            {
                if (!ChecksumHelper.CheckChecksum(offset, ref header, ref headerLength))
                {
                    return ReturnCode<int>.Create(ReturnType.ChecksumError);
                }
            }

            if (packageDirection == PacketType.Request) // request
            {
                this.Addressing = withAddressing;
                this.Checksum = withChecksum;
                this.transactionId.SetId(transId);
            }
            else // response
            {
                // As in the text format, codes 3072 to 3107 return before the transaction check,
                // and a transaction id of 0 matches any current id.
                if (rc >= GRC_COM && rc <= GRC_COM_CONS_REQ)
                {
                    return ReturnCode<int>.Create(rc);
                }

                if (transId != this.transactionId.Id && transId != 0)
                {
                    return ReturnCode<int>.Create(ReturnType.TransactionIdMismatch);
                }
            }

            return ReturnCode<int>.Create(rc);
        }

        public byte[] EncodeHeader(RpcId functionId, byte[] argumentBuffer)
        {
            List<byte> header = new List<byte>();
            byte first;

            header.Add(0x21);
            first = this.transactionId.IncrementId(this.packetType);
            if (this.Addressing)
            {
                first |= 0x80;
            }

            if (this.Checksum)
            {
                first |= 0x40;
            }

            if (this.packetType == PacketType.Reply)
            {
                first |= 0x20;
            }

            header.Add(first);

            if (this.Addressing)
            {
                header.Add(0);
                header.Add(0);
                header.Add(0);
            }

            // The function id is written high byte first, so 0x1234 gives 0x12 then 0x34. Bits
            // above the low 16 are dropped.
            header.Add((byte)((Convert.ToUInt32(functionId) & 0xFF00) >> 8));
            header.Add((byte)(Convert.ToUInt32(functionId) & 0x00FF));

            if (this.Checksum)
            {
                uint check = 0;
                // The checksum is computed from the header bytes so far and the argument buffer,
                // and only its low byte, check % 256, is appended.
                check = ChecksumHelper.CalculateChecksum(check, header.ToArray(), argumentBuffer);

                header.Add((byte)(check % 256));
            }

            return header.ToArray();
        }
    }
}
