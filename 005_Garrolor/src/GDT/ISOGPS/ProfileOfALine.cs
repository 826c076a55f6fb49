/*
 * Holds one profile-of-a-line tolerance as a protocol buffer message with thirteen numbered
 * fields: scalar values, two repeated lists, four optional sub-messages of type SpecialIndicator,
 * a modifier string and a MathType enum. Writing goes through WriteTo into InternalWriteTo, which
 * emits only the fields that differ from their defaults, in ascending field-number order.
 * CalculateSize counts the same bytes under the same conditions. Reading goes through
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on each wire tag. The copy
 * constructor, Equals, GetHashCode and MergeFrom(ProfileOfALine) each visit every field, so a new
 * field must be added to all of them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  #region Messages
  /// <summary>
  /// Every field number becomes a tag equal to (field number &lt;&lt; 3) | wire type. For example,
  /// field 3 (a double, wire type 1) gives tag 25, and field 13 (an enum, wire type 0) gives tag
  /// 104.
  /// </summary>
  public sealed class ProfileOfALine : pb::IMessage<ProfileOfALine>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse, which InternalMergeFrom
    /// then fills in.
    /// </summary>
    private static readonly pb::MessageParser<ProfileOfALine> _parser = new pb::MessageParser<ProfileOfALine>(() => new ProfileOfALine());
    /// <summary>
    /// Collects tags this type does not recognise, so they are written back out unchanged; stays
    /// null until the first such tag is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<ProfileOfALine> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the type up by position 5 in the file-level descriptor's message list, so it must
      // stay aligned with where this message sits in that list.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ProfileOfALine() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ProfileOfALine(ProfileOfALine other) : this() {
      // Scalars and the string can be shared by assignment because they are values or immutable,
      // while the lists and sub-messages below are cloned so that edits to the copy do not reach
      // the source.
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      isUnequallyDisposed_ = other.isUnequallyDisposed_;
      unequallyDisposedOffset_ = other.unequallyDisposedOffset_;
      isOffsetZone_ = other.isOffsetZone_;
      // A null sub-message stays null in the copy, so its presence is preserved rather than
      // replaced by an empty instance.
      intersectionPlane_ = other.intersectionPlane_ != null ? other.intersectionPlane_.Clone() : null;
      orientationPlane_ = other.orientationPlane_ != null ? other.orientationPlane_.Clone() : null;
      directionFeature_ = other.directionFeature_ != null ? other.directionFeature_.Clone() : null;
      collectionPlane_ = other.collectionPlane_ != null ? other.collectionPlane_.Clone() : null;
      toleranceZoneModifiers_ = other.toleranceZoneModifiers_;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      // Unknown fields are cloned too, so a copy re-serialises to the same bytes as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ProfileOfALine Clone() {
      return new ProfileOfALine(this);
    }

    /// <summary>Field number for the "ToleranceId" field.</summary>
    public const int ToleranceIdFieldNumber = 1;
    /// <summary>
    /// The value 0 counts as unset: it is never written and never hashed, and MergeFrom never
    /// copies it.
    /// </summary>
    private ulong toleranceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    /// <summary>Field number for the "FeatureIds" field.</summary>
    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, so the list is written packed, as one length-prefixed
    /// block of 8-byte values.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Read-only and never null; callers change the contents through the list itself rather than by
    /// replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    /// <summary>Field number for the "Tolerance" field.</summary>
    public const int ToleranceFieldNumber = 3;
    private double tolerance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    /// <summary>Field number for the "DatumReferenceFrame" field.</summary>
    public const int DatumReferenceFrameFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4 with wire type 2; each Datum is written as its own length-prefixed entry,
    /// one per list item.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ISOGPS.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    /// <summary>Field number for the "IsUnequallyDisposed" field.</summary>
    public const int IsUnequallyDisposedFieldNumber = 5;
    private bool isUnequallyDisposed_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool IsUnequallyDisposed {
      get { return isUnequallyDisposed_; }
      set {
        isUnequallyDisposed_ = value;
      }
    }

    /// <summary>Field number for the "UnequallyDisposedOffset" field.</summary>
    public const int UnequallyDisposedOffsetFieldNumber = 6;
    private double unequallyDisposedOffset_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double UnequallyDisposedOffset {
      get { return unequallyDisposedOffset_; }
      set {
        unequallyDisposedOffset_ = value;
      }
    }

    /// <summary>Field number for the "IsOffsetZone" field.</summary>
    public const int IsOffsetZoneFieldNumber = 7;
    private bool isOffsetZone_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool IsOffsetZone {
      get { return isOffsetZone_; }
      set {
        isOffsetZone_ = value;
      }
    }

    /// <summary>Field number for the "IntersectionPlane" field.</summary>
    public const int IntersectionPlaneFieldNumber = 8;
    /// <summary>
    /// Null means absent. The getter returns null rather than an empty message, so callers must
    /// check before using it.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator intersectionPlane_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator IntersectionPlane {
      get { return intersectionPlane_; }
      set {
        intersectionPlane_ = value;
      }
    }

    /// <summary>Field number for the "OrientationPlane" field.</summary>
    public const int OrientationPlaneFieldNumber = 9;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator orientationPlane_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator OrientationPlane {
      get { return orientationPlane_; }
      set {
        orientationPlane_ = value;
      }
    }

    /// <summary>Field number for the "DirectionFeature" field.</summary>
    public const int DirectionFeatureFieldNumber = 10;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator directionFeature_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator DirectionFeature {
      get { return directionFeature_; }
      set {
        directionFeature_ = value;
      }
    }

    /// <summary>Field number for the "CollectionPlane" field.</summary>
    public const int CollectionPlaneFieldNumber = 11;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator collectionPlane_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator CollectionPlane {
      get { return collectionPlane_; }
      set {
        collectionPlane_ = value;
      }
    }

    /// <summary>Field number for the "ToleranceZoneModifiers" field.</summary>
    public const int ToleranceZoneModifiersFieldNumber = 12;
    /// <summary>
    /// Starts as the empty string and the setter rejects null, so the Length checks further down
    /// never meet a null.
    /// </summary>
    private string toleranceZoneModifiers_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string ToleranceZoneModifiers {
      get { return toleranceZoneModifiers_; }
      set {
        // CheckNotNull throws ArgumentNullException for null; to clear the field, assign an empty
        // string instead.
        toleranceZoneModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ToleranceZoneMathType" field.</summary>
    public const int ToleranceZoneMathTypeFieldNumber = 13;
    /// <summary>
    /// MtUnspecified is the default; fields left at it are skipped on write, hash and merge.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.MathType toleranceZoneMathType_ = global::Garrolor.GDT.ISOGPS.MathType.MtUnspecified;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProfileOfALine);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(ProfileOfALine other) {
      // A null argument, or a non-ProfileOfALine object passed through the object overload,
      // compares as unequal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      // RepeatedField equality compares element by element, in order, so the same ids in a
      // different order make the messages unequal.
      if(!featureIds_.Equals(other.featureIds_)) return false;
      // Doubles are compared by their bit patterns. Two NaNs with identical bits are equal, while
      // 0.0 and -0.0 are not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (IsUnequallyDisposed != other.IsUnequallyDisposed) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UnequallyDisposedOffset, other.UnequallyDisposedOffset)) return false;
      if (IsOffsetZone != other.IsOffsetZone) return false;
      // object.Equals treats two nulls as equal and a null and a non-null as unequal, before it
      // calls the sub-message's own Equals.
      if (!object.Equals(IntersectionPlane, other.IntersectionPlane)) return false;
      if (!object.Equals(OrientationPlane, other.OrientationPlane)) return false;
      if (!object.Equals(DirectionFeature, other.DirectionFeature)) return false;
      if (!object.Equals(CollectionPlane, other.CollectionPlane)) return false;
      if (ToleranceZoneModifiers != other.ToleranceZoneModifiers) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      // Unknown fields take part in equality, so two messages that differ only in unrecognised
      // tags are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Fields at their default value are left out of the hash. This keeps it consistent with
      // Equals, since such fields are also skipped on the wire.
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      // -0.0 == 0D is true, so a negative-zero tolerance is left out of the hash, just as a
      // positive zero is.
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      hash ^= datumReferenceFrame_.GetHashCode();
      if (IsUnequallyDisposed != false) hash ^= IsUnequallyDisposed.GetHashCode();
      if (UnequallyDisposedOffset != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UnequallyDisposedOffset);
      if (IsOffsetZone != false) hash ^= IsOffsetZone.GetHashCode();
      if (intersectionPlane_ != null) hash ^= IntersectionPlane.GetHashCode();
      if (orientationPlane_ != null) hash ^= OrientationPlane.GetHashCode();
      if (directionFeature_ != null) hash ^= DirectionFeature.GetHashCode();
      if (collectionPlane_ != null) hash ^= CollectionPlane.GetHashCode();
      if (ToleranceZoneModifiers.Length != 0) hash ^= ToleranceZoneModifiers.GetHashCode();
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.MtUnspecified) hash ^= ToleranceZoneMathType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, which is where the field encoding
      // happens.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 9 is field 1 with wire type 1, a fixed 8-byte little-endian value.
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // The codec writes the tag and the packed block itself, and writes nothing when the list is
      // empty.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      // The != 0D test also skips -0.0, so a negative-zero tolerance is read back as 0.
      if (Tolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(Tolerance);
      }
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
      // Tag 40 is field 5 with wire type 0, a one-byte varint.
      if (IsUnequallyDisposed != false) {
        output.WriteRawTag(40);
        output.WriteBool(IsUnequallyDisposed);
      }
      if (UnequallyDisposedOffset != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(UnequallyDisposedOffset);
      }
      if (IsOffsetZone != false) {
        output.WriteRawTag(56);
        output.WriteBool(IsOffsetZone);
      }
      // Tags 66, 74, 82 and 90 are fields 8 to 11 with wire type 2. Each is followed by a length
      // prefix and the sub-message bytes, and an empty but non-null sub-message is still written
      // as a zero length.
      if (intersectionPlane_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(IntersectionPlane);
      }
      if (orientationPlane_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(OrientationPlane);
      }
      if (directionFeature_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(DirectionFeature);
      }
      if (collectionPlane_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(CollectionPlane);
      }
      // Tag 98 is field 12 with wire type 2; WriteString emits the UTF-8 byte length and then the
      // bytes.
      if (ToleranceZoneModifiers.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(ToleranceZoneModifiers);
      }
      // Tag 104 is field 13 with wire type 0; the enum is written as its integer value in varint
      // form.
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.MtUnspecified) {
        output.WriteRawTag(104);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      // Unrecognised fields go last, after the known ones, in the order they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte plus eight data bytes. Every tag in this type is below 128, so each fits in
        // a single varint byte.
        size += 1 + 8;
      }
      // For a packed list of three ids this gives 1 tag byte, 1 length byte and 24 data bytes, 26
      // in all; an empty list adds 0.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (IsUnequallyDisposed != false) {
        // One tag byte plus one byte, since true always encodes as the single varint byte 1.
        size += 1 + 1;
      }
      if (UnequallyDisposedOffset != 0D) {
        size += 1 + 8;
      }
      if (IsOffsetZone != false) {
        size += 1 + 1;
      }
      if (intersectionPlane_ != null) {
        // ComputeMessageSize covers the length prefix and the body, so only the tag byte is added
        // here.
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
      if (ToleranceZoneModifiers.Length != 0) {
        // ComputeStringSize counts UTF-8 bytes plus their length prefix, so non-ASCII text costs
        // more than its character count.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ToleranceZoneModifiers);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.MtUnspecified) {
        // Negative enum values encode as ten-byte varints, which ComputeEnumSize accounts for.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(ProfileOfALine other) {
      // Merging from null does nothing and does not throw.
      if (other == null) {
        return;
      }
      // Scalars from other overwrite this message's values only when they are non-default. A merge
      // therefore cannot reset a field to 0, false or empty.
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Lists are appended, not replaced. Merging [1,2] into [3] gives [3,1,2], and duplicates are
      // kept.
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
      if (other.IsUnequallyDisposed != false) {
        IsUnequallyDisposed = other.IsUnequallyDisposed;
      }
      if (other.UnequallyDisposedOffset != 0D) {
        UnequallyDisposedOffset = other.UnequallyDisposedOffset;
      }
      if (other.IsOffsetZone != false) {
        IsOffsetZone = other.IsOffsetZone;
      }
      // A sub-message is merged field by field into the existing one. An empty instance is created
      // first when this side has none, so the result never shares other's instance.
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
      // Only a non-empty string replaces the current one, so merging cannot clear the modifiers.
      if (other.ToleranceZoneModifiers.Length != 0) {
        ToleranceZoneModifiers = other.ToleranceZoneModifiers;
      }
      if (other.ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.MtUnspecified) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      // Unknown fields from other are added to this message's set, which is created if it is still
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom below. Reading into a message that
      // already holds values merges rather than replaces.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input or of the enclosing length-limited sub-message,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below is kept in _unknownFields, including known field numbers
            // that arrive with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // If the same scalar tag appears more than once, the later value overwrites the
            // earlier one.
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Both encodings of field 2 are accepted. Tag 18 is the packed block and tag 17 is a
          // single unpacked fixed64 entry, and both append to the list.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 34: {
            // Each occurrence of tag 34 parses one Datum and appends it.
            datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
            break;
          }
          case 40: {
            IsUnequallyDisposed = input.ReadBool();
            break;
          }
          case 49: {
            UnequallyDisposedOffset = input.ReadDouble();
            break;
          }
          case 56: {
            IsOffsetZone = input.ReadBool();
            break;
          }
          // A repeated occurrence of a sub-message tag merges into the instance read earlier,
          // rather than replacing it.
          case 66: {
            if (intersectionPlane_ == null) {
              IntersectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(IntersectionPlane);
            break;
          }
          case 74: {
            if (orientationPlane_ == null) {
              OrientationPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(OrientationPlane);
            break;
          }
          case 82: {
            if (directionFeature_ == null) {
              DirectionFeature = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(DirectionFeature);
            break;
          }
          case 90: {
            if (collectionPlane_ == null) {
              CollectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            input.ReadMessage(CollectionPlane);
            break;
          }
          case 98: {
            // ReadString decodes UTF-8, and the result goes through the setter's null check.
            ToleranceZoneModifiers = input.ReadString();
            break;
          }
          case 104: {
            // The integer is cast without validation, so a value with no named MathType member is
            // kept as its raw number.
            ToleranceZoneMathType = (global::Garrolor.GDT.ISOGPS.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
