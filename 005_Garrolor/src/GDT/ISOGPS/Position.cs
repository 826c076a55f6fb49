/*
 * Holds one tolerance record as a Protocol Buffers message and converts it to and from the binary
 * wire format. Fields are scalars, enums, two strings, two repeated lists and several nested
 * messages. A field at its default value (zero, the default enum member, empty string or null) is
 * not written, not sized and not hashed, and it does not overwrite during a merge. Writing runs
 * WriteTo → InternalWriteTo, and CalculateSize must count exactly the bytes InternalWriteTo emits.
 * Parsing runs Parser or MergeFrom(CodedInputStream) → InternalMergeFrom, which dispatches on each
 * tag, and unknown tags are kept so they survive a read-and-write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Position : pb::IMessage<Position>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser for the type; its factory makes a fresh empty Position for each parse.
    /// </summary>
    private static readonly pb::MessageParser<Position> _parser = new pb::MessageParser<Position>(() => new Position());
    /// <summary>
    /// Stays null until a parse or merge meets a tag this message does not know. Fields kept here
    /// are written again by InternalWriteTo and counted in Equals, GetHashCode and CalculateSize.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Position> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 4 selects this message's entry in the file-level reflection descriptor's message
      // list. It must match the declaration order there, or reflection and JSON output would use
      // the wrong field set.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[4]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Position() {
      // Partial hook: when no other part of the partial class supplies a body, C# drops this call.
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Deep copy. Repeated fields and non-null nested messages are cloned, so editing the copy's
    /// lists or sub-messages leaves other untouched. Scalars, enums and immutable strings are
    /// copied by value, and a null nested message stays null.
    /// </summary>
    public Position(Position other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      toleranceZoneShapeSymbol_ = other.toleranceZoneShapeSymbol_;
      specifiedToleranceZoneDirection_ = other.specifiedToleranceZoneDirection_ != null ? other.specifiedToleranceZoneDirection_.Clone() : null;
      specifiedToleranceZonePolarOrigin_ = other.specifiedToleranceZonePolarOrigin_ != null ? other.specifiedToleranceZonePolarOrigin_.Clone() : null;
      tolerance_ = other.tolerance_;
      materialConditionModifier_ = other.materialConditionModifier_;
      projectedZone_ = other.projectedZone_ != null ? other.projectedZone_.Clone() : null;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      intersectionPlane_ = other.intersectionPlane_ != null ? other.intersectionPlane_.Clone() : null;
      orientationPlane_ = other.orientationPlane_ != null ? other.orientationPlane_.Clone() : null;
      directionFeature_ = other.directionFeature_ != null ? other.directionFeature_.Clone() : null;
      collectionPlane_ = other.collectionPlane_ != null ? other.collectionPlane_.Clone() : null;
      associationModifiers_ = other.associationModifiers_;
      toleranceZoneModifiers_ = other.toleranceZoneModifiers_;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Position Clone() {
      return new Position(this);
    }

    /// <summary>
    /// The wire tag is the field number shifted left three bits, ORed with the wire type. For
    /// example, field 1 with wire type 1 (fixed 64-bit) gives the tag 9 used in InternalWriteTo and
    /// InternalMergeFrom.
    /// </summary>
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
    /// Tag 18 is field 2 with wire type 2 (2&lt;&lt;3|2). The list is therefore written packed: one
    /// length-prefixed block of 8-byte values rather than one tag per item.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Read-only with a getter only, so callers edit the list in place. It is never null, which
    /// lets Equals, GetHashCode and the writers use it without a null check.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceZoneShapeSymbolFieldNumber = 3;
    /// <summary>
    /// While the field holds this default it is omitted from the wire output, size and hash. A
    /// merge from a message holding it changes nothing.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.SizeShapeSymbol toleranceZoneShapeSymbol_ = global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None;
    public global::Garrolor.GDT.ISOGPS.SizeShapeSymbol ToleranceZoneShapeSymbol {
      get { return toleranceZoneShapeSymbol_; }
      set {
        toleranceZoneShapeSymbol_ = value;
      }
    }

    public const int SpecifiedToleranceZoneDirectionFieldNumber = 4;
    /// <summary>
    /// Null means the field is absent. The setter accepts null, which clears the field.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 specifiedToleranceZoneDirection_;
    public global::Garrolor.FeatureCommunication.Vector3 SpecifiedToleranceZoneDirection {
      get { return specifiedToleranceZoneDirection_; }
      set {
        specifiedToleranceZoneDirection_ = value;
      }
    }

    public const int SpecifiedToleranceZonePolarOriginFieldNumber = 5;
    private global::Garrolor.FeatureCommunication.Vector3 specifiedToleranceZonePolarOrigin_;
    public global::Garrolor.FeatureCommunication.Vector3 SpecifiedToleranceZonePolarOrigin {
      get { return specifiedToleranceZonePolarOrigin_; }
      set {
        specifiedToleranceZonePolarOrigin_ = value;
      }
    }

    /// <summary>
    /// Stored as a double and written as 8 raw bytes under tag 49 (6&lt;&lt;3|1).
    /// </summary>
    public const int ToleranceFieldNumber = 6;
    private double tolerance_;
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    public const int MaterialConditionModifierFieldNumber = 7;
    private global::Garrolor.GDT.ISOGPS.MaterialModifier materialConditionModifier_ = global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial;
    public global::Garrolor.GDT.ISOGPS.MaterialModifier MaterialConditionModifier {
      get { return materialConditionModifier_; }
      set {
        materialConditionModifier_ = value;
      }
    }

    public const int ProjectedZoneFieldNumber = 8;
    private global::Garrolor.GDT.ISOGPS.ProjectedZone projectedZone_;
    public global::Garrolor.GDT.ISOGPS.ProjectedZone ProjectedZone {
      get { return projectedZone_; }
      set {
        projectedZone_ = value;
      }
    }

    public const int DatumReferenceFrameFieldNumber = 9;
    /// <summary>
    /// Tag 74 is field 9 with wire type 2 (9&lt;&lt;3|2). Each Datum is written as its own
    /// length-delimited entry under this tag and read back with Datum.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(74, global::Garrolor.GDT.ISOGPS.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    public const int IntersectionPlaneFieldNumber = 10;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator intersectionPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator IntersectionPlane {
      get { return intersectionPlane_; }
      set {
        intersectionPlane_ = value;
      }
    }

    public const int OrientationPlaneFieldNumber = 11;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator orientationPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator OrientationPlane {
      get { return orientationPlane_; }
      set {
        orientationPlane_ = value;
      }
    }

    public const int DirectionFeatureFieldNumber = 12;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator directionFeature_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator DirectionFeature {
      get { return directionFeature_; }
      set {
        directionFeature_ = value;
      }
    }

    public const int CollectionPlaneFieldNumber = 13;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator collectionPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator CollectionPlane {
      get { return collectionPlane_; }
      set {
        collectionPlane_ = value;
      }
    }

    public const int AssociationModifiersFieldNumber = 14;
    /// <summary>
    /// The empty string is the default and means not set. The value is never null because the
    /// setter refuses null.
    /// </summary>
    private string associationModifiers_ = "";
    public string AssociationModifiers {
      get { return associationModifiers_; }
      set {
        // CheckNotNull throws on null, which keeps the invariant that the Length checks in
        // GetHashCode, InternalWriteTo and CalculateSize rely on.
        associationModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ToleranceZoneModifiersFieldNumber = 15;
    private string toleranceZoneModifiers_ = "";
    public string ToleranceZoneModifiers {
      get { return toleranceZoneModifiers_; }
      set {
        toleranceZoneModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// Field 16 is the lowest field number whose tag needs two varint bytes: 16&lt;&lt;3|0 = 128,
    /// encoded as 0x80 0x01.
    /// </summary>
    public const int ToleranceZoneMathTypeFieldNumber = 16;
    private global::Garrolor.GDT.ISOGPS.MathType toleranceZoneMathType_ = global::Garrolor.GDT.ISOGPS.MathType.Default;
    public global::Garrolor.GDT.ISOGPS.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    public override bool Equals(object other) {
      // The as cast yields null for any object that is not a Position, and the typed overload
      // returns false for null.
      return Equals(other as Position);
    }

    /// <summary>
    /// Compares field by field, including unknown fields. Nested messages go through object.Equals,
    /// which treats two nulls as equal and otherwise calls the nested message's own Equals.
    /// </summary>
    public bool Equals(Position other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (ToleranceZoneShapeSymbol != other.ToleranceZoneShapeSymbol) return false;
      if (!object.Equals(SpecifiedToleranceZoneDirection, other.SpecifiedToleranceZoneDirection)) return false;
      if (!object.Equals(SpecifiedToleranceZonePolarOrigin, other.SpecifiedToleranceZonePolarOrigin)) return false;
      // Doubles compare by bit pattern, unlike ==. A NaN equals a NaN with identical bits, and 0.0
      // differs from -0.0.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (MaterialConditionModifier != other.MaterialConditionModifier) return false;
      if (!object.Equals(ProjectedZone, other.ProjectedZone)) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (!object.Equals(IntersectionPlane, other.IntersectionPlane)) return false;
      if (!object.Equals(OrientationPlane, other.OrientationPlane)) return false;
      if (!object.Equals(DirectionFeature, other.DirectionFeature)) return false;
      if (!object.Equals(CollectionPlane, other.CollectionPlane)) return false;
      if (AssociationModifiers != other.AssociationModifiers) return false;
      if (ToleranceZoneModifiers != other.ToleranceZoneModifiers) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts from 1 and XORs in the hash of each field not at its default, using the same default
    /// tests as the writer. Fields that Equals finds identical therefore give identical hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      // Repeated fields are always mixed in, even when empty.
      hash ^= featureIds_.GetHashCode();
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) hash ^= ToleranceZoneShapeSymbol.GetHashCode();
      if (specifiedToleranceZoneDirection_ != null) hash ^= SpecifiedToleranceZoneDirection.GetHashCode();
      if (specifiedToleranceZonePolarOrigin_ != null) hash ^= SpecifiedToleranceZonePolarOrigin.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (MaterialConditionModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) hash ^= MaterialConditionModifier.GetHashCode();
      if (projectedZone_ != null) hash ^= ProjectedZone.GetHashCode();
      hash ^= datumReferenceFrame_.GetHashCode();
      if (intersectionPlane_ != null) hash ^= IntersectionPlane.GetHashCode();
      if (orientationPlane_ != null) hash ^= OrientationPlane.GetHashCode();
      if (directionFeature_ != null) hash ^= DirectionFeature.GetHashCode();
      if (collectionPlane_ != null) hash ^= CollectionPlane.GetHashCode();
      if (AssociationModifiers.Length != 0) hash ^= AssociationModifiers.GetHashCode();
      if (ToleranceZoneModifiers.Length != 0) hash ^= ToleranceZoneModifiers.GetHashCode();
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) hash ^= ToleranceZoneMathType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      // Returns the JSON diagnostic form, which the DebuggerDisplay attribute on the class also
      // shows in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage takes the buffer-based path, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Emits fields in ascending field-number order, each only when not at its default. Every byte
    /// written here must be matched in CalculateSize, because an enclosing message writes this
    /// message's length prefix from that size before the body.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ToleranceId != 0UL) {
        // ToleranceId is a ulong written as 8 raw little-endian bytes, not as a varint.
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // Writes nothing for an empty list; otherwise writes one packed block under tag 18.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) {
        output.WriteRawTag(24);
        // Enums are written as the varint of their int value, here under tag 24 (3<<3|0).
        output.WriteEnum((int) ToleranceZoneShapeSymbol);
      }
      if (specifiedToleranceZoneDirection_ != null) {
        // Tag 34 is 4<<3|2. WriteMessage writes the nested message's length and then its bytes. A
        // null message is skipped entirely, while an empty non-null one is written with length 0.
        output.WriteRawTag(34);
        output.WriteMessage(SpecifiedToleranceZoneDirection);
      }
      if (specifiedToleranceZonePolarOrigin_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(SpecifiedToleranceZonePolarOrigin);
      }
      // -0.0 compares equal to 0D here, so it is not written and reads back as absent.
      if (Tolerance != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(Tolerance);
      }
      if (MaterialConditionModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) {
        output.WriteRawTag(56);
        output.WriteEnum((int) MaterialConditionModifier);
      }
      if (projectedZone_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(ProjectedZone);
      }
      // Each Datum goes out as a tag-74 entry with its own length prefix; an empty list writes
      // nothing.
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
      if (intersectionPlane_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(IntersectionPlane);
      }
      if (orientationPlane_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(OrientationPlane);
      }
      if (directionFeature_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(DirectionFeature);
      }
      if (collectionPlane_ != null) {
        output.WriteRawTag(106);
        output.WriteMessage(CollectionPlane);
      }
      if (AssociationModifiers.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(AssociationModifiers);
      }
      if (ToleranceZoneModifiers.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(ToleranceZoneModifiers);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        // The two raw bytes 128 and 1 form the varint 128, which is field 16 with wire type 0.
        output.WriteRawTag(128, 1);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree byte for byte with InternalWriteTo. A mismatch would corrupt the length prefix of
    /// any message that embeds this one.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte plus eight fixed bytes. ToleranceId 5 still costs 9 bytes, because fixed64
        // ignores magnitude.
        size += 1 + 8;
      }
      // Covers the tag, the length prefix and 8 bytes per element of the packed block, or 0 for an
      // empty list.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneShapeSymbol);
      }
      if (specifiedToleranceZoneDirection_ != null) {
        // ComputeMessageSize counts the nested body plus its length prefix; the 1 is the tag byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpecifiedToleranceZoneDirection);
      }
      if (specifiedToleranceZonePolarOrigin_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpecifiedToleranceZonePolarOrigin);
      }
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (MaterialConditionModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MaterialConditionModifier);
      }
      if (projectedZone_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProjectedZone);
      }
      // Counts one tag byte, a length prefix and the body for each Datum entry.
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (intersectionPlane_ != null) {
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
      if (AssociationModifiers.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AssociationModifiers);
      }
      if (ToleranceZoneModifiers.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ToleranceZoneModifiers);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        // Two bytes for the tag 0x80 0x01, matching WriteRawTag(128, 1) above.
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Scalars, enums and strings from other overwrite this message only when other's value is not
    /// the default, so a merge can never reset a field to its default. Repeated fields are
    /// appended, and nested messages are merged into this message's instance. A null other is
    /// ignored.
    /// </summary>
    public void MergeFrom(Position other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Appends and keeps duplicates. For example, [1,2] merged with [2,3] gives [1,2,2,3].
      featureIds_.Add(other.featureIds_);
      if (other.ToleranceZoneShapeSymbol != global::Garrolor.GDT.ISOGPS.SizeShapeSymbol.None) {
        ToleranceZoneShapeSymbol = other.ToleranceZoneShapeSymbol;
      }
      if (other.specifiedToleranceZoneDirection_ != null) {
        // Creates an empty target first so the MergeFrom below has an instance. This message then
        // holds its own Vector3 rather than other's reference.
        if (specifiedToleranceZoneDirection_ == null) {
          SpecifiedToleranceZoneDirection = new global::Garrolor.FeatureCommunication.Vector3();
        }
        SpecifiedToleranceZoneDirection.MergeFrom(other.SpecifiedToleranceZoneDirection);
      }
      if (other.specifiedToleranceZonePolarOrigin_ != null) {
        if (specifiedToleranceZonePolarOrigin_ == null) {
          SpecifiedToleranceZonePolarOrigin = new global::Garrolor.FeatureCommunication.Vector3();
        }
        SpecifiedToleranceZonePolarOrigin.MergeFrom(other.SpecifiedToleranceZonePolarOrigin);
      }
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.MaterialConditionModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) {
        MaterialConditionModifier = other.MaterialConditionModifier;
      }
      if (other.projectedZone_ != null) {
        if (projectedZone_ == null) {
          ProjectedZone = new global::Garrolor.GDT.ISOGPS.ProjectedZone();
        }
        ProjectedZone.MergeFrom(other.ProjectedZone);
      }
      // Appends other's Datum entries after this message's existing ones.
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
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
      if (other.AssociationModifiers.Length != 0) {
        AssociationModifiers = other.AssociationModifiers;
      }
      if (other.ToleranceZoneModifiers.Length != 0) {
        ToleranceZoneModifiers = other.ToleranceZoneModifiers;
      }
      if (other.ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      // Combines both messages' unknown fields; the result stays null only if neither message had
      // any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls InternalMergeFrom. Existing values are not cleared first, so parsing
      // into a non-empty message combines old and new data.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, at the end of the input or the current length limit.
    /// Each case is a full tag (field number &lt;&lt; 3 | wire type), so a known field number
    /// arriving with an unexpected wire type falls to default.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The wire type is the low three bits of the tag; returning here hands control back to
      // whatever is reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags, including known field numbers with an unexpected wire type, are
            // stored rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // For scalar fields, the last occurrence in the input wins.
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Both encodings of the list are accepted. Tag 18 is a packed length-delimited block,
          // and tag 17 is a single unpacked 8-byte value.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 24: {
            // The cast keeps any int, including numbers that match no named enum member.
            ToleranceZoneShapeSymbol = (global::Garrolor.GDT.ISOGPS.SizeShapeSymbol) input.ReadEnum();
            break;
          }
          case 34: {
            // A repeated occurrence of a nested-message field merges into the instance already
            // read instead of replacing it.
            if (specifiedToleranceZoneDirection_ == null) {
              SpecifiedToleranceZoneDirection = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(SpecifiedToleranceZoneDirection);
            break;
          }
          case 42: {
            if (specifiedToleranceZonePolarOrigin_ == null) {
              SpecifiedToleranceZonePolarOrigin = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(SpecifiedToleranceZonePolarOrigin);
            break;
          }
          case 49: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 56: {
            MaterialConditionModifier = (global::Garrolor.GDT.ISOGPS.MaterialModifier) input.ReadEnum();
            break;
          }
          case 66: {
            if (projectedZone_ == null) {
              ProjectedZone = new global::Garrolor.GDT.ISOGPS.ProjectedZone();
            }
            input.ReadMessage(ProjectedZone);
            break;
          }
          case 74: {
            // Each tag-74 entry adds one Datum parsed by the codec's Datum.Parser.
            datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
            break;
          }
          case 82: {
            if (intersectionPlane_ == null) {
              IntersectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(IntersectionPlane);
            break;
          }
          case 90: {
            if (orientationPlane_ == null) {
              OrientationPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(OrientationPlane);
            break;
          }
          case 98: {
            if (directionFeature_ == null) {
              DirectionFeature = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(DirectionFeature);
            break;
          }
          case 106: {
            if (collectionPlane_ == null) {
              CollectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(CollectionPlane);
            break;
          }
          case 114: {
            // ReadString decodes UTF-8; a later occurrence replaces an earlier one.
            AssociationModifiers = input.ReadString();
            break;
          }
          case 122: {
            ToleranceZoneModifiers = input.ReadString();
            break;
          }
          case 128: {
            // ReadTag returns the decoded varint, so the two bytes 0x80 0x01 arrive as the single
            // value 128.
            ToleranceZoneMathType = (global::Garrolor.GDT.ISOGPS.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}
