/*
 * Holds one distance tolerance outcome (an id, upper and lower limits, a nominal value, a list of
 * measured values with their minimum and maximum, an in-tolerance flag, per-feature results and a
 * deviation) and converts it to and from the protobuf binary wire format. Data arrives through the
 * properties, the parser or MergeFrom, and leaves through WriteTo, which walks the fields in
 * field-number order. CalculateSize must report exactly the bytes InternalWriteTo emits, because
 * an enclosing message uses that size for its length prefix. Zero and false scalars are never
 * written, and tags this class does not handle are kept in _unknownFields and written back after
 * the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DistanceToleranceResult : pb::IMessage<DistanceToleranceResult>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers; its factory makes an empty instance that parsing then
    /// fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<DistanceToleranceResult> _parser = new pb::MessageParser<DistanceToleranceResult>(() => new DistanceToleranceResult());
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not handle; it stays null until
    /// the first such field arrives, so every direct use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DistanceToleranceResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // This is position 6 in the shared file descriptor's message list; reflection and JSON
      // formatting depend on the index matching this type.
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[6]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DistanceToleranceResult() {
      // This is a partial hook: if nothing else in the class implements it, C# removes the call
      // entirely.
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Scalars are copied by value, while both lists and the unknown fields are cloned, so changing
    /// the copy's lists or feature results leaves the source untouched.
    /// </summary>
    public DistanceToleranceResult(DistanceToleranceResult other) : this() {
      distanceToleranceId_ = other.distanceToleranceId_;
      upperTolerance_ = other.upperTolerance_;
      lowerTolerance_ = other.lowerTolerance_;
      nominalValue_ = other.nominalValue_;
      measuredValues_ = other.measuredValues_.Clone();
      minMeasuredValue_ = other.minMeasuredValue_;
      maxMeasuredValue_ = other.maxMeasuredValue_;
      isInTolerance_ = other.isInTolerance_;
      featureResults_ = other.featureResults_.Clone();
      distanceDeviation_ = other.distanceDeviation_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DistanceToleranceResult Clone() {
      return new DistanceToleranceResult(this);
    }

    /// <summary>
    /// Field numbers drive the wire tags as field number × 8 + wire type, so field 1 as fixed64
    /// (wire type 1) gives tag 9, the value used in InternalWriteTo and the parser.
    /// </summary>
    public const int DistanceToleranceIdFieldNumber = 1;
    /// <summary>
    /// Written as fixed64, so any nonzero id costs 8 bytes plus a 1-byte tag whatever its size; 0
    /// counts as unset and is not written.
    /// </summary>
    private ulong distanceToleranceId_;
    public ulong DistanceToleranceId {
      get { return distanceToleranceId_; }
      set {
        distanceToleranceId_ = value;
      }
    }

    public const int UpperToleranceFieldNumber = 2;
    /// <summary>
    /// A zero limit is not serialized; -0.0 also compares equal to 0 under the != checks, so it is
    /// skipped too and reads back as +0.0.
    /// </summary>
    private double upperTolerance_;
    public double UpperTolerance {
      get { return upperTolerance_; }
      set {
        upperTolerance_ = value;
      }
    }

    public const int LowerToleranceFieldNumber = 3;
    private double lowerTolerance_;
    public double LowerTolerance {
      get { return lowerTolerance_; }
      set {
        lowerTolerance_ = value;
      }
    }

    public const int NominalValueFieldNumber = 4;
    private double nominalValue_;
    public double NominalValue {
      get { return nominalValue_; }
      set {
        nominalValue_ = value;
      }
    }

    public const int MeasuredValuesFieldNumber = 5;
    /// <summary>
    /// Tag 42 is field 5 with wire type 2, so the list is written packed: one tag, a byte-length
    /// varint, then 8 bytes per value. Three values take 1 + 1 + 24 = 26 bytes, and an empty list
    /// writes nothing.
    /// </summary>
    private static readonly pb::FieldCodec<double> _repeated_measuredValues_codec
        = pb::FieldCodec.ForDouble(42);
    /// <summary>
    /// There is no setter, so callers add to or clear this one list, and it is never null for
    /// Equals, hashing, writing or merging.
    /// </summary>
    private readonly pbc::RepeatedField<double> measuredValues_ = new pbc::RepeatedField<double>();
    public pbc::RepeatedField<double> MeasuredValues {
      get { return measuredValues_; }
    }

    public const int MinMeasuredValueFieldNumber = 6;
    private double minMeasuredValue_;
    public double MinMeasuredValue {
      get { return minMeasuredValue_; }
      set {
        minMeasuredValue_ = value;
      }
    }

    public const int MaxMeasuredValueFieldNumber = 7;
    private double maxMeasuredValue_;
    public double MaxMeasuredValue {
      get { return maxMeasuredValue_; }
      set {
        maxMeasuredValue_ = value;
      }
    }

    public const int IsInToleranceFieldNumber = 8;
    private bool isInTolerance_;
    public bool IsInTolerance {
      get { return isInTolerance_; }
      set {
        isInTolerance_ = value;
      }
    }

    public const int FeatureResultsFieldNumber = 9;
    /// <summary>
    /// Tag 74 is field 9 with wire type 2; each feature result is written as its own
    /// tag-plus-length entry, and reading builds each element through that type's Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.Basics.DistanceToleranceFeatureResult> _repeated_featureResults_codec
        = pb::FieldCodec.ForMessage(74, global::Garrolor.GDT.Basics.DistanceToleranceFeatureResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceToleranceFeatureResult> featureResults_ = new pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceToleranceFeatureResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceToleranceFeatureResult> FeatureResults {
      get { return featureResults_; }
    }

    /// <summary>
    /// Field 17 needs a two-byte tag: 17 × 8 + 1 = 137, which as a varint is the bytes 137, 1, so a
    /// set deviation costs 2 + 8 bytes.
    /// </summary>
    public const int DistanceDeviationFieldNumber = 17;
    private double distanceDeviation_;
    public double DistanceDeviation {
      get { return distanceDeviation_; }
      set {
        distanceDeviation_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DistanceToleranceResult);
    }

    /// <summary>
    /// Compares field by field and stops at the first difference. Doubles compare by bit pattern,
    /// so NaN equals NaN but 0.0 and -0.0 differ, and lists compare element by element in order.
    /// Unknown fields count as well, so equal known values are not enough.
    /// </summary>
    public bool Equals(DistanceToleranceResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DistanceToleranceId != other.DistanceToleranceId) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperTolerance, other.UpperTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerTolerance, other.LowerTolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(NominalValue, other.NominalValue)) return false;
      if(!measuredValues_.Equals(other.measuredValues_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MinMeasuredValue, other.MinMeasuredValue)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MaxMeasuredValue, other.MaxMeasuredValue)) return false;
      if (IsInTolerance != other.IsInTolerance) return false;
      if(!featureResults_.Equals(other.featureResults_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(DistanceDeviation, other.DistanceDeviation)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in only non-default scalars, plus both lists and any unknown fields.
    /// Doubles hash by bit pattern, so any two messages Equals accepts get the same hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (DistanceToleranceId != 0UL) hash ^= DistanceToleranceId.GetHashCode();
      if (UpperTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperTolerance);
      if (LowerTolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerTolerance);
      if (NominalValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(NominalValue);
      hash ^= measuredValues_.GetHashCode();
      if (MinMeasuredValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MinMeasuredValue);
      if (MaxMeasuredValue != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MaxMeasuredValue);
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      hash ^= featureResults_.GetHashCode();
      if (DistanceDeviation != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(DistanceDeviation);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      // Returns diagnostic JSON text, which is also what the debugger display attribute on the
      // class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the stream's buffer writer, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes fields in field-number order with precomputed raw tags and skips each scalar at its
    /// default. These checks mirror CalculateSize, so the two must change together.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (DistanceToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(DistanceToleranceId);
      }
      if (UpperTolerance != 0D) {
        output.WriteRawTag(17);
        output.WriteDouble(UpperTolerance);
      }
      if (LowerTolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(LowerTolerance);
      }
      if (NominalValue != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(NominalValue);
      }
      // An empty list writes nothing; otherwise it is the packed form described at its codec.
      measuredValues_.WriteTo(ref output, _repeated_measuredValues_codec);
      if (MinMeasuredValue != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(MinMeasuredValue);
      }
      if (MaxMeasuredValue != 0D) {
        output.WriteRawTag(57);
        output.WriteDouble(MaxMeasuredValue);
      }
      if (IsInTolerance != false) {
        output.WriteRawTag(64);
        output.WriteBool(IsInTolerance);
      }
      featureResults_.WriteTo(ref output, _repeated_featureResults_codec);
      if (DistanceDeviation != 0D) {
        output.WriteRawTag(137, 1);
        output.WriteDouble(DistanceDeviation);
      }
      // Unknown fields always go last, after every known field, regardless of where they appeared
      // in the input that was read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Adds tag plus payload for each field that would be written: doubles and the fixed64 id cost
    /// 1 + 8, the flag 1 + 1 and field 17 costs 2 + 8. For example, an id, both limits and a true
    /// flag give 9 + 9 + 9 + 2 = 29 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (DistanceToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (UpperTolerance != 0D) {
        size += 1 + 8;
      }
      if (LowerTolerance != 0D) {
        size += 1 + 8;
      }
      if (NominalValue != 0D) {
        size += 1 + 8;
      }
      size += measuredValues_.CalculateSize(_repeated_measuredValues_codec);
      if (MinMeasuredValue != 0D) {
        size += 1 + 8;
      }
      if (MaxMeasuredValue != 0D) {
        size += 1 + 8;
      }
      if (IsInTolerance != false) {
        size += 1 + 1;
      }
      size += featureResults_.CalculateSize(_repeated_featureResults_codec);
      if (DistanceDeviation != 0D) {
        size += 2 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Nonzero scalars from other overwrite this message's values, but zero or false in other never
    /// clears one here. Lists are appended, so merging two measured values into a message holding
    /// three leaves five. A null other is ignored.
    /// </summary>
    public void MergeFrom(DistanceToleranceResult other) {
      if (other == null) {
        return;
      }
      if (other.DistanceToleranceId != 0UL) {
        DistanceToleranceId = other.DistanceToleranceId;
      }
      if (other.UpperTolerance != 0D) {
        UpperTolerance = other.UpperTolerance;
      }
      if (other.LowerTolerance != 0D) {
        LowerTolerance = other.LowerTolerance;
      }
      if (other.NominalValue != 0D) {
        NominalValue = other.NominalValue;
      }
      measuredValues_.Add(other.measuredValues_);
      if (other.MinMeasuredValue != 0D) {
        MinMeasuredValue = other.MinMeasuredValue;
      }
      if (other.MaxMeasuredValue != 0D) {
        MaxMeasuredValue = other.MaxMeasuredValue;
      }
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      featureResults_.Add(other.featureResults_);
      if (other.DistanceDeviation != 0D) {
        DistanceDeviation = other.DistanceDeviation;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      // Reads from the stream's buffer and hands off to InternalMergeFrom; values already set stay
      // unless the input supplies new ones.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until end of input (tag 0) and dispatches on each one. Any unlisted tag,
    /// including a known field number sent with another wire type, is stored as an unknown field.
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
            // If this tag repeats, each read overwrites the previous value, so the last occurrence
            // wins.
            DistanceToleranceId = input.ReadFixed64();
            break;
          }
          case 17: {
            UpperTolerance = input.ReadDouble();
            break;
          }
          case 25: {
            LowerTolerance = input.ReadDouble();
            break;
          }
          case 33: {
            NominalValue = input.ReadDouble();
            break;
          }
          // Accepts both encodings of field 5: 42 for a packed run and 41 for a single unpacked
          // double. AddEntriesFrom appends in either case.
          case 42:
          case 41: {
            measuredValues_.AddEntriesFrom(ref input, _repeated_measuredValues_codec);
            break;
          }
          case 49: {
            MinMeasuredValue = input.ReadDouble();
            break;
          }
          case 57: {
            MaxMeasuredValue = input.ReadDouble();
            break;
          }
          case 64: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 74: {
            // Each occurrence of tag 74 appends one parsed feature result.
            featureResults_.AddEntriesFrom(ref input, _repeated_featureResults_codec);
            break;
          }
          // ReadTag returns the decoded varint, so the two wire bytes 137, 1 arrive here as the
          // single value 137.
          case 137: {
            DistanceDeviation = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
