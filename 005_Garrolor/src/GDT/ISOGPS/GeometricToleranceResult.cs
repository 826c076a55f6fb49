/*
 * Holds one tolerance check outcome as a protobuf message: an identifier, a pass flag, lists of
 * per-feature and per-datum results, and a clearance value, and converts it to and from the
 * protobuf binary format. Parsing through Parser or MergeFrom(CodedInputStream) runs the tag loop
 * in InternalMergeFrom, and writing through WriteTo runs InternalWriteTo. CalculateSize must count
 * exactly the bytes InternalWriteTo emits. Scalar fields holding zero or false are left out of the
 * output, so a reader sees them as unset. Fields with unrecognized tags are kept in _unknownFields
 * and written back out, so they survive a parse followed by a re-serialize.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  public sealed class GeometricToleranceResult : pb::IMessage<GeometricToleranceResult>
      , pb::IBufferMessage
  {

    /// <summary>
    /// Shared parser whose factory supplies an empty instance, which parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<GeometricToleranceResult> _parser = new pb::MessageParser<GeometricToleranceResult>(() => new GeometricToleranceResult());
    /// <summary>
    /// Holds fields read with tags this class does not recognize; it stays null until the first
    /// such field arrives, and the copy, equality, hash, size, write and merge code below all carry
    /// it along.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GeometricToleranceResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the message type at position 29 of ISOGPSCommunicationReflection's descriptor, so
      // this index has to stay in step with that descriptor's message order; reflection and the
      // JSON text from ToString rely on it.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[29]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricToleranceResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricToleranceResult(GeometricToleranceResult other) : this() {
      // Scalars are copied by value, and the two lists are cloned below, so adding to or removing
      // from the copy's lists leaves the source's lists unchanged.
      toleranceId_ = other.toleranceId_;
      isInTolerance_ = other.isInTolerance_;
      featureResults_ = other.featureResults_.Clone();
      datumResults_ = other.datumResults_.Clone();
      clearance_ = other.clearance_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricToleranceResult Clone() {
      return new GeometricToleranceResult(this);
    }

    /// <summary>Field number for the "tolerance_id" field.</summary>
    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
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

    /// <summary>Field number for the "feature_results" field.</summary>
    public const int FeatureResultsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2 (3*8+2), so each element is written as its own tagged,
    /// length-prefixed nested message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureResult> _repeated_featureResults_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureResult.Parser);
    /// <summary>
    /// Readonly and exposed only through a getter, so callers change the list contents but never
    /// replace the list itself.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureResult> featureResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureResult>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceFeatureResult> FeatureResults {
      get { return featureResults_; }
    }

    /// <summary>Field number for the "datum_results" field.</summary>
    public const int DatumResultsFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4 with wire type 2 (4*8+2), giving one length-prefixed nested message per
    /// element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.DatumResult> _repeated_datumResults_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ISOGPS.DatumResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.DatumResult> datumResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.DatumResult>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.DatumResult> DatumResults {
      get { return datumResults_; }
    }

    /// <summary>Field number for the "clearance" field.</summary>
    public const int ClearanceFieldNumber = 5;
    private double clearance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double Clearance {
      get { return clearance_; }
      set {
        clearance_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as GeometricToleranceResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GeometricToleranceResult other) {
      // Compares field by field; the lists compare element by element, and unknown fields also
      // take part, so two messages that differ only in unrecognized data are unequal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if (IsInTolerance != other.IsInTolerance) return false;
      if(!featureResults_.Equals(other.featureResults_)) return false;
      if(!datumResults_.Equals(other.datumResults_)) return false;
      // Bitwise comparison: a NaN equals a NaN with the same bit pattern, while 0.0 and -0.0 are
      // unequal even though == treats them as equal.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Clearance, other.Clearance)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the hashes of non-default fields into a seed of 1. Skipping zero and false keeps
      // equal messages hashing alike, so two instances with only ToleranceId set to the same value
      // both give 1 ^ that value's hash.
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      if (IsInTolerance != false) hash ^= IsInTolerance.GetHashCode();
      hash ^= featureResults_.GetHashCode();
      hash ^= datumResults_.GetHashCode();
      if (Clearance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Clearance);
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
      // Tag 9 is field 1 with wire type 1 (1*8+1), a fixed 8-byte value; a ToleranceId of 0 is not
      // written at all.
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      if (IsInTolerance != false) {
        // Tag 16 is field 2 with wire type 0 (2*8+0), a varint; only true is written, as a single
        // byte.
        output.WriteRawTag(16);
        output.WriteBool(IsInTolerance);
      }
      // Each list writes one tagged, length-prefixed entry per element, and nothing when it is
      // empty.
      featureResults_.WriteTo(ref output, _repeated_featureResults_codec);
      datumResults_.WriteTo(ref output, _repeated_datumResults_codec);
      // -0.0 compares equal to 0D, so it is skipped here just like 0.0.
      if (Clearance != 0D) {
        // Tag 41 is field 5 with wire type 1 (5*8+1), followed by the double's 8 bytes.
        output.WriteRawTag(41);
        output.WriteDouble(Clearance);
      }
      // Unknown fields go out last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo branch for branch. Each fixed 64-bit field costs one tag byte plus
      // 8 bytes, and the bool costs one tag byte plus one, so ToleranceId, IsInTolerance and
      // Clearance set with empty lists totals 9 + 2 + 9 = 20 bytes.
      int size = 0;
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (IsInTolerance != false) {
        size += 1 + 1;
      }
      size += featureResults_.CalculateSize(_repeated_featureResults_codec);
      size += datumResults_.CalculateSize(_repeated_datumResults_codec);
      if (Clearance != 0D) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GeometricToleranceResult other) {
      // A null source is ignored and leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Scalars from other overwrite this message's values only when non-default, so merging can
      // never reset a value back to 0 or false.
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      // Lists are appended, not replaced: merging a source with two feature results into a message
      // with three leaves five.
      featureResults_.Add(other.featureResults_);
      datumResults_.Add(other.datumResults_);
      if (other.Clearance != 0D) {
        Clearance = other.Clearance;
      }
      // Folds the source's unknown fields into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to InternalMergeFrom; reading into an instance that already holds data merges
      // into it under the same rules as the tag loop.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the message, which ends the loop; a scalar field that
      // appears twice keeps its last value, and a repeated list keeps appending.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number arriving with a different
            // wire type, is stored in _unknownFields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 16: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 26: {
            // Each occurrence of tag 26 carries one nested GeometricToleranceFeatureResult, which
            // the codec parses and appends.
            featureResults_.AddEntriesFrom(ref input, _repeated_featureResults_codec);
            break;
          }
          case 34: {
            datumResults_.AddEntriesFrom(ref input, _repeated_datumResults_codec);
            break;
          }
          case 41: {
            Clearance = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
