/*
 * Holds a message made of a 64-bit id, a list of 64-bit ids, a double and a string, and converts
 * it to and from the Protocol Buffers binary wire format. Reading goes through the static Parser
 * or MergeFrom(CodedInputStream), and both end in InternalMergeFrom, which handles the input one
 * tag at a time. Writing goes through WriteTo into InternalWriteTo. CalculateSize returns the
 * exact byte count that a parent message needs for this message's length prefix. Fields left at
 * their default (0, an empty list or an empty string) are skipped on the wire and read back as
 * defaults. Fields that this class does not recognize are kept in _unknownFields and written back
 * out unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class GarrolorConicity : pb::IMessage<GarrolorConicity>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<GarrolorConicity> _parser = new pb::MessageParser<GarrolorConicity>(() => new GarrolorConicity());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<GarrolorConicity> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Reflection metadata is looked up by its position in the file descriptor's message list, so
      // this index must stay aligned with the order of messages in that descriptor.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[10]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public GarrolorConicity() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Used by Clone. The id list and the unknown fields get their own copies, so adding ids to one
    /// instance does not change the other. The string is immutable and can be shared.
    /// </summary>
    public GarrolorConicity(GarrolorConicity other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      referenceAssociationModifiers_ = other.referenceAssociationModifiers_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public GarrolorConicity Clone() {
      return new GarrolorConicity(this);
    }

    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2 ((2 &lt;&lt; 3) | 2 = 18), so the ids are written packed:
    /// one tag, then a length, then 8 bytes per id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceFieldNumber = 3;
    private double tolerance_;
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    public const int ReferenceAssociationModifiersFieldNumber = 4;
    private string referenceAssociationModifiers_ = "";
    public string ReferenceAssociationModifiers {
      get { return referenceAssociationModifiers_; }
      set {
        // Null is rejected with an ArgumentNullException. This keeps the field non-null, so the
        // Length checks elsewhere need no null guard.
        referenceAssociationModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as GarrolorConicity);
    }

    public bool Equals(GarrolorConicity other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      // Doubles are compared by bit pattern, so NaN equals NaN while 0.0 and -0.0 are treated as
      // different.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (ReferenceAssociationModifiers != other.ReferenceAssociationModifiers) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Starts from 1 and XORs in only non-default scalars, so instances that are Equal produce
      // the same hash. The list is always mixed in because two empty lists hash alike.
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (ReferenceAssociationModifiers.Length != 0) hash ^= ReferenceAssociationModifiers.GetHashCode();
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
      // Fields are emitted in field-number order and only when they are non-default. Tag 9 is
      // field 1 with wire type 1, a fixed 64-bit value.
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      // A Tolerance of -0.0 compares equal to 0D, so it is not written and reads back as +0.0.
      if (Tolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(Tolerance);
      }
      if (ReferenceAssociationModifiers.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ReferenceAssociationModifiers);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree with InternalWriteTo branch for branch, because a parent uses this result as the
    /// length prefix when the message is nested. A mismatch would misframe the output.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte plus eight data bytes. Every tag here fits in one byte because field
        // numbers below 16 with any wire type give values under 128.
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (ReferenceAssociationModifiers.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ReferenceAssociationModifiers);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Scalars and the string are overwritten only when other holds a non-default value, so merging
    /// never resets a field to its default. Ids are appended, not replaced: merging ids [1, 2] into
    /// [3] gives [3, 1, 2].
    /// </summary>
    public void MergeFrom(GarrolorConicity other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.ReferenceAssociationModifiers.Length != 0) {
        ReferenceAssociationModifiers = other.ReferenceAssociationModifiers;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current length-limited
      // message, and that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below is stored with its raw data instead of being dropped, so
            // InternalWriteTo writes it back later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Both the packed form (tag 18) and single unpacked fixed64 entries (tag 17, wire type
          // 1) are accepted and appended, so input written either way parses the same.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 34: {
            ReferenceAssociationModifiers = input.ReadString();
            break;
          }
        }
      }
    }

  }

}
