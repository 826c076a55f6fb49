/*
 * Carries the outcome of checking one angle tolerance: the id, the limits, the nominal and
 * measured angles and the deviation in radians, a pass flag, and the origin and toleranced feature
 * ids. It also holds optional nested shapes and vectors for display. The code only stores these
 * values; nothing here computes the deviation or the flag. It converts to and from the Protocol
 * Buffers binary form. InternalWriteTo and CalculateSize both skip zero, false and null values and
 * must stay in step. InternalMergeFrom and MergeFrom fold data into the current instance and keep
 * unrecognised tags so they can be written back out.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class AngleToleranceResult : pb::IMessage<AngleToleranceResult>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Static parser whose factory yields a blank result; parsing fills it through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<AngleToleranceResult> _parser = new pb::MessageParser<AngleToleranceResult>(() => new AngleToleranceResult());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<AngleToleranceResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 7 selects this message in the message types of GDTBasicsReflection.Descriptor;
      // reordering messages there would point this at the wrong descriptor.
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[7]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public AngleToleranceResult() {
      OnConstruction();
    }

    /// <summary>
    /// Runs before the copy constructor's field copies, because that constructor chains to this().
    /// </summary>
    partial void OnConstruction();

    /// <summary>
    /// Scalars are copied by value. The two Shapes and three Vector3s are cloned, and a null one
    /// stays null, so later edits to the nested objects of either instance do not reach the other.
    /// </summary>
    public AngleToleranceResult(AngleToleranceResult other) : this() {
      angleToleranceId_ = other.angleToleranceId_;
      upperToleranceInRadians_ = other.upperToleranceInRadians_;
      lowerToleranceInRadians_ = other.lowerToleranceInRadians_;
      nominalValueInRadians_ = other.nominalValueInRadians_;
      measuredValueInRadians_ = other.measuredValueInRadians_;
      originFeatureId_ = other.originFeatureId_;
      tolerancedFeatureId_ = other.tolerancedFeatureId_;
      isInTolerance_ = other.isInTolerance_;
      angleDeviationInRadians_ = other.angleDeviationInRadians_;
      originAssociatedFeatureShape_ = other.originAssociatedFeatureShape_ != null ? other.originAssociatedFeatureShape_.Clone() : null;
      tolerancedAssociatedFeatureShape_ = other.tolerancedAssociatedFeatureShape_ != null ? other.tolerancedAssociatedFeatureShape_.Clone() : null;
      viewSurfaceNormal_ = other.viewSurfaceNormal_ != null ? other.viewSurfaceNormal_.Clone() : null;
      originVectorInViewPlane_ = other.originVectorInViewPlane_ != null ? other.originVectorInViewPlane_.Clone() : null;
      tolerancedVectorInViewPlane_ = other.tolerancedVectorInViewPlane_ != null ? other.tolerancedVectorInViewPlane_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public AngleToleranceResult Clone() {
      return new AngleToleranceResult(this);
    }

    public const int AngleToleranceIdFieldNumber = 1;
    private ulong angleToleranceId_;
    public ulong AngleToleranceId {
      get { return angleToleranceId_; }
      set {
        angleToleranceId_ = value;
      }
    }

    public const int UpperToleranceInRadiansFieldNumber = 2;
    private double upperToleranceInRadians_;
    public double UpperToleranceInRadians {
      get { return upperToleranceInRadians_; }
      set {
        upperToleranceInRadians_ = value;
      }
    }

    public const int LowerToleranceInRadiansFieldNumber = 3;
    private double lowerToleranceInRadians_;
    public double LowerToleranceInRadians {
      get { return lowerToleranceInRadians_; }
      set {
        lowerToleranceInRadians_ = value;
      }
    }

    public const int NominalValueInRadiansFieldNumber = 4;
    private double nominalValueInRadians_;
    public double NominalValueInRadians {
      get { return nominalValueInRadians_; }
      set {
        nominalValueInRadians_ = value;
      }
    }

    public const int MeasuredValueInRadiansFieldNumber = 5;
    private double measuredValueInRadians_;
    public double MeasuredValueInRadians {
      get { return measuredValueInRadians_; }
      set {
        measuredValueInRadians_ = value;
      }
    }

    public const int OriginFeatureIdFieldNumber = 6;
    private ulong originFeatureId_;
    public ulong OriginFeatureId {
      get { return originFeatureId_; }
      set {
        originFeatureId_ = value;
      }
    }

    public const int TolerancedFeatureIdFieldNumber = 7;
    private ulong tolerancedFeatureId_;
    public ulong TolerancedFeatureId {
      get { return tolerancedFeatureId_; }
      set {
        tolerancedFeatureId_ = value;
      }
    }

    public const int IsInToleranceFieldNumber = 8;
    /// <summary>
    /// Only stored. It is written only when true, so a false flag is simply absent on the wire.
    /// </summary>
    private bool isInTolerance_;
    public bool IsInTolerance {
      get { return isInTolerance_; }
      set {
        isInTolerance_ = value;
      }
    }

    public const int AngleDeviationInRadiansFieldNumber = 9;
    /// <summary>
    /// Stored as given, not derived from MeasuredValueInRadians or NominalValueInRadians anywhere
    /// in this code.
    /// </summary>
    private double angleDeviationInRadians_;
    public double AngleDeviationInRadians {
      get { return angleDeviationInRadians_; }
      set {
        angleDeviationInRadians_ = value;
      }
    }

    public const int OriginAssociatedFeatureShapeFieldNumber = 10;
    /// <summary>
    /// Null means absent: it is not written, not counted in the size and not hashed.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Shape originAssociatedFeatureShape_;
    public global::Garrolor.FeatureCommunication.Shape OriginAssociatedFeatureShape {
      get { return originAssociatedFeatureShape_; }
      set {
        originAssociatedFeatureShape_ = value;
      }
    }

    public const int TolerancedAssociatedFeatureShapeFieldNumber = 11;
    private global::Garrolor.FeatureCommunication.Shape tolerancedAssociatedFeatureShape_;
    public global::Garrolor.FeatureCommunication.Shape TolerancedAssociatedFeatureShape {
      get { return tolerancedAssociatedFeatureShape_; }
      set {
        tolerancedAssociatedFeatureShape_ = value;
      }
    }

    public const int ViewSurfaceNormalFieldNumber = 12;
    private global::Garrolor.FeatureCommunication.Vector3 viewSurfaceNormal_;
    public global::Garrolor.FeatureCommunication.Vector3 ViewSurfaceNormal {
      get { return viewSurfaceNormal_; }
      set {
        viewSurfaceNormal_ = value;
      }
    }

    public const int OriginVectorInViewPlaneFieldNumber = 14;
    /// <summary>
    /// Its tag is (14 &lt;&lt; 3) | 2 = 114, the length-delimited wire type used for nested
    /// messages.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 originVectorInViewPlane_;
    public global::Garrolor.FeatureCommunication.Vector3 OriginVectorInViewPlane {
      get { return originVectorInViewPlane_; }
      set {
        originVectorInViewPlane_ = value;
      }
    }

    public const int TolerancedVectorInViewPlaneFieldNumber = 15;
    private global::Garrolor.FeatureCommunication.Vector3 tolerancedVectorInViewPlane_;
    public global::Garrolor.FeatureCommunication.Vector3 TolerancedVectorInViewPlane {
      get { return tolerancedVectorInViewPlane_; }
      set {
        tolerancedVectorInViewPlane_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as AngleToleranceResult);
    }

    /// <summary>
    /// Checks a null argument first, then the same reference, then each field in field-number
    /// order; it returns false at the first mismatch.
    /// </summary>
    public bool Equals(AngleToleranceResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AngleToleranceId != other.AngleToleranceId) return false;
      // Doubles are compared by their bits, so two NaN results are equal while 0.0 and -0.0 are
      // not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperToleranceInRadians, other.UpperToleranceInRadians)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerToleranceInRadians, other.LowerToleranceInRadians)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(NominalValueInRadians, other.NominalValueInRadians)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MeasuredValueInRadians, other.MeasuredValueInRadians)) return false;
      if (OriginFeatureId != other.OriginFeatureId) return false;
      if (TolerancedFeatureId != other.TolerancedFeatureId) return false;
      if (IsInTolerance != other.IsInTolerance) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(AngleDeviationInRadians, other.AngleDeviationInRadians)) return false;
      // object.Equals treats two nulls as equal, but a null Shape and an empty Shape as different.
      if (!object.Equals(OriginAssociatedFeatureShape, other.OriginAssociatedFeatureShape)) return false;
      if (!object.Equals(TolerancedAssociatedFeatureShape, other.TolerancedAssociatedFeatureShape)) return false;
      if (!object.Equals(ViewSurfaceNormal, other.ViewSurfaceNormal)) return false;
      if (!object.Equals(OriginVectorInViewPlane, other.OriginVectorInViewPlane)) return false;
      if (!object.Equals(TolerancedVectorInViewPlane, other.TolerancedVectorInViewPlane)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default members, so the hash agrees with Equals for
      // default-filled instances.
      int hash = 1;
      if (AngleToleranceId != 0UL) hash ^= AngleToleranceId.GetHashCode();
      if (UpperToleranceInRadians != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperToleranceInRadians);
      if (LowerToleranceInRadians != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerToleranceInRadians);
      if (NominalValueInRadians != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(NominalValueInRadians);
      if (MeasuredValueInRadians != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MeasuredValueInRadians);
      if (OriginFeatureId != 0UL) hash ^= OriginFeatureId.GetHashCode();
      if (TolerancedFeatureId != 0UL) hash ^= TolerancedFeatureId.GetHashCode();
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      if (AngleDeviationInRadians != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(AngleDeviationInRadians);
      if (originAssociatedFeatureShape_ != null) hash ^= OriginAssociatedFeatureShape.GetHashCode();
      if (tolerancedAssociatedFeatureShape_ != null) hash ^= TolerancedAssociatedFeatureShape.GetHashCode();
      if (viewSurfaceNormal_ != null) hash ^= ViewSurfaceNormal.GetHashCode();
      if (originVectorInViewPlane_ != null) hash ^= OriginVectorInViewPlane.GetHashCode();
      if (tolerancedVectorInViewPlane_ != null) hash ^= TolerancedVectorInViewPlane.GetHashCode();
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
    /// Emits fields in ascending field-number order and skips any field left at its default, so a
    /// fresh instance writes zero bytes.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (AngleToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(AngleToleranceId);
      }
      if (UpperToleranceInRadians != 0D) {
        output.WriteRawTag(17);
        output.WriteDouble(UpperToleranceInRadians);
      }
      if (LowerToleranceInRadians != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(LowerToleranceInRadians);
      }
      if (NominalValueInRadians != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(NominalValueInRadians);
      }
      if (MeasuredValueInRadians != 0D) {
        // Tag 41 is (5 << 3) | 1, the 64-bit wire type, followed by the 8 IEEE bytes of the
        // measured angle.
        output.WriteRawTag(41);
        output.WriteDouble(MeasuredValueInRadians);
      }
      if (OriginFeatureId != 0UL) {
        output.WriteRawTag(49);
        output.WriteFixed64(OriginFeatureId);
      }
      if (TolerancedFeatureId != 0UL) {
        output.WriteRawTag(57);
        output.WriteFixed64(TolerancedFeatureId);
      }
      if (IsInTolerance != false) {
        // Tag 64 is (8 << 3) | 0, the varint wire type; WriteBool emits the single byte 1.
        output.WriteRawTag(64);
        output.WriteBool(IsInTolerance);
      }
      if (AngleDeviationInRadians != 0D) {
        output.WriteRawTag(73);
        output.WriteDouble(AngleDeviationInRadians);
      }
      if (originAssociatedFeatureShape_ != null) {
        // Tag 82 is (10 << 3) | 2; the Shape bytes follow behind their length.
        output.WriteRawTag(82);
        output.WriteMessage(OriginAssociatedFeatureShape);
      }
      if (tolerancedAssociatedFeatureShape_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(TolerancedAssociatedFeatureShape);
      }
      if (viewSurfaceNormal_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(ViewSurfaceNormal);
      }
      if (originVectorInViewPlane_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(OriginVectorInViewPlane);
      }
      if (tolerancedVectorInViewPlane_ != null) {
        output.WriteRawTag(122);
        output.WriteMessage(TolerancedVectorInViewPlane);
      }
      // Preserved unrecognised tags are written after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      // Has to match InternalWriteTo byte for byte. For example, only an id and IsInTolerance =
      // true gives (1 + 8) + (1 + 1) = 11.
      int size = 0;
      if (AngleToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (UpperToleranceInRadians != 0D) {
        size += 1 + 8;
      }
      if (LowerToleranceInRadians != 0D) {
        size += 1 + 8;
      }
      if (NominalValueInRadians != 0D) {
        size += 1 + 8;
      }
      if (MeasuredValueInRadians != 0D) {
        size += 1 + 8;
      }
      if (OriginFeatureId != 0UL) {
        size += 1 + 8;
      }
      if (TolerancedFeatureId != 0UL) {
        size += 1 + 8;
      }
      if (IsInTolerance != false) {
        // One tag byte plus one varint byte for true.
        size += 1 + 1;
      }
      if (AngleDeviationInRadians != 0D) {
        size += 1 + 8;
      }
      if (originAssociatedFeatureShape_ != null) {
        // The tag byte plus ComputeMessageSize, which already includes the nested length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OriginAssociatedFeatureShape);
      }
      if (tolerancedAssociatedFeatureShape_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TolerancedAssociatedFeatureShape);
      }
      if (viewSurfaceNormal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ViewSurfaceNormal);
      }
      if (originVectorInViewPlane_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OriginVectorInViewPlane);
      }
      if (tolerancedVectorInViewPlane_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TolerancedVectorInViewPlane);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null other is ignored. Scalars are overwritten only by non-zero values, so merging cannot
    /// clear a limit or measurement that is already set.
    /// </summary>
    public void MergeFrom(AngleToleranceResult other) {
      if (other == null) {
        return;
      }
      if (other.AngleToleranceId != 0UL) {
        AngleToleranceId = other.AngleToleranceId;
      }
      if (other.UpperToleranceInRadians != 0D) {
        UpperToleranceInRadians = other.UpperToleranceInRadians;
      }
      if (other.LowerToleranceInRadians != 0D) {
        LowerToleranceInRadians = other.LowerToleranceInRadians;
      }
      if (other.NominalValueInRadians != 0D) {
        NominalValueInRadians = other.NominalValueInRadians;
      }
      if (other.MeasuredValueInRadians != 0D) {
        MeasuredValueInRadians = other.MeasuredValueInRadians;
      }
      if (other.OriginFeatureId != 0UL) {
        OriginFeatureId = other.OriginFeatureId;
      }
      if (other.TolerancedFeatureId != 0UL) {
        TolerancedFeatureId = other.TolerancedFeatureId;
      }
      // Merging can turn IsInTolerance from false to true but never back to false, because a false
      // in other is skipped.
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      if (other.AngleDeviationInRadians != 0D) {
        AngleDeviationInRadians = other.AngleDeviationInRadians;
      }
      // Lazily creates an empty Shape, then merges into it, so fields already set on this side
      // stay unless other sets them.
      if (other.originAssociatedFeatureShape_ != null) {
        if (originAssociatedFeatureShape_ == null) {
          OriginAssociatedFeatureShape = new global::Garrolor.FeatureCommunication.Shape();
        }
        OriginAssociatedFeatureShape.MergeFrom(other.OriginAssociatedFeatureShape);
      }
      if (other.tolerancedAssociatedFeatureShape_ != null) {
        if (tolerancedAssociatedFeatureShape_ == null) {
          TolerancedAssociatedFeatureShape = new global::Garrolor.FeatureCommunication.Shape();
        }
        TolerancedAssociatedFeatureShape.MergeFrom(other.TolerancedAssociatedFeatureShape);
      }
      if (other.viewSurfaceNormal_ != null) {
        if (viewSurfaceNormal_ == null) {
          ViewSurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
        }
        ViewSurfaceNormal.MergeFrom(other.ViewSurfaceNormal);
      }
      if (other.originVectorInViewPlane_ != null) {
        if (originVectorInViewPlane_ == null) {
          OriginVectorInViewPlane = new global::Garrolor.FeatureCommunication.Vector3();
        }
        OriginVectorInViewPlane.MergeFrom(other.OriginVectorInViewPlane);
      }
      if (other.tolerancedVectorInViewPlane_ != null) {
        if (tolerancedVectorInViewPlane_ == null) {
          TolerancedVectorInViewPlane = new global::Garrolor.FeatureCommunication.Vector3();
        }
        TolerancedVectorInViewPlane.MergeFrom(other.TolerancedVectorInViewPlane);
      }
      // Combines both unknown sets; the result stays null only if both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0, at the end of input or at the limit of an enclosing
      // nested message.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so parsing of this message stops here and control
      // returns to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed is kept, including a known field sent with another wire type. For
            // example, tag 16 (field 2 as a varint) does not match case 17 and lands here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            AngleToleranceId = input.ReadFixed64();
            break;
          }
          // Here tag 17 is field 2 as a double. In AngleTolerance the same tag value is its
          // feature id list sent unpacked, because each message has its own numbering.
          case 17: {
            UpperToleranceInRadians = input.ReadDouble();
            break;
          }
          case 25: {
            LowerToleranceInRadians = input.ReadDouble();
            break;
          }
          case 33: {
            NominalValueInRadians = input.ReadDouble();
            break;
          }
          case 41: {
            MeasuredValueInRadians = input.ReadDouble();
            break;
          }
          case 49: {
            OriginFeatureId = input.ReadFixed64();
            break;
          }
          case 57: {
            TolerancedFeatureId = input.ReadFixed64();
            break;
          }
          // ReadBool reads a varint and treats any non-zero value as true.
          case 64: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 73: {
            AngleDeviationInRadians = input.ReadDouble();
            break;
          }
          // If tag 82 repeats, later copies merge into the Shape already created rather than
          // replacing it; the same holds for the other nested cases below.
          case 82: {
            if (originAssociatedFeatureShape_ == null) {
              OriginAssociatedFeatureShape = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(OriginAssociatedFeatureShape);
            break;
          }
          case 90: {
            if (tolerancedAssociatedFeatureShape_ == null) {
              TolerancedAssociatedFeatureShape = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(TolerancedAssociatedFeatureShape);
            break;
          }
          case 98: {
            if (viewSurfaceNormal_ == null) {
              ViewSurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ViewSurfaceNormal);
            break;
          }
          // Tag 114 is field 14; like the other vectors, it is created once and then filled in
          // place by ReadMessage.
          case 114: {
            if (originVectorInViewPlane_ == null) {
              OriginVectorInViewPlane = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(OriginVectorInViewPlane);
            break;
          }
          case 122: {
            if (tolerancedVectorInViewPlane_ == null) {
              TolerancedVectorInViewPlane = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(TolerancedVectorInViewPlane);
            break;
          }
        }
      }
    }

  }

}
