/*
 * Holds one line-profile-per-unit tolerance record as a protobuf message and converts it to and
 * from the binary wire format. It has six fields: a 64-bit tolerance id, a repeated list of 64-bit
 * feature ids, two doubles (the tolerance and the per-unit extent), a repeated list of Datum
 * messages and a MathType enum. Zero-valued scalars and empty lists are treated as unset, so they
 * are skipped when writing, sizing and merging. Fields with unrecognised tags are kept in
 * _unknownFields, so a read followed by a write passes them through.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  public sealed class GarrolorLineProfilePerUnit : pb::IMessage<GarrolorLineProfilePerUnit>
      , pb::IBufferMessage {
    /// <summary>
    /// One shared parser whose factory makes an empty instance for each parse; callers use it
    /// through Parser.
    /// </summary>
    private static readonly pb::MessageParser<GarrolorLineProfilePerUnit> _parser = new pb::MessageParser<GarrolorLineProfilePerUnit>(() => new GarrolorLineProfilePerUnit());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; every method that reads it checks
    /// for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GarrolorLineProfilePerUnit> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 4 is this message's position among the message types in the shared file descriptor,
      // so it must match the declaration order there.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GarrolorLineProfilePerUnit() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GarrolorLineProfilePerUnit(GarrolorLineProfilePerUnit other) : this() {
      toleranceId_ = other.toleranceId_;
      // The lists are cloned, not shared, so adding to or removing from the copy's FeatureIds or
      // DatumReferenceFrame leaves the source unchanged.
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      perUnitExtent_ = other.perUnitExtent_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GarrolorLineProfilePerUnit Clone() {
      return new GarrolorLineProfilePerUnit(this);
    }

    /// <summary>Field number for the "toleranceId" field.</summary>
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

    /// <summary>Field number for the "featureIds" field.</summary>
    public const int FeatureIdsFieldNumber = 2;
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    /// <summary>Field number for the "tolerance" field.</summary>
    public const int ToleranceFieldNumber = 3;
    private double tolerance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    /// <summary>Field number for the "perUnitExtent" field.</summary>
    public const int PerUnitExtentFieldNumber = 4;
    private double perUnitExtent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double PerUnitExtent {
      get { return perUnitExtent_; }
      set {
        perUnitExtent_ = value;
      }
    }

    /// <summary>Field number for the "datumReferenceFrame" field.</summary>
    public const int DatumReferenceFrameFieldNumber = 5;
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(42, global::Garrolor.GDT.ASMEY14P5.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    /// <summary>Field number for the "toleranceZoneMathType" field.</summary>
    public const int ToleranceZoneMathTypeFieldNumber = 6;
    /// <summary>
    /// Starts at enum value 0, which is also the value treated as unset when writing and merging.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MathType toleranceZoneMathType_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The "as" cast returns null for any other type, and the typed overload then returns false.
      return Equals(other as GarrolorLineProfilePerUnit);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GarrolorLineProfilePerUnit other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      // Doubles are compared by their bits, so a NaN equals a NaN with the same bits, while 0.0
      // and -0.0 are unequal.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent, other.PerUnitExtent)) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      // Unknown fields also count, so two records with the same known fields but different
      // unrecognised data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1, and each non-default field is XORed in, so a record with every field
      // unset hashes to the lists' and unknown fields' contributions alone.
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (PerUnitExtent != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent);
      hash ^= datumReferenceFrame_.GetHashCode();
      if (ToleranceZoneMathType != 0) hash ^= ToleranceZoneMathType.GetHashCode();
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
      // Passes control to the context-based InternalWriteTo below, where the field bytes are
      // actually written.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ToleranceId != 0UL) {
        // Tag 9 is field 1 with wire type 1 (fixed 64-bit), so the id always takes 8 bytes,
        // whatever its value.
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // An empty list writes nothing, so no separate check is needed here.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (Tolerance != 0D) {
        // Tags 25 and 33 are fields 3 and 4 with wire type 1, each followed by the 8-byte double.
        output.WriteRawTag(25);
        output.WriteDouble(Tolerance);
      }
      if (PerUnitExtent != 0D) {
        output.WriteRawTag(33);
        output.WriteDouble(PerUnitExtent);
      }
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
      if (ToleranceZoneMathType != 0) {
        // Tag 48 is field 6 with wire type 0, written as a varint of the enum's integer value.
        output.WriteRawTag(48);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after the known ones, in the order they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        // One tag byte plus 8 fixed bytes. Example: with ToleranceId 5, Tolerance 0.1, two feature
        // ids and nothing else, the size is 9 + 9 + (1 tag + 1 length + 16 data) = 36 bytes.
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (PerUnitExtent != 0D) {
        size += 1 + 8;
      }
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (ToleranceZoneMathType != 0) {
        // The enum costs its varint length, so value 1 gives 1 + 1 = 2 bytes, while a negative
        // value takes 10 varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // This must agree byte for byte with what InternalWriteTo emits, since the size is used to
      // prefix and check the written message.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GarrolorLineProfilePerUnit other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-zero scalars overwrite, so merging cannot reset a field to 0. Setting it directly
      // is the only way to clear it.
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Lists are appended, not replaced. Merging a record with ids [3] into one with [1, 2] gives
      // [1, 2, 3], and repeated merges can add duplicates.
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.PerUnitExtent != 0D) {
        PerUnitExtent = other.PerUnitExtent;
      }
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
      if (other.ToleranceZoneMathType != 0) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Passes control to InternalMergeFrom below. Reading merges into the current values rather
      // than clearing them first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Any other tag is read and
      // dispatched.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // An unrecognised tag is stored rather than dropped, so writing this record again
            // keeps that data.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // A later occurrence of the same scalar tag overwrites the earlier one, so the last
            // value in the stream wins.
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 18:
          // Tag 17 is field 2 with wire type 1, an unpacked single id. It is accepted alongside
          // packed tag 18, so input written either way parses to the same list.
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 33: {
            PerUnitExtent = input.ReadDouble();
            break;
          }
          case 42: {
            // Each occurrence of tag 42 parses one Datum and appends it, keeping the order of the
            // stream.
            datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
            break;
          }
          case 48: {
            // The integer is cast without a range check, so a value with no named MathType member
            // is still kept and written back unchanged.
            ToleranceZoneMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
