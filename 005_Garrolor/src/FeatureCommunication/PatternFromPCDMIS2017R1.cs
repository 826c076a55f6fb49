/*
 * Holds one pattern record and moves it to and from the protobuf binary wire format. The record is
 * made of a 64-bit identifier, a name and an ordered list of Feature messages. Writing runs
 * WriteTo, then InternalWriteTo, which emits only fields that differ from their defaults.
 * CalculateSize makes the same choices, so the length prefix of an enclosing message matches the
 * bytes written. Reading runs MergeFrom(CodedInputStream), then InternalMergeFrom, which
 * dispatches on each tag and keeps unrecognised fields in _unknownFields so they survive a later
 * write. MergeFrom(other) combines two instances in memory with the same overwrite-or-append rules
 * as parsing.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PatternFromPCDMIS2017R1 : pb::IMessage<PatternFromPCDMIS2017R1>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The shared parser's factory gives each parse a fresh, empty instance.
    /// </summary>
    private static readonly pb::MessageParser<PatternFromPCDMIS2017R1> _parser = new pb::MessageParser<PatternFromPCDMIS2017R1>(() => new PatternFromPCDMIS2017R1());
    /// <summary>
    /// Holds wire fields whose tags this class does not handle. It stays null until one appears,
    /// and it is written back after the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<PatternFromPCDMIS2017R1> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 12 is this message's position among the top-level message types of the reflection
      // descriptor.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[12]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public PatternFromPCDMIS2017R1() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copies the two scalars and clones the feature list, so the new instance does not share the
    /// collection object with the original.
    /// </summary>
    public PatternFromPCDMIS2017R1(PatternFromPCDMIS2017R1 other) : this() {
      patternId_ = other.patternId_;
      patternName_ = other.patternName_;
      features_ = other.features_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public PatternFromPCDMIS2017R1 Clone() {
      return new PatternFromPCDMIS2017R1(this);
    }

    public const int PatternIdFieldNumber = 1;
    private ulong patternId_;
    public ulong PatternId {
      get { return patternId_; }
      set {
        patternId_ = value;
      }
    }

    public const int PatternNameFieldNumber = 2;
    private string patternName_ = "";
    public string PatternName {
      get { return patternName_; }
      set {
        // A null name throws instead of being stored, so the Length checks elsewhere never see
        // null.
        patternName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int FeaturesFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 shifted left by three plus wire type 2 (length-delimited). Each Feature is
    /// written as its own tagged, length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Feature> _repeated_features_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.FeatureCommunication.Feature.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> features_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> Features {
      get { return features_; }
    }

    public override bool Equals(object other) {
      return Equals(other as PatternFromPCDMIS2017R1);
    }

    public bool Equals(PatternFromPCDMIS2017R1 other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PatternId != other.PatternId) return false;
      if (PatternName != other.PatternName) return false;
      if(!features_.Equals(other.features_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // A zero id and an empty name are skipped, matching the write path, which does not emit
      // them.
      if (PatternId != 0UL) hash ^= PatternId.GetHashCode();
      if (PatternName.Length != 0) hash ^= PatternName.GetHashCode();
      hash ^= features_.GetHashCode();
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
      if (PatternId != 0UL) {
        // Tag 9 is field 1 with wire type 1 (fixed 64-bit). For example, PatternId 5 goes out as
        // the byte 9 followed by eight little-endian bytes, nine bytes in all, whatever the value.
        output.WriteRawTag(9);
        output.WriteFixed64(PatternId);
      }
      if (PatternName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(PatternName);
      }
      features_.WriteTo(ref output, _repeated_features_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (PatternId != 0UL) {
        // One tag byte plus eight payload bytes, since fixed64 never shrinks.
        size += 1 + 8;
      }
      if (PatternName.Length != 0) {
        // For example, "AB" adds 1 tag byte, 1 length byte and 2 data bytes, giving 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PatternName);
      }
      size += features_.CalculateSize(_repeated_features_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(PatternFromPCDMIS2017R1 other) {
      if (other == null) {
        return;
      }
      // A zero id or empty name in other counts as unset and does not overwrite. The feature list
      // is appended rather than replaced, so merging a message with 2 features into one with 3
      // leaves 5.
      if (other.PatternId != 0UL) {
        PatternId = other.PatternId;
      }
      if (other.PatternName.Length != 0) {
        PatternName = other.PatternName;
      }
      features_.Add(other.features_);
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
            // If the tag repeats, the later value overwrites the earlier one, so the last
            // occurrence on the wire wins.
            PatternId = input.ReadFixed64();
            break;
          }
          case 18: {
            PatternName = input.ReadString();
            break;
          }
          case 26: {
            // Appends, so features spread over several tag-26 entries accumulate in wire order.
            features_.AddEntriesFrom(ref input, _repeated_features_codec);
            break;
          }
        }
      }
    }

  }

}
