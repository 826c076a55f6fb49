/*
 * Holds one tolerance record as a protobuf message: an id, a list of feature ids, a zone shape
 * symbol, two doubles and five optional nested messages, along with the code that converts it to
 * and from the protobuf wire format. Setters store values directly. InternalWriteTo emits each
 * field that differs from its default, in field-number order, and CalculateSize must predict
 * exactly the bytes that method writes. InternalMergeFrom reads tags back in any order into the
 * same fields. Tags it does not recognise are kept in _unknownFields and written out again, so
 * they survive a read-modify-write round trip. The copy constructor and MergeFrom copy or combine
 * instances, cloning or merging the nested messages rather than sharing them.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class StraightnessPerUnit : pb::IMessage<StraightnessPerUnit>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all parses; its factory yields a fresh empty instance that the parser then fills
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<StraightnessPerUnit> _parser = new pb::MessageParser<StraightnessPerUnit>(() => new StraightnessPerUnit());
    /// <summary>
    /// Stays null until InternalMergeFrom meets an unrecognised tag or MergeFrom brings some in;
    /// the write, size, equality and hash code all include it, so unknown data is preserved and
    /// compared like any field.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<StraightnessPerUnit> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 13 is this message's position in the reflection descriptor's message list, so it has
      // to match the schema's message order.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[13]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public StraightnessPerUnit() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Scalars and the enum are copied by value; the feature id list and each non-null nested
    /// message get their own clone, and a null nested message stays null, so later edits to either
    /// instance do not reach the other.
    /// </summary>
    public StraightnessPerUnit(StraightnessPerUnit other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      toleranceZoneShapeSymbol_ = other.toleranceZoneShapeSymbol_;
      tolerance_ = other.tolerance_;
      perUnitExtent_ = other.perUnitExtent_;
      intersectionPlane_ = other.intersectionPlane_ != null ? other.intersectionPlane_.Clone() : null;
      orientationPlane_ = other.orientationPlane_ != null ? other.orientationPlane_.Clone() : null;
      directionFeature_ = other.directionFeature_ != null ? other.directionFeature_.Clone() : null;
      collectionPlane_ = other.collectionPlane_ != null ? other.collectionPlane_.Clone() : null;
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
    /// Tag 18 is (2 &lt;&lt; 3) | 2, the length-delimited wire type, so the ids are written packed:
    /// one tag, one length and then 8 bytes per id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceZoneShapeSymbolFieldNumber = 3;
    private global::Garrolor.GDT.ISOGPS.SizeShapeSymbol toleranceZoneShapeSymbol_ = global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None;
    public global::Garrolor.GDT.ISOGPS.SizeShapeSymbol ToleranceZoneShapeSymbol {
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
    private double perUnitExtent_;
    public double PerUnitExtent {
      get { return perUnitExtent_; }
      set {
        perUnitExtent_ = value;
      }
    }

    public const int IntersectionPlaneFieldNumber = 7;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator intersectionPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator IntersectionPlane {
      get { return intersectionPlane_; }
      set {
        intersectionPlane_ = value;
      }
    }

    public const int OrientationPlaneFieldNumber = 8;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator orientationPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator OrientationPlane {
      get { return orientationPlane_; }
      set {
        orientationPlane_ = value;
      }
    }

    public const int DirectionFeatureFieldNumber = 9;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator directionFeature_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator DirectionFeature {
      get { return directionFeature_; }
      set {
        directionFeature_ = value;
      }
    }

    public const int CollectionPlaneFieldNumber = 10;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator collectionPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator CollectionPlane {
      get { return collectionPlane_; }
      set {
        collectionPlane_ = value;
      }
    }

    public const int ViewSurfaceNormalFieldNumber = 11;
    private global::Garrolor.FeatureCommunication.Vector3 viewSurfaceNormal_;
    public global::Garrolor.FeatureCommunication.Vector3 ViewSurfaceNormal {
      get { return viewSurfaceNormal_; }
      set {
        viewSurfaceNormal_ = value;
      }
    }

    /// <summary>
    /// A non-StraightnessPerUnit argument becomes null through the cast and therefore compares
    /// unequal.
    /// </summary>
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
      // Compares the raw bits, so NaN equals a NaN with identical bits, while 0.0 and -0.0 count
      // as different.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent, other.PerUnitExtent)) return false;
      if (!object.Equals(IntersectionPlane, other.IntersectionPlane)) return false;
      if (!object.Equals(OrientationPlane, other.OrientationPlane)) return false;
      if (!object.Equals(DirectionFeature, other.DirectionFeature)) return false;
      if (!object.Equals(CollectionPlane, other.CollectionPlane)) return false;
      if (!object.Equals(ViewSurfaceNormal, other.ViewSurfaceNormal)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Combines field hashes with XOR and skips scalars and enums at their default values; equal
    /// instances always hash alike, and unequal ones can also collide.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) hash ^= ToleranceZoneShapeSymbol.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (PerUnitExtent != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent);
      if (intersectionPlane_ != null) hash ^= IntersectionPlane.GetHashCode();
      if (orientationPlane_ != null) hash ^= OrientationPlane.GetHashCode();
      if (directionFeature_ != null) hash ^= DirectionFeature.GetHashCode();
      if (collectionPlane_ != null) hash ^= CollectionPlane.GetHashCode();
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

    /// <summary>
    /// Each tag is (field number &lt;&lt; 3) | wire type, for example 9 = (1 &lt;&lt; 3) | 1 for
    /// the fixed64 id and 58 = (7 &lt;&lt; 3) | 2 for a nested message. Fields at their default (0,
    /// None or null) are skipped, so a reader sees them as absent and recovers the same default.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // Writes nothing when the list is empty.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) {
        output.WriteRawTag(24);
        output.WriteEnum((int) ToleranceZoneShapeSymbol);
      }
      // -0.0 also compares equal to 0D and is therefore skipped, so it is read back as 0.0.
      if (Tolerance != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(Tolerance);
      }
      if (PerUnitExtent != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(PerUnitExtent);
      }
      if (intersectionPlane_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(IntersectionPlane);
      }
      if (orientationPlane_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(OrientationPlane);
      }
      if (directionFeature_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(DirectionFeature);
      }
      if (collectionPlane_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(CollectionPlane);
      }
      if (viewSurfaceNormal_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(ViewSurfaceNormal);
      }
      // Unknown fields go out last, after every known field, in the form in which they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must mirror InternalWriteTo branch for branch; if a field is added to one and not the other,
    /// the length prefix of an enclosing message will be wrong.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte, because field numbers below 16 fit in a single-byte tag, plus the 8 fixed
        // bytes of a fixed64; the doubles below count the same way.
        size += 1 + 8;
      }
      // For three ids this is 1 tag byte + 1 length byte + 24 data bytes = 26, and it is 0 for an
      // empty list.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneShapeSymbol);
      }
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (PerUnitExtent != 0D) {
        size += 1 + 8;
      }
      if (intersectionPlane_ != null) {
        // ComputeMessageSize includes the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(IntersectionPlane);
      }
      if (orientationPlane_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OrientationPlane);
      }
      if (directionFeature_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DirectionFeature);
      }
      if (collectionPlane_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CollectionPlane);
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
    /// Scalars and the enum are copied only when the source holds a non-default value, so a merge
    /// can never reset a field to 0 or None. A null argument leaves this instance unchanged.
    /// </summary>
    public void MergeFrom(StraightnessPerUnit other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Appends rather than replaces, and duplicates are kept: [1, 2] merged with [2, 3] gives [1,
      // 2, 2, 3].
      featureIds_.Add(other.featureIds_);
      if (other.ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) {
        ToleranceZoneShapeSymbol = other.ToleranceZoneShapeSymbol;
      }
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.PerUnitExtent != 0D) {
        PerUnitExtent = other.PerUnitExtent;
      }
      // A present nested message is merged field by field into the existing one, which is created
      // first when absent, instead of replacing it.
      if (other.intersectionPlane_ != null) {
        if (intersectionPlane_ == null) {
          IntersectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
        }
        IntersectionPlane.MergeFrom(other.IntersectionPlane);
      }
      if (other.orientationPlane_ != null) {
        if (orientationPlane_ == null) {
          OrientationPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
        }
        OrientationPlane.MergeFrom(other.OrientationPlane);
      }
      if (other.directionFeature_ != null) {
        if (directionFeature_ == null) {
          DirectionFeature = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
        }
        DirectionFeature.MergeFrom(other.DirectionFeature);
      }
      if (other.collectionPlane_ != null) {
        if (collectionPlane_ == null) {
          CollectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
        }
        CollectionPlane.MergeFrom(other.CollectionPlane);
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

    /// <summary>
    /// Reads tags until the input ends (tag 0). A scalar that appears twice keeps its last value,
    /// repeated ids are appended, and a repeated nested message merges into the instance already
    /// held.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group, so meeting it means this message's data has ended.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored instead of skipped, so WriteTo can reproduce them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // 18 is the packed form and 17 = (2 << 3) | 1 is a single unpacked fixed64; accepting
          // both lets either encoding be read.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 24: {
            ToleranceZoneShapeSymbol = (global::Garrolor.GDT.ISOGPS.SizeShapeSymbol) input.ReadEnum();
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
            // Created only when absent, so repeated occurrences of tag 58 merge into one
            // SpecialIndicator.
            if (intersectionPlane_ == null) {
              IntersectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(IntersectionPlane);
            break;
          }
          case 66: {
            if (orientationPlane_ == null) {
              OrientationPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(OrientationPlane);
            break;
          }
          case 74: {
            if (directionFeature_ == null) {
              DirectionFeature = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(DirectionFeature);
            break;
          }
          case 82: {
            if (collectionPlane_ == null) {
              CollectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(CollectionPlane);
            break;
          }
          case 90: {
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
