/*
 * Records the outcome of checking one feature element against a geometric tolerance, as a protocol
 * buffer message. It holds a pass flag, a measured value and an effective tolerance, three Shape
 * messages, two MathType values, three fixed 64-bit ids and a Transformation. Writing and sizing
 * take the fields in number order from 1 to 12 and skip each one at its default (false, 0.0, 0,
 * Default or null), so a freshly built instance writes zero bytes. MergeFrom and the parse loop
 * share one rule. A set scalar overwrites, a default one is ignored, and nested messages are
 * merged into an existing instance or a new one. No field is repeated, so nothing is ever
 * appended.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class GeometricToleranceFeatureElementResult : pb::IMessage<GeometricToleranceFeatureElementResult>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<GeometricToleranceFeatureElementResult> _parser = new pb::MessageParser<GeometricToleranceFeatureElementResult>(() => new GeometricToleranceFeatureElementResult());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<GeometricToleranceFeatureElementResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 24 selects this type among the reflection descriptor's message types.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[24]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public GeometricToleranceFeatureElementResult() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Nested Shape and Transformation messages are cloned when present, so the copy shares no
    /// mutable parts with other; the other fields are copied by value.
    /// </summary>
    public GeometricToleranceFeatureElementResult(GeometricToleranceFeatureElementResult other) : this() {
      isInTolerance_ = other.isInTolerance_;
      value_ = other.value_;
      effectiveTolerance_ = other.effectiveTolerance_;
      toleranceZoneManifold_ = other.toleranceZoneManifold_ != null ? other.toleranceZoneManifold_.Clone() : null;
      toleranceZoneCenter_ = other.toleranceZoneCenter_ != null ? other.toleranceZoneCenter_.Clone() : null;
      resolvedFeatureElementShape_ = other.resolvedFeatureElementShape_ != null ? other.resolvedFeatureElementShape_.Clone() : null;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      featureMathType_ = other.featureMathType_;
      featureElementResultStatisticsId_ = other.featureElementResultStatisticsId_;
      featureId_ = other.featureId_;
      toleranceId_ = other.toleranceId_;
      transformationFromMeasuredToNominal_ = other.transformationFromMeasuredToNominal_ != null ? other.transformationFromMeasuredToNominal_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public GeometricToleranceFeatureElementResult Clone() {
      return new GeometricToleranceFeatureElementResult(this);
    }

    /// <summary>
    /// The tags below are number * 8 + wire type: the bool and the enums use type 0, the doubles
    /// and fixed64 ids type 1, and the messages type 2.
    /// </summary>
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

    public const int ToleranceZoneManifoldFieldNumber = 4;
    private global::Garrolor.FeatureCommunication.Shape toleranceZoneManifold_;
    public global::Garrolor.FeatureCommunication.Shape ToleranceZoneManifold {
      get { return toleranceZoneManifold_; }
      set {
        toleranceZoneManifold_ = value;
      }
    }

    public const int ToleranceZoneCenterFieldNumber = 5;
    private global::Garrolor.FeatureCommunication.Shape toleranceZoneCenter_;
    public global::Garrolor.FeatureCommunication.Shape ToleranceZoneCenter {
      get { return toleranceZoneCenter_; }
      set {
        toleranceZoneCenter_ = value;
      }
    }

    public const int ResolvedFeatureElementShapeFieldNumber = 6;
    private global::Garrolor.FeatureCommunication.Shape resolvedFeatureElementShape_;
    public global::Garrolor.FeatureCommunication.Shape ResolvedFeatureElementShape {
      get { return resolvedFeatureElementShape_; }
      set {
        resolvedFeatureElementShape_ = value;
      }
    }

    public const int ToleranceZoneMathTypeFieldNumber = 7;
    /// <summary>
    /// MathType.Default acts as unset for both math type fields.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MathType toleranceZoneMathType_ = global::Garrolor.GDT.ASMEY14P5.MathType.Default;
    public global::Garrolor.GDT.ASMEY14P5.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    public const int FeatureMathTypeFieldNumber = 8;
    private global::Garrolor.GDT.ASMEY14P5.MathType featureMathType_ = global::Garrolor.GDT.ASMEY14P5.MathType.Default;
    public global::Garrolor.GDT.ASMEY14P5.MathType FeatureMathType {
      get { return featureMathType_; }
      set {
        featureMathType_ = value;
      }
    }

    public const int FeatureElementResultStatisticsIdFieldNumber = 9;
    private ulong featureElementResultStatisticsId_;
    public ulong FeatureElementResultStatisticsId {
      get { return featureElementResultStatisticsId_; }
      set {
        featureElementResultStatisticsId_ = value;
      }
    }

    public const int FeatureIdFieldNumber = 10;
    private ulong featureId_;
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    public const int ToleranceIdFieldNumber = 11;
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int TransformationFromMeasuredToNominalFieldNumber = 12;
    private global::Garrolor.FeatureCommunication.Transformation transformationFromMeasuredToNominal_;
    public global::Garrolor.FeatureCommunication.Transformation TransformationFromMeasuredToNominal {
      get { return transformationFromMeasuredToNominal_; }
      set {
        transformationFromMeasuredToNominal_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as GeometricToleranceFeatureElementResult);
    }

    /// <summary>
    /// Compares every field in number order and returns at the first difference; the Shape and
    /// Transformation fields use their own Equals, and null equals only null.
    /// </summary>
    public bool Equals(GeometricToleranceFeatureElementResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IsInTolerance != other.IsInTolerance) return false;
      // Bitwise double comparison: a NaN value equals another NaN, but 0.0 and -0.0 are not equal.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Value, other.Value)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(EffectiveTolerance, other.EffectiveTolerance)) return false;
      if (!object.Equals(ToleranceZoneManifold, other.ToleranceZoneManifold)) return false;
      if (!object.Equals(ToleranceZoneCenter, other.ToleranceZoneCenter)) return false;
      if (!object.Equals(ResolvedFeatureElementShape, other.ResolvedFeatureElementShape)) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      if (FeatureMathType != other.FeatureMathType) return false;
      if (FeatureElementResultStatisticsId != other.FeatureElementResultStatisticsId) return false;
      if (FeatureId != other.FeatureId) return false;
      if (ToleranceId != other.ToleranceId) return false;
      if (!object.Equals(TransformationFromMeasuredToNominal, other.TransformationFromMeasuredToNominal)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Each field contributes only when it is not at its default, so two default instances hash
      // alike; a false flag adds nothing.
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      if (Value != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Value);
      if (EffectiveTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(EffectiveTolerance);
      if (toleranceZoneManifold_ != null) hash ^= ToleranceZoneManifold.GetHashCode();
      if (toleranceZoneCenter_ != null) hash ^= ToleranceZoneCenter.GetHashCode();
      if (resolvedFeatureElementShape_ != null) hash ^= ResolvedFeatureElementShape.GetHashCode();
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) hash ^= ToleranceZoneMathType.GetHashCode();
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) hash ^= FeatureMathType.GetHashCode();
      if (FeatureElementResultStatisticsId != 0UL) hash ^= FeatureElementResultStatisticsId.GetHashCode();
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      if (transformationFromMeasuredToNominal_ != null) hash ^= TransformationFromMeasuredToNominal.GetHashCode();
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
      if (IsInTolerance != false) {
        // Tag 8 is field 1 as a varint, and true is written as a single byte.
        output.WriteRawTag(8);
        output.WriteBool(IsInTolerance);
      }
      // -0.0 == 0D holds, so a negative zero Value or EffectiveTolerance is skipped and reads back
      // as +0.0.
      if (Value != 0D) {
        // Tag 17 is field 2 as a fixed 8-byte double, and tag 25 below is field 3 in the same way.
        output.WriteRawTag(17);
        output.WriteDouble(Value);
      }
      if (EffectiveTolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(EffectiveTolerance);
      }
      if (toleranceZoneManifold_ != null) {
        // 34, 42 and 50 are fields 4, 5 and 6, each a length-prefixed Shape.
        output.WriteRawTag(34);
        output.WriteMessage(ToleranceZoneManifold);
      }
      if (toleranceZoneCenter_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(ToleranceZoneCenter);
      }
      if (resolvedFeatureElementShape_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ResolvedFeatureElementShape);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        // 56 and 64 are fields 7 and 8, each written as a varint of the enum's int value.
        output.WriteRawTag(56);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        output.WriteRawTag(64);
        output.WriteEnum((int) FeatureMathType);
      }
      if (FeatureElementResultStatisticsId != 0UL) {
        // 73, 81 and 89 are fields 9, 10 and 11 with wire type 1, so each id takes exactly 8
        // bytes.
        output.WriteRawTag(73);
        output.WriteFixed64(FeatureElementResultStatisticsId);
      }
      if (FeatureId != 0UL) {
        output.WriteRawTag(81);
        output.WriteFixed64(FeatureId);
      }
      if (ToleranceId != 0UL) {
        output.WriteRawTag(89);
        output.WriteFixed64(ToleranceId);
      }
      if (transformationFromMeasuredToNominal_ != null) {
        // 98 is field 12, length-delimited; since 98 is below 128, the tag still takes one byte.
        output.WriteRawTag(98);
        output.WriteMessage(TransformationFromMeasuredToNominal);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must equal the byte count InternalWriteTo produces. For example, a passing result with Value
    /// 0.02 and FeatureId 7, everything else at its default, gives 2 + 9 + 9 = 20 bytes.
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
      if (toleranceZoneManifold_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ToleranceZoneManifold);
      }
      if (toleranceZoneCenter_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ToleranceZoneCenter);
      }
      if (resolvedFeatureElementShape_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResolvedFeatureElementShape);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FeatureMathType);
      }
      if (FeatureElementResultStatisticsId != 0UL) {
        size += 1 + 8;
      }
      if (FeatureId != 0UL) {
        size += 1 + 8;
      }
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (transformationFromMeasuredToNominal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransformationFromMeasuredToNominal);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(GeometricToleranceFeatureElementResult other) {
      if (other == null) {
        return;
      }
      // A false flag in other cannot reset a true flag here, since false counts as unset.
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      if (other.Value != 0D) {
        Value = other.Value;
      }
      if (other.EffectiveTolerance != 0D) {
        EffectiveTolerance = other.EffectiveTolerance;
      }
      // Merges field by field into the existing Shape, so fields set only on this side survive.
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
      if (other.resolvedFeatureElementShape_ != null) {
        if (resolvedFeatureElementShape_ == null) {
          ResolvedFeatureElementShape = new global::Garrolor.FeatureCommunication.Shape();
        }
        ResolvedFeatureElementShape.MergeFrom(other.ResolvedFeatureElementShape);
      }
      if (other.ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      if (other.FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        FeatureMathType = other.FeatureMathType;
      }
      if (other.FeatureElementResultStatisticsId != 0UL) {
        FeatureElementResultStatisticsId = other.FeatureElementResultStatisticsId;
      }
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // The Transformation follows the same rule: it is created if absent, then merged rather than
      // replaced.
      if (other.transformationFromMeasuredToNominal_ != null) {
        if (transformationFromMeasuredToNominal_ == null) {
          TransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
        }
        TransformationFromMeasuredToNominal.MergeFrom(other.TransformationFromMeasuredToNominal);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group, so the read stops here.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unlisted tags are kept as unknown fields and are written back after field 12.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Any later occurrence of a scalar tag overwrites the earlier value.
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
            // Creates the Shape on first sight, and later tag 34 entries merge into the same
            // instance.
            if (toleranceZoneManifold_ == null) {
              ToleranceZoneManifold = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(ToleranceZoneManifold);
            break;
          }
          case 42: {
            if (toleranceZoneCenter_ == null) {
              ToleranceZoneCenter = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(ToleranceZoneCenter);
            break;
          }
          case 50: {
            if (resolvedFeatureElementShape_ == null) {
              ResolvedFeatureElementShape = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(ResolvedFeatureElementShape);
            break;
          }
          case 56: {
            // The int is cast unchecked, so MathType values without a name are preserved.
            ToleranceZoneMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
          case 64: {
            FeatureMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
          case 73: {
            FeatureElementResultStatisticsId = input.ReadFixed64();
            break;
          }
          case 81: {
            FeatureId = input.ReadFixed64();
            break;
          }
          case 89: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 98: {
            // Repeated tag 98 entries merge into one Transformation rather than replacing it.
            if (transformationFromMeasuredToNominal_ == null) {
              TransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(TransformationFromMeasuredToNominal);
            break;
          }
        }
      }
    }

  }

}
