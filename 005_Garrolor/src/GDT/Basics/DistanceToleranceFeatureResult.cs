/*
 * Holds a result record: three 64-bit ids, several doubles, a list of doubles, a bool, two lists
 * of Vector3, three optional Shape values and an optional Vector3. It converts them to and from
 * the Protocol Buffers binary wire format. Parsing goes through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, and writing goes through WriteTo into
 * InternalWriteTo. CalculateSize must match InternalWriteTo byte for byte. Every value is stored
 * exactly as set or parsed; the class does not derive IsInTolerance, the minimum, the maximum or
 * the deviation from the measured values. Fields at default are skipped on the wire, and
 * unrecognised tags are kept in _unknownFields and written back last.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DistanceToleranceFeatureResult : pb::IMessage<DistanceToleranceFeatureResult>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Each parse starts from a fresh empty instance built by this factory and fills it through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<DistanceToleranceFeatureResult> _parser = new pb::MessageParser<DistanceToleranceFeatureResult>(() => new DistanceToleranceFeatureResult());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in. When present it is written after
    /// all known fields and takes part in Equals, GetHashCode and CalculateSize.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DistanceToleranceFeatureResult> Parser { get { return _parser; } }

    /// <summary>
    /// Reflection metadata is read by position from the shared file descriptor, binding this class
    /// to one message entry there.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[5]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DistanceToleranceFeatureResult() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Scalars copy by value. All three lists are cloned, and each Shape and Vector3 is cloned or
    /// left null, so later edits to either instance do not show up in the other.
    /// </summary>
    public DistanceToleranceFeatureResult(DistanceToleranceFeatureResult other) : this() {
      distanceToleranceId_ = other.distanceToleranceId_;
      originFeatureId_ = other.originFeatureId_;
      measuredFeatureId_ = other.measuredFeatureId_;
      upperTolerance_ = other.upperTolerance_;
      lowerTolerance_ = other.lowerTolerance_;
      nominalValue_ = other.nominalValue_;
      measuredValues_ = other.measuredValues_.Clone();
      minMeasuredValue_ = other.minMeasuredValue_;
      maxMeasuredValue_ = other.maxMeasuredValue_;
      isInTolerance_ = other.isInTolerance_;
      tolerancedFeatureInMeasuredCoordinates_ = other.tolerancedFeatureInMeasuredCoordinates_.Clone();
      associatedFeatureShapeInMeasuredCoordinates_ = other.associatedFeatureShapeInMeasuredCoordinates_ != null ? other.associatedFeatureShapeInMeasuredCoordinates_.Clone() : null;
      originFeatureShapeInMeasuredCoordinates_ = other.originFeatureShapeInMeasuredCoordinates_ != null ? other.originFeatureShapeInMeasuredCoordinates_.Clone() : null;
      tolerancedFeatureInReportCoordinates_ = other.tolerancedFeatureInReportCoordinates_.Clone();
      originFeatureShapeInReportCoordinates_ = other.originFeatureShapeInReportCoordinates_ != null ? other.originFeatureShapeInReportCoordinates_.Clone() : null;
      distanceDirectionInReportCoordinates_ = other.distanceDirectionInReportCoordinates_ != null ? other.distanceDirectionInReportCoordinates_.Clone() : null;
      distanceDeviation_ = other.distanceDeviation_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DistanceToleranceFeatureResult Clone() {
      return new DistanceToleranceFeatureResult(this);
    }

    public const int DistanceToleranceIdFieldNumber = 1;
    private ulong distanceToleranceId_;
    public ulong DistanceToleranceId {
      get { return distanceToleranceId_; }
      set {
        distanceToleranceId_ = value;
      }
    }

    public const int OriginFeatureIdFieldNumber = 2;
    private ulong originFeatureId_;
    public ulong OriginFeatureId {
      get { return originFeatureId_; }
      set {
        originFeatureId_ = value;
      }
    }

    public const int MeasuredFeatureIdFieldNumber = 3;
    private ulong measuredFeatureId_;
    public ulong MeasuredFeatureId {
      get { return measuredFeatureId_; }
      set {
        measuredFeatureId_ = value;
      }
    }

    public const int UpperToleranceFieldNumber = 4;
    private double upperTolerance_;
    public double UpperTolerance {
      get { return upperTolerance_; }
      set {
        upperTolerance_ = value;
      }
    }

    public const int LowerToleranceFieldNumber = 5;
    private double lowerTolerance_;
    public double LowerTolerance {
      get { return lowerTolerance_; }
      set {
        lowerTolerance_ = value;
      }
    }

    public const int NominalValueFieldNumber = 6;
    private double nominalValue_;
    public double NominalValue {
      get { return nominalValue_; }
      set {
        nominalValue_ = value;
      }
    }

    public const int MeasuredValuesFieldNumber = 7;
    /// <summary>
    /// Tag 58 is (7 &lt;&lt; 3) | 2, so the values are written packed as one length-prefixed block
    /// of 8-byte doubles. The parser also accepts the unpacked tag 57.
    /// </summary>
    private static readonly pb::FieldCodec<double> _repeated_measuredValues_codec
        = pb::FieldCodec.ForDouble(58);
    /// <summary>
    /// The list is readonly and has no setter: callers fill or clear it in place, and it is never
    /// null.
    /// </summary>
    private readonly pbc::RepeatedField<double> measuredValues_ = new pbc::RepeatedField<double>();
    public pbc::RepeatedField<double> MeasuredValues {
      get { return measuredValues_; }
    }

    public const int MinMeasuredValueFieldNumber = 8;
    private double minMeasuredValue_;
    public double MinMeasuredValue {
      get { return minMeasuredValue_; }
      set {
        minMeasuredValue_ = value;
      }
    }

    public const int MaxMeasuredValueFieldNumber = 9;
    private double maxMeasuredValue_;
    public double MaxMeasuredValue {
      get { return maxMeasuredValue_; }
      set {
        maxMeasuredValue_ = value;
      }
    }

    public const int IsInToleranceFieldNumber = 10;
    /// <summary>
    /// A plain stored flag. Only true is written, so false and "never set" look the same on the
    /// wire.
    /// </summary>
    private bool isInTolerance_;
    public bool IsInTolerance {
      get { return isInTolerance_; }
      set {
        isInTolerance_ = value;
      }
    }

    public const int TolerancedFeatureInMeasuredCoordinatesFieldNumber = 11;
    /// <summary>
    /// Tag 90 is (11 &lt;&lt; 3) | 2. Message lists cannot be packed, so each Vector3 is written
    /// with its own tag and length prefix.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Vector3> _repeated_tolerancedFeatureInMeasuredCoordinates_codec
        = pb::FieldCodec.ForMessage(90, global::Garrolor.FeatureCommunication.Vector3.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> tolerancedFeatureInMeasuredCoordinates_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> TolerancedFeatureInMeasuredCoordinates {
      get { return tolerancedFeatureInMeasuredCoordinates_; }
    }

    public const int AssociatedFeatureShapeInMeasuredCoordinatesFieldNumber = 12;
    /// <summary>
    /// Null means absent. The Shape is written, hashed and merged only when non-null, and Equals
    /// treats null and non-null as different.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Shape associatedFeatureShapeInMeasuredCoordinates_;
    public global::Garrolor.FeatureCommunication.Shape AssociatedFeatureShapeInMeasuredCoordinates {
      get { return associatedFeatureShapeInMeasuredCoordinates_; }
      set {
        associatedFeatureShapeInMeasuredCoordinates_ = value;
      }
    }

    public const int OriginFeatureShapeInMeasuredCoordinatesFieldNumber = 13;
    private global::Garrolor.FeatureCommunication.Shape originFeatureShapeInMeasuredCoordinates_;
    public global::Garrolor.FeatureCommunication.Shape OriginFeatureShapeInMeasuredCoordinates {
      get { return originFeatureShapeInMeasuredCoordinates_; }
      set {
        originFeatureShapeInMeasuredCoordinates_ = value;
      }
    }

    public const int TolerancedFeatureInReportCoordinatesFieldNumber = 14;
    /// <summary>
    /// Tag 114 is (14 &lt;&lt; 3) | 2: one tag and length prefix per Vector3, the same layout as
    /// the measured-coordinates list.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Vector3> _repeated_tolerancedFeatureInReportCoordinates_codec
        = pb::FieldCodec.ForMessage(114, global::Garrolor.FeatureCommunication.Vector3.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> tolerancedFeatureInReportCoordinates_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> TolerancedFeatureInReportCoordinates {
      get { return tolerancedFeatureInReportCoordinates_; }
    }

    public const int OriginFeatureShapeInReportCoordinatesFieldNumber = 15;
    private global::Garrolor.FeatureCommunication.Shape originFeatureShapeInReportCoordinates_;
    public global::Garrolor.FeatureCommunication.Shape OriginFeatureShapeInReportCoordinates {
      get { return originFeatureShapeInReportCoordinates_; }
      set {
        originFeatureShapeInReportCoordinates_ = value;
      }
    }

    public const int DistanceDirectionInReportCoordinatesFieldNumber = 16;
    /// <summary>
    /// Field 16 is above 15, so its tag no longer fits one byte. It is written as two bytes, and
    /// CalculateSize charges 2 for it.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 distanceDirectionInReportCoordinates_;
    public global::Garrolor.FeatureCommunication.Vector3 DistanceDirectionInReportCoordinates {
      get { return distanceDirectionInReportCoordinates_; }
      set {
        distanceDirectionInReportCoordinates_ = value;
      }
    }

    public const int DistanceDeviationFieldNumber = 17;
    private double distanceDeviation_;
    public double DistanceDeviation {
      get { return distanceDeviation_; }
      set {
        distanceDeviation_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DistanceToleranceFeatureResult);
    }

    /// <summary>
    /// Compares every field in number order and stops at the first difference. Doubles use the
    /// bitwise comparer, so equal-bit NaNs match and 0.0 differs from -0.0. Lists compare element
    /// by element in order. Shapes and vectors compare by value and may both be null.
    /// </summary>
    public bool Equals(DistanceToleranceFeatureResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DistanceToleranceId != other.DistanceToleranceId) return false;
      if (OriginFeatureId != other.OriginFeatureId) return false;
      if (MeasuredFeatureId != other.MeasuredFeatureId) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperTolerance, other.UpperTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerTolerance, other.LowerTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(NominalValue, other.NominalValue)) return false;
      if(!measuredValues_.Equals(other.measuredValues_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MinMeasuredValue, other.MinMeasuredValue)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MaxMeasuredValue, other.MaxMeasuredValue)) return false;
      if (IsInTolerance != other.IsInTolerance) return false;
      if(!tolerancedFeatureInMeasuredCoordinates_.Equals(other.tolerancedFeatureInMeasuredCoordinates_)) return false;
      if (!object.Equals(AssociatedFeatureShapeInMeasuredCoordinates, other.AssociatedFeatureShapeInMeasuredCoordinates)) return false;
      if (!object.Equals(OriginFeatureShapeInMeasuredCoordinates, other.OriginFeatureShapeInMeasuredCoordinates)) return false;
      if(!tolerancedFeatureInReportCoordinates_.Equals(other.tolerancedFeatureInReportCoordinates_)) return false;
      if (!object.Equals(OriginFeatureShapeInReportCoordinates, other.OriginFeatureShapeInReportCoordinates)) return false;
      if (!object.Equals(DistanceDirectionInReportCoordinates, other.DistanceDirectionInReportCoordinates)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(DistanceDeviation, other.DistanceDeviation)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Non-default scalars and non-null messages are XORed into a seed of 1. The three lists are
    /// always mixed in, even when empty, which keeps equal messages at equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (DistanceToleranceId != 0UL) hash ^= DistanceToleranceId.GetHashCode();
      if (OriginFeatureId != 0UL) hash ^= OriginFeatureId.GetHashCode();
      if (MeasuredFeatureId != 0UL) hash ^= MeasuredFeatureId.GetHashCode();
      if (UpperTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperTolerance);
      if (LowerTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerTolerance);
      if (NominalValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(NominalValue);
      hash ^= measuredValues_.GetHashCode();
      if (MinMeasuredValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MinMeasuredValue);
      if (MaxMeasuredValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MaxMeasuredValue);
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      hash ^= tolerancedFeatureInMeasuredCoordinates_.GetHashCode();
      if (associatedFeatureShapeInMeasuredCoordinates_ != null) hash ^= AssociatedFeatureShapeInMeasuredCoordinates.GetHashCode();
      if (originFeatureShapeInMeasuredCoordinates_ != null) hash ^= OriginFeatureShapeInMeasuredCoordinates.GetHashCode();
      hash ^= tolerancedFeatureInReportCoordinates_.GetHashCode();
      if (originFeatureShapeInReportCoordinates_ != null) hash ^= OriginFeatureShapeInReportCoordinates.GetHashCode();
      if (distanceDirectionInReportCoordinates_ != null) hash ^= DistanceDirectionInReportCoordinates.GetHashCode();
      if (DistanceDeviation != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(DistanceDeviation);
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
      // Fields are written in ascending field number, and each only when non-default. Tag 17 for
      // OriginFeatureId is (2 << 3) | 1, a fixed 8-byte value, the same pattern as 9 and 25.
      if (DistanceToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(DistanceToleranceId);
      }
      if (OriginFeatureId != 0UL) {
        output.WriteRawTag(17);
        output.WriteFixed64(OriginFeatureId);
      }
      if (MeasuredFeatureId != 0UL) {
        output.WriteRawTag(25);
        output.WriteFixed64(MeasuredFeatureId);
      }
      // Doubles are skipped when they compare equal to 0D. That includes -0.0, which therefore
      // reads back as +0.0.
      if (UpperTolerance != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(UpperTolerance);
      }
      if (LowerTolerance != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(LowerTolerance);
      }
      if (NominalValue != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(NominalValue);
      }
      // Writes the whole list as one packed block, or nothing if it is empty.
      measuredValues_.WriteTo(ref output, _repeated_measuredValues_codec);
      if (MinMeasuredValue != 0D) {
        output.WriteRawTag(65);
        output.WriteDouble(MinMeasuredValue);
      }
      if (MaxMeasuredValue != 0D) {
        output.WriteRawTag(73);
        output.WriteDouble(MaxMeasuredValue);
      }
      // Tag 80 is (10 << 3) | 0, a varint. True encodes as the single byte 1.
      if (IsInTolerance != false) {
        output.WriteRawTag(80);
        output.WriteBool(IsInTolerance);
      }
      // Each element gets its own tag 90 and length prefix. An empty list writes nothing.
      tolerancedFeatureInMeasuredCoordinates_.WriteTo(ref output, _repeated_tolerancedFeatureInMeasuredCoordinates_codec);
      if (associatedFeatureShapeInMeasuredCoordinates_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(AssociatedFeatureShapeInMeasuredCoordinates);
      }
      if (originFeatureShapeInMeasuredCoordinates_ != null) {
        output.WriteRawTag(106);
        output.WriteMessage(OriginFeatureShapeInMeasuredCoordinates);
      }
      tolerancedFeatureInReportCoordinates_.WriteTo(ref output, _repeated_tolerancedFeatureInReportCoordinates_codec);
      if (originFeatureShapeInReportCoordinates_ != null) {
        output.WriteRawTag(122);
        output.WriteMessage(OriginFeatureShapeInReportCoordinates);
      }
      if (distanceDirectionInReportCoordinates_ != null) {
        // Tag 130 is (16 << 3) | 2. As a varint, the low seven bits (2) are emitted with the
        // continuation bit set, giving 0x82 = 130, followed by the remaining 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(DistanceDirectionInReportCoordinates);
      }
      if (DistanceDeviation != 0D) {
        // Tag 137 is (17 << 3) | 1. The low seven bits 9 plus the continuation bit give 137,
        // followed by 1.
        output.WriteRawTag(137, 1);
        output.WriteDouble(DistanceDeviation);
      }
      // Unknown fields go last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      // Each fixed64 and double field costs a one-byte tag plus eight bytes, or nothing at its
      // default.
      if (DistanceToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (OriginFeatureId != 0UL) {
        size += 1 + 8;
      }
      if (MeasuredFeatureId != 0UL) {
        size += 1 + 8;
      }
      if (UpperTolerance != 0D) {
        size += 1 + 8;
      }
      if (LowerTolerance != 0D) {
        size += 1 + 8;
      }
      if (NominalValue != 0D) {
        size += 1 + 8;
      }
      // Packed doubles cost 1 tag byte + a length varint + 8 bytes each. Four values take 1 + 1 +
      // 32 = 34 bytes, and an empty list takes 0.
      size += measuredValues_.CalculateSize(_repeated_measuredValues_codec);
      if (MinMeasuredValue != 0D) {
        size += 1 + 8;
      }
      if (MaxMeasuredValue != 0D) {
        size += 1 + 8;
      }
      if (IsInTolerance != false) {
        // One tag byte plus one byte for the value true.
        size += 1 + 1;
      }
      // Per element: one tag byte, a length varint and the Vector3's own size. An empty list adds
      // 0.
      size += tolerancedFeatureInMeasuredCoordinates_.CalculateSize(_repeated_tolerancedFeatureInMeasuredCoordinates_codec);
      if (associatedFeatureShapeInMeasuredCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AssociatedFeatureShapeInMeasuredCoordinates);
      }
      if (originFeatureShapeInMeasuredCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OriginFeatureShapeInMeasuredCoordinates);
      }
      size += tolerancedFeatureInReportCoordinates_.CalculateSize(_repeated_tolerancedFeatureInReportCoordinates_codec);
      if (originFeatureShapeInReportCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OriginFeatureShapeInReportCoordinates);
      }
      if (distanceDirectionInReportCoordinates_ != null) {
        // Two tag bytes here, because fields 16 and 17 need the two-byte tags written above.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DistanceDirectionInReportCoordinates);
      }
      if (DistanceDeviation != 0D) {
        size += 2 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null argument is ignored. Scalars from other replace ours only when non-default, so a
    /// merge cannot reset a value to zero or IsInTolerance to false.
    /// </summary>
    public void MergeFrom(DistanceToleranceFeatureResult other) {
      if (other == null) {
        return;
      }
      if (other.DistanceToleranceId != 0UL) {
        DistanceToleranceId = other.DistanceToleranceId;
      }
      if (other.OriginFeatureId != 0UL) {
        OriginFeatureId = other.OriginFeatureId;
      }
      if (other.MeasuredFeatureId != 0UL) {
        MeasuredFeatureId = other.MeasuredFeatureId;
      }
      if (other.UpperTolerance != 0D) {
        UpperTolerance = other.UpperTolerance;
      }
      if (other.LowerTolerance != 0D) {
        LowerTolerance = other.LowerTolerance;
      }
      if (other.NominalValue != 0D) {
        NominalValue = other.NominalValue;
      }
      // All three lists are appended, not replaced. Merging {2.0} into {1.0} gives {1.0, 2.0}, and
      // merging the same message twice doubles the entries.
      measuredValues_.Add(other.measuredValues_);
      if (other.MinMeasuredValue != 0D) {
        MinMeasuredValue = other.MinMeasuredValue;
      }
      if (other.MaxMeasuredValue != 0D) {
        MaxMeasuredValue = other.MaxMeasuredValue;
      }
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      tolerancedFeatureInMeasuredCoordinates_.Add(other.tolerancedFeatureInMeasuredCoordinates_);
      // A missing Shape is created empty first and then merged into. Parts that other leaves unset
      // keep the values already held here.
      if (other.associatedFeatureShapeInMeasuredCoordinates_ != null) {
        if (associatedFeatureShapeInMeasuredCoordinates_ == null) {
          AssociatedFeatureShapeInMeasuredCoordinates = new global::Garrolor.FeatureCommunication.Shape();
        }
        AssociatedFeatureShapeInMeasuredCoordinates.MergeFrom(other.AssociatedFeatureShapeInMeasuredCoordinates);
      }
      if (other.originFeatureShapeInMeasuredCoordinates_ != null) {
        if (originFeatureShapeInMeasuredCoordinates_ == null) {
          OriginFeatureShapeInMeasuredCoordinates = new global::Garrolor.FeatureCommunication.Shape();
        }
        OriginFeatureShapeInMeasuredCoordinates.MergeFrom(other.OriginFeatureShapeInMeasuredCoordinates);
      }
      tolerancedFeatureInReportCoordinates_.Add(other.tolerancedFeatureInReportCoordinates_);
      if (other.originFeatureShapeInReportCoordinates_ != null) {
        if (originFeatureShapeInReportCoordinates_ == null) {
          OriginFeatureShapeInReportCoordinates = new global::Garrolor.FeatureCommunication.Shape();
        }
        OriginFeatureShapeInReportCoordinates.MergeFrom(other.OriginFeatureShapeInReportCoordinates);
      }
      // The vector follows the same create-then-merge rule as the shapes.
      if (other.distanceDirectionInReportCoordinates_ != null) {
        if (distanceDirectionInReportCoordinates_ == null) {
          DistanceDirectionInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
        }
        DistanceDirectionInReportCoordinates.MergeFrom(other.DistanceDirectionInReportCoordinates);
      }
      if (other.DistanceDeviation != 0D) {
        DistanceDeviation = other.DistanceDeviation;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input. Values read here overwrite fields directly,
      // even when zero, unlike MergeFrom(DistanceToleranceFeatureResult).
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here leaves that group's end to whoever is
      // reading the enclosing data.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are kept so they are written back unchanged on the next WriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            DistanceToleranceId = input.ReadFixed64();
            break;
          }
          case 17: {
            OriginFeatureId = input.ReadFixed64();
            break;
          }
          case 25: {
            MeasuredFeatureId = input.ReadFixed64();
            break;
          }
          case 33: {
            UpperTolerance = input.ReadDouble();
            break;
          }
          case 41: {
            LowerTolerance = input.ReadDouble();
            break;
          }
          case 49: {
            NominalValue = input.ReadDouble();
            break;
          }
          // Case 58 reads a packed block and 57, (7 << 3) | 1, reads a single unpacked double.
          // Both append to the existing list.
          case 58:
          case 57: {
            measuredValues_.AddEntriesFrom(ref input, _repeated_measuredValues_codec);
            break;
          }
          case 65: {
            MinMeasuredValue = input.ReadDouble();
            break;
          }
          case 73: {
            MaxMeasuredValue = input.ReadDouble();
            break;
          }
          case 80: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 90: {
            // Each tag 90 adds one parsed Vector3 to the end of the list.
            tolerancedFeatureInMeasuredCoordinates_.AddEntriesFrom(ref input, _repeated_tolerancedFeatureInMeasuredCoordinates_codec);
            break;
          }
          case 98: {
            // Repeated occurrences of the same Shape tag merge into one instance rather than
            // replacing it, and the same applies to cases 106 and 122.
            if (associatedFeatureShapeInMeasuredCoordinates_ == null) {
              AssociatedFeatureShapeInMeasuredCoordinates = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(AssociatedFeatureShapeInMeasuredCoordinates);
            break;
          }
          case 106: {
            if (originFeatureShapeInMeasuredCoordinates_ == null) {
              OriginFeatureShapeInMeasuredCoordinates = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(OriginFeatureShapeInMeasuredCoordinates);
            break;
          }
          case 114: {
            tolerancedFeatureInReportCoordinates_.AddEntriesFrom(ref input, _repeated_tolerancedFeatureInReportCoordinates_codec);
            break;
          }
          case 122: {
            if (originFeatureShapeInReportCoordinates_ == null) {
              OriginFeatureShapeInReportCoordinates = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(OriginFeatureShapeInReportCoordinates);
            break;
          }
          // ReadTag returns the decoded varint, so the two bytes 130, 1 written for field 16
          // arrive here as the single value 130.
          case 130: {
            if (distanceDirectionInReportCoordinates_ == null) {
              DistanceDirectionInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(DistanceDirectionInReportCoordinates);
            break;
          }
          // Likewise the bytes 137, 1 arrive as 137, the tag for the fixed 8-byte field 17.
          case 137: {
            DistanceDeviation = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
