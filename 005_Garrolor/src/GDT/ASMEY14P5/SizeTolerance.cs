/*
 * Holds one size tolerance as a protobuf message: an id, a nominal size with upper and lower
 * boundaries, two enum choices and a list of feature ids. InternalWriteTo and CalculateSize handle
 * only non-default fields, in ascending field-number order. InternalMergeFrom parses tags back
 * into the same fields and keeps any unrecognized tag in _unknownFields, so it is written out
 * again unchanged. The copy constructor, Equals, GetHashCode, both size and write paths and
 * MergeFrom each walk the same seven fields plus the unknown-field set, so a new field has to be
 * added to every one of them to keep them consistent.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  public sealed class SizeTolerance : pb::IMessage<SizeTolerance>, pb::IBufferMessage {
    /// <summary>
    /// Each parsed message starts from the parameterless constructor and is then filled by
    /// MergeFrom, so parsing always begins from all-default values.
    /// </summary>
    private static readonly pb::MessageParser<SizeTolerance> _parser = new pb::MessageParser<SizeTolerance>(() => new SizeTolerance());
    /// <summary>
    /// Stays null until an unrecognized tag is parsed or merged in; every use either checks for
    /// null or goes through UnknownFieldSet helpers that take null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SizeTolerance> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is found by position in the file's message list, so index 18 must match
      // where this message sits among the schema's declarations.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeTolerance() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeTolerance(SizeTolerance other) : this() {
      // Scalar and enum fields are value types, so plain assignment gives independent copies; only
      // the repeated list needs cloning so that the copy and the original never share one list.
      toleranceId_ = other.toleranceId_;
      nominalSize_ = other.nominalSize_;
      upperBoundary_ = other.upperBoundary_;
      lowerBoundary_ = other.lowerBoundary_;
      matingEnvelopeMathType_ = other.matingEnvelopeMathType_;
      localSizeInterpretation_ = other.localSizeInterpretation_;
      featureIds_ = other.featureIds_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeTolerance Clone() {
      return new SizeTolerance(this);
    }

    /// <summary>Field number for the "tolerance_id" field.</summary>
    public const int ToleranceIdFieldNumber = 1;
    /// <summary>
    /// Zero doubles as "not set": a zero id is never written, and merging a zero id never
    /// overwrites an existing one.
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

    /// <summary>Field number for the "nominal_size" field.</summary>
    public const int NominalSizeFieldNumber = 2;
    private double nominalSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double NominalSize {
      get { return nominalSize_; }
      set {
        nominalSize_ = value;
      }
    }

    /// <summary>Field number for the "upper_boundary" field.</summary>
    public const int UpperBoundaryFieldNumber = 3;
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
    public const int LowerBoundaryFieldNumber = 4;
    private double lowerBoundary_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double LowerBoundary {
      get { return lowerBoundary_; }
      set {
        lowerBoundary_ = value;
      }
    }

    /// <summary>Field number for the "mating_envelope_math_type" field.</summary>
    public const int MatingEnvelopeMathTypeFieldNumber = 5;
    /// <summary>
    /// Zero is the enum's default, so this field is omitted from output until it holds a nonzero
    /// member.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MathType matingEnvelopeMathType_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.MathType MatingEnvelopeMathType {
      get { return matingEnvelopeMathType_; }
      set {
        matingEnvelopeMathType_ = value;
      }
    }

    /// <summary>Field number for the "local_size_interpretation" field.</summary>
    public const int LocalSizeInterpretationFieldNumber = 6;
    /// <summary>
    /// Zero is OpposedPoints, so a message holding OpposedPoints writes no bytes for this field and
    /// reads back the same as one that never set it.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.SizeTolerance.Types.LocalSizeInterpretation localSizeInterpretation_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.SizeTolerance.Types.LocalSizeInterpretation LocalSizeInterpretation {
      get { return localSizeInterpretation_; }
      set {
        localSizeInterpretation_ = value;
      }
    }

    /// <summary>Field number for the "feature_ids" field.</summary>
    public const int FeatureIdsFieldNumber = 7;
    /// <summary>
    /// 58 is (7 &lt;&lt; 3) | 2, field 7 with the length-delimited wire type, so ids are written
    /// packed: one tag, one length, then 8 bytes per id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(58);
    /// <summary>
    /// Readonly and exposed only by a getter: callers can change the contents but never swap the
    /// list, and MergeFrom appends into this same instance.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SizeTolerance);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SizeTolerance other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      // The bitwise comparer treats NaN as equal to NaN and 0.0 as different from -0.0, unlike the
      // == operator.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(NominalSize, other.NominalSize)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(UpperBoundary, other.UpperBoundary)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LowerBoundary, other.LowerBoundary)) return false;
      if (MatingEnvelopeMathType != other.MatingEnvelopeMathType) return false;
      if (LocalSizeInterpretation != other.LocalSizeInterpretation) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Fields at their default add nothing to the hash; equal messages hold the same values, so
      // they still hash alike.
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      if (NominalSize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(NominalSize);
      if (UpperBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(UpperBoundary);
      if (LowerBoundary != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LowerBoundary);
      if (MatingEnvelopeMathType != 0) hash ^= MatingEnvelopeMathType.GetHashCode();
      if (LocalSizeInterpretation != 0) hash ^= LocalSizeInterpretation.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the message's JSON form for debugging, not a wire encoding.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 9 is (1 << 3) | 1, field 1 with the fixed 64-bit wire type, which is why WriteFixed64
      // is used rather than a varint.
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // Since -0.0 != 0D is false, a negative zero is skipped here like a zero and is read back as
      // positive zero.
      if (NominalSize != 0D) {
        // 17, 25 and 33 are fields 2, 3 and 4, each with the fixed 64-bit wire type that
        // WriteDouble needs.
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
      if (MatingEnvelopeMathType != 0) {
        // Tags 40 and 48 are fields 5 and 6 with wire type 0, the varint form enums use.
        output.WriteRawTag(40);
        output.WriteEnum((int) MatingEnvelopeMathType);
      }
      if (LocalSizeInterpretation != 0) {
        output.WriteRawTag(48);
        output.WriteEnum((int) LocalSizeInterpretation);
      }
      // Writes nothing for an empty list; otherwise one packed block tagged 58.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte plus eight fixed bytes; a message with only ToleranceId and NominalSize set
        // therefore measures 18.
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
      if (MatingEnvelopeMathType != 0) {
        // Enums cost their varint length, so CircularElements (1) adds 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MatingEnvelopeMathType);
      }
      if (LocalSizeInterpretation != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) LocalSizeInterpretation);
      }
      // Packed size is tag, length and payload: three ids give 1 + 1 + 24 = 26 bytes.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SizeTolerance other) {
      // A null source leaves this message untouched.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so merging in a message with a zero or default field
      // never clears a value already set here.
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
      if (other.MatingEnvelopeMathType != 0) {
        MatingEnvelopeMathType = other.MatingEnvelopeMathType;
      }
      if (other.LocalSizeInterpretation != 0) {
        LocalSizeInterpretation = other.LocalSizeInterpretation;
      }
      // Appends rather than replaces: merging [1, 2] into [3] yields [3, 1, 2].
      featureIds_.Add(other.featureIds_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom, so fields absent from the input keep their
      // current values.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag yields 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unmatched tags, including a known field number arriving with an unexpected wire
            // type, are kept rather than dropped.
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
          case 40: {
            // The cast does no range check, so an enum number this code does not know is kept as
            // its raw integer value.
            MatingEnvelopeMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
          case 48: {
            LocalSizeInterpretation = (global::Garrolor.GDT.ASMEY14P5.SizeTolerance.Types.LocalSizeInterpretation) input.ReadEnum();
            break;
          }
          // Both the packed form (58) and the unpacked form (57, one fixed64 per tag) are
          // accepted, as protobuf parsers must accept either.
          case 58:
          case 57: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the SizeTolerance message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      public enum LocalSizeInterpretation {
        /// <summary>
        /// The zero member is what an unset field reads as.
        /// </summary>
        [pbr::OriginalName("OPPOSED_POINTS")] OpposedPoints = 0,
        [pbr::OriginalName("CIRCULAR_ELEMENTS")] CircularElements = 1,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
