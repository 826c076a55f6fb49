/*
 * Holds a 64-bit id, a list of 64-bit ids, two doubles, a MathType value, a 64-bit index and an
 * optional Vector3, and converts them to and from the Protocol Buffers binary wire format. Bytes
 * come in through Parser or MergeFrom(CodedInputStream), which both end in InternalMergeFrom. They
 * go out through WriteTo, which reaches InternalWriteTo. CalculateSize has to count the same bytes
 * InternalWriteTo emits, since an enclosing message writes that count as a length prefix. Fields
 * at their default value are neither written nor counted. Tags that are not recognised are kept in
 * _unknownFields and written back after the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DistanceTolerance : pb::IMessage<DistanceTolerance>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory builds an empty instance for each parse, and the parse then fills it through
    /// InternalMergeFrom, so parsing never shares state between results.
    /// </summary>
    private static readonly pb::MessageParser<DistanceTolerance> _parser = new pb::MessageParser<DistanceTolerance>(() => new DistanceTolerance());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; when set, its bytes are
    /// re-emitted last by InternalWriteTo and also count in Equals, GetHashCode and CalculateSize.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DistanceTolerance> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Reflection metadata is taken by position from the shared file descriptor, so this index
      // binds the class to one message entry in that descriptor.
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DistanceTolerance() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Scalars are copied by value, but the id list and the Vector3 are cloned. Without that,
    /// editing the copy's FeatureIds or direction would also change the source.
    /// </summary>
    public DistanceTolerance(DistanceTolerance other) : this() {
      distanceToleranceId_ = other.distanceToleranceId_;
      featureIds_ = other.featureIds_.Clone();
      upperTolerance_ = other.upperTolerance_;
      lowerTolerance_ = other.lowerTolerance_;
      featureMathType_ = other.featureMathType_;
      originFeatureIndex_ = other.originFeatureIndex_;
      distanceDirectionInReportCoordinates_ = other.distanceDirectionInReportCoordinates_ != null ? other.distanceDirectionInReportCoordinates_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DistanceTolerance Clone() {
      return new DistanceTolerance(this);
    }

    public const int DistanceToleranceIdFieldNumber = 1;
    private ulong distanceToleranceId_;
    public ulong DistanceToleranceId {
      get { return distanceToleranceId_; }
      set {
        distanceToleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2, a length-delimited block, so the ids are written packed: eight
    /// bytes each behind one tag and one length. The parser also accepts the unpacked tag 17.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// The list is readonly and exposed without a setter. Callers add to and clear it in place, and
    /// it is never null.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int UpperToleranceFieldNumber = 3;
    private double upperTolerance_;
    public double UpperTolerance {
      get { return upperTolerance_; }
      set {
        upperTolerance_ = value;
      }
    }

    public const int LowerToleranceFieldNumber = 4;
    private double lowerTolerance_;
    public double LowerTolerance {
      get { return lowerTolerance_; }
      set {
        lowerTolerance_ = value;
      }
    }

    public const int FeatureMathTypeFieldNumber = 5;
    private global::Garrolor.GDT.Basics.MathType featureMathType_ = global::Garrolor.GDT.Basics.MathType.Default;
    public global::Garrolor.GDT.Basics.MathType FeatureMathType {
      get { return featureMathType_; }
      set {
        featureMathType_ = value;
      }
    }

    public const int OriginFeatureIndexFieldNumber = 6;
    private ulong originFeatureIndex_;
    public ulong OriginFeatureIndex {
      get { return originFeatureIndex_; }
      set {
        originFeatureIndex_ = value;
      }
    }

    public const int DistanceDirectionInReportCoordinatesFieldNumber = 7;
    private global::Garrolor.FeatureCommunication.Vector3 distanceDirectionInReportCoordinates_;
    public global::Garrolor.FeatureCommunication.Vector3 DistanceDirectionInReportCoordinates {
      get { return distanceDirectionInReportCoordinates_; }
      set {
        distanceDirectionInReportCoordinates_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DistanceTolerance);
    }

    /// <summary>
    /// Compares every field plus unknown fields. The doubles go through a bitwise comparer, so two
    /// NaNs with identical bits count as equal, while 0.0 and -0.0 count as different. The list
    /// compares element by element in order.
    /// </summary>
    public bool Equals(DistanceTolerance other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DistanceToleranceId != other.DistanceToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperTolerance, other.UpperTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerTolerance, other.LowerTolerance)) return false;
      if (FeatureMathType != other.FeatureMathType) return false;
      if (OriginFeatureIndex != other.OriginFeatureIndex) return false;
      if (!object.Equals(DistanceDirectionInReportCoordinates, other.DistanceDirectionInReportCoordinates)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Default-valued scalars and a null vector are skipped rather than mixed in, which still
      // agrees with Equals because equal messages skip the same fields.
      if (DistanceToleranceId != 0UL) hash ^= DistanceToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (UpperTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperTolerance);
      if (LowerTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerTolerance);
      if (FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) hash ^= FeatureMathType.GetHashCode();
      if (OriginFeatureIndex != 0UL) hash ^= OriginFeatureIndex.GetHashCode();
      if (distanceDirectionInReportCoordinates_ != null) hash ^= DistanceDirectionInReportCoordinates.GetHashCode();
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
      // Each scalar is written only when it differs from its default. The one-byte tag is (field
      // << 3) | wire type: here 9 = (1 << 3) | 1 for a fixed 8-byte value. Because -0.0 != 0D is
      // false, a negative-zero tolerance is not written and reads back as +0.0.
      if (DistanceToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(DistanceToleranceId);
      }
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (UpperTolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(UpperTolerance);
      }
      if (LowerTolerance != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(LowerTolerance);
      }
      // Tag 40 is (5 << 3) | 0, a varint, so the enum costs a variable number of bytes, unlike the
      // fixed 8-byte fields.
      if (FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) {
        output.WriteRawTag(40);
        output.WriteEnum((int) FeatureMathType);
      }
      if (OriginFeatureIndex != 0UL) {
        output.WriteRawTag(49);
        output.WriteFixed64(OriginFeatureIndex);
      }
      if (distanceDirectionInReportCoordinates_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(DistanceDirectionInReportCoordinates);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (DistanceToleranceId != 0UL) {
        // One tag byte plus eight data bytes. The same 1 + 8 applies to both doubles and
        // OriginFeatureIndex.
        size += 1 + 8;
      }
      // An empty list adds nothing. For three ids the packed block is 1 tag byte + 1 length byte +
      // 24 data bytes = 26.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (UpperTolerance != 0D) {
        size += 1 + 8;
      }
      if (LowerTolerance != 0D) {
        size += 1 + 8;
      }
      if (FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FeatureMathType);
      }
      if (OriginFeatureIndex != 0UL) {
        size += 1 + 8;
      }
      if (distanceDirectionInReportCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DistanceDirectionInReportCoordinates);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(DistanceTolerance other) {
      if (other == null) {
        return;
      }
      // Scalars from other replace ours only when other's value is non-default, so merging can
      // never reset a field back to zero.
      if (other.DistanceToleranceId != 0UL) {
        DistanceToleranceId = other.DistanceToleranceId;
      }
      // The ids are appended, not replaced. Merging a message with ids {1, 2} into one holding {3}
      // gives {3, 1, 2}.
      featureIds_.Add(other.featureIds_);
      if (other.UpperTolerance != 0D) {
        UpperTolerance = other.UpperTolerance;
      }
      if (other.LowerTolerance != 0D) {
        LowerTolerance = other.LowerTolerance;
      }
      if (other.FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) {
        FeatureMathType = other.FeatureMathType;
      }
      if (other.OriginFeatureIndex != 0UL) {
        OriginFeatureIndex = other.OriginFeatureIndex;
      }
      // A missing vector is created empty and then merged into, so components that other leaves at
      // default keep their existing values.
      if (other.distanceDirectionInReportCoordinates_ != null) {
        if (distanceDirectionInReportCoordinates_ == null) {
          DistanceDirectionInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
        }
        DistanceDirectionInReportCoordinates.MergeFrom(other.DistanceDirectionInReportCoordinates);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Unlike
      // MergeFrom(DistanceTolerance), a value read here overwrites the field even when it is zero.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than skipped, so they survive a parse and
            // re-serialise round trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            DistanceToleranceId = input.ReadFixed64();
            break;
          }
          // Tag 18 carries a packed block, and tag 17, (2 << 3) | 1, carries a single unpacked id.
          // Either way the ids are appended.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            UpperTolerance = input.ReadDouble();
            break;
          }
          case 33: {
            LowerTolerance = input.ReadDouble();
            break;
          }
          case 40: {
            // The number is cast without a range check, so values outside the MathType members are
            // kept as-is and written back unchanged.
            FeatureMathType = (global::Garrolor.GDT.Basics.MathType) input.ReadEnum();
            break;
          }
          case 49: {
            OriginFeatureIndex = input.ReadFixed64();
            break;
          }
          case 58: {
            // If the vector appears more than once in the input, later occurrences merge into the
            // same instance instead of replacing it.
            if (distanceDirectionInReportCoordinates_ == null) {
              DistanceDirectionInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(DistanceDirectionInReportCoordinates);
            break;
          }
        }
      }
    }

  }

}
