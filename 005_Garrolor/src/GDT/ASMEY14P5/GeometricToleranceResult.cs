/*
 * Holds one tolerance evaluation as a protobuf message and converts it to and from the protobuf
 * binary wire format. It carries an id, a pass flag, two lists of nested sub-results and a
 * clearance value. WriteTo and MergeFrom(CodedInputStream) hand the stream to the library, which
 * calls back into InternalWriteTo and InternalMergeFrom. CalculateSize must agree byte for byte
 * with InternalWriteTo, because the library relies on that size when writing length prefixes.
 * Scalars holding their default (0, false, 0.0) are not written, so a reader cannot tell an unset
 * field from one set to its default. Unrecognized fields met while parsing are kept and written
 * back out, so a round trip preserves them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  public sealed partial class GeometricToleranceResult : pb::IMessage<GeometricToleranceResult>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser; its factory gives each parse a fresh empty instance, which InternalMergeFrom
    /// then fills.
    /// </summary>
    private static readonly pb::MessageParser<GeometricToleranceResult> _parser = new pb::MessageParser<GeometricToleranceResult>(() => new GeometricToleranceResult());
    /// <summary>
    /// Stays null until parsing or merging meets a tag this type does not handle; WriteTo,
    /// CalculateSize and GetHashCode check for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<GeometricToleranceResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Selects the schema by its position 26 in the reflection class's MessageTypes list, so the
      // index only holds while that list keeps its order.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[26]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GeometricToleranceResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GeometricToleranceResult(GeometricToleranceResult other) : this() {
      toleranceId_ = other.toleranceId_;
      isInTolerance_ = other.isInTolerance_;
      featureResults_ = other.featureResults_.Clone();
      datumResults_ = other.datumResults_.Clone();
      clearance_ = other.clearance_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GeometricToleranceResult Clone() {
      return new GeometricToleranceResult(this);
    }

    /// <summary>Field number for the "ToleranceId" field.</summary>
    public const int ToleranceIdFieldNumber = 1;
    /// <summary>
    /// Written as fixed64 under tag 9 (field 1 shifted left 3, wire type 1), so it always costs 1
    /// tag byte plus 8 bytes, e.g. ToleranceId 5 takes 9 bytes.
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

    /// <summary>Field number for the "IsInTolerance" field.</summary>
    public const int IsInToleranceFieldNumber = 2;
    /// <summary>
    /// Written as a varint under tag 16 (field 2, wire type 0); true takes one byte after the tag.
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

    /// <summary>Field number for the "FeatureResults" field.</summary>
    public const int FeatureResultsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2 (length-delimited); each element goes out as its own tag,
    /// length and body.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceFeatureResult> _repeated_featureResults_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.GDT.ASMEY14P5.GeometricToleranceFeatureResult.Parser);
    /// <summary>
    /// Readonly and never null; there is no setter, so callers change the list in place through
    /// FeatureResults.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceFeatureResult> featureResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceFeatureResult>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceFeatureResult> FeatureResults {
      get { return featureResults_; }
    }

    /// <summary>Field number for the "DatumResults" field.</summary>
    public const int DatumResultsFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4 with wire type 2, with the same per-element layout as FeatureResults.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.DatumResult> _repeated_datumResults_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ASMEY14P5.DatumResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DatumResult> datumResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DatumResult>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DatumResult> DatumResults {
      get { return datumResults_; }
    }

    /// <summary>Field number for the "Clearance" field.</summary>
    public const int ClearanceFieldNumber = 5;
    /// <summary>
    /// Written as 8 bytes under tag 41 (field 5, wire type 1).
    /// </summary>
    private double clearance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double Clearance {
      get { return clearance_; }
      set {
        clearance_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as GeometricToleranceResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(GeometricToleranceResult other) {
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
      // Bitwise comparison: NaN equals NaN when the bit patterns match, while 0.0 and -0.0 count
      // as different.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Clearance, other.Clearance)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only fields that differ from their default, so a default field
      // adds nothing and equal messages always hash alike.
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for logging and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The library calls back into InternalWriteTo below with a write context over this stream.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order, each scalar skipped at its default; an all-default
      // message with empty lists and no unknown fields writes zero bytes.
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      if (IsInTolerance != false) {
        output.WriteRawTag(16);
        output.WriteBool(IsInTolerance);
      }
      featureResults_.WriteTo(ref output, _repeated_featureResults_codec);
      datumResults_.WriteTo(ref output, _repeated_datumResults_codec);
      // -0.0 compares equal to 0D, so a negative zero is not written and reads back as 0.0.
      if (Clearance != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(Clearance);
      }
      // Unknown fields kept from an earlier parse are written last, after the known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo's skip rules exactly. For example, ToleranceId 5, IsInTolerance
      // true, Clearance 0 and empty lists give 9 + 2 = 11 bytes.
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(GeometricToleranceResult other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      if (other.IsInTolerance != false) {
        IsInTolerance = other.IsInTolerance;
      }
      featureResults_.Add(other.featureResults_);
      datumResults_.Add(other.datumResults_);
      if (other.Clearance != 0D) {
        Clearance = other.Clearance;
      }
      // Combines both unknown-field sets; the result stays null only when neither side has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The library reads the bytes and calls InternalMergeFrom. Values already set stay unless
      // the input overwrites them, so parsing into a filled instance merges.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current message's length limit, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number with an unexpected wire
            // type, is stored in _unknownFields rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // If a scalar tag appears more than once, the last value read wins.
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 16: {
            IsInTolerance = input.ReadBool();
            break;
          }
          case 26: {
            // Each tag 26 parses one element and appends it, so list order follows the order on
            // the wire.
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
