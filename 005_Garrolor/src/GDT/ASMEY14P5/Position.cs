/*
 * Holds one position tolerance as a Protocol Buffers message and converts it to and from the
 * binary wire format. It has fourteen numbered fields: four scalars, four enums, two repeated
 * lists and four nested messages. Private backing fields hold them, properties expose them, and
 * cloning, equality, hashing, sizing, writing and merging all walk them in field-number order.
 * Writing goes from WriteTo into InternalWriteTo, and CalculateSize must report exactly the bytes
 * that path emits. Parsing goes from Parser or MergeFrom(CodedInputStream) into InternalMergeFrom,
 * which dispatches on tags and keeps unrecognized tags in _unknownFields so they are written out
 * again.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  /// <summary>
  ///*
  ///A complete specification of a position tolerance.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed partial class Position : pb::IMessage<Position>
      , pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory creates a fresh empty Position for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<Position> _parser = new pb::MessageParser<Position>(() => new Position());
    /// <summary>
    /// Fields whose tags InternalMergeFrom does not recognize; stays null until the first such tag,
    /// and is carried through cloning, merging, equality, hashing, sizing and writing.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Position> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 selects the third message type in the reflection descriptor, so the position of
      // this message among its siblings there must match this index.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Position() {
    }

    /// <summary>
    /// Deep copy: scalars and enums are copied by value, the two repeated lists and the four nested
    /// messages are cloned so the copy shares no mutable objects with the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Position(Position other) : this() {
      toleranceId_ = other.toleranceId_;
      // RepeatedField.Clone gives a new list; for the Datum list each element is cloned as well,
      // so editing a copy's datums leaves the source untouched.
      featureIds_ = other.featureIds_.Clone();
      toleranceZoneShapeSymbol_ = other.toleranceZoneShapeSymbol_;
      // A null nested message stays null in the copy, which keeps the field absent rather than
      // present-but-empty.
      specifiedToleranceZoneDirection_ = other.specifiedToleranceZoneDirection_ != null ? other.specifiedToleranceZoneDirection_.Clone() : null;
      specifiedToleranceZonePolarOrigin_ = other.specifiedToleranceZonePolarOrigin_ != null ? other.specifiedToleranceZonePolarOrigin_.Clone() : null;
      tolerance_ = other.tolerance_;
      materialConditionModifier_ = other.materialConditionModifier_;
      projectedZone_ = other.projectedZone_ != null ? other.projectedZone_.Clone() : null;
      useSurfaceInterpretation_ = other.useSurfaceInterpretation_;
      featureMathType_ = other.featureMathType_;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      isLowerSegmentComposite_ = other.isLowerSegmentComposite_;
      datumCoordinateSystem_ = other.datumCoordinateSystem_ != null ? other.datumCoordinateSystem_.Clone() : null;
      // Unknown fields are cloned too, so a copy writes the same extra bytes the source would.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Position Clone() {
      // Same deep copy as the copy constructor, exposed for the IDeepCloneable contract.
      return new Position(this);
    }

    /// <summary>Field number for the "tolerance_id" field.</summary>
    public const int ToleranceIdFieldNumber = 1;
    /// <summary>
    /// Field 1, encoded as fixed64, so a non-zero id always costs 8 data bytes; 0 is the default
    /// and is neither written nor hashed.
    /// </summary>
    private ulong toleranceId_;
    /// <summary>
    /// Unique id for this tolerance
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    /// <summary>Field number for the "feature_ids" field.</summary>
    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, so the list is written packed: one tag, a length, then 8
    /// bytes per id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Readonly and exposed without a setter, so callers change the ids by editing this list in
    /// place; order and duplicates are kept.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    /// <summary>
    /// Identifiers of geometry features that define the target geometry for
    /// the position tolerance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    /// <summary>Field number for the "tolerance_zone_shape_symbol" field.</summary>
    public const int ToleranceZoneShapeSymbolFieldNumber = 3;
    /// <summary>
    /// Enum field 3; the zero member is the default and is left out of writing, hashing and
    /// merging.
    /// </summary>
    private SizeShapeSymbol toleranceZoneShapeSymbol_;
    /// <summary>
    /// Explicit tolerance zone shape
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeShapeSymbol ToleranceZoneShapeSymbol {
      get { return toleranceZoneShapeSymbol_; }
      set {
        toleranceZoneShapeSymbol_ = value;
      }
    }

    /// <summary>Field number for the "specified_tolerance_zone_direction" field.</summary>
    public const int SpecifiedToleranceZoneDirectionFieldNumber = 4;
    /// <summary>
    /// Null means the direction is absent; the setter accepts null, which clears it.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 specifiedToleranceZoneDirection_;
    /// <summary>
    /// Direction of toleranced zone used for diameter/surface types
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 SpecifiedToleranceZoneDirection {
      get { return specifiedToleranceZoneDirection_; }
      set {
        specifiedToleranceZoneDirection_ = value;
      }
    }

    /// <summary>Field number for the "specified_tolerance_zone_polar_origin" field.</summary>
    public const int SpecifiedToleranceZonePolarOriginFieldNumber = 5;
    /// <summary>
    /// Null means no polar origin; like the direction, a merge or repeated parse merges into an
    /// existing instance instead of replacing it.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 specifiedToleranceZonePolarOrigin_;
    /// <summary>
    /// Polar origin for polar axis
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 SpecifiedToleranceZonePolarOrigin {
      get { return specifiedToleranceZonePolarOrigin_; }
      set {
        specifiedToleranceZonePolarOrigin_ = value;
      }
    }

    /// <summary>Field number for the "tolerance" field.</summary>
    public const int ToleranceFieldNumber = 6;
    /// <summary>
    /// Field 6, a double sent as fixed64 (8 bytes); 0 is treated as unset.
    /// </summary>
    private double tolerance_;
    /// <summary>
    /// Value of position tolerance
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    /// <summary>Field number for the "material_condition_modifier" field.</summary>
    public const int MaterialConditionModifierFieldNumber = 7;
    /// <summary>
    /// Enum field 7; zero counts as unset and is skipped on write and merge.
    /// </summary>
    private MaterialModifier materialConditionModifier_;
    /// <summary>
    /// Material condition modifier for the position tolerance
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MaterialModifier MaterialConditionModifier {
      get { return materialConditionModifier_; }
      set {
        materialConditionModifier_ = value;
      }
    }

    /// <summary>Field number for the "projected_zone" field.</summary>
    public const int ProjectedZoneFieldNumber = 8;
    /// <summary>
    /// Nested message field 8; null means absent, and the setter does not reject null.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.ProjectedZone projectedZone_;
    /// <summary>
    /// If defined, that defines the tolerance zone direction
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.ProjectedZone ProjectedZone {
      get { return projectedZone_; }
      set {
        projectedZone_ = value;
      }
    }

    /// <summary>Field number for the "use_surface_interpretation" field.</summary>
    public const int UseSurfaceInterpretationFieldNumber = 9;
    /// <summary>
    /// Field 9; only true is written, so false and absent are the same on the wire.
    /// </summary>
    private bool useSurfaceInterpretation_;
    /// <summary>
    /// Uses surface interpretation instead of default
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool UseSurfaceInterpretation {
      get { return useSurfaceInterpretation_; }
      set {
        useSurfaceInterpretation_ = value;
      }
    }

    /// <summary>Field number for the "feature_math_type" field.</summary>
    public const int FeatureMathTypeFieldNumber = 10;
    /// <summary>
    /// Enum field 10; zero is the unset value and is not written.
    /// </summary>
    private MathType featureMathType_;
    /// <summary>
    /// The math type to be applied to the features** Note:  MOST OFTEN IGNORED.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MathType FeatureMathType {
      get { return featureMathType_; }
      set {
        featureMathType_ = value;
      }
    }

    /// <summary>Field number for the "tolerance_zone_math_type" field.</summary>
    public const int ToleranceZoneMathTypeFieldNumber = 11;
    /// <summary>
    /// Enum field 11; same default rule as the feature math type.
    /// </summary>
    private MathType toleranceZoneMathType_;
    /// <summary>
    /// The math type to be applied to the tolerance zone** Note:  deviates from
    /// base behavior in areas where a specified method has been defined
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    /// <summary>Field number for the "datum_reference_frame" field.</summary>
    public const int DatumReferenceFrameFieldNumber = 12;
    /// <summary>
    /// Tag 98 is field 12 with wire type 2; each Datum is written as its own length-delimited entry
    /// with that tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(98, global::Garrolor.GDT.ASMEY14P5.Datum.Parser);
    /// <summary>
    /// Readonly list with no setter; order matters for Equals, so the same datums in a different
    /// order give unequal messages.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum>();
    /// <summary>
    /// The datum references used to provide the coordinate system in which the
    /// tolerance zone and feature are evaluated
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    /// <summary>Field number for the "is_lower_segment_composite" field.</summary>
    public const int IsLowerSegmentCompositeFieldNumber = 13;
    /// <summary>
    /// Field 13; only true is written.
    /// </summary>
    private bool isLowerSegmentComposite_;
    /// <summary>
    /// Indicates whether this feature control frame is a composite control frame
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsLowerSegmentComposite {
      get { return isLowerSegmentComposite_; }
      set {
        isLowerSegmentComposite_ = value;
      }
    }

    /// <summary>Field number for the "datum_coordinate_system" field.</summary>
    public const int DatumCoordinateSystemFieldNumber = 14;
    /// <summary>
    /// Nested message field 14; null means no transformation is present.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Transformation datumCoordinateSystem_;
    /// <summary>
    /// A Transformation (possibly identity) to be applied in the datum reference
    /// frame defined above.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Transformation DatumCoordinateSystem {
      get { return datumCoordinateSystem_; }
      set {
        datumCoordinateSystem_ = value;
      }
    }

    /// <summary>
    /// Any non-Position argument, including null, becomes null through the cast and so compares
    /// unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Position);
    }

    /// <summary>
    /// Field-by-field value equality; nested messages are compared with object.Equals, which treats
    /// two nulls as equal and one null as unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Position other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      // Repeated fields compare element by element in order, so [1,2] and [2,1] differ.
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (ToleranceZoneShapeSymbol != other.ToleranceZoneShapeSymbol) return false;
      if (!object.Equals(SpecifiedToleranceZoneDirection, other.SpecifiedToleranceZoneDirection)) return false;
      if (!object.Equals(SpecifiedToleranceZonePolarOrigin, other.SpecifiedToleranceZonePolarOrigin)) return false;
      // Bitwise comparison: two NaNs with identical bits are equal, while 0.0 and -0.0 are not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (MaterialConditionModifier != other.MaterialConditionModifier) return false;
      if (!object.Equals(ProjectedZone, other.ProjectedZone)) return false;
      if (UseSurfaceInterpretation != other.UseSurfaceInterpretation) return false;
      if (FeatureMathType != other.FeatureMathType) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (IsLowerSegmentComposite != other.IsLowerSegmentComposite) return false;
      if (!object.Equals(DatumCoordinateSystem, other.DatumCoordinateSystem)) return false;
      // Unknown fields take part in equality, so two messages parsed from bytes with different
      // unrecognized tags are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the hashes of non-default fields onto a seed of 1; skipping defaults keeps the hash
      // consistent with Equals, where an unset field and its zero value are the same.
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      // Repeated lists are always mixed in; an empty list contributes its own fixed hash.
      hash ^= featureIds_.GetHashCode();
      if (ToleranceZoneShapeSymbol != 0) hash ^= ToleranceZoneShapeSymbol.GetHashCode();
      if (specifiedToleranceZoneDirection_ != null) hash ^= SpecifiedToleranceZoneDirection.GetHashCode();
      if (specifiedToleranceZonePolarOrigin_ != null) hash ^= SpecifiedToleranceZonePolarOrigin.GetHashCode();
      // Uses the same bitwise comparer as Equals so equal messages hash alike.
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (MaterialConditionModifier != 0) hash ^= MaterialConditionModifier.GetHashCode();
      if (projectedZone_ != null) hash ^= ProjectedZone.GetHashCode();
      if (UseSurfaceInterpretation != false) hash ^= UseSurfaceInterpretation.GetHashCode();
      if (FeatureMathType != 0) hash ^= FeatureMathType.GetHashCode();
      if (ToleranceZoneMathType != 0) hash ^= ToleranceZoneMathType.GetHashCode();
      hash ^= datumReferenceFrame_.GetHashCode();
      if (IsLowerSegmentComposite != false) hash ^= IsLowerSegmentComposite.GetHashCode();
      if (datumCoordinateSystem_ != null) hash ^= DatumCoordinateSystem.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Returns a JSON rendering meant for diagnostics rather than as a stable exchange format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the library, which reaches InternalWriteTo below; output must match
      // CalculateSize, since enclosing messages write that size as a length prefix.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field number; each scalar is written only when it differs
      // from its default. Tag 9 is field 1 with wire type 1 (fixed64).
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // Writes nothing for an empty list; otherwise emits the packed block described at the codec.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != 0) {
        // Tag 24 is field 3 with wire type 0 (varint).
        output.WriteRawTag(24);
        output.WriteEnum((int) ToleranceZoneShapeSymbol);
      }
      if (specifiedToleranceZoneDirection_ != null) {
        // Tag 34 is field 4 with wire type 2; WriteMessage adds the nested length before the
        // nested bytes.
        output.WriteRawTag(34);
        output.WriteMessage(SpecifiedToleranceZoneDirection);
      }
      if (specifiedToleranceZonePolarOrigin_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(SpecifiedToleranceZonePolarOrigin);
      }
      if (Tolerance != 0D) {
        // Tag 49 is field 6 with wire type 1. Because -0.0 != 0D is false, a negative zero is
        // skipped here and reads back as 0.
        output.WriteRawTag(49);
        output.WriteDouble(Tolerance);
      }
      if (MaterialConditionModifier != 0) {
        output.WriteRawTag(56);
        output.WriteEnum((int) MaterialConditionModifier);
      }
      if (projectedZone_ != null) {
        // Tag 66 is field 8, length-delimited.
        output.WriteRawTag(66);
        output.WriteMessage(ProjectedZone);
      }
      if (UseSurfaceInterpretation != false) {
        // Tag 72 is field 9 as a varint; a true bool takes one byte.
        output.WriteRawTag(72);
        output.WriteBool(UseSurfaceInterpretation);
      }
      if (FeatureMathType != 0) {
        output.WriteRawTag(80);
        output.WriteEnum((int) FeatureMathType);
      }
      if (ToleranceZoneMathType != 0) {
        output.WriteRawTag(88);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      // Each Datum gets tag 98 and its own length prefix.
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
      if (IsLowerSegmentComposite != false) {
        output.WriteRawTag(104);
        output.WriteBool(IsLowerSegmentComposite);
      }
      if (datumCoordinateSystem_ != null) {
        // Tag 114 is field 14, length-delimited.
        output.WriteRawTag(114);
        output.WriteMessage(DatumCoordinateSystem);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Sums tag plus payload bytes under the same conditions InternalWriteTo uses; every tag here
      // fits in one byte, hence the leading 1 in each term.
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte plus 8 fixed bytes; for example, ToleranceId 5 and Tolerance 0.1 with
        // nothing else set give 9 + 9 = 18.
        size += 1 + 8;
      }
      // Zero for an empty list; for three ids it is 1 tag byte + 1 length byte + 24 data bytes =
      // 26.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != 0) {
        // Enums are sized as int varints, so a negative enum value takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneShapeSymbol);
      }
      if (specifiedToleranceZoneDirection_ != null) {
        // ComputeMessageSize counts the nested body plus its length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpecifiedToleranceZoneDirection);
      }
      if (specifiedToleranceZonePolarOrigin_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpecifiedToleranceZonePolarOrigin);
      }
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (MaterialConditionModifier != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MaterialConditionModifier);
      }
      if (projectedZone_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProjectedZone);
      }
      if (UseSurfaceInterpretation != false) {
        // One tag byte plus one byte for true.
        size += 1 + 1;
      }
      if (FeatureMathType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FeatureMathType);
      }
      if (ToleranceZoneMathType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (IsLowerSegmentComposite != false) {
        size += 1 + 1;
      }
      if (datumCoordinateSystem_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DatumCoordinateSystem);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another Position into this one: non-default scalars and enums overwrite, repeated
    /// lists append, and nested messages merge recursively. A zero or false in the source never
    /// clears a value here, so Tolerance 0.2 merged with 0 stays 0.2, while merging 0.5 gives 0.5.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Position other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Appends without removing duplicates: [1,2] merged with [2,3] gives [1,2,2,3].
      featureIds_.Add(other.featureIds_);
      if (other.ToleranceZoneShapeSymbol != 0) {
        ToleranceZoneShapeSymbol = other.ToleranceZoneShapeSymbol;
      }
      if (other.specifiedToleranceZoneDirection_ != null) {
        // Creates an empty target first so the source's fields merge into it instead of sharing
        // the source's instance.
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
      if (other.MaterialConditionModifier != 0) {
        MaterialConditionModifier = other.MaterialConditionModifier;
      }
      if (other.projectedZone_ != null) {
        if (projectedZone_ == null) {
          ProjectedZone = new global::Garrolor.GDT.ASMEY14P5.ProjectedZone();
        }
        ProjectedZone.MergeFrom(other.ProjectedZone);
      }
      if (other.UseSurfaceInterpretation != false) {
        UseSurfaceInterpretation = other.UseSurfaceInterpretation;
      }
      if (other.FeatureMathType != 0) {
        FeatureMathType = other.FeatureMathType;
      }
      if (other.ToleranceZoneMathType != 0) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      // Appends the source's datums after the existing ones, keeping their order.
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
      if (other.IsLowerSegmentComposite != false) {
        IsLowerSegmentComposite = other.IsLowerSegmentComposite;
      }
      if (other.datumCoordinateSystem_ != null) {
        if (datumCoordinateSystem_ == null) {
          DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
        }
        DatumCoordinateSystem.MergeFrom(other.DatumCoordinateSystem);
      }
      // Combines both sets of unknown fields so none are lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads the whole stream through the library, which drives InternalMergeFrom below; existing
      // values are merged into, not cleared first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // Loops until ReadTag returns 0, which marks the end of the input or of the current nested
      // message.
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Nested range checks split the tags into groups before the equality tests; each tag is
      // (field number shifted left 3) OR wire type, for example 66 = 8 << 3 | 2.
      if(tag < 66U) {
        if(tag < 34U) {
          if (tag == 9U) {
            // For scalars the last occurrence in the input wins; an explicit 0 on the wire does
            // set the field to 0.
            ToleranceId = input.ReadFixed64();
            continue;
          }
          // Accepts both the packed form (18, wire type 2) and the unpacked fixed64 form (17, wire
          // type 1) of field 2, appending either way.
          if (tag == 18U || tag == 17U) {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            continue;
          }
          if (tag == 24U) {
            // Cast without a range check, so an unrecognized numeric value is kept as is in the
            // enum field.
            ToleranceZoneShapeSymbol = (global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol) input.ReadEnum();
            continue;
          }
        } else {
          if (tag == 34U) {
            // A second occurrence of tag 34 merges into the existing Vector3 instead of replacing
            // it.
            if (specifiedToleranceZoneDirection_ == null) {
              SpecifiedToleranceZoneDirection = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(SpecifiedToleranceZoneDirection);
            continue;
          }
          if (tag == 42U) {
            if (specifiedToleranceZonePolarOrigin_ == null) {
              SpecifiedToleranceZonePolarOrigin = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(SpecifiedToleranceZonePolarOrigin);
            continue;
          }
          if (tag == 49U) {
            Tolerance = input.ReadDouble();
            continue;
          }
          if (tag == 56U) {
            MaterialConditionModifier = (global::Garrolor.GDT.ASMEY14P5.MaterialModifier) input.ReadEnum();
            continue;
          }
        }
      }
      else {
        if(tag < 88U) {
          if (tag == 66U) {
            // Creates the nested message on first sight; later occurrences merge into it.
            if (projectedZone_ == null) {
              ProjectedZone = new global::Garrolor.GDT.ASMEY14P5.ProjectedZone();
            }
            input.ReadMessage(ProjectedZone);
            continue;
          }
          if (tag == 72U) {
            UseSurfaceInterpretation = input.ReadBool();
            continue;
          }
          if (tag == 80U) {
            FeatureMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            continue;
          }
        } else {
          if (tag == 88U) {
            ToleranceZoneMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            continue;
          }
          if (tag == 98U) {
            // Each occurrence of tag 98 parses one Datum and appends it.
            datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
            continue;
          }
          if (tag == 104U) {
            IsLowerSegmentComposite = input.ReadBool();
            continue;
          }
          if (tag == 114U) {
            // Same create-then-merge rule as the other nested messages.
            if (datumCoordinateSystem_ == null) {
              DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(DatumCoordinateSystem);
            continue;
          }
        }
      }
      // Reached for any tag not matched above, including a known field number arriving with an
      // unexpected wire type; the field is stored in _unknownFields and written back out later.
      _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
  }

}
