/*
 * Holds one size tolerance (a nominal size, upper and lower boundaries, a tolerance code, two
 * lists of SizeModifier messages and a list of feature ids) and converts it to and from the
 * protobuf binary wire format. Writing goes WriteTo, then WriteRawMessage, then InternalWriteTo,
 * and CalculateSize must predict exactly the bytes that path emits. Reading goes
 * MergeFrom(CodedInputStream), then ReadRawMessage, then InternalMergeFrom, which dispatches on
 * each wire tag. Scalars left at zero or empty are not written and read back as defaults, so unset
 * and zero cannot be told apart. Tags this type does not handle are kept in _unknownFields and
 * written back after the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SizeTolerance : pb::IMessage<SizeTolerance>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all parses; the factory lambda gives each parse a fresh, empty instance to merge
    /// bytes into.
    /// </summary>
    private static readonly pb::MessageParser<SizeTolerance> _parser = new pb::MessageParser<SizeTolerance>(() => new SizeTolerance());
    /// <summary>
    /// Holds fields read with tags not handled in InternalMergeFrom; it stays null until one
    /// arrives, and every member checks for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<SizeTolerance> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 21 in the message list of the shared ISOGPSCommunicationReflection descriptor; it
      // must match that descriptor's order or reflection, including ToString's JSON formatter,
      // would describe the wrong message.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[21]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SizeTolerance() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Deep copy: scalars and the immutable string are copied by value, while the three lists are
    /// cloned, which for the SizeModifier lists also clones each element, so editing the copy never
    /// changes the source.
    /// </summary>
    public SizeTolerance(SizeTolerance other) : this() {
      toleranceId_ = other.toleranceId_;
      nominalSize_ = other.nominalSize_;
      upperBoundary_ = other.upperBoundary_;
      lowerBoundary_ = other.lowerBoundary_;
      toleranceCode_ = other.toleranceCode_;
      upperSizeDefinition_ = other.upperSizeDefinition_.Clone();
      lowerSizeDefinition_ = other.lowerSizeDefinition_.Clone();
      featureIds_ = other.featureIds_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public SizeTolerance Clone() {
      return new SizeTolerance(this);
    }

    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int NominalSizeFieldNumber = 2;
    private double nominalSize_;
    public double NominalSize {
      get { return nominalSize_; }
      set {
        nominalSize_ = value;
      }
    }

    public const int UpperBoundaryFieldNumber = 3;
    private double upperBoundary_;
    public double UpperBoundary {
      get { return upperBoundary_; }
      set {
        upperBoundary_ = value;
      }
    }

    public const int LowerBoundaryFieldNumber = 4;
    private double lowerBoundary_;
    public double LowerBoundary {
      get { return lowerBoundary_; }
      set {
        lowerBoundary_ = value;
      }
    }

    public const int ToleranceCodeFieldNumber = 5;
    private string toleranceCode_ = "";
    public string ToleranceCode {
      get { return toleranceCode_; }
      set {
        // Null is rejected with an ArgumentNullException; an empty string is the unset value, and
        // it also keeps the field off the wire.
        toleranceCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int UpperSizeDefinitionFieldNumber = 6;
    /// <summary>
    /// Tag 50 is field 6 with wire type 2 (6 &lt;&lt; 3 | 2), so each SizeModifier is written as
    /// its own tagged, length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.SizeModifier> _repeated_upperSizeDefinition_codec
        = pb::FieldCodec.ForMessage(50, global::Garrolor.GDT.ISOGPS.SizeModifier.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeModifier> upperSizeDefinition_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeModifier>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeModifier> UpperSizeDefinition {
      get { return upperSizeDefinition_; }
    }

    public const int LowerSizeDefinitionFieldNumber = 7;
    /// <summary>
    /// Tag 58 is field 7 with wire type 2 (7 &lt;&lt; 3 | 2), one tagged, length-prefixed entry per
    /// SizeModifier.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.SizeModifier> _repeated_lowerSizeDefinition_codec
        = pb::FieldCodec.ForMessage(58, global::Garrolor.GDT.ISOGPS.SizeModifier.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeModifier> lowerSizeDefinition_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeModifier>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeModifier> LowerSizeDefinition {
      get { return lowerSizeDefinition_; }
    }

    public const int FeatureIdsFieldNumber = 8;
    /// <summary>
    /// Tag 66 is field 8 with wire type 2, so the ids are written packed: one tag, one length, then
    /// 8 bytes per id; three ids take 1 + 1 + 24 = 26 bytes, and an empty list writes nothing.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(66);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public override bool Equals(object other) {
      return Equals(other as SizeTolerance);
    }

    public bool Equals(SizeTolerance other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      // Doubles are compared by bit pattern, so two NaNs with identical bits are equal while 0.0
      // and -0.0 are not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(NominalSize, other.NominalSize)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperBoundary, other.UpperBoundary)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerBoundary, other.LowerBoundary)) return false;
      if (ToleranceCode != other.ToleranceCode) return false;
      // List comparisons go element by element and depend on order, so the same ids in a different
      // order make the messages unequal.
      if(!upperSizeDefinition_.Equals(other.upperSizeDefinition_)) return false;
      if(!lowerSizeDefinition_.Equals(other.lowerSizeDefinition_)) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Zero-valued scalars are skipped so they add nothing to the hash; equal messages still hash
      // equally because Equals requires the same values.
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      if (NominalSize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(NominalSize);
      if (UpperBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperBoundary);
      if (LowerBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerBoundary);
      if (ToleranceCode.Length != 0) hash ^= ToleranceCode.GetHashCode();
      hash ^= upperSizeDefinition_.GetHashCode();
      hash ^= lowerSizeDefinition_.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Serializes through WriteRawMessage, which ends up in InternalWriteTo below.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are emitted in field-number order and only when non-default; -0.0 compares equal to
      // 0D, so it is dropped and reads back as 0.0, while NaN is written.
      if (ToleranceId != 0UL) {
        // Tag 9 is field 1 with wire type 1 (1 << 3 | 1), a fixed eight-byte value; tags 17, 25
        // and 33 below are fields 2 to 4 with the same wire type.
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      if (NominalSize != 0D) {
        output.WriteRawTag(17);
        output.WriteDouble(NominalSize);
      }
      if (UpperBoundary != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(UpperBoundary);
      }
      if (LowerBoundary != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(LowerBoundary);
      }
      if (ToleranceCode.Length != 0) {
        // Tag 42 is field 5 with wire type 2, a UTF-8 length-prefixed string.
        output.WriteRawTag(42);
        output.WriteString(ToleranceCode);
      }
      upperSizeDefinition_.WriteTo(ref output, _repeated_upperSizeDefinition_codec);
      lowerSizeDefinition_.WriteTo(ref output, _repeated_lowerSizeDefinition_codec);
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      // Unknown fields go last, after all known ones, so fields this type does not handle survive
      // a round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree byte for byte with InternalWriteTo, because an enclosing message uses this size
    /// as the length prefix when embedding this one.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte plus eight bytes of fixed-width payload; the same holds for each double
        // below.
        size += 1 + 8;
      }
      if (NominalSize != 0D) {
        size += 1 + 8;
      }
      if (UpperBoundary != 0D) {
        size += 1 + 8;
      }
      if (LowerBoundary != 0D) {
        size += 1 + 8;
      }
      if (ToleranceCode.Length != 0) {
        // ComputeStringSize counts the UTF-8 length prefix and bytes, so "H7" adds 1 + (1 + 2) = 4
        // bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ToleranceCode);
      }
      size += upperSizeDefinition_.CalculateSize(_repeated_upperSizeDefinition_codec);
      size += lowerSizeDefinition_.CalculateSize(_repeated_lowerSizeDefinition_codec);
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Overlays other onto this: non-default scalars overwrite, while the lists are appended, so
    /// merging the same source twice duplicates every SizeModifier and feature id. A zero or empty
    /// value in other cannot clear a field here, and a null other is ignored.
    /// </summary>
    public void MergeFrom(SizeTolerance other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      if (other.NominalSize != 0D) {
        NominalSize = other.NominalSize;
      }
      if (other.UpperBoundary != 0D) {
        UpperBoundary = other.UpperBoundary;
      }
      if (other.LowerBoundary != 0D) {
        LowerBoundary = other.LowerBoundary;
      }
      if (other.ToleranceCode.Length != 0) {
        ToleranceCode = other.ToleranceCode;
      }
      upperSizeDefinition_.Add(other.upperSizeDefinition_);
      lowerSizeDefinition_.Add(other.lowerSizeDefinition_);
      featureIds_.Add(other.featureIds_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at end of input; a scalar tag seen twice overwrites the
    /// earlier value, so the last one wins.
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
            // Any other tag, including a known field number with an unexpected wire type, is
            // stored rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 17: {
            NominalSize = input.ReadDouble();
            break;
          }
          case 25: {
            UpperBoundary = input.ReadDouble();
            break;
          }
          case 33: {
            LowerBoundary = input.ReadDouble();
            break;
          }
          case 42: {
            ToleranceCode = input.ReadString();
            break;
          }
          case 50: {
            upperSizeDefinition_.AddEntriesFrom(ref input, _repeated_upperSizeDefinition_codec);
            break;
          }
          case 58: {
            lowerSizeDefinition_.AddEntriesFrom(ref input, _repeated_lowerSizeDefinition_codec);
            break;
          }
          // 65 is field 8 with wire type 1, the unpacked form where each id carries its own tag;
          // 66 is the packed form. Both append to the same list.
          case 66:
          case 65: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
        }
      }
    }

  }

}
