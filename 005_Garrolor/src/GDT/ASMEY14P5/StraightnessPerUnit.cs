/*
 * Represents a straightness-per-unit tolerance as a protobuf message: an id, feature ids, a zone
 * shape symbol, a tolerance value, a per-unit extent and an optional view surface normal. Output
 * runs from WriteTo through the stream into InternalWriteTo, and CalculateSize has to count the
 * same bytes in the same branches. Input runs from MergeFrom(CodedInputStream) through the stream
 * into InternalMergeFrom. A zero id, zero doubles, a None symbol, an empty list and a null vector
 * are left off the wire and ignored by MergeFrom(StraightnessPerUnit), so setting a field to its
 * default cannot be told apart from not setting it. Unrecognised tags are kept in _unknownFields
 * and written out after the known ones.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class StraightnessPerUnit : pb::IMessage<StraightnessPerUnit>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<StraightnessPerUnit> _parser = new pb::MessageParser<StraightnessPerUnit>(() => new StraightnessPerUnit());
    /// <summary>
    /// Null until an unrecognised tag is parsed or unknown fields arrive by merge or clone; null
    /// means there is nothing extra to hash, size or write.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<StraightnessPerUnit> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Selects this message's descriptor by its index in the reflection class's message list, so
      // the index must follow the schema's order.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[11]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public StraightnessPerUnit() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// The feature id list is cloned, and the vector goes through its own Clone, so the copy holds
    /// its own list instead of sharing the source's.
    /// </summary>
    public StraightnessPerUnit(StraightnessPerUnit other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      toleranceZoneShapeSymbol_ = other.toleranceZoneShapeSymbol_;
      tolerance_ = other.tolerance_;
      perUnitExtent_ = other.perUnitExtent_;
      viewSurfaceNormal_ = other.viewSurfaceNormal_ != null ? other.viewSurfaceNormal_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public StraightnessPerUnit Clone() {
      return new StraightnessPerUnit(this);
    }

    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 (16) plus wire type 2, so the ids are packed after one tag and one length.
    /// For example, two ids cost 1 + 1 + 16 = 18 bytes.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceZoneShapeSymbolFieldNumber = 3;
    private global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol toleranceZoneShapeSymbol_ = global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None;
    public global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol ToleranceZoneShapeSymbol {
      get { return toleranceZoneShapeSymbol_; }
      set {
        toleranceZoneShapeSymbol_ = value;
      }
    }

    public const int ToleranceFieldNumber = 4;
    private double tolerance_;
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    public const int PerUnitExtentFieldNumber = 5;
    /// <summary>
    /// A zero extent counts as unset: it is not written, not hashed, and not copied by MergeFrom.
    /// </summary>
    private double perUnitExtent_;
    public double PerUnitExtent {
      get { return perUnitExtent_; }
      set {
        perUnitExtent_ = value;
      }
    }

    public const int ViewSurfaceNormalFieldNumber = 7;
    private global::Garrolor.FeatureCommunication.Vector3 viewSurfaceNormal_;
    public global::Garrolor.FeatureCommunication.Vector3 ViewSurfaceNormal {
      get { return viewSurfaceNormal_; }
      set {
        viewSurfaceNormal_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as StraightnessPerUnit);
    }

    public bool Equals(StraightnessPerUnit other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (ToleranceZoneShapeSymbol != other.ToleranceZoneShapeSymbol) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      // Compared by bit pattern like Tolerance, so -0.0 and 0.0 count as different extents while
      // identical NaNs count as equal.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent, other.PerUnitExtent)) return false;
      if (!object.Equals(ViewSurfaceNormal, other.ViewSurfaceNormal)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) hash ^= ToleranceZoneShapeSymbol.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      // Only non-default fields change the hash, and XOR makes the order of these steps
      // irrelevant.
      if (PerUnitExtent != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent);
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
      if (ToleranceId != 0UL) {
        // Tag 9 is field 1 (8) plus wire type 1, so the id takes a fixed eight bytes.
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        output.WriteRawTag(24);
        output.WriteEnum((int) ToleranceZoneShapeSymbol);
      }
      if (Tolerance != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(Tolerance);
      }
      if (PerUnitExtent != 0D) {
        // Tag 41 is field 5 (40) plus wire type 1, and Tolerance's tag 33 is field 4 (32) plus 1,
        // so both doubles take eight bytes after their tag.
        output.WriteRawTag(41);
        output.WriteDouble(PerUnitExtent);
      }
      if (viewSurfaceNormal_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(ViewSurfaceNormal);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree with InternalWriteTo. For example, with Tolerance and PerUnitExtent set and
    /// everything else default, the size is (1 + 8) + (1 + 8) = 18 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneShapeSymbol);
      }
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (PerUnitExtent != 0D) {
        size += 1 + 8;
      }
      if (viewSurfaceNormal_ != null) {
        // The message size includes the vector's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ViewSurfaceNormal);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Non-default scalars from other overwrite this message's values, the feature id list is
    /// appended, and the vector is merged through its own MergeFrom; a null other is ignored.
    /// </summary>
    public void MergeFrom(StraightnessPerUnit other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      featureIds_.Add(other.featureIds_);
      if (other.ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        ToleranceZoneShapeSymbol = other.ToleranceZoneShapeSymbol;
      }
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.PerUnitExtent != 0D) {
        PerUnitExtent = other.PerUnitExtent;
      }
      // If this message has no vector yet, an empty one is created before merging, so other's
      // vector is never held here by reference.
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
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag give its wire type, and type 4 marks the end of a group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags with no case here, including a known field number with a different wire type,
            // are kept in _unknownFields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Field 2 is read whether it arrives packed (18) or as one fixed64 id per tag (17).
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 24: {
            // The enum cast accepts any number, so values outside the enum's members are kept as
            // read.
            ToleranceZoneShapeSymbol = (global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol) input.ReadEnum();
            break;
          }
          case 33: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 41: {
            PerUnitExtent = input.ReadDouble();
            break;
          }
          case 58: {
            // Repeated field 7 entries merge into one vector instead of replacing it.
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
