/*
 * Defines a Protocol Buffers message holding three fields: a repeated list of ShapeList messages,
 * a repeated list of strings, and a bool flag. Encoding is done through the IBufferMessage hooks.
 * WriteTo and CalculateSize walk the fields in field-number order, and MergeFrom(CodedInputStream)
 * dispatches on each wire tag in InternalMergeFrom. Tags the message does not recognize are kept
 * in an unknown-field set so that they survive a re-encode. Equality, hashing, cloning and merging
 * all cover the same three fields plus that set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {
#region Messages
public sealed class DatumReferenceFrameCoordinateSystemRequest : pb::IMessage<DatumReferenceFrameCoordinateSystemRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// The parser's factory produces an empty instance, which the parser then fills through
  /// MergeFrom, so the parameterless constructor must leave every field at its default.
  /// </summary>
  private static readonly pb::MessageParser<DatumReferenceFrameCoordinateSystemRequest> _parser = new pb::MessageParser<DatumReferenceFrameCoordinateSystemRequest>(() => new DatumReferenceFrameCoordinateSystemRequest());
  /// <summary>
  /// Stays null until an unrecognized tag is read or merged in, which is why hashing, sizing and
  /// writing check it for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DatumReferenceFrameCoordinateSystemRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks this type up by its position in the reflection descriptor's message list, so that
    // position has to agree with the order in which the schema declares its messages.
    get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[16]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Readonly with no property setter: callers change the contents through the returned collection
  /// instead of replacing it.
  /// </summary>
  private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.ShapeList> nominalsForDatumsAndConsideredFeatures_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.ShapeList>();
  /// <summary>
  /// Tag 10 comes from (field 1 &lt;&lt; 3) | wire type 2 (length-delimited), because each
  /// ShapeList is written as a nested, length-prefixed message.
  /// </summary>
  private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.ShapeList> _repeated_nominalsForDatumsAndConsideredFeatures_codec
      = pb::FieldCodec.ForMessage(10, global::Garrolor.FeatureCommunication.ShapeList.Parser);
  private readonly pbc::RepeatedField<string> datumCustomizationStrings_ = new pbc::RepeatedField<string>();
  /// <summary>
  /// Tag 18 is (2 &lt;&lt; 3) | 2, since strings are also length-delimited.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_datumCustomizationStrings_codec
      = pb::FieldCodec.ForString(18);
  public const int NominalsForDatumsAndConsideredFeaturesFieldNumber = 1;
  public const int DatumCustomizationStringsFieldNumber = 2;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DatumReferenceFrameCoordinateSystemRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DatumReferenceFrameCoordinateSystemRequest(DatumReferenceFrameCoordinateSystemRequest other) : this() {
    // Each repeated field gets its own new collection, so adding to or removing from one message's
    // lists after cloning leaves the other message unchanged.
    nominalsForDatumsAndConsideredFeatures_ = other.nominalsForDatumsAndConsideredFeatures_.Clone();
    datumCustomizationStrings_ = other.datumCustomizationStrings_.Clone();
    allowCustomizationUsingDrfVectors_ = other.allowCustomizationUsingDrfVectors_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DatumReferenceFrameCoordinateSystemRequest Clone() {
    return new DatumReferenceFrameCoordinateSystemRequest(this);
  }

  /// <summary>Field number for the "AllowCustomizationUsingDrfVectors" field.</summary>
  public const int AllowCustomizationUsingDrfVectorsFieldNumber = 3;
  /// <summary>
  /// False is the default, and a false value is left out of the encoding entirely, so a decoded
  /// message cannot tell "false" apart from "never set".
  /// </summary>
  private bool allowCustomizationUsingDrfVectors_;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::Garrolor.FeatureCommunication.ShapeList> NominalsForDatumsAndConsideredFeatures {
    get { return nominalsForDatumsAndConsideredFeatures_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<string> DatumCustomizationStrings {
    get { return datumCustomizationStrings_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool AllowCustomizationUsingDrfVectors {
    get { return allowCustomizationUsingDrfVectors_; }
    set {
      allowCustomizationUsingDrfVectors_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as DatumReferenceFrameCoordinateSystemRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DatumReferenceFrameCoordinateSystemRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The repeated fields are compared element by element in order, so the same entries in a
    // different order make the messages unequal.
    if(!nominalsForDatumsAndConsideredFeatures_.Equals(other.nominalsForDatumsAndConsideredFeatures_)) return false;
    if(!datumCustomizationStrings_.Equals(other.datumCustomizationStrings_)) return false;
    if (AllowCustomizationUsingDrfVectors != other.AllowCustomizationUsingDrfVectors) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Folds each field into the hash with XOR; because false is skipped, a message with the flag
    // false hashes the same as one that never set it, which keeps hashing consistent with Equals.
    int hash = 1;
    hash ^= nominalsForDatumsAndConsideredFeatures_.GetHashCode();
    hash ^= datumCustomizationStrings_.GetHashCode();
    if (AllowCustomizationUsingDrfVectors != false) hash ^= AllowCustomizationUsingDrfVectors.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces a JSON rendering meant for logs and debugging, not a stable wire format.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands off to the buffer-based path, which ends up in InternalWriteTo below.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    nominalsForDatumsAndConsideredFeatures_.WriteTo(ref output, _repeated_nominalsForDatumsAndConsideredFeatures_codec);
    datumCustomizationStrings_.WriteTo(ref output, _repeated_datumCustomizationStrings_codec);
    if (AllowCustomizationUsingDrfVectors != false) {
      // Tag 24 is (3 << 3) | wire type 0 (varint), and it must match the case 24 that the reader
      // uses.
      output.WriteRawTag(24);
      output.WriteBool(AllowCustomizationUsingDrfVectors);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    size += nominalsForDatumsAndConsideredFeatures_.CalculateSize(_repeated_nominalsForDatumsAndConsideredFeatures_codec);
    size += datumCustomizationStrings_.CalculateSize(_repeated_datumCustomizationStrings_codec);
    if (AllowCustomizationUsingDrfVectors != false) {
      // One byte for tag 24 plus one byte for the bool's varint, so a true flag adds exactly 2
      // bytes.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DatumReferenceFrameCoordinateSystemRequest other) {
    if (other == null) {
      return;
    }
    // Repeated fields are appended, not replaced; merging a message with 2 shapes into one with 3
    // gives 5.
    nominalsForDatumsAndConsideredFeatures_.Add(other.nominalsForDatumsAndConsideredFeatures_);
    datumCustomizationStrings_.Add(other.datumCustomizationStrings_);
    // The flag is copied only when the other message has it true, so a merge can set it to true
    // but can never clear it back to false.
    if (other.AllowCustomizationUsingDrfVectors != false) {
      AllowCustomizationUsingDrfVectors = other.AllowCustomizationUsingDrfVectors;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Hands off to the buffer-based path, which ends up in InternalMergeFrom below.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 once the input or the current length limit is used up, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unrecognized tags are stored instead of dropped, so fields this type does not know are
          // written back out unchanged by InternalWriteTo.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Each occurrence of tag 10 adds one ShapeList, so entries accumulate across repeated
          // tags rather than replacing earlier ones.
          nominalsForDatumsAndConsideredFeatures_.AddEntriesFrom(ref input, _repeated_nominalsForDatumsAndConsideredFeatures_codec);
          break;
        }
        case 18: {
          datumCustomizationStrings_.AddEntriesFrom(ref input, _repeated_datumCustomizationStrings_codec);
          break;
        }
        case 24: {
          // When tag 24 appears more than once, the last value read wins.
          AllowCustomizationUsingDrfVectors = input.ReadBool();
          break;
        }
      }
    }
  }
}

#endregion
}

#endregion Designer generated code
