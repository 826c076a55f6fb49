/*
 * Holds one profile-of-a-line tolerance record as a protocol buffer message and converts it to and
 * from the protobuf wire format. Most of its twelve fields follow the usual rule: a default value
 * is left off the wire, skipped in the hash and ignored by merging. The outside and inside
 * material tolerances instead have explicit presence tracked in _hasBits0, so a value of 0 can be
 * sent and told apart from no value. Parsing runs through MergeFrom(CodedInputStream) into
 * InternalMergeFrom, and writing through WriteTo into InternalWriteTo. CalculateSize must count
 * exactly what InternalWriteTo writes.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ProfileOfALine : pb::IMessage<ProfileOfALine>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ProfileOfALine> _parser = new pb::MessageParser<ProfileOfALine>(() => new ProfileOfALine());
    /// <summary>
    /// Holds fields whose tags this class does not handle. It stays null until one is read, and it
    /// is written back out after the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence flags: bit value 1 marks OutsideMaterialTolerance as set and bit value 2 marks
    /// InsideMaterialTolerance. The copy constructor copies these bits so that the copy reports the
    /// same presence.
    /// </summary>
    private int _hasBits0;
    public static pb::MessageParser<ProfileOfALine> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 3 picks this message out of the message types of the file descriptor, so it has to
      // match the position of this message there.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[3]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ProfileOfALine() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copy constructor behind Clone. Scalars and presence bits are copied by value, both lists are
    /// cloned so the copy owns its own lists, and the coordinate system is cloned when present.
    /// </summary>
    public ProfileOfALine(ProfileOfALine other) : this() {
      _hasBits0 = other._hasBits0;
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      isUnequallyDisposed_ = other.isUnequallyDisposed_;
      unequallyDisposedValue_ = other.unequallyDisposedValue_;
      hasDynamicProfileModifier_ = other.hasDynamicProfileModifier_;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      isLowerSegmentComposite_ = other.isLowerSegmentComposite_;
      datumCoordinateSystem_ = other.datumCoordinateSystem_ != null ? other.datumCoordinateSystem_.Clone() : null;
      outsideMaterialTolerance_ = other.outsideMaterialTolerance_;
      insideMaterialTolerance_ = other.insideMaterialTolerance_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ProfileOfALine Clone() {
      return new ProfileOfALine(this);
    }

    public const int ToleranceIdFieldNumber = 1;
    /// <summary>
    /// Written as fixed64 under tag 9 (field 1, wire type 1), which costs 9 bytes whenever the id
    /// is non-zero.
    /// </summary>
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, so ids are written as one packed block. The parser also
    /// accepts tag 17 for single unpacked entries.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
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
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ASMEY14P5.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> DatumReferenceFrame {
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

    public const int UnequallyDisposedValueFieldNumber = 6;
    /// <summary>
    /// Stored, written and merged independently of IsUnequallyDisposed; nothing in this class ties
    /// the two fields together.
    /// </summary>
    private double unequallyDisposedValue_;
    public double UnequallyDisposedValue {
      get { return unequallyDisposedValue_; }
      set {
        unequallyDisposedValue_ = value;
      }
    }

    public const int HasDynamicProfileModifierFieldNumber = 7;
    private bool hasDynamicProfileModifier_;
    public bool HasDynamicProfileModifier {
      get { return hasDynamicProfileModifier_; }
      set {
        hasDynamicProfileModifier_ = value;
      }
    }

    public const int ToleranceZoneMathTypeFieldNumber = 8;
    /// <summary>
    /// Default is treated as unset: it is not written, not hashed and not merged over a set value.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MathType toleranceZoneMathType_ = global::Garrolor.GDT.ASMEY14P5.MathType.Default;
    public global::Garrolor.GDT.ASMEY14P5.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    public const int IsLowerSegmentCompositeFieldNumber = 9;
    private bool isLowerSegmentComposite_;
    public bool IsLowerSegmentComposite {
      get { return isLowerSegmentComposite_; }
      set {
        isLowerSegmentComposite_ = value;
      }
    }

    public const int DatumCoordinateSystemFieldNumber = 10;
    /// <summary>
    /// Null when absent. Parsing and MergeFrom create it on demand and then merge into it.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Transformation datumCoordinateSystem_;
    public global::Garrolor.FeatureCommunication.Transformation DatumCoordinateSystem {
      get { return datumCoordinateSystem_; }
      set {
        datumCoordinateSystem_ = value;
      }
    }

    public const int OutsideMaterialToleranceFieldNumber = 11;
    /// <summary>
    /// Value the getter returns while bit 1 of _hasBits0 is clear.
    /// </summary>
    private readonly static double OutsideMaterialToleranceDefaultValue = 0D;

    private double outsideMaterialTolerance_;
    public double OutsideMaterialTolerance {
      // Returns 0 unless bit 1 is set. After ClearOutsideMaterialTolerance the getter reads 0,
      // even though the backing field still holds the old number.
      get { if ((_hasBits0 & 1) != 0) { return outsideMaterialTolerance_; } else { return OutsideMaterialToleranceDefaultValue; } }
      set {
        // Any assignment, even of 0, marks the field present. It is then written as tag 89 (field
        // 11, wire type 1) plus 8 bytes.
        _hasBits0 |= 1;
        outsideMaterialTolerance_ = value;
      }
    }
    public bool HasOutsideMaterialTolerance {
      get { return (_hasBits0 & 1) != 0; }
    }
    public void ClearOutsideMaterialTolerance() {
      // Clears only the presence bit, so the field is no longer written, hashed or merged. The
      // stored number stays in place but is hidden by the getter.
      _hasBits0 &= ~1;
    }

    public const int InsideMaterialToleranceFieldNumber = 12;
    private readonly static double InsideMaterialToleranceDefaultValue = 0D;

    private double insideMaterialTolerance_;
    public double InsideMaterialTolerance {
      // Same scheme as the outside tolerance, but using bit value 2 of _hasBits0.
      get { if ((_hasBits0 & 2) != 0) { return insideMaterialTolerance_; } else { return InsideMaterialToleranceDefaultValue; } }
      set {
        // Setting 0 still marks the field present, so it is written as tag 97 (field 12, wire type
        // 1) plus 8 bytes.
        _hasBits0 |= 2;
        insideMaterialTolerance_ = value;
      }
    }
    public bool HasInsideMaterialTolerance {
      get { return (_hasBits0 & 2) != 0; }
    }
    public void ClearInsideMaterialTolerance() {
      // Clears only bit value 2; the backing value is left as it was.
      _hasBits0 &= ~2;
    }

    public override bool Equals(object other) {
      return Equals(other as ProfileOfALine);
    }

    /// <summary>
    /// Compares values through the getters, and presence itself is not compared. An
    /// InsideMaterialTolerance that was never set and one explicitly set to 0 therefore compare
    /// equal, because both getters return 0.
    /// </summary>
    public bool Equals(ProfileOfALine other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (IsUnequallyDisposed != other.IsUnequallyDisposed) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UnequallyDisposedValue, other.UnequallyDisposedValue)) return false;
      if (HasDynamicProfileModifier != other.HasDynamicProfileModifier) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      if (IsLowerSegmentComposite != other.IsLowerSegmentComposite) return false;
      if (!object.Equals(DatumCoordinateSystem, other.DatumCoordinateSystem)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(OutsideMaterialTolerance, other.OutsideMaterialTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(InsideMaterialTolerance, other.InsideMaterialTolerance)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// The two optional tolerances are mixed in only when present, and the other scalars only when
    /// non-default. A present 0.0 hashes to 0 and leaves the hash unchanged, which keeps this in
    /// line with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      hash ^= datumReferenceFrame_.GetHashCode();
      if (IsUnequallyDisposed != false) hash ^= IsUnequallyDisposed.GetHashCode();
      if (UnequallyDisposedValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UnequallyDisposedValue);
      if (HasDynamicProfileModifier != false) hash ^= HasDynamicProfileModifier.GetHashCode();
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) hash ^= ToleranceZoneMathType.GetHashCode();
      if (IsLowerSegmentComposite != false) hash ^= IsLowerSegmentComposite.GetHashCode();
      if (datumCoordinateSystem_ != null) hash ^= DatumCoordinateSystem.GetHashCode();
      if (HasOutsideMaterialTolerance) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(OutsideMaterialTolerance);
      if (HasInsideMaterialTolerance) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(InsideMaterialTolerance);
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
    /// The two optional doubles are written whenever present, even at 0, while the other scalars
    /// are written only when non-default. For example, setting InsideMaterialTolerance to 0 adds
    /// tag 97 followed by eight zero bytes. Unknown fields go last.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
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
      if (UnequallyDisposedValue != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(UnequallyDisposedValue);
      }
      if (HasDynamicProfileModifier != false) {
        output.WriteRawTag(56);
        output.WriteBool(HasDynamicProfileModifier);
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        output.WriteRawTag(64);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (IsLowerSegmentComposite != false) {
        output.WriteRawTag(72);
        output.WriteBool(IsLowerSegmentComposite);
      }
      if (datumCoordinateSystem_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(DatumCoordinateSystem);
      }
      if (HasOutsideMaterialTolerance) {
        output.WriteRawTag(89);
        output.WriteDouble(OutsideMaterialTolerance);
      }
      if (HasInsideMaterialTolerance) {
        output.WriteRawTag(97);
        output.WriteDouble(InsideMaterialTolerance);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo byte for byte. Every tag here fits in one byte, and each double
    /// or fixed64 adds 8 bytes, so both optional tolerances present add 18 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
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
      if (UnequallyDisposedValue != 0D) {
        size += 1 + 8;
      }
      if (HasDynamicProfileModifier != false) {
        size += 1 + 1;
      }
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (IsLowerSegmentComposite != false) {
        size += 1 + 1;
      }
      if (datumCoordinateSystem_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DatumCoordinateSystem);
      }
      if (HasOutsideMaterialTolerance) {
        size += 1 + 8;
      }
      if (HasInsideMaterialTolerance) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Ordinary scalars overwrite this side only when the other message holds a non-default value,
    /// so a 0 there never replaces a set Tolerance. The optional tolerances are copied whenever the
    /// other message has them present, so a present 0 does overwrite. Lists are appended, and a
    /// null argument changes nothing.
    /// </summary>
    public void MergeFrom(ProfileOfALine other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      // Appends the other message's datums after this one's; existing entries are kept.
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
      if (other.IsUnequallyDisposed != false) {
        IsUnequallyDisposed = other.IsUnequallyDisposed;
      }
      if (other.UnequallyDisposedValue != 0D) {
        UnequallyDisposedValue = other.UnequallyDisposedValue;
      }
      if (other.HasDynamicProfileModifier != false) {
        HasDynamicProfileModifier = other.HasDynamicProfileModifier;
      }
      if (other.ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      if (other.IsLowerSegmentComposite != false) {
        IsLowerSegmentComposite = other.IsLowerSegmentComposite;
      }
      if (other.datumCoordinateSystem_ != null) {
        if (datumCoordinateSystem_ == null) {
          DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
        }
        DatumCoordinateSystem.MergeFrom(other.DatumCoordinateSystem);
      }
      if (other.HasOutsideMaterialTolerance) {
        OutsideMaterialTolerance = other.OutsideMaterialTolerance;
      }
      if (other.HasInsideMaterialTolerance) {
        InsideMaterialTolerance = other.InsideMaterialTolerance;
      }
      // Assigned back because the combined set is returned, which matters while this side's set is
      // still null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input or of the current limit. A
    /// repeated scalar tag keeps the last value read, and a repeated coordinate-system tag merges
    /// into the existing instance.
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
            // Tags not handled below are kept rather than dropped, including known field numbers
            // that arrive with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Accepts field 2 either as a packed block (tag 18) or as a single fixed64 entry (tag
          // 17).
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
            UnequallyDisposedValue = input.ReadDouble();
            break;
          }
          case 56: {
            HasDynamicProfileModifier = input.ReadBool();
            break;
          }
          case 64: {
            ToleranceZoneMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
          case 72: {
            IsLowerSegmentComposite = input.ReadBool();
            break;
          }
          case 82: {
            // Creates the coordinate system only when absent, so a second tag 82 merges into the
            // first.
            if (datumCoordinateSystem_ == null) {
              DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(DatumCoordinateSystem);
            break;
          }
          case 89: {
            // Goes through the setter, so a parsed 0 is still reported as present by
            // HasOutsideMaterialTolerance and written out again.
            OutsideMaterialTolerance = input.ReadDouble();
            break;
          }
          case 97: {
            // Also goes through the setter, which sets bit value 2 so the parsed value counts as
            // present.
            InsideMaterialTolerance = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
