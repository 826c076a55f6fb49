/*
 * Holds one double angle, in degrees, as a protobuf message and converts it to and from the binary
 * wire format. Writing runs WriteTo into InternalWriteTo, and CalculateSize must report exactly
 * the bytes that InternalWriteTo emits. Reading runs MergeFrom(CodedInputStream) into
 * InternalMergeFrom. Tags the parser does not recognise are kept in _unknownFields and written
 * back out, so they survive a round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DefinedAngle : pb::IMessage<DefinedAngle>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<DefinedAngle> _parser = new pb::MessageParser<DefinedAngle>(() => new DefinedAngle());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DefinedAngle> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by its position in the file descriptor's message list, so index 1
      // must stay in line with the schema's message order.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DefinedAngle() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copy constructor behind Clone; the unknown-field set is cloned so the copy and the original
    /// do not share it.
    /// </summary>
    public DefinedAngle(DefinedAngle other) : this() {
      definedAngleInDegrees_ = other.definedAngleInDegrees_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DefinedAngle Clone() {
      return new DefinedAngle(this);
    }

    public const int DefinedAngleInDegreesFieldNumber = 1;
    private double definedAngleInDegrees_;
    public double DefinedAngleInDegrees {
      get { return definedAngleInDegrees_; }
      set {
        definedAngleInDegrees_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DefinedAngle);
    }

    public bool Equals(DefinedAngle other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares bit patterns rather than using ==, so NaN equals NaN while 0.0 and -0.0 count as
      // different.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(DefinedAngleInDegrees, other.DefinedAngleInDegrees)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default values, so an empty message with no unknown
      // fields hashes to 1.
      int hash = 1;
      if (DefinedAngleInDegrees != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(DefinedAngleInDegrees);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Zero is the default and is not written; a reader gets 0 back because the field is absent.
      if (DefinedAngleInDegrees != 0D) {
        // Tag 9 is field 1 shifted left three bits (8) plus wire type 1, the fixed 64-bit form.
        output.WriteRawTag(9);
        output.WriteDouble(DefinedAngleInDegrees);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (DefinedAngleInDegrees != 0D) {
        // One tag byte plus eight bytes for the double, matching the two writes in
        // InternalWriteTo.
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(DefinedAngle other) {
      if (other == null) {
        return;
      }
      // Only a non-zero angle overwrites, so merging in a message that holds 0 leaves this value
      // as it was.
      if (other.DefinedAngleInDegrees != 0D) {
        DefinedAngleInDegrees = other.DefinedAngleInDegrees;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            DefinedAngleInDegrees = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
