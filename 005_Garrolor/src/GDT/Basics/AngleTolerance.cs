/*
 * Holds one angle tolerance: an id, a list of feature ids, upper and lower limits in radians, an
 * origin and a toleranced feature id, and two optional Vector3 normals. It converts to and from
 * the Protocol Buffers binary format. Writes and size counts both skip zero scalars and null
 * nested vectors, and they must agree byte for byte. Parsing and MergeFrom fold incoming data into
 * an existing instance rather than replacing it. Tags the code does not recognise are kept in
 * _unknownFields and written back out after the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class AngleTolerance : pb::IMessage<AngleTolerance>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory makes an empty instance; parsing then fills that instance
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<AngleTolerance> _parser = new pb::MessageParser<AngleTolerance>(() => new AngleTolerance());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; every method that uses it checks
    /// for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<AngleTolerance> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Picks the entry at index 2 of the message types in GDTBasicsReflection.Descriptor, so that
      // index must match where this message sits in that descriptor.
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[2]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public AngleTolerance() {
      OnConstruction();
    }

    /// <summary>
    /// Hook run by every constructor, because the copy constructor chains through this(); it runs
    /// before any field is copied. If no partial body is supplied, the call is removed.
    /// </summary>
    partial void OnConstruction();

    /// <summary>
    /// Makes a deep copy: the repeated list and both normals are cloned, and a null normal stays
    /// null. Editing the copy's FeatureIds or normals leaves the source untouched.
    /// </summary>
    public AngleTolerance(AngleTolerance other) : this() {
      angleToleranceId_ = other.angleToleranceId_;
      featureIds_ = other.featureIds_.Clone();
      upperToleranceInRadians_ = other.upperToleranceInRadians_;
      lowerToleranceInRadians_ = other.lowerToleranceInRadians_;
      originFeatureId_ = other.originFeatureId_;
      tolerancedFeatureId_ = other.tolerancedFeatureId_;
      workplaneSurfaceNormalInReportCoordinates_ = other.workplaneSurfaceNormalInReportCoordinates_ != null ? other.workplaneSurfaceNormalInReportCoordinates_.Clone() : null;
      viewSurfaceNormal_ = other.viewSurfaceNormal_ != null ? other.viewSurfaceNormal_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public AngleTolerance Clone() {
      return new AngleTolerance(this);
    }

    public const int AngleToleranceIdFieldNumber = 1;
    private ulong angleToleranceId_;
    public ulong AngleToleranceId {
      get { return angleToleranceId_; }
      set {
        angleToleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2, the length-delimited wire type, so the list is written packed:
    /// one tag, a length, then 8 bytes per id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Readonly and never null; callers change the list in place through FeatureIds, because there
    /// is no setter.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int UpperToleranceInRadiansFieldNumber = 3;
    private double upperToleranceInRadians_;
    public double UpperToleranceInRadians {
      get { return upperToleranceInRadians_; }
      set {
        upperToleranceInRadians_ = value;
      }
    }

    public const int LowerToleranceInRadiansFieldNumber = 4;
    private double lowerToleranceInRadians_;
    public double LowerToleranceInRadians {
      get { return lowerToleranceInRadians_; }
      set {
        lowerToleranceInRadians_ = value;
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

    public const int WorkplaneSurfaceNormalInReportCoordinatesFieldNumber = 8;
    /// <summary>
    /// Null means the field is absent, so it is not written and not counted in the size. The setter
    /// takes null as given.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 workplaneSurfaceNormalInReportCoordinates_;
    public global::Garrolor.FeatureCommunication.Vector3 WorkplaneSurfaceNormalInReportCoordinates {
      get { return workplaneSurfaceNormalInReportCoordinates_; }
      set {
        workplaneSurfaceNormalInReportCoordinates_ = value;
      }
    }

    public const int ViewSurfaceNormalFieldNumber = 9;
    private global::Garrolor.FeatureCommunication.Vector3 viewSurfaceNormal_;
    public global::Garrolor.FeatureCommunication.Vector3 ViewSurfaceNormal {
      get { return viewSurfaceNormal_; }
      set {
        viewSurfaceNormal_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as AngleTolerance);
    }

    public bool Equals(AngleTolerance other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AngleToleranceId != other.AngleToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      // Compares the raw bits, so NaN equals NaN while 0.0 and -0.0 count as different.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperToleranceInRadians, other.UpperToleranceInRadians)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerToleranceInRadians, other.LowerToleranceInRadians)) return false;
      if (OriginFeatureId != other.OriginFeatureId) return false;
      if (TolerancedFeatureId != other.TolerancedFeatureId) return false;
      if (!object.Equals(WorkplaneSurfaceNormalInReportCoordinates, other.WorkplaneSurfaceNormalInReportCoordinates)) return false;
      if (!object.Equals(ViewSurfaceNormal, other.ViewSurfaceNormal)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // XORs the hashes of non-default fields onto a seed of 1. Fields left at zero or null add
      // nothing, which keeps equal messages hashing the same.
      int hash = 1;
      if (AngleToleranceId != 0UL) hash ^= AngleToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (UpperToleranceInRadians != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperToleranceInRadians);
      if (LowerToleranceInRadians != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerToleranceInRadians);
      if (OriginFeatureId != 0UL) hash ^= OriginFeatureId.GetHashCode();
      if (TolerancedFeatureId != 0UL) hash ^= TolerancedFeatureId.GetHashCode();
      if (workplaneSurfaceNormalInReportCoordinates_ != null) hash ^= WorkplaneSurfaceNormalInReportCoordinates.GetHashCode();
      if (viewSurfaceNormal_ != null) hash ^= ViewSurfaceNormal.GetHashCode();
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
      // Tag 9 is (1 << 3) | 1: field 1 with the 64-bit wire type, followed by exactly 8 bytes.
      if (AngleToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(AngleToleranceId);
      }
      // An empty list writes nothing; otherwise it writes the packed form under tag 18.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (UpperToleranceInRadians != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(UpperToleranceInRadians);
      }
      if (LowerToleranceInRadians != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(LowerToleranceInRadians);
      }
      if (OriginFeatureId != 0UL) {
        output.WriteRawTag(49);
        output.WriteFixed64(OriginFeatureId);
      }
      if (TolerancedFeatureId != 0UL) {
        output.WriteRawTag(57);
        output.WriteFixed64(TolerancedFeatureId);
      }
      // Tag 66 is (8 << 3) | 2. WriteMessage puts a length prefix before the nested bytes.
      if (workplaneSurfaceNormalInReportCoordinates_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(WorkplaneSurfaceNormalInReportCoordinates);
      }
      if (viewSurfaceNormal_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(ViewSurfaceNormal);
      }
      // Unknown fields go out last, after all known fields, in the order they were gathered.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      // Must mirror InternalWriteTo exactly, because the output size is planned from this value.
      int size = 0;
      if (AngleToleranceId != 0UL) {
        // One tag byte plus 8 fixed bytes. For example, an id plus both tolerances comes to 3 × 9
        // = 27 bytes.
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (UpperToleranceInRadians != 0D) {
        size += 1 + 8;
      }
      if (LowerToleranceInRadians != 0D) {
        size += 1 + 8;
      }
      if (OriginFeatureId != 0UL) {
        size += 1 + 8;
      }
      if (TolerancedFeatureId != 0UL) {
        size += 1 + 8;
      }
      if (workplaneSurfaceNormalInReportCoordinates_ != null) {
        // ComputeMessageSize already counts the nested length prefix, so only the one tag byte is
        // added.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(WorkplaneSurfaceNormalInReportCoordinates);
      }
      if (viewSurfaceNormal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ViewSurfaceNormal);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Scalars are copied only when non-zero in other, so a merge can never reset a field back to
    /// zero. A null other does nothing.
    /// </summary>
    public void MergeFrom(AngleTolerance other) {
      if (other == null) {
        return;
      }
      if (other.AngleToleranceId != 0UL) {
        AngleToleranceId = other.AngleToleranceId;
      }
      // Appends rather than replaces. Merging [5] into [5, 7] gives [5, 7, 5], and duplicates are
      // kept.
      featureIds_.Add(other.featureIds_);
      if (other.UpperToleranceInRadians != 0D) {
        UpperToleranceInRadians = other.UpperToleranceInRadians;
      }
      if (other.LowerToleranceInRadians != 0D) {
        LowerToleranceInRadians = other.LowerToleranceInRadians;
      }
      if (other.OriginFeatureId != 0UL) {
        OriginFeatureId = other.OriginFeatureId;
      }
      if (other.TolerancedFeatureId != 0UL) {
        TolerancedFeatureId = other.TolerancedFeatureId;
      }
      // Creates an empty normal if this side has none, then merges field by field, so values
      // already set survive unless other overrides them.
      if (other.workplaneSurfaceNormalInReportCoordinates_ != null) {
        if (workplaneSurfaceNormalInReportCoordinates_ == null) {
          WorkplaneSurfaceNormalInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
        }
        WorkplaneSurfaceNormalInReportCoordinates.MergeFrom(other.WorkplaneSurfaceNormalInReportCoordinates);
      }
      if (other.viewSurfaceNormal_ != null) {
        if (viewSurfaceNormal_ == null) {
          ViewSurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
        }
        ViewSurfaceNormal.MergeFrom(other.ViewSurfaceNormal);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below, including a known field number sent with another wire
            // type, is kept here so it is not lost.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            AngleToleranceId = input.ReadFixed64();
            break;
          }
          // Accepts both packed form (18) and one-id-per-tag form (17, the 64-bit wire type); both
          // append to the list.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            UpperToleranceInRadians = input.ReadDouble();
            break;
          }
          case 33: {
            LowerToleranceInRadians = input.ReadDouble();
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
          case 66: {
            // If field 8 appears more than once, each later occurrence merges into the same
            // Vector3 instead of replacing it.
            if (workplaneSurfaceNormalInReportCoordinates_ == null) {
              WorkplaneSurfaceNormalInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(WorkplaneSurfaceNormalInReportCoordinates);
            break;
          }
          case 74: {
            if (viewSurfaceNormal_ == null) {
              ViewSurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ViewSurfaceNormal);
            break;
          }
        }
      }
    }

  }

}
