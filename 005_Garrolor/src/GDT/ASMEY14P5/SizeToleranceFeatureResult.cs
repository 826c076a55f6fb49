#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  public sealed partial class SizeToleranceFeatureResult : pb::IMessage<SizeToleranceFeatureResult>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory creates a fresh empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<SizeToleranceFeatureResult> _parser = new pb::MessageParser<SizeToleranceFeatureResult>(() => new SizeToleranceFeatureResult());
    /// <summary>
    /// Null until an unhandled tag is parsed or merged in; every use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<SizeToleranceFeatureResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Selects the schema by position 27 in the reflection class's MessageTypes list.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[27]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SizeToleranceFeatureResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SizeToleranceFeatureResult(SizeToleranceFeatureResult other) : this() {
      featureId_ = other.featureId_;
      isInTolerance_ = other.isInTolerance_;
      maximumLocalSize_ = other.maximumLocalSize_;
      minimumLocalSize_ = other.minimumLocalSize_;
      upperBoundary_ = other.upperBoundary_;
      lowerBoundary_ = other.lowerBoundary_;
      // The obsolete field is still copied, compared, hashed, written, sized and merged like every
      // other field.
      dEPRECATEDToleranceSetId_ = other.dEPRECATEDToleranceSetId_;
      localSizes_ = other.localSizes_.Clone();
      unrelatedMeasuredEnvelope_ = other.unrelatedMeasuredEnvelope_;
      toleranceId_ = other.toleranceId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SizeToleranceFeatureResult Clone() {
      return new SizeToleranceFeatureResult(this);
    }

    /// <summary>Field number for the "FeatureId" field.</summary>
    public const int FeatureIdFieldNumber = 1;
    /// <summary>
    /// Written as fixed64 under tag 9 (field 1 shifted left 3, wire type 1): 1 tag byte plus 8
    /// bytes for any non-zero value.
    /// </summary>
    private ulong featureId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    /// <summary>Field number for the "IsInTolerance" field.</summary>
    public const int IsInToleranceFieldNumber = 2;
    /// <summary>
    /// Varint under tag 16 (field 2, wire type 0), one byte after the tag.
    /// </summary>
    private bool isInTolerance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool IsInTolerance {
      get { return isInTolerance_; }
      set {
        isInTolerance_ = value;
      }
    }

    /// <summary>Field number for the "MaximumLocalSize" field.</summary>
    public const int MaximumLocalSizeFieldNumber = 4;
    /// <summary>
    /// Double under tag 33, which is 4 shifted left 3 plus wire type 1; the same pattern gives tags
    /// 41, 49 and 57 for fields 5, 6 and 7.
    /// </summary>
    private double maximumLocalSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double MaximumLocalSize {
      get { return maximumLocalSize_; }
      set {
        maximumLocalSize_ = value;
      }
    }

    /// <summary>Field number for the "MinimumLocalSize" field.</summary>
    public const int MinimumLocalSizeFieldNumber = 5;
    private double minimumLocalSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double MinimumLocalSize {
      get { return minimumLocalSize_; }
      set {
        minimumLocalSize_ = value;
      }
    }

    /// <summary>Field number for the "UpperBoundary" field.</summary>
    public const int UpperBoundaryFieldNumber = 6;
    private double upperBoundary_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double UpperBoundary {
      get { return upperBoundary_; }
      set {
        upperBoundary_ = value;
      }
    }

    /// <summary>Field number for the "LowerBoundary" field.</summary>
    public const int LowerBoundaryFieldNumber = 7;
    private double lowerBoundary_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double LowerBoundary {
      get { return lowerBoundary_; }
      set {
        lowerBoundary_ = value;
      }
    }

    /// <summary>Field number for the "DEPRECATED_ToleranceSetId" field.</summary>
    public const int DEPRECATEDToleranceSetIdFieldNumber = 8;
    /// <summary>
    /// The Obsolete attribute only warns callers that use this property. The value still travels as
    /// fixed64 under tag 65 (field 8, wire type 1).
    /// </summary>
    private ulong dEPRECATEDToleranceSetId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    [global::System.ObsoleteAttribute]
    public ulong DEPRECATEDToleranceSetId {
      get { return dEPRECATEDToleranceSetId_; }
      set {
        dEPRECATEDToleranceSetId_ = value;
      }
    }

    /// <summary>Field number for the "LocalSizes" field.</summary>
    public const int LocalSizesFieldNumber = 9;
    /// <summary>
    /// Tag 74 is field 9 with wire type 2, so the writer packs all values into one length-delimited
    /// block of 8 bytes each.
    /// </summary>
    private static readonly pb::FieldCodec<double> _repeated_localSizes_codec
        = pb::FieldCodec.ForDouble(74);
    /// <summary>
    /// Readonly and never null; callers add or remove values through LocalSizes since there is no
    /// setter.
    /// </summary>
    private readonly pbc::RepeatedField<double> localSizes_ = new pbc::RepeatedField<double>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<double> LocalSizes {
      get { return localSizes_; }
    }

    /// <summary>Field number for the "UnrelatedMeasuredEnvelope" field.</summary>
    public const int UnrelatedMeasuredEnvelopeFieldNumber = 10;
    /// <summary>
    /// Double under tag 81 (field 10, wire type 1).
    /// </summary>
    private double unrelatedMeasuredEnvelope_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double UnrelatedMeasuredEnvelope {
      get { return unrelatedMeasuredEnvelope_; }
      set {
        unrelatedMeasuredEnvelope_ = value;
      }
    }

    /// <summary>Field number for the "ToleranceId" field.</summary>
    public const int ToleranceIdFieldNumber = 11;
    /// <summary>
    /// Fixed64 under tag 89 (field 11, wire type 1), written last among the known fields because it
    /// has the highest number.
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SizeToleranceFeatureResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(SizeToleranceFeatureResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FeatureId != other.FeatureId) return false;
      if (IsInTolerance != other.IsInTolerance) return false;
      // Bitwise double comparison: NaN equals NaN with identical bits, while 0.0 and -0.0 differ;
      // this applies to each double field below.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MaximumLocalSize, other.MaximumLocalSize)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(MinimumLocalSize, other.MinimumLocalSize)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperBoundary, other.UpperBoundary)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerBoundary, other.LowerBoundary)) return false;
      if (DEPRECATEDToleranceSetId != other.DEPRECATEDToleranceSetId) return false;
      // Lists must hold the same values in the same order; double elements also compare bitwise.
      if(!localSizes_.Equals(other.localSizes_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UnrelatedMeasuredEnvelope, other.UnrelatedMeasuredEnvelope)) return false;
      if (ToleranceId != other.ToleranceId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so equal messages always get the same
      // hash. The XOR also means two fields holding the same hash can cancel each other out.
      int hash = 1;
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      if (MaximumLocalSize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MaximumLocalSize);
      if (MinimumLocalSize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(MinimumLocalSize);
      if (UpperBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperBoundary);
      if (LowerBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerBoundary);
      if (DEPRECATEDToleranceSetId != 0UL) hash ^= DEPRECATEDToleranceSetId.GetHashCode();
      hash ^= localSizes_.GetHashCode();
      if (UnrelatedMeasuredEnvelope != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UnrelatedMeasuredEnvelope);
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for debugging output.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The library calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes fields in ascending field-number order, skipping each scalar at its default. A
      // message with only FeatureId set writes just 9 bytes.
      if (FeatureId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(FeatureId);
      }
      if (IsInTolerance != false) {
        output.WriteRawTag(16);
        output.WriteBool(IsInTolerance);
      }
      // A double of -0.0 compares equal to 0D here, so it is not written and reads back as 0.0;
      // the same holds for the other double fields.
      if (MaximumLocalSize != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(MaximumLocalSize);
      }
      if (MinimumLocalSize != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(MinimumLocalSize);
      }
      if (UpperBoundary != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(UpperBoundary);
      }
      if (LowerBoundary != 0D) {
        output.WriteRawTag(57);
        output.WriteDouble(LowerBoundary);
      }
      if (DEPRECATEDToleranceSetId != 0UL) {
        output.WriteRawTag(65);
        output.WriteFixed64(DEPRECATEDToleranceSetId);
      }
      // Writes nothing when the list is empty; otherwise it writes one packed block, placed
      // between fields 8 and 10 to keep numeric order.
      localSizes_.WriteTo(ref output, _repeated_localSizes_codec);
      if (UnrelatedMeasuredEnvelope != 0D) {
        output.WriteRawTag(81);
        output.WriteDouble(UnrelatedMeasuredEnvelope);
      }
      if (ToleranceId != 0UL) {
        output.WriteRawTag(89);
        output.WriteFixed64(ToleranceId);
      }
      // Preserved unknown fields go out after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo's skip rules. For example, FeatureId set, IsInTolerance true,
      // MaximumLocalSize 10.2, MinimumLocalSize 9.8 and two local sizes give 9 + 2 + 9 + 9 + 18 =
      // 47 bytes.
      int size = 0;
      if (FeatureId != 0UL) {
        size += 1 + 8;
      }
      if (IsInTolerance != false) {
        size += 1 + 1;
      }
      if (MaximumLocalSize != 0D) {
        size += 1 + 8;
      }
      if (MinimumLocalSize != 0D) {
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
      // A packed block costs 1 tag byte, a varint length and 8 bytes per value. For three values
      // that is 1 + 1 + 24 = 26 bytes.
      size += localSizes_.CalculateSize(_repeated_localSizes_codec);
      if (UnrelatedMeasuredEnvelope != 0D) {
        size += 1 + 8;
      }
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(SizeToleranceFeatureResult other) {
      if (other == null) {
        return;
      }
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
      }
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      if (other.MaximumLocalSize != 0D) {
        MaximumLocalSize = other.MaximumLocalSize;
      }
      if (other.MinimumLocalSize != 0D) {
        MinimumLocalSize = other.MinimumLocalSize;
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
      // Appends other's values after the existing ones, so merging twice duplicates them.
      localSizes_.Add(other.localSizes_);
      if (other.UnrelatedMeasuredEnvelope != 0D) {
        UnrelatedMeasuredEnvelope = other.UnrelatedMeasuredEnvelope;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Combines both unknown-field sets; the result stays null only when neither side has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The library parses the bytes into this instance through InternalMergeFrom, merging with
      // whatever it already holds.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of this message's length limit, which ends
      // the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unhandled tags, including a known number with the wrong wire type, are stored in
            // _unknownFields and not lost.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // A scalar tag seen more than once keeps the last value read.
            FeatureId = input.ReadFixed64();
            break;
          }
          case 16: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 33: {
            MaximumLocalSize = input.ReadDouble();
            break;
          }
          case 41: {
            MinimumLocalSize = input.ReadDouble();
            break;
          }
          case 49: {
            UpperBoundary = input.ReadDouble();
            break;
          }
          case 57: {
            LowerBoundary = input.ReadDouble();
            break;
          }
          case 65: {
            DEPRECATEDToleranceSetId = input.ReadFixed64();
            break;
          }
          // Tag 74 is a packed block holding many doubles, and tag 73 (field 9, wire type 1) is a
          // single unpacked double. Both encodings are accepted and each occurrence appends, so
          // wire order is kept.
          case 74:
          case 73: {
            localSizes_.AddEntriesFrom(ref input, _repeated_localSizes_codec);
            break;
          }
          case 81: {
            UnrelatedMeasuredEnvelope = input.ReadDouble();
            break;
          }
          case 89: {
            // Like every scalar here, a repeated tag 89 overwrites the earlier value.
            ToleranceId = input.ReadFixed64();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
