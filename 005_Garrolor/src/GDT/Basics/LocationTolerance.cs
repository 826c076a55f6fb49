/*
 * Describes one location tolerance (its id, the feature it applies to, a surface-normal vector for
 * the tolerance zone, upper and lower limits and a math type) and encodes it in the protobuf
 * binary format. The vector is the only nested message: it may be null, is written only when
 * present, and is merged into rather than replaced when parsing or MergeFrom supplies one. Zero
 * numbers and the Default math type are left off the wire, and unrecognized tags are kept and
 * re-emitted after the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class LocationTolerance : pb::IMessage<LocationTolerance>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<LocationTolerance> _parser = new pb::MessageParser<LocationTolerance>(() => new LocationTolerance());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<LocationTolerance> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // This is entry 0 of the shared file descriptor's message list; reflection and JSON output
      // depend on this index matching the type.
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public LocationTolerance() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// The vector is cloned when present and left null otherwise, so later edits to either copy's
    /// vector stay separate; scalars and the enum copy by value.
    /// </summary>
    public LocationTolerance(LocationTolerance other) : this() {
      locationToleranceId_ = other.locationToleranceId_;
      featureId_ = other.featureId_;
      toleranceZoneSurfaceNormalInReportCoordinates_ = other.toleranceZoneSurfaceNormalInReportCoordinates_ != null ? other.toleranceZoneSurfaceNormalInReportCoordinates_.Clone() : null;
      upperTolerance_ = other.upperTolerance_;
      lowerTolerance_ = other.lowerTolerance_;
      featureMathType_ = other.featureMathType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public LocationTolerance Clone() {
      return new LocationTolerance(this);
    }

    public const int LocationToleranceIdFieldNumber = 1;
    /// <summary>
    /// Both ids are fixed64 with tags 9 and 17 (fields 1 and 2, wire type 1), so each costs 9 bytes
    /// when nonzero and nothing when 0.
    /// </summary>
    private ulong locationToleranceId_;
    public ulong LocationToleranceId {
      get { return locationToleranceId_; }
      set {
        locationToleranceId_ = value;
      }
    }

    public const int FeatureIdFieldNumber = 2;
    private ulong featureId_;
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    public const int ToleranceZoneSurfaceNormalInReportCoordinatesFieldNumber = 3;
    /// <summary>
    /// Null means absent: Equals, the hash, writing, sizing and merging all branch on it, and
    /// assigning null drops the field from output.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 toleranceZoneSurfaceNormalInReportCoordinates_;
    public global::Garrolor.FeatureCommunication.Vector3 ToleranceZoneSurfaceNormalInReportCoordinates {
      get { return toleranceZoneSurfaceNormalInReportCoordinates_; }
      set {
        toleranceZoneSurfaceNormalInReportCoordinates_ = value;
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

    public const int FeatureMathTypeFieldNumber = 6;
    /// <summary>
    /// Starts at Default, the value every method treats as unset, so it is not written and does not
    /// affect the hash.
    /// </summary>
    private global::Garrolor.GDT.Basics.MathType featureMathType_ = global::Garrolor.GDT.Basics.MathType.Default;
    public global::Garrolor.GDT.Basics.MathType FeatureMathType {
      get { return featureMathType_; }
      set {
        featureMathType_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as LocationTolerance);
    }

    /// <summary>
    /// The vector is compared through object.Equals, so two nulls match, and null never matches a
    /// present vector even if its contents are all default. Doubles compare by bit pattern, so 0.0
    /// and -0.0 differ.
    /// </summary>
    public bool Equals(LocationTolerance other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (LocationToleranceId != other.LocationToleranceId) return false;
      if (FeatureId != other.FeatureId) return false;
      if (!object.Equals(ToleranceZoneSurfaceNormalInReportCoordinates, other.ToleranceZoneSurfaceNormalInReportCoordinates)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperTolerance, other.UpperTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerTolerance, other.LowerTolerance)) return false;
      if (FeatureMathType != other.FeatureMathType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (LocationToleranceId != 0UL) hash ^= LocationToleranceId.GetHashCode();
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      // A null vector adds nothing to the hash; a present one XORs in its own hash.
      if (toleranceZoneSurfaceNormalInReportCoordinates_ != null) hash ^= ToleranceZoneSurfaceNormalInReportCoordinates.GetHashCode();
      if (UpperTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperTolerance);
      if (LowerTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerTolerance);
      if (FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) hash ^= FeatureMathType.GetHashCode();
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
    /// Fields go out in field-number order. The vector uses tag 26 (field 3, wire type 2), followed
    /// by a length that WriteMessage takes from the vector's own size and then the vector's bytes.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (LocationToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(LocationToleranceId);
      }
      if (FeatureId != 0UL) {
        output.WriteRawTag(17);
        output.WriteFixed64(FeatureId);
      }
      if (toleranceZoneSurfaceNormalInReportCoordinates_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(ToleranceZoneSurfaceNormalInReportCoordinates);
      }
      if (UpperTolerance != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(UpperTolerance);
      }
      if (LowerTolerance != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(LowerTolerance);
      }
      if (FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) {
        output.WriteRawTag(48);
        // The enum is written as the varint of its integer value.
        output.WriteEnum((int) FeatureMathType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Mirrors InternalWriteTo entry for entry; with both ids and both limits set and nothing else,
    /// the size is 4 × 9 = 36 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (LocationToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (FeatureId != 0UL) {
        size += 1 + 8;
      }
      if (toleranceZoneSurfaceNormalInReportCoordinates_ != null) {
        // ComputeMessageSize already includes the vector's length prefix and body, so the 1 here
        // is only the tag.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ToleranceZoneSurfaceNormalInReportCoordinates);
      }
      if (UpperTolerance != 0D) {
        size += 1 + 8;
      }
      if (LowerTolerance != 0D) {
        size += 1 + 8;
      }
      if (FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) {
        // This is the varint size of the enum number: a small nonnegative value such as 1 takes 1
        // byte, giving 2 in total, while a negative value takes 10.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FeatureMathType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Nonzero ids and limits and a non-Default math type overwrite this message's values. A
    /// present vector is merged into this message's vector through its MergeFrom, after creating an
    /// empty one if none exists. A null other is ignored.
    /// </summary>
    public void MergeFrom(LocationTolerance other) {
      if (other == null) {
        return;
      }
      if (other.LocationToleranceId != 0UL) {
        LocationToleranceId = other.LocationToleranceId;
      }
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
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
      if (other.FeatureMathType != global::Garrolor.GDT.Basics.MathType.Default) {
        FeatureMathType = other.FeatureMathType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Dispatches on each tag until end of input; unlisted tags, including known field numbers with
    /// a different wire type, go to the unknown set.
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
            LocationToleranceId = input.ReadFixed64();
            break;
          }
          case 17: {
            FeatureId = input.ReadFixed64();
            break;
          }
          case 26: {
            // If tag 26 appears more than once, later occurrences merge into the same vector
            // instead of replacing it.
            if (toleranceZoneSurfaceNormalInReportCoordinates_ == null) {
              ToleranceZoneSurfaceNormalInReportCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ToleranceZoneSurfaceNormalInReportCoordinates);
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
          case 48: {
            // The raw integer is cast without a range check, so an enum number this code does not
            // declare is stored as is.
            FeatureMathType = (global::Garrolor.GDT.Basics.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}
