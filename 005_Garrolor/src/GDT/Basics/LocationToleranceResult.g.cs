#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  /// <summary>Result of a measured location tolerance.</summary>
  public sealed class LocationToleranceResult : pb::IMessage<LocationToleranceResult>, pb::IBufferMessage {
    private static readonly pb::MessageParser<LocationToleranceResult> _parser = new pb::MessageParser<LocationToleranceResult>(() => new LocationToleranceResult());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<LocationToleranceResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocationToleranceResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocationToleranceResult(LocationToleranceResult other) : this() {
      locationToleranceId_ = other.locationToleranceId_;
      featureId_ = other.featureId_;
      nominalPointInReportCoordinates_ = other.nominalPointInReportCoordinates_ != null ? other.nominalPointInReportCoordinates_.Clone() : null;
      toleranceZoneSurfaceNormalInReportCoordinates_ = other.toleranceZoneSurfaceNormalInReportCoordinates_ != null ? other.toleranceZoneSurfaceNormalInReportCoordinates_.Clone() : null;
      upperTolerance_ = other.upperTolerance_;
      lowerTolerance_ = other.lowerTolerance_;
      nominalValue_ = other.nominalValue_;
      measuredValues_ = other.measuredValues_.Clone();
      minMeasuredValue_ = other.minMeasuredValue_;
      maxMeasuredValue_ = other.maxMeasuredValue_;
      isInTolerance_ = other.isInTolerance_;
      tolerancedFeatureInMeasuredCoordinates_ = other.tolerancedFeatureInMeasuredCoordinates_.Clone();
      tolerancedFeatureInReportCoordinates_ = other.tolerancedFeatureInReportCoordinates_.Clone();
      associatedFeatureShapeInMeasuredCoordinates_ = other.associatedFeatureShapeInMeasuredCoordinates_ != null ? other.associatedFeatureShapeInMeasuredCoordinates_.Clone() : null;
      locationDeviation_ = other.locationDeviation_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocationToleranceResult Clone() {
      return new LocationToleranceResult(this);
    }

    /// <summary>Field number for the "locationToleranceId" field.</summary>
    public const int LocationToleranceIdFieldNumber = 1;
    private ulong locationToleranceId_;
    /// <summary>
    /// Identifier of the LocationTolerance that was measured
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong LocationToleranceId {
      get { return locationToleranceId_; }
      set {
        locationToleranceId_ = value;
      }
    }

    /// <summary>Field number for the "featureId" field.</summary>
    public const int FeatureIdFieldNumber = 2;
    private ulong featureId_;
    /// <summary>
    /// Identifier of the toleranced feature
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    /// <summary>Field number for the "nominalPointInReportCoordinates" field.</summary>
    public const int NominalPointInReportCoordinatesFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.Vector3 nominalPointInReportCoordinates_;
    /// <summary>
    /// The nominal point of the toleranced feature in report coordinates.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 NominalPointInReportCoordinates {
      get { return nominalPointInReportCoordinates_; }
      set {
        nominalPointInReportCoordinates_ = value;
      }
    }

    /// <summary>Field number for the "toleranceZoneSurfaceNormalInReportCoordinates" field.</summary>
    public const int ToleranceZoneSurfaceNormalInReportCoordinatesFieldNumber = 4;
    private global::Garrolor.FeatureCommunication.Vector3 toleranceZoneSurfaceNormalInReportCoordinates_;
    /// <summary>
    /// The tolerance zone surface normal in report coordinates.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 ToleranceZoneSurfaceNormalInReportCoordinates {
      get { return toleranceZoneSurfaceNormalInReportCoordinates_; }
      set {
        toleranceZoneSurfaceNormalInReportCoordinates_ = value;
      }
    }

    /// <summary>Field number for the "upperTolerance" field.</summary>
    public const int UpperToleranceFieldNumber = 5;
    private double upperTolerance_;
    /// <summary>
    /// The upper tolerance
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double UpperTolerance {
      get { return upperTolerance_; }
      set {
        upperTolerance_ = value;
      }
    }

    /// <summary>Field number for the "lowerTolerance" field.</summary>
    public const int LowerToleranceFieldNumber = 6;
    private double lowerTolerance_;
    /// <summary>
    /// The lower tolerance
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double LowerTolerance {
      get { return lowerTolerance_; }
      set {
        lowerTolerance_ = value;
      }
    }

    /// <summary>Field number for the "nominalValue" field.</summary>
    public const int NominalValueFieldNumber = 7;
    private double nominalValue_;
    /// <summary>
    /// The nominal value
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double NominalValue {
      get { return nominalValue_; }
      set {
        nominalValue_ = value;
      }
    }

    /// <summary>Field number for the "measuredValues" field.</summary>
    public const int MeasuredValuesFieldNumber = 8;
    private static readonly pb::FieldCodec<double> _repeated_measuredValues_codec
        = pb::FieldCodec.ForDouble(66);
    private readonly pbc::RepeatedField<double> measuredValues_ = new pbc::RepeatedField<double>();
    /// <summary>
    /// The measured values.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<double> MeasuredValues {
      get { return measuredValues_; }
    }

    /// <summary>Field number for the "minMeasuredValue" field.</summary>
    public const int MinMeasuredValueFieldNumber = 9;
    private double minMeasuredValue_;
    /// <summary>
    /// The minimum of all measured values
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double MinMeasuredValue {
      get { return minMeasuredValue_; }
      set {
        minMeasuredValue_ = value;
      }
    }

    /// <summary>Field number for the "maxMeasuredValue" field.</summary>
    public const int MaxMeasuredValueFieldNumber = 10;
    private double maxMeasuredValue_;
    /// <summary>
    /// The maximum of all measured values
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double MaxMeasuredValue {
      get { return maxMeasuredValue_; }
      set {
        maxMeasuredValue_ = value;
      }
    }

    /// <summary>Field number for the "isInTolerance" field.</summary>
    public const int IsInToleranceFieldNumber = 11;
    private bool isInTolerance_;
    /// <summary>
    /// Whether the measurement is within tolerance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsInTolerance {
      get { return isInTolerance_; }
      set {
        isInTolerance_ = value;
      }
    }

    /// <summary>Field number for the "tolerancedFeatureInMeasuredCoordinates" field.</summary>
    public const int TolerancedFeatureInMeasuredCoordinatesFieldNumber = 12;
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Vector3> _repeated_tolerancedFeatureInMeasuredCoordinates_codec
        = pb::FieldCodec.ForMessage(98, global::Garrolor.FeatureCommunication.Vector3.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> tolerancedFeatureInMeasuredCoordinates_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3>();
    /// <summary>
    /// The points of the toleranced feature in measured coordinates.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> TolerancedFeatureInMeasuredCoordinates {
      get { return tolerancedFeatureInMeasuredCoordinates_; }
    }

    /// <summary>Field number for the "tolerancedFeatureInReportCoordinates" field.</summary>
    public const int TolerancedFeatureInReportCoordinatesFieldNumber = 13;
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Vector3> _repeated_tolerancedFeatureInReportCoordinates_codec
        = pb::FieldCodec.ForMessage(106, global::Garrolor.FeatureCommunication.Vector3.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> tolerancedFeatureInReportCoordinates_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3>();
    /// <summary>
    /// The points of the toleranced feature in report coordinates.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> TolerancedFeatureInReportCoordinates {
      get { return tolerancedFeatureInReportCoordinates_; }
    }

    /// <summary>Field number for the "associatedFeatureShapeInMeasuredCoordinates" field.</summary>
    public const int AssociatedFeatureShapeInMeasuredCoordinatesFieldNumber = 14;
    private global::Garrolor.FeatureCommunication.Shape associatedFeatureShapeInMeasuredCoordinates_;
    /// <summary>
    /// The associated feature shape in measured coordinates.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Shape AssociatedFeatureShapeInMeasuredCoordinates {
      get { return associatedFeatureShapeInMeasuredCoordinates_; }
      set {
        associatedFeatureShapeInMeasuredCoordinates_ = value;
      }
    }

    /// <summary>Field number for the "locationDeviation" field.</summary>
    public const int LocationDeviationFieldNumber = 15;
    private double locationDeviation_;
    /// <summary>
    /// The location deviation.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double LocationDeviation {
      get { return locationDeviation_; }
      set {
        locationDeviation_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as LocationToleranceResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(LocationToleranceResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (LocationToleranceId != other.LocationToleranceId) return false;
      if (FeatureId != other.FeatureId) return false;
      if (!object.Equals(NominalPointInReportCoordinates, other.NominalPointInReportCoordinates)) return false;
      if (!object.Equals(ToleranceZoneSurfaceNormalInReportCoordinates, other.ToleranceZoneSurfaceNormalInReportCoordinates)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperTolerance, other.UpperTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerTolerance, other.LowerTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(NominalValue, other.NominalValue)) return false;
      if(!measuredValues_.Equals(other.measuredValues_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MinMeasuredValue, other.MinMeasuredValue)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MaxMeasuredValue, other.MaxMeasuredValue)) return false;
      if (IsInTolerance != other.IsInTolerance) return false;
      if(!tolerancedFeatureInMeasuredCoordinates_.Equals(other.tolerancedFeatureInMeasuredCoordinates_)) return false;
      if(!tolerancedFeatureInReportCoordinates_.Equals(other.tolerancedFeatureInReportCoordinates_)) return false;
      if (!object.Equals(AssociatedFeatureShapeInMeasuredCoordinates, other.AssociatedFeatureShapeInMeasuredCoordinates)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LocationDeviation, other.LocationDeviation)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (LocationToleranceId != 0UL) hash ^= LocationToleranceId.GetHashCode();
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      if (nominalPointInReportCoordinates_ != null) hash ^= NominalPointInReportCoordinates.GetHashCode();
      if (toleranceZoneSurfaceNormalInReportCoordinates_ != null) hash ^= ToleranceZoneSurfaceNormalInReportCoordinates.GetHashCode();
      if (UpperTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperTolerance);
      if (LowerTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerTolerance);
      if (NominalValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(NominalValue);
      hash ^= measuredValues_.GetHashCode();
      if (MinMeasuredValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MinMeasuredValue);
      if (MaxMeasuredValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MaxMeasuredValue);
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      hash ^= tolerancedFeatureInMeasuredCoordinates_.GetHashCode();
      hash ^= tolerancedFeatureInReportCoordinates_.GetHashCode();
      if (associatedFeatureShapeInMeasuredCoordinates_ != null) hash ^= AssociatedFeatureShapeInMeasuredCoordinates.GetHashCode();
      if (LocationDeviation != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LocationDeviation);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (LocationToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(LocationToleranceId);
      }
      if (FeatureId != 0UL) {
        output.WriteRawTag(17);
        output.WriteFixed64(FeatureId);
      }
      if (nominalPointInReportCoordinates_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(NominalPointInReportCoordinates);
      }
      if (toleranceZoneSurfaceNormalInReportCoordinates_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(ToleranceZoneSurfaceNormalInReportCoordinates);
      }
      if (UpperTolerance != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(UpperTolerance);
      }
      if (LowerTolerance != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(LowerTolerance);
      }
      if (NominalValue != 0D) {
        output.WriteRawTag(57);
        output.WriteDouble(NominalValue);
      }
      measuredValues_.WriteTo(ref output, _repeated_measuredValues_codec);
      if (MinMeasuredValue != 0D) {
        output.WriteRawTag(73);
        output.WriteDouble(MinMeasuredValue);
      }
      if (MaxMeasuredValue != 0D) {
        output.WriteRawTag(81);
        output.WriteDouble(MaxMeasuredValue);
      }
      if (IsInTolerance != false) {
        output.WriteRawTag(88);
        output.WriteBool(IsInTolerance);
      }
      tolerancedFeatureInMeasuredCoordinates_.WriteTo(ref output, _repeated_tolerancedFeatureInMeasuredCoordinates_codec);
      tolerancedFeatureInReportCoordinates_.WriteTo(ref output, _repeated_tolerancedFeatureInReportCoordinates_codec);
      if (associatedFeatureShapeInMeasuredCoordinates_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(AssociatedFeatureShapeInMeasuredCoordinates);
      }
      if (LocationDeviation != 0D) {
        output.WriteRawTag(121);
        output.WriteDouble(LocationDeviation);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (LocationToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (FeatureId != 0UL) {
        size += 1 + 8;
      }
      if (nominalPointInReportCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NominalPointInReportCoordinates);
      }
      if (toleranceZoneSurfaceNormalInReportCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ToleranceZoneSurfaceNormalInReportCoordinates);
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
      size += measuredValues_.CalculateSize(_repeated_measuredValues_codec);
      if (MinMeasuredValue != 0D) {
        size += 1 + 8;
      }
      if (MaxMeasuredValue != 0D) {
        size += 1 + 8;
      }
      if (IsInTolerance != false) {
        size += 1 + 1;
      }
      size += tolerancedFeatureInMeasuredCoordinates_.CalculateSize(_repeated_tolerancedFeatureInMeasuredCoordinates_codec);
      size += tolerancedFeatureInReportCoordinates_.CalculateSize(_repeated_tolerancedFeatureInReportCoordinates_codec);
      if (associatedFeatureShapeInMeasuredCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AssociatedFeatureShapeInMeasuredCoordinates);
      }
      if (LocationDeviation != 0D) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(LocationToleranceResult other) {
      if (other == null) {
        return;
      }
      if (other.LocationToleranceId != 0UL) {
        LocationToleranceId = other.LocationToleranceId;
      }
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
      }
      if (other.nominalPointInReportCoordinates_ != null) {
        if (nominalPointInReportCoordinates_ == null) {
          NominalPointInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
        }
        NominalPointInReportCoordinates.MergeFrom(other.NominalPointInReportCoordinates);
      }
      if (other.toleranceZoneSurfaceNormalInReportCoordinates_ != null) {
        if (toleranceZoneSurfaceNormalInReportCoordinates_ == null) {
          ToleranceZoneSurfaceNormalInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
        }
        ToleranceZoneSurfaceNormalInReportCoordinates.MergeFrom(other.ToleranceZoneSurfaceNormalInReportCoordinates);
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
      tolerancedFeatureInReportCoordinates_.Add(other.tolerancedFeatureInReportCoordinates_);
      if (other.associatedFeatureShapeInMeasuredCoordinates_ != null) {
        if (associatedFeatureShapeInMeasuredCoordinates_ == null) {
          AssociatedFeatureShapeInMeasuredCoordinates = new global::Garrolor.FeatureCommunication.Shape();
        }
        AssociatedFeatureShapeInMeasuredCoordinates.MergeFrom(other.AssociatedFeatureShapeInMeasuredCoordinates);
      }
      if (other.LocationDeviation != 0D) {
        LocationDeviation = other.LocationDeviation;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            LocationToleranceId = input.ReadFixed64();
            break;
          }
          case 17: {
            FeatureId = input.ReadFixed64();
            break;
          }
          case 26: {
            if (nominalPointInReportCoordinates_ == null) {
              NominalPointInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(NominalPointInReportCoordinates);
            break;
          }
          case 34: {
            if (toleranceZoneSurfaceNormalInReportCoordinates_ == null) {
              ToleranceZoneSurfaceNormalInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ToleranceZoneSurfaceNormalInReportCoordinates);
            break;
          }
          case 41: {
            UpperTolerance = input.ReadDouble();
            break;
          }
          case 49: {
            LowerTolerance = input.ReadDouble();
            break;
          }
          case 57: {
            NominalValue = input.ReadDouble();
            break;
          }
          case 66:
          case 65: {
            measuredValues_.AddEntriesFrom(ref input, _repeated_measuredValues_codec);
            break;
          }
          case 73: {
            MinMeasuredValue = input.ReadDouble();
            break;
          }
          case 81: {
            MaxMeasuredValue = input.ReadDouble();
            break;
          }
          case 88: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 98: {
            tolerancedFeatureInMeasuredCoordinates_.AddEntriesFrom(ref input, _repeated_tolerancedFeatureInMeasuredCoordinates_codec);
            break;
          }
          case 106: {
            tolerancedFeatureInReportCoordinates_.AddEntriesFrom(ref input, _repeated_tolerancedFeatureInReportCoordinates_codec);
            break;
          }
          case 114: {
            if (associatedFeatureShapeInMeasuredCoordinates_ == null) {
              AssociatedFeatureShapeInMeasuredCoordinates = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(AssociatedFeatureShapeInMeasuredCoordinates);
            break;
          }
          case 121: {
            LocationDeviation = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
