/*
 * Holds one request as a protobuf message. The message has a fixed 64-bit request id, seven
 * repeated lists of tolerance, pattern and feature messages, and a standard-version enum, and it
 * supports binary encode, decode, merge, clone and value equality. Encoding goes from WriteTo
 * through the stream into InternalWriteTo, which writes fields in ascending field-number order and
 * skips scalars that hold their default. CalculateSize must give the same byte count, because an
 * enclosing message writes that count as a length prefix. Decoding runs
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on the raw tag and appends
 * to lists, so reading into an instance that already holds data accumulates entries. Every list is
 * created once per instance and has no setter, so callers edit it in place.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ToleranceRequest : pb::IMessage<ToleranceRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory runs once per parse, so every decoded message starts from a fresh instance with
    /// empty lists and default scalars.
    /// </summary>
    private static readonly pb::MessageParser<ToleranceRequest> _parser = new pb::MessageParser<ToleranceRequest>(() => new ToleranceRequest());
    /// <summary>
    /// Keeps fields whose tags this type does not recognise, so they survive a decode and re-encode
    /// unchanged. It stays null until the first such field is read or merged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<ToleranceRequest> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 20 is this message's position in the file descriptor's message list, so it must stay
      // in step with the reflection class built from the same schema.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[20]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ToleranceRequest() {
      // A partial hook that another part of this partial class may implement. The copy constructor
      // also reaches it through this().
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Each list is copied with Clone, which also clones message elements, so later edits to the
    /// copy do not reach the source. The id and the enum are value types and copy directly.
    /// </summary>
    public ToleranceRequest(ToleranceRequest other) : this() {
      toleranceRequestId_ = other.toleranceRequestId_;
      dEPRECATEDToleranceSets_ = other.dEPRECATEDToleranceSets_.Clone();
      dEPRECATEDPatterns_ = other.dEPRECATEDPatterns_.Clone();
      sizeTolerances_ = other.sizeTolerances_.Clone();
      referenceSizeTolerances_ = other.referenceSizeTolerances_.Clone();
      geometricTolerances_ = other.geometricTolerances_.Clone();
      referenceGeometricTolerances_ = other.referenceGeometricTolerances_.Clone();
      features_ = other.features_.Clone();
      standardVersion_ = other.standardVersion_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ToleranceRequest Clone() {
      return new ToleranceRequest(this);
    }

    /// <summary>
    /// Field numbers are part of the wire format, so changing one makes data written under the old
    /// number unreadable as this field.
    /// </summary>
    public const int ToleranceRequestIdFieldNumber = 1;
    private ulong toleranceRequestId_;
    public ulong ToleranceRequestId {
      get { return toleranceRequestId_; }
      set {
        toleranceRequestId_ = value;
      }
    }

    public const int DEPRECATEDToleranceSetsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2 (length-delimited): (2 &lt;&lt; 3) | 2. Each list codec
    /// pairs such a tag with the element parser, and each element is written as its own tagged,
    /// length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.ToleranceSetFromPCDMIS2017R2> _repeated_dEPRECATEDToleranceSets_codec
        = pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.ASMEY14P5.ToleranceSetFromPCDMIS2017R2.Parser);
    /// <summary>
    /// The list is readonly and created with the instance, so it is never null. MergeFrom and
    /// parsing add to it rather than replace it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.ToleranceSetFromPCDMIS2017R2> dEPRECATEDToleranceSets_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.ToleranceSetFromPCDMIS2017R2>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.ToleranceSetFromPCDMIS2017R2> DEPRECATEDToleranceSets {
      get { return dEPRECATEDToleranceSets_; }
    }

    public const int DEPRECATEDPatternsFieldNumber = 3;
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.PatternFromPCDMIS2017R1> _repeated_dEPRECATEDPatterns_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.FeatureCommunication.PatternFromPCDMIS2017R1.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.PatternFromPCDMIS2017R1> dEPRECATEDPatterns_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.PatternFromPCDMIS2017R1>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.PatternFromPCDMIS2017R1> DEPRECATEDPatterns {
      get { return dEPRECATEDPatterns_; }
    }

    public const int SizeTolerancesFieldNumber = 4;
    /// <summary>
    /// Tags for list fields 4 to 8 follow the same rule, giving 34, 42, 50, 58 and 66.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> _repeated_sizeTolerances_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ASMEY14P5.SizeTolerance.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> sizeTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> SizeTolerances {
      get { return sizeTolerances_; }
    }

    public const int ReferenceSizeTolerancesFieldNumber = 5;
    /// <summary>
    /// This list uses the same element type as SizeTolerances but a different tag, so the two lists
    /// stay separate on the wire and after decoding.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> _repeated_referenceSizeTolerances_codec
        = pb::FieldCodec.ForMessage(42, global::Garrolor.GDT.ASMEY14P5.SizeTolerance.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> referenceSizeTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> ReferenceSizeTolerances {
      get { return referenceSizeTolerances_; }
    }

    public const int GeometricTolerancesFieldNumber = 6;
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> _repeated_geometricTolerances_codec
        = pb::FieldCodec.ForMessage(50, global::Garrolor.GDT.ASMEY14P5.GeometricTolerance.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> geometricTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> GeometricTolerances {
      get { return geometricTolerances_; }
    }

    public const int ReferenceGeometricTolerancesFieldNumber = 7;
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> _repeated_referenceGeometricTolerances_codec
        = pb::FieldCodec.ForMessage(58, global::Garrolor.GDT.ASMEY14P5.GeometricTolerance.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> referenceGeometricTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> ReferenceGeometricTolerances {
      get { return referenceGeometricTolerances_; }
    }

    public const int FeaturesFieldNumber = 8;
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Feature> _repeated_features_codec
        = pb::FieldCodec.ForMessage(66, global::Garrolor.FeatureCommunication.Feature.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> features_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> Features {
      get { return features_; }
    }

    public const int StandardVersionFieldNumber = 9;
    /// <summary>
    /// The field starts at the enum's Default member. That value counts as unset, so it is not
    /// written or hashed, and MergeFrom does not copy it over a value that is already set.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.StandardVersion standardVersion_ = global::Garrolor.GDT.ASMEY14P5.StandardVersion.Default;
    public global::Garrolor.GDT.ASMEY14P5.StandardVersion StandardVersion {
      get { return standardVersion_; }
      set {
        standardVersion_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ToleranceRequest);
    }

    /// <summary>
    /// Fields are compared in field order and the method returns at the first difference. Two lists
    /// match only when they have the same length and equal elements in the same order. Unknown
    /// fields count too, so two messages that differ only in unrecognised data are unequal.
    /// </summary>
    public bool Equals(ToleranceRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceRequestId != other.ToleranceRequestId) return false;
      if(!dEPRECATEDToleranceSets_.Equals(other.dEPRECATEDToleranceSets_)) return false;
      if(!dEPRECATEDPatterns_.Equals(other.dEPRECATEDPatterns_)) return false;
      if(!sizeTolerances_.Equals(other.sizeTolerances_)) return false;
      if(!referenceSizeTolerances_.Equals(other.referenceSizeTolerances_)) return false;
      if(!geometricTolerances_.Equals(other.geometricTolerances_)) return false;
      if(!referenceGeometricTolerances_.Equals(other.referenceGeometricTolerances_)) return false;
      if(!features_.Equals(other.features_)) return false;
      if (StandardVersion != other.StandardVersion) return false;
      // The static object.Equals returns true when both sets are null.
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each field's hash. Scalars at their default are skipped,
      // so an unset field and a field set to its default hash the same, which matches Equals.
      int hash = 1;
      if (ToleranceRequestId != 0UL) hash ^= ToleranceRequestId.GetHashCode();
      hash ^= dEPRECATEDToleranceSets_.GetHashCode();
      hash ^= dEPRECATEDPatterns_.GetHashCode();
      hash ^= sizeTolerances_.GetHashCode();
      hash ^= referenceSizeTolerances_.GetHashCode();
      hash ^= geometricTolerances_.GetHashCode();
      hash ^= referenceGeometricTolerances_.GetHashCode();
      hash ^= features_.GetHashCode();
      if (StandardVersion != global::Garrolor.GDT.ASMEY14P5.StandardVersion.Default) hash ^= StandardVersion.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      // This produces the JSON diagnostic form, which the DebuggerDisplay attribute on the class
      // also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo below through IBufferMessage.
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 9 is field 1 with wire type 1, so eight little-endian bytes follow whatever the value
      // is. Zero is the default and is not written.
      if (ToleranceRequestId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceRequestId);
      }
      // Each list writes one tagged record per element and writes nothing when it is empty.
      dEPRECATEDToleranceSets_.WriteTo(ref output, _repeated_dEPRECATEDToleranceSets_codec);
      dEPRECATEDPatterns_.WriteTo(ref output, _repeated_dEPRECATEDPatterns_codec);
      sizeTolerances_.WriteTo(ref output, _repeated_sizeTolerances_codec);
      referenceSizeTolerances_.WriteTo(ref output, _repeated_referenceSizeTolerances_codec);
      geometricTolerances_.WriteTo(ref output, _repeated_geometricTolerances_codec);
      referenceGeometricTolerances_.WriteTo(ref output, _repeated_referenceGeometricTolerances_codec);
      features_.WriteTo(ref output, _repeated_features_codec);
      if (StandardVersion != global::Garrolor.GDT.ASMEY14P5.StandardVersion.Default) {
        // Tag 72 is field 9 with wire type 0 (varint): (9 << 3) | 0.
        output.WriteRawTag(72);
        output.WriteEnum((int) StandardVersion);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// The total must equal what InternalWriteTo emits. For example, with id 5, StandardVersion at
    /// numeric value 2, empty lists and no unknown fields, the id adds 1 + 8 and the enum adds 1 +
    /// 1, giving 11 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceRequestId != 0UL) {
        // One tag byte plus eight fixed bytes, whatever the size of the id.
        size += 1 + 8;
      }
      size += dEPRECATEDToleranceSets_.CalculateSize(_repeated_dEPRECATEDToleranceSets_codec);
      size += dEPRECATEDPatterns_.CalculateSize(_repeated_dEPRECATEDPatterns_codec);
      size += sizeTolerances_.CalculateSize(_repeated_sizeTolerances_codec);
      size += referenceSizeTolerances_.CalculateSize(_repeated_referenceSizeTolerances_codec);
      size += geometricTolerances_.CalculateSize(_repeated_geometricTolerances_codec);
      size += referenceGeometricTolerances_.CalculateSize(_repeated_referenceGeometricTolerances_codec);
      size += features_.CalculateSize(_repeated_features_codec);
      if (StandardVersion != global::Garrolor.GDT.ASMEY14P5.StandardVersion.Default) {
        // ComputeEnumSize gives the varint length of the int. Values up to 127 take one byte, and
        // a negative value takes ten.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) StandardVersion);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null argument is ignored. Non-default scalars in other overwrite the ones here, and lists
    /// are appended; for example, 2 size tolerances here and 3 in other leave 5 here.
    /// </summary>
    public void MergeFrom(ToleranceRequest other) {
      if (other == null) {
        return;
      }
      // A zero id in other cannot overwrite a set id here, because zero cannot be told apart from
      // unset.
      if (other.ToleranceRequestId != 0UL) {
        ToleranceRequestId = other.ToleranceRequestId;
      }
      dEPRECATEDToleranceSets_.Add(other.dEPRECATEDToleranceSets_);
      dEPRECATEDPatterns_.Add(other.dEPRECATEDPatterns_);
      sizeTolerances_.Add(other.sizeTolerances_);
      referenceSizeTolerances_.Add(other.referenceSizeTolerances_);
      geometricTolerances_.Add(other.geometricTolerances_);
      referenceGeometricTolerances_.Add(other.referenceGeometricTolerances_);
      features_.Add(other.features_);
      if (other.StandardVersion != global::Garrolor.GDT.ASMEY14P5.StandardVersion.Default) {
        StandardVersion = other.StandardVersion;
      }
      // The call returns the combined set and creates one when this side is null, so the result is
      // stored back.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage sets up a parse context and runs InternalMergeFrom. Values already held
      // stay unless the input overwrites or appends to them.
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-delimited message,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type. Type 4 closes a group, so reading returns
      // to the caller at that point.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags not listed below are kept as unknown fields rather than rejected. This includes
            // a known field number sent with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // If the same scalar appears more than once, the last occurrence wins.
            ToleranceRequestId = input.ReadFixed64();
            break;
          }
          case 18: {
            // Each record is appended, so entries spread across several places in the input end up
            // joined in the order read.
            dEPRECATEDToleranceSets_.AddEntriesFrom(ref input, _repeated_dEPRECATEDToleranceSets_codec);
            break;
          }
          case 26: {
            dEPRECATEDPatterns_.AddEntriesFrom(ref input, _repeated_dEPRECATEDPatterns_codec);
            break;
          }
          case 34: {
            sizeTolerances_.AddEntriesFrom(ref input, _repeated_sizeTolerances_codec);
            break;
          }
          case 42: {
            referenceSizeTolerances_.AddEntriesFrom(ref input, _repeated_referenceSizeTolerances_codec);
            break;
          }
          case 50: {
            geometricTolerances_.AddEntriesFrom(ref input, _repeated_geometricTolerances_codec);
            break;
          }
          case 58: {
            referenceGeometricTolerances_.AddEntriesFrom(ref input, _repeated_referenceGeometricTolerances_codec);
            break;
          }
          case 66: {
            features_.AddEntriesFrom(ref input, _repeated_features_codec);
            break;
          }
          case 72: {
            // The int is cast without a range check. Numbers outside the named enum members are
            // kept as they are and written back unchanged.
            StandardVersion = (global::Garrolor.GDT.ASMEY14P5.StandardVersion) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}
