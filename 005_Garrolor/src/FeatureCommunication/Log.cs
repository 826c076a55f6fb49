/*
 * Carries a log entry and handles its protobuf wire encoding, copying, equality and merging. An
 * entry holds a level and a code enum, three lists of 64-bit ids and an optional
 * AdditionalInformation message. The id lists are written packed, each as one length-delimited
 * block, but the parser also accepts the one-value-per-tag form, so either encoding fills the same
 * lists. Enums equal to Unspecified (0) count as absent: they are not written, not hashed and not
 * merged. CalculateSize and InternalWriteTo must cover the same fields under the same conditions.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Log : pb::IMessage<Log>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Log> _parser = new pb::MessageParser<Log>(() => new Log());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Log> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // The index must match this message's position in the reflection file's message list.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[21]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Log() {
      OnConstruction();
    }

    partial void OnConstruction();

    public Log(Log other) : this() {
      level_ = other.level_;
      code_ = other.code_;
      // Each list takes a Clone of other's list rather than sharing it, so appending to the copy
      // leaves other's lists unchanged.
      featureIds_ = other.featureIds_.Clone();
      geometricToleranceIds_ = other.geometricToleranceIds_.Clone();
      sizeToleranceIds_ = other.sizeToleranceIds_.Clone();
      additionalInformation_ = other.additionalInformation_ != null ? other.additionalInformation_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Log Clone() {
      return new Log(this);
    }

    public const int LevelFieldNumber = 1;
    /// <summary>
    /// Unspecified is 0, which is also what Level holds when field 1 is missing from the input.
    /// </summary>
    private global::Garrolor.FeatureCommunication.LogLevel level_ = global::Garrolor.FeatureCommunication.LogLevel.Unspecified;
    public global::Garrolor.FeatureCommunication.LogLevel Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    public const int CodeFieldNumber = 2;
    private global::Garrolor.FeatureCommunication.LogCode code_ = global::Garrolor.FeatureCommunication.LogCode.Unspecified;
    public global::Garrolor.FeatureCommunication.LogCode Code {
      get { return code_; }
      set {
        code_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2, so the ids are written packed: one tag, a length, then 8
    /// bytes per id. For example, three ids take 1 tag byte + 1 length byte + 24 bytes = 26 bytes.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(26);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int GeometricToleranceIdsFieldNumber = 4;
    /// <summary>
    /// Uses the same packed layout for field 4 under tag 34.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_geometricToleranceIds_codec
        = pb::FieldCodec.ForFixed64(34);
    private readonly pbc::RepeatedField<ulong> geometricToleranceIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> GeometricToleranceIds {
      get { return geometricToleranceIds_; }
    }

    public const int SizeToleranceIdsFieldNumber = 5;
    /// <summary>
    /// Uses the same packed layout for field 5 under tag 42.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_sizeToleranceIds_codec
        = pb::FieldCodec.ForFixed64(42);
    private readonly pbc::RepeatedField<ulong> sizeToleranceIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> SizeToleranceIds {
      get { return sizeToleranceIds_; }
    }

    public const int AdditionalInformationFieldNumber = 6;
    private global::Garrolor.FeatureCommunication.AdditionalInformation additionalInformation_;
    public global::Garrolor.FeatureCommunication.AdditionalInformation AdditionalInformation {
      get { return additionalInformation_; }
      set {
        additionalInformation_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Log);
    }

    public bool Equals(Log other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Level != other.Level) return false;
      if (Code != other.Code) return false;
      // Order matters: the same ids in a different order make two logs unequal.
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if(!geometricToleranceIds_.Equals(other.geometricToleranceIds_)) return false;
      if(!sizeToleranceIds_.Equals(other.sizeToleranceIds_)) return false;
      if (!object.Equals(AdditionalInformation, other.AdditionalInformation)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Unspecified is skipped so that an unset level and an explicit Unspecified hash alike,
      // matching Equals.
      if (Level != global::Garrolor.FeatureCommunication.LogLevel.Unspecified) hash ^= Level.GetHashCode();
      if (Code != global::Garrolor.FeatureCommunication.LogCode.Unspecified) hash ^= Code.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      hash ^= geometricToleranceIds_.GetHashCode();
      hash ^= sizeToleranceIds_.GetHashCode();
      if (additionalInformation_ != null) hash ^= AdditionalInformation.GetHashCode();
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
      if (Level != global::Garrolor.FeatureCommunication.LogLevel.Unspecified) {
        // Tag 8 is field 1 as a varint, and WriteEnum writes the enum's numeric value.
        output.WriteRawTag(8);
        output.WriteEnum((int) Level);
      }
      if (Code != global::Garrolor.FeatureCommunication.LogCode.Unspecified) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Code);
      }
      // Empty lists write nothing, and the lists go out in field order 3, 4, 5.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      geometricToleranceIds_.WriteTo(ref output, _repeated_geometricToleranceIds_codec);
      sizeToleranceIds_.WriteTo(ref output, _repeated_sizeToleranceIds_codec);
      if (additionalInformation_ != null) {
        // Tag 50 is field 6 with wire type 2 (length-delimited).
        output.WriteRawTag(50);
        output.WriteMessage(AdditionalInformation);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Level != global::Garrolor.FeatureCommunication.LogLevel.Unspecified) {
        // One tag byte plus the varint size of the enum's numeric value.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Level);
      }
      if (Code != global::Garrolor.FeatureCommunication.LogCode.Unspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Code);
      }
      // The list sizes use the same codecs as WriteTo, so packed length prefixes are counted the
      // same way.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      size += geometricToleranceIds_.CalculateSize(_repeated_geometricToleranceIds_codec);
      size += sizeToleranceIds_.CalculateSize(_repeated_sizeToleranceIds_codec);
      if (additionalInformation_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdditionalInformation);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Log other) {
      if (other == null) {
        return;
      }
      // For example, merging an entry whose Level is Unspecified leaves this Level unchanged.
      if (other.Level != global::Garrolor.FeatureCommunication.LogLevel.Unspecified) {
        Level = other.Level;
      }
      if (other.Code != global::Garrolor.FeatureCommunication.LogCode.Unspecified) {
        Code = other.Code;
      }
      // Ids are appended after the existing ones, and duplicates are kept.
      featureIds_.Add(other.featureIds_);
      geometricToleranceIds_.Add(other.geometricToleranceIds_);
      sizeToleranceIds_.Add(other.sizeToleranceIds_);
      if (other.additionalInformation_ != null) {
        if (additionalInformation_ == null) {
          // A new AdditionalInformation is created only when this side has none, so existing
          // content is merged into.
          AdditionalInformation = new global::Garrolor.FeatureCommunication.AdditionalInformation();
        }
        AdditionalInformation.MergeFrom(other.AdditionalInformation);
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
          case 8: {
            // The cast keeps any number read, including ones LogLevel does not name. Such an
            // undefined value is held in Level and written back unchanged.
            Level = (global::Garrolor.FeatureCommunication.LogLevel) input.ReadEnum();
            break;
          }
          case 16: {
            // Like Level, Code keeps unnamed numeric values as they were read.
            Code = (global::Garrolor.FeatureCommunication.LogCode) input.ReadEnum();
            break;
          }
          // 26 is the packed form (wire type 2) and 25 the one-id-per-tag fixed64 form (wire type
          // 1). AddEntriesFrom accepts both and appends either way.
          case 26:
          case 25: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 34:
          // Field 4 accepts the packed tag 34 and the single-value tag 33.
          case 33: {
            geometricToleranceIds_.AddEntriesFrom(ref input, _repeated_geometricToleranceIds_codec);
            break;
          }
          case 42:
          // Field 5 accepts the packed tag 42 and the single-value tag 41.
          case 41: {
            sizeToleranceIds_.AddEntriesFrom(ref input, _repeated_sizeToleranceIds_codec);
            break;
          }
          case 50: {
            // A repeated tag 50 merges into the same AdditionalInformation instead of replacing
            // it.
            if (additionalInformation_ == null) {
              AdditionalInformation = new global::Garrolor.FeatureCommunication.AdditionalInformation();
            }
            input.ReadMessage(AdditionalInformation);
            break;
          }
        }
      }
    }

  }

}
