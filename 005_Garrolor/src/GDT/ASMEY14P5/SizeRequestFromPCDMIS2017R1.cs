/*
 * Carries a size request as a protocol buffers message: a ulong request id, one nested
 * SizeTolerance and a list of Feature messages. Callers fill it through the properties or
 * MergeFrom. InternalWriteTo serialises it in field-number order, CalculateSize predicts that
 * output's length, and InternalMergeFrom rebuilds an instance from bytes. The result message in
 * this namespace embeds one of these as its Request field.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SizeRequestFromPCDMIS2017R1 : pb::IMessage<SizeRequestFromPCDMIS2017R1>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Parser whose factory creates the empty instance that parsing fills.
    /// </summary>
    private static readonly pb::MessageParser<SizeRequestFromPCDMIS2017R1> _parser = new pb::MessageParser<SizeRequestFromPCDMIS2017R1>(() => new SizeRequestFromPCDMIS2017R1());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<SizeRequestFromPCDMIS2017R1> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[33]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SizeRequestFromPCDMIS2017R1() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copy constructor behind Clone. The nested tolerance is cloned when present and stays null
    /// otherwise, and the feature list gets its own Clone.
    /// </summary>
    public SizeRequestFromPCDMIS2017R1(SizeRequestFromPCDMIS2017R1 other) : this() {
      sizeRequestId_ = other.sizeRequestId_;
      sizeTolerance_ = other.sizeTolerance_ != null ? other.sizeTolerance_.Clone() : null;
      features_ = other.features_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public SizeRequestFromPCDMIS2017R1 Clone() {
      return new SizeRequestFromPCDMIS2017R1(this);
    }

    public const int SizeRequestIdFieldNumber = 1;
    private ulong sizeRequestId_;
    public ulong SizeRequestId {
      get { return sizeRequestId_; }
      set {
        sizeRequestId_ = value;
      }
    }

    public const int SizeToleranceFieldNumber = 2;
    /// <summary>
    /// Null until assigned or read from the wire; null means absent, so the field is neither
    /// written nor hashed.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.SizeTolerance sizeTolerance_;
    public global::Garrolor.GDT.ASMEY14P5.SizeTolerance SizeTolerance {
      get { return sizeTolerance_; }
      set {
        sizeTolerance_ = value;
      }
    }

    public const int FeaturesFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3, length-delimited: each Feature is framed separately with its own tag and
    /// length.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Feature> _repeated_features_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.FeatureCommunication.Feature.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> features_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> Features {
      get { return features_; }
    }

    public override bool Equals(object other) {
      return Equals(other as SizeRequestFromPCDMIS2017R1);
    }

    /// <summary>
    /// The tolerance is compared through object.Equals, so two nulls match. The feature lists are
    /// compared element by element, and the unknown fields last.
    /// </summary>
    public bool Equals(SizeRequestFromPCDMIS2017R1 other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SizeRequestId != other.SizeRequestId) return false;
      if (!object.Equals(SizeTolerance, other.SizeTolerance)) return false;
      if(!features_.Equals(other.features_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // Starts at 1 and XORs in the id only when non-zero and the tolerance only when present; the
      // feature list always contributes.
      int hash = 1;
      if (SizeRequestId != 0UL) hash ^= SizeRequestId.GetHashCode();
      if (sizeTolerance_ != null) hash ^= SizeTolerance.GetHashCode();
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

    /// <summary>
    /// Tag 9 writes the id as eight fixed bytes when it is non-zero. Tag 18 writes the tolerance,
    /// length-prefixed, whenever an instance exists.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (SizeRequestId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(SizeRequestId);
      }
      if (sizeTolerance_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(SizeTolerance);
      }
      features_.WriteTo(ref output, _repeated_features_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo: a non-zero id costs 1 + 8 bytes, and the tolerance costs 1 tag
    /// byte plus its length-prefixed size. A request with id 0, no tolerance and no features sizes
    /// to 0 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (SizeRequestId != 0UL) {
        size += 1 + 8;
      }
      if (sizeTolerance_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SizeTolerance);
      }
      size += features_.CalculateSize(_repeated_features_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null source is ignored and a non-zero id overwrites. A source tolerance is merged into
    /// this one's, which is created empty first when missing, and the features are appended.
    /// </summary>
    public void MergeFrom(SizeRequestFromPCDMIS2017R1 other) {
      if (other == null) {
        return;
      }
      if (other.SizeRequestId != 0UL) {
        SizeRequestId = other.SizeRequestId;
      }
      if (other.sizeTolerance_ != null) {
        if (sizeTolerance_ == null) {
          SizeTolerance = new global::Garrolor.GDT.ASMEY14P5.SizeTolerance();
        }
        SizeTolerance.MergeFrom(other.SizeTolerance);
      }
      features_.Add(other.features_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads until ReadTag returns 0. A second tag 18 merges into the existing tolerance instead of
    /// replacing it, each tag 26 appends one Feature, and unmatched tags go to _unknownFields.
    /// </summary>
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
            SizeRequestId = input.ReadFixed64();
            break;
          }
          case 18: {
            if (sizeTolerance_ == null) {
              SizeTolerance = new global::Garrolor.GDT.ASMEY14P5.SizeTolerance();
            }
            input.ReadMessage(SizeTolerance);
            break;
          }
          case 26: {
            features_.AddEntriesFrom(ref input, _repeated_features_codec);
            break;
          }
        }
      }
    }

  }

}
