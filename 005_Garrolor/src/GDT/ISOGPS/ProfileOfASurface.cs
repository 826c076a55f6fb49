/*
 * Holds one surface-profile tolerance as a protobuf message and converts it to and from the
 * protobuf binary format. Scalar fields, two repeated lists and four optional `SpecialIndicator`
 * sub-messages are stored in private fields behind properties. `InternalWriteTo` and
 * `CalculateSize` visit the same fields in the same order with the same default-skipping tests, so
 * the size that is computed always matches the bytes that are written. Reading goes through
 * `MergeFrom(CodedInputStream)`, which dispatches on each wire tag in `InternalMergeFrom`. Tags
 * the switch does not recognise are kept in `_unknownFields` and written back out unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ProfileOfASurface : pb::IMessage<ProfileOfASurface>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by every parse call; the factory gives each parse a fresh, empty instance to merge
    /// the input into.
    /// </summary>
    private static readonly pb::MessageParser<ProfileOfASurface> _parser = new pb::MessageParser<ProfileOfASurface>(() => new ProfileOfASurface());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, and every use checks for null
    /// before touching it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<ProfileOfASurface> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Selects the eighth entry in the file descriptor's message list, so reflection and JSON
      // formatting see this type's schema.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[7]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ProfileOfASurface() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Deep copy: repeated lists and sub-messages are cloned, so editing the copy's `FeatureIds` or
    /// `IntersectionPlane` leaves the source untouched. Strings are immutable and can be shared.
    /// </summary>
    public ProfileOfASurface(ProfileOfASurface other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      isUnequallyDisposed_ = other.isUnequallyDisposed_;
      unequallyDisposedOffset_ = other.unequallyDisposedOffset_;
      isOffsetZone_ = other.isOffsetZone_;
      // An absent sub-message stays null in the copy instead of becoming an empty instance, so it
      // is still skipped when written.
      intersectionPlane_ = other.intersectionPlane_ != null ? other.intersectionPlane_.Clone() : null;
      orientationPlane_ = other.orientationPlane_ != null ? other.orientationPlane_.Clone() : null;
      directionFeature_ = other.directionFeature_ != null ? other.directionFeature_.Clone() : null;
      collectionPlane_ = other.collectionPlane_ != null ? other.collectionPlane_.Clone() : null;
      toleranceZoneModifiers_ = other.toleranceZoneModifiers_;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ProfileOfASurface Clone() {
      return new ProfileOfASurface(this);
    }

    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;
    /// <summary>
    /// Encoded as fixed64, so a non-zero id always costs 8 bytes whatever its size. Zero counts as
    /// "not set" and is not written.
    /// </summary>
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// 18 is field 2 shifted left by 3 and combined with wire type 2, which is the packed
    /// length-delimited form used when writing.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Read-only reference: callers change the list in place and cannot replace it, which is why
    /// the copy constructor clones it.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceFieldNumber = 3;
    private double tolerance_;
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    public const int DatumReferenceFrameFieldNumber = 4;
    /// <summary>
    /// 34 is field 4 with wire type 2; each `Datum` is written as its own length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ISOGPS.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    public const int IsUnequallyDisposedFieldNumber = 5;
    private bool isUnequallyDisposed_;
    public bool IsUnequallyDisposed {
      get { return isUnequallyDisposed_; }
      set {
        isUnequallyDisposed_ = value;
      }
    }

    public const int UnequallyDisposedOffsetFieldNumber = 6;
    private double unequallyDisposedOffset_;
    public double UnequallyDisposedOffset {
      get { return unequallyDisposedOffset_; }
      set {
        unequallyDisposedOffset_ = value;
      }
    }

    public const int IsOffsetZoneFieldNumber = 7;
    private bool isOffsetZone_;
    public bool IsOffsetZone {
      get { return isOffsetZone_; }
      set {
        isOffsetZone_ = value;
      }
    }

    public const int IntersectionPlaneFieldNumber = 8;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator intersectionPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator IntersectionPlane {
      get { return intersectionPlane_; }
      set {
        intersectionPlane_ = value;
      }
    }

    public const int OrientationPlaneFieldNumber = 9;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator orientationPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator OrientationPlane {
      get { return orientationPlane_; }
      set {
        orientationPlane_ = value;
      }
    }

    public const int DirectionFeatureFieldNumber = 10;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator directionFeature_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator DirectionFeature {
      get { return directionFeature_; }
      set {
        directionFeature_ = value;
      }
    }

    public const int CollectionPlaneFieldNumber = 11;
    private global::Garrolor.GDT.ISOGPS.SpecialIndicator collectionPlane_;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicator CollectionPlane {
      get { return collectionPlane_; }
      set {
        collectionPlane_ = value;
      }
    }

    public const int ToleranceZoneModifiersFieldNumber = 12;
    /// <summary>
    /// Starts as "" rather than null, and the setter throws on null, so `.Length` checks elsewhere
    /// never see a null.
    /// </summary>
    private string toleranceZoneModifiers_ = "";
    public string ToleranceZoneModifiers {
      get { return toleranceZoneModifiers_; }
      set {
        toleranceZoneModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ToleranceZoneMathTypeFieldNumber = 13;
    /// <summary>
    /// `MathType.Default` is the zero value, so it is never written and cannot override another
    /// value during a merge.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.MathType toleranceZoneMathType_ = global::Garrolor.GDT.ISOGPS.MathType.Default;
    public global::Garrolor.GDT.ISOGPS.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ProfileOfASurface);
    }

    /// <summary>
    /// Compares field by field in declaration order and stops at the first difference. Null
    /// sub-messages on both sides count as equal through `object.Equals`, and unknown fields take
    /// part too.
    /// </summary>
    public bool Equals(ProfileOfASurface other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      // Compares bit patterns, so two NaNs with the same bits are equal while 0.0 and -0.0 are
      // not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (IsUnequallyDisposed != other.IsUnequallyDisposed) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UnequallyDisposedOffset, other.UnequallyDisposedOffset)) return false;
      if (IsOffsetZone != other.IsOffsetZone) return false;
      if (!object.Equals(IntersectionPlane, other.IntersectionPlane)) return false;
      if (!object.Equals(OrientationPlane, other.OrientationPlane)) return false;
      if (!object.Equals(DirectionFeature, other.DirectionFeature)) return false;
      if (!object.Equals(CollectionPlane, other.CollectionPlane)) return false;
      if (ToleranceZoneModifiers != other.ToleranceZoneModifiers) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in only fields that differ from their defaults, so two messages that
    /// differ only in unset fields hash the same.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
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
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) hash ^= ToleranceZoneMathType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Forwards to the buffer-based path, which ends in `InternalWriteTo`.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes fields in ascending field-number order. Each tag is the field number shifted left by
    /// 3, OR'd with the wire type; for example, 9 = (1 &lt;&lt; 3) | 1 for the fixed64 id. Default
    /// values are skipped.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // An empty list writes nothing. A non-empty one goes out as a single packed block under tag
      // 18.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (Tolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(Tolerance);
      }
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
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
      if (ToleranceZoneModifiers.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(ToleranceZoneModifiers);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        output.WriteRawTag(104);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must mirror `InternalWriteTo` exactly, because enclosing messages use this value as the
    /// length prefix. Example: with `ToleranceId` = 5, `Tolerance` = 0.1 and every other field at
    /// its default, the size is (1 + 8) + (1 + 8) = 18.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte, because field numbers 1 to 15 fit in a single varint byte, plus the 8
        // fixed bytes of the value.
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (IsUnequallyDisposed != false) {
        size += 1 + 1;
      }
      if (UnequallyDisposedOffset != 0D) {
        size += 1 + 8;
      }
      if (IsOffsetZone != false) {
        size += 1 + 1;
      }
      if (intersectionPlane_ != null) {
        // The message-size helper includes the nested length prefix; only the tag byte is added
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
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ToleranceZoneModifiers);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Non-default scalars from `other` overwrite this message's values, lists are appended and
    /// sub-messages are merged recursively. A default in `other` never clears a value here: if this
    /// `Tolerance` is 0.2 and `other.Tolerance` is 0, it stays 0.2.
    /// </summary>
    public void MergeFrom(ProfileOfASurface other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Appends without removing duplicates: merging `FeatureIds` [1, 2] with [2] gives [1, 2, 2].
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
      if (other.intersectionPlane_ != null) {
        // Allocates a local instance to merge into, so this message does not end up holding a
        // reference to `other`'s sub-message.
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
      if (other.ToleranceZoneModifiers.Length != 0) {
        ToleranceZoneModifiers = other.ToleranceZoneModifiers;
      }
      if (other.ToleranceZoneMathType != global::Garrolor.GDT.ISOGPS.MathType.Default) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until `ReadTag` returns 0 at the end of the input or the current length limit. A
    /// scalar that appears more than once keeps its last value, while repeated fields and
    /// sub-messages accumulate.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 marks the end of a group; returning
      // here leaves that tag for the enclosing group's reader.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Stores the whole unrecognised field, so a later write reproduces it.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // 18 is the packed form of field 2, and 17 = (2 << 3) | 1 is a single unpacked fixed64
          // element. Both are accepted into the same list.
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
          case 66: {
            // A second occurrence of tag 66 merges into the existing sub-message instead of
            // replacing it.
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
            ToleranceZoneModifiers = input.ReadString();
            break;
          }
          case 104: {
            // The raw integer is cast directly, so numbers not declared in `MathType` are kept as
            // they are and written back unchanged.
            ToleranceZoneMathType = (global::Garrolor.GDT.ISOGPS.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}
