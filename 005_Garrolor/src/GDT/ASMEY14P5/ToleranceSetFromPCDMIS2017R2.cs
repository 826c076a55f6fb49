/*
 * Holds one named tolerance set as a protobuf message. It has a fixed 64-bit set id and a name, an
 * optional size-tolerance submessage, a list of geometric tolerances, and a pattern id and name.
 * Encode, size, merge, decode, clone and equality follow the same scheme as the request message
 * above: InternalWriteTo writes non-default fields in field-number order, CalculateSize mirrors it
 * byte for byte, and InternalMergeFrom dispatches on raw tags. The size tolerance is the only
 * field that can be null, and null means absent. Merging and decoding create it on first use and
 * then merge into it.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ToleranceSetFromPCDMIS2017R2 : pb::IMessage<ToleranceSetFromPCDMIS2017R2>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ToleranceSetFromPCDMIS2017R2> _parser = new pb::MessageParser<ToleranceSetFromPCDMIS2017R2>(() => new ToleranceSetFromPCDMIS2017R2());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<ToleranceSetFromPCDMIS2017R2> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 32 is this message's position in the file descriptor's message list and must match
      // the reflection class.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[32]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ToleranceSetFromPCDMIS2017R2() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Strings are immutable, so they are shared. The size tolerance is cloned only when present,
    /// so a null stays null and the copy never shares a submessage with the source.
    /// </summary>
    public ToleranceSetFromPCDMIS2017R2(ToleranceSetFromPCDMIS2017R2 other) : this() {
      toleranceSetId_ = other.toleranceSetId_;
      toleranceSetName_ = other.toleranceSetName_;
      sizeTolerance_ = other.sizeTolerance_ != null ? other.sizeTolerance_.Clone() : null;
      geometricTolerances_ = other.geometricTolerances_.Clone();
      patternId_ = other.patternId_;
      patternName_ = other.patternName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ToleranceSetFromPCDMIS2017R2 Clone() {
      return new ToleranceSetFromPCDMIS2017R2(this);
    }

    public const int ToleranceSetIdFieldNumber = 1;
    private ulong toleranceSetId_;
    public ulong ToleranceSetId {
      get { return toleranceSetId_; }
      set {
        toleranceSetId_ = value;
      }
    }

    public const int ToleranceSetNameFieldNumber = 2;
    /// <summary>
    /// The field starts as a zero-length string. A zero-length name counts as unset, so it is not
    /// written, hashed or merged.
    /// </summary>
    private string toleranceSetName_ = "";
    public string ToleranceSetName {
      get { return toleranceSetName_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so the Length checks below never
        // meet a null.
        toleranceSetName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int SizeToleranceFieldNumber = 3;
    /// <summary>
    /// The field has no initial value, and null means the field is absent. The setter accepts null,
    /// which clears it.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.SizeTolerance sizeTolerance_;
    public global::Garrolor.GDT.ASMEY14P5.SizeTolerance SizeTolerance {
      get { return sizeTolerance_; }
      set {
        sizeTolerance_ = value;
      }
    }

    public const int GeometricTolerancesFieldNumber = 4;
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> _repeated_geometricTolerances_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ASMEY14P5.GeometricTolerance.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> geometricTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> GeometricTolerances {
      get { return geometricTolerances_; }
    }

    public const int PatternIdFieldNumber = 5;
    private ulong patternId_;
    public ulong PatternId {
      get { return patternId_; }
      set {
        patternId_ = value;
      }
    }

    public const int PatternNameFieldNumber = 6;
    private string patternName_ = "";
    public string PatternName {
      get { return patternName_; }
      set {
        patternName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ToleranceSetFromPCDMIS2017R2);
    }

    public bool Equals(ToleranceSetFromPCDMIS2017R2 other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceSetId != other.ToleranceSetId) return false;
      if (ToleranceSetName != other.ToleranceSetName) return false;
      // object.Equals treats two nulls as equal and a null against an instance as unequal.
      // Otherwise it uses the submessage's own Equals.
      if (!object.Equals(SizeTolerance, other.SizeTolerance)) return false;
      if(!geometricTolerances_.Equals(other.geometricTolerances_)) return false;
      if (PatternId != other.PatternId) return false;
      if (PatternName != other.PatternName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceSetId != 0UL) hash ^= ToleranceSetId.GetHashCode();
      // Only a non-empty name contributes, which keeps the hash consistent with the unset rule
      // used when writing.
      if (ToleranceSetName.Length != 0) hash ^= ToleranceSetName.GetHashCode();
      if (sizeTolerance_ != null) hash ^= SizeTolerance.GetHashCode();
      hash ^= geometricTolerances_.GetHashCode();
      if (PatternId != 0UL) hash ^= PatternId.GetHashCode();
      if (PatternName.Length != 0) hash ^= PatternName.GetHashCode();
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
      if (ToleranceSetId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceSetId);
      }
      if (ToleranceSetName.Length != 0) {
        // Tag 18 is field 2, length-delimited. The UTF-8 bytes follow a varint length.
        output.WriteRawTag(18);
        output.WriteString(ToleranceSetName);
      }
      if (sizeTolerance_ != null) {
        // Tag 26 is field 3, length-delimited. The nested message is written after its size
        // prefix, so the submessage's CalculateSize must be exact.
        output.WriteRawTag(26);
        output.WriteMessage(SizeTolerance);
      }
      geometricTolerances_.WriteTo(ref output, _repeated_geometricTolerances_codec);
      if (PatternId != 0UL) {
        // Tag 41 is (5 << 3) | 1, a fixed 64-bit value like the set id.
        output.WriteRawTag(41);
        output.WriteFixed64(PatternId);
      }
      if (PatternName.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(PatternName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ToleranceSetId != 0UL) {
        size += 1 + 8;
      }
      if (ToleranceSetName.Length != 0) {
        // ComputeStringSize counts the UTF-8 bytes plus their varint length prefix. For example,
        // the name "A1" costs 1 + (1 + 2) = 4 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ToleranceSetName);
      }
      if (sizeTolerance_ != null) {
        // The one tag byte plus the nested message's length prefix and body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SizeTolerance);
      }
      size += geometricTolerances_.CalculateSize(_repeated_geometricTolerances_codec);
      if (PatternId != 0UL) {
        size += 1 + 8;
      }
      if (PatternName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PatternName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(ToleranceSetFromPCDMIS2017R2 other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceSetId != 0UL) {
        ToleranceSetId = other.ToleranceSetId;
      }
      if (other.ToleranceSetName.Length != 0) {
        ToleranceSetName = other.ToleranceSetName;
      }
      // A present submessage in other is merged field by field into the one here rather than
      // replacing it. If this side has none, an empty one is created first.
      if (other.sizeTolerance_ != null) {
        if (sizeTolerance_ == null) {
          SizeTolerance = new global::Garrolor.GDT.ASMEY14P5.SizeTolerance();
        }
        SizeTolerance.MergeFrom(other.SizeTolerance);
      }
      // Geometric tolerances from other are appended after the existing ones.
      geometricTolerances_.Add(other.geometricTolerances_);
      if (other.PatternId != 0UL) {
        PatternId = other.PatternId;
      }
      if (other.PatternName.Length != 0) {
        PatternName = other.PatternName;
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
            ToleranceSetId = input.ReadFixed64();
            break;
          }
          case 18: {
            // ReadString decodes UTF-8. A later occurrence replaces the earlier name.
            ToleranceSetName = input.ReadString();
            break;
          }
          case 26: {
            // A second occurrence of field 3 merges into the submessage already read instead of
            // replacing it, as the protobuf format requires for singular message fields.
            if (sizeTolerance_ == null) {
              SizeTolerance = new global::Garrolor.GDT.ASMEY14P5.SizeTolerance();
            }
            input.ReadMessage(SizeTolerance);
            break;
          }
          case 34: {
            geometricTolerances_.AddEntriesFrom(ref input, _repeated_geometricTolerances_codec);
            break;
          }
          case 41: {
            PatternId = input.ReadFixed64();
            break;
          }
          case 50: {
            PatternName = input.ReadString();
            break;
          }
        }
      }
    }

  }

}
