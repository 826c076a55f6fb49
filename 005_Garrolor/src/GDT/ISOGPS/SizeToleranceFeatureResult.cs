/*
 * Records the size check of one feature against one tolerance as a protobuf message. It carries
 * identifiers, a pass flag, the extreme measured sizes, the two boundaries and the full lists of
 * upper and lower measured sizes, and converts them to and from the protobuf binary format.
 * Parsing through Parser or MergeFrom(CodedInputStream) runs the tag loop in InternalMergeFrom.
 * Writing through WriteTo runs InternalWriteTo, whose byte count CalculateSize has to reproduce
 * exactly. Scalars at zero or false are never written, and the two double lists are written packed
 * but read in both packed and one-value-per-tag form. Unrecognized tags are held in _unknownFields
 * and written back.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  public sealed class SizeToleranceFeatureResult : pb::IMessage<SizeToleranceFeatureResult>
      , pb::IBufferMessage
  {

    /// <summary>
    /// Factory for the empty instances that Parser fills when building a message from bytes.
    /// </summary>
    private static readonly pb::MessageParser<SizeToleranceFeatureResult> _parser = new pb::MessageParser<SizeToleranceFeatureResult>(() => new SizeToleranceFeatureResult());
    /// <summary>
    /// Null until an unrecognized tag is read; it is then carried through the copy, equality, hash,
    /// size, write and merge code.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SizeToleranceFeatureResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 30 in ISOGPSCommunicationReflection's descriptor list; it must match that
      // descriptor's message order for reflection and JSON formatting to describe this class.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[30]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeToleranceFeatureResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeToleranceFeatureResult(SizeToleranceFeatureResult other) : this() {
      // Scalar fields, including the one marked Obsolete, are copied; both double lists are
      // cloned, so the copy's lists are separate instances from the source's.
      featureId_ = other.featureId_;
      isInTolerance_ = other.isInTolerance_;
      maximumUpperMeasuredSize_ = other.maximumUpperMeasuredSize_;
      minimumLowerMeasuredSize_ = other.minimumLowerMeasuredSize_;
      upperBoundary_ = other.upperBoundary_;
      lowerBoundary_ = other.lowerBoundary_;
      dEPRECATEDToleranceSetId_ = other.dEPRECATEDToleranceSetId_;
      upperMeasuredSizes_ = other.upperMeasuredSizes_.Clone();
      lowerMeasuredSizes_ = other.lowerMeasuredSizes_.Clone();
      toleranceId_ = other.toleranceId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeToleranceFeatureResult Clone() {
      return new SizeToleranceFeatureResult(this);
    }

    /// <summary>Field number for the "feature_id" field.</summary>
    public const int FeatureIdFieldNumber = 1;
    private ulong featureId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    /// <summary>Field number for the "is_in_tolerance" field.</summary>
    public const int IsInToleranceFieldNumber = 2;
    private bool isInTolerance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsInTolerance {
      get { return isInTolerance_; }
      set {
        isInTolerance_ = value;
      }
    }

    /// <summary>Field number for the "maximum_upper_measured_size" field.</summary>
    public const int MaximumUpperMeasuredSizeFieldNumber = 3;
    private double maximumUpperMeasuredSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double MaximumUpperMeasuredSize {
      get { return maximumUpperMeasuredSize_; }
      set {
        maximumUpperMeasuredSize_ = value;
      }
    }

    /// <summary>Field number for the "minimum_lower_measured_size" field.</summary>
    public const int MinimumLowerMeasuredSizeFieldNumber = 4;
    private double minimumLowerMeasuredSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double MinimumLowerMeasuredSize {
      get { return minimumLowerMeasuredSize_; }
      set {
        minimumLowerMeasuredSize_ = value;
      }
    }

    /// <summary>Field number for the "upper_boundary" field.</summary>
    public const int UpperBoundaryFieldNumber = 5;
    private double upperBoundary_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double UpperBoundary {
      get { return upperBoundary_; }
      set {
        upperBoundary_ = value;
      }
    }

    /// <summary>Field number for the "lower_boundary" field.</summary>
    public const int LowerBoundaryFieldNumber = 6;
    private double lowerBoundary_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double LowerBoundary {
      get { return lowerBoundary_; }
      set {
        lowerBoundary_ = value;
      }
    }

    /// <summary>Field number for the "DEPRECATED_tolerance_set_id" field.</summary>
    public const int DEPRECATEDToleranceSetIdFieldNumber = 7;
    /// <summary>
    /// Although the property is marked Obsolete, field 7 keeps its number and full wire handling,
    /// so values arriving in data are still read, compared, hashed, merged and written back.
    /// </summary>
    private ulong dEPRECATEDToleranceSetId_;
    [global::System.ObsoleteAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong DEPRECATEDToleranceSetId {
      get { return dEPRECATEDToleranceSetId_; }
      set {
        dEPRECATEDToleranceSetId_ = value;
      }
    }

    /// <summary>Field number for the "upper_measured_sizes" field.</summary>
    public const int UpperMeasuredSizesFieldNumber = 8;
    /// <summary>
    /// Tag 66 is field 8 with wire type 2 (8*8+2), so the list is written packed: one tag, a varint
    /// byte count, then 8 bytes per value. Three values take 1 + 1 + 24 = 26 bytes.
    /// </summary>
    private static readonly pb::FieldCodec<double> _repeated_upperMeasuredSizes_codec
        = pb::FieldCodec.ForDouble(66);
    /// <summary>
    /// Exposed only through a getter, so the list is filled in place and never swapped out.
    /// </summary>
    private readonly pbc::RepeatedField<double> upperMeasuredSizes_ = new pbc::RepeatedField<double>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<double> UpperMeasuredSizes {
      get { return upperMeasuredSizes_; }
    }

    /// <summary>Field number for the "lower_measured_sizes" field.</summary>
    public const int LowerMeasuredSizesFieldNumber = 9;
    /// <summary>
    /// Tag 74 is field 9 with wire type 2 (9*8+2), packed the same way as the upper sizes.
    /// </summary>
    private static readonly pb::FieldCodec<double> _repeated_lowerMeasuredSizes_codec
        = pb::FieldCodec.ForDouble(74);
    private readonly pbc::RepeatedField<double> lowerMeasuredSizes_ = new pbc::RepeatedField<double>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<double> LowerMeasuredSizes {
      get { return lowerMeasuredSizes_; }
    }

    /// <summary>Field number for the "tolerance_id" field.</summary>
    public const int ToleranceIdFieldNumber = 10;
    /// <summary>
    /// Field 10 comes after the two lists in number order, so it is written after them.
    /// </summary>
    private ulong toleranceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SizeToleranceFeatureResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SizeToleranceFeatureResult other) {
      // Checks every field, the Obsolete one included. The four doubles use bitwise equality, so a
      // NaN matches a NaN with the same bits and 0.0 differs from -0.0.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FeatureId != other.FeatureId) return false;
      if (IsInTolerance != other.IsInTolerance) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MaximumUpperMeasuredSize, other.MaximumUpperMeasuredSize)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MinimumLowerMeasuredSize, other.MinimumLowerMeasuredSize)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperBoundary, other.UpperBoundary)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerBoundary, other.LowerBoundary)) return false;
      if (DEPRECATEDToleranceSetId != other.DEPRECATEDToleranceSetId) return false;
      // Lists must have the same length and the same elements in the same order.
      if(!upperMeasuredSizes_.Equals(other.upperMeasuredSizes_)) return false;
      if(!lowerMeasuredSizes_.Equals(other.lowerMeasuredSizes_)) return false;
      if (ToleranceId != other.ToleranceId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Seeds with 1 and XORs in the hash of each non-default scalar and of both lists, so
      // messages that compare Equal produce the same hash.
      int hash = 1;
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      if (MaximumUpperMeasuredSize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MaximumUpperMeasuredSize);
      if (MinimumLowerMeasuredSize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MinimumLowerMeasuredSize);
      if (UpperBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperBoundary);
      if (LowerBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerBoundary);
      if (DEPRECATEDToleranceSetId != 0UL) hash ^= DEPRECATEDToleranceSetId.GetHashCode();
      hash ^= upperMeasuredSizes_.GetHashCode();
      hash ^= lowerMeasuredSizes_.GetHashCode();
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes to InternalWriteTo through the buffer-based writer.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order; tag 9 is field 1 with wire type 1 (1*8+1), an 8-byte
      // fixed value.
      if (FeatureId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(FeatureId);
      }
      if (IsInTolerance != false) {
        output.WriteRawTag(16);
        output.WriteBool(IsInTolerance);
      }
      if (MaximumUpperMeasuredSize != 0D) {
        // Tags 25, 33, 41 and 49 are fields 3 to 6 with wire type 1 (n*8+1), each followed by the
        // double's 8 bytes. A size or boundary of exactly 0 is left out and reads back as 0.
        output.WriteRawTag(25);
        output.WriteDouble(MaximumUpperMeasuredSize);
      }
      if (MinimumLowerMeasuredSize != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(MinimumLowerMeasuredSize);
      }
      if (UpperBoundary != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(UpperBoundary);
      }
      if (LowerBoundary != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(LowerBoundary);
      }
      if (DEPRECATEDToleranceSetId != 0UL) {
        // Tag 57 is field 7 with wire type 1 (7*8+1), an 8-byte fixed value.
        output.WriteRawTag(57);
        output.WriteFixed64(DEPRECATEDToleranceSetId);
      }
      // Empty lists write nothing; non-empty ones write their packed block under tag 66 or 74.
      upperMeasuredSizes_.WriteTo(ref output, _repeated_upperMeasuredSizes_codec);
      lowerMeasuredSizes_.WriteTo(ref output, _repeated_lowerMeasuredSizes_codec);
      if (ToleranceId != 0UL) {
        // Tag 81 is field 10 with wire type 1 (10*8+1); it still fits in one tag byte because 81
        // is below 128.
        output.WriteRawTag(81);
        output.WriteFixed64(ToleranceId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Has to match InternalWriteTo exactly, since an enclosing message writes this count as the
      // length prefix ahead of these bytes. Each fixed 64-bit field counts 1 + 8, and the bool
      // counts 1 + 1.
      int size = 0;
      if (FeatureId != 0UL) {
        size += 1 + 8;
      }
      if (IsInTolerance != false) {
        size += 1 + 1;
      }
      if (MaximumUpperMeasuredSize != 0D) {
        size += 1 + 8;
      }
      if (MinimumLowerMeasuredSize != 0D) {
        size += 1 + 8;
      }
      if (UpperBoundary != 0D) {
        size += 1 + 8;
      }
      if (LowerBoundary != 0D) {
        size += 1 + 8;
      }
      if (DEPRECATEDToleranceSetId != 0UL) {
        size += 1 + 8;
      }
      // A list adds its tag and length prefix only when non-empty; for example, two upper sizes
      // add 1 + 1 + 16 = 18 bytes.
      size += upperMeasuredSizes_.CalculateSize(_repeated_upperMeasuredSizes_codec);
      size += lowerMeasuredSizes_.CalculateSize(_repeated_lowerMeasuredSizes_codec);
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SizeToleranceFeatureResult other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Each scalar is taken from other only when non-default, so a source holding 0 or false
      // cannot clear a value already set here.
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
      }
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      // Doubles follow the same rule: a source value of 0.0 or -0.0 is not copied.
      if (other.MaximumUpperMeasuredSize != 0D) {
        MaximumUpperMeasuredSize = other.MaximumUpperMeasuredSize;
      }
      if (other.MinimumLowerMeasuredSize != 0D) {
        MinimumLowerMeasuredSize = other.MinimumLowerMeasuredSize;
      }
      if (other.UpperBoundary != 0D) {
        UpperBoundary = other.UpperBoundary;
      }
      if (other.LowerBoundary != 0D) {
        LowerBoundary = other.LowerBoundary;
      }
      if (other.DEPRECATEDToleranceSetId != 0UL) {
        DEPRECATEDToleranceSetId = other.DEPRECATEDToleranceSetId;
      }
      // Both lists are appended to, keeping this message's values first and the source's values
      // after them.
      upperMeasuredSizes_.Add(other.upperMeasuredSizes_);
      lowerMeasuredSizes_.Add(other.lowerMeasuredSizes_);
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Folds the source's unknown fields into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to the tag loop in InternalMergeFrom; existing values are merged into, not
      // cleared first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads until ReadTag returns 0 at the end of input; a scalar seen twice keeps its last
      // value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognized tags, and known field numbers sent with an unexpected wire type, are
            // kept in _unknownFields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            FeatureId = input.ReadFixed64();
            break;
          }
          case 16: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 25: {
            MaximumUpperMeasuredSize = input.ReadDouble();
            break;
          }
          case 33: {
            MinimumLowerMeasuredSize = input.ReadDouble();
            break;
          }
          case 41: {
            UpperBoundary = input.ReadDouble();
            break;
          }
          case 49: {
            LowerBoundary = input.ReadDouble();
            break;
          }
          case 57: {
            DEPRECATEDToleranceSetId = input.ReadFixed64();
            break;
          }
          // Tag 66 (8*8+2) is the packed form and tag 65 (8*8+1) is a single unpacked double. Both
          // are accepted, and the codec reads whichever arrived and appends it to the list.
          case 66:
          case 65: {
            upperMeasuredSizes_.AddEntriesFrom(ref input, _repeated_upperMeasuredSizes_codec);
            break;
          }
          // The same pair for field 9: tag 74 is packed and tag 73 is a single double.
          case 74:
          case 73: {
            lowerMeasuredSizes_.AddEntriesFrom(ref input, _repeated_lowerMeasuredSizes_codec);
            break;
          }
          case 81: {
            // Like every scalar here, a later tag 81 overwrites an earlier one rather than raising
            // an error.
            ToleranceId = input.ReadFixed64();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
