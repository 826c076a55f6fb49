/*
 * Holds the result for a whole feature as a Protocol Buffers message. It has the same pass flag,
 * value and effective tolerance as the element result, plus a nested transformation, three shapes,
 * an invariant, a position summary, the enum, three ids, and a repeated list of
 * GeometricToleranceFeatureElementResult messages. Reading runs through InternalMergeFrom, which
 * routes each tag to its field and hands each element-result entry to that type's parser through
 * the repeated-field codec. Writing runs through InternalWriteTo, and CalculateSize must produce
 * the same byte count for a parent's length prefix. Default scalars, null nested messages and an
 * empty list are left off the wire, and unrecognized fields are kept and written back. Similar
 * fields have different numbers here than in the element result, so tags cannot be carried over
 * between the two types.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class GeometricToleranceFeatureResult : pb::IMessage<GeometricToleranceFeatureResult>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<GeometricToleranceFeatureResult> _parser = new pb::MessageParser<GeometricToleranceFeatureResult>(() => new GeometricToleranceFeatureResult());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<GeometricToleranceFeatureResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 28 in the descriptor's message list; this must stay aligned with that list's order.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[28]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public GeometricToleranceFeatureResult() {
      OnConstruction();
    }

    partial void OnConstruction();

    public GeometricToleranceFeatureResult(GeometricToleranceFeatureResult other) : this() {
      isInTolerance_ = other.isInTolerance_;
      value_ = other.value_;
      effectiveTolerance_ = other.effectiveTolerance_;
      // Nested messages are cloned, and a null source stays null. The element-result list gets its
      // own RepeatedField, so adding to or removing from one copy leaves the other alone.
      transformationFromMeasuredToNominal_ = other.transformationFromMeasuredToNominal_ != null ? other.transformationFromMeasuredToNominal_.Clone() : null;
      toleranceZoneManifold_ = other.toleranceZoneManifold_ != null ? other.toleranceZoneManifold_.Clone() : null;
      toleranceZoneCenter_ = other.toleranceZoneCenter_ != null ? other.toleranceZoneCenter_.Clone() : null;
      associatedFeatureShape_ = other.associatedFeatureShape_ != null ? other.associatedFeatureShape_.Clone() : null;
      featureElementResults_ = other.featureElementResults_.Clone();
      datumReferenceFrameInvariant_ = other.datumReferenceFrameInvariant_ != null ? other.datumReferenceFrameInvariant_.Clone() : null;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      statisticsId_ = other.statisticsId_;
      featureId_ = other.featureId_;
      toleranceId_ = other.toleranceId_;
      positionSummary_ = other.positionSummary_ != null ? other.positionSummary_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public GeometricToleranceFeatureResult Clone() {
      return new GeometricToleranceFeatureResult(this);
    }

    public const int IsInToleranceFieldNumber = 1;
    private bool isInTolerance_;
    public bool IsInTolerance {
      get { return isInTolerance_; }
      set {
        isInTolerance_ = value;
      }
    }

    public const int ValueFieldNumber = 2;
    private double value_;
    public double Value {
      get { return value_; }
      set {
        value_ = value;
      }
    }

    public const int EffectiveToleranceFieldNumber = 3;
    private double effectiveTolerance_;
    public double EffectiveTolerance {
      get { return effectiveTolerance_; }
      set {
        effectiveTolerance_ = value;
      }
    }

    public const int TransformationFromMeasuredToNominalFieldNumber = 4;
    private global::Garrolor.FeatureCommunication.Transformation transformationFromMeasuredToNominal_;
    public global::Garrolor.FeatureCommunication.Transformation TransformationFromMeasuredToNominal {
      get { return transformationFromMeasuredToNominal_; }
      set {
        transformationFromMeasuredToNominal_ = value;
      }
    }

    public const int ToleranceZoneManifoldFieldNumber = 5;
    private global::Garrolor.FeatureCommunication.Shape toleranceZoneManifold_;
    public global::Garrolor.FeatureCommunication.Shape ToleranceZoneManifold {
      get { return toleranceZoneManifold_; }
      set {
        toleranceZoneManifold_ = value;
      }
    }

    public const int ToleranceZoneCenterFieldNumber = 6;
    private global::Garrolor.FeatureCommunication.Shape toleranceZoneCenter_;
    public global::Garrolor.FeatureCommunication.Shape ToleranceZoneCenter {
      get { return toleranceZoneCenter_; }
      set {
        toleranceZoneCenter_ = value;
      }
    }

    public const int AssociatedFeatureShapeFieldNumber = 7;
    private global::Garrolor.FeatureCommunication.Shape associatedFeatureShape_;
    public global::Garrolor.FeatureCommunication.Shape AssociatedFeatureShape {
      get { return associatedFeatureShape_; }
      set {
        associatedFeatureShape_ = value;
      }
    }

    public const int FeatureElementResultsFieldNumber = 8;
    /// <summary>
    /// Tag 66 is field 8 with wire type 2. Each element result is written as its own tag, length
    /// and body, and reading builds new entries with GeometricToleranceFeatureElementResult.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureElementResult> _repeated_featureElementResults_codec
        = pb::FieldCodec.ForMessage(66, global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureElementResult.Parser);
    /// <summary>
    /// The list is readonly and created together with the instance, so it is never null. Callers
    /// change it in place through FeatureElementResults, which has no setter.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureElementResult> featureElementResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureElementResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureElementResult> FeatureElementResults {
      get { return featureElementResults_; }
    }

    public const int DatumReferenceFrameInvariantFieldNumber = 9;
    private global::Garrolor.FeatureCommunication.Invariant datumReferenceFrameInvariant_;
    public global::Garrolor.FeatureCommunication.Invariant DatumReferenceFrameInvariant {
      get { return datumReferenceFrameInvariant_; }
      set {
        datumReferenceFrameInvariant_ = value;
      }
    }

    public const int ToleranceZoneMathTypeFieldNumber = 10;
    /// <summary>
    /// MathType.Default counts as unset and is skipped when writing.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.MathType toleranceZoneMathType_ = global::Garrolor.GDT.ISOGPS.MathType.Default;
    public global::Garrolor.GDT.ISOGPS.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    public const int StatisticsIdFieldNumber = 11;
    private ulong statisticsId_;
    public ulong StatisticsId {
      get { return statisticsId_; }
      set {
        statisticsId_ = value;
      }
    }

    public const int FeatureIdFieldNumber = 12;
    private ulong featureId_;
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    public const int ToleranceIdFieldNumber = 13;
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int PositionSummaryFieldNumber = 14;
    private global::Garrolor.FeatureCommunication.PositionSummary positionSummary_;
    public global::Garrolor.FeatureCommunication.PositionSummary PositionSummary {
      get { return positionSummary_; }
      set {
        positionSummary_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as GeometricToleranceFeatureResult);
    }

    /// <summary>
    /// Compares every field and the unknown fields. The element list is compared element by element
    /// in order, so the same results in a different order are not equal.
    /// </summary>
    public bool Equals(GeometricToleranceFeatureResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IsInTolerance != other.IsInTolerance) return false;
      // The bitwise comparison makes NaN equal to NaN and tells 0.0 apart from -0.0.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Value, other.Value)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(EffectiveTolerance, other.EffectiveTolerance)) return false;
      if (!object.Equals(TransformationFromMeasuredToNominal, other.TransformationFromMeasuredToNominal)) return false;
      if (!object.Equals(ToleranceZoneManifold, other.ToleranceZoneManifold)) return false;
      if (!object.Equals(ToleranceZoneCenter, other.ToleranceZoneCenter)) return false;
      if (!object.Equals(AssociatedFeatureShape, other.AssociatedFeatureShape)) return false;
      if(!featureElementResults_.Equals(other.featureElementResults_)) return false;
      if (!object.Equals(DatumReferenceFrameInvariant, other.DatumReferenceFrameInvariant)) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      if (StatisticsId != other.StatisticsId) return false;
      if (FeatureId != other.FeatureId) return false;
      if (ToleranceId != other.ToleranceId) return false;
      if (!object.Equals(PositionSummary, other.PositionSummary)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      if (Value != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Value);
      if (EffectiveTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(EffectiveTolerance);
      if (transformationFromMeasuredToNominal_ != null) hash ^= TransformationFromMeasuredToNominal.GetHashCode();
      if (toleranceZoneManifold_ != null) hash ^= ToleranceZoneManifold.GetHashCode();
      if (toleranceZoneCenter_ != null) hash ^= ToleranceZoneCenter.GetHashCode();
      if (associatedFeatureShape_ != null) hash ^= AssociatedFeatureShape.GetHashCode();
      // The list's hash is always mixed in. An empty list hashes the same in both instances, so
      // Equal instances still hash alike.
      hash ^= featureElementResults_.GetHashCode();
      if (datumReferenceFrameInvariant_ != null) hash ^= DatumReferenceFrameInvariant.GetHashCode();
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) hash ^= ToleranceZoneMathType.GetHashCode();
      if (StatisticsId != 0UL) hash ^= StatisticsId.GetHashCode();
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      if (positionSummary_ != null) hash ^= PositionSummary.GetHashCode();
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
    /// Tags are (field &lt;&lt; 3) | wire type. Tag 8 is field 1 as a varint, 17 and 25 are fields
    /// 2 and 3 as fixed 64-bit values, and 34 through 58 are the length-delimited nested messages
    /// in fields 4 to 7.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (IsInTolerance != false) {
        output.WriteRawTag(8);
        output.WriteBool(IsInTolerance);
      }
      if (Value != 0D) {
        output.WriteRawTag(17);
        output.WriteDouble(Value);
      }
      if (EffectiveTolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(EffectiveTolerance);
      }
      // The transformation is field 4 here, tag 34, while in
      // GeometricToleranceFeatureElementResult it is field 11, tag 90.
      if (transformationFromMeasuredToNominal_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(TransformationFromMeasuredToNominal);
      }
      if (toleranceZoneManifold_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(ToleranceZoneManifold);
      }
      if (toleranceZoneCenter_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ToleranceZoneCenter);
      }
      if (associatedFeatureShape_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(AssociatedFeatureShape);
      }
      // Writes one tag-66 entry per element, in list order; an empty list writes nothing.
      featureElementResults_.WriteTo(ref output, _repeated_featureElementResults_codec);
      if (datumReferenceFrameInvariant_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(DatumReferenceFrameInvariant);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        // Tag 80 is field 10 as a varint.
        output.WriteRawTag(80);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (StatisticsId != 0UL) {
        // Tags 89, 97 and 105 are fields 11, 12 and 13 as fixed 64-bit values, 8 bytes each.
        output.WriteRawTag(89);
        output.WriteFixed64(StatisticsId);
      }
      if (FeatureId != 0UL) {
        output.WriteRawTag(97);
        output.WriteFixed64(FeatureId);
      }
      if (ToleranceId != 0UL) {
        output.WriteRawTag(105);
        output.WriteFixed64(ToleranceId);
      }
      if (positionSummary_ != null) {
        // Tag 114 is field 14, length-delimited. (14 << 3) | 2 = 114 still fits in one byte, which
        // is why CalculateSize counts a single tag byte for it.
        output.WriteRawTag(114);
        output.WriteMessage(PositionSummary);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must mirror InternalWriteTo exactly, because the result becomes this message's length prefix
    /// when it is nested in another.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (IsInTolerance != false) {
        size += 1 + 1;
      }
      if (Value != 0D) {
        size += 1 + 8;
      }
      if (EffectiveTolerance != 0D) {
        size += 1 + 8;
      }
      if (transformationFromMeasuredToNominal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransformationFromMeasuredToNominal);
      }
      if (toleranceZoneManifold_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ToleranceZoneManifold);
      }
      if (toleranceZoneCenter_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ToleranceZoneCenter);
      }
      if (associatedFeatureShape_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AssociatedFeatureShape);
      }
      // For each element, adds one tag byte, its length varint and that element's own size.
      size += featureElementResults_.CalculateSize(_repeated_featureElementResults_codec);
      if (datumReferenceFrameInvariant_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DatumReferenceFrameInvariant);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      // Fixed 64-bit ids always take 8 bytes, unlike varints, whose size depends on the value.
      if (StatisticsId != 0UL) {
        size += 1 + 8;
      }
      if (FeatureId != 0UL) {
        size += 1 + 8;
      }
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (positionSummary_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PositionSummary);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges other into this instance. Non-default scalars overwrite, nested messages merge
    /// recursively into an existing or a new instance, and element results are appended after the
    /// ones already here rather than matched by feature or id.
    /// </summary>
    public void MergeFrom(GeometricToleranceFeatureResult other) {
      if (other == null) {
        return;
      }
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      if (other.Value != 0D) {
        Value = other.Value;
      }
      if (other.EffectiveTolerance != 0D) {
        EffectiveTolerance = other.EffectiveTolerance;
      }
      if (other.transformationFromMeasuredToNominal_ != null) {
        if (transformationFromMeasuredToNominal_ == null) {
          TransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
        }
        TransformationFromMeasuredToNominal.MergeFrom(other.TransformationFromMeasuredToNominal);
      }
      if (other.toleranceZoneManifold_ != null) {
        if (toleranceZoneManifold_ == null) {
          ToleranceZoneManifold = new global::Garrolor.FeatureCommunication.Shape();
        }
        ToleranceZoneManifold.MergeFrom(other.ToleranceZoneManifold);
      }
      if (other.toleranceZoneCenter_ != null) {
        if (toleranceZoneCenter_ == null) {
          ToleranceZoneCenter = new global::Garrolor.FeatureCommunication.Shape();
        }
        ToleranceZoneCenter.MergeFrom(other.ToleranceZoneCenter);
      }
      if (other.associatedFeatureShape_ != null) {
        if (associatedFeatureShape_ == null) {
          AssociatedFeatureShape = new global::Garrolor.FeatureCommunication.Shape();
        }
        AssociatedFeatureShape.MergeFrom(other.AssociatedFeatureShape);
      }
      // Appends other's elements: merging a result with 2 elements into one with 3 gives 5.
      featureElementResults_.Add(other.featureElementResults_);
      if (other.datumReferenceFrameInvariant_ != null) {
        if (datumReferenceFrameInvariant_ == null) {
          DatumReferenceFrameInvariant = new global::Garrolor.FeatureCommunication.Invariant();
        }
        DatumReferenceFrameInvariant.MergeFrom(other.DatumReferenceFrameInvariant);
      }
      if (other.ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      if (other.StatisticsId != 0UL) {
        StatisticsId = other.StatisticsId;
      }
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      if (other.positionSummary_ != null) {
        // When this side has no position summary, an empty one is created first and then filled
        // from other's values.
        if (positionSummary_ == null) {
          PositionSummary = new global::Garrolor.FeatureCommunication.PositionSummary();
        }
        PositionSummary.MergeFrom(other.PositionSummary);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Loops until ReadTag returns 0. A scalar field seen twice keeps its last value, a nested
    /// message seen twice is merged, and each tag 66 adds one more element result.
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
            // Unmatched tags go to the unknown field set, for example field 8 sent with a wire
            // type other than length-delimited.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 17: {
            Value = input.ReadDouble();
            break;
          }
          case 25: {
            EffectiveTolerance = input.ReadDouble();
            break;
          }
          case 34: {
            // An existing transformation is reused, so a second occurrence of field 4 merges into
            // it.
            if (transformationFromMeasuredToNominal_ == null) {
              TransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(TransformationFromMeasuredToNominal);
            break;
          }
          case 42: {
            if (toleranceZoneManifold_ == null) {
              ToleranceZoneManifold = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(ToleranceZoneManifold);
            break;
          }
          case 50: {
            if (toleranceZoneCenter_ == null) {
              ToleranceZoneCenter = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(ToleranceZoneCenter);
            break;
          }
          case 58: {
            if (associatedFeatureShape_ == null) {
              AssociatedFeatureShape = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(AssociatedFeatureShape);
            break;
          }
          case 66: {
            // Reads one length-delimited element, parses it with the codec's parser and appends it
            // to the list.
            featureElementResults_.AddEntriesFrom(ref input, _repeated_featureElementResults_codec);
            break;
          }
          case 74: {
            if (datumReferenceFrameInvariant_ == null) {
              DatumReferenceFrameInvariant = new global::Garrolor.FeatureCommunication.Invariant();
            }
            input.ReadMessage(DatumReferenceFrameInvariant);
            break;
          }
          case 80: {
            // Cast without validation, so unknown enum numbers are kept as raw values.
            ToleranceZoneMathType = (global::Garrolor.GDT.ISOGPS.MathType) input.ReadEnum();
            break;
          }
          case 89: {
            StatisticsId = input.ReadFixed64();
            break;
          }
          case 97: {
            FeatureId = input.ReadFixed64();
            break;
          }
          case 105: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 114: {
            // Reused when already present, so repeated field-14 entries in the input merge into
            // one summary.
            if (positionSummary_ == null) {
              PositionSummary = new global::Garrolor.FeatureCommunication.PositionSummary();
            }
            input.ReadMessage(PositionSummary);
            break;
          }
        }
      }
    }

  }

}
