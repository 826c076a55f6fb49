/*
 * Describes an invariant as protobuf data: a type, an optional nominal point and vector, an
 * optional transformation from measured to nominal, and a list of limits. It converts to and from
 * the binary wire format. Nested messages are null until set or read, and a null nested message is
 * neither written nor counted. The limits list is created once and never replaced, so copying and
 * merging append to it or clone it. The InvariantNominalPoint type value is treated as unset: it
 * is skipped when writing, hashing, sizing and merging.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

#region Messages
/// <summary>
/// This message contains the data necessary to fully define an invariant
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public sealed class Invariant : pb::IMessage<Invariant>
    , pb::IBufferMessage
{
  /// <summary>
  /// Collects fields from the wire with tags not handled below, so they are kept when the message
  /// is copied, merged, compared and written back.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<Invariant> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Takes the descriptor at a fixed position in the file's message list, so that position must
    // match the order of the definitions.
    get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[19]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public Invariant() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public Invariant(Invariant other) : this() {
    // Nested messages and the limits list are cloned rather than shared, so changing the copy
    // leaves the source untouched; null nested fields stay null.
    invariantType_ = other.invariantType_;
    nominalPoint_ = other.nominalPoint_ != null ? other.nominalPoint_.Clone() : null;
    nominalVector_ = other.nominalVector_ != null ? other.nominalVector_.Clone() : null;
    anAcceptableTransformationFromMeasuredToNominal_ = other.anAcceptableTransformationFromMeasuredToNominal_ != null ? other.anAcceptableTransformationFromMeasuredToNominal_.Clone() : null;
    limits_ = other.limits_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public Invariant Clone() {
    return new Invariant(this);
  }

  /// <summary>Field number for the "invariantType" field.</summary>
  public const int InvariantTypeFieldNumber = 1;
  /// <summary>
  /// Holding InvariantNominalPoint counts as unset for writing and merging, so that value never
  /// appears on the wire.
  /// </summary>
  private global::Garrolor.FeatureCommunication.InvariantType invariantType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Garrolor.FeatureCommunication.InvariantType InvariantType {
    get { return invariantType_; }
    set {
      invariantType_ = value;
    }
  }

  /// <summary>Field number for the "nominalPoint" field.</summary>
  public const int NominalPointFieldNumber = 2;
  /// <summary>
  /// A null value here means the point is absent; setting it stores the reference given, without
  /// copying it.
  /// </summary>
  private global::Garrolor.FeatureCommunication.Vector3 nominalPoint_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Garrolor.FeatureCommunication.Vector3 NominalPoint {
    get { return nominalPoint_; }
    set {
      nominalPoint_ = value;
    }
  }

  /// <summary>Field number for the "nominalVector" field.</summary>
  public const int NominalVectorFieldNumber = 3;
  private global::Garrolor.FeatureCommunication.Vector3 nominalVector_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Garrolor.FeatureCommunication.Vector3 NominalVector {
    get { return nominalVector_; }
    set {
      nominalVector_ = value;
    }
  }

  /// <summary>Field number for the "anAcceptableTransformationFromMeasuredToNominal" field.</summary>
  public const int AnAcceptableTransformationFromMeasuredToNominalFieldNumber = 4;
  private global::Garrolor.FeatureCommunication.Transformation anAcceptableTransformationFromMeasuredToNominal_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Garrolor.FeatureCommunication.Transformation AnAcceptableTransformationFromMeasuredToNominal {
    get { return anAcceptableTransformationFromMeasuredToNominal_; }
    set {
      anAcceptableTransformationFromMeasuredToNominal_ = value;
    }
  }

  /// <summary>Field number for the "limits" field.</summary>
  public const int LimitsFieldNumber = 5;
  /// <summary>
  /// Tag 42 means field 5 with the length-delimited wire type, and each limit is written as its own
  /// tagged entry.
  /// </summary>
  private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.InvariantLimit> _repeated_limits_codec
      = pb::FieldCodec.ForMessage(42, global::Garrolor.FeatureCommunication.InvariantLimit.Parser);
  /// <summary>
  /// Readonly and created with the message, so Limits is never null, and callers change its
  /// contents instead of replacing the list.
  /// </summary>
  private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.InvariantLimit> limits_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.InvariantLimit>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::Garrolor.FeatureCommunication.InvariantLimit> Limits {
    get { return limits_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as Invariant);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(Invariant other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Nested messages are compared with object.Equals, which treats two nulls as equal and null
    // against a set value as different.
    if (InvariantType != other.InvariantType) return false;
    if (!object.Equals(NominalPoint, other.NominalPoint)) return false;
    if (!object.Equals(NominalVector, other.NominalVector)) return false;
    if (!object.Equals(AnAcceptableTransformationFromMeasuredToNominal, other.AnAcceptableTransformationFromMeasuredToNominal)) return false;
    // Compares the limits in order, so the same limits in a different order make the messages
    // unequal.
    if(!limits_.Equals(other.limits_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Mirrors the checks in Equals so that equal messages get equal hashes; unset nested fields
    // and the InvariantNominalPoint type add nothing.
    if (InvariantType != global::Garrolor.FeatureCommunication.InvariantType.InvariantNominalPoint) hash ^= InvariantType.GetHashCode();
    if (nominalPoint_ != null) hash ^= NominalPoint.GetHashCode();
    if (nominalVector_ != null) hash ^= NominalVector.GetHashCode();
    if (anAcceptableTransformationFromMeasuredToNominal_ != null) hash ^= AnAcceptableTransformationFromMeasuredToNominal.GetHashCode();
    hash ^= limits_.GetHashCode();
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
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields go out in field-number order: tag 8 (field 1 enum), 18, 26 and 34 (fields 2 to 4,
    // nested messages), then the limits.
    if (InvariantType != global::Garrolor.FeatureCommunication.InvariantType.InvariantNominalPoint) {
      output.WriteRawTag(8);
      output.WriteEnum((int) InvariantType);
    }
    if (nominalPoint_ != null) {
      output.WriteRawTag(18);
      output.WriteMessage(NominalPoint);
    }
    if (nominalVector_ != null) {
      output.WriteRawTag(26);
      output.WriteMessage(NominalVector);
    }
    if (anAcceptableTransformationFromMeasuredToNominal_ != null) {
      output.WriteRawTag(34);
      output.WriteMessage(AnAcceptableTransformationFromMeasuredToNominal);
    }
    // Writes nothing when the list is empty; otherwise it writes one tag 42 entry per limit.
    limits_.WriteTo(ref output, _repeated_limits_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (InvariantType != global::Garrolor.FeatureCommunication.InvariantType.InvariantNominalPoint) {
      // Each present field costs one tag byte plus its encoded length. This must match
      // InternalWriteTo exactly, since callers size buffers from it.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) InvariantType);
    }
    if (nominalPoint_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(NominalPoint);
    }
    if (nominalVector_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(NominalVector);
    }
    if (anAcceptableTransformationFromMeasuredToNominal_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(AnAcceptableTransformationFromMeasuredToNominal);
    }
    size += limits_.CalculateSize(_repeated_limits_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(Invariant other) {
    if (other == null) {
      return;
    }
    // The other message's InvariantNominalPoint counts as unset, so merging can never reset this
    // message's type back to it.
    if (other.InvariantType != global::Garrolor.FeatureCommunication.InvariantType.InvariantNominalPoint) {
      InvariantType = other.InvariantType;
    }
    // Nested messages are merged field by field into any existing instance instead of being
    // replaced. A new instance is created first only when this side is null.
    if (other.nominalPoint_ != null) {
      if (nominalPoint_ == null) {
        NominalPoint = new global::Garrolor.FeatureCommunication.Vector3();
      }
      NominalPoint.MergeFrom(other.NominalPoint);
    }
    if (other.nominalVector_ != null) {
      if (nominalVector_ == null) {
        NominalVector = new global::Garrolor.FeatureCommunication.Vector3();
      }
      NominalVector.MergeFrom(other.NominalVector);
    }
    if (other.anAcceptableTransformationFromMeasuredToNominal_ != null) {
      if (anAcceptableTransformationFromMeasuredToNominal_ == null) {
        AnAcceptableTransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
      }
      AnAcceptableTransformationFromMeasuredToNominal.MergeFrom(other.AnAcceptableTransformationFromMeasuredToNominal);
    }
    // Limits are appended, not replaced: merging a message with 2 limits into one that has 3
    // leaves 5, with duplicates kept.
    limits_.Add(other.limits_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Reads tags until input ends. Any tag not listed, including a known field number with an
    // unexpected wire type, goes to the unknown field set.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // The raw number is cast without a range check, so a value outside the named members is
          // kept as that number.
          InvariantType = (global::Garrolor.FeatureCommunication.InvariantType) input.ReadEnum();
          break;
        }
        case 18: {
          // A repeated tag for a nested message merges into the instance already read instead of
          // replacing it, which matches MergeFrom.
          if (nominalPoint_ == null) {
            NominalPoint = new global::Garrolor.FeatureCommunication.Vector3();
          }
          input.ReadMessage(NominalPoint);
          break;
        }
        case 26: {
          if (nominalVector_ == null) {
            NominalVector = new global::Garrolor.FeatureCommunication.Vector3();
          }
          input.ReadMessage(NominalVector);
          break;
        }
        case 34: {
          if (anAcceptableTransformationFromMeasuredToNominal_ == null) {
            AnAcceptableTransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
          }
          input.ReadMessage(AnAcceptableTransformationFromMeasuredToNominal);
          break;
        }
        case 42: {
          // Adds every limit found under this tag, so limits spread over several separate entries
          // all end up in the list.
          limits_.AddEntriesFrom(ref input, _repeated_limits_codec);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Backs the static Parser property; each parse begins from a new, empty Invariant.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  private static readonly pb::MessageParser<Invariant> _parser = new pb::MessageParser<Invariant>(() => new Invariant());
}

#endregion
}

#endregion Designer generated code
